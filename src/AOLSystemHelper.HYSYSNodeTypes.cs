/*
 * Classifies simulator tree nodes and answers small metadata questions about the Models table,
 * using static lookup tables that are built on first use. A node type string is mapped to an
 * AOLObjectTypeEnum category through one dictionary. A second dictionary serves as a set of
 * ModelType_ParentNodeType_NodeName keys that marks child nodes to skip. Each lookup calls its
 * initializer first, so callers need no setup order. HasUserEnteredFlag and the Models column-list
 * method, however, read dicAOLTableInfo, which must already hold table metadata. The two
 * initializers and GetHYSYSObjectTypeFromNodeType report failure as a returned message, empty on
 * success; the other methods throw an Exception carrying the same message-plus-routine text.
 */
using AOLLocalization;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace WelraRel
{
    public static partial class AOLSystemHelper
    {
        #region Methods

        /// <summary>
        /// Builds the shared node-type-to-category dictionary once; later calls see the field is
        /// non-null, do nothing and return an empty string. The return value is an error message,
        /// not a status: empty means success, otherwise it holds the exception message, stack trace
        /// and a Routine= line naming this method.
        /// </summary>
        public static string InitializeHYSYSObjectTypeDic()
        {
            string sErrorMsg = "";
            try
            {
                // The null check is the only guard against rebuilding, so the entries below are
                // added once for as long as the static field stays non-null.
                if (m_dicHYSYSObjectType == null)
                {
                    // The default string comparer is used, so keys match only with exact case and
                    // spacing; a node type reported as mixeropobject would not find the
                    // MixerOpObject entry.
                    m_dicHYSYSObjectType = new Dictionary<string, AOLObjectTypeEnum>();
                    // TopNode is the only key mapped to All; every other key maps to a narrower
                    // category, most of them UnitOps.
                    m_dicHYSYSObjectType.Add("TopNode", AOLObjectTypeEnum.All);

                    //Others
                    m_dicHYSYSObjectType.Add("appModelNode", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("SummaryGridNode", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("SolverNode", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("FlowSheetObjects", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("UnitOps", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("Streams", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("Reactions", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("ReactorStreamAnalysisObject", AOLObjectTypeEnum.Others);
                    // Keys may contain spaces and punctuation, as here and in the data-type names
                    // further down; they are matched as literal strings.
                    m_dicHYSYSObjectType.Add("Model Analysis", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("Parameter Analysis", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("Equipment Design", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("Energy Analysis", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("EnumRunMode", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("EnumEnvironments", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("EnumAutosolve", AOLObjectTypeEnum.Others);

                    //UnitOps
                    m_dicHYSYSObjectType.Add("RefineryShortCutColumnObject", AOLObjectTypeEnum.UnitOps);
                    //ColumnOps
                    m_dicHYSYSObjectType.Add("ColumnOpObject", AOLObjectTypeEnum.ColumnOps);
                    // Column-type objects go into the separate ColumnOps category rather than
                    // UnitOps.
                    m_dicHYSYSObjectType.Add("AbsorberObject", AOLObjectTypeEnum.ColumnOps);
                    m_dicHYSYSObjectType.Add("ReboiledAbsorberObject", AOLObjectTypeEnum.ColumnOps);
                    m_dicHYSYSObjectType.Add("DistillationObject", AOLObjectTypeEnum.ColumnOps);
                    //TemplateOps
                    m_dicHYSYSObjectType.Add("TemplateOpObject", AOLObjectTypeEnum.Hierarchy);
                    // Five keys map to Hierarchy: TemplateOpObject, these three and
                    // BlowdownOpObject below.
                    m_dicHYSYSObjectType.Add("SRUOpObject", AOLObjectTypeEnum.Hierarchy);
                    m_dicHYSYSObjectType.Add("ComHydraulicOpObject", AOLObjectTypeEnum.Hierarchy);
                    m_dicHYSYSObjectType.Add("HysysEOTemplateOpObject", AOLObjectTypeEnum.Hierarchy);

                    //BlowDown Ops
                    m_dicHYSYSObjectType.Add("BlowdownOpObject", AOLObjectTypeEnum.Hierarchy);
                    // BlowdownOpObject itself is Hierarchy, but the pieces listed with it are
                    // plain UnitOps.
                    m_dicHYSYSObjectType.Add("BloVesselObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("BloPipeObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("BloPipeVesselObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("BloPipePressureDropObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("BloOrificeObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("BloTeeObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("BloHeatExchangerObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("BloMixerObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("AhCompressorObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("AhBoundaryNodeObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("AhPumpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("SRUDegasserObject", AOLObjectTypeEnum.UnitOps);

                    //UnitOp
                    m_dicHYSYSObjectType.Add("FractOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("StreamCutterOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("MakeupOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("PetrolFeederObject", AOLObjectTypeEnum.UnitOps);
                    //-------------------- COMMON OPERATIONS --------------------
                    // Common Heat Exchange Operations
                    m_dicHYSYSObjectType.Add("FeederBlockObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("HeatExOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("TeeOpObject", AOLObjectTypeEnum.UnitOps);
                    // Common Hydraulic Operations
                    m_dicHYSYSObjectType.Add("MixerOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("RecycleObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("PipeSegObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("BalanceOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("ManipulatorOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("ValveOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("PumpOpObject", AOLObjectTypeEnum.UnitOps);
                    // Common Pressure-Volume-Temperature Operations
                    m_dicHYSYSObjectType.Add("CompressorObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("ExpandOpObject", AOLObjectTypeEnum.UnitOps);
                    // SeparationOps
                    m_dicHYSYSObjectType.Add("HeaterOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("CoolerOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("AirCoolerOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("SepOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("Sep3OpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("FlashTankObject", AOLObjectTypeEnum.UnitOps);

                    //TemplateOps
                    m_dicHYSYSObjectType.Add("RefluxedAbsorberObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("TraySectionObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("Condenser3OpObject", AOLObjectTypeEnum.UnitOps);
                    //Found in comDataDescriptions.xml
                    m_dicHYSYSObjectType.Add("PartialCondenserObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("TotalCondenserObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("ReboilerOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("BPReboilerObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("PlateOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("TankOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("LngOpObject", AOLObjectTypeEnum.UnitOps);
                    //Reactors
                    m_dicHYSYSObjectType.Add("ConversionReactorOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("PFReactorOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("GibbsReactorOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("GibbsThreeReactorOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("EquilibriumReactorOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("KineticReactorOpObject", AOLObjectTypeEnum.UnitOps);
                    //TemplateOps
                    m_dicHYSYSObjectType.Add("FCCOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("SRUIncineratorObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("VisbreakerOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("HydroTreaterSHUObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("HydroTreaterHDSObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("FCCReactorSectionObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("CatRefOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("HydroTreaterNHTObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("CatRefReactorSectionObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("HCROpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("HCRReactorSectionObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("HFAlkyObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("AlkylationOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("CokerOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("IsomOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("HTROpObject", AOLObjectTypeEnum.UnitOps);
                    //Sulphur Recovery Ops
                    m_dicHYSYSObjectType.Add("SRUHydrogenationBedObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("SRUQuenchTowerObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("SRUAmineAbsorberObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("SRUFiredReheaterObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("SRUSelOxConverterObject", AOLObjectTypeEnum.UnitOps);
                    //PetroleumOps
                    m_dicHYSYSObjectType.Add("ProdBlenderObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("PetYieldShiftReactOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("PetroleumDistillationObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("ComHydraRefBlockObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("AhPipeSegmentObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("AhMixerObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("AhSwageObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("AhValveObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("AhTeeObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("SaturatorOpObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("SRURFSingleChamberObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("SRUSinglePassWHEObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("SRUCondenserObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("SRUCatalyticConverterObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("SRUAirDemandAnalyzerObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("SRUReducingGasGeneratorObject", AOLObjectTypeEnum.UnitOps);
                    m_dicHYSYSObjectType.Add("SRURFTwoChamberObject", AOLObjectTypeEnum.UnitOps);

                    //Logical
                    m_dicHYSYSObjectType.Add("SetOpObject", AOLObjectTypeEnum.Logicals);
                    m_dicHYSYSObjectType.Add("AdjustObject", AOLObjectTypeEnum.Logicals);
                    m_dicHYSYSObjectType.Add("SpreadSheetOpObject", AOLObjectTypeEnum.Logicals);
                    m_dicHYSYSObjectType.Add("FBControlOpObject", AOLObjectTypeEnum.Logicals);
                    m_dicHYSYSObjectType.Add("SurgeControllerObject", AOLObjectTypeEnum.Logicals);
                    m_dicHYSYSObjectType.Add("DigitalOpObject", AOLObjectTypeEnum.Logicals);

                    //Stream
                    m_dicHYSYSObjectType.Add("MaterialStreamObject", AOLObjectTypeEnum.Streams);
                    // Ten keys map to Streams, covering material, energy, column-internal and
                    // blowdown stream variants.
                    m_dicHYSYSObjectType.Add("ASIMaterialStreamObject", AOLObjectTypeEnum.Streams);
                    m_dicHYSYSObjectType.Add("EnergyStreamObject", AOLObjectTypeEnum.Streams);
                    m_dicHYSYSObjectType.Add("ColumnIntStreamObject", AOLObjectTypeEnum.Streams);
                    m_dicHYSYSObjectType.Add("ColumnIntrnlStreamObject", AOLObjectTypeEnum.Streams);
                    m_dicHYSYSObjectType.Add("AhMaterialStreamObject", AOLObjectTypeEnum.Streams);
                    m_dicHYSYSObjectType.Add("AhEnergyStreamObject", AOLObjectTypeEnum.Streams);
                    m_dicHYSYSObjectType.Add("BloStreamObject", AOLObjectTypeEnum.Streams);
                    m_dicHYSYSObjectType.Add("BloPressureStreamObject", AOLObjectTypeEnum.Streams);
                    m_dicHYSYSObjectType.Add("BloMassFlowStreamObject", AOLObjectTypeEnum.Streams);

                    //Data
                    m_dicHYSYSObjectType.Add("Enum", AOLObjectTypeEnum.Others);
                    // Value data-type names such as Real or Matrix(Enum) are also registered, as
                    // Others, so nodes that report these types resolve without an unknown-type
                    // error.
                    m_dicHYSYSObjectType.Add("EnumBoolean", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("Real", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("String", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("N-Array(Enum)", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("Cube(Enum)", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("N-Array(Real)", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("Matrix(Real)", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("Matrix(Enum)", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("Matrix(String)", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("Matrix(Attachment)", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("Cube(Real)", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("Cube(String)", AOLObjectTypeEnum.Others);
                    m_dicHYSYSObjectType.Add("Attachment", AOLObjectTypeEnum.Others);

                    //Reaction
                    m_dicHYSYSObjectType.Add("RxnSetObject", AOLObjectTypeEnum.Others);

                    //Design
                    m_dicHYSYSObjectType.Add("TPSARTraySizingUtilityObject", AOLObjectTypeEnum.Others);

                    // Any node type not listed in this method makes GetHYSYSObjectTypeFromNodeType
                    // return an error, so a new node type must be added here before it can be
                    // classified.
                    m_dicHYSYSObjectType.Add("Utilities", AOLObjectTypeEnum.Others);
                }
            }
            catch (Exception ex)
            {
                // Dictionary.Add throws on a duplicate key, so a repeated key in the list above
                // comes back from this method as an error message rather than an exception.
                sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorMsg.Length > 0)
            {
                // Appends which routine failed: the reflected type name plus the method's
                // signature text from MethodInfo.ToString. This gives a last line such as
                // Routine=AOLSystemHelper.System.String InitializeHYSYSObjectTypeDic().
                sErrorMsg = sErrorMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMsg;
        }

        /// <summary>
        /// Resolves a node's type string to its category through the shared dictionary. The
        /// category comes back through the out parameter and an error string is returned, empty on
        /// success. sNodeName is used only in the unknown-type message.
        /// </summary>
        public static string GetHYSYSObjectTypeFromNodeType(string sNodeName,
                                        string sNodeType, out AOLObjectTypeEnum iObjectType)
        {
            string sErrorMsg = "";
            // The out value is set before anything can fail, so on every error path the caller
            // still receives Others.
            iObjectType = AOLObjectTypeEnum.Others;
            try
            {
                // Calling the initializer on every lookup costs little after the first call,
                // because it returns at once when the dictionary already exists.
                sErrorMsg = InitializeHYSYSObjectTypeDic();
                if (sErrorMsg.Length > 0)
                {
                    // The initializer's message already ends with its own Routine= line, and
                    // Finished appends this method's line too. The caller therefore sees the chain
                    // of routines, innermost first.
                    goto Finished;
                }

                // A null sNodeType makes ContainsKey throw ArgumentNullException, which the catch
                // turns into a message; an empty string is simply an unknown key.
                if (m_dicHYSYSObjectType.ContainsKey(sNodeType) == false)
                {
                    // An unknown type is reported as an error rather than silently treated as
                    // Others. The localized resource string receives the type as argument 0 and
                    // the node name as argument 1, while iObjectType stays Others.
                    sErrorMsg = string.Format(AOLLocalization.Properties.Resources.UnknownHYSYSNodeTypeForNodeEncountered, sNodeType, sNodeName);
                    goto Finished;
                }
                else
                {
                    iObjectType = m_dicHYSYSObjectType[sNodeType];
                }
            }
            catch (Exception ex)
            {
                sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Finished:
            if (sErrorMsg.Length > 0)
            {
                sErrorMsg = sErrorMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorMsg;
        }

        /// <summary>
        /// Builds the set of child nodes to skip, once. It is a Dictionary whose value equals its
        /// key, and IsNodeToExclude reads only its keys.
        /// </summary>
        private static string InitializeNodeToExcludeDic()
        {
            string sErrorMsg = "";
            try
            {
                // Unlike the node-type initializer, this one leaves through a goto when the set is
                // already built; the result is the same empty return.
                if (m_dicNodeToExclude != null)
                {
                    goto Finished;
                }

                m_dicNodeToExclude = new Dictionary<string, string>();
                // Every key has the form ModelType_ParentNodeType_NodeName. It must match the text
                // IsNodeToExclude builds character for character, including case and any doubled
                // spaces.
                string sKey = "HSC_TeeOpObject_Feed Stream";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_TeeOpObject_Product Stream";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_MixerOpObject_Feed Stream";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_MixerOpObject_Product Stream";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_HeaterOpObject_Feed";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_HeaterOpObject_Product";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_CoolerOpObject_Feed";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_CoolerOpObject_Product";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_Condenser3OpObject_Feed Streams";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_Condenser3OpObject_Overhead Vapour Stream";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_Condenser3OpObject_Distillate Stream";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_Condenser3OpObject_Reflux Stream";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_Condenser3OpObject_Heavy Liquid Stream";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_ReboilerOpObject_Boilup Stream";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_ReboilerOpObject_Liquid Product Stream";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_ReboilerOpObject_Feeds";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_BPReboilerObject_Boilup Stream";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_BPReboilerObject_Liquid Product Stream";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_BPReboilerObject_Feeds";
                m_dicNodeToExclude.Add(sKey, sKey);
                // Case matters here: this key uses lower-case feed, so only a child named exactly
                // feed under FractOpObject is excluded.
                sKey = "HSC_FractOpObject_feed";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_FractOpObject_Bottoms Product";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_FractOpObject_Overhead Product";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_SepOpObject_Feed Stream";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_SepOpObject_Liquid Product";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_SepOpObject_Vapour Product";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_SepOpObject_All Products";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_FlashTankObject_Feed Stream";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_FlashTankObject_Liquid Product";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_FlashTankObject_Vapour Product";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_FlashTankObject_All Products";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_RecycleObject_Recycle Inlet";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_RecycleObject_Recycle Outlet";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_HeatExOpObject_Tube Side Feed Stream";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_HeatExOpObject_Shell Side Feed Stream";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_HeatExOpObject_Tube Side Product Stream";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_HeatExOpObject_Shell Side Product Stream";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_HeatExOpObject_Worksheet of Attached Streams";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_PumpOpObject_All Feeds";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_PumpOpObject_All Products";
                m_dicNodeToExclude.Add(sKey, sKey);
                // These entries apply only when the parent type text is exactly ColumnOpObject;
                // children of AbsorberObject or DistillationObject do not match them.
                sKey = "HSC_ColumnOpObject_Top Vapour Outlet";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_ColumnOpObject_Top Liquid Outlet";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_ColumnOpObject_Top Liquid Inlet";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_ColumnOpObject_Btm Vapour Inlet";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_ColumnOpObject_Btm Liquid Outlet";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_ColumnOpObject_Top Water  Outlet";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_ColumnOpObject_Top Energy Strm";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_ColumnOpObject_Outside Outlet Matrix Streams";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_ColumnOpObject_Column Inlet";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_ColumnOpObject_Inlets for outside view";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_ColumnOpObject_Feed material streams to SubFlowsheet";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_ColumnOpObject_Feed energy streams to SubFlowsheet";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_ColumnOpObject_Product material streams from SubFlowsheet";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_ColumnOpObject_Inlets";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_ColumnOpObject_All Side Draw Streams";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_ColumnOpObject_Outside Outlet Matrix Trays";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_ColumnOpObject_Outside Inlet Matix Trays";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_ColumnOpObject_Inlet Stream Stages";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_ColumnOpObject_Outlet Stream Stages";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_TraySectionObject_bottom vapour feed";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_TraySectionObject_top liquid feed";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_TraySectionObject_overhead vapour product";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_TraySectionObject_bottom liquid product";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_TraySectionObject_Feed Streams";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_TraySectionObject_Vapour Draw stream";
                m_dicNodeToExclude.Add(sKey, sKey);
                // The last two keys use a parent type that the node-type dictionary files under
                // Others. Exclusion depends only on the parent type text, not on its category.
                sKey = "HSC_TPSARTraySizingUtilityObject_All Tray Section Stages";
                m_dicNodeToExclude.Add(sKey, sKey);
                sKey = "HSC_TPSARTraySizingUtilityObject_Associating Traysection";
                m_dicNodeToExclude.Add(sKey, sKey);
            }
            catch (Exception ex)
            {
                // A duplicate key in the list above reaches this handler through Dictionary.Add
                // and is returned as a message.
                sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Finished:
            if (sErrorMsg.Length > 0)
            {
                sErrorMsg = sErrorMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMsg;
        }

        /// <summary>
        /// Answers whether a child node should be skipped by looking up
        /// ModelType_ParentNodeType_NodeName in the exclusion set. Unlike the string-returning
        /// helpers, it throws an Exception on any failure, including a failed initialization, so
        /// callers need a try block rather than a message check.
        /// </summary>
        public static bool IsNodeToExclude(ModelTypeEnum iModelType, string sParentNodeType, string sNodeName)
        {
            string sErrorMessage = "";
            bool bResult = false;

            try
            {
                sErrorMessage = InitializeNodeToExcludeDic();
                if (sErrorMessage.Length > 0)
                {
                    goto Finished;
                }

                //Dictionary keys follow this pattern Model Type_Parent Node Type_Node name
                //eg. HSC_ColumnOpObject_Top Vapour Outlet
                if (string.IsNullOrEmpty(sParentNodeType))
                {
                    // With no parent type the key could not match any entry, so the result stays
                    // false without a lookup.
                    goto Finished;
                }
                // Worked example: a model type named HSC, parent TeeOpObject and node Feed Stream
                // give HSC_TeeOpObject_Feed Stream, which is in the set, so the result is true.
                // Every key starts with HSC_, so any other model type name matches nothing. A null
                // sNodeName concatenates as empty, leaving a trailing underscore.
                string sNodeToExamine = iModelType.ToString() + "_" + sParentNodeType + "_" + sNodeName;
                bResult = m_dicNodeToExclude.ContainsKey(sNodeToExamine);
            }
            catch (Exception ex)
            {
                sErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

        Finished:
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // The throw covers both a caught exception and an initializer error reached by the
                // goto.
                throw new Exception(sErrorMessage);
            }

            return bResult;
        }

        /// <summary>
        /// Looks up a field's HasUserEnteredFlag in the table metadata, with both names
        /// upper-cased. Returns false when the table, its entry, its field dictionary or the field
        /// is missing.
        /// </summary>
        public static bool HasUserEnteredFlag(string tableName, string fieldName)
        {
            string sErrorMessage = string.Empty;
            // These calls sit outside the try, so a null tableName or fieldName raises
            // NullReferenceException straight to the caller without the Routine= text.
            string tableNameUpper = tableName.ToUpperInvariant();
            string fieldNameUpper = fieldName.ToUpperInvariant();
            try
            {
                // Each level of the metadata may be missing or null; any gap falls through to
                // false rather than throwing.
                if (dicAOLTableInfo != null)
                {
                    // Keys are passed upper-cased, so Models becomes MODELS. The lookups therefore
                    // succeed only if the dictionaries hold upper-case keys or compare without
                    // regard to case.
                    if (dicAOLTableInfo.ContainsKey(tableNameUpper) == true)
                    {
                        AOLTableInfo objTableInfo = dicAOLTableInfo[tableNameUpper];
                        if (objTableInfo != null)
                        {
                            if (objTableInfo.dicAOLFieldInfo != null)
                            {
                                if (objTableInfo.dicAOLFieldInfo.ContainsKey(fieldNameUpper) == true)
                                {
                                    // Returns straight from inside the try with the flag stored on
                                    // the field's metadata object.
                                    return objTableInfo.dicAOLFieldInfo[fieldNameUpper].HasUserEnteredFlag;
                                }
                            }
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                // Any exception is rethrown below as a new Exception carrying the message, stack
                // trace and routine name.
                sErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorMessage);
            }

            return false;
        }

        /// <summary>
        /// Returns the cached list of the seven tag-related field names of the Models table,
        /// creating it on first call. The same list instance is returned each time, so a caller
        /// that adds or removes items changes what later callers receive.
        /// </summary>
        public static List<string> GetTagFieldsInModelsTable()
        {
            string errorMessage = "";
            try
            {
                if (m_lstTagFieldInModelsTable == null)
                {
                    // Entries keep this insertion order, and the list is not rebuilt while the
                    // field is non-null.
                    m_lstTagFieldInModelsTable = new List<string>();
                    m_lstTagFieldInModelsTable.Add("WatchDog");
                    m_lstTagFieldInModelsTable.Add("PreRunCondition");
                    m_lstTagFieldInModelsTable.Add("NumConsecutiveSuccRuns");
                    m_lstTagFieldInModelsTable.Add("DateOfLastSuccessfulRun");
                    m_lstTagFieldInModelsTable.Add("TimeOfLastSuccessfulRun");
                    m_lstTagFieldInModelsTable.Add("TagToResetAfterSuccRun");
                    m_lstTagFieldInModelsTable.Add("ModelRunStatus");
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (!string.IsNullOrEmpty(errorMessage))
            {
                errorMessage = errorMessage
                            + "\r\nRoutine="
                            + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

                throw new Exception(errorMessage);
            }

            return m_lstTagFieldInModelsTable;
        }

        /// <summary>
        /// Builds a bracketed, comma-separated column list for the Models table once and caches it
        /// in a static string. For example, fields MID, Name and Status with Status excluded give
        /// [Name]. Fields appear in the order the table's field dictionary enumerates its values.
        /// </summary>
        public static string GetFieldsInModelsTableForTransferFromTextTableToCFGTable()
        {
            string errorMessage = "";
            List<string> lstFieldName = null;
            string attributeName;
            string tmpAttributeName;
            Dictionary<string, string> dicFieldNotToLoad = null;
            HashSet<string> hashsetFieldsToNotInclude = null;
            string tableName = "Models";

            try
            {
                // The cache test is on emptiness: once a non-empty list has been stored, later
                // changes to the metadata or exclusions are not picked up.
                if (string.IsNullOrEmpty(m_FieldsInModelsTableForTransferFromTextTableToCFGTable) == false)
                {
                    goto Finished;
                }

                // ToUpper here uses the current culture, unlike ToUpperInvariant in
                // HasUserEnteredFlag; for Models both give MODELS.
                string sKey = tableName.ToUpper();
                if (dicAOLTableInfo.ContainsKey(sKey) == false)
                {
                    // A missing Models entry is an error thrown at Finished. Nothing is cached, so
                    // the next call tries again.
                    errorMessage = string.Format(AOLLocalization.Properties.Resources.UnknownTableNameEncountered, tableName);
                    goto Finished;
                }

                //<TableName>List of columns to not export, comma delimited</TableName>
                hashsetFieldsToNotInclude = new HashSet<string>();
                // Exclusions come from the per-table export exclusion dictionary. Only its keys
                // are used, and they are copied into a HashSet for lookup.
                if (m_dicExcludedFieldsForToTextTableDuringExport.ContainsKey(sKey) == true)
                {
                    dicFieldNotToLoad = m_dicExcludedFieldsForToTextTableDuringExport[sKey];
                }
                else
                {
                    // With no exclusion entry for the table, every field except MID is kept.
                    dicFieldNotToLoad = null;
                }
                if (dicFieldNotToLoad != null)
                {
                    foreach (string key in dicFieldNotToLoad.Keys)
                    {
                        hashsetFieldsToNotInclude.Add(key);
                    }
                }

                lstFieldName = new List<string>();
                //Attribute names should come from FieldNamesInTextTable, not FieldNameInDesc
                //to take care of case sensitivity related issues
                foreach (AOLFieldInfo objFieldInfo in dicAOLTableInfo[sKey].dicAOLFieldInfo.Values)
                {
                    attributeName = objFieldInfo.AttributeName;
                    // MID is always left out, compared without regard to case, whatever the
                    // exclusion list says.
                    if (string.Compare(attributeName, "MID", true) == 0)
                    {
                        continue;
                    }
                    // The exclusion set is checked with the upper-cased name. The HashSet uses the
                    // default, case-sensitive comparer, so exclusion keys match only when stored
                    // in upper case.
                    tmpAttributeName = attributeName.ToUpper();
                    if (hashsetFieldsToNotInclude.Contains(tmpAttributeName) == false)
                    {
                        // The name is added in its original case; only the comparison uses the
                        // upper-cased copy.
                        lstFieldName.Add(attributeName);
                    }
                }
                // string.Join places ], [ between names and the outer brackets close the ends, so
                // Name and Status become [Name], [Status]. With no fields left the result is [],
                // which is non-empty and is still cached.
                m_FieldsInModelsTableForTransferFromTextTableToCFGTable = "[" + string.Join("], [", lstFieldName) + "]";
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

        Finished:
            if (!string.IsNullOrEmpty(errorMessage))
            {
                errorMessage = errorMessage
                            + "\r\nRoutine="
                            + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

                throw new Exception(errorMessage);
            }

            // On success this is the freshly built or previously cached list; error paths throw
            // before reaching it.
            return m_FieldsInModelsTableForTransferFromTextTableToCFGTable;
        }

        #endregion Methods
    }
}
