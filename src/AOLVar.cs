/*
 * AOLVar is a mutable record for one model variable. It holds tag numbers, bounds, flags and
 * values in public fields, plus name strings that are derived from one another. Setting Name
 * computes the display name. SetHEOVariableAttrDisplayName builds the ten CxsPath attribute paths
 * from that display name, and SetVarNameInAMFormat builds NameInAMFormat, so Name (and ModelType
 * for the latter) must be set before either call. Initialize, run by the constructor, clears the
 * derived strings and the cached IsAMVariable result. Most methods report failure by returning a
 * non-empty message that ends with the routine name; RTODisplayName throws instead.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;
using BelneLia.AspenCxs;


namespace WelraRel
{
    public class AOLVar
    {
        /// <summary>
        /// Written by the Name setter, which keeps m_DisplayName in step with it; Initialize clears
        /// both directly, bypassing the setter.
        /// </summary>
        private string m_Name;
        private string m_DisplayName;
        /// <summary>
        /// Not set anywhere in this class; RTODisplayName returns it as-is for Aspen Plus models.
        /// </summary>
        public string NameWORoot;

        public int ModelID;
        public string Description;
        public int SourceTag;
        public int SourceTagType;
        public int TargetTag;
        public int LookAheadResult;
        public short BadDataFlag;
        public bool Critical;
        public double DefaultValue;
        public string DefaultCharVal;
        public int VarUnitsType;
        public int VariableUnits;
        public string UnitsInModel;
        public int ParameterPair;
        public int PairedTo;
        public int SecMeas;
        public int AlternateTo;
        public double OverrideValue;
        public short OverrideFlag;
        public double ParamValue;
        public short ParamFlag;
        public int UB1;
        public int UB2;
        public int LB1;
        public int LB2;
        public short UB1Flag;
        public short UB2Flag;
        public short LB1Flag;
        public short LB2Flag;
        public double OCaseVldULimit;
        public double OCaseVldLLimit;
        public int Step_Renamed;
        public short StepCase;
        public int StartPos;
        public int OptDV;
        public int CtrlDV1;
        public int CtrlDV2;
        public int CtrlDV3;
        public short OptDVFlag;
        public short CtrlDV1Flag;
        public short CtrlDV2Flag;
        public short CtrlDV3Flag;
        public short ActionForOffOptOnCtrl;
        public short ActionForOffOptOffCtrl;
        public int ControlledPair;
        public int ManipulatedPair;
        public int RTOResultsValue;
        public int RTOResultsMove;
        public float ImplPeriod;
        public float ImplDelay;
        public int DMCHigh;
        public int DMCLow;
        public int SetPoint;
        public short DMCHighActive;
        public short DMCLowActive;
        public short SetPointChangeOption;
        public int ImplTarget;
        public int ImplMove;
        public int ImplFlag;
        public short ObeyStepBoundOnImpl;
        public bool DMCCritical;
        public int CtrlLastRunTime1;
        public int CtrlLastRunTime2;
        public int CtrlLastUpdateTime1;
        public int CtrlLastUpdateTime2;
        public int DMCPUpdateFlag;
        public int ActiveConstraint;
        public int ShadowPrice;
        public int VarID;
        public short MeasProcFlag;
        public int FCaseOutTag;
        public int AltSourceTag;

        public int WeightTag;

        /// <summary>
        /// These five Case1Map fields are put back to their starting state by
        /// ReInitializeCase1MapValueAndQuality, both at construction and whenever it is called
        /// again.
        /// </summary>
        public float Case1Map_Value;
        public short Case1Map_ValQual;
        public float Case1Map_AltSrcTagValue;
        public short Case1Map_AltSrcTagValQual;
        public bool Case1Map_OverrideTagUsed;
        /// <summary>
        /// Sets both the main value and the alternate-source value to 1e+35f with quality 1, and
        /// clears the override-used flag. Returns an empty string on success; otherwise it returns
        /// the exception message and stack trace followed by the routine name.
        /// </summary>
        public string ReInitializeCase1MapValueAndQuality()
        {
            string theErrMsg = "";
            try
            {
                Case1Map_ValQual = 1;
                Case1Map_Value = 1e+35f;

                Case1Map_AltSrcTagValQual = 1;
                Case1Map_AltSrcTagValue = 1e+35f;
                Case1Map_OverrideTagUsed = false;
            }
            catch (Exception ex)
            {
                theErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
            // The routine name is appended only when something failed, so callers can keep
            // treating an empty result as success.
            if (theErrMsg != "")
            {
                theErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return theErrMsg;
        }
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
                // The display name is recomputed on every assignment, so it always reflects the
                // latest Name until a method such as SetVarNameInAMFormat rewrites m_DisplayName.
                m_DisplayName = StringUtils.FromADOReadyString(m_Name);
            }
        }

        VariableTypeEnum m_VariableType;
        public VariableTypeEnum VariableType
        {
            get
            {
                return m_VariableType;
            }
            set
            {
                m_VariableType = value;
            }
        }

        public string DisplayName
        {
            get
            {
                return m_DisplayName;
            }
        }

        string m_NameInAMFormat;
        public string NameInAMFormat
        {
            get
            {
                return m_NameInAMFormat;
            }
        }

        string m_HEOTopLevelSubflowsheetName;
        public string HEOTopLevelSubflowsheetName
        {
            get
            {
                return m_HEOTopLevelSubflowsheetName;
            }
            set
            {
                m_HEOTopLevelSubflowsheetName = value;
            }
        }

        /// <summary>
        /// The error string returned by Initialize is not looked at here, so construction itself
        /// never reports a failure.
        /// </summary>
        public AOLVar()
        {
            Initialize();
        }

        public double ValueSave;
        public double Value;
        /// <summary>
        /// Resets only the name strings, attribute paths, model type, IsAMVariable cache,
        /// SourceTagType, variable type and Case1Map data. All other public fields keep their
        /// current values when this is called on an existing object.
        /// </summary>
        public string Initialize()
        {
            string theErrMsg = "";
            try
            {
                m_Name = "";
                m_DisplayName = "";
                m_CxsPath_Active_Bound = "";
                m_CxsPath_Bound_Type = "";
                m_CxsPath_Lower_Bound = "";
                m_CxsPath_Quality = "";
                m_CxsPath_Scale = "";
                m_CxsPath_Shadow_Price = "";
                m_CxsPath_Spec_Type = "";
                m_CxsPath_Step_Bound = "";
                m_CxsPath_Threshold = "";
                m_CxsPath_Upper_Bound = "";
                m_ModelType = ModelTypeEnum.UNKNOWN;
                // Clearing the cache makes the next IsAMVariable read recompute it from the model
                // type set at that point.
                m_IsAMVariable = null;
                m_NameInAMFormat = "";
                SourceTagType = 0;
                m_VariableType = VariableTypeEnum.AspenPlusSM;
                ReInitializeCase1MapValueAndQuality();
            }
            catch (Exception ex)
            {
                theErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (theErrMsg != "")
            {
                theErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return theErrMsg;
        }

        public string TLinksForProcVal;
        /// <summary>
        /// Joins ten tag and link numbers with AOLConstants.StringSemicolon in a fixed order:
        /// source tag, LB1, LB2, UB1, UB2, step, OptDV, then CtrlDV1 to CtrlDV3. For example,
        /// SourceTag 12 with every other field 0 gives "12" followed by nine "0" entries, each
        /// preceded by the separator. Anything that reads the string back has to rely on this
        /// order.
        /// </summary>
        public void SetTLinksForProcVal()
        {
            TLinksForProcVal = string.Join(AOLConstants.StringSemicolon, new List<string>
            {
                SourceTag.ToString(),
                LB1.ToString(),
                LB2.ToString(),
                UB1.ToString(),
                UB2.ToString(),
                Step_Renamed.ToString(),
                OptDV.ToString(),
                CtrlDV1.ToString(),
                CtrlDV2.ToString(),
                CtrlDV3.ToString(),
            }.ToArray());
        }

        /// <summary>
        /// These ten CxsPath fields are filled only by SetHEOVariableAttrDisplayName; Initialize
        /// resets them to empty.
        /// </summary>
        private string m_CxsPath_Active_Bound;
        public string CxsPath_Active_Bound
        {
            get
            {
                return m_CxsPath_Active_Bound;
            }
        }

        private string m_CxsPath_Bound_Type;
        public string CxsPath_Bound_Type
        {
            get
            {
                return m_CxsPath_Bound_Type;
            }
        }

        private string m_CxsPath_Lower_Bound;
        public string CxsPath_Lower_Bound
        {
            get
            {
                return m_CxsPath_Lower_Bound;
            }
        }

        private string m_CxsPath_Quality;
        public string CxsPath_Quality
        {
            get
            {
                return m_CxsPath_Quality;
            }
        }

        private string m_CxsPath_Scale;
        public string CxsPath_Scale
        {
            get
            {
                return m_CxsPath_Scale;
            }
        }

        private string m_CxsPath_Shadow_Price;
        public string CxsPath_Shadow_Price
        {
            get
            {
                return m_CxsPath_Shadow_Price;
            }
        }

        private string m_CxsPath_Spec_Type;
        public string CxsPath_Spec_Type
        {
            get
            {
                return m_CxsPath_Spec_Type;
            }
        }

        private string m_CxsPath_Step_Bound;
        public string CxsPath_Step_Bound
        {
            get
            {
                return m_CxsPath_Step_Bound;
            }
        }

        private string m_CxsPath_Threshold;
        public string CxsPath_Threshold
        {
            get
            {
                return m_CxsPath_Threshold;
            }
        }

        private string m_CxsPath_Upper_Bound;
        public string CxsPath_Upper_Bound
        {
            get
            {
                return m_CxsPath_Upper_Bound;
            }
        }

        private ModelTypeEnum m_ModelType;
        public ModelTypeEnum ModelType
        {
            get
            {
                return m_ModelType;
            }
            set
            {
                m_ModelType = value;
            }
        }

        private bool? m_IsAMVariable;
        public bool IsAMVariable
        {
            get
            {
                // Computed once on the first read and then cached. Changing ModelType afterwards
                // does not recompute it; only Initialize clears the cache, so ModelType should be
                // set before this is first read.
                if (m_IsAMVariable == null)
                {
                    m_IsAMVariable =
                        m_ModelType == ModelTypeEnum.AUF ||
                        m_ModelType == ModelTypeEnum.ACMF ||
                        m_ModelType == ModelTypeEnum.AMRF ||
                        m_ModelType == ModelTypeEnum.DYNF;
                }
                return (bool)m_IsAMVariable;
            }
        }


        /// <summary>
        /// Does nothing for variable types other than HYSYSEO, in which case it returns an empty
        /// string and leaves the attribute paths unchanged.
        /// </summary>
        public string SetHEOVariableAttrDisplayName()
        {
            string theErrMsg = "";

            try
            {
                if (m_VariableType == VariableTypeEnum.HYSYSEO)
                {
                    int IndexOfVariablePath = m_DisplayName.IndexOf(".Variables.EO Variable.");
                    // An index of 0 is rejected together with "not found", because a name that
                    // begins with the marker has no object prefix to keep.
                    if (IndexOfVariablePath <= 0)
                    {
                        theErrMsg = string.Format(AOLLocalization.Properties.Resources.TheFormatOfTheHYSYSEOVariableIsIncorrect, m_DisplayName);
                    }
                    else
                    {
                        // The prefix keeps everything up to and including the dot before the
                        // marker, then adds AOLConstants.Variables and a dot. For example,
                        // "Flow.Variables.EO Variable.X" finds the marker at 4 and keeps "Flow."
                        // as the start of the prefix.
                        string PrefixToAttribute = m_DisplayName.Substring(0, IndexOfVariablePath + 1) + AOLConstants.Variables + ".";
                        // The suffix starts one character before index plus the constant. If the
                        // constant equals the marker's length, the suffix begins at the marker's
                        // trailing dot, so in the example it would be ".X".
                        string PostFixStr = m_DisplayName.Substring(IndexOfVariablePath + AOLConstants.Length_DotVariablesDotEO_VariableDot - 1);
                        // Each attribute path is the same prefix and suffix with a different "EO
                        // Variable ..." middle segment in place of "EO Variable".
                        m_CxsPath_Active_Bound = PrefixToAttribute + "EO Variable Active Bound" + PostFixStr;
                        m_CxsPath_Bound_Type = PrefixToAttribute + "EO Variable Bound Type" + PostFixStr;
                        m_CxsPath_Lower_Bound = PrefixToAttribute + "EO Variable Lower Bound" + PostFixStr;
                        m_CxsPath_Quality = PrefixToAttribute + "EO Variable Quality" + PostFixStr;
                        m_CxsPath_Scale = PrefixToAttribute + "EO Variable Scale" + PostFixStr;
                        m_CxsPath_Shadow_Price = PrefixToAttribute + "EO Variable Shadow Price" + PostFixStr;
                        m_CxsPath_Spec_Type = PrefixToAttribute + "EO Variable Spec Type" + PostFixStr;
                        m_CxsPath_Step_Bound = PrefixToAttribute + "EO Variable Step Bound" + PostFixStr;
                        m_CxsPath_Threshold = PrefixToAttribute + "EO Variable Threshold" + PostFixStr;
                        m_CxsPath_Upper_Bound = PrefixToAttribute + "EO Variable Upper Bound" + PostFixStr;
                    }
                }
            }
            catch (Exception ex)
            {
                theErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (theErrMsg != "")
            {
                theErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return theErrMsg;
        }

        /// <summary>
        /// Returns NameWORoot for Aspen Plus models and the display name for every other model
        /// type, HYSYS and HYSYS EO included. Any exception, including one from a null xModel, is
        /// rethrown as a new Exception that carries the routine name.
        /// </summary>
        public string RTODisplayName(IEngModel xModel)
        {
            string theErrMsg = "";
            string theRTODisplayName = "";
            try
            {
                if (xModel.IsAPlusModel)
                {
                    theRTODisplayName = NameWORoot;
                }
                else if ((CxsModelTypeEnum)xModel.ModelType == CxsModelTypeEnum.HYSYSEO || (CxsModelTypeEnum)xModel.ModelType == CxsModelTypeEnum.HYSYS)
                {
                    theRTODisplayName = m_DisplayName;
                }
                else
                {
                    theRTODisplayName = m_DisplayName;
                }
            }
            catch (Exception ex)
            {
                theErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (theErrMsg != "")
            {
                theErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(theErrMsg);
            }
            return theRTODisplayName;
        }
        /// <summary>
        /// Does nothing, and returns an empty string, unless IsAMVariable is true. In that case
        /// NameInAMFormat keeps its earlier value.
        /// </summary>
        public string SetVarNameInAMFormat(List<string> lstAUHierarchyPathWithDot)
        {
            string theErrMsg = "";
            try
            {
                if (IsAMVariable)
                {
                    if (m_ModelType == ModelTypeEnum.AUF)
                    {
                        // AUF names are processed on an upper-case copy. An empty hierarchy list
                        // skips the removal loop, and the copy goes straight to MakeVarPath.
                        string varNameToReplaceDotBlocks = m_DisplayName.ToUpper();
                        m_NameInAMFormat = "";
                        foreach (string theAUHierarchyPathWithDot in lstAUHierarchyPathWithDot)
                        {
                            // m_DisplayName is passed by ref, so this call is able to change the
                            // display name itself and not only the upper-case copy. The loop stops
                            // at the first error, and in that case NameInAMFormat stays empty.
                            theErrMsg = StringUtils.RemoveDotBlocks(ref m_DisplayName, ref varNameToReplaceDotBlocks, theAUHierarchyPathWithDot);
                            if (theErrMsg != "") { break; }
                        }
                        if (theErrMsg == "")
                        {
                            m_NameInAMFormat = StringUtils.MakeVarPath(varNameToReplaceDotBlocks);
                        }
                    }
                    else
                    {
                        // The other AM model types (ACMF, AMRF and DYNF) convert the display name
                        // in a single call.
                        m_NameInAMFormat = StringUtils.CxsVarNameToAMName(m_DisplayName);
                    }
                }
            }
            catch (Exception ex)
            {
                theErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (theErrMsg != "")
            {
                theErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return theErrMsg;
        }

        /// <summary>
        /// True only when a source tag is set and its type is 0. For example, SourceTag 42 with
        /// SourceTagType 0 gives true, while the same tag with type 1, or SourceTag 0, gives false.
        /// </summary>
        public bool HasSourceTagAsInput
        {
            get
            {
                return (SourceTag != 0 && SourceTagType == 0);
            }
        }
    }
}
