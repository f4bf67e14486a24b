/*
 * Helpers that start, locate and inspect the APlus simulator and the flowsheet behind a CxsCase.
 * The install directory is read once from the registry and cached in a static field, and launching
 * uses it to start the executable with an /Automation switch. After launch, the code polls
 * AttachToRunningCase until the case answers. Other helpers map solution-mode codes, kill
 * processes listed in a PID file, walk the flowsheet tree to find AI blocks with a non-empty
 * configuration, read their range status, and check over WMI how a process was started. Every
 * public method except the property returns an error string that is empty on success.
 */
using BelneLia.AspenCxs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Reflection;
//
namespace WelraRel
{
   #region Class APlusModelUtils

   public class APlusModelUtils
   {
      #region private static data members

      /// <summary>
      /// Cache for the executable directory. Empty means not resolved yet; it is only assigned
      /// after a registry read succeeds.
      /// </summary>
      private static string m_APlusXeqDir = "";

      #endregion

      #region public static APlusXeqDir property 

      /// <summary>
      /// Resolves the directory lazily from the registry value "mmxeq" under the key for the
      /// default simulator internal version. Unlike the other members it throws instead of
      /// returning an error string. A failed read leaves the cache empty, so the next access tries
      /// the registry again.
      /// </summary>
      public static string APlusXeqDir
      {
         get
         {
            //
            string sErrMsg = "";
            string sPath = "";
            //
            try
            {
               // The registry is only queried while the cache is empty; after one success every
               // later access returns the cached path.
               if ( string.IsNullOrEmpty(m_APlusXeqDir) )
               {
                  sErrMsg = RegUtils.GetRegValue(RegUtils.GetKeyPathAspenPlusInternalVersionMM(VersionHelper.DefaultSimulatorInternalVersion), 
                                                 "mmxeq", 
                                                 out sPath);
                  if ( sErrMsg == "" )
                  {
                     m_APlusXeqDir = sPath;
                  }
               }
            }
            catch ( Exception ex )
            {
               // A registry exception is turned into the same message form as a returned error, so
               // both cases reach the throw below.
               sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
            //
            if ( sErrMsg.Length > 0 )
            {
               // Appends the declaring class and method signature so the caller can tell where the
               // message came from. Every method in these files uses the same suffix.
               sErrMsg += ("\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString());
               throw new Exception(sErrMsg);
            }
            //
            return m_APlusXeqDir;
         }
      }

      #endregion

      #region public static LaunchAndAttachAPlus()

      /// <summary>
      /// Starts the executable on the model file, then retries AttachToRunningCase until it
      /// succeeds or the retry count runs out. Returns "" once attached. Otherwise it returns the
      /// last attach exception or the launch error.
      /// </summary>
      public static string LaunchAndAttachAPlus(string      sModelFilePathName,
                                                CxsCase     xCxsCase)
      {
         //
         string sErrMsg = "";
         string sArguments;
         string sStdOut;
         //
         int    iNumOfRetry = 270;
         //
         try
         {
            // Reading APlusXeqDir can throw; the outer catch turns that into the returned message
            // instead of letting it escape.
            string sExePathName = System.IO.Path.Combine(APlusXeqDir, FileNames.ASPENPLUS_EXE);
            //
            sArguments  = "/Automation ";
            // The model path is quoted so a path with spaces stays one argument. For example,
            // m.bkp becomes /Automation "m.bkp". IsAPlusLaunchedByAOL later looks for this switch
            // in the process command line.
            sArguments += ("\"" + sModelFilePathName + "\"");
            //
            sErrMsg = AppUtils.ExecuteFile(sExePathName, sArguments, null, false, out sStdOut);
            //
            if ( sErrMsg != "" )
            {
               // Any ExecuteFile error skips the attach loop and goes straight to the suffix step.
               goto EndOfFunction;
            }
            //
            sErrMsg = AOLTime.SimpleWait(5);
            //
            if ( sErrMsg != "" )
            {
               // A failed initial wait also skips the attach loop.
               goto EndOfFunction;
            }
            //
            //Even though ExecuteFile() has returned an empty message and null STDOUT
            //Aspen Plus could actually fail to launch due to
            //   - wrong license settings
            //   - windows policy restricting exe launching from certain directories
            //   - bad drivers
            //   - firewall
            //   - windows updates
            //   - etc.
            //
            //It is important for application to do a loop to retrieve the APlus UI handle.
            //The loop will detect that Aspen Plus has failed to launch.
            //
            for ( int i = 0; i < iNumOfRetry; i++ )
            {
               //
               try
               {
                  // The first successful attach ends the loop, so the SimpleWait after it is not
                  // run.
                  xCxsCase.AttachToRunningCase();
                  break;
               }
               catch ( Exception ex )
               {
                  // Earlier attach failures are swallowed and retried after a SimpleWait(5). Only
                  // the failure on the last of the 270 attempts is reported, with its exception
                  // text.
                  if ( i == iNumOfRetry - 1 ) //no additional attempt left
                  {
                     sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
                     goto EndOfFunction;
                  }
               }
               //
               AOLTime.SimpleWait(5);
            }
         }
         catch ( Exception ex )
         {
            // Covers exceptions outside the retry loop, for example from resolving the directory
            // or from ExecuteFile.
            sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
         }
         //
      EndOfFunction:
         //
         if ( sErrMsg != "" )
         {
            sErrMsg += ("\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString());
         }
         //
         return sErrMsg;
      }

      #endregion

      #region public static APEOSolutionModeS2I()

      /// <summary>
      /// Maps a solution-mode code to its number with exact, case-sensitive matching: SIM→0, PAR→1,
      /// REC→2, OPT→3. Any other value, including "sim" in lower case, keeps -1 and returns a
      /// formatted error.
      /// </summary>
      public static string APEOSolutionModeS2I(string sMode, out short iSolutionMode)
      {
         //
         string sErrMsg = "";
         //
         iSolutionMode = -1;
         //
         try
         {
            if ( sMode == "SIM" )
            {
               iSolutionMode = 0;
            }
            else if ( sMode == "PAR" )
            {
               iSolutionMode = 1;
            }
            else if ( sMode == "REC" )
            {
               iSolutionMode = 2;
            }
            else if ( sMode == "OPT" )
            {
               iSolutionMode = 3;
            }
            else
            {
               // The unrecognized code is put into the localized message so the caller sees which
               // value was rejected.
               sErrMsg = string.Format(AOLLocalization.Properties.Resources.UnexpectedSolutionModeEncountered,
                                       sMode);
            }
         }
         catch ( Exception ex )
         {
            sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
         }
         //
         if ( sErrMsg != "" )
         {
            sErrMsg += ("\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString());
         }
         //
         return sErrMsg;
      }

      #endregion

      #region public static KillExeViaPIDFile()

      /// <summary>
      /// Kills each process whose ID is listed in a PID file and then deletes the file. If the file
      /// is missing, the method returns "" without doing anything. sExeName is passed on to
      /// AppUtils.KillProcess with each PID.
      /// </summary>
      public static string KillExeViaPIDFile(string sFolder,
                                             string sPIDFileName,
                                             string sExeName)
      {
         //
         string sErrMsg     = "";
         string sPIDPathName = "";
         string sContent    = "";
         //
         try
         {
            sPIDPathName    = System.IO.Path.Combine(sFolder, sPIDFileName);
            //
            if ( !System.IO.File.Exists(sPIDPathName) )
            {
               // A missing file counts as success and returns "".
               goto EndOfFunction;
            }
            //
            if ( !FileFolderUtils.GetFileContent(sPIDPathName, out sContent) )
            {
               // Read failure is reported with the file path and the file is left in place.
               sErrMsg = string.Format(AOLLocalization.Properties.Resources.FailedToRetrieveContentFromFile, 
                                       sPIDPathName);
               goto EndOfFunction;
            }
            //
            sContent = sContent.Trim();
            if ( sContent == "" )
            {
               // A file with only whitespace returns "" and is not deleted.
               goto EndOfFunction;
            }
            //
            string[] arList = sContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None);
            bool     bProcessTerminated;
            string   sTemp;
            int      iPID;
            //
            for ( int i = 0; i < arList.Length; i++ )
            {
               sTemp = arList[i];
               sTemp = sTemp.Trim();
               //
               if ( sTemp == "" )
               {
                  continue;
               }
               //
               if ( !Microsoft.VisualBasic.Information.IsNumeric(sTemp) )
               {         
                  continue;
               }
               //
               iPID = int.Parse(sTemp);
               // Each PID is handed to AppUtils.KillProcess together with sExeName.
               sErrMsg = AppUtils.KillProcess(iPID, sExeName, true, out bProcessTerminated);
            }//for ( int i = 0; i < arList.Length; i++ )
            //
            if ( System.IO.File.Exists(sPIDPathName) )
            {
               // The file is removed only when the loop finishes without an exception, so a later
               // call finds no file and returns at once.
               System.IO.File.Delete(sPIDPathName);
            }
         }
         catch ( Exception ex )
         {
            sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
         }
      //
      EndOfFunction:
         //
         if ( sErrMsg != "" )
         {
            sErrMsg += ("\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString());
         }
         //
         return sErrMsg;
      }

      #endregion

      #region public static CollectPathToAIBlockCfgXML()

      /// <summary>
      /// Finds every AI block under "Top.appModel" whose Input AOLVARLIST value is non-empty and
      /// returns their paths. It walks the tree first, then reads all configuration values in one
      /// batch.
      /// </summary>
      public static string CollectPathToAIBlockCfgXML(CxsCase             xCxsCase,
                                                      out List<string>    lstPathToAIBlock)
      {
         //
         string sErrMsg = "";
         //
         lstPathToAIBlock = new List<string>();
         //
         try
         {
            // Runs before the walk, which matches node types against
            // CxsUtils.m_hsAPlusAIModelType.
            CxsUtils.InitializeAPlusAIModelType();
            //
            List<string> lstFullPath = new List<string>();
            //
            sErrMsg = ProcessASubflowsheet(xCxsCase, "Top.appModel", ref lstFullPath);
            if ( sErrMsg != "" )
            {
               // A walk error ends the method before any configuration value is read.
               goto EndOfFunction;
            }
            //
            List<string> lstValue;
            //
            sErrMsg = GetAIBlockCfgXML(xCxsCase,
                                       lstFullPath,
                                       out lstValue);
            if ( sErrMsg != "" )
            {
               goto EndOfFunction;
            }
            //
            for ( int i = 0; i < lstValue.Count; i++ )
            {
               // Blocks with an empty or null configuration are dropped. For example, paths [A, B]
               // with values ["<x/>", ""] give [A].
               if ( !string.IsNullOrEmpty(lstValue[i]) )
               {
                  lstPathToAIBlock.Add(lstFullPath[i]);
               }
            }
         }
         catch ( Exception ex )
         {
            sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
         }
      //
      EndOfFunction:
         //
         if ( sErrMsg != "" )
         {
            sErrMsg += ("\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString());
         }
         //
         return sErrMsg;
      }

      #endregion

      #region private ProcessASubflowsheet()

      /// <summary>
      /// Recursive depth-first walk of one flowsheet level. Sensors children are checked against
      /// the AI model type set and matches are appended to the shared list. Blocks children of type
      /// "Hierarchy" (any case) are walked again at Blocks/id/Data. Only Sensors entries are tested
      /// as AI blocks, and the first error anywhere stops the whole walk.
      /// </summary>
      private static string ProcessASubflowsheet(CxsCase             xCxsCase,
                                                 string              sPath,
                                                 ref List<string>    lstPathToAIBlock)
      {
         //
         string sErrMsg = "";
         //
         try
         {
            string sChildIDs;
            string[] arChildId;
            //
            List<string> lstId = new List<string>();
            List<string> lstPath = new List<string>();
            //
            List<string> lstType;
            string sFullPath;
            //
            string sSensorPath = BelneLia.AspenCxs.CxsPath.CombinePathAndId(sPath, "Sensors");
            //
            //look for AI block: Sensors subfolder
            sErrMsg = CxsUtils.GetChildIDs(xCxsCase,
                                           sSensorPath,
                                           out sChildIDs);
            if ( sErrMsg != "" )
            {
               goto EndOfFunction;
            }
            //
            if ( !string.IsNullOrWhiteSpace(sChildIDs) )
            {
               sChildIDs = sChildIDs.Trim();
               //
               arChildId = sChildIDs.Split(AOLConstants.CharArrayNewLineWOR);
               for ( int i=0; i<arChildId.Length; i++ )
               {
                  lstId.Add(arChildId[i].Trim());
                  lstPath.Add(BelneLia.AspenCxs.CxsPath.CombinePathAndId(sSensorPath, arChildId[i]));
               }
               //
               sErrMsg = CxsUtils.GetNodeTypeForAListOfPaths(xCxsCase,
                                                             lstPath,
                                                             out lstType);
               if ( sErrMsg != "" )
               {
                  goto EndOfFunction;
               }
               //
               for ( int i=0; i<lstId.Count; i++ )
               {
                  // Only nodes whose type is in the AI model type set are kept.
                  if ( CxsUtils.m_hsAPlusAIModelType.Contains(lstType[i]) )
                  {
                     sFullPath = BelneLia.AspenCxs.CxsPath.CombinePathAndId(sSensorPath, lstId[i]);
                     lstPathToAIBlock.Add(sFullPath);
                  }
               }
            }
            //
            string sBlocksPath = BelneLia.AspenCxs.CxsPath.CombinePathAndId(sPath, "Blocks");
            //
            //look for AI block: Blocks subfolder 
            sErrMsg = CxsUtils.GetChildIDs(xCxsCase,
                                           sBlocksPath,
                                           out sChildIDs);
            if ( sErrMsg != "" )
            {
               goto EndOfFunction;
            }
            //
            if ( !string.IsNullOrWhiteSpace(sChildIDs) )
            {
               sChildIDs = sChildIDs.Trim();
               //
               arChildId = sChildIDs.Split(AOLConstants.CharArrayNewLineWOR);
               // The ID and path lists still hold the Sensors entries. They are cleared so the new
               // node types line up with the Blocks IDs by index.
               lstId.Clear();
               lstPath.Clear();
               for ( int i=0; i<arChildId.Length; i++ )
               {
                  lstId.Add(arChildId[i].Trim());
                  lstPath.Add(BelneLia.AspenCxs.CxsPath.CombinePathAndId(sBlocksPath, arChildId[i]));
               }
               //
               sErrMsg = CxsUtils.GetNodeTypeForAListOfPaths(xCxsCase,
                                                             lstPath,
                                                             out lstType);
               if ( sErrMsg != "" )
               {
                  goto EndOfFunction;
               }
               //
               //Each block is a hierarchy
               //Examine the child blocks
               for ( int i=0; i<lstId.Count; i++ )
               {
                  // A Hierarchy block holds its own flowsheet under "Data", so that path is passed
                  // to the recursive call, which adds to the same list.
                  if ( string.Compare("Hierarchy", lstType[i], true) == 0 )
                  {  
                     sFullPath = BelneLia.AspenCxs.CxsPath.CombinePathAndId(sBlocksPath, lstId[i]);
                     sFullPath = BelneLia.AspenCxs.CxsPath.CombinePathAndId(sFullPath, "Data");
                     //
                     sErrMsg = ProcessASubflowsheet(xCxsCase,
                                                    sFullPath,
                                                    ref lstPathToAIBlock);
                     // An error from a nested level is returned upward at once, with its own
                     // routine suffix already attached.
                     if ( sErrMsg != "" )
                     {
                        goto EndOfFunction;
                     }
                  }//if ( string.Compare("Hierarchy", lstType[i], true) == 0 )
               }//for ( int i=0; i<lstId.Count; i++ )
            }//if ( !string.IsNullOrWhiteSpace(sChildIDs) )
         }
         catch ( Exception ex )
         {
            sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
         }
      //
      EndOfFunction:
         //
         if ( sErrMsg != "" )
         {
            sErrMsg += ("\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString());
         }
         //
         return sErrMsg;
      }//private static string ProcessASubflowsheet()

      #endregion

      #region public static GetAIBlockCfgXML()

      /// <summary>
      /// Builds Input/AOLVARLIST under each block path and reads all the values in one batch call.
      /// The output list lines up with lstPathToAIBlock by index.
      /// </summary>
      public static string GetAIBlockCfgXML(CxsCase             xCxsCase,
                                            List<string>        lstPathToAIBlock,
                                            out List<string>    lstAIBlockCfgXML)
      {
         //
         string sErrMsg = "";
         // The output list is set first so it is never unassigned if an exception is caught. The
         // batch call below replaces it.
         lstAIBlockCfgXML = new List<string>();
         //
         try
         {
            List<string> lstFullPath = new List<string>();
            for ( int i=0; i<lstPathToAIBlock.Count; i++ )
            {  
               string sTemp = BelneLia.AspenCxs.CxsPath.CombinePathAndId(lstPathToAIBlock[i],  "Input");
               sTemp        = BelneLia.AspenCxs.CxsPath.CombinePathAndId(sTemp,                "AOLVARLIST");
               lstFullPath.Add(sTemp);
            }
            //
            sErrMsg = CxsUtils.GetValuesForAListOfPaths(xCxsCase,
                                                        lstFullPath,
                                                        out lstAIBlockCfgXML);
         }
         catch ( Exception ex )
         {
            sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
         }
         //
         if ( sErrMsg != "" )
         {
            sErrMsg += ("\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString());
         }
         //
         return sErrMsg;
      }

      #endregion

      #region public static GetVariableRangeStatus()

      /// <summary>
      /// Reads the integer Output/STATUSRANGE of each block and reports every non-zero one as "path
      /// = value". The count equals the number of messages. For example, values [0, 3] give one
      /// message ending in "STATUSRANGE = 3" and a count of 1.
      /// </summary>
      public static string GetVariableRangeStatus(CxsCase             xCxsCase,
                                                  List<string>        lstPathToAIBlock,
                                                  out List<string>    lstMessage,
                                                  out int             nNumOfAIBLocksWithVarRangeIssue)
      {
         //
         string sErrMsg = "";
         //
         lstMessage = new List<string>();
         nNumOfAIBLocksWithVarRangeIssue = 0;
         //
         try
         {
            List<string> lstFullPath = new List<string>();
            for ( int i=0; i<lstPathToAIBlock.Count; i++ )
            {  
               string sTemp = BelneLia.AspenCxs.CxsPath.CombinePathAndId(lstPathToAIBlock[i],  "Output");
               sTemp        = BelneLia.AspenCxs.CxsPath.CombinePathAndId(sTemp,                "STATUSRANGE");
               lstFullPath.Add(sTemp);
            }
            //
            List<int> lstValueInt;
            sErrMsg = CxsUtils.GetIntValuesForAListOfPaths(xCxsCase,
                                                           lstFullPath,
                                                           out lstValueInt);
            if ( sErrMsg != "" )
            {
               // On a read error the count stays 0 and no message is added.
               goto EndOfFunction;
            }
            //
            for ( int i=0; i<lstFullPath.Count; i++ )
            {
               // Zero is the only value treated as no range issue; any other value, negative
               // included, is counted.
               if ( lstValueInt[i] != 0 )
               {
                  lstMessage.Add(lstFullPath[i] + " = " + lstValueInt[i].ToString());
                  nNumOfAIBLocksWithVarRangeIssue++;
               }
            }
         }
         catch ( Exception ex )
         {
            sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
         }
      //
      EndOfFunction:
         //
         if ( sErrMsg != "" )
         {
            sErrMsg += ("\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString());
         }
         //
         return sErrMsg;
      }

      #endregion

      #region public static IsAPlusLaunchedByAOL()

      /// <summary>
      /// Looks up the process with the given PID over WMI Win32_Process and checks whether it is
      /// the APlus executable with an /Automation switch on its command line. If no such process
      /// exists, it returns "" with bLaunchedByAOL left false.
      /// </summary>
      public static string IsAPlusLaunchedByAOL(int     iPIDIn,
                                                out bool bLaunchedByAOL)
      {
         //
         string sErrMsg             = "";
         //
         bLaunchedByAOL = false;
         //
         try
         {
            string   sCommandLine;
            string   sPID                 = iPIDIn.ToString();
            // The surrounding spaces match the command line built in LaunchAndAttachAPlus, where
            // the switch follows the executable path and comes before the quoted model path. Both
            // sides are upper-cased, so the check ignores case.
            string   sArgumentsWithSwitch = " /Automation ".ToUpper();
            //
            ManagementClass oMgmtClass   = new ManagementClass("Win32_Process");
            foreach ( ManagementObject oMgmtObj  in oMgmtClass.GetInstances() )
            {
               // The name is compared first, ignoring case, so other executables are skipped
               // before the handle is checked.
               if ( string.Compare(oMgmtObj["Name"].ToString(), FileNames.ASPENPLUS_EXE, true) == 0 )
               {
                  // Handle is the process ID as a string, so it is compared with the decimal text
                  // of iPIDIn.
                  if ( oMgmtObj["Handle"].ToString() == sPID )
                  {
                     sCommandLine    = oMgmtObj["CommandLine"].ToString().ToUpper();
                     // The loop stops at the first process that matches both name and PID.
                     bLaunchedByAOL = sCommandLine.Contains(sArgumentsWithSwitch);
                     //
                     goto EndOfFunction;
                  }
               }
            }//foreach ( ManagementObject oMgmtObj  in oMgmtClass.GetInstances() )
         }
         catch ( Exception ex )
         {
            sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
         }
      //
      EndOfFunction:
         //
         if ( sErrMsg != "" )
         {
            sErrMsg += ("\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString());
         }
         //
         return sErrMsg;
      }

      #endregion
   }

   #endregion
}
