/*
 * Holds one file clean-up rule and builds it from a semicolon-separated text line. The rule is a
 * relative folder, file name patterns, an age threshold and a flag for empty sub-folders.
 * ParseInputLine splits the line and checks and converts each field. Only when every check passes
 * does it call the constructor and hand the rule back through its out parameter. Parse failures
 * come back as a returned message, while the constructor and Initialize rethrow exceptions with
 * the stack trace and routine name appended.
 */
using AOLLocalization.Properties;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;


namespace WelraRel
{
    public class FileCleanUpInfo
    {
        private string m_RelativePath;
        private double m_Age;
        private bool m_DeleteEmptySubFolders;
        private List<string> m_lstPattern;

        public FileCleanUpInfo(string sRelativePath,
							   double dAge,
                               List<string> lstPattern,
                               bool bDeleteEmptySubFolders)  // Constructor
        {
            // .............................................................
            // STANDARD ERROR TRAPPING SECTION
            // .............................................................
            string sErr = "";
            try
            {
                // Initialize sets defaults first, but every field is then overwritten by the
                // arguments, so a null list passed in is stored as null.
                Initialize();
                m_RelativePath = sRelativePath;
                // The list is stored by reference, so later changes the caller makes to it show
                // through LstPattern.
                m_lstPattern = lstPattern;
                m_Age = dAge;
                m_DeleteEmptySubFolders = bDeleteEmptySubFolders;
            }
            catch (Exception ex)
            {
                // The failure becomes one message with the stack trace and, below, the class and
                // constructor signature, thrown as a plain Exception without the original as inner
                // exception.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErr);
            }
        }

        private void Initialize()  // Initialize all variables
        {
            // .............................................................
            // STANDARD ERROR TRAPPING SECTION
            // .............................................................
            string sErr = "";
            try
            {
                m_RelativePath = "";
                // ParseInputLine treats an age equal to Constants.RMiss as not given, via
                // NumericalUtils.EqualsToRMiss.
                m_Age = Constants.RMiss;
                m_DeleteEmptySubFolders = false;
                m_lstPattern = new List<string> { };
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErr);
            }
        }

        /// <summary>
        /// The properties have no checks, so the rules ParseInputLine enforces (non-blank path, no
        /// "..", at least one pattern) hold only for objects it builds.
        /// </summary>
        public string RelativePath
        {
            get { return m_RelativePath; }
            set { m_RelativePath = value; }
        }

        public double Age
        {
            get { return m_Age; }
            set { m_Age = value; }
        }

        public bool DeleteEmptySubFolders
        {
            get { return m_DeleteEmptySubFolders; }
            set { m_DeleteEmptySubFolders = value; }
        }

        public List<string> LstPattern
        {
            get { return m_lstPattern; }
            set { m_lstPattern = value; }
        }

        /// <summary>
        /// Returns an empty string on success with xFileCleanUpInfo set, or the error message with
        /// xFileCleanUpInfo null. Example: x;"Logs";"*.log;*.tmp";30 gives path Logs, patterns
        /// *.log and *.tmp, and age 30.
        /// </summary>
        public static string ParseInputLine(string sLogFilePathName,
                                            CultureInfo xCultureInfo,
                                            string sLineIn,
                                            out FileCleanUpInfo xFileCleanUpInfo)
        {
            string sErr = "";
            xFileCleanUpInfo = null;

            try
            {
                // Semicolons inside double quotes are swapped for
                // AOLConstants.SemicolonReplacement so the split below does not cut a quoted field
                // apart; each field gets them back later.
                sErr = StringUtils.EscapeCharacterWithinDoubleQuotes(sLineIn,
																			 ';',
																			 AOLConstants.SemicolonReplacement,
																			 out string sLineInUse);
                if (sErr != "")
                {
                    goto Error_Section;
                }
                string[] sFields = sLineInUse.Split(AOLConstants.CharArraySemicolon);
                // Escaped semicolons do not count here, so the example line above has four fields.
                if (sFields.Length != 4 && sFields.Length != 5)
                {
                    sErr = string.Format(Resources.ThereMustBe4Or5FieldsForLine,
                                                    sLineIn);
                    goto Error_Section;
                }
                string sRelativePath = "";
                // The check looks for ".." as a path step (with either separator) and for rooted
                // paths, so a rule cannot climb above the program's folder, e.g. "..\Data" on Windows.
                string sRelativePathFirstPart = "..";
                sRelativePathFirstPart = sRelativePathFirstPart + Path.DirectorySeparatorChar;
                List<string> lstPattern = null;
                double dAge = Constants.RMiss;
                bool bDeleteEmptySubFolders = false;
                // Field 0 is never read. Fields 1 to 3 are path, patterns and age, and field 4, if
                // present, is the sub-folder flag.
                for (int i = 1; i < sFields.Length; i++)
                {
                    sErr = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFields[i]);
                    if (sErr != "")
                    {
                        goto Error_Section;
                    }
                    // Quotes are stripped before the placeholder turns back into ";", so
                    // "*.log;*.tmp" arrives as *.log;*.tmp for the pattern split.
                    sFields[i] = sFields[i].Trim().Replace(AOLConstants.SemicolonReplacement, ";");

                    if (i == 1)  // Relative path
                    {
                        // Only the check uses this normalized copy: on Windows a/../b becomes
                        // a\..\b, which contains ..\ and is rejected.
                        string sPathCheck = sFields[i].Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
                        if (sPathCheck.IndexOf(sRelativePathFirstPart) >= 0
                            || sPathCheck == ".."
                            || sPathCheck.EndsWith(Path.DirectorySeparatorChar + "..")
                            || Path.IsPathRooted(sPathCheck))
                        {
                            sErr = string.Format(Resources.RelativePathCannotContain,
                                                        sRelativePathFirstPart);
                            goto Error_Section;
                        }
                        // The stored path keeps its separators as written, not the normalized
                        // form.
                        sRelativePath = sFields[i].Trim();
                    }
                    else if (i == 2)  // Pattern
                    {
                        // Splitting on ";" gives one pattern per entry; a split error ends
                        // parsing.
                        sErr = StringUtils.StringToList(sFields[i],
                                                                ';',
                                                                true,
                                                                out lstPattern);
                        if (sErr == "")
                        {
                            continue;
                        }
                        goto Error_Section;
                    }
                    else if (i == 3)  // Age
                    {
                        // NumberStyles.Any with the given culture accepts that culture's
                        // separators, so with a comma decimal separator 1,5 reads as 1.5.
                        if (double.TryParse(sFields[i], NumberStyles.Any, xCultureInfo, out dAge))
                        {
                            continue;
                        }

                        sErr = string.Format(Resources.CannotBeParsedIntoARealNumberBasedOnTheGivenCulture,
                                                        sFields[i],
                                                        xCultureInfo.ToString()
                                                        );
                        goto Error_Section;
                    }
                    else  // Optional sub-folder clean-up flag
                    {
                        // Any other text, compared without case, silently leaves the flag false.
                        if ( i == 4 && string.Compare("CleanSubFolders", sFields[i], true) == 0)
                        {
                            bDeleteEmptySubFolders = true;
                        }
                    }
                }

                // General error check
                if (sRelativePath == "")
                {
                    sErr = Resources.RelativePathCannotBeBlank;
                    goto Error_Section;
                }
                if (NumericalUtils.EqualsToRMiss(dAge))
                {
                    sErr = Resources.TheThresholdFileAgeMustBeSpecified;
                    goto Error_Section;
                }
                if (lstPattern == null)  // Should not happen
                {
                    sErr = Resources.FileNamePatternCannotBeBlank;
                    goto Error_Section;
                }
                // A pattern field that yields no entries is rejected just like a missing list.
                if (lstPattern.Count == 0)
                {
                    sErr = Resources.FileNamePatternCannotBeBlank;
                    goto Error_Section;
                }

                // Now the record
                xFileCleanUpInfo = new FileCleanUpInfo(sRelativePath,
													   dAge,
                                                       lstPattern,
                                                       bDeleteEmptySubFolders);
            }
            catch (Exception ex)
            {
                // Exceptions, including one rethrown by the constructor, become the returned
                // message instead of escaping.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Every goto lands here, and the out value is still null because the rule is built
            // only after all checks.
            Error_Section:
            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErr;
        }
    }
}
