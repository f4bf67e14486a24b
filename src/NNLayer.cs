/*
 * Holds one row of the NNLAYERS table in memory. Plain public fields carry the identifiers and the
 * Updated flag, and AOLFieldValue fields carry column values tied to their table and column names.
 * GetProp and SetProp reach a field by property name: AOLSystemHelper.GetFieldName first turns the
 * property name into a field name, and reflection then finds the field. GetVarFullName builds a
 * composite name from a fixed model ID of 1, TrainingObjID and AutoID. Methods that return a
 * string report errors as a message, empty on success, with the routine signature appended, while
 * the name builders and the setter throw instead.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using AOLLocalization.Properties;

namespace WelraRel
{
    //This class holds all properties of NNLayers table
    public class NNLayer : IDisposable, IProjectDataRecord
    {
        #region Public Fields

        public int ID;
        /// <summary>
        /// Middle part of the name built by GetVarFullName; it is passed through without a range
        /// check, so a value of 0 yields a name such as 1_0_42.
        /// </summary>
        public int TrainingObjID;
        /// <summary>
        /// Its decimal text becomes the name part of GetVarFullName.
        /// </summary>
        public int AutoID;
        /// <summary>
        /// Starts true in the constructor so a new record counts as changed; nothing in this class
        /// clears it.
        /// </summary>
        public bool Updated;

        #endregion

        #region Private Fields

        private bool m_Disposed;
        /// <summary>
        /// Table key handed to AOLSystemHelper.GetFieldName so that property names resolve against
        /// the NNLAYERS columns.
        /// </summary>
        private static string m_TableNameU = "NNLAYERS";

        #endregion

        #region Public Properties

        /// <summary>
        /// Stays null until a value that passes the setter's prefix check arrives.
        /// </summary>
        private string m_APEOVarCxsFullName;
        public string APEOVarCxsFullName
        {
            get => m_APEOVarCxsFullName;
            set
            {
                string sMsg = "";

                try
                {
                    do
                    {
                        // Null, empty or off-prefix values leave the stored name unchanged and
                        // raise no error; the prefix test ignores case, and an accepted value is
                        // kept exactly as given.
                        if (string.IsNullOrEmpty(value)) break;
                        if (!value.StartsWith("Top.appModel.EO Flowsheet.appModel.", StringComparison.InvariantCultureIgnoreCase)) break;
                        m_APEOVarCxsFullName = value;
                    } while (false);
                }
                catch (Exception ex)
                {
                    sMsg = ex.Message + "\r\n" + ex.StackTrace;
                               
                }
                if (sMsg != "")
                {
                    // Appends the reflected class name and method signature so the message names
                    // the routine that failed; every method here ends its error path this way.
                    sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
                                           + "." + MethodBase.GetCurrentMethod().ToString();
                    throw new Exception(sMsg);
                }
            }
        }
        /// <summary>
        /// Each wrapper is created with the table and column it stands for; SetProp writes into its
        /// TheValue instead of replacing the object.
        /// </summary>
        public AOLFieldValue NumberOfNeurons = new AOLFieldValue("NNLAYERS", "NUMBEROFNEURONS");
        public AOLFieldValue ActivationFunction = new AOLFieldValue("NNLAYERS", "ACTIVATIONFUNCTION");
        public AOLFieldValue ActivationParameter = new AOLFieldValue("NNLAYERS", "ACTIVATIONPARAMETER");
        public AOLFieldValue Miscellaneous = new AOLFieldValue("NNLAYERS", "MISCELLANEOUS");

        #endregion

        #region Public Methods

        public NNLayer()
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
                // GC.SuppressFinalize after Dispose(true) keeps the finalizer from running for an
                // object that is already disposed.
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
            // Holds no resources, so disposing only records that it happened; repeat calls return
            // at once.
            if (m_Disposed) return;

            m_Disposed = true;
        }

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~NNLayer()
        {
            Dispose(false);
        }

        public string GetVarFullName()
        {
            string sMsg = "";
            string xFullName = "";

            try
            {
                // With the model ID fixed at 1, a TrainingObjID of 7 and an AutoID of 42 give
                // 1_7_42; any error from the static overload is wrapped again with this routine's
                // name and rethrown.
                xFullName = GetVarFullName(1, TrainingObjID, AutoID.ToString());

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

        public static string GetVarFullName(int iMID, int iTrainingObjectID, string sName)
        {
            string sMsg = "";
            string xVarFullName = "";

            try
            {
                do
                {
                    // A model ID of 0 or less is rejected before the name is checked; the training
                    // object ID gets no check.
                    if (iMID <= 0)
                    {
                        sMsg = string.Format(Resources.InvalidModelIDEncountered, iMID.ToString());
                        break;
                    }

                    // A null sName throws here, and the catch turns that into a message that is
                    // thrown like the validation errors.
                    if (sName.Length == 0)
                    {
                        sMsg = Resources.BlankVariableNameEncountered;
                        break;
                    }

                    xVarFullName = iMID.ToString() + "_" + iTrainingObjectID.ToString() + "_" + sName;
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
        /// Returns the field object itself, so for an AOLFieldValue field the caller receives the
        /// wrapper and not its TheValue; xObj stays null on any failure.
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
                    // A non-empty message from the name lookup ends the method with that message
                    // and xObj still null.
                    if ((sMsg = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName)).Length > 0) break;

                    string sMember;
                    // Field STEP maps to member STEP_Renamed and property MID maps to MIDB; other
                    // names are used as returned, and GetField matches case and finds public
                    // fields only, so the name must equal a public field exactly.
                    if (sFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sMember = sFieldName + "_Renamed";
                    }
                    else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                        sMember = "MIDB";
                    else sMember = sFieldName;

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
                    if ((sMsg = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName)).Length > 0) break;

                    string sMember;
                    if (sFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sMember = sFieldName + "_Renamed";
                    }
                    else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                        sMember = "MIDB";
                    else sMember = sFieldName;

                    fieldInfo = this.GetType().GetField(sMember);
                    if (fieldInfo == null)
                    {
                        sMsg = string.Format(Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                        break;
                    }

                    // AOLFieldValue fields keep their object and get a new TheValue; any other
                    // field is assigned directly, and a value of the wrong type makes SetValue
                    // throw, which comes back as the returned message.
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
