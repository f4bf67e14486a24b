/*
 * These static routines answer lookups against shared state on the helper class. They build
 * timestamp key arrays for the model list and the model tag link list, and they read, write,
 * serialize and reset an uppercase-keyed column-width dictionary. They also find tree nodes and
 * signals by name, and they map a table ID plus field index to a timestamp index, field name,
 * schema details or field count through per-table arrays and dicAOLTableInfo. Most routines return
 * an error string, where "" means success, and add a "Routine=" suffix naming the class and
 * method; GetOrderIndex throws that text instead. Some routines call a lazy initializer before
 * searching, while others assume the shared dictionaries are already filled.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

using Microsoft.SqlServer.Management.Smo;

using AOLLocalization;

namespace WelraRel
{
    public static partial class AOLSystemHelper
    {
        #region PublicStaticRoutines

        /// <summary>
        /// Builds the parallel index, timestamp and changed arrays for the model list. It first
        /// gets the fixed model-list key names, then passes them to
        /// GetIndexTimestampChangedArraysByKeyArray, which fills all three out arrays. The out
        /// arrays start as null, so on any failure the caller gets nulls together with a non-empty
        /// error string.
        /// </summary>
        public static string GetArraysForModelList(out short[] arrIndex, out double[] arrTimeStamp, out bool[] arrChanged)
        {
            string sError = "";
            string[] arrKey = null;
            arrIndex = null;
            arrTimeStamp = null;
            arrChanged = null;

            try
            {
                // The keys must exist before the three arrays can be built, because the second
                // call sizes and fills its outputs from this key array.
                sError = GetTimeStampKeysForModelList(out arrKey);
                if (sError != "")
                {
                    goto ErrExit;
                }

                // This call sets all three out arrays in one step, so on success they line up
                // element for element with arrKey.
                sError = GetIndexTimestampChangedArraysByKeyArray(arrKey, out arrIndex, out arrTimeStamp, out arrChanged);
                if (sError.Length > 0)
                {
                    goto ErrExit;
                }
            }
            catch (Exception ex)
            {
                // An exception is turned into text holding the message and stack trace rather than
                // being rethrown, so callers only ever see a string.
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
        ErrExit:
            if (sError.Length > 0)
            {
                // Every failure path adds this suffix, built from the declaring class name and the
                // method's signature text. A message passed up from a nested routine therefore
                // gathers one "Routine=" line for each level it crosses.
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// The keys for the model tag link list are the same as for the model list 
        /// (they're a subset of the model list keys) and keys that are prefixed by 
        /// Models_ followed by the specified model fields tag fields.
        /// </summary>
        public static string GetArrayForModelTagLinkList(out short[] arrIndex, out double[] arrTimeStamp, out bool[] arrChanged)
        {
            string sError = "";
            string[] arrKey = null;
            arrIndex = null;
            arrTimeStamp = null;
            arrChanged = null;
            List<string> lsstrKeys = new List<string>();

            try
            {
                // The tag link list starts from the same base keys as the model list, so both
                // lists share these indices for the common entries.
                sError = GetTimeStampKeysForModelList(out arrKey);
                if (sError != "")
                {
                    goto ErrExit;
                }

                // The null check keeps AddRange from throwing if the key routine returned no
                // array; in that case only the tag-field keys are used.
                if (arrKey != null)
                {
                    lsstrKeys.AddRange(arrKey);
                }

                // Each tag field in the Models table becomes one extra key. For example, tag
                // fields "Tag1" and "Tag2" add "Models_Tag1" and "Models_Tag2" after the base
                // model-list keys.
                List<string> lsstrFieldName = GetTagFieldsInModelsTable();
                for (int i = 0; i < lsstrFieldName.Count; i++)
                {
                    lsstrKeys.Add("Models_" + lsstrFieldName[i]);
                }
                arrKey = lsstrKeys.ToArray();

                // The three out arrays are sized from the combined key array, so their length
                // equals the base keys plus one entry per tag field.
                sError = GetIndexTimestampChangedArraysByKeyArray(arrKey, out arrIndex, out arrTimeStamp, out arrChanged);
                if(sError.Length > 0)
                {
                    goto ErrExit;
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrExit:
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Returns the fixed key names used to track timestamps for model-list fields. Each slot
        /// sits at the index of the matching ModelKeysForModelList member, and each holds that
        /// member's name as text.
        /// </summary>
        public static string GetTimeStampKeysForModelList(out string[] arrKey)
        {
            string sError = "";
            // The length comes from the last enum member plus one. This assumes
            // Models_PathToAIBlockCfgXML has the highest value in the enum. A slot whose index no
            // assignment below uses stays null.
            arrKey = new string[(int)ModelKeysForModelList.Models_PathToAIBlockCfgXML + 1];

            try
            {
                // Indexing by enum value rather than by position lets callers use the same enum to
                // read a key back from the array.
                arrKey[(int)ModelKeysForModelList.Model_Added] = "Model_Added";
                arrKey[(int)ModelKeysForModelList.Model_Deleted] = "Model_Deleted";
                arrKey[(int)ModelKeysForModelList.Models_ModelName] = "Models_ModelName";
                arrKey[(int)ModelKeysForModelList.Models_Description] = "Models_Description";
                arrKey[(int)ModelKeysForModelList.Models_APRunType] = "Models_APRunType";
                arrKey[(int)ModelKeysForModelList.Models_ACMRunType] = "Models_ACMRunType";
                arrKey[(int)ModelKeysForModelList.Models_ObjectToRun] = "Models_ObjectToRun";
                arrKey[(int)ModelKeysForModelList.Models_ObjectList] = "Models_ObjectList";
                arrKey[(int)ModelKeysForModelList.Models_RunModelInRTOMode] = "Models_RunModelInRTOMode";
                arrKey[(int)ModelKeysForModelList.Models_InOnlineMode] = "Models_InOnlineMode";
                arrKey[(int)ModelKeysForModelList.Models_PathToAIBlockCfgXML] = "Models_PathToAIBlockCfgXML";
            }
            catch(Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if(sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Reports whether a width is stored for the key. The check ignores case because the key is
        /// uppercased the same way it is stored. A null key raises an exception inside the try
        /// block, which comes back as an error string with bContainsKey false.
        /// </summary>
        public static string ContainsColumnWidthKey(string sKey, out bool bContainsKey)
        {
            string sError = "";
            bContainsKey = false;
            string sInternalKey = "";

            try
            {
                // Keys in dicColumnWidth are kept in uppercase, so "ModelName" and "MODELNAME"
                // refer to the same entry.
                sInternalKey = sKey.ToUpper();
                bContainsKey = dicColumnWidth.ContainsKey(sInternalKey);
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Reads a stored column width. A missing key is reported as an error, but the out value
        /// still holds the default set below, so a caller that ignores the error still gets a
        /// usable width.
        /// </summary>
        public static string GetColumnWidthByKey(string sKey, out int iColumnWidth)
        {
            string sError = "";
            // The default width comes from 1000 twips converted to pixels with integer division.
            // For example, if TwipsPerPixelX is 15, the default is 1000 / 15 = 66.
            iColumnWidth = 1000 / AppUtils.TwipsPerPixelX;
            string sInternalKey = "";

            try
            {
                // The lookup uses the uppercased key, but the error message below shows the
                // caller's original spelling.
                sInternalKey = sKey.ToUpper();
                if(!dicColumnWidth.ContainsKey(sInternalKey))
                {
                    sError = String.Format(AOLLocalization.Properties.Resources.TheColumnWidthCollectionDoesNotContainKey, sKey);
                    goto ErrExit;
                }
                iColumnWidth = dicColumnWidth[sInternalKey];
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrExit:
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Fills widths for a set of column keys. arrColumnWidth must have at least arrKey.Length
        /// elements, and element 0 is never touched.
        /// </summary>
        public static string GetColumnWidthByKeys(string[] arrKey, ref int[] arrColumnWidth)
        {
            string sError = "";

            try
            {
                // The first column is hidden and is skipped; give the other columns a default value first.
                for (int i = 1; i < arrKey.Length; i++)
                {
                    // Only a blank key keeps this 67. Every other key is passed to
                    // GetColumnWidthByKey, whose out parameter replaces it, either with the stored
                    // width or with the twips-derived default when the key is missing.
                    arrColumnWidth[i] = 67;
                }

                for (int i = 1; i < arrKey.Length; i++)
                {
                    // A blank key is not looked up, so its column keeps the width set in the first
                    // loop.
                    if (arrKey[i].Length == 0)
                    {
                        sError = AOLLocalization.Properties.Resources.BlankKeyEncountered;
                    }
                    else
                    {
                        // The out value is written straight into the caller's array slot. If a key
                        // is missing, the loop stops here, so later columns keep 67 and this
                        // column keeps the twips default.
                        sError = GetColumnWidthByKey(arrKey[i], out arrColumnWidth[i]);
                        if(sError.Length > 0)
                        {
                            goto ErrExit;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrExit:
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Updates the width of an existing key only; it never adds a new key. An unknown key is
        /// reported as an error and the dictionary is left unchanged.
        /// </summary>
        public static string SetColumnWidthByKey(string sKey, int iColumnWidth)
        {
            string sError = "";
            // The key is uppercased before the try block, so a null key throws to the caller
            // instead of coming back as an error string.
            string sInternalKey = sKey.ToUpper();

            try
            {
                // The error message shows the uppercased key, unlike the read routine, which shows
                // the caller's spelling.
                if (!dicColumnWidth.ContainsKey(sInternalKey))
                {
                    sError = String.Format(AOLLocalization.Properties.Resources.TheColumnWidthCollectionDoesNotContainKey, sInternalKey);
                    goto ErrExit;
                }
                dicColumnWidth[sInternalKey] = iColumnWidth;
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrExit:
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Serializes every stored width into one string of "KEY:width" cells. For example, entries
        /// MODELNAME=120 and DESCRIPTION=200 give "MODELNAME:120", then the separator, then
        /// "DESCRIPTION:200". An empty dictionary gives "".
        /// </summary>
        public static string ColumnWidthToLongString(out string sLongString)
        {
            string sError = "";
            List<string> lsstrCell = new List<string>();
            sLongString = "";

            try
            {
                // Cells appear in the dictionary's enumeration order, so the output order is not
                // sorted by key or width.
                foreach (KeyValuePair<string, int> kvp in dicColumnWidth)
                {
                    lsstrCell.Add(kvp.Key + ":" + kvp.Value.ToString());
                }

                // Cells are joined with AOLConstants.StringSemicolon, so a reader has to split on
                // that same constant and then on ":".
                sLongString = string.Join(AOLConstants.StringSemicolon, lsstrCell);
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Resets the width dictionary by clearing it and filling it again with defaults. Any error
        /// from InitializeColumnWidth is returned with this routine's suffix added.
        /// </summary>
        public static string ClearColumnWidthDictionary()
        {
            string sError = "";

            try
            {
                dicColumnWidth.Clear();
                // The widths go back to their defaults, so the column-width routines above keep
                // working after a clear.
                sError = InitializeColumnWidth();
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Finds the tree node whose name and parent name both match without regard to case. The
        /// first match wins, so any later duplicate of that pair is never returned.
        /// </summary>
        public static string GetAOLTreeviewNode(
                    string sName,
                    string sParentName,
                    out AOLTreeviewNode xAOLTreeviewNode)
        {
            string sError = "";
            xAOLTreeviewNode = null;

            try
            {
                // The node list is prepared before every search, so callers do not need to
                // initialize it themselves.
                InitializeAOLTreeviewNode();

                // Search is a linear on the name and the parent name for a match.
                foreach (AOLTreeviewNode nd in AOLTreeviewNodeList)
                {
                    // Both names must match. The same Name under two different parents gives two
                    // distinct nodes, and the parent name is what picks between them.
                    if (nd.Name.Equals(sName, StringComparison.InvariantCultureIgnoreCase) &&
                        nd.ParentName.Equals(sParentName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        xAOLTreeviewNode = nd;
                        goto ErrExit;
                    }
                }

                // A match jumps to the exit label, so after the loop this check reached only when
                // no node matched, and then the localized not-found message is set.
                if (xAOLTreeviewNode == null)
                {
                    sError = String.Format(AOLLocalization.Properties.Resources.CannotFindANodeForTheGivenNameAndParentName, sName, sParentName);
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrExit:
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Finds a signal definition by name without regard to case, and the first match wins. When
        /// no signal matches, the routine returns "" with xSignalDef null, so callers must check
        /// for null rather than rely on the error string.
        /// </summary>
        public static string GetAOLSignalInDB(string sSigName, out SignalDef xSignalDef)
        {
            string sError = "";
            xSignalDef = null;

            try
            {
                // The signal list is prepared before the search, in the same way the tree-node
                // lookup prepares its list.
                InitializeAOLSignalInDB();

                foreach (SignalDef xSigDef in AOLSignalInDBList)
                {
                    if (xSigDef.SigName.Equals(sSigName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        xSignalDef = xSigDef;
                        goto ErrExit;
                    }
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrExit:
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Looks up the field used for ordering a table that keeps a single timestamp.
        /// TablesWithSingleTimestamp and OrderFieldNamesForTablesWithSingleTimestamp are parallel,
        /// so the position of a table name selects its field name.
        /// </summary>
        public static string GetOrderFiledNameForTablesWithSingleTimestamp(string sTableName, out string sOrderFieldName)
        {
            string sError = "";
            // The table name is uppercased before the try block, so a null name throws to the
            // caller. The list entries must be in uppercase for the IndexOf lookup below to find
            // them.
            string sInternalTableName = sTableName.ToUpper();
            sOrderFieldName = "";

            try
            {
                // A negative index means the table is not listed, and that case is returned as a
                // localized error rather than an exception.
                int iIndex = TablesWithSingleTimestamp.IndexOf(sInternalTableName);
                if(iIndex < 0)
                {
                    sError = String.Format(AOLLocalization.Properties.Resources.TableIsNotOnTheListOfTablesWithASingleTimestamp, sTableName);
                    goto ErrExit;
                }
                // This relies on both lists sharing one order. If a table were inserted into only
                // one list, every later table would get the wrong field.
                sOrderFieldName = OrderFieldNamesForTablesWithSingleTimestamp[iIndex];
            }
            catch(Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrExit:
          if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Maps a table ID and a field index to that field's configuration timestamp index. Each
        /// known table has its own array, indexed by field index. The out value is -1 unless a
        /// lookup succeeds.
        /// </summary>
        public static string GetCfgTimeStampIndex(int iTableID, short iFieldIndex, out short iCfgTimestampIndex)
        {
            string sError = "";
            iCfgTimestampIndex = -1;

            try
            {
                // The int table ID is cast to CFGTablesEnum, and only the tables listed here have
                // timestamp arrays. A field index outside an array's range raises an exception,
                // which comes back as an error string with the out value still -1.
                switch ((CFGTablesEnum)iTableID)
                {
                    case CFGTablesEnum.xvTags:
                        iCfgTimestampIndex = m_arrTagsCfgTimeStampIndex[iFieldIndex];
                        break;
                    case CFGTablesEnum.xvModels:
                        iCfgTimestampIndex = m_arrModelsCfgTimeStampIndex[iFieldIndex];
                        break;
                    case CFGTablesEnum.xvVariables:
                        iCfgTimestampIndex = m_arrVariablesCfgTimeStampIndex[iFieldIndex];
                        break;
                    case CFGTablesEnum.xvForms:
                        iCfgTimestampIndex = m_arrFormsCfgTimeStampIndex[iFieldIndex];
                        break;
                    case CFGTablesEnum.xvRunSequences:
                        iCfgTimestampIndex = m_arrRunSequencesCfgTimeStampIndex[iFieldIndex];
                        break;
                    case CFGTablesEnum.xvResultSets:
                        iCfgTimestampIndex = m_arrResultSetsCfgTimeStampIndex[iFieldIndex];
                        break;
                    case CFGTablesEnum.xvDCRuns:
                        iCfgTimestampIndex = m_arrDCRunsCfgTimeStampIndex[iFieldIndex];
                        break;
                    case CFGTablesEnum.xvCleanupSpecs:
                        iCfgTimestampIndex = m_arrCleanupSpecsCfgTimeStampIndex[iFieldIndex];
                        break;
                    case CFGTablesEnum.xvResultsPlots:
                        iCfgTimestampIndex = m_arrResultsPlotsCfgTimeStampIndex[iFieldIndex];
                        break;
                    case CFGTablesEnum.xvModelRunInputs:
                        iCfgTimestampIndex = m_arrModelRunInputsCfgTimeStampIndex[iFieldIndex];
                        break;
                    case CFGTablesEnum.xvSnapshots:
                        iCfgTimestampIndex = m_arrSnapshotsCfgTimeStampIndex[iFieldIndex];
                        break;
                    case CFGTablesEnum.xvBadDataSlices:
                        iCfgTimestampIndex = m_arrBadDataSlicesCfgTimeStampIndex[iFieldIndex];
                        break;
                    case CFGTablesEnum.xvBadDataSliceTags:
                        iCfgTimestampIndex = m_arrBadDataSliceTagsCfgTimeStampIndex[iFieldIndex];
                        break;
                    case CFGTablesEnum.xvTrainingObjects:
                        iCfgTimestampIndex = m_arrTrainingObjectsCfgTimeStampIndex[iFieldIndex];
                        break;
                    case CFGTablesEnum.xvTrainingObjTags:
                        iCfgTimestampIndex = m_arrTrainingObjTagsCfgTimeStampIndex[iFieldIndex];
                        break;
                    case CFGTablesEnum.xvNNLayers:
                        iCfgTimestampIndex = m_arrNNLayersCfgTimeStampIndex[iFieldIndex];
                        break;
                    case CFGTablesEnum.xvTrainedVars:
                        iCfgTimestampIndex = m_arrTrainedVarsCfgTimeStampIndex[iFieldIndex];
                        break;
                    case CFGTablesEnum.xvTrainingResults:
                        iCfgTimestampIndex = m_arrTrainingResultsCfgTimeStampIndex[iFieldIndex];
                        break;
                    case CFGTablesEnum.xvPatterns:
                        iCfgTimestampIndex = m_arrPatternsCfgTimeStampIndex[iFieldIndex];
                        break;
                    case CFGTablesEnum.xvPatternTags:
                        iCfgTimestampIndex = m_arrPatternTagsCfgTimeStampIndex[iFieldIndex];
                        break;
                    case CFGTablesEnum.xvPatternMatchs:
                        iCfgTimestampIndex = m_arrPatternMatchsCfgTimeStampIndex[iFieldIndex];
                        break;
                    // Any table ID without a case above, including values with no enum member,
                    // ends here with a localized error.
                    default:
                        sError = String.Format(AOLLocalization.Properties.Resources.UnexpectedTableIDEncountered, iTableID.ToString());
                        break;
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Gets a field name by table ID. It finds the first table info in dicAOLTableInfo whose
        /// CFGTableID matches and lets that object resolve the field index.
        /// </summary>
        public static string GetFieldName(int iTableID, short iFieldIndex, out string sFieldName)
        {
            string sError = "";
            sFieldName = "";

            try
            {
                // This is a linear scan over all table infos. If dicAOLTableInfo is empty, every
                // ID falls through to the unexpected-ID error.
                foreach (AOLTableInfo xAOLTableInfo in dicAOLTableInfo.Values)
                {
                    if (xAOLTableInfo.CFGTableID == iTableID)
                    {
                        // Whatever the table info reports, success or failure, becomes this
                        // routine's result, and any non-empty message also gets this routine's
                        // suffix.
                        sError = xAOLTableInfo.GetFieldName(iFieldIndex, out sFieldName);
                        goto ExitErr;
                    }
                }

                // This line is reached only when no table info matched, because a match jumps past
                // it.
                sError = String.Format(AOLLocalization.Properties.Resources.UnexpectedTableIDEncountered, iTableID.ToString());
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ExitErr:
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Gets a field's name, schema data type and internal data type for a table ID. It uses the
        /// same first-match scan as GetFieldName and hands the work to the matching table info.
        /// </summary>
        public static string GetSchemaInfoForAField(int iTableID, short iIndex, out string sFieldName, out string sSchemaDataType, out short iAOLDataType)
        {
            string sError = "";
            sFieldName = "";
            sSchemaDataType = "";
            // The data type starts as badDataTypes, so a failed or unmatched lookup leaves a value
            // callers can recognise as unset.
            iAOLDataType = (short)DataTypes.badDataTypes;

            try
            {
                foreach (AOLTableInfo xAOLTableInfo in dicAOLTableInfo.Values)
                {
                    if (iTableID == xAOLTableInfo.CFGTableID)
                    {
                        // All three out values come from the table info in one call, so they
                        // always describe the same field.
                        sError = xAOLTableInfo.GetSchemaInfoForAField(iIndex, out sFieldName, out sSchemaDataType, out iAOLDataType);
                        goto ExitErr;
                    }
                }

                sError = String.Format(AOLLocalization.Properties.Resources.UnexpectedTableIDEncountered, iTableID.ToString());
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ExitErr:
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Lists the Name of every table info in dicAOLTableInfo, in the dictionary's enumeration
        /// order. An empty dictionary gives an empty array rather than null.
        /// </summary>
        public static string GetConfigTables(out string[] arrCfgTableName)
        {
            string sError = "";
            List<AOLTableInfo> lAOLTableInfo = null;
            arrCfgTableName = null;

            try
            {
                // The values are copied into a list first, so the names can be read by position
                // while the output array is filled.
                lAOLTableInfo = new List<AOLTableInfo>();
                foreach (AOLTableInfo x in dicAOLTableInfo.Values)
                {
                    lAOLTableInfo.Add(x);
                }

                // The array is sized from the copied count, so it has exactly one slot per table
                // info.
                arrCfgTableName = new string[lAOLTableInfo.Count];
                for (int i = 0; i < lAOLTableInfo.Count; i++)
                {
                    arrCfgTableName[i] = lAOLTableInfo[i].Name;
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
            
            if(sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Fills, once, the set of tables that belong in a DC run input dump. Keys are uppercase
        /// table names, matched against uppercased configuration table names, and each value holds
        /// the mixed-case form.
        /// </summary>
        public static string InitializeTablesForDumpDCRunInput()
        {
            string sError = "";

            try
            {
                // A dictionary that already exists is kept as is, so later calls do nothing and
                // return "".
                if(m_dicTablesForDumpDCRunInput != null)
                {
                    goto ErrExit;
                }
                
                // Populate with the table names that should be dumped for a dump run input.
                m_dicTablesForDumpDCRunInput = new Dictionary<string, string>();
                // Keys must be uppercase because the filter in GetConfigTablesForDumpDCRunInput
                // uppercases each table name before the lookup.
                m_dicTablesForDumpDCRunInput.Add(
                            "SETUP",
                            "Setup");
                m_dicTablesForDumpDCRunInput.Add(
                            "SECTIONS", 
                            "Sections");
                m_dicTablesForDumpDCRunInput.Add(
                            "TAGS",
                            "Tags");
                m_dicTablesForDumpDCRunInput.Add(
                            "BADDATASLICES",
                            "BadDataSlices");
                m_dicTablesForDumpDCRunInput.Add(
                            "BADDATASLICETAGS",
                            "BadDataSliceTags");
                m_dicTablesForDumpDCRunInput.Add(
                            "PATTERNS",
                            "Patterns");
                m_dicTablesForDumpDCRunInput.Add(
                            "PATTERNTAGS",
                            "PatternTags");
                m_dicTablesForDumpDCRunInput.Add(
                            "PATTERNMATCHS",
                            "PatternMatchs");
                m_dicTablesForDumpDCRunInput.Add(
                            "UNITSTYPES",
                            "UnitsTypes");
                m_dicTablesForDumpDCRunInput.Add(
                            "UNITS",
                            "Units");
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrExit:
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Fills, once, the set of tables that belong in a model run input dump, using the same
        /// uppercase-key rule as the DC set.
        /// </summary>
        public static string InitializeTablesForDumpModelRunInput()
        {
            string sError = "";

            try
            {
                // Returns at once when the set already exists, so the set is built only on the
                // first call.
                if (m_dicTablesForDumpModelRunInput != null)
                {
                    goto ErrExit;
                }

                // Populate with the table names that should be dumped for a dump run input.
                m_dicTablesForDumpModelRunInput = new Dictionary<string, string>();
                m_dicTablesForDumpModelRunInput.Add(
                            "MODELS",
                            "Models");
                m_dicTablesForDumpModelRunInput.Add(
                            "VARIABLES",
                            "Variables");
                m_dicTablesForDumpModelRunInput.Add(
                            "UNITSTYPES",
                            "UnitsTypes");
                m_dicTablesForDumpModelRunInput.Add(
                            "UNITS",
                            "Units");
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrExit:
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Returns the configuration tables that belong in a DC run input dump. It makes sure the
        /// allowed set exists, gets every configuration table name, and keeps only the names found
        /// in that set.
        /// </summary>
        public static string GetConfigTablesForDumpDCRunInput(out string[] arrCfgTableName)
        {
            string sError = "";
            List<string> lstrTable = null;
            arrCfgTableName = null;

            try
            {
                // The allowed set must be built before the filter below reads it, otherwise
                // ContainsKey would run on a null dictionary.
                sError = InitializeTablesForDumpDCRunInput();
                if (sError != "")
                {
                    goto ErrExit;
                }

                // arrCfgTableName is first filled with all table names and then replaced by the
                // filtered array, so on an error at this step it may still hold the unfiltered
                // result.
                sError = GetConfigTables(out arrCfgTableName);
                if (sError != "")
                {
                    goto ErrExit;
                }

                lstrTable = new List<string>();
                for (int i = 0; i < arrCfgTableName.Length; i++)
                {
                    // The names kept are uppercased. For example, a table named "Tags" comes back
                    // as "TAGS", and "Models" is dropped because it is not in the DC set.
                    if(m_dicTablesForDumpDCRunInput.ContainsKey(arrCfgTableName[i].ToUpper()))
                    {
                        lstrTable.Add(arrCfgTableName[i].ToUpper());
                    }
                }
                // The result keeps the order of GetConfigTables, and it may be empty when no
                // configuration table is in the set.
                arrCfgTableName = lstrTable.ToArray();
            }
            catch(Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrExit:
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Does the same filtering as the DC variant but uses the model run input set, so for
        /// example "Models" and "Variables" are kept and returned in uppercase.
        /// </summary>
        public static string GetConfigTablesForDumpModelRunInput(out string[] arrCfgTableName)
        {
            string sError = "";
            List<string> lstrTable = null;
            arrCfgTableName = null;

            try
            {
                sError = InitializeTablesForDumpModelRunInput();
                if (sError != "")
                {
                    goto ErrExit;
                }

                sError = GetConfigTables(out arrCfgTableName);
                if (sError != "")
                {
                    goto ErrExit;
                }

                lstrTable = new List<string>();
                for (int i = 0; i < arrCfgTableName.Length; i++)
                {
                    if (m_dicTablesForDumpModelRunInput.ContainsKey(arrCfgTableName[i].ToUpper()))
                    {
                        lstrTable.Add(arrCfgTableName[i].ToUpper());
                    }
                }
                arrCfgTableName = lstrTable.ToArray();
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrExit:
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Returns the number of fields of the table with the given ID. It makes sure the schema is
        /// loaded first and then uses the first table info whose CFGTableID matches.
        /// </summary>
        public static string GetNumberOfFieldsForATable(int iTableID, out int nFields)
        {
            string sError = "";
            nFields = 0;

            try
            {
                // The schema is loaded before the scan, so this lookup does not depend on an
                // earlier caller having filled dicAOLTableInfo.
                sError = InitializeSchema();
                if (sError.Length > 0)
                {
                    goto ErrExit;
                }

                // A match jumps to the exit with an empty error. Only when no table matches does
                // the code reach the unexpected-ID message, and nFields then stays 0.
                foreach (AOLTableInfo xAOLTableInfo in dicAOLTableInfo.Values)
                {
                    if (xAOLTableInfo.CFGTableID == iTableID)
                    {
                        nFields = xAOLTableInfo.NumberOfFields;
                        goto ErrExit;
                    }
                }

                sError = String.Format(AOLLocalization.Properties.Resources.UnexpectedTableIDEncountered, iTableID.ToString());
            }
            catch(Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrExit:
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Joins a table's field names, in field ID order, into one comma-separated string.
        /// </summary>
        public static string GetJoinedFieldNamesForATable(int iTableID, out string sJoinedFieldNames)
        {
            string sError = "";
            sJoinedFieldNames = "";

            try
            {
                foreach (AOLTableInfo xAOLTableInfo in dicAOLTableInfo.Values)
                {
                    if (xAOLTableInfo.CFGTableID == iTableID)
                    {
                        // The separator is a comma followed by a space. For example, fields
                        // ModelName, Description and APRunType give "ModelName, Description,
                        // APRunType".
                        sJoinedFieldNames = String.Join(", ", xAOLTableInfo.FieldNameListOrderedByFieldID);
                        goto ErrExit;
                    }
                }

                sError = String.Format(AOLLocalization.Properties.Resources.UnexpectedTableIDEncountered, iTableID.ToString());

            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrExit:
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Returns the sort order index stored for a table and field pair. Unlike the other
        /// routines, it throws an exception with the full message when the key is missing or an
        /// error occurs, so callers must catch it.
        /// </summary>
        public static short GetOrderIndex(string sTableName, string sFieldName)
        {
            string sError = "";
            string sKey;
            short iOrderIndex = -1;

            try
            {
                // The order index dictionary is prepared before every lookup.
                InitializeOrderIndices();

                // The dictionary key is built by StringUtils.GetKey from the table name and the
                // field name, so entries must be stored under keys made the same way.
                sKey = StringUtils.GetKey(sTableName, sFieldName);

                if (!dicOrderIndex.ContainsKey(sKey))
                {
                    sError = String.Format(AOLLocalization.Properties.Resources.TheSortOrderCollectionDoesNotContainKey, sKey);
                    goto ErrExit;
                }

                iOrderIndex = dicOrderIndex[sKey];
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrExit:
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
                // Throwing here means the -1 set at the start is not returned for a missing key. A
                // caller gets -1 only if -1 is the value actually stored.
                throw new Exception(sError);
            }
            return iOrderIndex;
        }

        /// <summary>
        /// Builds two parallel arrays for the model variable link columns. arrFld holds each
        /// column's field name and arrDType holds its data type as "Text" or "Integer", both
        /// indexed by the ModelVMLinkArray member.
        /// </summary>
        public static string GetVMLinkArrays(out string[] arrFld, out string[] arrDType)
        {
            string sError = "";
            arrFld = null;
            arrDType = null;

            try
            {
                // The fixed length of 17 must cover the highest ModelVMLinkArray value used below.
                // An index outside the arrays would raise an exception, which comes back as an
                // error string.
                arrFld = new string[17];
                arrDType = new string[17];

                arrFld[(int)ModelVMLinkArray.ModelName] = "ModelName";
                arrFld[(int)ModelVMLinkArray.Name] = "Name";
                arrFld[(int)ModelVMLinkArray.TagName] = "TagName";
                arrFld[(int)ModelVMLinkArray.AveragePeriod] = "AveragePeriod";
                arrFld[(int)ModelVMLinkArray.CIMIODevice] = "CIMIODevice";
                arrFld[(int)ModelVMLinkArray.CIMIOSource] = "CIMIOSource";
                arrFld[(int)ModelVMLinkArray.CIMIOUnit] = "CIMIOUnit";
                arrFld[(int)ModelVMLinkArray.CIMIOFormat] = "CIMIOFormat";
                arrFld[(int)ModelVMLinkArray.UpperLimit] = "UpperLimit";
                arrFld[(int)ModelVMLinkArray.LowLimit] = "LowLimit";
                arrFld[(int)ModelVMLinkArray.SSMethod] = "SSMethod";
                arrFld[(int)ModelVMLinkArray.SSTimeSpan] = "SSTimeSpan";
                arrFld[(int)ModelVMLinkArray.SSType] = "SSType";
                arrFld[(int)ModelVMLinkArray.TrendTolerance] = "TrendTolerance";
                arrFld[(int)ModelVMLinkArray.Tolerance] = "Tolerance";
                arrFld[(int)ModelVMLinkArray.LightFilter] = "LightFilter";
                arrFld[(int)ModelVMLinkArray.HeavyFilter] = "HeavyFilter";

                // Each type entry must use the same enum index as its field name, because callers
                // read the two arrays side by side.
                arrDType[(int)ModelVMLinkArray.ModelName] = "Text";
                arrDType[(int)ModelVMLinkArray.Name] = "Text";
                arrDType[(int)ModelVMLinkArray.TagName] = "Text";
                arrDType[(int)ModelVMLinkArray.AveragePeriod] = "Integer";
                arrDType[(int)ModelVMLinkArray.CIMIODevice] = "Text";
                arrDType[(int)ModelVMLinkArray.CIMIOSource] = "Text";
                arrDType[(int)ModelVMLinkArray.CIMIOUnit] = "Text";
                arrDType[(int)ModelVMLinkArray.CIMIOFormat] = "Text";
                arrDType[(int)ModelVMLinkArray.UpperLimit] = "Text";
                arrDType[(int)ModelVMLinkArray.LowLimit] = "Text";
                arrDType[(int)ModelVMLinkArray.SSMethod] = "Integer";
                arrDType[(int)ModelVMLinkArray.SSTimeSpan] = "Integer";
                arrDType[(int)ModelVMLinkArray.SSType] = "Integer";
                arrDType[(int)ModelVMLinkArray.TrendTolerance] = "Text";
                arrDType[(int)ModelVMLinkArray.Tolerance] = "Text";
                arrDType[(int)ModelVMLinkArray.LightFilter] = "Text";
                arrDType[(int)ModelVMLinkArray.HeavyFilter] = "Text";
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Records the current local time as the configuration timestamp of the field named by
        /// sKey. The key is first mapped to a timestamp index through the one-argument
        /// GetCfgTimeStampIndex, and the time is then stored at that index.
        /// </summary>
        public static string SetFieldTimeStamp(string sKey)
        {
            string sError = "";

            try
            {
                // Get the current ole automation time stamp.
                double dTimeStamp = DateTime.Now.ToOADate();

                // Store that time stamp for the cfg table field.
                SetCfgTimeStampByIndex(GetCfgTimeStampIndex(sKey), dTimeStamp);
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" +
                            MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        #endregion PublicStaticRoutines
    }
}
