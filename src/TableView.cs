/*
 * Describes one grid view of a table: its name, its view type, paired field-name lists, per-field
 * column filters, a set of displayed IDs and FirstUOMIndex. The constructor clears everything
 * through Initialize and then records the name. AddFieldNameList hands the lists to a shared
 * helper, which fills or replaces them. Subclasses call it first and then set a filter type on
 * each filter it produced.
 */
namespace WelraRel
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
  public class TableView
    {
        #region Constructor, Destructor

        public TableView(string sName)
        {
            // Initialize resets the name to empty, so the name has to be assigned after it.
            Initialize();
            m_Name = sName;
        } //end of constructor TableView

        /// <summary>
        /// Because this method is public it can empty the view later. That also clears Name, which
        /// has no setter, returns FirstUOMIndex to -1 and the type to Custom.
        /// </summary>
        public void Initialize()
        {
            m_Name = "";
            // This stays at -1 until the helper called by AddFieldNameList assigns an index.
            m_FirstUOMIndex = -1;
            m_TableGridViewType = TableGridViewTypeEnum.Custom;
            m_lstFieldName = new List<string>();
            m_lstFieldNameU = new List<string>();
            m_lstFieldNameForData = new List<string>();
            m_lstFieldNameForDataU = new List<string>();
            m_dicFieldNameUFilter = new Dictionary<string, ColumnFilter>();
            m_DisplayedID = new HashSet<string>();

        } //end of Initialize

        #endregion Constructor, Destructor


        #region AccessFunc
        private string m_Name;
        public string Name
        {
            get
            {
                return m_Name;
            }
        }

        public bool IsBuildInView
        {
            get
            {
                // This relies on the enum order: every type up to and including Last_BuildInView
                // counts as built-in.
                return (m_TableGridViewType <= TableGridViewTypeEnum.Last_BuildInView);
            }
        }
        public bool IsDefaultView
        {
            get
            {
                return (m_TableGridViewType == TableGridViewTypeEnum.Default);
            }
        }
        private TableGridViewTypeEnum m_TableGridViewType;
        public TableGridViewTypeEnum TableGridViewType
        {
            get
            {
                return m_TableGridViewType;
            }
            set
            {
                m_TableGridViewType = value;
            }
        }

        private List<string> m_lstFieldName;
        /// <summary>
        /// These getters return the live collections, so any change a caller makes alters the view
        /// itself.
        /// </summary>
        public List<string> FieldNameList
        {
            get
            {
                return m_lstFieldName;
            }
        }

        private List<string> m_lstFieldNameU;
        public List<string> FieldNameListU
        {
            get
            {
                return m_lstFieldNameU;
            }
        }

        private List<string> m_lstFieldNameForData;
        public List<string> FieldNameListForData
        {
            get
            {
                return m_lstFieldNameForData;
            }
        }

        private List<string> m_lstFieldNameForDataU;
        public List<string> FieldNameListForDataU
        {
            get
            {
                return m_lstFieldNameForDataU;
            }
        }
        private Dictionary<string, ColumnFilter> m_dicFieldNameUFilter;
        public Dictionary<string, ColumnFilter> DicFieldNameUFilter
        {
            get
            {
                return m_dicFieldNameUFilter;
            }
        }
        private HashSet<string> m_DisplayedID;
        public HashSet<string> DisplayedID
        {
            get
            {
                return m_DisplayedID;
            }
        }
        private int m_FirstUOMIndex;
        public int FirstUOMIndex
        {
            get
            {
                return m_FirstUOMIndex;
            }
        }
        #endregion AccessFunc

        #region Public Function
       
        public string AddFieldNameList(List<string> lstFieldName,HashSet<string> hsUOMFieldName, TableViewTypeEnum iTableViewType)
        {
            string sErr = "";
            try
            {
                // The first two lists are out parameters, which the helper must assign, so lists
                // fetched earlier from FieldNameList or FieldNameListU may no longer be the ones
                // the view holds. The rest are passed by ref and may be modified or replaced.
                // DisplayedID and the view type are not passed and stay as they were.
                sErr = AOLSystemHelper.AddFieldNameList(lstFieldName,hsUOMFieldName,iTableViewType, out m_lstFieldName, out m_lstFieldNameU,
                    ref m_lstFieldNameForData, ref m_lstFieldNameForDataU, ref m_dicFieldNameUFilter, ref m_FirstUOMIndex);
            }

            catch (Exception E)
            {
                sErr = E.Message + "\r\n" + E.StackTrace;
            }
            if (sErr != "")
            {
                sErr += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                        System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;

        }//end of public function AddFieldNameList
        #endregion Public Function

    }// end of class TableView
}
