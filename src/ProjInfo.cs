/*
 * Holds one project in memory as a set of record groups, one per project table plus the form
 * display tables, creates them all in the constructor and disposes them together. Callers reach a
 * group through its public field or by table name through SetProp, GetProp and
 * GetProjectDataGroup, which upper-case the name and pass the call to the matching group. Most
 * methods report failure by returning a non-empty message string: exceptions are caught and turned
 * into text with a Routine suffix, and an empty string means success. The IsRTInfo flag, which the
 * property copies into three of the groups, changes what ClearCache keeps. SetRunTimeTIDs walks
 * the form display groups to collect the tag IDs each form refers to, and the two GetOrder methods
 * filter record IDs and sort them by a derived text key.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;

namespace WelraRel
{
    /// <summary>
    /// Owns every group instance it creates, so disposing a ProjInfo disposes all of them; code
    /// that keeps a group reference obtained from a field or from GetProjectDataGroup must not use
    /// it after Dispose.
    /// </summary>
    public class ProjInfo : IDisposable
    {
        /// <summary>
        /// Set once the first Dispose call finishes, so any later call to Dispose(bool), from user
        /// code or from the finalizer, returns at once and does not dispose the groups twice.
        /// </summary>
        private bool m_Disposed;
        /// <summary>
        /// Each group field is assigned a new instance in the constructor and is public, so outside
        /// code can replace it; Dispose, ClearCache and the name-based lookups all work on whatever
        /// instance the field holds at the time of the call.
        /// </summary>
        public UnitsGroup theUnitsGroup;
        public TagGroup theTagGroup;
        public ModelGroup theModelGroup;
        public VarGroup theVarGroup;
        public RunSequencesGroup theRunSequencesGroup;
        public ResultSetsGroup theResultSetsGroup;
        public DCRunsGroup theDCRunsGroup;
        public CleanupSpecsGroup theCleanupSpecsGroup;
        public ResultsPlotsGroup theResultsPlotsGroup;
        public ModelRunInputsGroup theModelRunInputsGroup;
        public SnapshotsGroup theSnapshotsGroup;
        public SetupGroup theSetupGroup;
        public PChangeGroup thePChangeGroup;
        public BadDataSlicesGroup theBadDataSlicesGroup;
        public BadDataSliceTagsGroup theBadDataSliceTagsGroup;
        public PatternsGroup thePatternsGroup;
        public PatternTagsGroup thePatternTagsGroup;
        public PatternMatchsGroup thePatternMatchsGroup;
        public TrainingObjTagsGroup theTrainingObjTagsGroup;
        public TrainedVarsGroup theTrainedVarsGroup;
        public TrainingObjectsGroup theTrainingObjectsGroup;
        public TrainingResultsGroup theTrainingResultsGroup;
        public NNLayersGroup theNNLayersGroup;
        public SigTIDMIDsGroup theSigTIDMIDsGroup;

        public SigTIDsGroup theSigTIDsGroup;
        public CaseScriptsGroup theCaseScriptsGroup;
        public ReadSupScriptsGroup theReadSupScriptsGroup;
        public JournalsGroup theJournalsGroup;
        public XfilesGroup theXfilesGroup;
        public SectionsGroup theSectionsGroup;

        /// <summary>
        /// The form and display groups from here down are the inputs to SetRunTimeTIDs, which joins
        /// them on form, grid, image, label and button IDs to find the tags each form uses.
        /// </summary>
        public FormGroup theFormGroup;
        public ButtonCondDispGroup theButtonCondDispGroup;
        public ButtonDisplayGroup theButtonDisplayGroup;
        public ButtonModelGroup theButtonModelGroup;
        public GridColumnGroup theGridColumnGroup;
        public GridCondDispGroup theGridCondDispGroup;
        public GridDisplayGroup theGridDisplayGroup;
        public GridRowGroup theGridRowGroup;
        public ImageCondDispGroup theImageCondDispGroup;
        public ImageDisplayGroup theImageDisplayGroup;
        public LabelCondDispGroup theLabelCondDispGroup;
        public LabelDisplayGroup theLabelDisplayGroup;
        public TagDisplayGroup theTagDisplayGroup;
        public TagLabelCondDispGroup theTagLabelCondDispGroup;
        public TagUnitsCondDispGroup theTagUnitsCondDispGroup;
        public TagValueCondDispGroup theTagValueCondDispGroup;
        /// <summary>
        /// Backing field for IsRTInfo; ClearCache reads it to skip clearing the variable and units
        /// caches and to reset RunTimeTIDs instead.
        /// </summary>
        private bool m_IsRTInfo;
        /// <summary>
        /// Set to false in the constructor; nothing else in this class changes it.
        /// </summary>
        public bool RTInfoInitialized;
        /// <summary>
        /// Holds the combined list of tag IDs built by SetRunTimeTIDs, joined with
        /// AOLConstants.StringSemicolon; ClearCache sets it to an empty string when IsRTInfo is
        /// true.
        /// </summary>
        public string RunTimeTIDs;
        public double ServerTime;

        /// <summary>
        /// Creates a fresh, empty instance of every group so that no field is null when the
        /// dispatch methods, ClearCache or Dispose run, since none of them checks for null.
        /// </summary>
        public ProjInfo()
        {
            RTInfoInitialized = false;

            theUnitsGroup = new UnitsGroup();
            theTagGroup = new TagGroup();
            theModelGroup = new ModelGroup();
            theVarGroup = new VarGroup();
            theRunSequencesGroup = new RunSequencesGroup();
            theResultSetsGroup = new ResultSetsGroup();
            theDCRunsGroup = new DCRunsGroup();
            theCleanupSpecsGroup = new CleanupSpecsGroup();
            theResultsPlotsGroup = new ResultsPlotsGroup();
            theModelRunInputsGroup = new ModelRunInputsGroup();
            theSnapshotsGroup = new SnapshotsGroup();
            theSetupGroup = new SetupGroup();
            thePChangeGroup = new PChangeGroup();
            theBadDataSlicesGroup = new BadDataSlicesGroup();
            theBadDataSliceTagsGroup = new BadDataSliceTagsGroup();
            thePatternsGroup = new PatternsGroup();
            thePatternTagsGroup = new PatternTagsGroup();
            thePatternMatchsGroup = new PatternMatchsGroup();
            theTrainingObjTagsGroup = new TrainingObjTagsGroup();
            theTrainedVarsGroup = new TrainedVarsGroup();
            theTrainingObjectsGroup = new TrainingObjectsGroup();
            theTrainingResultsGroup = new TrainingResultsGroup();
            theNNLayersGroup = new NNLayersGroup();
            theSigTIDMIDsGroup = new SigTIDMIDsGroup();
            theSigTIDsGroup = new SigTIDsGroup();
            theCaseScriptsGroup = new CaseScriptsGroup();
            theReadSupScriptsGroup = new ReadSupScriptsGroup();
            theJournalsGroup = new JournalsGroup();
            theXfilesGroup = new XfilesGroup();
            theSectionsGroup = new SectionsGroup();

            theFormGroup = new FormGroup();
            theButtonCondDispGroup = new ButtonCondDispGroup();
            theButtonDisplayGroup = new ButtonDisplayGroup();
            theButtonModelGroup = new ButtonModelGroup();
            theGridColumnGroup = new GridColumnGroup();
            theGridCondDispGroup = new GridCondDispGroup();
            theGridDisplayGroup = new GridDisplayGroup();
            theGridRowGroup = new GridRowGroup();
            theImageCondDispGroup = new ImageCondDispGroup();
            theImageDisplayGroup = new ImageDisplayGroup();
            theLabelCondDispGroup = new LabelCondDispGroup();
            theLabelDisplayGroup = new LabelDisplayGroup();
            theTagDisplayGroup = new TagDisplayGroup();
            theTagLabelCondDispGroup = new TagLabelCondDispGroup();
            theTagUnitsCondDispGroup = new TagUnitsCondDispGroup();
            theTagValueCondDispGroup = new TagValueCondDispGroup();

            // Assigned through the field and not the IsRTInfo property, so the tag, form and model
            // groups keep whatever default their own constructors give them until the property is
            // set.
            m_IsRTInfo = false;

            // Runs static setup in AOLConstants each time a ProjInfo is built, after all groups
            // exist.
            AOLConstants.InitTTVTMTLinkFldName();
        }

        /// <summary>
        /// Public entry point of the dispose pattern: it disposes the managed groups and then tells
        /// the garbage collector not to run the finalizer, since nothing is left for it to do.
        /// </summary>
        public void Dispose()
        {
            var sMessage = "";

            // Any exception from a group's Dispose is caught here, so this method never throws to
            // its caller.
            try
            {
                Dispose(bIsdisposing: true);
                // Reached only when Dispose(true) returns normally; if it throws, the finalizer
                // stays registered and later calls Dispose(false).
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMessage.Length > 0) sMessage = sMessage + "\r\nRoutine=" +
                                                MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                                MethodBase.GetCurrentMethod();
        }

        /// <summary>
        /// Standard dispose overload: true means a caller is disposing and the owned groups are
        /// released, false means the finalizer is running and the groups are left to the collector.
        /// In both cases m_Disposed ends up true.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
                return;
            if (bIsdisposing)
            {
                // Groups are disposed one by one in field order; an exception stops the sequence
                // at that group and skips the line that sets m_Disposed.
                theUnitsGroup.Dispose();
                theTagGroup.Dispose();
                theModelGroup.Dispose();
                theVarGroup.Dispose();
                theRunSequencesGroup.Dispose();
                theResultSetsGroup.Dispose();
                theDCRunsGroup.Dispose();
                theCleanupSpecsGroup.Dispose();
                theResultsPlotsGroup.Dispose();
                theModelRunInputsGroup.Dispose();
                theSnapshotsGroup.Dispose();
                theSetupGroup.Dispose();
                thePChangeGroup.Dispose();
                theBadDataSlicesGroup.Dispose();
                theBadDataSliceTagsGroup.Dispose();
                thePatternsGroup.Dispose();
                thePatternTagsGroup.Dispose();
                thePatternMatchsGroup.Dispose();
                theTrainingObjTagsGroup.Dispose();
                theTrainedVarsGroup.Dispose();
                theTrainingObjectsGroup.Dispose();
                theTrainingResultsGroup.Dispose();
                theNNLayersGroup.Dispose();
                theSigTIDMIDsGroup.Dispose();

                theSigTIDsGroup.Dispose();
                theCaseScriptsGroup.Dispose();
                theReadSupScriptsGroup.Dispose();
                theJournalsGroup.Dispose();
                theXfilesGroup.Dispose();
                theSectionsGroup.Dispose();

                theFormGroup.Dispose();
                theButtonCondDispGroup.Dispose();
                theButtonDisplayGroup.Dispose();
                theButtonModelGroup.Dispose();
                theGridColumnGroup.Dispose();
                theGridCondDispGroup.Dispose();
                theGridDisplayGroup.Dispose();
                theGridRowGroup.Dispose();
                theImageCondDispGroup.Dispose();
                theImageDisplayGroup.Dispose();
                theLabelCondDispGroup.Dispose();
                theLabelDisplayGroup.Dispose();
                theTagDisplayGroup.Dispose();
                theTagLabelCondDispGroup.Dispose();
                theTagUnitsCondDispGroup.Dispose();
                theTagValueCondDispGroup.Dispose();
            }

            m_Disposed = true;
        }

        /// <summary>
        /// The finalizer passes false, so it touches no other managed object and only marks the
        /// instance as disposed.
        /// </summary>
        ~ProjInfo()
        {
            Dispose(bIsdisposing: false);
        }

        /// <summary>
        /// Sets one field of one record, choosing the group by the upper-cased table name. For
        /// example ("tags", "TagName", "12", "", v) becomes theTagGroup.SetProp("12", "TagName",
        /// v). The group's message is returned with a Routine suffix, or an error text for an
        /// unknown table name.
        /// </summary>
        public string SetProp(string sTableName, string sFieldName, string sID, string sID2, object xObj)
        {
            string sMessage;
            sMessage = "";
            try
            {
                // Upper-casing makes the table name match in any case. A null sTableName throws
                // here and the catch below turns it into the returned message.
                switch (sTableName.ToUpper())
                {
                    case "TAGS":
                        sMessage = theTagGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "VARIABLES":
                        sMessage = theVarGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "MODELS":
                        sMessage = theModelGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "RUNSEQUENCES":
                        sMessage = theRunSequencesGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "RESULTSETS":
                        sMessage = theResultSetsGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "DCRUNS":
                        sMessage = theDCRunsGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "CLEANUPSPECS":
                        sMessage = theCleanupSpecsGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "RESULTSPLOTS":
                        sMessage = theResultsPlotsGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "MODELRUNINPUTS":
                        sMessage = theModelRunInputsGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "SNAPSHOTS":
                        sMessage = theSnapshotsGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "FORMS":
                        sMessage = theFormGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "BADDATASLICES":
                        sMessage = theBadDataSlicesGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "BADDATASLICETAGS":
                        sMessage = theBadDataSliceTagsGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "PATTERNS":
                        sMessage = thePatternsGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "PATTERNTAGS":
                        sMessage = thePatternTagsGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "PATTERNMATCHS":
                        sMessage = thePatternMatchsGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "TRAININGOBJTAGS":
                        sMessage = theTrainingObjTagsGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "TRAINEDVARS":
                        sMessage = theTrainedVarsGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "TRAININGOBJECTS":
                        sMessage = theTrainingObjectsGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "TRAININGRESULTS":
                        sMessage = theTrainingResultsGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "NNLAYERS":
                        sMessage = theNNLayersGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "SIGTIDMIDS":
                        sMessage = theSigTIDMIDsGroup.SetProp(sID, sFieldName, xObj);
                        break;

                    case "SIGTIDS":
                        sMessage = theSigTIDsGroup.SetProp(sID, sFieldName, xObj);
                        break;

                    // UNITSTYPES and UNITS both go to the units group: UNITSTYPES addresses a
                    // units-type record by sID alone, while UNITS uses SetUProp with sID and sID2
                    // together as the key of one unit inside a type. sID2 is read in no other
                    // case.
                    case "UNITSTYPES":
                        sMessage = theUnitsGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "UNITS":
                        sMessage = theUnitsGroup.SetUProp(sID, sID2, sFieldName, xObj);
                        break;
                    // The setup table holds a single record, so sID is not passed on and only the
                    // field name and value are used.
                    case "SETUP":
                        sMessage = theSetupGroup.SetProp(sFieldName, xObj);
                        break;

                    case "CASESCRIPTS":
                        sMessage = theCaseScriptsGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "JOURNALS":
                        sMessage = theJournalsGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "READSUPSCRIPTS":
                       sMessage = theReadSupScriptsGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "XFILES":
                        sMessage = theXfilesGroup.SetProp(sID, sFieldName, xObj);
                        break;
                    case "SECTIONS":
                        sMessage = theSectionsGroup.SetProp(sID, sFieldName, xObj);
                        break;

                    // The PChange group and the display groups other than FORMS have no table name
                    // in this switch, so names meant for them also end up here.
                    default:
                        sMessage = string.Format(AOLLocalization.Properties.Resources.UnknownTableNameEncountered,
                            sTableName);
                        break;
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Appends "\r\nRoutine=" plus the class name and the method signature as MethodBase
            // prints it, such as "System.String SetProp(System.String, ...)", so the message shows
            // where it arose. Success leaves the message empty and nothing is appended.
            if (sMessage.Length > 0) sMessage = sMessage + "\r\nRoutine=" +
                                                MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                                MethodBase.GetCurrentMethod();

            return sMessage;
        }

        /// <summary>
        /// Reads one field of one record; it mirrors SetProp table for table and returns the value
        /// through xObj.
        /// </summary>
        public string GetProp(string sTableName, string sFieldName, string sID, string sID2, out object xObj)
        {
            string sMessage;
            // xObj is set to null first so it has a defined value on an unknown table name or an
            // exception, when no group call assigns it.
            xObj = null;

            sMessage = "";
            try
            {
                switch (sTableName.ToUpper())
                {
                    case "TAGS":
                        sMessage = theTagGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "VARIABLES":
                        sMessage = theVarGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "MODELS":
                        sMessage = theModelGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "RUNSEQUENCES":
                        sMessage = theRunSequencesGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "RESULTSETS":
                        sMessage = theResultSetsGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "DCRUNS":
                        sMessage = theDCRunsGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "CLEANUPSPECS":
                        sMessage = theCleanupSpecsGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "RESULTSPLOTS":
                        sMessage = theResultsPlotsGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "MODELRUNINPUTS":
                        sMessage = theModelRunInputsGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "SNAPSHOTS":
                        sMessage = theSnapshotsGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "FORMS":
                        sMessage = theFormGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "BADDATASLICES":
                        sMessage = theBadDataSlicesGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "BADDATASLICETAGS":
                        sMessage = theBadDataSliceTagsGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "PATTERNS":
                        sMessage = thePatternsGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "PATTERNTAGS":
                        sMessage = thePatternTagsGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "PATTERNMATCHS":
                        sMessage = thePatternMatchsGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "TRAININGOBJTAGS":
                        sMessage = theTrainingObjTagsGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "TRAINEDVARS":
                        sMessage = theTrainedVarsGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "TRAININGOBJECTS":
                        sMessage = theTrainingObjectsGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "TRAININGRESULTS":
                        sMessage = theTrainingResultsGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "NNLAYERS":
                        sMessage = theNNLayersGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "SIGTIDMIDS":
                        sMessage = theSigTIDMIDsGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "SIGTIDS":
                        sMessage = theSigTIDsGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    // As in SetProp, UNITSTYPES reads a units-type record by sID, and UNITS reads
                    // a unit keyed by both sID and sID2 through GetUProp.
                    case "UNITSTYPES":
                        sMessage = theUnitsGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "UNITS":
                        sMessage = theUnitsGroup.GetUProp(sID, sID2, sFieldName, out xObj);
                        break;
                    case "SETUP":
                        sMessage = theSetupGroup.GetProp(sFieldName, out xObj);
                        break;

                    case "CASESCRIPTS":
                        sMessage = theCaseScriptsGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "JOURNALS":
                        sMessage = theJournalsGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "READSUPSCRIPTS":
                        sMessage = theReadSupScriptsGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "XFILES":
                        sMessage = theXfilesGroup.GetProp(sID, sFieldName, out xObj);
                        break;
                    case "SECTIONS":
                        sMessage = theSectionsGroup.GetProp(sID, sFieldName, out xObj);
                        break;

                    default:
                        sMessage = string.Format(AOLLocalization.Properties.Resources.UnknownTableNameEncountered,
                            sTableName);
                        break;
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMessage.Length > 0) sMessage = sMessage + "\r\nRoutine=" +
                                                MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                                MethodBase.GetCurrentMethod();

            return sMessage;
        }

        /// <summary>
        /// Returns the group object for a table name instead of reading a field, so the caller gets
        /// the same instance the field holds and any change it makes through the reference is seen
        /// by ProjInfo.
        /// </summary>
        public string GetProjectDataGroup(string sTableName, out IProjectDataRecordGroup xGroup)
        {
            var sMessage = "";
            // Stays null on an unknown name or an exception, so callers should check the returned
            // message before using xGroup.
            xGroup = null;

            try
            {
                // This maps table names to groups as SetProp and GetProp do.
                switch (sTableName.ToUpper())
                {
                    case "TAGS":
                        xGroup = theTagGroup;
                        break;
                    case "VARIABLES":
                        xGroup = theVarGroup;
                        break;
                    case "MODELS":
                        xGroup = theModelGroup;
                        break;
                    case "RUNSEQUENCES":
                        xGroup = theRunSequencesGroup;
                        break;
                    case "RESULTSETS":
                        xGroup = theResultSetsGroup;
                        break;
                    case "DCRUNS":
                        xGroup = theDCRunsGroup;
                        break;
                    case "CLEANUPSPECS":
                        xGroup = theCleanupSpecsGroup;
                        break;
                    case "RESULTSPLOTS":
                        xGroup = theResultsPlotsGroup;
                        break;
                    case "MODELRUNINPUTS":
                        xGroup = theModelRunInputsGroup;
                        break;
                    case "SNAPSHOTS":
                        xGroup = theSnapshotsGroup;
                        break;
                    case "FORMS":
                        xGroup = theFormGroup;
                        break;
                    case "BADDATASLICES":
                        xGroup = theBadDataSlicesGroup;
                        break;
                    case "BADDATASLICETAGS":
                        xGroup = theBadDataSliceTagsGroup;
                        break;
                    case "PATTERNS":
                        xGroup = thePatternsGroup;
                        break;
                    case "PATTERNTAGS":
                        xGroup = thePatternTagsGroup;
                        break;
                    case "PATTERNMATCHS":
                        xGroup = thePatternMatchsGroup;
                        break;
                    case "TRAININGOBJTAGS":
                        xGroup = theTrainingObjTagsGroup;
                        break;
                    case "TRAINEDVARS":
                        xGroup = theTrainedVarsGroup;
                        break;
                    case "TRAININGOBJECTS":
                        xGroup = theTrainingObjectsGroup;
                        break;
                    case "TRAININGRESULTS":
                        xGroup = theTrainingResultsGroup;
                        break;
                    case "NNLAYERS":
                        xGroup = theNNLayersGroup;
                        break;
                    case "SIGTIDMIDS":
                        xGroup = theSigTIDMIDsGroup;
                        break;
                    case "SIGTIDS":
                        xGroup = theSigTIDsGroup;
                        break;
                    case "UNITSTYPES":
                        // The as conversion gives null instead of throwing if the units group is
                        // not an IProjectDataRecordGroup, and the message then stays empty. Both
                        // units table names yield the same object.
                        xGroup = theUnitsGroup as IProjectDataRecordGroup;
                        break;
                    case "UNITS":
                        xGroup = theUnitsGroup as IProjectDataRecordGroup;
                        break;
                    case "SETUP":
                        xGroup = theSetupGroup;
                        break;

                    case "CASESCRIPTS":
                        xGroup = theCaseScriptsGroup;
                        break;
                    case "JOURNALS":
                        xGroup = theJournalsGroup;
                        break;
                    case "READSUPSCRIPTS":
                        xGroup = theReadSupScriptsGroup;
                        break;
                    case "XFILES":
                        xGroup = theXfilesGroup;
                        break;
                    case "SECTIONS":
                        xGroup = theSectionsGroup;
                        break;

                    default:
                        sMessage = string.Format(AOLLocalization.Properties.Resources.UnknownTableNameEncountered,
                            sTableName);
                        break;
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMessage.Length > 0) sMessage = sMessage + "\r\nRoutine=" +
                                                MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                                MethodBase.GetCurrentMethod();

            return sMessage;
        }

        /// <summary>
        /// Resolves a model name to its ID and then validates the variable name within that model.
        /// The outcome of ValidateVarNameByMID is passed back unchanged except for a second Routine
        /// suffix.
        /// </summary>
        public string ValidateVarName(string sMName, string sVName, out string sVNameOut)
        {
            var sMessage = "";
            sVNameOut = "";
            try
            {
                var MID = theModelGroup.GetMIDByModelName(sMName);
                // GetMIDByModelName signals a name it cannot find with 0, so 0 is never treated as
                // a valid model ID here.
                if (MID == 0)
                {
                    sMessage = string.Format(AOLLocalization.Properties.Resources
                        .CannotFindModelIDForGivenModelName, sMName);
                    goto EndIt;
                }

                // The inner method adds its own Routine line to any message, so an error from the
                // variable group comes back with two Routine lines, the inner one first.
                sMessage = ValidateVarNameByMID(MID, sVName, out sVNameOut);
                if (sMessage.Length > 0) goto EndIt;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            EndIt:
            if (sMessage.Length > 0) sMessage = sMessage + "\r\nRoutine=" +
                                                MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                                MethodBase.GetCurrentMethod();

            return sMessage;
        }

        /// <summary>
        /// Passes the check to the variable group for the given model ID; sVNameOut is whatever
        /// name that group returns, and it stays empty if the call throws.
        /// </summary>
        public string ValidateVarNameByMID(int iMID, string sVName, out string sVNameOut)
        {
            var sMessage = "";
            sVNameOut = "";

            try
            {
                sMessage = theVarGroup.ValidateVarName(iMID, sVName, out sVNameOut);
                if (sMessage.Length > 0) goto EndIt;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            EndIt:
            if (sMessage.Length > 0) sMessage = sMessage + "\r\nRoutine=" +
                                                MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                                MethodBase.GetCurrentMethod();

            return sMessage;
        }

        /// <summary>
        /// Clears the cached records of every group except that, when IsRTInfo is true, the
        /// variable and units caches are kept and RunTimeTIDs is reset instead. The calls run in a
        /// fixed order and an exception skips the rest.
        /// </summary>
        public string ClearCache()
        {
            var sMessage = "";
            try
            {
                // The return values of these ClearCache calls are not kept; only the units group's
                // result can reach the caller.
                theSigTIDsGroup.ClearCache();
                theCaseScriptsGroup.ClearCache();
                theReadSupScriptsGroup.ClearCache();
                theJournalsGroup.ClearCache();
                theXfilesGroup.ClearCache();
                theSectionsGroup.ClearCache();
                theFormGroup.ClearCache();
                theButtonCondDispGroup.ClearCache();
                theButtonDisplayGroup.ClearCache();
                theButtonModelGroup.ClearCache();
                theGridColumnGroup.ClearCache();
                theGridCondDispGroup.ClearCache();
                theGridDisplayGroup.ClearCache();
                theGridRowGroup.ClearCache();
                theImageCondDispGroup.ClearCache();
                theImageDisplayGroup.ClearCache();
                theLabelCondDispGroup.ClearCache();
                theLabelDisplayGroup.ClearCache();
                theTagDisplayGroup.ClearCache();
                theTagLabelCondDispGroup.ClearCache();
                theTagUnitsCondDispGroup.ClearCache();
                theTagValueCondDispGroup.ClearCache();
                theTagGroup.ClearCache();
                theModelGroup.ClearCache();
                theRunSequencesGroup.ClearCache();
                theResultSetsGroup.ClearCache();
                theDCRunsGroup.ClearCache();
                theCleanupSpecsGroup.ClearCache();
                theResultsPlotsGroup.ClearCache();
                theModelRunInputsGroup.ClearCache();
                theSnapshotsGroup.ClearCache();
                theBadDataSlicesGroup.ClearCache();
                theBadDataSliceTagsGroup.ClearCache();
                thePatternsGroup.ClearCache();
                thePatternTagsGroup.ClearCache();
                thePatternMatchsGroup.ClearCache();
                theTrainingObjTagsGroup.ClearCache();
                theTrainedVarsGroup.ClearCache();
                theTrainingObjectsGroup.ClearCache();
                theTrainingResultsGroup.ClearCache();
                theNNLayersGroup.ClearCache();
                theSigTIDMIDsGroup.ClearCache();
                // In run-time mode the variable cache survives, so variable records loaded before
                // stay available after this call.
                if (!m_IsRTInfo)
                    theVarGroup.ClearCache();
                theSetupGroup.ClearCache();
                thePChangeGroup.ClearCache();
                // Only in design mode does a message from the units group become the result of
                // this method; in run-time mode the units cache is kept and the run-time tag list
                // is emptied.
                if (!m_IsRTInfo)
                    sMessage = theUnitsGroup.ClearCache();
                else
                    RunTimeTIDs = "";
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMessage.Length > 0) sMessage = sMessage + "\r\nRoutine=" +
                                                MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                                MethodBase.GetCurrentMethod();

            return sMessage;
        }

        /// <summary>
        /// Setting the flag also copies it into the tag, form and model groups, so those three stay
        /// in step with ProjInfo; the other groups are not told.
        /// </summary>
        public bool IsRTInfo
        {
            get => m_IsRTInfo;
            set
            {
                m_IsRTInfo = value;
                theTagGroup.IsRTInfo = m_IsRTInfo;
                theFormGroup.IsRTInfo = m_IsRTInfo;
                theModelGroup.IsRTInfo = m_IsRTInfo;
            }
        }

        /// <summary>
        /// Loads the built-in units through the units group and passes its message back with a
        /// Routine suffix when it is not empty.
        /// </summary>
        public string LoadBuildInUnits()
        {
            var sMessage = "";

            try
            {
                sMessage = theUnitsGroup.LoadBuildInUnits();

                if (sMessage.Length > 0)
                    goto EndIt;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            EndIt:
            if (sMessage.Length > 0) sMessage = sMessage + "\r\nRoutine=" +
                                                MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                                MethodBase.GetCurrentMethod();

            return sMessage;
        }

        /// <summary>
        /// Lists the names of the models linked to one button. Each button-model row with the given
        /// button ID is matched to the first model whose MIDB equals the row's MIDB, and that
        /// model's name is added.
        /// </summary>
        public string ModelNamesByBID(int iBID, out string[] arrName, out short nItem)
        {
            var sMessage = "";
            List<string> tmpStr = null;

            arrName = null;
            nItem = 0;

            try
            {
                tmpStr = new List<string>();

                // Two links from the same button to the same model add that model's name twice; a
                // link whose MIDB matches no model adds nothing.
                foreach (var xButtonModel in theButtonModelGroup.dicButtonModel.Values)
                {
                    if (xButtonModel.ButtonID != iBID) continue;

                    foreach (var xModel in theModelGroup.dicModel.Values)
                        if (xButtonModel.MIDB == xModel.MIDB)
                        {
                            tmpStr.Add(xModel.ModelName.GetStringValue());
                            break;
                        }
                }

                // No match is not an error: arrName stays null, nItem stays 0 and the message is
                // empty.
                if (tmpStr.Count == 0)
                    goto EndIt;

                // nItem is the count of names, so it always equals arrName.Length when names are
                // found.
                nItem = (short)tmpStr.Count;
                arrName = tmpStr.ToArray();
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            // The temporary list is cleared on every path, including after an exception.
            EndIt:
            if (tmpStr != null)
            {
                tmpStr.Clear();
                tmpStr = null;
            }

            if (sMessage.Length > 0) sMessage = sMessage + "\r\nRoutine=" +
                                                MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                                MethodBase.GetCurrentMethod();

            return sMessage;
        }


        /// <summary>
        /// This function gets tag ids of tags that are visible or needed by running process
        /// and stores it in RunTimeTIDs
        /// </summary>
        public string SetRunTimeTIDs()
        {
            // FID through BID are working IDs reused as the loops move from each form down to its
            // display elements.
            var sMessage = "";
            int FID, TID, CondTID, GridID, ImageID, LabelID, BID;
            var TIDStr = "";
            List<string> arrTID = null;
            var RunTimeTIDsRec = "";
            string[] TIDs = null;

            try
            {
                //Find
                if (theTagGroup.dicTag.Count == 0) goto EndIt;

                arrTID = new List<string>();

                // First pass: for each form, sets the Updated flag on every tag its display
                // elements refer to, then stores those tags as the form's own RunTimeTIDs. A TID
                // that is not a key of dicTag throws KeyNotFoundException, which ends the method
                // with that message.
                foreach (var xForm in theFormGroup.dicForm.Values)
                {
                    FID = xForm.FID;
                    // Called at the start of each form's pass, before any flag is set for it; the
                    // list built for the form below is read from the Updated flags as they stand
                    // after this call and the marking that follows.
                    theTagGroup.InitUpdateFlag();

                    //tag
                    foreach (var xTagDisplay in theTagDisplayGroup.dicTagDisplay.Values)
                    {
                        if (xTagDisplay.FID != FID) continue;

                        TID = xTagDisplay.TID;
                        // Marks the tag shown on the form, then the condition tags of that
                        // display: those whose label, units or value rules for the same form and
                        // tag name a CondTID above zero.
                        theTagGroup.dicTag[TID.ToString()].Updated = true;

                        foreach (var xTagLabelCondDisplay in theTagLabelCondDispGroup.dicTagLabelCondDisp.Values)
                        {
                            if (xTagLabelCondDisplay.FID != FID) continue;
                            if (xTagLabelCondDisplay.TID != TID) continue;

                            CondTID = xTagLabelCondDisplay.CondTID;
                            if (CondTID > 0) theTagGroup.dicTag[CondTID.ToString()].Updated = true;
                        }

                        foreach (var xTagUnitsCondDisplay in theTagUnitsCondDispGroup.dicTagUnitsCondDisp.Values)
                        {
                            if (xTagUnitsCondDisplay.FID != FID) continue;
                            if (xTagUnitsCondDisplay.TID != TID) continue;

                            CondTID = xTagUnitsCondDisplay.CondTID;
                            if (CondTID > 0) theTagGroup.dicTag[CondTID.ToString()].Updated = true;
                        }

                        foreach (var xTagValueCondDisplay in theTagValueCondDispGroup.dicTagValueCondDisp.Values)
                        {
                            if (xTagValueCondDisplay.FID != FID) continue;
                            if (xTagValueCondDisplay.TID != TID) continue;

                            CondTID = xTagValueCondDisplay.CondTID;
                            if (CondTID > 0) theTagGroup.dicTag[CondTID.ToString()].Updated = true;
                        }
                    }

                    //grid
                    foreach (var xGridDisplay in theGridDisplayGroup.dicGridDisplay.Values)
                    {
                        if (xGridDisplay.FID != FID) continue;

                        // jj counts the columns of this grid in the dictionary's enumeration
                        // order, so "first column" means the first one met in that order.
                        GridID = xGridDisplay.GridID;
                        var jj = 0;
                        //grid column
                        foreach (var xGridColumn in theGridColumnGroup.dicGridColumn.Values)
                        {
                            if (xGridColumn.GridID != GridID) continue;

                            jj += 1;

                            if (jj == 1) continue; //index field(1st column) is the not TID

                            if (xGridColumn.FieldName.Equals("")) continue;

                            // Only a column whose field name, trimmed and compared without regard
                            // to case, is "Value" makes the grid's rows add tags; each such column
                            // rescans all rows of the grid, which only sets the same flags again.
                            if (xGridColumn.FieldName.Trim().Equals("Value", StringComparison.InvariantCultureIgnoreCase))
                            {
                                var kk = 0;
                                //tag id in grid row, not tags itself
                                foreach (var xGridRow in theGridRowGroup.dicGridRow.Values)
                                {
                                    if (xGridRow.GridID != GridID) continue;

                                    kk += 1;

                                    // kk counts this grid's rows in enumeration order, and the
                                    // first row met is skipped as the header row.
                                    if (kk == 1) continue; //index row is the not Name

                                    TID = xGridRow.TID;

                                    if (TID <= 0) continue;

                                    TIDStr = TID.ToString();
                                    string TName;
                                    // A row whose TID has no tag name is changed in place to TID
                                    // 0, so later passes skip it through the TID <= 0 test above;
                                    // a row with a known tag marks that tag.
                                    theTagGroup.GetTagNameByTID(TIDStr, out TName);
                                    if (TName.Length == 0)
                                        xGridRow.TID = 0;
                                    else
                                        theTagGroup.dicTag[TIDStr].Updated = true;
                                }
                            }
                        }

                        // The grid's condition rows add their tags whether or not the grid has a
                        // Value column.
                        foreach (var xGridColCondDisp in theGridCondDispGroup.dicGridCondDisp.Values)
                        {
                            if (xGridColCondDisp.GridID != GridID) continue;

                            if (xGridColCondDisp.TID <= 0) continue;

                            theTagGroup.dicTag[xGridColCondDisp.TID.ToString()].Updated = true;
                        }
                    }

                    //image
                    foreach (var xImageDisplay in theImageDisplayGroup.dicImageDisplay.Values)
                    {
                        if (xImageDisplay.FID != FID) continue;

                        ImageID = xImageDisplay.ImageID;
                        foreach (var xImageCondDisp in theImageCondDispGroup.dicImageCondDisp.Values)
                        {
                            if (xImageCondDisp.ImageID != ImageID) continue;

                            if (xImageCondDisp.TID <= 0) continue;

                            theTagGroup.dicTag[xImageCondDisp.TID.ToString()].Updated = true;
                        }
                    }

                    //label
                    foreach (var xLabelDisplay in theLabelDisplayGroup.dicLabelDisplay.Values)
                    {
                        if (xLabelDisplay.FID != FID) continue;

                        LabelID = xLabelDisplay.LabelID;
                        foreach (var xLabCondDisp in theLabelCondDispGroup.dicLabelCondDisp.Values)
                        {
                            if (xLabCondDisp.LabelID != LabelID) continue;

                            if (xLabCondDisp.TID <= 0) continue;

                            theTagGroup.dicTag[xLabCondDisp.TID.ToString()].Updated = true;
                        }
                    }

                    //button
                    foreach (var xButtonDisplay in theButtonDisplayGroup.dicButtonDisplay.Values)
                    {
                        if (xButtonDisplay.FID != FID) continue;

                        BID = xButtonDisplay.ButtonID;
                        foreach (var ButtonCondDisp in theButtonCondDispGroup.dicButtonCondDisp.Values)
                        {
                            if (ButtonCondDisp.ButtonID != BID) continue;

                            if (ButtonCondDisp.TID <= 0) continue;

                            theTagGroup.dicTag[ButtonCondDisp.TID.ToString()].Updated = true;
                        }
                    }


                    // The list is reused for every form, so it is emptied before this form's
                    // flagged tags are collected.
                    arrTID.Clear();

                    foreach (var xTag in theTagGroup.dicTag.Values)
                        if (xTag.Updated)
                            arrTID.Add(xTag.TID.ToString());

                    // For example, if tags 3 and 7 are the only ones flagged, the form's list is
                    // "3" and "7" joined with AOLConstants.StringSemicolon, in dicTag order; a
                    // form with no flagged tags gets an empty string.
                    if (arrTID.Count > 0)
                        xForm.RunTimeTIDs = string.Join(AOLConstants.StringSemicolon, arrTID);
                    else
                        xForm.RunTimeTIDs = "";
                }

                //Combine
                foreach (var xForm in theFormGroup.dicForm.Values)
                {
                    RunTimeTIDsRec = xForm.RunTimeTIDs;
                    if (RunTimeTIDsRec.Length == 0) continue;
                    TIDs = RunTimeTIDsRec.Split(AOLConstants.CharArraySemicolon);
                    // Each split ID is used as a dicTag key, so the per-form lists must hold
                    // exactly the dictionary's key strings.
                    for (var i = 0; i < TIDs.Length; i++) theTagGroup.dicTag[TIDs[i]].Updated = true;
                }

                // The combined list is built from all flagged tags in dicTag order and stored in
                // RunTimeTIDs, or an empty string when none are flagged.
                arrTID.Clear();
                foreach (var xTag in theTagGroup.dicTag.Values)
                    if (xTag.Updated)
                        arrTID.Add(xTag.TID.ToString());

                if (arrTID.Count > 0)
                    RunTimeTIDs = string.Join(AOLConstants.StringSemicolon, arrTID);
                else
                    RunTimeTIDs = "";
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            EndIt:
            ArrayUtils.NullAStringList(ref arrTID);

            if (sMessage.Length > 0) sMessage = sMessage + "\r\nRoutine=" +
                                                MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                                MethodBase.GetCurrentMethod();

            return sMessage;
        }

        /// <summary>
        /// Returns the IDs of tags whose type shares a bit with TagTypeS and whose name matches the
        /// filter, joined and ordered by each tag's initial description without regard to case. The
        /// starting order comes from the tag group's name order.
        /// </summary>
        public string GetOrderForInitTagDescription(int TagTypeS, string sFilter, out string sIDs)
        {
            var sMessage = "";
            Tag xTag;
            string sTagPattern;
            string[] sTIDs;

            //arry index and array value
            List<string> aTID = null;
            List<string> aTag = null;
            int[] aIndex;
            string[] sNewIDs;
            sIDs = "";

            try
            {
                //filter
                sMessage = StringUtils.FilterToPattern(sFilter, out sTagPattern);
                if (sMessage.Length > 0) goto EndIt;

                //ids
                var iFldIndex = AOLSystemHelper.GetOrderIndex("Tags", "TagName");
                // GetOrder returns the tag IDs as one joined string, sorted by the field whose
                // index GetOrderIndex gives for the Tags table and TagName.
                sIDs = theTagGroup.GetOrder(iFldIndex);

                //order based
                sTIDs = sIDs.Split(AOLConstants.CharArraySemicolon);

                aTID = new List<string>();
                aTag = new List<string>();
                for (var i = 0; i < sTIDs.Length; i++)
                {
                    xTag = theTagGroup.dicTag[sTIDs[i]];
                    // Bit test: with TagTypeS 5 (bits 1 and 4), a tag with TagType2 4 gives 4 and
                    // is kept, and one with TagType2 2 gives 0 and is skipped. A result at or
                    // below zero is skipped.
                    if ((TagTypeS & xTag.TagType2) <= 0)
                        continue;

                    if (!Regex.IsMatch(xTag.TagName.GetStringValue(), sTagPattern, RegexOptions.IgnoreCase)) continue;

                    aTID.Add(sTIDs[i]);

                    // The sort key is the tag's initial description, built from the tag, the tag
                    // group and the PChange group; an error here stops the method and is returned
                    // as is.
                    sMessage = TagGroup.GetInitTagDescriotionByTag(xTag, theTagGroup, thePChangeGroup, out var initTDesc);
                    if (sMessage != "") goto EndIt;

                    aTag.Add(initTDesc);
                }

                // When no tag passes the filters, sIDs is set to an empty string and the method
                // succeeds.
                if (aTID.Count == 0) { sIDs = ""; goto EndIt; }

                //running index
                aIndex = new int[aTID.Count];
                for (var i = 0; i < aTID.Count; i++) aIndex[i] = i;

                //sort
                var xStrings = aTag.ToArray();
                sMessage = AOLSort.ShellSortStrings(ref xStrings, ref aIndex,
                    StringComparison.InvariantCultureIgnoreCase);
                if (sMessage.Length > 0) goto EndIt;

                //sorted index
                sNewIDs = new string[aTID.Count];
                // Example: IDs "12", "5", "9" with descriptions "b", "a", "c" sort to aIndex 1, 0,
                // 2, giving the order 5, 12, 9.
                for (var i = 0; i < aTID.Count; i++) sNewIDs[i] = aTID[aIndex[i]];

                //return order
                sIDs = string.Join(AOLConstants.StringSemicolon, sNewIDs);
            }

            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            EndIt:
            if (aTID != null)
            {
                aTID.Clear();
                aTID = null;
            }

            if (sMessage.Length > 0) sMessage = sMessage + "\r\nRoutine=" +
                                                MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                                MethodBase.GetCurrentMethod();

            return sMessage;
        }

        /// <summary>
        /// Returns the IDs of variables that belong to model MFIlter, or to any model when MFIlter
        /// is 0, and whose name matches the filter, ordered by the name of each variable's model
        /// without regard to case.
        /// </summary>
        public string GetOrderForModelName(int MFIlter, string sFilter, out string sIDs)
        {
            var sMessage = "";
            Var xVar;
            string sVarPattern;
            string[] sVIDs;

            //arry index and array value
            List<string> aVID = null;
            List<string> aVar = null;
            int[] aIndex;
            string[] sNewIDs;
            sIDs = "";

            try
            {
                //filter
                sMessage = StringUtils.FilterToPattern(sFilter, out sVarPattern);
                if (sMessage.Length > 0) goto EndIt;

                //ids
                var iFldIndex = AOLSystemHelper.GetOrderIndex("Variables", "MID");
                // Starting order is the variable group's order for the field that GetOrderIndex
                // gives for Variables and MID; an empty result ends the method with an empty sIDs
                // and no error.
                sIDs = theVarGroup.GetOrder(iFldIndex);
                if (sIDs.Length == 0) goto EndIt;

                //order based
                sVIDs = sIDs.Split(AOLConstants.CharArraySemicolon);
                aVID = new List<string>();
                aVar = new List<string>();

                // The model names are copied once into a string-keyed lookup, so the loop below
                // does not reread each model's name per variable.
                var dicModelName = new Dictionary<string, string>();
                foreach (var keyValuePair in theModelGroup.dicModel)
                    dicModelName.Add(keyValuePair.Key, keyValuePair.Value.ModelName.GetStringValue());


                for (var i = 0; i < sVIDs.Length; i++)
                {
                    xVar = theVarGroup.dicVar[sVIDs[i]];
                    var iCurMFilter = xVar.MIDB;
                    // A filter of 0 lets every model through; any other value keeps only variables
                    // whose MIDB equals it exactly.
                    if ((MFIlter != 0) && (MFIlter != iCurMFilter)) continue;

                    if (!Regex.IsMatch(xVar.Name.GetStringValue(), sVarPattern, RegexOptions.IgnoreCase)) continue;

                    aVID.Add(sVIDs[i]);

                    // The variable's MIDB, written as a string, must be a key of the model
                    // dictionary; if it is not, the lookup throws and the method returns that
                    // message.
                    var sMName = dicModelName[iCurMFilter.ToString()];
                    aVar.Add(sMName);
                }

                // No matching variable gives an empty sIDs and an empty message.
                if (aVID.Count == 0) { sIDs = ""; goto EndIt; }

                //running index
                aIndex = new int[aVID.Count];
                for (var i = 0; i < aVID.Count; i++) aIndex[i] = i;

                //sort
                var xStrings = aVar.ToArray();
                sMessage =
                    AOLSort.ShellSortStrings(ref xStrings, ref aIndex,
                        StringComparison.InvariantCultureIgnoreCase);
                if (sMessage.Length > 0) goto EndIt;

                //sorted index
                sNewIDs = new string[aVID.Count];
                // Maps sorted positions back to variable IDs as in GetOrderForInitTagDescription,
                // so variables of the same model appear next to each other in the result.
                for (var i = 0; i < aVID.Count; i++) sNewIDs[i] = aVID[aIndex[i]];

                //return order
                sIDs = string.Join(AOLConstants.StringSemicolon, sNewIDs);
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Reached after success, an early exit or an exception; the ID list is released here
            // on each path.
            EndIt:
            if (aVID != null)
            {
                aVID.Clear();
                aVID = null;
            }

            if (sMessage.Length > 0) sMessage = sMessage + "\r\nRoutine=" +
                                                MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                                MethodBase.GetCurrentMethod();

            return sMessage;
        }
    }
}
