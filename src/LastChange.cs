/*
 * Holds one recorded change: a tab index, upper-cased table and field names, two id strings and a
 * new value of any type. The constructor first resets every field through Initialize and then
 * overwrites each one with its argument, while the properties read and write the fields directly.
 */
using System;
 
namespace WelraRel
{
    #region "Class LastChange"
    /// <summary>
    /// Last change will generate one line for the Date and one line for the concatenated comment
    /// </summary>
    public class LastChange
    {
        private Int16 m_TabIndex;
        private string m_TableNameU;
        private string m_FieldNameU;
        private string m_ID1;
        private string m_ID2;
        /// <summary>
        /// Typed as object so a date, a number or any other value can be stored unchanged.
        /// </summary>
        private Object m_NewValue = null; // this can be date, numeric or anything else

        /// <summary>
        /// Only the constructor upper-cases the names, so a value set later through TableNameU or
        /// FieldNameU is stored as given; a null table or field name throws on ToUpper.
        /// </summary>
        public LastChange(short iTabIndex, string sTableNameU, string sFieldNameU, string sID1, string sID2, object xObj)
        {
            Initialize();
            m_TabIndex = iTabIndex;
            m_TableNameU = sTableNameU.ToUpper();
            m_FieldNameU = sFieldNameU.ToUpper();
            m_ID1 = sID1;
            m_ID2 = sID2;
            m_NewValue = xObj;
        }

        private void Initialize()
        {
            String sz_Msg = "";
            try
            {
                // -1 is the default until the constructor assigns the real index.
                m_TabIndex = -1;
                m_TableNameU = "";
                m_FieldNameU = "";
                m_ID1 = "";
                m_ID2 = "";
                m_NewValue = null;
            }
            catch (Exception e)
            {
                // The message built here and below stays local and is neither returned nor thrown.
                sz_Msg = e.Message + "\r\n" + e.StackTrace;
            }
            // routine
            if (sz_Msg.Length > 0)
            {
                sz_Msg = sz_Msg + "\r\nRoutine=" + System.Reflection.MethodBase
                        .GetCurrentMethod().ReflectedType.Name
                        + "." + System.Reflection.MethodBase.
                        GetCurrentMethod().ToString();
            }
        }

        // properties
        public Int16 TabIndex
        {
            get { return m_TabIndex; }
            set { m_TabIndex = value; }
        }

        public string TableNameU
        {
            get { return m_TableNameU; }
            set { m_TableNameU = value; }
        }

        public string FieldNameU
        {
            get { return m_FieldNameU; }
            set { m_FieldNameU = value; }
        }

        public string ID1
        {
            get { return m_ID1; }
            set { m_ID1 = value; }
        }

        public string ID2
        {
            get { return m_ID2; }
            set { m_ID2 = value; }
        }

        public Object NewValue
        {
            get { return m_NewValue; }
            set { m_NewValue = value; }
        }
    }
    #endregion

}
