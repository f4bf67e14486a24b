/*
 * Holds one row of the PATTERNMATCHS table: the name, the TID and PatternID it links, four
 * shape-similarity scores and an overall score as floats, and Active, StartTime, EndTime and
 * Miscellaneous as AOLFieldValue wrappers. PatternMatchsGroup fills these fields from query rows
 * and uses Updated to find records that are absent from a reload. GetProp and SetProp reach fields
 * by property name through AOLSystemHelper.GetFieldName and reflection, and GetVarFullName joins
 * PatternID and Name with an underscore.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using AOLLocalization.Properties;

namespace WelraRel
{
    //This class holds the data fo PatternMatchs table
    public class PatternMatch : IDisposable, IProjectDataRecord
    {
        #region Public Fields
        /// <summary>
        /// Source of the group's name index, which keys on its upper-cased form, and the text that
        /// GetOrderEx filters match against.
        /// </summary>
        public string Name;
        /// <summary>
        /// PatternMatchsGroup includes a record in CollectInfoForDCRun only when this reads true
        /// through GetBoolValue.
        /// </summary>
        public AOLFieldValue Active = new AOLFieldValue("PATTERNMATCHS", "ACTIVE");
        /// <summary>
        /// Read as a double and converted with DateTime.FromOADate, so the stored number is an OLE
        /// Automation date whose fractional part is the time of day; EndTime is read the same way.
        /// </summary>
        public AOLFieldValue StartTime = new AOLFieldValue("PATTERNMATCHS", "STARTTIME");
        public AOLFieldValue EndTime = new AOLFieldValue("PATTERNMATCHS", "ENDTIME");
        /// <summary>
        /// Key under which CollectInfoForDCRun groups this record's time window.
        /// </summary>
        public int TID;
        /// <summary>
        /// Serves as the model ID in GetVarFullName, so it must be positive for a name to be built.
        /// </summary>
        public int PatternID;
        public float HorizontalScaleSimilarity;
        public float VerticalScaleSimilarity;
        public float QualitativeShapeSimilarity;
        public float QuantitativeShapeSimilarity;
        public float OverallSimilarity;
        public AOLFieldValue Miscellaneous = new AOLFieldValue("PATTERNMATCHS", "MISCELLANEOUS");
        public int AutoID;
        /// <summary>
        /// PatternMatchsGroup.InitUpdateFlag clears this, and each loaded row sets it again;
        /// records left false are removed by the group's sweep.
        /// </summary>
        public Boolean Updated;
        #endregion

        #region Private Fields
        private bool m_Disposed;
        /// <summary>
        /// Table key handed to AOLSystemHelper.GetFieldName so that property names resolve against
        /// the PATTERNMATCHS columns.
        /// </summary>
        private static string m_TableNameU = "PATTERNMATCHS";
        #endregion

        #region Public Methods

        public PatternMatch()
        {
            //New instance of this class has new data and needs to be saved to database. 
            //Therefore set the updated flag
            Updated = true;
        }
        public void Dispose()
        {
            string sMsg = "";
            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
                    + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed) return;
            m_Disposed = true;
        }
        ~PatternMatch()
        {
            Dispose(false);
        }

        public string GetVarFullName()
        {
            string sMsg = "";
            string xFullName = "";

            try
            {
                // A PatternID of 5 and a Name of PMH-1 give 5_PMH-1; errors from the static
                // overload are wrapped with this routine's name and rethrown.
                xFullName = GetVarFullName(PatternID, Name);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
                    + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }
            return xFullName;
        }
        /// <summary>
        /// Builds a two-part name, with no training object part as in NNLayer's overload.
        /// </summary>
        public static string GetVarFullName(int iMID, string sName)
        {
            string sMsg = "";
            string xVarFullName = "";

            try
            {
                do
                {
                    // An ID of 0 or less stops with an error before the name is checked; a null
                    // name throws, and that is rethrown as a message.
                    if (iMID <= 0)
                    {
                        sMsg = string.Format(Resources.InvalidModelIDEncountered, iMID.ToString());
                        break;
                    }

                    if (sName.Length == 0)
                    {
                        sMsg = Resources.BlankVariableNameEncountered;
                        break;
                    }

                    xVarFullName = iMID.ToString() + "_" + sName;
                } while (false);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
                    + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }
            return xVarFullName;
        }
        /// <summary>
        /// Returns the field object itself, so AOLFieldValue fields come back as wrappers; xObj
        /// stays null on any failure.
        /// </summary>
        public string GetProp(string sPropertyName, out object xObj)
        {
            string sMsg = "";
            string sFieldName;
            FieldInfo fieldInfo = null;

            xObj = null;
            try
            {
                do
                {
                    if ((sMsg = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName)).Length > 0)
                        break;

                    string sMember;
                    // Field STEP maps to STEP_Renamed and property MID to MIDB; other names must
                    // equal a public field exactly, because GetField matches case.
                    if (sFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sMember = sFieldName + "_Renamed";
                    }
                    else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                        sMember = "MIDB";
                    else
                        sMember = sFieldName;

                    fieldInfo = this.GetType().GetField(sMember);
                    if (fieldInfo == null)
                    {
                        sMsg = string.Format(Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                        break;
                    }
                    xObj = fieldInfo.GetValue(this);
                } while (false);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
                    + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        public string SetProp(string sPropertyName, object xObj)
        {
            string sMsg = "";
            string sFieldName;
            FieldInfo fieldInfo = null;

            try
            {
                do
                {
                    if ((sMsg = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName)).Length > 0)
                        break;
                    
                    string sMember;
                    if (sFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sMember = sFieldName + "_Renamed";
                    }
                    else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                        sMember = "MIDB";
                    else
                        sMember = sFieldName;

                    fieldInfo = this.GetType().GetField(sMember);
                    if (fieldInfo == null)
                    {
                        sMsg = string.Format(Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                        break;
                    }

                    // Wrapper fields get a new TheValue while the object is kept; other fields are
                    // assigned directly, and a type mismatch throws and returns as the message.
                    if (fieldInfo.GetValue(this) is AOLFieldValue xFieldValue)
                        xFieldValue.TheValue = xObj;
                    else fieldInfo.SetValue(this, xObj);
                } while (false);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
                    + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        #endregion
    }
}
