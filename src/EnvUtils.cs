/*
 * Adjusts the current process's environment and reads user-profile paths. RemoveATShared32 strips
 * a shared folder under the 32-bit Common Program Files folder from the Path variable.
 * GetUserProfileInfo derives the profile folder and its parent folder, each ending in a directory
 * separator. Both return an empty string on success or an error message naming the routine.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace WelraRel
{
    public class EnvUtils
    {
        /// <summary>
        /// Built once for the type from the 32-bit Common Program Files folder; the removal
        /// searches Path for this full text.
        /// </summary>
        static string ATShared32 = Path.Combine(Environment.GetFolderPath(Environment.
            SpecialFolder.CommonProgramFilesX86), "BelneLia Shared");
        /// <summary>
        /// Removes the folder from Path whether it comes first, last or in the middle, dropping the
        /// adjoining semicolon so no empty entry is left. Only the process copy of Path changes,
        /// because SetEnvironmentVariable is called without a target. After each removal the method
        /// calls itself to remove any further occurrence, and it stops once the folder is no longer
        /// found.
        /// </summary>
        public static string RemoveATShared32()
        {
            string sMessage = "";
            try
            {
                int iLengthOfATShared32 = ATShared32.Length;
                string sPath = Environment.GetEnvironmentVariable("Path");
                int iIndex = sPath.IndexOf(ATShared32);
                if (iIndex < 0)
                    goto L_0;
                int iIndexT;
                // At the start of Path, everything up to and including the next semicolon is
                // dropped, so an entry that merely begins with the folder text, such as a
                // subfolder of it, is removed as well.
                if (sPath.StartsWith(ATShared32, StringComparison.InvariantCultureIgnoreCase))
                {
                    sPath = sPath.Substring(iLengthOfATShared32);
                    iIndexT = sPath.IndexOf(';');
                    if (iIndexT < 0)
                        sPath = "";
                    else if (sPath.Length == iIndexT + 1)
                        sPath = "";
                    else
                        sPath = sPath.Substring(iIndexT + 1);
                }
                else if (sPath.EndsWith(ATShared32, StringComparison.InvariantCultureIgnoreCase))
                {
                    sPath = sPath.Substring(0, sPath.Length - iLengthOfATShared32);
                    sPath = sPath.Trim();
                    if (sPath.EndsWith(";", StringComparison.InvariantCultureIgnoreCase))
                        sPath = sPath.Substring(0, sPath.Length - 1);
                }
                else
                {
                    // In the middle of Path, the text before the match loses its trailing
                    // semicolon and the text after it loses everything through the next semicolon;
                    // A, the folder and B separated by semicolons become A;B.
                    string sPart1 = sPath.Substring(0, iIndex);
                    sPart1 = sPart1.Trim();
                    if (sPart1.EndsWith(";", StringComparison.InvariantCultureIgnoreCase))
                        sPart1 = sPart1.Substring(0, sPart1.Length - 1);
                    string sPart2 = sPath.Substring(iIndex+iLengthOfATShared32);
                    sPart2 = sPart2.Trim();
                    iIndexT = sPart2.IndexOf(';');
                    if (iIndexT < 0)
                        sPart2 = "";
                    else if (sPart2.Length == iIndexT + 1)
                        sPart2 = "";
                    else
                        sPart2 = sPart2.Substring(iIndexT + 1);
                    sPart2 = sPart2.Trim();

                    sPart1 = sPart1.Trim();
                    if (string.IsNullOrWhiteSpace(sPart1))
                        sPath = sPart2;
                    else if (string.IsNullOrWhiteSpace(sPart2))
                        sPath = sPart1;
                    else
                        sPath = sPart1 + ";" + sPart2;
                }
                Environment.SetEnvironmentVariable("Path", sPath);
                sMessage = RemoveATShared32();
                if (sMessage != "")
                    goto L_0;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            L_0:
            if (sMessage != "")
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + 
                    MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// For a profile of C:\Users\abc this returns C:\Users\abc\ and C:\Users\. A trailing
        /// separator already on the variable is tolerated and not doubled.
        /// </summary>
        public static string GetUserProfileInfo(out string sUserProfileWithDirectorySeparator,
            out string sUserProfilePrefixWithDirectorySeparator)
        {
            string sMessage = "";
            sUserProfileWithDirectorySeparator = "";
            sUserProfilePrefixWithDirectorySeparator = "";
            try
            {
                string s1 = Environment.GetEnvironmentVariable("UserProfile");
                string sSeparator = Path.DirectorySeparatorChar.ToString();
                if (s1.EndsWith(sSeparator, StringComparison.InvariantCultureIgnoreCase))
                {
                    sUserProfileWithDirectorySeparator = s1;
                    s1 = s1.Substring(0, s1.Length - 1);
                }
                else
                    sUserProfileWithDirectorySeparator = s1 + sSeparator;
                int iIndex = s1.LastIndexOf(Path.DirectorySeparatorChar);
                // An index of 0 or −1 means no parent folder can be split off, so a message is
                // returned and the prefix output stays empty.
                if (iIndex <= 0)
                {
                    sMessage = string.Format(AOLLocalization.Properties.Resources.IncorrectUserProfileStringEncountered, s1);
                    goto L_0;
                }
                sUserProfilePrefixWithDirectorySeparator = s1.Substring(0, iIndex + 1);
            }
            catch(Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            L_0:
            if (sMessage != "")
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }
    }
}
