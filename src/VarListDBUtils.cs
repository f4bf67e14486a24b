/*
 * Guards a variable-list database file with a sibling .lck file and opens a SQL connection to it
 * while the lock is held. ConnectToVarListDB checks that the data file exists, calls ObtainLock on
 * the path from DataFilePathNameToLockFilePathName, and then connects through SQLDBUtils.
 * UnlockVarListDB later deletes that same lock file. The lock exists only as a file on disk, so
 * every caller must derive its path the same way. Most methods report failure as returned text
 * that is empty on success and ends with a Routine= line naming the method.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace WelraRel
{
    public class VarListDBUtils
    {
        /// <summary>
        /// Replaces the extension with .lck in the same folder, e.g. Data\VarList.mdf gives
        /// Data\VarList.lck. Unlike the other methods here, it throws on failure with the routine
        /// name appended instead of returning error text.
        /// </summary>
        public static string DataFilePathNameToLockFilePathName(string sFilePathName)
        {
            string sErrorString = "";
            string sLockFilePathName = "";
            try
            {
                string sFileFolder = Path.GetDirectoryName(sFilePathName);
                sLockFilePathName = Path.GetFileNameWithoutExtension(sFilePathName) + ".lck";
                sLockFilePathName = Path.Combine(sFileFolder, sLockFilePathName);
            }
            catch (Exception ex)
            {
                sErrorString = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sErrorString != "")
            {
                sErrorString = sErrorString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorString);
            }
            return sLockFilePathName;
        }

        /// <summary>
        /// Returns empty text only when the data file exists, the lock was taken and SQLDBUtils
        /// reported no error; cn then holds its connection. On an earlier failure cn stays null and
        /// the text says why.
        /// </summary>
        public static string ConnectToVarListDB(string sProjectName, string sVarListDataFilePathName, out bool bLockedSuccessfully, out SqlConnection cn)
        {
            string sErrorString = "";
            bLockedSuccessfully = false;
            cn = null;
            try
            {
                if (!File.Exists(sVarListDataFilePathName))
                {
                    sErrorString = string.Format(AOLLocalization.Properties.Resources.ModelVariableDatabaseDoesNotExistOnServerMachinePleasePerformOfflineToOnlineForThisModelFBBB, sVarListDataFilePathName);
                    goto Finished;
                }
                sErrorString = ObtainLock(DataFilePathNameToLockFilePathName(sVarListDataFilePathName), out bLockedSuccessfully);
                if (sErrorString != "")
                {
                    goto Finished;
                }
                // Both results are checked: the flag tells whether this caller now owns the lock
                // file.
                if (!bLockedSuccessfully)
                {
                    sErrorString = "Failed to obtain lock for variable list database file (" + sVarListDataFilePathName + ").";
                    goto Finished;
                }
                // Runs only once the lock is held. If this step fails, bLockedSuccessfully is
                // still true, so the lock file remains until UnlockVarListDB deletes it.
                sErrorString = SQLDBUtils.ConnectToDBByProjectNameDataFilePathName(sProjectName, sVarListDataFilePathName, out cn);
                if (sErrorString != "")
                {
                    goto Finished;
                }
            }
            catch (Exception ex)
            {
                sErrorString = ex.Message + "\r\n" + ex.StackTrace;
            }
            Finished:
            if (sErrorString != "")
            {
                sErrorString = sErrorString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorString;
        }

        /// <summary>
        /// Creates the lock file at once when it is absent. Otherwise it polls every 50 ms, either
        /// taking over a lock whose creation time is more than 60 seconds old or taking the lock
        /// once the file is gone. Every empty return comes with bSuccessful set to true.
        /// </summary>
        public static string ObtainLock(string sLockFilePathName, out bool bSuccessful)
        {
            string sErrorString = "";
            bSuccessful = false;
            FileInfo fileinfo;
            // This counts loop passes, not seconds: 3600 passes with a 50 ms sleep each is roughly
            // 180 seconds. The limit is reached only if the file keeps looking younger than 60
            // seconds or the age check keeps throwing.
            int iMaxLoopTime = 3600;
            try
            {
                if (File.Exists(sLockFilePathName) == false)
                {
                    sErrorString = FileFolderUtils.PutFileContent(sLockFilePathName, " ");
                    if (sErrorString != "")
                    {
                        goto Finished;
                    }
                    bSuccessful = true;
                    goto Finished;
                }
                int iLoopTime = 0;
                // If the holder deletes the lock, the loop ends and this caller then creates the
                // lock file itself.
                while (File.Exists(sLockFilePathName))
                {
                    iLoopTime = iLoopTime + 1;
                    // Exceptions from reading the file's times are swallowed, so a failed check
                    // costs only one pass of the loop.
                    try
                    {
                        fileinfo = new FileInfo(sLockFilePathName);
                        // Age is taken against local time. For example, a lock created 75 seconds
                        // ago is deleted and recreated here, and this caller then owns it.
                        if ((DateTime.Now - fileinfo.CreationTime).TotalSeconds > 60)
                        {
                            try
                            {
                                File.Delete(sLockFilePathName);
                                sErrorString = FileFolderUtils.PutFileContent(sLockFilePathName, " ");
                                if (sErrorString != "")
                                {
                                    goto Finished;
                                }
                                bSuccessful = true;
                                goto Finished;
                            }
                            catch (Exception ex)
                            {
                                sErrorString = ex.Message + "\r\n" + ex.StackTrace;
                                goto Finished;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    if (iLoopTime >= iMaxLoopTime)
                    {
                        sErrorString = "Maximum waiting time exceeded.";
                        goto Finished;
                    }
                    System.Threading.Thread.Sleep(50);
                }
                sErrorString = FileFolderUtils.PutFileContent(sLockFilePathName, " ");
                if (sErrorString != "")
                {
                    goto Finished;
                }
                bSuccessful = true;
            }
            catch (Exception ex)
            {
                sErrorString = ex.Message + "\r\n" + ex.StackTrace;
            }
        Finished:
            if (sErrorString != "")
            {
                sErrorString = sErrorString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorString;
        }

        /// <summary>
        /// The inner catch swallows every exception, including one from building the path. The
        /// returned text is therefore empty in every case, and a missing lock file is not reported.
        /// </summary>
        public static string UnlockVarListDB(string sVarListDataFilePathName)
        {
            string sErrorString = "";
            try
            {
                try
                {
                    File.Delete(DataFilePathNameToLockFilePathName(sVarListDataFilePathName));
                }
                catch (Exception)
                {
                }
            }
            catch (Exception ex)
            {
                sErrorString = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sErrorString != "")
            {
                sErrorString = sErrorString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorString;
        }
    }
}
