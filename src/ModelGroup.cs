/*
 * Keeps an in-memory cache of Model records keyed by MID text and fills it from DataTable rows or
 * from semicolon-separated text. Most loaders follow one path: optionally invalidate the order
 * strings, clear every model's Updated flag through InitUpdateFlag, upsert one model per row and
 * set Updated, copy only the columns whose arrChanged flag is set, store the row MIDs joined by
 * AOLConstants.StringSemicolon in an order slot, and finally drop untouched models through
 * DelDanglingModels. Lookups by MID or by case-insensitive name, tag-link listing and counting
 * then read that same dictionary. Most public methods return "" on success or an error text with
 * the exception, stack trace and routine name, while InitUpdateFlag, DelDanglingModels,
 * ClearDictionary, NameExists and one GetMIDByModelName overload throw instead.
 */
namespace WelraRel
{
	using AOLLocalization.Properties;
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Reflection;

	/// <summary>
	/// Group of Model records that also carries per-column order strings in the inherited
	/// m_arrOrder array. Callers hand it DataTables together with bool arrays of change flags, and
	/// each loader gives those flag indices its own meaning, so an index that names one column in
	/// SetModels names a different column in SetModelScheduleDef or SetModelTagLink.
	/// </summary>
	public class ModelGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
	{
		/// <summary>
		/// Cache of all known models. Every DataTable loader uses the MID's decimal text as the
		/// key, while DelDanglingModels removes entries by MIDB.ToString(), so removal relies on
		/// each key matching its model's MIDB in that form.
		/// </summary>
		public Dictionary<string, Model> dicModel;

		/// <summary>
		/// Switches the group into text-loaded mode: SetTextModels does nothing unless it is set,
		/// and ClearCache keeps the order strings while it is set. The constructor starts it as
		/// false.
		/// </summary>
		public bool IsRTInfo;

		/// <summary>
		/// Set once SetTextModels has loaded the text, so later calls do nothing. It is reset by
		/// ClearCache and when loading fails, so the next call starts again.
		/// </summary>
		private bool m_RTInfoInitialized;

		/// <summary>
		/// Lets Dispose(bool) do its work once; it is set only after the dictionary has been
		/// cleared.
		/// </summary>
		private bool m_Disposed;

		/// <summary>
		/// Applies a Models table in which flags 0 to 102 each stand for one column and flags 103
		/// and 104 control the whole group, so arrChanged needs at least 105 entries or indexing
		/// throws. Each changed column first has its order slot blanked. Each row then upserts a
		/// model and copies only the changed columns. Flag 104 makes the call a full refresh that
		/// also removes cached models the table no longer lists. Returns "" on success or the error
		/// text.
		/// </summary>
		public string SetModels(DataTable rs, bool[] arrChanged)
		{
			string str = "";
			Model model;
			string sMID;
			short orderIndex;
			List<string> lstMID = new List<string>();
			try
			{
				// Either group flag invalidates the order strings. Flag 104 also clears every
				// Updated flag here, before the row loop, so that DelDanglingModels at the end
				// removes exactly the models that no row marked again.
				if (arrChanged[103] || arrChanged[104])
				{
					this.InvalidateOrder();
				}
				if (arrChanged[104])
				{
					this.InitUpdateFlag();
				}

				// Each block below blanks the order slot of one changed column; GetOrderIndex maps
				// the table and column name to the slot index in m_arrOrder. The ModelName slot
				// cleared here is rebuilt from the row MIDs after the loop in any case.
				if (arrChanged[0])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "ModelName")] = "";
				}

				if (arrChanged[1])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "Description")] = "";
				}
				if (arrChanged[2])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "ObjectToRun")] = "";
				}
				if (arrChanged[3])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "ObjectList")] = "";
				}
				if (arrChanged[4])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "PathToAIBlockCfgXML")] = "";
				}
				if (arrChanged[5])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "LoadOnce")] = "";
				}
				if (arrChanged[6])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "TerminateModelOnErrorEvenIfLoadOnceIsOn")] = "";
				}
				if (arrChanged[7])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "RunModelInRTOMode")] = "";
				}
				if (arrChanged[8])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "APRunType")] = "";
				}
				if (arrChanged[9])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "ACMRunType")] = "";
				}
				if (arrChanged[10])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "AcmWeightType")] = "";
				}
				if (arrChanged[11])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "Ncases")] = "";
				}
				if (arrChanged[12])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "Case1SolMode")] = "";
				}
				if (arrChanged[13])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "Case2SolMode")] = "";
				}
				if (arrChanged[14])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "HEOCase1SolMode")] = "";
				}
				if (arrChanged[15])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "HEOCase2SolMode")] = "";
				}
				if (arrChanged[16])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "FullCaseFlag")] = "";
				}
				if (arrChanged[17])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "Case1TimeOut")] = "";
				}
				if (arrChanged[18])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "Case2TimeOut")] = "";
				}
				if (arrChanged[19])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "InitTimeOut")] = "";
				}
				if (arrChanged[20])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "Case1MaxExecTime")] = "";
				}
				if (arrChanged[21])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "CaseFlag1")] = "";
				}
				if (arrChanged[22])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "CaseFlag2")] = "";
				}
				if (arrChanged[23])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "CaseFlag3")] = "";
				}
				if (arrChanged[24])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "ModelPath")] = "";
				}
				if (arrChanged[25])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "OnLinePath")] = "";
				}
				if (arrChanged[26])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "HistoryRoot")] = "";
				}
				if (arrChanged[27])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "DataValidationRequired")] = "";
				}
				if (arrChanged[28])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "SSDRequired")] = "";
				}
				if (arrChanged[29])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "UseFixTime")] = "";
				}
				if (arrChanged[30])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "UseFixInterval")] = "";
				}
				if (arrChanged[31])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "StartAt")] = "";
				}
				if (arrChanged[32])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "ExecutionInterval")] = "";
				}
				if (arrChanged[33])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "RetryAfter")] = "";
				}
				if (arrChanged[34])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "NFixTime")] = "";
				}
				if (arrChanged[35])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "FixTime1")] = "";
				}
				if (arrChanged[36])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "FixTime2")] = "";
				}
				if (arrChanged[37])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "FixTime3")] = "";
				}
				if (arrChanged[38])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "FixTime4")] = "";
				}
				if (arrChanged[39])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "FixTime5")] = "";
				}
				if (arrChanged[40])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "FixTime6")] = "";
				}
				if (arrChanged[41])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "FixTime7")] = "";
				}
				if (arrChanged[42])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "FixTime8")] = "";
				}
				if (arrChanged[43])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "WatchDog")] = "";
				}
				if (arrChanged[44])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "IncludeComponentWiseInfo")] = "";
				}
				if (arrChanged[45])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "IncludePerformanceTables")] = "";
				}
				if (arrChanged[46])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "IncludeCalulator")] = "";
				}
				if (arrChanged[47])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "IncludeTopLevelEOVars")] = "";
				}
				if (arrChanged[48])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "IsDynamicCase")] = "";
				}
				if (arrChanged[49])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "LookAheadInterval")] = "";
				}
				if (arrChanged[50])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "WaitAfterOpen")] = "";
				}
				if (arrChanged[51])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "NumberOfNodesPerBatch")] = "";
				}
				if (arrChanged[52])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "WaitPostSimulation")] = "";
				}
				if (arrChanged[53])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "WaitBeforeClose")] = "";
				}
				if (arrChanged[54])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "PreRunCondition")] = "";
				}
				if (arrChanged[55])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "NumConsecutiveSuccRuns")] = "";
				}
				if (arrChanged[56])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "DateOfLastSuccessfulRun")] = "";
				}
				if (arrChanged[57])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "TimeOfLastSuccessfulRun")] = "";
				}
				if (arrChanged[58])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "TagToResetAfterSuccRun")] = "";
				}
				if (arrChanged[59])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "ModelRunStatus")] = "";
				}
				if (arrChanged[60])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "TimeRequiredToConfirmCompletion")] = "";
				}
				if (arrChanged[61])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "PostRunWait")] = "";
				}
				if (arrChanged[62])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "PostRunWaitUnits")] = "";
				}
				if (arrChanged[63])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "RunOrder")] = "";
				}
				if (arrChanged[64])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "SaveModelAfterSuccRun")] = "";
				}
				if (arrChanged[65])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "InOnlineMode")] = "";
				}
				if (arrChanged[66])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "ScrVarList")] = "";
				}
				if (arrChanged[67])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "ScrInit")] = "";
				}
				if (arrChanged[68])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "ScrResetBaseSpec")] = "";
				}
				if (arrChanged[69])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "ScrEndCycle")] = "";
				}
				if (arrChanged[70])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "Case1Command")] = "";
				}
				if (arrChanged[71])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "Case2Command")] = "";
				}
				if (arrChanged[72])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "FullCaseCommand")] = "";
				}
				if (arrChanged[73])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "EndCycleCommand")] = "";
				}
				if (arrChanged[74])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "UpdateOnlineCmd")] = "";
				}
				if (arrChanged[75])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "UpdateOnlineFiles")] = "";
				}
				if (arrChanged[76])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "JournalLevel")] = "";
				}
				if (arrChanged[77])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "JouInit")] = "";
				}
				if (arrChanged[78])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "DisableReplayJou")] = "";
				}
				if (arrChanged[79])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "XFileBaseRefWrf")] = "";
				}
				if (arrChanged[80])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "ReadSuppInput")] = "";
				}
				if (arrChanged[81])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "RampTimeOut")] = "";
				}
				if (arrChanged[82])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "SolutionLineout")] = "";
				}
				if (arrChanged[83])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "RampOffset")] = "";
				}
				if (arrChanged[84])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "RampDelay")] = "";
				}
				if (arrChanged[85])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "NonRampWait")] = "";
				}
				if (arrChanged[86])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "RmpOutReset")] = "";
				}
				if (arrChanged[87])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "ImplBoundsHonored")] = "";
				}
				if (arrChanged[88])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "ExtTargetType")] = "";
				}
				if (arrChanged[89])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "DefLoopStart")] = "";
				}
				if (arrChanged[90])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "ImplSPFromStart")] = "";
				}
				if (arrChanged[91])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "ResRampPVCals")] = "";
				}
				if (arrChanged[92])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "ZeroStepBound")] = "";
				}
				if (arrChanged[93])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "MsgFlagParamName")] = "";
				}
				if (arrChanged[94])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "MsgTextParamName")] = "";
				}
				if (arrChanged[95])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "FailWaitTime")] = "";
				}
				if (arrChanged[96])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "StartCycDataSource")] = "";
				}
				if (arrChanged[97])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "FailIfInactiveSpecGroups")] = "";
				}
				if (arrChanged[98])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "WaitOtherPlant")] = "";
				}
				if (arrChanged[99])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "NonRampVarBoundsGVC")] = "";
				}
				if (arrChanged[100])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "OnlOutReset")] = "";
				}
				if (arrChanged[101])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "Miscellaneous")] = "";
				}
				if (arrChanged[102])
				{
					this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "MID")] = "";
				}
				// MID is read as text and parsed, so a boxed int or a numeric string both work,
				// while a non-numeric MID throws FormatException. The catch below then returns the
				// error, and rows handled before the bad one stay applied.
				foreach (DataRow row in rs.Rows)
				{
					sMID = row["MID"].ToString();
					if (!this.dicModel.ContainsKey(sMID))
					{
						// A model created here gets MIDB from the parsed MID. An existing model
						// keeps its current MIDB unless flag 102 is set.
						model = new Model();
						model.MIDB = Int32.Parse(sMID);
						this.dicModel.Add(sMID, model);
					}
					else
					{
						model = this.dicModel[sMID];
					}
					// Marks the model as present in this table, which protects it from
					// DelDanglingModels when flag 104 is set.
					model.Updated = true;
					if (arrChanged[0])
					{
						// Most columns go into a value holder as the raw cell object, paired with
						// a "<Column>UserEntered" boolean column. The (bool) cast throws
						// InvalidCastException if that companion cell is DBNull or not a boolean.
						model.ModelName.TheValue = row["ModelName"];
						model.ModelName.IsUserEntered = (bool)row["ModelNameUserEntered"];
					}
					if (arrChanged[1])
					{
						model.Description.TheValue = row["Description"];
						model.Description.IsUserEntered = (bool)row["DescriptionUserEntered"];
					}
					if (arrChanged[2])
					{
						model.ObjectToRun.TheValue = row["ObjectToRun"];
						model.ObjectToRun.IsUserEntered = (bool)row["ObjectToRunUserEntered"];
					}
					if (arrChanged[3])
					{
						// ObjectList and PathToAIBlockCfgXML are plain strings without a
						// user-entered flag. A DBNull cell also ends up as "" because
						// DBNull.ToString() returns an empty string.
						if (row["ObjectList"] != null)
						{
							model.ObjectList = row["ObjectList"].ToString();
						}
						else
						{
							model.ObjectList = "";
						}
					}
					if (arrChanged[4])
					{
						if (row["PathToAIBlockCfgXML"] != null)
						{
							model.PathToAIBlockCfgXML = row["PathToAIBlockCfgXML"].ToString();
						}
						else
						{
							model.PathToAIBlockCfgXML = "";
						}
					}
					if (arrChanged[5])
					{
						model.LoadOnce.TheValue = row["LoadOnce"];
						model.LoadOnce.IsUserEntered = (bool)row["LoadOnceUserEntered"];
					}
					if (arrChanged[6])
					{
						model.TerminateModelOnErrorEvenIfLoadOnceIsOn.TheValue = row["TerminateModelOnErrorEvenIfLoadOnceIsOn"];
						model.TerminateModelOnErrorEvenIfLoadOnceIsOn.IsUserEntered = (bool)row["TerminateModelOnErrorEvenIfLoadOnceIsOnUserEntered"];
					}
					if (arrChanged[7])
					{
						model.RunModelInRTOMode.TheValue = row["RunModelInRTOMode"];
						model.RunModelInRTOMode.IsUserEntered = (bool)row["RunModelInRTOModeUserEntered"];
					}
					if (arrChanged[8])
					{
						model.APRunType.TheValue = row["APRunType"];
						model.APRunType.IsUserEntered = (bool)row["APRunTypeUserEntered"];
					}
					if (arrChanged[9])
					{
						model.ACMRunType_Renamed.TheValue = row["ACMRunType"];
						model.ACMRunType_Renamed.IsUserEntered = (bool)row["ACMRunTypeUserEntered"];
					}
					if (arrChanged[10])
					{
						model.AcmWeightType.TheValue = row["AcmWeightType"];
						model.AcmWeightType.IsUserEntered = (bool)row["AcmWeightTypeUserEntered"];
					}
					if (arrChanged[11])
					{
						model.Ncases.TheValue = row["Ncases"];
						model.Ncases.IsUserEntered = (bool)row["NcasesUserEntered"];
					}
					if (arrChanged[12])
					{
						model.Case1SolMode.TheValue = row["Case1SolMode"];
						model.Case1SolMode.IsUserEntered = (bool)row["Case1SolModeUserEntered"];
					}
					if (arrChanged[13])
					{
						model.Case2SolMode.TheValue = row["Case2SolMode"];
						model.Case2SolMode.IsUserEntered = (bool)row["Case2SolModeUserEntered"];
					}
					if (arrChanged[14])
					{
						model.HEOCase1SolMode.TheValue = row["HEOCase1SolMode"];
						model.HEOCase1SolMode.IsUserEntered = (bool)row["HEOCase1SolModeUserEntered"];
					}
					if (arrChanged[15])
					{
						model.HEOCase2SolMode.TheValue = row["HEOCase2SolMode"];
						model.HEOCase2SolMode.IsUserEntered = (bool)row["HEOCase2SolModeUserEntered"];
					}
					if (arrChanged[16])
					{
						model.FullCaseFlag.TheValue = row["FullCaseFlag"];
						model.FullCaseFlag.IsUserEntered = (bool)row["FullCaseFlagUserEntered"];
					}
					if (arrChanged[17])
					{
						model.Case1TimeOut.TheValue = row["Case1TimeOut"];
						model.Case1TimeOut.IsUserEntered = (bool)row["Case1TimeOutUserEntered"];
					}
					if (arrChanged[18])
					{
						model.Case2TimeOut.TheValue = row["Case2TimeOut"];
						model.Case2TimeOut.IsUserEntered = (bool)row["Case2TimeOutUserEntered"];
					}
					if (arrChanged[19])
					{
						model.InitTimeOut.TheValue = row["InitTimeOut"];
						model.InitTimeOut.IsUserEntered = (bool)row["InitTimeOutUserEntered"];
					}
					if (arrChanged[20])
					{
						model.Case1MaxExecTime.TheValue = row["Case1MaxExecTime"];
						model.Case1MaxExecTime.IsUserEntered = (bool)row["Case1MaxExecTimeUserEntered"];
					}
					if (arrChanged[21])
					{
						model.CaseFlag1.TheValue = row["CaseFlag1"];
						model.CaseFlag1.IsUserEntered = (bool)row["CaseFlag1UserEntered"];
					}
					if (arrChanged[22])
					{
						model.CaseFlag2.TheValue = row["CaseFlag2"];
						model.CaseFlag2.IsUserEntered = (bool)row["CaseFlag2UserEntered"];
					}
					if (arrChanged[23])
					{
						model.CaseFlag3.TheValue = row["CaseFlag3"];
						model.CaseFlag3.IsUserEntered = (bool)row["CaseFlag3UserEntered"];
					}
					if (arrChanged[24])
					{
						model.ModelPath.TheValue = row["ModelPath"];
						model.ModelPath.IsUserEntered = (bool)row["ModelPathUserEntered"];
					}
					if (arrChanged[25])
					{
						model.OnLinePath.TheValue = row["OnLinePath"];
						model.OnLinePath.IsUserEntered = (bool)row["OnLinePathUserEntered"];
					}
					if (arrChanged[26])
					{
						model.HistoryRoot.TheValue = row["HistoryRoot"];
						model.HistoryRoot.IsUserEntered = (bool)row["HistoryRootUserEntered"];
					}
					if (arrChanged[27])
					{
						model.DataValidationRequired.TheValue = row["DataValidationRequired"];
						model.DataValidationRequired.IsUserEntered = (bool)row["DataValidationRequiredUserEntered"];
					}
					if (arrChanged[28])
					{
						model.SSDRequired.TheValue = row["SSDRequired"];
						model.SSDRequired.IsUserEntered = (bool)row["SSDRequiredUserEntered"];
					}
					if (arrChanged[29])
					{
						model.UseFixTime.TheValue = row["UseFixTime"];
						model.UseFixTime.IsUserEntered = (bool)row["UseFixTimeUserEntered"];
					}
					if (arrChanged[30])
					{
						model.UseFixInterval.TheValue = row["UseFixInterval"];
						model.UseFixInterval.IsUserEntered = (bool)row["UseFixIntervalUserEntered"];
					}
					if (arrChanged[31])
					{
						model.StartAt.TheValue = row["StartAt"];
						model.StartAt.IsUserEntered = (bool)row["StartAtUserEntered"];
					}
					if (arrChanged[32])
					{
						model.ExecutionInterval.TheValue = row["ExecutionInterval"];
						model.ExecutionInterval.IsUserEntered = (bool)row["ExecutionIntervalUserEntered"];
					}
					if (arrChanged[33])
					{
						model.RetryAfter.TheValue = row["RetryAfter"];
						model.RetryAfter.IsUserEntered = (bool)row["RetryAfterUserEntered"];
					}
					if (arrChanged[34])
					{
						model.NFixTime.TheValue = row["NFixTime"];
						model.NFixTime.IsUserEntered = (bool)row["NFixTimeUserEntered"];
					}
					if (arrChanged[35])
					{
						model.FixTime1.TheValue = row["FixTime1"];
						model.FixTime1.IsUserEntered = (bool)row["FixTime1UserEntered"];
					}
					if (arrChanged[36])
					{
						model.FixTime2.TheValue = row["FixTime2"];
						model.FixTime2.IsUserEntered = (bool)row["FixTime2UserEntered"];
					}
					if (arrChanged[37])
					{
						model.FixTime3.TheValue = row["FixTime3"];
						model.FixTime3.IsUserEntered = (bool)row["FixTime3UserEntered"];
					}
					if (arrChanged[38])
					{
						model.FixTime4.TheValue = row["FixTime4"];
						model.FixTime4.IsUserEntered = (bool)row["FixTime4UserEntered"];
					}
					if (arrChanged[39])
					{
						model.FixTime5.TheValue = row["FixTime5"];
						model.FixTime5.IsUserEntered = (bool)row["FixTime5UserEntered"];
					}
					if (arrChanged[40])
					{
						model.FixTime6.TheValue = row["FixTime6"];
						model.FixTime6.IsUserEntered = (bool)row["FixTime6UserEntered"];
					}
					if (arrChanged[41])
					{
						model.FixTime7.TheValue = row["FixTime7"];
						model.FixTime7.IsUserEntered = (bool)row["FixTime7UserEntered"];
					}
					if (arrChanged[42])
					{
						model.FixTime8.TheValue = row["FixTime8"];
						model.FixTime8.IsUserEntered = (bool)row["FixTime8UserEntered"];
					}
					if (arrChanged[43])
					{
						model.WatchDog.TheValue = row["WatchDog"];
						model.WatchDog.IsUserEntered = (bool)row["WatchDogUserEntered"];
					}
					if (arrChanged[44])
					{
						// These two flags are parsed from text. Boolean.Parse accepts "True" or
						// "False" in any case with surrounding spaces, while a DBNull cell gives
						// "" and throws FormatException.
						model.IncludeComponentWiseInfo = Boolean.Parse(row["IncludeComponentWiseInfo"].ToString());
					}
					if (arrChanged[45])
					{
						model.IncludePerformanceTables = Boolean.Parse(row["IncludePerformanceTables"].ToString());
					}
					if (arrChanged[46])
					{
						model.IncludeCalulator.TheValue = row["IncludeCalulator"];
						model.IncludeCalulator.IsUserEntered = (bool)row["IncludeCalulatorUserEntered"];
					}
					if (arrChanged[47])
					{
						model.IncludeTopLevelEOVars.TheValue = row["IncludeTopLevelEOVars"];
						model.IncludeTopLevelEOVars.IsUserEntered = (bool)row["IncludeTopLevelEOVarsUserEntered"];
					}
					if (arrChanged[48])
					{
						model.IsDynamicCase.TheValue = row["IsDynamicCase"];
						model.IsDynamicCase.IsUserEntered = (bool)row["IsDynamicCaseUserEntered"];
					}
					if (arrChanged[49])
					{
						model.LookAheadInterval.TheValue = row["LookAheadInterval"];
						model.LookAheadInterval.IsUserEntered = (bool)row["LookAheadIntervalUserEntered"];
					}
					if (arrChanged[50])
					{
						model.WaitAfterOpen.TheValue = row["WaitAfterOpen"];
						model.WaitAfterOpen.IsUserEntered = (bool)row["WaitAfterOpenUserEntered"];
					}
					if (arrChanged[51])
					{
						model.NumberOfNodesPerBatch.TheValue = row["NumberOfNodesPerBatch"];
						model.NumberOfNodesPerBatch.IsUserEntered = (bool)row["NumberOfNodesPerBatchUserEntered"];
					}
					if (arrChanged[52])
					{
						model.WaitPostSimulation.TheValue = row["WaitPostSimulation"];
						model.WaitPostSimulation.IsUserEntered = (bool)row["WaitPostSimulationUserEntered"];
					}
					if (arrChanged[53])
					{
						model.WaitBeforeClose.TheValue = row["WaitBeforeClose"];
						model.WaitBeforeClose.IsUserEntered = (bool)row["WaitBeforeCloseUserEntered"];
					}
					if (arrChanged[54])
					{
						model.PreRunCondition.TheValue = row["PreRunCondition"];
						model.PreRunCondition.IsUserEntered = (bool)row["PreRunConditionUserEntered"];
					}
					if (arrChanged[55])
					{
						model.NumConsecutiveSuccRuns.TheValue = row["NumConsecutiveSuccRuns"];
						model.NumConsecutiveSuccRuns.IsUserEntered = (bool)row["NumConsecutiveSuccRunsUserEntered"];
					}
					if (arrChanged[56])
					{
						model.DateOfLastSuccessfulRun.TheValue = row["DateOfLastSuccessfulRun"];
						model.DateOfLastSuccessfulRun.IsUserEntered = (bool)row["DateOfLastSuccessfulRunUserEntered"];
					}
					if (arrChanged[57])
					{
						model.TimeOfLastSuccessfulRun.TheValue = row["TimeOfLastSuccessfulRun"];
						model.TimeOfLastSuccessfulRun.IsUserEntered = (bool)row["TimeOfLastSuccessfulRunUserEntered"];
					}
					if (arrChanged[58])
					{
						model.TagToResetAfterSuccRun.TheValue = row["TagToResetAfterSuccRun"];
						model.TagToResetAfterSuccRun.IsUserEntered = (bool)row["TagToResetAfterSuccRunUserEntered"];
					}
					if (arrChanged[59])
					{
						model.ModelRunStatus.TheValue = row["ModelRunStatus"];
						model.ModelRunStatus.IsUserEntered = (bool)row["ModelRunStatusUserEntered"];
					}
					if (arrChanged[60])
					{
						model.TimeRequiredToConfirmCompletion.TheValue = row["TimeRequiredToConfirmCompletion"];
						model.TimeRequiredToConfirmCompletion.IsUserEntered = (bool)row["TimeRequiredToConfirmCompletionUserEntered"];
					}
					if (arrChanged[61])
					{
						model.PostRunWait.TheValue = row["PostRunWait"];
						model.PostRunWait.IsUserEntered = (bool)row["PostRunWaitUserEntered"];
					}
					if (arrChanged[62])
					{
						model.PostRunWaitUnits.TheValue = row["PostRunWaitUnits"];
						model.PostRunWaitUnits.IsUserEntered = (bool)row["PostRunWaitUnitsUserEntered"];
					}
					if (arrChanged[63])
					{
						model.RunOrder.TheValue = row["RunOrder"];
						model.RunOrder.IsUserEntered = (bool)row["RunOrderUserEntered"];
					}
					if (arrChanged[64])
					{
						model.SaveModelAfterSuccRun.TheValue = row["SaveModelAfterSuccRun"];
						model.SaveModelAfterSuccRun.IsUserEntered = (bool)row["SaveModelAfterSuccRunUserEntered"];
					}
					if (arrChanged[65])
					{
						// InOnlineMode is a plain bool parsed the same way as
						// IncludeComponentWiseInfo, with no user-entered flag.
						model.InOnlineMode = Boolean.Parse(row["InOnlineMode"].ToString());
					}
					if (arrChanged[66])
					{
						model.ScrVarList.TheValue = row["ScrVarList"];
						model.ScrVarList.IsUserEntered = (bool)row["ScrVarListUserEntered"];
					}
					if (arrChanged[67])
					{
						model.ScrInit.TheValue = row["ScrInit"];
						model.ScrInit.IsUserEntered = (bool)row["ScrInitUserEntered"];
					}
					if (arrChanged[68])
					{
						model.ScrResetBaseSpec.TheValue = row["ScrResetBaseSpec"];
						model.ScrResetBaseSpec.IsUserEntered = (bool)row["ScrResetBaseSpecUserEntered"];
					}
					if (arrChanged[69])
					{
						model.ScrEndCycle.TheValue = row["ScrEndCycle"];
						model.ScrEndCycle.IsUserEntered = (bool)row["ScrEndCycleUserEntered"];
					}
					if (arrChanged[70])
					{
						model.Case1Command.TheValue = row["Case1Command"];
						model.Case1Command.IsUserEntered = (bool)row["Case1CommandUserEntered"];
					}
					if (arrChanged[71])
					{
						model.Case2Command.TheValue = row["Case2Command"];
						model.Case2Command.IsUserEntered = (bool)row["Case2CommandUserEntered"];
					}
					if (arrChanged[72])
					{
						model.FullCaseCommand.TheValue = row["FullCaseCommand"];
						model.FullCaseCommand.IsUserEntered = (bool)row["FullCaseCommandUserEntered"];
					}
					if (arrChanged[73])
					{
						model.EndCycleCommand.TheValue = row["EndCycleCommand"];
						model.EndCycleCommand.IsUserEntered = (bool)row["EndCycleCommandUserEntered"];
					}
					if (arrChanged[74])
					{
						model.UpdateOnlineCmd.TheValue = row["UpdateOnlineCmd"];
						model.UpdateOnlineCmd.IsUserEntered = (bool)row["UpdateOnlineCmdUserEntered"];
					}
					if (arrChanged[75])
					{
						model.UpdateOnlineFiles.TheValue = row["UpdateOnlineFiles"];
						model.UpdateOnlineFiles.IsUserEntered = (bool)row["UpdateOnlineFilesUserEntered"];
					}
					if (arrChanged[76])
					{
						model.JournalLevel.TheValue = row["JournalLevel"];
						model.JournalLevel.IsUserEntered = (bool)row["JournalLevelUserEntered"];
					}
					if (arrChanged[77])
					{
						model.JouInit.TheValue = row["JouInit"];
						model.JouInit.IsUserEntered = (bool)row["JouInitUserEntered"];
					}
					if (arrChanged[78])
					{
						model.DisableReplayJou.TheValue = row["DisableReplayJou"];
						model.DisableReplayJou.IsUserEntered = (bool)row["DisableReplayJouUserEntered"];
					}
					if (arrChanged[79])
					{
						model.XFileBaseRefWrf.TheValue = row["XFileBaseRefWrf"];
						model.XFileBaseRefWrf.IsUserEntered = (bool)row["XFileBaseRefWrfUserEntered"];
					}
					if (arrChanged[80])
					{
						model.ReadSuppInput.TheValue = row["ReadSuppInput"];
						model.ReadSuppInput.IsUserEntered = (bool)row["ReadSuppInputUserEntered"];
					}
					if (arrChanged[81])
					{
						model.RampTimeOut.TheValue = row["RampTimeOut"];
						model.RampTimeOut.IsUserEntered = (bool)row["RampTimeOutUserEntered"];
					}
					if (arrChanged[82])
					{
						model.SolutionLineout.TheValue = row["SolutionLineout"];
						model.SolutionLineout.IsUserEntered = (bool)row["SolutionLineoutUserEntered"];
					}
					if (arrChanged[83])
					{
						model.RampOffset.TheValue = row["RampOffset"];
						model.RampOffset.IsUserEntered = (bool)row["RampOffsetUserEntered"];
					}
					if (arrChanged[84])
					{
						model.RampDelay.TheValue = row["RampDelay"];
						model.RampDelay.IsUserEntered = (bool)row["RampDelayUserEntered"];
					}
					if (arrChanged[85])
					{
						model.NonRampWait.TheValue = row["NonRampWait"];
						model.NonRampWait.IsUserEntered = (bool)row["NonRampWaitUserEntered"];
					}
					if (arrChanged[86])
					{
						model.RmpOutReset.TheValue = row["RmpOutReset"];
						model.RmpOutReset.IsUserEntered = (bool)row["RmpOutResetUserEntered"];
					}
					if (arrChanged[87])
					{
						model.ImplBoundsHonored.TheValue = row["ImplBoundsHonored"];
						model.ImplBoundsHonored.IsUserEntered = (bool)row["ImplBoundsHonoredUserEntered"];
					}
					if (arrChanged[88])
					{
						model.ExtTargetType.TheValue = row["ExtTargetType"];
						model.ExtTargetType.IsUserEntered = (bool)row["ExtTargetTypeUserEntered"];
					}
					if (arrChanged[89])
					{
						model.DefLoopStart.TheValue = row["DefLoopStart"];
						model.DefLoopStart.IsUserEntered = (bool)row["DefLoopStartUserEntered"];
					}
					if (arrChanged[90])
					{
						model.ImplSPFromStart.TheValue = row["ImplSPFromStart"];
						model.ImplSPFromStart.IsUserEntered = (bool)row["ImplSPFromStartUserEntered"];
					}
					if (arrChanged[91])
					{
						model.ResRampPVCals.TheValue = row["ResRampPVCals"];
						model.ResRampPVCals.IsUserEntered = (bool)row["ResRampPVCalsUserEntered"];
					}
					if (arrChanged[92])
					{
						model.ZeroStepBound.TheValue = row["ZeroStepBound"];
						model.ZeroStepBound.IsUserEntered = (bool)row["ZeroStepBoundUserEntered"];
					}
					if (arrChanged[93])
					{
						model.MsgFlagParamName.TheValue = row["MsgFlagParamName"];
						model.MsgFlagParamName.IsUserEntered = (bool)row["MsgFlagParamNameUserEntered"];
					}
					if (arrChanged[94])
					{
						model.MsgTextParamName.TheValue = row["MsgTextParamName"];
						model.MsgTextParamName.IsUserEntered = (bool)row["MsgTextParamNameUserEntered"];
					}
					if (arrChanged[95])
					{
						model.FailWaitTime.TheValue = row["FailWaitTime"];
						model.FailWaitTime.IsUserEntered = (bool)row["FailWaitTimeUserEntered"];
					}
					if (arrChanged[96])
					{
						model.StartCycDataSource.TheValue = row["StartCycDataSource"];
						model.StartCycDataSource.IsUserEntered = (bool)row["StartCycDataSourceUserEntered"];
					}
					if (arrChanged[97])
					{
						model.FailIfInactiveSpecGroups.TheValue = row["FailIfInactiveSpecGroups"];
						model.FailIfInactiveSpecGroups.IsUserEntered = (bool)row["FailIfInactiveSpecGroupsUserEntered"];
					}
					if (arrChanged[98])
					{
						model.WaitOtherPlant.TheValue = row["WaitOtherPlant"];
						model.WaitOtherPlant.IsUserEntered = (bool)row["WaitOtherPlantUserEntered"];
					}
					if (arrChanged[99])
					{
						model.NonRampVarBoundsGVC.TheValue = row["NonRampVarBoundsGVC"];
						model.NonRampVarBoundsGVC.IsUserEntered = (bool)row["NonRampVarBoundsGVCUserEntered"];
					}
					if (arrChanged[100])
					{
						model.OnlOutReset.TheValue = row["OnlOutReset"];
						model.OnlOutReset.IsUserEntered = (bool)row["OnlOutResetUserEntered"];
					}
					if (arrChanged[101])
					{
						model.Miscellaneous.TheValue = row["Miscellaneous"];
						model.Miscellaneous.IsUserEntered = (bool)row["MiscellaneousUserEntered"];
					}
					if (arrChanged[102])
					{
						// New models get MIDB when they are added. Without this flag, an existing
						// model keeps whatever MIDB it already holds.
						model.MIDB = Int32.Parse(row["MID"].ToString());
					}
					// MIDs are collected in row order, so a MID that appears in two rows is listed
					// twice while the dictionary still holds one model for it.
					lstMID.Add(sMID);
				}
				// The ModelName slot becomes the list of row MIDs. For example, rows with MID 7
				// then 3 give "7", the separator, then "3", whatever column flags were set.
				orderIndex = AOLSystemHelper.GetOrderIndex("Models", "ModelName");
				// With no rows the slot is left empty.
				if (lstMID.Count <= 0)
				{
					this.m_arrOrder[orderIndex] = "";
				}
				else
				{
					this.m_arrOrder[orderIndex] = String.Join(AOLConstants.StringSemicolon, lstMID);
				}
				// Runs after the loop on purpose: only now is Updated true for every model the
				// table listed. Without flag 104, models missing from the table stay cached.
				if (arrChanged[104])
				{
					this.DelDanglingModels();
				}
			}
			catch (Exception exception)
			{
				// Any exception becomes the returned text, including those thrown by
				// InitUpdateFlag and DelDanglingModels. Work done before the failure is not rolled
				// back.
				str = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (lstMID != null)
			{
				lstMID.Clear();
				lstMID = null;
			}
			if (str.Length > 0)
			{
				// Adds the class name and the reflected method signature, giving a suffix such as
				// "Routine=ModelGroup." followed by the method's return type, name and parameter
				// types.
				str = String.Concat(str, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
			}
			return str;
		}

		/// <summary>
		/// Raised through RaiseModelChanged with the group as sender and EventArgs.Empty.
		/// </summary>
		public event EventHandler ModelChanged;

		/// <summary>
		/// Builds an empty group outside RT-info mode. The order array is sized by
		/// AOLConstants.NumberOfOrderIndicesForModels, so every index that GetOrderIndex returns
		/// for "Models", and every iOrderIndex a caller passes, must fall below that size.
		/// </summary>
		public ModelGroup()
		{
			this.IsRTInfo = false;
			this.m_RTInfoInitialized = false;
			this.m_arrOrder = new string[AOLConstants.NumberOfOrderIndicesForModels];
			this.InvalidateOrder();
			this.dicModel = new Dictionary<string, Model>();
		}

		private void RaiseModelChanged()
		{
			// Without subscribers nothing happens.
			if (this.ModelChanged != null)
			{
				this.ModelChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Public dispose entry. Exceptions from Dispose(true) are caught here, so this method does
		/// not throw to its caller. SuppressFinalize keeps the finalizer from running
		/// Dispose(false) later.
		/// </summary>
		public void Dispose()
		{
			string sMsg = "";
			try
			{
				this.Dispose(true);
				GC.SuppressFinalize(this);
			}
			catch (Exception exception)
			{
				sMsg = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (sMsg.Length > 0)
			{
				sMsg = String.Concat(sMsg, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
			}
		}

		/// <summary>
		/// Only the explicit path, where bIsdisposing is true, empties dicModel; the finalizer path
		/// touches no managed objects. Later calls return at once. The order array is not cleared.
		/// </summary>
		protected virtual void Dispose(bool bIsdisposing)
		{
			if (this.m_Disposed)
			{
				return;
			}
			if (bIsdisposing)
			{
				this.dicModel.Clear();
			}
			this.m_Disposed = true;
		}

		/// <summary>
		/// Finalizer path: runs Dispose(false) when Dispose was never called.
		/// </summary>
		~ModelGroup()
		{
			this.Dispose(false);
		}

		/// <summary>
		/// Refreshes the model list plus a few list-level columns, then updates timestamps and the
		/// shared RTO-mode sets. Flag 0 invalidates the order strings and flag 1 means a full
		/// refresh with removal of unlisted models. Flags 2 to 10 stand for ModelName, Description,
		/// APRunType, ACMRunType, ObjectToRun, ObjectList, RunModelInRTOMode, InOnlineMode and
		/// PathToAIBlockCfgXML. Returns "" or the first error text.
		/// </summary>
		public string UpdateModelListAndTimestamps(bool[] arrChanged, DataTable rs, short[] arrIndex, double[] arrTimestamp)
		{
			string str = "";
			int iMID;
			string sMID;
			Model model;
			string sModelName = "";
			List<string> lstMID = null;
			try
			{
				if (arrChanged[0] || arrChanged[1])
				{
					this.InvalidateOrder();
				}
				if (arrChanged[1])
				{
					this.InitUpdateFlag();
				}
				// An empty table empties the whole cache and the order strings whatever the flags
				// say. It skips the timestamp update and the RTO refresh and returns "".
				if (rs.Rows.Count == 0)
				{
					this.ClearDictionary();
					this.InvalidateOrder();
				}
				else
				{
					lstMID = new List<string>();
					// Order slots of the changed columns are reset before any row is read;
					// ResetOrder comes from the base class.
					if (arrChanged[2])
					{
						this.ResetOrder(AOLSystemHelper.GetOrderIndex("Models", "ModelName"));
					}
					if (arrChanged[3])
					{
						this.ResetOrder(AOLSystemHelper.GetOrderIndex("Models", "Description"));
					}
					if (arrChanged[4])
					{
						this.ResetOrder(AOLSystemHelper.GetOrderIndex("Models", "APRunType"));
					}
					if (arrChanged[5])
					{
						this.ResetOrder(AOLSystemHelper.GetOrderIndex("Models", "ACMRunType"));
					}
					if (arrChanged[6])
					{
						this.ResetOrder(AOLSystemHelper.GetOrderIndex("Models", "ObjectToRun"));
					}
					if (arrChanged[7])
					{
						this.ResetOrder(AOLSystemHelper.GetOrderIndex("Models", "ObjectList"));
					}
					if (arrChanged[8])
					{
						this.ResetOrder(AOLSystemHelper.GetOrderIndex("Models", "RunModelInRTOMode"));
					}
					if (arrChanged[9])
					{
						this.ResetOrder(AOLSystemHelper.GetOrderIndex("Models", "InOnlineMode"));
					}
					if (arrChanged[10])
					{
						this.ResetOrder(AOLSystemHelper.GetOrderIndex("Models", "PathToAIBlockCfgXML"));
					}
					foreach (DataRow row in rs.Rows)
					{
						// The direct cast needs the MID cell to hold a boxed Int32; any other type
						// throws InvalidCastException, unlike SetModels, which parses the text.
						iMID = (int)row["MID"];
						sMID = iMID.ToString();
						lstMID.Add(sMID);
						if (arrChanged[2])
						{
							// The name is read into a variable before the upsert. It is used only
							// under the same flag, so a value left from an earlier row is never
							// written.
							sModelName = row["ModelName"].ToString();
						}
						if (!this.dicModel.ContainsKey(sMID))
						{
							model = new Model();
							this.dicModel.Add(sMID, model);
						}
						else
						{
							model = this.dicModel[sMID];
						}
						// Here MIDB is rewritten on every row, new or existing, so it always
						// matches the key.
						model.MIDB = iMID;
						model.Updated = true;
						if (arrChanged[2])
						{
							model.ModelName.TheValue = sModelName;
							model.ModelName.IsUserEntered = (bool)row["ModelNameUserEntered"];
						}
						if (arrChanged[3])
						{
							if (row["Description"] == null)
							{
								model.Description.TheValue = "";
								model.Description.IsUserEntered = (bool)row["DescriptionUserEntered"];
							}
							else
							{
								model.Description.TheValue = row["Description"].ToString();
								model.Description.IsUserEntered = (bool)row["DescriptionUserEntered"];
							}
						}
						if (arrChanged[4])
						{
							// These casts fix the column types: APRunType and ACMRunType must be
							// boxed Int16, and RunModelInRTOMode and InOnlineMode must be bool.
							model.APRunType.TheValue = (short)row["APRunType"];
							model.APRunType.IsUserEntered = (bool)row["APRunTypeUserEntered"];
						}
						if (arrChanged[5])
						{
							model.ACMRunType_Renamed.TheValue = (short)row["ACMRunType"];
							model.ACMRunType_Renamed.IsUserEntered = (bool)row["ACMRunTypeUserEntered"];
						}
						if (arrChanged[6])
						{
							if (row["ObjectToRun"] == null)
							{
								model.ObjectToRun.TheValue = "";
								model.ObjectToRun.IsUserEntered = (bool)row["ObjectToRunUserEntered"];
							}
							else
							{
								model.ObjectToRun.TheValue = row["ObjectToRun"].ToString();
								model.ObjectToRun.IsUserEntered = (bool)row["ObjectToRunUserEntered"];
							}
						}
						if (arrChanged[7])
						{
							if (row["ObjectList"] != null)
							{
								model.ObjectList = row["ObjectList"].ToString();
							}
							else
							{
								model.ObjectList = "";
							}
						}
						if (arrChanged[8])
						{
							model.RunModelInRTOMode.TheValue = (bool)row["RunModelInRTOMode"];
							model.RunModelInRTOMode.IsUserEntered = (bool)row["RunModelInRTOModeUserEntered"];
						}
						if (arrChanged[9])
						{
							model.InOnlineMode = (bool)row["InOnlineMode"];
						}
						if (arrChanged[10])
						{
							if (row["PathToAIBlockCfgXML"] != null)
							{
								model.PathToAIBlockCfgXML = row["PathToAIBlockCfgXML"].ToString();
							}
							else
							{
								model.PathToAIBlockCfgXML = "";
							}
						}
					}
					// Timestamps are written only after every row has been applied. An error text
					// from this call skips the steps below, so rows stay applied while dangling
					// removal, the order slot and the RTO sets are left unchanged.
					str = AOLSystemHelper.UpdateTimestamsByChangedArray(arrIndex, arrTimestamp, arrChanged);
					if (str.Length <= 0)
					{
						if (arrChanged[1])
						{
							// Removal runs after the timestamps, and only when flag 1 is set and
							// the timestamp update succeeded.
							this.DelDanglingModels();
						}
						this.m_arrOrder[AOLSystemHelper.GetOrderIndex("Models", "ModelName")] = String.Join(AOLConstants.StringSemicolon, lstMID);
						// The RTO-mode rebuild is the last step, and its result becomes this
						// method's return value.
						str = this.GetModelsRunInRTOMode();
					}
				}
			}
			catch (Exception exception)
			{
				str = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (lstMID != null)
			{
				lstMID.Clear();
				lstMID = null;
			}
			if (str.Length > 0)
			{
				str = String.Concat(str, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
			}
			return str;
		}

		/// <summary>
		/// Resets Updated to false on every cached model. Callers run it before a row loop so that
		/// DelDanglingModels afterwards removes only the models no row marked again. Throws on
		/// error instead of returning text.
		/// </summary>
		public void InitUpdateFlag()
		{
			string sMsg = "";
			try
			{
				foreach (Model value in this.dicModel.Values)
				{
					value.Updated = false;
				}
			}
			catch (Exception exception)
			{
				sMsg = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (sMsg.Length > 0)
			{
				sMsg = String.Concat(sMsg, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
				throw new Exception(sMsg);
			}
		}

		/// <summary>
		/// Removes every model whose Updated flag is still false. Keys are first collected and then
		/// removed in a second loop, because removing from a Dictionary while enumerating its
		/// Values throws InvalidOperationException. Does nothing when the cache is empty, and
		/// throws on error.
		/// </summary>
		private void DelDanglingModels()
		{
			string sMsg = "";
			List<string> lstMID = null;
			try
			{
				if (this.dicModel.Count != 0)
				{
					lstMID = new List<string>();
					foreach (Model value in this.dicModel.Values)
					{
						if (value.Updated)
						{
							continue;
						}
						lstMID.Add(value.MIDB.ToString());
					}
					foreach (string str in lstMID)
					{
						this.dicModel.Remove(str);
					}
				}
			}
			catch (Exception exception)
			{
				sMsg = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (lstMID != null)
			{
				lstMID.Clear();
				lstMID = null;
			}
			if (sMsg.Length > 0)
			{
				sMsg = String.Concat(sMsg, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
				throw new Exception(sMsg);
			}
		}

		/// <summary>
		/// Loads the scheduling columns and writes the row MIDs into the caller-chosen order slot
		/// iOrderIndex, which is also returned through sMIDs. Flags 0 and 1 act as in
		/// UpdateModelListAndTimestamps. Flags 2 to 14 stand for ModelName, PreRunCondition,
		/// NumConsecutiveSuccRuns, DateOfLastSuccessfulRun, TimeOfLastSuccessfulRun,
		/// TagToResetAfterSuccRun, ModelRunStatus, PostRunWait, PostRunWaitUnits, RunOrder,
		/// SaveModelAfterSuccRun, APRunType and RunModelInRTOMode.
		/// </summary>
		public string SetModelScheduleDef(short iOrderIndex, bool[] arrChanged, DataTable rs, out string sMIDs)
		{
			string str = "";
			List<string> lstMID = null;
			string sModelName = "";
			sMIDs = "";
			try
			{
				if (arrChanged[0] || arrChanged[1])
				{
					this.InvalidateOrder();
				}
				if (arrChanged[1])
				{
					this.InitUpdateFlag();
				}
				// With no rows the cache and order strings are emptied and sMIDs stays "".
				if (rs.Rows.Count == 0)
				{
					this.ClearDictionary();
					this.InvalidateOrder();
				}
				else
				{
					lstMID = new List<string>();
					foreach (DataRow row in rs.Rows)
					{
						int iMID = (int)row["MID"];
						string sMID = iMID.ToString();
						lstMID.Add(sMID);
						if (arrChanged[2])
						{
							sModelName = row["ModelName"].ToString();
						}
						Model item = null;
						if (!this.dicModel.ContainsKey(sMID))
						{
							item = new Model();
							this.dicModel.Add(sMID, item);
						}
						else
						{
							item = this.dicModel[sMID];
						}
						item.MIDB = iMID;
						item.Updated = true;
						if (arrChanged[2])
						{
							item.ModelName.TheValue = sModelName;
							item.ModelName.IsUserEntered = (bool)row["ModelNameUserEntered"];
						}
						if (arrChanged[3])
						{
							// The casts require these cells to hold boxed Int32, except
							// PostRunWait (double), SaveModelAfterSuccRun and RunModelInRTOMode
							// (bool) and APRunType (Int16). A DBNull cell throws and stops the
							// load at that row.
							item.PreRunCondition.TheValue = (int)row["PreRunCondition"];
							item.PreRunCondition.IsUserEntered = (bool)row["PreRunConditionUserEntered"];
						}
						if (arrChanged[4])
						{
							item.NumConsecutiveSuccRuns.TheValue = (int)row["NumConsecutiveSuccRuns"];
							item.NumConsecutiveSuccRuns.IsUserEntered = (bool)row["NumConsecutiveSuccRunsUserEntered"];
						}
						if (arrChanged[5])
						{
							item.DateOfLastSuccessfulRun.TheValue = (int)row["DateOfLastSuccessfulRun"];
							item.DateOfLastSuccessfulRun.IsUserEntered = (bool)row["DateOfLastSuccessfulRunUserEntered"];
						}
						if (arrChanged[6])
						{
							item.TimeOfLastSuccessfulRun.TheValue = (int)row["TimeOfLastSuccessfulRun"];
							item.TimeOfLastSuccessfulRun.IsUserEntered = (bool)row["TimeOfLastSuccessfulRunUserEntered"];
						}
						if (arrChanged[7])
						{
							item.TagToResetAfterSuccRun.TheValue = (int)row["TagToResetAfterSuccRun"];
							item.TagToResetAfterSuccRun.IsUserEntered = (bool)row["TagToResetAfterSuccRunUserEntered"];
						}
						if (arrChanged[8])
						{
							item.ModelRunStatus.TheValue = (int)row["ModelRunStatus"];
							item.ModelRunStatus.IsUserEntered = (bool)row["ModelRunStatusUserEntered"];
						}
						if (arrChanged[9])
						{
							item.PostRunWait.TheValue = (double)row["PostRunWait"];
							item.PostRunWait.IsUserEntered = (bool)row["PostRunWaitUserEntered"];
						}
						if (arrChanged[10])
						{
							item.PostRunWaitUnits.TheValue = (int)row["PostRunWaitUnits"];
							item.PostRunWaitUnits.IsUserEntered = (bool)row["PostRunWaitUnitsUserEntered"];
						}
						if (arrChanged[11])
						{
							item.RunOrder.TheValue = (int)row["RunOrder"];
							item.RunOrder.IsUserEntered = (bool)row["RunOrderUserEntered"];
						}
						if (arrChanged[12])
						{
							item.SaveModelAfterSuccRun.TheValue = (bool)row["SAVEMODELAFTERSUCCRUN"];
							item.SaveModelAfterSuccRun.IsUserEntered = (bool)row["SAVEMODELAFTERSUCCRUNUserEntered"];
						}
						if (arrChanged[13])
						{
							item.APRunType.TheValue = (short)row["APRUNTYPE"];
							item.APRunType.IsUserEntered = (bool)row["APRUNTYPEUserEntered"];
						}
						// The last column is handled as an early continue, so a row without flag
						// 14 ends here.
						if (!arrChanged[14])
						{
							continue;
						}
						item.RunModelInRTOMode.TheValue = (bool)row["RUNMODELINRTOMODE"];
						item.RunModelInRTOMode.IsUserEntered = (bool)row["RUNMODELINRTOMODEUserEntered"];
					}
					// The slot is filled from the table's MIDs before dangling removal, so it
					// never lists a removed model.
					this.m_arrOrder[iOrderIndex] = String.Join(AOLConstants.StringSemicolon, lstMID);
					// sMIDs is read back through GetOrder on the same slot rather than taken from
					// lstMID directly.
					sMIDs = this.GetOrder(iOrderIndex);
					if (arrChanged[1])
					{
						this.DelDanglingModels();
					}
				}
			}
			catch (Exception exception)
			{
				str = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (lstMID != null)
			{
				lstMID.Clear();
				lstMID = null;
			}
			if (str.Length > 0)
			{
				str = String.Concat(str, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
			}
			return str;
		}

		/// <summary>
		/// Loads the model-selector columns into the caller-chosen order slot, which is also
		/// returned through sMIDs. Flags 0 and 1 act as in SetModelScheduleDef. Flags 2 to 11 stand
		/// for ModelName, ModelPath, Description, OnLinePath, HistoryRoot, APRunType, ACMRunType,
		/// IncludeComponentWiseInfo, IncludePerformanceTables and IsDynamicCase.
		/// </summary>
		public string SetModelSelector(short iOrderIndex, bool[] arrChanged, DataTable rs, out string sMIDs)
		{
			string str = "";
			List<string> lstMID = null;
			string sModelName = "";
			sMIDs = "";
			try
			{
				if (arrChanged[0] || arrChanged[1])
				{
					this.InvalidateOrder();
				}
				if (arrChanged[1])
				{
					this.InitUpdateFlag();
				}
				// With no rows the cache and order strings are emptied and sMIDs stays "".
				if (rs.Rows.Count == 0)
				{
					this.ClearDictionary();
					this.InvalidateOrder();
				}
				else
				{
					lstMID = new List<string>();
					foreach (DataRow row in rs.Rows)
					{
						int iMID = (int)row["MID"];
						string sMID = iMID.ToString();
						lstMID.Add(sMID);
						if (arrChanged[2])
						{
							sModelName = row["ModelName"].ToString();
						}
						Model item = null;
						if (!this.dicModel.ContainsKey(sMID))
						{
							item = new Model();
							this.dicModel.Add(sMID, item);
						}
						else
						{
							item = this.dicModel[sMID];
						}
						item.MIDB = iMID;
						item.Updated = true;
						if (arrChanged[2])
						{
							item.ModelName.TheValue = sModelName;
							item.ModelName.IsUserEntered = (bool)row["ModelNameUserEntered"];
						}
						if (arrChanged[3])
						{
							if (row["ModelPath"] == null)
							{
								item.ModelPath.TheValue = "";
								item.ModelPath.IsUserEntered = (bool)row["ModelPathUserEntered"];
							}
							else
							{
								item.ModelPath.TheValue = row["ModelPath"].ToString();
								item.ModelPath.IsUserEntered = (bool)row["ModelPathUserEntered"];
							}
						}
						if (arrChanged[4])
						{
							if (row["Description"] == null)
							{
								item.Description.TheValue = "";
								item.Description.IsUserEntered = (bool)row["DescriptionUserEntered"];
							}
							else
							{
								item.Description.TheValue = row["Description"].ToString();
								item.Description.IsUserEntered = (bool)row["DescriptionUserEntered"];
							}
						}
						if (arrChanged[5])
						{
							if (row["OnLinePath"] == null)
							{
								item.OnLinePath.TheValue = "";
								item.OnLinePath.IsUserEntered = (bool)row["OnLinePathUserEntered"];
							}
							else
							{
								item.OnLinePath.TheValue = row["OnLinePath"].ToString();
								item.OnLinePath.IsUserEntered = (bool)row["OnLinePathUserEntered"];
							}
						}
						if (arrChanged[6])
						{
							if (row["HistoryRoot"] == null)
							{
								item.HistoryRoot.TheValue = "";
								item.HistoryRoot.IsUserEntered = (bool)row["HistoryRootUserEntered"];
							}
							else
							{
								item.HistoryRoot.TheValue = row["HistoryRoot"].ToString();
								item.HistoryRoot.IsUserEntered = (bool)row["HistoryRootUserEntered"];
							}
						}
						if (arrChanged[7])
						{
							item.APRunType.TheValue = (short)row["APRunType"];
							item.APRunType.IsUserEntered = (bool)row["APRunTypeUserEntered"];
						}
						if (arrChanged[8])
						{
							item.ACMRunType_Renamed.TheValue = (short)row["ACMRunType"];
							item.ACMRunType_Renamed.IsUserEntered = (bool)row["ACMRunTypeUserEntered"];
						}
						if (arrChanged[9])
						{
							// These two plain bools have no user-entered flag, and the cells must
							// hold a boxed bool.
							item.IncludeComponentWiseInfo = (bool)row["IncludeComponentWiseInfo"];
						}
						if (arrChanged[10])
						{
							item.IncludePerformanceTables = (bool)row["IncludePerformanceTables"];
						}
						// IsDynamicCase is the last column, so a row without flag 11 ends here.
						if (!arrChanged[11])
						{
							continue;
						}
						item.IsDynamicCase.TheValue = (bool)row["IsDynamicCase"];
						item.IsDynamicCase.IsUserEntered = (bool)row["IsDynamicCaseUserEntered"];
					}
					this.m_arrOrder[iOrderIndex] = String.Join(AOLConstants.StringSemicolon, lstMID);
					sMIDs = this.GetOrder(iOrderIndex);
					if (arrChanged[1])
					{
						this.DelDanglingModels();
					}
				}
			}
			catch (Exception exception)
			{
				str = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (lstMID != null)
			{
				lstMID.Clear();
				lstMID = null;
			}
			if (str.Length > 0)
			{
				str = String.Concat(str, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
			}
			return str;
		}

		/// <summary>
		/// Overwrites the full specification of models already in the cache. It adds no models,
		/// leaves Updated and the order strings alone and ignores change flags, copying every
		/// column. An empty table returns a resource error message. An unknown MID makes the
		/// dictionary indexer throw KeyNotFoundException, which is returned as text while earlier
		/// rows stay updated.
		/// </summary>
		public string SetModelSpec(DataTable rs)
		{
			string str = "";
			try
			{
				if (rs.Rows.Count == 0)
				{
					str = Resources.EmptyRecordsetEncounteredWhileTryingToUpdateModelSpecifications;
				}
				else
				{
					foreach (DataRow row in rs.Rows)
					{
						int iMID = (int)row["MID"];
						string sMID = iMID.ToString();
						Model item = this.dicModel[sMID];
						// ModelName and ModelPath are turned into text directly, so a DBNull cell
						// stores "".
						item.ModelName.TheValue = row["ModelName"].ToString();
						item.ModelName.IsUserEntered = (bool)row["ModelNameUserEntered"];
						item.ModelPath.TheValue = row["ModelPath"].ToString();
						item.ModelPath.IsUserEntered = (bool)row["ModelPathUserEntered"];
						if (row["Description"] == null)
						{
							item.Description.TheValue = "";
							item.Description.IsUserEntered = (bool)row["DescriptionUserEntered"];
						}
						else
						{
							item.Description.TheValue = row["Description"].ToString();
							item.Description.IsUserEntered = (bool)row["DescriptionUserEntered"];
						}
						if (row["ObjectToRun"] == null)
						{
							item.ObjectToRun.TheValue = "";
							item.ObjectToRun.IsUserEntered = (bool)row["ObjectToRunUserEntered"];
						}
						else
						{
							item.ObjectToRun.TheValue = row["ObjectToRun"].ToString();
							item.ObjectToRun.IsUserEntered = (bool)row["ObjectToRunUserEntered"];
						}
						if (row["ObjectList"] != null)
						{
							item.ObjectList = row["ObjectList"].ToString();
						}
						else
						{
							item.ObjectList = "";
						}
						if (row["HEOCase1SolMode"] == null)
						{
							item.HEOCase1SolMode.TheValue = "";
							item.HEOCase1SolMode.IsUserEntered = (bool)row["HEOCase1SolModeUserEntered"];
						}
						else
						{
							item.HEOCase1SolMode.TheValue = row["HEOCase1SolMode"].ToString();
							item.HEOCase1SolMode.IsUserEntered = (bool)row["HEOCase1SolModeUserEntered"];
						}
						if (row["HEOCase2SolMode"] == null)
						{
							item.HEOCase2SolMode.TheValue = "";
							item.HEOCase2SolMode.IsUserEntered = (bool)row["HEOCase2SolModeUserEntered"];
						}
						else
						{
							item.HEOCase2SolMode.TheValue = row["HEOCase2SolMode"].ToString();
							item.HEOCase2SolMode.IsUserEntered = (bool)row["HEOCase2SolModeUserEntered"];
						}
						item.SSDRequired.TheValue = (bool)row["SSDRequired"];
						item.SSDRequired.IsUserEntered = (bool)row["SSDRequiredUserEntered"];
						item.DataValidationRequired.TheValue = (bool)row["DataValidationRequired"];
						item.DataValidationRequired.IsUserEntered = (bool)row["DataValidationRequiredUserEntered"];
						item.LoadOnce.TheValue = (bool)row["LoadOnce"];
						item.LoadOnce.IsUserEntered = (bool)row["LoadOnceUserEntered"];
						// Numeric casts need exact boxed types here: Int16 for run types, case
						// count, solve modes and the full-case flag, Int32 for the waits, watchdog
						// and node counts.
						item.APRunType.TheValue = (short)row["APRunType"];
						item.APRunType.IsUserEntered = (bool)row["APRunTypeUserEntered"];
						item.ACMRunType_Renamed.TheValue = (short)row["AcmRunType"];
						item.ACMRunType_Renamed.IsUserEntered = (bool)row["ACMRunTypeUserEntered"];
						item.AcmWeightType.TheValue = (short)row["AcmWeightType"];
						item.AcmWeightType.IsUserEntered = (bool)row["AcmWeightTypeUserEntered"];
						item.Ncases.TheValue = (short)row["Ncases"];
						item.Ncases.IsUserEntered = (bool)row["NcasesUserEntered"];
						item.InitTimeOut.TheValue = Convert.ToSingle(Convert.ToDouble(row["InitTimeOut"]));
						item.InitTimeOut.IsUserEntered = (bool)row["InitTimeOutUserEntered"];
						item.Case1TimeOut.TheValue = Convert.ToSingle(Convert.ToDouble(row["Case1TimeOut"]));
						item.Case1TimeOut.IsUserEntered = (bool)row["Case1TimeOutUserEntered"];
						item.Case2TimeOut.TheValue = Convert.ToSingle(Convert.ToDouble(row["Case2TimeOut"]));
						item.Case2TimeOut.IsUserEntered = (bool)row["Case2TimeOutUserEntered"];
						item.Case1SolMode.TheValue = (short)row["Case1SolMode"];
						item.Case1SolMode.IsUserEntered = (bool)row["Case1SolModeUserEntered"];
						item.Case2SolMode.TheValue = (short)row["Case2SolMode"];
						item.Case2SolMode.IsUserEntered = (bool)row["Case2SolModeUserEntered"];
						item.FullCaseFlag.TheValue = (short)row["FullCaseFlag"];
						item.FullCaseFlag.IsUserEntered = (bool)row["FullCaseFlagUserEntered"];
						item.Case1MaxExecTime.TheValue = Convert.ToSingle(Convert.ToDouble(row["Case1MaxExecTime"]));
						item.Case1MaxExecTime.IsUserEntered = (bool)row["Case1MaxExecTimeUserEntered"];
						item.WaitAfterOpen.TheValue = (int)row["WaitAfterOpen"];
						item.WaitAfterOpen.IsUserEntered = (bool)row["WaitAfterOpenUserEntered"];
						item.WaitPostSimulation.TheValue = (int)row["WaitPostSimulation"];
						item.WaitPostSimulation.IsUserEntered = (bool)row["WaitPostSimulationUserEntered"];
						item.WaitBeforeClose.TheValue = (int)row["WaitBeforeClose"];
						item.WaitBeforeClose.IsUserEntered = (bool)row["WaitBeforeCloseUserEntered"];
						if (row["OnLinePath"] == null)
						{
							item.OnLinePath.TheValue = "";
							item.OnLinePath.IsUserEntered = (bool)row["OnLinePathUserEntered"];
						}
						else
						{
							item.OnLinePath.TheValue = row["OnLinePath"].ToString();
							item.OnLinePath.IsUserEntered = (bool)row["OnLinePathUserEntered"];
						}
						if (row["HistoryRoot"] == null)
						{
							item.HistoryRoot.TheValue = "";
							item.HistoryRoot.IsUserEntered = (bool)row["HistoryRootUserEntered"];
						}
						else
						{
							item.HistoryRoot.TheValue = row["HistoryRoot"].ToString();
							item.HistoryRoot.IsUserEntered = (bool)row["HistoryRootUserEntered"];
						}
						item.WatchDog.TheValue = (int)row["WatchDog"];
						item.WatchDog.IsUserEntered = (bool)row["WatchDogUserEntered"];
						item.RunModelInRTOMode.TheValue = (bool)row["RunModelInRTOMode"];
						item.RunModelInRTOMode.IsUserEntered = (bool)row["RunModelInRTOModeUserEntered"];
						item.SaveModelAfterSuccRun.TheValue = (bool)row["SaveModelAfterSuccRun"];
						item.SaveModelAfterSuccRun.IsUserEntered = (bool)row["SaveModelAfterSuccRunUserEntered"];
						item.NumberOfNodesPerBatch.TheValue = (int)row["NumberOfNodesPerBatch"];
						item.NumberOfNodesPerBatch.IsUserEntered = (bool)row["NumberOfNodesPerBatchUserEntered"];
						item.IsDynamicCase.TheValue = (bool)row["IsDynamicCase"];
						item.IsDynamicCase.IsUserEntered = (bool)row["IsDynamicCaseUserEntered"];
						item.TimeRequiredToConfirmCompletion.TheValue = (int)row["TimeRequiredToConfirmCompletion"];
						item.TimeRequiredToConfirmCompletion.IsUserEntered = (bool)row["TimeRequiredToConfirmCompletionUserEntered"];
						// These two columns may be DBNull. When they are, the model keeps its
						// previous value. TerminateModelOnErrorEvenIfLoadOnceIsOn sets only the
						// value and leaves its user-entered flag unchanged.
						if (row["LookAheadInterval"] != null && row["LookAheadInterval"] != DBNull.Value)
						{
							item.LookAheadInterval.TheValue = (double)row["LookAheadInterval"];
							item.LookAheadInterval.IsUserEntered = (bool)row["LookAheadIntervalUserEntered"];
						}
						if (row["TerminateModelOnErrorEvenIfLoadOnceIsOn"] != null && row["TerminateModelOnErrorEvenIfLoadOnceIsOn"] != DBNull.Value)
						{
							item.TerminateModelOnErrorEvenIfLoadOnceIsOn.TheValue = (bool)row["TerminateModelOnErrorEvenIfLoadOnceIsOn"];
						}
						// UpdateOnlineFiles is the last step of each row, so the continue here
						// only skips this column.
						if (row["UpdateOnlineFiles"] == null)
						{
							continue;
						}
						item.UpdateOnlineFiles.TheValue = row["UpdateOnlineFiles"].ToString();
						item.UpdateOnlineFiles.IsUserEntered = (bool)row["UpdateOnlineFilesUserEntered"];
					}
				}
			}
			catch (Exception exception)
			{
				str = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (str.Length > 0)
			{
				str = String.Concat(str, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
			}
			return str;
		}

		/// <summary>
		/// Looks up a model name by MID key. An empty MID and an unknown MID each give a resource
		/// error and leave sModelName as "". A null sMID throws NullReferenceException, which is
		/// returned as text.
		/// </summary>
		public string GetModelNameByMID(string sMID, out string sModelName)
		{
			string str = "";
			sModelName = "";
			try
			{
				if (sMID.Length == 0)
				{
					str = Resources.ModelIDHasZeroLengthWhichIsNotAllowed;
				}
				else if (!this.dicModel.ContainsKey(sMID))
				{
					str = String.Format(Resources.ModelIDNotRecognized, sMID);
				}
				else
				{
					sModelName = this.dicModel[sMID].ModelName.GetStringValue();
				}
			}
			catch (Exception exception)
			{
				str = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (str.Length > 0)
			{
				str = String.Concat(str, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
			}
			return str;
		}

		/// <summary>
		/// Returns the MIDB of the first model whose name matches sModelName ignoring case under
		/// the invariant culture. If two names differ only in case, which one wins depends on
		/// dictionary enumeration order. Throws when no name matches.
		/// </summary>
		public int GetMIDByModelName(string sModelName)
		{
			string str = "";
			int iMID = 0;
			bool bFound = false;
			try
			{
				foreach (Model value in this.dicModel.Values)
				{
					if (value.ModelName.GetStringValue().Equals(sModelName, StringComparison.InvariantCultureIgnoreCase))
					{
						iMID = value.MIDB;
						bFound = true;
						break;
					}
				}
				if (!bFound)
				{
					str = String.Format(Resources.ModelNameNotFound, sModelName);
				}
			}
			catch (Exception exception)
			{
				str = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (str.Length > 0)
			{
				str = String.Concat(str, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
				throw new Exception(str);
			}
			return iMID;
		}

		/// <summary>
		/// Non-throwing overload: a miss returns "" and shows only by iMID staying 0, so callers
		/// must test iMID.
		/// </summary>
		public string GetMIDByModelName(string sModelName, out int iMID)
		{
			string str = "";
			iMID = 0;
			try
			{
				foreach (Model value in this.dicModel.Values)
				{
					if (!value.ModelName.GetStringValue().Equals(sModelName, StringComparison.InvariantCultureIgnoreCase))
					{
						continue;
					}
					iMID = value.MIDB;
					break;
				}
			}
			catch (Exception exception)
			{
				str = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (str.Length > 0)
			{
				str = String.Concat(str, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
			}
			return str;
		}

		/// <summary>
		/// Tests for a name ignoring case under the invariant culture, so "Model1" matches
		/// "MODEL1". Throws on error instead of returning text.
		/// </summary>
		public bool NameExists(string sName)
		{
			string str = "";
			bool bExists = false;
			try
			{
				foreach (Model value in this.dicModel.Values)
				{
					if (!value.ModelName.GetStringValue().Equals(sName, StringComparison.InvariantCultureIgnoreCase))
					{
						continue;
					}
					bExists = true;
					break;
				}
			}
			catch (Exception exception)
			{
				str = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (str.Length > 0)
			{
				str = String.Concat(str, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
				throw new Exception(str);
			}
			return bExists;
		}

		/// <summary>
		/// Sets only the name value of an existing model; IsUserEntered and the order strings stay
		/// as they were, and the name is not checked with NameExists.
		/// </summary>
		public string RenameAModel(string sMID, string sName)
		{
			string str = "";
			try
			{
				if (!this.dicModel.ContainsKey(sMID))
				{
					str = String.Format(Resources.ModelIDNotRecognized, sMID);
				}
				else
				{
					this.dicModel[sMID].ModelName.TheValue = sName;
				}
			}
			catch (Exception exception)
			{
				str = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (str.Length > 0)
			{
				str = String.Concat(str, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
			}
			return str;
		}

		/// <summary>
		/// Finds the model whose name sorts lowest by culture-aware invariant comparison and
		/// returns its MIDB. For names "Beta", "alpha" and "Gamma" the result is the MID of
		/// "alpha". On a tie the model visited first stays. An empty cache returns "" with iMID 0.
		/// </summary>
		public string Get1stModel(out int iMID)
		{
			string str = "";
			string sFirstName = "";
			iMID = 0;
			try
			{
				foreach (Model value in this.dicModel.Values)
				{
					// An empty name leaves sFirstName empty, so the next model visited takes over;
					// a model with an empty name is therefore chosen only if no named model is
					// visited after it.
					if (sFirstName.Length == 0)
					{
						sFirstName = value.ModelName.GetStringValue();
						iMID = value.MIDB;
					}
					else
					{
						if (String.Compare(sFirstName, value.ModelName.GetStringValue(), StringComparison.InvariantCulture) <= 0)
						{
							continue;
						}
						sFirstName = value.ModelName.GetStringValue();
						iMID = value.MIDB;
					}
				}
			}
			catch (Exception exception)
			{
				str = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (str.Length > 0)
			{
				str = String.Concat(str, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
			}
			return str;
		}

		/// <summary>
		/// Loads the cache from text, only while IsRTInfo is set and only once until ClearCache.
		/// Models loaded this way carry just MIDB, name and APRunType, with no user-entered flags.
		/// </summary>
		public string SetTextModels(string sText)
		{
			string str = "";
			try
			{
				if (!this.m_RTInfoInitialized && this.IsRTInfo)
				{
					// Each non-blank line must read "MID;Name;APRunType"; for example "12;Crude;2"
					// gives MIDB 12, name "Crude" and APRunType 2. Empty pieces left between
					// separators are skipped by the Trim check.
					string[] arrLines = sText.Split(AOLConstants.CharArrayNewLine);
					int iLine = 0;
					while (iLine < arrLines.Length)
					{
						if (arrLines[iLine].Trim().Length != 0)
						{
							// Fewer than three fields throws IndexOutOfRangeException, non-numeric
							// MID or type fields throw FormatException, and a MID already cached
							// makes Dictionary.Add throw ArgumentException.
							string[] arrFields = arrLines[iLine].Split(AOLConstants.CharArraySemicolon);
							string sMID = arrFields[0];
							Model model = new Model()
							{
								MIDB = Int32.Parse(arrFields[0]),
								ModelName = { TheValue = arrFields[1] },
								APRunType = { TheValue = Int16.Parse(arrFields[2]) }
							};

							this.dicModel.Add(sMID, model);
						}
						iLine++;
					}
					// Set only after every line has been parsed, so a failure leaves the load open
					// to retry.
					this.m_RTInfoInitialized = true;
				}
			}
			catch (Exception exception)
			{
				str = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (str.Length > 0)
			{
				str = String.Concat(str, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
				// A failed load empties the partly filled cache through ClearCache, so no
				// half-loaded set of models is left behind.
				this.ClearCache();
				this.m_RTInfoInitialized = false;
			}
			return str;
		}

		/// <summary>
		/// Loads the tag-link columns. Flags 0 and 1 act as in the other loaders. Flags 2 to 5
		/// stand for ModelName, WatchDog, APRunType and ACMRunType and also reset those order
		/// slots. Flags 8 to 13 stand for PreRunCondition, NumConsecutiveSuccRuns,
		/// DateOfLastSuccessfulRun, TimeOfLastSuccessfulRun, TagToResetAfterSuccRun and
		/// ModelRunStatus. Indices 6 and 7 are not read in this method.
		/// </summary>
		public string SetModelTagLink(DataTable rs, bool[] arrChanged)
		{
			string str = "";
			int iMID;
			string sMID;
			Model item;
			string sModelName = "";
			List<string> lstMID = null;
			try
			{
				if (arrChanged[0] || arrChanged[1])
				{
					this.InvalidateOrder();
				}
				if (arrChanged[1])
				{
					this.InitUpdateFlag();
				}
				// With no rows the cache and order strings are emptied.
				if (rs.Rows.Count == 0)
				{
					this.ClearDictionary();
					this.InvalidateOrder();
				}
				else
				{
					lstMID = new List<string>();
					if (arrChanged[2])
					{
						this.ResetOrder(AOLSystemHelper.GetOrderIndex("Models", "ModelName"));
					}
					if (arrChanged[3])
					{
						this.ResetOrder(AOLSystemHelper.GetOrderIndex("Models", "WatchDog"));
					}
					if (arrChanged[4])
					{
						this.ResetOrder(AOLSystemHelper.GetOrderIndex("Models", "APRunType"));
					}
					if (arrChanged[5])
					{
						this.ResetOrder(AOLSystemHelper.GetOrderIndex("Models", "ACMRunType"));
					}
					foreach (DataRow row in rs.Rows)
					{
						iMID = (int)row["MID"];
						sMID = iMID.ToString();
						lstMID.Add(sMID);
						if (arrChanged[2])
						{
							sModelName = row["ModelName"].ToString();
						}
						if (!this.dicModel.ContainsKey(sMID))
						{
							item = new Model();
							this.dicModel.Add(sMID, item);
						}
						else
						{
							item = this.dicModel[sMID];
						}
						item.MIDB = iMID;
						item.Updated = true;
						if (arrChanged[2])
						{
							item.ModelName.TheValue = sModelName;
							item.ModelName.IsUserEntered = (bool)row["ModelNameUserEntered"];
						}
						if (arrChanged[3])
						{
							// Tag-link cells must hold a boxed Int32, and run types a boxed Int16.
							item.WatchDog.TheValue = (int)row["WatchDog"];
							item.WatchDog.IsUserEntered = (bool)row["WatchDogUserEntered"];
						}
						if (arrChanged[4])
						{
							item.APRunType.TheValue = (short)row["APRunType"];
							item.APRunType.IsUserEntered = (bool)row["APRunTypeUserEntered"];
						}
						if (arrChanged[5])
						{
							item.ACMRunType_Renamed.TheValue = (short)row["ACMRunType"];
							item.ACMRunType_Renamed.IsUserEntered = (bool)row["ACMRunTypeUserEntered"];
						}
						if (arrChanged[8])
						{
							item.PreRunCondition.TheValue = (int)row["PreRunCondition"];
							item.PreRunCondition.IsUserEntered = (bool)row["PreRunConditionUserEntered"];
						}
						if (arrChanged[9])
						{
							item.NumConsecutiveSuccRuns.TheValue = (int)row["NumConsecutiveSuccRuns"];
							item.NumConsecutiveSuccRuns.IsUserEntered = (bool)row["NumConsecutiveSuccRunsUserEntered"];
						}
						if (arrChanged[10])
						{
							item.DateOfLastSuccessfulRun.TheValue = (int)row["DateOfLastSuccessfulRun"];
							item.DateOfLastSuccessfulRun.IsUserEntered = (bool)row["DateOfLastSuccessfulRunUserEntered"];
						}
						if (arrChanged[11])
						{
							item.TimeOfLastSuccessfulRun.TheValue = (int)row["TimeOfLastSuccessfulRun"];
							item.TimeOfLastSuccessfulRun.IsUserEntered = (bool)row["TimeOfLastSuccessfulRunUserEntered"];
						}
						if (arrChanged[12])
						{
							item.TagToResetAfterSuccRun.TheValue = (int)row["TagToResetAfterSuccRun"];
							item.TagToResetAfterSuccRun.IsUserEntered = (bool)row["TagToResetAfterSuccRunUserEntered"];
						}
						if (!arrChanged[13])
						{
							continue;
						}
						item.ModelRunStatus.TheValue = (int)row["ModelRunStatus"];
						item.ModelRunStatus.IsUserEntered = (bool)row["ModelRunStatusUserEntered"];
					}
					// Here removal comes before the order slot is written. Since lstMID holds only
					// the table's MIDs, the slot ends up the same either way.
					if (arrChanged[1])
					{
						this.DelDanglingModels();
					}

					// The ModelName slot receives the row MIDs in table order.
					short orderIndex = AOLSystemHelper.GetOrderIndex("Models", "ModelName");
					this.m_arrOrder[orderIndex] = String.Join(AOLConstants.StringSemicolon, lstMID);
				}
			}
			catch (Exception exception)
			{
				str = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (lstMID != null)
			{
				lstMID.Clear();
				lstMID = null;
			}
			if (str.Length > 0)
			{
				str = String.Concat(str, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
			}
			return str;
		}

		/// <summary>
		/// Collects the tag links of all models into one bracketed string, keeping duplicates. If
		/// the entries are A and B, sTLinks becomes "[A][B]". An empty cache, or one with no
		/// positive links, leaves sTLinks as "".
		/// </summary>
		public string AllTagLinks(out string sTLinks)
		{
			string str = "";
			List<string> lstTagLink = null;
			sTLinks = "";
			try
			{
				if (this.dicModel.Count != 0)
				{
					lstTagLink = new List<string>();
					foreach (Model value in this.dicModel.Values)
					{
						// A link counts only when its integer value is above zero; zero or a
						// negative value means no tag. The entry text comes from the value
						// holder's own ToString.
						if (value.WatchDog.GetIntValue() > 0)
						{
							lstTagLink.Add(value.WatchDog.ToString());
						}
						if (value.PreRunCondition.GetIntValue() > 0)
						{
							lstTagLink.Add(value.PreRunCondition.ToString());
						}
						if (value.NumConsecutiveSuccRuns.GetIntValue() > 0)
						{
							lstTagLink.Add(value.NumConsecutiveSuccRuns.ToString());
						}
						if (value.DateOfLastSuccessfulRun.GetIntValue() > 0)
						{
							lstTagLink.Add(value.DateOfLastSuccessfulRun.ToString());
						}
						if (value.TimeOfLastSuccessfulRun.GetIntValue() > 0)
						{
							lstTagLink.Add(value.TimeOfLastSuccessfulRun.ToString());
						}
						if (value.TagToResetAfterSuccRun.GetIntValue() > 0)
						{
							lstTagLink.Add(value.TagToResetAfterSuccRun.ToString());
						}
						// ModelRunStatus is the last field checked, so a model whose status is not
						// positive moves on to the next model here.
						if (value.ModelRunStatus.GetIntValue() <= 0)
						{
							continue;
						}
						lstTagLink.Add(value.ModelRunStatus.ToString());
					}
					if (lstTagLink.Count != 0)
					{
						sTLinks = String.Join("][", lstTagLink);
						sTLinks = String.Concat("[", sTLinks, "]");
					}
				}
			}
			catch (Exception exception)
			{
				str = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (lstTagLink != null)
			{
				lstTagLink.Clear();
				lstTagLink = null;
			}
			if (str.Length > 0)
			{
				str = String.Concat(str, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
			}
			return str;
		}

		/// <summary>
		/// Counts the models whose name-derived type code from TypeUtils.GetModelType is 1, 2 or 9
		/// and whose APRunType is 2. An empty cache gives 0.
		/// </summary>
		public string EOModelCount(out short nCount)
		{
			string str = "";
			nCount = 0;
			try
			{
				foreach (Model value in this.dicModel.Values)
				{
					short modelType = TypeUtils.GetModelType(value.ModelName.GetStringValue());
					if (modelType != 9 && modelType != 2 && modelType != 1)
					{
						continue;
					}
					if (value.APRunType.GetShortValue() != 2)
					{
						continue;
					}
					nCount = (short)(nCount + 1);
				}
			}
			catch (Exception exception)
			{
				str = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (str.Length > 0)
			{
				str = String.Concat(str, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
			}
			return str;
		}

		/// <summary>
		/// Reads one named property from the model with key sMID. The model's own GetProp result
		/// text is returned, and an unknown MID gives a resource error with xObj left null.
		/// </summary>
		public string GetProp(string sMID, string sPropertyName, out object xObj)
		{
			string sMsg = "";
			xObj = null;
			try
			{
				if (!this.dicModel.ContainsKey(sMID))
				{
					sMsg = String.Format(Resources.ModelIDNotRecognized, sMID);
				}
				else
				{
					sMsg = this.dicModel[sMID].GetProp(sPropertyName, out xObj);
				}
			}
			catch (Exception exception)
			{
				sMsg = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (sMsg.Length > 0)
			{
				sMsg = String.Concat(sMsg, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
			}
			return sMsg;
		}

		/// <summary>
		/// Writes one named property of the model with key sMID through the model's SetProp and
		/// returns its result text; an unknown MID gives a resource error.
		/// </summary>
		public string SetProp(string sMID, string sPropertyName, object xObj)
		{
			string sMsg = "";
			try
			{
				if (!this.dicModel.ContainsKey(sMID))
				{
					sMsg = String.Format(Resources.ModelIDNotRecognized, sMID);
				}
				else
				{
					sMsg = this.dicModel[sMID].SetProp(sPropertyName, xObj);
				}
			}
			catch (Exception exception)
			{
				sMsg = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (sMsg.Length > 0)
			{
				sMsg = String.Concat(sMsg, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
			}
			return sMsg;
		}

		/// <summary>
		/// Empties the cache but leaves the order strings and the text-load flag alone. Throws on
		/// error instead of returning text.
		/// </summary>
		public void ClearDictionary()
		{
			string sMsg = "";
			try
			{
				this.dicModel.Clear();
			}
			catch (Exception exception)
			{
				sMsg = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (sMsg.Length > 0)
			{
				sMsg = String.Concat(sMsg, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
				throw new Exception(sMsg);
			}
		}

		/// <summary>
		/// In RT-info mode the order strings are kept. Only the dictionary is emptied, and the
		/// text-load flag is reset so SetTextModels loads again.
		/// </summary>
		public void ClearCache()
		{
			if (!this.IsRTInfo)
			{
				this.InvalidateOrder();
			}
			this.ClearDictionary();
			this.m_RTInfoInitialized = false;
		}

		/// <summary>
		/// Hands back the cached Model object itself as an IProjectDataRecord, so changes made
		/// through xPDR change the cache. An unknown key gives a resource error and a null record.
		/// </summary>
		public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
		{
			string sMsg = "";
			xPDR = null;
			try
			{
				if (!this.dicModel.ContainsKey(sKey))
				{
					sMsg = String.Format(Resources.KeyNotRecognized, sKey);
				}
				else
				{
					xPDR = this.dicModel[sKey];
				}
			}
			catch (Exception exception)
			{
				sMsg = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (sMsg.Length > 0)
			{
				sMsg = String.Concat(sMsg, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
			}
			return sMsg;
		}

		/// <summary>
		/// Rebuilds two shared static collections on AppContentBase from the cache: a MIDB-to-name
		/// map and the set of MIDBs whose model runs in RTO mode. Both are cleared first, so an
		/// error partway leaves them holding only the models visited before it.
		/// </summary>
		public string GetModelsRunInRTOMode()
		{
			string sMsg = "";
			try
			{
				AppContentBase.m_HsMIDRunInRTOMode.Clear();
				AppContentBase.m_DicMIDModelName.Clear();
				foreach (Model value in this.dicModel.Values)
				{
					int iMIDB = value.MIDB;
					string sModelName = value.ModelName.GetStringValue();
					// Add throws ArgumentException if two cached models share a MIDB; the
					// exception is returned as text.
					AppContentBase.m_DicMIDModelName.Add(value.MIDB, sModelName);
					// The first model that reports an error stops the rebuild, and its text
					// becomes the return value.
					sMsg = value.DoesModelRunInRTOMode(out bool bRunInRTOMode);
					if (sMsg != "")
					{
						break;
					}
					// A MIDB is added only when the model runs in RTO mode and is not already in
					// the set.
					if (!bRunInRTOMode || AppContentBase.m_HsMIDRunInRTOMode.Contains(iMIDB))
					{
						continue;
					}
					AppContentBase.m_HsMIDRunInRTOMode.Add(iMIDB);
				}
			}
			catch (Exception exception)
			{
				sMsg = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (sMsg != "")
			{
				sMsg = String.Concat(sMsg, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
			}
			return sMsg;
		}

		/// <summary>
		/// Returns the AIBlock configuration path of the first model whose name matches ignoring
		/// case under the current culture. No match leaves sPathToAIBlock as "" and still returns
		/// "", so callers must check the path itself.
		/// </summary>
		public string GetPathToAIBlockCfgXML(string sModelName, out string sPathToAIBlock)
		{
			string sMsg = "";
			sPathToAIBlock = "";
			try
			{
				foreach (Model value in this.dicModel.Values)
				{
					if (String.Compare(value.ModelName.GetStringValue(), sModelName, true) != 0)
					{
						continue;
					}
					sPathToAIBlock = value.PathToAIBlockCfgXML;
					break;
				}
			}
			catch (Exception exception)
			{
				sMsg = String.Concat(exception.Message, "\r\n", exception.StackTrace);
			}
			if (sMsg != "")
			{
				sMsg = String.Concat(sMsg, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
			}
			return sMsg;
		}
	}
}
