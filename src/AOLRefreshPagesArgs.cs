/*
 * Holds a set of values that can be set and read, with no logic of its own: every property reads
 * or writes one field or backing store, and nothing checks or links them.
 */
using System;

namespace WelraRel
{
    //This object is used when calling RefreshPages
    public class AOLRefreshPagesArgs
    {
        string m_sTableNameU;
        string m_sFieldNameU;
        string m_ID1;
        string m_ID2;
        object m_NewParameter;
        object m_OldParemeter;
        string m_Result;
        bool m_refreshSelf;
        string m_PageType; 
        /// <summary>
        /// Starts as UpdateTypeEnum.None until a caller sets it.
        /// </summary>
        UpdateTypeEnum m_UpdateType = UpdateTypeEnum.None;

        /// <summary>
        /// Text fields and both parameter objects start as empty strings rather than null;
        /// m_PageType is not set here and stays null, and SourceId and iTabIndex start at
        /// Guid.Empty and 0.
        /// </summary>
        public AOLRefreshPagesArgs()
        {
            m_sTableNameU = "";
            m_sFieldNameU = "";
            m_ID1 = "";
            m_ID2 = "";
            // NewParameter and OldParemeter are typed object but start as an empty string, so a
            // test for null does not detect an unset value.
            m_NewParameter = "";
            m_OldParemeter = "";
            m_Result = "";
            m_refreshSelf = false;
        }
        public UpdateTypeEnum UpdateType
        {
            set { m_UpdateType = value; }
            get { return m_UpdateType; }
        }
        public Guid SourceId { set; get; }
        public Int16 iTabIndex { set; get;}
        public string sTableNameU { set { m_sTableNameU = value; } get { return m_sTableNameU; } }
        public string sFieldNameU { set { m_sFieldNameU = value; } get { return m_sFieldNameU; } }
        public string ID1 { set { m_ID1 = value; } get { return m_ID1; } }
        public string ID2 { set { m_ID2 = value; } get { return m_ID2; } }
        public object NewParameter { set { m_NewParameter = value; } get { return m_NewParameter; } }
        public object OldParemeter {  set { m_OldParemeter = value; } get { return m_OldParemeter; } }
        public string Result { set { m_Result = value; } get { return m_Result; } }
        public bool RefreshSelf { set { m_refreshSelf = value; } get { return m_refreshSelf; } }
        public string PageType { get => m_PageType; set => m_PageType = value; }
    }
}
