/*
 * Holds one runtime Setup record, loads it from a DataTable, and exposes it through property
 * get/set calls and the project-data-record interface. SetSetup rebuilds the record from scratch
 * before copying the flagged columns. SetSetupForPlantData copies a fixed subset of columns into
 * the existing record without resetting it. Each copied field gets both a value and a user-entered
 * flag; the flag comes from a companion column named after the field plus "UserEntered". Most
 * methods report failure by returning a non-empty message with the stack trace and routine name
 * appended, an empty string meaning success, while ClearCache throws instead.
 */
using AOLLocalization.Properties;
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Reflection;
using Microsoft.VisualBasic;


namespace WelraRel
{
  /// <summary>
  /// Owns theSetup: it creates it in the constructor, replaces it in ClearCache and disposes it
  /// when the group is disposed. Callers that kept a reference from before a reload still hold the
  /// instance that was disposed, not the new one.
  /// </summary>
  public class SetupGroup : IDisposable, IProjectDataRecordGroup
  {
    /// <summary>
    /// Public field, so outside code can read or replace it directly. Every method here reads the
    /// current value at call time, so a replacement made by ClearCache is seen by later GetProp,
    /// SetProp and GetProjectDataRecord calls.
    /// </summary>
    public Setup theSetup;

    /// <summary>
    /// Set once Dispose(bool) has run. A second Dispose call, or the finalizer after an explicit
    /// Dispose, then returns early and does not dispose theSetup again.
    /// </summary>
    private bool m_Disposed = false;

    /// <summary>
    /// Rebuilds theSetup from the rows of rs, copying only the fields whose flag in arrChanged is
    /// true. arrChanged is read by fixed position, from 0 (ProjectName) to 69 (Miscellaneous).
    /// Returns an empty string on success, or an error message.
    /// </summary>
    public string SetSetup(DataTable rs, bool[] arrChanged) //Copy data from Setup table into the runtime setup
    {
      string sMsg = "";

      try
      {
        // Replaces theSetup with a fresh Setup before copying, so a field whose flag is false ends
        // up with whatever a new Setup starts with, not its previous value. If ClearCache throws,
        // its message is caught below and returned, and no field is copied.
        ClearCache();

        // Each row is copied in turn into the same record, so with several rows the last row's
        // values win for each flagged field. With no rows nothing is copied and theSetup stays
        // freshly cleared.
        foreach (DataRow dRow in rs.Rows)
        {
          // Each index selects one field and its two columns; the order here must match the order
          // the caller used when filling arrChanged. For example, arrChanged[3] true copies
          // AmbientPressure and AmbientPressureUserEntered, whatever arrChanged[2] holds.
          if (arrChanged[0])
          {
            // TheValue takes the column value as an object without a cast, so a database null is
            // passed on as DBNull.Value. The flag column, by contrast, is cast to bool, which
            // throws on DBNull or a non-bool value; the copy then stops with the earlier fields
            // already set. A missing column name also throws.
            theSetup.ProjectName.TheValue       = dRow["ProjectName"];
            theSetup.ProjectName.IsUserEntered = (bool) dRow["ProjectNameUserEntered"];
          }
          if (arrChanged[1])
          {
            theSetup.Version.TheValue       = dRow["Version"];
            theSetup.Version.IsUserEntered = (bool) dRow["VersionUserEntered"];
          }
          if (arrChanged[2])
          {
            theSetup.Description.TheValue       = dRow["Description"];
            theSetup.Description.IsUserEntered = (bool) dRow["DescriptionUserEntered"];
          }
          if (arrChanged[3])
          {
            theSetup.AmbientPressure.TheValue = dRow["AmbientPressure"];
            theSetup.AmbientPressure.IsUserEntered = (bool) dRow["AmbientPressureUserEntered"];
          }
          if (arrChanged[4])
          {
            theSetup.FTPassword.TheValue       = dRow["FTPassword"];
            theSetup.FTPassword.IsUserEntered = (bool) dRow["FTPasswordUserEntered"];
          }
          if (arrChanged[5])
          {
            theSetup.MaxLogFileSize.TheValue = dRow["MaxLogFileSize"];
            theSetup.MaxLogFileSize.IsUserEntered = (bool) dRow["MaxLogFileSizeUserEntered"];
          }
          if (arrChanged[6])
          {
            theSetup.UpdateInterval.TheValue = dRow["UpdateInterval"];
            theSetup.UpdateInterval.IsUserEntered = (bool) dRow["UpdateIntervalUserEntered"];
          }
          if (arrChanged[7])
          {
            theSetup.InitTimeOut.TheValue = dRow["InitTimeOut"];
            theSetup.InitTimeOut.IsUserEntered = (bool) dRow["InitTimeOutUserEntered"];
          }
          if (arrChanged[8])
          {
            theSetup.Case1TimeOut.TheValue = dRow["Case1TimeOut"];
            theSetup.Case1TimeOut.IsUserEntered = (bool) dRow["Case1TimeOutUserEntered"];
          }
          if (arrChanged[9])
          {
            theSetup.SSColFreq.TheValue = dRow["SSColFreq"];
            theSetup.SSColFreq.IsUserEntered = (bool) dRow["SSColFreqUserEntered"];
          }
          if (arrChanged[10])
          {
            theSetup.SSCalcFreq.TheValue = dRow["SSCalcFreq"];
            theSetup.SSCalcFreq.IsUserEntered = (bool) dRow["SSCalcFreqUserEntered"];
          }
          if (arrChanged[11])
          {
            theSetup.SSOffset.TheValue = dRow["SSOffset"];
            theSetup.SSOffset.IsUserEntered = (bool) dRow["SSOffsetUserEntered"];
          }
          if (arrChanged[12])
          {
            theSetup.SSResFreq.TheValue = dRow["SSResFreq"];
            theSetup.SSResFreq.IsUserEntered = (bool) dRow["SSResFreqUserEntered"];
          }
          // Indexes 13, 14, 16 and 17 are the same four SS fields that SetSetupForPlantData copies
          // from positions 0 to 3 of its own arrays.
          if (arrChanged[13])
          {
            theSetup.SSMaxBadValues.TheValue = dRow["SSMaxBadValues"];
            theSetup.SSMaxBadValues.IsUserEntered = (bool) dRow["SSMaxBadValuesUserEntered"];
          }
          if (arrChanged[14])
          {
            theSetup.SSMaxBadTags.TheValue = dRow["SSMaxBadTags"];
            theSetup.SSMaxBadTags.IsUserEntered = (bool) dRow["SSMaxBadTagsUserEntered"];
          }
          if (arrChanged[15])
          {
            theSetup.SSCycleTol.TheValue = dRow["SSCycleTol"];
            theSetup.SSCycleTol.IsUserEntered = (bool) dRow["SSCycleTolUserEntered"];
          }
          if (arrChanged[16])
          {
            theSetup.SSDevStatFlag.TheValue = dRow["SSDevStatFlag"];
            theSetup.SSDevStatFlag.IsUserEntered = (bool) dRow["SSDevStatFlagUserEntered"];
          }
          if (arrChanged[17])
          {
            theSetup.SSFlatLineCount.TheValue = dRow["SSFlatLineCount"];
            theSetup.SSFlatLineCount.IsUserEntered = (bool) dRow["SSFlatLineCountUserEntered"];
          }
          if (arrChanged[18])
          {
            theSetup.CVTBSaveFreq.TheValue = dRow["CVTBSaveFreq"];
            theSetup.CVTBSaveFreq.IsUserEntered = (bool) dRow["CVTBSaveFreqUserEntered"];
          }
          if (arrChanged[19])
          {
            theSetup.EOModel.TheValue = dRow["EOModel"];
            theSetup.EOModel.IsUserEntered = (bool) dRow["EOModelUserEntered"];
          }
          if (arrChanged[20])
          {
            theSetup.MessageLevel.TheValue = dRow["MessageLevel"];
            theSetup.MessageLevel.IsUserEntered = (bool) dRow["MessageLevelUserEntered"];
          }
          if (arrChanged[21])
          {
            theSetup.NumHistDir.TheValue = dRow["NumHistDir"];
            theSetup.NumHistDir.IsUserEntered = (bool) dRow["NumHistDirUserEntered"];
          }
          if (arrChanged[22])
          {
            theSetup.MinHistFailedDir.TheValue = dRow["MinHistFailedDir"];
            theSetup.MinHistFailedDir.IsUserEntered = (bool) dRow["MinHistFailedDirUserEntered"];
          }
          if (arrChanged[23])
          {
            theSetup.MinHistSolveDir.TheValue = dRow["MinHistSolveDir"];
            theSetup.MinHistSolveDir.IsUserEntered = (bool) dRow["MinHistSolveDirUserEntered"];
          }
          if (arrChanged[24])
          {
            theSetup.SaveFilesToHist.TheValue = dRow["SaveFilesToHist"];
            theSetup.SaveFilesToHist.IsUserEntered = (bool) dRow["SaveFilesToHistUserEntered"];
          }
          if (arrChanged[25])
          {
            theSetup.AddFilesToHist.TheValue = dRow["AddFilesToHist"];
            theSetup.AddFilesToHist.IsUserEntered = (bool) dRow["AddFilesToHistUserEntered"];
          }
          if (arrChanged[26])
          {
            theSetup.DisableCimio.TheValue = dRow["DisableCimio"];
            theSetup.DisableCimio.IsUserEntered = (bool) dRow["DisableCimioUserEntered"];
          }
          if (arrChanged[27])
          {
            theSetup.RestInitSpecs.TheValue = dRow["RestInitSpecs"];
            theSetup.RestInitSpecs.IsUserEntered = (bool) dRow["RestInitSpecsUserEntered"];
          }
          if (arrChanged[28])
          {
            theSetup.ConnectListSize.TheValue = dRow["ConnectListSize"];
            theSetup.ConnectListSize.IsUserEntered = (bool) dRow["ConnectListSizeUserEntered"];
          }
          if (arrChanged[29])
          {
            theSetup.CimioSmartDesc.TheValue = dRow["CimioSmartDesc"];
            theSetup.CimioSmartDesc.IsUserEntered = (bool) dRow["CimioSmartDescUserEntered"];
          }
          if (arrChanged[30])
          {
            theSetup.CimioSmartUnits.TheValue = dRow["CimioSmartUnits"];
            theSetup.CimioSmartUnits.IsUserEntered = (bool) dRow["CimioSmartUnitsUserEntered"];
          }
          if (arrChanged[31])
          {
            theSetup.CimioAGDesc.TheValue = dRow["CimioAGDesc"];
            theSetup.CimioAGDesc.IsUserEntered = (bool) dRow["CimioAGDescUserEntered"];
          }
          if (arrChanged[32])
          {
            theSetup.CimioAGUnits.TheValue = dRow["CimioAGUnits"];
            theSetup.CimioAGUnits.IsUserEntered = (bool) dRow["CimioAGUnitsUserEntered"];
          }
          if (arrChanged[33])
          {
            theSetup.TreatSuspectedAsGood.TheValue = dRow["TreatSuspectedAsGood"];
            theSetup.TreatSuspectedAsGood.IsUserEntered = (bool) dRow["TreatSuspectedAsGoodUserEntered"];
          }
          if (arrChanged[34])
          {
            theSetup.DebugPrintLevel.TheValue = dRow["DebugPrintLevel"];
            theSetup.DebugPrintLevel.IsUserEntered = (bool) dRow["DebugPrintLevelUserEntered"];
          }
          if (arrChanged[35])
          {
            theSetup.SysLogResetCount.TheValue = dRow["SysLogResetCount"];
            theSetup.SysLogResetCount.IsUserEntered = (bool) dRow["SysLogResetCountUserEntered"];
          }
          if (arrChanged[36])
          {
            theSetup.AllowNonCritWrFails.TheValue = dRow["AllowNonCritWrFails"];
            theSetup.AllowNonCritWrFails.IsUserEntered = (bool) dRow["AllowNonCritWrFailsUserEntered"];
          }
          if (arrChanged[37])
          {
            theSetup.DisSpecChanges.TheValue = dRow["DisSpecChanges"];
            theSetup.DisSpecChanges.IsUserEntered = (bool) dRow["DisSpecChangesUserEntered"];
          }
          if (arrChanged[38])
          {
            theSetup.ModelWDogCount.TheValue = dRow["ModelWDogCount"];
            theSetup.ModelWDogCount.IsUserEntered = (bool) dRow["ModelWDogCountUserEntered"];
          }
          if (arrChanged[39])
          {
            theSetup.URLforWSDLFile.TheValue = dRow["URLforWSDLFile"];
            theSetup.URLforWSDLFile.IsUserEntered = (bool) dRow["URLforWSDLFileUserEntered"];
          }
          if (arrChanged[40])
          {
            theSetup.ChangeLogSize.TheValue = dRow["ChangeLogSize"];
            theSetup.ChangeLogSize.IsUserEntered = (bool) dRow["ChangeLogSizeUserEntered"];
          }
          if (arrChanged[41])
          {
            theSetup.RestoreAfterRun.TheValue = dRow["RestoreAfterRun"];
            theSetup.RestoreAfterRun.IsUserEntered = (bool) dRow["RestoreAfterRunUserEntered"];
          }
          if (arrChanged[42])
          {
            theSetup.DataSourceForImport.TheValue = dRow["DataSourceForImport"];
            theSetup.DataSourceForImport.IsUserEntered = (bool) dRow["DataSourceForImportUserEntered"];
          }

          // Indexes 42 to 46 cover the import source and the start and end date and time, the same
          // fields SetSetupForPlantData copies from positions 4 to 8.
          if (arrChanged[43])
          {
            theSetup.StartDateForImport.TheValue = dRow["StartDateForImport"];
            theSetup.StartDateForImport.IsUserEntered = (bool) dRow["StartDateForImportUserEntered"];
          }
          if (arrChanged[44])
          {
            theSetup.StartTimeForImport.TheValue = dRow["StartTimeForImport"];
            theSetup.StartTimeForImport.IsUserEntered = (bool) dRow["StartTimeForImportUserEntered"];
          }
          if (arrChanged[45])
          {
            theSetup.EndDateForImport.TheValue = dRow["EndDateForImport"];
            theSetup.EndDateForImport.IsUserEntered = (bool) dRow["EndDateForImportUserEntered"];
          }
          if (arrChanged[46])
          {
            theSetup.EndTimeForImport.TheValue = dRow["EndTimeForImport"];
            theSetup.EndTimeForImport.IsUserEntered = (bool) dRow["EndTimeForImportUserEntered"];
          }
          if (arrChanged[47])
          {
            theSetup.UseProjectWideSchedule.TheValue = dRow["UseProjectWideSchedule"];
            theSetup.UseProjectWideSchedule.IsUserEntered = (bool) dRow["UseProjectWideScheduleUserEntered"];
          }
          if (arrChanged[48])
          {
            theSetup.RunSequenceAOAP.TheValue = dRow["RunSequenceAOAP"];
            theSetup.RunSequenceAOAP.IsUserEntered = (bool) dRow["RunSequenceAOAPUserEntered"];
          }
          if (arrChanged[49])
          {
            theSetup.RunSequenceInterval.TheValue = dRow["RunSequenceInterval"];
            theSetup.RunSequenceInterval.IsUserEntered = (bool) dRow["RunSequenceIntervalUserEntered"];
          }
          if (arrChanged[50])
          {
            theSetup.RunSequenceIntervalUnits.TheValue = dRow["RunSequenceIntervalUnits"];
            theSetup.RunSequenceIntervalUnits.IsUserEntered = (bool) dRow["RunSequenceIntervalUnitsUserEntered"];
          }

          if (arrChanged[51])
          {
            theSetup.NormalizationThreshold.TheValue = dRow["NormalizationThreshold"];
            theSetup.NormalizationThreshold.IsUserEntered = (bool) dRow["NormalizationThresholdUserEntered"];
          }
          if (arrChanged[52])
          {
            theSetup.AbsoluteTolerance.TheValue = dRow["AbsoluteTolerance"];
            theSetup.AbsoluteTolerance.IsUserEntered = (bool) dRow["AbsoluteToleranceUserEntered"];
          }
          if (arrChanged[53])
          {
            theSetup.RelativeTolerance.TheValue = dRow["RelativeTolerance"];
            theSetup.RelativeTolerance.IsUserEntered = (bool) dRow["RelativeToleranceUserEntered"];
          }
          if (arrChanged[54])
          {
            theSetup.ODActive.TheValue = dRow["ODActive"];
            theSetup.ODActive.IsUserEntered = (bool) dRow["ODActiveUserEntered"];
          }
          if (arrChanged[55])
          {
            theSetup.EpsilonOD.TheValue = dRow["EpsilonOD"];
            theSetup.EpsilonOD.IsUserEntered = (bool) dRow["EpsilonODUserEntered"];
          }
          if (arrChanged[56])
          {
            theSetup.NPointsInDiskOD.TheValue = dRow["NPointsInDiskOD"];
            theSetup.NPointsInDiskOD.IsUserEntered = (bool) dRow["NPointsInDiskODUserEntered"];
          }
          if (arrChanged[57])
          {
            theSetup.DataToIncludeOD.TheValue = dRow["DataToIncludeOD"];
            theSetup.DataToIncludeOD.IsUserEntered = (bool) dRow["DataToIncludeODUserEntered"];
          }
          if (arrChanged[58])
          {
            theSetup.ODMethod.TheValue = dRow["ODMethod"];
            theSetup.ODMethod.IsUserEntered = (bool) dRow["ODMethodUserEntered"];
          }
          if (arrChanged[59])
          {
            theSetup.SSActive.TheValue = dRow["SSActive"];
            theSetup.SSActive.IsUserEntered = (bool) dRow["SSActiveUserEntered"];
          }
          if (arrChanged[60])
          {
            theSetup.EpsilonSS.TheValue = dRow["EpsilonSS"];
            theSetup.EpsilonSS.IsUserEntered = (bool) dRow["EpsilonSSUserEntered"];
          }
          if (arrChanged[61])
          {
            theSetup.NPointsInDiskSS.TheValue = dRow["NPointsInDiskSS"];
            theSetup.NPointsInDiskSS.IsUserEntered = (bool) dRow["NPointsInDiskSSUserEntered"];
          }
          if (arrChanged[62])
          {
            theSetup.MaxNPoints.TheValue = dRow["MaxNPoints"];
            theSetup.MaxNPoints.IsUserEntered = (bool) dRow["MaxNPointsUserEntered"];
          }
          if (arrChanged[63])
          {
            theSetup.DataToIncludeSS.TheValue = dRow["DataToIncludeSS"];
            theSetup.DataToIncludeSS.IsUserEntered = (bool) dRow["DataToIncludeSSUserEntered"];
          }
          if (arrChanged[64])
          {
            theSetup.SSMethod.TheValue = dRow["SSMethod"];
            theSetup.SSMethod.IsUserEntered = (bool) dRow["SSMethodUserEntered"];
          }
          if (arrChanged[65])
          {
            theSetup.ParallelActive.TheValue = dRow["ParallelActive"];
            theSetup.ParallelActive.IsUserEntered = (bool) dRow["ParallelActiveUserEntered"];
          }

          if (arrChanged[66])
          {
            theSetup.MatchedDataOption.TheValue = dRow["MatchedDataOption"];
            theSetup.MatchedDataOption.IsUserEntered = (bool) dRow["MatchedDataOptionUserEntered"];
          }
          if (arrChanged[67])
          {
            theSetup.TaskCheckInterval.TheValue = dRow["TaskCheckInterval"];
            theSetup.TaskCheckInterval.IsUserEntered = (bool) dRow["TaskCheckIntervalUserEntered"];
          }
          if (arrChanged[68])
          {
            theSetup.ImportInfoFromAIModel.TheValue = dRow["ImportInfoFromAIModel"];
            theSetup.ImportInfoFromAIModel.IsUserEntered = (bool) dRow["ImportInfoFromAIModelUserEntered"];
          }
          // Index 69 is the last one read. An arrChanged with fewer than 70 entries throws
          // IndexOutOfRangeException at the first missing index, after the earlier flagged fields
          // of that row have been copied.
          if (arrChanged[69])
          {
            theSetup.Miscellaneous.TheValue = dRow["Miscellaneous"];
            theSetup.Miscellaneous.IsUserEntered = (bool) dRow["MiscellaneousUserEntered"];
          }
        }
      }
      catch (Exception ex)
      {
        // Any exception, including one thrown by ClearCache, becomes the returned message of
        // exception text and stack trace. Callers must therefore test the returned string rather
        // than rely on catching.
        sMsg = ex.Message + "\r\n" + ex.StackTrace;
      }

      if (sMsg.Length > 0)
      {
        // Appends the class name and this method's signature so the caller can tell which routine
        // failed. This only happens when there is a message, so success still returns the empty
        // string.
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
      }

      return sMsg;
    }

    /// <summary>
    /// Creates the Setup up front so theSetup is not null for the other methods unless outside code
    /// assigns null to the public field.
    /// </summary>
    public SetupGroup()
    {
      theSetup = new Setup();
    }

    // Implement IDisposable.
    public void Dispose()
    {
      string sMsg = "";

      try
      {
        // Dispose(true) releases theSetup; SuppressFinalize then keeps the finalizer from running
        // later, since the cleanup is already done.
        Dispose(true);
        GC.SuppressFinalize(this);
      }
      catch (Exception ex)
      {
        sMsg = ex.Message + "\r\n" + ex.StackTrace;
      }

      if (sMsg.Length > 0)
      {
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
      }
    }

    /// <summary>
    /// Shared by Dispose() and the finalizer. bIsdisposing is true only when called from Dispose(),
    /// and only then is theSetup disposed, because during finalization the Setup object may already
    /// have been finalized itself.
    /// </summary>
    protected virtual void Dispose(bool bIsdisposing)
    {
      if (m_Disposed)
        return;

      if (bIsdisposing)
      {
        theSetup.Dispose();
      }
      m_Disposed = true;
    }

    ~SetupGroup()
    {
      // Passes false so only the flag is set and theSetup is left to its own finalization.
      Dispose(false);
    }

    /// <summary>
    /// Discards the current record by disposing it and putting a new Setup in its place. Unlike the
    /// other methods it throws on failure, with the routine name in the message; SetSetup relies on
    /// its own catch to turn that into a returned message.
    /// </summary>
    public void ClearCache()
    {
      string sMsg = "";

      try
      {
        // Dispose runs before the replacement, so if it throws, theSetup still refers to the old
        // instance and no new Setup is created.
        theSetup.Dispose();
        theSetup = new Setup();
      }
      catch (Exception ex)
      {
        sMsg = ex.Message + "\r\n" + ex.StackTrace;
      }

      if (sMsg.Length > 0)
      {
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        throw new Exception(sMsg);
      }
    }

    /// <summary>
    /// Setup holds one record, so the key is not used (as GetProp/SetProp take no ID): the record
    /// is theSetup.
    /// </summary>
    public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
    {
      string sMsg = "";
      // The out parameter must be assigned before the try, so the caller gets null if the
      // assignment below fails.
      xPDR = null;

      try
      {
        // sKey is never read, so any key, including null or an empty string, yields this same
        // record.
        xPDR = theSetup;
      }
      catch (Exception ex)
      {
        sMsg = ex.Message + "\r\n" + ex.StackTrace;
      }

      if (sMsg.Length > 0)
      {
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
      }

      return sMsg;
    }

    /// <summary>
    /// Delegates to theSetup.GetProp and returns its message with the routine suffix added when
    /// non-empty. xObj starts as null so it has a value if that call throws before assigning it.
    /// </summary>
    public string GetProp(string sPropertyName, out object xObj)
    {
      string sMsg = "";
      xObj = null;

      try
      {
        // A non-empty message from Setup.GetProp also counts as a failure, so this class's routine
        // suffix is appended below after whatever text Setup returned.
        sMsg = theSetup.GetProp(sPropertyName, out xObj);
      }
      catch (Exception ex)
      {
        sMsg = ex.Message + "\r\n" + ex.StackTrace;
      }

      if (sMsg.Length > 0)
      {
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
      }

      return sMsg;
    }

    /// <summary>
    /// Forwards the property name and value to theSetup.SetProp. An empty return means that call
    /// reported success and nothing threw.
    /// </summary>
    public string SetProp(string sPropertyName, object xObj)
    {
      string sMsg = "";

      try
      {
        // The message from Setup.SetProp is kept and gets the routine suffix below, the same as a
        // caught exception.
        sMsg = theSetup.SetProp(sPropertyName, xObj);
      }
      catch (Exception ex)
      {
        sMsg = ex.Message + "\r\n" + ex.StackTrace;
      }

      if (sMsg.Length > 0)
      {
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
      }

      return sMsg;
    }

    /// <summary>
    /// Copies nine fields into the existing theSetup without clearing it first, so fields whose
    /// flag is false keep their current values. arrFieldName supplies the column names by position
    /// and arrChanged the matching flags: positions 0 to 3 are SSMaxBadValues, SSMaxBadTags,
    /// SSDevStatFlag and SSFlatLineCount, and positions 4 to 8 are the import source and start and
    /// end date and time.
    /// </summary>
    public string SetSetupForPlantData(DataTable rs, string[] arrFieldName, bool[] arrChanged )  //Copy plant data fields from Setup table into the runtime setup
    {
      string sMsg = "";
      try
      {
        // Exactly one row is required. Zero rows or several rows return a localized message that
        // includes the row count, for example 2, and copy nothing.
        if (rs.Rows.Count != 1)
        {
          sMsg = string.Format(AOLLocalization.Properties.Resources.ThereAreRecordsInTheSetupTableWhileOnlyOneRecordIsExpected, rs.Rows.Count.ToString());
        }
        else
        {
          DataRow myDRow = rs.Rows[0];
          // indx advances after every block whether or not the field was copied, so each position
          // stays tied to its field. For example, with arrChanged {false, true, …} position 0 is
          // skipped and SSMaxBadTags is copied from the column named in arrFieldName[1].
          int indx = 0;
          if (arrChanged[indx])
          {
            theSetup.SSMaxBadValues.TheValue = myDRow[arrFieldName[indx]];
            // The flag column is found by appending UserEntered to the given name, so for
            // arrFieldName[0] = "SSMaxBadValues" it reads SSMaxBadValuesUserEntered; the table
            // must contain both columns.
            theSetup.SSMaxBadValues.IsUserEntered = (bool) myDRow[arrFieldName[indx] + "UserEntered"];
          }
          indx++;
          if (arrChanged[indx])
          {
            theSetup.SSMaxBadTags.TheValue = myDRow[arrFieldName[indx]];
            theSetup.SSMaxBadTags.IsUserEntered = (bool) myDRow[arrFieldName[indx] + "UserEntered"];
          }
          indx++;
          if (arrChanged[indx])
          {
            theSetup.SSDevStatFlag.TheValue = myDRow[arrFieldName[indx]];
            theSetup.SSDevStatFlag.IsUserEntered = (bool) myDRow[arrFieldName[indx] + "UserEntered"];
          }
          indx++;
          if (arrChanged[indx])
          {
            theSetup.SSFlatLineCount.TheValue = myDRow[arrFieldName[indx]];
            theSetup.SSFlatLineCount.IsUserEntered = (bool) myDRow[arrFieldName[indx] + "UserEntered"];
          }
          indx++;
          if (arrChanged[indx])
          {
            theSetup.DataSourceForImport.TheValue = myDRow[arrFieldName[indx]];
            theSetup.DataSourceForImport.IsUserEntered = (bool) myDRow[arrFieldName[indx] + "UserEntered"];
          }
          indx++;
          if (arrChanged[indx])
          {
            theSetup.StartDateForImport.TheValue = myDRow[arrFieldName[indx]];
            theSetup.StartDateForImport.IsUserEntered = (bool) myDRow[arrFieldName[indx] + "UserEntered"];
          }
          indx++;
          if (arrChanged[indx])
          {
            theSetup.StartTimeForImport.TheValue = myDRow[arrFieldName[indx]];
            theSetup.StartTimeForImport.IsUserEntered = (bool) myDRow[arrFieldName[indx] + "UserEntered"];
          }
          indx++;
          if (arrChanged[indx])
          {
            theSetup.EndDateForImport.TheValue = myDRow[arrFieldName[indx]];
            theSetup.EndDateForImport.IsUserEntered = (bool) myDRow[arrFieldName[indx] + "UserEntered"];
          }
          indx++;
          if (arrChanged[indx])
          {
            theSetup.EndTimeForImport.TheValue = myDRow[arrFieldName[indx]];
            theSetup.EndTimeForImport.IsUserEntered = (bool) myDRow[arrFieldName[indx] + "UserEntered"];
          }
        }
      }
      catch (Exception ex)
      {
        // A missing column, a non-bool flag, or arrays with fewer than nine entries throw and
        // leave the fields copied before that point in place. The exception text is returned
        // instead.
        sMsg = ex.Message + "\r\n" + ex.StackTrace;
      }

      if (sMsg.Length > 0)
      {
        // The routine suffix is added to the row-count message as well as to caught exceptions, so
        // both kinds of failure name this method.
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
      }

      return sMsg;
    }
  }
}
