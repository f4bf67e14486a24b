/*
 * Classifies signals by name into source flags and default values, builds a dictionary of
 * model-wise signals, detects tag-name conflicts across project-wise and model-wise signals, and
 * generates new default tag names that share one numeric suffix and avoid existing tags. Each
 * method returns an error string that is empty on success, with the routine name appended on
 * failure. Tag names are compared upper-cased. The conflict and renaming methods first call
 * InitializeAOLSignalInDB so that the default-tag dictionaries they read are filled.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

namespace WelraRel
{
	public class SignalUtils
	{
    /// <summary>
    /// The name is trimmed and upper-cased before a case-insensitive match. Operator accept/reject
    /// gives "B" and the listed signals give "D". Any other name leaves the ref value unchanged. A
    /// null name throws, and the exception is returned as the error string.
    /// </summary>
    public static string UpdateSrcFlag(
      string sSigName,
      ref string sSrcFlag)
    {
      string sMsg = "";
      try
      {
        string sSigNameU = sSigName.Trim().ToUpper();
        if (sSigNameU.Equals("SIGOPERACCEPTREJECT", System.StringComparison.InvariantCultureIgnoreCase))
          sSrcFlag = "B";
        else if (sSigNameU.Equals("SIGFORCESS", System.StringComparison.InvariantCultureIgnoreCase) ||
                 sSigNameU.Equals("SIGRMPFORCESS", System.StringComparison.InvariantCultureIgnoreCase) ||
                 sSigNameU.Equals("SIGAPOWAKEUP", System.StringComparison.InvariantCultureIgnoreCase) ||
                 sSigNameU.Equals("SIGRMPONOFF", System.StringComparison.InvariantCultureIgnoreCase) ||
                 sSigNameU.Equals("SIGAUTOACCEPTREJECT", System.StringComparison.InvariantCultureIgnoreCase))
          sSrcFlag = "D";
      }
      catch (Exception e)
      {
        sMsg = e.Message + "\r\n" + e.StackTrace;
      }
      if (sMsg != "")
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
          + "." + MethodBase.GetCurrentMethod().ToString();
      return sMsg;
    }

    /// <summary>
    /// Case-sensitive exact match: only the three listed names default to 1, so "sigrmpprint" gets
    /// 0.
    /// </summary>
    public static string GetSigTagDefaultValue(
      string sSigName,
      out float fDefault)
    {
      string sMsg = "";
      fDefault = 0f;
      try
      {
        if (sSigName == "SigRmpPrint" || sSigName == "SigApoOnOff" || sSigName == "SigSSPrint")
          fDefault = 1;
      }
      catch (Exception e)
      {
        sMsg = e.Message + "\r\n" + e.StackTrace;
      }
      if (sMsg != "")
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
          + "." + MethodBase.GetCurrentMethod().ToString();
      return sMsg;
    }

    /// <summary>
    /// Reuses the caller's dictionary after clearing it, or creates one if it is null. Keys are
    /// upper-cased model-wise signal names. A duplicate key makes Add throw, which returns an error
    /// and leaves the dictionary partly filled.
    /// </summary>
    public static string InitializeSignalDictionary(
      ref Dictionary<string, AOLSignal> dicSigNameUAOLSingal)
    {
      string sMsg = "";
      try
      {
        if (dicSigNameUAOLSingal == null)
          dicSigNameUAOLSingal = new Dictionary<string, AOLSignal>();
        else
          dicSigNameUAOLSingal.Clear();
        // No platform-wise signals in this case
        foreach (SignalDef theSig in AOLSystemHelper.AOLSignalInDBList)
        {
          if (!theSig.IsModelWise) // Have to be modelwise for this one
            continue;
          dicSigNameUAOLSingal.Add(theSig.SigName.ToUpper(), new AOLSignal(theSig.SigName));
        }
      }
      catch (Exception e)
      {
        sMsg = e.Message + "\r\n" + e.StackTrace;
      }
      if (sMsg != "")
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
          + "." + MethodBase.GetCurrentMethod().ToString();
      return sMsg;
    }

    /// <summary>
    /// Looks for other signals that use the tag the user entered. First it checks project-wise
    /// signals, skipping this signal by case-insensitive name. Then it checks model-wise signals of
    /// every model except the mapped one. Any match sets bNeedUpdate. Messages are added to
    /// lstErrMessage, which must not be null, only when the tag info has workspace entries.
    /// </summary>
    public static string CheckConflict(
      string sMappedModelNameU,
      string sSigName, string sModelNameU,
      Tuple<String, bool> tupTagNameUUserEntered, Tuple<String, Int16, String, String> tupTagInfo,
      Dictionary<string, Tuple<string, bool>> dicAOLPWSigNameTagNameU,
      Dictionary<string, Dictionary<string, Tuple<string, bool>>> dicAOLMWModelNameUSigNameTagNameU,
      ref List<string> lstErrMessage,
      out bool bNeedUpdate
      )
    {
      string sMsg = "";
      bNeedUpdate = false;
      try
      {
        // Make sure that AOLSignalInDB has been entirely initialized.
        sMsg = AOLSystemHelper.InitializeAOLSignalInDB();
        if (sMsg != "")
          goto L1;
        string sTagNameU;
        bool bIsDefTagName;
        bool bSignalWorkspaceEntryExists;

        string theSigNameU = sSigName.ToUpper();
        // To know whether this signal and the signal that is being
        // checked for conflict in the loop below belong to the same
        // platform or model
        bIsDefTagName = (!AOLSystemHelper.m_dicModelWiseSigNameUDefTagName.ContainsKey(theSigNameU));

        sTagNameU = tupTagNameUUserEntered.Item1;

        // We need to bother about a tag conflict only when the signal is not one that won't be 
        // used in the session.
        bSignalWorkspaceEntryExists = tupTagInfo.Item3 != "" && tupTagInfo.Item4 != "";

        foreach (KeyValuePair<string, Tuple<string, bool>> entry in dicAOLPWSigNameTagNameU)
        {
          if (String.Compare(entry.Key, sSigName, true) == 0)
            continue;
          // Exact, case-sensitive comparison, so both tags must already be upper-cased.
          if (entry.Value.Item1 == sTagNameU)
          {
            if (bSignalWorkspaceEntryExists)
            {
              if (bIsDefTagName)
                lstErrMessage.Add(String.Format(AOLLocalization.Properties.Resources.TagForSignalConflictsWithSignalTagForSignalInTheExistingAspenOnLineProject,
                  sTagNameU, sSigName, entry.Key));
              else
                lstErrMessage.Add(String.Format(AOLLocalization.Properties.Resources.TagForSignalOfModelConflictsWithSignalTagForSignalInTheExistingAspenOnLineProject,
                    sTagNameU, sSigName, sModelNameU, entry.Key));
            }
            bNeedUpdate = true;
          }
        }
        // Second Loop is through MW signal tag names
        foreach (KeyValuePair<string, Dictionary<string, Tuple<string, bool>>> entry1 in dicAOLMWModelNameUSigNameTagNameU)
        {
          // Keys are compared exactly, so the mapped model name must be upper-cased like the keys.
          if (entry1.Key == sMappedModelNameU)
            continue; // Skip the model that is being Checked.
          foreach (KeyValuePair<string, Tuple<string, bool>> entry2 in entry1.Value)
          {
            if (entry2.Value.Item1 == sTagNameU)
            {
              if (bSignalWorkspaceEntryExists)
              {
                if (bIsDefTagName)
                  lstErrMessage.Add(String.Format(AOLLocalization.Properties.Resources.TagForSignalConflictsWithSignalTagForSignalOfModelInTheExistingAspenOnLineProject,
                    sTagNameU, sSigName, entry2.Key, entry1.Key));
                else
                  lstErrMessage.Add(String.Format(AOLLocalization.Properties.Resources.TagForSignalOfModelConflictsWithSignalTagForSignalOfModelInTheExistingAspenOnLineProject,
                    sTagNameU, sSigName, sModelNameU, entry2.Key, entry1.Key));
              }
              bNeedUpdate = true;
            }
          }
        }
      }
      catch (Exception e)
      {
        sMsg = e.Message + "\r\n" + e.StackTrace;
      }
  L1:
      if (sMsg != "")
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
          + "." + MethodBase.GetCurrentMethod().ToString();

      return sMsg;
    }

    /// <summary>
    /// Tries the suffixes "", "_1", "_2" and so on, applying the same suffix to every signal's
    /// default tag, and takes the first suffix for which no result clashes with an existing tag
    /// (tags listed as not in use are allowed). For example, with defaults T1 and T2 where T2
    /// exists but T1_1 and T2_1 do not, the result is T1_1 and T2_1.
    /// </summary>
    public static string GetNewPWSignalTagNames(
      HashSet<string> hsExistingTagNameU,
      Dictionary<string, string> dicPWSigNameOldTagNameU,
      HashSet<string> hsSigTagnameUInAOLNotInUse,
      out Dictionary<string, string> dicPWSigNameNewTagNameU)
    {
      string sMsg = "";
      dicPWSigNameNewTagNameU = new Dictionary<string, string>();
      int n = 1000000000;
      Dictionary<string, string> dicPWSigNameUSigTagNameU, dicPWSigNameUNewSigTagNameU;
      string sSuffix;
      bool bOverlap;
      string sNewTagNameU;
      try
      {
        // Make sure that AOLSignalInDB has been entirely initialized.
        sMsg = AOLSystemHelper.InitializeAOLSignalInDB();
        if (sMsg != "")
          goto L1;
        dicPWSigNameUSigTagNameU = new Dictionary<string, string>();
        dicPWSigNameUNewSigTagNameU = new Dictionary<string, string>();
        foreach (KeyValuePair<string, string> entry in dicPWSigNameOldTagNameU)
        {
          // Looks up each default tag by upper-cased signal name. A name without a project-wise
          // default throws, and the exception is returned as the error.
          dicPWSigNameUSigTagNameU.Add(entry.Key, AOLSystemHelper.m_dicProjectWiseSigNameUDefTagName[entry.Key.ToUpper()]);
        }
        for (int ii = 0; ii < n; ii++)
        {
          if (ii == 0)
            sSuffix = "";
          else
            sSuffix = ("_" + ii.ToString());
          bOverlap = false;
          foreach (KeyValuePair<string, string> entry in dicPWSigNameUSigTagNameU)
          {
            sNewTagNameU = (dicPWSigNameUSigTagNameU[entry.Key] + sSuffix).ToUpper();
            if (hsExistingTagNameU.Contains(sNewTagNameU) && !hsSigTagnameUInAOLNotInUse.Contains(sNewTagNameU))
            {
              bOverlap = true;
              break;
            }
            // Values written during a failed suffix attempt are overwritten on the next try. The
            // dictionary is read only after a pass with no clash, and the stored values keep the
            // case of the default tag.
            dicPWSigNameUNewSigTagNameU[entry.Key] = dicPWSigNameUSigTagNameU[entry.Key] + sSuffix;
          }
          if (!bOverlap) // We can use the new tag name segment in set
          {
            foreach (KeyValuePair<string, string> entry in dicPWSigNameOldTagNameU)
            {
              dicPWSigNameNewTagNameU.Add(entry.Key, dicPWSigNameUNewSigTagNameU[entry.Key]);
            }
            goto L1;
          }
        }
        // Reached only if all suffixes up to the bound clash.
        sMsg = AOLLocalization.Properties.Resources.FailedToGenerateUniqueDefaultSignalTagNames;
      }
      catch (Exception e)
      {
        sMsg = e.Message + "\r\n" + e.StackTrace;
      }
  L1:
      if (sMsg != "")
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
          + "." + MethodBase.GetCurrentMethod().ToString();
      return sMsg;
    }

    /// <summary>
    /// Same suffix search as GetNewPWSignalTagNames, but it starts from the model-wise default
    /// tags.
    /// </summary>
    public static string GetNewMWSignalTagNames(
      HashSet<string> hsExistingTagNameU,
      Dictionary<string, string> dicMWSigNameOldTagNameU,
      HashSet<string> hsSigTagnameUInAOLNotInUse,
      out Dictionary<string, string> dicMWSigNameNewTagNameU)
    {
      string sMsg = "";
      dicMWSigNameNewTagNameU = new Dictionary<string, string>();
      int n = 1000000000;
      Dictionary<string, string> dicMWSigNameUSigTagNameU, dicPWSigNameUNewSigTagNameU;
      string sSuffix;
      bool bOverlap;
      string sNewTagNameU;
      try
      {
        // Make sure that AOLSignalInDB has been entirely initialized.
        sMsg = AOLSystemHelper.InitializeAOLSignalInDB();
        if (sMsg != "")
          goto L1;
        dicMWSigNameUSigTagNameU = new Dictionary<string, string>();
        dicPWSigNameUNewSigTagNameU = new Dictionary<string, string>();
        foreach (KeyValuePair<string, string> entry in dicMWSigNameOldTagNameU)
        {
          // A signal name without a model-wise default throws here, and the exception is returned
          // as the error.
          dicMWSigNameUSigTagNameU.Add(entry.Key, AOLSystemHelper.m_dicModelWiseSigNameUDefTagName[entry.Key.ToUpper()]);
        }
        for (int ii = 0; ii < n; ii++)
        {
          if (ii == 0)
            sSuffix = "";
          else
            sSuffix = ("_" + ii.ToString());
          bOverlap = false;
          foreach (KeyValuePair<string, string> entry in dicMWSigNameUSigTagNameU)
          {
            sNewTagNameU = (dicMWSigNameUSigTagNameU[entry.Key] + sSuffix).ToUpper();
            if (hsExistingTagNameU.Contains(sNewTagNameU) && !hsSigTagnameUInAOLNotInUse.Contains(sNewTagNameU))
            {
              bOverlap = true;
              break;
            }
            dicPWSigNameUNewSigTagNameU[entry.Key] = dicMWSigNameUSigTagNameU[entry.Key] + sSuffix;
          }
          if (!bOverlap) // We can use the new tag name segment in set
          {
            foreach (KeyValuePair<string, string> entry in dicMWSigNameOldTagNameU)
            {
              dicMWSigNameNewTagNameU.Add(entry.Key, dicPWSigNameUNewSigTagNameU[entry.Key]);
            }
            goto L1;
          }
        }
        sMsg = AOLLocalization.Properties.Resources.FailedToGenerateUniqueDefaultSignalTagNames;
      }
      catch (Exception e)
      {
        sMsg = e.Message + "\r\n" + e.StackTrace;
      }
  L1:
      if (sMsg != "")
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
          + "." + MethodBase.GetCurrentMethod().ToString();
      return sMsg;
    }
	}
}
