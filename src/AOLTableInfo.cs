using System;
using System.Collections.Generic;
using System.Data.SqlTypes;

namespace WelraRel
{
    /// <summary>
    /// Contains information about an individual Aspen Operations Library table.  Used, in conjunction with  
    /// corresponding AOLFieldInfo instances, to assist in processing an AOL record file against its 
    /// corresponding def_table Table.
    /// </summary>
    public class AOLTableInfo : IComparable<AOLTableInfo>
    {
        public Int32 ID;
        public string Name;
        public string NameU;
        public string Description;
        public string DefTableName;
        public string OldGUITableName;
        public bool GUIOnly;
        public Int16 DumpCode;
        public Int16 LoadCode;
        public Int16 UnpackCode;
        public Int16 CFGTimestampFlag;
        public bool RequireOrderIndices;
        public string OrderFieldName;
        public Int32 NumberOfOrderIndices;
        public Int32 NumberOfCfgTimestampKeys;

        /// <summary>
        /// 9999 marks "not yet looked up"; if the stored constant were itself 9999 the lookup would
        /// run on every read.
        /// </summary>
        private Int32 m_CFGTableID = 9999; // Initialize to an unlikely number
        /// <summary>
        /// Read from the AOLConstants entry named "CFGTableID_" plus the table name, for example
        /// "CFGTableID_PIDs" for a table named PIDs. A lookup error is rethrown, and the cast
        /// throws if the constant is not a boxed Int32.
        /// </summary>
        public Int32 CFGTableID
        {
            get 
            {
                String sErrorMsg = "";
                Object xCFGTableIDAsObj = null;

                if (m_CFGTableID == 9999) 
                {
                    sErrorMsg = AOLConstants.GetConstantValueByName("CFGTableID_" + Name, out xCFGTableIDAsObj);

                    if (sErrorMsg.Length > 0)
                    {
                        throw new Exception(sErrorMsg); 
                    }
                    m_CFGTableID = (Int32)xCFGTableIDAsObj;
                }
 
                return m_CFGTableID; 
            }
        }


        // Contains the list of fields, which forms part of the table info information. This is public to allow easy 
        // iteration from outside of this class.
        public Dictionary<string, AOLFieldInfo> dicAOLFieldInfo = new Dictionary<string, AOLFieldInfo>();

 
        /// This is the AOLTableInfo contstructor.  Parameter names are self-explanatory and taken from their corresponding
        /// def_table table values.  iID is the corresponding HT number, for example ht2.
        public AOLTableInfo(
                                    Int32 iID,
                                    string sName,
                                    string sDescription,
                                    string sDefTableName,
                                    string sOldGUITableName,
                                    bool bGUIOnly,
                                    Int16 iDumpCode,
                                    Int16 iLoadCode,
                                    Int16 iUnpackCode,
                                    Int16 iCFGTimestampFlag,
                                    bool bRequireOrderIndices,
                                    string sOrderFieldName
                                    )
        {
            ID = iID;
            Name = sName;
            // The upper-cased name is kept beside Name so callers can match table names without
            // regard to case.
            NameU = sName.ToUpper();
            Description = sDescription;
            DefTableName = sDefTableName;
            OldGUITableName = sOldGUITableName;
            GUIOnly = bGUIOnly;
            DumpCode = iDumpCode;
            LoadCode = iLoadCode;
            UnpackCode = iUnpackCode;
            CFGTimestampFlag = iCFGTimestampFlag;
            RequireOrderIndices = bRequireOrderIndices;
            OrderFieldName = sOrderFieldName;
        }



        /// <summary>
        /// Adds an AOLFieldInfo instance to the dicAOLFieldInfo dictionary
        /// </summary>
        /// <param name="xAOLFieldInfo">An instance of AOLFieldInfo that has already been initialized</param>
        public string AddAOLFieldInfo (AOLFieldInfo xAOLFieldInfo)
        {
            String sErrorMsg = "";

            try
            {
                dicAOLFieldInfo.Add(xAOLFieldInfo.AttributeName.ToUpper(), xAOLFieldInfo);
            }
            catch (Exception xException)
            {
                sErrorMsg = xException.Message + "\r\n" + xException.StackTrace;
            }

            if (sErrorMsg.Length > 0)
            {
                // Used for debugging
                sErrorMsg = sErrorMsg + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "."
                        + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrorMsg;
        }

        /// <summary>
        /// Fetches the count of fields added to this instance of AOLTableInfo
        /// </summary>
        public int NumberOfFields
        {
            get {
                return dicAOLFieldInfo.Count;
            }
        
        }

        /// <summary>
        /// Returns null unless iCFGTimestampFlag is 12. For 12 it returns two keys made by dropping
        /// the last character of the name, so "PIDs" gives "PID_Added" and "PID_Deleted".
        /// </summary>
        public static List<string> GetSpecialTimestampKeys(string sTableName, Int16 iCFGTimestampFlag)
        {
            String sErrorMsg = "";
            List<string> xRetList = null;
            string sRootTableName;
            try
            {
                if (iCFGTimestampFlag == 12)
                {
                    xRetList = new List<string>();
                
                    // These are the delta keys, which are in the form PID_Added and PID_Deleted
                    sRootTableName = sTableName.Substring(0, sTableName.Length - 1); // Removes the "s" at the end of the table's name
                    xRetList.Add(sRootTableName + "_Added"); 
                    xRetList.Add(sRootTableName + "_Deleted"); 
                }
            }
            catch (Exception xException)
            {
                sErrorMsg = xException.Message + "\r\n" + xException.StackTrace;
            }

            if (sErrorMsg.Length > 0)
            {
                // Used for debugging
                sErrorMsg = sErrorMsg + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "."
                        + System.Reflection.MethodInfo.GetCurrentMethod().ToString();

                throw new Exception(sErrorMsg); 
            
            }
            return xRetList;
        }


        // This is sorted as most often the list is accessed in the sorted order
        private List<string> m_FieldNameListOrderedByFieldID;
        private List<string> m_KeyListOrderedByFieldID;
        /// <summary>
        /// Not set anywhere in this class; it stays null unless a caller assigns it.
        /// </summary>
        public List<string> SpecialTimestampKeys;

        /// <summary>
        /// Each read of this or the other three list properties makes sure the shared cache is
        /// built; the list returned is the cached instance, so changes made by a caller affect
        /// every later reader.
        /// </summary>
        public List<string> FieldNameListOrderedByFieldID
        {
            get
            {
                SetFieldNameListOrderedByFieldID();             
                return m_FieldNameListOrderedByFieldID;
            }
        }

        public List<string> KeyListOrderedByFieldID
        {
            get
            {
                SetFieldNameListOrderedByFieldID();
                return m_KeyListOrderedByFieldID;
            }
        }

        /// <summary>
        /// Builds all four lists together the first time and does nothing afterwards, so a field
        /// added later never shows up in them. The ID lists follow attribute number through
        /// AOLFieldInfo.CompareTo; the name lists end up in sort order.
        /// </summary>
        public void SetFieldNameListOrderedByFieldID()
        {
            String sErrorMsg = "";
            String sFieldName;
            String sFieldKey;
            List<AOLFieldInfo> xAOLFieldInfoList = null;
 
            try
            {
                if (m_FieldNameListOrderedByFieldID == null)
                {
                    xAOLFieldInfoList = new List<AOLFieldInfo> ();

                    foreach (AOLFieldInfo xAOLFieldInfo in dicAOLFieldInfo.Values)
                    {
                       xAOLFieldInfoList.Add (xAOLFieldInfo);
                    }

                    // Sort uses AOLFieldInfo.CompareTo, so list index i is the field with the i-th
                    // smallest attribute number, not its insertion order.
                    xAOLFieldInfoList.Sort ();

                    m_FieldNameListOrderedByFieldID = new List<string> ();
                    m_KeyListOrderedByFieldID = new List<string> ();
                    m_FieldNameListOrderedByFieldName = new List<string> ();
                    m_KeyListOrderedByFieldName       = new List<string> ();

                    foreach (AOLFieldInfo xAOLFieldInfo in xAOLFieldInfoList)
                    {
                        sFieldName = xAOLFieldInfo.AttributeName;
                        // The key lists hold the upper-cased names used as dictionary keys, so
                        // KeyListOrderedByFieldID[i] always looks up the field named in
                        // FieldNameListOrderedByFieldID[i].
                        sFieldKey = sFieldName.ToUpper();
                        m_FieldNameListOrderedByFieldID.Add(sFieldName);
                        m_KeyListOrderedByFieldID.Add(sFieldKey);
                        m_FieldNameListOrderedByFieldName.Add(sFieldName);
                        m_KeyListOrderedByFieldName.Add(sFieldKey);
                        // Re-sorting after each add keeps the name lists ordered by the default
                        // string comparer; the name and key lists can be ordered differently
                        // because upper-casing changes how names compare.
                        m_FieldNameListOrderedByFieldName.Sort();
                        m_KeyListOrderedByFieldName.Sort();
                    }
                }

            }
            catch (Exception xException)
            {
                sErrorMsg = xException.Message + "\r\n" + xException.StackTrace;
            }

            if (sErrorMsg.Length > 0)
            {
                // Used for debugging
                sErrorMsg = sErrorMsg + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "."
                        + System.Reflection.MethodInfo.GetCurrentMethod().ToString();

                throw new Exception(sErrorMsg); 
            }
        }


        // This is sorted, as some routines rely on it later
        private List<string> m_FieldNameListOrderedByFieldName;
        private List<string> m_KeyListOrderedByFieldName;

        public List<string> FieldNameListOrderedByFieldName
        {
            get
            {
                SetFieldNameListOrderedByFieldID();
                return m_FieldNameListOrderedByFieldName;
            }
        }

        public List<string> KeyListOrderedByFieldName
        {
            get
            {
                SetFieldNameListOrderedByFieldID();
                return m_KeyListOrderedByFieldName;
            }
        }

        /// <summary>
        /// Fetches schema related info for a field which can be subsequently used in the AddColumn method of 
        /// SqlDataRecord.
        /// </summary>
        /// <param name="iFieldIndex">Zero-based index into records <bold>in index order.</bold></param>
        /// <param name="sFieldName">Field name is returned in this parameter</param>
        /// <param name="sSchemaDataType">Schema compatible SQLDBType is returned in this parameter</param>
        /// <param name="iAOLDataType">AOL data type ID is returned in this parameter</param>
        /// <returns>Empty string if success, error message if problems are encountered</returns>
        public string GetSchemaInfoForAField (Int16 iFieldIndex,
                                              out string sFieldName,
                                              out string sSchemaDataType,
                                              out Int16 iAOLDataType)
        {
            String sErrorMsg = "";

            // Guarantee no unexpected values are returned upon failure conditions
            sFieldName = "";
            sSchemaDataType = "";
            iAOLDataType = 0;

            try
            {
                sFieldName = FieldNameListOrderedByFieldID[iFieldIndex];

                AOLFieldInfo xAOLFieldInfo;
                string sFieldKey;

                sFieldKey = KeyListOrderedByFieldID[iFieldIndex];
                // The key list is used for the lookup because the dictionary is keyed by
                // upper-cased name.
                xAOLFieldInfo = dicAOLFieldInfo[sFieldKey];
                iAOLDataType = xAOLFieldInfo.DataTypeID;

                // An unknown AOL type comes back as an error from SchemaTypeFromAOLType, and the
                // field name and AOL type already filled in are still returned.
                sErrorMsg = TypeUtils.SchemaTypeFromAOLType(iAOLDataType, out sSchemaDataType);

                if (sErrorMsg.Length > 0)
                    goto FuncExit;
            }
            catch (Exception xException)
            {
                sErrorMsg = xException.Message + "\r\n" + xException.StackTrace;
            }

        FuncExit:


            if (sErrorMsg.Length > 0)
            {
                // Used for debugging
                sErrorMsg = sErrorMsg + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "."
                        + System.Reflection.MethodInfo.GetCurrentMethod().ToString();

            }
            return sErrorMsg;

        }

        /// <summary>
        /// Gets the field name for the specified field index in the TableInfo
        /// </summary>
        /// <param name="iFieldIndex"></param>
        /// <param name="sFieldName">Name of the field returned in this parameter</param>
        /// <returns></returns>
        public string GetFieldName(Int16 iFieldIndex, out string sFieldName)
        {
            String sErrorMsg = "";

            // Guarantee no unexpected values are returned upon failure conditions           
            sFieldName = "";

            try
            {
                sFieldName = FieldNameListOrderedByFieldID[iFieldIndex];

            }
            catch (Exception xException)
            {
                sErrorMsg = xException.Message + "\r\n" + xException.StackTrace;
            }

            if (sErrorMsg.Length > 0)
            {
                // Used for debugging
                sErrorMsg = sErrorMsg + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "."
                        + System.Reflection.MethodInfo.GetCurrentMethod().ToString();

            }
            return sErrorMsg;
        }

        /// <summary>
        /// Gets the AOLDataType for the specified field index
        /// </summary>
        /// <param name="iFieldIndex">Zero based index into the field info AOLTableInfo.FieldListOrderedByFieldID</param>
        /// <returns></returns>
        public Int16 GetDataType(Int16 iFieldIndex)
        {
            String sErrorMsg = "";
            Int16 iDataType = 0;

            try
            {
                // Need to use uppercase for case-insensitive key field name matching
                string sFieldName = KeyListOrderedByFieldID[iFieldIndex];

                iDataType = dicAOLFieldInfo[sFieldName].DataTypeID;
            }
            catch (Exception xException)
            {
                sErrorMsg = xException.Message + "\r\n" + xException.StackTrace;
            }

            if (sErrorMsg.Length > 0)
            {
                // Used for debugging
                sErrorMsg = sErrorMsg + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "."
                        + System.Reflection.MethodInfo.GetCurrentMethod().ToString();

                throw new Exception(sErrorMsg);
            }

            return iDataType;
        }


#region IComparable<AOLTableInfo> Members

        /// <summary>
        /// Compares the ID (e.g. the number) of this AOLTableInfo object with another instance.
        /// </summary>
        /// <param name="xAOLTableInfoB">AOLTableInfo to compare with</param>
        /// <returns>Result of comparing the IDs; 1 if the other instance is null</returns>
        public int CompareTo(AOLTableInfo xAOLTableInfoB)
        {
            int iRetVal = 0;

            if (xAOLTableInfoB != null)
            {
                iRetVal = ID.CompareTo(xAOLTableInfoB.ID);
            }
            else
            {
                iRetVal = 1;
            }
        
            return iRetVal;
        }


        #endregion
    
    }
}
