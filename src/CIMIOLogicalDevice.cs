/*
 * Keeps the program's one in-memory list of logical devices, loads it from the logical-devices
 * system file, and offers static lookups and edits on it by name. ExtractDeviceInfoFromFile clears
 * the list and refills it through ParseDeviceLine. ExtractDeviceServiceInfoFromFiles then hands
 * over to CIMIOService, which reads this same list, so the device load has to run first. Name
 * matches ignore case except in RenameDevice, which compares exactly. Most static methods return
 * error text instead of throwing, with empty meaning success and a "Routine=" line appended; their
 * results come back through out parameters or return values.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace WelraRel
{
    /// <summary>
    /// One logical device: its name plus the node and two service names read from one devices-file
    /// line; each string field starts as an empty string in Initialize.
    /// </summary>
    public class CIMIOLogicalDevice
    {
        /// <summary>
        /// Shared by every static method here and read by CIMIOService.GetServiceInfoFromFile; the
        /// loader clears it before refilling, and it is public, so other code can change it
        /// directly.
        /// </summary>
        public static List<CIMIOLogicalDevice> m_lstCIMIODevice = new List<CIMIOLogicalDevice>();

        //------------------------
        // Properties/Attributes
        //------------------------
        private string m_Name;
        private string m_NodeName;
        /// <summary>
        /// Third field of a device line; GetServiceInfoFromFile collects it into the service list,
        /// and an empty value makes that method skip the device.
        /// </summary>
        private string m_DLGPServiceName;
        /// <summary>
        /// Fourth field, which is the whole rest of the line; when empty, no history service is
        /// collected for the device.
        /// </summary>
        private string m_HistoryDLGPServiceName;

        //------
        // Init
        //------
        public CIMIOLogicalDevice(string sName, string sNodeName, string sDLGPServiceName, string sHistoryDLGPServiceName)
        {
            // Initialize runs first so every field starts as an empty string; the assignments then
            // overwrite all four, so a null argument still leaves that field null.
            Initialize();
            m_Name = sName;
            m_NodeName = sNodeName;
            m_DLGPServiceName = sDLGPServiceName;
            m_HistoryDLGPServiceName = sHistoryDLGPServiceName;
        }

        //-------
        // Init
        //-------
        public CIMIOLogicalDevice(string sName)
        {
            // Only the name is set; node and both service names stay empty strings from
            // Initialize, which is the state AddDevice gives a new device.
            Initialize();
            m_Name = sName;
        }

        //------
        // Init
        //------
        private void Initialize()
        {
            // Unlike the static methods, this throws on failure, wrapping the message and routine
            // name in a new exception, because a constructor cannot return error text.
            String sMsg = "";
            try
            {
                m_Name = "";
                m_NodeName = "";
                m_DLGPServiceName = "";
                m_HistoryDLGPServiceName = "";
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
        /// Name of Logical Device
        /// </summary>
        public string Name
        {
            get => m_Name;
            set => m_Name = value;
        }

        /// <summary>
        /// Name of Node
        /// This is not used any more. This is kept for backward compatibility of devices file.
        /// </summary>
        public string NodeName
        {
            get => m_NodeName;
            set => m_NodeName = value;
        }

        /// <summary>
        /// Traffic cop service name for DL
        /// </summary>
        public string DLGPServiceName
        {
            get => m_DLGPServiceName;
            set => m_DLGPServiceName = value;
        }

        /// <summary>
        /// Traffic cop service name for History DL
        /// </summary>
        public string HistoryDLGPServiceName
        {
            get => m_HistoryDLGPServiceName;
            set => m_HistoryDLGPServiceName = value;
        }

        //-------------
        // NameExist
        //-------------
        public static string NameExist(string sNewName, out bool bExistAlready)
        {
            // An empty return means the search ran, and the answer is in bExistAlready; "Dev1" and
            // "DEV1" count as the same name. With an empty list the result is false.
            string sMsg = "";

            bExistAlready = false;
            try
            {
                foreach (CIMIOLogicalDevice dev in m_lstCIMIODevice)
                {
                    if (sNewName.Equals(dev.Name, StringComparison.InvariantCultureIgnoreCase))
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

        //--------------
        // RenameDevice
        //--------------
        public static string RenameDevice(string sOldName, string sNewName)
        {
            string sMsg = "";
            
            try
            {
                foreach (CIMIOLogicalDevice dev in m_lstCIMIODevice)
                {
                    // This match is case-sensitive, so "dev1" does not find "Dev1". Only the first
                    // match is renamed, sNewName is not checked for clashes, and no match still
                    // returns an empty message.
                    if (sOldName.Equals(dev.Name, StringComparison.InvariantCulture))
                    {
                        // Found
                        dev.Name = sNewName;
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

        //--------------
        // DeleteDevice
        //--------------
        public static string DeleteDevice(string sName)
        {
            string sMsg = "";
            // -1 means not found; RemoveAt runs only for a real index, so deleting an unknown name
            // changes nothing and returns an empty message.
            int iFound = -1;

            try
            {
                //-------------
                // Find device
                //-------------
                for ( int i=0; i<m_lstCIMIODevice.Count; i++)
                {
                    if (sName.Equals(m_lstCIMIODevice[i].Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        iFound = i;
                        break;
                    }
                }

                if (iFound >= 0)
                {
                    m_lstCIMIODevice.RemoveAt(iFound);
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

        //-----------------
        // GetDeviceByName
        //-----------------
        public static CIMIOLogicalDevice GetDeviceByName(string sName)
        {
            string sMsg = "";
            // Stays null both when no name matches and when an exception is caught during the
            // search.
            CIMIOLogicalDevice device = null;

            try
            {
                foreach (CIMIOLogicalDevice dev in m_lstCIMIODevice)
                {
                    if (sName.Equals(dev.Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        device = dev;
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

            return device;
        }

        //-----------
        // AddDevice
        //-----------
        public static string AddDevice(string sNewName)
        {
            string sMsg = "";
            bool bExistAlready;

            try
            {
                // NameExist's own error text, if any, becomes this method's result; the duplicate
                // flag is only looked at when that search succeeded.
                sMsg = NameExist(sNewName, out bExistAlready);
                if (sMsg.Length == 0)
                {
                    if (bExistAlready == true)
                    {
                        // A name already present, ignoring case, is refused with a localized
                        // message containing the name.
                        sMsg = string.Format(AOLLocalization.Properties.Resources.DeviceNameAlreadyExists, sNewName);
                    }
                    else
                    {
                        // The new device has only a name; node and service names stay empty until
                        // set through the properties.
                        m_lstCIMIODevice.Add(new CIMIOLogicalDevice(sNewName));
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

        //---------------------------
        // GetTheNextNewDeviceName
        //---------------------------
        public static string GetTheNextNewDeviceName(out string sDefaultDeviceName)
        {
            string sMsg = "";
            int iCnt;
            //-----------------------------------
            // Add next default logical device.
            //-----------------------------------
            bool bOkToUse = true;
            // Candidates are tried as "NewDeviceName", "NewDeviceName1", "NewDeviceName2" and so
            // on; with "NewDeviceName" and "newdevicename1" taken, the result is "NewDeviceName2",
            // since matching ignores case.
            string sName = "NewDeviceName";
            // Set before the try, so the out value holds a name even if the search fails.
            sDefaultDeviceName = sName;
            try
            {
                iCnt = 0;

                // Each device can block at most one candidate, so a free name is found within
                // Count+1 tries. The name is only proposed; nothing is added to the list.
                for (; ; )
                {
                    bOkToUse = true;
                    foreach (CIMIOLogicalDevice line in m_lstCIMIODevice)
                    {
                        if (sDefaultDeviceName.Equals(line.Name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            bOkToUse = false;
                            break;
                        }
                    }

                    if (bOkToUse)
                    {
                        // Found one
                        break;
                    }

                    iCnt++;
                    sDefaultDeviceName = sName + iCnt.ToString();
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

        //--------------------
        // ParseDeviceLine
        //--------------------
        public static string ParseDeviceLine(string sLine, out string sWord0, out string sWord1, out string sWord2, out string sWord3)
        {
            // Splits a device line into up to four fields: three single words, then the trimmed
            // remainder, which may contain spaces. A blank line gives four empty words and no
            // error.
            string sMsg = "";

            sWord0 = "";
            sWord1 = "";
            sWord2 = "";
            sWord3 = "";

            try
            {
                string sX = sLine.Trim();
                if (sX.Length == 0)
                {
                    return sMsg;
                }

                sMsg = StringUtils.GetRemoveFirstWord(ref sX, out sWord0);
                // Each call hands back one word and updates sX; once sX is empty, parsing stops
                // with an empty message, so "Dev1 Node1" yields two words and empty service names.
                if (sMsg.Length > 0 || sX.Length == 0)
                {
                    return AppendRoutine(sMsg);
                }

                sMsg = StringUtils.GetRemoveFirstWord(ref sX, out sWord1);
                if (sMsg.Length > 0 || sX.Length == 0)
                {
                    return AppendRoutine(sMsg);
                }

                sMsg = StringUtils.GetRemoveFirstWord(ref sX, out sWord2);
                if (sMsg.Length > 0 || sX.Length == 0)
                {
                    return AppendRoutine(sMsg);
                }

                sWord3 = sX.Trim();
            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            return AppendRoutine(sMsg);
        }

        //------------------------
        // ExtractDeviceInfoFromFile
        //------------------------
        public static string ExtractDeviceInfoFromFile()
        {
            string sMsg = "";

            try
            {
                // The list is emptied first, so after an error return below it holds only the
                // devices read up to that point.
                m_lstCIMIODevice.Clear();

                //---------------------------------------
                // Read all the lines in the Devices file
                //---------------------------------------
                string sFileMsg;
                sMsg = FileFolderUtils.GetSystemFileContent(SystemFileNameEnum.SystemFile_CIMIO_Logical_Devices, out sFileMsg);
                if (sMsg.Length > 0)
                {
                    return AppendRoutine(sMsg);
                }
                // An empty file counts as an error, not as an empty device list.
                if (sFileMsg.Length == 0)
                {
                    sMsg = AOLLocalization.Properties.Resources.Cimio_logical_devicesDefIsEmpty;
                    return AppendRoutine(sMsg);
                }
                // RemoveEmptyEntries drops blank lines, so index 0 is the first non-blank line,
                // and the loop starting at 1 never reads that line as a device.
                string[] sLines = sFileMsg.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);

                //-----------------------------
                // Parse lines to set each dev
                //-----------------------------
                for (int i = 1; i < sLines.Length; i++)
                {
                    var  sLine = sLines[i].Trim();
                    if (sLine.Length == 0)
                    {
                        continue;
                    }

                    // A parse error stops the whole load. The returned text then carries two
                    // Routine lines, one from ParseDeviceLine and one from this method.
                    sMsg = ParseDeviceLine(sLine, out string sWord0, out string sWord1, out string sWord2, out string sWord3);
                    if (sMsg.Length > 0)
                    {
                        return AppendRoutine(sMsg);
                    }
                    sMsg = NameExist(sWord0, out bool bExistAlready);
                    if (sMsg.Length > 0)
                    {
                        return AppendRoutine(sMsg);
                    }

                    // Only the first line with a given name, compared without case, is kept; later
                    // duplicates are dropped silently.
                    if (bExistAlready == false)
                    {
                        m_lstCIMIODevice.Add(new CIMIOLogicalDevice(sWord0, sWord1, sWord2, sWord3));
                    }
                }
            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            return AppendRoutine(sMsg);
        }

        //--------------------------------------
        // ExtractDeviceServiceInfoFromFiles
        //--------------------------------------
        public static string ExtractDeviceServiceInfoFromFiles()
        {
            string sMsg = "";

            try
            {
                // The service list is built from the devices just loaded, and a device-load error
                // skips the service load entirely.
                sMsg = ExtractDeviceInfoFromFile();
                if (sMsg.Length == 0)
                {
                    sMsg = CIMIOService.GetServiceInfoFromFile();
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
            // CallerMemberName supplies the calling method's name, so a failure in ParseDeviceLine
            // ends with "Routine=CIMIOLogicalDevice.ParseDeviceLine". An empty message stays
            // empty, so success is never turned into an error.
            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + typeof(CIMIOLogicalDevice).Name + "." + sCaller;
            }

            return sMsg;
        }
    }
}
