/*
 * Builds the lookup tables and one-time index arrays that this static helper uses to translate
 * between spreadsheet columns and internal tag fields, and to find configuration time stamps for
 * training data. Two methods return fresh dictionaries that map upper-cased names in opposite
 * directions. Each entry carries the target name and the data type its value is read or written
 * as. The other methods are guarded by static flags so their work runs once. Four of them fill
 * fixed slots of shared arrays with indexes from GetCfgTimeStampIndex, and the rest only set their
 * flag, returning an empty string on success or an error text.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;
using System.Net.NetworkInformation;
using System.Data.SqlClient;
using System.Management;
using AOLLocalization;
using System.Windows.Forms;





namespace WelraRel
{
    public static partial class AOLSystemHelper
    {
        //Create mapping dictionary for import to optimizer and export to Excel

        public static Dictionary<string, AOLMappingTagsInfo> InitializeImportExcelTagsSchema()
        {
            // Stays empty unless one of the Add calls throws; only then is it filled with the
            // exception message and stack trace.
            string strErrGenericMessage = "";

            // A new dictionary is built on each call, so every caller gets its own instance and
            // may change it without affecting others. Keys use the default ordinal comparer, so a
            // lookup finds an entry only when the caller upper-cases the header text the same way
            // the keys are upper-cased here.
            Dictionary<string, AOLMappingTagsInfo> MappingDictionary = new Dictionary<string, AOLMappingTagsInfo>();

           
            try
            {
                // Each key is a spreadsheet column header and each value names the internal field
                // and the type the cell is read as. For example, the header 'Unit of Measure' is
                // stored as 'UNIT OF MEASURE' and maps to 'DCSIMSUNITS' as a string.
                // Dictionary.Add throws on a repeated key, so two headers differing only in case
                // would collide after ToUpper.
                MappingDictionary.Add("Tags".ToUpper(), new AOLMappingTagsInfo { RealTagName = "TagName".ToUpper(), RealDataType = AOLDataTypeEnum.AOL_STRING });
                MappingDictionary.Add("Description".ToUpper(), new AOLMappingTagsInfo { RealTagName = "Description".ToUpper(), RealDataType = AOLDataTypeEnum.AOL_STRING });
                MappingDictionary.Add("Unit of Measure".ToUpper(), new AOLMappingTagsInfo { RealTagName = "DcsImsUnits".ToUpper(), RealDataType = AOLDataTypeEnum.AOL_STRING });
                // Tag Type is the only column typed as an integer; the other eight are strings or
                // doubles.
                MappingDictionary.Add("Tag Type".ToUpper(), new AOLMappingTagsInfo { RealTagName = "TagType".ToUpper(), RealDataType = AOLDataTypeEnum.AOL_INTEGER });
                MappingDictionary.Add("Source Device".ToUpper(), new AOLMappingTagsInfo { RealTagName = "CIMIODevice".ToUpper(), RealDataType = AOLDataTypeEnum.AOL_STRING });
                // The two optional bound columns and Override Value are typed as doubles, so these
                // cells are treated as numbers rather than kept as text.
                MappingDictionary.Add("Lower Bound (Optional)".ToUpper(), new AOLMappingTagsInfo { RealTagName = "LowLimit".ToUpper(), RealDataType = AOLDataTypeEnum.AOL_DOUBLE });
                MappingDictionary.Add("Upper Bound (Optional)".ToUpper(), new AOLMappingTagsInfo { RealTagName = "UpperLimit".ToUpper(), RealDataType = AOLDataTypeEnum.AOL_DOUBLE });
                MappingDictionary.Add("Override Tag".ToUpper(), new AOLMappingTagsInfo { RealTagName = "OverrideTag".ToUpper(), RealDataType = AOLDataTypeEnum.AOL_STRING });
                MappingDictionary.Add("Override Value".ToUpper(), new AOLMappingTagsInfo { RealTagName = "OverrideValue".ToUpper(), RealDataType = AOLDataTypeEnum.AOL_DOUBLE });
            }
            catch (Exception ex)
            {
                // If an Add throws, the entries added before it remain, and the partly filled
                // dictionary is still returned below.
                strErrGenericMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (strErrGenericMessage.Length > 0)
            {
                // The suffix names the reflected class followed by the method's signature text,
                // the same layout every routine in this class appends.
                strErrGenericMessage = strErrGenericMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
                        

            // Only the dictionary leaves the method; the composed text stays in the local
            // variable.
            return MappingDictionary;
        }

        //Create mapping dictionary for export to Excel and import to optimizer 

        public static Dictionary<string, AOLMappingTagsInfo> InitializeExportExcelTagsSchema()
        {
            string strErrGenericMessage = "";

            // Mirrors the import table with keys and targets swapped. Keys are upper-cased
            // internal field names, and values hold the upper-cased column header to write, with
            // the same data type for each pair.
            Dictionary<string, AOLMappingTagsInfo> MappingDictionary = new Dictionary<string, AOLMappingTagsInfo>();


            try
            {
                // Each pair must stay the exact inverse of the matching import entry. For example,
                // 'TAGNAME' maps back to 'TAGS' here, while 'TAGS' maps to 'TAGNAME' on the import
                // side. Renaming a column in one table but not the other breaks a round trip
                // through the spreadsheet.
                MappingDictionary.Add("TagName".ToUpper(), new AOLMappingTagsInfo { RealTagName = "Tags".ToUpper(), RealDataType = AOLDataTypeEnum.AOL_STRING });
                MappingDictionary.Add("Description".ToUpper(), new AOLMappingTagsInfo { RealTagName = "Description".ToUpper(), RealDataType = AOLDataTypeEnum.AOL_STRING });
                MappingDictionary.Add("DcsImsUnits".ToUpper(), new AOLMappingTagsInfo { RealTagName = "Unit of Measure".ToUpper(), RealDataType = AOLDataTypeEnum.AOL_STRING });
                MappingDictionary.Add("TagType".ToUpper(), new AOLMappingTagsInfo { RealTagName = "Tag Type".ToUpper(), RealDataType = AOLDataTypeEnum.AOL_INTEGER });
                MappingDictionary.Add("CIMIODevice".ToUpper(), new AOLMappingTagsInfo { RealTagName = "Source Device".ToUpper(), RealDataType = AOLDataTypeEnum.AOL_STRING });
                // The types match the import side, so LowLimit and UpperLimit travel as doubles in
                // both directions.
                MappingDictionary.Add("LowLimit".ToUpper(), new AOLMappingTagsInfo { RealTagName = "Lower Bound (Optional)".ToUpper(), RealDataType = AOLDataTypeEnum.AOL_DOUBLE });
                MappingDictionary.Add("UpperLimit".ToUpper(), new AOLMappingTagsInfo { RealTagName = "Upper Bound (Optional)".ToUpper(), RealDataType = AOLDataTypeEnum.AOL_DOUBLE });
                MappingDictionary.Add("OverrideTag".ToUpper(), new AOLMappingTagsInfo { RealTagName = "Override Tag".ToUpper(), RealDataType = AOLDataTypeEnum.AOL_STRING });
                MappingDictionary.Add("OverrideValue".ToUpper(), new AOLMappingTagsInfo { RealTagName = "Override Value".ToUpper(), RealDataType = AOLDataTypeEnum.AOL_DOUBLE });
            }
            catch (Exception ex)
            {
                // As on the import side, a failing Add keeps the entries before it, and the
                // dictionary is still returned.
                strErrGenericMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (strErrGenericMessage.Length > 0)
            {
                strErrGenericMessage = strErrGenericMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }


            return MappingDictionary;
        }

        /// <summary>
        /// Marks the tag units conditional display schema as ready. It does no other work, so the
        /// flag records only that the call happened. It returns an empty string when nothing
        /// throws.
        /// </summary>
        public static string InitializeTagUnitsCondDispSchema()
        {
            
           {   
               // An empty string is the success result; callers tell failure from success by the
               // length of the returned text.
               string strErrGenericMessage = "";

               try
                {
                    // Testing the flag first makes repeat calls harmless. Once true, it is never
                    // reset here, so later calls fall straight through to the return.
                    if (!m_bTagUnitsCondDispSchemaInitialized)
                    { 
                        m_bTagUnitsCondDispSchemaInitialized = true;
                    }
                }            
                catch (Exception ex)
                {
                    strErrGenericMessage = ex.Message + "\r\n" + ex.StackTrace;
                }
                if (strErrGenericMessage.Length > 0)
                {
                    // On failure, the text becomes the message, the stack trace and a line such as
                    // 'Routine=AOLSystemHelper.System.String InitializeTagUnitsCondDispSchema()'.
                    // That line is built from the reflected class name and MethodInfo.ToString,
                    // which puts the return type before the method name.
                    strErrGenericMessage = strErrGenericMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                }
                // The string is returned in both outcomes, so any exception inside the try reaches
                // the caller only as text.
                return strErrGenericMessage;                
            }            
        }

        /// <summary>
        /// Same one-time pattern for the tag value conditional display schema. It sets its own flag
        /// and returns an empty string or the formatted error.
        /// </summary>
        public static string InitializeTagValueCondDispSchema()
        {
            
            {
                string strErrGenericMessage = "";

                try
                {
                    if (!m_bTagValueCondDispSchemaInitialized)
                    {
                        m_bTagValueCondDispSchemaInitialized = true;
                    }
                }
                catch (Exception ex)
                {
                    strErrGenericMessage = ex.Message + "\r\n" + ex.StackTrace;
                }
                if (strErrGenericMessage.Length > 0)
                {
                    strErrGenericMessage = strErrGenericMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                }
                return strErrGenericMessage;
            }
        }

        /// <summary>
        /// Caches the configuration time stamp index of each trained-variable field so that code
        /// reading the shared array can address it by fixed position.
        /// </summary>
        public static string InitializeTrainedVarsSchema()
        {
            
           {
               string strErrGenericMessage = "";
               

                // initialize Cfg Time Stamps - need to know where each one is since they are stored in an array
               try
                {
                    // The flag guards the whole block, so the fourteen lookups are skipped on
                    // every call after one pass completes.
                    if (!m_bTrainedVarsSchemaInitialized)
                    {

                        // Slot numbers are the contract for m_arrTrainedVarsCfgTimeStampIndex:
                        // slot 0 is the name field, slot 6 the trained value, and slot 13 the
                        // deleted marker. Inserting a field in the middle changes the meaning of
                        // every later slot.
                        m_arrTrainedVarsCfgTimeStampIndex[0] = GetCfgTimeStampIndex("TRAINEDVARS_NAME");
                        m_arrTrainedVarsCfgTimeStampIndex[1] = GetCfgTimeStampIndex("TRAINEDVARS_VID");
                        m_arrTrainedVarsCfgTimeStampIndex[2] = GetCfgTimeStampIndex("TRAINEDVARS_LOWERLIMIT");
                        m_arrTrainedVarsCfgTimeStampIndex[3] = GetCfgTimeStampIndex("TRAINEDVARS_UPPERLIMIT");
                        m_arrTrainedVarsCfgTimeStampIndex[4] = GetCfgTimeStampIndex("TRAINEDVARS_INITIALGUESS");
                        m_arrTrainedVarsCfgTimeStampIndex[5] = GetCfgTimeStampIndex("TRAINEDVARS_SCALE");
                        m_arrTrainedVarsCfgTimeStampIndex[6] = GetCfgTimeStampIndex("TRAINEDVARS_TRAINEDVALUE");
                        m_arrTrainedVarsCfgTimeStampIndex[7] = GetCfgTimeStampIndex("TRAINEDVARS_OUTPUTLAYERACTIVATIONFUNCTION");
                        m_arrTrainedVarsCfgTimeStampIndex[8] = GetCfgTimeStampIndex("TRAINEDVARS_OUTPUTLAYERACTIVATIONPARAMETER");
                        m_arrTrainedVarsCfgTimeStampIndex[9] = GetCfgTimeStampIndex("TRAINEDVARS_TRAININGOBJID");                       
                        m_arrTrainedVarsCfgTimeStampIndex[10] = GetCfgTimeStampIndex("TRAINEDVARS_MISCELLANEOUS");
                        m_arrTrainedVarsCfgTimeStampIndex[11] = GetCfgTimeStampIndex("TRAINEDVARS_AUTOID");
                        // The added and deleted entries are passed with the singular TRAINEDVAR
                        // prefix, exactly as written, unlike the plural prefix of the fields
                        // above.
                        m_arrTrainedVarsCfgTimeStampIndex[12] = GetCfgTimeStampIndex("TRAINEDVAR_ADDED");
                        m_arrTrainedVarsCfgTimeStampIndex[13] = GetCfgTimeStampIndex("TRAINEDVAR_DELETED");
                        

                        // Set last, after all slots are filled. If an assignment throws, for
                        // example because the array holds fewer than 14 elements, the flag stays
                        // false. The next call then repeats every lookup and overwrites the slots
                        // already set.
                        m_bTrainedVarsSchemaInitialized = true;
                    }
                }
                catch (Exception ex)
                {
                    strErrGenericMessage = ex.Message + "\r\n" + ex.StackTrace;
                }
                if (strErrGenericMessage.Length > 0)
                {
                    strErrGenericMessage = strErrGenericMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                }
                // Empty on success; otherwise it carries the message, stack trace and routine
                // line, in the same layout as the other schema methods.
                return strErrGenericMessage;
            }
        }

        /// <summary>
        /// Same caching for training objects, over forty fields from the name through the added and
        /// deleted markers.
        /// </summary>
        public static string InitializeTrainingObjectsSchema()
        {
            
            {
                string strErrGenericMessage = "";


                // initialize Cfg Time Stamps - need to know where each one is since they are stored in an array
                try
                {
                    // Skipped once a previous pass has filled all forty slots and set the flag.
                    if (!m_bTrainingObjectsSchemaInitialized)
                    {

                      
                        // Slots 0 to 39 follow the order of this list, so
                        // m_arrTrainingObjectsCfgTimeStampIndex needs at least 40 elements. A
                        // shorter array raises IndexOutOfRangeException, which is returned as text
                        // and leaves the flag false.
                        m_arrTrainingObjectsCfgTimeStampIndex[0] = GetCfgTimeStampIndex("TRAININGOBJECTS_NAME");
                        m_arrTrainingObjectsCfgTimeStampIndex[1] = GetCfgTimeStampIndex("TRAININGOBJECTS_DESCRIPTION");
                        m_arrTrainingObjectsCfgTimeStampIndex[2] = GetCfgTimeStampIndex("TRAININGOBJECTS_STATUS");
                        m_arrTrainingObjectsCfgTimeStampIndex[3] = GetCfgTimeStampIndex("TRAININGOBJECTS_MID");
                        m_arrTrainingObjectsCfgTimeStampIndex[4] = GetCfgTimeStampIndex("TRAININGOBJECTS_DCRUNID");
                        m_arrTrainingObjectsCfgTimeStampIndex[5] = GetCfgTimeStampIndex("TRAININGOBJECTS_NNTYPE");
                        m_arrTrainingObjectsCfgTimeStampIndex[6] = GetCfgTimeStampIndex("TRAININGOBJECTS_NUMBEROFLAYERS");
                        m_arrTrainingObjectsCfgTimeStampIndex[7] = GetCfgTimeStampIndex("TRAININGOBJECTS_LEARNINGRATE");
                        m_arrTrainingObjectsCfgTimeStampIndex[8] = GetCfgTimeStampIndex("TRAININGOBJECTS_NUMBEROFEPOCHS");
                        m_arrTrainingObjectsCfgTimeStampIndex[9] = GetCfgTimeStampIndex("TRAININGOBJECTS_TRAININGSETFRACTION");
                        m_arrTrainingObjectsCfgTimeStampIndex[10] = GetCfgTimeStampIndex("TRAININGOBJECTS_STARTOPTION");                     
                        m_arrTrainingObjectsCfgTimeStampIndex[11] = GetCfgTimeStampIndex("TRAININGOBJECTS_PARALLELCALCULATIONS");
                        m_arrTrainingObjectsCfgTimeStampIndex[12] = GetCfgTimeStampIndex("TRAININGOBJECTS_ADAPTIVELEARNINGRATE");
                        m_arrTrainingObjectsCfgTimeStampIndex[13] = GetCfgTimeStampIndex("TRAININGOBJECTS_BATCHSIZE");
                        m_arrTrainingObjectsCfgTimeStampIndex[14] = GetCfgTimeStampIndex("TRAININGOBJECTS_DECAYRATE");
                        m_arrTrainingObjectsCfgTimeStampIndex[15] = GetCfgTimeStampIndex("TRAININGOBJECTS_METHOD");
                        m_arrTrainingObjectsCfgTimeStampIndex[16] = GetCfgTimeStampIndex("TRAININGOBJECTS_CYCLES");
                        m_arrTrainingObjectsCfgTimeStampIndex[17] = GetCfgTimeStampIndex("TRAININGOBJECTS_MOMENTUM");
                        m_arrTrainingObjectsCfgTimeStampIndex[18] = GetCfgTimeStampIndex("TRAININGOBJECTS_LRMULTIPLIER");
                        m_arrTrainingObjectsCfgTimeStampIndex[19] = GetCfgTimeStampIndex("TRAININGOBJECTS_FITTYPE");
                        m_arrTrainingObjectsCfgTimeStampIndex[20] = GetCfgTimeStampIndex("TRAININGOBJECTS_FITSCALE");
                        m_arrTrainingObjectsCfgTimeStampIndex[21] = GetCfgTimeStampIndex("TRAININGOBJECTS_HUBERDELTA");
                        m_arrTrainingObjectsCfgTimeStampIndex[22] = GetCfgTimeStampIndex("TRAININGOBJECTS_ADAMBETA1");
                        m_arrTrainingObjectsCfgTimeStampIndex[23] = GetCfgTimeStampIndex("TRAININGOBJECTS_ADAMBETA2");
                        m_arrTrainingObjectsCfgTimeStampIndex[24] = GetCfgTimeStampIndex("TRAININGOBJECTS_ADAMEPS");
                        m_arrTrainingObjectsCfgTimeStampIndex[25] = GetCfgTimeStampIndex("TRAININGOBJECTS_DELETETEMPORARYFILES");
                        m_arrTrainingObjectsCfgTimeStampIndex[26] = GetCfgTimeStampIndex("TRAININGOBJECTS_RRSTOP");
                        m_arrTrainingObjectsCfgTimeStampIndex[27] = GetCfgTimeStampIndex("TRAININGOBJECTS_NUMBEROFSTOPSTOTERMINATE");
                        m_arrTrainingObjectsCfgTimeStampIndex[28] = GetCfgTimeStampIndex("TRAININGOBJECTS_SHUFFLETRAININGSETONEACHPASS");
                        m_arrTrainingObjectsCfgTimeStampIndex[29] = GetCfgTimeStampIndex("TRAININGOBJECTS_VIPTRIALS");
                        m_arrTrainingObjectsCfgTimeStampIndex[30] = GetCfgTimeStampIndex("TRAININGOBJECTS_CALCULATORNAME");
                        m_arrTrainingObjectsCfgTimeStampIndex[31] = GetCfgTimeStampIndex("TRAININGOBJECTS_FNNFILENAME");
                        m_arrTrainingObjectsCfgTimeStampIndex[32] = GetCfgTimeStampIndex("TRAININGOBJECTS_DEPLOYMENTTIME");
                        m_arrTrainingObjectsCfgTimeStampIndex[33] = GetCfgTimeStampIndex("TRAININGOBJECTS_MISCELLANEOUS");
                        m_arrTrainingObjectsCfgTimeStampIndex[34] = GetCfgTimeStampIndex("TRAININGOBJECTS_VALIDWEIGHT");
                        m_arrTrainingObjectsCfgTimeStampIndex[35] = GetCfgTimeStampIndex("TRAININGOBJECTS_NUMTRY");
                        m_arrTrainingObjectsCfgTimeStampIndex[36] = GetCfgTimeStampIndex("TRAININGOBJECTS_TRYCYCLE");
                        // AUTOID, then the singular-prefixed ADDED and DELETED keys, take the last
                        // three slots, 37 to 39, as in the other training tables.
                        m_arrTrainingObjectsCfgTimeStampIndex[37] = GetCfgTimeStampIndex("TRAININGOBJECTS_AUTOID");
                        m_arrTrainingObjectsCfgTimeStampIndex[38] = GetCfgTimeStampIndex("TRAININGOBJECT_ADDED");
                        m_arrTrainingObjectsCfgTimeStampIndex[39] = GetCfgTimeStampIndex("TRAININGOBJECT_DELETED");

                        // Reached only when all forty assignments succeed, so a partial fill is
                        // never marked complete.
                        m_bTrainingObjectsSchemaInitialized = true;
                    }
                }
                catch (Exception ex)
                {
                    strErrGenericMessage = ex.Message + "\r\n" + ex.StackTrace;
                }
                if (strErrGenericMessage.Length > 0)
                {
                    strErrGenericMessage = strErrGenericMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                }
                return strErrGenericMessage;
            }
        }

        /// <summary>
        /// Same caching for training object tags, filling sixteen slots.
        /// </summary>
        public static string InitializeTrainingObjTagsSchema()
        {
            
            {
                string strErrGenericMessage = "";
                

               try
                {
                    // Guarded like the other schema methods, so the sixteen lookups run only until
                    // one pass completes.
                    if (!m_bTrainingObjTagsSchemaInitialized)
                    {

                        // Slot 2 holds the TID field, slot 4 the VID field and slot 11 the owning
                        // training object id. Code using m_arrTrainingObjTagsCfgTimeStampIndex
                        // depends on these fixed positions.
                        m_arrTrainingObjTagsCfgTimeStampIndex[0] = GetCfgTimeStampIndex("TRAININGOBJTAGS_NAME");
                        m_arrTrainingObjTagsCfgTimeStampIndex[1] = GetCfgTimeStampIndex("TRAININGOBJTAGS_DESCRIPTION");
                        m_arrTrainingObjTagsCfgTimeStampIndex[2] = GetCfgTimeStampIndex("TRAININGOBJTAGS_TID");
                        m_arrTrainingObjTagsCfgTimeStampIndex[3] = GetCfgTimeStampIndex("TRAININGOBJTAGS_INCLUDE");
                        m_arrTrainingObjTagsCfgTimeStampIndex[4] = GetCfgTimeStampIndex("TRAININGOBJTAGS_VID");
                        m_arrTrainingObjTagsCfgTimeStampIndex[5] = GetCfgTimeStampIndex("TRAININGOBJTAGS_ISINDEPENDENT");
                        m_arrTrainingObjTagsCfgTimeStampIndex[6] = GetCfgTimeStampIndex("TRAININGOBJTAGS_CUSTOMVARNAME");
                        m_arrTrainingObjTagsCfgTimeStampIndex[7] = GetCfgTimeStampIndex("TRAININGOBJTAGS_CUSTOMVARUNITTYPE");
                        m_arrTrainingObjTagsCfgTimeStampIndex[8] = GetCfgTimeStampIndex("TRAININGOBJTAGS_CUSTOMVARPHYSICALTYPEDISPLAYNAME");
                        m_arrTrainingObjTagsCfgTimeStampIndex[9] = GetCfgTimeStampIndex("TRAININGOBJTAGS_CUSTOMVARUNITS");
                        m_arrTrainingObjTagsCfgTimeStampIndex[10] = GetCfgTimeStampIndex("TRAININGOBJTAGS_ISCUSTOMVAR");
                        m_arrTrainingObjTagsCfgTimeStampIndex[11] = GetCfgTimeStampIndex("TRAININGOBJTAGS_TRAININGOBJID");
                        m_arrTrainingObjTagsCfgTimeStampIndex[12] = GetCfgTimeStampIndex("TRAININGOBJTAGS_MISCELLANEOUS");
                        m_arrTrainingObjTagsCfgTimeStampIndex[13] = GetCfgTimeStampIndex("TRAININGOBJTAGS_AUTOID");
                        m_arrTrainingObjTagsCfgTimeStampIndex[14] = GetCfgTimeStampIndex("TRAININGOBJTAG_ADDED");
                        m_arrTrainingObjTagsCfgTimeStampIndex[15] = GetCfgTimeStampIndex("TRAININGOBJTAG_DELETED");

                        // Set only after slot 15 is filled; an exception before this line leaves
                        // the flag false so the next call retries all lookups.
                        m_bTrainingObjTagsSchemaInitialized = true;                        
                    }
                }
               
                catch (Exception ex)
                {
                    strErrGenericMessage = ex.Message + "\r\n" + ex.StackTrace;
                }
                if (strErrGenericMessage.Length > 0)
                {
                    strErrGenericMessage = strErrGenericMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                }
                return strErrGenericMessage;
            }
        }

        /// <summary>
        /// Same caching for training results, filling ten slots from the name through the deleted
        /// marker.
        /// </summary>
        public static string InitializeTrainingResultsSchema()
        {
            
            {
                string strErrGenericMessage = "";


               try
                {
                    if (!m_bTrainingResultsSchemaInitialized)
                    {
                                              
                        // Slot 0 is the name and slot 5 the owning training object id. The array
                        // must hold at least ten elements for the last assignment to succeed.
                        m_arrTrainingResultsCfgTimeStampIndex[0] = GetCfgTimeStampIndex("TRAININGRESULTS_NAME");
                        m_arrTrainingResultsCfgTimeStampIndex[1] = GetCfgTimeStampIndex("TRAININGRESULTS_DESCRIPTION");
                        m_arrTrainingResultsCfgTimeStampIndex[2] = GetCfgTimeStampIndex("TRAININGRESULTS_OVERALLSTATUS");
                        m_arrTrainingResultsCfgTimeStampIndex[3] = GetCfgTimeStampIndex("TRAININGRESULTS_CONVERGENCE");
                        m_arrTrainingResultsCfgTimeStampIndex[4] = GetCfgTimeStampIndex("TRAININGRESULTS_STATUSTEXT");
                        m_arrTrainingResultsCfgTimeStampIndex[5] = GetCfgTimeStampIndex("TRAININGRESULTS_TRAININGOBJID");
                        m_arrTrainingResultsCfgTimeStampIndex[6] = GetCfgTimeStampIndex("TRAININGRESULTS_MISCELLANEOUS");
                        m_arrTrainingResultsCfgTimeStampIndex[7] = GetCfgTimeStampIndex("TRAININGRESULTS_AUTOID");
                        m_arrTrainingResultsCfgTimeStampIndex[8] = GetCfgTimeStampIndex("TRAININGRESULT_ADDED");
                        m_arrTrainingResultsCfgTimeStampIndex[9] = GetCfgTimeStampIndex("TRAININGRESULT_DELETED");


                        // Marks the results indexes as cached only after every assignment has
                        // succeeded.
                        m_bTrainingResultsSchemaInitialized = true;                                               
                    }
                }
                catch (Exception ex)
                {
                    strErrGenericMessage = ex.Message + "\r\n" + ex.StackTrace;
                }
                if (strErrGenericMessage.Length > 0)
                {
                    strErrGenericMessage = strErrGenericMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                }
                return strErrGenericMessage;
            }
        }

        /// <summary>
        /// Flag-only initializer for the units schema. Like the display schema methods, it performs
        /// no lookups and returns an empty string unless something throws.
        /// </summary>
        public static string InitializeUnitsSchema()
        {
            
            {
                string strErrGenericMessage = "";

               try
                {
                    if (!m_bUnitsSchemaInitialized)
                    {
                        // Once true, later calls return at once with an empty string.
                        m_bUnitsSchemaInitialized = true;                       
                    }
                }
               
                catch (Exception ex)
                {
                    strErrGenericMessage = ex.Message + "\r\n" + ex.StackTrace;
                }
                if (strErrGenericMessage.Length > 0)
                {
                    strErrGenericMessage = strErrGenericMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                }
                return strErrGenericMessage;
            }
        }

        /// <summary>
        /// Flag-only initializer for the units types schema, following the same pattern as
        /// InitializeUnitsSchema.
        /// </summary>
        public static string InitializeUnitsTypesSchema()
        {

                        {
                string strErrGenericMessage = "";

               try
                {
                    if (!m_bUnitsTypesSchemaInitialized)
                    {
                        m_bUnitsTypesSchemaInitialized = true;                        
                    }
                }
               
                catch (Exception ex)
                {
                    strErrGenericMessage = ex.Message + "\r\n" + ex.StackTrace;
                }
                if (strErrGenericMessage.Length > 0)
                {
                    strErrGenericMessage = strErrGenericMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                }
                // Empty on success; otherwise the message, stack trace and routine line naming
                // InitializeUnitsTypesSchema.
                return strErrGenericMessage;
            }
        }
    }
}
