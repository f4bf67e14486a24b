/*
 * Holds one pending field change as plain data: the table and field, an ID field name with its
 * value, a second such pair, the old and new values, and an order number. Each property only reads
 * and writes its backing field, with no checks or side effects.
 */
namespace WelraRel
{
    // This class will be used to build the PendingChangeVW
    public class PendingChangeVW
    {
        /// <summary>
        /// Order is stored exactly as given; nothing in this class sorts, compares or validates by
        /// it.
        /// </summary>
        private int m_Order;
        private string m_TableName;
        private string m_FieldName;
        private string m_IDFieldName;
        private string m_IDValue;
        /// <summary>
        /// The second ID pair is exposed through the SecondndIDFieldName and SecondndIDValue
        /// properties.
        /// </summary>
        private string m_2ndIDFieldName;
        private string m_2ndIDValue;
        private string m_OldValue;
        private string m_NewValue;

        #region "Constructor and Properties"
        /// <summary>
        /// Copies all nine arguments into the fields without validation, so null or empty strings
        /// are kept as passed; every value other than the order is a string.
        /// </summary>
        public PendingChangeVW(int iOrder, string sTableName, string sFieldName, string sIDFieldName, string sIDValue, string s2ndIDFieldName, string s2ndIDValue, string sOldValue, string sNewValue)
        {
            m_Order = iOrder;
            m_TableName = sTableName;
            m_FieldName = sFieldName;
            m_IDFieldName = sIDFieldName;
            m_IDValue = sIDValue;
            m_2ndIDFieldName = s2ndIDFieldName;
            m_2ndIDValue = s2ndIDValue;
            m_OldValue = sOldValue;
            m_NewValue = sNewValue;
        }
        public int Order
        {
            get { return m_Order; }
            set { m_Order = value; }
        }
        public string TableName
        {
            get { return m_TableName; }
            set { m_TableName = value; }
        }
        public string FieldName
        {
            get { return m_FieldName; }
            set { m_FieldName = value; }
        }
        public string IDFieldName
        {
            get { return m_IDFieldName; }
            set { m_IDFieldName = value; }
        }
        public string IDValue
        {
            get { return m_IDValue; }
            set { m_IDValue = value; }
        }
        public string SecondndIDFieldName
        {
            get { return m_2ndIDFieldName; }
            set { m_2ndIDFieldName = value; }
        }
        public string SecondndIDValue
        {
            get { return m_2ndIDValue; }
            set { m_2ndIDValue = value; }
        }
        /// <summary>
        /// Old and new values are both text, so a typed value has to be turned into a string before
        /// it is stored here.
        /// </summary>
        public string OldValue
        {
            get { return m_OldValue; }
            set { m_OldValue = value; }
        }
        public string NewValue
        {
            get { return m_NewValue; }
            set { m_NewValue = value; }
        }
        #endregion
    }
}
