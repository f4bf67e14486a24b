/*
 * Walks an operator through choosing a local SQL Server Express instance and creating a sysadmin
 * login (ATAOLUser2) on it. It also manages a SQL Server LocalDB instance used to attach .mdf/.ldf
 * files as databases. Static state links the steps: m_dicInstanceHasAOLUserMap maps each Express
 * instance to whether it already holds the login, and SelectInstanceName sets
 * SQLExpressInstanceName, which SetupAOLUser, SqlConnectionForAU and ConnectionStringForAU then
 * read. When the process runs as the local system account, the AU connections go to that Express
 * instance; otherwise they go to a LocalDB instance created with SqlLocalDB.exe. Methods return an
 * error string (empty on success), while the lazily cached properties throw instead.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.IO;
using System.Data.OleDb;
using System.Reflection;
using System.Diagnostics;
using Microsoft.Win32;
using BelneLia.AspenCxs;
using System.Linq;
using AOLLocalization.Properties;

namespace WelraRel
{
	/// <summary>
	/// Summary description for SQLDBUtils.
	/// </summary>
	public partial class SQLDBUtils
	{
        #region sql setup, sql express
        /// <summary>
        /// Find out what instance has been chosen
        /// This part could be improved later if more instances are supported at the same time in the future
        /// </summary>
        /// <param name="bHasSQLExpressInstance">whether has sql express instance</param>
        /// <param name="bIsExit">whether this is to exit</param>
        /// <returns>error message</returns>
        public static string SelectInstanceName(out bool bHasSQLExpressInstance, out bool bIsExit)
        {
            string sResult = string.Empty; // error message
            string sDefaultMenuText = string.Empty; // default for menu
            string sDefale = "";// default for menu hot key            
            // Zero-based index of the default menu entry; it stays -1 until a default is picked
            // below.
            int nInstance = -1;
            string sOptionText = string.Empty;
            List<string> lstMenuText = new List<string>();
            // Maps the 1-based number the user types, as a string, to the instance name it stands
            // for.
            Dictionary<string, string> dicOptionMap = new Dictionary<string, string>();
            int idx = 0;
            string sSelection = string.Empty;
            string sHeader = string.Empty; // this is .Net header
            string sText = string.Empty;
            bHasSQLExpressInstance = false;
            bIsExit = false;

            try
            {
                // An empty map means no Express instance was found. This is not an error: both
                // outputs stay false and an empty string is returned.
                if (m_dicInstanceHasAOLUserMap.Count == 0)
                {
                    Console.WriteLine(" ");
                    Console.WriteLine(string.Format(Resources.ThereIsNoSQLServerExpressInstanceOnThisMachine, SQLExpressExernalVersion));
                    Console.WriteLine(" ");
                    goto EndOfFunc;
                }
                bHasSQLExpressInstance = true;

                // Numbers the entries 1, 2, 3… in dictionary enumeration order and marks instances
                // that already hold the login with "(*)". The first marked entry becomes the
                // default. Example: {A:false, B:true, C:true} gives "1 - A", "2 - B (*) ", "3 - C
                // (*) ", with default "2" and nInstance 1.
                foreach (var kvp in m_dicInstanceHasAOLUserMap)
                {
                    if (kvp.Value)
                    {
                        sOptionText = (idx + 1).ToString() + " - " + kvp.Key + " (*) " ;
                        if (string.IsNullOrEmpty(sDefaultMenuText))
                        {
                            sDefaultMenuText = sOptionText;
                            sDefale= (idx + 1).ToString();
                            nInstance = idx;
                        }
                    }
                    else
                    {
                        sOptionText = (idx + 1).ToString() + " - " + kvp.Key;
                    }
                    lstMenuText.Add(sOptionText);
                    dicOptionMap[(idx + 1).ToString()] = kvp.Key;
                    ++idx;
                }

                // No instance holds the login yet, so the first entry becomes the default. The map
                // is non-empty here, so lstMenuText[0] exists.
                if (string.IsNullOrEmpty(sDefaultMenuText))
                {
                    sDefaultMenuText = lstMenuText[0];
                    sDefale = "1";
                    nInstance = 0;
                }

                // The prompt is built once, with the product name and the default number, and
                // reused on every pass of the loop.
                sText = string.Format(Resources.EnterANumberToSelectAnInstanceForDefault, AppUtils.ProductFullNamePrettyEdition, sDefale);
                // Shows the menu again after each invalid entry. The loop ends only on an empty
                // line, "x", or a number that is a key in dicOptionMap.
                while (true)
                {
                    Console.WriteLine(" ");
                    
                    foreach (string sLine in lstMenuText)
                    {
                        Console.WriteLine(sLine);
                    }
                    Console.WriteLine(Environment.NewLine + Resources.PressXToExit);

                    Console.Write(sText);

                    // Console.ReadLine returns null when input has ended. Trim then throws, and
                    // the catch below returns that exception as the error.
                    sSelection = Console.ReadLine(); 
                    
                    // user input then RET => sSelection = string.Empty
                    // user input x then RET => sSelection = "x"
                    // user input number then RET => sSelection = "number"
                    // others => continue
                    sSelection = sSelection.Trim();
                    // Enter alone takes the default. Adding 1 to nInstance turns the zero-based
                    // index back into the menu key.
                    if (string.IsNullOrEmpty(sSelection))
                    {
                        SQLExpressInstanceName = dicOptionMap[(nInstance + 1).ToString()];
                        break;
                    }
                    // Exiting leaves SQLExpressInstanceName unchanged. Both "x" and "X" are
                    // accepted.
                    if (string.Equals("x", sSelection, StringComparison.InvariantCultureIgnoreCase))
                    {
                        bIsExit = true;
                        break;
                    }
                    // Only an exact key matches, so "2" works but "02" or "2." is rejected and the
                    // menu repeats.
                    if (dicOptionMap.Keys.Contains(sSelection))
                    {
                        SQLExpressInstanceName = dicOptionMap[sSelection];
                        break;
                    }

                    Console.WriteLine(Resources.InvalidSelection + Environment.NewLine);
                }
            }
            catch (System.Exception e)
            {
                // Captures any failure, such as a null read, as message plus stack trace, so the
                // caller receives text rather than an exception.
                sResult = e.Message + "\r\n" + e.StackTrace;
                goto EndOfFunc;
            }

        // The "Routine=" suffix, with the class name and method signature, is added only when
        // there is an error. A successful call returns an empty string.
        EndOfFunc:
            if (sResult.Length > 0)
                sResult += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sResult;
        }

        /// <summary>
        /// Setup AOL User in yheh selected sql express instance name and get some meta info from this selected instance
        /// </summary>
        /// <param name="bIsConfigured">whether it is configured by this setup routine previously or by this time </param>
        /// <param name="sInstanceName">instance name</param>        
        /// <returns>Error Messages</returns>
        public static string SetupAOLUser(out bool bIsConfigured, out string sInstanceName)
        {
            string sqlConnectionString;
            SqlConnection cn = null;
            DataTable dt;
            bIsConfigured = false;
            sInstanceName = "";

            string sResult = string.Empty; // error message
            try
            {
                // Without a prior SelectInstanceName this returns empty, with bIsConfigured false
                // and sInstanceName "".
                if (string.IsNullOrEmpty(SQLExpressInstanceName)) // we haven't selected instance yet
                    goto EndOfFunc;
                // Connects to the named local instance through Windows authentication, on master,
                // so logins and server roles can be managed.
                sqlConnectionString = "Server=.\\" + SQLExpressInstanceName + ";Integrated Security=true;database=master";
                cn = new SqlConnection(sqlConnectionString);
                cn.Open();

                // Every instance marked in the map first has the login dropped, including the
                // selected one; each drop opens its own connection. Then only the instance whose
                // name matches the selection, compared case-insensitively, gets the login created.
                // The map itself is not changed in this loop.
                foreach (var kvp in m_dicInstanceHasAOLUserMap)
                {
                    #region unconfigure to make it easily to support multiple sql express instances
                    if (kvp.Value) // drop it to make position the same.
                    {
                        bool bDropped;
                        sResult = RemoveAOLUser(kvp.Key, out bDropped);
                        if (sResult.Length > 0)
                            goto EndOfFunc;                       
                    }
                    #endregion unconfigure to make it easily to support multiple sql express instances

                    // now configure
                    if (string.Equals(kvp.Key, SQLExpressInstanceName, StringComparison.InvariantCultureIgnoreCase))
                    {                        
                        // SQL 2005 create login
                        sqlConnectionString = string.Format("create login {0} with password='{1}', default_database=master", ATAOLUser2, ATAOLUser2Pair);                        
                        // A failure here stops the remaining steps. Drops already done on other
                        // instances are not undone.
                        sResult = ExecuteNonQuery(cn, sqlConnectionString);
                        if (sResult.Length > 0)
                            goto EndOfFunc;
                        //  grant db_owner role, this is automatically done by SQL 2005
                        // grant sysadmin server role,this is supposed to be done by hand, because this is a MUST to get package, databinding working
                        sqlConnectionString = string.Format("exec sp_addsrvrolemember '{0}', 'sysadmin'", ATAOLUser2);
                        // sp_addsrvrolemember adds the new login to the fixed sysadmin server
                        // role.
                        sResult = ExecuteNonQuery(cn, sqlConnectionString);
                        if (sResult.Length > 0)
                            goto EndOfFunc;
                        // check whether NT AUTHORITY\\SYSTEM is existing
                        sqlConnectionString = string.Format("selecT * from sys.sql_logins where name='{0}'", "NT AUTHORITY\\SYSTEM");
                        // Only a failing query stops here; the grant below runs next.
                        sResult = GetCliRS(cn, sqlConnectionString, out dt);
                        if (sResult.Length > 0)
                            goto EndOfFunc;
                        // Adds the built-in NT AUTHORITY\SYSTEM login to sysadmin on the same
                        // instance.
                        sqlConnectionString = string.Format("exec sp_addsrvrolemember '{0}', 'sysadmin'", "NT AUTHORITY\\SYSTEM");
                        sResult = ExecuteNonQuery(cn, sqlConnectionString);
                        if (sResult.Length > 0)
                            goto EndOfFunc;

                        // enbale contained database
                        sqlConnectionString = "EXEC master.sys.sp_configure 'CONTAINED DATABASE AUTHENTICATION', 1;RECONFIGURE";
                        // sp_configure with RECONFIGURE turns on contained database authentication
                        // as a server-wide setting.
                        sResult = ExecuteNoQueryWT(SqlConnection, sqlConnectionString);
                        if (sResult.Length > 0)
                            goto EndOfFunc;
                    }
                }

                // set return values
                bIsConfigured = m_dicInstanceHasAOLUserMap[SQLExpressInstanceName];
                sInstanceName = SQLExpressInstanceName;
            }
            catch (System.Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
                goto EndOfFunc;
            }

        EndOfFunc:
            if (sResult.Length > 0)
                sResult += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sResult;
        }

        /// <summary>
        /// Remove AOL User in yheh selected sql express instance name and get some meta info from this selected instance
        /// </summary>
        /// <param name="sInstanceName">instance name</param>
        /// <param name="bDropUserSuccessful">whether it is configured by this setup routine previously or by this time </param>
        /// <returns>Error Messages</returns>
        public static string RemoveAOLUser(string sInstanceName, out bool bDropUserSuccessful)
        {
            string sqlConnectionString;
            SqlConnection cn = null;
            bDropUserSuccessful = false;
            string sResult = string.Empty; // error message
            try
            {
                // An empty name is not an error: the method returns empty with bDropUserSuccessful
                // false.
                if (string.IsNullOrEmpty(sInstanceName)) // we haven't selected instance yet
                    goto EndOfFunc;
                sqlConnectionString = "Server=.\\" + sInstanceName + ";Integrated Security=true;database=master";
                cn = new SqlConnection(sqlConnectionString);
                cn.Open();             
                sqlConnectionString = "drop login " + ATAOLUser2;
                sResult = ExecuteNonQuery(cn, sqlConnectionString);
                if (sResult.Length > 0)
                    goto EndOfFunc;

                // Set only when the DROP LOGIN ran without an error string, which is the signal
                // the bulk remover uses to clear the map entry.
                bDropUserSuccessful = true;
            }
            catch (System.Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
                goto EndOfFunc;
            }

        // The connection is closed on every exit path, including failures, because all paths reach
        // this label.
        EndOfFunc:
            if (cn != null && cn.State != ConnectionState.Closed)
                cn.Close();
            if (sResult.Length > 0)
                sResult += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sResult;
        }

        /// <summary>
        /// Remove AOL User in all possiblly yheh selected sql express instance name and get some meta info from this selected instance
        /// </summary>
        public static string RemoveAOLUserForAllApplicableInstances(out bool bHasUnSelectAtLeastOneInstance)
        {
            string sResult = string.Empty; // error message
            string sInstanceName;
            bool bDropUserSuccessful = false;
            bHasUnSelectAtLeastOneInstance = false;

            try
            {
                // ToList takes a snapshot of the keys, so the loop can assign map values without
                // enumerating the live key collection.
                foreach (var sInstance in m_dicInstanceHasAOLUserMap.Keys.ToList())
                {
                    if (m_dicInstanceHasAOLUserMap[sInstance])
                    {
                        // The first failure stops the loop. Instances already handled keep their
                        // cleared flags, and later instances stay marked.
                        sResult = RemoveAOLUser(sInstance, out bDropUserSuccessful);
                        if (sResult.Length > 0)
                            goto EndOfFunc;
                        if (bDropUserSuccessful)
                        {
                            // Clearing the flag means a later SelectInstanceName shows no "(*)"
                            // for this instance and will not choose it as the default.
                            m_dicInstanceHasAOLUserMap[sInstance] = false;
                            bHasUnSelectAtLeastOneInstance = true;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
                goto EndOfFunc;
            }

        EndOfFunc:
            if (sResult.Length > 0)
                sResult += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sResult;
        }
        #endregion sql setup, sql express

        #region global AU-SQLLcoalDB
        /// <summary>
        /// Computed on first read and cached. A failed lookup is not cached, so the next read tries
        /// the registry again. Failures are thrown, not returned.
        /// </summary>
        public static string SQLLocalDBBinnDir // it is like C:\Program Files (x86)\Microsoft SQL Server\120\Tools\Binn
        {
            get
            {
                string sResult = "";

                try
                {
                    if (string.IsNullOrEmpty(m_SQLLocalDBBinnDir))
                    {
                        string sSQLLocalDBBinnDir;

                        // Only a successful lookup is stored, which keeps a failure from leaving a
                        // bad path in the cache.
                        sResult = GttSQLLocalDBBinnDir(out sSQLLocalDBBinnDir);
                        if (sResult != "") goto EndOfFunc;
                        m_SQLLocalDBBinnDir = sSQLLocalDBBinnDir;
                    }
                }
                catch (System.Exception e)
                {
                    sResult = e.Message + "\r\n" + e.StackTrace;
                    goto EndOfFunc;
                }

            EndOfFunc:
                if (sResult != "")
                {
                    sResult = sResult + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                    // Throws, because a property getter has no error-string return like the
                    // methods do.
                    throw new Exception(sResult);
                }
                return m_SQLLocalDBBinnDir;
            }
        }
        /// <summary>
        /// Reads the InstanceAPIPath value of the LocalDB 12.0 registration under HKLM, climbs
        /// three directory levels and appends Tools\Binn. Example: a value of
        /// "C:\P\120\X\Y\api.dll" gives "C:\P\120\X\Y", then "C:\P\120\X", then "C:\P\120", and the
        /// result "C:\P\120\Tools\Binn".
        /// </summary>
        public static string GttSQLLocalDBBinnDir(out string sSQLLocalDBBinnDir)
        {
            string sResult = "";
            string sKeyName;
            string sValueName = "InstanceAPIPath";

            sSQLLocalDBBinnDir = "";

            // "HKLM\SOFTWARE\Microsoft\Microsoft SQL Server Local DB\Installed Versions\12.0"
            sKeyName = Path.Combine(@"SOFTWARE", @"Microsoft", @"Microsoft SQL Server Local DB", @"Installed Versions", @"12.0");

            try
            {
                string sValue;
                sResult = RegUtils.GetRegValue(Registry.LocalMachine, sKeyName, sValueName, out sValue);
                if (sResult != "") goto EndOfFunc;
                // The first GetDirectoryName strips the file name from the stored value.
                sSQLLocalDBBinnDir = Path.GetDirectoryName(sValue);
                sSQLLocalDBBinnDir = Path.GetDirectoryName(sSQLLocalDBBinnDir); // .\\100 or .\\110
                sSQLLocalDBBinnDir = Path.GetDirectoryName(sSQLLocalDBBinnDir); // .\Instance API
                sSQLLocalDBBinnDir = Path.Combine(sSQLLocalDBBinnDir, "Tools", "Binn");
            }
            catch (System.Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
                goto EndOfFunc;
            }

        EndOfFunc:
            if (sResult != "")
                sResult = sResult + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sResult;
        }

        /// <summary>
        /// Built once from the major internal version, so each major version gets its own LocalDB
        /// instance. Example: major 7 gives "AUPInstance7".
        /// </summary>
        public static string AULocalDBInstanaceName
        {
            get
            {
                if (string.IsNullOrEmpty(m_AULocalDBInstanaceName))
                {
                    m_AULocalDBInstanaceName = "AUPInstance" + VersionHelper.InternalVersionMajor;
                }
                return m_AULocalDBInstanaceName;
            }
        }

        /// <summary>
        /// One shared, lazily opened connection to master that the attach and detach helpers reuse.
        /// On failure it throws.
        /// </summary>
        public static SqlConnection SqlConnectionForAU
        {
            get
            {
                if (m_SqlConnectionToMasterDBForAU == null)
                {
                    string sResult = string.Empty;
                    string SqlConnectionStringToMasterDBForAU = string.Empty;
                    try
                    {
                        // Under the local system account the Express instance chosen earlier is
                        // used, so SQLExpressInstanceName must already be set.
                        if (NetUtils.IsCurrentUserLocalSystem())
                        {
                            SqlConnectionStringToMasterDBForAU = "Server=.\\" + SQLDBUtils.SQLExpressInstanceName + ";Integrated Security=true;UID=" + ATAOLUser2 + ";PWD=" + ATAOLUser2Pair + ";database=master"; 
                        }
                        else
                        {
                            // Makes sure the LocalDB instance exists first. On first use
                            // CreateAULocalDBInstanace reads this property again, so the getter is
                            // re-entered on the same thread; its lock is a Monitor, which the same
                            // thread can take again, so this does not block.
                            sResult = CreateAULocalDBInstanace();
                            if (sResult.Length > 0)
                                goto EndOfFunc;
                            // If no instance name was cached, the getter exits without an error
                            // and returns null.
                            if (string.IsNullOrEmpty(m_AULocalDBInstanaceName))
                                goto EndOfFunc;
                            // Connection Timeout=20 gives LocalDB up to 20 seconds, which also
                            // covers starting the instance when the first connection arrives.
                            SqlConnectionStringToMasterDBForAU = "Server=(localDB)\\" + m_AULocalDBInstanaceName + ";Integrated security=SSPI;Connection Timeout=20;database=master";
                        }

                        m_SqlConnectionToMasterDBForAU = new SqlConnection(SqlConnectionStringToMasterDBForAU);
                        // The object is stored before Open. If Open throws, later reads return
                        // that same unopened connection, which is why callers check State and open
                        // it themselves.
                        m_SqlConnectionToMasterDBForAU.Open();
                    }
                    catch (System.Exception e)
                    {
                        sResult = e.Message + "\r\n" + e.StackTrace;
                    }

                EndOfFunc:
                    if (sResult != "")
                    {
                        sResult = sResult + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                            + MethodBase.GetCurrentMethod().ToString();
                        throw new Exception(sResult);
                    }
                }

                return m_SqlConnectionToMasterDBForAU;
            }
        }
        /// <summary>
        /// this method returns the name of the AU local DB instance
        /// </summary>
        public static string GetAULocalDBInstanaceName(out string sAULocalDBInstanaceName)
        {
            string sResult = "";
            sAULocalDBInstanaceName = AULocalDBInstanaceName;
            return sResult;
        }
        /// <summary>
        /// Runs "SqlLocalDB.exe info", which prints one instance name per line. A line that equals
        /// the AU instance name, ignoring case, sets bExists. Empty output gives false with no
        /// error.
        /// </summary>
        public static string AULocalDBInstanaceExists(out bool bExists)
        {
            string sResult = "";
            bExists = false;

            try
            {
                string sInstanceName;
                sResult = GetAULocalDBInstanaceName(out sInstanceName);
                if (sResult != "") goto EndOfFunc;


                string sOutput;
                // The exe path is quoted because the Binn directory normally sits under Program
                // Files, which contains spaces.
                sResult = AppUtils.ExecuteFile("\"" + Path.Combine(SQLLocalDBBinnDir, "SqlLocalDB.exe") + "\"", "info", out sOutput);
                if (sResult != "") goto EndOfFunc;
                if (string.IsNullOrWhiteSpace(sOutput))
                    goto EndOfFunc;

                // Trimming removes a trailing newline, so the split yields no empty last line.
                // Each line must still match the whole name exactly.
                sOutput = sOutput.Trim();
                foreach (string sLine in sOutput.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None))
                {
                    if (sLine.Equals(sInstanceName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        bExists = true;
                        goto EndOfFunc;
                    }
                }
            }
            catch (System.Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
                goto EndOfFunc;
            }

        EndOfFunc:
            if (sResult.Length > 0)
                sResult += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sResult;
        }
      
        /// <summary>
        /// The lock serializes creation across threads. Callers include the SqlConnectionForAU
        /// getter, which this method re-enters on the same thread.
        /// </summary>
        public static string CreateAULocalDBInstanace()
        {
            lock (AULocalDBInstanceCreationLockObj) // to avoid dead lock when creating AULocalDBInstance
            {
                string sResult = "";

                try
                {
                    // Under the local system account no LocalDB instance is made; only contained
                    // database authentication is turned on, using the Express connection.
                    if (NetUtils.IsCurrentUserLocalSystem())
                    {
                        string sqlConnectionString = "EXEC master.sys.sp_configure 'CONTAINED DATABASE AUTHENTICATION', 1;RECONFIGURE";
                        sResult = ExecuteNoQueryWT(SqlConnectionForAU, sqlConnectionString);
                        if (sResult.Length > 0)
                            goto EndOfFunc;

                        goto EndOfFunc;
                    }

                    string sLocalDBInstanceName;                    
                    bool bExists;
                    // An instance that already exists returns at once, so the configure step below
                    // runs only right after a new instance is created.
                    sResult = AULocalDBInstanaceExists(out bExists);
                    if (sResult != "") goto EndOfFunc;
                    if (bExists)
                    {
                        goto EndOfFunc;
                    }
                    sResult = GetAULocalDBInstanaceName(out sLocalDBInstanceName);
                    if (sResult != "") goto EndOfFunc;

                    string sOutput;
                    // Creates the instance with LocalDB version 12.0; -s starts it straight away.
                    // The name is quoted in case it holds spaces.
                    sResult = AppUtils.ExecuteFile("\"" + Path.Combine(SQLLocalDBBinnDir, "SqlLocalDB.exe") + "\"", "create \"" + sLocalDBInstanceName + "\" 12.0 -s", out sOutput);
                    if (sResult != "") goto EndOfFunc;

                    string sqlConnectionString2 = "EXEC master.sys.sp_configure 'CONTAINED DATABASE AUTHENTICATION', 1;RECONFIGURE";
                    // Reading SqlConnectionForAU here re-enters its getter. Because the instance
                    // now exists, the nested creation call returns early and the connection to
                    // master can open.
                    sResult = ExecuteNoQueryWT(SqlConnectionForAU, sqlConnectionString2);
                    if (sResult.Length > 0)
                        goto EndOfFunc;
                }
                catch (System.Exception e)
                {
                    sResult = e.Message + "\r\n" + e.StackTrace;
                    goto EndOfFunc;
                }

            EndOfFunc:
                if (sResult.Length > 0)
                    sResult += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                return sResult;
            }
        }

        /// <summary>
        /// A missing instance is not an error, so deleting twice is harmless. The instance name is
        /// passed without quotes here.
        /// </summary>
        public static string DeleteAULocalDBInstanace()
        {
            string sResult = "";

            try
            {
                bool bExists;
                string sOutput;
                sResult = AULocalDBInstanaceExists(out bExists);
                if (sResult != "") goto EndOfFunc;
                if (!bExists)
                {
                    goto EndOfFunc;
                }
                string sLocalDBInstanceName;
                sResult = GetAULocalDBInstanaceName(out sLocalDBInstanceName);
                if (sResult != "") goto EndOfFunc;
                sResult = AppUtils.ExecuteFile("\"" + Path.Combine(SQLLocalDBBinnDir, "SqlLocalDB.exe") + "\"", "delete " + sLocalDBInstanceName, out sOutput);
                if (sResult != "") goto EndOfFunc;
            }
            catch (System.Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
                goto EndOfFunc;
            }

        EndOfFunc:
            if (sResult.Length > 0)
                sResult += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sResult;
        }

        /// <summary>
        /// Expects "&lt;name&gt;.mdf" and "&lt;name&gt;_log.ldf" in the example database folder.
        /// Example: "Demo" uses Demo.mdf and Demo_log.ldf. The database is attached and detached
        /// again inside, so nothing stays attached.
        /// </summary>
        public static string CreateSqlDBFromExistingFilesViaAUDBName(string sDBName)
        {
            string sResult = "";

            try
            {
                string sDataFilePathName = Path.Combine(AUExampleDatabaseDir, sDBName + ".mdf");
                string sLogFilePathName = Path.Combine(AUExampleDatabaseDir, sDBName + "_log.ldf");

                sResult = CreateSqlDBFromExistingFilesForAU(sDataFilePathName, sLogFilePathName);
                if (sResult != "") goto EndOfFunc;
            }
            catch (System.Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
                goto EndOfFunc;
            }
            EndOfFunc:
            if (sResult != "")
                sResult = sResult + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sResult;
        }


        /// <summary>
        /// Does the same attach and detach cycle, then opens a connection that attaches the .mdf by
        /// file name. The caller owns cn and must close it. If Open throws, cn holds the unopened
        /// object.
        /// </summary>
        public static string CreateSqlDBFromExistingFilesViaAUDBName(string sDBName, out SqlConnection cn)
        {
            string sResult = "";
            cn = null;

            try
            {
                string sDataFilePathName = Path.Combine(AUExampleDatabaseDir, sDBName + ".mdf");
                string sLogFilePathName = Path.Combine(AUExampleDatabaseDir, sDBName + "_log.ldf");

                sResult = CreateSqlDBFromExistingFilesForAU(sDataFilePathName, sLogFilePathName);
                if (sResult != "") goto EndOfFunc;

                // check existence
                sResult = ProjectUtils.CheckDataFileFullName(sDataFilePathName);
                if (sResult != "") goto EndOfFunc;

                // Create connection object
                string sConnectionString = GetConnectionStringForAU(sDataFilePathName);
                cn = new SqlConnection(sConnectionString);
                cn.Open();
            }
            catch (System.Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
                goto EndOfFunc;
            }
            EndOfFunc:
            if (sResult != "")
                sResult = sResult + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sResult;
        }


        /// <summary>
        /// Appends the file path and Pooling=false to the cached prefix, which ends in
        /// AttachDBFileName=. Without pooling, closing the connection really ends the server
        /// session instead of leaving it in the pool.
        /// </summary>
        public static string GetConnectionStringForAU(string sDBMDFFilePathName)
        {
            string sResult = "";
            string sConnectionString = "";
            try
            {
                // Example: prefix "Data Source=(localdb)\AUPInstance7;Integrated
                // security=SSPI;AttachDbFileName=" with "D:\db\Demo.mdf" gives
                // "...AttachDbFileName=D:\db\Demo.mdf;Pooling=false". A brace in the prefix makes
                // string.Format throw a FormatException, which is rethrown.
                sConnectionString = string.Format(ConnectionStringForAU + "{0};Pooling=false", sDBMDFFilePathName);
            }
            catch (System.Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
                goto EndOfFunc;
            }

            EndOfFunc:
            if (sResult != "")
            {
                sResult = sResult + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sResult);
            }
            return sConnectionString;
        }


        /// <summary>
        /// Cached prefix for AttachDbFileName connections. It uses the Express instance with the
        /// ATAOLUser2 credentials under the local system account, and the LocalDB instance
        /// otherwise.
        /// </summary>
        public static string ConnectionStringForAU
        {
            get
            {
                if (string.IsNullOrEmpty(m_connectionStringForAU))
                {
                    string sResult = string.Empty;

                    try
                    {
                        string sLocalDBInstanceName;
                        sResult = GetAULocalDBInstanaceName(out sLocalDBInstanceName);
                        if (sResult.Length > 0)
                            goto EndOfFunc;
                        // This check covers both branches. An empty name leaves the field unset,
                        // so null is returned with no exception.
                        if (string.IsNullOrEmpty(sLocalDBInstanceName))
                            goto EndOfFunc;

                        if (NetUtils.IsCurrentUserLocalSystem())
                        {
                            m_connectionStringForAU = "Server=.\\" + SQLDBUtils.SQLExpressInstanceName + ";Integrated Security=true;UID=" + ATAOLUser2 + ";PWD=" + ATAOLUser2Pair + ";AttachDBFileName=";
                        }
                        else
                        {
                            m_connectionStringForAU = @"Data Source=(localdb)\" + sLocalDBInstanceName + ";Integrated security=SSPI;AttachDbFileName=";
                        }
                    }
                    catch (System.Exception e)
                    {
                        sResult = e.Message + "\r\n" + e.StackTrace;
                        goto EndOfFunc;
                    }

                EndOfFunc:
                    if (sResult != "")
                    {
                        sResult = sResult + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                        throw new Exception(sResult);
                    }
                }

                return m_connectionStringForAU;
            }
        }

        /// <summary>
        /// Cached on the first successful lookup. A failure throws and is retried on the next read.
        /// </summary>
        public static string AUExampleDatabaseDir
        {
            get
            {
                string sResult = "";

                try
                {
                    if (string.IsNullOrEmpty(m_AUExampleDatabaseDir))
                    {
                        string sAUExampleDatabaseDir;

                        sResult = AMModelUtils.GetAUExampleDatabaseDir(out sAUExampleDatabaseDir);
                        if (sResult != "") goto EndOfFunc;
                        m_AUExampleDatabaseDir = sAUExampleDatabaseDir;
                    }
                }
                catch (System.Exception e)
                {
                    sResult = e.Message + "\r\n" + e.StackTrace;
                    goto EndOfFunc;
                }

            EndOfFunc:
                if (sResult != "")
                {
                    sResult = sResult + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                    throw new Exception(sResult);
                }
                return m_AUExampleDatabaseDir;
            }
        }

        /// <summary>
        /// Runs the three-argument overload and, if asked, detaches even when that overload failed.
        /// The detach's own returned message is not used.
        /// </summary>
        public static string CreateSqlDBFromProjectNameExistingFiles(string sProjectName, 
            string sDataFilePathName, string sLogFilePathName, bool bDetachAfterward)
        {
            string sResult = string.Empty;
            try
            {
                sResult = 
                    CreateSqlDBFromProjectNameExistingFiles(sProjectName, sDataFilePathName, sLogFilePathName);
                if (sResult != "") goto EndOfFunc;
            }
            catch (System.Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
                goto EndOfFunc;
            }

        EndOfFunc:
            // whether to detach
            if (bDetachAfterward)
            {
                DetachDBAfterConnectionClosureByProjectNameDataFilePathName(sProjectName, sDataFilePathName);
            }

            if (sResult != "")
            {
                sResult = sResult + "\r\n" + sDataFilePathName;
                sResult = sResult + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// From exiting .mdf & .ldf, create instance in the SQL Server Instance,do need to detach at last
        /// </summary>
        /// <param name="sDataFilePathName">full path name of the .mdf file</param>
        /// <returns>error message</returns>
        public static string CreateSqlDBFromExistingFilesForAU(string sDataFilePathName)
        {
            string sResult = string.Empty;
            try
            {
                // get log file full name
                string sLogFilePathName;
                sResult = FileNames.GetSQLLogFilePathNameFromDataFilePathName(sDataFilePathName, out sLogFilePathName);
                if (sResult != "") goto EndOfFunc;

                sResult = 
                    CreateSqlDBFromExistingFilesForAU(sDataFilePathName, sLogFilePathName);
                if (sResult != "") goto EndOfFunc;
            }
            catch (System.Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
                goto EndOfFunc;
            }

        EndOfFunc:
            if (sResult != "")
            {
                sResult = sResult + "\r\n" + sDataFilePathName;
                sResult = sResult + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// From exiting .mdf & .ldf, create instance in the SQL Server Instance,do need to detach at last
        /// </summary>
        /// <param name="sDataFilePathName">full path name of the .mdf file</param>
        /// <param name="sLogFilePathName">full path name of the .ldf file</param>
        /// <returns>error message</returns>
        public static string CreateSqlDBFromExistingFilesForAU(string sDataFilePathName, string sLogFilePathName)
        {
            string sResult = string.Empty;
            string sqlConnectionString = string.Empty;
            string sProjectName = "";
            try
            {                
                // check data file existence
                sResult = ProjectUtils.CheckDataFileFullName(sDataFilePathName);
                if (sResult != "") goto EndOfFunc;

                // The database name is the upper-cased full data file path. Example:
                // "c:\Data\Demo.mdf" becomes "C:\DATA\DEMO.MDF". It contains a separator, so the
                // detach helper acts on it.
                sProjectName = sDataFilePathName.ToUpper(); // dynamics use same file names under same machine without instance name can not be suported
                // The returned message is ignored, so a failure (for example, no such database
                // attached) does not stop the attach.
                DetachDBAfterConnectionClosureForAU(sProjectName);// in order to be able to create the sql db later

                // grant the current user full control of the database files
                sResult = FileFolderUtils.GrantCurrentUserFullControl(new List<string>{sDataFilePathName, sLogFilePathName});
                if (sResult != "")
                    goto EndOfFunc;
                // Brackets are escaped by doubling "]", and the N'...' literals by doubling "'".
                // Example: "C:\x'y\a.mdf" becomes N'C:\x''y\a.mdf'.
                sqlConnectionString = string.Format("CREATE DATABASE [{0}] ON (FILENAME=N'{1}'), (FILENAME=N'{2}') FOR ATTACH", 
                    sProjectName.Replace("]", "]]"), sDataFilePathName.Replace("'", "''"), sLogFilePathName.Replace("'", "''"));
                using (SqlCommand cmd = new SqlCommand())
                {
                    // Reopens if needed, which covers the shared connection having been stored
                    // without a successful Open. The later commands rely on this step having
                    // opened it.
                    if (SqlConnectionForAU.State != ConnectionState.Open)
                    {
                        SqlConnectionForAU.Open();
                    }
                    cmd.Connection = SqlConnectionForAU;
                    cmd.CommandText = sqlConnectionString;
                    cmd.ExecuteNonQuery();
                }

                sqlConnectionString = "ALTER DATABASE [" + sProjectName.Replace("]", "]]") + "] SET READ_WRITE";
                using (SqlCommand cmd = new SqlCommand(sqlConnectionString)) 
                {
                    cmd.Connection = SqlConnectionForAU;
                    cmd.ExecuteNonQuery();
                }


                // SIMPLE recovery stops the log from holding inactive records for log backups.
                sqlConnectionString = "ALTER DATABASE [" + sProjectName.Replace("]", "]]") + "] SET RECOVERY SIMPLE";
                using (SqlCommand cmd = new SqlCommand(sqlConnectionString)) 
                {
                    cmd.Connection = SqlConnectionForAU;
                    cmd.ExecuteNonQuery();
                }

                // ROLLBACK IMMEDIATE ends other sessions on the database so it can go offline.
                // sp_detach_db then releases the files, and the "\n\r" between them just acts as
                // whitespace within one batch.
                sqlConnectionString = "ALTER DATABASE [" + sProjectName.Replace("]", "]]") + "] SET OFFLINE WITH ROLLBACK IMMEDIATE \n\r exec sp_detach_db @dbname = [" + sProjectName.Replace("]", "]]") + "]";
                using (SqlCommand cmd = new SqlCommand(sqlConnectionString)) 
                {
                    cmd.Connection = SqlConnectionForAU;
                    cmd.ExecuteNonQuery();
                }
            }
            catch (System.Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
                goto EndOfFunc;
            }

        EndOfFunc:
            if (sResult != "")
            {
                // The data file path is added to the error text so the failing file can be
                // identified.
                sResult = sResult + "\r\n" + sDataFilePathName;
                sResult = sResult + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// Only names containing a directory separator, meaning path-named databases, are detached.
        /// Example: "DEMO" returns empty without running SQL, while "C:\DATA\DEMO.MDF" is taken
        /// offline and detached. If no such database exists, the server error comes back as the
        /// error string.
        /// </summary>
        public static string DetachDBAfterConnectionClosureForAU(string sDBName)
        {
            string sResult = "";

            try
            {
                if (sDBName.IndexOf(Path.DirectorySeparatorChar) < 0)
                    goto EndOfFunc;
                using (SqlCommand myCmd2 = new SqlCommand("ALTER DATABASE [" + sDBName.Replace("]", "]]") + "] SET OFFLINE WITH ROLLBACK IMMEDIATE \n\r exec sp_detach_db @dbname = [" + sDBName.Replace("]", "]]") + "]")) 
                {
                    myCmd2.Connection = SqlConnectionForAU;
                    myCmd2.ExecuteNonQuery();
                }
            }
            catch (System.Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
                goto EndOfFunc;
            }

        EndOfFunc:
            if (sResult != "")
                sResult = sResult + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sResult;
        }
        #endregion global AU-SQLLcoalDB

        #region global SQL Express setup & AU functionalities
        /// <summary>
        /// Uses GetSQLExpressInstacenNames to fill a list of instances and a name-to-flag map.
        /// bInstalled means at least one instance was listed; bHasAtLeastOneAOLUserMap means at
        /// least one map value is true.
        /// </summary>
        public static string GetSQLExpress2014Status(out bool bInstalled, out bool bHasAtLeastOneAOLUserMap)
        {
            string sResult = "";
            bInstalled = false;
            bHasAtLeastOneAOLUserMap = false;
            try
            {
                // get sql express instance name
                List<string> lstInstance = new List<string>();
                Dictionary<string, bool> dicInstance = new Dictionary<string, bool>();

                string sSetupPathName;
                sResult = GetSQLExpressInstacenNames(out sSetupPathName, lstInstance, dicInstance);
                if (sResult != "") goto EndOfFunc;

                bInstalled = lstInstance.Count > 0;
                if (dicInstance.Count > 0)
                {
                    // Stops at the first true flag; an empty map leaves the output false.
                    foreach (bool bHasAOLUser in dicInstance.Values.ToList())
                    {
                        if (bHasAOLUser)
                        {
                            bHasAtLeastOneAOLUserMap = true;
                            break;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
                goto EndOfFunc;
            }

        EndOfFunc:
            if (sResult != "")
                sResult = sResult + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sResult;
        }
        #endregion

        /// <summary>
        /// Validates the temp database key, then runs the repair on the connection stored for that
        /// key.
        /// </summary>
        public static string FixMissingSignalTags(string sConfigMDBPathName, string sTempDBNameU, string sPw)
        {
            string sResult = "";

            try
            {
                sResult = CheckTempDBNameU(sTempDBNameU);
                if (sResult != "") goto EndOfFunc;

                sResult = FixMissingSignalTags(m_dicTempDBNameUCN[sTempDBNameU]);
                if (sResult != "") goto EndOfFunc;
            }
            catch (System.Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
                goto EndOfFunc;
            }

        EndOfFunc:
            if (sResult.Length > 0)
                sResult += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sResult;
        }

        /// <summary>
        /// Reads the single EOModel value from Setup. A value of 0 returns with nothing done.
        /// Otherwise every signal definition marked MayBeMissing is passed to FixMissingSignalTag,
        /// with EOModel as a string.
        /// </summary>
        public static string FixMissingSignalTags(SqlConnection cn)
        {
            string sResult = "";
            int nEOModel;
            string sEOModel, sSQL;
            DataTable dt = null;

            try
            {
                sSQL = "SELECT EOModel FROM Setup";
                sResult = GetCliRS(cn, sSQL, out dt);
                if (sResult.Length > 0)
                    goto EndOfFunc;
                if (dt == null)
                {
                    sResult = Resources.ReturnedDataTableIsNull;
                    goto EndOfFunc;
                }
                // Zero rows or several rows both count as errors, and the SQL text is added to the
                // message.
                if (dt.Rows.Count != 1)
                {
                    sResult = string.Format(Resources.IncorrectNumberOfRowsReturnedThereShouldExactlyOneRow, dt.Rows.Count.ToString());
                    sResult += "\r\nSQL: " + sSQL;
                    goto EndOfFunc;
                }

                // The unboxing cast needs an int column. A DBNull or a value of another numeric
                // type throws InvalidCastException, which the catch returns as an error.
                nEOModel = (int)dt.Rows[0]["EOModel"];
                if (nEOModel == 0)
                    goto EndOfFunc;
                sEOModel = nEOModel.ToString();

                // The table is released early because only the number is needed; the cleanup at
                // the end covers exits that skip this point.
                if (dt != null)
                {
                    dt.Clear();
                    dt.Dispose();
                    dt = null;
                }

                // Fills AOLSystemHelper.AOLSignalInDBList, which the loop below reads.
                sResult = AOLSystemHelper.InitializeAOLSignalInDB();
                if (sResult != "") goto EndOfFunc;

                foreach (SignalDef signalDef in AOLSystemHelper.AOLSignalInDBList)
                {
                    if (signalDef.MayBeMissing)
                    {
                        // The first failing signal stops the loop, so signals after it are not
                        // checked.
                        sResult = FixMissingSignalTag(cn, signalDef.SigName, signalDef.DefaultTagName, signalDef.Prompt, sEOModel);
                        if (sResult != "") goto EndOfFunc;
                    }
                }
            }
            catch (System.Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
                goto EndOfFunc;
            }

        EndOfFunc:
            if (dt != null)
            {
                dt.Clear();
                dt.Dispose();
                dt = null;
            }
            if (sResult.Length > 0)
                sResult += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sResult;
        }
    }
}
