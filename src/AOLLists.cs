/*
 * Builds a table of fixed choice lists on first use and translates between a stored number and its
 * display text. Initialize fills a jagged array and a dictionary. In the array, the outer index is
 * the AOLConstListEnum value and the inner index is the code stored for a field. The dictionary
 * maps table/field keys to a list. GetArray, I2S, S2I and GetIDOfFixedList each call Initialize
 * first, so callers need no setup order. Initialize, I2S and S2I report failure by throwing, while
 * GetArray, GetIDOfFixedList and InitializeDictionary return the error text, with an empty string
 * meaning success.
 */
using AOLLocalization.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace WelraRel
{
    public class AOLLists
    {
        /// <summary>
        /// Set only after the dictionary and every list below have been built; while it is false,
        /// each public call enters the build in Initialize again.
        /// </summary>
        static private bool m_Initialized = false;
        /// <summary>
        /// Outer index is the (short) value of an AOLConstListEnum member; inner index is the
        /// stored code, so an entry's position is its meaning and must not move. A null entry marks
        /// a code that has no text.
        /// </summary>
        static private string[][] m_arrArr = null;
        /// <summary>
        /// Maps an upper-case table/field key such as MODELS_CASE1SOLMODE to the list whose codes
        /// that column stores; several keys may point at the same list.
        /// </summary>
        static private Dictionary<String, AOLConstListEnum> m_dicFixListID = new Dictionary<string, AOLConstListEnum>() { };

        /// <summary>
        /// Runs the one-time build. The enum count sizes the outer array, and the dictionary is
        /// filled before any list. An error text from either step, or any exception, gets the
        /// routine name added and is thrown as an Exception, so callers never receive an error
        /// string from here.
        /// </summary>
        static public void Initialize()
        {
            string sErr = "";

            try
            {
                // Once the flag is true the whole build is skipped, so repeat calls from the
                // public methods cost a single test.
                if (m_Initialized == false)
                {
                    int iSize;
                    // The count comes back in iSize and failure comes back as text; indexing by
                    // (short)value then requires every member's value to lie between 0 and the
                    // count minus one.
                    sErr = EnumUtils.NumberOfEnumEntries(typeof(AOLConstListEnum), out iSize);
                    if (sErr.Length == 0)
                    {
                        // Each later step checks sErr again, so the first error stops everything
                        // after it.
                        sErr = InitializeDictionary();
                    }
                    if (sErr.Length == 0)
                    {
                        // Every slot starts null; each assignment below fills the slot for one
                        // enum member.
                        m_arrArr = new string[iSize][];

                        // Code 0 is Bad and 1 is Good here, so for TAGS_TESTVALUESTATUS a stored 1
                        // means good; QUALITY below uses the opposite order, with Good at 0.
                        m_arrArr[(short)AOLConstListEnum.GOODBAD] = new string[]
                        {
                            Resources.Bad,
                            Resources.Good
                        };
                        m_arrArr[(short)AOLConstListEnum.PARAMONNOLASTGOODVALUE] = new string[]
                        {
                            Resources.Fail,
                            Resources.UseDefault
                        };
                        // Codes 0 and 1 carry the same texts as PARAMONNOLASTGOODVALUE above; this
                        // list adds UseLastGood as code 2.
                        m_arrArr[(short)AOLConstListEnum.PARAMONBADINPUT] = new string[]
                        {
                            Resources.Fail,
                            Resources.UseDefault,
                            Resources.UseLastGood
                        };
                        m_arrArr[(short)AOLConstListEnum.INDICATOR] = new string[]
                        {
                            Resources.Both,
                            Resources.ForOptimization,
                            Resources.ForRamp,
                            Resources.Neither
                        };
                        m_arrArr[(short)AOLConstListEnum.PARAMDATATYPE] = new string[]
                        {
                            Resources.Float,
                            Resources.Integer,
                            Resources.String
                        };
                        m_arrArr[(short)AOLConstListEnum.SSMETHOD] = new string[]
                        {
                            Resources.Heuristic,
                            Resources.Statistical
                        };
                        m_arrArr[(short)AOLConstListEnum.SPCHANGEOPTION] = new string[]
                        {
                            Resources.AllChangesAllowed,
                            Resources.InOptimizerMoveDirection,
                            Resources.NoChangesAllowed
                        };
                        m_arrArr[(short)AOLConstListEnum.SOURCETAGTYPE] = new string[]
                        {
                            Resources.PinchControlled,
                            Resources.PinchManipulated,
                            Resources.SpreadControlled,
                            Resources.SpreadManipulated,
                            Resources.DoNothing
                        };
                        m_arrArr[(short)AOLConstListEnum.ACMRUNTYPE] = new string[]
                        {
                            Resources.Normal,
                            Resources.Reverse,
                            Resources.DMCDepStatus,
                            Resources.DMCIndStatus,
                            Resources.DMCiDepStatus,
                            Resources.DMCiIndStatus,
                            Resources.DMCPlusETStatus
                        };
                        m_arrArr[(short)AOLConstListEnum.RUNSEQUENCEINTERVALUNITS] = new string[]
                        {
                            Resources.Both,
                            Resources.First,
                            Resources.Second
                        };
                        m_arrArr[(short)AOLConstListEnum.NOYES] = new string[]
                        {
                            Resources.No,
                            Resources.Yes
                        };
                        // Codes 0 and 1 match NOYES, and OnBad is added as code 2.
                        m_arrArr[(short)AOLConstListEnum.YESNOONBAD] = new string[]
                        {
                            Resources.No,
                            Resources.Yes,
                            Resources.OnBad
                        };
                        m_arrArr[(short)AOLConstListEnum.IFTAGNOTGOOD] = new string[]
                        {
                            Resources.LastGoodValueDefault,
                            Resources.LastGoodValue,
                            Resources.Default
                        };
                        // Only codes 2 (Float) and 4 (String) have text, so S2I on the Float text
                        // returns 2, not 0, and I2S with code 0 returns null; TAGS_PARAMDATATYPE
                        // uses PARAMDATATYPE instead, where Float is 0 and String 2.
                        m_arrArr[(short)AOLConstListEnum.FLOATSTRING] = new string[]
                        {
                            null,
                            null,
                            Resources.Float,
                            null,
                            Resources.String
                        };

                        // Code 0 has no text, so valid codes start at 1; the same holds for the
                        // later lists that begin with null.
                        m_arrArr[(short)AOLConstListEnum.SCALETYPE] = new string[]
                        {
                            null,
                            Resources.Absolute,
                            Resources.Relative
                        };
                        m_arrArr[(short)AOLConstListEnum.SOLMODE] = new string[]
                        {
                            Resources.Simulate,
                            Resources.Parameter,
                            Resources.Reconcile,
                            Resources.Optimize
                        };
                        // Code 1 has no text, so SteadyState is 0, Estimation 2 and Optimization
                        // 3; SIMMODE below gives these texts the codes 1, 2 and 6.
                        m_arrArr[(short)AOLConstListEnum.ALGORITHM] = new string[]
                        {
                            Resources.SteadyState,
                            null,
                            Resources.Estimation,
                            Resources.Optimization
                        };
                        // Yes is 1 and No is 2 here, while NOYES has No at 0 and Yes at 1, so a
                        // code must be read with the list it was stored under.
                        m_arrArr[(short)AOLConstListEnum.YESNOALWAYS] = new string[]
                        {
                            null,
                            Resources.Yes,
                            Resources.No,
                            Resources.Always
                        };
                        // Codes 3 to 5 hold empty strings, not null. S2I skips only nulls, so an
                        // empty input text matches code 3, and I2S with 3, 4 or 5 returns an empty
                        // string.
                        m_arrArr[(short)AOLConstListEnum.SIMMODE] = new string[]
                        {
                            null,
                            Resources.SteadyState,
                            Resources.Estimation,
                            "",
                            "",
                            "",
                            Resources.Optimization
                        };
                        m_arrArr[(short)AOLConstListEnum.SIMTYPE] = new string[]
                        {
                            null,
                            Resources.SequentialModular,
                            Resources.EquationOriented
                        };

                        m_arrArr[(short)AOLConstListEnum.FLAGTIMESTAMP] = new string[]
                        {
                            Resources.TimeStamp,
                            Resources.Flag
                        };
                        m_arrArr[(short)AOLConstListEnum.STEPABSOLUTE] = new string[]
                        {
                            null,
                            Resources.Step,
                            Resources.Absolute
                        };
                        m_arrArr[(short)AOLConstListEnum.SSDOUTPUTTYPE] = new string[]
                        {
                            Resources.DeviationValue,
                            Resources.State
                        };
                        m_arrArr[(short)AOLConstListEnum.MESSAGELEVEL] = new string[]
                        {
                            null,
                            Resources.Summary,
                            Resources.Detail,
                            Resources.Debug
                        };
                        // "DCS" and "SSD" stay untranslated because other code compares against
                        // these exact words. Keep positions aligned with TAGTYPEENUS.
                        m_arrArr[(short)AOLConstListEnum.TAGTYPE] = new string[]
                        {
                            null,
                            "DCS",                                 //This is keyword used internally. Do NOT translate
                            Resources.Manual,
                            Resources.Formula,
                            Resources.LocalGUI,
                            Resources.Average,
                            "SSD",                                 //This is keyword used internally, although it means something. Do NOT translate
                            Resources.Signal
                        };
                        m_arrArr[(short)AOLConstListEnum.TAGTYPEENUS] = new string[]
                        {
                            null,
                            "DCS",
                            "Manual",
                            "Formula",
                            "Local GUI",
                            "Average",
                            "SSD",
                            "Signal"
                        };
                        m_arrArr[(short)AOLConstListEnum.QUALITY] = new string[]
                        {
                            Resources.Good,
                            Resources.Bad,
                            Resources.Clamped,
                            Resources.ExceededValidityLimit,
                            Resources.Frozen,
                            Resources.NeverSet,
                            Resources.AlternateSourceUsed,
                            Resources.ClampedAlternate,
                            Resources.Overridden
                        };
                        // One-letter codes with the same positions as QUALITY. Changing
                        // either list without the other breaks the pairing.
                        m_arrArr[(short)AOLConstListEnum.QUALITYSYMBOL] = new string[]
                        {
                                            "G",
                                            "B",
                                            "C",
                                            "V",
                                            "F",
                                            "N",
                                            "A",
                                            "D",
                                            "O"
                        };
                        // Holds the same Both and Neither texts as INDICATOR but at other codes:
                        // Neither is 0 and Both is 3 here, Both is 0 and Neither is 3 there.
                        m_arrArr[(short)AOLConstListEnum.INDICATOR2] = new string[]
                        {
                            Resources.Neither,
                            Resources.InputOnly,
                            Resources.OutputOnly,
                            Resources.Both
                        };
                        m_arrArr[(short)AOLConstListEnum.VALMODE] = new string[]
                        {
                            null,
                            Resources.Parameter,
                            Resources.Default
                        };
                        m_arrArr[(short)AOLConstListEnum.TRIGGERMODE] = new string[]
                        {
                            null,
                            Resources.Script,
                            Resources.ValueFile,
                            Resources.None
                        };
                        m_arrArr[(short)AOLConstListEnum.RECSTATUS] = new string[]
                        {
                            null,
                            Resources.Invalid,
                            Resources.NotApplicable,
                            Resources.Unknown,
                            Resources.Valid
                        };
                        m_arrArr[(short)AOLConstListEnum.UPDATESTATUS] = new string[]
                        {
                            Resources.No,
                            Resources.Yes
                        };
                        m_arrArr[(short)AOLConstListEnum.VALIDATIONSTATUS] = new string[]
                        {
                            Resources.OverrideOnBadLastGoodValue,
                            Resources.CriticalAbortExecution,
                            Resources.OverrideOnBad,
                            Resources.OverrideAlways,
                            Resources.LastGoodValue
                        };
                        m_arrArr[(short)AOLConstListEnum.VALTYPE] = new string[]
                        {
                            Resources.Auto,
                            Resources.Manual
                        };
                        m_arrArr[(short)AOLConstListEnum.GAIN] = new string[]
                        {
                            Resources.AsInput,
                            Resources.ForComparison
                        };
                        m_arrArr[(short)AOLConstListEnum.SCRIPTCALLER] = new string[]
                        {
                            Resources.User,
                            Resources.PreRun,
                            Resources.PostRun
                        };
                        m_arrArr[(short)AOLConstListEnum.SCRIPTEXECSTATUS] = new string[]
                        {
                            Resources.CompletedSuccessfully,
                            Resources.CompletedWithWarning,
                            Resources.CompletedWithError,
                            Resources.Failed,
                            Resources.InputError,
                            Resources.NotRun2,
                            Resources.InputIncomplete
                        };
                        // Codes 0 and 1 carry the same texts as GAIN, and AsOutput is added as
                        // code 2.
                        m_arrArr[(short)AOLConstListEnum.INITTYPE] = new string[]
                        {
                            Resources.AsInput,
                            Resources.ForComparison,
                            Resources.AsOutput
                        };
                        m_arrArr[(short)AOLConstListEnum.SOLUTIONRESULT] = new string[]
                        {
                            Resources.Steady,
                            Resources.NotSteadyByTheStatisticalTest,
                            Resources.ExcessiveDeviationHeuristicTest,
                            Resources.ExcessiveRampingHeuristicTest,
                            Resources.ExcessiveDeviationAndRamping,
                            Resources.BadQuality
                        };

                        m_arrArr[(short)AOLConstListEnum.REINITIALIZATIONOPTION] = new string[]
                        {
                            Resources.NoReinitialization,
                            Resources.ReinitializeOnFailure,
                            Resources.AlwaysReinitialize
                        };

                        // Unit words here and in the next two lists are literal, not taken from
                        // Resources, so they read the same in every language and S2I matches them
                        // in any letter case.
                        m_arrArr[(short)AOLConstListEnum.POSTRUNWAITUNITS] = new string[]
                        {
                            "day",
                            "hr"
                        };
                        // MILLISECTIME starts at hr while SECTIME starts at day, so the same word
                        // gets different codes, for example min is 1 here and 2 in SECTIME.
                        m_arrArr[(short)AOLConstListEnum.MILLISECTIME] = new string[]
                        {
                            "hr",
                            "min",
                            "sec"
                        };
                        m_arrArr[(short)AOLConstListEnum.SECTIME] = new string[]
                        {
                            "day",
                            "hr",
                            "min",
                            "sec"
                        };

                        // Each test is followed by its negation, for example Equals is 0 and
                        // DoesNotEqual 1, BeginsWith 6 and DoesNotBeginWith 7.
                        m_arrArr[(short)AOLConstListEnum.ROWQUERYOPERATOR] = new string[]
                        {
                            Resources.Equals2,
                            Resources.DoesNotEqual2,
                            Resources.IsGreaterThan2,
                            Resources.IsGreaterThanOrEqualTo2,
                            Resources.IsLessThan2,
                            Resources.IsLessThanOrEqualTo2,
                            Resources.BeginsWith2,
                            Resources.DoesNotBeginWith2,
                            Resources.EndsWith2,
                            Resources.DoesNotEndWith2,
                            Resources.Contains2,
                            Resources.DoesNotContain2
                        };
                        m_arrArr[(short)AOLConstListEnum.DATAOPTIONS] = new string[]
                        {
                            Resources.TreatAsBad,
                            Resources.LinearInterpolation
                        };
                        m_arrArr[(short)AOLConstListEnum.DATATOINCLUDE] = new string[]
                        {
                            Resources.LastGoodAndAtSteadyStatePerHour,
                            Resources.LastGoodAndAtSteadyStatePerDay,
                            Resources.AllDataThatAreGoodAndAtSteadyState
                        };
                        m_arrArr[(short)AOLConstListEnum.MATCHEDDATAOPTION] = new string[]
                        {
                            Resources.TreatMatchedDataAsBad,
                            Resources.OnlyMatchedDataAreTreatedAsGood
                        };
                        m_arrArr[(short)AOLConstListEnum.RECLASSIFYRESULTS] = new string[]
                        {
                            Resources.All,
                            Resources.CoreAndBorder,
                            Resources.CorePoints,
                            Resources.BorderPoints,
                            Resources.OutlierPoints
                        };
                        m_arrArr[(short)AOLConstListEnum.RECLASSIFYRESULTS2] = new string[]
                        {
                            Resources.All,
                            Resources.Included,
                            Resources.Excluded
                        };
                        // Codes are the positions shown; for example Adam is training method 2,
                        // and the HuberLoss resource is fit type 2.
                        m_arrArr[(short)AOLConstListEnum.ACTIVATIONFUNCTIONS] = new string[]
                        {
                            Resources.AINNConfiguration_ActivationFunction_Selu,
                            Resources.AINNConfiguration_ActivationFunction_Relu,
                            Resources.AINNConfiguration_ActivationFunction_Sigmoid,
                            Resources.AINNConfiguration_ActivationFunction_Linear,
                            Resources.AINNConfiguration_ActivationFunction_LeakyRelu
                        };
                        m_arrArr[(short)AOLConstListEnum.TRAININGMETHODS] = new string[]
                        {
                            Resources.AINNConfiguration_TrainingMethod_Momentum,
                            Resources.AINNConfiguration_TrainingMethod_SGD,
                            Resources.AINNConfiguration_TrainingMethod_Adam,
                        };
                        m_arrArr[(short)AOLConstListEnum.TRAININGFITTYPES] = new string[]
{
                            Resources.AINNConfiguration_FitType_MeanSquareError,
                            Resources.AINNConfiguration_MeanAbsoluteError,
                            Resources.AINNConfiguration_TrainingMethod_HuberLoss,
                            Resources.AINNConfiguration_TrainingMethod_PseudoHuber
                };

                        // Set only after every list is assigned, so an exception anywhere above
                        // leaves the flag false.
                        m_Initialized = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception is turned into text so that one path below adds the routine name
                // and throws, whether the failure was returned text or an exception.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErr.Length > 0)
            {
                // The name comes from reflection, for example Routine=AOLLists.Void Initialize(),
                // and the new Exception carries message, stack trace and routine as one text.
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + '.' + MethodBase.GetCurrentMethod().ToString();
                throw (new Exception(sErr));
            }
        }

        /// <summary>
        /// Gives the caller a copy of one list by its enum id. Any failure, including an Exception
        /// thrown by Initialize, comes back as the returned text with the routine name added, not
        /// thrown, and arrStr stays null when it happens before the copy.
        /// </summary>
        static public string GetArray(AOLConstListEnum iListID, out string[] arrStr)
        {
            string sErr = "";
            int i;
            int iSize;
            arrStr = null;

            try
            {
                Initialize();

                iSize = m_arrArr[(short)iListID].Length;
                // A new array with every element copied, so the caller can change its array
                // without altering the shared table; the string objects themselves are shared.
                arrStr = new string[iSize];
                for (i = 0; i < iSize; i++)
                {
                    arrStr[i] = m_arrArr[(short)iListID][i];
                }

                // Only TAGTYPE is trimmed, and only in the simulator while not online. Signal is
                // the last entry, so removing it leaves the codes of the other tag types
                // unchanged; for example Average stays 5.
                if (AppContentBase.IsInSimulator == true &&
                    AppContentBase.IsInOnlineMode == false &&
                    iListID == AOLConstListEnum.TAGTYPE)
                {
                    //Remove Signal from list in simulator.
                    List<String> oLL = arrStr.ToList<String>();
                    // Remove drops the first entry equal to the localized Signal text and reports
                    // whether it found one; the array is rebuilt only then.
                    if (oLL.Remove(Resources.Signal) == true)
                    {
                        arrStr = oLL.ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + '.' + MethodBase.GetCurrentMethod().ToString();
            }
            return (sErr);
        }

        /// <summary>
        /// Returns the text at a code in one list. A code out of range, such as 3 for SCALETYPE,
        /// raises IndexOutOfRangeException, which is wrapped with the routine name and thrown as
        /// Exception. A code whose slot is null returns null with no error; I2S(SCALETYPE, 0) is
        /// one example.
        /// </summary>
        static public string I2S(AOLConstListEnum iListID, int iIndex)
        {
            string sErr = "";
            string sText = "";

            try
            {
                Initialize();
                sText = m_arrArr[(short)iListID][iIndex];
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + '.' + MethodBase.GetCurrentMethod().ToString();
                throw (new Exception(sErr));
            }
            return (sText);
        }

        /// <summary>
        /// Reverse of I2S: scans the list from code 0 upward and returns the first code whose text
        /// equals sText under invariant-culture, case-insensitive rules. Text not on the list,
        /// including a null sText, throws an Exception built from the TextNotFoundOnList resource,
        /// so -1 is never returned.
        /// </summary>
        static public short S2I(AOLConstListEnum iListID, string sText)
        {
            string sErr = "";
            int i;
            int j;
            int iSize;
            short iIdx = -1;

            try
            {
                Initialize();

                i = (short)iListID;
                iSize = m_arrArr[i].Length;
                for (j = 0; j < iSize; j++)
                {
                    // Null slots are codes with no text; skipping them means such codes can never
                    // be returned.
                    if (m_arrArr[i][j] != null)
                    {
                        // Example: for NOYES, the Yes text in any letter case returns 1.
                        if (m_arrArr[i][j].Equals(sText, StringComparison.InvariantCultureIgnoreCase) == true)
                        {
                            // The first match wins, so a text placed twice in a list maps to its
                            // lower code.
                            iIdx = (short)j;
                            break;
                        }
                    }
                }

                if (iIdx == -1)
                {
                    // The message names the searched text and the list's enum name, for example
                    // NOYES.
                    sErr = String.Format(Resources.TextNotFoundOnList, sText, iListID.ToString());
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + '.' + MethodBase.GetCurrentMethod().ToString();
                throw (new Exception(sErr));
            }
            return (iIdx);
        }

        /// <summary>
        /// Finds which fixed list a table column stores its codes in, from the upper-case table and
        /// field names. An unknown key is reported in the returned text, not thrown, and iList then
        /// keeps the value TAGTYPE, so callers must check the returned text before using iList.
        /// </summary>
        static public string GetIDOfFixedList(string sTableNameU, string sFieldNameU, out AOLConstListEnum iList)
        {
            string sErr = "";
            iList = AOLConstListEnum.TAGTYPE;

            try
            {
                Initialize();

                // The lookup hits only when GetKey yields exactly the text used in
                // InitializeDictionary, for example TAGS_TAGTYPE, because the dictionary compares
                // keys ordinally and with case.
                string sKey = StringUtils.GetKey(sTableNameU, sFieldNameU);
                // Testing ContainsKey before the indexer avoids the KeyNotFoundException the
                // indexer would throw, and the localized UnknownKeyEncountered message is given
                // instead.
                if (m_dicFixListID.ContainsKey(sKey) == false)
                {
                    sErr = String.Format(Resources.UnknownKeyEncountered, sKey);
                }
                else
                {
                    iList = m_dicFixListID[sKey];
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + '.' + MethodBase.GetCurrentMethod().ToString();
            }
            return (sErr);
        }

        /// <summary>
        /// Fills the key-to-list map and is called from Initialize before any list is built.
        /// Dictionary.Add throws ArgumentException on a repeated key, and any such exception comes
        /// back as returned text, which Initialize then throws.
        /// </summary>
        static private string InitializeDictionary()
        {
            string sErr = "";

            try
            {
               // A column's stored code is read with the list its key maps to; for example, a code
               // of 3 under MODELS_CASE1SOLMODE reads through I2S as Optimize, the fourth SOLMODE
               // text.
               m_dicFixListID.Add("MODELS_ACMRUNTYPE", AOLConstListEnum.ACMRUNTYPE);
               m_dicFixListID.Add("MODELS_APRUNTYPE", AOLConstListEnum.APRUNTYPE);
               m_dicFixListID.Add("MODELS_CASE1SOLMODE", AOLConstListEnum.SOLMODE);
               // Different keys may share one list, as CASE1SOLMODE and CASE2SOLMODE do here and
               // both DATATOINCLUDE keys do below; only the keys must be unique.
               m_dicFixListID.Add("MODELS_CASE2SOLMODE", AOLConstListEnum.SOLMODE);
               m_dicFixListID.Add("MODELS_FULLCASEFLAG", AOLConstListEnum.YESNOALWAYS);
               m_dicFixListID.Add("MODELS_ACMWEIGHTTYPE", AOLConstListEnum.ACMWEIGHTTYPE);
               m_dicFixListID.Add("MODELS_POSTRUNWAITUNITS", AOLConstListEnum.POSTRUNWAITUNITS);

               m_dicFixListID.Add("SETUP_IMPLBOUNDSHONORED", AOLConstListEnum.STEPABSOLUTE);
               m_dicFixListID.Add("SETUP_EXTTARGETTYPE", AOLConstListEnum.FLAGTIMESTAMP);
               m_dicFixListID.Add("SETUP_STARTCYCDATASOURCE", AOLConstListEnum.STARTCYCDATASOURCE);
               m_dicFixListID.Add("SETUP_READSUPPINPUT", AOLConstListEnum.READSUPPINPUT);
               m_dicFixListID.Add("SETUP_SSDEVSTATFLAG", AOLConstListEnum.SSDOUTPUTTYPE);
               m_dicFixListID.Add("SETUP_MESSAGELEVEL", AOLConstListEnum.MESSAGELEVEL);
               m_dicFixListID.Add("SETUP_RUNSEQUENCEINTERVALUNITS", AOLConstListEnum.RUNSEQUENCEINTERVALUNITS);
               m_dicFixListID.Add("SETUP_DATATOINCLUDEOD", AOLConstListEnum.DATATOINCLUDE);
               m_dicFixListID.Add("SETUP_DATATOINCLUDESS", AOLConstListEnum.DATATOINCLUDE);
               m_dicFixListID.Add("SETUP_MATCHEDDATAOPTION", AOLConstListEnum.MATCHEDDATAOPTION);

               // Maps to the translated TAGTYPE list, not TAGTYPEENUS, so this column resolves to
               // localized texts.
               m_dicFixListID.Add("TAGS_TAGTYPE", AOLConstListEnum.TAGTYPE);
               m_dicFixListID.Add("TAGS_VALUEDATATYPE", AOLConstListEnum.FLOATSTRING);
               m_dicFixListID.Add("TAGS_SSMETHOD", AOLConstListEnum.SSMETHOD);
               m_dicFixListID.Add("TAGS_SSTYPE", AOLConstListEnum.SSTYPE);
               m_dicFixListID.Add("TAGS_PARAMDATATYPE", AOLConstListEnum.PARAMDATATYPE);
               m_dicFixListID.Add("TAGS_ONBADINPUT", AOLConstListEnum.PARAMONBADINPUT);
               m_dicFixListID.Add("TAGS_ONNOLASTGOODVALUE", AOLConstListEnum.PARAMONNOLASTGOODVALUE);
               m_dicFixListID.Add("TAGS_TESTVALUESTATUS", AOLConstListEnum.GOODBAD);

               m_dicFixListID.Add("TAGS_SCALE", AOLConstListEnum.SCALETYPE);
               m_dicFixListID.Add("TAGS_IFNOTGOOD", AOLConstListEnum.IFTAGNOTGOOD);

               m_dicFixListID.Add("VARIABLES_OVERRIDEFLAG", AOLConstListEnum.OVERRIDEFLAG);
               m_dicFixListID.Add("VARIABLES_PARAMFLAG", AOLConstListEnum.PARAMFLAG);
               m_dicFixListID.Add("VARIABLES_BADDATAFLAG", AOLConstListEnum.BADDATAFLAG);
               // The four bound-flag columns and VARIABLES_STEPCASE all resolve to BOUNDFLAG.
               m_dicFixListID.Add("VARIABLES_BOUNDSUPPER1FLAG", AOLConstListEnum.BOUNDFLAG);
               m_dicFixListID.Add("VARIABLES_BOUNDSUPPER2FLAG", AOLConstListEnum.BOUNDFLAG);
               m_dicFixListID.Add("VARIABLES_BOUNDSLOWER1FLAG", AOLConstListEnum.BOUNDFLAG);
               m_dicFixListID.Add("VARIABLES_BOUNDSLOWER2FLAG", AOLConstListEnum.BOUNDFLAG);
               m_dicFixListID.Add("VARIABLES_STEPCASE", AOLConstListEnum.BOUNDFLAG);
               m_dicFixListID.Add("VARIABLES_OPTDVFLAG", AOLConstListEnum.INDICATOR);
               m_dicFixListID.Add("VARIABLES_CTRLDV1FLAG", AOLConstListEnum.INDICATOR);
               m_dicFixListID.Add("VARIABLES_CTRLDV2FLAG", AOLConstListEnum.INDICATOR);
               m_dicFixListID.Add("VARIABLES_CTRLDV3FLAG", AOLConstListEnum.INDICATOR);
               m_dicFixListID.Add("VARIABLES_ACTIONFOROFFOPTONCTRL", AOLConstListEnum.ACTION);
               m_dicFixListID.Add("VARIABLES_ACTIONFOROFFOPTOFFCTRL", AOLConstListEnum.ACTION);
               m_dicFixListID.Add("VARIABLES_SETPOINTCHANGEOPTION", AOLConstListEnum.SPCHANGEOPTION);
               m_dicFixListID.Add("VARIABLES_SOURCETAGTYPE", AOLConstListEnum.SOURCETAGTYPE);

               m_dicFixListID.Add("CLEANUPSPECS_AGEUNITS", AOLConstListEnum.AGEUNITS);
               m_dicFixListID.Add("BADDATASLICES_DATAOPTION", AOLConstListEnum.DATAOPTIONS);
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + '.' + MethodBase.GetCurrentMethod().ToString();
            }
            return (sErr);
        }
    }
}
