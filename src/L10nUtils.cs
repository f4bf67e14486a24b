/*
 * Builds and expands placeholder tokens for localized text. GetString packs a resource key and its
 * string arguments into a token "[Resources.<count>.<len1>...<lenN>.<key>,<arg1>,...,<argN>,]".
 * Localization later finds these tokens, looks each key up in the AOLLocalization resources, and
 * uses VefiryArg to cut and check the arguments by their recorded lengths. It then substitutes the
 * formatted resource string. ServerUICulture is a separate setting that falls back to the en-US
 * culture constant while unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Text.RegularExpressions;

namespace WelraRel
{
    public class L10nUtils
    {
        private static System.Globalization.CultureInfo m_ServerUICulture = null;
        /// <summary>
        /// Setting null brings back the AOLConstants.Culture_enUS fallback.
        /// </summary>
        public static System.Globalization.CultureInfo ServerUICulture
        {
            get
            {
                if (m_ServerUICulture == null)
                {
                    return AOLConstants.Culture_enUS;
                }
                else
                {
                    return m_ServerUICulture;
                }
            }
            set
            {
                m_ServerUICulture = value;
            }
        }

        /// <summary>
        /// Expands tokens in sFileContent in place. Pass one collects one resource string per
        /// distinct key, skipping keys whose lookup gives null or blank text; if none is found, the
        /// text is left alone. Pass two handles each distinct token text once, and string.Replace
        /// swaps all its copies together. Lookup and argument-check errors accumulate in the
        /// returned message while processing continues. A token that fails its check, or has more
        /// than five arguments, stays in the text unchanged.
        /// </summary>
        public static string Localization(ref string sFileContent)
        {
            string sMsg = String.Empty;
            List<string> lstOfFormatToBeReplaced = new List<string>();
            MatchCollection objMatches = null;
            Dictionary<string, string> dicOfNameAndValues = new Dictionary<string, string>();
            string[] strArray = null;
            string strArgDetails = null;
            try
            {
                if (String.IsNullOrEmpty(sFileContent))
                {
                    goto Outer;
                }
                // Group 2 holds the dotted count and lengths, group 4 the key, and group 6
                // everything up to the first ']', trailing comma included. Example:
                // "[Resources.1.5.Title,hello,]" gives "1.5.", "Title" and "hello,". An argument
                // containing ']' ends the match early, so its lengths no longer fit and the token
                // is left unexpanded.
                objMatches = System.Text.RegularExpressions.Regex.Matches(sFileContent, @"(\[Resources\.)((\d+\.)+)(\w+)(,)(.*?)(\])");
                for (int i = 0; i < objMatches.Count; i++)
                {
                    if (!dicOfNameAndValues.ContainsKey(objMatches[i].Groups[4].ToString()))
                    {
                        string resourceValue;
                        sMsg = sMsg + GetResourceValuebyReflection(objMatches[i].Groups[4].ToString(), out resourceValue);
                        if (!string.IsNullOrWhiteSpace(resourceValue))
                        {
                            dicOfNameAndValues.Add(objMatches[i].Groups[4].ToString(), resourceValue);
                        }
                    }
                }
                if (dicOfNameAndValues.Count == 0)
                {
                    goto Outer;
                }
                for (int i = 0; i < objMatches.Count; i++)
                {
                    if (!lstOfFormatToBeReplaced.Contains(objMatches[i].ToString()))
                    {
                        lstOfFormatToBeReplaced.Add(objMatches[i].ToString());
                        if (objMatches[i].Success && dicOfNameAndValues.TryGetValue(objMatches[i].Groups[4].ToString(), out string resFormat))
                        {
                            strArgDetails = objMatches[i].Groups[6].ToString();
                            strArray = objMatches[i].Groups[2].ToString().Split(new char[]{'.'}, StringSplitOptions.RemoveEmptyEntries);
                            sMsg = sMsg + VefiryArg(strArgDetails, strArray, out bool ifArgConsistent, out List<string> lstArg);
                            if (ifArgConsistent)
                            {
                                // strArray holds the count followed by one length per argument, so
                                // its length is the argument count plus one; each branch passes
                                // that many arguments to string.Format.
                                if (strArray.Length == 1 && lstArg.Count == 0)
                                {
                                    sFileContent = sFileContent.Replace(objMatches[i].ToString(), resFormat);
                                }
                                else if (strArray.Length == 2 && lstArg.Count == 1)
                                {
                                    sFileContent = sFileContent.Replace(objMatches[i].ToString(), string.Format(resFormat, lstArg[0]));
                                }
                                else if (strArray.Length == 3 && lstArg.Count == 2)
                                {
                                    sFileContent = sFileContent.Replace(objMatches[i].ToString(), string.Format(resFormat, lstArg[0], lstArg[1]));
                                }
                                else if (strArray.Length == 4 && lstArg.Count == 3)
                                {
                                    sFileContent = sFileContent.Replace(objMatches[i].ToString(), string.Format(resFormat, lstArg[0], lstArg[1], lstArg[2]));
                                }
                                else if (strArray.Length == 5 && lstArg.Count == 4)
                                {
                                    sFileContent = sFileContent.Replace(objMatches[i].ToString(), string.Format(resFormat, lstArg[0], lstArg[1], lstArg[2], lstArg[3]));
                                }
                                else if (strArray.Length == 6 && lstArg.Count == 5)
                                {
                                    sFileContent = sFileContent.Replace(objMatches[i].ToString(), string.Format(resFormat, lstArg[0], lstArg[1], lstArg[2], lstArg[3], lstArg[4]));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
            Outer:
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// Cuts argDetails into arguments using the lengths in argBrief[1..], each argument
        /// followed by one separator character. The token is consistent only when the total length
        /// equals the sum of lengths plus one per argument, and argBrief[0] equals the number of
        /// lengths. Example: argBrief ["2","2","1"] with "ab,c,": 3 + 2 = 5 and the count "2"
        /// matches, giving "ab" and "c".
        /// </summary>
        private static string VefiryArg(string argDetails, string[] argBrief, out bool ifArgConsistent, out List<string> arg)
        {
            string strMsg = string.Empty;
            ifArgConsistent = false;
            arg = new List<string>();
            int intStartIndex = 0;
            int intTotalLengthArg = 0;
            try
            {
                for (int i = 1; i < argBrief.Length; i++)
                {
                    intTotalLengthArg = intTotalLengthArg + Convert.ToInt32(argBrief[i]);
                }
                if (argDetails.Length == intTotalLengthArg + argBrief.Length - 1)
                {
                    if (argBrief[0].Equals((argBrief.Length - 1).ToString()))
                    {
                        ifArgConsistent = true;
                        string strTemp;
                        for (int i = 1; i < argBrief.Length; i++)
                        {
                            strTemp = argDetails.Substring(intStartIndex, Convert.ToInt32(argBrief[i]));
                            // An argument that parses as a number under the invariant culture is
                            // replaced by the double's ToString in the current culture: "1.50"
                            // becomes "1.5", or "1,5" where the comma is the decimal separator.
                            if (double.TryParse(strTemp, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double result))
                            {
                                arg.Add(result.ToString());
                            }
                            else
                            {
                                arg.Add(strTemp);
                            }
                            intStartIndex = intStartIndex + Convert.ToInt32(argBrief[i]) + 1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                strMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (strMsg.Length > 0)
            {
                strMsg = strMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return strMsg;
        }

        private static string GetResourceValuebyReflection(string resourcekey, out string resourcevalue)
        {
            string sMsg = String.Empty;
            resourcevalue = "";
            try
            {
                // ResourceManager.GetString looks the key up for the current UI culture and gives
                // null for an unknown key, which Localization then skips.
                resourcevalue = AOLLocalization.Properties.Resources.ResourceManager.GetString(resourcekey);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// A key "Title" gives "[Resources.0.Title,]"; its empty argument part passes VefiryArg
        /// with zero arguments.
        /// </summary>
        public static string GetString(string key)
        {
            return string.Format("[Resources.0.{0},]", key);
        }
        public static string GetString(string key, string arg1)
        {

            // Lengths come before the key so arguments containing commas still split correctly.
            // Example: key "K" and arg1 "a,b" give "[Resources.1.3.K,a,b,]".
            return string.Format("[Resources.1.{0}.{1},{2},]", arg1.Length, key, arg1);
        }
        public static string GetString(string key, string arg1, string arg2)
        {
            return string.Format("[Resources.2.{0}.{1}.{2},{3},{4},]", arg1.Length, arg2.Length, key, arg1, arg2);
        }
        public static string GetString(string key, string arg1, string arg2, string arg3)
        {
            return string.Format("[Resources.3.{0}.{1}.{2}.{3},{4},{5},{6},]", arg1.Length, arg2.Length, arg3.Length, key, arg1, arg2, arg3);
        }
     
    }
}
