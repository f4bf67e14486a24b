/*
 * Holds one pattern tag record in memory: its name, TID, PatternID and AutoID, plus a set of
 * tolerance, similarity-threshold and weight settings. Each setting is an AOLFieldValue wrapper
 * tied to a PATTERNTAGS column. Callers reach any field by property name through GetProp and
 * SetProp. These resolve the name to a column name with AOLSystemHelper.GetFieldName and then read
 * or write the public field of that name by reflection. The Updated flag is shared with
 * PatternTagsGroup, which clears it before a full reload and sets it for every loaded row, so that
 * records no row touched can be removed. String-returning methods give back an empty string on
 * success or the message with a "Routine=" suffix, while GetVarFullName and the APEOVarCxsFullName
 * setter throw an Exception carrying that text.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using AOLLocalization.Properties;

namespace WelraRel
{
    public class PatternTag : IDisposable, IProjectDataRecord
    {
        /// <summary>
        /// Name, TID, PatternID and AutoID are plain fields, so SetProp writes them directly by
        /// reflection, while the AOLFieldValue fields below get their TheValue replaced instead.
        /// </summary>
        public string Name;
        public int TID;
        public int PatternID;
        /// <summary>
        /// Each wrapper is created here with its table and column name, so every instance starts
        /// with non-null wrappers that SetPatternTags and SetProp can fill without checking for
        /// null.
        /// </summary>
        public AOLFieldValue LinearizationTolerance = new AOLFieldValue("PATTERNTAGS", "LINEARIZATIONTOLERANCE");
        public AOLFieldValue SinglePointTolerance = new AOLFieldValue("PATTERNTAGS", "SINGLEPOINTTOLERANCE");
        public AOLFieldValue PatternPaddingFlexibility = new AOLFieldValue("PATTERNTAGS", "PATTERNPADDINGFLEXIBILITY");
        public AOLFieldValue MaximumTimeRange = new AOLFieldValue("PATTERNTAGS", "MAXIMUMTIMERANGE");
        public AOLFieldValue MinHorizontalScaleSimilarity = new AOLFieldValue("PATTERNTAGS", "MINHORIZONTALSCALESIMILARITY");
        public AOLFieldValue MinVerticalScaleSimilarity = new AOLFieldValue("PATTERNTAGS", "MINVERTICALSCALESIMILARITY");
        public AOLFieldValue MinQualitativeSimilarity = new AOLFieldValue("PATTERNTAGS", "MINQUALITATIVESIMILARITY");
        public AOLFieldValue MinQuantitativeSimilarity = new AOLFieldValue("PATTERNTAGS", "MINQUANTITATIVESIMILARITY");
        public AOLFieldValue MinOverall = new AOLFieldValue("PATTERNTAGS", "MINOVERALL");
        public AOLFieldValue WeightHorizontalScale = new AOLFieldValue("PATTERNTAGS", "WEIGHTHORIZONTALSCALE");
        public AOLFieldValue WeightVerticalScale = new AOLFieldValue("PATTERNTAGS", "WEIGHTVERTICALSCALE");
        public AOLFieldValue WeightShapeQualitative = new AOLFieldValue("PATTERNTAGS", "WEIGHTSHAPEQUALITATIVE");
        public AOLFieldValue WeightShapeQuantitative = new AOLFieldValue("PATTERNTAGS", "WEIGHTSHAPEQUANTITATIVE");
        public AOLFieldValue Miscellaneous = new AOLFieldValue("PATTERNTAGS", "MISCELLANEOUS");
        /// <summary>
        /// Passed to AOLSystemHelper.GetFieldName so that property names are resolved against the
        /// PATTERNTAGS column set.
        /// </summary>
        private static string m_TableNameU = "PATTERNTAGS";
        public int AutoID;
        /// <summary>
        /// Set to true for each row PatternTagsGroup loads and cleared for all tags before a full
        /// reload; a tag still false afterwards is removed from the cache.
        /// </summary>
        public bool Updated;
        private bool m_Disposed;
        private string m_APEOVarCxsFullName;

        public string APEOVarCxsFullName
        {
            get
            {
                return m_APEOVarCxsFullName;
            }

            // A value is stored only when it is non-empty and starts with the "Top.appModel.EO
            // Flowsheet.appModel." prefix, compared without regard to case. Any other value is
            // ignored without an error, and the previous value is kept.
            set
            {
                string sError = "";
                try
                {
                    if (!string.IsNullOrEmpty(value) && value.StartsWith("Top.appModel.EO Flowsheet.appModel.", StringComparison.InvariantCultureIgnoreCase))
                        m_APEOVarCxsFullName = value;
                }
                catch (Exception ex)
                {
                    sError = ex.Message + "\r\n" + ex.StackTrace;
                }

                if (sError != "")
                {
                    sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                    throw new Exception(sError);
                }
            }
        }

        /// <summary>
        /// A new tag starts as Updated, so a tag created during a load is not treated as dangling
        /// by the same load.
        /// </summary>
        public PatternTag()
        {
            Updated = true;
        }

        public void Dispose()
        {
            string sError = "";
            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sError.Length > 0)
                sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }

        /// <summary>
        /// Only the disposed flag is tracked, so repeated calls or the finalizer after Dispose do
        /// nothing more.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
                return;

            m_Disposed = true;
        }

        ~PatternTag()
        {
            Dispose(false);
        }

        /// <summary>
        /// Builds the name from this tag's own PatternID and Name through the static overload, and
        /// rethrows its error text with this routine added.
        /// </summary>
        public string GetVarFullName()
        {
            string sError = "";
            string sVarFullName = "";
            try
            {
                sVarFullName = GetVarFullName(PatternID, Name);
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sError.Length > 0)
            {
                sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sError);
            }

            return sVarFullName;
        }

        /// <summary>
        /// Validates the inputs and then joins them with an underscore. For example, iMID 12 and
        /// sName "Flow" give "12_Flow". An iMID of 0 or less, or an empty name, produces a
        /// localized error that is thrown rather than returned.
        /// </summary>
        public static string GetVarFullName(int iMID, string sName)
        {
            string sError = "";
            string sVarFullName = "";
            try
            {
                if (iMID <= 0)
                {
                    sError = string.Format(Resources.InvalidModelIDEncountered, iMID.ToString());
                }
                else if (sName.Length == 0)
                {
                    sError = Resources.BlankVariableNameEncountered;
                }
                else
                {
                    sVarFullName = iMID.ToString() + "_" + sName;
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
            {
                sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sError);
            }

            return sVarFullName;
        }

        /// <summary>
        /// On success xObj receives the field's current object, which is the AOLFieldValue wrapper
        /// itself for the setting fields and not its TheValue. An unknown property leaves xObj null
        /// and returns an error string.
        /// </summary>
        public string GetProp(string sPropertyName, out object xObj)
        {
            string sError = "";

            string sFieldName;
            FieldInfo oInfo = null;
            xObj = null;
            try
            {
                sError = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
                if (sError.Length == 0)
                {
                    string sConFieldName;
                    // Two names do not map to a field of the same name: a column resolved to
                    // "STEP" maps to a field named "STEP_Renamed", and the property "MID" maps to
                    // "MIDB". All other columns use the resolved name unchanged.
                    if (sFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sConFieldName = sFieldName + "_Renamed";
                    }
                    else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sConFieldName = "MIDB";
                    }
                    else
                    {
                        sConFieldName = sFieldName;
                    }

                    // Type.GetField with no binding flags finds only public fields and matches the
                    // name by case, so the resolved column name must spell the field exactly.
                    oInfo = GetType().GetField(sConFieldName);
                    if (oInfo == null)
                    {
                        sError = string.Format(Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                    }
                    else
                    {
                        xObj = oInfo.GetValue(this);
                    }
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
                sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sError;
        }

        /// <summary>
        /// Uses the same name resolution as GetProp. A value whose type does not fit a plain field
        /// makes reflection throw, and that exception comes back as the returned error string.
        /// </summary>
        public string SetProp(string sPropertyName, object xObj)
        {
            string sError = "";
            string sFieldName;
            FieldInfo oInfo = null;
            try
            {
                sError = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
                if (sError.Length == 0)
                {
                    string sConFieldName;
                    if (sFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sConFieldName = sFieldName + "_Renamed";
                    }
                    else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sConFieldName = "MIDB";
                    }
                    else
                    {
                        sConFieldName = sFieldName;
                    }

                    oInfo = GetType().GetField(sConFieldName);
                    if (oInfo == null)
                    {
                        sError = string.Format(Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                    }
                    else
                    {
                        // When the field holds an AOLFieldValue, only its TheValue is replaced, so
                        // the wrapper object and its IsUserEntered flag are left as they were.
                        var oFieldValue = oInfo.GetValue(this) as AOLFieldValue;
                        if (oFieldValue != null)
                        {
                            oFieldValue.TheValue = xObj;
                        }
                        else
                        {
                            oInfo.SetValue(this, xObj);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
                sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sError;
        }
    }
}
