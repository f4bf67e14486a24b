/*
 * Builds the in-memory list of services that the logical devices refer to, and fills in each
 * service's TCP port and comment from the services system file. GetServiceInfoFromFile reads
 * CIMIOLogicalDevice.m_lstCIMIODevice, so the device list must be loaded first. It collects each
 * distinct main and history service name, then scans the services file through ParseServiceLine
 * and ExtractPort. RenameService keeps the list in step when a device's service name changes,
 * using the other devices to decide whether the old entry stays. Names compare without case, and
 * static methods report failure as returned text ending in a "Routine=" line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace WelraRel
{
    /// <summary>
    /// One named service with its port and comment, both kept as strings. They stay empty until the
    /// services file supplies them or the three-argument constructor sets them.
    /// </summary>
    public class CIMIOService
    {
        /// <summary>
        /// Shared static list that GetServiceInfoFromFile clears and rebuilds; every add in this
        /// file checks NameExist first, so each name appears once.
        /// </summary>
        public static List<CIMIOService> m_lstCIMIOService = new List<CIMIOService>();
        //------------------------
        // Properties/Attributes
        //------------------------
        public bool m_RequiresUpdate;
        public bool m_Updated;
        private string m_Name;
        private string m_TCPPort;
        private string m_Comment;

        //-------
        // Init
        //-------
        public CIMIOService(string sName)
        {
            // Port and comment stay empty strings from Initialize; GetServiceInfoFromFile fills
            // them later for names it finds in the file.
            Initialize();
            m_Name = sName;
        }

        //-------
        // Init
        //-------
        public CIMIOService(string sName, string sTCPPort, string sComment)
        {
            String sMsg = "";

            try
            {
                // Initialize runs first, then all three fields are overwritten; RenameService uses
                // this form to give a newly added service the caller's port and comment.
                Initialize();
                m_Name = sName;
                m_TCPPort = sTCPPort;
                m_Comment = sComment;
            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            if (sMsg != "")
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }

        //------
        // Init
        //------
        private void Initialize()
        {
            // Throws on failure, with the routine name appended, because constructors have no
            // error text to return.
            String sMsg = "";
            try
            {
                m_Name = "";
                m_TCPPort = String.Empty;
                m_Comment = "";
            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }
        }

        /// <summary>
        /// Name of Service
        /// </summary>
        public string Name
        {
            get => m_Name;
            set => m_Name = value;
        }

        /// <summary>
        /// Tcp Port
        /// </summary>
        public string TCPPort
        {
            get => m_TCPPort;
            set => m_TCPPort = value;
        }

        /// <summary>
        /// Service File Comment
        /// </summary>
        public string Comment
        {
            get => m_Comment;
            set => m_Comment = value;
        }

        //-------------------
        // GetTCPPortCommentByname
        //-------------------
        public static string GetTCPPortCommentByname(string sServiceName, out string sTCPPort, out string sComment)
        {
            string sMsg = "";
            sTCPPort = String.Empty;
            sComment = "";

            try
            {
                // A null or empty name is not an error: both outs stay empty and the message is
                // empty, the same result as a found service whose port and comment are empty.
                if (String.IsNullOrEmpty(sServiceName))
                {
                    return sMsg;
                }
                foreach (CIMIOService svc in m_lstCIMIOService)
                {
                    if ( sServiceName.Equals(svc.Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        sTCPPort = svc.TCPPort;
                        sComment = svc.Comment;
                        return sMsg;
                    }
                }

                // Reached only when no list entry matches. A name that is in the list but absent
                // from the services file instead returns empty port and comment with no error.
                sMsg = string.Format(AOLLocalization.Properties.Resources.ServiceNameNotRecognized, sServiceName);
            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            return AppendRoutine(sMsg);
        }

        //-------------------
        // ExtractPort
        //-------------------
        public static string ExtractPort(string sWord1, out string sPort)
        {
            string sMsg = "";

            sPort = null;

            try
            {
                // Takes the text before the first "/", so "5001/tcp" gives "5001". With no "/"
                // (index -1) or a leading "/" (index 0), the result is an error and sPort stays
                // null.
                int iIdx = sWord1.IndexOf("/");
                if (iIdx <= 0)
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.Unexpect2ndFieldInServicesFile, sWord1);
                }
                else
                {
                    sPort = sWord1.Substring(0, iIdx);
                }
            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            return AppendRoutine(sMsg);
        }

        //--------------------
        // ParseServiceLine
        //--------------------
        public static string ParseServiceLine(string sLine, out string sWord0, out string sWord1, out string sWord2, out string sWord3)
        {
            string sMsg = "";

            sWord0 = "";
            sWord1 = "";
            sWord2 = "";
            sWord3 = "";

            try
            {
                // Tabs become spaces before splitting, unlike device lines.
                string sX = sLine.Replace('\t', ' ');
                sX = sX.Trim();
                if (sX.Length == 0)
                {
                    return sMsg;
                }

                sMsg = StringUtils.GetRemoveFirstWord(ref sX, out sWord0);
                if (sMsg.Length > 0 || sX.Length == 0)
                {
                    return AppendRoutine(sMsg);
                }

                sMsg = StringUtils.GetRemoveFirstWord(ref sX, out sWord1);
                if (sMsg.Length > 0 || sX.Length == 0)
                {
                    return AppendRoutine(sMsg);
                }

                // After the name and port fields, a "#" starts the comment: "svcA 5001/tcp alias1
                // # main link" gives sWord2 "alias1" and sWord3 "main link". A line with only two
                // fields returns earlier with both empty.
                int iIdx = sX.IndexOf("#");
                if (iIdx >= 0)
                {
                    sWord3 = sX.Substring(iIdx + 1).Trim();
                    sWord2 = (sX.Substring(0, iIdx)).Trim();
                }
                else
                {
                    sWord2 = sX;
                }
            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            return AppendRoutine(sMsg);
        }

        /// <summary>
        /// Collect the services used by the logical devices and
        ///     read their port numbers and comments from the services file
        /// </summary>
        /// <returns></returns>
        public static string GetServiceInfoFromFile()
        {
            string sMsg = "";

            try
            {
                // Rebuilt from scratch, so ports, comments and RenameService changes from before
                // are dropped.
                m_lstCIMIOService.Clear();

                //---------------------------------------------
                // For each LD, take its DLGPService names and
                // add them to m_lstCIMIOService
                //---------------------------------------------
                foreach (CIMIOLogicalDevice dev in CIMIOLogicalDevice.m_lstCIMIODevice)
                {
                    string sName = dev.DLGPServiceName;
                    // A device with an empty main service name is skipped entirely, including its
                    // history name.
                    if ( sName.Length == 0)
                    {
                        continue;
                    }
                    // Each name is added once; the check ignores case.
                    sMsg = NameExist(sName, out bool bExist);
                    if (sMsg.Length > 0)
                    {
                        return AppendRoutine(sMsg);
                    }

                    // A device's history service is looked at whether or not its main service was
                    // newly added, so two devices that share a main service still add both history
                    // services.
                    if ( bExist == false)
                    {
                        m_lstCIMIOService.Add(new CIMIOService(sName));
                    }

                    if (String.IsNullOrEmpty(dev.HistoryDLGPServiceName) == false)
                    {
                        sName = dev.HistoryDLGPServiceName;
                        sMsg = NameExist(sName, out bExist);
                        if (sMsg.Length > 0)
                        {
                            return AppendRoutine(sMsg);
                        }

                        if (bExist == false)
                        {
                            m_lstCIMIOService.Add(new CIMIOService(sName));
                        }
                    }
                }

                //-----------------------------------
                // Now get all the service contents
                //-----------------------------------
                string sFileMsg;
                sMsg = FileFolderUtils.GetSystemFileContent(SystemFileNameEnum.SystemFile_Services, out sFileMsg);
                if (sMsg.Length > 0)
                {
                    return AppendRoutine(sMsg);
                }
                if (sFileMsg.Length == 0)
                {
                    sMsg = AOLLocalization.Properties.Resources.ServicesFileIsEmpty;
                    return AppendRoutine(sMsg);
                }
                // RemoveEmptyEntries drops blank lines; index 0, the first remaining line, is
                // never read as a service.
                string[] sLines = sFileMsg.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);

                //--------------------------------------------------
                // Go through each of m_lstCIMIOService for update
                //--------------------------------------------------
                foreach (CIMIOService svc in m_lstCIMIOService)
                {
                    var sServiceName = svc.Name;
                    // The file is scanned again for every service. Every non-comment line before
                    // the match is parsed, so a parse failure on any of them aborts the whole
                    // load.
                    for (int i = 1; i < sLines.Length; i++)
                    {
                        var sLine = sLines[i].Trim();
                        // Lines whose first non-blank character is "#" are whole-line comments.
                        if (sLine.Length == 0 || sLine.StartsWith("#", StringComparison.InvariantCultureIgnoreCase) == true)
                        {
                            continue;
                        }

                        //-------------------------------
                        // Parse each service line. name, port, comment
                        //-------------------------------
                        sMsg = ParseServiceLine(sLine, out string sWord0, out string sWord1, out string sWord2, out string sWord3);
                        if (sMsg.Length > 0)
                        {
                            return AppendRoutine(sMsg);
                        }

                        //-------------------------------
                        // Match?
                        //-------------------------------
                        if (sServiceName.Equals(sWord0, StringComparison.InvariantCultureIgnoreCase) == false)
                        {
                            // Only the first field identifies the service, and the comparison
                            // ignores case.
                            continue;
                        }

                        //--------------------------------------
                        // Match.
                        //--------------------------------------
                        sMsg = ExtractPort(sWord1, out string sPort);
                        // A matching line with a bad port field fails the whole load rather than
                        // being skipped.
                        if (sMsg.Length > 0)
                        {
                            return AppendRoutine(sMsg);
                        }

                        // Update svc
                        svc.TCPPort = sPort;
                        // sWord2, the text between the port field and "#", is not stored. The
                        // break makes the first matching line win, and services never matched keep
                        // an empty port and comment.
                        svc.Comment = sWord3;
                        break;
                    }
                }
            }
            catch ( Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            return AppendRoutine(sMsg);
        }

        //-------------
        // NameExist
        //-------------
        public static string NameExist(string sNewName, out bool bExistAlready)
        {
            string sMsg = "";

            bExistAlready = false;
            try
            {
                foreach (CIMIOService svc in m_lstCIMIOService)
                {
                    if (sNewName.Equals(svc.Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        bExistAlready = true;
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }

        //---------------
        // RenameService
        //---------------
        /// <summary>
        /// Rename old to New name in m_lstCIMIOService
        /// </summary>
        /// <param name="sOldName"></param>
        /// <param name="sNewName"></param>
        /// <returns></returns>
        public static string RenameService(String sLogicalDeviceNameIn, bool bIsForHist, string sOldName, string sNewName, string sTCPPort, string sComment)
        {
            // Changes only m_lstCIMIOService, never the device objects, after one device's main or
            // history service moves from sOldName to sNewName. sLogicalDeviceNameIn and bIsForHist
            // name the slot being changed, so that slot is not counted as a user of the old name.
            string sMsg = "";
            try
            {
                // Is sNewName already exist?
                sMsg = NameExist(sNewName, out bool bExistAlready);
                if (sMsg.Length > 0)
                {
                    return AppendRoutine(sMsg);
                }

                // Is old name used by other DLs?
                bool bUsedByOthers = false;
                // A blank old name leaves bUsedByOthers false, so no device is checked.
                if (!String.IsNullOrWhiteSpace(sOldName))
                {
                    // Example: devices A (main S1, history H1) and B (main S1). Renaming A's main
                    // from S1 to S2 checks only H1 on A, then finds S1 on B, so S2 is added and S1
                    // kept.
                    foreach (CIMIOLogicalDevice dev in CIMIOLogicalDevice.m_lstCIMIODevice)
                    {
                        string sDevName = dev.Name;
                        string sDLGPSvcName = dev.DLGPServiceName;
                        string sHistSvcName = dev.HistoryDLGPServiceName;
                        // For the device being edited, only its other slot is compared, and
                        // continue skips the general check below. That check would otherwise see
                        // the slot being renamed if it still holds the old name.
                        if (String.Compare(sDevName, sLogicalDeviceNameIn, true) == 0)
                        {
                            // Same Logical Device, only care the other service.
                            if (bIsForHist)
                            {
                                // Check CIMIO DL
                                if (String.Compare(sOldName, sDLGPSvcName, true) != 0)
                                {
                                    continue;
                                }
                                else
                                {
                                    bUsedByOthers = true;
                                    break;
                                }
                            }
                            else
                            {
                                // Check CIMIO History DL
                                if (String.Compare(sOldName, sHistSvcName, true) != 0)
                                {
                                    continue;
                                }
                                else
                                {
                                    bUsedByOthers = true;
                                    break;
                                }
                            }
                        }
                        // Any other device using the old name in either slot keeps the old service
                        // in the list.
                        if ((String.Compare(sOldName, sDLGPSvcName, true) == 0) ||
                            (String.Compare(sOldName, sHistSvcName, true) == 0))
                        {
                            bUsedByOthers = true;
                            break;
                        }
                    }
                }

                //-----------
                // Rename
                //-----------
                if (bExistAlready)
                {
                    // Four outcomes. New present and old unused: the old entry is removed. New
                    // present and old in use: nothing changes. New absent and old in use: a new
                    // entry is added with sTCPPort and sComment. New absent and old unused: the
                    // old entry is renamed in place, keeping its port and comment.
                    if (bUsedByOthers == false)
                    {
                        // old not used by others.
                        // Delete old one.
                        CIMIOService svcOld = null;
                        foreach (CIMIOService svc in m_lstCIMIOService)
                        {
                            // There is no break, so the last matching entry is the one removed;
                            // names are kept distinct, so normally only one entry matches.
                            if (sOldName.Equals(svc.Name, StringComparison.InvariantCultureIgnoreCase))
                            {
                                svcOld = svc;
                            }
                        }
                        if (svcOld != null)
                        {
                            m_lstCIMIOService.Remove(svcOld);
                        }
                    }
                }
                else
                {
                    // New one is not in the list in memory. Must add.
                    if (bUsedByOthers) 
                    { 
                        // add new service and keep old
                        m_lstCIMIOService.Add(new CIMIOService(sNewName, sTCPPort, sComment));
                    }
                    else
                    {
                        // Simple rename
                        foreach (CIMIOService svc in m_lstCIMIOService)
                        {
                            if (sOldName.Equals(svc.Name, StringComparison.InvariantCultureIgnoreCase))
                            {
                                svc.Name = sNewName;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            return AppendRoutine(sMsg);
        }

        //------------------
        // GetServiceByname
        //------------------
        public static CIMIOService GetServiceByname(string sName)
        {
            // Returns null both for no match and for an exception caught during the search.
            string sMsg = "";
            CIMIOService svc = null;

            try
            {
                foreach (CIMIOService aSvc in m_lstCIMIOService)
                {
                    if (sName.Equals(aSvc.Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        svc = aSvc;
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return svc;
        }

        //--------------------
        // CheckPortAndComment
        //--------------------
        public string CheckPortAndComment(string sTcpPort, string sComment)
        {
            string sMsg = "";

            try
            {
                // A null or whitespace comment counts as "", and the stored comment is trimmed
                // too, so "Main link " matches "main link".
                string sComm = String.IsNullOrWhiteSpace(sComment) ? "" : sComment.Trim();
                // Ports compare exactly as strings, so "5001" and "05001" differ. The port is
                // checked first, so only one message comes back even when both differ.
                if (m_TCPPort != sTcpPort)
                {
                    sMsg = string.Format (AOLLocalization.Properties.Resources.PortNumberForServiceIsInconsistent, m_Name);
                }
                else if (m_Comment.Trim().Equals(sComm, StringComparison.InvariantCultureIgnoreCase) == false)
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.CommentForServiceIsInconsistent, m_Name);
                }
            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            return AppendRoutine(sMsg);
        }

        //----------------
        // AppendRoutine
        //----------------
        private static string AppendRoutine(string sMsg, [System.Runtime.CompilerServices.CallerMemberName] string sCaller = "")
        {
            // CallerMemberName supplies the calling method's name, e.g.
            // "Routine=CIMIOService.ExtractPort". Each level adds its own line, so an ExtractPort
            // failure reaching GetServiceInfoFromFile ends with two Routine lines.
            if (sMsg != "")
            {
                sMsg += "\r\nRoutine=" + typeof(CIMIOService).Name + "." + sCaller;
            }

            return sMsg;
        }
    }
}
