#region Using directives

using System;
using System.Reflection;
using System.Data;
using System.Data.SqlClient;
using System.IO;

using System.Windows.Forms;
using Microsoft.Win32;

using System.Threading;

#endregion

namespace WelraRel
{
    /// <summary>
    /// Static helpers that guard the run info database with a lock file, attach or detach it on the
    /// SQL server, open its shared connection and write timestamps. Each routine returns an error
    /// text, empty on success, ending with a Routine= line naming the method.
    /// </summary>
    public class RunInfoDBUtils
    {
        /// <summary>
        /// Shared by every caller in the process. It is assigned only by
        /// InitializeRunInfoCNForEngine, and SetTimeStamp polls it until it is open.
        /// </summary>
        public static SqlConnection m_cnRunInfoDBSQL = null;

        private const string m_RunInfoDBLock_txt = "RunInfoDBLock.txt";
        /// <summary>
        /// Built on first read from AppContentBase.ProjectTopDir and then cached, so a later change
        /// of project directory does not move the lock file.
        /// </summary>
        private static string m_RunInfoDBLockFilePathName = "";

        // this flag partially solves the concurrent accessing problem,
        // initially flow pointers might may accessed the db prior to connection is ready.
        // this is especially a problem for engines.
        private static bool m_RunInfoCNReady = false;
        public static string RunInfoDBLockFilePathName
        {
            get
            {
                string sErrAllInOne = "";
                try
                {
                    if (string.IsNullOrEmpty(m_RunInfoDBLockFilePathName))
                    {
                        // If this throws, the field stays empty and the next read tries again.
                        m_RunInfoDBLockFilePathName = Path.Combine(AppContentBase.ProjectTopDir, m_RunInfoDBLock_txt);
                    }
                }
                catch (Exception e)
                {
                    sErrAllInOne = e.Message + "\r\n" + e.StackTrace;
                }
                if (sErrAllInOne != "")
                {
                    sErrAllInOne += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                    throw new Exception(sErrAllInOne);
                }
                return m_RunInfoDBLockFilePathName;
            }
        }

        // routine to set time stamp
        // helper routine
        public static string SetTimeStamp(string sFieldName)
        {
            string sErrAllInOne = "";
            string sResult = "";

            try
            {
                // get current time and convert it to string
                double dOATiny = DateTime.Now.ToOADate();

                // Once the flag is set it never goes back to false, so a connection that is closed
                // later is not waited for again.
                if (m_RunInfoCNReady == false)   // first time it is called, need to wait until cn object is ready
                {
                    // The wait is limited to about 1 second (10 x 100 ms). If the connection is
                    // still not open then, the timestamp call below returns its error.
                    for (int iWait = 0; iWait < 10; iWait++)
                    {
                        // In order not to hugely slow down the engine, there is only 100 ms waiting time.
                        // While 100ms might seen sufficient, sometimes the initial connection still not
                        // ready. Consequently, it can slow down the engins by as much as 1 second. To limit
                        // this to only the initial connection, a flag is set once the connection is ready.
                        Thread.Sleep(100);
                        // Processes pending window messages, so other event handlers can run
                        // inside this wait.
                        Application.DoEvents();
                        if (m_cnRunInfoDBSQL != null && m_cnRunInfoDBSQL.State == ConnectionState.Open)
                        {
                            m_RunInfoCNReady = true;
                            break;
                        }
                    }
                }
                // set timestamp in db (handles also the creation of new timestamp field
                sErrAllInOne = SQLDBUtils.SetGlobalTimeStampByCN(m_cnRunInfoDBSQL, sFieldName, dOATiny);
           }
            catch (Exception e)
            {
                sErrAllInOne = e.Message + "\r\n" + e.StackTrace;
            }
            if (sErrAllInOne.Length > 0)
            {
                sErrAllInOne += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            else if (sResult.Length > 0)
            {
                // sResult is never assigned, so this branch is never taken.
                sErrAllInOne = sResult + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrAllInOne;
        }

        // routine to detach run info database regardless of attach flag
        // used when the run info database is overwritten during importing
        public static string DetachRunInfoDBRegardless(string sProjectTopDir, string sProjectName)
        {
            string sErrAllInOne = "";
            try
            {
                // Uses the caller's directory, not AppContentBase, so it also works on a project
                // that is not the current one.
                string sRunInfoFilePathName = Path.Combine(sProjectTopDir, FileNames.RunInfoDataFileName);
                SQLDBUtils.DetachDBAfterConnectionClosureByProjectNameDataFilePathName(sProjectName, sRunInfoFilePathName);
            }
            catch (Exception e)
            {
                sErrAllInOne = e.Message + "\r\n" + e.StackTrace;
            }
            if (sErrAllInOne != "")
            {
                sErrAllInOne += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrAllInOne;
        }

        // routine to detach run info database conditionally on attached status
        public static string DetachRunInfoDBIfAttached(string sProjectTopDir, string sProjectName,
                                                       out bool bWasLocked, out bool bWasAttached, out bool bSuccessful)
        {
            string sErrAllInOne = "";
            string sResult;
            string sRunInfoFilePathName, sDatabaseName;
            string sLockFilePathName = "";
            bool bLockObtained = false;

            // Starts as locked. Every early exit before the lock check passes leaves it true, so
            // callers treat any failure to get in as "locked".
            bWasLocked = true;   // default setting, locked
            bWasAttached = false;
            bSuccessful = false;

            try
            {
                sLockFilePathName = Path.Combine(sProjectTopDir, m_RunInfoDBLock_txt);
                if (File.Exists(sLockFilePathName))
                {
                    try
                    {
                        FileInfo fi = new FileInfo(sLockFilePathName);
                        // A lock file more than 60 seconds old is taken to be left over and is
                        // removed. A younger one means another process holds the lock, and the
                        // routine exits without detaching.
                        if ((DateTime.Now - fi.CreationTime).TotalSeconds > 60)
                        {
                            try { File.Delete(sLockFilePathName); }
                            catch (Exception) {   // still failed, very unlikely
                                bWasLocked = true;
                                goto EndRoutine;
                            }
                        }
                        else
                        {
                            bWasLocked = true;
                            goto EndRoutine;
                        }
                    }
                    catch (Exception)
                    {
                        bWasLocked = true;
                        goto EndRoutine;
                    }
                }
                // Only reached when there was no lock file, or a stale one was just removed.
                bWasLocked = false;

                // create file
                sResult = FileFolderUtils.PutFileContent(sLockFilePathName, " ");    // empty string causes an IO Error
                if (sResult != "")
                {
                    sErrAllInOne = sResult;
                    goto EndRoutine;
                }
                // From here on, this call owns the lock file and must delete it at EndRoutine.
                bLockObtained = true;

                // check if database is attached or not
                sRunInfoFilePathName = Path.Combine(sProjectTopDir, FileNames.RunInfoDataFileName);
                sResult = SQLDBUtils.GetDBNameByProjectNameDataFileFullName((sProjectName), sRunInfoFilePathName, out sDatabaseName);
                if (sResult != "")
                {
                    sErrAllInOne = sResult;
                    goto EndRoutine;
                }
                sResult = SQLDBUtils.GetDBAttachStatus(sDatabaseName, out bWasAttached);
                if (sResult != "")
                {
                    sErrAllInOne = sResult;
                    goto EndRoutine;
                }
                // If the database was not attached, the routine exits with no error but with
                // bSuccessful still false. Callers must read bWasAttached to tell this case from a
                // failure.
                if (bWasAttached == false)
                {
                    goto EndRoutine;
                }

                // detach database
                SQLDBUtils.DetachDBAfterConnectionClosureByProjectNameDataFilePathName((sProjectName), sRunInfoFilePathName);
                bSuccessful = true;
              }
            catch (Exception e) 
            {
                sErrAllInOne = e.Message + "\r\n" + e.StackTrace;
            }

          // All exits, whether by goto or by falling through, come here. The lock file is removed
          // only if this call created it, so another owner's lock is left alone.
          EndRoutine:
            if (sErrAllInOne != "")
            {
                sErrAllInOne += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }

            // sometimes this delete operation can fail, which is however not a big issue.
            try
            {
                if (bLockObtained && !string.IsNullOrEmpty(sLockFilePathName) && File.Exists(sLockFilePathName))
                {
                    File.Delete(sLockFilePathName);
                }
            }
            catch (Exception) { }

            return sErrAllInOne;
        }

        // routine to attach run info database if not attached yet
        // concurrent operation is a concern here
        public static string AttachRunInfoDBIfNotAttachedYet()
        {
            string sErrAllInOne = "";
            bool bWasAttached;
            string sDatabaseName, sRunInfoFilePathName, sLogFilePathName;
            bool bLockObtained = false;
            bool bCreateRunInfoDB = false;

            try
            {
                sRunInfoFilePathName = Path.Combine(AppContentBase.ProjectTopDir, FileNames.RunInfoDataFileName);
                sLogFilePathName = Path.Combine(AppContentBase.ProjectTopDir, FileNames.RunInfoLogFileName);
                // The database name is resolved before taking the lock, so a failure here leaves
                // no lock file behind.
                sErrAllInOne = SQLDBUtils.GetDBNameByProjectNameDataFileFullName(AppContentBase.ProjectName, sRunInfoFilePathName, out sDatabaseName);
                if (sErrAllInOne != "")
                {
                    goto EndRoutine;
                }

                sErrAllInOne = RunInfoDBUtils.ObtainLock(out bLockObtained);
                if (sErrAllInOne != "")
                {
                    goto EndRoutine;
                }
                if (bLockObtained == false)
                {
                    sErrAllInOne = "Failed to obtain lock.";
                    goto EndRoutine;
                }
                // The flag is set right after the lock is obtained, so any later failure,
                // including an exception from CreateRunInfoDB, still releases the lock at
                // EndRoutine.
                bCreateRunInfoDB  = true;
                SQLDBUtils.CreateRunInfoDB(AppContentBase.ProjectName, AppContentBase.ProjectTopDir);

                sErrAllInOne = SQLDBUtils.GetDBAttachStatus(sDatabaseName, out bWasAttached);
                if (sErrAllInOne != "")
                {
                    goto EndRoutine;
                }
                // Already attached counts as success: no attach is done and no error is returned.
                if (bWasAttached)
                {
                    goto EndRoutine;
                }

                sErrAllInOne = SQLDBUtils.AttachDB(sDatabaseName, sRunInfoFilePathName, sLogFilePathName);
                if (sErrAllInOne != "")
                {
                    goto EndRoutine;
                }
            }
            catch (Exception e)
            {
                sErrAllInOne = e.Message + "\r\n" + e.StackTrace;
            }

        EndRoutine:
            if (bCreateRunInfoDB)
            {
                // The error text from Unlock is dropped, so a failed unlock does not hide the
                // attach result.
                Unlock();
            }
            if (sErrAllInOne != "")
            {
                sErrAllInOne += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrAllInOne;
        }

        // routine to set attached flag 
        public static string SetRunInfoDBAttachedFlag()
        {
            string sErrAllInOne = "";
            try
            {
              AppContentBase.theAOLProject.RunInfoDBAttached = true;
            }
            catch (Exception e)
            {
                sErrAllInOne = e.Message + "\r\n" + e.StackTrace;
            }
            if (sErrAllInOne != "")
            {
                sErrAllInOne += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrAllInOne;
        }

        // Routine to obtain a lock if others not reading the lock
        //  Wait for a certain time (Max of 3600 loops with 50 miliseconds each loop)
        //  If successful every return success and can proceed
        //  otherwise
        //      return failure and issue message
        public static string ObtainLock(out bool bSuccessful)
        {
            string sErrAllInOne = "";
            string sLockFilePathName;
            FileInfo aFileInfo;
            // 3600 tries with 50 ms each gives about 180 seconds of waiting. Because a lock file
            // older than 60 s is taken over first, the timeout is reached only if the file's
            // creation time keeps being reset.
            int MaxIteration = 3600;

            bSuccessful = false;
            try
            {
                sLockFilePathName = RunInfoDBLockFilePathName;

                // if the file is not existed, create it directly
                if (!File.Exists(sLockFilePathName))
                {
                    // Checking for the file and then creating it are two separate steps, so two
                    // processes can both find it missing and both believe they hold the lock.
                    sErrAllInOne = FileFolderUtils.PutFileContent(sLockFilePathName, " ");
                    if (sErrAllInOne != "")
                    {
                        goto EndRoutine;
                    }
                    // return successful
                    bSuccessful = true;
                    goto EndRoutine;
                }

                // if lock has not obtain
                int nIteration = 0;
                while (File.Exists(sLockFilePathName))
                {
                    // 50 msec X MaxIteration
                    nIteration++;

                    // if lock file is created 60 seconds earlier then remove it.
                    // this occurs if engine can't free the lock file itsef.
                    try
                    {
                        aFileInfo = new FileInfo(sLockFilePathName);
                        // A lock older than 60 seconds is treated as left behind by an engine that
                        // did not free it. It is deleted and then recreated for this caller. The
                        // file is deleted first so that its CreationTime is new again.
                        if ((DateTime.Now - aFileInfo.CreationTime).TotalSeconds > 60)
                        {
                            try
                            {
                                File.Delete(sLockFilePathName);
                                sErrAllInOne = FileFolderUtils.PutFileContent(sLockFilePathName, " ");
                                // clear lock file and write a space into it.
                                if (sErrAllInOne != "")
                                {
                                    goto EndRoutine;
                                }
                                bSuccessful = true;
                                goto EndRoutine;
                            }
                            catch (Exception e)
                            {
                                sErrAllInOne = e.Message + "\r\n" + e.StackTrace;
                                goto EndRoutine;
                            }
                        }
                    }
                    catch (Exception) { }   // ignore exception

                    // operation exceeds max iteration, exit with fail
                    if (nIteration >= MaxIteration)
                    {
                        sErrAllInOne = "Maximum waiting time exceeded.";
                        goto EndRoutine;
                    }

                    // 50 msec before checking lock again
                    Thread.Sleep(50);
                }
                // the other holder released the lock, so take it now
                sErrAllInOne = FileFolderUtils.PutFileContent(sLockFilePathName, " ");
                if (sErrAllInOne != "")
                {
                    goto EndRoutine;
                }
                bSuccessful = true;
            }
            catch (Exception e)
            {
                sErrAllInOne = e.Message + "\r\n" + e.StackTrace;
            }

        EndRoutine:
            if (sErrAllInOne != "")
            {
                sErrAllInOne += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrAllInOne;
        }
        //......................................................
        public static string Unlock()
        {
            string sErrAllInOne = "";
            try
            {
                File.Delete(RunInfoDBLockFilePathName);
            }
            catch (Exception e)
            {
                sErrAllInOne = e.Message + "\r\n" + e.StackTrace;
            }
            if (sErrAllInOne != "")
            {
                sErrAllInOne += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrAllInOne;
        }

        // routine to initialize cn
        // both client and engine uses thsi routine
        public static string InitializeRunInfoCN()
        {
            string sErrAllInOne = "";

            try
            {
                // attach it if not attached yet
                sErrAllInOne = AttachRunInfoDBIfNotAttachedYet();
                if (sErrAllInOne != "")
                {
                    goto EndRoutine;
                }

                // create connection
                sErrAllInOne = InitializeRunInfoCNForEngine();
            }
            catch (Exception e)
            {
                sErrAllInOne = e.Message + "\r\n" + e.StackTrace;
            }

        EndRoutine:
            if (sErrAllInOne.Length > 0)
            {
                sErrAllInOne = sErrAllInOne + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrAllInOne;
        }

        // routine to initialize run info connection for engine
        public static string InitializeRunInfoCNForEngine()
        {
            string sErrAllInOne = "";
            string sResult;

            try
            {
                // A bad data file path stops the routine before any connection is made, so
                // m_cnRunInfoDBSQL keeps its earlier value.
                sResult = ProjectUtils.CheckDataFileFullName(AppContentBase.RunInfoDBPathName);
                if (sResult.Length > 0)
                {
                    sErrAllInOne = sResult;
                    goto EndRoutine;
                }
                // Replaces any earlier connection object without closing it.
                m_cnRunInfoDBSQL = new SqlConnection(SQLDBUtils.GetConnectionString(AppContentBase.RunInfoDBPathName));
                m_cnRunInfoDBSQL.Open();
            }
            catch (Exception e)
            {
                sErrAllInOne = e.Message + "\r\n" + e.StackTrace;
            }

        EndRoutine:
            if (sErrAllInOne != "")
            {
                sErrAllInOne = sErrAllInOne + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }

            return sErrAllInOne;
        }

    }
}
