/*
 * Holds one LABELDISPLAY row as public fields, filled by LabelDisplayGroup from the table's
 * columns; disposal only sets a flag.
 */
using System;
using System.Reflection;

namespace WelraRel
{
    public class LabelDisplay : System.IDisposable
    {

        public int LabelID;

        public int FID;

        /// <summary>
        /// Filled from the Left column.
        /// </summary>
        public int Left_Renamed;

        public int Top;

        public int Width;

        public int Height;

        /// <summary>
        /// TimeStamp, FontBold and FontItalic are filled with Boolean.Parse on the column text, so
        /// only "True" or "False" in any letter case is accepted.
        /// </summary>
        public bool TimeStamp;

        public string Text;

        public int BackStyle;

        public int BorderStyle;

        public int BackColor;

        public int ForeColor;

        public string FontName;

        /// <summary>
        /// Filled with Int16.Parse, so a FontSize outside -32768..32767 fails the whole load.
        /// </summary>
        public short FontSize;

        public bool FontBold;

        public bool FontItalic;

        public int Z_Order;

        public void Dispose()
        {
            string functionReturnValue = "";

            try
            {
                Dispose(true);
                System.GC.SuppressFinalize(this);
            }
            catch (Exception e)
            {
                functionReturnValue = e.Message + "\r\n" + e.StackTrace;
            }

            if (functionReturnValue.Length > 0)
            {
                functionReturnValue = functionReturnValue + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }

        }

        private bool m_Disposed;

        /// <summary>
        /// m_Disposed makes repeat calls, including the finalizer's, return at once.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
                return;

            m_Disposed = true;
        }

        ~LabelDisplay()
        {
            Dispose(false);
        }
        private const string m_TableNameU = "LABELDISPLAY";
        public LabelDisplay()
        {
        }
    }

}
