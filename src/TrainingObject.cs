/*
 * Holds one record of the TRAININGOBJECTS table: each column is an AOLFieldValue bound to its
 * table and column name, alongside a few plain fields such as AutoID and the Updated flag. GetProp
 * and SetProp give name-based access to these fields. A property or alias name is first mapped to
 * a column name, then to a public field of this class, and reflection then reads or writes that
 * field. GetVarFullName returns the record's name, while its static overload builds a
 * model-prefixed full name and throws on bad input.
 */
using System;
using System.Data;
using System.Reflection;
namespace WelraRel
{
	/// <summary>
	/// Each public field is reached by GetProp and SetProp through reflection, so its name must
	/// match the column name that AOLSystemHelper.GetFieldName yields for TRAININGOBJECTS. Renaming
	/// a field breaks name-based access to that column.
	/// </summary>
	public class TrainingObject : IDisposable, IProjectDataRecord
	{
		#region Declaration

		// '''''''''''''''''''''''''''''''''''''''
		// Declaration corresponds to DB fields
		// '''''''''''''''''''''''''''''''''''''''
		public AOLFieldValue Name = new AOLFieldValue("TRAININGOBJECTS", "NAME");
		public AOLFieldValue Description = new AOLFieldValue("TRAININGOBJECTS", "DESCRIPTION");
		public AOLFieldValue DCRunID = new AOLFieldValue("TRAININGOBJECTS", "DCRUNID");
		public AOLFieldValue NNType = new AOLFieldValue("TRAININGOBJECTS", "NNTYPE");
		public AOLFieldValue NumberOfLayers = new AOLFieldValue("TRAININGOBJECTS", "NUMBEROFLAYERS");
		public AOLFieldValue LearningRate = new AOLFieldValue("TRAININGOBJECTS", "LEARNINGRATE");
		public AOLFieldValue NumberOfEpochs = new AOLFieldValue("TRAININGOBJECTS", "NUMBEROFEPOCHS");
		public AOLFieldValue TrainingSetFraction = new AOLFieldValue("TRAININGOBJECTS", "TRAININGSETFRACTION");
		public AOLFieldValue StartOption = new AOLFieldValue("TRAININGOBJECTS", "STARTOPTION");
		public AOLFieldValue ParallelCalculations = new AOLFieldValue("TRAININGOBJECTS", "PARALLELCALCULATIONS");
		public AOLFieldValue AdaptiveLearningRate = new AOLFieldValue("TRAININGOBJECTS", "ADAPTIVELEARNINGRATE");
		public AOLFieldValue BatchSize = new AOLFieldValue("TRAININGOBJECTS", "BATCHSIZE");
		public AOLFieldValue DecayRate = new AOLFieldValue("TRAININGOBJECTS", "DECAYRATE");
		public AOLFieldValue Method = new AOLFieldValue("TRAININGOBJECTS", "METHOD");
		public AOLFieldValue Cycles = new AOLFieldValue("TRAININGOBJECTS", "CYCLES");
		public AOLFieldValue Momentum = new AOLFieldValue("TRAININGOBJECTS", "MOMENTUM");
		public AOLFieldValue LRMultiplier = new AOLFieldValue("TRAININGOBJECTS", "LRMULTIPLIER");
		public AOLFieldValue FitType = new AOLFieldValue("TRAININGOBJECTS", "FITTYPE");
		public AOLFieldValue FitScale = new AOLFieldValue("TRAININGOBJECTS", "FITSCALE");
		public AOLFieldValue HuberDelta = new AOLFieldValue("TRAININGOBJECTS", "HUBERDELTA");
		public AOLFieldValue AdamBeta1 = new AOLFieldValue("TRAININGOBJECTS", "ADAMBETA1");
		public AOLFieldValue AdamBeta2 = new AOLFieldValue("TRAININGOBJECTS", "ADAMBETA2");
		public AOLFieldValue AdamEps = new AOLFieldValue("TRAININGOBJECTS", "ADAMEPS");
		public AOLFieldValue DeleteTemporaryFiles = new AOLFieldValue("TRAININGOBJECTS", "DELETETEMPORARYFILES");
		public AOLFieldValue RRStop = new AOLFieldValue("TRAININGOBJECTS", "RRSTOP");
		public AOLFieldValue NumberOfStopsToTerminate = new AOLFieldValue("TRAININGOBJECTS", "NUMBEROFSTOPSTOTERMINATE");
		public AOLFieldValue ShuffleTrainingSetOnEachPass = new AOLFieldValue("TRAININGOBJECTS", "SHUFFLETRAININGSETONEACHPASS");
		public AOLFieldValue VIPTrials = new AOLFieldValue("TRAININGOBJECTS", "VIPTRIALS");

		public AOLFieldValue CalculatorName = new AOLFieldValue("TRAININGOBJECTS", "CALCULATORNAME");
		public AOLFieldValue FnnFileName = new AOLFieldValue("TRAININGOBJECTS", "FNNFILENAME");
		public AOLFieldValue DeploymentTime = new AOLFieldValue("TRAININGOBJECTS", "DEPLOYMENTTIME");

		public AOLFieldValue Miscellaneous = new AOLFieldValue("TRAININGOBJECTS", "MISCELLANEOUS");
		public AOLFieldValue ValidWeight = new AOLFieldValue("TRAININGOBJECTS", "VALIDWEIGHT");
		public AOLFieldValue NumTry = new AOLFieldValue("TRAININGOBJECTS", "NUMTRY");
		public AOLFieldValue TryCycle = new AOLFieldValue("TRAININGOBJECTS", "TRYCYCLE");

		// Private fields
		// ''''''''''''''
		private bool m_Disposed;
		/// <summary>
		/// Table name used to translate property names into column names in GetProp and SetProp.
		/// </summary>
		private static string m_TableNameU = "TRAININGOBJECTS";
		private string m_APEOVarCxsFullName;

        public int Status;
        /// <summary>
        /// GetProp and SetProp use MIDB when the property name passed in is MID.
        /// </summary>
        public int MIDB;
        public int AutoID;
        public bool Updated;

		public string APEOVarCxsFullName
		{
			get { return m_APEOVarCxsFullName; }
			set
			{
				string sRoutine = "";
				try
				{
					// The setter ignores null, empty and any value not starting with the fixed
					// prefix (compared case-insensitively), so the old value stays and no error is
					// reported for a rejected value.
					if (string.IsNullOrEmpty(value))
						return;

					if (!value.StartsWith("Top.appModel.EO Flowsheet.appModel.", StringComparison.InvariantCultureIgnoreCase))
						return;

					m_APEOVarCxsFullName = value;
				}
				catch (Exception ex)
				{
					sRoutine = ex.Message + "\r\n" + ex.StackTrace;
				}

				if (sRoutine != "")
				{
					sRoutine = sRoutine + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
					// Only exceptions raised while checking reach here, and they are rethrown
					// wrapped with the routine name.
					throw new Exception(sRoutine);
				}
			}
		}
		#endregion Declaration

		public TrainingObject()
		{
            // Set this object to updated. This will be set to false by MPCCSet before each processing
            Updated = true;
		}

		public void Dispose()
		{
			string sRoutine = "";
			try
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
			catch (Exception ex)
			{
				sRoutine = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (sRoutine.Length > 0)
                sRoutine = sRoutine + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
		}
		protected virtual void Dispose(bool bIsdisposing)
		{
			if (m_Disposed)
				return;

			// Nothing is released besides setting the flag, so both dispose paths only mark the
			// object as disposed.
			m_Disposed = true;
		}

		~TrainingObject()
		{
			Dispose(false);
		}
		public string GetVarFullName()
		{
			string sRoutine = "";
			string sRst = "";
			try
			{
				// Returns Name's string value as it is, with no model prefix; the static overload
				// below builds the prefixed form.
				sRst = Name.GetStringValue();
			}
			catch (Exception ex)
			{
				sRoutine = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (sRoutine.Length > 0)
			{
				sRoutine = sRoutine + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
				throw new Exception(sRoutine);
			}

			return sRst;
		}

		//''''''''''''''''''''''''''''''''''''''''''''''''
		// This function is the original source of truth in deriving the project var full name
		//''''''''''''''''''''''''''''''''''''''''''''''''
		public static string GetVarFullName(int iMID, string sName)
		{
			string sRoutine = "";
			string sRst = "";
			try
			{
				// A model ID of zero or less, or an empty name, throws with a localized message
				// instead of returning. A null sName fails on Length and is also rethrown,
				// wrapped.
				if (iMID <= 0)
				{
                    sRoutine = string.Format(AOLLocalization.Properties.Resources.InvalidModelIDEncountered, iMID.ToString());
					goto ExitProc;
				}

				if (sName.Length == 0)
				{
                    sRoutine = AOLLocalization.Properties.Resources.BlankVariableNameEncountered;
					goto ExitProc;
				}

				// For iMID 12 and sName Temp the result is 12_Temp.
				sRst = iMID.ToString() + "_" + sName;
			}
			catch (Exception ex)
			{
				sRoutine = ex.Message + "\r\n" + ex.StackTrace;
			}
		ExitProc:
			if (sRoutine.Length > 0)
			{
				sRoutine = sRoutine + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
				throw new Exception(sRoutine);
			}

			return sRst;
		}
		/// <summary>
		/// Returns error text, empty on success; xObj stays null on any failure before the field is
		/// read.
		/// </summary>
		public string GetProp(string sPropertyName, out object xObj)
		{
			string sRoutine = "";
            string sFldName;
			System.Reflection.FieldInfo xFI;

			xObj = null;
			xFI = null;
			try
			{
                // Translate sPropertyName into the Field Name
                // sPropertyName may also be the alias Field name
                sRoutine = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFldName);
                if (sRoutine.Length > 0)
					goto ExitProc;

                // Get the field name for the class
                // Because AOL_Library.Data.Step and System.Step collide, we need to rename the Step field to Step_Renamed
                // So if it's step, it's now Step_Renamed :-)
                // Also rename ModelID (which is an Object Property) to MIDB
                //
                string sFieldNameClass;
                // STEP is tested against the column name returned above, but MID is tested against
                // the property name as passed in.
                if (sFldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
                    sFieldNameClass = sFldName + "_Renamed";
                else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                    sFieldNameClass = "MIDB";
                else
                    sFieldNameClass = sFldName;

                // Get Field Info
                xFI = GetType().GetField(sFieldNameClass);
				// Type.GetField(string) finds only public fields by exact, case-sensitive name, so
				// the resolved name must match the declared field; otherwise the
				// unrecognised-property text is returned.
				if (xFI == null)
				{
                    sRoutine = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
					goto ExitProc;
				}

				// For a column field this returns the AOLFieldValue object itself, not its
				// TheValue, so callers must unwrap it; plain fields such as AutoID come back
				// boxed.
				xObj = xFI.GetValue(this);
			}
			catch (Exception ex)
			{
				sRoutine = ex.Message + "\r\n" + ex.StackTrace;
			}

		ExitProc:
			if (sRoutine.Length > 0)
				sRoutine = sRoutine + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

			return sRoutine;
		}
		public string SetProp(string sPropertyName, object xObj)
		{
			string sRoutine = "";
            string sFldName;
            System.Reflection.FieldInfo xFI = null;

			try
			{
                // Translate sPropertyName into the Field Name
                // sPropertyName may also be the alias Field name
                sRoutine = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFldName);
                if (sRoutine.Length > 0)
					goto ExitProc;

                // Get the field name for the class
                // Because AOL_Library.Data.Step and System.Step collide, we need to rename the Step field to Step_Renamed
                // So if it's step, it's now Step_Renamed :-)
                // Also rename ModelID (which is an Object Property) to MIDB
                //
                string sFieldNameClass;
                if (sFldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
                    sFieldNameClass = sFldName + "_Renamed";
                else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                    sFieldNameClass = "MIDB";
                else
                    sFieldNameClass = sFldName;

                // Get Field Info
                xFI = GetType().GetField(sFieldNameClass);
				if (xFI == null)
				{
                    sRoutine = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
					goto ExitProc;
				}

				// A column field keeps its AOLFieldValue instance and only TheValue is replaced,
				// so its table and column binding survive. Plain fields are assigned directly, and
				// a value of the wrong type makes SetValue throw, which comes back as error text.
				AOLFieldValue xFV = xFI.GetValue(this) as AOLFieldValue;
				if (xFV != null)
				{
					xFV.TheValue = xObj;
				}
				else
				{
					xFI.SetValue(this, xObj);
				}
			}
			catch (Exception ex)
			{
				sRoutine = ex.Message + "\r\n" + ex.StackTrace;
			}

		ExitProc:
			if (sRoutine.Length > 0)
				sRoutine = sRoutine + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

			return sRoutine;
		}
	}
}
