/*
 * Writes text messages to log files and to a shared UI message queue. Each log family (engine log,
 * engine list-IO, data-server log, data-server list-IO, plant-data log) has its own static lock
 * object, and a family's append and size-check methods take the same lock, so a rotation cannot
 * rename a file while another thread is appending to it. A rotation deletes any existing ".bak"
 * file, renames the live file to ".bak" and lets the next append create a fresh file. The general
 * LogMessage picks the locked writer from the path's ending. Most methods catch every exception
 * and build an error text that is neither returned nor rethrown, so their callers never see a
 * failure; WriteEngineLog and GetAllMessagesForDataServerUI return that text, and
 * LogProcessDataMessage rethrows it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using AOLLocalization.Properties;

namespace WelraRel
{
    /// <summary>
    /// All members are static, so the lock objects and the queue they guard are shared by every
    /// thread in the process.
    /// </summary>
    public class MessageUtils
    {
        //
        // checking and removing old files
        //
        public static void CheckFileSize(string sFilePathName, int iMaxLogFileSize)
        {
            // An empty string means "no error"; the catch below fills it, and the length check
            // after the try is the only test for failure.
            string sErrMsg = "";

            try
            {
                // A missing file is left alone; the next append creates it, so there is nothing to
                // rotate.
                if (File.Exists(sFilePathName))
                {
                    FileInfo fi = new FileInfo(sFilePathName);

                    // Rotation happens only when the file is strictly larger than a positive
                    // limit: with a limit of 1000, a 1500-byte file is rotated and a 1000-byte
                    // file is not, and a limit of 0 or less turns rotation off. No lock is taken
                    // here, unlike the per-family Check methods below.
                    if (fi.Length > iMaxLogFileSize && iMaxLogFileSize > 0)
                    {
                        //
                        // if exists ..\Data\PlantDataLog.log.bak, remove it
                        //
                        string sFilePathName_bak = sFilePathName + ".bak";
                        // File.Move fails when the target exists, so the old backup must go first;
                        // only one generation of backup is kept.
                        if (File.Exists(sFilePathName_bak))
                        {
                            File.Delete(sFilePathName_bak);
                        }

                        //
                        // move the current PlantDataLog.log to PlantDataLog.log.bak
                        // then create a new PlantDataLog.log
                        //
                        File.Move(sFilePathName, sFilePathName_bak);

                        // After the move the live path no longer exists, so the note below becomes
                        // the first line of a new file that points readers to the backup.
                        if (iMaxLogFileSize > 0)
                        {
                            string sMessage = String.Format(Resources.MaximumLogFileSizeBytesExceeded, iMaxLogFileSize.ToString()) + "\r\n" +
                                              String.Format(Resources.OldContentHasBeenFoundIn, sFilePathName_bak);
                            // The note goes through the two-argument LogMessage, so it has no
                            // timestamp, and if the path ends with a known log suffix it takes
                            // that family's lock.
                            MessageUtils.LogMessage(sFilePathName, sMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure (file in use, access denied, a bad path) ends up here; a rotation
                // can be left half done, for example with the backup deleted but the move not
                // made.
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                // Adds the routine name, for example "MessageUtils.Void
                // CheckFileSize(System.String, Int32)", built by reflection from the running
                // method. The text stays in this local and is discarded when the method returns.
                sErrMsg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
        }

        /// <summary>
        /// Appends one line with no timestamp; it is a thin wrapper over the three-argument
        /// overload.
        /// </summary>
        public static void LogMessage(string sFilePathName, string sMessage)
        {
            string sErrMsg = "";

            try
            {
                // The inner overload catches its own exceptions, so this catch only sees failures
                // raised before that overload starts running.
                LogMessage(sFilePathName, sMessage, false);
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
        }

        /// <summary>
        /// Routes by the path's ending, compared without regard to case, so appends to the engine,
        /// data-server and list-IO logs hold the same lock as those files' rotation methods. The
        /// endings are tested in a fixed order and the first match wins; any other path is appended
        /// to without a lock.
        /// </summary>
        public static void LogMessage(string sFilePathName, string sMessage, bool bAddTimeStamp)
        {
            string sErrMsg = "";

            try
            {
                // A null path throws here and is caught below, so nothing is written.
                if (sFilePathName.EndsWith(FileNames.Separator_EngineLog_Log, StringComparison.InvariantCultureIgnoreCase))
                {
                    LogMessageToEngineLog(sFilePathName, sMessage, bAddTimeStamp);
                }
                else if (sFilePathName.EndsWith(FileNames.Separator_SsdLog_Log, StringComparison.InvariantCultureIgnoreCase))
                {
                    LogMessageToSSDLog(sFilePathName, sMessage, bAddTimeStamp);
                }
                else if (sFilePathName.EndsWith(FileNames.Separator_SSDLstIO_Log, StringComparison.InvariantCultureIgnoreCase))
                {
                    LogMessageToSSDLstIO(sFilePathName, sMessage, bAddTimeStamp);
                }
                else if (sFilePathName.EndsWith(FileNames.Separator_EngLstIO_Log, StringComparison.InvariantCultureIgnoreCase))
                {
                    LogMessageToEngLstIO(sFilePathName, sMessage, bAddTimeStamp);
                }
                else
                {
                    // Fallback for files outside the four locked families, such as the service log
                    // and the executable log. Concurrent callers writing to the same file are not
                    // serialized here.
                    string sTmp;
                    if (bAddTimeStamp)
                    {
                        sTmp = AOLTime.AOLTimeStampInUICulture() + " " + sMessage + "\r\n";
                    }
                    else
                    {
                        sTmp = sMessage + "\r\n";
                    }
                    // AppendAllText creates the file if it does not exist, which is how a new file
                    // appears after a rotation.
                    File.AppendAllText(sFilePathName, sTmp, AOLConstants.EncodingForLogFile);
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
        }
        //
        // region to handle engine parallel case
        //
        private static object m_EngineLogLockObj = new object();

        /// <summary>
        /// Rotation for the engine log, serialized with all engine-log writes through
        /// m_EngineLogLockObj. When bOneRTOModelOnly is set and the path is the engine log, the
        /// size limit is ignored and bUpdateAPEOEngLog alone decides whether the file is rotated.
        /// </summary>
        public static void CheckEngineLogSize(string sFilePathName, int iMaxLogFileSize,
                                              bool bOneRTOModelOnly, bool bUpdateAPEOEngLog)
        {
            // The same lock object guards LogMessageToEngineLog and WriteEngineLog, so no append
            // can land between the delete and the move.
            lock (m_EngineLogLockObj)
            {
                string sErrMsg = "";

                try
                {
                    bool bCheckLog = false;
                    // Both conditions are needed. For example, bOneRTOModelOnly true with a path
                    // that is not the engine log still falls through to the size-based branch
                    // below.
                    if (bOneRTOModelOnly &&
                        sFilePathName.EndsWith(FileNames.Separator_EngineLog_Log, StringComparison.InvariantCultureIgnoreCase))
                    {
                        bCheckLog = true;
                    }

                    if (bCheckLog)
                    {
                        // With bUpdateAPEOEngLog false this branch does nothing at all, even for
                        // an oversized file.
                        if (bUpdateAPEOEngLog)
                        {
                            string sFilePathName_bak = sFilePathName + ".bak";
                            if (File.Exists(sFilePathName_bak))
                            {
                                File.Delete(sFilePathName_bak);
                            }

                            // The rename here does not check size or existence; if the live file
                            // is missing, File.Move throws and the exception is caught below.
                            // Unlike the size branch, no note is written into the new file.
                            File.Move(sFilePathName, sFilePathName_bak);
                        }
                    }
                    else
                    {
                        // Same size rule as CheckFileSize: the file must exist and be strictly
                        // larger than a positive limit.
                        if (File.Exists(sFilePathName))
                        {
                            FileInfo fi = new FileInfo(sFilePathName);

                            // Example: with a limit of 2048 and a 4096-byte file, the file is
                            // rotated and a note is started in a new file.
                            if (fi.Length > iMaxLogFileSize && iMaxLogFileSize > 0)
                            {
                                //
                                // if exists ..\Data\APOEngLog.log.bak, remove it
                                //
                                string sFilePathName_bak = sFilePathName + ".bak";
                                if (File.Exists(sFilePathName_bak))
                                {
                                    File.Delete(sFilePathName_bak);
                                }

                                //
                                // move the current APOCnsEng.log to APOCnsEng.log.bak
                                // then create a new APOCnsEng.log
                                //
                                File.Move(sFilePathName, sFilePathName_bak);

                                //
                                // add a message in the new APOCnsEng.log
                                //
                                if (iMaxLogFileSize > 0)
                                {
                                    string sMessage = String.Format(Resources.MaximumLogFileSizeBytesExceeded, iMaxLogFileSize.ToString()) + "\r\n" +
                                                      String.Format(Resources.OldContentHasBeenFoundIn, sFilePathName_bak);
                                    // The note is written straight to the file with a timestamp
                                    // followed by two spaces, not through LogMessageToEngineLog;
                                    // the lock is already held, so nothing can interleave.
                                    File.AppendAllText(sFilePathName, AOLTime.AOLTimeStampInUICulture() + "  " + sMessage + "\r\n",
                                                       AOLConstants.EncodingForLogFile);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
                }

                if (sErrMsg.Length > 0)
                {
                    sErrMsg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                }
            } // lock(m_EngineLogLockObj)
        }
        /// <summary>
        /// Two-argument form that writes without a timestamp.
        /// </summary>
        public static void LogMessageToEngineLog(string sEngineLogPathName, string sMessage)
        {
            LogMessageToEngineLog(sEngineLogPathName, sMessage, false);
        }

        /// <summary>
        /// Appends one line under the engine-log lock. It is also reached from LogMessage,
        /// LogMessageToPDLog and LogProcessDataMessage, and is called again from WriteEngineLog
        /// while that lock is already held.
        /// </summary>
        public static void LogMessageToEngineLog(string sFilePathName, string sMessage, bool bAddTimeStamp)
        {
            // C# lock is re-entrant on the same thread, so the nested call from WriteEngineLog's
            // error path does not deadlock.
            lock (m_EngineLogLockObj)
            {
                string sErrMsg = "";

                try
                {
                    string sTmp;
                    if (bAddTimeStamp)
                    {
                        sTmp = AOLTime.AOLTimeStampInUICulture() + " " + sMessage + "\r\n";
                    }
                    else
                    {
                        sTmp = sMessage + "\r\n";
                    }
                    // With a timestamp the line is the timestamp, one space, the message and CRLF;
                    // without one it is just the message and CRLF.
                    File.AppendAllText(sFilePathName, sTmp, AOLConstants.EncodingForLogFile);
                }
                catch (Exception ex)
                {
                    sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
                }

                if (sErrMsg.Length > 0)
                {
                    sErrMsg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                }
            } // lock(m_EngineLogLockObj)
        }

        /// <summary>
        /// Rotates the engine log if needed and then appends sMessage with a timestamp, all under
        /// one lock. It returns an empty string on success or the error text with the routine name
        /// on failure.
        /// </summary>
        public static string WriteEngineLog(string sMessage, string sEngineLogFilePathName, int iMaxLogFileSize)
        {
            string sErrMsg = "";

            // The check, the rename, the note and the append all run inside one lock, so another
            // thread's append cannot go into the file after it has been renamed to the backup.
            lock (m_EngineLogLockObj)
            {
                try
                {
                    // Unlike CheckEngineLogSize there is no one-model override; only the size rule
                    // applies.
                    if (File.Exists(sEngineLogFilePathName))
                    {
                        FileInfo fiFileInfo = new FileInfo(sEngineLogFilePathName);

                        if (fiFileInfo.Length > iMaxLogFileSize && iMaxLogFileSize > 0)
                        {
                            //
                            // if exists ..\Data\APOEngLog.log.bak, remove it
                            //
                            string sFilePathName_bak = sEngineLogFilePathName + ".bak";
                            if (File.Exists(sFilePathName_bak))
                            {
                                File.Delete(sFilePathName_bak);
                            }

                            //
                            // move the current APOCnsEng.log to APOCnsEng.log.bak
                            // then create a new APOCnsEng.log
                            //
                            File.Move(sEngineLogFilePathName, sFilePathName_bak);

                            //
                            // add a message in the new APOCnsEng.log
                            //
                            if (iMaxLogFileSize > 0)
                            {
                                string sMsg = String.Format(Resources.MaximumLogFileSizeBytesExceeded, iMaxLogFileSize.ToString()) + "\r\n" +
                                              String.Format(Resources.OldContentHasBeenFoundIn, sFilePathName_bak);
                                File.AppendAllText(sEngineLogFilePathName, AOLTime.AOLTimeStampInUICulture() + "  " + sMsg + "\r\n",
                                                   AOLConstants.EncodingForLogFile);
                            }
                        }
                    }

                    // This append runs whether or not a rotation happened, so after a rotation the
                    // new file holds the note line followed by this message.
                    File.AppendAllText(sEngineLogFilePathName, AOLTime.AOLTimeStampInUICulture() + "  " + sMessage + "\r\n", AOLConstants.EncodingForLogFile);
                }
                catch (Exception ex)
                {
                    sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
                }

                // Only this method writes its own failure into the target log. If the log itself
                // cannot be written, that second append fails too and is swallowed inside
                // LogMessageToEngineLog.
                if (sErrMsg.Length > 0)
                {
                    sErrMsg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                    LogMessageToEngineLog(sEngineLogFilePathName, sErrMsg);
                }
            } // lock(m_EngineLogLockObj)

            // The error text is read after the lock is released; it is a local string, so no
            // shared state is touched.
            return sErrMsg;
        }
        //
        // region to handle engine parallel case
        //
        private static object m_EngLstIOLockObj = new object();

        /// <summary>
        /// Two-argument form that writes without a timestamp.
        /// </summary>
        public static void LogMessageToEngLstIO(string sEngineLogPathName, string sMessage)
        {
            LogMessageToEngLstIO(sEngineLogPathName, sMessage, false);
        }

        /// <summary>
        /// Appends one line to the engine list-IO log under m_EngLstIOLockObj, which is shared only
        /// with CheckEngLstIOSize.
        /// </summary>
        public static void LogMessageToEngLstIO(string sFilePathName, string sMessage, bool bAddTimeStamp)
        {
            // This lock is separate from the engine-log lock, so engine-log and list-IO writes do
            // not block each other.
            lock (m_EngLstIOLockObj)
            {
                string sErrMsg = "";

                try
                {
                    string sTmp;
                    if (bAddTimeStamp)
                    {
                        sTmp = AOLTime.AOLTimeStampInUICulture() + " " + sMessage + "\r\n";
                    }
                    else
                    {
                        sTmp = sMessage + "\r\n";
                    }
                    File.AppendAllText(sFilePathName, sTmp, AOLConstants.EncodingForLogFile);
                }
                catch (Exception ex)
                {
                    sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
                }

                if (sErrMsg.Length > 0)
                {
                    sErrMsg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                }
            } // lock(m_EngLstIOLockObj)
        }

        /// <summary>
        /// Rotates the engine list-IO log by the same size rule and writes a timestamped note into
        /// the new file, all under the list-IO lock.
        /// </summary>
        public static void CheckEngLstIOSize(string sFilePathName, int iMaxLogFileSize)
        {
            lock (m_EngLstIOLockObj)
            {
                string sErrMsg = "";

                try
                {
                    if (File.Exists(sFilePathName))
                    {
                        FileInfo fi = new FileInfo(sFilePathName);

                        // A limit of 0 or less turns rotation off, so the file can grow without
                        // bound.
                        if (fi.Length > iMaxLogFileSize && iMaxLogFileSize > 0)
                        {
                            //
                            // if exists ..\Data\APOSEngLstIO.log.bak, remove it
                            //
                            string sFilePathName_bak = sFilePathName + ".bak";
                            if (File.Exists(sFilePathName_bak))
                            {
                                File.Delete(sFilePathName_bak);
                            }

                            //
                            // move the current APOSEngLstIO.log to APOSEngLstIO.log.bak
                            // then create a new APOSEngLstIO.log
                            //
                            File.Move(sFilePathName, sFilePathName_bak);

                            //
                            // add a message in the new APOSEngLstIO.log
                            //
                            if (iMaxLogFileSize > 0)
                            {
                                string sTmp = String.Format(Resources.MaximumLogFileSizeBytesExceeded, iMaxLogFileSize.ToString()) + "\r\n" +
                                              String.Format(Resources.OldContentHasBeenFoundIn, sFilePathName_bak);
                                // The note uses a timestamp followed by two spaces, unlike the
                                // single space used by the timestamped append methods.
                                File.AppendAllText(sFilePathName, AOLTime.AOLTimeStampInUICulture() + "  " + sTmp + "\r\n",
                                                   AOLConstants.EncodingForLogFile);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
                }

                if (sErrMsg.Length > 0)
                {
                    sErrMsg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                }
            } // lock(m_EngLstIOLockObj)
        }
        //
        // region to handle SS parallel case
        //
        private static object m_SSDLogLockObj = new object();

        /// <summary>
        /// Two-argument form that writes without a timestamp; LogProcessDataMessage uses this form.
        /// </summary>
        public static void LogMessageToSSDLog(string sSSDLogPathName, string sMessage)
        {
            LogMessageToSSDLog(sSSDLogPathName, sMessage, false);
        }

        /// <summary>
        /// Appends one line to the data-server log under m_SSDLogLockObj, which also guards
        /// CheckSSDLogSize and DeleteSSDLog.
        /// </summary>
        public static void LogMessageToSSDLog(string sFilePathName, string sMessage, bool bAddTimeStamp)
        {
            lock (m_SSDLogLockObj)
            {
                string sErrMsg = "";

                try
                {
                    string sTmp;
                    if (bAddTimeStamp)
                    {
                        sTmp = AOLTime.AOLTimeStampInUICulture() + " " + sMessage + "\r\n";
                    }
                    else
                    {
                        sTmp = sMessage + "\r\n";
                    }
                    File.AppendAllText(sFilePathName, sTmp, AOLConstants.EncodingForLogFile);
                }
                catch (Exception ex)
                {
                    sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
                }

                if (sErrMsg.Length > 0)
                {
                    sErrMsg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                }
            } // lock(m_SSDLogLockObj)
        }

        /// <summary>
        /// Rotates the data-server log by the size rule but writes no note, so the new file starts
        /// with the next logged message.
        /// </summary>
        public static void CheckSSDLogSize(string sFilePathName, int iMaxLogFileSize)
        {
            lock (m_SSDLogLockObj)
            {
                string sErrMsg = "";

                try
                {
                    if (File.Exists(sFilePathName))
                    {
                        FileInfo fi = new FileInfo(sFilePathName);

                        // Example: with a limit of 500 and a 501-byte file, the file is rotated;
                        // with a 500-byte file nothing happens.
                        if (fi.Length > iMaxLogFileSize && iMaxLogFileSize > 0)
                        {
                            //
                            // if exists ..\Data\APOSSDServerLog.log.bak, remove it
                            //
                            string sFilePathName_bak = sFilePathName + ".bak";
                            if (File.Exists(sFilePathName_bak))
                            {
                                File.Delete(sFilePathName_bak);
                            }

                            //
                            // move the current APOSSDServerLog.log to APOSSDServerLog.log.bak
                            // then create a new APOSSDServerLog.log
                            //
                            File.Move(sFilePathName, sFilePathName_bak);
                        }
                    }
                }
                catch (Exception ex)
                {
                    sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
                }

                if (sErrMsg.Length > 0)
                {
                    sErrMsg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                }
            } // lock(m_SSDLogLockObj)
        }

        /// <summary>
        /// Deletes the data-server log under the same lock as its writers, so a concurrent append
        /// either runs before the delete or creates a new file after it.
        /// </summary>
        public static void DeleteSSDLog(string sFilePathName)
        {
            lock (m_SSDLogLockObj)
            {
                string sErrMsg = "";

                try
                {
                    // The existence check keeps the missing-file case silent; File.Delete does not
                    // throw for a missing file anyway, but a directory or locked-file error still
                    // lands in the catch.
                    if (File.Exists(sFilePathName))
                    {
                        File.Delete(sFilePathName);
                    }
                }
                catch (Exception ex)
                {
                    sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
                }

                if (sErrMsg.Length > 0)
                {
                    sErrMsg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                }
            } // lock(m_SSDLogLockObj)
        }
        //
        // region to handle SS parallel case
        //
        private static object m_SSDLstIOLockObj = new object();

        /// <summary>
        /// Two-argument form that writes without a timestamp.
        /// </summary>
        public static void LogMessageToSSDLstIO(string sFilePathName, string sMessage)
        {
            LogMessageToSSDLstIO(sFilePathName, sMessage, false);
        }

        /// <summary>
        /// Appends one line to the data-server list-IO log under m_SSDLstIOLockObj, which is shared
        /// only with CheckSSDLstIOSize.
        /// </summary>
        public static void LogMessageToSSDLstIO(string sFilePathName, string sMessage, bool bAddTimeStamp)
        {
            lock (m_SSDLstIOLockObj)
            {
                string sErrMsg = "";

                try
                {
                    string sTmp;
                    if (bAddTimeStamp)
                    {
                        sTmp = AOLTime.AOLTimeStampInUICulture() + " " + sMessage + "\r\n";
                    }
                    else
                    {
                        sTmp = sMessage + "\r\n";
                    }
                    File.AppendAllText(sFilePathName, sTmp, AOLConstants.EncodingForLogFile);
                }
                catch (Exception ex)
                {
                    sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
                }
                
                if (sErrMsg.Length > 0)
                {
                    sErrMsg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                }
            } // lock(m_SSDLstIOLockObj)
        }

        /// <summary>
        /// Rotates the data-server list-IO log by the size rule under its own lock, with no note
        /// written into the new file.
        /// </summary>
        public static void CheckSSDLstIOSize(string sFilePathName, int iMaxLogFileSize)
        {
            lock (m_SSDLstIOLockObj)
            {
                string sErrMsg = "";

                try
                {
                    if (File.Exists(sFilePathName))
                    {
                        FileInfo fi = new FileInfo(sFilePathName);

                        // Both a positive limit and a strictly larger size are required before the
                        // backup is replaced.
                        if (fi.Length > iMaxLogFileSize && iMaxLogFileSize > 0)
                        {
                            //
                            // if a backup file exists, remove it
                            //
                            string sFilePathName_bak = sFilePathName + ".bak";
                            if (File.Exists(sFilePathName_bak))
                            {
                                File.Delete(sFilePathName_bak);
                            }

                            //
                            // move the current log to its backup file
                            //
                            File.Move(sFilePathName, sFilePathName_bak);
                        }
                    }
                }
                catch (Exception ex)
                {
                    sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
                }

                if (sErrMsg.Length > 0)
                {
                    sErrMsg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                }
            } // lock(m_SSDLstIOLockObj)
        }

        /////////////////////////////////
        // Logs msg to app's unique log file
        /////////////////////////////////
        public static void LogMessageToExeLog(string sMessage)
        {
            // The log file is "<assembly name>.log" in AppContentBase.AOLSysWorkDir, and every
            // line is timestamped. It has no size check, so this file is never rotated.
            string sErrMsg = "";

            try
            {
                // The log name comes from the assembly that holds this code, not from the entry
                // executable. For example, code at C:\bin\WelraRel.dll would log to WelraRel.log
                // in the work directory.
                string sExeFileWithoutExt = Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().Location);
                // The path goes through LogMessage's suffix routing; an assembly whose name
                // matched one of the locked log endings would be routed to that family's writer.
                LogMessage(Path.Combine(AppContentBase.AOLSysWorkDir, sExeFileWithoutExt + ".log"), sMessage, true);
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
        }
        //
        // Used in the service executable
        //
        public static void LogServiceMessage(string sMessage)
        {
            // Writes a timestamped line to the service log after checking the size, so each call
            // can first rotate the file against AOLConstants.m_ServiceLogFileSizeLimit.
            string sErrMsg = "";

            try
            {
                // The path is fetched on every call, so any change it reports takes effect on the
                // next message.
                string sFilePathName = FileFolderUtils.GetServiceLogFilePathName();

                //
                // make sure current log file size doesn't exceed limit
                //
                CheckFileSize(sFilePathName, AOLConstants.m_ServiceLogFileSizeLimit);

                // The size check and this append are two separate steps with no lock held around
                // both, so a concurrent caller can append between them.
                LogMessage(sFilePathName, sMessage, true);
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
        }
        //
        // region to handle CCS parallel case
        //
        private static object m_PDLogLockObj = new object();

        /// <summary>
        /// Two-argument form with no callback agent and a timestamp; the three-argument form below
        /// does the opposite and writes without a timestamp.
        /// </summary>
        public static void LogMessageToPDLog(string sLogFilePathName, string sMessage)
        {
            LogMessageToPDLog(sLogFilePathName, sMessage, null, true);
        }

        /// <summary>
        /// Passing a callback agent sends the message back through it instead of writing any file,
        /// and the timestamp flag is false.
        /// </summary>
        public static void LogMessageToPDLog(string sLogFilePathName, string sMessage, ICallBackAgent xCallBackAgent)
        {
            LogMessageToPDLog(sLogFilePathName, sMessage, xCallBackAgent, false);
        }

        /// <summary>
        /// Holds m_PDLogLockObj for the whole call. Targets are chosen in a fixed order: a callback
        /// agent wins, then the application type decides between the engine log, the data-server
        /// log and a plain append.
        /// </summary>
        public static void LogMessageToPDLog(string sFilePathName, string sMessage, ICallBackAgent xCallBackAgent, bool bAddTimeStamp)
        {
            // In the engine and data-server branches the engine or SSD lock is taken while this
            // lock is held, which fixes the nesting order PD-then-engine and PD-then-SSD.
            lock (m_PDLogLockObj)
            {
                string sErrMsg = "";

                try
                {
                    string sTmp;
                    // sTmp is used only by the plain-append branch; the other branches get the raw
                    // message.
                    if (bAddTimeStamp)
                    {
                        sTmp = AOLTime.AOLTimeStampInUICulture() + " " + sMessage + "\r\n";
                    }
                    else
                    {
                        sTmp = sMessage + "\r\n";
                    }

                    // The callback path sends sMessage without a timestamp or CRLF, whatever
                    // bAddTimeStamp says.
                    if (xCallBackAgent != null)
                    {
                        CallBackAgent.SendMessageBack(xCallBackAgent, sMessage);
                    }
                    else if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.EngineApp)
                    {
                        // The engine and data-server writers add their own timestamp and CRLF from
                        // the flag that is passed down, so the line is not timestamped twice.
                        LogMessageToEngineLog(sFilePathName, sMessage, bAddTimeStamp);
                    }
                    else if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.DataServerApp)
                    {
                        LogMessageToSSDLog(sFilePathName, sMessage, bAddTimeStamp);
                    }
                    else
                    {
                        // Reached for any other application type, writing directly to
                        // sFilePathName.
                        File.AppendAllText(sFilePathName, sTmp, AOLConstants.EncodingForLogFile);
                    }
                }
                catch (Exception ex)
                {
                    sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
                }

                if (sErrMsg.Length > 0)
                {
                    sErrMsg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                }
            } // lock(m_PDLogLockObj)
        }

        /////////////////////////////////////////
        // Old type of log message
        //
        // sMethodName needs to be e.g. method name
        // Retained because of amount of dependency
        /////////////////////////////////////////
        public static void LogProcessDataMessage(string sMethodName, string sMessage)
        {
            // Logging here is controlled by application state rather than by the caller: nothing
            // is written unless AppContentBase.m_DebugPrintLevel is at least 10.
            string sErrMsg = String.Empty;

            try
            {
                // Example: at debug level 9 the call returns at once without writing; at level 10
                // or higher the message is routed by application type.
                if (AppContentBase.m_DebugPrintLevel >= 10)
                {
                    // A standalone client writes nothing, and application types not named below
                    // also fall through without writing.
                    if (AppContentBase.AOLApplicationType != AOLAppTypeEnum.StandaloneClient)
                    {
                        //
                        // tweak message
                        //
                        string sTmp = sMessage + "\r\n" + sMethodName + "\r\n";

                        // Each line is the message, CRLF, the method name and CRLF, sent without a
                        // timestamp except on the plant-data path.
                        if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.DataServerApp)
                        {
                            LogMessageToSSDLog(AppContentBase.m_fnSSDLog, sTmp);
                        }
                        else if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.EngineApp)
                        {
                            LogMessageToEngineLog(AppContentBase.m_fnEngine, sTmp);
                        }
                        else if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.ConfigurationApp)
                        {
                            if (AppContentBase.m_CallBackAgent != null)
                            {
                                AppContentBase.m_CallBackAgent.SendMessage(sTmp);
                            }
                        }
                        else if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.InHYSYS || AppContentBase.AOLApplicationType == AOLAppTypeEnum.InAspenPlus)
                        {
                            string sLogFilePathName = AppContentBase.PlantDataLogFilePathName;

                            // The plant-data log is written only if it already exists, so this
                            // call never creates it; LogMessageToPDLog's two-argument form adds a
                            // timestamp.
                            if (!String.IsNullOrEmpty(sLogFilePathName) && File.Exists(sLogFilePathName))
                            {
                                LogMessageToPDLog(sLogFilePathName, sTmp);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Unlike the other methods, a failure here is rethrown as a plain Exception whose
            // message holds the original text, stack trace and routine name; callers must be ready
            // to catch it.
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

                throw new Exception(sErrMsg);
            }
        }

        ////////////////////////////////////////////
        // UIMessageQueue

        ////////////////////////////////////////////
        // Enqueue message
        // Messages are typically prepended with tablename, activity
        // Without a timestamp by default, so exception details are not cluttered
        //
        private static object m_UIMessageQueueLockObj = new object();

        /// <summary>
        /// Enqueues without a timestamp by calling the two-argument overload.
        /// </summary>
        public static void EnqueueMessage(string sMessage)
        {
            string sErrMsg = "";

            try
            {
                // The inner overload catches its own exceptions, so this catch rarely runs.
                EnqueueMessage(sMessage, false);
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg != "")
            {
                sErrMsg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
        }

        /// <summary>
        /// Formats the message with the Resources.FromDataServer pattern, adds a leading space and
        /// a CRLF, and enqueues it on AppContentBase.m_UIMessageQueue under
        /// m_UIMessageQueueLockObj.
        /// </summary>
        public static void EnqueueMessage(string sMessage, bool bAddTimeStamp)
        {
            lock (m_UIMessageQueueLockObj)
            {
                string sErrMsg = "";

                try
                {
                    // Example without a timestamp: the queued text is a space, then the formatted
                    // message, then CRLF. With a timestamp, the timestamp and one more space come
                    // first.
                    string sTmp = " " + String.Format(Resources.FromDataServer, sMessage);

                    if (bAddTimeStamp)
                    {
                        sTmp = AOLTime.AOLTimeStampInUICulture() + " " + sTmp + "\r\n";
                    }
                    else
                    {
                        sTmp += "\r\n";
                    }

                    // The enqueue is guarded by the same lock that GetAllMessagesForDataServerUI
                    // holds, so a read of the queue never sees an enqueue half done.
                    AppContentBase.m_UIMessageQueue.Enqueue(sTmp);
                }
                catch (Exception ex)
                {
                    sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
                }

                if (sErrMsg != "")
                {
                    sErrMsg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                }
            } // lock(m_UIMessageQueueLockObj)
        }

        //////////////////////////////////////////////////////////
        // Get all messages from UIMessageQueue for DataServerUI
        //
        public static string GetAllMessagesForDataServerUI(out string[] arrLine, out int nLines)
        {
            // The out parameters are set before anything else, so they hold 0 and null even if
            // taking the lock or reading the queue throws.
            string sErrMsg = "";
            nLines = 0;
            arrLine = null;

            // Holding the queue lock keeps EnqueueMessage from adding lines while the queue is
            // being read.
            lock (m_UIMessageQueueLockObj)
            {
                try
                {
                    // The queue's own error text becomes the result; an empty string means arrLine
                    // and nLines were filled by GetAllElements.
                    sErrMsg = AppContentBase.m_UIMessageQueue.GetAllElements(out arrLine, out nLines);
                }
                catch (Exception ex)
                {
                    sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
                }

                // The routine name is added both to an error string returned by the queue and to
                // exception text.
                if (sErrMsg != "")
                {
                    sErrMsg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                }
            } // lock(m_UIMessageQueueLockObj)

            // Callers should treat any non-empty result as a failure and not rely on arrLine in
            // that case; after an exception it may still be null.
            return sErrMsg;
        }
    }
}
