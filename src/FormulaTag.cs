/*
 * Holds one calculated tag's formula and evaluates it against the values of the tags it
 * references. DecodeFormula decrypts a protected formula and collects the bracketed tag IDs on its
 * right-hand side into m_lstTIDOnRHS, checking that each one exists. CalcFormula decodes lazily on
 * first use, then replaces every "[TID]" with a value chosen by that input tag's IfNotGood policy.
 * It evaluates the result as a number or a string and writes it back with good quality.
 * SetRHSTIDList turns the string IDs into an integer set, which AddReferencedTags and
 * AddFormulaTID use to grow a model's set of used tags. All lookups go through the static
 * AppContentBase dictionaries, chosen by AppContentBase.AOLApplicationType.
 */
using System;
using System.Collections.Generic;

namespace WelraRel
{
    /// <summary>
    /// Information of a formula tag
    /// </summary>
    public class FormulaTag
    {
        /// <summary>
        /// Set by Dispose(bool) so that a second call returns at once.
        /// </summary>
        private bool m_Disposed;
        /// <summary>
        /// Name of the calculated tag, used only to fill in error messages in DecodeFormula and
        /// SetRHSTIDList.
        /// </summary>
        public string m_CalculatedTag;
        /// <summary>
        /// Formula as stored, possibly protected; DecodeFormula checks it with
        /// EncryptUtils.isProtectedFormula before reading it.
        /// </summary>
        public string m_Formula;
        /// <summary>
        /// Formula in plain text (not encrypted one)
        /// </summary>
        private string m_PlainFormula;
        /// <summary>
        /// Plain formula after DecodeFormula has replaced each "[TID]" with "X" plus its 1-based
        /// position in m_lstTIDOnRHS, for example "X1+X2*2".
        /// </summary>
        private string m_ExcelFormula;
        /// <summary>
        /// Order matches the order of appearance, and a tag used twice appears twice, so entry i
        /// corresponds to the placeholder X(i+1) in m_ExcelFormula.
        /// </summary>
        public List<string> m_lstTIDOnRHS;//Tag IDs (Before decoding Formula, I store variables names in Formula) in the right hand side including of the formula
        /// <summary>
        /// Filled only by SetRHSTIDList, so it is empty until that runs after decoding; duplicates
        /// in the list collapse to one entry here.
        /// </summary>
        public HashSet<int> m_hsTIDOnRHS;//Tag IDs in the right hand side including of the formula
        /// <summary>
        /// Lets CalcFormula call DecodeFormula only once; it stays false if decoding threw an
        /// exception.
        /// </summary>
        bool m_EverDecode;
        public short m_OrderIndex;//Used for finding out the calculation order, initially -1. Order index 0 is the lowest one (the furtherest descendant)
        private bool m_Valid;//Is the formula valid after the decoding?

        /// <summary>
        /// This formula tag's own ID; it is turned into a string to index the tag dictionaries when
        /// the result is written back.
        /// </summary>
        int m_TID;

        /// <summary>
        /// Constructor
        /// </summary>
        public FormulaTag()
        {
            // Starts as valid and undecoded, with empty strings rather than null, so the string
            // operations in DecodeFormula and CalcFormula work before any formula is assigned.
            m_EverDecode = false;
            m_OrderIndex = -1;
            m_Valid = true;
            m_lstTIDOnRHS = new List<string>();
            m_hsTIDOnRHS = new HashSet<int>();
            m_CalculatedTag = "";
            m_Formula = "";
            m_PlainFormula = "";
            m_ExcelFormula = "";
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            string sErr = "";
            try
            {
                // Frees the ID collections and stops the finalizer from running; any exception is
                // caught here and not passed on to the caller.
                this.Dispose(true);
                System.GC.SuppressFinalize(this);
            }
            catch (Exception eEx) 
            {
                sErr = eEx.Message + "\r\n" + eEx.StackTrace; 
            }

            if (sErr.Length > 0)
            {
                sErr += "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
        }

        /// <summary>
        /// Dispose objects
        /// </summary>
        /// <param name="bIsdisposing"></param>
        protected virtual void Dispose(bool bIsdisposing)
        {
            // Makes repeated calls, including the finalizer after an explicit Dispose, do nothing.
            if (m_Disposed == true)
                return;

            if (bIsdisposing == true)
            {
                // Only the managed collections are released, and only when called from Dispose();
                // the list and the set are cleared and set to null together.
                if (m_lstTIDOnRHS != null)
                {
                    m_lstTIDOnRHS.Clear();
                    m_lstTIDOnRHS = null;
                    m_hsTIDOnRHS.Clear();
                    m_hsTIDOnRHS = null;
                }
            }
            m_Disposed = true;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~FormulaTag()
        {
            // From the finalizer only the disposed flag is set, because other managed objects may
            // already have been collected.
            Dispose(false);
        }

        public bool IsValid
        {
            get{return m_Valid;}
        }

        public int TID
        {
            get { return m_TID; }
            set { this.m_TID = value; }
        }

        /// <summary>
        /// Decode formula and collect the tag IDs on its right hand side
        /// </summary>
        /// <returns></returns>
        public string DecodeFormula()
        {
            string sErr = "";

            try
            {
                // Validity is reset on every decode, so a formula that was fixed and then
                // re-decoded can become valid again.
                m_Valid = true;
                // Recreating or clearing the list makes re-decoding replace the old ID list
                // instead of appending to it.
                if (m_lstTIDOnRHS == null)
                {
                    m_lstTIDOnRHS = new List<string>();
                }
                else
                {
                    m_lstTIDOnRHS.Clear();
                }

                string sPlainFormula;
                // Protected formulas are converted to plain text first; the encrypted form stays
                // in m_Formula.
                if (EncryptUtils.isProtectedFormula(m_Formula))
                {
                    sPlainFormula = EncryptUtils.CyperToPlainStr(m_Formula);
                }
                else
                {
                    sPlainFormula = m_Formula;
                }

                // The plain formula is saved before the brackets are replaced, because CalcFormula
                // replaces "[TID]" in this copy and not the X-form.
                m_PlainFormula = sPlainFormula;

                // Worked example: "[12]+[7]*2" gives "12" and the text "X1+[7]*2", then "7" and
                // "X1+X2*2"; on the next pass IndexOf("[") returns -1 and the loop ends.
                int iIndex1 = -1, iIndex2 = -1;
                do
                {
                    iIndex1 = sPlainFormula.IndexOf("[");
                    iIndex2 = sPlainFormula.IndexOf("]");

                    // The search always uses the first "[" and the first "]" in the string being
                    // rewritten, so nested brackets are not supported.
                    if ((iIndex1 >= 0) && (iIndex2 >= 0))
                    {
                        // The text between the brackets is taken as the tag ID exactly as written,
                        // with no trimming.
                        string sTID = sPlainFormula.Substring(iIndex1 + 1, iIndex2 - iIndex1 - 1);
                        m_lstTIDOnRHS.Add(sTID);
                        bool bTIDValid;
                        // The Engine checks the ID against its own tag dictionary, and every other
                        // application type checks the SSD dictionary.
                        if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.EngineApp)
                        {
                            bTIDValid = AppContentBase.m_dicTIDTagInEng.ContainsKey(sTID);
                        }
                        else
                        {
                            bTIDValid = AppContentBase.m_dicTIDTagInSsd.ContainsKey(sTID);
                        }
                        if (!bTIDValid)
                        {
                            m_Valid = false;
                            sErr = string.Format(AOLLocalization.Properties.Resources.TagIDInFormulaDoesNotExistInTagCollection, m_CalculatedTag);
                            // The first unknown ID stops decoding; IDs after it are not collected,
                            // and m_ExcelFormula keeps the partly rewritten text.
                            break;
                        }

                        // The placeholder number is the list count after the Add, so the first ID
                        // becomes X1.
                        sPlainFormula = sPlainFormula.Substring(0, iIndex1) + "X" + m_lstTIDOnRHS.Count.ToString() + sPlainFormula.Substring(iIndex2 + 1);
                    }
                    else if ((iIndex1 < 0) && (iIndex2 >= 0))
                    {
                        m_Valid = false;
                        // The two format arguments name the bracket that was found and the one
                        // that is missing.
                        sErr = string.Format(AOLLocalization.Properties.Resources.FormulaTagHasAWithoutACorresponding, m_CalculatedTag, "]", "[");
                        break;
                    }
                    else if ((iIndex1 >= 0) && (iIndex2 < 0))
                    {
                        m_Valid = false;
                        sErr = string.Format(AOLLocalization.Properties.Resources.FormulaTagHasAWithoutACorresponding, m_CalculatedTag, "[", "]");
                        break;
                    }
                } while (iIndex1 >= 0);

                // Set after an invalid formula too, so CalcFormula does not decode again and goes
                // straight to its m_Valid check.
                m_EverDecode = true;
                m_ExcelFormula = sPlainFormula;
            }
            catch (System.Exception eEx)
            {
                sErr = eEx.Message + "\r\n" + eEx.StackTrace; 
            }

            // Any error also forces m_Valid to false, including exceptions caught above.
            if (sErr.Length > 0)
            {
                m_Valid = false;
                sErr += "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

                // The error is written to the Engine log or the SSD log; other application types
                // only get it in the return value.
                if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.EngineApp)
                {
                    MessageUtils.LogMessageToEngineLog(AppContentBase.m_fnEngine, sErr, true);
                }
                else if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.DataServerApp)
                {
                    MessageUtils.LogMessageToSSDLog(AppContentBase.m_fnSSDLog, sErr, true);
                }
                else { }
            }
            // An empty string means success; callers test for that value.
            return sErr;
        }

        /// <summary>
        /// Computes this tag's value for one client in the Engine or for the current run elsewhere.
        /// It writes the result with quality 0 on success and otherwise leaves the reset or
        /// previous value in place.
        /// </summary>
        public void CalcFormula(string sClientID, bool bReinitialize)
        {
            string sErr = "";
            short iExecIndex = 0;
            bool bHasFinestLog = false;
            string sLogFileToProcess = "";
            string sLogAction = "";
            try
            {
                // Level 3 or higher turns on the detailed trace in sLogAction, which is appended
                // only to logged errors; level 2 or higher enables milestone messages for skipped
                // evaluations.
                if (AppContentBase.m_MessageLevel >= 3)
                {
                    bHasFinestLog = true;
                }
                else
                {
                    bHasFinestLog = false;
                }

                iExecIndex = 1;
                // An empty log path means the messages that check sLogFileToProcess are not
                // written.
                if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.EngineApp)
                {
                    sLogFileToProcess = AppContentBase.m_fnEngine;//Log file for Engine app only
                }
                else if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.DataServerApp)
                {
                    sLogFileToProcess = AppContentBase.m_fnSSDLog;//Log file for SSD app only
                } else {
                    sLogFileToProcess = "";
                }

                string sTID = m_TID.ToString();

                // This reset runs before any check, so if the evaluation is later skipped, an
                // Engine client is left with -9999.0 and status 1 instead of a stale result.
                if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.EngineApp)
                {//I need to force recalcuating Tag value, so reset its value and status in order not to skip its value
                    AppContentBase.m_dicTIDTagInEng[sTID].ValueObjects[sClientID].Value = -9999.0;
                    AppContentBase.m_dicTIDTagInEng[sTID].ValueObjects[sClientID].Status = 1;
                }
                else
                {
                    TagCVTB objTagCVTB = AppContentBase.m_dicTIDTagCVTB[sTID];
                    // Outside the Engine the previous value is kept unless the caller asks for
                    // reinitialisation.
                    if (bReinitialize == true)
                    {
                        objTagCVTB.Value = -9999.0f;
                        objTagCVTB.ValQual = 1;
                    }
                }

                if (bHasFinestLog == true)
                {
                    string sTagNameTemp = GetTagNameFromTID(sTID);
                    //Compose another message of name and TID of the formula tag 
                    sLogAction += string.Format(AOLLocalization.Properties.Resources.FormulaTagNameTID, sTagNameTemp, sTID) + "\r\n";
                }

                // The formula is decoded lazily, only on the first calculation.
                if (!m_EverDecode)
                {
                    sErr = this.DecodeFormula();
                    if (sErr != "")
                    {
                        goto Step9999;
                    }
                }
                iExecIndex = 2;
                // An invalid formula is skipped with an empty sErr, because the decoding error was
                // already logged when DecodeFormula ran.
                if (!m_Valid)
                {
                    goto Step9999;
                }

                iExecIndex = 3;
                // Values are substituted into the plain formula with brackets, since the "[TID]"
                // text is what Replace looks for below.
                string sFormulaToEvaluate = m_PlainFormula; 
                if (sFormulaToEvaluate.Trim().Length == 0)
                {
                    goto Step9999;
                }

                TagDataType eDataType;
                ValueObject xValueObject = null;
                TagCVTB xTagCVTB = null;
                TagInEng xTagInEng = null;
                TagInSsd xTagInSsd = null;
                double dOverrideVal = Constants.RMiss;
                string sStringOverrideVal = "";

                //m_lstTIDOnRHS: List of Tag ID
                for (int iIndex = 0; iIndex < m_lstTIDOnRHS.Count; iIndex++)
                {
                    // sTID is reused for the input tag here and restored to this tag's own ID
                    // after the loop.
                    sTID = m_lstTIDOnRHS[iIndex];

                    if (bHasFinestLog == true)
                    {
                        string sTagNameTemp = GetTagNameFromTID(sTID);
                        sLogAction += string.Format(AOLLocalization.Properties.Resources.TagNameExclamation, sTagNameTemp);
                    }
                    string sTVal;
                    string sTagName = "";
                    bool bIsSet;
                    short iValQual;
                    short iIfNotGoodFails;
                    // The Engine reads quality and the IsSet flag from the per-client ValueObject;
                    // other types read them from the TagCVTB entry, while type, name and policy
                    // come from the SSD tag.
                    if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.EngineApp)
                    {
                        xTagInEng = AppContentBase.m_dicTIDTagInEng[sTID];
                        eDataType = (TagDataType)xTagInEng.ValueDataType;
                        xValueObject = xTagInEng.ValueObjects[sClientID];
                        bIsSet = xValueObject.IsSet;
                        iValQual = xValueObject.Status;
                        iIfNotGoodFails = xTagInEng.IfNotGood;
                        sTagName = xTagInEng.Name;
                    }
                    else
                    {
                        // Data Server and Configuration read tag definitions from the global SSD
                        // dictionary; any other type reads them from the current DC run inputs.
                        if ((AppContentBase.AOLApplicationType == AOLAppTypeEnum.DataServerApp) || (AppContentBase.AOLApplicationType == AOLAppTypeEnum.ConfigurationApp))
                        {
                            xTagInSsd = AppContentBase.m_dicTIDTagInSsd[sTID];//Current tag does not have value, so it set under AlgUtils.PreprocessAlgorithm. It is OK, because we do not update TagInSsd.Value, and TagInSsd.ValQual
                        }
                        else
                        {
                            xTagInSsd = AppContentBase.m_CurrentDCRunInputs.m_dicTIDTagInSsd[sTID];//Current tag does not have value, so it set under AlgUtils.PreprocessAlgorithm. It is OK, because we do not update TagInSsd.Value, and TagInSsd.ValQual
                        }

                        eDataType = (TagDataType)xTagInSsd.ValueDataType;
                        xTagCVTB = AppContentBase.m_dicTIDTagCVTB[sTID];
                        bIsSet = xTagCVTB.IsValueSet;
                        iValQual = xTagCVTB.ValQual;
                        iIfNotGoodFails = xTagInSsd.IfNotGood;
                        sTagName = xTagInSsd.Name;
                    }

                    ValueSourceEnum eValSourceAlternateSource = ValueSourceEnum.LastGoodValue;
                    bool bIsOK;
                    sTVal = "";
                    // The input tag's IfNotGood setting decides whether its own value, an override
                    // value or nothing is used; quality codes 0, 2 and 8 count as usable.
                    switch ((IfTagNotGoodEnum)iIfNotGoodFails)
                    {
                        case IfTagNotGoodEnum.OverrideOnBadLastGoodValue://4: Use override value if tag value has bad quality or last good value if tag is not good and last good value not available (initially or after engine restarts)
                            // Uses the tag's own value only when it is set and of usable quality;
                            // for example, status 1 or an unset tag falls through to the override
                            // value.
                            if ((bIsSet == true) && ((iValQual == 0) || (iValQual == 2) || (iValQual == 8)))
                            {
                                eValSourceAlternateSource = ValueSourceEnum.TagValue;
                                sErr = GetTagValue(sLogFileToProcess, sTagName, m_TID, sTID, eDataType, xTagCVTB, xValueObject, out sTVal);
                                if (sErr != "")
                                {
                                    goto Step9999;
                                }
                            }
                            else
                            {
                                if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.EngineApp)
                                {
                                    // The Engine looks up override values per client, while SSD
                                    // looks them up per tag only.
                                    sErr = TagInEng.GetOverrideValue(sClientID, xTagInEng, ref dOverrideVal, ref sStringOverrideVal, ref eValSourceAlternateSource, out bIsOK);
                                    if (sErr != "")
                                    {
                                        goto Step9999;
                                    }
                                }
                                else
                                {
                                    sErr = TagInSsd.GetOverrideValue(xTagInSsd, ref dOverrideVal, ref sStringOverrideVal, ref eValSourceAlternateSource, out bIsOK);
                                    if (sErr != "")
                                    {
                                        goto Step9999;
                                    }
                                }

                                // With no override available the evaluation is skipped, and only a
                                // milestone message is written because sErr stays empty.
                                if (bIsOK == false)
                                {//If override value is not avalable, use Last Good value
                                    eValSourceAlternateSource = ValueSourceEnum.LastGoodValue;
                                    if ((AppContentBase.m_MessageLevel >= 2) && (sLogFileToProcess != ""))//Milestones
                                    {
                                        MessageUtils.LogMessage(sLogFileToProcess, string.Format(AOLLocalization.Properties.Resources.TagIsUsedInFormulaTagButItIsNotSetOrHasBadQualityFurthermoreOverrideValueIsNotAvailableFoBBB, GetTagNameFromTID(sTID), GetTagNameFromTID(m_TID.ToString())));
                                    }
                                    goto Step9999;
                                }

                                // String values are wrapped in double quotes so the evaluator
                                // reads them as string literals; numbers use the en-US culture so
                                // the decimal separator is a dot.
                                if (eDataType == TagDataType.DataType_Char)
                                {
                                    sTVal = "\"" + sStringOverrideVal + "\"";
                                }
                                else
                                {
                                    sTVal = dOverrideVal.ToString(AOLConstants.Culture_enUS);
                                }
                            }
                            break;
                        // This policy accepts only quality 0, and it does not check IsSet; quality
                        // 2 or 8 still stops the evaluation.
                        case IfTagNotGoodEnum.CriticalAbortExecution://otherwise skip execution
                            //Calculation of CVTB tag is skipped, if value has not been calculated or has bad quality.
                            if (iValQual != 0)
                            {
                                string sTagNameTemp = GetTagNameFromTID(sTID);
                                if ((AppContentBase.m_MessageLevel >= 2) && (sLogFileToProcess != ""))//Milestones
                                {
                                    MessageUtils.LogMessage(sLogFileToProcess, string.Format(AOLLocalization.Properties.Resources.TagIsUsedInFormulaTagButItsQualityIsNotGoodFormulaEvaluationSkipped, sTagNameTemp, GetTagNameFromTID(m_TID.ToString())));
                                }
                                goto Step9999;
                            }
                            else
                            {
                                eValSourceAlternateSource = ValueSourceEnum.TagValue;
                                sErr = GetTagValue(sLogFileToProcess, sTagName, m_TID, sTID, eDataType, xTagCVTB, xValueObject, out sTVal);
                                if (sErr != "")
                                {
                                    goto Step9999;
                                }
                            }
                            break;
                        // The logic matches case 4 line for line: the tag's own value when set
                        // with quality 0, 2 or 8, otherwise the override value, and a skip if
                        // neither is available.
                        case IfTagNotGoodEnum.OverrideOnBad://3: always use override value when tag value has bad quality or not set
                            if ((bIsSet == true) && ((iValQual == 0) || (iValQual == 2) || (iValQual == 8)))
                            {
                                eValSourceAlternateSource = ValueSourceEnum.TagValue;
                                sErr = GetTagValue(sLogFileToProcess, sTagName, m_TID, sTID, eDataType, xTagCVTB, xValueObject, out sTVal);
                                if (sErr != "")
                                {
                                    goto Step9999;
                                }
                            }
                            else
                            {
                                if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.EngineApp)
                                {
                                    sErr = TagInEng.GetOverrideValue(sClientID, xTagInEng, ref dOverrideVal, ref sStringOverrideVal, ref eValSourceAlternateSource, out bIsOK);
                                    if (sErr != "")
                                    {
                                        goto Step9999;
                                    }
                                }
                                else
                                {
                                    sErr = TagInSsd.GetOverrideValue(xTagInSsd, ref dOverrideVal, ref sStringOverrideVal, ref eValSourceAlternateSource, out bIsOK);
                                    if (sErr != "")
                                    {
                                        goto Step9999;
                                    }
                                }
                                if (bIsOK == false)
                                {//If override value is not avalable, use Last Good value
                                    eValSourceAlternateSource = ValueSourceEnum.LastGoodValue;
                                    if ((AppContentBase.m_MessageLevel >= 2) && (sLogFileToProcess != ""))//Milestones
                                    {
                                        MessageUtils.LogMessage(sLogFileToProcess, string.Format(AOLLocalization.Properties.Resources.TagIsUsedInFormulaTagButItIsNotSetOrHasBadQualityFurthermoreOverrideValueIsNotAvailableFoBBB, GetTagNameFromTID(sTID), GetTagNameFromTID(m_TID.ToString())));
                                    }
                                    goto Step9999;
                                }

                                if (eDataType == TagDataType.DataType_Char)
                                {
                                    sTVal = "\"" + sStringOverrideVal + "\"";
                                }
                                else
                                {
                                    sTVal = dOverrideVal.ToString(AOLConstants.Culture_enUS);
                                }
                            }
                            break;
                        // The tag's own value is not read at all, even when it is good.
                        case IfTagNotGoodEnum.OverrideAlways://2: // 2=always use override value. In SSD, tag is in DRL not Final Val DRL but its calc order is prior calcluated clacTag
                            if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.EngineApp)
                            {
                                sErr = TagInEng.GetOverrideValue(sClientID, xTagInEng, ref dOverrideVal, ref sStringOverrideVal, ref eValSourceAlternateSource, out bIsOK);
                                if (sErr != "")
                                {
                                    goto Step9999;
                                }
                            }
                            else
                            {
                                sErr = TagInSsd.GetOverrideValue(xTagInSsd, ref dOverrideVal, ref sStringOverrideVal, ref eValSourceAlternateSource, out bIsOK);
                                if (sErr != "")
                                {
                                    goto Step9999;
                                }
                            }
                            if (bIsOK == false)
                            {//If override value is not avalable, use Last Good value
                                eValSourceAlternateSource = ValueSourceEnum.LastGoodValue;

                                if ((AppContentBase.m_MessageLevel >= 2) && (sLogFileToProcess != ""))//Milestones
                                {
                                    MessageUtils.LogMessage(sLogFileToProcess, string.Format(AOLLocalization.Properties.Resources.TagIsUsedInFormulaTagButItsOverrideValueIsNotAvailableFormulaEvaluationSkipped, GetTagNameFromTID(sTID), GetTagNameFromTID(m_TID.ToString())));
                                }
                                goto Step9999;
                            }

                            if (eDataType == TagDataType.DataType_Char)
                            {
                                sTVal = "\"" + sStringOverrideVal + "\"";
                            }
                            else
                            {
                                sTVal = dOverrideVal.ToString(AOLConstants.Culture_enUS);
                            }
                            break;
                        // No override is tried; an unset or poor-quality input skips the whole
                        // evaluation.
                        case IfTagNotGoodEnum.LastGoodValue:
                            eValSourceAlternateSource = ValueSourceEnum.LastGoodValue;
                            if ((bIsSet == true) && ((iValQual == 0) || (iValQual == 2) || (iValQual == 8)))
                            {
                                eValSourceAlternateSource = ValueSourceEnum.TagValue;
                                sErr = GetTagValue(sLogFileToProcess, sTagName, m_TID, sTID, eDataType, xTagCVTB, xValueObject, out sTVal);
                                if (sErr != "")
                                {
                                    goto Step9999;
                                }
                            }
                            else
                            {
                                if ((AppContentBase.m_MessageLevel >= 2) && (sLogFileToProcess != ""))//Milestones
                                {
                                    MessageUtils.LogMessage(sLogFileToProcess, string.Format(AOLLocalization.Properties.Resources.TagIsUsedInFormulaTagButItsValueHasNotBeenSetOrHasBadQualityFormulaEvaluationSkipped, GetTagNameFromTID(sTID), GetTagNameFromTID(m_TID.ToString())));
                                }
                                goto Step9999;
                            }
                            break;
                        // For any other policy value the bracket is replaced with an empty string,
                        // so the input simply disappears from the text.
                        default:
                            sTVal = "";
                            break;
                    }
                    iExecIndex = 4;

                    // Replace changes every occurrence, so a tag used twice is filled in on its
                    // first pass and the second pass finds nothing to replace.
                    sTID = "[" + sTID + "]";
                    sFormulaToEvaluate = sFormulaToEvaluate.Replace(sTID, sTVal);
                }

                iExecIndex = 5;
                // The formula and its substituted text are logged only for unprotected formulas,
                // which keeps protected formula text out of the log.
                if ((bHasFinestLog == true) && (!EncryptUtils.isProtectedFormula(m_Formula)) && (sLogFileToProcess != ""))
                {
                    string sLogMessage = string.Format(AOLLocalization.Properties.Resources.OriginalFormulaFormulaToBeEvaluate, m_Formula, sFormulaToEvaluate);
                    MessageUtils.LogMessage(sLogFileToProcess, sLogMessage);
                }

                // Switches back to this tag's own ID so the result is written to the formula tag
                // and not to the last input.
                sTID = m_TID.ToString();

                iExecIndex = 6;
                if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.EngineApp)
                {
                    xTagInEng = AppContentBase.m_dicTIDTagInEng[sTID];
                    iExecIndex = 7;
                    xValueObject = xTagInEng.ValueObjects[sClientID];
                    eDataType = (TagDataType)xTagInEng.ValueDataType;
                }
                else
                {
                    if ((AppContentBase.AOLApplicationType == AOLAppTypeEnum.DataServerApp) || (AppContentBase.AOLApplicationType == AOLAppTypeEnum.ConfigurationApp))
                    {
                        xTagInSsd = AppContentBase.m_dicTIDTagInSsd[sTID];
                    }
                    else
                    {
                        xTagInSsd = AppContentBase.m_CurrentDCRunInputs.m_dicTIDTagInSsd[sTID];
                    }

                    iExecIndex = 7;
                    xTagCVTB = AppContentBase.m_dicTIDTagCVTB[sTID];
                    eDataType = (TagDataType)xTagInSsd.ValueDataType;
                }

                iExecIndex = 8;
                // The output type comes from this tag's own data type: single is evaluated as a
                // number, and every other type as a string.
                if (eDataType == TagDataType.DataType_Single)
                {
                    // On failure the error from FormulaUtils goes to the common exit, where it is
                    // logged together with the stage number.
                    sErr = FormulaUtils.EvaluateFormulaToDouble(sFormulaToEvaluate, out double dD);
                    if (sErr.Length > 0)
                    {
                        goto Step9999;
                    }
                    iExecIndex = 9;
                    if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.EngineApp)
                    {
                        xValueObject.Status = 0;
                        xValueObject.Value = dD;
                    }
                    else
                    {
                        xTagCVTB.ValQual = 0;
                        // The SSD side stores a float, so the double result is narrowed here.
                        xTagCVTB.Value = (float)dD;
                    }
                    iExecIndex = 10;
                }
                else
                {
                    iExecIndex = 11;
                    // Char and any other non-single type get the string result in CharVal.
                    sErr = FormulaUtils.EvaluateFormulaToString(sFormulaToEvaluate, out string sTValStr1);
                    if (sErr.Length > 0)
                    {
                        goto Step9999;
                    }
                    iExecIndex = 12;
                    if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.EngineApp)
                    {
                        xValueObject.Status = 0;
                        xValueObject.CharVal = sTValStr1;
                    }
                    else
                    {
                        xTagCVTB.ValQual = 0;
                        xTagCVTB.CharVal = sTValStr1;
                    }
                    iExecIndex = 13;
                }
                iExecIndex = 14;
            }
            catch (System.Exception eEx)
            {
                sErr = eEx.Message + "\r\n" + eEx.StackTrace; 
            }

            // Skips caused by input quality or missing override values jump here with an empty
            // sErr. They are not reported as errors, only as milestone messages.
            Step9999:
            if (sErr.Length > 0)
            {
                // EI is the last stage number reached, which shows how far the calculation got
                // before it failed, for example 8 for an evaluation error on a number.
                sErr += "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString() + "  EI=" + iExecIndex.ToString() + ".";
                if (bHasFinestLog == true)
                {
                    // The detailed trace of tag names is attached only when level 3 logging is on.
                    sErr = sErr + "\r\n" + sLogAction;
                }

                if (sLogFileToProcess != "")
                {
                    MessageUtils.LogMessage(sLogFileToProcess, sErr, true);
                }
            }
        }

        /// <summary>
        /// Get tag name from TID string
        /// </summary>
        /// <param name="sTID"></param>
        /// <returns></returns>
        private static string GetTagNameFromTID(string sTID)
        {
            // Any failure, such as an unknown ID, is rethrown as a new exception that carries the
            // message, the stack trace and the routine name, unlike the string error returns used
            // elsewhere.
            string sErr = "";
            string sTagName = "";
            try
            {
                // Uses the same dictionary choice by application type as CalcFormula, so a name is
                // found wherever that method found the tag.
                if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.EngineApp)
                {
                    sTagName = AppContentBase.m_dicTIDTagInEng[sTID].Name;
                }
                else if ((AppContentBase.AOLApplicationType == AOLAppTypeEnum.DataServerApp) || (AppContentBase.AOLApplicationType == AOLAppTypeEnum.ConfigurationApp))
                {
                    sTagName = AppContentBase.m_dicTIDTagInSsd[sTID].Name;
                }
                else
                {
                    sTagName = AppContentBase.m_CurrentDCRunInputs.m_dicTIDTagInSsd[sTID].Name;
                }
            }
            catch (System.Exception eEx) 
            { 
                sErr = eEx.Message + "\r\n" + eEx.StackTrace; 
            }

            if (sErr.Length > 0)
            {
                sErr += "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                // Inside CalcFormula this exception is caught by its catch block and logged with
                // the current stage number.
                throw new System.Exception(sErr);
            }

            return sTagName;
        }

        /// <summary>
        /// Get tag value of sTID
        /// </summary>
        /// <param name="sLogFilePathName"></param>
        /// <param name="sTagName"></param>
        /// <param name="iTIDOfFormulaTag"></param>
        /// <param name="sTID"></param>
        /// <param name="iDataType"></param>
        /// <param name="xTagCVTB"></param>
        /// <param name="xVO"></param>
        /// <param name="sTVal"></param>
        /// <returns></returns>
        private static string GetTagValue(string sLogFilePathName, string sTagName, int iTIDOfFormulaTag, string sTID, TagDataType iDataType, TagCVTB xTagCVTB, ValueObject xVO, out string sTVal)
        {
            // Formats one input tag's current value as formula text and returns it through sTVal,
            // or returns an error string.
            string sErr = "";
            sTVal = "";

            try
            {
                // In the Engine xTagCVTB is null, and elsewhere xVO is null, so only the object
                // matching the application type is read.
                if (iDataType == TagDataType.DataType_Char)
                {
                    if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.EngineApp)
                    {
                        sTVal = "\"" + xVO.CharVal + "\"";
                    }
                    else
                    {
                        sTVal = "\"" + xTagCVTB.CharVal + "\"";
                    }
                }
                else
                {
                    if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.EngineApp)
                    {
                        // Numbers are formatted with the en-US culture so the evaluator always
                        // sees a dot as the decimal separator.
                        sTVal = xVO.Value.ToString(AOLConstants.Culture_enUS);
                    }
                    else
                    {
                        sTVal = xTagCVTB.Value.ToString(AOLConstants.Culture_enUS);
                    }
                }
            }
            catch (System.Exception eEx) 
            {
                sErr = eEx.Message + "\r\n" + eEx.StackTrace; 
            }

            // On error, a milestone message naming both tags is logged in addition to returning
            // sErr; the name lookups here sit outside the try, so they can throw to the caller.
            if (sErr.Length > 0)
            {
                sErr += "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                if ((AppContentBase.m_MessageLevel >= 2) && (sLogFilePathName != ""))//Milestones
                {
                    MessageUtils.LogMessage(sLogFilePathName, string.Format(AOLLocalization.Properties.Resources.TagIsUsedInFormulaTagButItHasBadQualityFormulaEvaluationSkipped, GetTagNameFromTID(sTID), GetTagNameFromTID(iTIDOfFormulaTag.ToString())));
                }
            }

            return sErr;
        }

        /// <summary>
        /// Turns the string IDs collected by DecodeFormula into the integer set used by
        /// AddReferencedTags and AddFormulaTID, so it must run after decoding.
        /// </summary>
        public string SetRHSTIDList()
        {
            string sErr = "";
            try
            {
                // The set is rebuilt each time and not merged with earlier contents.
                m_hsTIDOnRHS.Clear();
                int iTID;
                foreach (string sTID in m_lstTIDOnRHS)
                {
                    // The first ID that is not an integer stops the loop, and the set keeps only
                    // the IDs parsed before it; for example, the list {"12","ab","7"} leaves {12}.
                    if (!int.TryParse(sTID, out iTID))
                    {
                        sErr = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, sTID);
                        sErr += "\r\n" + string.Format(AOLLocalization.Properties.Resources.FormulaTagName, m_CalculatedTag);
                        goto Step9999;
                    }
                    m_hsTIDOnRHS.Add(iTID);
                }
            }
            catch (System.Exception eEx0) 
            { 
                sErr = eEx0.Message + "\r\n" + eEx0.StackTrace;
            }

            Step9999:
            if (sErr != "")
            {
                sErr += "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }

        /// <summary>
        /// Adds every tag this formula reads to hsTagUsedByModel and follows references to other
        /// global formula tags, so their inputs are added too. dicTag must contain every referenced
        /// ID, and the referenced formula tags must have their sets built.
        /// </summary>
        public string AddReferencedTags(Dictionary<string, Tag> dicTag, HashSet<int> hsTagUsedByModel)
        {
            string sErr = "";

            try
            {
                string sTID;
                // Iterates the integer set, so it sees nothing until SetRHSTIDList has run.
                foreach (int iTID in this.m_hsTIDOnRHS)
                {
                    if (!hsTagUsedByModel.Contains(iTID))
                    {
                        hsTagUsedByModel.Add(iTID);
                    }
                    sTID = iTID.ToString();
                    // Only tags of type GBLFORMULA are followed; their own formula objects are
                    // taken from AppContentBase.m_dicTIDFormulaTag.
                    if (dicTag[sTID].TagType.GetShortValue() == (short)TagTypeConst.GBLFORMULA)
                    {//If RHS tag is a formula tag then need to add all tags used by the RHS tag
                        // An error from a nested call goes up through each level, and each level
                        // appends its own routine line.
                        sErr = AppContentBase.m_dicTIDFormulaTag[sTID].AddReferencedTags(dicTag, hsTagUsedByModel);
                        if (sErr != "")
                        {
                            goto Step9999;
                        }
                    }
                }
            }
            catch (System.Exception eEx0) 
            { 
                sErr = eEx0.Message + "\r\n" + eEx0.StackTrace; 
            }

            Step9999:
            if (sErr != "")
            {
                sErr += "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }

        /// <summary>
        /// Add to list of Tag IDs used by an model if any of tag IDs used by the current formula tag and model uses them
        /// </summary>
        /// <param name="hsTagUsedByModel"></param>
        /// <returns></returns>
        public string AddFormulaTID(HashSet<int> hsTagUsedByModel)
        {
            // Adds this formula tag's own ID to the model set when any tag the model uses is one
            // of its inputs. For example, model {10,11}, inputs {11,20} and m_TID 30 give
            // {10,11,30}.
            string sErr = "";

            try
            {
                bool bFound = false;
                foreach (int iTID in hsTagUsedByModel)
                {
                    if (this.m_hsTIDOnRHS.Contains(iTID))
                    {
                        bFound = true;
                        break;
                    }
                }

                // The add comes after the loop ends, because changing a HashSet during its own
                // foreach would throw InvalidOperationException.
                if (bFound == true)
                {
                    if (!hsTagUsedByModel.Contains(m_TID))
                    {
                        hsTagUsedByModel.Add(m_TID);
                    }
                }
            }
            catch (System.Exception eEx0) 
            { 
                sErr = eEx0.Message + "\r\n" + eEx0.StackTrace; 
            }

            if (sErr != "")
            {
                sErr += "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }

        /// <summary>
        /// Reports, through bDependOnLocalTag, whether this formula reads a local tag, either
        /// directly or through formula tags in dicTIDFormulaTag. It stops at the first local tag
        /// found or at the first error.
        /// </summary>
        public string DoIDependOnALocalTag(Dictionary<string, FormulaTag> dicTIDFormulaTag, HashSet<string> hsLocalTID, out bool bDependOnLocalTag)
        {
            string sErr = "";

            bDependOnLocalTag = false;
            try
            {
                // Works on the string list from DecodeFormula, so it does not need SetRHSTIDList
                // to have run.
                foreach (string sInStructTID in this.m_lstTIDOnRHS)
                {
                    if (hsLocalTID.Contains(sInStructTID))
                    {//LOCAL tag is always calculated in Engine
                        bDependOnLocalTag = true;
                        goto Step9999;
                    }
                    else if (dicTIDFormulaTag.ContainsKey(sInStructTID))
                    {//Only dependence by outside formula tag should be considered
                        // Recursion is depth-first, and the nested result is written straight into
                        // this call's out parameter.
                        sErr = dicTIDFormulaTag[sInStructTID].DoIDependOnALocalTag(dicTIDFormulaTag, hsLocalTID, out bDependOnLocalTag);
                        if (sErr != "")
                        {
                            goto Step9999;
                        }
                        // A true result from any nested formula ends the search; a false result
                        // lets the loop go on to the next input.
                        if (bDependOnLocalTag == true)
                        {
                            goto Step9999;
                        }
                    }
                }
            }
            catch (System.Exception eEx0)
            {
                sErr = eEx0.Message + "\r\n" + eEx0.StackTrace; 
            }

            Step9999:
            if (sErr != "")
            {
                sErr += "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }
    }//End of FormulaTag
}//End of Namespace
