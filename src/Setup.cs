/*
 * Holds one record of setup settings, each a public AOLFieldValue field tagged with the table name
 * SETUP and its own column name. GetProp and SetProp reach these fields by name. Each maps the
 * property name to a field name through AOLSystemHelper.GetFieldName, using the static table name,
 * and then finds the public field on the runtime type by reflection. Both return an empty string
 * on success. On failure they return the message, followed by the stack trace for exceptions and
 * then the routine name. Disposal releases nothing and only sets a flag.
 */
using AOLLocalization.Properties;
using System;
using System.Reflection;

namespace WelraRel
{
	public class Setup : IDisposable, IProjectDataRecord
	{
		/// <summary>
		/// Each field is built with the table name and its column name. GetProp and SetProp find
		/// the field by its own name through reflection, so renaming a field makes the name
		/// returned by AOLSystemHelper.GetFieldName miss it and yields the not-recognized error.
		/// </summary>
		public AOLFieldValue ProjectName = new AOLFieldValue("SETUP", "PROJECTNAME");
		public AOLFieldValue Version = new AOLFieldValue("SETUP", "VERSION");
		public AOLFieldValue Description = new AOLFieldValue("SETUP", "DESCRIPTION");
		public AOLFieldValue AmbientPressure = new AOLFieldValue("SETUP", "AMBIENTPRESSURE");
		public AOLFieldValue FTPassword = new AOLFieldValue("SETUP", "FTPASSWORD");
		public AOLFieldValue MaxLogFileSize = new AOLFieldValue("SETUP", "MAXLOGFILESIZE");
		public AOLFieldValue UpdateInterval = new AOLFieldValue("SETUP", "UPDATEINTERVAL");
		public AOLFieldValue InitTimeOut = new AOLFieldValue("SETUP", "INITTIMEOUT");
		public AOLFieldValue Case1TimeOut = new AOLFieldValue("SETUP", "CASE1TIMEOUT");
		public AOLFieldValue SSColFreq = new AOLFieldValue("SETUP", "SSCOLFREQ");
		public AOLFieldValue SSCalcFreq = new AOLFieldValue("SETUP", "SSCALCFREQ");
		public AOLFieldValue SSOffset = new AOLFieldValue("SETUP", "SSOFFSET");
		public AOLFieldValue SSResFreq = new AOLFieldValue("SETUP", "SSRESFREQ");
		public AOLFieldValue SSMaxBadValues = new AOLFieldValue("SETUP", "SSMAXBADVALUES");
		public AOLFieldValue SSMaxBadTags = new AOLFieldValue("SETUP", "SSMAXBADTAGS");
		public AOLFieldValue SSCycleTol = new AOLFieldValue("SETUP", "SSCYCLETOL");
		public AOLFieldValue SSDevStatFlag = new AOLFieldValue("SETUP", "SSDEVSTATFLAG");
		public AOLFieldValue SSFlatLineCount = new AOLFieldValue("SETUP", "SSFLATLINECOUNT");
		public AOLFieldValue CVTBSaveFreq = new AOLFieldValue("SETUP", "CVTBSAVEFREQ");
		public AOLFieldValue EOModel = new AOLFieldValue("SETUP", "EOMODEL");
		public AOLFieldValue MessageLevel = new AOLFieldValue("SETUP", "MESSAGELEVEL");
		public AOLFieldValue NumHistDir = new AOLFieldValue("SETUP", "NUMHISTDIR");
		public AOLFieldValue MinHistFailedDir = new AOLFieldValue("SETUP", "MINHISTFAILEDDIR");
		public AOLFieldValue MinHistSolveDir = new AOLFieldValue("SETUP", "MINHISTSOLVEDIR");
		public AOLFieldValue SaveFilesToHist = new AOLFieldValue("SETUP", "SAVEFILESTOHIST");
		public AOLFieldValue AddFilesToHist = new AOLFieldValue("SETUP", "ADDFILESTOHIST");
		public AOLFieldValue DisableCimio = new AOLFieldValue("SETUP", "DISABLECIMIO");
		public AOLFieldValue RestInitSpecs = new AOLFieldValue("SETUP", "RESTINITSPECS");
		public AOLFieldValue ConnectListSize = new AOLFieldValue("SETUP", "CONNECTLISTSIZE");
		public AOLFieldValue CimioSmartDesc = new AOLFieldValue("SETUP", "CIMIOSMARTDESC");
		public AOLFieldValue CimioSmartUnits = new AOLFieldValue("SETUP", "CIMIOSMARTUNITS");
		public AOLFieldValue CimioAGDesc = new AOLFieldValue("SETUP", "CIMIOAGDESC");
		public AOLFieldValue CimioAGUnits = new AOLFieldValue("SETUP", "CIMIOAGUNITS");
		public AOLFieldValue TreatSuspectedAsGood = new AOLFieldValue("SETUP", "TREATSUSPECTEDASGOOD");
		public AOLFieldValue DebugPrintLevel = new AOLFieldValue("SETUP", "DEBUGPRINTLEVEL");
		public AOLFieldValue SysLogResetCount = new AOLFieldValue("SETUP", "SYSLOGRESETCOUNT");
		public AOLFieldValue AllowNonCritWrFails = new AOLFieldValue("SETUP", "ALLOWNONCRITWRFAILS");
		public AOLFieldValue DisSpecChanges = new AOLFieldValue("SETUP", "DISSPECCHANGES");
		public AOLFieldValue ModelWDogCount = new AOLFieldValue("SETUP", "MODELWDOGCOUNT");
		public AOLFieldValue URLforWSDLFile = new AOLFieldValue("SETUP", "URLFORWSDLFILE");
		public AOLFieldValue ChangeLogSize = new AOLFieldValue("SETUP", "CHANGELOGSIZE");
		public AOLFieldValue RestoreAfterRun = new AOLFieldValue("SETUP", "RESTOREAFTERRUN");
		public AOLFieldValue DataSourceForImport = new AOLFieldValue("SETUP", "DATASOURCEFORIMPORT");
		public AOLFieldValue StartDateForImport = new AOLFieldValue("SETUP", "STARTDATEFORIMPORT");
		public AOLFieldValue StartTimeForImport = new AOLFieldValue("SETUP", "STARTTIMEFORIMPORT");
		public AOLFieldValue EndDateForImport = new AOLFieldValue("SETUP", "ENDDATEFORIMPORT");
		public AOLFieldValue EndTimeForImport = new AOLFieldValue("SETUP", "ENDTIMEFORIMPORT");
		public AOLFieldValue UseProjectWideSchedule = new AOLFieldValue("SETUP", "USEPROJECTWIDESCHEDULE");
		public AOLFieldValue RunSequenceAOAP = new AOLFieldValue("SETUP", "RUNSEQUENCEAOAP");
		public AOLFieldValue RunSequenceInterval = new AOLFieldValue("SETUP", "RUNSEQUENCEINTERVAL");
		public AOLFieldValue RunSequenceIntervalUnits = new AOLFieldValue("SETUP", "RUNSEQUENCEINTERVALUNITS");
		public AOLFieldValue NormalizationThreshold = new AOLFieldValue("SETUP", "NORMALIZATIONTHRESHOLD");
		public AOLFieldValue AbsoluteTolerance = new AOLFieldValue("SETUP", "ABSOLUTETOLERANCE");
		public AOLFieldValue RelativeTolerance = new AOLFieldValue("SETUP", "RELATIVETOLERANCE");
		public AOLFieldValue ODActive = new AOLFieldValue("SETUP", "ODACTIVE");
		public AOLFieldValue EpsilonOD = new AOLFieldValue("SETUP", "EPSILONOD");
		public AOLFieldValue NPointsInDiskOD = new AOLFieldValue("SETUP", "NPOINTSINDISKOD");
		public AOLFieldValue DataToIncludeOD = new AOLFieldValue("SETUP", "DATATOINCLUDEOD");
		public AOLFieldValue ODMethod = new AOLFieldValue("SETUP", "ODMETHOD");
		public AOLFieldValue SSActive = new AOLFieldValue("SETUP", "SSACTIVE");
		public AOLFieldValue EpsilonSS = new AOLFieldValue("SETUP", "EPSILONSS");
		public AOLFieldValue NPointsInDiskSS = new AOLFieldValue("SETUP", "NPOINTSINDISKSS");
		public AOLFieldValue MaxNPoints = new AOLFieldValue("SETUP", "MAXNPOINTS");
		public AOLFieldValue DataToIncludeSS = new AOLFieldValue("SETUP", "DATATOINCLUDESS");
		public AOLFieldValue SSMethod = new AOLFieldValue("SETUP", "SSMETHOD");
		public AOLFieldValue ParallelActive = new AOLFieldValue("SETUP", "PARALLELACTIVE");
		public AOLFieldValue MatchedDataOption = new AOLFieldValue("SETUP", "MATCHEDDATAOPTION");
		public AOLFieldValue TaskCheckInterval = new AOLFieldValue("SETUP", "TASKCHECKINTERVAL");
		public AOLFieldValue ImportInfoFromAIModel = new AOLFieldValue("SETUP", "IMPORTINFOFROMAIMODEL");
		public AOLFieldValue Miscellaneous = new AOLFieldValue("SETUP", "MISCELLANEOUS");

		/// <summary>
		/// Table key passed to AOLSystemHelper.GetFieldName; it matches the first constructor
		/// argument of every field above.
		/// </summary>
		private static string m_TableNameU = "SETUP";

		/// <summary>
		/// Set by Dispose(bool) so that later calls return at once.
		/// </summary>
		private bool m_Disposed = false;

		#region IDisposable Members

		/// <summary>
		/// Runs Dispose(true) and then stops the finalizer from running; any exception is caught
		/// here, so Dispose does not throw to the caller.
		/// </summary>
		public void Dispose()
		{
			string sRet = "";

			try
			{
				// Dispose of this instance. 
				Dispose(true);
				// Suppress finalize for this instance. 
				GC.SuppressFinalize(this);
			}
			catch (Exception exc)
			{
				sRet = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (sRet.Length > 0)
			{
				sRet += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}
		}// public void Dispose()

		/// <summary>
		/// Shared disposal step for both Dispose and the finalizer, with bIsdisposing telling which
		/// one called. This class frees nothing either way and only records that disposal happened.
		/// It is virtual so a derived class can add cleanup.
		/// </summary>
		protected virtual void Dispose(bool bIsdisposing)
		{
			// Already been disposed, just return.
			if (m_Disposed == true)
			{
				return;
			}

			m_Disposed = true;
		}// protected virtual void Dispose (bool bIsdisposing)

		/// <summary>
		/// Runs only when Dispose was not called, because Dispose suppresses finalization; it
		/// passes false so other managed objects are not touched.
		/// </summary>
		~Setup()
		{
			// Do not change this code. Put Dispose logic in Dispose(bool bIsdisposing) above.
			Dispose(false);
		}// ~Setup()

		#endregion

		#region Public instance methods [IProjectDataRecord]

		/// <summary>
		/// On success, xObj is the field's current value, which for these fields is the live
		/// AOLFieldValue object rather than its TheValue, so changes the caller makes to it show up
		/// in this record. On failure, xObj stays null.
		/// </summary>
		public string GetProp(string sPropertyName, out object xObj)
		{
			string sRet = "";
			string sFieldName;
			FieldInfo fieldinfo = null;

			xObj = null;

			try
			{
				// A non-empty result means the property name has no mapping for this table; the
				// jump keeps that message and only adds the routine name.
				sRet = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
				if (sRet.Length > 0) goto Error_Handler;

				// GetField finds only public fields, by exact name, on the runtime type, so fields
				// declared on a derived class are found as well.
				fieldinfo = this.GetType().GetField(sFieldName);
				if (fieldinfo == null)
				{
					sRet = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
					goto Error_Handler;
				}

				xObj = fieldinfo.GetValue(this);
			}
			catch (Exception exc)
			{
				sRet = exc.Message + "\r\n" + exc.StackTrace;
			}

		// Reached both by the goto jumps and by falling through after the try block, so the
		// routine name is appended once for every kind of error.
		Error_Handler:

			if (sRet.Length > 0)
			{
				sRet += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}

			return sRet;
		}// public string GetProp(string sPropertyName, out object xObj)

		/// <summary>
		/// Writes into the named field in one of four ways, chosen by whether the field holds an
		/// AOLFieldValue and whether xObj is one. An existing holder is updated in place rather
		/// than replaced, so a reference handed out by GetProp sees the new value.
		/// </summary>
		public string SetProp(string sPropertyName, object xObj)
		{
			string sRet = "";
			string sFieldName;
			FieldInfo fieldinfo = null;

			try
			{
				sRet = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
				if (sRet.Length > 0) goto Error_Handler;

				fieldinfo = this.GetType().GetField(sFieldName);
				if (fieldinfo == null)
				{
					sRet = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
					goto Error_Handler;
				}

				AOLFieldValue xFV = xObj as AOLFieldValue;
				// Null when the field is not an AOLFieldValue or currently holds null; the field
				// itself is then overwritten below.
				AOLFieldValue xFVEx = fieldinfo.GetValue(this) as AOLFieldValue;
				if (xFVEx != null)
				{
					if (xFV != null)
					{
						// Using AOLFieldValue.TheValue and AOLFieldValue.IsUserEntered.
						xFVEx.TheValue = xFV.TheValue;
						xFVEx.IsUserEntered = xFV.IsUserEntered;
					}
					else
					{
						// Only using AOLFieldValue.TheValue.
						xFVEx.TheValue = xObj;
						// A plain value counts as user-entered: passing the integer 5 stores 5 in
						// TheValue and sets IsUserEntered to true, whatever it was before.
						xFVEx.IsUserEntered = true;
					}
				}
				else
				{
					// FieldInfo.SetValue throws ArgumentException when the value cannot be stored
					// in the field's type; the catch turns that into the returned error text.
					if (xFV != null)
					{
						// Calling with FV to value.
						fieldinfo.SetValue(this, xFV.TheValue);
					}
					else
					{
						// Normal case, calling with value to value.
						fieldinfo.SetValue(this, xObj);
					}
				}
			}
			catch (Exception exc)
			{
				sRet = exc.Message + "\r\n" + exc.StackTrace;
			}

		Error_Handler:

			if (sRet.Length > 0)
			{
				sRet += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}

			return sRet;
		}// public string SetProp(string sPropertyName, object xObj)

		#endregion
	}// public class Setup : IDisposable, IProjectDataRecord
}
