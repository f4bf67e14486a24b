/*
 * Provides a COM-visible entry point that prepares variable-list data using an automation object
 * supplied by the caller. AUOffToOn splits a vertical-bar separated argument string, stores a
 * config directory in ConfigUtils, runs one-time loading of the schema and units, then passes the
 * object through ConfigUtils.m_AMApp to GenerateVarListDBForAU. It always releases the object
 * afterwards. Loading reads built-in units, then custom units from the SQL database named by the
 * data-file path. The guard flag belongs to each instance, while the loaded units live in static
 * AppContentBase members.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Data.SqlClient;

namespace WelraRel
{
    /// <summary>
    /// The fixed GUID and the absence of a class interface mean COM clients bind through
    /// ITheAOLComClass and receive events through TheAOLComEvents.
    /// </summary>
    [Guid("66F5D5F1-CE8E-4481-8462-4BB66105B56B")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComSourceInterfacesAttribute(typeof(TheAOLComEvents))]
    public class TheAOLComClass : ITheAOLComClass
    {
        #region public Members =====================================================================================================================
        /// <summary>
        /// Each new instance starts uninitialized, so its first AUOffToOn repeats the loading and
        /// replaces the static project info.
        /// </summary>
        public TheAOLComClass()
        {
            m_Initialized = false;
        }


       
        /// <summary>
        /// Generate Data For AU On Sys off
        /// </summary>
        public string AUOffToOn(object xAUObj, string sInputs)
        {
            string sErrorList = "";
            try
            {
                // The project name is always field 0, and the other fields sit at positions given
                // by ConfigUtils index constants. A string with too few fields throws, and the
                // catch below reports it.
                string[] arrInputs = sInputs.Split(AOLConstants.CharArrayVerticalBar);
                string sProjectName = arrInputs[0];
                string sModelName = arrInputs[ConfigUtils.AUOffOnIdx_ModelName];
                string sOffDirName = arrInputs[ConfigUtils.AUOffOnIdx_OffDir];
                string sOnDirName = arrInputs[ConfigUtils.AUOffOnIdx_OnDir];
                // Builds the static config path as work directory, then modified project name,
                // then "Config", before initialization runs.
                ConfigUtils.AOLSysWorkDirModifiedProjectNameConfig = Path.Combine( arrInputs[ConfigUtils.AUOffOnIdx_AOLSysWorkDir] ,arrInputs[ConfigUtils.AUOffOnIdx_ProjectNameModified] , "Config");
                string sConfigDataFilePathName = arrInputs[ConfigUtils.AUOffOnIdx_ConfigDataFilePathName]; //Includes ds file
                

                // Schema and units are loaded on the first successful call only. A later call with a
                // different project or data file reuses the units from that first call.
                sErrorList = OneTimeInitialization(sProjectName,sConfigDataFilePathName);

                if (sErrorList != "")
                {                  

                    goto FuncExit;
                }

                ICallBackAgent callBackAgent = null;
                // The object is handed over through a shared static field rather than as an
                // argument; "as" leaves the field null when the object is of another type.
                ConfigUtils.m_AMApp = xAUObj as AspenCustomModelerLibrary.AspenUtilities;
                sErrorList = ConfigUtils.GenerateVarListDBForAU(sProjectName,sModelName, sOffDirName, sOnDirName, ref callBackAgent);
                if (sErrorList != "")
                {
                    goto FuncExit;
                }
            }
            catch (Exception ex)
            {
                sErrorList = ex.Message + "\r\n" + ex.StackTrace;
            }

        FuncExit:
            if (ConfigUtils.m_AMApp != null)
            {
                try
                {
                    // Releasing until the count reaches zero drops every runtime wrapper reference
                    // before the field is cleared. Cleanup errors are swallowed so they never
                    // replace the message being returned.
                    while (Marshal.ReleaseComObject(ConfigUtils.m_AMApp) != 0) { }
                    ConfigUtils.m_AMApp = null;
                }
                catch
                {
                }
            }            

            if (sErrorList != "")
            {
                sErrorList += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();                
            }
            return sErrorList;
        }        
        

        #endregion
        #region private Methods     ================================================================================================

        private string OneTimeInitialization(string sProjectName,string sConfigDataFilePathName)
        {
            string sErrorList = "";
            try
            {
                if (!m_Initialized)
                {
                    // The flag is set before the steps run and cleared again if loading fails,
                    // so a retry repeats initialization.
                    m_Initialized = true;

                    // Order matters: the app type and schema come first, and ProjInfo must exist
                    // before its built-in units load and custom units are added to it.
                    AppContentBase.AOLApplicationType = AOLAppTypeEnum.Unknown;

                    AOLSystemHelper.InitializeSchema();

                    AppContentBase.m_TheStaticProjInfo = new ProjInfo();
                    sErrorList = AppContentBase.m_TheStaticProjInfo.LoadBuildInUnits();
                    if (sErrorList != "")
                    {
                        goto FuncExit;
                    }

                    sErrorList = RefreshUnitsInProjInfo(sProjectName,sConfigDataFilePathName);
                    if (sErrorList != "")
                    {
                        goto FuncExit;
                    }
                }
            }
            catch (Exception ex)
            {
                sErrorList = ex.Message + "\r\n" + ex.StackTrace;
            }

        FuncExit:
            if (sErrorList != "")
            {
                m_Initialized = false;
                sErrorList += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();                
            }
            return sErrorList;
        }

        private string RefreshUnitsInProjInfo(string sProjectName, string sConfigDataFilePathName)
        {
            string sErrorList = "";
            DataTable theUnitsTable = null;
            string strConn;
            SqlConnection theConn = null;

            try
            {                

                // The data-file name is checked before any connection is attempted.
                sErrorList = ProjectUtils.CheckDataFileFullName(sConfigDataFilePathName);
                if (sErrorList != "")
                {
                    goto FuncExit;
                }
                strConn = SQLDBUtils.GetConnectionString(sConfigDataFilePathName);
                theConn = new SqlConnection(strConn);
                theConn.Open();

                // strConn is reused to hold the query text, which selects only units marked
                // Removable = 1, ordered by unit type and then by name.
                strConn = "SELECT Units.*, UnitsTypes.* FROM Units INNER JOIN UnitsTypes ON Units.TypeID = UnitsTypes.ID WHERE Units.Removable = 1 ORDER BY UnitsTypes.UnitsType, Units.Name";                

                sErrorList = SQLDBUtils.GetCliRS(theConn, strConn, out theUnitsTable);
                if (sErrorList.Length > 0)
                {
                    goto FuncExit;
                }

                // A null table is treated as success, leaving the custom units unchanged.
                if (theUnitsTable == null)
                {
                    goto FuncExit;
                }

                sErrorList = AppContentBase.m_TheStaticProjInfo.theUnitsGroup.SetCustomUnits(theUnitsTable);
                if (sErrorList.Length > 0)
                {
                    goto FuncExit;
                }

            }
            catch (Exception ex)
            {
                sErrorList = ex.Message + "\r\n" + ex.StackTrace;
            }

        FuncExit:
            SQLDBUtils.CloseDBConnection(ref theConn, false);
            if (sErrorList.Length > 0)
            {
                sErrorList += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorList;
        }




        #endregion
        #region private Variables   ================================================================================================
        private bool m_Initialized;
        #endregion
    }
}
