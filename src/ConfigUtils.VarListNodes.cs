/*
 * Collects the rows of a variable-list tree in static parallel arrays and bulk-loads them into the
 * SQL Server table VarList. Each row is written as a line of a semicolon-delimited text file, and
 * a format file tells BULK INSERT how to read it. The APEO flow reads the child variables of a
 * simulation block in ProcessVariables and adds each one through AddANodeEO. The AU flow adds rows
 * through AddANodeToAUTree, and its caller can get the field values from DecomposeCompoundValue
 * and GetAUVariableAttributes. InitializationForAUOff2On must run first to reset m_ID, m_Pos and
 * m_nNodes; a batch is flushed automatically at index 100000, and rows still buffered are written
 * only when a commit method is called. Every method returns an error string that is empty on
 * success.
 */
using BelneLia.AspenCxs;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace WelraRel
{
    public partial class ConfigUtils
    {
        #region Config Functions

        #region Off2OnToAPEO Config Functions

        #region Variables Generation for APEO
        /// <summary>
        /// Adds one specified-variable row for each child of the block at sParentCxsPath, all under
        /// parent row iPID. NewID receives the ID of the last row added, and nVars is raised by one
        /// per child. Processing stops at the first child that fails, so the rows added before that
        /// failure stay in the buffer.
        /// </summary>
        public static string ProcessVariables(UnitsGroup xUnitsGroup, string sParentCxsPath, string sParentPath, int iPID, 
            ref int NewID, ref int nVars)
        {
            string sErrorDescription = "";

            string sChildIds = "";
            string[] arrChildId = null;
            string[] arrChildCxsFullPathClass = null;
            List<string> lst = null;

            try
            {
                // The child IDs come back as one string with one ID per line; an error from the
                // lookup is returned unchanged apart from the routine suffix.
                sErrorDescription = CxsUtils.GetChildIDs(m_CxsCase, sParentCxsPath, out sChildIds);
                if (sErrorDescription != "") { goto Label999; }
                // A block with no children is an error, not an empty success, so nVars and the
                // buffer stay untouched.
                if (string.IsNullOrWhiteSpace(sChildIds))
                {
                    sErrorDescription = string.Format(AOLLocalization.Properties.Resources.BlockHasNoChildID, sParentCxsPath);
                    goto Label999;
                }
                else
                {
                    // Trimming before the split stops a trailing line break from yielding an empty
                    // last ID.
                    sChildIds = sChildIds.Trim();
                    arrChildId = sChildIds.Split(AOLConstants.CharArrayNewLineWOR);
                }

                // Resets the shared CxsUtils dictionaries before the attribute fetch, so that
                // entries from an earlier block cannot be matched by the lookups below.
                AOLCxsNode.m_ModelType = m_ModelType;
                CxsUtils.m_dicAttribute = new Dictionary<string, string>();
                CxsUtils.m_dicNodeType = new Dictionary<string, string>();
                if (CxsUtils.m_dicAOLCxsNodeAll != null) { CxsUtils.m_dicAOLCxsNodeAll.Clear(); CxsUtils.m_dicAOLCxsNodeAll = null; }
                CxsUtils.m_dicAOLCxsNodeAll = new Dictionary<string, AOLCxsNode>();
                // Holds the full path of each child, at the same index as its ID in arrChildId.
                arrChildCxsFullPathClass = new string[arrChildId.Length];

                for (int k = 0; k < arrChildId.Length; k++)
                {
                    arrChildCxsFullPathClass[k] = CxsPath.CombinePathAndId(sParentCxsPath, arrChildId[k]);
                    AOLCxsNode xAOLCxsNodeTemp = new AOLCxsNode(-1, null, arrChildCxsFullPathClass[k], "");
                }

                for (int k = 0; k < arrChildCxsFullPathClass.Length; k++)
                {
                    AOLCxsNode xAOLCxsNodeTemp = new AOLCxsNode(-1, null, arrChildCxsFullPathClass[k], "");
                }
                lst = new List<string>();
                {
                    for (int k = 0; k < arrChildCxsFullPathClass.Length; k++) { lst.Add(arrChildCxsFullPathClass[k].ToUpper()); }
                }
                if (lst.Count > 0)
                {
                    // Fetches the attributes of all children in one call, which fills the node
                    // dictionary read in the loop below.
                    sErrorDescription = CxsUtils.GetAttributesForAListOfPathsForAPEOVars(m_CxsCase, lst);
                    if (sErrorDescription.Length > 0)
                    {
                        goto Label999;
                    }
                }

                // Prefix for each row's long name: with parent path "B1" and child "T", the long
                // name is "B1", then m_EODelimiter, then "T".
                string sNextEODelimiter = sParentPath + m_EODelimiter;
                for (int i = 0; i < arrChildId.Length; i++)
                {

                    // Throws KeyNotFoundException if the attribute fetch left no entry for this
                    // path; the catch block turns that into the returned error.
                    AOLCxsNode xAOLCxsNode = CxsUtils.m_dicAOLCxsNodeAll[lst[i]];

                    AOLSpecEnum xAOLSpecEnum;
                    // A status that cannot be mapped to a spec type aborts the whole block, and
                    // the error is prefixed with the variable's path.
                    sErrorDescription = TypeUtils.VariableStatus2SpecType(xAOLCxsNode.Status, out xAOLSpecEnum);
                    if (sErrorDescription.Length > 0)
                    {
                        sErrorDescription = AOLLocalization.Properties.Resources.VariablePath + xAOLCxsNode.Path + "\r\n" + sErrorDescription;
                        goto Label999;
                    }

                    int iUnitRow;
                    int iUnitCol;
                    // Maps the node's dimension and units to a unit row and column in xUnitsGroup.
                    sErrorDescription = xUnitsGroup.GetUnitRowColBySysUTNameSysUName(xAOLCxsNode.Dimension,
                        xAOLCxsNode.Units, out iUnitRow, out iUnitCol);
                    if (sErrorDescription.Length > 0)
                    {
                        // An unknown unit is not an error: the variable falls back to the
                        // structure type, and its column is only recomputed in AddANodeEO, which
                        // sets it to dimensionless for that type.
                        iUnitRow = (int)UnitsPhysicalTypeIDEnum.APlusVariablesStructure;
                        iUnitCol = (int)UnitTypeIDEnum.dimensionless;
                        sErrorDescription = "";
                    }

                    // Every child is added as a specified variable with upper, lower and step
                    // bounds all set to 1e+35. Its parent is iPID and its node type is 0, and the long
                    // name is the parent path, the delimiter and the child ID.
                    sErrorDescription = AddANodeEO(xUnitsGroup, iPID, 0, arrChildId[i], xAOLCxsNode.Value, xAOLCxsNode.Units, iUnitRow, (int)CxsObjectTypeEnum.VARIABLE, (short)AOLVarBoundTypeEnum.SPECIFIED,
                         (short)xAOLSpecEnum, 1e+35, 1e+35, 1e+35, ref NewID, ref m_APEO_XID, sNextEODelimiter + arrChildId[i]);
                    if (sErrorDescription != "") { goto Label999; }

                    // Counts only rows that were buffered successfully.
                    nVars += 1;

                }//for (int i = 0; i < arrChildId.Length; i++)
            }
            catch (Exception ex)
            {
                // Exceptions become part of the returned text together with the stack trace, so no
                // exception reaches the caller.
                sErrorDescription = ex.Message + "\r\n" + ex.StackTrace;
                goto Label999;
            }

        Label999:
            if (sErrorDescription != "")
            {
                // Appends the declaring type and the method signature, so that an error passed up
                // through several of these methods records each routine it went through.
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." +
                   MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrorDescription;
        }
        #endregion // ProcessVariables

        #region Commit Rows for APEO VarList
        /// <summary>
        /// Writes the buffered rows 0..m_Pos to a text file, bulk-inserts them into VarList with
        /// the full APEO column set, and then waits for the table count to catch up. m_Pos is reset
        /// to -1 on success and on failure, so a failed batch is dropped and is not retried.
        /// </summary>
        public static string CommitRowsForAPEO()
        {
            string sErrorDescription = "";
            List<string> lst = null;
            string sSQLPath;
            string sVarFilePathName;
            string sVarListFull;
            int iMaxArg = (int)VINodeTableColEnum.Max;
            string[] sArrV = new string[iMaxArg];
            string[] sArrColumnName = null;
            int nCount = 0;

            string sHeaderList;
            string sContent = "";
            string sInformixBDProjectName = "";
            string sBDProjectNameFull;

            try
            {
                string sSQL;
                sSQL = "SELECT COUNT(*) As MyCount FROM VarList";

                // Strips the last extension from the model name, so "Plant.bkp" gives "Plant" and
                // "a.b.c" gives "a.b"; a name without a dot is used whole.
                int iPos = m_ModelName.LastIndexOf(".");
                if (iPos >= 0)
                {
                    sInformixBDProjectName = m_ModelName.Substring(0, iPos);
                }
                else
                {
                    sInformixBDProjectName = m_ModelName;
                }
                // The adjusted project name names both the working subfolder and the data file.
                sErrorDescription = AppUtils.ModifyProjectName(sInformixBDProjectName, out sBDProjectNameFull);
                if (sErrorDescription != "") { goto Label999; }
                sSQLPath = Path.Combine(AOLSysWorkDirModifiedProjectNameConfig, sBDProjectNameFull);

                // Checks the working folder before anything is written to it.
                sErrorDescription = AppUtils.CheckWorkDir(sSQLPath);
                if (sErrorDescription != "") { goto Label999; }

                lst = new List<string>();
                lst.Clear();

                // Column names are placed by their VINodeTableColEnum index, so the header and
                // every data line have the same column order.
                sArrColumnName = new string[iMaxArg];
                sArrColumnName[(int)VINodeTableColEnum.ID] = "ID";
                sArrColumnName[(int)VINodeTableColEnum.ParentID] = "ParentID";
                sArrColumnName[(int)VINodeTableColEnum.NodeType] = "NodeType";
                sArrColumnName[(int)VINodeTableColEnum.NodeText] = "NodeText";
                sArrColumnName[(int)VINodeTableColEnum.Value] = "Value";
                sArrColumnName[(int)VINodeTableColEnum.UnitsType] = "UnitsType";
                sArrColumnName[(int)VINodeTableColEnum.Units] = "Units";
                sArrColumnName[(int)VINodeTableColEnum.UnitRow] = "UnitRow";
                sArrColumnName[(int)VINodeTableColEnum.UnitCol] = "UnitCol";
                sArrColumnName[(int)VINodeTableColEnum.ObjectType] = "ObjectType";
                sArrColumnName[(int)VINodeTableColEnum.XID] = "XID";
                sArrColumnName[(int)VINodeTableColEnum.LongName] = "LongName";
                sArrColumnName[(int)VINodeTableColEnum.BoundType] = "BoundType";
                sArrColumnName[(int)VINodeTableColEnum.Spec] = "Spec";
                sArrColumnName[(int)VINodeTableColEnum.UpperBound] = "UpperBound";
                sArrColumnName[(int)VINodeTableColEnum.LowerBound] = "LowerBound";
                sArrColumnName[(int)VINodeTableColEnum.StepBound] = "StepBound";

                // The header becomes the first line of the file; the FIRSTROW = 2 option below
                // makes BULK INSERT skip it.
                sHeaderList = string.Join(AOLConstants.StringSemicolon, sArrColumnName);
                lst.Add(sHeaderList);

                // The bound is inclusive because m_Pos is the index of the last filled slot, so a
                // batch holds m_Pos + 1 rows.
                for (int i = 0; i <= m_Pos; i++)
                {
                    sArrV[(int)VINodeTableColEnum.ID] = m_arrID[i].ToString();
                    sArrV[(int)VINodeTableColEnum.ParentID] = m_arrParentID[i].ToString();
                    sArrV[(int)VINodeTableColEnum.NodeType] = m_arrNodeType[i].ToString();
                    // Free-text fields go through ToDBReadyString before they are joined with
                    // semicolons.
                    sArrV[(int)VINodeTableColEnum.NodeText] = StringUtils.ToDBReadyString(m_arrNodeText[i]);
                    sArrV[(int)VINodeTableColEnum.Value] = m_arrValue[i];
                    sArrV[(int)VINodeTableColEnum.UnitsType] = m_arrPhysicalTypeDisplayName[i];
                    sArrV[(int)VINodeTableColEnum.Units] = m_arrUnits[i];
                    sArrV[(int)VINodeTableColEnum.UnitRow] = m_arrUnitRow[i].ToString();
                    sArrV[(int)VINodeTableColEnum.UnitCol] = m_arrUnitCol[i].ToString();
                    sArrV[(int)VINodeTableColEnum.ObjectType] = m_arrObjectType[i].ToString();
                    sArrV[(int)VINodeTableColEnum.XID] = m_arrXID[i].ToString();
                    sArrV[(int)VINodeTableColEnum.LongName] = StringUtils.ToDBReadyString(m_arrLongName[i]);
                    sArrV[(int)VINodeTableColEnum.BoundType] = m_arrBoundType[i];
                    sArrV[(int)VINodeTableColEnum.Spec] = m_arrSpec[i];
                    double fValue;
                    // The bounds were stored with the current culture's ToString, so they are
                    // parsed with that culture and rewritten in en-US form; in a comma-decimal
                    // culture "1,5" becomes "1.5". Text that does not parse is written unchanged.
                    if (Double.TryParse(m_arrUpperBound[i], out fValue))
                    {
                        sArrV[(int)VINodeTableColEnum.UpperBound] = fValue.ToString(AOLConstants.Culture_enUS);
                    }
                    else
                    {
                        sArrV[(int)VINodeTableColEnum.UpperBound] = m_arrUpperBound[i];
                    }
                    if (Double.TryParse(m_arrLowerBound[i], out fValue))
                    {
                        sArrV[(int)VINodeTableColEnum.LowerBound] = fValue.ToString(AOLConstants.Culture_enUS);
                    }
                    else
                    {
                        sArrV[(int)VINodeTableColEnum.LowerBound] = m_arrLowerBound[i];
                    }
                    if (Double.TryParse(m_arrStepBound[i], out fValue))
                    {
                        sArrV[(int)VINodeTableColEnum.StepBound] = fValue.ToString(AOLConstants.Culture_enUS);
                    }
                    else
                    {
                        sArrV[(int)VINodeTableColEnum.StepBound] = m_arrStepBound[i];
                    }

                    // One semicolon-separated line per row, with fields in column-enum order.
                    string s = string.Join(AOLConstants.StringSemicolon, sArrV);
                    lst.Add(s);
                }//for (int i = 0; i <= m_Pos; i++)
                // Lines are joined with CRLF, which matches the row terminator given to BULK
                // INSERT.
                sVarListFull = String.Join("\r\n", lst);

                // Post-processes the joined text in place; an error here aborts before any file is
                // written.
                sErrorDescription = FileFolderUtils.FixLastStringFieldAndRemoveLeftAndRightDoubleQuoteForSQL(VersionHelper.InternalVersion, AOLConstants.StringSemicolon, sArrColumnName, ref sVarListFull);
                if (sErrorDescription != "") { goto Label999; }

                // The data file is named after the project, and each commit overwrites the
                // previous batch file.
                sVarFilePathName = Path.Combine(sSQLPath, sBDProjectNameFull + ".txt");
                sErrorDescription = FileFolderUtils.PutFileContent(sVarFilePathName, sVarListFull);
                if (sErrorDescription != "")
                {
                    sErrorDescription = string.Format(AOLLocalization.Properties.Resources.FailedToWriteToFile, sVarFilePathName);
                    goto Label999;
                }

                // The format file is rebuilt and rewritten on each commit, next to the data file.
                sErrorDescription = SQLDBUtils.GetSQLSchemaForVarListBulkInsertForAPEO(AOLConstants.StringSemicolon, out sContent);
                if (sErrorDescription.Length > 0) { goto Label999; }
                sErrorDescription = FileFolderUtils.PutFileContentWithEncoding(Path.Combine(sSQLPath, "Schema.fmt"), Encoding.Default, sContent);
                if (sErrorDescription.Length > 0) { goto Label999; }
                string sCommandText;
                // Single quotes in the paths are doubled so that they stay valid inside the T-SQL
                // string literals. BULK INSERT resolves both paths on the database server, not in
                // this process.
                sCommandText = string.Format("bulk insert VarList from '{0}' with (fieldterminator = ';', rowterminator = '\\r\\n',  firstrow = 2, FORMATFILE  = '{1}')",
                                    sVarFilePathName.Replace("'", "''"), Path.Combine(sSQLPath, "Schema.fmt").Replace("'", "''"));
                sErrorDescription = SQLDBUtils.ExecuteNonQuery(m_cnVarList, sCommandText);
                if (sErrorDescription.Length > 0) { goto Label999; }

                sSQL = "SELECT COUNT(*) As MyCount FROM VarList";
                // Polls up to 201 times, 250 ms apart (about 50 seconds), and then carries on
                // whether or not the count matched.
                int iNumLoops = 200;
                for (int i = 0; i <= iNumLoops; i++)
                {
                    GetRsCountFromVarDBB(ref m_cnVarList, sSQL, ref nCount);
                    // The expected total is the rows from earlier commits plus this batch: with
                    // m_nNodes = 100001 and m_Pos = 499, it waits for 100501. A failed count read
                    // leaves nCount at 0, so polling continues.
                    if (nCount == m_nNodes + m_Pos + 1)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(250);
                }

            }
            catch (Exception ex)
            {
                sErrorDescription = ex.Message + "\r\n" + ex.StackTrace;
                goto Label999;
            }

        Label999:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." +
                   MethodInfo.GetCurrentMethod().ToString();
            }
            else
            {
                // The running total grows only when the commit succeeded, which keeps the next
                // batch's expected count consistent with the table.
                m_nNodes = m_nNodes + m_Pos + 1;
            }

            // Empties the buffer; the next Add call writes at index 0.
            m_Pos = -1;

            return sErrorDescription;
        }

        #endregion // CommitRowsForAPEO

        #region GetRecordsetFromVarDB
        /// <summary>
        /// Runs a scalar query such as SELECT COUNT(*) on cn and returns the converted value in
        /// nCount.
        /// </summary>
        public static string GetRsCountFromVarDBB(ref System.Data.SqlClient.SqlConnection cn, string sSQL, ref int nCount)
        {
            string sErrorDescription = "";
            object obj = DBNull.Value;

            try
            {
                // Setting nCount to 0 first means that any failure leaves the count at 0 instead
                // of an old value.
                nCount = 0;

                sErrorDescription = SQLDBUtils.GetConfigInfo(cn, sSQL, out obj);
                if (!string.IsNullOrEmpty(sErrorDescription)) { goto Label999; }

                // Convert.ToInt32 throws on a DBNull result; that is caught and returned as an
                // error.
                nCount = Convert.ToInt32(obj);
            }
            catch (Exception ex)
            {
                sErrorDescription = ex.Message + "\r\n" + ex.StackTrace;
                goto Label999;
            }

        Label999:
            if (!string.IsNullOrEmpty(sErrorDescription))
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine= " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." +
                   MethodInfo.GetCurrentMethod().ToString();
            }

            return sErrorDescription;
        }
        #endregion // GetRecordsetFromVarDB

        #region CountProcessedNodes
        /// <summary>
        /// Increments the processed-node counter and reports progress on every 10000th call.
        /// </summary>
        public static string CountProcessedNodes(ICallBackAgent xCallBackAgentObject, ref int iNumberOfNodesProcessed)
        {
            string sErrorDescription = "";

            try
            {
                iNumberOfNodesProcessed = iNumberOfNodesProcessed + 1;
                // Fires when the counter reaches an exact multiple: the call that moves it from
                // 9999 to 10000 reports, and the next report is at 20000.
                if ((iNumberOfNodesProcessed % 10000) == 0)
                {
                    string s;
                    s = DateTime.Now.ToString(Thread.CurrentThread.CurrentUICulture) + "   " + string.Format(AOLLocalization.Properties.Resources.NodesProcessed,
                            iNumberOfNodesProcessed.ToString());
                    // With a callback agent the message goes to it; otherwise it is appended to
                    // the text output file set up during initialization.
                    if (xCallBackAgentObject != null)
                    {
                        xCallBackAgentObject.SendMessage(s);
                    }
                    else
                    {
                        FileFolderUtils.AppendTextToFile(m_OffToOnTextOutpuFilePathName, s);
                    }
                }
            }
            catch (Exception ex)
            {
                sErrorDescription = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." +
                   MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrorDescription;
        }

        #endregion // CountProcessedNodes

        #region Add a node into the APEO VarList Tree
        /// <summary>
        /// Finds the numeric units ID for a units name within unit type iUTypeID, for the APlusVar
        /// purpose and the InAspenPlus application type; iUID stays 0 on failure.
        /// </summary>
        public static string GetUIDByNameForAPEO(UnitsGroup xUnitsGroup, int iUTypeID, string sUName, out int iUID)
        {
            string sErrorDescription = "";
            iUID = 0;

            try
            {
                string sTemp;

                sErrorDescription = xUnitsGroup.GetUIDByNameByAppType(UOMPurposeEnum.APlusVar, AOLAppTypeEnum.InAspenPlus, iUTypeID, sUName, out sTemp);
                if (sErrorDescription.Length > 0) { goto Label999; }
                // A lookup that succeeds but returns no text is still an error, because it gives
                // no usable ID.
                if (sTemp.Length == 0)
                {
                    sErrorDescription = AOLLocalization.Properties.Resources.RetrievedUnitsIDIsBlank;
                    goto Label999;
                }

                // Int32.Parse throws on non-numeric text, and the catch block reports that.
                iUID = Int32.Parse(sTemp);
            }
            catch (Exception ex)
            {
                sErrorDescription = ex.Message + "\r\n" + ex.StackTrace;
                goto Label999;
            }

        Label999:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." +
                   MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrorDescription;
        }

        /// <summary>
        /// Appends one APEO row at index m_Pos + 1 with the next m_ID, returns that ID through ID,
        /// and advances XID for leaf nodes. iPhysicalType is stored as the unit row, and the unit
        /// column is derived from it and sUnits. The buffer is committed once it reaches index
        /// 100000.
        /// </summary>
        public static string AddANodeEO(
                    UnitsGroup xUnitsGroup
                    , int iPID
                    , short iNodeType
                    , string sNodeText
                    , string sValue
                    , string sUnits
                    , int iPhysicalType
                    , int iObjectType
                    , short iBoundType
                    , short iSpec
                    , double dUpperBound
                    , double dLowerBound
                    , double dStepBound
                    , ref int ID
                    , ref int XID
                    , string sLongName)
        {
            string sErrorDescription = "";

            try
            {
                // m_ID and m_Pos advance before the slot is filled; after initialization the first
                // row gets ID 1 at index 0.
                m_ID += 1;
                m_Pos += 1;
                m_arrParentID[m_Pos] = iPID;
                m_arrNodeType[m_Pos] = iNodeType;
                m_arrNodeText[m_Pos] = sNodeText;
                m_arrValue[m_Pos] = sValue;
                m_arrUnits[m_Pos] = sUnits;
                // The unit row may be replaced below if the units name cannot be resolved.
                m_arrUnitRow[m_Pos] = iPhysicalType;
                // A physical type of 0 means no type was given, so the row gets no display name
                // and a unit column of 0.
                if (iPhysicalType == 0) //not specified
                {
                    m_arrPhysicalTypeDisplayName[m_Pos] = "";
                }
                else
                {
                    string sKey = iPhysicalType.ToString();
                    // Throws KeyNotFoundException for a type ID that is missing from dicUnitType;
                    // that is caught and returned as an error.
                    m_arrPhysicalTypeDisplayName[m_Pos] = xUnitsGroup.dicUnitType[sKey].DisplayName;
                }
                int iUnitCol = 0;
                // The structure type always uses the dimensionless column without a units lookup.
                if (iPhysicalType == (int)UnitsPhysicalTypeIDEnum.APlusVariablesStructure)
                {
                    iUnitCol = (int)UnitTypeIDEnum.dimensionless;
                }
                else if (iPhysicalType != 0)
                {
                    // If the units name is not known for this type, the row is stored as structure
                    // type and dimensionless instead of failing.
                    sErrorDescription = GetUIDByNameForAPEO(xUnitsGroup, iPhysicalType, sUnits, out iUnitCol);
                    if (sErrorDescription != "")
                    {
                        sErrorDescription = "";
                        iUnitCol = (int)UnitTypeIDEnum.dimensionless;
                        m_arrUnitRow[m_Pos] = (int)UnitsPhysicalTypeIDEnum.APlusVariablesStructure;
                        // Units that cannot be resolved are recorded once per type and upper-cased
                        // name: type 5 with "kg/h" gives the key "5_KG/H", and the first spelling
                        // seen is the one kept.
                        string sCustomUnitsKey = iPhysicalType.ToString() + "_" + sUnits.ToUpper();
                        if (m_dicCustomUnitsUsedByAPEOVarList.ContainsKey(sCustomUnitsKey) == false)
                        {
                            m_dicCustomUnitsUsedByAPEOVarList.Add(sCustomUnitsKey, sUnits);
                        }
                    }
                }
                m_arrUnitCol[m_Pos] = iUnitCol;
                m_arrObjectType[m_Pos] = iObjectType;
                // Bound type, spec and the three bounds are stored as text in the current culture,
                // and the commit rewrites the bounds in en-US form.
                m_arrBoundType[m_Pos] = iBoundType.ToString();
                m_arrSpec[m_Pos] = iSpec.ToString();
                m_arrUpperBound[m_Pos] = dUpperBound.ToString();
                m_arrLowerBound[m_Pos] = dLowerBound.ToString();
                m_arrStepBound[m_Pos] = dStepBound.ToString();
                // A negative XID switches numbering off; otherwise only SaveAsLeaf nodes get the
                // next XID, and the row stores the value after that increment.
                if (XID >= 0)
                {
                    if (iNodeType == (int)NodeTypeEnum.SaveAsLeaf) { XID += 1; }
                }
                m_arrXID[m_Pos] = XID;
                m_arrLongName[m_Pos] = sLongName;
                m_arrID[m_Pos] = m_ID;
                // Returns the new row's ID so that the caller can use it as the parent of child
                // rows.
                ID = m_ID;

                // Flushes once index 100000 is filled, which is 100001 rows, before the next call
                // writes past the arrays.
                if (m_Pos >= 100000)
                {
                    sErrorDescription = CommitRowsForAPEO();
                    if (sErrorDescription != "") { goto Label999; }
                }

                // Counts every row added, including one that just triggered a commit.
                sErrorDescription = CountProcessedNodes(m_Off2OnCallBackAgent, ref m_NumberOfNodesProcessed);
                if (sErrorDescription != "") { goto Label998; }

            }
            catch (Exception ex)
            {
                sErrorDescription = ex.Message + "\r\n" + ex.StackTrace;
                goto Label999;
            }

        Label998:
        Label999:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." +
                   MethodInfo.GetCurrentMethod().ToString();
            }

            return sErrorDescription;
        }
        #endregion // AddANodeEO

        #region Initialization for AU and Indirect Management
        /// <summary>
        /// Resets the shared buffer state before a new run, and picks the progress target: the
        /// callback agent, or a fresh text file when there is none.
        /// </summary>
        public static string InitializationForAUOff2On(string sOnDir, string sModelName, ref ICallBackAgent xCallBackAgentObject)
        {
            string sErrorDescription;

            sErrorDescription = "";

            try
            {

                // Only these arrays are allocated here, each with MaxAPEOBufferPlusOne slots;
                // because rows are written up to index 100000 before a flush, that size must be
                // larger than 100000.
                m_arrParentID = new int[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrNodeType = new short[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrNodeText = new string[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrPhysicalTypeDisplayName = new string[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrUnits = new string[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrUnitRow = new int[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrUnitCol = new int[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrObjectType = new int[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrSpec = new string[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrLongName = new string[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrID = new int[AOLConstants.MaxAPEOBufferPlusOne];

                m_ModelName = sModelName;
                // Counters start so that the first row gets ID 1 at index 0 and the commit-count
                // check starts from zero rows already in the table.
                m_XID = 0;
                m_ID = 0;
                m_Pos = -1;
                m_nNodes = 0;
                m_BlockStreamCount = -1;
                m_NumberOfNodesProcessed = 0;
                m_Off2OnCallBackAgent = xCallBackAgentObject;
                // Without a callback agent, progress lines go to a file derived from sOnDir and
                // sModelName.
                if (xCallBackAgentObject == null)
                {
                    sErrorDescription = FileFolderUtils.GetOffToOnTextOutpuFilePathName(sOnDir, sModelName, out m_OffToOnTextOutpuFilePathName);
                    if (sErrorDescription != "") { goto Label999; }
                    // Any file from an earlier run is deleted, so the appended progress lines
                    // start fresh.
                    if (File.Exists(m_OffToOnTextOutpuFilePathName)) { File.Delete(m_OffToOnTextOutpuFilePathName); }
                }
                else
                {
                    m_OffToOnTextOutpuFilePathName = "";
                }
                // The 2000-by-7 block/stream name table is created only on the first call, and
                // later calls reuse it without clearing it.
                if (m_arrBlockStreamName == null) { m_arrBlockStreamName = new string[2000, 7]; }
            }
            catch (Exception ex)
            {
                sErrorDescription = ex.Message + "\r\n" + ex.StackTrace;
                goto Label999;
            }

        Label999:
            if (sErrorDescription != "")
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." +
                   MethodInfo.GetCurrentMethod().ToString();
            }

            return sErrorDescription;
        }
        #endregion // InitializationForAUOff2On

        #region Commit Rows for AU VarList
        /// <summary>
        /// Commits the buffered AU rows the same way CommitRowsForAPEO does, but with the 11-column
        /// AU layout and the AU format file.
        /// </summary>
        public static string CommitRowsForAU()
        {
            string sErrorDescription = "";
            List<string> lst = null;
            string sSQLPath;
            string sVarFilePathName;
            string sVarListFull;
            int iMaxArg = 11;
            string[] sArrV = new string[iMaxArg];
            string[] sArrColumnName = null;
            int nCount = 0;

            string sHeaderList;
            string sContent = "";
            string sInformixBDProjectName = "";
            string sBDProjectNameFull;

            try
            {
                string sSQL;
                sSQL = "SELECT COUNT(*) As MyCount FROM VarList";

                int iPos = m_ModelName.LastIndexOf(".");
                if (iPos >= 0)
                {
                    sInformixBDProjectName = m_ModelName.Substring(0, iPos);
                }
                else
                {
                    sInformixBDProjectName = m_ModelName;
                }
                sErrorDescription = AppUtils.ModifyProjectName(sInformixBDProjectName, out sBDProjectNameFull);
                if (sErrorDescription != "") { goto Label999; }
                sSQLPath = Path.Combine(AOLSysWorkDirModifiedProjectNameConfig, sBDProjectNameFull);

                sErrorDescription = AppUtils.CheckWorkDir(sSQLPath);
                if (sErrorDescription != "") { goto Label999; }

                lst = new List<string>();
                lst.Clear();

                sArrColumnName = new string[iMaxArg];
                sArrColumnName[0] = "ID";
                sArrColumnName[1] = "ParentID";
                sArrColumnName[2] = "NodeType";
                sArrColumnName[3] = "NodeText";
                sArrColumnName[4] = "UnitsType";
                sArrColumnName[5] = "Units";
                sArrColumnName[6] = "UnitRow";
                sArrColumnName[7] = "UnitCol";
                sArrColumnName[8] = "ObjectType";
                sArrColumnName[9] = "LongName";
                sArrColumnName[10] = "Spec";

                sHeaderList = string.Join(AOLConstants.StringSemicolon, sArrColumnName);
                lst.Add(sHeaderList);

                // Writes rows 0..m_Pos inclusive, as the APEO commit does.
                for (int i = 0; i <= m_Pos; i++)
                {
                    sArrV[0] = m_arrID[i].ToString();
                    sArrV[1] = m_arrParentID[i].ToString();
                    sArrV[2] = m_arrNodeType[i].ToString();
                    sArrV[3] = StringUtils.ToDBReadyString(m_arrNodeText[i]);
                    sArrV[4] = m_arrPhysicalTypeDisplayName[i];
                    sArrV[5] = m_arrUnits[i];
                    sArrV[6] = m_arrUnitRow[i].ToString();
                    sArrV[7] = m_arrUnitCol[i].ToString();
                    sArrV[8] = m_arrObjectType[i].ToString();
                    sArrV[9] = StringUtils.ToDBReadyString(m_arrLongName[i]);
                    sArrV[10] = m_arrSpec[i];

                    string s = string.Join(AOLConstants.StringSemicolon, sArrV);
                    lst.Add(s);
                }//for (int i = 0; i <= m_Pos; i++)
                sVarListFull = String.Join("\r\n", lst);

                sErrorDescription = FileFolderUtils.FixLastStringFieldAndRemoveLeftAndRightDoubleQuoteForSQL(VersionHelper.InternalVersion
                    , AOLConstants.StringSemicolon, sArrColumnName, ref sVarListFull);
                if (sErrorDescription != "") { goto Label999; }

                sVarFilePathName = Path.Combine(sSQLPath, sBDProjectNameFull + ".txt");
                sErrorDescription = FileFolderUtils.PutFileContent(sVarFilePathName, sVarListFull);
                if (sErrorDescription != "")
                {
                    sErrorDescription = string.Format(AOLLocalization.Properties.Resources.FailedToWriteToFile, sVarFilePathName);
                    goto Label999;
                }

                // The AU format file describes the 11 columns written above.
                sErrorDescription = SQLDBUtils.GetSQLSchemaForVarListBulkInsertForAU(AOLConstants.StringSemicolon, out sContent);
                if (sErrorDescription.Length > 0) { goto Label999; }
                sErrorDescription = FileFolderUtils.PutFileContentWithEncoding(Path.Combine(sSQLPath, "Schema.fmt"), Encoding.Default, sContent);
                if (sErrorDescription.Length > 0) { goto Label999; }
                string sCommandText;
                sCommandText = string.Format("bulk insert VarList from '{0}' with (fieldterminator = ';', rowterminator = '\\r\\n',  firstrow = 2, FORMATFILE  = '{1}')",
                                sVarFilePathName.Replace("'", "''"), Path.Combine(sSQLPath, "Schema.fmt").Replace("'", "''"));
                sErrorDescription = SQLDBUtils.ExecuteNonQuery(m_cnVarList, sCommandText);
                if (sErrorDescription.Length > 0) { goto Label999; }

                sSQL = "SELECT COUNT(*) As MyCount FROM VarList";
                // Same bounded wait as the APEO commit: at most 201 checks, 250 ms apart.
                int iNumLoops = 200;
                for (int i = 0; i <= iNumLoops; i++)
                {
                    GetRsCountFromVarDBB(ref m_cnVarList, sSQL, ref nCount);
                    if (nCount == m_nNodes + m_Pos + 1)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(250);
                }

            }
            catch (Exception ex)
            {
                sErrorDescription = ex.Message + "\r\n" + ex.StackTrace;
                goto Label999;
            }

        Label999:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." +
                   MethodInfo.GetCurrentMethod().ToString();
            }
            else
            {
                // On success the total of committed rows grows by this batch's m_Pos + 1.
                m_nNodes = m_nNodes + m_Pos + 1;
            }

            // The buffer is reset whether or not the commit succeeded.
            m_Pos = -1;

            return sErrorDescription;
        }

        #endregion // CommitRowsForAU

        #region Add a node into the AU VarList Tree
        #region Common Short Cut Functions
        /// <summary>
        /// Default attributes for AU: a blank spec and a structure-type, dimensionless unit.
        /// </summary>
        private static void InitializeUnitRowUnitColSpecTypeForAU(out int iUnitRow, out int iUnitCol, out short iSpecType)
        {
            iSpecType = (short)AOLSpecEnum.Blank;
            iUnitRow = (int)UnitsPhysicalTypeIDEnum.APlusVariablesStructure;
            iUnitCol = (int)UnitTypeIDEnum.dimensionless;
        }
        /// <summary>
        /// Converts an AU spec-type name and units into a spec enum value and a unit row and
        /// column, and falls back to defaults instead of failing on unknown values.
        /// </summary>
        public static string GetAUVariableAttributes(string sSpecType, string sUnitsType, string sUnits,
                        out int iUnitRow, out int iUnitCol, out short iSpecType)
        {
            string sErrorDescription = "";
            InitializeUnitRowUnitColSpecTypeForAU(out iUnitRow, out iUnitCol, out iSpecType);

            try
            {
                // Matching ignores case, so "fixed" and "FIXED" both give Fixed.
                if (sSpecType.Equals("Free", StringComparison.InvariantCultureIgnoreCase))
                {
                    iSpecType = (int)AOLSpecEnum.Free;
                }
                else if (sSpecType.Equals("Fixed", StringComparison.InvariantCultureIgnoreCase))
                {
                    iSpecType = (int)AOLSpecEnum.Fixed;
                }
                else if (sSpecType.Equals("Initial", StringComparison.InvariantCultureIgnoreCase))
                {
                    iSpecType = (int)AOLSpecEnum.Initial;
                }
                else if (sSpecType.Equals("RateInitial", StringComparison.InvariantCultureIgnoreCase))
                {
                    iSpecType = (int)AOLSpecEnum.RateInitial;
                }
                else
                {
                    // Any other name, including an empty one, is treated as Free; only an
                    // exception, such as a null sSpecType, leaves the Blank default.
                    iSpecType = (int)AOLSpecEnum.Free;
                }

                UnitsGroup xUnitsGroup;
                // Uses the shared project units group, not one passed in by the caller.
                xUnitsGroup = AppContentBase.m_TheStaticProjInfo.theUnitsGroup;

                // Empty units keep the structure-type and dimensionless defaults, whatever
                // sUnitsType holds.
                if (sUnits != "")
                {
                    sErrorDescription = xUnitsGroup.GetUnitRowColByACMDimensionUName(sUnitsType, sUnits, out iUnitRow, out iUnitCol);
                    // An unknown dimension or units name drops back to structure type and
                    // dimensionless, and the lookup error is cleared.
                    if (sErrorDescription != "")
                    {
                        iUnitRow = (int)UnitsPhysicalTypeIDEnum.APlusVariablesStructure;
                        iUnitCol = (int)UnitTypeIDEnum.dimensionless;
                        sErrorDescription = "";
                    }
                }
            }
            catch (Exception ex)
            {
                sErrorDescription = ex.Message + "\r\n" + ex.StackTrace;
                goto Label999;
            }

        Label999:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." +
                   MethodInfo.GetCurrentMethod().ToString();
            }

            return sErrorDescription;
        }
        #endregion // GetAUVariableAttributes

        #region Add A Node To AU Tree
        /// <summary>
        /// Appends one AU row at index m_Pos + 1 with the next m_ID and returns that ID through ID.
        /// XID is advanced for leaf nodes but is not stored, because the AU layout has no XID
        /// column. sValue is not stored in the row.
        /// </summary>
        public static string AddANodeToAUTree(
                            int iParentID,
                            short iNodeType,
                            string sNodeText,
                            string sValue,
                            string sUnitsType,
                            string sUnits,
                            int iUnitRow,
                            int iUnitCol,
                            ref int ID,
                            ref int XID,
                            string sLongName,
                            int iObjectType,
                            short iSpecType)
        {
            string sErrorDescription = "";
            try
            {
                // A leaf with a missing unit row or column (0) is stored as structure type and
                // dimensionless; non-leaf nodes keep whatever was passed.
                if (iNodeType == (int)NodeTypeEnum.SaveAsLeaf)
                {
                    if ((iUnitRow == 0) || (iUnitCol == 0))
                    {
                        iUnitRow = (int)UnitsPhysicalTypeIDEnum.APlusVariablesStructure;
                        iUnitCol = (int)UnitTypeIDEnum.dimensionless;
                    }
                }
                // Same slot and ID sequence as AddANodeEO, so both flows share one numbering while
                // the arrays are in use.
                m_ID += 1;
                m_Pos += 1;
                m_arrParentID[m_Pos] = iParentID;
                m_arrNodeType[m_Pos] = iNodeType;
                m_arrNodeText[m_Pos] = sNodeText;
                m_arrUnits[m_Pos] = sUnits;
                m_arrUnitRow[m_Pos] = iUnitRow;
                m_arrPhysicalTypeDisplayName[m_Pos] = sUnitsType;
                m_arrUnitCol[m_Pos] = iUnitCol;
                m_arrObjectType[m_Pos] = iObjectType;
                // The spec is kept as the text of its numeric value, for example "2" for an enum
                // member with value 2.
                m_arrSpec[m_Pos] = iSpecType.ToString();
                // Only SaveAsLeaf nodes advance XID, and only while it is non-negative.
                if (XID >= 0)
                {
                    if (iNodeType == (int)NodeTypeEnum.SaveAsLeaf) { XID += 1; }
                }
                m_arrLongName[m_Pos] = sLongName;
                m_arrID[m_Pos] = m_ID;
                ID = m_ID;

                // Commits through the AU layout once index 100000 is filled.
                if (m_Pos >= 100000)
                {
                    sErrorDescription = CommitRowsForAU();
                    if (sErrorDescription != "") { goto Label999; }
                }

                // Each added row counts toward the progress report.
                sErrorDescription = CountProcessedNodes(m_Off2OnCallBackAgent, ref m_NumberOfNodesProcessed);
                if (sErrorDescription != "") { goto Label998; }
            }
            catch (Exception ex)
            {
                sErrorDescription = ex.Message + "\r\n" + ex.StackTrace;
                goto Label999;
            }

        Label998:
        Label999:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." +
                   MethodInfo.GetCurrentMethod().ToString();
            }

            return sErrorDescription;
        }
        #endregion // AddANodeToAUTree

        #region Decompose Compound Value
        /// <summary>
        /// Splits a six-field compound value into a variable path, a parameter flag, a units type,
        /// units, a spec type and a value. All outputs are empty or false unless the split gives
        /// exactly six fields.
        /// </summary>
        public static string DecomposeCompoundValue(string sCompoundValue, out string sVarPath, out bool bIsParameter, out string sUnitsType,
                            out string sUnits, out string sSpecType, out string sValue)
        {
            string sErrorDescription = "";
            int iMaxField = 6;

            sVarPath = "";
            bIsParameter = false;
            sUnitsType = "";
            sUnits = "";
            sSpecType = "";
            sValue = "";

            try
            {
                string[] arrTemp;
                string s;

                // Null or whitespace input becomes "", which splits into one field and so fails
                // the field count.
                if (string.IsNullOrWhiteSpace(sCompoundValue)) { s = ""; } else { s = sCompoundValue; }
                arrTemp = s.Split(AOLConstants.CharArrayVerticalBar);
                // A value with five or seven fields is rejected with the same message.
                if (arrTemp.Length != iMaxField)
                {
                    sErrorDescription = string.Format(AOLLocalization.Properties.Resources.MustContainExactly6Fields, sCompoundValue);
                    goto Label999;
                }

                // Each field is trimmed on its own, so spaces around the separators are ignored.
                sVarPath = arrTemp[0].Trim();
                // Only a field equal to "0" after trimming means not a parameter; "1", "00" and an
                // empty field all count as a parameter.
                bIsParameter = arrTemp[1].Trim() != "0";
                sUnitsType = arrTemp[2].Trim();
                sUnits = arrTemp[3].Trim();
                sSpecType = arrTemp[4].Trim();
                sValue = arrTemp[5].Trim();
            }
            catch (Exception ex)
            {
                sErrorDescription = ex.Message + "\r\n" + ex.StackTrace;
                goto Label999;
            }

        Label999:
            if (sErrorDescription != "")
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." +
                   MethodInfo.GetCurrentMethod().ToString();
            }

            return sErrorDescription;
        }
        #endregion // DecomposeCompoundValue

        #endregion // AddANodeToAUTree


        #endregion // Off2OnToAPEO Config Functions

        #endregion // Config Functions
    }
}
