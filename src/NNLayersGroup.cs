/*
 * Keeps an in-memory cache of NNLayer records keyed by AutoID string, with a second index from
 * upper-case full name to AutoID, plus per-column order strings from GroupWithOrder. SetNNLayers
 * merges a DataTable of layer rows into the cache. It can first mark every cached layer stale with
 * InitUpdateFlag, then marks each incoming row's layer as updated, and finally sweeps the unmarked
 * ones with DelDanglingNNLayers. GetOrderEx filters a stored ID list by a name pattern. GetProp,
 * SetProp and GetProjectDataRecord look a layer up by AutoID and delegate to it. Most methods
 * return an error string, while ClearDictionary, InitUpdateFlag and DelDanglingNNLayers throw.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Data.Common;
using System.Xml.XPath;
using System.Text.RegularExpressions;

namespace WelraRel
{
    /// <summary>
    /// The two dictionaries are kept in step: SetNNLayers adds a name entry for each new layer, and
    /// DelDanglingNNLayers removes both entries of a swept layer.
    /// </summary>
    public class NNLayersGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        #region Variables
        public Dictionary<string, NNLayer>  dicNNLayer;            // dictionary for caching all NNLayers
        public Dictionary<string, string>   dicNNLayerByName;      // dictionary for caching all NNLayers with a key of the upper-case full name and an item of AutoID
        private bool m_Disposed;
        #endregion

        #region For setting data
        /// <summary>
        /// set NNLayerss using values in rs
        /// </summary>
        /// 
        /// <param name="rs">incoming record set</param>
        /// <param name="arrChanged">available field flags: ID, NumberOfNeurons, ActivationFunction, ActivationParameter, TrainingObjID, Miscellaneous, AutoID</param>
        /// <returns></returns>
        public string SetNNLayers(DataTable rs, bool[] arrChanged)
        {
            // arrChanged is indexed by AOLConstants.ImportTagIndex values. A set flag means the
            // matching column in rs is read and copied; a clear flag leaves that property of
            // existing layers untouched. ADelIfUnLinked turns on mark-and-sweep: all cached layers
            // are marked not updated, rows in rs mark theirs updated, and the rest are deleted at
            // the end.
            string sErr = "";
            NNLayer xNNLayer;
            string sIDLocal;
            bool bNew;
            short iOrderIndex;
            List<string> lstIDLocal = new List<string>();
            try
            {
                // clean up obsolete variables
                if (arrChanged[(int) AOLConstants.ImportTagIndex.AFlag] || arrChanged[(int) AOLConstants.ImportTagIndex.ADelIfUnLinked])
                {
                    // Layers may be added or removed by this merge, so the order strings are
                    // invalidated before it starts.
                    InvalidateOrder();
                }
                if (arrChanged[(int) AOLConstants.ImportTagIndex.ADelIfUnLinked])
                {
                    // This must run before the row loop, because the loop sets Updated back to
                    // true only for layers present in rs.
                    InitUpdateFlag();
                }

                // if no variable, exit
                if (rs.Rows.Count == 0)
                {
                    // With an empty table and ADelIfUnLinked set, every layer was just marked not
                    // updated, so DelDanglingNNLayers empties both dictionaries.
                    InvalidateOrder();
                    if (arrChanged[(int) AOLConstants.ImportTagIndex.ADelIfUnLinked])
                    {
                        DelDanglingNNLayers();
                    }
                    goto gExit;
                }

                // clean up order strings of the changed properties
                if (arrChanged[(int) AOLConstants.ImportTagIndex.AID])
                {
                    // Each column being re-imported loses its cached order string, since the
                    // stored order for that column may now be stale.
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex(AOLConstants.ANNLayers, AOLConstants.AID)] = "";
                }
                if (arrChanged[(int)AOLConstants.ImportTagIndex.ANumberOfNeurons])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex(AOLConstants.ANNLayers, AOLConstants.ANumberOfNeurons)] = "";
                }
                if (arrChanged[(int)AOLConstants.ImportTagIndex.AActivationFunction])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex(AOLConstants.ANNLayers, AOLConstants.AActivationFunction)] = "";
                }
                if (arrChanged[(int)AOLConstants.ImportTagIndex.AActivationParameter])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex(AOLConstants.ANNLayers, AOLConstants.AActivationParameter)] = "";
                }
                if (arrChanged[(int)AOLConstants.ImportTagIndex.ATrainingObjID])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex(AOLConstants.ANNLayers, AOLConstants.ATrainingObjID)] = "";
                }
                if (arrChanged[(int)AOLConstants.ImportTagIndex.AMiscellaneous])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex(AOLConstants.ANNLayers, AOLConstants.AMiscellaneous)] = "";
                }
                if (arrChanged[(int)AOLConstants.ImportTagIndex.AAutoID])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex(AOLConstants.ANNLayers, AOLConstants.AAutoID)] = "";
                }

                // update all records
                foreach (DataRow xrow in rs.Rows)
                {
                    bNew = false;
                    // The AutoID column is the dictionary key even when the AAutoID flag is clear,
                    // so rs must always carry that column or the row indexer throws.
                    sIDLocal = xrow[AOLConstants.AAutoID].ToString();
                    if (dicNNLayer.ContainsKey(sIDLocal))
                    {
                        xNNLayer = dicNNLayer[sIDLocal];
                    }
                    else
                    {
                        // not in dictionary already, add it
                        xNNLayer = new NNLayer();
                        dicNNLayer.Add(sIDLocal, xNNLayer);
                        bNew = true;
                    }
                    // Marks the layer as present in this import so DelDanglingNNLayers keeps it.
                    xNNLayer.Updated = true;

                    // update class
                    if (arrChanged[(int) AOLConstants.ImportTagIndex.AID])
                    {
                        // int.Parse on the cell's ToString throws for DBNull, which gives an empty
                        // string, or for non-numeric text. The catch turns that into the error
                        // string, and the rows processed so far stay merged.
                        xNNLayer.ID = int.Parse(xrow[AOLConstants.AID].ToString());
                    }
                    if (arrChanged[(int)AOLConstants.ImportTagIndex.ANumberOfNeurons])
                    {
                        xNNLayer.NumberOfNeurons.TheValue = xrow[AOLConstants.ANumberOfNeurons];
                        // The UserEntered companion column must hold a bool; a DBNull there makes
                        // the cast throw.
                        xNNLayer.NumberOfNeurons.IsUserEntered = (bool)xrow[AOLConstants.ANumberOfNeuronsUserEntered];
                    }
                    if (arrChanged[(int)AOLConstants.ImportTagIndex.AActivationFunction])
                    {
                        xNNLayer.ActivationFunction.TheValue = xrow[AOLConstants.AActivationFunction];
                        xNNLayer.ActivationFunction.IsUserEntered = (bool)xrow[AOLConstants.AActivationFunctionUserEntered];
                    }
                    if (arrChanged[(int)AOLConstants.ImportTagIndex.AActivationParameter])
                    {
                        xNNLayer.ActivationParameter.TheValue = xrow[AOLConstants.AActivationParameter];
                        xNNLayer.ActivationParameter.IsUserEntered = (bool)xrow[AOLConstants.AActivationParameterUserEntered];
                    }
                    if (arrChanged[(int)AOLConstants.ImportTagIndex.ATrainingObjID])
                    {
                        xNNLayer.TrainingObjID = int.Parse(xrow[AOLConstants.ATrainingObjID].ToString());
                    }
                    if (arrChanged[(int)AOLConstants.ImportTagIndex.AMiscellaneous])
                    {
                        xNNLayer.Miscellaneous.TheValue = xrow[AOLConstants.AMiscellaneous];
                        xNNLayer.Miscellaneous.IsUserEntered = (bool)xrow[AOLConstants.AMiscellaneousUserEntered];
                    }
                    if (arrChanged[(int)AOLConstants.ImportTagIndex.AAutoID])
                    {
                        xNNLayer.AutoID = int.Parse(xrow[AOLConstants.AAutoID].ToString());
                    }
                    // Only new layers get a name entry. Dictionary.Add throws if another layer
                    // already has the same upper-case full name, which stops the rest of the
                    // import with an error string.
                    if (bNew)
                    {
                        dicNNLayerByName.Add(xNNLayer.GetVarFullName().ToUpper(), xNNLayer.AutoID.ToString());
                    }

                    // update order strings
                    lstIDLocal.Add(sIDLocal);
                }

                // update order strings
                iOrderIndex = AOLSystemHelper.GetOrderIndex(AOLConstants.AVariables, AOLConstants.AName);
                // IDs are joined in the row order of rs. For example, rows with AutoID 7, 2 and 5
                // store 7, 2 and 5 in that order, separated by StringSemicolon.
                if (lstIDLocal.Count > 0)
                {
                    m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstIDLocal);
                }
                else
                {
                    m_arrOrder[iOrderIndex] = "";
                }

                // cleanup
                if (arrChanged[(int) AOLConstants.ImportTagIndex.ADelIfUnLinked])
                {
                    // The sweep runs after every row has been marked, so only layers absent from
                    // rs are removed.
                    DelDanglingNNLayers();
                }
            }
            catch (Exception e)
            {
                sErr = e.Message + "\r\n" + e.StackTrace;
            }

        gExit:
            if (lstIDLocal != null)
            {
                lstIDLocal.Clear();
                lstIDLocal = null;
            }

            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }

        #endregion

        #region Constructor
        public NNLayersGroup()
        {
            // One slot per order index; any index from AOLSystemHelper.GetOrderIndex used with
            // this group must be below 84.
            m_arrOrder = new string[84];
            InvalidateOrder();
            dicNNLayer = new Dictionary<string, NNLayer>();
            dicNNLayerByName = new Dictionary<string, string>();
        }
        #endregion

        #region IDisposable Support
        /// <summary>
        /// implement IDisposable
        /// </summary>
        public void Dispose()
        {
            string sErr = "";
            try
            {
                //Release object
                Dispose(true);

                GC.SuppressFinalize(this);
            }
            catch (Exception e)
            {
                sErr = e.Message + "\r\n" + e.StackTrace;
            }
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }

        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
            {
                return;
            }
            // The dictionaries are cleared only on an explicit Dispose, not from the finalizer;
            // m_Disposed makes later calls return at once.
            if (bIsdisposing == true)
            {
                if (dicNNLayer != null)
                {
                    dicNNLayer.Clear();
                }
                if (dicNNLayerByName != null)
                {
                    dicNNLayerByName.Clear();
                }
            }
            m_Disposed = true;
        }

        /// <summary>
        /// implement IDisposable
        /// </summary>
        ~NNLayersGroup()
        {
            Dispose(false);
        }
        #endregion

        #region Cache
        public void ClearDictionary()
        {
            string sErr = "";
            try
            {
                dicNNLayer.Clear();
                dicNNLayerByName.Clear();
            }
            catch (Exception e)
            {
                sErr = e.Message + "\r\n" + e.StackTrace;
            }
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // Errors are thrown here rather than returned, so callers of ClearCache see an
                // exception.
                throw new Exception(sErr);
            }
        }

        public void ClearCache()
        {
            // The order strings list AutoIDs of cached layers, so they are dropped together with
            // the dictionaries.
            InvalidateOrder();
            ClearDictionary();
        }
        #endregion
        #region Misc.
        /// <summary>
        /// Returns in sIDs those IDs from the stored order string at iOrderIndex whose layer full
        /// name matches sFilter, keeping the stored order.
        /// </summary>
        public string GetOrderEx(short iOrderIndex, Int32 MFilter, string sFilter, out string sIDs)
        {
            string sErr = "";
            string sPattern;
            string[] arrIDs;
            List<string> lstIDLocal = null;
            sIDs = "";
            try
            {
                // StringUtils.FilterToPattern turns the filter into a regular expression, which is
                // applied below with case-insensitive matching.
                sErr = StringUtils.FilterToPattern(sFilter, out sPattern);
                if (sErr.Length > 0)
                {
                    goto gExit;
                }

                sIDs = GetOrder(iOrderIndex);
                // An empty order string is reported as an error rather than as an empty result.
                if (sIDs.Length == 0)
                {
                    sErr = AOLLocalization.Properties.Resources.VariableListNotFound;
                    goto gExit;
                }
                arrIDs = sIDs.Split(AOLConstants.CharArraySemicolon);
                lstIDLocal = new List<string>();
                for (int i = 0; i < arrIDs.Length; i++)
                {
                    // Every ID in the order string must still be in dicNNLayer. A missing one
                    // throws KeyNotFoundException, the catch reports it, and sIDs then still holds
                    // the unfiltered list.
                    NNLayer xNNLayer = dicNNLayer[arrIDs[i]];
                    if (Regex.IsMatch(xNNLayer.GetVarFullName(), sPattern, RegexOptions.IgnoreCase))
                    {
                        lstIDLocal.Add(arrIDs[i]);
                    }
                }
                // If nothing matches, sIDs becomes empty and no error is returned.
                if (lstIDLocal.Count > 0)
                {
                    sIDs = string.Join(AOLConstants.StringSemicolon, lstIDLocal);
                }
                else
                {
                    sIDs = "";
                }
            }
            catch (Exception e)
            {
                sErr = e.Message + "\r\n" + e.StackTrace;
            }
        gExit:
            if (lstIDLocal != null)
            {
                lstIDLocal.Clear();
                lstIDLocal = null;
            }
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }

        /// <summary>
        /// Looks up the layer by its AutoID key and delegates to NNLayer.GetProp. An unknown ID
        /// gives an IDNotRecognized error and leaves xObj null.
        /// </summary>
        public string GetProp(string sID, string sPropertyName, out object xObj)
        {
            string sErr = "";

            xObj = null;
            try
            {
                if (!dicNNLayer.ContainsKey(sID))
                {
                    sErr = String.Format(AOLLocalization.Properties.Resources.IDNotRecognized, sID);
                    goto gExit;
                }

                NNLayer xNNLayer = dicNNLayer[sID];
                sErr = xNNLayer.GetProp(sPropertyName, out xObj);
                if (sErr.Length > 0)
                {
                    goto gExit;
                }
            }
            catch (Exception e)
            {
                sErr = e.Message + "\r\n" + e.StackTrace;
            }
        gExit:
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }

        /// <summary>
        /// Uses the same lookup as GetProp, then delegates the write to NNLayer.SetProp and passes
        /// its error text up.
        /// </summary>
        public string SetProp(string sID, string sPropertyName, object xObj)
        {
            string sErr = "";
            try
            {
                if (!dicNNLayer.ContainsKey(sID))
                {
                    sErr = String.Format(AOLLocalization.Properties.Resources.IDNotRecognized, sID);
                    goto gExit;
                }

                NNLayer xNNLayer = dicNNLayer[sID];
                sErr = xNNLayer.SetProp(sPropertyName, xObj);
                if (sErr.Length > 0)
                {
                    goto gExit;
                }
            }
            catch (Exception e)
            {
                sErr = e.Message + "\r\n" + e.StackTrace;
            }
        gExit:
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }

        /// <summary>
        /// Removes every layer whose Updated flag is false from both dictionaries.
        /// </summary>
        private void DelDanglingNNLayers()
        {
            string sErr = "";
            List<string> lstIDsToDel = null;
            List<string> lstKeysToDel = null;
            try
            {
                if (dicNNLayer.Count == 0)
                {
                    goto gExit;
                }


                // Keys are collected first and removed afterward, because a Dictionary cannot be
                // modified while it is being enumerated.
                lstIDsToDel = new List<string>();
                lstKeysToDel = new List<string>();
                foreach (KeyValuePair<string, NNLayer> kv in dicNNLayer)
                {
                    NNLayer xNNLayer = kv.Value;
                    if (!xNNLayer.Updated)
                    {
                        lstIDsToDel.Add(kv.Key);
                        // The full name is read before removal and upper-cased below, to match the
                        // key format SetNNLayers uses in dicNNLayerByName.
                        lstKeysToDel.Add(xNNLayer.GetVarFullName());
                    }
                }
                foreach (string sKey in lstIDsToDel)
                {
                    dicNNLayer.Remove(sKey);
                }
                foreach (string sKey in lstKeysToDel)
                {
                    dicNNLayerByName.Remove(sKey.ToUpper());
                }
            }
            catch (Exception e)
            {
                sErr = e.Message + "\r\n" + e.StackTrace;
            }

        gExit:
            if (lstIDsToDel != null)
            {
                lstIDsToDel.Clear();
                lstIDsToDel = null;
            }
            if (lstKeysToDel != null)
            {
                lstKeysToDel.Clear();
                lstKeysToDel = null;
            }
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // Throws rather than returning the error; inside SetNNLayers the exception is
                // caught and becomes that method's error string.
                throw new Exception(sErr);
            }
        }

        /// <summary>
        /// Marks every cached layer as not updated. SetNNLayers calls this before importing, so
        /// layers missing from the import can be swept afterward.
        /// </summary>
        public void InitUpdateFlag()
        {
            string sErr = "";
            try
            {
                foreach (NNLayer xNNLayer in dicNNLayer.Values)
                {
                    xNNLayer.Updated = false;
                }
            }
            catch (Exception e)
            {
                sErr = e.Message + "\r\n" + e.StackTrace;
            }
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErr);
            }
        }

        #endregion

        #region IProjectDataRecordGroup
        /// <summary>
        /// Returns the layer with AutoID key sKey as an IProjectDataRecord, or a KeyNotRecognized
        /// error with xPDR left null.
        /// </summary>
        public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
        {
            string sErr = "";
            xPDR = null;
            try
            {
                if (!dicNNLayer.ContainsKey(sKey))
                {
                    sErr = String.Format(AOLLocalization.Properties.Resources.KeyNotRecognized, sKey);
                    goto gExit;
                }

                xPDR = dicNNLayer[sKey];
            }
            catch (Exception e)
            {
                sErr = e.Message + "\r\n" + e.StackTrace;
            }
        gExit:
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }
        #endregion

        /// <summary>
        /// Scans all cached layers and collects, as strings, the AutoIDs of those whose
        /// TrainingObjID equals iTrainingObjectID. The list comes in dictionary enumeration order,
        /// is never null, and is empty when nothing matches.
        /// </summary>
        public string GetNNLayers(int iTrainingObjectID, out List<string> lstNNLayerID)
        {
            string sErr = "";
            lstNNLayerID = new List<string>();

            try
            {
                foreach (NNLayer xNNLayer in dicNNLayer.Values)
                {
                    if (xNNLayer.TrainingObjID == iTrainingObjectID)
                    {
                        lstNNLayerID.Add(xNNLayer.AutoID.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                sErr = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErr != "")
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }
    }
}
