/*
 * Keeps an in-memory cache of training-object records loaded from a DataTable, one TrainingObject
 * per row, reachable both by the row's AutoID and by its upper-cased full name. SetTrainingObjects
 * is the loading path: it copies only the columns flagged in its change array and blanks the
 * matching cached order strings in the inherited m_arrOrder. On a full reload it marks every
 * record as not updated, sets the flag again for each row it sees, and then drops the rest.
 * GetOrderEx, GetProp, SetProp, ValidateVarName, GetProjectDataRecord, GetDefaultName and
 * NameExists only read the two dictionaries, which must stay in step with each other and with the
 * cached order lists. Most methods return an error string ending in a routine name;
 * ClearDictionary, DelDanglingVars, InitUpdateFlag and NameExists throw instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Data;
using System.Xml.Xsl;
using System.IO.Compression;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using System.CodeDom;
using System.Security;
using System.ComponentModel;
using System.Management;
using System.Data.SqlClient;
using Microsoft.Win32;

namespace WelraRel
{
    /// <summary>
    /// Group of TrainingObject records that supplies ordered ID lists through the inherited order
    /// array and hands out single records through IProjectDataRecordGroup.
    /// </summary>
    public class TrainingObjectsGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        /// <summary>
        /// Main store, keyed by the AutoID column value as a string. Every ID in a cached order
        /// string is looked up here directly, so a stale ID makes GetOrderEx fail.
        /// </summary>
        public Dictionary<string, TrainingObject> dicTrainingObject;
        /// <summary>
        /// Name index: upper-cased GetVarFullName() of a record mapped to that record's AutoID key.
        /// SetTrainingObjects and DelDanglingVars keep it in step with dicTrainingObject.
        /// </summary>
        public Dictionary<string, string> dicTrainingObjectByName;

        /// <summary>
        /// Starts with empty dictionaries and an order array whose entries are all invalidated.
        /// </summary>
        public TrainingObjectsGroup()
        {
            // Sized to 84 slots. Every index that AOLSystemHelper.GetOrderIndex returns for this
            // class must be below 84, or the assignments in SetTrainingObjects throw.
            m_arrOrder = new String[84];
            InvalidateOrder();
            dicTrainingObject = new Dictionary<string, TrainingObject>();
            dicTrainingObjectByName = new Dictionary<string, string>();
        }

        /// <summary>
        /// Applies the rows of rs to the cache. arrChanged is read at indexes 0 to 39, so it must
        /// have at least 40 entries. Entries 0–37 select which columns are copied; 38 and 39
        /// request a reset of all cached order, and 39 also requests a full reload that deletes
        /// records absent from rs. Returns an empty string on success, or the exception text plus
        /// routine name on failure. Rows applied before a failure stay in the cache.
        /// </summary>
        public String SetTrainingObjects //SetTrainingObjects
            (
            DataTable rs,
            bool[] arrChanged
            )
 //purpose: to put all rows of recordset to a dictionary where key is the row's AutoID field; value is a TrainingObject holding the row's column values.
 //input: rs
 //output: seStrError for non exception error only
 //
 //************  code start  ************
 {
            String seStrError = "";
            TrainingObject xTrainingObject;
            String sKey;
            bool bNewRec;
            short I;
            // Collects each row's AutoID key in table order. After the loop this becomes the
            // semicolon-joined ID list stored in the order array.
            List<string> lstIDNew = new List<string>();
            try
            {
                // An out-of-range index here, for example when arrChanged is shorter than 40
                // entries, is caught below and returned as an error, not thrown.
                if (arrChanged[38] || arrChanged[39])
                {
                    InvalidateOrder();
                }
                // A full reload clears every record's Updated flag before any row is applied. Only
                // rows present in rs set it back to true, which lets DelDanglingVars find the
                // records that disappeared.
                if (arrChanged[39])
                {
                    InitUpdateFlag();
                }
                // With no rows, nothing is copied. On a full reload every record still has Updated
                // false, so DelDanglingVars removes all of them. Without flag 39 the dictionaries
                // are left unchanged.
                if (rs.Rows.Count == 0)
                {
                    InvalidateOrder();
                    if (arrChanged[39])
                    {
                        DelDanglingVars();
                    }
                    // Jumps past the loop and the catch block. The error string is still empty, so
                    // the method returns success.
                    goto SubExit;
                }
                
                // Each changed column blanks the cached order string at that column's slot, since
                // the values that order was built from may have changed. Indexes 0–37 map to the
                // columns in the order written here, from Name to AutoID. The same indexes pick
                // the fields copied in the row loop, so both lists must keep the same mapping.
                if (arrChanged[0])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "Name")] = "";
                }
                if (arrChanged[1])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "Description")] = "";
                }
                if (arrChanged[2])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "Status")] = "";
                }
                if (arrChanged[3])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "MID")] = "";
                }
                if (arrChanged[4])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "DCRunID")] = "";
                }
                if (arrChanged[5])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "NNType")] = "";
                }
                if (arrChanged[6])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "NumberOfLayers")] = "";
                }
                if (arrChanged[7])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "LearningRate")] = "";
                }
                if (arrChanged[8])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "NumberOfEpochs")] = "";
                }
                if (arrChanged[9])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "TrainingSetFraction")] = "";
                }
                if (arrChanged[10])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "StartOption")] = "";
                }
                if (arrChanged[11])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "ParallelCalculations")] = "";
                }
                if (arrChanged[12])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "AdaptiveLearningRate")] = "";
                }
                if (arrChanged[13])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "BatchSize")] = "";
                }
                if (arrChanged[14])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "DecayRate")] = "";
                }
                if (arrChanged[15])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "Method")] = "";
                }
                if (arrChanged[16])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "Cycles")] = "";
                }
                if (arrChanged[17])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "Momentum")] = "";
                }
                if (arrChanged[18])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "LRMultiplier")] = "";
                }
                if (arrChanged[19])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "FitType")] = "";
                }
                if (arrChanged[20])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "FitScale")] = "";
                }
                if (arrChanged[21])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "HuberDelta")] = "";
                }
                if (arrChanged[22])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "AdamBeta1")] = "";
                }
                if (arrChanged[23])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "AdamBeta2")] = "";
                }
                if (arrChanged[24])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "AdamEps")] = "";
                }
                if (arrChanged[25])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "DeleteTemporaryFiles")] = "";
                }
                if (arrChanged[26])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "RRStop")] = "";
                }
                if (arrChanged[27])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "NumberOfStopsToTerminate")] = "";
                }
                if (arrChanged[28])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "ShuffleTrainingSetOnEachPass")] = "";
                }
                if (arrChanged[29])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "VIPTrials")] = "";
                }
                if (arrChanged[30])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "CalculatorName")] = "";
                }
                if (arrChanged[31])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "FnnFileName")] = "";
                }
                if (arrChanged[32])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "DeploymentTime")] = "";
                }
                if (arrChanged[33])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "Miscellaneous")] = "";
                }
                if (arrChanged[34])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "ValidWeight")] = "";
                }
                if (arrChanged[35])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "NumTry")] = "";
                }
                if (arrChanged[36])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "TryCycle")] = "";
                }
                if (arrChanged[37])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjects", "AutoID")] = "";
                }
                // For each row, an existing record with the same AutoID is updated in place;
                // otherwise a new one is created and added before any field is set.
                foreach (DataRow dr in rs.Rows)
                {
                    bNewRec = false;
                    // ToString on the column gives the dictionary key. A DBNull AutoID yields an
                    // empty-string key.
                    sKey = dr["AutoID"].ToString();
                    if (dicTrainingObject.ContainsKey(sKey))
                    {
                        xTrainingObject = dicTrainingObject[sKey];
                    }
                    else 
                    {
                        xTrainingObject = new TrainingObject();
                        dicTrainingObject.Add(sKey, xTrainingObject);
                        // Marks a record created by this call. Such a record has no entry in the
                        // name index yet, so it must be added there after its fields are set even
                        // when the Name column is not flagged.
                        bNewRec = true;
                    }
                    // Marks the record as present in this load, so DelDanglingVars keeps it.
                    xTrainingObject.Updated = true;
                    
                    if (arrChanged[0])
                    {
                        // The name-index key is taken from the record's current full name. The old
                        // key must therefore be removed before Name is overwritten, or it could no
                        // longer be found. A new record is skipped because it has no key yet.
                        if (!bNewRec) dicTrainingObjectByName.Remove(xTrainingObject.GetVarFullName().ToUpper());
                        // Column values are stored as the raw objects from the row, DBNull
                        // included. The matching "...UserEntered" column is unboxed to bool, which
                        // throws InvalidCastException if it holds DBNull; that ends the load with
                        // an error.
                        xTrainingObject.Name.TheValue = dr["Name"];
                        xTrainingObject.Name.IsUserEntered = (bool)dr["NameUserEntered"];
                    }
                    if (arrChanged[1])
                    {
                        xTrainingObject.Description.TheValue = dr["Description"];
                        xTrainingObject.Description.IsUserEntered = (bool)dr["DescriptionUserEntered"];
                    }
                    if (arrChanged[2])
                    {
                        // Status, MID and AutoID are parsed to int, not stored as raw objects. A
                        // value such as 12 becomes 12. A DBNull value turns into an empty string,
                        // int.Parse throws FormatException, and the load ends with an error.
                        xTrainingObject.Status = int.Parse(dr["Status"].ToString());
                    }
                    if (arrChanged[3])
                    {
                        // The MID column is stored in MIDB, which GetOrderEx compares against its
                        // MFilter argument.
                        xTrainingObject.MIDB = int.Parse(dr["MID"].ToString());
                    }
                    if (arrChanged[4])
                    {
                        xTrainingObject.DCRunID.TheValue = dr["DCRunID"];
                        xTrainingObject.DCRunID.IsUserEntered = (bool)dr["DCRunIDUserEntered"];
                    }
                    if (arrChanged[5])
                    {
                        xTrainingObject.NNType.TheValue = dr["NNType"];
                        xTrainingObject.NNType.IsUserEntered = (bool)dr["NNTypeUserEntered"];
                    }
                    if (arrChanged[6])
                    {
                        xTrainingObject.NumberOfLayers.TheValue = dr["NumberOfLayers"];
                        xTrainingObject.NumberOfLayers.IsUserEntered = (bool)dr["NumberOfLayersUserEntered"];
                    }
                    if (arrChanged[7])
                    {
                        xTrainingObject.LearningRate.TheValue = dr["LearningRate"];
                        xTrainingObject.LearningRate.IsUserEntered = (bool)dr["LearningRateUserEntered"];
                    }
                    if (arrChanged[8])
                    {
                        xTrainingObject.NumberOfEpochs.TheValue = dr["NumberOfEpochs"];
                        xTrainingObject.NumberOfEpochs.IsUserEntered = (bool)dr["NumberOfEpochsUserEntered"];
                    }
                    if (arrChanged[9])
                    {
                        xTrainingObject.TrainingSetFraction.TheValue = dr["TrainingSetFraction"];
                        xTrainingObject.TrainingSetFraction.IsUserEntered = (bool)dr["TrainingSetFractionUserEntered"];
                    }
                    if (arrChanged[10])
                    {
                        xTrainingObject.StartOption.TheValue = dr["StartOption"];
                        xTrainingObject.StartOption.IsUserEntered = (bool)dr["StartOptionUserEntered"];
                    }
                    if (arrChanged[11])
                    {
                        xTrainingObject.ParallelCalculations.TheValue = dr["ParallelCalculations"];
                        xTrainingObject.ParallelCalculations.IsUserEntered = (bool)dr["ParallelCalculationsUserEntered"];
                    }
                    if (arrChanged[12])
                    {
                        xTrainingObject.AdaptiveLearningRate.TheValue = dr["AdaptiveLearningRate"];
                        xTrainingObject.AdaptiveLearningRate.IsUserEntered = (bool)dr["AdaptiveLearningRateUserEntered"];
                    }
                    if (arrChanged[13])
                    {
                        xTrainingObject.BatchSize.TheValue = dr["BatchSize"];
                        xTrainingObject.BatchSize.IsUserEntered = (bool)dr["BatchSizeUserEntered"];
                    }
                    if (arrChanged[14])
                    {
                        xTrainingObject.DecayRate.TheValue = dr["DecayRate"];
                        xTrainingObject.DecayRate.IsUserEntered = (bool)dr["DecayRateUserEntered"];
                    }
                    if (arrChanged[15])
                    {
                        xTrainingObject.Method.TheValue = dr["Method"];
                        xTrainingObject.Method.IsUserEntered = (bool)dr["MethodUserEntered"];
                    }
                    if (arrChanged[16])
                    {
                        xTrainingObject.Cycles.TheValue = dr["Cycles"];
                        xTrainingObject.Cycles.IsUserEntered = (bool)dr["CyclesUserEntered"];
                    }
                    if (arrChanged[17])
                    {
                        xTrainingObject.Momentum.TheValue = dr["Momentum"];
                        xTrainingObject.Momentum.IsUserEntered = (bool)dr["MomentumUserEntered"];
                    }
                    if (arrChanged[18])
                    {
                        xTrainingObject.LRMultiplier.TheValue = dr["LRMultiplier"];
                        xTrainingObject.LRMultiplier.IsUserEntered = (bool)dr["LRMultiplierUserEntered"];
                    }
                    if (arrChanged[19])
                    {
                        xTrainingObject.FitType.TheValue = dr["FitType"];
                        xTrainingObject.FitType.IsUserEntered = (bool)dr["FitTypeUserEntered"];
                    }
                    if (arrChanged[20])
                    {
                        xTrainingObject.FitScale.TheValue = dr["FitScale"];
                        xTrainingObject.FitScale.IsUserEntered = (bool)dr["FitScaleUserEntered"];
                    }
                    if (arrChanged[21])
                    {
                        xTrainingObject.HuberDelta.TheValue = dr["HuberDelta"];
                        xTrainingObject.HuberDelta.IsUserEntered = (bool)dr["HuberDeltaUserEntered"];
                    }
                    if (arrChanged[22])
                    {
                        xTrainingObject.AdamBeta1.TheValue = dr["AdamBeta1"];
                        xTrainingObject.AdamBeta1.IsUserEntered = (bool)dr["AdamBeta1UserEntered"];
                    }
                    if (arrChanged[23])
                    {
                        xTrainingObject.AdamBeta2.TheValue = dr["AdamBeta2"];
                        xTrainingObject.AdamBeta2.IsUserEntered = (bool)dr["AdamBeta2UserEntered"];
                    }
                    if (arrChanged[24])
                    {
                        xTrainingObject.AdamEps.TheValue = dr["AdamEps"];
                        xTrainingObject.AdamEps.IsUserEntered = (bool)dr["AdamEpsUserEntered"];
                    }
                    if (arrChanged[25])
                    {
                        xTrainingObject.DeleteTemporaryFiles.TheValue = dr["DeleteTemporaryFiles"];
                        xTrainingObject.DeleteTemporaryFiles.IsUserEntered = (bool)dr["DeleteTemporaryFilesUserEntered"];
                    }
                    if (arrChanged[26])
                    {
                        xTrainingObject.RRStop.TheValue = dr["RRStop"];
                        xTrainingObject.RRStop.IsUserEntered = (bool)dr["RRStopUserEntered"];
                    }
                    if (arrChanged[27])
                    {
                        xTrainingObject.NumberOfStopsToTerminate.TheValue = dr["NumberOfStopsToTerminate"];
                        xTrainingObject.NumberOfStopsToTerminate.IsUserEntered = (bool)dr["NumberOfStopsToTerminateUserEntered"];
                    }
                    if (arrChanged[28])
                    {
                        xTrainingObject.ShuffleTrainingSetOnEachPass.TheValue = dr["ShuffleTrainingSetOnEachPass"];
                        xTrainingObject.ShuffleTrainingSetOnEachPass.IsUserEntered = (bool)dr["ShuffleTrainingSetOnEachPassUserEntered"];
                    }
                    if (arrChanged[29])
                    {
                        xTrainingObject.VIPTrials.TheValue = dr["VIPTrials"];
                        xTrainingObject.VIPTrials.IsUserEntered = (bool)dr["VIPTrialsUserEntered"];
                    }
                    if (arrChanged[30])
                    {
                        xTrainingObject.CalculatorName.TheValue = dr["CalculatorName"];
                        xTrainingObject.CalculatorName.IsUserEntered = (bool)dr["CalculatorNameUserEntered"];
                    }
                    if (arrChanged[31])
                    {
                        xTrainingObject.FnnFileName.TheValue = dr["FnnFileName"];
                        xTrainingObject.FnnFileName.IsUserEntered = (bool)dr["FnnFileNameUserEntered"];
                    }
                    if (arrChanged[32])
                    {
                        xTrainingObject.DeploymentTime.TheValue = dr["DeploymentTime"];
                        xTrainingObject.DeploymentTime.IsUserEntered = (bool)dr["DeploymentTimeUserEntered"];
                    }
                    if (arrChanged[33])
                    {
                        xTrainingObject.Miscellaneous.TheValue = dr["Miscellaneous"];
                        xTrainingObject.Miscellaneous.IsUserEntered = (bool)dr["MiscellaneousUserEntered"];
                    }
                    if (arrChanged[34])
                    {
                        xTrainingObject.ValidWeight.TheValue = dr["ValidWeight"];
                        xTrainingObject.ValidWeight.IsUserEntered = (bool)dr["ValidWeightUserEntered"];
                    }
                    if (arrChanged[35])
                    {
                        xTrainingObject.NumTry.TheValue = dr["NumTry"];
                        xTrainingObject.NumTry.IsUserEntered = (bool)dr["NumTryUserEntered"];
                    }
                    if (arrChanged[36])
                    {
                        xTrainingObject.TryCycle.TheValue = dr["TryCycle"];
                        xTrainingObject.TryCycle.IsUserEntered = (bool)dr["TryCycleUserEntered"];
                    }
                    if (arrChanged[37])
                    {
                        // The AutoID column is copied to the record as an int, parsed from the
                        // same string already used as the dictionary key.
                        xTrainingObject.AutoID = int.Parse(dr["AutoID"].ToString());
                    }
                    if (bNewRec || arrChanged[0])
                    {
                        // New records, and records whose name changed, go into the name index,
                        // keyed by the upper-cased full name. Add throws if that key is already
                        // present, and the load stops with an error. Rows before that one stay
                        // applied.
                        dicTrainingObjectByName.Add(xTrainingObject.GetVarFullName().ToUpper(), sKey);
                    }
                    // Recorded only after the record and its name entry are in place, so a row
                    // that fails mid-way is not listed.
                    lstIDNew.Add(sKey);
                }
                // This slot receives the full ID list in row order, replacing whatever was cached
                // there.
                I = AOLSystemHelper.GetOrderIndex("Variables", "Name");
                if (lstIDNew.Count > 0)
                {
                    // For example, rows with AutoID 5, 2 and 9 store 5, 2 and 9 joined by
                    // AOLConstants.StringSemicolon, in that order. GetOrderEx later splits this
                    // back with AOLConstants.CharArraySemicolon.
                    m_arrOrder[I] = string.Join(AOLConstants.StringSemicolon, lstIDNew);
                }
                else
                {
                    m_arrOrder[I] = "";
                }
                // Runs only after every row has set its Updated flag, so only records missing from
                // rs are removed.
                if (arrChanged[39])
                {
                    DelDanglingVars();
                }
            }
            catch (Exception exp)
            {
                // Errors are returned, not rethrown. This includes the exceptions DelDanglingVars
                // and InitUpdateFlag throw. Changes made before the failure are not undone.
                seStrError = exp.Message + "\r\n" + exp.StackTrace;
            }
        // Shared exit for success, the empty-table jump and the catch. The temporary ID list is
        // released here on every path.
        SubExit:
            if (lstIDNew != null)
            {
                lstIDNew.Clear();
                lstIDNew = null;
            }
            if (seStrError.Length > 0)
            {
                // Any non-empty error gets the class and method name appended, so the caller sees
                // where it arose. The same suffix is built in the other methods below.
                seStrError = seStrError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return seStrError;
        }//SetTrainingObjects
 //************  code end  ************

        #region IDisposable & Finalizer & Related methods
        private bool m_Disposed = false;

        /// <summary>
        /// Public dispose entry. Exceptions from the inner Dispose(true) are caught here, so this
        /// method does not throw.
        /// </summary>
        public void Dispose()
        //SUB:Dispose
 //purpose: It cleans up managed resources.
 //
 //************  code start  ************
        {
            string sErrorText = "";
            try
            {
                // Passing true lets the inner method clear the dictionaries. GC.SuppressFinalize
                // then keeps the finalizer from calling Dispose(false) later.
                this.Dispose(true);

                // This object will be cleaned up by the Dispose method.
                GC.SuppressFinalize(this);
            }
            catch
            (Exception exp)
            {
                sErrorText = exp.Message + "\r\n" + exp.StackTrace;
            }
            if (sErrorText.Length > 0)
            {
                sErrorText = sErrorText + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }//SUB:Dispose
        //************  code end  ************


        protected virtual void Dispose(bool bIsdisposing)
 //purpose: called by Dispose() with an explicit call and Finalize with an implict call.
 //
 //input: bIsdisposing: True means finalize is not called yet.
 //
 //************  code start  ************
        {
            // Repeated calls do nothing once the object is marked disposed, so calling Dispose
            // twice is harmless.
            if (m_Disposed)
            {
                return;
            }

            // Only an explicit Dispose touches the dictionaries. On the finalizer path other
            // managed objects may already have been finalized, so they are left alone.
            if (bIsdisposing)
            {
                // Current class does object disposing for the objects created in this class.
                dicTrainingObject.Clear();
                dicTrainingObjectByName.Clear();
            }
            // Set on both paths, which makes the finalizer a no-op after an explicit Dispose.
            m_Disposed = true;

        }//Dispose
 //************  code end  ************


        ~TrainingObjectsGroup()
 //purpose: Call it when GC invokes destructor.
 //
 //************  code start  ************
        {
            // Called only if Dispose() did not run first, because Dispose() suppresses
            // finalization.
            Dispose(false);
        }//Finalize
        #endregion IDisposable & Finalizer & Related methods

        /// <summary>
        /// Empties both dictionaries but leaves the order array alone; ClearCache also resets the
        /// order.
        /// </summary>
        public void ClearDictionary //ClearDictionary
            ()
 //purpose: clear the dictionaries.
 //
 //************  code start  ************
        {
            string sErrorText = "";
            try
            {
                dicTrainingObject.Clear();
                dicTrainingObjectByName.Clear();
            }
            catch
            (Exception exp)
            {
                sErrorText = exp.Message + "\r\n" + exp.StackTrace;
               
            }
            if (sErrorText.Length > 0)
            {
                sErrorText = sErrorText + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // Unlike the string-returning methods, a failure here is rethrown with the routine
                // name attached.
                throw (new Exception(sErrorText));
            }
        }//ClearDictionary
 //************  code end  ************

        public void ClearCache //ClearCache
            ()
 //************  code start  ************
        {
            // Order is invalidated first because cached order strings hold dictionary keys.
            // GetOrderEx would fail on any ID that no longer exists once the dictionaries are
            // emptied.
            InvalidateOrder();
            ClearDictionary();
        }//ClearCache
 //************  code end  ************

        public String GetOrderEx //GetOrderEx
            (
            Int16 iOrderIndex,
            Int32 MFilter,
            String sFilter,
            out String sIDs
            ) //get all order where MID and name match the corresponding filters
 //purpose: get all order in which MID equals MFilter (0 means any) and name matches sFilter.
 //
 //output: sIDs, seStrError for non exception error only
 //
 //************  code start  ************
        {
            // Returns in sIDs the cached ID list for iOrderIndex, reduced to records whose MIDB
            // equals MFilter (0 accepts every MID) and whose Name matches sFilter. The list keeps
            // the cached order.
            string seStrError = "";
            string sFilterTemp;
            string[] arrVarIDs;
            List<string> lstIDMatched = null;
            TrainingObject xTrainingObject;
            sIDs = "";
            try
            {
                // Turns the user's filter into the pattern that IsVarNamesMatchFilter expects. If
                // the conversion reports an error, the method returns it with sIDs still empty.
                seStrError = StringUtils.FilterToPattern(sFilter, out sFilterTemp);
                if (seStrError.Length > 0)
                {
                    goto SubExit;
                }
                // GetOrder is inherited and reads the order array. An empty result is reported as
                // VariableListNotFound, not as an empty match list.
                sIDs = GetOrder(iOrderIndex);
                if (sIDs.Length == 0)
                {
                    seStrError = AOLLocalization.Properties.Resources.VariableListNotFound;
                    goto SubExit;
                }
                // Each ID is used as a dictionary key directly. An ID missing from
                // dicTrainingObject throws KeyNotFoundException, and the catch returns an error
                // while sIDs still holds the unfiltered list. Callers must check the returned
                // string before using sIDs.
                arrVarIDs = sIDs.Split(AOLConstants.CharArraySemicolon);
                lstIDMatched = new List<string>();
                for (int I = 0; I < arrVarIDs.Length; I++)
                {
                    xTrainingObject = dicTrainingObject[arrVarIDs[I]];
                    // For example, with cached order 3;7;8 and MFilter 2, where records 7 and 8
                    // have MIDB 2 and only 8's name matches, sIDs becomes 8.
                    if (MFilter == 0 || xTrainingObject.MIDB == MFilter)
                    {
                        if (StringUtils.IsVarNamesMatchFilter(xTrainingObject.Name.GetStringValue(), sFilterTemp))
                        {
                            lstIDMatched.Add(arrVarIDs[I]);
                        }
                    }
                }
                // No match is not an error: sIDs is empty and the returned string is empty.
                if (lstIDMatched.Count > 0)
                {
                    sIDs = String.Join(AOLConstants.StringSemicolon, lstIDMatched);
                }
                else
                {
                    sIDs = "";
                }
            }
            catch (Exception exp)
            {
                seStrError = exp.Message + "\r\n" + exp.StackTrace;
            }

        SubExit:
            if (lstIDMatched != null)
            {
                lstIDMatched.Clear();
                lstIDMatched = null;
            }
            if (seStrError.Length > 0)
            {
                seStrError = seStrError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return seStrError;
        }//GetOrderEx
 //************  code end  ************

        public String GetProp 
            (
            String sID,
            String sPropertyName,
            out Object xObj
            )
        {
            // Passes a property read through to the record with ID sID. xObj stays null if the ID
            // is unknown or the record reports an error.
            string seStrError = "";
            xObj = null;
            try
            {
                if (!dicTrainingObject.ContainsKey(sID))
                {
                    seStrError = string.Format(AOLLocalization.Properties.Resources.IDNotRecognized, sID);
                    goto SubExit;
                }
                // The record's own error string is returned with this method's routine name
                // appended in SubExit.
                seStrError = dicTrainingObject[sID].GetProp(sPropertyName, out xObj);
            }
            catch (Exception exp)
            {
                seStrError = exp.Message + "\r\n" + exp.StackTrace;
            }
        SubExit:
            if (seStrError.Length > 0)
            {
                seStrError = seStrError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return seStrError;
        }


        public String SetProp
            (
            String sID,
            String sPropertyName,
            Object xObj
            )
        {
            // Passes a property write through to the record with ID sID. An unknown ID changes
            // nothing and returns IDNotRecognized.
            String seStrError = "";
            try
            {
                if (!dicTrainingObject.ContainsKey(sID))
                {
                    seStrError = string.Format(AOLLocalization.Properties.Resources.IDNotRecognized, sID);
                    goto SubExit;
                }
                // Writes go to the TrainingObject only. dicTrainingObjectByName is not updated
                // here, so a name written this way is not reflected in the name index.
                seStrError = dicTrainingObject[sID].SetProp(sPropertyName, xObj);
            }
            catch (Exception exp)
            {
                seStrError = exp.Message + "\r\n" + exp.StackTrace;
            }
        SubExit:
            if (seStrError.Length > 0)
            {
                seStrError = seStrError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return seStrError;
        }//SetProp


        /// <summary>
        /// Checks that sName with MID iMID is a known record name. On success sNameOut holds the
        /// stored name in its stored casing.
        /// </summary>
        public String ValidateVarName //ValidateVarName
            (
            int iMID,
            String sName,
            out String sNameOut
            ) //Validate variable name and convert it to exactly company's style by replacing double quote character by its 2-letter replacement
 //purpose: validate variable full name.
 //
 //input: sName is what user enters.
 //output: seStrError for non exception error only;
 //
 //************  code start  ************
        {
            String seStrError = "";
            sNameOut = "";
            try
            {
                String sNameTemp;
                String sKey;
                string sID;
                // Quotes are replaced and the text upper-cased before the lookup, so the search
                // ignores case and uses the same quote encoding as the stored names.
                sNameTemp = sName.Replace("\"", AOLConstants.DoubleQuoteReplacement);
                sNameTemp = sNameTemp.ToUpper();
                // The lookup key is built by StringUtils.GetKey from the MID and the prepared
                // name. It is looked up in the same index that SetTrainingObjects fills from
                // GetVarFullName().ToUpper().
                sKey = StringUtils.GetKey(iMID.ToString(), sNameTemp);
                if (!dicTrainingObjectByName.ContainsKey(sKey))
                {
                    // The error message quotes the name exactly as the user entered it, not the
                    // prepared key.
                    seStrError = String.Format(
                    AOLLocalization.Properties.Resources.VariableNameIsInvalid,
                    sName);
                    goto SubExit;
                }
                sID = dicTrainingObjectByName[sKey];
                // For example, if the input to-1 finds a record stored as To-1, sNameOut is To-1.
                // The stored quote replacement is turned back into a double quote before it is
                // returned.
                sNameOut = dicTrainingObject[sID].Name.GetStringValue();
                sNameOut = sNameOut.Replace(AOLConstants.DoubleQuoteReplacement, "\"");
            }
            catch (Exception exp)
            {
                seStrError = exp.Message + "\r\n" + exp.StackTrace;
            }
        SubExit:
            if (seStrError.Length > 0)
            {
                seStrError = seStrError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return seStrError;
        }//ValidateVarName
 //************  code end  ************



        //====================================================================
        void DelDanglingVars() //DelDanglingVars
 //purpose: If the record is deleted in database, then the related items in dictionaries need to be removed.
 //
 //called by: SetTrainingObjects
 //
 //************  code start  ************
        {
            // Removes every record whose Updated flag is false, meaning it was not seen since
            // InitUpdateFlag ran, from both dictionaries.
            string sErrorText = "";
            List<string> lstIDs = null;
            List<string> lstPKeys = null;
            try
            {
                // An empty store needs no work and skips list allocation.
                if (dicTrainingObject.Count == 0)
                {
                    goto SubExit;
                }
                lstIDs = new List<string>();
                lstPKeys = new List<string>();
                // IDs and full names are collected first and removed in separate loops, because a
                // Dictionary cannot be changed while it is being enumerated.
                foreach (KeyValuePair<string, TrainingObject> kv in dicTrainingObject)
                {
                    TrainingObject xTrainingObject = kv.Value;
                    if (!xTrainingObject.Updated)
                    {
                        lstIDs.Add(kv.Key);
                        // The full name is read now, while the record still exists, so its
                        // name-index key can be removed after the record is gone.
                        lstPKeys.Add(xTrainingObject.GetVarFullName());
                    }
                }
                foreach (String sIDDel in lstIDs)
                {
                    dicTrainingObject.Remove(sIDDel);
                }
                foreach (String sPKeyDel in lstPKeys)
                {
                    // Upper-casing matches how SetTrainingObjects added the key. Removing a key
                    // that is absent does nothing.
                    dicTrainingObjectByName.Remove(sPKeyDel.ToUpper());
                }
            }
            catch (Exception exp)
            {
                sErrorText = exp.Message + "\r\n" + exp.StackTrace;
            }
        SubExit:
            if (lstIDs != null)
            {
                lstIDs.Clear();
                lstIDs = null;
            }
            if (lstPKeys != null)
            {
                lstPKeys.Clear();
                lstPKeys = null;
            }
            if (sErrorText.Length > 0)
            {
                sErrorText = sErrorText + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // Rethrown with the routine name. SetTrainingObjects catches it and turns it into
                // its returned error.
                throw (new Exception(sErrorText));
            }
        }//DelDanglingVars
 //************  code end  ************

        //====================================================================
        public void InitUpdateFlag() //InitUpdateFlag
 //purpose:  initiate dicTrainingObject item updated flag. 
 //
 //called by: SetTrainingObjects
 //
 //************  code start  ************
        {
            // Must run before rows are applied in a full reload. Records left false afterwards are
            // the ones DelDanglingVars deletes.
            string seStrError = "";
            try
            {
                foreach (TrainingObject xTrainingObject in dicTrainingObject.Values)
                {
                    xTrainingObject.Updated = false;
                }
            }

            catch (Exception exp)
            {
                seStrError = exp.Message + "\r\n" + exp.StackTrace;
            }

            if (seStrError.Length > 0)
            {
                seStrError = seStrError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // Rethrown like DelDanglingVars, and likewise caught by SetTrainingObjects.
                throw (new Exception(seStrError));
            }
        }//InitUpdateFlag
        //////'**************  code end  ****************


        public String GetProjectDataRecord //GetProjectDataRecord
           (
           String sKey,
           out IProjectDataRecord xPDR
           ) 
 //output:  seStrError for non exception error only
 //
 //************  code start  ************
        {
            // Hands out the record stored under AutoID key sKey through the IProjectDataRecord
            // interface. The returned object is the cached TrainingObject itself.
            string seStrError = "";
            xPDR = null;
            try
            {
                if (!dicTrainingObject.ContainsKey(sKey))
                {
                    // An unknown key leaves xPDR null and returns KeyNotRecognized.
                    seStrError = String.Format(AOLLocalization.Properties.Resources.KeyNotRecognized, sKey);
                    goto SubExit;
                }
                xPDR = dicTrainingObject[sKey];
            }
            catch (Exception exp)
            {
                seStrError = exp.Message + "\r\n" + exp.StackTrace;
            }
        SubExit:
            if (seStrError.Length > 0)
            {
                seStrError = seStrError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return seStrError;
        }//GetProjectDataRecord
 //************  code end  ************


        public String GetDefaultName(
            out String sDefaultName
            )
        {
            string seStrError = "";
            sDefaultName = "";
            try
            {
                // The existing names are passed as the name-index keys, which are upper-cased full
                // names, together with the prefix TO-. The result and any error come from
                // NameUtils.GetDefaultName.
                seStrError = NameUtils.GetDefaultName(this.dicTrainingObjectByName.Keys.ToList(), "TO-", out sDefaultName);
            }
            catch (Exception exp)
            {
                seStrError = exp.Message + "\r\n" + exp.StackTrace;
            }
            if (seStrError != "")
            {
                seStrError = seStrError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return seStrError;

        }

        /// <summary>
        /// Scans all records for a Name equal to sName, ignoring case with invariant-culture rules.
        /// It does not use the name index. An empty store or a null sName gives false.
        /// </summary>
        public Boolean NameExists
           (
           String sName
           )
        {
            string seStrError = "";
            Boolean bNameExists = false;
            try
            {
                foreach (var xTrainingObject in this.dicTrainingObject.Values)
                {
                    // Compares Name.GetStringValue() rather than the full name used as the
                    // name-index key. The scan stops at the first match.
                    if (xTrainingObject.Name.GetStringValue().Equals(sName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        bNameExists = true;
                        goto SubExit;
                    }
                }
            }
            catch (Exception exp)
            {
                seStrError = exp.Message + "\r\n" + exp.StackTrace;
            }
        SubExit:
            if (seStrError.Length > 0)
            {
                seStrError = seStrError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // Unlike most lookups here, failures are thrown, not returned, because the
                // method's return value is the bool answer.
                throw (new Exception(seStrError));
            }
            return bNameExists;
        }
    }
}
