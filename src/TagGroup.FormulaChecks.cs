/*
 * Maintains and checks the tag collection in dicTag (keyed by TID text), dicTagByName (uppercase
 * name to TID) and the m_arrOrder slots, each holding a semicolon-joined TID list. SetTagAvgSSD
 * loads DataTable rows into tags and records their order. SortTagListByName and SetTagOrder
 * rebuild the TagName slot, which SortTagDef needs as its base sequence for filtering and value
 * sorting. The cyclic-reference check runs as a chain: CheckCyclicReference collects type-3 tags,
 * StripFormula reduces each formula to bracketed TIDs, RightHandSideToTagNames renames them, and
 * RemoveIndependentFTags peels off independent tags recursively. Most methods return error text,
 * where empty means success.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Globalization;

using AOLLocalization;

namespace WelraRel
{
    public partial class TagGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        /// <summary>
        /// Merges the rows of rs into dicTag and returns error text, empty on success. arrChanged
        /// needs at least six entries. Entries 0 and 1 invalidate the order, and entry 1 also
        /// brackets the load with InitUpdateFlag and DelDanglingTags. Entries 2 to 5 choose which
        /// columns (TagName, AverageTag, SSOutputTag, TagType) are copied from each row. sTIDs
        /// receives the TIDs that pass the type mask and name filter, in row order.
        /// </summary>
        public string SetTagAvgSSD(short iOrderIndex, short TagTypeS, string sFilter, bool[] arrChanged, DataTable rs, out string sTIDs)
        {
            string sRtn = "";
            string sFilterRegExp;
            List<string> lstTID = null;
            List<string> lstTIDNonAvg = null;
            sTIDs = "";

            try
            {
                if (arrChanged[0] || arrChanged[1]) InvalidateOrder();
                // InitUpdateFlag runs before the loop, which sets Updated on every tag that
                // appears in rs; DelDanglingTags runs after the loop under the same flag, so the
                // two calls must keep this order around the loop.
                if (arrChanged[1]) InitUpdateFlag();
                // A non-empty return from FilterToPattern is an error message and skips straight
                // to cleanup; on success sFilterRegExp holds the regex used for name matching
                // below.
                sRtn = StringUtils.FilterToPattern(sFilter, out sFilterRegExp);
                if (sRtn.Length > 0) goto ErrHandler;

                lstTID = new List<string>();
                lstTIDNonAvg = new List<string>();
                // A changed column makes its cached order stale, so its m_arrOrder slot is
                // blanked; the slot is found through GetOrderIndex for that Tags field.
                if (arrChanged[2]) m_arrOrder[(int)AOLSystemHelper.GetOrderIndex(AOLDefinedTables.Tags, AOLDefinedFieldsTags.TagName)] = "";
                if (arrChanged[3]) m_arrOrder[(int)AOLSystemHelper.GetOrderIndex(AOLDefinedTables.Tags, AOLDefinedFieldsTags.AverageTag)] = "";
                if (arrChanged[4]) m_arrOrder[(int)AOLSystemHelper.GetOrderIndex(AOLDefinedTables.Tags, AOLDefinedFieldsTags.SSOutputTag)] = "";
                if (arrChanged[5]) m_arrOrder[(int)AOLSystemHelper.GetOrderIndex(AOLDefinedTables.Tags, AOLDefinedFieldsTags.TagType)] = "";

                string sTID, sTagName;
                int nTID;
                Tag oTag;
                bool bIsNewTag;
                foreach (DataRow dr in rs.Rows)
                {
                    bIsNewTag = false;
                    // The TID column must hold a boxed int; any other type makes the cast throw,
                    // which the catch turns into the returned message.
                    nTID = (int)dr["TID"];
                    sTID = nTID.ToString();
                    // An existing tag is updated in place; an unknown TID gets a fresh Tag
                    // registered under its TID text, and bIsNewTag records this so that no old
                    // name is looked up for it.
                    if (dicTag.ContainsKey(sTID)) oTag = dicTag[sTID];
                    else
                    {
                        oTag = new Tag();
                        dicTag.Add(sTID, oTag);
                        bIsNewTag = true;
                    }

                    oTag.Updated = true;
                    oTag.TID = nTID;

                    // Every row's TID is collected whether or not it passes the filter; this full
                    // list becomes the order at iOrderIndex.
                    lstTID.Add(sTID);

                    if (arrChanged[2])
                    {
                        sTagName = dr["TagName"].ToString();
                        // The name index is keyed by uppercase name, so the old key is removed
                        // before the new one is added. Two rows whose names differ only in case,
                        // such as "Flow1" and "FLOW1", make Add throw on the second row.
                        if (!bIsNewTag) dicTagByName.Remove(oTag.TagName.GetStringValue().ToUpper());
                        dicTagByName.Add(sTagName.ToUpper(), sTID);

                        oTag.TagName.TheValue = sTagName;
                        oTag.TagName.IsUserEntered = (bool)dr["TagNameUserEntered"];
                    }
                    if (arrChanged[3])
                    {
                        oTag.AverageTag.TheValue = dr["AverageTag"];
                        oTag.AverageTag.IsUserEntered = (bool)dr["AverageTagUserEntered"];
                    }
                    if (arrChanged[4])
                    {
                        oTag.SSOutputTag.TheValue = dr["SSOutputTag"];
                        oTag.SSOutputTag.IsUserEntered = (bool)dr["SSOutputTagUserEntered"];
                    }
                    if (arrChanged[5])
                    {
                        oTag.TagType.TheValue = dr["TagType"];
                        oTag.TagType.IsUserEntered = (bool)dr["TagTypeUserEntered"];
                    }

                    // TagTypeS is a bit mask tested against TagType2, and the name must also match
                    // the filter ignoring case. For example, mask 5 with TagType2 4 gives 5 & 4 =
                    // 4, so the tag is included; TagType2 2 gives 0, so it is excluded.
                    if ((TagTypeS & oTag.TagType2) > 0 && Regex.IsMatch(oTag.TagName.GetStringValue(), sFilterRegExp, RegexOptions.IgnoreCase))
                    {
                        lstTIDNonAvg.Add(sTID);
                    }
                }

                // When nothing matches, sTIDs stays empty.
                if (lstTIDNonAvg.Count > 0) sTIDs = String.Join(AOLConstants.StringSemicolon, lstTIDNonAvg);
                // An empty table leaves the slot at iOrderIndex unchanged, because it is written
                // only when at least one row was read.
                if (lstTID.Count > 0) m_arrOrder[(int)iOrderIndex] = String.Join(AOLConstants.StringSemicolon, lstTID);
                if (arrChanged[1]) DelDanglingTags();
            }
            catch (Exception e) { sRtn = e.Message + "\r\n" + e.StackTrace; }

        // Reached by the gotos, by normal completion and after the catch, so the lists may still
        // be null here.
        ErrHandler:
            if (lstTID != null)
            {
                lstTID.Clear();
                lstTID = null;
            }
            if (lstTIDNonAvg != null)
            {
                lstTIDNonAvg.Clear();
                lstTIDNonAvg = null;
            }

            // Appends the class name and the method signature, so a message from any of these
            // routines shows where it came from.
            if (sRtn.Length > 0) sRtn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sRtn;
        }

        /// <summary>
        /// Returns the filtered tags in the TagName order, with the tags that have run-time info
        /// re-sorted by the field that iOrderIndex selects. Tags without that info keep their name
        /// order and are appended after the sorted ones. sTIDs is semicolon-separated and is empty
        /// when nothing matches.
        /// </summary>
        public string SortTagDef(short iOrderIndex, short TagTypeS, string sFilter, out string sTIDs /*separated by ;*/ )
        {
            string sRtn = "", sFilterRegExp, sTIDsWithoutRTInfo;
            List<string> lstTIDWithoutRTInfo = null, lstTIDWithRTInfo = null;
            List<string> lstStringData = null;
            List<double> lstValueData = null;

            List<string> lstTIDOnly = null;

            string[] arrTID;
            double[] arrData;
            int[] arrIndex;

            short iItem;
            bool bStringData;

            Tag oTag;

            sTIDs = "";

            try
            {
                // With no tags this is not an error: the return and sTIDs are both empty.
                if (dicTag.Count == 0) goto ErrHandler;

                // Only fields positioned after TID in the order index can be sorted; iItem below
                // is the distance from TID.
                if (iOrderIndex <= AOLSystemHelper.GetOrderIndex(AOLDefinedTables.Tags, AOLDefinedFieldsTags.TID))
                {
                    sRtn = string.Format(AOLLocalization.Properties.Resources.UnknownSortingOrderIOrder, iOrderIndex.ToString());
                    goto ErrHandler;
                }

                // The TagName slot is the base sequence for the result and must already be filled,
                // for example by SortTagListByName.
                string sTIDsSorted = m_arrOrder[(int)AOLSystemHelper.GetOrderIndex(AOLDefinedTables.Tags, AOLDefinedFieldsTags.TagName)];
                if (sTIDsSorted.Length == 0)
                {
                    sRtn = AOLLocalization.Properties.Resources.RetrievedTagOrderIsBlank;
                    goto ErrHandler;
                }

                // Sort by TagName - TID + 1 -> Value, TID + 3 -> AvgVal, TID + 5 -> SSDev : Sort by Value
                // TID + 2 -> Quality, TID + 4 -> AvgQual, TID + 6 -> SSIndicator, TID + 7 -> SSQual : Sort by Quality
                // else Sort by CharVal
                iItem = (short)(iOrderIndex - AOLSystemHelper.GetOrderIndex(AOLDefinedTables.Tags, AOLDefinedFieldsTags.TID));
                // Only offsets 1, 3 and 5 sort numerically; every other offset, including the
                // quality offsets, sorts as text. For example, if TID sits at order index 10 and
                // iOrderIndex is 13, iItem is 3 and AvgVal is parsed as a double.
                if (iItem == 1 || iItem == 3 || iItem == 5)
                    bStringData = false;
                else
                    bStringData = true;

                string[] arrTIDs;
                // Every TID in the stored order must be a key of dicTag; a stale entry makes the
                // lookup throw, and the catch returns the exception text.
                arrTIDs = sTIDsSorted.Split(AOLConstants.CharArraySemicolon);
                lstTIDWithoutRTInfo = new List<string>();
                lstTIDWithRTInfo = new List<string>();
                lstValueData = new List<double>();
                lstStringData = new List<string>();
                lstTIDOnly = new List<string>();

                sRtn = StringUtils.FilterToPattern(sFilter, out sFilterRegExp);
                if (sRtn.Length > 0) goto ErrHandler;

                for (int i = 0; i < arrTIDs.Length; i++)
                {
                    oTag = dicTag[arrTIDs[i]];
                    if ((TagTypeS & oTag.TagType2) > 0 && Regex.IsMatch(oTag.TagName.GetStringValue(), sFilterRegExp, RegexOptions.IgnoreCase))
                    {
                        // Tags without run-time info contribute no sort key, so they are listed
                        // separately in name order.
                        if (!oTag.HasRTInfoForDBrowser)
                            lstTIDWithoutRTInfo.Add(arrTIDs[i]);

                        else
                        {
                            // AvgVal, SSDev, AvgQual and SSIndicator are stored as text and parsed
                            // with the en-US culture. A value that cannot be parsed throws and
                            // aborts the whole sort. The quality fields are converted by QualUtils
                            // into text codes, so they sort as strings.
                            if (iItem == 1)
                                lstValueData.Add(oTag.Value);
                            else if (iItem == 3)
                                lstValueData.Add(Double.Parse(oTag.AvgVal, NumberStyles.Any, AOLConstants.Culture_enUS));
                            else if (iItem == 5)
                                lstValueData.Add(Double.Parse(oTag.SSDev, NumberStyles.Any, AOLConstants.Culture_enUS));

                            else if (iItem == 2)
                                lstStringData.Add(QualUtils.QualInt2C(oTag.Quality));
                            else if (iItem == 4)
                                lstStringData.Add(QualUtils.QualInt2C(Int16.Parse(oTag.AvgQual, NumberStyles.Any, AOLConstants.Culture_enUS)));
                            else if (iItem == 6)
                                lstStringData.Add(QualUtils.SSDIndicatorF2C(Single.Parse(oTag.SSIndicator, NumberStyles.Any, AOLConstants.Culture_enUS)));
                            else if (iItem == 7)
                                lstStringData.Add(oTag.SSQual);
                            else
                                lstStringData.Add(oTag.CharVal);

                            // lstTIDWithRTInfo runs in step with whichever data list was filled,
                            // so position i in one pairs with position i in the other.
                            lstTIDWithRTInfo.Add(arrTIDs[i]);
                        }
                    }
                }

                // When no tag passes the filter, sTIDs stays empty and no error is returned.
                if (lstTIDWithoutRTInfo.Count == 0 && lstTIDWithRTInfo.Count == 0) goto ErrHandler;
                if (lstTIDWithoutRTInfo.Count > 0) sTIDsWithoutRTInfo = String.Join(AOLConstants.StringSemicolon, lstTIDWithoutRTInfo);
                else sTIDsWithoutRTInfo = "";

                // When no tag has run-time info there is nothing to sort, so the name-ordered list
                // is the result.
                if (lstTIDWithRTInfo.Count == 0)
                {
                    sTIDs = sTIDsWithoutRTInfo;
                    goto ErrHandler;
                }

                // arrIndex starts as the identity permutation 0..n-1 and is reordered by the sort
                // together with the keys, so that afterwards it maps each sorted position to its
                // original list position.
                arrIndex = new int[lstTIDWithRTInfo.Count];
                for (int i = 0; i < lstTIDWithRTInfo.Count; i++)
                    arrIndex[i] = i;

                if (bStringData)
                {
                    arrTID = new string[lstTIDWithRTInfo.Count];
                    for(short i = 0; i < lstTIDWithRTInfo.Count; i++) 
                        arrTID[i] = lstStringData[i];

                    // String keys are compared with the invariant culture, ignoring case.
                    sRtn = AOLSort.ShellSortStrings(ref arrTID, ref arrIndex, StringComparison.InvariantCultureIgnoreCase);
                    if (sRtn.Length > 0) goto ErrHandler;

                }
                else
                {
                    arrData = new double[lstTIDWithRTInfo.Count];
                    for (short i = 0; i < lstTIDWithRTInfo.Count; i++)
                        arrData[i] = lstValueData[i];

                    sRtn = AOLSort.ShellSortDoubles(ref arrData, ref arrIndex);
                    if (sRtn.Length > 0) goto ErrHandler;
                }

                // For example, with TIDs 7;9;4 and arrIndex [1,2,0] after sorting, the result is
                // "9;4;7".
                for (int i = 0; i < lstTIDWithRTInfo.Count; i++)
                    lstTIDOnly.Add(lstTIDWithRTInfo[arrIndex[i]]);
                sTIDs = string.Join(AOLConstants.StringSemicolon, lstTIDOnly);
                // Tags without run-time info always come last, after the sorted tags.
                if (sTIDsWithoutRTInfo.Length > 0)
                    sTIDs += AOLConstants.StringSemicolon + sTIDsWithoutRTInfo;
            }

            catch (Exception e) { sRtn = e.Message + "\r\n" + e.StackTrace; }

        // Reached by the gotos, by normal completion and after the catch; every list is checked
        // for null because an early jump can leave it unallocated.
        ErrHandler:
            if (lstTIDWithoutRTInfo != null)
            {
                lstTIDWithoutRTInfo.Clear();
                lstTIDWithoutRTInfo = null;
            }
            if (lstTIDWithRTInfo != null)
            {
                lstTIDWithRTInfo.Clear();
                lstTIDWithRTInfo = null;
            }
            if (lstStringData != null)
            {
                lstStringData.Clear();
                lstStringData = null;
            }
            if (lstValueData != null)
            {
                lstValueData.Clear();
                lstValueData = null;
            }
            if (lstTIDOnly != null)
            {
                lstTIDOnly.Clear();
                lstTIDOnly = null;
            }
            if (sRtn.Length > 0) sRtn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sRtn;
        }
        
        /// <summary>
        /// Sorts every tag by name, ignoring case, and returns the TIDs in that order in sTIDs. The
        /// same list is also stored in the TagName order slot. The name and TID arrays are passed
        /// to the sort together so that each TID moves with its name.
        /// </summary>
        public string SortTagListByName(out string sTIDs /* separated by ; */ )
        {
            string sRtn = "";
            string[] arrTagName = null;
            int[] arrTID = null;

            sTIDs = "";
            try
            {
                // An empty dictionary returns no error, leaves sTIDs empty and leaves the stored
                // order unchanged.
                if (dicTag.Count == 0) goto ErrHandler;
                arrTagName = new string[dicTag.Count];
                arrTID = new int[dicTag.Count];

                int i = 0;
                foreach (Tag oTag in dicTag.Values)
                {
                    arrTagName[i] = oTag.TagName.GetStringValue();
                    arrTID[i] = oTag.TID;
                    i++;
                }

                sRtn = AOLSort.ShellSortStrings(ref arrTagName, ref arrTID, StringComparison.InvariantCultureIgnoreCase);
                if (sRtn.Length > 0) goto ErrHandler;

                // arrTagName is reused to hold the sorted TIDs as text, because the names are no
                // longer needed once arrTID is in name order.
                for (i = 0; i < dicTag.Count; i++)
                    arrTagName[i] = arrTID[i].ToString();
                sTIDs = string.Join(AOLConstants.StringSemicolon, arrTagName);
                SetOrder(AOLSystemHelper.GetOrderIndex(AOLDefinedTables.Tags, AOLDefinedFieldsTags.TagName), sTIDs);
            }
            catch (Exception e) { sRtn = e.Message + "\r\n" + e.StackTrace; }

        ErrHandler:
            if (sRtn.Length > 0) sRtn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sRtn;

        }

        /// <summary>
        /// Builds a tab-separated report of the given tags that fail the CIMIO check, the
        /// data-source check, or both. The first line is a header, and one line follows per flagged
        /// tag. nItem is the number of flagged tags. An unknown TID in sTIDs makes the lookup
        /// throw, and the catch returns the exception text.
        /// </summary>
        public string TagsWithMissingCimIoDataSourceInfo(string sTIDs, bool bValidateCIMIO, bool bValidateDS, out int nItem, out string sRpt)
        {
            string sRtn = "";
            string[] arrTIDs = null;
            List<string> lstRptData = null;
            string[] arrData = null;

            nItem = 0;
            sRpt = "";

            try
            {
                // An empty TID list gives nItem 0 and an empty report without error.
                if (sTIDs.Length == 0) goto ErrHandler;
                Tag oTag;
                string sDevice;
                int bOutPutToIMD;
                bool bUseDSForOnline;
                bool bMissingCIMIO;
                string sDataSource;

                // The header columns are chosen by the same flags as the row fields below, so both
                // lists must be changed together.
                List<string> lstArrField = new List<string>();
                lstArrField.Add(AOLLocalization.Properties.Resources.TagName);
                if (bValidateCIMIO)
                {
                    lstArrField.Add(AOLLocalization.Properties.Resources.Tagtype);
                    lstArrField.Add(AOLLocalization.Properties.Resources.OutputToIMS);
                    lstArrField.Add(AOLLocalization.Properties.Resources.CIMIODevice);
                    lstArrField.Add(AOLLocalization.Properties.Resources.CIMIOSource);
                    lstArrField.Add(AOLLocalization.Properties.Resources.CIMIOUnit);
                    lstArrField.Add(AOLLocalization.Properties.Resources.CIMIOFormat);
                }
                if (bValidateDS)
                {
                    lstArrField.Add(AOLLocalization.Properties.Resources.DataSource);
                    lstArrField.Add(AOLLocalization.Properties.Resources.UseDSForOnline);
                }
                arrData = lstArrField.ToArray();

                lstRptData = new List<string>();
                arrTIDs = sTIDs.Split(AOLConstants.CharArraySemicolon);
                lstRptData.Add(String.Join("\t", arrData));
                for (int i = 0; i < arrTIDs.Length; i++)
                {
                    oTag = dicTag[arrTIDs[i]];
                    bOutPutToIMD = oTag.OutPutToIMD.GetIntValue();
                    bMissingCIMIO = false;
                    if (bValidateCIMIO)
                    {
                        sDevice = oTag.CIMIODevice.GetStringValue().ToUpper();
                        // A device of "NONE", "(NONE)" or empty is treated as having no device.
                        if (sDevice.Equals("NONE", StringComparison.InvariantCultureIgnoreCase) || sDevice.Equals("(NONE)", StringComparison.InvariantCultureIgnoreCase) || sDevice.Length == 0)
                            sDevice = "";

                        // A tag fails the CIMIO check when it is type 1 or outputs to IMD but has
                        // no device, or when it has a device but no source. For example, type 1
                        // with device "(none)" fails; type 2, no IMD output, device "DEV1" and an
                        // empty source also fails.
                        bMissingCIMIO = (((oTag.TagType.GetShortValue() == 1) || (bOutPutToIMD != 0)) && sDevice.Length == 0) ||
                            (sDevice.Length > 0 && oTag.CIMIOSource.GetStringValue().Length == 0);
                    }

                    // A tag that passes the CIMIO check is reported only if the data-source rules
                    // below flag it; otherwise the loop moves on to the next tag.
                    if (!bMissingCIMIO)
                    {
                        if (!bValidateDS) continue;
                        bUseDSForOnline = oTag.UseDSForOnline.GetBoolValue();
                        sDataSource = oTag.DataSource.GetStringValue();
                        if (bValidateCIMIO)
                        {
                            // With both checks on, the data source is flagged only when the tag is
                            // type 1 or outputs to IMD, UseDSForOnline is set, and DataSource is
                            // exactly "None". This comparison is case-sensitive, unlike the device
                            // check.
                            if (!(((oTag.TagType.GetShortValue() == 1) || (bOutPutToIMD != 0)) &&
                                bUseDSForOnline && sDataSource == "None"))
                            {
                                continue;
                            }
                        }
                        else if (!((oTag.TagType.GetShortValue() == 1) && (sDataSource == "None")))
                        {
                            // With only the data-source check, the tag is skipped unless it is
                            // type 1 with DataSource exactly "None"; UseDSForOnline is not
                            // consulted in this case.
                            continue;
                        }
                    }

                    // The header list is reused for each row, and the fields are added in the same
                    // column order as the header.
                    lstArrField.Clear();
                    lstArrField.Add(oTag.TagName.GetStringValue());
                    if (bValidateCIMIO)
                    {
                        lstArrField.Add(AOLLists.I2S(AOLConstListEnum.TAGTYPE, oTag.TagType.GetShortValue()));
                        // The integer OutPutToIMD is shown as "False" for 0 and "True" for any
                        // other value.
                        lstArrField.Add(oTag.OutPutToIMD.GetIntValue() == 0 ? "False" : "True");
                        lstArrField.Add(oTag.CIMIODevice.GetStringValue());
                        lstArrField.Add(oTag.CIMIOSource.GetStringValue());
                        lstArrField.Add(oTag.CIMIOUnit.GetStringValue());
                        lstArrField.Add(oTag.CIMIOFormat.GetStringValue());
                    }
                    if (bValidateDS)
                    {
                        lstArrField.Add(oTag.DataSource.GetStringValue());
                        lstArrField.Add(oTag.UseDSForOnline.GetBoolValue() ? "True" : "False");
                    }
                    arrData = lstArrField.ToArray();
                    lstRptData.Add(String.Join("\t", arrData));
                }

                sRpt = string.Join("\r\n", lstRptData);
                // The header line is not counted: a header plus three rows gives nItem 3.
                nItem = lstRptData.Count - 1;
            }
            catch (Exception e) { sRtn = e.Message + "\r\n" + e.StackTrace; }

        ErrHandler:
            if (lstRptData != null)
            {
                lstRptData.Clear();
                lstRptData = null;
            }

            if (sRtn.Length > 0) sRtn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sRtn;
        }

        /// <summary>
        /// Runs ConvertFormu in "I2S" mode over each non-empty formula of a type-3 tag and stops at
        /// the first one that reports a problem. sRpt then names that tag followed by the message,
        /// and the same message, with the routine suffix added, is returned. sInvalidRef is not
        /// read.
        /// </summary>
        public string ChkTagRefInFormula(out string sRpt)
        {
            string sRtn = "", sInvalidRef;

            sRpt = "";
            try
            {
                string sFormula;
                foreach (Tag oTag in dicTag.Values)
                {
                    if (oTag.TagType.GetShortValue() == 3)
                    {
                        sFormula = oTag.Formula.GetStringValue();
                        if (sFormula.Length > 0)
                        {
                            sRtn = ConvertFormu("I2S", sFormula, out sInvalidRef, false);
                            if (sRtn.Length > 0)
                            {
                                // sRpt receives the message before the routine suffix is appended
                                // to sRtn, so the report carries no routine name.
                                sRpt = string.Format(AOLLocalization.Properties.Resources.ProblemEncounteredWhileCheckingFormulaTagErr, oTag.TagName.GetStringValue()) + sRtn;
                                goto ErrHandler;
                            }
                        }
                    }
                }
            }
            catch (Exception e) { sRtn = e.Message + "\r\n" + e.StackTrace; }

        ErrHandler:
            if (sRtn.Length > 0) sRtn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sRtn;
        }

        /// <summary>
        /// Rewrites each right side from bracketed TIDs to bracketed uppercase tag names. The
        /// brackets keep a short TID such as 1 from matching inside [12]. For example, with TIDs 12
        /// and 15 named Flow and Temp, "[12][15]" becomes "[FLOW][TEMP]".
        /// </summary>
        private string RightHandSideToTagNames(ref List<string> lstTID, ref List<string> lstTName, ref List<string> lstRight)
        {
            string sRtn = "";

            try
            {
                for (int i = 0; i < lstTID.Count; i++)
                {
                    // The caller's lists are changed in place, so afterwards lstTName holds
                    // bracketed uppercase names, which RemoveIndependentFTags then searches for in
                    // the right sides.
                    lstTID[i] = "[" + lstTID[i] + "]";
                    lstTName[i] = "[" + lstTName[i].ToUpper() + "]";
                }

                for (int i = 0; i < lstRight.Count; i++)
                {
                    for (int j = 0; j < lstTID.Count; j++)
                        lstRight[i] = lstRight[i].Replace(lstTID[j], lstTName[j]);
                }
            }
            catch (Exception e) { sRtn = e.Message + "\r\n" + e.StackTrace; }
            if (sRtn.Length > 0) sRtn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sRtn;
        }
        /// <summary>
        /// Replaces sRight with the unique bracketed TIDs it refers to that also appear in FTagCol,
        /// in order of first appearance. Each token is trimmed before it is checked. For example,
        /// FTagCol "[12][15]" and "[12]*2+[ 15 ]+[30]+[12]" give "[12][15]".
        /// </summary>
        private string StripFormula(string FTagCol, ref string sRight) {
            // this is to strip the formula of any text, only Tag IDs will remain.

            string RtnMessage = "";
            int TokenLeft;
            int TokenRight;
            string TokenL2R;
            string TokenString;
            string TempRightHandString;
            string sConvertedToken;


            string functionReturnValue = "";
            try
            {
                functionReturnValue = "";
                TempRightHandString = sRight;
                TokenLeft = -1;
                TokenRight = -1;
                // this do-while loop deals with [ ]
                do
                {
                    // Only the first "[" and the first "]" are found each pass; each handled pair
                    // is replaced below, so the next pass reaches the next pair.
                    TokenLeft = TempRightHandString.IndexOf("[");
                    TokenRight = TempRightHandString.IndexOf("]");

                    if (TokenLeft >= 0 & TokenRight >= 0)
                    {
                        // A "]" that comes before the first "[" stops the scan with an error.
                        if (TokenLeft > TokenRight)
                        {
                            RtnMessage = AOLLocalization.Properties.Resources.ClosingSquareBracketAppearsBeforeTheOpenningSquareBracket;
                            break;
                        }
                        // The text between the brackets is trimmed, so "[ 15 ]" is matched as
                        // "[15]".
                        TokenString = TempRightHandString.Substring(TokenLeft + 1, TokenRight - TokenLeft-1);
                                        TokenString = TokenString.Trim();

                        sConvertedToken = "[" + TokenString + "]";
                        // A TID is kept only if it belongs to a formula tag and has not already
                        // been collected, so repeated references appear once.
                        if (FTagCol.IndexOf(sConvertedToken) >= 0 && functionReturnValue.IndexOf(sConvertedToken) < 0)
                        {
                            functionReturnValue += sConvertedToken;
                        }

                        TokenL2R = "¶" + TokenString.Trim() + "¼";
                        // The pair is rewritten with ¶ and ¼ so its brackets no longer match. The
                        // loop ends when no "[" is left.
                        TempRightHandString = TempRightHandString.Substring(0, TokenLeft) + TokenL2R + TempRightHandString.Substring(TokenRight + 1);
                    }
                    else
                    {
                        // A lone "]" or a lone "[" means the brackets are unbalanced, which is
                        // reported as an error.
                        if (TokenLeft < 0 && TokenRight >= 0)
                        {
                      RtnMessage = string.Format(AOLLocalization.Properties.Resources.SquareBracketsNotInPair);
                            break;
                        }
                        else if (TokenLeft >= 0 && TokenRight < 0)
                        {
                      RtnMessage = string.Format(AOLLocalization.Properties.Resources.SquareBracketsNotInPair);
                            break;
                        }
                    }
                } while (TokenLeft >= 0);
            }
            catch (Exception e)
            {
                RtnMessage = e.Message + "\r\n" + e.StackTrace;
            }

            if (RtnMessage.Length > 0) RtnMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            // sRight is overwritten even on error, and then holds only the TIDs collected before
            // the failure.
            sRight = functionReturnValue;
            return RtnMessage;
        }

        /// <summary>
        /// Recursively removes formula tags that depend on no other remaining formula tag. A tag is
        /// independent when its right side is empty. Each pass reports the dependencies before and
        /// after substitution, then recurses on the tags still involved. bDone stops the recursion,
        /// and nFound grows by one when only mutually dependent tags remain.
        /// </summary>
        private string RemoveIndependentFTags(ref List<string> lstTName, ref List<string> lstRight, ref bool bDone, ref List<string> lstRptLine, ref int nFound)
        {
            string sRtn = "";
            List<string> lstTotal = null;
            List<bool> lstIndependent = null;
            bool bAllTrue, bAllFalse;

            List<string> lstT_Name = null;
            List<string> lstT_Right = null;

            bool bDepend;

            try
            {
                // Once an earlier pass has set bDone, later calls return at once.
                if (bDone) goto ErrHandler;

                lstTotal = new List<string>();
                lstIndependent = new List<bool>();

                for (int i = 0; i < lstTName.Count; i++) 
                {
                    lstTotal.Add(string.Format(AOLLocalization.Properties.Resources.IsAFunctionOf, lstTName[i], lstRight[i]));
                    // An empty right side means the tag refers to no other formula tag.
                    lstIndependent.Add((lstRight[i].Length == 0) );
                }
                lstRptLine.Add("\r\n==================\r\n" + AOLLocalization.Properties.Resources.BeforeSubstitution + "\r\n\r\n" + string.Join("\r\n", lstTotal));

                //'First check if there is no TagName independent of any FtagName, if so, just exit.
                //'This condition normally shows, cyclic reference is fixed in the middle of the process.

                bAllTrue = true;
                for (int i = 0; i < lstIndependent.Count; i++)
                {
                    if ((!lstIndependent[i])) { bAllTrue = false; break; }               
                }
                // All remaining tags are independent, including the case where the list is empty.
                // The pass finishes without reporting a cycle.
                if (bAllTrue)
                {
                    bDone = bAllTrue;
                    goto ErrHandler;
                }

                //'Second check if the rest of TagNames (which are not independent) is all cyclic referenced.
                //'This case often appears in the first pass.
                bAllFalse = true;
                for (int i = 0; i < lstIndependent.Count; i++)
                {
                    if ((lstIndependent[i])) { bAllFalse = false; break; }
                }
                // No tag is independent, so every remaining tag refers to another remaining tag.
                // This is counted as one cyclic reference.
                if (bAllFalse)
                {
                    nFound += 1;
                    lstRptLine.Add("\r\n" + AOLLocalization.Properties.Resources.FormulasCannotBeSimplifiedFurtherCyclicReferenceIsFound + "\r\n");

                    bDone = bAllFalse;
                    goto ErrHandler;
                }

                // An independent tag's right side is empty, so this substitution deletes its name
                // from every right side. For example, A=[B], B=(empty), C=[C] becomes A=(empty),
                // B=(empty), C=[C].
                for (int i = 0; i < lstRight.Count; i++)
                {
                    for (int j = 0; j < lstIndependent.Count; j++) {
                        if (lstIndependent[j])
                            lstRight[i] = lstRight[i].Replace(lstTName[j],lstRight[j]);
                    }
                }

                lstTotal.Clear();
                for (int i = 0; i < lstTName.Count; i++)
                {
                    lstTotal.Add(string.Format(AOLLocalization.Properties.Resources.IsAFunctionOf, lstTName[i], lstRight[i]));
                    // Independence is recomputed, because removing names can empty further right
                    // sides.
                    lstIndependent[i] = (lstRight[i].Length == 0) ;
                }
                lstRptLine.Add("\r\n" + AOLLocalization.Properties.Resources.AfterSubstitution + "\r\n\r\n" + string.Join("\r\n", lstTotal));


                lstT_Name = new List<string>();
                lstT_Right = new List<string>();
                for (int i = 0; i < lstIndependent.Count; i++)
                {
                    if ((!lstIndependent[i]))
                        bDepend = true;
                    else
                    {
                        bDepend = false;

                        for (int j = 0; j < lstRight.Count; j++)
                        {
                            // An independent tag is still kept while its name appears in another
                            // right side. For example, with D=[A], A=[B] and B empty, A is emptied
                            // but stays because D still refers to it.
                            if (lstRight[j].IndexOf(lstTName[i]) >= 0)
                            { 
                                bDepend = true;

                                break;
                            }
                        }
                    }

                    if (bDepend)
                    {
                        lstT_Name.Add(lstTName[i]);
                        lstT_Right.Add(lstRight[i]);
                    }
                }

                // Because the lists are passed by ref, the caller's variables are cleared and set
                // to null here; CheckCyclicReference's cleanup checks for null for this reason.
                if (lstTName != null) { lstTName.Clear(); lstTName = null; }
                if (lstRight != null) { lstRight.Clear(); lstRight = null; }

                // No tag is left in any dependency, so every formula resolved without a cycle.
                if (lstT_Name.Count == 0)
                {
                    lstRptLine.Add("\r\n" + AOLLocalization.Properties.Resources.NoCyclicReferenceFoundDone + "\r\n");

                    bDone = true;
                    goto ErrHandler; ;
                }

                // Only the tags that still depend on another, or are still referred to, go into
                // the next pass; any error text is passed back up unchanged.
                sRtn = RemoveIndependentFTags(ref lstT_Name, ref lstT_Right, ref bDone, ref lstRptLine, ref nFound);
                if (sRtn.Length > 0) goto ErrHandler;
            }
            catch (Exception e) { sRtn = e.Message + "\r\n" + e.StackTrace; }

        ErrHandler:
            if (lstTotal != null)
            {
                lstTotal.Clear();
                lstTotal = null;
            }

            if (lstIndependent != null)
            {
                lstIndependent.Clear();
                lstIndependent = null;
            }

            if (sRtn.Length > 0) sRtn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sRtn;
        }

        /// <summary>
        /// Looks for type-3 tags whose formula contains both "*****&lt;" and "&gt;*****", and
        /// returns a fixed message if any do. TagType and Formula are read through
        /// TheValue.ToString, so a null value throws and the catch returns the exception text.
        /// Unlike the other checks, no routine name is appended.
        /// </summary>
        public string CheckMissingFormula()
        {
            string sRtn = "";

            try
            {
                if (dicTag.Values.Where(x => x.TagType.TheValue.ToString().Equals("3")).Select(x=>x.Formula.TheValue.ToString()).Any(x=>x.Contains("*****<") && x.Contains(">*****")))
                {
                    sRtn = "Some tags formula have missing reference. please double check.";
                }
            }
            catch (Exception e) { sRtn = e.Message + "\r\n" + e.StackTrace; }
         
            return sRtn;
        }

        /// <summary>
        /// Runs the cyclic-reference check over all type-3 tags and returns the report lines in
        /// lstRptLine, which is created fresh on every call. nFound is increased once for a cycle
        /// found by RemoveIndependentFTags and once for any error returned here.
        /// </summary>
        public string CheckCyclicReference(out List<string> lstRptLine, ref int nFound)
        {
            string sRtn = "";
            List<string> lstTID = null;
            List<string> lstTName = null;
            List<string> lstRight = null;

            string sTIDs, sString;

            bool bDone = false;


            lstRptLine = new List<string>();
            try
            {
                // With no tags at all, the report stays empty and nothing is counted.
                if (dicTag.Count == 0) goto ErrHandler;
                lstTID = new List<string>();
                lstTName = new List<string>();
                lstRight = new List<string>();
                foreach (Tag oTag in dicTag.Values)
                { 
                    if (oTag.TagType.GetShortValue() == 3) 
                    {
                        lstRight.Add(oTag.Formula.GetStringValue());
                        lstTID.Add(oTag.TID.ToString());
                        lstTName.Add(oTag.TagName.GetStringValue());
                    }
                }
                if (lstRight.Count == 0) 
                {
                    lstRptLine.Add("\r\n" + AOLLocalization.Properties.Resources.ThereAreNoFormulaTagsToBeCheckedForCyclicReferences + "\r\n");
                    goto ErrHandler;
                }

                // All formula-tag TIDs are joined in bracketed form, for example "[12][15]", so
                // that StripFormula can test membership with a substring search.
                sTIDs = "[" + string.Join("][", lstTID) + "]";

                for (int i = 0; i < lstRight.Count; i++)
                {
                    sString = lstRight[i];
                    // If stripping fails, its message is replaced by one naming the tag, so the
                    // bracket detail is not passed on.
                    sRtn = StripFormula(sTIDs, ref sString);
                    if (sRtn.Length > 0)
                    { 
                        sRtn = string.Format(AOLLocalization.Properties.Resources.ErrorEncounteredWhileStrippingFormulaForTag, lstTName[i]);
                        goto ErrHandler;
                    }

                    lstRight[i] = sString;
                }
                // After this call, lstTID and lstTName hold their bracketed forms, and the right
                // sides hold bracketed uppercase names.
                sRtn = RightHandSideToTagNames(ref lstTID, ref lstTName, ref lstRight);
                if (sRtn.Length > 0) goto ErrHandler;

                // This call may set lstTName and lstRight to null through ref; the cleanup below
                // checks for null.
                sRtn = RemoveIndependentFTags(ref lstTName, ref lstRight, ref bDone, ref lstRptLine, ref nFound);
                if (sRtn.Length > 0) goto ErrHandler;
            }
            catch (Exception e) { sRtn = e.Message + "\r\n" + e.StackTrace; }

        ErrHandler:
            if (lstTID != null) 
            { 
                lstTID.Clear();
                lstTID = null;
            }

            if (lstTName != null) 
            { 
                lstTName.Clear();
                lstTName = null;
            }

            if (lstRight != null) 
            { 
                lstRight.Clear();
                lstRight = null;
            }
            // Errors count toward nFound as well as cycles, so a caller cannot tell the two apart
            // from the count alone.
            if (sRtn.Length > 0)
            {
                nFound += 1;
                sRtn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sRtn;
        }

        /// <summary>
        /// Rebuilds the TagName order by sorting all tags by name. The TID list from
        /// SortTagListByName is then stored in the TagName slot.
        /// </summary>
        public string SetTagOrder()
        {
            string sRtn = "";

            try
            {
                string sTIDsString = GetOrder(AOLSystemHelper.GetOrderIndex(AOLDefinedTables.Tags, AOLDefinedFieldsTags.TagName));
                if (sRtn.Length > 0) goto ErrHandler;

                // The out value replaces the string read from GetOrder above, so only the freshly
                // sorted list is stored.
                sRtn = SortTagListByName(out sTIDsString);
                if (sRtn.Length > 0) goto ErrHandler;

                SetOrder(AOLSystemHelper.GetOrderIndex(AOLDefinedTables.Tags, AOLDefinedFieldsTags.TagName), sTIDsString);
                
            }
            catch (Exception e) { sRtn = e.Message + "\r\n" + e.StackTrace; }

        ErrHandler:
            if (sRtn.Length > 0) sRtn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sRtn;
        }

        /// <summary>
        /// Reports whether any tag has the given name, comparing case-insensitively with a linear
        /// scan over dicTag. Unlike the string-returning methods, a failure is thrown as an
        /// exception that carries the routine name.
        /// </summary>
        public bool NameExists(string sName)
        {
            string sRtn="";
            bool bFound = false;
            try
            {
                foreach (Tag oTag in dicTag.Values)
                {
                    if (oTag.TagName.GetStringValue().Equals(sName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        bFound = true;
                        break;
                    }
                }
            }
            catch (Exception e) { sRtn = e.Message + "\r\n" + e.StackTrace; }

            if (sRtn.Length > 0)
            {
                sRtn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sRtn);
            }

            return bFound;
        }

        /// <summary>
        /// Sets each TID key of the given dictionary to that tag's current name in uppercase. Each
        /// key must exist in dicTag; an unknown TID throws and is caught, and the keys already
        /// handled keep their new values.
        /// </summary>
        public string UpdateTagNamesByTIDs(Dictionary<int, string> dicPDReferredTIDTagnameU)
        {
            string sRtn = "";
            try
            {
                // The keys are copied into a set first, so the loop writes to the dictionary while
                // enumerating only the copy.
                foreach (int TID in new HashSet<int>(dicPDReferredTIDTagnameU.Keys.ToArray()))
                {
                    dicPDReferredTIDTagnameU[TID] = dicTag[TID.ToString()].TagName.GetStringValue().ToUpper();
                }
            }
            catch (Exception e) { sRtn = e.Message + "\r\n" + e.StackTrace; }
            if (sRtn != "") sRtn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sRtn;
        }

        /// <summary>
        /// Collects the TIDs of tags with IncludeForDCRun set. The set is created before the try,
        /// so the caller always gets a non-null set, which may be partly filled if an error occurs.
        /// </summary>
        public string GetDirectlyIncludedTIDsForDCR(out HashSet<int> hsDirectlyIncludedTID)
        {
            string sRtn = "";
            hsDirectlyIncludedTID = new HashSet<int>();

            try
            {
                foreach (Tag oTag in dicTag.Values)
                {
                    if (oTag.IncludeForDCRun.GetBoolValue())
                        hsDirectlyIncludedTID.Add(oTag.TID);
                }
            }

            catch (Exception e) { sRtn = e.Message + "\r\n" + e.StackTrace; }

            if (sRtn != "") sRtn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sRtn;
        }

        /// <summary>
        /// Sets bEncrypted if any type-3 tag's formula starts with "PROTECTED:", ignoring case, and
        /// stops at the first such tag. Blank formulas are skipped.
        /// </summary>
        public string AreFormulaEncrypted(out bool bEncrypted)
        {
            string sRtn = "";
            bEncrypted = false;
            try
            {
                string sFormula;
                foreach (Tag oTag in dicTag.Values)
                {
                    if (oTag.TagType.GetShortValue() == 3)
                    {
                        sFormula = oTag.Formula.GetStringValue();
                        if (!string.IsNullOrWhiteSpace(sFormula) && 
                            sFormula.StartsWith("PROTECTED:", StringComparison.InvariantCultureIgnoreCase))
                        {
                            bEncrypted = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception e) { sRtn = e.Message + "\r\n" + e.StackTrace; }

            if (sRtn != "") sRtn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sRtn;
        }
    }
}
