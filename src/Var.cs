/*
 * Holds one row of the VARIABLES table in memory: each column is an AOLFieldValue tagged with its
 * table and column name, alongside extra model data, tag-name strings and a few properties that
 * are not columns. GetProp and SetProp reach any column or field by name at run time. They ask
 * AOLSystemHelper.GetFieldName to map the property name to a field name, and then use reflection.
 * InitializationForModelInputRun resets most columns to the defaults kept in
 * AOLSystemHelper.dicAOLTableInfo, so that table info must be loaded before it is called. Errors
 * are gathered into a string with the routine name appended; some methods throw it and others
 * return it, with an empty string meaning success.
 */
using System;
using AOLLocalization;


namespace WelraRel
{
	/// <summary>
	/// Also implements IProjectDataRecord, so callers can treat it as a generic record through
	/// GetProp, SetProp and GetVarFullName.
	/// </summary>
	public class Var : System.IDisposable, IProjectDataRecord
	{

		//**********************************************************
		//Image for AOL VARIABLES table
		//**********************************************************
		public AOLFieldValue Name = new AOLFieldValue("VARIABLES", "NAME");
		public AOLFieldValue Description = new AOLFieldValue("VARIABLES", "DESCRIPTION");
		public AOLFieldValue SourceTag = new AOLFieldValue("VARIABLES", "SOURCETAG");
		public AOLFieldValue SourceTagType = new AOLFieldValue("VARIABLES", "SOURCETAGTYPE");
		public AOLFieldValue TargetTag = new AOLFieldValue("VARIABLES", "TARGETTAG");
		public AOLFieldValue LookAheadResult = new AOLFieldValue("VARIABLES", "LOOKAHEADRESULT");
		public AOLFieldValue BadDataFlag = new AOLFieldValue("VARIABLES", "BADDATAFLAG");
		public AOLFieldValue Critical = new AOLFieldValue("VARIABLES", "CRITICAL");
		public AOLFieldValue TestFrozenValues = new AOLFieldValue("VARIABLES", "TESTFROZENVALUES");
		public AOLFieldValue DefaultValue = new AOLFieldValue("VARIABLES", "DEFAULTVALUE");
		public AOLFieldValue DefaultCharVal = new AOLFieldValue("VARIABLES", "DEFAULTCHARVAL");
		public AOLFieldValue VarUnitsType = new AOLFieldValue("VARIABLES", "VARUNITSTYPE");
		public AOLFieldValue VariableUnits = new AOLFieldValue("VARIABLES", "VARIABLEUNITS");
		public AOLFieldValue ParameterPair = new AOLFieldValue("VARIABLES", "PARAMETERPAIR");
		public AOLFieldValue PairedTo = new AOLFieldValue("VARIABLES", "PAIREDTO");
		public AOLFieldValue SecMeas = new AOLFieldValue("VARIABLES", "SECMEAS");
		public AOLFieldValue AlternateTo = new AOLFieldValue("VARIABLES", "ALTERNATETO");
		public AOLFieldValue OverrideValue = new AOLFieldValue("VARIABLES", "OVERRIDEVALUE");
		public AOLFieldValue OverrideFlag = new AOLFieldValue("VARIABLES", "OVERRIDEFLAG");
		public AOLFieldValue ParamValue = new AOLFieldValue("VARIABLES", "PARAMVALUE");
		public AOLFieldValue ParamFlag = new AOLFieldValue("VARIABLES", "PARAMFLAG");
		public AOLFieldValue BoundsUpper1Tag = new AOLFieldValue("VARIABLES", "BOUNDSUPPER1TAG");
		public AOLFieldValue BoundsUpper2Tag = new AOLFieldValue("VARIABLES", "BOUNDSUPPER2TAG");
		public AOLFieldValue BoundsLower1Tag = new AOLFieldValue("VARIABLES", "BOUNDSLOWER1TAG");
		public AOLFieldValue BoundsLower2Tag = new AOLFieldValue("VARIABLES", "BOUNDSLOWER2TAG");
		public AOLFieldValue BoundsUpper1Flag = new AOLFieldValue("VARIABLES", "BOUNDSUPPER1FLAG");
		public AOLFieldValue BoundsUpper2Flag = new AOLFieldValue("VARIABLES", "BOUNDSUPPER2FLAG");
		public AOLFieldValue BoundsLower1Flag = new AOLFieldValue("VARIABLES", "BOUNDSLOWER1FLAG");
		public AOLFieldValue BoundsLower2Flag = new AOLFieldValue("VARIABLES", "BOUNDSLOWER2FLAG");
		public AOLFieldValue OptCaseValidityUpperLimit = new AOLFieldValue("VARIABLES", "OPTCASEVALIDITYUPPERLIMIT");
		public AOLFieldValue OptCaseValidityLowerLimit = new AOLFieldValue("VARIABLES", "OPTCASEVALIDITYLOWERLIMIT");
		/// <summary>
		/// The STEP column is held in Step_Renamed rather than a field named after the column, and
		/// GetProp and SetProp send the STEP field name here explicitly.
		/// </summary>
		public AOLFieldValue Step_Renamed = new AOLFieldValue("VARIABLES", "STEP");
		public AOLFieldValue StepCase = new AOLFieldValue("VARIABLES", "STEPCASE");
		public AOLFieldValue StartPosition = new AOLFieldValue("VARIABLES", "STARTPOSITION");
		public AOLFieldValue OptDV = new AOLFieldValue("VARIABLES", "OPTDV");
		public AOLFieldValue CtrlDV1 = new AOLFieldValue("VARIABLES", "CTRLDV1");
		public AOLFieldValue CtrlDV2 = new AOLFieldValue("VARIABLES", "CTRLDV2");
		public AOLFieldValue CtrlDV3 = new AOLFieldValue("VARIABLES", "CTRLDV3");
		public AOLFieldValue OptDVFlag = new AOLFieldValue("VARIABLES", "OPTDVFLAG");
		public AOLFieldValue CtrlDV1Flag = new AOLFieldValue("VARIABLES", "CTRLDV1FLAG");
		public AOLFieldValue CtrlDV2Flag = new AOLFieldValue("VARIABLES", "CTRLDV2FLAG");
		public AOLFieldValue CtrlDV3Flag = new AOLFieldValue("VARIABLES", "CTRLDV3FLAG");
		public AOLFieldValue ActionForOffOptOnCtrl = new AOLFieldValue("VARIABLES", "ACTIONFOROFFOPTONCTRL");
		public AOLFieldValue ActionForOffOptOffCtrl = new AOLFieldValue("VARIABLES", "ACTIONFOROFFOPTOFFCTRL");
		public AOLFieldValue ControlledPair = new AOLFieldValue("VARIABLES", "CONTROLLEDPAIR");
		public AOLFieldValue ManipulatedPair = new AOLFieldValue("VARIABLES", "MANIPULATEDPAIR");
		public AOLFieldValue RTOResultsValue = new AOLFieldValue("VARIABLES", "RTORESULTSVALUE");
		public AOLFieldValue RTOResultsMove = new AOLFieldValue("VARIABLES", "RTORESULTSMOVE");
		public AOLFieldValue ImplementationPeriod = new AOLFieldValue("VARIABLES", "IMPLEMENTATIONPERIOD");
		public AOLFieldValue ImplementationDelay = new AOLFieldValue("VARIABLES", "IMPLEMENTATIONDELAY");
		public AOLFieldValue DMCHigh = new AOLFieldValue("VARIABLES", "DMCHIGH");
		public AOLFieldValue DMCLow = new AOLFieldValue("VARIABLES", "DMCLOW");
		public AOLFieldValue SetPoint = new AOLFieldValue("VARIABLES", "SETPOINT");
		public AOLFieldValue DMCHighActive = new AOLFieldValue("VARIABLES", "DMCHIGHACTIVE");
		public AOLFieldValue DMCLowActive = new AOLFieldValue("VARIABLES", "DMCLOWACTIVE");
		public AOLFieldValue SetPointChangeOption = new AOLFieldValue("VARIABLES", "SETPOINTCHANGEOPTION");
		public AOLFieldValue ImplementTarget = new AOLFieldValue("VARIABLES", "IMPLEMENTTARGET");
		public AOLFieldValue ImplementMove = new AOLFieldValue("VARIABLES", "IMPLEMENTMOVE");
		public AOLFieldValue ImplementFlag = new AOLFieldValue("VARIABLES", "IMPLEMENTFLAG");
		public AOLFieldValue ObeyStepBoundOnImpl = new AOLFieldValue("VARIABLES", "OBEYSTEPBOUNDONIMPL");
		public AOLFieldValue DMCCritical = new AOLFieldValue("VARIABLES", "DMCCRITICAL");
		public AOLFieldValue CtrlLastRunTime1 = new AOLFieldValue("VARIABLES", "CTRLLASTRUNTIME1");
		public AOLFieldValue CtrlLastRunTime2 = new AOLFieldValue("VARIABLES", "CTRLLASTRUNTIME2");
		public AOLFieldValue CtrlLastUpdateTime1 = new AOLFieldValue("VARIABLES", "CTRLLASTUPDATETIME1");
		public AOLFieldValue CtrlLastUpdateTime2 = new AOLFieldValue("VARIABLES", "CTRLLASTUPDATETIME2");
		public AOLFieldValue DMCPUpdateFlag = new AOLFieldValue("VARIABLES", "DMCPUPDATEFLAG");
		public AOLFieldValue ActiveConstraint = new AOLFieldValue("VARIABLES", "ACTIVECONSTRAINT");
		public AOLFieldValue ShadowPrice = new AOLFieldValue("VARIABLES", "SHADOWPRICE");
		public AOLFieldValue MeasProcFlag = new AOLFieldValue("VARIABLES", "MEASPROCFLAG");
		public AOLFieldValue FullCaseOutTag = new AOLFieldValue("VARIABLES", "FULLCASEOUTTAG");
		public AOLFieldValue AltSourceTag = new AOLFieldValue("VARIABLES", "ALTSOURCETAG");
		public AOLFieldValue WeightTag = new AOLFieldValue("VARIABLES", "WEIGHTTAG");
		public AOLFieldValue Miscellaneous = new AOLFieldValue("VARIABLES", "MISCELLANEOUS");

		//**********************************************************
		//Addtional fields to AOL array
		//**********************************************************
		public Int32 MIDB;
		/// <summary>
		/// These plain fields are not AOLFieldValue wrappers. If a name resolves to one of them,
		/// SetProp assigns it directly with FieldInfo.SetValue, so the passed object must already
		/// have the field's exact type.
		/// </summary>
		public string PhysicalTypeDisplayName;
		public string UnitsInModel;
		public string UnitsTypeInModel;
		public Int32 ObjectType; //var, step, meas, etc
		public Int32 SpecType; //if this is a spec creation, type of creation
		public Int16 VariableType; //valid, invalid
		public Int32 XID;
		public Int32 Idummy;
		public string Sdummy;
		public Int32 VarID;


		/// <summary>
		/// Set by the first Dispose(bool) call so that later calls, from Dispose or from the
		/// finalizer, return at once.
		/// </summary>
		private bool m_Disposed = false;
		public bool Updated = true;
		//********************************************************************************************************
		//cxs file names
		//********************************************************************************************************
		public string APEOVarCxsFullName
		{
			// Returns an empty string until a value with the required prefix has been accepted,
			// and never returns null.
			get
			{
				return m_APEOVarCxsFullName;
			}
			// Only non-empty values that start with the fixed flowsheet prefix, compared ignoring
			// case, are stored. For example "top.appmodel.eo flowsheet.appmodel.X" is kept. Null,
			// empty or any other value is dropped without error, and the previous value stays.
			set
			{
				string errmsg = "";
				try
				{
					if (!string.IsNullOrEmpty(value))
					{
						if (value.StartsWith("Top.appModel.EO Flowsheet.appModel.", StringComparison.InvariantCultureIgnoreCase))
						{
							m_APEOVarCxsFullName = value;
						}
					}
				}
				catch (Exception ex)
				{
					errmsg = ex.Message + "\r\n" + ex.StackTrace;
				}

				if (errmsg != "")
				{
					// Inside a property setter the reflected method is the accessor, so the suffix
					// reads like "Routine=Var.Void set_APEOVarCxsFullName(System.String)".
					errmsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
					throw new Exception(errmsg);
				}
			}
		}

		/// <summary>
		/// Starts empty, and the setter only ever writes non-empty strings, so this never holds
		/// null.
		/// </summary>
		private string m_APEOVarCxsFullName = "";
		/// <summary>
		/// Plain pass-through with no checks, so null can be stored and returned.
		/// </summary>
		public string HEOTopLevelSubflowsheetName
		{
			get
			{
				return m_HEOTopLevelSubflowsheetName;
			}
			set
			{
				m_HEOTopLevelSubflowsheetName = value;
			}
		}

		private string m_HEOTopLevelSubflowsheetName = "";
		/// <summary>
		/// Plain pass-through that starts at 0 and accepts any short value.
		/// </summary>
		public short SolutionMode
		{
			get
			{
				return m_SolutionMode;
			}
			set
			{
				m_SolutionMode = value;
			}
		}

		private short m_SolutionMode = 0;


		//********************************************************************************************************
		//Tag names in model
		//********************************************************************************************************
		public string SourceTagName = "";
		public string TargetTagName = "";
		public string RTOResultsValueName = "";
		public string LookAheadResultName = "";
		public string BoundsUpper1TagName = "";
		public string BoundsUpper2TagName = "";
		public string BoundsLower1TagName = "";
		public string BoundsLower2TagName = "";
		public string StepName = "";
		public string StartPositionName = "";
		public string OptDVName = "";
		public string CtrlDV1Name = "";
		public string CtrlDV2Name = "";
		public string CtrlDV3Name = "";
		public string RTOResultsMoveName = "";
		public string DMCHighName = "";
		public string DMCLowName = "";
		public string SetPointName = "";
		public string ImplementTargetName = "";
		public string ImplementMoveName = "";
		public string ImplementFlagName = "";
		public string DMCPUpdateFlagName = "";
		public string ActiveConstraintName = "";
		public string ShadowPriceName = "";
		public string FullCaseOutTagName = "";
		public string AltSourceTagName = "";
		public string WeightTagName = "";
		public string ParameterPairName = "";
		public string PairedToName = "";
		public string SecMeasName = "";
		public string AlternateToName = "";
		public string ControlledPairName = "";
		public string ManipulatedPairName = "";
		/// <summary>
		/// The backing field has no initializer, so this returns null until it is set, unlike the
		/// tag-name strings above, which start empty.
		/// </summary>
		public string NameWORoot
		{
			get
			{
				return m_NameWORoot;
			}
			set
			{
				m_NameWORoot = value;
			}
		}

		private string m_NameWORoot;
		/// <summary>
		/// Like NameWORoot, this is null on a new instance until something assigns it.
		/// </summary>
		public string Displayname
		{
			get
			{
				return m_Displayname;
			}
			set
			{
				m_Displayname = value;
			}
		}

		private string m_Displayname;

		/// <summary>
		/// Any exception raised while disposing is caught here and does not reach the caller; the
		/// message is built but neither thrown nor returned.
		/// </summary>
		public void Dispose()
		{
			string errmsg = "";
			try
			{
				Dispose(true);
				// Skips the finalizer once disposal has run, so ~Var does not call Dispose(false)
				// a second time.
				System.GC.SuppressFinalize(this);
			}
			catch (Exception ex)
			{
				errmsg = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (errmsg.Length > 0)
			{
				errmsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}
		}
		/// <summary>
		/// Releases nothing and ignores bIsdisposing; its only effect is to mark the instance
		/// disposed once.
		/// </summary>
		protected virtual void Dispose(bool bIsdisposing)
		{
			if (this.m_Disposed)
			{
				return;
			}
			this.m_Disposed = true;
		}
		/// <summary>
		/// Runs only when Dispose() was never called, because that call suppresses finalization.
		/// </summary>
		~Var()
		{
			Dispose(false);
		}

		/// <summary>
		/// Table key passed to AOLSystemHelper.GetFieldName by GetProp and SetProp;
		/// InitializationForModelInputRun uses its own local copy of the same text.
		/// </summary>
		static string m_TableNameU = "VARIABLES";
		/// <summary>
		/// All AOLFieldValue fields are built by their initializers before this body runs. The body
		/// assigns the tag-name strings the same empty value their initializers already gave them.
		/// </summary>
		public Var()
		{
			SourceTagName = "";
			TargetTagName = "";
			RTOResultsValueName = "";
			LookAheadResultName = "";
			BoundsUpper1TagName = "";
			BoundsUpper2TagName = "";
			BoundsLower1TagName = "";
			BoundsLower2TagName = "";
			StepName = "";
			StartPositionName = "";
			OptDVName = "";
			CtrlDV1Name = "";
			CtrlDV2Name = "";
			CtrlDV3Name = "";
			RTOResultsMoveName = "";
			DMCHighName = "";
			DMCLowName = "";
			SetPointName = "";
			ImplementTargetName = "";
			ImplementMoveName = "";
			ImplementFlagName = "";
			DMCPUpdateFlagName = "";
			ActiveConstraintName = "";
			ShadowPriceName = "";
			FullCaseOutTagName = "";
			AltSourceTagName = "";
			WeightTagName = "";
			ParameterPairName = "";
			PairedToName = "";
			SecMeasName = "";
			AlternateToName = "";
			ControlledPairName = "";
			ManipulatedPairName = "";
		}

		//Var Full Name
		public static string GetVarFullName(Int32 iMID, string sName)
		{
			// Builds the key as the model id, an underscore and the variable name. For example
			// iMID 12 and sName "FEED" give "12_FEED".
			string errmsg = "";
			string varfullname = "";
			try
			{
				// The model id is checked first, so a zero or negative id is reported even when
				// the name is also blank.
				if (iMID <= 0)
				{
					errmsg = string.Format(AOLLocalization.Properties.Resources.InvalidModelIDEncountered, iMID.ToString());
				}
				else if (sName.Length == 0)
				{
					// A null sName throws here; the catch below turns that into the message that
					// is then rethrown.
					errmsg = AOLLocalization.Properties.Resources.BlankVariableNameEncountered;
				}
				else
				{
					varfullname = iMID.ToString() + "_" + sName;
				}
			}
			catch (Exception ex)
			{
				errmsg = ex.Message + "\r\n" + ex.StackTrace;
			}

			// Every failure is thrown rather than returned, so any value this method returns is a
			// non-empty key.
			if (errmsg.Length > 0)
			{
				errmsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
				throw new Exception(errmsg);
			}
			return varfullname;
		}
		/// <summary>
		/// Uses MIDB as the model id and the Name column's string value. Errors from the static
		/// overload are wrapped again, so the message carries two Routine lines.
		/// </summary>
		public string GetVarFullName()
		{
			string errmsg = "";
			string varfullname = "";
			try
			{
				varfullname = GetVarFullName(this.MIDB, this.Name.GetStringValue());
			}
			catch (Exception ex)
			{
				errmsg = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (errmsg.Length > 0)
			{
				errmsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
				throw new Exception(errmsg);
			}

			return varfullname;
		}

		/// <summary>
		/// Returns an empty string on success with xObj set to the field's current object;
		/// otherwise it returns the error text and xObj stays null. For a column field, xObj is the
		/// AOLFieldValue wrapper itself, not its TheValue.
		/// </summary>
		public string GetProp(string sPropertyName, out object xObj)
		{
			string errmsg = "";
			string sFieldName = "";
			xObj = null;
			System.Reflection.FieldInfo mm = null;
			try
			{
				// A non-empty result from the lookup skips the reflection step and is returned as
				// it is, with the routine suffix added.
				errmsg = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
				if (errmsg.Length == 0)
				{
					string name;
					// The STEP test uses the mapped field name, while the MID test below uses the
					// caller's property name. Both checks ignore case.
					if (sFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
					{
						name = sFieldName + "_Renamed";
					}
					else
					{
						if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
						{
							name = "MIDB";
						}
						else
						{
							name = sFieldName;
						}
					}

					// GetField(string) finds only public fields, matched by exact, case-sensitive
					// name, so properties such as Displayname or SolutionMode are never found this
					// way.
					mm = this.GetType().GetField(name);
					if (mm == null)
					{
						errmsg = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
					}
					else
					{
						xObj = mm.GetValue(this);
					}
				}
			}
			catch (Exception ex)
			{
				errmsg = ex.Message + "\r\n" + ex.StackTrace;
			}

			// The suffix is added but the message is returned, not thrown, so callers must check
			// for a non-empty result.
			if (errmsg.Length > 0)
			{
				errmsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return errmsg;
		}

		/// <summary>
		/// Resolves the name exactly as GetProp does. It returns an empty string on success or the
		/// error text, and never throws.
		/// </summary>
		public string SetProp(string sPropertyName, object xObj)
		{
			string errmsg = "";
			string sFieldName = "";
			System.Reflection.FieldInfo mm = null;
			try
			{
				errmsg = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
				if (errmsg.Length == 0)
				{
					string name;
					if (sFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
					{
						name = sFieldName + "_Renamed";
					}
					else
					{
						if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
						{
							name = "MIDB";
						}
						else
						{
							name = sFieldName;
						}
					}

					mm = this.GetType().GetField(name);
					if (mm == null)
					{
						// An unmatched name leaves the instance unchanged.
						errmsg = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
					}
					else if ((mm.GetValue(this) as AOLFieldValue) != null)
					{
						(mm.GetValue(this) as AOLFieldValue).TheValue = xObj;
					}
					else
					{
						// Reached for plain fields and for any AOLFieldValue field that is
						// currently null. For a non-null wrapper, only its TheValue is replaced,
						// so the wrapper keeps its table and column names. A type mismatch here
						// throws ArgumentException, which is caught and returned as text.
						mm.SetValue(this, xObj);
					}
				}
			}
			catch (Exception ex)
			{
				// Exceptions, including one from the wrapper's TheValue setter, end up in the
				// returned string rather than propagating.
				errmsg = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (errmsg.Length > 0)
			{
				errmsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return errmsg;
		}

		/// <summary>
		/// Resets the columns used by a model input run to their table defaults and returns an
		/// empty string on success or the error text.
		/// </summary>
		public string InitializationForModelInputRun()
		{
			string errmsg = "";

			string tablenameu = "VARIABLES";
			try
			{
				// Throws KeyNotFoundException if the table info has not been loaded; the catch
				// returns that as the error string.
				AOLTableInfo ti = AOLSystemHelper.dicAOLTableInfo[tablenameu];

				// Each column takes its default through the getter matching its type: int, short,
				// double, float, string or Boolean. Name, Description, SourceTag, SourceTagType,
				// TargetTag, Critical, TestFrozenValues, VarUnitsType, VariableUnits,
				// RTOResultsValue, the CtrlLast time columns and Miscellaneous are not reset and
				// keep their current values.
				LookAheadResult.TheValue = ti.dicAOLFieldInfo["LOOKAHEADRESULT"].GetDefaultValueForInt();
				BadDataFlag.TheValue = ti.dicAOLFieldInfo["BADDATAFLAG"].GetDefaultValueForShort();
				DefaultValue.TheValue = ti.dicAOLFieldInfo["DEFAULTVALUE"].GetDefaultValueForDouble();
				DefaultCharVal.TheValue = ti.dicAOLFieldInfo["DEFAULTCHARVAL"].GetDefaultValueForString();
				ParameterPair.TheValue = ti.dicAOLFieldInfo["PARAMETERPAIR"].GetDefaultValueForInt();
				PairedTo.TheValue = ti.dicAOLFieldInfo["PAIREDTO"].GetDefaultValueForInt();
				SecMeas.TheValue = ti.dicAOLFieldInfo["SECMEAS"].GetDefaultValueForInt();
				AlternateTo.TheValue = ti.dicAOLFieldInfo["ALTERNATETO"].GetDefaultValueForInt();
				ControlledPair.TheValue = ti.dicAOLFieldInfo["CONTROLLEDPAIR"].GetDefaultValueForInt();
				ManipulatedPair.TheValue = ti.dicAOLFieldInfo["MANIPULATEDPAIR"].GetDefaultValueForInt();
				OverrideValue.TheValue = ti.dicAOLFieldInfo["OVERRIDEVALUE"].GetDefaultValueForDouble();
				OverrideFlag.TheValue = ti.dicAOLFieldInfo["OVERRIDEFLAG"].GetDefaultValueForShort();
				ParamValue.TheValue = ti.dicAOLFieldInfo["PARAMVALUE"].GetDefaultValueForDouble();
				ParamFlag.TheValue = ti.dicAOLFieldInfo["PARAMFLAG"].GetDefaultValueForShort();
				BoundsUpper1Tag.TheValue = ti.dicAOLFieldInfo["BOUNDSUPPER1TAG"].GetDefaultValueForInt();
				BoundsUpper2Tag.TheValue = ti.dicAOLFieldInfo["BOUNDSUPPER2TAG"].GetDefaultValueForInt();
				BoundsLower1Tag.TheValue = ti.dicAOLFieldInfo["BOUNDSLOWER1TAG"].GetDefaultValueForInt();
				BoundsLower2Tag.TheValue = ti.dicAOLFieldInfo["BOUNDSLOWER2TAG"].GetDefaultValueForInt();
				BoundsUpper1Flag.TheValue = ti.dicAOLFieldInfo["BOUNDSUPPER1FLAG"].GetDefaultValueForShort();
				BoundsUpper2Flag.TheValue = ti.dicAOLFieldInfo["BOUNDSUPPER2FLAG"].GetDefaultValueForShort();
				BoundsLower1Flag.TheValue = ti.dicAOLFieldInfo["BOUNDSLOWER1FLAG"].GetDefaultValueForShort();
				BoundsLower2Flag.TheValue = ti.dicAOLFieldInfo["BOUNDSLOWER2FLAG"].GetDefaultValueForShort();
				OptCaseValidityUpperLimit.TheValue = ti.dicAOLFieldInfo["OPTCASEVALIDITYUPPERLIMIT"].GetDefaultValueForDouble();
				OptCaseValidityLowerLimit.TheValue = ti.dicAOLFieldInfo["OPTCASEVALIDITYLOWERLIMIT"].GetDefaultValueForDouble();
				// The STEP default goes into Step_Renamed, the field that holds the STEP column.
				Step_Renamed.TheValue = ti.dicAOLFieldInfo["STEP"].GetDefaultValueForInt();
				StepCase.TheValue = ti.dicAOLFieldInfo["STEPCASE"].GetDefaultValueForShort();
				StartPosition.TheValue = ti.dicAOLFieldInfo["STARTPOSITION"].GetDefaultValueForInt();
				OptDV.TheValue = ti.dicAOLFieldInfo["OPTDV"].GetDefaultValueForInt();
				CtrlDV1.TheValue = ti.dicAOLFieldInfo["CTRLDV1"].GetDefaultValueForInt();
				CtrlDV2.TheValue = ti.dicAOLFieldInfo["CTRLDV2"].GetDefaultValueForInt();
				CtrlDV3.TheValue = ti.dicAOLFieldInfo["CTRLDV3"].GetDefaultValueForInt();
				OptDVFlag.TheValue = ti.dicAOLFieldInfo["OPTDVFLAG"].GetDefaultValueForShort();
				CtrlDV1Flag.TheValue = ti.dicAOLFieldInfo["CTRLDV1FLAG"].GetDefaultValueForShort();
				CtrlDV2Flag.TheValue = ti.dicAOLFieldInfo["CTRLDV2FLAG"].GetDefaultValueForShort();
				CtrlDV3Flag.TheValue = ti.dicAOLFieldInfo["CTRLDV3FLAG"].GetDefaultValueForShort();
				ActionForOffOptOnCtrl.TheValue = ti.dicAOLFieldInfo["ACTIONFOROFFOPTONCTRL"].GetDefaultValueForShort();
				ActionForOffOptOffCtrl.TheValue = ti.dicAOLFieldInfo["ACTIONFOROFFOPTOFFCTRL"].GetDefaultValueForShort();
				RTOResultsMove.TheValue = ti.dicAOLFieldInfo["RTORESULTSMOVE"].GetDefaultValueForInt();
				// These two columns take float defaults, unlike the int and short getters used for
				// the other numeric columns.
				ImplementationPeriod.TheValue = ti.dicAOLFieldInfo["IMPLEMENTATIONPERIOD"].GetDefaultValueForFloat();
				ImplementationDelay.TheValue = ti.dicAOLFieldInfo["IMPLEMENTATIONDELAY"].GetDefaultValueForFloat();
				DMCHigh.TheValue = ti.dicAOLFieldInfo["DMCHIGH"].GetDefaultValueForInt();
				DMCLow.TheValue = ti.dicAOLFieldInfo["DMCLOW"].GetDefaultValueForInt();
				SetPoint.TheValue = ti.dicAOLFieldInfo["SETPOINT"].GetDefaultValueForInt();
				DMCHighActive.TheValue = ti.dicAOLFieldInfo["DMCHIGHACTIVE"].GetDefaultValueForShort();
				DMCLowActive.TheValue = ti.dicAOLFieldInfo["DMCLOWACTIVE"].GetDefaultValueForShort();
				SetPointChangeOption.TheValue = ti.dicAOLFieldInfo["SETPOINTCHANGEOPTION"].GetDefaultValueForShort();
				ImplementTarget.TheValue = ti.dicAOLFieldInfo["IMPLEMENTTARGET"].GetDefaultValueForInt();
				ImplementMove.TheValue = ti.dicAOLFieldInfo["IMPLEMENTMOVE"].GetDefaultValueForInt();
				ImplementFlag.TheValue = ti.dicAOLFieldInfo["IMPLEMENTFLAG"].GetDefaultValueForInt();
				ObeyStepBoundOnImpl.TheValue = ti.dicAOLFieldInfo["OBEYSTEPBOUNDONIMPL"].GetDefaultValueForShort();
				// DMCCritical is the only column here that is reset from a Boolean default.
				DMCCritical.TheValue = ti.dicAOLFieldInfo["DMCCRITICAL"].GetDefaultValueForBoolean();
				DMCPUpdateFlag.TheValue = ti.dicAOLFieldInfo["DMCPUPDATEFLAG"].GetDefaultValueForInt();
				ActiveConstraint.TheValue = ti.dicAOLFieldInfo["ACTIVECONSTRAINT"].GetDefaultValueForInt();
				ShadowPrice.TheValue = ti.dicAOLFieldInfo["SHADOWPRICE"].GetDefaultValueForInt();
				MeasProcFlag.TheValue = ti.dicAOLFieldInfo["MEASPROCFLAG"].GetDefaultValueForShort();
				FullCaseOutTag.TheValue = ti.dicAOLFieldInfo["FULLCASEOUTTAG"].GetDefaultValueForInt();
				AltSourceTag.TheValue = ti.dicAOLFieldInfo["ALTSOURCETAG"].GetDefaultValueForInt();
				// Assignments run in order, so if a column key is missing, the columns before it
				// have already been reset and the rest keep their old values.
				WeightTag.TheValue = ti.dicAOLFieldInfo["WEIGHTTAG"].GetDefaultValueForInt();
			}
			catch (Exception ex)
			{
				errmsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (errmsg != "")
			{
				errmsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			// The routine suffix is added only when an error occurred, so success still returns an
			// empty string.
			return errmsg;
		}
	}
}
