/*
 * Sets up SQL Server storage for the application and keeps it tidy. Normally it uses a per-user
 * LocalDB instance, created on demand through SqlLocalDB.exe; when the process runs as LocalSystem
 * it uses a named SQL Express instance instead. All DDL here runs on one lazily opened static
 * connection to master, and reading that connection first makes sure the LocalDB instance exists.
 * Database names are built upper-case from project, optional DCR, data-file and version parts, and
 * are used to attach existing .mdf/.ldf pairs, to create new partially contained databases and to
 * detach stale ones at startup. Methods return an empty string on success or the error text plus a
 * "Routine=" suffix, while property getters throw that same text as an Exception.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;
using AOLLocalization;
using Microsoft.SqlServer.Management.Smo;
using System.IO;

using System.Management;
using System.Security.Principal;
using System.Diagnostics;
using System.Reflection;

namespace WelraRel
{
    public partial class SQLDBUtils
    {
        /// <summary>
        /// Passed as the version argument to "SqlLocalDB.exe create" when the per-user instance is
        /// made.
        /// </summary>
        public const string SQLExpressLocalDBVersion = "12.0";
        public const string SQLExpressExernalVersion = "2014";
        public const string SQLBcpUtilVersion = "12.0";
        /// <summary>
        /// Cached open connection to the master database, built once by the SqlConnection getter;
        /// every command in this class that reads SqlConnection shares it.
        /// </summary>
        private static SqlConnection m_SqlConnectionToMasterDB;
        private static SqlConnection m_SqlConnectionToMasterDBForAU;
        /// <summary>
        /// Fills m_dicAOLDataTypeSQLDataType with application type codes mapped to SMO SqlDataType
        /// values, stored as short. The codes are 1–12 and 999. Several codes share a SQL type: 3,
        /// 4, 5 and 999 all map to NVarChar, and 7 and 11 both map to Int. Each type name is turned
        /// into its enum value through SQLDataTypeEnumStringToValue, and the first failure stops
        /// the fill and returns that message.
        /// </summary>
        public static string InitializeDataTypeMap()
        {
            string sErrMsg = "";
            try
            {
                // The guard checks Count alone. Once any entry has been added, later calls return
                // an empty string at once and do not add the rest. It also keeps a second call
                // from throwing on a duplicate Add.
                if (SQLDBUtils.m_dicAOLDataTypeSQLDataType.Count > 0)
                    return sErrMsg;

                short siAOLType;
                SqlDataType eSqlDataType;

                siAOLType = 1;
                sErrMsg = SQLDataTypeEnumStringToValue("SmallInt", out eSqlDataType);
                if (sErrMsg != "") return sErrMsg;
                SQLDBUtils.m_dicAOLDataTypeSQLDataType.Add(siAOLType, (short)eSqlDataType);

                siAOLType = 2;
                sErrMsg = SQLDataTypeEnumStringToValue("Real", out eSqlDataType);
                if (sErrMsg != "") return sErrMsg;
                SQLDBUtils.m_dicAOLDataTypeSQLDataType.Add(siAOLType, (short)eSqlDataType);

                siAOLType = 3;
                sErrMsg = SQLDataTypeEnumStringToValue("NVarChar", out eSqlDataType);
                if (sErrMsg != "") return sErrMsg;
                SQLDBUtils.m_dicAOLDataTypeSQLDataType.Add(siAOLType, (short)eSqlDataType);

                siAOLType = 4;
                sErrMsg = SQLDataTypeEnumStringToValue("NVarChar", out eSqlDataType);
                if (sErrMsg != "") return sErrMsg;
                SQLDBUtils.m_dicAOLDataTypeSQLDataType.Add(siAOLType, (short)eSqlDataType);

                siAOLType = 5;
                sErrMsg = SQLDataTypeEnumStringToValue("NVarChar", out eSqlDataType);
                if (sErrMsg != "") return sErrMsg;
                SQLDBUtils.m_dicAOLDataTypeSQLDataType.Add(siAOLType, (short)eSqlDataType);

                siAOLType = 6;
                sErrMsg = SQLDataTypeEnumStringToValue("Ntext", out eSqlDataType);
                if (sErrMsg != "") return sErrMsg;
                SQLDBUtils.m_dicAOLDataTypeSQLDataType.Add(siAOLType, (short)eSqlDataType);

                siAOLType = 7;
                sErrMsg = SQLDataTypeEnumStringToValue("Int", out eSqlDataType);
                if (sErrMsg != "") return sErrMsg;
                SQLDBUtils.m_dicAOLDataTypeSQLDataType.Add(siAOLType, (short)eSqlDataType);

                siAOLType = 8;
                sErrMsg = SQLDataTypeEnumStringToValue("Float", out eSqlDataType);
                if (sErrMsg != "") return sErrMsg;
                SQLDBUtils.m_dicAOLDataTypeSQLDataType.Add(siAOLType, (short)eSqlDataType);

                siAOLType = 9;
                sErrMsg = SQLDataTypeEnumStringToValue("Bit", out eSqlDataType);
                if (sErrMsg != "") return sErrMsg;
                SQLDBUtils.m_dicAOLDataTypeSQLDataType.Add(siAOLType, (short)eSqlDataType);

                siAOLType = 10;
                sErrMsg = SQLDataTypeEnumStringToValue("DateTime", out eSqlDataType);
                if (sErrMsg != "") return sErrMsg;
                SQLDBUtils.m_dicAOLDataTypeSQLDataType.Add(siAOLType, (short)eSqlDataType);

                siAOLType = 11;
                sErrMsg = SQLDataTypeEnumStringToValue("Int", out eSqlDataType);
                if (sErrMsg != "") return sErrMsg;
                SQLDBUtils.m_dicAOLDataTypeSQLDataType.Add(siAOLType, (short)eSqlDataType);

                siAOLType = 12;
                sErrMsg = SQLDataTypeEnumStringToValue("Image", out eSqlDataType);
                if (sErrMsg != "") return sErrMsg;
                SQLDBUtils.m_dicAOLDataTypeSQLDataType.Add(siAOLType, (short)eSqlDataType);

                siAOLType = 999;
                sErrMsg = SQLDataTypeEnumStringToValue("NVarChar", out eSqlDataType);
                if (sErrMsg != "") return sErrMsg;
                SQLDBUtils.m_dicAOLDataTypeSQLDataType.Add(siAOLType, (short)eSqlDataType);
            }
            catch (Exception Ex)
            {
                // Every method in this class records an error the same way: the exception message,
                // then the stack trace on a new line.
                sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            // Adds the declaring type and the method signature, giving text such as
            // "...\r\nRoutine=SQLDBUtils.System.String InitializeDataTypeMap()".
            if (sErrMsg.Length > 0) sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return sErrMsg;
        }


        /// <summary>
        /// Lazily copies the versions from SQLBcpUtilRegistryVersion into m_SQLBcpUtilVersionWODot
        /// on first read. The same list instance is then returned every time, so any change a
        /// caller makes to it is seen by all later readers.
        /// </summary>
        public static List<string> SQLBcpUtilVersionWODot
        {
            get
            {
                string sErrMsg = "";
                try
                {
                    // Only an empty list is refilled. If the registry read yields nothing, the
                    // lookup runs again on the next read.
                    if (m_SQLBcpUtilVersionWODot.Count == 0)
                    {
                        m_SQLBcpUtilVersionWODot.AddRange(SQLBcpUtilRegistryVersion);
                    }
                }
                catch (Exception Ex)
                {
                    sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                }
                if (sErrMsg != "")
                {
                    sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                    throw new Exception(sErrMsg);
                }
                return m_SQLBcpUtilVersionWODot;

            }
        }

        /// <summary>
        /// Lazily resolves the SQL Express instance name through GetSelectedSQLExpressInstacenName
        /// and caches it. It is only used on the LocalSystem path of ConnectionString and
        /// SqlConnection.
        /// </summary>
        public static string SQLExpressInstanceName
        {
            get
            {
                string sErrMsg = "";
                try
                {
                    // A null or empty cache triggers the lookup. If the lookup returns an error,
                    // the getter throws and the cache stays empty.
                    if (String.IsNullOrEmpty(SQLDBUtils.m_SQLExpressInstanceName))
                    {
                        string sInstanceName;
                        sErrMsg=GetSelectedSQLExpressInstacenName(out sInstanceName);
                        if (sErrMsg != "") goto HandleError;
                        SQLDBUtils.m_SQLExpressInstanceName = sInstanceName;
                    }
                }
                catch (Exception Ex)
                {
                    sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                }

            HandleError:
                if (sErrMsg != "")
                {
                    sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                    throw new Exception(sErrMsg);
                }
                return SQLDBUtils.m_SQLExpressInstanceName;
            }
            // Setting a value overrides the lookup. Setting null or an empty string makes the next
            // read look the name up again.
            set
            {
                SQLDBUtils.m_SQLExpressInstanceName = value;
            }

        }

        /// <summary>
        /// Builds and caches a connection-string prefix that ends with "AttachDBFileName=".
        /// GetConnectionString appends the .mdf path to it. The LocalSystem check is made only on
        /// the first successful build, and that result is kept for the life of the process.
        /// </summary>
        public static string ConnectionString 
        {
            get 
            {
                if (String.IsNullOrEmpty(SQLDBUtils.m_connectionString))
                {
                    string sErrMsg = String.Empty;
                    string sLocalDBInstanaceName = String.Empty;
                    try
                    {
                        sErrMsg = GetLocalDBInstanaceName(out sLocalDBInstanaceName);
                        if (sErrMsg.Length>0) goto HandleError;
                        // An empty instance name with no error message jumps to HandleError with
                        // nothing to throw. The getter then returns the still-empty cached value,
                        // and the next read tries again.
                        if (String.IsNullOrEmpty(sLocalDBInstanaceName)) goto HandleError;
                        if (NetUtils.IsCurrentUserLocalSystem())
                        {
                            // The LocalSystem path reaches the named Express instance on the local
                            // machine (".\name") and does not use LocalDB.
                            SQLDBUtils.m_connectionString = "Server=.\\" + SQLDBUtils.SQLExpressInstanceName + ";Integrated Security=true;UID=" + ATAOLUser2 + ";PWD=" + ATAOLUser2Pair + ";AttachDBFileName=";
                        }
                        else
                        {                            
                            // For an instance named N this yields "Server=(localDB)\N;Integrated
                            // security=SSPI;AttachDbFileName=".
                            SQLDBUtils.m_connectionString = "Server=(localDB)\\" + sLocalDBInstanaceName + ";Integrated security=SSPI;AttachDbFileName=";
                        }
                    }
                    catch (Exception Ex)
                    {
                        sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                    }

                HandleError:
                    if (sErrMsg != "")
                    {
                        sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                        throw new Exception(sErrMsg);
                    }
                }
                return SQLDBUtils.m_connectionString;
            }
        }

        /// <summary>
        /// Completes the cached prefix with a data file path. For example, a LocalDB instance N and
        /// path C:\p\a.mdf give "Server=(localDB)\N;Integrated
        /// security=SSPI;AttachDbFileName=C:\p\a.mdf;Pooling=false".
        /// </summary>
        public static string GetConnectionString(string sDBMDFFilePathName)
        {
            string sErrMsg = "";
            string sConnectionString = "";
            try
            {
                // The prefix is used as the format string, with {0} appended for the path.
                // "Pooling=false" makes Close end the physical connection instead of returning it
                // to a pool.
                sConnectionString = (string.Format(SQLDBUtils.ConnectionString + "{0};Pooling=false", sDBMDFFilePathName));
            }
            catch (Exception Ex)
            {
                sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                throw new Exception(sErrMsg);
            }
            return sConnectionString;
        }

        /// <summary>
        /// Cached LocalDB instance name for property-style access. The error string from
        /// GetLocalDBInstanaceName is dropped here, so a failed lookup reads as an empty name.
        /// </summary>
        public static string LocalDBInstanaceName 
        {
            get
            {
                if (String.IsNullOrEmpty(m_LocalDBInstanaceName))
                {
                        GetLocalDBInstanaceName(out m_LocalDBInstanaceName);
                }
                return m_LocalDBInstanaceName;
            }
        }

        /// <summary>
        /// Lazily creates and opens the shared connection to master and returns the same object on
        /// every later read. On the LocalDB path it first calls CreateLocalDBInstanace, so the
        /// instance exists before the connection is opened.
        /// </summary>
        public static SqlConnection SqlConnection
        {
            get
            {
                if (SQLDBUtils.m_SqlConnectionToMasterDB == null)
                {
                    string sErrMsg = String.Empty;
                    string sDBName = "master";
                    string sConnectionString = String.Empty;
                    try
                    {
                        // Like ConnectionString, this chooses the named Express instance for
                        // LocalSystem and the per-user LocalDB instance otherwise.
                        if (NetUtils.IsCurrentUserLocalSystem())
                        {
                            sConnectionString = "Server=.\\" + SQLDBUtils.SQLExpressInstanceName + ";Integrated Security=true;UID=" + ATAOLUser2 + ";PWD=" + ATAOLUser2Pair + ";database=" + sDBName + ";MultipleActiveResultSets=true";
                        }
                        else
                        {
                            // On first use CreateLocalDBInstanace creates the instance and then
                            // reads SqlConnection again, which re-enters this getter. Because
                            // Monitor locks are reentrant on the same thread, that inner call gets
                            // past the lock, finds the instance now exists, and returns at once.
                            sErrMsg = CreateLocalDBInstanace();
                            if (sErrMsg.Length>0) goto HandleError;
                            // An empty name with no error message skips opening. The field stays
                            // null and null is returned.
                            if (String.IsNullOrEmpty(SQLDBUtils.m_LocalDBInstanaceName)) goto HandleError;
                            sConnectionString = "Server=(localDB)\\" + SQLDBUtils.m_LocalDBInstanaceName + ";Integrated security=SSPI;database=" + sDBName + ";MultipleActiveResultSets=true";                       
                        }
                        // MultipleActiveResultSets=true lets several commands share this one
                        // connection while a reader is still open on it.
                        SQLDBUtils.m_SqlConnectionToMasterDB = new SqlConnection(sConnectionString);
                        SQLDBUtils.m_SqlConnectionToMasterDB.Open();
                    }
                    catch (Exception Ex)
                    {
                        sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                    }

                HandleError:
                    if (sErrMsg != "")
                    {
                        sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                        throw new Exception(sErrMsg);
                    }
                }
                return SQLDBUtils.m_SqlConnectionToMasterDB;
            }
        }

        /// <summary>
        /// The name is computed once and cached. It is made of "BelneLia", the product edition name
        /// with spaces and dots removed, and the TCP port. The port makes each installation's
        /// instance distinct.
        /// </summary>
        public static string GetLocalDBInstanaceName(out string sLocalDBInstanaceName)
        {
            string sErrMsg = "";
            int iPort = 0;
            sLocalDBInstanaceName = "";
            try
            {
                // Whitespace-only cached names count as not computed. The early jump leaves
                // sErrMsg empty, so a cached name returns success.
                if (!String.IsNullOrWhiteSpace(m_LocalDBInstanaceName))
                {
                    sLocalDBInstanaceName = m_LocalDBInstanaceName;
                    goto HandleError;
                }

                sErrMsg = AppUtils.GetAOLTcpPort(out iPort);
                if (sErrMsg != "") goto HandleError;


                // For example, an edition text "Pro 2.1" and port 5000 give "BelneLiaPro215000".
                // The name is cached only after the port lookup succeeds.
                m_LocalDBInstanaceName = "BelneLia" + AppUtils.ProductFullNamePrettyEdition.Replace(" ", "").Replace(".", "") + iPort.ToString();
                sLocalDBInstanaceName = m_LocalDBInstanaceName;

            }
            catch (Exception Ex)
            {
                sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
            }

        HandleError:
            if (sErrMsg.Length>0) sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Checks whether the per-user instance is listed by "SqlLocalDB.exe info", which prints
        /// the instance names. bExists stays false on empty output and on any error.
        /// </summary>
        public static string LocalDBInstanaceExists(out bool bExists)
        {
            string sErrMsg = "";
            string sLocalDBInstanaceName = "";
            string sOutput = "";
            bExists = false;

            try
            {
                sErrMsg=GetLocalDBInstanaceName(out sLocalDBInstanaceName);
                if (sErrMsg != "") goto HandleError;

                sErrMsg = AppUtils.ExecuteFile("SqlLocalDB.exe", "info", out sOutput);
                if (sErrMsg != "") goto HandleError;

                // Empty or whitespace output is treated as "no instance" and reported without an
                // error.
                if (String.IsNullOrWhiteSpace(sOutput)) goto HandleError;

                sOutput = sOutput.Trim();

                // Only the whole output is trimmed, so each line must equal the name exactly apart
                // from letter case. A line holding the name with other text does not match.
                string[] sArray = sOutput.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None);
                foreach (string s in sArray)
                {
                    if (s.Equals(sLocalDBInstanaceName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        bExists = true;
                        goto HandleError;
                    }
                }

            }
            catch (Exception Ex)
            {
                sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
            }

        HandleError:
            if (sErrMsg.Length > 0) sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Ensures a usable server and turns on contained database authentication, which the
        /// CONTAINMENT = PARTIAL databases from CreateSqlDB need. LocalDBInstanceCreationLockObj
        /// serializes callers, so two threads cannot both see "missing" and both run "create".
        /// </summary>
        public static string CreateLocalDBInstanace()
        {

            lock (LocalDBInstanceCreationLockObj)
            {
                string sErrMsg = "";
                try
                {
                    string sOutput;
                    bool bExists;
                    string sStat;
                    string sInstanceName;
                    // Under LocalSystem no LocalDB instance is made. Only the setting is applied
                    // on the named Express instance through the shared connection.
                    if (NetUtils.IsCurrentUserLocalSystem())
                    {
                        sStat = "EXEC master.sys.sp_configure 'CONTAINED DATABASE AUTHENTICATION', 1;RECONFIGURE";
                        sErrMsg = SQLDBUtils.ExecuteNoQueryWT(SQLDBUtils.SqlConnection, sStat);
                        if (sErrMsg.Length>0) goto HandleError;
                        goto HandleError;
                    }

                    // An existing instance is left as it is and the setting is not re-applied, so
                    // an instance that already exists is assumed to have been configured when it
                    // was made.
                    sErrMsg = LocalDBInstanaceExists(out bExists);
                    if (sErrMsg != "") goto HandleError;
                    if (bExists) goto HandleError;
                    //it took about 1 second to delete and re-create and instance.
                    //Check http://stackoverflow.com/questions/3574499/local-db-create-sql-server-database-installation-doesnt-exist-or-access-denied for some details
                    //http://social.msdn.microsoft.com/Forums/sqlserver/en-US/b2aa530f-40d8-47e8-bfe1-c2c7103d2f5d/sql-server-express-localdb-clustering-file-permissions-overview
                    //can use the command without a name to use the default name
                    sErrMsg = GetLocalDBInstanaceName(out sInstanceName);
                    if (sErrMsg != "") goto HandleError;
                    // Runs "SqlLocalDB.exe create <name> 12.0". Only the error string is checked;
                    // the tool's output is not parsed.
                    sErrMsg = AppUtils.ExecuteFile("SqlLocalDB.exe", "create " + sInstanceName + " " + SQLExpressLocalDBVersion, out sOutput);
                    if (sErrMsg != "") goto HandleError;
                    //https://msdn.microsoft.com/en-us/library/ff929071.aspx
                    //https://technet.microsoft.com/en-us/library/ms189036(v=sql.105).aspx
                    sStat = "EXEC master.sys.sp_configure 'CONTAINED DATABASE AUTHENTICATION', 1;RECONFIGURE";
                    // Reading SqlConnection here opens the master connection on the new instance,
                    // following the re-entry path described in the SqlConnection getter, before
                    // the configuration is executed.
                    sErrMsg = SQLDBUtils.ExecuteNoQueryWT(SQLDBUtils.SqlConnection, sStat);
                    if (sErrMsg.Length > 0) goto HandleError;
                }
                catch (Exception Ex)
                {
                    sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                }

            HandleError:
                if (sErrMsg.Length > 0) sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                return sErrMsg;
            }
        }
        /// <summary>
        /// Deletes the per-user LocalDB instance if it is listed and does nothing if it is absent.
        /// The cached master connection and cached names are left as they are.
        /// </summary>
        public static string DeleteLocalDBInstanace()
        {
            string sErrMsg = "";
            try
            {
                bool bExists;
                sErrMsg = LocalDBInstanaceExists(out bExists);
                if (sErrMsg != "") goto HandleError;
                if (!bExists) goto HandleError;

                string sInstanaceName;
                sErrMsg = GetLocalDBInstanaceName(out sInstanaceName);
                 if (sErrMsg != "") goto HandleError;

                string sOutput;
                // Runs "SqlLocalDB.exe delete <name>". Only the error string from ExecuteFile is
                // checked.
                sErrMsg = AppUtils.ExecuteFile("SqlLocalDB.exe", "delete " + sInstanaceName, out sOutput);
                if (sErrMsg != "") goto HandleError;


            }
            catch (Exception Ex)
            {
                sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
            }

        HandleError:
            if (sErrMsg.Length>0) sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return sErrMsg;



        }

        /// <summary>
        /// Derives the log file path from the data file path through FileNames, then attaches both
        /// files under the project-based database name. On failure the data file path is added to
        /// the message.
        /// </summary>
        public static string CreateSqlDBFromProjectNameExistingFiles(string sProjectName,string sDataFilePathName)
        {
            string sErrMsg = string.Empty;
            try
            {
                string sLogFilePathName;
                sErrMsg = FileNames.GetSQLLogFilePathNameFromDataFilePathName(sDataFilePathName, out sLogFilePathName);
                if (sErrMsg != "") goto HandleError;
                sErrMsg = CreateSqlDBFromProjectNameExistingFiles(sProjectName, sDataFilePathName, sLogFilePathName);
                if (sErrMsg != "") goto HandleError;
            }
            catch (Exception Ex)
            {
                sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
            }

        HandleError:
            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\n" + sDataFilePathName;
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Builds the database name with no DCR part. bCheckLength chooses whether names over 128
        /// characters are rejected.
        /// </summary>
        public static string GetDBNameByProjectNameDataFileFullName(string sProjectName, string sDataFilePathName,bool bCheckLength,out string sDBNameU)
        {
            string sErrMsg = "";
            sDBNameU = "";
            try
            {
                sErrMsg = GetDBNameByProjectNameDCRNameDataFileFullName(sProjectName, "", sDataFilePathName, bCheckLength, out sDBNameU);
                if (sErrMsg != "") goto HandleError;

            }
            catch (Exception Ex)
            {
                sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
            }

        HandleError:
            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;

        }

        public static string GetDBNameByProjectNameDataFileFullName(string sProjectName, string sDataFilePathName, out string sDBNameU)
        {
            string sErrMsg = "";
            sDBNameU = "";
            try
            {
                sErrMsg = GetDBNameByProjectNameDCRNameDataFileFullName(sProjectName, "", sDataFilePathName, out sDBNameU);
                if (sErrMsg != "") goto HandleError;

            }
            catch (Exception Ex)
            {
                sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
            }

        HandleError:
            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;

        }



        /// <summary>
        /// Joins project name, DCR name (only when non-empty), data file name without extension,
        /// "ATAOL" and the internal version without dots, using AOLConstants.DBNameDelimiter, then
        /// upper-cases the result. For example, with delimiter d, project "Plant1", no DCR, file
        /// C:\x\Config.mdf and version 3.2.1, the result is "PLANT1dCONFIGdATAOLd321".
        /// </summary>
        public static string GetDBNameByProjectNameDCRNameDataFileFullName(string sProjectName, string sDCRName, string sDataFilePathName,bool bCheckLength, out string  sDBNameU)
        {
            string sErrMsg = "";
            sDBNameU = "";
            try
            {
                List<string> sList;
                string sDataFileName = Path.GetFileName(sDataFilePathName);
                sDataFileName = Path.GetFileNameWithoutExtension(sDataFileName);


                //There is a limit in SQL server so we cannot use any arbitrary long name for application name
                //SQl server 2005: https://technet.microsoft.com/en-us/library/ms189859(v=sql.90).aspx
                //Maximum Capacity Specifications for SQL Server 2008(R2) https://technet.microsoft.com/en-us/library/ms143432(v=sql.120).aspx
                //Maximum Capacity Specifications for SQL Server 2012 https://msdn.microsoft.com/en-us/library/ms143432.aspx#Instance_object
                sList = new List<string>();
                sList.Add(sProjectName);
                if (!String.IsNullOrEmpty(sDCRName))
                {
                    sList.Add(sDCRName);
                }
                sList.Add(sDataFileName);
                sList.Add("ATAOL");
                sList.Add(VersionHelper.InternalVersion.Replace(".", ""));
                sDBNameU =string.Join(AOLConstants.DBNameDelimiter, sList.ToArray()).ToUpper();
                // 128 characters is the SQL Server limit for identifiers such as database names.
                // With bCheckLength false, a longer name is returned without an error.
                if (bCheckLength && sDBNameU.Length > 128)
                {
                    sErrMsg = "Generated data base name (" + sDBNameU + ") is too long." + "  Please shorten relevant names.";
                    goto HandleError;
                }

            }
            catch (Exception Ex)
            {
                sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
            }

        HandleError:
            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;

        }

        /// <summary>
        /// The length check is on by default for this overload.
        /// </summary>
        public static string GetDBNameByProjectNameDCRNameDataFileFullName(string sProjectName, string sDCRName, string sDataFilePathName, out string sDBNameU)
        {
            return GetDBNameByProjectNameDCRNameDataFileFullName(sProjectName, sDCRName, sDataFilePathName, true,out sDBNameU);
        }

        /// <summary>
        /// Uses the work directory text in place of the project name as the first name part.
        /// </summary>
        public static string GetDBNameByWorkDireDataFileFullName(string sWorkDir, string sDataFilePathName, out string sDBNameU)
        {
            string sErrMsg = "";
            sDBNameU = "";
            try
            {
                sErrMsg = GetDBNameByProjectNameDCRNameDataFileFullName(sWorkDir, "", sDataFilePathName, out sDBNameU);
                if (sErrMsg != "") goto HandleError;

            }
            catch (Exception Ex)
            {
                sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
            }

        HandleError:
            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;

        }

        /// <summary>
        /// Builds a name for a temporary attach from five parts: project name (read from the config
        /// DB path), the current time suffix, data file name, "ATAOL", and the internal version
        /// with its dots kept. Because the time stamp comes second, names built this way have the
        /// layout that DetachAllOldTempDBs checks when it judges age.
        /// </summary>
        public static string GetDBNameByDataFileFullNameForTempUse(string sDataFilePathName, out string sDBNameU)
        {
            string sErrMsg = "";
            sDBNameU = "";
            try
            {

                List<string> sList = new List<string>();
                string sProjectName;
                sErrMsg = FileFolderUtils.GetAOLProjectNameByConfigDBPathName(sDataFilePathName, out sProjectName);
                if (sErrMsg != "") goto HandleError;
                sList.Add(sProjectName);

                // The time suffix makes each call produce a different name, so repeated temporary
                // attaches of the same file do not clash.
                string sTime = AOLTime.TimeAsFileFolderNameSuffix();
                sList.Add(sTime);

                string sDataFileName = Path.GetFileName(sDataFilePathName);
                sDataFileName = Path.GetFileNameWithoutExtension(sDataFileName);
                sList.Add(sDataFileName);
                sList.Add("ATAOL");
                sList.Add(VersionHelper.InternalVersion);
                sDBNameU = string.Join(AOLConstants.DBNameDelimiter, sList.ToArray()).ToUpper();
                // Names over 128 characters are shortened from the project-name part only, by
                // exactly the excess. For example, a 140-character name loses the last 12
                // characters of the project name before the parts are joined again.
                if (sDBNameU.Length > 128)
                {
                    sList[0] = sList[0].Substring(0, sList[0].Length - (sDBNameU.Length - 128));
                    sDBNameU = string.Join(AOLConstants.StringVerticalBar, sList.ToArray()).ToUpper();
                }
            }
            catch (Exception Ex)
            {
                sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
            }

        HandleError:
            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;

        }

        /// <summary>
        /// Same as the project-name attach, but the name includes the DCR part. No data-file
        /// validation is done first.
        /// </summary>
        public static string CreateSqlDBFromProjectNameDCRNameExistingFiles(string sProjectName, string sDCRName, string sDataFilePathName, string sLogFilePathName)
        {
            string sErrMsg = "";
            try
            {
                string sDBNameU;
                sErrMsg = GetDBNameByProjectNameDCRNameDataFileFullName(sProjectName, sDCRName, sDataFilePathName, out sDBNameU);
                if (sErrMsg != "") goto HandleError;
                sErrMsg = CreateSqlDBFromDBNameUExistingFiles(sDBNameU, sDataFilePathName, sLogFilePathName);
                if (sErrMsg != "") goto HandleError;

            }
            catch (Exception Ex)
            {
                sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
            }

        HandleError:
            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;
            
        }

        /// <summary>
        /// Checks the data file name with ProjectUtils.CheckDataFileFullName before the name is
        /// built and the files are attached.
        /// </summary>
        public static string CreateSqlDBFromProjectNameExistingFiles(string sProjectName, string sDataFilePathName, string sLogFilePathName)
        {
            string sErrMsg = "";
            try
            {
            
                sErrMsg = ProjectUtils.CheckDataFileFullName(sDataFilePathName);
                if (sErrMsg != "") goto HandleError;

                string sDBNameU;
                sErrMsg = GetDBNameByProjectNameDataFileFullName(sProjectName, sDataFilePathName, out sDBNameU);
                if (sErrMsg != "") goto HandleError;
                sErrMsg = CreateSqlDBFromDBNameUExistingFiles(sDBNameU, sDataFilePathName, sLogFilePathName);
                if (sErrMsg != "") goto HandleError;

            }
            catch (Exception Ex)
            {
                sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
            }

        HandleError:
            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Attaches the files under a name whose first part is the work directory.
        /// </summary>
        public static string CreateSqlDBFromWorkDirExistingFiles(string sWorkDir, string sDataFilePathName, string sLogFilePathName)
        {
            string sErrMsg = "";
            try
            {

                string sDBNameU;
                sErrMsg = GetDBNameByWorkDireDataFileFullName(sWorkDir, sDataFilePathName, out sDBNameU);
                if (sErrMsg != "") goto HandleError;
                sErrMsg = CreateSqlDBFromDBNameUExistingFiles(sDBNameU, sDataFilePathName, sLogFilePathName);
                if (sErrMsg != "") goto HandleError;

            }
            catch (Exception Ex)
            {
                sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
            }

        HandleError:
            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Attaches an existing data/log pair as sDBNameU, makes it read-write with simple
        /// recovery, then takes it offline and detaches it. On success the files are left with
        /// these settings and are not attached. Every statement runs on the shared master
        /// connection.
        /// </summary>
        public static string CreateSqlDBFromDBNameUExistingFiles(string sDBNameU, string sDataFilePathName, string sLogFilePathName)
        {
            string sErrMsg = "";
            string sStatement = "";
            try
            {
                // Any database already attached under this name is detached first, so the CREATE
                // ... FOR ATTACH below does not fail on a name clash.
                sErrMsg = DetachDBAfterCNClosureAndConfirm(sDBNameU);
                if (sErrMsg != "") goto HandleError;
                // The current user is given full control of both files before attaching, so the
                // server can open them for writing.
                sErrMsg = FileFolderUtils.GrantCurrentUserFullControl(new List<string>() { sDataFilePathName, sLogFilePathName });
                if (sErrMsg != "") goto HandleError;

                // Doubling "]" keeps the name inside one bracketed identifier; for example A]B
                // becomes [A]]B]. Single quotes in the paths are doubled for the N'...' literals.
                string sDBNameQuoted = sDBNameU.Replace("]", "]]");
                sStatement = string.Format("CREATE DATABASE [{0}] ON (FILENAME=N'{1}'), (FILENAME=N'{2}') FOR ATTACH", sDBNameQuoted, sDataFilePathName.Replace("'", "''"), sLogFilePathName.Replace("'", "''"));
                using (SqlCommand oCommand = new SqlCommand())
                {
                    oCommand.Connection = SQLDBUtils.SqlConnection;
                    oCommand.CommandText = sStatement;
                    oCommand.ExecuteNonQuery();
                }
                // READ_WRITE is set explicitly because an attached database can come up read-only.
                sStatement = "ALTER DATABASE [" + sDBNameQuoted + "] SET READ_WRITE";
                using (SqlCommand oCommand = new SqlCommand(sStatement))
                {
                    oCommand.Connection = SQLDBUtils.SqlConnection;
                    oCommand.ExecuteNonQuery();
                }
                // SIMPLE recovery means the log does not have to be backed up to be truncated.
                sStatement = "ALTER DATABASE [" + sDBNameQuoted + "] SET RECOVERY SIMPLE";
                using (SqlCommand oCommand = new SqlCommand(sStatement))
                {
                    oCommand.Connection = SQLDBUtils.SqlConnection;
                    oCommand.ExecuteNonQuery();
                }
                // Two statements run in one batch. ROLLBACK IMMEDIATE rolls back and disconnects
                // other sessions on the database so it can go offline, and sp_detach_db then
                // releases the files.
                sStatement = "ALTER DATABASE [" + sDBNameQuoted + "] SET OFFLINE WITH ROLLBACK IMMEDIATE \n\r exec sp_detach_db @dbname = [" + sDBNameQuoted + "]";
                using (SqlCommand oCommand = new SqlCommand(sStatement))
                {
                    oCommand.Connection = SQLDBUtils.SqlConnection;
                    oCommand.ExecuteNonQuery();
                }


            }
            catch (Exception Ex)
            {
                sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
            }

        HandleError:
            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\n" + sDataFilePathName;
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Creates a new, partially contained database with the given logical names and file paths.
        /// The data file starts at 20 MB and may grow by 10% up to 10000 MB; the log starts at 10
        /// MB and may grow by 10% up to 500 MB.
        /// </summary>
        public static string CreateSqlDB(string sDBName, string sDataFileLogicName, string sLogFileLogicName, string sDataFilePathName, string sLogFilePathName)
        {
            string sErrMsg = string.Empty;
            string sStatement = string.Empty;
            try
            {
                // The database name and logical names are inserted unquoted, so they must already
                // be valid T-SQL identifiers. Only the file paths have their single quotes
                // doubled. PARTIAL containment needs the contained database authentication setting
                // turned on in CreateLocalDBInstanace.
                sStatement = string.Format("CREATE DATABASE {0} CONTAINMENT = PARTIAL ON PRIMARY (NAME={1},FILENAME='{2}',SIZE = 20MB, MAXSIZE = 10000MB, FILEGROWTH = 10%) LOG ON (NAME ={3},FILENAME = '{4}',SIZE = 10MB,MAXSIZE = 500MB,FILEGROWTH = 10%)", sDBName, sDataFileLogicName, sDataFilePathName.Replace("'", "''"), sLogFileLogicName, sLogFilePathName.Replace("'", "''"));
                using (SqlCommand oCommand = new SqlCommand())
                {
                    oCommand.Connection = SQLDBUtils.SqlConnection;
                    oCommand.CommandText = sStatement;
                    oCommand.ExecuteNonQuery();
                }

            }
            catch (Exception Ex)
            {
                sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
            }

            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Looks the name up in sys.databases on the shared master connection. bExists becomes true
        /// only when a positive database_id comes back.
        /// </summary>
        public static string DoesDBExist(string sDBName,out bool bExists)
        {
            string sErrMsg = "";
            object oResult=null;
            int iNum=0;
            bExists = false;
            try
            {
                string sCmd;
                sCmd = "SELECT database_id FROM sys.databases WHERE Name = @DBName";
                using (SqlCommand oCommand = new SqlCommand(sCmd))
                {
                    // The name is sent as a parameter, so it needs no quoting. A null name is sent
                    // as "".
                    oCommand.Parameters.AddWithValue("@DBName", sDBName ?? "");
                    oCommand.Connection = SQLDBUtils.SqlConnection;
                    oResult = oCommand.ExecuteScalar();
                    // No matching row makes ExecuteScalar return null, which is reported as "does
                    // not exist" with no error.
                    if (oResult == null) goto HandleError;
                    if (!int.TryParse(oResult.ToString(), out iNum)) goto HandleError;
                    if (iNum > 0) bExists = true;
                }




            }
            catch (Exception Ex)
            {
                sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
            }

            HandleError:
            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }



        
        #region Cleanup of Databases during initialize phase
        /// <summary>
        /// Startup cleanup of databases that are still attached. It first removes temporary and
        /// var-list databases from the online folder, then checks each known configuration and
        /// run-info file name (current, _B and previous-version forms), first for standalone use
        /// and then for plant data, and finally detaches old temporary databases. The string
        /// results of these calls are not checked, so one failing step does not stop the next.
        /// </summary>
        public static void CleanUpDanglingAttachedDBs()
        {
            string sErrMsg = "";
            try
            {
                // Online-folder temporary and var-list databases are handled before the
                // per-file-name passes.
                CleanUpAttachedTempDBsInOnlineFolderForStandalone();
                CleanUpAttachedVarListDBsWODBFilesInOnlineFolderForStandalone();

                // Names are upper-cased to match the upper-case database names built by the naming
                // methods.
                CleanUpAttachedDBsWODBFilesForStandalone(FileNames.ConfigDataFileNamePreviousVersion.ToUpper());
                CleanUpAttachedDBsWODBFilesForStandalone(FileNames.ConfigDataFileNamePreviousVersion_B.ToUpper());
                CleanUpAttachedDBsWODBFilesForStandalone(FileNames.RunInfoDataFileNamePreviousVersion.ToUpper());
                CleanUpAttachedDBsWODBFilesForStandalone(FileNames.SSDRTConfigDataFileName.ToUpper());
                CleanUpAttachedDBsWODBFilesForStandalone(FileNames.ConfigDataFileName.ToUpper());
                CleanUpAttachedDBsWODBFilesForStandalone(FileNames.ConfigDataFileName_B.ToUpper());
                CleanUpAttachedDBsWODBFilesForStandalone(FileNames.RunInfoDataFileName.ToUpper());

                // The plant-data pass covers RunInfoDataFileName_B, which the standalone pass does
                // not, and the standalone pass covers SSDRTConfigDataFileName, which this pass
                // does not.
                CleanUpDanglingAttachedDBsForPlantData(FileNames.ConfigDataFileName.ToUpper());
                CleanUpDanglingAttachedDBsForPlantData(FileNames.RunInfoDataFileName.ToUpper());
                CleanUpDanglingAttachedDBsForPlantData(FileNames.ConfigDataFileName_B.ToUpper());
                CleanUpDanglingAttachedDBsForPlantData(FileNames.RunInfoDataFileName_B.ToUpper());
                CleanUpDanglingAttachedDBsForPlantData(FileNames.ConfigDataFileNamePreviousVersion.ToUpper());
                CleanUpDanglingAttachedDBsForPlantData(FileNames.RunInfoDataFileNamePreviousVersion.ToUpper());
                CleanUpDanglingAttachedDBsForPlantData(FileNames.ConfigDataFileNamePreviousVersion_B.ToUpper());

                
                
                // Age-based removal runs last, after the name-based passes.
                DetachAllOldTempDBs();


            }
            catch (Exception Ex)
            {
                sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
            }

            if (sErrMsg != "") sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

        }

        /// <summary>
        /// Detaches attached databases whose names end with AOLCNSuffix and carry a time stamp
        /// older than m_MaxTempCNLifeTime. Ages are compared as OLE Automation dates, so the limit
        /// is measured in days; for example, a stamp 1.5 days old is detached when the limit is 1.
        /// DetachDB results are ignored.
        /// </summary>
        public static string DetachAllOldTempDBs()
        {
            string sErrMsg = "";
            List<string> sNameUList;
            string sNameU;
            int iLength;
            char sep = Path.DirectorySeparatorChar;

            string sDirWorkName = sep.ToString();
            DateTime dtWork = DateTime.Now;
            string[] sWorkArray;
            double dblTime;
            bool bUsingDigitsOnly;

            try
            {
                //We only have suffix at the moment
                iLength = AOLTime.TimeAsFileFolderNameSuffix().Length;
                // The name pattern is "%" followed by the suffix, so only names ending with
                // AOLCNSuffix are returned.
                sErrMsg = GetListOfAttachedDBs("%" + SQLDBUtils.AOLCNSuffix, out sNameUList);
                if (sErrMsg != "") goto HandleError;
                foreach (string s in sNameUList)
                {
                    // Only names with exactly five vertical-bar parts are considered, and the time
                    // stamp is taken from the second part.
                    sWorkArray = s.Split(AOLConstants.CharArrayVerticalBar);
                    if (sWorkArray.Length != 5) continue;
                    sNameU = sWorkArray[1];
                    // The stamp must be as long as a freshly generated suffix, must contain digits
                    // only, and must start with "2". Any other name is skipped, not treated as an
                    // error.
                    if (sNameU.Length != iLength) continue;
                    sErrMsg = StringUtils.ContainsDigitsOnly(sNameU, out bUsingDigitsOnly);
                    // An error from the digit check is cleared so the loop can go on to the next
                    // name.
                    if (sErrMsg != "")
                    {
                        sErrMsg = "";
                        continue;
                    }
                    if (!bUsingDigitsOnly) continue;
                    if (!sNameU.StartsWith("2", StringComparison.InvariantCultureIgnoreCase)) continue;

                    // An error while parsing the time stops the whole loop and is returned, so the
                    // databases after it are not checked.
                    sErrMsg = AOLTime.TimeFromFolderNameSuffix(sNameU, out dblTime);
                    if (sErrMsg != "") goto HandleError;
                    if (DateTime.Now.ToOADate() - dblTime > SQLDBUtils.m_MaxTempCNLifeTime)
                    {
                        DetachDB(s);
                    }
                }
            }
            catch (Exception Ex)
            {
                sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
            }

        HandleError:
            if (sErrMsg != "") sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return sErrMsg;

        }

        /// <summary>
        /// Detaches every attached database whose name ends with AOLCNSuffix, whatever its age. The
        /// result of each DetachDB call is ignored, so one failure does not stop the rest.
        /// </summary>
        public static string DetachAllDBs()
        {

            string sErrMsg = "";
            List<string> sDBUList;

            try
            {
                sErrMsg = GetListOfAttachedDBs("%" + SQLDBUtils.AOLCNSuffix, out sDBUList);
                if (sErrMsg != "") goto HandleError;
                foreach (string s in sDBUList)
                {
                    DetachDB(s);
                }

            }
            catch (Exception Ex)
            {
                sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
            }

        HandleError:
            if (sErrMsg != "") sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return sErrMsg;

        }

        #endregion
    }
}
