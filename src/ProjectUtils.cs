/*
 * Checks whether project names, model names, folder paths and data file paths are short enough,
 * mostly by building the SQL database names derived from them and comparing their lengths with
 * AOLConstants.MaxLength_SQLDBName. The builders near the end turn a project and model name into a
 * data file path under a fixed directory and ask SQLDBUtils for the matching database name. The
 * middle helpers measure those names, and the public Check methods turn an overflow into a user
 * message. Every method returns an empty string on success or an error text otherwise, exiting
 * through a Finish label that appends the routine name.
 */
namespace WelraRel
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Data.SqlClient;

    /// <summary>
    /// All members are static and share one error convention: an empty string means success and
    /// anything else is a message. Callers test for a non-empty result and jump to Finish, so a
    /// helper's message reaches the top caller unchanged apart from one Routine line added by each
    /// level it passes through.
    /// </summary>
    public class ProjectUtils
    {
        /// <summary>
        /// Builds a variable list database name by putting the model's file name (extension
        /// removed, "_PD" appended) in the project-name position. If that name is over the limit,
        /// it returns a message asking to shorten the model name by half the excess, rounded up.
        /// </summary>
        public static String CheckModelNameLengthForPlantData(string sModelName)
        {
            string sRet = "";

            try
            {
                string s_VarListDBName;
                // GetFileNameWithoutExtension drops both the directory and the extension, so a
                // model path ending in "Plant.hsc" gives "Plant_PD".
                string sDBName_VarListTable = System.IO.Path.GetFileNameWithoutExtension(sModelName) + "_PD";
                sRet = GetVarListDBNameByProjectNameModelName(sDBName_VarListTable, sModelName, APlusRunType.EO, false, out s_VarListDBName);
                if (sRet != "")
                {
                    goto Finish;
                }

                // Reached only when the builder returned an empty string, so s_VarListDBName has
                // been set.
                int nDBNameLength = s_VarListDBName.Length;
                if (nDBNameLength > AOLConstants.MaxLength_SQLDBName)
                {
                    int nExtraCharacters = nDBNameLength - AOLConstants.MaxLength_SQLDBName;
                    // Half of the excess, rounded up. With 5 extra characters, 5 / 2 = 2 and the
                    // odd remainder adds 1, giving 3. With 4 extra characters the result is 2 with
                    // nothing added.
                    int nMaxExtraCharactersForModelName = (nExtraCharacters / 2) + ((nExtraCharacters % 2 == 0) ? 0 : 1);
                    sRet = "The model name is too long because the resulted variable database name (" + s_VarListDBName
                        + ") exceeds " + AOLConstants.MaxLength_SQLDBName.ToString() + " characters.  Please shorten the model name by "
                        + nMaxExtraCharactersForModelName + " characters.";
                }

            }
            catch (Exception e)
            {
                // Any exception becomes the returned message together with its stack trace, so
                // callers get an error string instead of a thrown exception.
                sRet = e.Message + "\r\n" + e.StackTrace;
            }
            Finish:
            if (sRet != "")
            {
                // Each non-empty result, whether it came from a helper, the length check or the
                // catch, gets the reflected class name and the method signature appended before it
                // is returned.
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        /// <summary>
        /// Computes how long the project name may become, given the models that already exist.
        /// MaxLength is the current name length plus the headroom left by the longest derived
        /// database name. If a derived name is already over the limit, the headroom is negative and
        /// MaxLength is shorter than the current name.
        /// </summary>
        public static string GetMaxProjectNameLengthBasedOnAnExistingProject(string sProjectTopDir,
            string sProjectName,
            out int MaxLength
            )
        {
            string sRet = "";

            // Set before the try so that callers see 0 on every error exit.
            MaxLength = 0;

            try
            {
                int MaxLength_VarListDBNameU;
                string sModelNameWMaxLength_VarListDBName;
                int MaxLength_TempVarListDBNameU;
                string sModelNameWMaxLength_TempVarListDBNameU;
                // The current name is also passed as the new name, so the lengths measured below
                // are the ones the name in use produces, and the headroom is relative to its
                // length.
                string sNewProjectName = sProjectName;
                sRet = GetDBNameInfoForNewProjectNameBasedOnAnExistingProject(sProjectTopDir,
                    sProjectName,
                    sNewProjectName,
                    out MaxLength_VarListDBNameU,
                    out sModelNameWMaxLength_VarListDBName,
                    out MaxLength_TempVarListDBNameU,
                    out sModelNameWMaxLength_TempVarListDBNameU);
                if (sRet != "")
                {
                    goto Finish;
                }

                // The helper leaves both model names empty when the existing project has no
                // models. In that case only the project-level names (run info and temporary
                // variable list) limit the length.
                if ((sModelNameWMaxLength_VarListDBName == "") && (sModelNameWMaxLength_TempVarListDBNameU == ""))
                {
                    int MaxLengthOnlyU;
                    sRet = GetDBNameULengthBasedOnProjectNameOnly(sNewProjectName, out MaxLengthOnlyU);
                    if (sRet != "")
                    {
                        goto Finish;
                    }
                    // Worked example: a 10-character name whose longest project-only database name
                    // is 5 characters under MaxLength_SQLDBName gives MaxLength 15. If that name
                    // were 3 characters over the limit, MaxLength would be 7.
                    MaxLength = sNewProjectName.Length + (AOLConstants.MaxLength_SQLDBName - MaxLengthOnlyU);
                    goto Finish;
                }

                // Uses whichever longest name leaves less headroom. On a tie, the else branch
                // gives the same value.
                if (MaxLength_VarListDBNameU > MaxLength_TempVarListDBNameU)
                {
                    MaxLength = sNewProjectName.Length + (AOLConstants.MaxLength_SQLDBName - MaxLength_VarListDBNameU);
                }
                else
                {
                    MaxLength = sNewProjectName.Length + (AOLConstants.MaxLength_SQLDBName - MaxLength_TempVarListDBNameU);
                }
            }
            catch (Exception e)
            {
                sRet = e.Message + "\r\n" + e.StackTrace;
            }

            Finish:
            if (sRet != "")
            {
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        /// <summary>
        /// Returns a message when renaming the existing project to sNewProjectName would push any
        /// model's variable list or temporary variable list database name past MaxLength_SQLDBName.
        /// A project without models is judged by the project-only rule instead.
        /// </summary>
        public static string CheckNewProjectNameLengthForExistingProject(string sCurrentProjectTopDir, string sCurrentProjectName,
            string sNewProjectName
            )
        {
            string sRet = "";

            try
            {
                int MaxLength_VarListDBNameU;
                string sModelNameWMaxLength_VarListDBNameU;
                int MaxLength_TempVarListDBNameU;
                string sModelNameWMaxLength_TempVarListDBNameU;
                sRet = GetDBNameInfoForNewProjectNameBasedOnAnExistingProject(sCurrentProjectTopDir,
                    sCurrentProjectName,
                    sNewProjectName,
                    out MaxLength_VarListDBNameU,
                    out sModelNameWMaxLength_VarListDBNameU,
                    out MaxLength_TempVarListDBNameU,
                    out sModelNameWMaxLength_TempVarListDBNameU);
                if (sRet != "")
                {
                    goto Finish;
                }

                // Empty model names mean the existing project has no models. The helper has
                // already run CheckProjectNameLengthForNewProject in that case, and it runs again
                // here so that its message, if any, carries this method's Routine line.
                if (sModelNameWMaxLength_VarListDBNameU == "" && sModelNameWMaxLength_TempVarListDBNameU == "")
                {                    
                    sRet = CheckProjectNameLengthForNewProject(sNewProjectName);
                    if (sRet != "")
                    {
                        goto Finish;
                    }
                    goto Finish;
                }

                // Comparing only the longest name of each kind is enough, because any overflow
                // shows up in the maximum. The message names the model behind the larger of the
                // two lengths, and a tie goes to the temporary variable list message.
                if (MaxLength_VarListDBNameU > AOLConstants.MaxLength_SQLDBName || MaxLength_TempVarListDBNameU > AOLConstants.MaxLength_SQLDBName)
                {
                    if (MaxLength_VarListDBNameU > MaxLength_TempVarListDBNameU)
                    {
                        sRet = "New project name (" + sNewProjectName + ") is too long, which will result in a variable list database name that is too long"
                            + " for model (" + sModelNameWMaxLength_VarListDBNameU + ")."
                            ;
                        goto Finish;
                    }
                    else
                    {
                        sRet = "New project name (" + sNewProjectName + ") is too long, which will result in a temporary variable list database name that is too long"
                            + " for model (" + sModelNameWMaxLength_TempVarListDBNameU + ")."
                            ;
                        goto Finish;
                    }
                }
            }
            catch (Exception e)
            {
                sRet = e.Message + "\r\n" + e.StackTrace;
            }

            Finish:
            if (sRet != "")
            {
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        /// <summary>
        /// Opens the existing project's configuration database and reads its model list. For each
        /// model, it builds the variable list and temporary variable list database names that
        /// sNewProjectName would produce, then reports the longest of each kind and the model that
        /// produced it. With no models, the outs stay 0 and "", and the result is the project-only
        /// check for the new name.
        /// </summary>
        static string GetDBNameInfoForNewProjectNameBasedOnAnExistingProject(string sProjectTopDir,
            string sProjectName,
            string sNewProjectName,
            out int MaxLength_VarListDBNameU,
            out string sModelNameWMaxLength_VarListDBNameU,
            out int MaxLength_TempVarListDBNameU,
            out string sModelNameWMaxLength_TempVarListDBNameU
            )
        {
            string sRet = "";
            string sDBName_ConfigData;
            string sConfigDataFilePathName;
            SqlConnection _myCN = null;

            // The outs are assigned before the try so they hold defined values on every exit,
            // including errors and the no-model case.
            MaxLength_VarListDBNameU = 0;
            sModelNameWMaxLength_VarListDBNameU = "";
            MaxLength_TempVarListDBNameU = 0;
            sModelNameWMaxLength_TempVarListDBNameU = "";

            try
            {
                sConfigDataFilePathName = Path.Combine(sProjectTopDir, FileNames.ConfigDataFileName);
                sRet = SQLDBUtils.GetDBNameByProjectNameDataFileFullName(sProjectName,
                    sConfigDataFilePathName,
                    false,
                    out sDBName_ConfigData);
                if (sRet != "")
                {
                    goto Finish;
                }

                // _myCN is opened here and is closed at Finish. Every later exit, including the
                // catch, reaches that label.
                sRet = SQLDBUtils.ConnectToDBByProjectNameDataFilePathName(sProjectName, sConfigDataFilePathName, out _myCN);
                if (sRet != "")
                {
                    goto Finish;
                }

                List<string> asModelName;
                sRet = SQLDBUtils.GetModelNameListByCN(_myCN, out asModelName);
                if (sRet != "")
                {
                    goto Finish;
                }
                // An empty model list leaves nothing to measure per model, so only the new project
                // name itself is checked.
                if (asModelName.Count == 0)
                {
                    sRet = CheckProjectNameLengthForNewProject(sNewProjectName);
                    if (sRet != "")
                    {
                        goto Finish;
                    }
                    goto Finish;
                }

                MaxLength_VarListDBNameU = 0;
                sModelNameWMaxLength_VarListDBNameU = "";
                MaxLength_TempVarListDBNameU = 0;
                sModelNameWMaxLength_TempVarListDBNameU = "";
                // The model list comes from the current project's database, while the names are
                // built with the new project name. A strict greater-than keeps the first model
                // seen when two models give names of equal length.
                foreach (string sModelName in asModelName)
                {
                    string sVarListDBName;
                    sRet = ProjectUtils.GetVarListDBNameByProjectNameModelName(sNewProjectName, sModelName, APlusRunType.EO, false, out sVarListDBName);
                    if (sRet != "")
                    {
                        goto Finish;
                    }
                    // Each kind of name is tracked separately, so the two maxima may come from
                    // different models.
                    int nDBNameULength = sVarListDBName.Length;
                    if (nDBNameULength > MaxLength_VarListDBNameU)
                    {
                        MaxLength_VarListDBNameU = nDBNameULength;
                        sModelNameWMaxLength_VarListDBNameU = sModelName;
                    }

                    string sTempVarListDBName;
                    sRet = ProjectUtils.GetTempVarListDBNameByProjectNameModelName(sNewProjectName, sModelName, false, out sTempVarListDBName);
                    if (sRet != "")
                    {
                        goto Finish;
                    }
                    int nTempDBNameULength = sTempVarListDBName.Length;
                    if (nTempDBNameULength > MaxLength_TempVarListDBNameU)
                    {
                        MaxLength_TempVarListDBNameU = nTempDBNameULength;
                        sModelNameWMaxLength_TempVarListDBNameU = sModelName;
                    }
                }
            }
            catch (Exception e)
            {
                sRet = e.Message + "\r\n" + e.StackTrace;
            }

            Finish:
            SQLDBUtils.CloseDBConnection(ref _myCN, true);
            if (sRet != "")
            {
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        /// <summary>
        /// Gets both derived names for one project and model pair, stopping at the first failure.
        /// If the second builder fails, sVarListDBNameU is already filled in and
        /// sTempVarListDBNameU stays empty.
        /// </summary>
        public static string GetVarListDBNamesByProjectNameModelName(string sProjectName, string sModelName, APlusRunType iAPusRunType, bool bCheckLength,
            out string sVarListDBNameU,
            out string sTempVarListDBNameU
            )
        {
            string sRet = "";

            sVarListDBNameU = "";
            sTempVarListDBNameU = "";
            
            try
            {
                sRet = GetVarListDBNameByProjectNameModelName(sProjectName, sModelName, APlusRunType.EO, false, out sVarListDBNameU);
                if (sRet != "")
                {
                    goto Finish;
                }

                sRet = GetTempVarListDBNameByProjectNameModelName(sProjectName, sModelName, false, out sTempVarListDBNameU);
                if (sRet != "")
                {
                    goto Finish;
                }
            }
            catch (Exception e)
            {
                sRet = e.Message + "\r\n" + e.StackTrace;
            }

            Finish:
            if (sRet != "")
            {
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        /// <summary>
        /// Applies the same project-only length rule as CheckProjectNameLengthForNewProject, with
        /// wording that asks the user to rename a project folder being registered.
        /// </summary>
        public static string CheckProjectNameLengthForProjectRegistration(string sProjectName)
        {
            string sRet = "";

            try
            {
                // Check Project name length
                int nDBNameULength;
                sRet = ProjectUtils.GetDBNameULengthBasedOnProjectNameOnly(sProjectName, out nDBNameULength);
                if (sRet != "")
                {
                    goto Finish;
                }
                // Example: a longest derived name 4 characters over MaxLength_SQLDBName asks for
                // the folder name to be shortened by 4.
                if (nDBNameULength > AOLConstants.MaxLength_SQLDBName)
                {
                    sRet = "Project folder name (" + sProjectName + ") is too long."
                        + "  Please rename the folder to shorten its name by " + (nDBNameULength - AOLConstants.MaxLength_SQLDBName).ToString() + " characters."
                        ;
                    goto Finish;
                }
            }
            catch (Exception e)
            {
                sRet = e.Message + "\r\n" + e.StackTrace;
            }

            Finish:
            if (sRet != "")
            {
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        /// <summary>
        /// Uses the per-model delta from GetDeltaForAModelName. A positive delta is the number of
        /// characters to remove from either the project name or the model name, since both feed the
        /// same database names.
        /// </summary>
        public static string CheckProjectNameLengthForPublishToExistingProject(string sProjectName, string sModelName)
        {
            string sRet = "";
            try
            {
                int iDelta;
                sRet = ProjectUtils.GetDeltaForAModelName(sProjectName, sModelName, out iDelta);
                if (sRet != "")
                {
                    goto Finish;
                }
                if (iDelta > 0)
                {
                    sRet = "Project name (" + sProjectName + ") and model name (" + sModelName + ") will lead to a variable data base name that is longer than "
                        + AOLConstants.MaxLength_SQLDBName.ToString() + " characters."
                        + "  Please shorten the project name and/or the model name by " + iDelta.ToString() + " characters."
                        ;

                    goto Finish;
                }
            }
            catch (Exception e)
            {
                sRet = e.Message + "\r\n" + e.StackTrace;
            }

            Finish:
            if (sRet != "")
            {
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }


        /// <summary>
        /// Applies the same delta rule as the method above, but the message only asks to shorten
        /// the project name, because the model name is given.
        /// </summary>
        public static string CheckProjectNameLengthForPublishToCreateANewProject(string sProjectName, string sModelName)
        {
            string sRet = "";
            try
            {
                int iDelta;
                sRet = ProjectUtils.GetDeltaForAModelName(sProjectName, sModelName, out iDelta);
                if (sRet != "")
                {
                    goto Finish;
                }
                if (iDelta > 0)
                {
                    sRet = "Project name (" + sProjectName + ") is too long for the given model name (" + sModelName + ")."
                        + "  Please shorten the project name by " + iDelta.ToString() + " characters."
                        ;

                    goto Finish;
                }
            }
            catch (Exception e)
            {
                sRet = e.Message + "\r\n" + e.StackTrace;
            }

            Finish:
            if (sRet != "")
            {
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        /// <summary>
        /// Measures the project-only database name length and reports how many characters over
        /// MaxLength_SQLDBName it is. Exactly at the limit passes.
        /// </summary>
        public static string CheckProjectNameLengthForNewProject(string sProjectName)
        {
            string sRet = "";

            try
            {
                int nDBNameULength;
                sRet = ProjectUtils.GetDBNameULengthBasedOnProjectNameOnly(sProjectName, out nDBNameULength);
                if (sRet != "")
                {
                    goto Finish;
                }
                if (nDBNameULength > AOLConstants.MaxLength_SQLDBName)
                {
                    sRet = "Project name (" + sProjectName + ") is too long."
                        + "  Please shorten it by " + (nDBNameULength - AOLConstants.MaxLength_SQLDBName).ToString() + " characters."
                        ;
                    goto Finish;
                }
            }
            catch (Exception e)
            {
                sRet = e.Message + "\r\n" + e.StackTrace;
            }

            Finish:
            if (sRet != "")
            {
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        /// <summary>
        /// Measures the longer of two names: the run-info database name, and a temporary variable
        /// list database name built with the fixed model name "x.hsc". Because the model is fixed,
        /// the result varies only with sProjectName.
        /// </summary>
        public static string GetDBNameULengthBasedOnProjectNameOnly(string sProjectName, out int nDBNameULength)
        {
            string sRet = "";

            string sRunInfoDBNameU;
            string sTempVarListDBNameU;
            string sDummyModelName = "x.hsc";
            
            nDBNameULength = 0;
            try
            {
                sRet = GetRunInfoDBNameByProjectName(sProjectName, false, out sRunInfoDBNameU);
                if (sRet != "")
                {
                    goto Finish;
                }

                sRet = GetTempVarListDBNameByProjectNameModelName(sProjectName, sDummyModelName, false, out sTempVarListDBNameU);
                if (sRet != "")
                {
                    goto Finish;
                }

                // Example: a 40-character run-info name and a 52-character temporary name give 52.
                nDBNameULength = Math.Max(sRunInfoDBNameU.Length, sTempVarListDBNameU.Length);
            }
            catch (Exception e)
            {
                sRet = e.Message + "\r\n" + e.StackTrace;
            }

            Finish:
            if (sRet != "")
            {
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
         }

        /// <summary>
        /// An existing model is held to the same rule as a model being added.
        /// </summary>
        public static string CheckModelNameLengthForAnExistingModel(string sProjectName, string sModelName)
        {
            return CheckModelNameLengthForAddModel(sProjectName, sModelName);
        }

        /// <summary>
        /// Returns a message with the exact number of characters to remove when the model's derived
        /// database names would exceed MaxLength_SQLDBName for this project.
        /// </summary>
        public static string CheckModelNameLengthForAddModel(string sProjectName, string sModelName)
        {
            string sRet = "";

            try
            {
                int iDelta;
                sRet = ProjectUtils.GetDeltaForAModelName(sProjectName, sModelName, out iDelta);
                if (sRet != "")
                {
                    goto Finish;
                }
                if (iDelta > 0)
                {
                    sRet = "For the given project name (" + sProjectName + "), the model name (" + sModelName
                        + ") is too long.  Please reduce its length by " + iDelta.ToString() + " characters."
                        ;

                    goto Finish;
                }
            }
            catch (Exception e)
            {
                sRet = e.Message + "\r\n" + e.StackTrace;
            }

            Finish:
            if (sRet != "")
            {
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }
        
        /// <summary>
        /// Uses the same delta test as adding a model, but the message states only that the new
        /// name is too long and gives no count.
        /// </summary>
        public static string CheckModelNameLengthForRenameModel(string sProjectName, string sNewModelName)
        {
            string sRet = "";

            try
            {
                int iDelta;
                sRet = ProjectUtils.GetDeltaForAModelName(sProjectName, sNewModelName, out iDelta);
                if (sRet != "")
                {
                    goto Finish;
                }
                if (iDelta > 0)
                {
                    sRet = "For the given project name (" + sProjectName + "), the new model name (" + sNewModelName
                        + ") is too long.";

                    goto Finish;
                }
            }
            catch (Exception e)
            {
                sRet = e.Message + "\r\n" + e.StackTrace;
            }

            Finish:
            if (sRet != "")
            {
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        /// <summary>
        /// Computes iDelta as the longer of the variable list and temporary variable list database
        /// name lengths minus MaxLength_SQLDBName. A positive value is the overflow in characters;
        /// zero or a negative value means both names fit.
        /// </summary>
        public static string GetDeltaForAModelName(string sProjectName, string sModelName,
            out int iDelta
            )
        {
            string sRet = "";

            // Stays 0 on any error, which the Check callers treat as no overflow. Those callers
            // also see the non-empty sRet and stop first.
            iDelta = 0;
            
            try
            {
                string sVarListDBNameU;
                string sTempVarListDBNameU;
                sRet = ProjectUtils.GetVarListDBNamesByProjectNameModelName(sProjectName, sModelName, APlusRunType.EO, false,
                    out sVarListDBNameU, out sTempVarListDBNameU
                    );
                if (sRet != "")
                {
                    goto Finish;
                }

                int iVarListDBNameULength = sVarListDBNameU.Length;
                int iTempVarListDBNameULength = sTempVarListDBNameU.Length;
                // Example: if the longer name is 3 characters over the limit, iDelta is 3. If it
                // is 4 under, iDelta is -4.
                iDelta = Math.Max(iVarListDBNameULength, iTempVarListDBNameULength) - AOLConstants.MaxLength_SQLDBName;
            }
            catch (Exception e)
            {
                sRet = e.Message + "\r\n" + e.StackTrace;
            }

            Finish:

            if (sRet != "")
            {
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        /// <summary>
        /// Builds the temporary variable list database name. StringUtils derives the data file name
        /// from the model name, the file is placed under a fixed directory, and SQLDBUtils maps the
        /// project name and that file path to a database name.
        /// </summary>
        public static string GetTempVarListDBNameByProjectNameModelName(string sProjectName, string sModelName, bool bCheckLength,
            out string sDBNameU
            )
        {
            string sRet = "";
            sDBNameU = "";

            try
            {
                string sDummyDir = Path.Combine("Z:\\", "DummyDir"); // We use a dummy directory

                Int16 iModelType = TypeUtils.GetModelType(sModelName);
                string sModelNameWOMCExtension;
                string sTempVarListDataFileName;
                string sMCType;
                // Only sTempVarListDataFileName is used afterwards; the other two outputs are not
                // needed here.
                sRet = WelraRel.StringUtils.GetTempVarListDBname(sModelName, out sModelNameWOMCExtension, out sTempVarListDataFileName, out sMCType);
                if (sRet != "")
                {
                    goto Finish;
                }
                string sTempVarListDataFilePathName;

                sTempVarListDataFilePathName = Path.Combine(sDummyDir, sTempVarListDataFileName);
                sRet = SQLDBUtils.GetDBNameByProjectNameDataFileFullName(sProjectName, sTempVarListDataFilePathName, bCheckLength,
                    out sDBNameU);
                if (sRet != "")
                {
                    goto Finish;
                }
            }
            catch (Exception e)
            {
                sRet = e.Message + "\r\n" + e.StackTrace;
            }

            Finish:

            if (sRet != "")
            {
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        /// <summary>
        /// Builds the variable list database name. FileFolderUtils chooses the data file name from
        /// the model type, the run type and the model name, and the rest follows the same
        /// path-then-SQLDBUtils steps as the temporary variable list builder.
        /// </summary>
        public static string GetVarListDBNameByProjectNameModelName(string sProjectName, string sModelName,
            APlusRunType iAPusRunType, bool bCheckLength,
            out string sDBNameU
            )
        {
            string sRet = "";

            short iAPlusRunType = (short)APlusRunType.EO;
            
            sDBNameU = "";

            try
            {
                // The caller's run type replaces the EO default as the first step of the try.
                iAPlusRunType = (short)iAPusRunType;

                string sDummyDir = Path.Combine("Z:\\", "DummyDir"); // We use a arbitrary directory

                Int16 iModelType = TypeUtils.GetModelType(sModelName);
                string sVarListDataFileName;
                string sModelNameWOptimizingExtension;
                string sOptimizingExtensionName;
                // The model type passed here comes from TypeUtils, based on the model name alone.
                sRet = FileFolderUtils.GetVarListDBName(iModelType, iAPlusRunType, sModelName, out sModelNameWOptimizingExtension, out sVarListDataFileName,
                    out sOptimizingExtensionName);
                if (sRet != "")
                {
                    goto Finish;
                }
                string sVarListDataFilePathName = Path.Combine(sDummyDir, sVarListDataFileName);
                sRet = SQLDBUtils.GetDBNameByProjectNameDataFileFullName(sProjectName, sVarListDataFilePathName, bCheckLength,
                    out sDBNameU);
                if (sRet != "")
                {
                    goto Finish;
                }
            }
            catch (Exception e)
            {
                sRet = e.Message + "\r\n" + e.StackTrace;
            }

            Finish:

            if (sRet != "")
            {
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        /// <summary>
        /// Builds the run-info database name, which depends only on the project name. No model name
        /// is involved, which is why GetDBNameULengthBasedOnProjectNameOnly can use it.
        /// </summary>
        public static string GetRunInfoDBNameByProjectName(string sProjectName, bool bCheckLength,
            out string sDBNameU
            )
        {
            string sRet = "";
            sDBNameU = "";

            try
            {

                string sDummyDir = Path.Combine("Z:\\", "DummyDir"); // We use a arbitrary directory

                // Unlike the model-based builders, this one also puts the project name in the path
                // as a folder, giving the fixed directory, then the project, then the run-info
                // file name.
                string sRunInfoDataFilePathName = Path.Combine(sDummyDir, sProjectName, FileNames.RunInfoDataFileName_B);
                sRet = SQLDBUtils.GetDBNameByProjectNameDataFileFullName(sProjectName, sRunInfoDataFilePathName, bCheckLength,
                    out sDBNameU);
                if (sRet != "")
                {
                    goto Finish;
                }

            }
            catch (Exception e)
            {
                sRet = e.Message + "\r\n" + e.StackTrace;
            }

            Finish:

            if (sRet != "")
            {
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        /// <summary>
        /// The 226-character limit is written inline three times in this method; a change to it
        /// must update all three so the message stays consistent with the test.
        /// </summary>
        public static string CheckProjectLocationLength(string sProjectLocaltion)
        {
            string sRet = "";

            try
            {
                // Example: a 230-character location fails and asks for at least 4 characters to be
                // removed; exactly 226 passes.
                if (sProjectLocaltion.Length > 226)
                {
                    sRet = "The path for project location (" + sProjectLocaltion + ") is longer than the maximum allowed length of " + 226.ToString()
                        + " characters."
                        + "  Please shorten it by at least " + (sProjectLocaltion.Length - 226).ToString() + " characters."
                        ;
                    goto Finish;
                }
            }
            catch (Exception e)
            {
                sRet = e.Message + "\r\n" + e.StackTrace;
            }

            Finish:

            if (sRet != "")
            {
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        /// <summary>
        /// Checks the would-be project folder path after a rename against the same inline 227 limit
        /// used by the two top-directory checks below, so the three should change together.
        /// </summary>
        public static string CheckProjectTopDirLengthForRenaming(string sProjectTopDir)
        {
            string sRet = "";

            try
            {
                if (sProjectTopDir.Length > 227)
                {
                    sRet = "New project name is too longer, which will result in a project folder path that exceeds the maximum allowed length of " + 227.ToString()
                        + ".  Please shorten the new project name by at least " + (sProjectTopDir.Length - 227).ToString() + " characters."
                        ;
                    goto Finish;
                }
            }

            catch (Exception e)
            {
                sRet = e.Message + "\r\n" + e.StackTrace;
            }

        Finish:
            if (sRet != "")
            {
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        /// <summary>
        /// Rejects a project top directory longer than 227 characters and reports the excess. For
        /// example, 229 characters asks for 2 to be removed.
        /// </summary>
        public static string CheckProjectTopDirLength(string sProjectTopDir)
        {
            string sRet = "";

            try
            {
                if (sProjectTopDir.Length > 227)
                {
                    sRet = "Project folder (" + sProjectTopDir + ") is longer than the maximum allowed length of " + 227.ToString()
                        + " characters."
                        + "  Please shorten it by at least " + (sProjectTopDir.Length - 227).ToString() + " characters."
                        ;
                    goto Finish;
                }
            }
            catch (Exception e)
            {
                sRet = e.Message + "\r\n" + e.StackTrace;
            }

            Finish:
            if (sRet != "")
            {
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        /// <summary>
        /// Same test and message as CheckProjectTopDirLength, kept as a separate entry point for
        /// registration, so its Routine line names this method.
        /// </summary>
        public static string CheckProjectTopDirLengthForRegistration(string sProjectTopDir)
        {
            string sRet = "";

            try
            {
                if (sProjectTopDir.Length > 227)
                {
                    sRet = "Project folder (" + sProjectTopDir + ") is longer than the maximum allowed length of " + 227.ToString()
                        + " characters."
                        + "  Please shorten it by at least " + (sProjectTopDir.Length - 227).ToString() + " characters."
                        ;
                    goto Finish;
                }
            }
            catch (Exception e)
            {
                sRet = e.Message + "\r\n" + e.StackTrace;
            }

            Finish:
            if (sRet != "")
            {
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }
        
        /// <summary>
        /// Checks the folder part of a data file path against MaxLength_DataFileFolderMicrosoft,
        /// then the whole path against MaxLength_DataFileFullName. Only the first failure is
        /// reported.
        /// </summary>
        public static string CheckDataFileFullName(string sDataFileFullName)
        {
            string sRet = "";

            try
            {
                // The folder is checked first and jumps straight to Finish, so a path that breaks
                // both limits gets only the folder message.
                string sDataFilePath = Path.GetDirectoryName(sDataFileFullName);
                if (sDataFilePath.Length > AOLConstants.MaxLength_DataFileFolderMicrosoft)
                {
                    sRet = "Data file path (" + sDataFilePath + ") exceeded " + AOLConstants.MaxLength_DataFileFolderMicrosoft.ToString() + " characters."
                        + "  Please shorten it by at least " + (sDataFilePath.Length - AOLConstants.MaxLength_DataFileFolderMicrosoft).ToString() + " characters."
                        ;
                    goto Finish;
                }

                // This is the last check, so no jump is needed: control falls through to Finish
                // either way.
                if (sDataFileFullName.Length > AOLConstants.MaxLength_DataFileFullName)
                {
                    sRet = "Data file full path (" + sDataFileFullName + ") exceeds " + AOLConstants.MaxLength_DataFileFullName.ToString() + " characters."
                        + "  Please shorten it by at least " + (sDataFileFullName.Length - AOLConstants.MaxLength_DataFileFullName).ToString() + " characters."
                        ;
                }
            }
            catch (Exception e)
            {
                sRet = e.Message + "\r\n" + e.StackTrace;
            }

            Finish:
            if (sRet != "")
            {
                sRet += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }
    }
}
