/*
 * The EDR counterpart of the APlus helpers. The executable directory is taken from a debug
 * override or from the folder of a registry value, and cached in a static field.
 * LaunchAndAttachEDR starts the executable with arguments from GetArguments and polls
 * AttachToRunningCase. CollectEDRProcess uses the same GetArguments string to find, through WMI,
 * the processes launched for a model, and CleanEDRProcess kills them. The launch and lookup only
 * find each other while both go through GetArguments.
 */
using BelneLia.AspenCxs;
using System;
using System.Collections.Generic;
using System.Management;
//
namespace WelraRel
{
   public class EDRModelUtils
   {
      #region private static data members

      /// <summary>
      /// Empty until resolved; set from the debug override or from a successful registry read.
      /// </summary>
      private static string m_EDRXeqDir = "";

      #endregion

      #region public static EDRXeqDir property 

      /// <summary>
      /// In EDR debug mode the directory comes from AOLDebug.m_EDRXeqDir. Otherwise the registry
      /// value "HtmlHelpExtractor" holds a file path and its folder is used, so C:\X\tool.exe gives
      /// C:\X. Failures throw rather than return a message.
      /// </summary>
      public static string EDRXeqDir
      {
         get
         {
            //
            string sErrMsg    = "";
            string sPIDFileName = "";
            //
            try
            {
               if ( string.IsNullOrEmpty(m_EDRXeqDir) )
               {
                  if ( AOLDebug.IsEDRDebug() )
                  {
                     m_EDRXeqDir = AOLDebug.m_EDRXeqDir;
                  }
                  else
                  {
                     sErrMsg = RegUtils.GetRegValue( RegUtils.GetKeyPathAspenEDRInternalVersion(), 
                                                    "HtmlHelpExtractor",
                                                    out sPIDFileName);
                     if ( sErrMsg == "" )
                     {
                        // Only the directory part is kept; the executable name is added later by
                        // LaunchAndAttachEDR.
                        m_EDRXeqDir = System.IO.Path.GetDirectoryName( sPIDFileName );
                     }
                  }
               }
            }
            catch ( Exception ex )
            {
               sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
            //
            if ( sErrMsg.Length > 0 )
            {
               sErrMsg += ("\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString());
               throw new Exception(sErrMsg);
            }
            //
            return m_EDRXeqDir;
         }
      }

      #endregion

      #region public static LaunchAndAttachEDR()

      /// <summary>
      /// Same launch, wait and attach-retry flow as the APlus version, but with 90 attach attempts.
      /// Only the last attempt's exception is returned.
      /// </summary>
      public static string LaunchAndAttachEDR(string    sModelFilePathName,
                                              CxsCase   xCxsCase)
      {
         //
         string sErrMsg = "";
         string sArguments;
         string sStdOut;
         int    iNumOfRetry = 90;
         //
         try
         {
            string sExePathName = System.IO.Path.Combine(EDRXeqDir, FileNames.ASPENEDR_EXE);
            //
            sErrMsg = GetArguments(sModelFilePathName, out sArguments);
            if ( sErrMsg != "" )
            {
               goto EndOfFunction;
            }
            //
            sErrMsg = AppUtils.ExecuteFile(sExePathName, sArguments, null, false, out sStdOut);
            //
            if ( sErrMsg != "" )
            {
               goto EndOfFunction;
            }
            //
            sErrMsg = AOLTime.SimpleWait(5);
            //
            if ( sErrMsg != "" )
            {
               goto EndOfFunction;
            }
            //
            //Even though ExecuteFile() already returned an empty message and null STDOUT
            //Aspen EDR could still fail to launch due to
            //   - wrong license settings
            //   - windows policy restricting exe launching from certain directories
            //   - bad drivers
            //   - firewall
            //   - windows updates
            //   - etc.
            //
            //That's why the following loop is important to attach to the running EDR case.
            //
            for ( int i = 0; i < iNumOfRetry; i++ )
            {
               //
               try
               {
                  xCxsCase.AttachToRunningCase();
                  break;
               }
               catch ( Exception ex )
               {
                  // Earlier failures are retried after a SimpleWait(5); only the 90th failure is
                  // reported.
                  if ( i == iNumOfRetry - 1 ) //no additional retry left
                  {
                     sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
                     goto EndOfFunction;
                  }
               }
               //
               AOLTime.SimpleWait(5);
            }//for ( int i = 0; i < iNumOfRetry; i++ )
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

      #region public static GetArguments()

      /// <summary>
      /// Puts the model path in quotes and adds " -AOL" after it, so m.edr becomes "m.edr" -AOL.
      /// Changing this format changes which processes CollectEDRProcess matches.
      /// </summary>
      public static string GetArguments(string     sModelFilePathName,
                                        out string sModelPathNameWithSwitch)
      {
         //
         string sErrMsg = "";
         //
         sModelPathNameWithSwitch = "";
         //
         try
         {
            sModelPathNameWithSwitch = "\"" + sModelFilePathName + "\" -AOL";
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

      #region public static CleanEDRProcess()

      /// <summary>
      /// Kills the EDR processes that were started for this model. lstMessage comes from
      /// AppUtils.KillListOfProcesses and stays empty if collection fails.
      /// </summary>
      public static string CleanEDRProcess(string           sModelPathName, 
                                           out List<string> lstMessage)
      {
         //
         string sErrMsg = "";
         //
         lstMessage = new List<string>();
         //
         try
         {
            List<int> lstPID;
            //
            sErrMsg = CollectEDRProcess(sModelPathName,
                                        out lstPID);
            if ( sErrMsg != "" )
            {
               goto EndOfFunction;
            }
            //
            sErrMsg = AppUtils.KillListOfProcesses(FileNames.ASPENEDR,
                                                   FileNames.ASPENEDR_EXE,
                                                   lstPID,
                                                   out lstMessage); 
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

      #region public static CollectEDRProcess()

      /// <summary>
      /// Returns the PIDs of every EDR executable whose command line ends with the argument string
      /// for this model. Several running copies of the same model are all collected.
      /// </summary>
      public static string CollectEDRProcess(string        sModelPathName,
                                             out List<int> lstPID)
      {
         //
         string sErrMsg = "";
         //
         lstPID = new List<int>();
         //
         try
         {
            string sHandle;
            int    iPID;
            string sArgumentsWithSwitch;

            sErrMsg = GetArguments(sModelPathName, out sArgumentsWithSwitch);
            if ( sErrMsg != "" )
            {
               goto EndOfFunction;
            }

            // A leading space is added so the match needs a separator before the opening quote.
            // Upper-casing here, together with the ignore-case EndsWith below, makes the match
            // ignore case on both sides.
            sArgumentsWithSwitch = " " + sArgumentsWithSwitch.ToUpper(); 
            //
            ManagementClass oMgmtClass   = new ManagementClass("Win32_Process");
            foreach ( ManagementObject oMgmtObj  in oMgmtClass.GetInstances() )
            {
               if ( string.Compare(oMgmtObj["Name"].ToString(), FileNames.ASPENEDR_EXE, true) == 0 )
               {
                  // Processes whose command line WMI reports as null are skipped before it is
                  // read.
                  if ( oMgmtObj["CommandLine"] != null && oMgmtObj["CommandLine"].ToString().ToUpper().EndsWith(sArgumentsWithSwitch, StringComparison.InvariantCultureIgnoreCase) )
                  {
                     sHandle = oMgmtObj["Handle"].ToString();
                     if ( !int.TryParse(sHandle, out iPID) )
                     {
                        sErrMsg = string.Format(AOLLocalization.Properties.Resources.FailedToParseValueIntoAnInteger,
                                                sHandle);
                        // An unparsable handle stops the scan with an error; PIDs already added
                        // stay in lstPID.
                        goto EndOfFunction;
                     }
                     //
                     lstPID.Add(iPID);
                  }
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

   }
}
