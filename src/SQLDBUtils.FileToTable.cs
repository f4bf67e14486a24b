/*
 * Reads model settings from the Models table and loads delimited text files into SQL Server tables
 * with BULK INSERT, with helpers that build and trim bcp format files. Every public method returns
 * an empty string on success or an error message with a "Routine=" class and method name appended.
 * Exceptions are caught and turned into such messages, and every failure jumps to a shared
 * Label_Return block that releases tables or connections. The loading methods follow one order:
 * read or write the data file in a work directory, pass it through a FileFolderUtils fixer for the
 * last string field, write it back, write the format text as Schema.fmt in that directory, and
 * only then run the bulk command. Because the format file name is fixed, calls that share a work
 * directory overwrite each other's Schema.fmt.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Reflection;

using System.Data;
using Microsoft.SqlServer.Management.Common;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Sdk.Sfc;
using AOLLocalization;

namespace WelraRel
{
    public partial class SQLDBUtils
    {
        #region MyWork
        /// <summary>
        /// Succeeds only when Models holds exactly one row, then returns that row's ModelName and
        /// MID. Zero rows or several rows produce a formatted error carrying the row count, and the
        /// out values keep their defaults of 0 and "".
        /// </summary>
        public static string GetModelNameMIDIfOnlyOneModel(SqlConnection cn, out int iMID, out string sModelName)
        {
            string sErrRet = "";
            string sSQL = "";
            DataTable dt = null;
            iMID = 0;
            sModelName = "";
            try
            {
                sSQL = "SELECT ModelName, MID FROM Models";
                sErrRet = GetCliRS(cn, sSQL, out dt);
                if (sErrRet.Length > 0)
                    goto Label_Return;
                // For example, two rows give Rows.Count 2, so the error text is formatted with "2"
                // and neither out value is filled.
                if (dt.Rows.Count != 1)
                {
                    sErrRet = string.Format(AOLLocalization.Properties.Resources.TableTextSetupShouldContainExactlyOneRecordButItContainsRecordS, dt.Rows.Count.ToString());
                    goto Label_Return;
                }
                DataRow dr = dt.Rows[0];
                sModelName = dr["ModelName"].ToString();
                // A direct cast, so the MID column must come back as a boxed int; any other type
                // throws and is reported through the catch block.
                iMID = (int)dr["MID"];
            }
            catch (System.Exception ex)
            {
                sErrRet = ex.Message + "\r\n" + ex.StackTrace;
            }
        // Reached by goto and by normal fall-through, so the table is cleared and disposed on
        // every path.
        Label_Return:
            if (dt != null) { dt.Clear(); dt.Dispose(); dt = null; }
            if (sErrRet.Length > 0)
                sErrRet = sErrRet + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return sErrRet;
        }
        /// <summary>
        /// Wraps GetModelAttrsByMID, keeps only the solution type, name and the two directories,
        /// and adds the model type and the full path of the online variable-list data file.
        /// </summary>
        public static string GetModelAttrsByMIDEx(SqlConnection cn,
                                                  int iMID, out short iSolType, out string sModelName,
                                                  out short iModelType,
                                                  out string sOffDir, out string sOnDir, 
                                                  out string sVarDBDataFilePathName
            )
        {
            string sErrRet = "";
            iSolType = 0;
            iModelType = 0;

            sOffDir = "";
            sOnDir = "";

            sModelName = "";
            sVarDBDataFilePathName = "";
            
            try
            {
                // Run-mode, history-root and object-list outputs from the inner call are discarded
                // here.
                sErrRet = GetModelAttrsByMID(cn, iMID, out iSolType, 
                                             out bool RunModelInRTO, out sModelName, out sOffDir, out sOnDir, out string HistoryRoot, out string ObjectList);
                if (sErrRet.Length > 0)
                    goto Label_Return;
                // The inner call can succeed with an empty name, so an empty name is treated as
                // "model not found" for this MID.
                if (sModelName.Length == 0)
                {
                    sErrRet = AOLLocalization.Properties.Resources.ModelNotFoundForGivenModelID;
                    goto Label_Return;
                }

                // The model type is derived from the model name and, together with the solution
                // type, picks the data file names.
                iModelType = TypeUtils.GetModelType(sModelName);
                sErrRet = FileFolderUtils.GetVarListDBName(iModelType, iSolType, sModelName,
                                                            out string sInDatfile,
                                                            out string sOnDatFile,
                                                            out string sOffDatFile
                                                            );
                if (sErrRet != "")
                    goto Label_Return;
                // Only the online file name is used: the result is the online directory joined
                // with it, for example "D:\On" and "vars.dat" giving "D:\On\vars.dat".
                sVarDBDataFilePathName = Path.Combine(sOnDir, sOnDatFile);
            }
            catch (System.Exception ex)
            {
                sErrRet = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrRet.Length > 0)
                sErrRet = sErrRet + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return sErrRet;

        }
        /// <summary>
        /// Like GetModelAttrsByMIDEx, but the caller can supply folders and solution modes in
        /// sFoldersIn and only the missing ones are read from Models. Empty folder parts and
        /// negative mode parts mean "read from the database"; every other output is always read.
        /// </summary>
        public static string GetModelAttrsByMIDExEx(  SqlConnection cn,
                                                      int iMID, string sFoldersIn,
                                                      out string sModelName,        //returned only
                                                      out string sOffDir,           //taken from sFoldersIn, read from Models if empty
                                                      out string sOnDir,            //paths same rule as sOffDir
                                                      out string sHistTop,          //paths same rule as sOffDir
                                                      out short iSolType,           //returned only
                                                      out bool bRunModelInRTO,      //returned only
                                                      out short iModelType,         //returned only
                                                      out string sObjectList,       //returned only
                                                      out short iSolMode1,          //taken from sFoldersIn, read from Models if negative
                                                      out short iSolMode2,          //same rule as iSolMode1
                                                      out short iSolMode3,          //same rule as iSolMode1
                                                      out string sVarDBDataFilePathName
            )
        {
            string sErrRet = "";
            bRunModelInRTO = false;
            sModelName = "";
            sVarDBDataFilePathName = "";

            sOffDir = "";
            sOnDir = "";
            sHistTop = "";

            iSolType = 0;
            iModelType = 0;

            iSolMode1 = 0;
            iSolMode2 = 0;
            iSolMode3 = 0;

            sObjectList = "";
            DataTable dt = null;
            try
            {
                string sSQL = "";
                // sFoldersIn must have at least six bar-separated parts: off dir, on dir, history
                // top, mode1, mode2, mode3. Fewer parts or a non-numeric mode throws, and the
                // exception is returned as the error text.
                string[] sArrFolder = sFoldersIn.Split(AOLConstants.CharArrayVerticalBar);

                sOffDir = sArrFolder[0];
                sOnDir = sArrFolder[1];
                sHistTop = sArrFolder[2];
                iSolMode1 = short.Parse(sArrFolder[3]);
                iSolMode2 = short.Parse(sArrFolder[4]);
                iSolMode3 = short.Parse(sArrFolder[5]);

                // The column list grows only for the values the caller left open, so the later
                // dr[...] reads are guarded by the same conditions that added those columns.
                sSQL = "SELECT APRunType, APRunTypeUserEntered, RunModelInRTOMode, RunModelInRTOModeUserEntered, ModelName, ModelNameUserEntered, ObjectList";
                if (sOffDir.Length == 0) sSQL += ", ModelPath, ModelNameUserEntered";
                if (sOnDir.Length == 0) sSQL += ", OnLinePath, OnLinePathUserEntered";
                if (sHistTop.Length == 0) sSQL += ", HistoryRoot, HistoryRootUserEntered";
                if (iSolMode1 < 0) sSQL += ", Case1SolMode, Case1SolModeUserEntered, HEOCase1SolMode, HEOCase1SolModeUserEntered";
                if (iSolMode2 < 0) sSQL += ", Case2SolMode, Case2SolModeUserEntered, HEOCase2SolMode, HEOCase2SolModeUserEntered";
                if (iSolMode3 < 0) sSQL += ", FullCaseFlag, FullCaseFlagUserEntered";
                sSQL += " FROM Models WHERE MID = " + iMID.ToString();

                sErrRet = GetCliRS(cn, sSQL, out dt);
                if (sErrRet.Length > 0) //DBErr
                    goto Label_Return;
                // No row for this MID makes Rows[0] throw, and that exception is returned as the
                // error.
                DataRow dr = dt.Rows[0];
                iSolType = (short)dr["APRunType"];
                sModelName = dr["ModelName"].ToString();
                iModelType = TypeUtils.GetModelType(sModelName);

                // A model counts as run-time when its type is at most 2 and its solution type is
                // 2. For example, type 1 with APRunType 2 qualifies, while type 3 with APRunType 2
                // does not.
                bool bIsThisARunTimeModel = iModelType <= 2 && iSolType == 2;
                bRunModelInRTO = (bool)dr["RunModelInRTOMode"];
                sObjectList = dr["ObjectList"].ToString();

                if (sOffDir.Length == 0) sOffDir = dr["ModelPath"].ToString();
                if (sOnDir.Length == 0) sOnDir = dr["OnLinePath"].ToString();
                // The history root is filled from Models only for run-time or RTO models.
                // Otherwise an empty sHistTop stays empty.
                if ((bIsThisARunTimeModel || bRunModelInRTO) && sHistTop.Length == 0)//sArrFolder[2] is input.
                    sHistTop = dr["HistoryRoot"].ToString();
                // Order matters here: the run-time columns are read before the HEO columns, so for
                // a model that is both run-time and RTO, the Case1/Case2 values win unless the
                // stored value is itself negative.
                if (bIsThisARunTimeModel)
                {
                    if (iSolMode1 < 0) //sArrFolder[3] is input
                        iSolMode1 = (short)dr["Case1SolMode"];
                    if (iSolMode2 < 0) //sArrFolder[4] is input
                        iSolMode2 = (short)dr["Case2SolMode"];
                }
                // The full-case flag is read whenever it was requested, whatever the model kind.
                if (iSolMode3 < 0) //sArrFolder[5] is input
                    iSolMode3 = (short)dr["FullCaseFlag"];
                // The HEO mode columns are parsed from their text form instead of being cast. A
                // model that is neither run-time nor RTO keeps a negative mode1 or mode2 as given.
                if (bRunModelInRTO)
                {
                    if (iSolMode1 < 0) //sArrFolder[3] is input
                        iSolMode1 = short.Parse(dr["HEOCase1SolMode"].ToString());
                    if (iSolMode2 < 0) //sArrFolder[4] is input
                        iSolMode2 = short.Parse(dr["HEOCase2SolMode"].ToString());
                }

                // The table is released early and set to null, so the cleanup at Label_Return
                // skips it.
                if (dt != null) { dt.Clear(); dt.Dispose(); dt = null; }

                sErrRet = FileFolderUtils.GetVarListDBName(iModelType, iSolType, sModelName,
                                                           out string sInDatfile,
                                                           out string sOnDatFile,
                                                           out string sOffDatFile
                                                           );
                if (sErrRet != "")
                    goto Label_Return;
                // As in GetModelAttrsByMIDEx, the result is the online directory, which may come
                // from sFoldersIn, joined with the online data file name.
                sVarDBDataFilePathName = Path.Combine(sOnDir, sOnDatFile);
            }
            catch (System.Exception ex)
            {
                sErrRet = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (dt != null) { dt.Clear(); dt.Dispose(); dt = null; }
            if (sErrRet.Length > 0)
                sErrRet = sErrRet + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return sErrRet;
        }

        /// <summary>
        /// Writes sTableContent to fName in the work directory, then bulk-loads that file through
        /// AddNewRsFromTextFileViaCN with the same arguments.
        /// </summary>
        public static string AddNewRsFromContentStringViaCN(SqlConnection cn, string sWorkDir, string sFieldTerminater, string SchemaIni, string fName, string sTableContent, string Phrase1, string Phrase2)
        {
            string sErrRet = "";
            try
            {
                sErrRet = FileFolderUtils.PutFileContent(Path.Combine(sWorkDir, fName), sTableContent);
                if (sErrRet != "")
                    goto Label_Return;
                sErrRet = AddNewRsFromTextFileViaCN(cn, sWorkDir, sFieldTerminater, SchemaIni, fName, Phrase1, Phrase2);
                if (sErrRet.Length > 0)
                    goto Label_Return;
            }
            catch (System.Exception e)
            {
                sErrRet = e.Message + "\r\n" + e.StackTrace;
            }

        Label_Return:
            if (sErrRet != "")
                sErrRet = sErrRet + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return sErrRet;
        }

        /// <summary>
        /// Bulk-loads fName from the work directory into the table named by the first word of
        /// Phrase1, using SchemaIni as the format file text and sFieldTerminater between fields.
        /// </summary>
        public static string AddNewRsFromTextFileViaCN(SqlConnection cn, string sWorkDir, string sFieldTerminater, string SchemaIni, string fName, string Phrase1, string Phrase2)
        {
            string sErrRet = "";
            string Command;
            string s_pathFileName = string.Empty;
            string sFileContent = string.Empty;
            string sTable = "";
            try
            {
                // The table name is everything before the first space. If Phrase1 is empty, has no
                // space, or starts with a space, sTable stays "". For example, "Tags (A,B)" gives
                // "Tags".
                if (!string.IsNullOrEmpty(Phrase1))
                {
                    int i = Phrase1.IndexOf(' ');
                    if (i > 0)
                        sTable = Phrase1.Substring(0, i);
                }
                // The format file must exist before the bulk insert that references it.
                // Encoding.Default writes it in the system ANSI code page.
                sErrRet = FileFolderUtils.PutFileContentWithEncoding(Path.Combine(sWorkDir, "Schema.fmt"), Encoding.Default, SchemaIni);
                if (sErrRet.Length > 0)
                    goto Label_Return;

                s_pathFileName = Path.Combine(sWorkDir, fName);
                sErrRet = FileFolderUtils.GetFileContent(out sFileContent, s_pathFileName);
                if (sErrRet != "")
                    goto Label_Return;
                // The file is fixed in memory with the same terminator the bulk insert will use,
                // and rewritten in place.
                sErrRet = FileFolderUtils.FixLastStringFieldForTagValsBulkInsertToSQL(sFieldTerminater, ref sFileContent);
                if (sErrRet != "")
                    goto Label_Return;
                sErrRet = FileFolderUtils.PutFileContent(s_pathFileName, sFileContent);
                if (sErrRet != "")
                    goto Label_Return;

                // firstrow = 2 skips the header line. Single quotes in both paths are doubled
                // because they sit inside T-SQL string literals. The terminator is inserted as
                // given.
                Command = string.Format("bulk insert {0} from '{1}' with (fieldterminator = '" + sFieldTerminater + "', rowterminator = '\r\n',  firstrow = 2, FORMATFILE  = '{2}')"
                                        , sTable
                                        , s_pathFileName.Replace("'", "''")
                                        , Path.Combine(sWorkDir, "Schema.fmt").Replace("'", "''")
                                        );
                sErrRet = ExecuteNonQuery(cn, Command);
                if (sErrRet.Length > 0)
                    goto Label_Return;
            }
            catch (System.Exception e)
            {
                sErrRet = e.Message + "\r\n" + e.StackTrace;
            }

        Label_Return:
            if (sErrRet != "")
                sErrRet = sErrRet + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return sErrRet;
        }

        /// <summary>
        /// Checks that Schema.fmt and the data file exist, fixes the data file for
        /// semicolon-separated fields, runs the caller's bulk command, then empties CharVal cells
        /// in sTableName that hold two double quotes.
        /// </summary>
        public static string File2TableB(SqlConnection cn,
                                          string sWorkDir,
                                          string sCommand,
                                          string sTextFilePathName,
                                          string sTableName)
        {
            string sErrRet = "";
            try
            {
                // Schema.fmt is expected to have been written already by an earlier step; this
                // method only checks that it is present.
                string sDir = sWorkDir + Path.DirectorySeparatorChar;
                string schemaFilePathName = sDir + "Schema.fmt";
                if (File.Exists(schemaFilePathName) == false)
                {
                    sErrRet = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, schemaFilePathName);
                    goto Label_Return;
                }

                if (File.Exists(sTextFilePathName)== false)
                {
                    sErrRet = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sTextFilePathName);
                    goto Label_Return;
                }
                string sFileContent;
                sErrRet = FileFolderUtils.GetFileContent(out sFileContent, sTextFilePathName);
                if (sErrRet != "")
                    goto Label_Return;
                // The semicolon terminator is assumed here, so sCommand should use the same field
                // terminator.
                sErrRet = FileFolderUtils.FixLastStringFieldForTagValsBulkInsertToSQL(AOLConstants.StringSemicolon, ref sFileContent);
                if (sErrRet != "")
                    goto Label_Return;
                sErrRet = FileFolderUtils.PutFileContent(sTextFilePathName, sFileContent);
                if (sErrRet != "")
                    goto Label_Return;
                // sCommand is run as given and must already name the data file and the format
                // file.
                sErrRet = ExecuteNonQuery(cn, sCommand);
                if (sErrRet.Length > 0)
                    goto Label_Return;

                // After the load, a CharVal cell holding exactly two double-quote characters is
                // turned into an empty string.
                sCommand = "UPDATE " + sTableName + " SET CharVal='' WHERE CharVal='\"\"'";
                sErrRet = ExecuteNonQuery(cn, sCommand);
                if (sErrRet.Length > 0)
                    goto Label_Return;
            }
            catch (System.Exception e)
            {
                sErrRet = e.Message + "\r\n" + e.StackTrace;
            }

        Label_Return:
            if (sErrRet != "")
                sErrRet = sErrRet + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return sErrRet;

        }

        /// <summary>
        /// Loads sTextFileName from the work directory through the caller's SQL, after fixing the
        /// file and writing sSchemaIni as Schema.fmt. It then empties quoted-empty CharVal cells in
        /// TagValsTemp and checks the row count with ConfirmCount.
        /// </summary>
        public static string File2TableC(string sPw, //password
                           SqlConnection cn,
                           string sSchemaIni,
                           string sSQL,
                           string sSQLConfirm,
                           int nRsCount,
                           string sSubWorkFolder, //20-0607
                           string sWorkDirTop,
                           string sTextFileName)
        {
            string sErrRet = "";
            try
            {
                string sWorkDir;
                // The work directory is the top folder plus the subfolder when one is given. For
                // example, "D:\W" and "S1" give "D:\W\S1".
                if (sSubWorkFolder.Length > 0)
                    sWorkDir = Path.Combine(sWorkDirTop, sSubWorkFolder); //20-0607
                else
                    sWorkDir = sWorkDirTop;
                string sDir = sWorkDir + Path.DirectorySeparatorChar;
                string sTextFilePathName = sDir + sTextFileName;
                if (File.Exists(sTextFilePathName) == false)
                {
                    sErrRet = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sTextFilePathName);
                    goto Label_Return;
                }

                string sSQLTable = string.Format("[{0}].[dbo].[{1}]", cn.Database, "TagValsTemp");

                string sFileContent;

                string sDataFilePathName = Path.Combine(sWorkDir, sTextFileName);

                sErrRet = FileFolderUtils.GetFileContent(out sFileContent, sDataFilePathName);
                if (sErrRet != "")
                    goto Label_Return;
                sErrRet = FileFolderUtils.FixLastStringFieldForTagValsBulkInsertToSQL(AOLConstants.StringSemicolon, ref sFileContent);
                if (sErrRet != "")
                    goto Label_Return;
                sErrRet = FileFolderUtils.PutFileContent(sDataFilePathName, sFileContent);
                if (sErrRet != "")
                    goto Label_Return;

                sErrRet = FileFolderUtils.PutFileContentWithEncoding(Path.Combine(sWorkDir, "Schema.fmt"), Encoding.Default, sSchemaIni);
                if (sErrRet.Length > 0)
                    goto Label_Return;

                // "PPPPP" in sSQL is replaced by the top work folder, not by the combined
                // subfolder path, so any subfolder must already be written into sSQL.
                string sSQL1 = sSQL.Replace("PPPPP", sWorkDirTop);
                sErrRet = ExecuteNonQuery(cn, sSQL1);
                if (sErrRet.Length > 0)
                    goto Label_Return;

                // This fix-up is fixed to TagValsTemp, whatever table sSQL loads.
                sSQL = "UPDATE TagValsTemp SET CharVal='' WHERE CharVal='\"\"'";
                sErrRet = ExecuteNonQuery(cn, sSQL);
                if (sErrRet.Length > 0)
                    goto Label_Return;

                // The final step's result is the method's result: a count mismatch reported by
                // ConfirmCount becomes the error.
                sErrRet = ConfirmCount(cn, sSQLConfirm, nRsCount);
            }
            catch (System.Exception e)
            {
                sErrRet = e.Message + "\r\n" + e.StackTrace;
            }

        Label_Return:
            if (sErrRet.Length > 0)
                sErrRet = sErrRet + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return sErrRet;

        }

        public static string CreateAttachedJetTable(string ClientFolderName, string FTableName
                                                     , string DBPathName, string FDBPathName, string sFPW)
        {
            string sErrRet = "";

           if (sErrRet != "")
                sErrRet = sErrRet + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return sErrRet;
        }

        /// <summary>
        /// Finds the SMO SqlDataType member whose numeric value equals iIn and returns its name.
        /// </summary>
        static public string SQLDataTypeEnumValueToShortName(short iIn, out string sShortName)
        {
            string sErrRet = "";
            sShortName = "";
            try
            {
                Array arr;
                short i;
                Type PER = typeof(Microsoft.SqlServer.Management.Smo.SqlDataType);
                arr = Enum.GetValues(PER);
                // GetValues and GetNames are both ordered by value, so index n in one matches
                // index n in the other.
                for (int n = 0; n < arr.Length; n++)
                {
                    // The enum value is cast to short for the comparison. The first member with a
                    // matching value wins.
                    i = (short)(Microsoft.SqlServer.Management.Smo.SqlDataType)arr.GetValue(n);
                    if (iIn == i)
                    {
                        sShortName = (string)Enum.GetNames(PER).GetValue(n);
                        // With no '.' in the name, LastIndexOf gives -1 and the whole name is
                        // kept.
                        sShortName = sShortName.Substring(sShortName.LastIndexOf('.') + 1);
                        goto Label_Return;
                    }
                }
                // Reached only when no member matched. The message names the value and the enum
                // type.
                sErrRet = string.Format(AOLLocalization.Properties.Resources.TheSpecifiedValueIsNotAValidValueFor, iIn.ToString(), PER.Name);
            }
            catch (System.Exception ex)
            {
                sErrRet = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrRet != "")
                sErrRet = sErrRet + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return sErrRet;

        }




        /// <summary>
        /// TagValsFile To DB Table Routine
        /// </summary>
        public static string TagValsFile2Table(string sProjectName, string sWorkDir, string sFilecontent,
                                               string sRunTimeInfoDBPathName)
        {
            // Writes sFilecontent as TagVals.txt in the work directory and bulk-inserts it into
            // the TagVals table of the database opened from sRunTimeInfoDBPathName. Its own
            // temporary connection is closed at Label_Return on every path that opened it.
            string sErrRet = "";
            string sDir = null;

            string sSchemaFile;
            string sCommand = "";
            SqlConnection cn = null;
            string sTable = string.Empty;
            try
            {
                sErrRet = AppUtils.CheckWorkDir(sWorkDir);
                if (sErrRet.Length > 0)
                    goto Label_Return;
                sDir = sWorkDir + Path.DirectorySeparatorChar;
                // The connection is opened here and owned by this method.
                sErrRet = SQLDBUtils.ConnectToDBForTempUse(sRunTimeInfoDBPathName, out cn);
                if (sErrRet != "")
                    goto Label_Return;
                string sDataFilePathName = sDir + "TagVals.txt";

                // An old TagVals.txt is deleted first so no stale data survives a step that does
                // not write the file.
                if (File.Exists(sDataFilePathName))
                    File.Delete(sDataFilePathName);

                //in case remoteEmodel has a tag name contains a "value" without double quote which is bigger than "
                if (sFilecontent.IndexOf("\"\"") <= 0 && sFilecontent.IndexOf('\"') != 1 && sFilecontent.IndexOf('\"') >= 0) //not found "" and not AL0207, "AL0207 , not found " and foune " exists both be left alone.
                {
                    // Every double quote is stripped when the content has a quote, no "" pair
                    // appears past index 0, and the first quote is not at index 1. For example,
                    // content with its first quote at index 5 is stripped. Unlike
                    // Files2TextTablesViaCN, a first quote at index 0 also qualifies here.
                    sFilecontent = sFilecontent.Replace("\"", "");

                    sErrRet = FileFolderUtils.PutFileContent(sDataFilePathName, sFilecontent);
                    if (!string.IsNullOrEmpty(sErrRet))
                        goto Label_Return;
                }

                // The fixer runs on the content whether or not quotes were stripped, and its
                // result is written over any file written just above.
                sErrRet = FileFolderUtils.FixLastStringFieldForTagValsBulkInsertToSQL(AOLConstants.StringSemicolon, ref sFilecontent);
                if (sErrRet != "")
                    goto Label_Return;
                sErrRet = FileFolderUtils.PutFileContent(sDataFilePathName, sFilecontent);
                if (sErrRet.Length > 0)
                    goto Label_Return;

                // The format text comes from GetSQLSchemaForRunTiimeTagVals for a semicolon
                // terminator, matching the fieldterminator in the command below.
                sErrRet = GetSQLSchemaForRunTiimeTagVals(AOLConstants.StringSemicolon, out sSchemaFile);
                if (sErrRet.Length > 0)
                    goto Label_Return;
                sErrRet = FileFolderUtils.PutFileContentWithEncoding(Path.Combine(sWorkDir, "Schema.fmt"), Encoding.Default, sSchemaFile);
                if (sErrRet.Length > 0)
                    goto Label_Return;
                // The target is fully qualified with the connection's current database name.
                sTable = string.Format("[{0}].[dbo].[{1}]", cn.Database, "TagVals");
                // The row terminator is written as escape sequences inside the SQL text. firstrow
                // = 2 skips the header, and quotes in both paths are doubled for the T-SQL
                // literal.
                sCommand = string.Format("bulk insert {0} from '{1}' with (fieldterminator = ';', rowterminator = '\\r\\n',  firstrow = 2, FORMATFILE  = '{2}')",
                                            sTable,
                                            sDataFilePathName.Replace("'", "''"),
                                            Path.Combine(sWorkDir, "Schema.fmt").Replace("'", "''")
                                          );
                sErrRet = ExecuteNonQuery(cn, sCommand);
                if (sErrRet.Length > 0)
                    goto Label_Return;
            }
            catch (Exception e)
            {
                sErrRet = e.Message + "\r\n" + e.StackTrace;
            }

        Label_Return:
            if (cn != null)
            {
                // true is passed here, while Files2TextTablesViaCN passes false when closing its
                // connection.
                SQLDBUtils.CloseDBConnection(ref cn, true);
            }
            if (sErrRet.Length > 0)
                sErrRet = sErrRet + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return sErrRet;

        }
        
        /// <summary>
        /// Uses bcp through xp_cmdshell to write a non-XML format file for sTableName to sFileName.
        /// It uses Unicode character data (-w), semicolon fields, and a trusted connection to
        /// conn.DataSource. The path is resolved on the machine where SQL Server runs.
        /// </summary>
        public static string CreateFrmFileForSQLWithBCP(SqlConnection conn, string sFileName, string sTableName) // 21-0218
        {
            string sErrRet = String.Empty;
            string sCmd = String.Empty;
            bool bCmdShellEnabledHere = false;
            try
            {
                // Both names sit inside double quotes on the bcp command line, so a double quote
                // in either is rejected up front.
                if ((sTableName ?? "").Contains("\"") || (sFileName ?? "").Contains("\""))
                {
                    sErrRet = "Table name and file name must not contain double quotes.";
                    goto Label_Return;
                }
                DataTable dtCfg = null;
                // Reads whether xp_cmdshell is currently in use, so the method knows whether it
                // must turn it back off.
                sErrRet = GetCliRS(conn, "SELECT CONVERT(int, value_in_use) AS v FROM sys.configurations WHERE name = 'xp_cmdshell'", out dtCfg);
                if (sErrRet.Length > 0) goto Label_Return;
                // The flag is true when the row is missing or the value is not 1, meaning this
                // method is the one switching the option on. Because it is set before the enabling
                // call, a failure at any later step still leads to the switch-off at Label_Return.
                bCmdShellEnabledHere = !(dtCfg != null && dtCfg.Rows.Count > 0 && Convert.ToInt32(dtCfg.Rows[0]["v"]) == 1);
                if (dtCfg != null) { dtCfg.Clear(); dtCfg.Dispose(); dtCfg = null; }
                // bcp runs through xp_cmdshell, so the option is switched on for the whole server
                // before the call. This needs a login with rights to change server configuration,
                // and the setting is switched back off afterwards if it was off before.
                sCmd = "EXEC master.sys.sp_configure 'show advanced options', 1;RECONFIGURE;EXEC master.sys.sp_configure 'xp_cmdshell', 1;RECONFIGURE";    
                sErrRet = ExecuteNoQueryWT(conn, sCmd);
                if (sErrRet.Length > 0) goto Label_Return;
                // Single quotes are doubled because the whole bcp line is a T-SQL string literal
                // passed to xp_cmdshell.
                sCmd = String.Format("EXEC master..xp_cmdshell 'bcp \"{0}\" format nul -f \"{1}\" -w -t {2} -S {3} -T '"
                                     , (sTableName ?? "").Replace("'", "''")
                                     , (sFileName ?? "").Replace("'", "''")
                                     , AOLConstants.StringSemicolon
                                     , conn.DataSource
                                     );
                sErrRet = ExecuteNoQueryWT(conn, sCmd);
                if (sErrRet.Length > 0) goto Label_Return;
            }
            catch(System.Exception ex)
            {
                sErrRet = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (bCmdShellEnabledHere)
            {
                // An error from switching the option back off is reported only when nothing failed
                // earlier, so the first error wins.
                string sOffErr = ExecuteNoQueryWT(conn, "EXEC master.sys.sp_configure 'xp_cmdshell', 0;RECONFIGURE");
                if (sErrRet.Length == 0) sErrRet = sOffErr;
            }
            if (sErrRet.Length > 0)
                sErrRet = sErrRet + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return sErrRet;
        }

        /// <summary>
        /// Rewrites a bcp non-XML format file so it keeps only the field lines whose column name is
        /// in arrField, renumbered from 1 and written back to the same path.
        /// </summary>
        public static string ProcessFRMFile(string sSchemaFile, List<string> arrField) // 21-0218
        {
            string sErrRet = string.Empty;
            string sSchema = string.Empty;
            string sSchemaNew = string.Empty;
            string[] arrLine = null;
            List<string> lStringReConstruct = new List<string>();
            int nSeq = 0;
            string[] arrWords = null;
            string[] arrWords1 = null;
            string sFieldNameInLine = string.Empty;
            string sLastLine = string.Empty;
            string sFirstColumnDataTypeName = string.Empty;

            try
            {
                // A missing path, a null list or a missing file returns "" without touching
                // anything, as do the structural checks below.
                if (string.IsNullOrEmpty(sSchemaFile) || arrField == null)
                    goto Label_Return;
                if (File.Exists(sSchemaFile) == false)
                    goto Label_Return;

                if (FileFolderUtils.GetFileContent(sSchemaFile, out sSchema) == false)
                {
                    sErrRet = string.Format(AOLLocalization.Properties.Resources.FailedToReadFrom, sSchemaFile);
                    goto Label_Return;
                }
                if (sSchema.Length == 0)
                {
                    sErrRet = string.Format(AOLLocalization.Properties.Resources.FileIsEmpty, sSchemaFile);
                    goto Label_Return;
                }

                arrLine = sSchema.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                if (arrLine == null || arrLine.Length <= 2/*first line is version, second line is number of fields*/)
                    goto Label_Return;
                // The count line is replaced by arrField.Count, not by the number of lines
                // actually kept.
                lStringReConstruct.Add(arrLine[0]);
                lStringReConstruct.Add(arrField.Count.ToString());

                // Any field line that does not split into exactly eight tokens stops the method
                // before writing, and it returns "".
                for (int i = 2; i < arrLine.Length; i++)
                {
                    arrWords = arrLine[i].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                    if (arrWords == null || arrWords.Length != 8)
                        goto Label_Return;
                    // Token 4 of the file's last field line is kept. In a bcp field line that
                    // fifth token is the field terminator, and on the last line it ends the row.
                    if (i == arrLine.Length - 1)
                        sFirstColumnDataTypeName = arrWords[4];
                    sFieldNameInLine = arrWords[6];
                    // Token 6 is the column name, matched case-insensitively against arrField.
                    if (arrField.Exists(s => string.Equals(s, sFieldNameInLine, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // The line is split again without removing empties, so its original
                        // spacing survives when only token 0 is replaced by the new sequence
                        // number.
                        arrWords1 = arrLine[i].Split(new string[] { " " }/*separator*/, StringSplitOptions.None/*don't remove empty entries*/);
                        nSeq++;
                        arrWords1[0] = nSeq.ToString();
                        string sOneLine = string.Join(" ", arrWords1);
                        lStringReConstruct.Add(sOneLine);
                    }
                }
                // If no field matched, the last entry is the count line, which fails the
                // eight-token check, so nothing is written.
                sLastLine = lStringReConstruct[lStringReConstruct.Count - 1];
                arrWords = sLastLine.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                if (arrWords == null || arrWords.Length != 8)
                    goto Label_Return;
                // When the last kept field was not the file's last field, it takes over the
                // row-ending token. For example, keeping A and B out of A,B,C gives B the token
                // from C's line.
                if (string.Equals(arrWords[4], sFirstColumnDataTypeName, StringComparison.InvariantCultureIgnoreCase) == false)
                {
                    lStringReConstruct[lStringReConstruct.Count - 1] = sLastLine.Replace(arrWords[4], sFirstColumnDataTypeName);
                }
                // The extra entry makes the joined text end with a line break after the last field
                // line.
                lStringReConstruct.Add("\r\n");
                sSchemaNew = String.Join(Environment.NewLine, lStringReConstruct);
                sErrRet = FileFolderUtils.PutFileContentWithEncoding(sSchemaFile, Encoding.Default, sSchemaNew);
                if (sErrRet.Length > 0) goto Label_Return;
            }
            catch(System.Exception ex)
            {
                sErrRet = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrRet.Length > 0)
                sErrRet = sErrRet + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return sErrRet;
        }

        /// <summary>
        /// Loads each table's &lt;name&gt;.txt from the work folder with its own command and format
        /// text, then confirms the row counts and runs a fix-up when a Variables table is in the
        /// list. arrTable, arrSchemaIni, arrCommand and arrRSCount are parallel arrays indexed
        /// together over arrCommand's bounds.
        /// </summary>
        public static string Files2TextTablesViaCN(SqlConnection cnConfig, 
                                           string sWorkDirTop, string sVer,
                                           string sDelimiter, 
                                           string sPw, //password
                                           ref string[] arrTable, 
                                           ref string[] arrSchemaIni,
                                           ref string[] arrCommand,
                                           ref int[] arrRSCount,
                                           string sWorkingFolderName,
                                           bool bIsTextTable,
                                           Dictionary<string, List<string>> dicTableFieldsToLoad = null)
        {
            string sErrRet = "";
            string sWorkDir = null;
            string sVarDBDataFilePathName = "";
            string sDir = null;

            string sSQL1;

            short i;
            DataTable dt = null;
            string sDataFilePathName = "";
            SqlConnection cn = null;
            string sFileContent = "";
            bool bVariableUsed = false;
            string sFieldAlias = string.Empty;
            string sSQL;
            try
            {
                // sVer only has to parse as a number in en-US culture here; the raw string is what
                // is passed on to the fixer and the count check.
                float fVer;
                if (!float.TryParse(sVer, System.Globalization.NumberStyles.Any, AOLConstants.Culture_enUS, out fVer))
                {
                    sErrRet = string.Format(AOLLocalization.Properties.Resources.StringCannotBeParsedAsADouble, sVer);
                    goto Label_Return;
                }
                sWorkDir = Path.Combine(sWorkDirTop, sWorkingFolderName);

                sErrRet = AppUtils.CheckWorkDir(sWorkDir);
                if (sErrRet.Length > 0)
                    goto Label_Return;
                sDir = sWorkDir + Path.DirectorySeparatorChar;

                EncryptUtils.Decryption(sPw);
                // The loads run on a new connection built from cnConfig's connection string, while
                // the count check and fix-up below use cnConfig itself.
                cn = new SqlConnection(cnConfig.ConnectionString);
                cn.Open();

                // The index is a short, so the arrays are walked with 16-bit indexes.
                for (i = (short)arrCommand.GetLowerBound(0); i <= (short)arrCommand.GetUpperBound(0); i++)
                {
                    // This check ignores case, while the sleep check below compares "Variables"
                    // and "Tags" with exact case.
                    if (!bVariableUsed && string.Compare(arrTable[i], "Variables", true) == 0)
                        bVariableUsed = true;
                    sFieldAlias = string.Empty;
                    // A table whose text file is absent is skipped without error, but it is still
                    // part of the arrays passed to the count check.
                    if (File.Exists(sDir + arrTable[i] + ".txt"))
                    {
                        sErrRet = FileFolderUtils.PutFileContentWithEncoding(Path.Combine(sWorkDir, "Schema.Ini"), Encoding.Default, arrSchemaIni[i]);
                        if (!string.IsNullOrEmpty(sErrRet))
                            goto Label_Return;
                        // The same format text is written as Schema.Ini and copied over
                        // Schema.fmt, so a command can reference either name. Both are overwritten
                        // for each table.
                        File.Copy(Path.Combine(sWorkDir, "Schema.Ini"), Path.Combine(sWorkDir, "Schema.fmt"), true);

                        sDataFilePathName = sDir + arrTable[i] + ".txt";
                        if (!FileFolderUtils.GetFileContent(sDataFilePathName, out sFileContent))
                        {
                            sErrRet = string.Format(AOLLocalization.Properties.Resources.FailedToRetrieveFileContentFromOnServerMachine, sDataFilePathName);
                            goto Label_Return;
                        }
                        if (sFileContent.IndexOf("\"\"") <= 0 && sFileContent.IndexOf('\"') != 1 && sFileContent.IndexOf('\"') > 0) //not found "" and not AL0207, "AL0207 , not found " and foune " exists both be left alone
                        {
                            // Same quote stripping as in TagValsFile2Table, except that a first
                            // quote at index 0 does not qualify here, so such content keeps its
                            // quotes.
                            sFileContent = sFileContent.Replace("\"", "");
                            sErrRet = FileFolderUtils.PutFileContent(sDataFilePathName, sFileContent);
                            if (!string.IsNullOrEmpty(sErrRet))
                                goto Label_Return;
                        }
                        // The fixer can return a field name in sFieldAlias. When it does, that
                        // column gets the quoted-empty fix-up after the load.
                        sErrRet = FileFolderUtils.FixLastStringFieldAndRemoveLeftAndRightDoubleQuoteForSQL(sVer, sDelimiter, arrTable[i], bIsTextTable, ref sFileContent, out sFieldAlias);
                        if (sErrRet != "")
                            goto Label_Return;
                        sErrRet = FileFolderUtils.PutFileContent(sDataFilePathName, sFileContent);
                        if (sErrRet != "")
                            goto Label_Return;

                        // As in File2TableC, "PPPPP" becomes the top work folder, not the working
                        // subfolder.
                        sSQL1 = arrCommand[i].Replace("PPPPP", sWorkDirTop);
                        // Before loading more than 50 Tags rows or more than 100 Variables rows,
                        // the loop pauses for half a second.
                        if (arrRSCount[i] > 50 && arrTable[i] == "Tags")
                        {
                            System.Threading.Thread.Sleep(500);
                        }
                        else if (arrTable[i] == "Variables" && arrRSCount[i] > 100)//21-0223 Import text files into sql table in their original order in textfiles
                        {
                            System.Threading.Thread.Sleep(500);
                        }
                        sErrRet = ExecuteNonQuery(cn, sSQL1);
                        if (sErrRet.Length > 0)
                            goto Label_Return;

                        if (sFieldAlias.Length > 0)
                        {
                            // The table name gets a "text" prefix when bIsTextTable is set, for
                            // example "textTags" instead of "Tags".
                            sSQL = "UPDATE " + (bIsTextTable ? "text" : "") + arrTable[i] + " SET [" + sFieldAlias + "]='' WHERE [" + sFieldAlias + "]='\"\"'";
                            sErrRet = SQLDBUtils.ExecuteNonQuery(cn, sSQL);
                            if (sErrRet.Length > 0)
                                goto Label_Return;
                        }
                    }
                }

                // Counts are checked against arrRSCount through cnConfig after every file has been
                // loaded.
                sErrRet = SQLDBUtils.ConfirmRSCountsByCN(cnConfig, sVer, sPw, arrTable, arrRSCount, bIsTextTable);
                if (!string.IsNullOrEmpty(sErrRet))
                    goto Label_Return;
                if (bVariableUsed)
                {
                    sErrRet = SQLDBUtils.FixStartPositionAndFCaseOutTagForAU(cnConfig, sVer);
                    if (sErrRet != "")
                        goto Label_Return;
                }
                if (File.Exists(sVarDBDataFilePathName))
                    File.Delete(sVarDBDataFilePathName);//Clear the RT tag/val file
            }
            catch (Exception e)
            {
                sErrRet = e.Message + "\r\n" + e.StackTrace;
            }

        Label_Return:
            if (dt != null) { dt.Clear(); dt.Dispose(); dt = null; }
            // The connection opened above is closed on every path, including failures after it was
            // opened.
            SQLDBUtils.CloseDBConnection(ref cn, false);
            try
            {
                if (File.Exists(sVarDBDataFilePathName))
                    File.Delete(sVarDBDataFilePathName);//Clear the RT tag/val file
            }
            catch { }
            if (sErrRet.Length > 0)
                sErrRet = sErrRet + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return sErrRet;
        }
        #endregion MyWork
    }
}
