/*
 * Holds one button's caption, action, position, size, colour and font settings as public fields
 * filled by ButtonDisplayGroup. GetProp reads a field by column name through reflection.
 */
using System;
using System.Reflection;
using AOLLocalization.Properties;

namespace WelraRel
{
    public class ButtonDisplay : IDisposable
    {
        //AOL_ButtonDisplay(ID, FID, Caption, FunctionName, Parameter,  [Left], Top, Width,Height,BackColor,
        //FontName, FontSize,FontBold, FontItalic, Z_order)
        public int ButtonID;
        public int FID;
        public string Caption;
        public string FunctionName;
        public string Parameter;
        /// <summary>
        /// The Left column; GetProp maps the column name to this member.
        /// </summary>
        public int Left_Renamed;
        public int Top;
        public int Width;
        public int Height;
        public int BackColor;
        public string FontName;
        /// <summary>
        /// Filled with Int16.Parse, so the column value must fit in -32768 to 32767.
        /// </summary>
        public short FontSize;
        public bool FontBold;
        public bool FontItalic;
        public int Z_Order;

        private bool m_Disposed;


        public void Dispose()
        {
            string sErrorMessage = "";

            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }


        /// <summary>
        /// Holds nothing to release; the flag only turns repeat calls into no-ops.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
            {
                return;
            }

            m_Disposed = true;
        }

        ~ButtonDisplay()
        {
            Dispose(false);
        }
        /// <summary>
        /// Returns an empty string on success, with the field's value in xObj. An unresolved column
        /// or an unknown field leaves xObj null and returns a localized message with a Routine
        /// suffix.
        /// </summary>
        public string GetProp(string sPropertyName, out object xObj)
        {
            string sErrorMessage;
            string sFieldName;
            FieldInfo xFI = null;

            xObj = null;
            try
            {
                sErrorMessage = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
                if (sErrorMessage.Length > 0)
                {
                    goto EndGetProp;
                }
                if (sFieldName.Equals("Left", StringComparison.InvariantCultureIgnoreCase)) sFieldName = "Left_Renamed"; // the Left column is held in Left_Renamed
                // GetField matches public members by exact, case-sensitive name, so the resolved
                // column name must match the declared casing, for example Top or FontName.
                xFI = GetType().GetField(sFieldName);
                if (xFI == null)
                {
                    sErrorMessage = string.Format(Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                    goto EndGetProp;
                }
                xObj = xFI.GetValue(this);
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            EndGetProp:
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }
        /// <summary>
        /// Table name passed to AOLSystemHelper.GetFieldName to resolve the column names GetProp
        /// receives.
        /// </summary>
        private static string m_TableNameU = "BUTTONDISPLAY";
    }
}
