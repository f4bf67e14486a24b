/*
 * Builds lookup tables, one per record kind, by asking GetCfgTimeStampIndex for the index of each
 * named configuration field and storing the results at fixed array positions. Each
 * Initialize...Schema method does its work once: a static m_b...Initialized flag skips the body on
 * later calls. Each flag is set only after every lookup in that method has returned, so a failed
 * pass leaves the flag false and the next call starts again from slot 0. All of them report errors
 * the same way: an empty string means success, otherwise the text is the exception message and
 * stack trace followed by a "Routine=" line.
 */
using AOLLocalization;
using Microsoft.SqlServer.Management.Smo;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Security.Cryptography;

namespace WelraRel
{
    public static partial class AOLSystemHelper
    {
        /// <summary>
        /// Only sets m_bJournalsSchemaInitialized to true. It fills no index array, and since
        /// assigning a bool cannot throw, it returns an empty string on every call.
        /// </summary>
        public static string InitializeJournalsSchema()
        {
            // An empty sRetVal is the success result. Only the catch block below makes it
            // non-empty, and the suffix step after the try tests its length to decide whether to
            // append the routine name.
            string sRetVal = "";
            try
            {
                // Once the flag is true, later calls skip the body and return "" straight away, so
                // repeated calls are cheap and leave the state as it is.
                if (!m_bJournalsSchemaInitialized)
                {
                    m_bJournalsSchemaInitialized = true;
                }
            }
            catch (Exception ex)
            {
                // Message and stack trace are joined with CRLF, so a caller that logs or shows the
                // string gets them on separate lines.
                sRetVal = ex.Message + "\r\n" + ex.StackTrace;
            }

            // The routine suffix is added only to an error string, never to a successful empty
            // result. For a failure here the text ends with "Routine=AOLSystemHelper." plus the
            // reflected method's ToString(), for example "System.String
            // InitializeJournalsSchema()".
            if (sRetVal.Length > 0)
            {
                sRetVal = sRetVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRetVal;
        }

        /// <summary>
        /// Like InitializeJournalsSchema, it only flips its own flag and has no field lookups, so
        /// its result is always "".
        /// </summary>
        public static string InitializeLabelCondDispSchema()
        {
            string sRetVal = "";
            try
            {
                if (!m_bLabelCondDispSchemaInitialized)
                {
                    m_bLabelCondDispSchemaInitialized = true;
                }
            }
            catch (Exception ex)
            {
                // This handler and the suffix step below follow the same pattern in every method
                // of the class. Changing the error format means changing each copy.
                sRetVal = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRetVal.Length > 0)
            {
                sRetVal = sRetVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRetVal;
        }


        /// <summary>
        /// Only sets m_bLabelDisplaySchemaInitialized, with no index table behind it, so it returns
        /// "" every time it is called.
        /// </summary>
        public static string InitializeLabelDisplaySchema()
        {
            string sRetVal = "";
            try
            {
                if (!m_bLabelDisplaySchemaInitialized)
                {
                    m_bLabelDisplaySchemaInitialized = true;
                }
            }
            catch (Exception ex)
            {
                sRetVal = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sRetVal.Length > 0)
            {
                sRetVal = sRetVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRetVal;
        }

        /// <summary>
        /// Fills four slots of m_arrModelRunInputsCfgTimeStampIndex. Slots 0 and 1 hold the name
        /// and id field indexes, and slots 2 and 3 hold the singular-prefixed added and deleted
        /// entries.
        /// </summary>
        public static string InitializeModelRunInputsSchema()
        {
            string sRetVal = "";
            try
            {
                if (!m_bModelRunInputsSchemaInitialized)
                {
                    // Slot numbers are the contract with whatever reads this array. Reordering
                    // these lines or changing a subscript moves a field's index to a different
                    // position without any compile error.
                    m_arrModelRunInputsCfgTimeStampIndex[0] = GetCfgTimeStampIndex("MODELRUNINPUTS_NAME");
                    m_arrModelRunInputsCfgTimeStampIndex[1] = GetCfgTimeStampIndex("MODELRUNINPUTS_ID");
                    m_arrModelRunInputsCfgTimeStampIndex[2] = GetCfgTimeStampIndex("MODELRUNINPUT_ADDED");
                    m_arrModelRunInputsCfgTimeStampIndex[3] = GetCfgTimeStampIndex("MODELRUNINPUT_DELETED");
                    // The flag is raised only after all four lookups have returned. If
                    // GetCfgTimeStampIndex throws on slot 2, slots 0 and 1 are already
                    // overwritten, slot 3 keeps whatever it held before, the flag stays false, and
                    // the next call repeats all four lookups.
                    m_bModelRunInputsSchemaInitialized = true;
                }
            }
            catch (Exception ex)
            {
                // The exception is turned into the returned string rather than rethrown, so a
                // caller must check for a non-empty result to notice that the table was not built.
                sRetVal = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRetVal.Length > 0)
            {
                sRetVal = sRetVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRetVal;
        }

        /// <summary>
        /// Fills m_arrModelsCfgTimeStampIndex with 105 lookups in slots 0 through 104, in the same
        /// order as the key list. The array must have at least 105 elements, or the assignment to
        /// slot 104 throws an IndexOutOfRangeException, which the catch below turns into an error
        /// string.
        /// </summary>
        public static string InitializeModelsSchema()
        {
            string sRetVal = "";
            try
            {
                if (!m_bModelsSchemaInitialized)
                {
                    // Each key is looked up on its own call. The slot number, not the key text, is
                    // what later code relies on, so a new field must be added with a fresh slot
                    // number and the array size checked.
                    m_arrModelsCfgTimeStampIndex[0] = GetCfgTimeStampIndex("MODELS_MODELNAME");
                    m_arrModelsCfgTimeStampIndex[1] = GetCfgTimeStampIndex("MODELS_DESCRIPTION");
                    m_arrModelsCfgTimeStampIndex[2] = GetCfgTimeStampIndex("MODELS_OBJECTTORUN");
                    m_arrModelsCfgTimeStampIndex[3] = GetCfgTimeStampIndex("MODELS_OBJECTLIST");
                    m_arrModelsCfgTimeStampIndex[4] = GetCfgTimeStampIndex("MODELS_PATHTOAIBLOCKCFGXML");
                    m_arrModelsCfgTimeStampIndex[5] = GetCfgTimeStampIndex("MODELS_LOADONCE");
                    m_arrModelsCfgTimeStampIndex[6] = GetCfgTimeStampIndex("MODELS_TERMINATEMODELONERROREVENIFLOADONCEISON");
                    m_arrModelsCfgTimeStampIndex[7] = GetCfgTimeStampIndex("MODELS_RUNMODELINRTOMODE");
                    m_arrModelsCfgTimeStampIndex[8] = GetCfgTimeStampIndex("MODELS_APRUNTYPE");
                    m_arrModelsCfgTimeStampIndex[9] = GetCfgTimeStampIndex("MODELS_ACMRUNTYPE");
                    m_arrModelsCfgTimeStampIndex[10] = GetCfgTimeStampIndex("MODELS_ACMWEIGHTTYPE");
                    // Example of a partial pass: if the lookup for "MODELS_NCASES" throws, slots 0
                    // to 10 hold new values, slots 11 to 104 keep their earlier contents,
                    // m_bModelsSchemaInitialized stays false, and the returned text names
                    // InitializeModelsSchema.
                    m_arrModelsCfgTimeStampIndex[11] = GetCfgTimeStampIndex("MODELS_NCASES");
                    m_arrModelsCfgTimeStampIndex[12] = GetCfgTimeStampIndex("MODELS_CASE1SOLMODE");
                    m_arrModelsCfgTimeStampIndex[13] = GetCfgTimeStampIndex("MODELS_CASE2SOLMODE");
                    m_arrModelsCfgTimeStampIndex[14] = GetCfgTimeStampIndex("MODELS_HEOCASE1SOLMODE");
                    m_arrModelsCfgTimeStampIndex[15] = GetCfgTimeStampIndex("MODELS_HEOCASE2SOLMODE");
                    m_arrModelsCfgTimeStampIndex[16] = GetCfgTimeStampIndex("MODELS_FULLCASEFLAG");
                    m_arrModelsCfgTimeStampIndex[17] = GetCfgTimeStampIndex("MODELS_CASE1TIMEOUT");
                    m_arrModelsCfgTimeStampIndex[18] = GetCfgTimeStampIndex("MODELS_CASE2TIMEOUT");
                    m_arrModelsCfgTimeStampIndex[19] = GetCfgTimeStampIndex("MODELS_INITTIMEOUT");
                    m_arrModelsCfgTimeStampIndex[20] = GetCfgTimeStampIndex("MODELS_CASE1MAXEXECTIME");
                    m_arrModelsCfgTimeStampIndex[21] = GetCfgTimeStampIndex("MODELS_CASEFLAG1");
                    m_arrModelsCfgTimeStampIndex[22] = GetCfgTimeStampIndex("MODELS_CASEFLAG2");
                    m_arrModelsCfgTimeStampIndex[23] = GetCfgTimeStampIndex("MODELS_CASEFLAG3");
                    m_arrModelsCfgTimeStampIndex[24] = GetCfgTimeStampIndex("MODELS_MODELPATH");
                    m_arrModelsCfgTimeStampIndex[25] = GetCfgTimeStampIndex("MODELS_ONLINEPATH");
                    m_arrModelsCfgTimeStampIndex[26] = GetCfgTimeStampIndex("MODELS_HISTORYROOT");
                    m_arrModelsCfgTimeStampIndex[27] = GetCfgTimeStampIndex("MODELS_DATAVALIDATIONREQUIRED");
                    m_arrModelsCfgTimeStampIndex[28] = GetCfgTimeStampIndex("MODELS_SSDREQUIRED");
                    m_arrModelsCfgTimeStampIndex[29] = GetCfgTimeStampIndex("MODELS_USEFIXTIME");
                    m_arrModelsCfgTimeStampIndex[30] = GetCfgTimeStampIndex("MODELS_USEFIXINTERVAL");
                    m_arrModelsCfgTimeStampIndex[31] = GetCfgTimeStampIndex("MODELS_STARTAT");
                    m_arrModelsCfgTimeStampIndex[32] = GetCfgTimeStampIndex("MODELS_EXECUTIONINTERVAL");
                    m_arrModelsCfgTimeStampIndex[33] = GetCfgTimeStampIndex("MODELS_RETRYAFTER");
                    m_arrModelsCfgTimeStampIndex[34] = GetCfgTimeStampIndex("MODELS_NFIXTIME");
                    m_arrModelsCfgTimeStampIndex[35] = GetCfgTimeStampIndex("MODELS_FIXTIME1");
                    m_arrModelsCfgTimeStampIndex[36] = GetCfgTimeStampIndex("MODELS_FIXTIME2");
                    m_arrModelsCfgTimeStampIndex[37] = GetCfgTimeStampIndex("MODELS_FIXTIME3");
                    m_arrModelsCfgTimeStampIndex[38] = GetCfgTimeStampIndex("MODELS_FIXTIME4");
                    m_arrModelsCfgTimeStampIndex[39] = GetCfgTimeStampIndex("MODELS_FIXTIME5");
                    m_arrModelsCfgTimeStampIndex[40] = GetCfgTimeStampIndex("MODELS_FIXTIME6");
                    m_arrModelsCfgTimeStampIndex[41] = GetCfgTimeStampIndex("MODELS_FIXTIME7");
                    m_arrModelsCfgTimeStampIndex[42] = GetCfgTimeStampIndex("MODELS_FIXTIME8");
                    m_arrModelsCfgTimeStampIndex[43] = GetCfgTimeStampIndex("MODELS_WATCHDOG");
                    m_arrModelsCfgTimeStampIndex[44] = GetCfgTimeStampIndex("MODELS_INCLUDECOMPONENTWISEINFO");
                    m_arrModelsCfgTimeStampIndex[45] = GetCfgTimeStampIndex("MODELS_INCLUDEPERFORMANCETABLES");
                    m_arrModelsCfgTimeStampIndex[46] = GetCfgTimeStampIndex("MODELS_INCLUDECALULATOR");
                    m_arrModelsCfgTimeStampIndex[47] = GetCfgTimeStampIndex("MODELS_INCLUDETOPLEVELEOVARS");
                    m_arrModelsCfgTimeStampIndex[48] = GetCfgTimeStampIndex("MODELS_ISDYNAMICCASE");
                    m_arrModelsCfgTimeStampIndex[49] = GetCfgTimeStampIndex("MODELS_LOOKAHEADINTERVAL");
                    m_arrModelsCfgTimeStampIndex[50] = GetCfgTimeStampIndex("MODELS_WAITAFTEROPEN");
                    m_arrModelsCfgTimeStampIndex[51] = GetCfgTimeStampIndex("MODELS_NUMBEROFNODESPERBATCH");
                    m_arrModelsCfgTimeStampIndex[52] = GetCfgTimeStampIndex("MODELS_WAITPOSTSIMULATION");
                    m_arrModelsCfgTimeStampIndex[53] = GetCfgTimeStampIndex("MODELS_WAITBEFORECLOSE");
                    m_arrModelsCfgTimeStampIndex[54] = GetCfgTimeStampIndex("MODELS_PRERUNCONDITION");
                    m_arrModelsCfgTimeStampIndex[55] = GetCfgTimeStampIndex("MODELS_NUMCONSECUTIVESUCCRUNS");
                    m_arrModelsCfgTimeStampIndex[56] = GetCfgTimeStampIndex("MODELS_DATEOFLASTSUCCESSFULRUN");
                    m_arrModelsCfgTimeStampIndex[57] = GetCfgTimeStampIndex("MODELS_TIMEOFLASTSUCCESSFULRUN");
                    m_arrModelsCfgTimeStampIndex[58] = GetCfgTimeStampIndex("MODELS_TAGTORESETAFTERSUCCRUN");
                    m_arrModelsCfgTimeStampIndex[59] = GetCfgTimeStampIndex("MODELS_MODELRUNSTATUS");
                    m_arrModelsCfgTimeStampIndex[60] = GetCfgTimeStampIndex("MODELS_TIMEREQUIREDTOCONFIRMCOMPLETION");
                    m_arrModelsCfgTimeStampIndex[61] = GetCfgTimeStampIndex("MODELS_POSTRUNWAIT");
                    m_arrModelsCfgTimeStampIndex[62] = GetCfgTimeStampIndex("MODELS_POSTRUNWAITUNITS");
                    m_arrModelsCfgTimeStampIndex[63] = GetCfgTimeStampIndex("MODELS_RUNORDER");
                    m_arrModelsCfgTimeStampIndex[64] = GetCfgTimeStampIndex("MODELS_SAVEMODELAFTERSUCCRUN");
                    m_arrModelsCfgTimeStampIndex[65] = GetCfgTimeStampIndex("MODELS_INONLINEMODE");
                    m_arrModelsCfgTimeStampIndex[66] = GetCfgTimeStampIndex("MODELS_SCRVARLIST");
                    m_arrModelsCfgTimeStampIndex[67] = GetCfgTimeStampIndex("MODELS_SCRINIT");
                    m_arrModelsCfgTimeStampIndex[68] = GetCfgTimeStampIndex("MODELS_SCRRESETBASESPEC");
                    m_arrModelsCfgTimeStampIndex[69] = GetCfgTimeStampIndex("MODELS_SCRENDCYCLE");
                    m_arrModelsCfgTimeStampIndex[70] = GetCfgTimeStampIndex("MODELS_CASE1COMMAND");
                    m_arrModelsCfgTimeStampIndex[71] = GetCfgTimeStampIndex("MODELS_CASE2COMMAND");
                    m_arrModelsCfgTimeStampIndex[72] = GetCfgTimeStampIndex("MODELS_FULLCASECOMMAND");
                    m_arrModelsCfgTimeStampIndex[73] = GetCfgTimeStampIndex("MODELS_ENDCYCLECOMMAND");
                    m_arrModelsCfgTimeStampIndex[74] = GetCfgTimeStampIndex("MODELS_UPDATEONLINECMD");
                    m_arrModelsCfgTimeStampIndex[75] = GetCfgTimeStampIndex("MODELS_UPDATEONLINEFILES");
                    m_arrModelsCfgTimeStampIndex[76] = GetCfgTimeStampIndex("MODELS_JOURNALLEVEL");
                    m_arrModelsCfgTimeStampIndex[77] = GetCfgTimeStampIndex("MODELS_JOUINIT");
                    m_arrModelsCfgTimeStampIndex[78] = GetCfgTimeStampIndex("MODELS_DISABLEREPLAYJOU");
                    m_arrModelsCfgTimeStampIndex[79] = GetCfgTimeStampIndex("MODELS_XFILEBASEREFWRF");
                    m_arrModelsCfgTimeStampIndex[80] = GetCfgTimeStampIndex("MODELS_READSUPPINPUT");
                    m_arrModelsCfgTimeStampIndex[81] = GetCfgTimeStampIndex("MODELS_RAMPTIMEOUT");
                    m_arrModelsCfgTimeStampIndex[82] = GetCfgTimeStampIndex("MODELS_SOLUTIONLINEOUT");
                    m_arrModelsCfgTimeStampIndex[83] = GetCfgTimeStampIndex("MODELS_RAMPOFFSET");
                    m_arrModelsCfgTimeStampIndex[84] = GetCfgTimeStampIndex("MODELS_RAMPDELAY");
                    m_arrModelsCfgTimeStampIndex[85] = GetCfgTimeStampIndex("MODELS_NONRAMPWAIT");
                    m_arrModelsCfgTimeStampIndex[86] = GetCfgTimeStampIndex("MODELS_RMPOUTRESET");
                    m_arrModelsCfgTimeStampIndex[87] = GetCfgTimeStampIndex("MODELS_IMPLBOUNDSHONORED");
                    m_arrModelsCfgTimeStampIndex[88] = GetCfgTimeStampIndex("MODELS_EXTTARGETTYPE");
                    m_arrModelsCfgTimeStampIndex[89] = GetCfgTimeStampIndex("MODELS_DEFLOOPSTART");
                    m_arrModelsCfgTimeStampIndex[90] = GetCfgTimeStampIndex("MODELS_IMPLSPFROMSTART");
                    m_arrModelsCfgTimeStampIndex[91] = GetCfgTimeStampIndex("MODELS_RESRAMPPVCALS");
                    m_arrModelsCfgTimeStampIndex[92] = GetCfgTimeStampIndex("MODELS_ZEROSTEPBOUND");
                    m_arrModelsCfgTimeStampIndex[93] = GetCfgTimeStampIndex("MODELS_MSGFLAGPARAMNAME");
                    m_arrModelsCfgTimeStampIndex[94] = GetCfgTimeStampIndex("MODELS_MSGTEXTPARAMNAME");
                    m_arrModelsCfgTimeStampIndex[95] = GetCfgTimeStampIndex("MODELS_FAILWAITTIME");
                    m_arrModelsCfgTimeStampIndex[96] = GetCfgTimeStampIndex("MODELS_STARTCYCDATASOURCE");
                    m_arrModelsCfgTimeStampIndex[97] = GetCfgTimeStampIndex("MODELS_FAILIFINACTIVESPECGROUPS");
                    m_arrModelsCfgTimeStampIndex[98] = GetCfgTimeStampIndex("MODELS_WAITOTHERPLANT");
                    m_arrModelsCfgTimeStampIndex[99] = GetCfgTimeStampIndex("MODELS_NONRAMPVARBOUNDSGVC");
                    m_arrModelsCfgTimeStampIndex[100] = GetCfgTimeStampIndex("MODELS_ONLOUTRESET");
                    m_arrModelsCfgTimeStampIndex[101] = GetCfgTimeStampIndex("MODELS_MISCELLANEOUS");
                    m_arrModelsCfgTimeStampIndex[102] = GetCfgTimeStampIndex("MODELS_MID");
                    // As in the other tables, the last two slots (103 and 104) use the singular
                    // "MODEL_" prefix for the added and deleted entries, unlike the "MODELS_"
                    // prefix of the field keys before them.
                    m_arrModelsCfgTimeStampIndex[103] = GetCfgTimeStampIndex("MODEL_ADDED");
                    m_arrModelsCfgTimeStampIndex[104] = GetCfgTimeStampIndex("MODEL_DELETED");
                    // Set last, so the flag being true means all 105 slots were written in this
                    // pass.
                    m_bModelsSchemaInitialized = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception from a lookup or from an out-of-range subscript ends the pass
                // here. The remaining assignments and the flag update are skipped.
                sRetVal = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRetVal.Length > 0)
            {
                sRetVal = sRetVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRetVal;
        }


        /// <summary>
        /// Builds the nine-entry m_arrNNLayersCfgTimeStampIndex (slots 0 to 8) with the same
        /// once-only, flag-after-success pattern as the other table builders.
        /// </summary>
        public static string InitializeNNLayersSchema()
        {
            string sRetVal = "";
            try
            {
                if (!m_bNNLayersSchemaInitialized)
                {
                    // Slot 0 holds the id field and slot 6 the auto-id field. Both are separate
                    // keys with separate positions, and neither replaces the other.
                    m_arrNNLayersCfgTimeStampIndex[0] = GetCfgTimeStampIndex("NNLAYERS_ID");
                    m_arrNNLayersCfgTimeStampIndex[1] = GetCfgTimeStampIndex("NNLAYERS_NUMBEROFNEURONS");
                    m_arrNNLayersCfgTimeStampIndex[2] = GetCfgTimeStampIndex("NNLAYERS_ACTIVATIONFUNCTION");
                    m_arrNNLayersCfgTimeStampIndex[3] = GetCfgTimeStampIndex("NNLAYERS_ACTIVATIONPARAMETER");
                    m_arrNNLayersCfgTimeStampIndex[4] = GetCfgTimeStampIndex("NNLAYERS_TRAININGOBJID");
                    m_arrNNLayersCfgTimeStampIndex[5] = GetCfgTimeStampIndex("NNLAYERS_MISCELLANEOUS");
                    m_arrNNLayersCfgTimeStampIndex[6] = GetCfgTimeStampIndex("NNLAYERS_AUTOID");
                    m_arrNNLayersCfgTimeStampIndex[7] = GetCfgTimeStampIndex("NNLAYER_ADDED");
                    // Slots 7 and 8 hold the singular "NNLAYER_" added and deleted keys that close
                    // the table.
                    m_arrNNLayersCfgTimeStampIndex[8] = GetCfgTimeStampIndex("NNLAYER_DELETED");
                    // If any of the nine lookups threw, execution never reaches this line, so the
                    // next call retries the whole table.
                    m_bNNLayersSchemaInitialized = true;
                }
            }
            catch (Exception ex)
            {
                sRetVal = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRetVal.Length > 0)
            {
                sRetVal = sRetVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRetVal;
        }

        /// <summary>
        /// Fills fifteen slots (0 to 14) of m_arrPatternMatchsCfgTimeStampIndex. Slots 6 to 10 hold
        /// the five similarity fields, in the order horizontal scale, vertical scale, qualitative
        /// shape, quantitative shape, and overall.
        /// </summary>
        public static string InitializePatternMatchsSchema()
        {
            string sRetVal = "";
            try
            {
                if (!m_bPatternMatchsSchemaInitialized)
                {
                    // Lookups run in slot order. A throw at any slot leaves the lower slots
                    // updated and the higher ones unchanged until a later call succeeds.
                    m_arrPatternMatchsCfgTimeStampIndex[0] = GetCfgTimeStampIndex("PATTERNMATCHS_NAME");
                    m_arrPatternMatchsCfgTimeStampIndex[1] = GetCfgTimeStampIndex("PATTERNMATCHS_ACTIVE");
                    m_arrPatternMatchsCfgTimeStampIndex[2] = GetCfgTimeStampIndex("PATTERNMATCHS_TID");
                    m_arrPatternMatchsCfgTimeStampIndex[3] = GetCfgTimeStampIndex("PATTERNMATCHS_PATTERNID");
                    m_arrPatternMatchsCfgTimeStampIndex[4] = GetCfgTimeStampIndex("PATTERNMATCHS_STARTTIME");
                    m_arrPatternMatchsCfgTimeStampIndex[5] = GetCfgTimeStampIndex("PATTERNMATCHS_ENDTIME");
                    m_arrPatternMatchsCfgTimeStampIndex[6] = GetCfgTimeStampIndex("PATTERNMATCHS_HORIZONTALSCALESIMILARITY");
                    m_arrPatternMatchsCfgTimeStampIndex[7] = GetCfgTimeStampIndex("PATTERNMATCHS_VERTICALSCALESIMILARITY");
                    m_arrPatternMatchsCfgTimeStampIndex[8] = GetCfgTimeStampIndex("PATTERNMATCHS_QUALITATIVESHAPESIMILARITY");
                    m_arrPatternMatchsCfgTimeStampIndex[9] = GetCfgTimeStampIndex("PATTERNMATCHS_QUANTITATIVESHAPESIMILARITY");
                    m_arrPatternMatchsCfgTimeStampIndex[10] = GetCfgTimeStampIndex("PATTERNMATCHS_OVERALLSIMILARITY");
                    m_arrPatternMatchsCfgTimeStampIndex[11] = GetCfgTimeStampIndex("PATTERNMATCHS_MISCELLANEOUS");
                    m_arrPatternMatchsCfgTimeStampIndex[12] = GetCfgTimeStampIndex("PATTERNMATCHS_AUTOID");
                    // Slots 13 and 14 are the singular "PATTERNMATCH_" added and deleted entries.
                    m_arrPatternMatchsCfgTimeStampIndex[13] = GetCfgTimeStampIndex("PATTERNMATCH_ADDED");
                    m_arrPatternMatchsCfgTimeStampIndex[14] = GetCfgTimeStampIndex("PATTERNMATCH_DELETED");
                    // Set only after all fifteen assignments, so a true flag means the whole
                    // PatternMatchs table came from a single successful pass.
                    m_bPatternMatchsSchemaInitialized = true;
                }
            }
            catch (Exception ex)
            {
                sRetVal = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRetVal.Length > 0)
            {
                sRetVal = sRetVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRetVal;
        }

        /// <summary>
        /// Builds the eight-slot m_arrPatternsCfgTimeStampIndex (0 to 7), using the same guard and
        /// error format as the other Initialize...Schema methods.
        /// </summary>
        public static string InitializePatternsSchema()
        {
            string sRetVal = "";
            try
            {
                if (!m_bPatternsSchemaInitialized)
                {
                    // Slots 2 and 3 hold the start and end time fields. Slot 5 holds the auto-id
                    // field, and slots 6 and 7 hold the singular "PATTERN_" added and deleted
                    // keys.
                    m_arrPatternsCfgTimeStampIndex[0] = GetCfgTimeStampIndex("PATTERNS_NAME");
                    m_arrPatternsCfgTimeStampIndex[1] = GetCfgTimeStampIndex("PATTERNS_DESCRIPTION");
                    m_arrPatternsCfgTimeStampIndex[2] = GetCfgTimeStampIndex("PATTERNS_STARTTIME");
                    m_arrPatternsCfgTimeStampIndex[3] = GetCfgTimeStampIndex("PATTERNS_ENDTIME");
                    m_arrPatternsCfgTimeStampIndex[4] = GetCfgTimeStampIndex("PATTERNS_MISCELLANEOUS");
                    m_arrPatternsCfgTimeStampIndex[5] = GetCfgTimeStampIndex("PATTERNS_AUTOID");
                    m_arrPatternsCfgTimeStampIndex[6] = GetCfgTimeStampIndex("PATTERN_ADDED");
                    m_arrPatternsCfgTimeStampIndex[7] = GetCfgTimeStampIndex("PATTERN_DELETED");
                    m_bPatternsSchemaInitialized = true;
                }
            }
            catch (Exception ex)
            {
                sRetVal = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRetVal.Length > 0)
            {
                sRetVal = sRetVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRetVal;
        }

        /// <summary>
        /// Fills twenty slots (0 to 19) of m_arrPatternTagsCfgTimeStampIndex. Slots 7 to 11 hold
        /// the minimum similarity fields, slots 12 to 15 hold the weight fields, and slots 18 and
        /// 19 hold the added and deleted entries.
        /// </summary>
        public static string InitializePatternTagsSchema()
        {
            string sRetVal = "";
            try
            {
                if (!m_bPatternTagsSchemaInitialized)
                {
                    // Each index comes from its own GetCfgTimeStampIndex call. Because slots are
                    // positional, inserting a field in the middle would shift every later slot
                    // unless all the subscripts are renumbered together.
                    m_arrPatternTagsCfgTimeStampIndex[0] = GetCfgTimeStampIndex("PATTERNTAGS_NAME");
                    m_arrPatternTagsCfgTimeStampIndex[1] = GetCfgTimeStampIndex("PATTERNTAGS_TID");
                    m_arrPatternTagsCfgTimeStampIndex[2] = GetCfgTimeStampIndex("PATTERNTAGS_PATTERNID");
                    m_arrPatternTagsCfgTimeStampIndex[3] = GetCfgTimeStampIndex("PATTERNTAGS_LINEARIZATIONTOLERANCE");
                    m_arrPatternTagsCfgTimeStampIndex[4] = GetCfgTimeStampIndex("PATTERNTAGS_SINGLEPOINTTOLERANCE");
                    m_arrPatternTagsCfgTimeStampIndex[5] = GetCfgTimeStampIndex("PATTERNTAGS_PATTERNPADDINGFLEXIBILITY");
                    m_arrPatternTagsCfgTimeStampIndex[6] = GetCfgTimeStampIndex("PATTERNTAGS_MAXIMUMTIMERANGE");
                    m_arrPatternTagsCfgTimeStampIndex[7] = GetCfgTimeStampIndex("PATTERNTAGS_MINHORIZONTALSCALESIMILARITY");
                    m_arrPatternTagsCfgTimeStampIndex[8] = GetCfgTimeStampIndex("PATTERNTAGS_MINVERTICALSCALESIMILARITY");
                    m_arrPatternTagsCfgTimeStampIndex[9] = GetCfgTimeStampIndex("PATTERNTAGS_MINQUALITATIVESIMILARITY");
                    m_arrPatternTagsCfgTimeStampIndex[10] = GetCfgTimeStampIndex("PATTERNTAGS_MINQUANTITATIVESIMILARITY");
                    m_arrPatternTagsCfgTimeStampIndex[11] = GetCfgTimeStampIndex("PATTERNTAGS_MINOVERALL");
                    m_arrPatternTagsCfgTimeStampIndex[12] = GetCfgTimeStampIndex("PATTERNTAGS_WEIGHTHORIZONTALSCALE");
                    m_arrPatternTagsCfgTimeStampIndex[13] = GetCfgTimeStampIndex("PATTERNTAGS_WEIGHTVERTICALSCALE");
                    m_arrPatternTagsCfgTimeStampIndex[14] = GetCfgTimeStampIndex("PATTERNTAGS_WEIGHTSHAPEQUALITATIVE");
                    m_arrPatternTagsCfgTimeStampIndex[15] = GetCfgTimeStampIndex("PATTERNTAGS_WEIGHTSHAPEQUANTITATIVE");
                    m_arrPatternTagsCfgTimeStampIndex[16] = GetCfgTimeStampIndex("PATTERNTAGS_MISCELLANEOUS");
                    m_arrPatternTagsCfgTimeStampIndex[17] = GetCfgTimeStampIndex("PATTERNTAGS_AUTOID");
                    m_arrPatternTagsCfgTimeStampIndex[18] = GetCfgTimeStampIndex("PATTERNTAG_ADDED");
                    m_arrPatternTagsCfgTimeStampIndex[19] = GetCfgTimeStampIndex("PATTERNTAG_DELETED");
                    // Reached only when all twenty lookups have returned, so a failed pass leaves
                    // the flag false and the next call repeats every lookup.
                    m_bPatternTagsSchemaInitialized = true;
                }
            }
            catch (Exception ex)
            {
                sRetVal = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRetVal.Length > 0)
            {
                sRetVal = sRetVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRetVal;
        }


        /// <summary>
        /// Only sets m_bReadSupScriptsSchemaInitialized and has no index table, so the returned
        /// string is always empty.
        /// </summary>
        public static string InitializeReadSupScriptsSchema()
        {
            string sRetVal = "";
            try
            {
                if (!m_bReadSupScriptsSchemaInitialized)
                {
                    // After this assignment the flag stays true for the life of the process,
                    // because nothing in these methods resets it.
                    m_bReadSupScriptsSchemaInitialized = true;
                }
            }
            catch (Exception ex)
            {
                sRetVal = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sRetVal.Length > 0)
            {
                sRetVal = sRetVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRetVal;
        }


        /// <summary>
        /// Builds the eighteen-slot m_arrResultSetsCfgTimeStampIndex (0 to 17) with the same
        /// once-only guard and error-string result as the other table builders.
        /// </summary>
        public static string InitializeResultSetsSchema()
        {
            string sRetVal = "";
            try
            {
                if (!m_bResultSetsSchemaInitialized)
                {
                    // Slots 10 to 12 hold the fields for the model-run-input id and the pre-run
                    // and post-run snapshot ids. Slot 15 holds the result-set id field, which is a
                    // different key from the name field in slot 0.
                    m_arrResultSetsCfgTimeStampIndex[0] = GetCfgTimeStampIndex("RESULTSETS_NAME");
                    m_arrResultSetsCfgTimeStampIndex[1] = GetCfgTimeStampIndex("RESULTSETS_ACTIVE");
                    m_arrResultSetsCfgTimeStampIndex[2] = GetCfgTimeStampIndex("RESULTSETS_SEQID");
                    m_arrResultSetsCfgTimeStampIndex[3] = GetCfgTimeStampIndex("RESULTSETS_CONDITIONEDDATASETNAME");
                    m_arrResultSetsCfgTimeStampIndex[4] = GetCfgTimeStampIndex("RESULTSETS_EXPLANATION");
                    m_arrResultSetsCfgTimeStampIndex[5] = GetCfgTimeStampIndex("RESULTSETS_DCRUNID");
                    m_arrResultSetsCfgTimeStampIndex[6] = GetCfgTimeStampIndex("RESULTSETS_TIMESTAMP");
                    m_arrResultSetsCfgTimeStampIndex[7] = GetCfgTimeStampIndex("RESULTSETS_DESCRIPTION");
                    m_arrResultSetsCfgTimeStampIndex[8] = GetCfgTimeStampIndex("RESULTSETS_REINITIALIZATION");
                    m_arrResultSetsCfgTimeStampIndex[9] = GetCfgTimeStampIndex("RESULTSETS_ORDER");
                    m_arrResultSetsCfgTimeStampIndex[10] = GetCfgTimeStampIndex("RESULTSETS_MODELRUNINPUTID");
                    m_arrResultSetsCfgTimeStampIndex[11] = GetCfgTimeStampIndex("RESULTSETS_PRERUNSNAPSHOTID");
                    m_arrResultSetsCfgTimeStampIndex[12] = GetCfgTimeStampIndex("RESULTSETS_POSTRUNSNAPSHOTID");
                    m_arrResultSetsCfgTimeStampIndex[13] = GetCfgTimeStampIndex("RESULTSETS_STATUS");
                    m_arrResultSetsCfgTimeStampIndex[14] = GetCfgTimeStampIndex("RESULTSETS_MODELRUNINFO");
                    m_arrResultSetsCfgTimeStampIndex[15] = GetCfgTimeStampIndex("RESULTSETS_RESULTSETID");
                    m_arrResultSetsCfgTimeStampIndex[16] = GetCfgTimeStampIndex("RESULTSET_ADDED");
                    m_arrResultSetsCfgTimeStampIndex[17] = GetCfgTimeStampIndex("RESULTSET_DELETED");
                    // Raised last, so the ResultSets table is marked ready only after all eighteen
                    // slots were written in this call.
                    m_bResultSetsSchemaInitialized = true;
                }
            }
            catch (Exception ex)
            {
                sRetVal = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRetVal.Length > 0)
            {
                // For a failure in this method, the appended line reads "Routine=AOLSystemHelper."
                // followed by the method's signature text, which tells a log reader which table
                // failed to build.
                sRetVal = sRetVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            // Callers get "" on success or on a repeated call after success, and the full error
            // text only from a call whose lookups threw.
            return sRetVal;
        }
    }
}
