using AOLLocalization.Properties;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;

namespace WelraRel
{
    /// <summary>
    /// Static helpers that report failures by returning a non-empty error string, with the routine
    /// name appended; an empty string means success. A few members throw instead, as noted on each.
    /// </summary>
    public class NetUtils
    {
        #region Attributes
        /// <summary>
        /// Cached values shared by all callers. An empty string means "not yet computed", so a
        /// lookup that really yields an empty value is repeated on every call.
        /// </summary>
        private static String m_LocalHostIPAddress        = "";
        private static String m_LocalHostName             = "";
        private static String m_LocalHostNameU            = "";
        private static String m_LocalFullyQualifiedDomainName  = "";
        private static String m_LocalDomainName           = "";
        #endregion
        #region Properties Local PC Name and IP Address
        /// <summary>
        /// Returns name of the local host.  If the routine computes the host name for the first time it will store the name
        /// and an upper case copy of it into local attributes
        /// </summary>
        public static String LocalHostName 
        {
            // Throws rather than returning an error string, so callers of this property must be
            // ready to catch.
            get
            {
                String sError = "";
                try
                {
                    // The lookup runs only once per process and both cached copies are filled
                    // together, so LocalHostNameU is valid whenever LocalHostName is non-empty.
                    if (m_LocalHostName.Length == 0)
                    {
                        // Resolves the literal name "LocalHost" through DNS and keeps the HostName
                        // of the result.
                        m_LocalHostName  = Dns.GetHostEntry("LocalHost").HostName;
                        m_LocalHostNameU = m_LocalHostName.ToUpper();
                    }
                }
                catch (Exception error)
                {
                    sError = error.Message + "\r\n" + error.StackTrace;
                }

                if(sError != "")
                {
                    sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                    throw new Exception(sError);
                }
                return m_LocalHostName;
            }
        }
        /// <summary>
        /// Returns name of the local host using upper case
        /// </summary>
        public static String LocalHostNameU
        {
            get
            {
                // Read only so that the getter fills both caches; the value itself is not used.
                String sName = LocalHostName;
                return m_LocalHostNameU;
            }
        }
        /// <summary>
        /// Returns the cached local host name, or its upper-case copy when bConvertToUpperCase is
        /// true. Errors from the property come back as a message, not as an exception.
        /// </summary>
        public static String GetLocalHostName(out String sLocalHostName, bool bConvertToUpperCase)
        {
            String sError = "";
            sLocalHostName = "";
            try
            {
                sLocalHostName  = LocalHostName;
                if (bConvertToUpperCase)
                {
                    sLocalHostName = m_LocalHostNameU;
                }
            }
            catch (Exception error)
            {
                sError = error.Message + "\r\n" + error.StackTrace;
            }

            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }
        /// <summary>
        /// Returns a String that contains the IP Address of the local host.  If the routine retrieves the IP Address of
        /// local host name for the first time it will automatically store the string into a local attribute.
        /// </summary>
        public static String GetLocalHostIPAddress(out String sLocalMachineIPAddress)
        {
            String sError = "";
            sLocalMachineIPAddress = "";
            try
            {
                // The address is looked up only once and the result is cached for later calls.
                if (m_LocalHostIPAddress.Length == 0)
                {
                    // Assuming we have not retrieved the IP Address from the local machine name, we start the retrieval process
                    // We make this call because we will need this name for other details
                    // By calling LocalHostName we will set up the private String 
                    String sLocalMachineName = "";
                    // This also fills the host name caches as a side effect.
                    sError = GetLocalHostName(out sLocalMachineName, false);
                    if (sError.Length > 0) { goto Label_Exit; }
                    //
                    sError = GetIPAddressByServerName(sLocalMachineName, out m_LocalHostIPAddress);
                    // If resolution fails, the cache stays empty, so the next call tries again.
                    if (sError.Length > 0) { goto Label_Exit;  } 
                }
                // Skip to this point if m_LocalHostIPAddress contains a non-zero length string.
                sLocalMachineIPAddress = m_LocalHostIPAddress;
            }
            catch (Exception error)
            {
                sError = error.Message + "\r\n" + error.StackTrace;
            }

        Label_Exit:
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }
        /// <summary>
        /// This routine returns the IP Address String by the server name.  The server name can be an IP Address String or the PC Name returned by Windows
        /// </summary>
        /// <param name="sServerName"></param>
        /// <param name="sIPAddress"></param>
        /// <returns></returns>
        public static String GetIPAddressByServerName(String sServerName, out String sIPAddress)
        {
            String sError = "";
            sIPAddress = "";

            try
            {
                // The name is trimmed and upper-cased before lookup, so " srv1 " and "SRV1"
                // resolve the same.
                String sServerNameU = sServerName.Trim().ToUpper();
                //
                if (sServerNameU.Length == 0)
                {
                    sError = Resources.ServerNameCannotBeBlank;
                    goto Label_Exit;
                }
                //
                if (sServerNameU.Equals("LocalHost", StringComparison.InvariantCultureIgnoreCase))
                {
                    // "LocalHost" is replaced by the real machine name, so its address is found
                    // through normal DNS resolution.
                    sError = GetLocalHostName(out sServerNameU, true);
                    if (sError.Length > 0) { goto Label_Exit;  }
                }
                //
                // This is a reg exp to extract the IP Address from various text strings
                String sRegExpIPAddress = @"\b\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}\b";
                // 
                // We are not checking if the Server Name is a valid name or IP Address
                IPAddress[] arrIPAddresses = Dns.GetHostAddresses(sServerNameU);
                //
                if (arrIPAddresses.Length == 0)
                {
                    sError = Resources.SystemNetDnsGetHostAddressesReturnsAnArrayWithZeroLength;
                    goto Label_Exit;
                }
                //
                // Run the regexp to find the exact String in IPv4 format
                foreach (IPAddress address in arrIPAddresses)
                {
                    String sText = address.ToString();
                    if (Regex.IsMatch(sText, sRegExpIPAddress, RegexOptions.IgnoreCase))
                    {
                        sIPAddress = sText;
                        break;
                    }
                }
                //
                if (sIPAddress.Length == 0)
                {
                    sError = String.Format(Resources.CannotRetrieveTheIPAddressForServer, sServerName);
                }
            }
            catch (Exception error)
            {
                sError = error.Message + "\r\n" + error.StackTrace;
            }

        Label_Exit:
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }
        /// <summary>
        /// Compares two PC Names and returns in bIdentical true if they are or false if they are not
        /// </summary>
        /// <param name="sPCName1"></param>
        /// <param name="sPCName2"></param>
        /// <param name="bIdentical"></param>
        /// <returns></returns>
        public static String IsSameServer(String sPCName1, String sPCName2, out bool bIdentical)
        {
            String sError = "";
            String sIPAddress1 = "";
            String sIPAddress2 = "";
            bIdentical = false;
            //
            try
            {
                sError = GetIPAddressByServerName(sPCName1, out sIPAddress1);
                if(sError.Length > 0) { goto Label_Exit; }
                sError = GetIPAddressByServerName(sPCName2, out sIPAddress2);
                if (sError.Length > 0) { goto Label_Exit; }
                bIdentical = sIPAddress1.Equals(sIPAddress2, StringComparison.InvariantCultureIgnoreCase);
            }
            catch (Exception error)
            {
                sError = error.Message + "\r\n" + error.StackTrace;
            }
        Label_Exit:
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }
        /// <summary>
        /// This routine determines if the server name entered is the same as the local host name
        /// </summary>
        /// <param name="sServerName">Server Name to compare against the name of the local host</param>
        /// <param name="bIsLocalHost">True if the server IP Address matches the current server</param>
        /// <returns>Returns error message</returns>
        public static String IsLocalHost(String sServerName, out bool bIsLocalHost)
        {
            String sError = "";
            String sIPAddress1 = "";
            String sIPAddress2 = "";
            bIsLocalHost  = false;

            try
            {
                sError = GetIPAddressByServerName(sServerName, out sIPAddress1);
                if(sError.Length > 0) { goto Label_Exit; }
                sError = GetLocalHostIPAddress(out sIPAddress2);
                if (sError.Length > 0) { goto Label_Exit; }
                bIsLocalHost = sIPAddress1.Equals(sIPAddress2, StringComparison.InvariantCultureIgnoreCase);
            }
            catch (Exception error)
            {
                sError = error.Message + "\r\n" + error.StackTrace;
            }

        Label_Exit:

            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }
        /// <summary>
        /// This routine returns a string array with the domain names found by the DOS NET VIEW command
        /// </summary>
        /// <param name="arrDomainName"></param>
        /// <returns>An empty string if everything goes okay else a message with the error</returns>
        public static String GetDomainNames(out String[] arrDomainName)
        {
            String     sError      = "";
            String[]   arrText;
            String     sText;
            Process    oProcess   = null;
            arrDomainName         = null;

            try
            {
                oProcess = new Process();
                oProcess.StartInfo.FileName = "net";
                oProcess.StartInfo.Arguments = "view /domain";
                oProcess.StartInfo.UseShellExecute = false;
                oProcess.StartInfo.CreateNoWindow = true;
                oProcess.StartInfo.RedirectStandardOutput = true;
                oProcess.Start();

                // Standard output is read to the end before waiting, so the child cannot block on
                // a full output pipe.
                sText = oProcess.StandardOutput.ReadToEnd();
                oProcess.WaitForExit();

                oProcess.Dispose();

                sText = sText.Trim();
                //
                if(sText.Length == 0) { goto Label_Exit; }

                arrText = sText.Split(new Char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

                if (arrText.Length < 4) { goto Label_Exit; }

                // Drops the first two and the last line of the output. For example, 6 lines give 3
                // names, taken from lines 2 to 4.
                arrDomainName = new String[arrText.Length - 3];

                for (int i = 0; i < arrText.Length-3 ; ++i)
                {
                    arrDomainName[i] = arrText[i + 2].Trim();
                }
            }
            catch (System.Exception e)
            {
                sError = e.Message + "\r\n" + e.StackTrace;
            }
        Label_Exit:

            if (oProcess != null)
            {
                oProcess.Dispose();
                oProcess = null;
            }

            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
            
        }
        /// <summary>
        /// This routine return the full domain name of the local machine and the name portion of the full name.  If it is not
        /// possible to determine the full name the routine throws an exception right away
        /// </summary>
        private static void SetLocalDomainName()
        {
            String sError = "";
            try
            {
                if (m_LocalDomainName.Length > 0) { goto Label_Exit; }
                 m_LocalFullyQualifiedDomainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
                // Keeps the text before the first dot. For example, "plant.corp.local" gives
                // "plant".
                m_LocalDomainName = StringUtils.GetFirstWord(m_LocalFullyQualifiedDomainName, ".");
            }
            catch (System.Exception e)
            {
                sError = e.Message + "\r\n" + e.StackTrace;
            }

        Label_Exit:
            if (sError.Length > 0)
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new System.Exception(sError);
            }

        }
        /// <summary>
        /// This property returns the name of the local domain as fully qualified name
        /// </summary>
        public static String LocalFullyQualifiedDomainName
        {
            get
            {
                SetLocalDomainName();
                return m_LocalFullyQualifiedDomainName;
            }
        }
        /// <summary>
        /// This property returns the name of the local domain
        /// </summary>
        public static String LocalDomainName
        {
            get
            {
                SetLocalDomainName();
                return m_LocalDomainName;
            }
        }

        /// <summary>
        /// This routine retrieves a list of PC Names given a domain name.  It uses the DOS Net View /domain:"domain" command.  
        /// </summary>
        /// <param name="sDomain">Name of the domain to obtain a PC Name list from</param>
        /// <param name="arrPCName">Array of PC Names as they appear in the DOS Net View command</param>
        /// <returns></returns>
        public static String GetPCNamesForGivenDomain(String sDomain, out String[] arrPCName)
        {
            String sError = "";
            String[] arrLines;
            List<String> lstPCNames = null;
            int    iPosition;
            String sText, sExpectedSlashes;
            Process oProcess = null;

            arrPCName = null;

            try
            {
                // Build the regexp that will be used to extract the server names
                sExpectedSlashes = Path.DirectorySeparatorChar.ToString() + Path.DirectorySeparatorChar.ToString();

                // -----------------------------------------------------------------------------
                // We will obtain the information about the PC Names using the System.Diagnostic.Process class
                // Configure it to generate a DOS specific command for this process
                oProcess = new Process();
                oProcess.StartInfo.FileName = "net";
                // Whitespace, double quotes and slashes are removed from the domain so that it
                // cannot change the command arguments.
                oProcess.StartInfo.Arguments = "view /domain:" + Regex.Replace(sDomain ?? "", @"[\s""/]", "");
                oProcess.StartInfo.UseShellExecute = false;
                oProcess.StartInfo.CreateNoWindow = true;
                oProcess.StartInfo.RedirectStandardOutput = true;
                oProcess.StartInfo.RedirectStandardError = true;
                oProcess.Start();

                // Put the dos data into a String variable and wait for the process to finish
                // Then dispose of the process object
                sText = oProcess.StandardOutput.ReadToEnd();
                // Any text on standard error is returned as the error message.
                sError = oProcess.StandardError.ReadToEnd();

                oProcess.WaitForExit();

                oProcess.Dispose();
                oProcess = null;

                // Report possible errors returned by the DOS process
                if (sError.Length > 0) { goto Label_Exit; }

                // If the output String is empty quick the routine with a blank list of PC Names
                if (sText.Length == 0) { goto Label_Exit; }

                // Split the String Output into a list of String by lines
                arrLines = sText.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                
                // If there are less than four lines return an empty list of PC Names
                if (arrLines.Length < 4) { goto Label_Exit; }
                
                // Create a list of Strings to place the output of this subroutine
                lstPCNames = new List<String>();


                // Starting at item 2 and to the last valid item, look for the server names
                for (int i = 0; i < arrLines.Length - 3; ++i)
                {
                    // Trim the current line 
                    String sLine = arrLines[i + 2].Trim();

                    // If we have at least three characters on the line and the current line starts with string '\\'
                    // We detected a server name that must be extracted from the line
                    if ((sLine.Length > 2) && sLine.StartsWith(sExpectedSlashes, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Remove the slashes from the server name
                        sLine = sLine.Substring(2);


                        // Find the position of the first space.  Anything after the first space may
                        // be part of an extra text line provided by the DOS command
                        iPosition = sLine.IndexOf(' ');
                        // Keeps only the text before the first space. For example, "SRV1   Remark
                        // text" gives "SRV1".
                        if (iPosition >= 0)
                        {
                            sLine = sLine.Substring(0, iPosition);
                        }

                        // Enter the PC Name into the list only if PC Name is a non empty length string
                        if (sLine.Length > 0)
                        {
                            lstPCNames.Add(sLine);
                        }
                    }
                }
                // Convert the list to a an array of Strings
                arrPCName = lstPCNames.ToArray();
            }
            catch (System.Exception e)
            {
                sError = e.Message + "\r\n" + e.StackTrace;
            }
        Label_Exit:
            ArrayUtils.NullAStringList(ref lstPCNames);
            if (oProcess != null)
            {
                oProcess.Dispose();
                oProcess = null;
            }
            //
            if (sError.Length > 0)
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sError;

        }
        /// <summary>
        /// Determines if a destination server can be reached via the ping command.  The Routine returns an empty string if everything
        /// goes well.  On successful execution it will a return the boolean flag bIsReachable with the true or false boolean
        /// value.  If there is an underlying error the router will return the error message in the string }information and
        /// return false with bIsReachable
        /// 
        /// Remember that to reach other machines WE must allow incoming and outgoing ping packets to go through Windows Firewall.  The
        /// following instructions were copied from the Microsoft Help Pages about Windows Firewall.
        /// To enable or disable incoming ping requests
        /// 1) Open Windows Firewall selecting Security Center from the Security section of Control Panel, and then clicking Windows Firewall.
        /// 2) On the Advanced tab, under Network Connection Settings, select the network connection, and then click Settings.
        /// 3) On the ICMP tab, select the Allow incoming echo request chack box to allow ping requests and clear it to prevent ping requests.
        /// </summary>
        /// <param name="sServerName"></param>
        /// <param name="bIsReachable"></param>
        /// <returns></returns>
        public static String IsReachable(String sServerName, out bool bIsReachable)
        {
            String sError = "";
            bIsReachable = false;
            try
            {
                Ping PingSentToServer = new Ping();
                PingOptions Options = new PingOptions();
                //
                // Use the default Ttl value which is 128,
                // but change the fragmentation behavior.
                Options.DontFragment = true;

                // Create a small buffer of data to be transmitted.
                byte[] buffer = Encoding.ASCII.GetBytes("ABC");

                // Wait 120ms before giving up an existing ping
                int iTimeout = 120;

                // Send the ping
                PingReply oReply = PingSentToServer.Send(sServerName, iTimeout, buffer, Options);
                //
                if (oReply.Status == IPStatus.Success)
                {
                    bIsReachable = true;
                }

            }
            catch (Exception error)
            {
                sError = error.Message + "\r\n" + error.StackTrace;
            }
            if (sError.Length > 0)
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            // done.
            return sError;

        }
        /// <summary>
        /// Throws rather than returning an error string.
        /// </summary>
        public static bool IsCurrentUserLocalSystem()
        {
            String sError = "";
            bool bIsWellKnown = false;
            try
            {
                bIsWellKnown = WindowsIdentity.GetCurrent().User.IsWellKnown(WellKnownSidType.LocalSystemSid);
            }
            catch (Exception e)
            {
                sError = e.Message + "\r\n" + e.StackTrace;
            }
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sError);
            }
            return bIsWellKnown;
        }
        #endregion
    }
}
