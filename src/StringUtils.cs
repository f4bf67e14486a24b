/*
 * Static string helpers for a program that reads, rewrites and exports delimited table text and
 * hierarchical variable names. Most methods return an error message string, empty on success, and
 * hand results back through out or ref parameters. Any exception is caught into that message, and
 * a reflected "Routine=" suffix is appended; a few methods throw that text instead, and a few
 * swallow errors. The import and export helpers build on one another: ParseHeader and
 * ExtractContentAndCulture read a header, while EscapeCharacterWithinDoubleQuotes and SplitEx
 * split lines without breaking quoted fields. The table rewriters then change field values and
 * rejoin lines with CRLF. Filter helpers turn user wildcards into regex or SQL LIKE text, and a
 * set of recursive routines split spreadsheet formulas around a row number or column name so they
 * can be rebuilt for another row or column.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Globalization;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using BelneLia.AspenCxs;
using AOLLocalization.Properties;

namespace WelraRel
{
    /// <summary>Summary description for StringUtils.</summary>
    public class StringUtils
    {
        #region Basic String Operation
        /// <summary>
        /// Adds CRLF only when sIn already has text, so the first line added to a null or empty
        /// accumulator gets no leading newline; e.g. AddALine("a", "b") gives "a\r\nb" while
        /// AddALine(null, "b") gives "b".
        /// </summary>
        public static string AddALine(string sIn, string sLine)
        {
            string sOut = "";

            if (sIn == null)
                sOut = sLine;
            else if (sIn.Length == 0)
                sOut = sLine;
            else
                sOut = sIn + "\r\n" + sLine;

            return sOut;
        }//AddALine

        /// <summary>
        /// Collapses runs of spaces by repeated halving: each pass replaces every non-overlapping
        /// pair of spaces with one, and the method recurses until no double space is left. Five
        /// spaces become three, then two, then one. Only the space character is affected, so tabs
        /// survive, and a null input throws from IndexOf.
        /// </summary>
        public static string ReplaceMultipleBlanksByOneBlank(string sIn)
        {
            string sOut = "";

            if (sIn.IndexOf("  ") >= 0)
            {
                sOut = sIn.Replace("  ", " ");
                // Recursion depth grows roughly with the logarithm of the longest run of blanks,
                // because each pass about halves every run.
                sOut = ReplaceMultipleBlanksByOneBlank(sOut);
            }
            else
            {
                sOut = sIn;
            }
            return sOut;
        }

        /// <summary>
        /// Returns the text before the first sDelimiter, or the whole input when the delimiter does
        /// not occur.
        /// </summary>
        public static string GetFirstWord(string sIn, string sDelimiter)
        {
            return GetFirstWord(sIn, sDelimiter, false);
        }

        /// <summary>
        /// Same search as GetFirstWord, but an absent delimiter yields an empty string instead of
        /// the input.
        /// </summary>
        public static string GetSubStringInFrontOfDelimiter(string sIn, string sDelimiter)
        {
            return GetFirstWord(sIn, sDelimiter, true);
        }

        /// <summary>
        /// Returns the text after the last occurrence of sDelimiter, or an empty string when it
        /// does not occur; e.g. "a.b.c" with "." gives "c".
        /// </summary>
        public static string GetSubStringAfterLastDelimiterOccurance(string sIn, string sDelimiter)
        {
            return GetlastWord(sIn, sDelimiter, true);
        }

        /// <summary>Get the substring in front of the specified length.</summary>
        /// <param name="sIn">The string from which the substring is extracted.</param>
        /// <param name="iLength">The desired length of the substring.</param>
        /// <returns></returns>
        public static string GetSubStringOnLeft(string sIn, int iLength)
        {
            string fMsg = "";
            string sOut = "";

            try
            {
                // Null or empty input and non-positive lengths jump to FuncEnd with sOut still
                // empty, so these cases return "" instead of throwing.
                if (string.IsNullOrEmpty(sIn))
                    goto FuncEnd;

                if (iLength <= 0)
                    goto FuncEnd;

                // A length at or beyond the input length returns the whole string, so Substring is
                // only reached with a length inside range; e.g. "abcd" with 10 gives "abcd" and
                // with 2 gives "ab".
                if (iLength >= sIn.Length)
                    sOut = sIn;
                else
                    sOut = sIn.Substring(0, iLength);

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                // The reflected type name and method signature are appended so the thrown text
                // shows which helper failed; the same suffix is added to messages throughout the
                // class.
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(fMsg);
            }

            return sOut;

        }//GetSubStringOnLeft

        /// <summary>Get the substring on the right of the specified length</summary>
        /// <param name="sIn">The string from which the substring is extracted.</param>
        /// <param name="iLength">The desired length of the substring.</param>
        /// <returns></returns>
        public static string GetSubStringOnRight(string sIn, int iLength)
        {
            string fMsg = "";
            string sOut = "";

            try
            {
                // Null or empty input and non-positive lengths give "" without an exception, as in
                // GetSubStringOnLeft.
                if (string.IsNullOrEmpty(sIn))
                    goto FuncEnd;

                if (iLength <= 0)
                    goto FuncEnd;

                int iLenIn = sIn.Length;

                // Asking for at least the whole length returns the input unchanged.
                if (iLength >= iLenIn)
                    sOut = sIn;
                else
                {
                    // The start index is the input length minus the wanted count; e.g. "abcdef"
                    // with 2 gives start 4 and returns "ef".
                    int nLen = iLenIn - iLength;
                    sOut = sIn.Substring(nLen);
                }
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(fMsg);
            }

            return sOut;
        }//GetSubStringOnRight

        /// <summary>Get the very first substring if the delimiter can be found. If not found, return either the original string or an empty string. Assume that the delimiter is ANSI or ASCII characters </summary>
        /// <param name="sIn"></param>
        /// <param name="sDelimiter"></param>
        /// <param name="bReturnBlankWhenDelimiterNotFound"></param>
        /// <returns></returns>
        private static string GetFirstWord(string sIn, string sDelimiter, bool bReturnBlankWhenDelimiterNotFound)
        {
            string sOut = "";

            // Null or empty input returns "" whatever the flag says.
            if (sIn != null && sIn.Length > 0)
            {
                int i = sIn.IndexOf(sDelimiter);
                // When the delimiter is absent the flag chooses between an empty result and the
                // whole input.
                if (i < 0)
                {
                    if (bReturnBlankWhenDelimiterNotFound)
                        sOut = "";
                    else
                        sOut = sIn;
                }
                else if (i == 0)
                    sOut = "";
                else
                    sOut = sIn.Substring(0, i);
            }
            return sOut;

        }//GetFirstWord

        /// <summary>Get the last substring if the delimiter can be found. If not found, return either the original string or an empty string. Assume that the delimiter is ANSI or ASCII characters </summary>
        /// <param name="sIn"></param>
        /// <param name="sDelimiter"></param>
        /// <param name="bReturnBlankWhenDelimiterNotFound"></param>
        /// <returns></returns>
        private static string GetlastWord(string sIn, string sDelimiter, bool bReturnBlankWhenDelimiterNotFound)
        {
            string sOut = "";

            // Null or empty input returns "" whatever the flag says.
            if (sIn != null && sIn.Length > 0)
            {
                int i = sIn.LastIndexOf(sDelimiter);
                if (i < 0)
                {
                    if (bReturnBlankWhenDelimiterNotFound)
                        sOut = "";
                    else
                        sOut = sIn;
                }
                else
                    sOut = sIn.Substring(i + sDelimiter.Length);
            }
            return sOut;

        }//GetlastWord

        /// <summary>
        /// Get the words and their positions within the input string.
        /// Return the words in an array list and put their positions in two separate arrays.  
        /// Duplicate words should be removed.  The match of duplicate words are independent of cases 
        /// (i.e. one word is more than one case forms differently. 
        /// For example, CAPS and caps should be regarded as duplicates.  
        /// However, the extracted words are kept as is.
        /// </summary>
        /// <param name="sIn">Input string.</param>
        /// <param name="cLeftDelimiter">Delimiter on the left.</param>
        /// <param name="cRightDelimiter">Delimiter on the right</param>
        /// <param name="arrWord">Array containing the words and their positions within the input string.</param>
        /// <returns></returns>
        public static string ExtractWords(string sIn, char cLeftDelimiter, char cRightDelimiter, out ArrayList arrWord)
        {
            string sMsg = "";
            string sInLocal = "";
            string sSubString = "";
            string sSubStringU = "";

            // Keys are upper-cased words, so words that differ only in case count as duplicates;
            // the first spelling seen is the one kept in arrWord.
            Dictionary<string, string> dicUniqueWord = new Dictionary<string, string>();
            arrWord = new ArrayList();

            try
            {
                sInLocal = sIn;
                // ExtractAWord shortens sInLocal past each pair it consumes, which is what moves
                // this loop forward. The loop stops when either delimiter is missing from the
                // remainder or when ExtractAWord reports a problem.
                while (true)
                {
                    int nLeftSignalPosition = sInLocal.IndexOf(cLeftDelimiter);
                    int nRightSignalPosition = sInLocal.IndexOf(cRightDelimiter);
                    // Both delimiters must still occur somewhere in the remainder; a lone left or
                    // right delimiter ends the scan quietly.
                    if ((nLeftSignalPosition < 0) || (nRightSignalPosition < 0))
                        break;

                    // An error here, such as a right delimiter before a left one or an empty pair,
                    // stops the scan; words found so far stay in arrWord and the message is
                    // returned.
                    sMsg = ExtractAWord(ref sInLocal, cLeftDelimiter, cRightDelimiter, out sSubString);
                    if (sMsg.Length > 0)
                        break;

                    // ExtractAWord trims the word, so a pair that encloses only blanks produces ""
                    // and adds nothing. Example: "x [a] [B] [A]" with '[' and ']' gives arrWord
                    // {"a", "B"}, because "A" matches "a" once upper-cased.
                    if (sSubString.Length > 0)
                    {
                        sSubStringU = sSubString.ToUpper();
                        
                        if (!dicUniqueWord.ContainsKey(sSubStringU))
                        {
                            arrWord.Add(sSubString);
                            dicUniqueWord.Add(sSubStringU, sSubString);
                        }
                    }
                }
            }
            catch (Exception e)
            { sMsg = e.Message + "\r\n" + e.StackTrace; }

            if (dicUniqueWord != null)
            {
                dicUniqueWord.Clear();
                dicUniqueWord = null;
            }

            // The returned text carries the ExtractAWord message, if any, followed by this
            // routine's own suffix.
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;

        }//ExtractWords

        /// <summary>
        /// Get the 1st word from the input string, return it and also removed the 1st word from the input string.  
        /// If the input string contains no pair of left and right delimiters, return 0 and
        /// an empty output string.
        /// </summary>
        /// <param name="sIn">Input string.</param>
        /// <param name="cLeftDelimiter">Delimiter on the left.</param>
        /// <param name="cRightDelimiter">Delimiter on the right</param>
        /// <param name="sWord">The only output in this function is the 1st word within the input string.</param>
        /// <returns></returns>
        public static string ExtractAWord(ref string sIn, char cLeftDelimiter, char cRightDelimiter, out string sWord)
        {
            string sMsg = "";

            sWord = "";
            try
            {
                // Empty input succeeds with an empty word and leaves sIn unchanged; a null sIn
                // throws inside the try and comes back as the message.
                if (sIn.Length == 0)
                    goto FuncEnd;

                int nLeftDelimiterPosition = sIn.IndexOf(cLeftDelimiter);
                int nRightDelimterPosition = sIn.IndexOf(cRightDelimiter);

                // With neither delimiter present the call succeeds with an empty word; only a
                // right delimiter without a left one is reported.
                if (nLeftDelimiterPosition < 0)
                {
                    if (nRightDelimterPosition >= 0)
                        sMsg = string.Format(Resources.WordDelimitersAreNotInPairForTheGivenString, sIn);
                    goto FuncEnd;
                }
                // A left delimiter with no right one anywhere is reported as an unpaired string.
                if (nRightDelimterPosition < 0)
                {
                    sMsg = string.Format(Resources.WordDelimitersAreNotInPairForTheGivenString, sIn);
                    goto FuncEnd;
                }
                // Both positions are first occurrences, so a string such as "]a[" is rejected here
                // even if a proper pair follows later.
                if (nLeftDelimiterPosition > nRightDelimterPosition)
                {
                    sMsg = string.Format(Resources.RightDelimiterAppearsBeforeLeftDelimiterForTheGivenString, sIn);
                    goto FuncEnd;
                }

                // Equal positions can only occur when the left and right delimiters are the same
                // character, such as a quote used on both sides.
                if (nLeftDelimiterPosition == nRightDelimterPosition)
                {
                    string sInLocal = sIn;
                    char cOpposite;
                    // The first occurrence is masked with a different character so the next
                    // IndexOf finds the closing one; the mask must not equal the delimiter, hence
                    // a space when the delimiter is '.' and '.' otherwise.
                    if (cLeftDelimiter == '.')
                        cOpposite = ' ';
                    else
                        cOpposite = '.';
                    // Example with '"' as both delimiters: in x"ab"y both positions start at 1;
                    // after masking, the right delimiter is found at 4, so the word is "ab".
                    sInLocal = sInLocal.Substring(0, nLeftDelimiterPosition) + cOpposite + sInLocal.Substring(nLeftDelimiterPosition + 1);
                    nRightDelimterPosition = sInLocal.IndexOf(cRightDelimiter);

                    // No second occurrence of the shared delimiter means the opening one is
                    // unpaired.
                    if ((nRightDelimterPosition < 0) || (nRightDelimterPosition < nLeftDelimiterPosition))
                    {
                        sMsg = string.Format(Resources.WordDelimitersAreNotInPairForTheGivenString, sIn);
                        goto FuncEnd;
                    }
                }//if (iLeftPosition == iRightPosition)

                // Adjacent delimiters such as "[]" are reported as an error rather than returning
                // an empty word.
                if (nLeftDelimiterPosition + 1 == nRightDelimterPosition)
                {
                    sMsg = string.Format(Resources.TheWordToBeExtractedIsBlankForTheGivenString, sIn);
                    goto FuncEnd;
                }

                // Takes the text strictly between the pair, then trims it; e.g. "ab[ cd ]ef" gives
                // " cd ", which becomes "cd".
                sWord = sIn.Substring(nLeftDelimiterPosition + 1, nRightDelimterPosition - nLeftDelimiterPosition - 1);
                sWord = sWord.Trim();

                // sIn is cut to what follows the right delimiter, so repeated calls walk through
                // successive pairs; for "ab[cd]ef" sIn becomes "ef", and a pair at the very end
                // leaves "".
                if (nRightDelimterPosition + 1 == sIn.Length)
                    sIn = "";
                else
                    sIn = sIn.Substring(nRightDelimterPosition + 1);

            }//try
            catch (Exception e)
            { sMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;

        }//ExtractAWord()

        /// <summary>
        /// Removes the first word from the input string, delimitered by space or tab.
        /// If none of such character is not found, sWord is set to the string itself, and sIn is set to blank string.
        /// </summary>
        /// <param name="sIn"></param>
        /// <param name="sWord"></param>
        /// <returns></returns>
        public static string GetRemoveFirstWord(ref string sIn, out string sWord)
        {
            string sMsg = "";
            sWord = "";

            try
            {
                // The word is searched in a trimmed copy, but sIn itself keeps its leading
                // whitespace until the cut below.
                string str = sIn.Trim();

                // For input made only of whitespace, one character is dropped per call and no word
                // is returned, so every call still shortens a non-empty sIn.
                if (str.Length <= 0)
                {
                    if (sIn.Length > 0)
                        sIn = sIn.Substring(1);
                    goto FuncEnd;
                }

                // Both separators are looked up because the word ends at whichever of space or tab
                // comes first.
                int nFirstSpace = str.IndexOf(' ');
                int nFirstTab = str.IndexOf('\t');

                if (nFirstSpace < 0)
                {
                    if (nFirstTab < 0)
                    {
                        // With neither separator the whole trimmed text is the word, and the cut
                        // below empties sIn apart from any trailing whitespace.
                        sWord = str;
                    }
                    else
                        sWord = str.Substring(0, nFirstTab);
                }
                else
                {
                    int iPosFirstBlankOrTab;

                    if (nFirstTab < 0)
                    {
                        iPosFirstBlankOrTab = nFirstSpace;
                    }
                    else
                        iPosFirstBlankOrTab = Math.Min(nFirstSpace, nFirstTab);

                    sWord = str.Substring(0, iPosFirstBlankOrTab);

                }

                // sIn is cut right after the first occurrence of the word, so "  ab cd" becomes "
                // cd"; the separating blank stays in front for the next call's trim.
                int iPos = sIn.IndexOf(sWord);
                sIn = sIn.Substring(iPos + sWord.Length);
            }
            catch (Exception e)
            { sMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;

        }//GetRemoveFirstWord

        /// <summary>Remove the comment indicator and the comment in the input string.</summary>
        /// <param name="sIn"></param>
        /// <param name="sCommentIndicator"></param>
        /// <returns></returns>
        public static string RemoveComment(string sIn, string sCommentIndicator)
        {
            // Everything from the first sCommentIndicator on is dropped; a line without the
            // indicator comes back unchanged, and a line that starts with it becomes "".
            return GetFirstWord(sIn, sCommentIndicator);

        }//Remove Comment

        /// <summary>Remove the 1st variable path if the input variable is a path-like variable.</summary>
        /// <param name="sVarName"></param>
        public static void RemoveFirstVariablePath(ref string sVarName)
        {
            int iPosDotCharacter0;
            string fMsg = string.Empty;

            try
            {
                // Drops everything up to and including the first dot; e.g. "Top.appModel.X"
                // becomes "appModel.X", and a name without a dot is left as it is.
                iPosDotCharacter0 = sVarName.IndexOf(@".", StringComparison.InvariantCultureIgnoreCase);
                if (iPosDotCharacter0 >= 0)
                    sVarName = sVarName.Substring(iPosDotCharacter0 + 1);
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }

        /// <summary>Remove the 1st variable path if the input variable is a path-like variable.</summary>
        /// <param name="sVarName"></param>
        public static string RemoveFirstVariablePath2(string sVarName)
        {
            string fMsg = string.Empty;
            // Works on a copy, so the caller's string is unchanged and the shortened name is
            // returned instead.
            string sVarNameOut = sVarName;

            try
            {
                RemoveFirstVariablePath(ref sVarNameOut);
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sVarNameOut;
        }

        public static void Remove1stLine(ref string xStr)
        {
            int iPosDotCharacter0;
            string fMsg = string.Empty;

            try
            {
                // Skips past the first CRLF pair, two characters; text without a CRLF, including
                // text that ends lines with a bare LF, is left untouched.
                iPosDotCharacter0 = xStr.IndexOf("\r\n", StringComparison.InvariantCultureIgnoreCase);
                if (iPosDotCharacter0 >= 0)
                    xStr = xStr.Substring(iPosDotCharacter0 + 2);
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }

        /// <summary>Get the path portion of a (Cxs) variable name</summary>
        /// <param name="sVarName">Variable name</param>
        /// <returns>The path portion of a (Cxs) variable name.</returns>
        public static string MakeVarPath(string sVarName)
        {
            string fMsg = string.Empty;

            try
            {
                // Two calls remove the first two dot-separated segments; e.g.
                // "Top.appModel.Flowsheet.B1" gives "Flowsheet.B1". Each call that finds no dot
                // leaves the name as it is at that step.
                RemoveFirstVariablePath(ref sVarName);
                RemoveFirstVariablePath(ref sVarName);
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sVarName;
        }

        /// <summary>
        /// Convert a Cxs variable name to its AOL variable name.  Cxs variable names starts with "Top.appModel."
        /// </summary>
        /// <param name="sCxsVarName"></param>
        /// <returns>Converted AOL variable name</returns>
        public static string CxsVarNameToAMName(string sCxsVarName)
        {
            string fMsg = string.Empty;
            string[] arrWord;
            string sWordArrayDelimited;
            string sAMName = "";

            try
            {
                // Only names under this prefix are accepted; anything else becomes a thrown
                // exception by way of FuncEnd.
                if (!sCxsVarName.StartsWith(@"Top.appModel.Flowsheet.", StringComparison.InvariantCultureIgnoreCase))
                {
                    fMsg = string.Format(Resources.ACMAMRVariableNameIsExpectedToStartWith, sCxsVarName, @"Top.appModel.Flowsheet.");
                    goto FuncEnd;
                }

                // 23 is the length of "Top.appModel.Flowsheet.", so the remainder starts at the
                // first segment after the prefix. Dots inside double-quoted sections are swapped
                // for AOLConstants.DotReplacement so that the split below breaks only at
                // structural dots.
                fMsg = EscapeCharacterWithinDoubleQuotes(sCxsVarName.Substring(23), '.', AOLConstants.DotReplacement, out sWordArrayDelimited);
                if (fMsg != "")
                    goto FuncEnd;

                // Each element is one path segment, still carrying the quotes and escaped dots of
                // a quoted segment.
                arrWord = sWordArrayDelimited.Split(AOLConstants.CharArrayDot);
                for (int idx = 0; idx < arrWord.Length; idx++)
                {
                    // Each segment loses one enclosing pair of quotes; then the protected dots are
                    // restored and doubled quotes collapse to single ones.
                    fMsg = RemoveDoubleQuoteOnLeftAndRightForAString(ref arrWord[idx]);
                    if (fMsg != "")
                        goto FuncEnd;

                    arrWord[idx] = arrWord[idx].Replace(AOLConstants.DotReplacement, ".");
                    arrWord[idx] = arrWord[idx].Replace("\"\"", "\"");
                }

                // Example with the dot separator: a name of the form
                // Top.appModel.Flowsheet.B1."a.b" gives the segments B1 and a.b, which are joined
                // back into B1.a.b.
                sAMName = string.Join(".", arrWord);

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(fMsg);
            }

            return sAMName;

        }//CxsVarNameToAMName

        /// <summary>Convert a string to a double value.</summary>
        /// <param name="sIn"></param>
        /// <param name="dValue"></param>
        /// <returns></returns>
        public static string StringToDouble(string sIn, out double dValue)
        {
            string fMsg = "";
            dValue = 1e+35;

            try
            {
                // Parses with the current culture's number format, so "1,5" and "1.5" read
                // differently on different machines. On failure TryParse sets dValue to 0, so
                // callers must go by the returned message, not the value.
                if (!double.TryParse(sIn, out dValue))
                    fMsg = string.Format(Resources.CannotBeParsedAsADouble, sIn);
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg != "")
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return fMsg;
        }

        /// <summary>Convert a string to a double value assume that the input string is in en-US Culture.</summary>
        /// <param name="sIn"></param>
        /// <param name="dValue"></param>
        /// <returns></returns>
        public static string StringInEnUSToDouble(string sIn, out double dValue)
        {
            string fMsg = "";
            dValue = 1e+35;

            try
            {
                // NumberStyles.Any accepts group separators, currency symbols, parentheses and
                // exponents, all read in the Culture_enUS format regardless of the machine's
                // culture.
                if (!double.TryParse(sIn, NumberStyles.Any, AOLConstants.Culture_enUS, out dValue))
                {
                    fMsg = string.Format(Resources.CannotBeParsedAsADouble, sIn);
                }
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg != "")
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return fMsg;
        }

        /// <summary>Convert a string to a float value assume that the input string is in en-US Culture.</summary>
        /// <param name="sIn"></param>
        /// <param name="fValue"></param>
        /// <returns></returns>
        public static string StringInEnUSToFloat(string sIn, out float fValue)
        {
            string fMsg = "";
            fValue = 1e+35f;

            try
            {
                // Same rules as StringInEnUSToDouble, but the result keeps only float precision,
                // about seven significant digits.
                if (!float.TryParse(sIn, NumberStyles.Any, AOLConstants.Culture_enUS, out fValue))
                    fMsg = string.Format(Resources.CannotBeParsedAsAFloat, sIn);
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg != "")
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return fMsg;
        }

        /// <summary>Convert decimal digit strings to en-US before exporting.</summary>
        /// <param name="sTableName"></param>
        /// <param name="sFieldName"></param>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static string ConvertFloatAndDoubleValuesToEnUSBeforeExporting(string sTableName, string sFieldName, ref string sValue)
        {
            string fMsg = "";
            try
            {
                short sAOLDataType;
                // The field's data type is looked up from the table and field name; a failed
                // lookup returns its message and sValue is not touched.
                fMsg = AOLSystemHelper.GetAOLDataType(sTableName, sFieldName, out sAOLDataType);
                if (fMsg != "")
                    goto FuncEnd;

                // Only AOL_REAL and AOL_DOUBLE fields are rewritten; values of other types are
                // returned unchanged.
                if (sAOLDataType == (short)AOLDataTypeEnum.AOL_REAL)
                {
                    float fValue;
                    // The value is parsed in the current culture and written in Culture_enUS, so a
                    // number typed in the local format comes out in the export format. The trip
                    // through float can change digits beyond float precision.
                    if (!float.TryParse(sValue, out fValue))
                    {
                        fMsg = string.Format(Resources.CannotBeParsedAsAFloat, sValue);
                        goto FuncEnd;
                    }

                    sValue = fValue.ToString(AOLConstants.Culture_enUS);
                }
                else if (sAOLDataType == (short)AOLDataTypeEnum.AOL_DOUBLE)
                {
                    double dValue;
                    if (!double.TryParse(sValue, out dValue))
                    {
                        fMsg = string.Format(Resources.CannotBeParsedAsADouble, sValue);
                        goto FuncEnd;
                    }

                    // Same conversion for double fields, keeping double precision.
                    sValue = dValue.ToString(AOLConstants.Culture_enUS);
                }
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg != "")
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return fMsg;

        }
        /// <summary>Convert a string to a double value assume that the input string is in Invariant Culture.</summary>
        /// <param name="sIn"></param>
        /// <param name="dValue"></param>
        /// <returns></returns>
        public static string StringInInvariantToDouble(string sIn, out double dValue)
        {
            string fMsg = "";
            dValue = 1e+35;

            try
            {
                // The invariant culture uses '.' for decimals and ',' for groups, so the result
                // does not depend on the machine's culture.
                if (!double.TryParse(sIn, NumberStyles.Any, CultureInfo.InvariantCulture, out dValue))
                {
                    fMsg = string.Format(Resources.CannotBeParsedAsADouble, sIn);
                }
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg != "")
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return fMsg;
        }

        /// <summary>
        /// Convert an input string to the short integer. This function always returns a success value since if 
        /// the string ID does not represent a valid integer, 0 is returned.
        /// </summary>
        /// <param name="sID"></param>
        /// <returns></returns>
        public static short StringID2Int(string sID)
        {
            short nValue = 0;
            try
            {
                // Null, empty and all-blank text give 0 without reaching Parse.
                if (sID == null)
                    goto FuncEnd;
                string str = sID.Trim();
                if (str.Length == 0)
                    goto FuncEnd;

                // short.Parse throws on non-numeric text or on values outside -32768 to 32767, and
                // the catch turns any such failure into 0, so a failure cannot be told apart from
                // a parsed "0".
                nValue = short.Parse(str, NumberStyles.Any, AOLConstants.Culture_enUS);
            }
            catch
            {
                nValue = 0;
            }

        FuncEnd:
            return nValue;

        }//StringID2Int()

        public static string StringToList(string sIn, char cDelimiter, bool bTrimElements, out System.Collections.Generic.List<string> lstOut)
        {
            string fMsg = "";
            lstOut = new System.Collections.Generic.List<string>();

            try
            {
                // Null, empty or whitespace-only input gives an empty list and no message.
                if (string.IsNullOrWhiteSpace(sIn))
                    goto FuncEnd;

                string[] arrElement = sIn.Split(cDelimiter);
                string sTemp, sTempU;
                System.Collections.Generic.Dictionary<string, string> dicTemp = new System.Collections.Generic.Dictionary<string, string>();
                // The list is created a second time; the earlier empty list is only returned on
                // the early exit above.
                lstOut = new System.Collections.Generic.List<string>();

                for (int idx = 0; idx < arrElement.Length; idx++)
                {
                    if (bTrimElements)
                        arrElement[idx] = arrElement[idx].Trim();

                    // Empty elements are skipped, and with trimming on, so are elements made only
                    // of blanks.
                    if (arrElement[idx] == "")
                        continue;

                    sTemp = arrElement[idx];
                    // Duplicates are found case-insensitively through upper-cased keys and the
                    // first spelling is kept; e.g. "a;B;A" split on ';' gives {"a", "B"}.
                    sTempU = sTemp.ToUpper();

                    if (!dicTemp.ContainsKey(sTempU))
                    {
                        dicTemp.Add(sTempU, sTemp);
                        lstOut.Add(sTemp);
                    }
                }                
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg != "")
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return fMsg;
        }//StringTolist

        #endregion

        #region File Format Conversion Related and/or Database Import and Export Related

        public static string RevertString(string sIn)
        {
            string sOut = "";

            // The characters are reversed in place in a copy; e.g. "abc" gives "cba".
            if ((sIn != null) && (sIn.Length > 1))
            {
                char[] charArray = sIn.ToCharArray();
                System.Array.Reverse(charArray);
                sOut = new string(charArray);
            }

            return sOut;
        }//RevertString

        public static string TruncateString(string sIn, int iMaxLength, out string sOut)
        {
            string fMsg = "";
            sOut = "";

            try
            {
                // Null input returns "" with no message.
                if (sIn == null)
                    goto FuncEnd;

                // The text is trimmed before the length test, so the limit applies to the trimmed
                // text; e.g. "  abcdef " with 4 gives "abcd".
                sOut = sIn.Trim();
                if (sOut.Length <= iMaxLength)
                    goto FuncEnd;

                sOut = sOut.Substring(0, iMaxLength);

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg != "")
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return fMsg;
        }//TruncateString

        /// <summary>
        /// Join the array-strings into file content, delimited by newline
        /// </summary>
        /// <param name="xArr"></param>
        /// <param name="sFileContent"></param>
        /// <returns></returns>
        public static string ArrayListToFileContent(ArrayList xArr, out string sFileContent)
        {
            string fMsg = "";
            sFileContent = "";

            try
            {
                // Null and empty lists both give "" with no message.
                if (xArr == null)
                    goto FuncEnd;

                if (xArr.Count == 0)
                    goto FuncEnd;

                string[] arrRawData;
                arrRawData = new string[xArr.Count];
                for (int idx = 0; idx < xArr.Count; idx++)
                    arrRawData[idx] = (string)xArr[idx];

                // Lines are joined with CRLF and no trailing newline is added.
                sFileContent = string.Join("\r\n", arrRawData);
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg != "")
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return fMsg;
        }//ArrayListToFileContent

        /// <summary>
        /// Determine if the input string can be represented as an interger.
        /// </summary>
        /// <param name="sIn"></param>
        /// <returns></returns>
        public static bool IsInterger(string sIn)
        {
            // Uses the current culture and integer styles, so surrounding blanks and a leading
            // sign are accepted, but decimals and values outside Int32 are not.
            return int.TryParse(sIn, out _);
        }//IsInterger

        /// <summary>
        /// Remove the blanks from left and right sides.  Capitalize the fisrt letter of each word.  The entire string
        /// is in lower case.
        /// </summary>
        /// <param name="sIn"></param>
        /// <returns></returns>
        public static string FirstCap(string sIn)
        {
            string fMsg = string.Empty;
            string sOut = "";

            try
            {
                // Null and empty input return "" without an exception.
                if (sIn == null)
                    goto FuncEnd;
                if (sIn.Length == 0)
                    goto FuncEnd;

                // The whole string is lower-cased first; then only the first character and each
                // character right after a hyphen are raised. Spaces do not start a new word here,
                // so "AB-CD EF" becomes "Ab-Cd ef".
                char[] charArray = sIn.ToLower().ToCharArray();
                bool bNewUpper = true;
                for (int idx = 0; idx < charArray.Length; idx++)
                {
                    if (bNewUpper)
                    {
                        charArray[idx] = Char.ToUpper(charArray[idx]);
                        bNewUpper = false;
                    }

                    // The hyphen test comes after the upper-casing step, so the flag a hyphen sets
                    // applies to the character that follows it.
                    if (charArray[idx] == '-')
                        bNewUpper = true;
                }
                sOut = new string(charArray);

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sOut;
        }//StringUtils.FirstCap

        public static string ConvertToFirstCapIfAllUpperCase(string sIn)
        {
            string fMsg = "";
            string sOut = "";

            try
            {
                // Null is treated as an empty string.
                if (sIn == null)
                    sIn = "";
                // A case-sensitive comparison with the upper-cased form: any lower-case letter
                // makes them differ and the input is returned as it is. Text without letters, such
                // as "123", counts as all upper case and passes through FirstCap unchanged.
                if (string.Compare(sIn, sIn.ToUpper(), false) != 0)
                {
                    sOut = sIn;
                    goto FuncEnd;
                }

                // Example: "HEAT-EXCHANGER" becomes "Heat-Exchanger", while "Heat" is returned
                // untouched.
                sOut = StringUtils.FirstCap(sIn);
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(fMsg);
            }

            return sOut;
        }

        public static string GetIndentString(short iIndentLevel)
        {
            string sIndent;
            sIndent = "";
            // Four spaces per level; zero or negative levels give ""; e.g. level 3 gives 12
            // spaces.
            if (iIndentLevel > 0)
                sIndent = sIndent.PadRight(4 * iIndentLevel, ' ');

            return sIndent;
        }//GetIndentString
               
        public static string GetKey(string sInA, string sInB)
        {
            string sOut;
            // The two parts are joined with '_' and upper-cased, so keys compare without regard to
            // case; e.g. ("Tab", "Fld") gives "TAB_FLD".
            sOut = sInA + "_" + sInB;
            sOut = sOut.ToUpper();

            return sOut;
        }//GetKey

        /// <summary>
        /// Remove a leading and a trailing double quote, each if present.
        /// </summary>
        /// <param name="xStr"></param>
        /// <returns></returns>
        public static string RemoveDoubleQuoteForAString(ref string xStr)
        {
            string fMsg = "";

            try
            {
                // An empty string returns at once; a null one throws inside the try and comes back
                // as the message.
                if (xStr.Length == 0)
                    goto FuncEnd;

                // Each end is checked separately, so a one-sided quote is stripped too: "\"abc"
                // gives "abc". A lone "\"" loses its quote in the first step, and the empty
                // remainder has no quote at its end.
                if (xStr.StartsWith("\""))
                    xStr = xStr.Substring(1);
                if (xStr.EndsWith("\""))
                    xStr = xStr.Substring(0, xStr.Length - 1);
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;
        }

        /// <summary>
        /// Remove the double quotes on both ends only if the string both starts and ends with one.
        /// </summary>
        /// <param name="xStr"></param>
        /// <returns></returns>
        public static string RemoveDoubleQuoteOnLeftAndRightForAString(ref string xStr)
        {
            string fMsg = "";

            try
            {
                // Null and empty strings are left as they are with no message.
                if (string.IsNullOrEmpty(xStr))
                    goto FuncEnd;

                // Both ends must be quotes; "\"abc" stays unchanged while "\"abc\"" gives "abc".
                // Only one pair is removed, so "\"\"a\"\"" gives "\"a\"".
                if (xStr.StartsWith("\"") && xStr.EndsWith("\""))
                {
                    xStr = xStr.Substring(1);
                    xStr = xStr.Substring(0, xStr.Length - 1);
                }
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;
        }

        /// <summary>
        /// Remove the double quotes around each field of each non-empty line.
        /// </summary>
        /// <param name="sFileContent"></param>
        /// <param name="sLineDelimiter"></param>
        /// <param name="sFieldDelimiter"></param>
        /// <returns></returns>
        public static string RemoveDoubleQuote(ref string sFileContent, string sLineDelimiter, string sFieldDelimiter)
        {
            string fMsg = "";
            string[] arrLine, arrWord;

            string[] strSep1;
            string[] strSep2;
            System.Collections.Generic.List<string> lstModified = null;

            try
            {
                // Both separators are whole strings, so multi-character line and field delimiters
                // such as CRLF work.
                strSep1 = new string[] { sLineDelimiter };
                strSep2 = new string[] { sFieldDelimiter };

                // Splitting keeps empty entries, but empty lines are skipped below, so the rebuilt
                // content loses its blank lines; e.g. "a\r\n\r\nb" split on CRLF becomes "a\r\nb".
                arrLine = sFileContent.Split(strSep1, StringSplitOptions.None);
                lstModified = new System.Collections.Generic.List<string>();
                for (int idxL = 0; idxL < arrLine.Length; idxL++)
                {
                    if (arrLine[idxL].Length == 0)
                        continue;
                    arrWord = arrLine[idxL].Split(strSep2, StringSplitOptions.None);

                    for (int idxW = 0; idxW < arrWord.Length; idxW++)
                    {
                        // Empty fields stay empty and keep their place in the line.
                        if (arrWord[idxW].Length == 0)
                            continue;
                        // Strips a leading and a trailing quote from each field independently; the
                        // first failure stops the whole rewrite and leaves sFileContent unchanged.
                        fMsg = RemoveDoubleQuoteForAString(ref arrWord[idxW]);

                        if (fMsg.Length > 0)
                            goto FuncEnd;
                    }

                    // Fields are rejoined with the same delimiter, so the column count of each
                    // line is preserved.
                    lstModified.Add(string.Join(sFieldDelimiter, arrWord));
                }//for (int idxL = 0; idxL < arrLine.Length; idxL++)

                // If every line was empty, the original split lines are rejoined, which leaves the
                // content as it was.
                if (lstModified.Count > 0)
                {
                    sFileContent = string.Join(sLineDelimiter, lstModified);
                }
                else
                    sFileContent = string.Join(sLineDelimiter, arrLine);

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            ArrayUtils.NullAStringList(ref lstModified);

            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;
        }

        /// <summary>Convert a user-entered filter to a regex pattern</summary>
        /// <param name="sFilter"></param>
        /// <param name="sPattern"></param>
        /// <returns></returns>
        public static string FilterToPattern(string sFilter, out string sPattern)
        {
            string fMsg = "";
            string sFilterLocal;
            bool bFilterStartsWithWildChar = false;
            bool bFilterEndsWithWildChar = false;

            sPattern = "";
            try
            {
                // An empty filter yields an empty pattern; a null filter throws inside the try and
                // is returned as the message.
                if (sFilter.Length == 0)
                    goto FuncEnd;

                sFilterLocal = sFilter;
                // The wildcard flags are taken from the raw filter before escaping, because "*" is
                // rewritten to ".*" below.
                if (sFilterLocal.StartsWith("*", StringComparison.InvariantCultureIgnoreCase))
                    bFilterStartsWithWildChar = true;
                if (sFilterLocal.EndsWith("*", StringComparison.InvariantCultureIgnoreCase))
                    bFilterEndsWithWildChar = true;

                // The backslash is escaped first; done later, it would double the backslashes
                // added for the other characters.
                sPattern = sFilterLocal.Replace("\\", "\\\\");
                sPattern = sPattern.Replace("(", "\\(");
                sPattern = sPattern.Replace(")", "\\)");
                sPattern = sPattern.Replace("[", "\\[");
                sPattern = sPattern.Replace(".", "\\.");
                // "*" is turned into ".*" after "." has been escaped, so the dot it introduces
                // stays a regex wildcard.
                sPattern = sPattern.Replace("*", ".*");
                sPattern = sPattern.Replace("$", "\\$");
                sPattern = sPattern.Replace("+", "\\+");
                // "?" becomes a single-character wildcard. FilterToPatternForFilterSearch escapes
                // "^" and "|" as well; this version does not.
                sPattern = sPattern.Replace("?", ".");

                // Anchors are added only on sides without a wildcard; e.g. "ab*" becomes "^ab.*"
                // and "*a.b" becomes ".*a\.b$".
                if (!bFilterStartsWithWildChar)
                    sPattern = "^" + sPattern;

                if (!bFilterEndsWithWildChar)
                    sPattern = sPattern + "$";

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;
        }//FilterToPattern

        /// <summary>Convert a user-entered filter to a regex pattern</summary>
        /// <param name="sFilter"></param>
        /// <param name="sPattern"></param>
        /// <param name="needRegex"></param>
        /// <returns></returns>
        public static string FilterToPatternForFilterSearch(string sFilter, out string sPattern, out bool needRegex)
        {
            string fMsg = "";
            string sFilterLocal;
            bool bFilterStartsWithWildChar = false;
            bool bFilterEndsWithWildChar = false;

            // needRegex starts false and is set only when an anchor is added below.
            needRegex = false;
            sPattern = "";
            try
            {
                if (sFilter.Length == 0)
                    goto FuncEnd;

                sFilterLocal = sFilter;
                if (sFilterLocal.StartsWith("*", StringComparison.InvariantCultureIgnoreCase))
                    bFilterStartsWithWildChar = true;
                if (sFilterLocal.EndsWith("*", StringComparison.InvariantCultureIgnoreCase))
                    bFilterEndsWithWildChar = true;

                sPattern = sFilterLocal.Replace("\\", "\\\\");
                sPattern = sPattern.Replace("(", "\\(");
                sPattern = sPattern.Replace(")", "\\)");
                sPattern = sPattern.Replace("[", "\\[");
                sPattern = sPattern.Replace(".", "\\.");
                sPattern = sPattern.Replace("*", ".*");
                sPattern = sPattern.Replace("$", "\\$");
                sPattern = sPattern.Replace("+", "\\+");
                sPattern = sPattern.Replace("?", ".");
                // "^" and "|" are escaped as well, so a filter may contain them as literal
                // characters.
                sPattern = sPattern.Replace("^", "\\^");
                sPattern = sPattern.Replace("|", "\\|");

                // A filter that both starts and ends with "*" gets no anchors and reports
                // needRegex false; e.g. "*ab*" gives ".*ab.*" and "*" alone gives ".*".
                if (!bFilterStartsWithWildChar)
                { sPattern = "^" + sPattern; needRegex=true; }

                if (!bFilterEndsWithWildChar)
                { sPattern = sPattern + "$"; needRegex=true; }

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;
        }//FilterToPatternForFilterSearch

        /// <summary>Build a segment of data query phrase based on the user-entered filter.</summary>
        /// <param name="sFieldName"></param>
        /// <param name="sDBFilter"></param>
        /// <returns></returns>
        public static string DBStringFilterPhrase(string sFieldName, string sDBFilter)
        {
            string fMsg = "";
            string sPhrase = "";

            try
            {
                if (string.Compare(sDBFilter, "%temp%", true) == 0)
                {
                    string sFilterText = sDBFilter.Replace("%", "");
                    sPhrase = string.Format("CHARINDEX(''{0}'', " + sFieldName + ") > 0 ", sFilterText);
                }
                else
                {
                    // The phrase is embedded in a quoted SQL string, so each quote within the filter is doubled twice.
                    sPhrase = sFieldName + " LIKE ''" + sDBFilter.Replace("'", "''''") + "''";
                }
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(fMsg);
            }

            return sPhrase;
        }//DBStringFilterPhrase

        /// <summary>
        /// NOTE: sName should not start with "Top.acmModel." or "Top.appModel.Flowsheet."
        /// For now, RE objects that has a "2" suffix are not a treated specially.
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="sPattern"></param>
        /// <returns></returns>
        public static bool IsVarNamesMatchFilter(string sName, string sPattern)
        {
            bool bMatch = false;
            string sMsg = string.Empty;
            string sPrefixToRemove = string.Empty;

            try
            {
                // An empty pattern matches nothing and the result is false.
                if (sPattern.Length == 0)
                    goto FuncEnd;

                // NameUtils.RemoveVarPrefix may rewrite the local copy of sName before matching;
                // if it returns a message the result stays false.
                sMsg = NameUtils.RemoveVarPrefix(ref sName, ref sPrefixToRemove);
                if (sMsg.Length > 0)
                    goto FuncEnd;

                // Matching ignores case and is unanchored unless sPattern carries "^" or "$", as
                // FilterToPattern adds. Any exception, including one from an invalid pattern, is
                // swallowed and the result stays false.
                if (Regex.IsMatch(sName, sPattern, RegexOptions.IgnoreCase))
                    bMatch = true;

            }//try
            catch (Exception) { }

        FuncEnd:
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return bMatch;
        }

        /// <summary>
        /// Convert the input filter to its formal form: if it has no "*", start with a "*" and end with a "*".
        /// Double quote (") is converted to a non-ASCII character.
        /// </summary>
        /// <returns></returns>
        public static string GetFormattedFilter(string sUserEnteredFilter)
        {
            string fMsg = "";
            string sFilterTrimmed;
            string sFormattedFilter = "";

            try
            {
                // Null is treated as an empty filter; surrounding blanks are always removed.
                if (sUserEnteredFilter == null)
                    sFilterTrimmed = "";
                else
                    sFilterTrimmed = sUserEnteredFilter.Trim();

                // Quotes are swapped for AOLConstants.DoubleQuoteReplacement before the wildcard
                // test, the same swap ToDBReadyString applies to stored names.
                sFilterTrimmed = sFilterTrimmed.Replace("\"", AOLConstants.DoubleQuoteReplacement);

                // An empty filter becomes "*", matching everything; a filter without "*" is
                // wrapped as "*text*" for a contains-match; any filter with a "*" is kept as
                // typed. E.g. "ab" gives "*ab*" while "ab*" stays "ab*".
                if (string.IsNullOrEmpty(sFilterTrimmed))
                    sFormattedFilter = "*";
                else if (sFilterTrimmed.IndexOf("*") < 0)
                    sFormattedFilter = "*" + sFilterTrimmed + "*";
                else
                    sFormattedFilter = sFilterTrimmed;
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(fMsg);
            }

            return sFormattedFilter;

        }//GetFormattedFilter

        /// <summary>
        /// Convert the input User-entred filter to a filter that can be used in a where clause.
        /// </summary>
        /// <param name="sFormatedGenericFilter"></param>
        /// <returns></returns>
        public static string FormatedGenericFilterToDBFilter(string sFormatedGenericFilter)
        {
            string fMsg = string.Empty;
            string sDBFilter = string.Empty;

            try
            {
                sDBFilter = sFormatedGenericFilter;
                // Null and empty filters are returned as they are.
                if (string.IsNullOrEmpty(sDBFilter))
                    goto FuncEnd;

                // Add character escape to form a DB friendly filter.
                sDBFilter = sDBFilter.Replace("[", "[[]");
                // "[" is escaped first; otherwise the brackets added for "%" and "_" would be
                // escaped again. E.g. "a_b*" becomes "a[_]b%".
                sDBFilter = sDBFilter.Replace("%", "[%]");
                sDBFilter = sDBFilter.Replace("_", "[_]");
                // "*" becomes the SQL wildcard last, so the "%" it introduces is not bracketed.
                sDBFilter = sDBFilter.Replace("*", "%");
            }//try
            catch (Exception) { }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sDBFilter;

        }//FormatedGenericFilterToDBFilter

        /// <summary>
        /// Get the string representation of a bool.
        /// true is represented as "true" and false is represented as "false"
        /// </summary>
        /// <param name="bIn"></param>
        /// <returns></returns>
        public static string GetBoolString(bool bIn)
        {
            // Lower-case text, unlike bool.ToString, which gives "True" or "False".
            if (bIn)
                return "true";
            else
                return "false";

        }//GetBoolString

        /// <summary>
        /// Format the input string to a customized string with the specified length.
        /// If the length of input string is less than specified the number of blank 
        /// characters are appended.
        /// If the length of input string is greater than or equal to the specified length, the 
        /// input string is kept as is.
        /// </summary>
        /// <param name="sIn"></param>
        /// <param name="nLengthOut"></param>
        /// <param name="bLeftAdj"></param>
        /// <returns></returns>
        public static string AOLFormatStr(string sIn, short nLengthOut, bool bLeftAdj)
        {
            string fMsg = "";
            string sOut = "";

            try
            {
                // Input that is already at least nLengthOut long is returned untouched; a null sIn
                // throws and is rethrown with the routine suffix.
                if (sIn.Length >= nLengthOut)
                {
                    sOut = sIn;
                    goto FuncEnd;
                }

                // bLeftAdj keeps the text on the left and pads on the right; e.g. "ab" with 5
                // gives "ab   ", or "   ab" when bLeftAdj is false.
                if (bLeftAdj)
                    sOut = sIn.PadRight(nLengthOut);
                else
                    sOut = sIn.PadLeft(nLengthOut);

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(fMsg);
            }

            return sOut;
        }//AOLFormatStr

        /// <summary>
        /// Format the input string to a customized string with the specified length.
        /// If the length of input string is less than specified the number of blank 
        /// characters are appended.
        /// If the length of input string is greater than the specified length, the 
        /// first specified number of characters are kept.
        /// </summary>
        /// <param name="sIn"></param>
        /// <param name="nLengthOut"></param>
        /// <param name="bLeftAdj"></param>
        /// <returns></returns>
        public static string AOLFormatStr2(string sIn, short nLengthOut, bool bLeftAdj)
        {
            string fMsg = "";
            string sOut = "";

            try
            {
                // Unlike AOLFormatStr, longer input is cut to exactly nLengthOut characters, so
                // "abcdef" with 4 gives "abcd".
                if (sIn.Length >= nLengthOut)
                {
                    sOut = sIn.Substring(0, nLengthOut);
                    goto FuncEnd;
                }

                // Shorter input is padded with blanks as in AOLFormatStr, so the result always has
                // nLengthOut characters when no exception occurs.
                if (bLeftAdj)
                    sOut = sIn.PadRight(nLengthOut);
                else
                    sOut = sIn.PadLeft(nLengthOut);

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(fMsg);
            }

            return sOut;
        }//AOLFormatStr2

        public static string StringToTimeSpan(string sIn, out TimeSpan tsOut)
        {
            string fMsg = "";
            string[] sEach;
            TimeSpan tsHr, tsMin, tsSec;

            // tsOut starts at zero, so a failed parse returns a zero span along with the message.
            tsOut = new TimeSpan(0);

            try
            {
                // Expects "h:m:s" with integer parts. Fewer than three parts throws inside the try
                // and is returned as the message, and extra parts are ignored. Parts may exceed
                // their usual range: "1:90:30" gives 2 h 30 min 30 s.
                sEach = sIn.Split(':');
                tsSec = TimeSpan.FromSeconds(int.Parse(sEach[2]));
                tsMin = TimeSpan.FromMinutes(int.Parse(sEach[1]));
                tsHr = TimeSpan.FromHours(int.Parse(sEach[0]));
                tsOut = tsOut.Add(tsSec);
                tsOut = tsOut.Add(tsMin);
                tsOut = tsOut.Add(tsHr);
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;
        }//StringToTimeSpan

        public static string SplitNoEmpty(string sIn, out string[] arrToken)
        {
            string fMsg = "";
            arrToken = null;

            try
            {
                // Splits on spaces only and drops empty entries, so runs of blanks act as one
                // separator while tabs stay inside tokens; a null input throws and arrToken stays
                // null.
                arrToken = sIn.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            }
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;
        }//SplitNoEmpty

        /// <summary>
        /// Convert an input string, which is assmued in a Culture-invariant format to its data type representaion.
        /// </summary>
        /// <param name="iAOLDataType">As defined in the ADOTypes.h file in the Aspen EO Trainer installation folder.</param>
        /// <param name="sIn"></param>
        /// <param name="xObj"></param>
        /// <returns></returns>
        public static string Str2Val(short iAOLDataType, string sIn, out object xObj)
        {
            string fMsg = "";
            xObj = null;

            try
            {
                // The boxed type in xObj depends on the code: short, float, string, int, double,
                // bool or DateTime, so callers must cast to match.
                switch (iAOLDataType)
                {
                    #region case IT_SHORT:
                    case (short)AOLDataTypeEnum.AOL_INTEGER:       /* 16-bit Signed    */
                        // Parse failures and overflow throw; the exception becomes the returned
                        // message and xObj stays null.
                        xObj = short.Parse(sIn, NumberStyles.Any, AOLConstants.Culture_enUS);
                        break;
                    #endregion

                    #region case IT_REAL:
                    case (short)AOLDataTypeEnum.AOL_REAL:
                        xObj = float.Parse(sIn, NumberStyles.Any, AOLConstants.Culture_enUS);
                        break;
                    #endregion

                    #region case IT_CHARS:
                    case (short)AOLDataTypeEnum.AOL_STRING:
                    case (short)AOLDataTypeEnum.AOL_LONG_STRING:
                    case (short)AOLDataTypeEnum.AOL_STRING_LIST:
                    case (short)AOLDataTypeEnum.AOL_STRING_ID:
                        // String-like types are passed through without trimming or unquoting.
                        xObj = sIn;
                        break;
                    #endregion

                    #region case IT_INTEGER:
                    case (short)AOLDataTypeEnum.AOL_LONG_INTEGER:
                    case (short)AOLDataTypeEnum.AOL_AUTONUMBER:
                        // Long integers and autonumbers are both read as 32-bit int.
                        xObj = int.Parse(sIn, NumberStyles.Any, AOLConstants.Culture_enUS);
                        break;
                    #endregion

                    #region case IT_DOUBLE:
                    case (short)AOLDataTypeEnum.AOL_DOUBLE:
                        xObj = double.Parse(sIn, NumberStyles.Any, AOLConstants.Culture_enUS);
                        break;
                    #endregion

                    #region case IT_BOOL:
                    case (short)AOLDataTypeEnum.AOL_BOOLEAN:
                        // "true" and "false" are accepted in any case. Other text must be an
                        // integer, where any non-zero value means true: "2" gives true, "0" gives
                        // false, and "yes" throws into the message.
                        if (bool.TryParse(sIn.ToLower(), out bool bValue))
                        {
                            xObj = bValue;
                        }
                        else
                        {
                            bValue = int.Parse(sIn, NumberStyles.Any, AOLConstants.Culture_enUS) != 0;
                            xObj = bValue;
                        }
                        break;
                    #endregion

                    #region case IT_TIME_VALUES:
                    case (short)AOLDataTypeEnum.AOL_DATETIME:
                        // The text is read with Culture_enUS date order, so "03/04/2020" means
                        // March 4 regardless of the machine's culture if that culture is
                        // month-first.
                        xObj = DateTime.Parse(sIn, AOLConstants.Culture_enUS);
                        break;
                    #endregion

                    #region default:
                    default:
                        // An unknown type code is reported with its number, and xObj stays null.
                        fMsg = string.Format(Resources.UnknownAOLDataTypeEncountered, iAOLDataType.ToString());
                        break;
                    #endregion
                }//switch (iAOLDataType)
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;
        }//Str2Val

        /// <summary>
        /// Trim String content by removing the character following the first occurance of characters with ASCII from 0 to 31, except for 8, 9, 10 and 13, if any.
        /// This routine resolved the problem that iao retrieved name from HE/EO sulfolane model where a random null is followed and the name are embedded with a 
        /// random key after the null character.
        /// </summary>
        /// <param name="sIn"></param>
        /// <returns></returns>
        public static string TrimRightAsc0(string sIn)
        {
            string fMsg = string.Empty;
            string sOut = "";
            int iValue;
            int iPositionOfTheFirstInterestingCharacter = -1;

            try
            {
                // Null and empty input return "".
                if (sIn == null)
                    goto FuncEnd;
                if (sIn.Length == 0)
                    goto FuncEnd;

                char[] charArray = sIn.ToCharArray();
                for (int idx = 0; idx < charArray.Length; idx++)
                {
                    iValue = (int)charArray[idx];

                    // Control characters other than backspace (8), tab (9), line feed (10) and
                    // carriage return (13) count. The first one found cuts the string there, so
                    // "ab\0xyz" returns "ab".
                    if ((iValue >= 0 && iValue <= 7) ||
                        (iValue >= 11 && iValue <= 12) ||
                        (iValue >= 14 && iValue <= 31))
                    {
                        iPositionOfTheFirstInterestingCharacter = idx;
                        break;
                    }
                }

                // Without such a character the whole input is returned unchanged.
                if (iPositionOfTheFirstInterestingCharacter < 0)
                {
                    sOut = sIn;
                }
                else
                {
                    if (iPositionOfTheFirstInterestingCharacter == 0)
                        sOut = "";
                    else
                        sOut = sIn.Substring(0, iPositionOfTheFirstInterestingCharacter);
                }

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sOut;
        }//TrimRightAsc0

        public static string RemoveNullChar(string sIn)
        {
            string sOut = "";

            try
            {
                // sOut is set before Length is read, so a null input comes back as null once the
                // exception from Length is swallowed.
                sOut = sIn;
                int iLen = sOut.Length;
                if (iLen == 0)
                    goto FuncEnd;

                // Only one trailing NUL character is removed; "ab\0\0" gives "ab\0".
                char cLastChar = sOut.ToCharArray()[iLen - 1];
                int iValue = (int)cLastChar;
                if (iValue == 0)
                    sOut = sOut.Substring(0, iLen - 1);
            }//try
            catch (Exception) { }

        FuncEnd:
            return sOut;
        }//RemoveNullChar

        public static string ConnectFailMsg(string sServerName)
        {
            string fMsg = "";
            bool bIsLocalHost = false;
            string sFilePathName = "";

            // The base text is built before the local-host test, so it is returned even if that
            // test fails.
            fMsg = "Aspen OnLine server connection failure.  Aspen OnLine server connection failure.  Please make sure that (1) Aspen OnLine license is available to node (" + sServerName + ")";

            try
            {
                // Any exception from NetUtils.IsLocalHost is ignored, and the node is then treated
                // as remote.
                NetUtils.IsLocalHost(sServerName, out bIsLocalHost);
            }
            catch { }

            // A local node gets a two-point hint; a remote node gets a third point that includes
            // the services file path returned by FileFolderUtils.GetSystemFilePathName.
            if (bIsLocalHost)
            {
                fMsg = fMsg + " and (2) " + AppUtils.ProductFullName + " service is running on node (" + sServerName + ").";
            }
            else
            {
                FileFolderUtils.GetSystemFilePathName(SystemFileNameEnum.SystemFile_Services, out sFilePathName);
                fMsg = fMsg + "; (2) " + AppUtils.ProductFullName + " service is running on node (" + sServerName + ") and " +
                    "(3) TCP port specified for Aspen OnLine in services file on server machine matches the specification on the client machine (" + sFilePathName + ").";
            }

            return fMsg;
        }//ConnectFailMsg

        public static int IndexOfSpaceOrTab(string sIn)
        {
            string fMsg = string.Empty;
            int idx = -1;

            try
            {
                // Null and empty input return -1.
                if (string.IsNullOrEmpty(sIn))
                    goto FuncEnd;

                char[] charArray = sIn.ToCharArray();
                short sAsc;
                for (int i = 0; i < charArray.Length; i++)
                {
                    sAsc = (short)charArray[i];

                    // Only space (32) and tab (9) count; other whitespace, such as a line feed, is
                    // not matched, and no match leaves -1.
                    if (sAsc == 32 || sAsc == 9) // blank or tab
                    {
                        idx = i;
                        break;
                    }
                }

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return idx;
        }

        /// <summary> Get the longest string with in a a string constaining new lines.
        /// If the input string does not contain newlines, the entire string is returned.
        /// </summary>
        /// <param name="sIn"></param>
        /// <returns></returns>
        public static string LongestLine(string sIn)
        {
            string fMsg = "";
            string sOut = "";
            string[] arrLine;
            long lInLen;
            long lOutLen = -1;
            int iPosLongOut = -1;

            try
            {
                // Null and empty input return "".
                if (string.IsNullOrEmpty(sIn))
                    goto FuncEnd;

                // Empty lines are dropped by the split, so only lines with text compete.
                arrLine = sIn.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                for (int idx = 0; idx < arrLine.Length; idx++)
                {
                    lInLen = arrLine[idx].Length;
                    // The strict comparison keeps the first of several equally long lines.
                    if (lInLen > lOutLen)
                    {
                        iPosLongOut = idx;
                        lOutLen = lInLen;
                    }
                }

                // Input made only of line breaks leaves no line after the split, so nothing is
                // chosen and "" is returned.
                if (lOutLen <= 0)
                    goto FuncEnd;

                sOut = arrLine[iPosLongOut];

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(fMsg);
            }

            return sOut;

        }//LongestLine

        public static string TruncateString(string sIn, int nMaxLength)
        {
            string fMsg = "";
            string sOut = "";
            int iLenNew;
            string sRemind = " (Truncated)";

            try
            {
                // Only input strictly shorter than nMaxLength is returned unchanged; a string of
                // exactly that length is cut as well.
                if (sIn.Length < nMaxLength)
                    sOut = sIn;
                else
                {
                    // The cut leaves room for the 12-character " (Truncated)" marker plus one more
                    // character, so the result is nMaxLength - 1 long; e.g. nMaxLength 20 keeps 7
                    // characters and gives a 19-character string.
                    iLenNew = nMaxLength - sRemind.Length - 1;
                    sOut = sIn.Substring(0, iLenNew) + sRemind;
                }
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(fMsg);
            }

            return sOut;
        }//TruncateString

        /// <summary>Replace a given character with another character for a specified number of occurances.</summary>
        /// <param name="sIn">Input string</param>
        /// <param name="cOldChar">The character to be replaced.</param>
        /// <param name="cNewChar">The character to replace with.</param>
        /// <param name="nCount">Max number of occurances to be replaced.</param>
        /// <param name="sOut">Output string.</param>
        public static string ReplaceEx(string sIn, char cOldChar, char cNewChar, short nCount, out string sOut)
        {
            string fMsg = "";
            char[] charArray;
            short nIdx = 0;
            sOut = "";

            try
            {
                // Null and empty input give "" with no message.
                if (string.IsNullOrEmpty(sIn))
                    goto FuncEnd;

                charArray = sIn.ToCharArray();
                for (int i = 0; i < charArray.Length; i++)
                {
                    // Stops once nCount replacements are made, so a count of zero or less leaves
                    // the text unchanged. E.g. "a.b.c.d" with '.' to '_' and a count of 2 gives
                    // "a_b_c.d".
                    if (nIdx >= nCount)
                        break;
                    if (charArray[i] == cOldChar)
                    {
                        charArray[i] = cNewChar;
                        nIdx++;
                    }
                }

                // string.Join over a char array uses the generic overload and concatenates each
                // character, rebuilding the edited string.
                sOut = string.Join("", charArray);

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//ReplaceEx

        public static string ReplaceOnce(string sIn, string sOld, string sNew, out string sOut)
        {
            string fMsg = "";
            sOut = "";

            try
            {
                // An empty search string is reported rather than passed on to IndexOf.
                if (sOld.Length == 0)
                {
                    fMsg = Resources.OldStringIsBlank;
                    goto FuncEnd;
                }

                // If sOld is not found, Substring(0, -1) throws and the exception text is returned
                // with sOut still empty. Otherwise only the first occurrence is replaced:
                // ("a-b-c", "-", "+") gives "a+b-c".
                int iPos = sIn.IndexOf(sOld);
                sOut = sIn.Substring(0, iPos) + sNew + sIn.Substring(iPos + sOld.Length);
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;
        }//ReplaceOnce

        #endregion

        public static string ValidateAlphaThenNumericOrUnderBar(string sTextIn)
        {
            string sMsg = "";

            try
            {
                // Blanks at either end are ignored, and a string that is empty after trimming
                // passes with no message.
                string sText = sTextIn.Trim();

                if (sText.Length == 0)
                    goto FuncEnd;

                char[] charArray = sText.ToCharArray();
                // char.IsLetter also accepts letters outside ASCII, so any Unicode letter may
                // start the name.
                if (!char.IsLetter(charArray[0]))
                {
                    sMsg = Resources.MustStartWithAnAlphabeticCharacter;
                    goto FuncEnd;
                }

                // Later characters may be letters, digits or '_': "a1_b" passes, while "1ab" and
                // "a-b" fail.
                for (int i = 1; i < charArray.Length; i++)
                {
                    if (!char.IsLetterOrDigit(charArray[i]) && charArray[i] != '_')
                    {
                        sMsg = Resources.CanOnlyContainLettersDigitsOrUnderbar;
                        goto FuncEnd;
                    }
                }

            }//try
            catch (Exception e)
            { sMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;

        }//ValidateAlphaThenNumericOrUnderBar

        public static bool ContainsOnlyLetterOrDigitOrUnderbarOrHyphenOrDotOrBlank(string sTextIn)
        {
            string sMsg = "";
            bool bContainsOnlyAlphabetDigitUnderDash = false;

            try
            {
                // Blanks at either end are ignored, and empty text after trimming returns false.
                string sInLocal = sTextIn.Trim();

                if (sInLocal.Length == 0)
                    goto FuncEnd;

                char[] arrChar = sInLocal.ToCharArray();

                // Besides letters and digits, only these four characters are allowed.
                System.Collections.Generic.HashSet<char> dicOtherAllowedChars = new System.Collections.Generic.HashSet<char>();
                dicOtherAllowedChars.Add('_');
                dicOtherAllowedChars.Add('-');
                dicOtherAllowedChars.Add('.');
                dicOtherAllowedChars.Add(' ');

                for (int i = 0; i < arrChar.Length; i++)
                {
                    // Any other character leaves the result false; e.g. "B-1.x y" gives true and
                    // "a/b" gives false.
                    if (!char.IsLetterOrDigit(arrChar[i]) && !dicOtherAllowedChars.Contains(arrChar[i]))
                    {
                        goto FuncEnd;
                    }
                }

                bContainsOnlyAlphabetDigitUnderDash = true;

            }//try
            catch (Exception e)
            { sMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }

            return bContainsOnlyAlphabetDigitUnderDash;

        }//ContainsOnlyLetterOrDigitOrUnderbarOrHyphenOrDotOrBlank

        public static string StringToDateTime(string sIn, out DateTime dtOut)
        {
            string sMsg = "";

            // On failure TryParse sets dtOut to DateTime.MinValue, replacing the DateTime.Now
            // preset; parsing uses the current culture.
            dtOut = DateTime.Now;
            try
            {
                if (!DateTime.TryParse(sIn, out dtOut))
                    sMsg = string.Format(Resources.CannotBeParsedAsADateTime, sIn);
            }//try
            catch (Exception e)
            { sMsg = e.Message + "\r\n" + e.StackTrace; }

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;

        }//StringToDateTime

        /// <summary> Get the full path name of the export file before or after simulation.</summary>
        public static string GetFullPathName(string sWorkDir, string sModelName, bool bIsBefore, out string sFullPath)
        {
            string sMsg = "";
            string sLeft = "";

            sFullPath = "";
            try
            {
                // The suffix depends on bIsBefore; e.g. model "M1" in folder "C:\w" gives
                // "C:\w\M1_PID_Before.txt".
                if (bIsBefore)
                    sLeft = sModelName + @"_PID_Before.txt";
                else
                    sLeft = sModelName + @"_PID_After.txt";
                sFullPath = Path.Combine(sWorkDir, sLeft);
            }//try
            catch (Exception e)
            { sMsg = e.Message + "\r\n" + e.StackTrace; }

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;

        }//StringUtils.GetFullPathName

        public static string ParseHeader(string sLine, out string sVersion, out string sDelimiter, out string sCulture, out bool bIsNewFormat)
        {
            string fMsg = "";
            string sHeader;
            // Culture defaults to "en-US" so headers without a culture clause still produce one.
            sCulture = "en-US";
            sVersion = "";
            sDelimiter = "";
            bIsNewFormat = false;

            try
            {
                // When the header ends with "Delimiter=" followed by a tab or a space, only its
                // start is trimmed so that this trailing delimiter survives; other headers are
                // trimmed at both ends.
                if (sLine.EndsWith("Delimiter=\t", StringComparison.InvariantCultureIgnoreCase) || sLine.EndsWith("Delimiter= ", StringComparison.InvariantCultureIgnoreCase))
                    sHeader = sLine.TrimStart(Array.Empty<char>());
                else
                    sHeader = sLine.Trim();

                if (sHeader.Length == 0)
                {
                    fMsg = Resources.HeaderLineIsEmpty;
                    goto FuncEnd;
                }

                // The case-insensitive search must find "Delimiter=" after at least one character,
                // because the character just before it is read as the clause separator.
                int nPos = sHeader.IndexOf("Delimiter=", StringComparison.InvariantCultureIgnoreCase);
                if (nPos <= 0)
                {
                    fMsg = string.Format(Resources.IncorrectFileHeaderFileHeaderLineMustStartWithVersion, sHeader);
                    goto FuncEnd;
                }

                // A ';' before "Delimiter=" marks the older format and a tab marks the newer one.
                // E.g. "Version=36;Delimiter=," is the older format, gives version "36" and
                // delimiter ",", and keeps the en-US default.
                string sDelim = sHeader.Substring(nPos - 1, 1);
                if (sDelim.Equals(";", StringComparison.InvariantCultureIgnoreCase))
                    bIsNewFormat = false;
                else if (sDelim.Equals("\t", StringComparison.InvariantCultureIgnoreCase))
                    bIsNewFormat = true;
                else
                {
                    fMsg = string.Format(Resources.IncorrectFileHeaderTheDelimiterForTheHeaderLineMustBeATabOrSemicolon, sHeader);
                    goto FuncEnd;
                }

                string[] arrWord;
                if (bIsNewFormat)
                    arrWord = sHeader.Split(AOLConstants.CharTabArray);
                else
                {
                    // The older format splits its clauses on ';', so a header without one cannot
                    // be read.
                    if (sHeader.IndexOf(";") < 0)
                    {
                        fMsg = string.Format(Resources.IncorrectFileHeaderFileHeaderLineForFilesExportedFromAspenOnLineV88OrAnEarlierVersionMustBBB, sHeader);
                        goto FuncEnd;
                    }

                    arrWord = sHeader.Split(AOLConstants.CharArraySemicolon);
                }

                // An empty first clause means the header starts with its separator.
                if (arrWord[0].Length == 0)
                {
                    fMsg = string.Format(Resources.IncorrectFileHeader, sHeader);
                    goto FuncEnd;
                }

                string[] arrSubWord;

                // The first clause must read "Version=<v>"; the value is the text between the
                // first '=' and any next one, trimmed.
                arrSubWord = arrWord[0].Split(AOLConstants.CharArrayEqualSign);
                if (arrSubWord.Length < 2)
                {
                    fMsg = string.Format(Resources.IncorrectFileHeaderVersionIsMissing, sHeader);
                    goto FuncEnd;
                }
                if (!arrSubWord[0].Equals("Version", StringComparison.InvariantCultureIgnoreCase))
                {
                    fMsg = string.Format(Resources.IncorrectFileHeaderVersionIsMissing, sHeader);
                    goto FuncEnd;
                }
                sVersion = arrSubWord[1].Trim();

                // A version clause alone is not enough; a delimiter clause must follow.
                if (arrWord.Length < 2)
                {
                    fMsg = string.Format(Resources.IncorrectFileHeader, sHeader);
                    goto FuncEnd;
                }

                arrSubWord = arrWord[1].Split(AOLConstants.CharArrayEqualSign);
                // The second clause's key must be "Delimiter" in any case and must be followed by
                // '='.
                if (!arrSubWord[0].Equals("Delimiter", StringComparison.InvariantCultureIgnoreCase) || arrSubWord.Length < 2)
                {
                    fMsg = string.Format(Resources.IncorrectFileHeader, sHeader);
                    goto FuncEnd;
                }

                // The delimiter is not trimmed, so a space or tab delimiter is kept.
                sDelimiter = arrSubWord[1];

                // In the older format a ';' delimiter is consumed by the split on ';' itself:
                // "Version=1;Delimiter=;" leaves an empty value, so the character right after
                // "Delimiter=" is read from the header instead.
                if ((sDelimiter == "") && (!bIsNewFormat))
                {
                    int iPosDelimClause = sHeader.IndexOf("Delimiter=");
                    if ((iPosDelimClause >= 0) && (sHeader.Length >= iPosDelimClause + "Delimiter=".Length + 1))
                    {
                        sDelimiter = sHeader.Substring(iPosDelimClause + "Delimiter=".Length, 1);
                    }
                }

                // Two clauses are enough; a third one is parsed as the culture clause, and
                // otherwise en-US stays.
                if (arrWord.Length < 3)
                    goto FuncEnd;

                fMsg = ParseCultureClause(arrWord[2], out sCulture);

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//ParseHeader

        public static string ParseCultureClause(string sCultureClause, out string sCulture)
        {
            string fMsg = "";
            sCulture = "en-US";

            try
            {
                string sClause = sCultureClause.Trim();
                // A blank clause keeps the en-US default without a message.
                if (sClause.Length == 0)
                {
                    goto FuncEnd;
                }
                // The key must be "Culture" in any case; the value after '=' is not checked
                // against known culture names, so "Culture=de-DE" simply gives "de-DE".
                string[] arrWord = sClause.Split(AOLConstants.CharArrayEqualSign);
                if (!arrWord[0].Equals("Culture", StringComparison.InvariantCultureIgnoreCase))
                {
                    fMsg = string.Format(Resources.TheCultureClauseIsInvalid, sCultureClause);
                    goto FuncEnd;
                }

                if (arrWord.Length < 2)
                {
                    fMsg = string.Format(Resources.IncorrectCultureClause, sClause);
                    goto FuncEnd;
                }

                sCulture = arrWord[1];
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//ParseCultureClause

        public static string ExtractContentAndCulture(string sFileContentIn, out string sFilecontentOut, out string sCulture)
        {
            string fMsg = "";
            string sCultureClause;
            sFilecontentOut = "";
            sCulture = "en-US";

            try
            {
                // Only content whose first line is a culture clause is changed: that line is
                // parsed and removed, and the text after its CRLF becomes the output.
                if (sFileContentIn.StartsWith("Culture=", StringComparison.InvariantCultureIgnoreCase))
                {
                    int iPos = sFileContentIn.IndexOf("\r\n");
                    if (iPos < 0)
                        goto FuncEnd;

                    sCultureClause = sFileContentIn.Substring(0, iPos);
                    // The offset of 2 skips the CRLF pair that ends the culture line.
                    sFilecontentOut = sFileContentIn.Substring(iPos + 2);

                    fMsg = ParseCultureClause(sCultureClause, out sCulture);
                    if (fMsg != "")
                        goto FuncEnd;
                }
                else
                    sFilecontentOut = sFileContentIn;
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//ExtractContentAndCulture

        public static string GetFieldNamesFromHeadingLine(string sLine, string sDelimiter, out string[] arrFieldName)
        {
            string fMsg = "";
            arrFieldName = null;

            try
            {
                string[] xsep_List = new string[1] { sDelimiter };
                // An empty heading after trimming is an error; the heading is trimmed as a whole,
                // not field by field.
                string sHeadingLine = sLine.Trim();
                if (sHeadingLine.Length == 0)
                {
                    fMsg = Resources.HeaderLineIsEmpty;
                    goto FuncEnd;
                }

                // Empty entries are kept, so two adjacent delimiters produce an empty field name.
                arrFieldName = sHeadingLine.Split(xsep_List, StringSplitOptions.None);
                for (int idx = 0; idx < arrFieldName.Length; idx++)
                {
                    // Each name loses a leading and a trailing quote independently; the first
                    // failure stops the loop and leaves arrFieldName partly processed.
                    fMsg = RemoveDoubleQuoteForAString(ref arrFieldName[idx]);
                    if (fMsg.Length > 0)
                        goto FuncEnd;
                }
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//GetFieldNamesFromHeadingLine

        public static string DecimalToString(double dValue)
        {
            string sMsg = "";
            string fOut = "";

            try
            {
                // Formats in the current culture and turns every comma into a dot, so under a
                // comma-decimal culture 1.5 comes out as "1.5"; the default format adds no group
                // separators that this could merge.
                fOut = dValue.ToString().Replace(",", ".");
            }//try
            catch (Exception e)
            { sMsg = e.Message + "\r\n" + e.StackTrace; }

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }

            return fOut;
        }

        public static string DoubleToStringInUserCulture(double dValue)
        {
            string sMsg = "";
            string fOut = "";

            try
            {
                string sTemp = dValue.ToString(CultureInfo.InvariantCulture);
                // The returned text is the current-culture form with commas changed to dots, as in
                // DecimalToString.
                fOut = dValue.ToString().Replace(",", ".");
            }//try
            catch (Exception e)
            { sMsg = e.Message + "\r\n" + e.StackTrace; }

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }

            return fOut;
        }

        /// <summary>
        /// Force float and double representations use "." as decimal separator.
        /// </summary>
        /// <param name="fVer"></param>
        /// <param name="sDelimiter"></param>
        /// <param name="sTableName"></param>
        /// <param name="xCultureOfDataSource"></param>
        /// <param name="sFileContent"></param>
        /// <returns></returns>
        public static string ConvertFileContentToEnUS(float fVer, string sDelimiter, string sTableName, CultureInfo xCultureOfDataSource, ref string sFileContent)
        {
            string sMsg = "";
            string[] arrLine;

            string[] arrField;
            short[] arrAOLDataType = null;

            try
            {
                // Empty lines are dropped, so the rebuilt content has no blank lines, and indexes
                // below count only non-empty lines.
                arrLine = sFileContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);

                // Blank spaces around delimiters are acceptable and should be removed.
                sMsg = StringUtils.GetFieldNamesFromHeadingLine(arrLine[0], sDelimiter, out arrField);
                if (sMsg.Length > 0)
                    goto FuncEnd;

                // One data-type entry per heading field, indexed by column position.
                arrAOLDataType = new short[arrField.Length];
                bool needToCheckContent = false;

                string sTemp;
                string sString_decimal_digit;
                bool isDecimalStringDelimiteredByDoubleQuote;
                string sStringWODoubleQuote;

                // Decides from the file version, the source culture name and the table whether
                // decimal fields must be reparsed at all.
                sMsg = NeedToConvertDecimalStringToEnUS(fVer,
                                         xCultureOfDataSource.ToString(),
                                         sTableName,
                                         out bool bNeedToConvertDecimalStringToEnUS);
                if (sMsg.Length > 0)
                    goto FuncEnd;

                // The TAGVALS layout is fixed by column position rather than looked up by name, so
                // its heading must have at least five fields.
                if (string.Compare(sTableName, AOLConstants.cTagVals, true) == 0)
                {
                    // For TAGVALS.
                    arrAOLDataType[0] = (short)AOLDataTypeEnum.AOL_LONG_INTEGER;         // Activate
                    arrAOLDataType[1] = (short)AOLDataTypeEnum.AOL_STRING_LIST;  // L_Value
                    arrAOLDataType[2] = (short)AOLDataTypeEnum.AOL_REAL;            // L_FF_Weight
                    arrAOLDataType[3] = (short)AOLDataTypeEnum.AOL_INTEGER;           // L_Opt_Type
                    arrAOLDataType[4] = (short)AOLDataTypeEnum.AOL_STRING_LIST;  // U_Value
                    needToCheckContent = true;
                }
                else
                {
                    for (int i = 0; i < arrField.Length; i++)
                    {
                        sMsg = AOLSystemHelper.GetAOLDataType(sTableName, arrField[i], out arrAOLDataType[i]);
                        if (sMsg.Length > 0)
                            goto FuncEnd;

                        // needToCheckContent becomes true once any column is AOL_REAL or
                        // AOL_DOUBLE, but the lookups still run so that every column gets its
                        // type.
                        if (!needToCheckContent)
                        {
                            needToCheckContent = (arrAOLDataType[i] == (int)AOLDataTypeEnum.AOL_REAL || arrAOLDataType[i] == (int)AOLDataTypeEnum.AOL_DOUBLE);
                        }
                    }//for (int i = 0; i < arrField.Length; i++)
                }

                // Without a decimal column the content is returned unchanged, blank lines
                // included.
                if (!needToCheckContent)
                    goto FuncEnd;

                // Start from 2nd Line.
                for (int idx1 = 1; idx1 < arrLine.Length; idx1++)
                {
                    // SplitEx keeps delimiters inside quoted fields from splitting the line.
                    sMsg = StringUtils.SplitEx(arrLine[idx1], sDelimiter, out arrField);
                    if (sMsg.Length > 0)
                        goto FuncEnd;

                    // Every data line must have the same number of fields as the heading; the
                    // first mismatch stops the conversion with sFileContent unchanged.
                    if (arrField.Length != arrAOLDataType.Length)
                    {
                        sMsg = string.Format(Resources.TheNumberOfFieldsForLineIsDifferentFromTheNumberOfFieldsNNNInTheHeadingLine, arrField.Length.ToString(), idx1.ToString(), arrLine[idx1], arrAOLDataType.Length.ToString());
                        goto FuncEnd;
                    }

                    for (int idx2 = 0; idx2 < arrField.Length; idx2++)
                    {
                        // Activate can be blank.
                        // L_Value can be "1e+035" or "<**Not Set**>" for TAGVALS
                        // U_Value can be "1e+035" or "" or "<**Not Set**>", or any number.
                        sTemp = arrField[idx2];
                        if (arrAOLDataType[idx2] == (short)AOLDataTypeEnum.AOL_REAL ||
                            arrAOLDataType[idx2] == (short)AOLDataTypeEnum.AOL_DOUBLE)
                        {
                            // A blank TAGVALS value is kept blank instead of being parsed.
                            if (sTemp.Length == 0 && string.Compare(sTableName, AOLConstants.cTagVals, true) == 0)
                            {
                                // For TAGVALS table, L_FF_Weight field of records might be blank.
                                sString_decimal_digit = sTemp;
                            }
                            else
                            {
                                // Quotes are removed for parsing and put back after formatting, so
                                // each field keeps its original quoting.
                                isDecimalStringDelimiteredByDoubleQuote = sTemp.StartsWith("\"") &&
                                                                          sTemp.EndsWith("\"");
                                if (isDecimalStringDelimiteredByDoubleQuote)
                                {
                                    sStringWODoubleQuote = sTemp;
                                    sMsg = RemoveDoubleQuoteOnLeftAndRightForAString(ref sStringWODoubleQuote);
                                    if (sMsg != "")
                                        goto FuncEnd;
                                }
                                else
                                    sStringWODoubleQuote = sTemp;

                                // The value is reparsed in the source culture and written in
                                // Culture_enUS; a number using a ',' decimal separator in the
                                // source becomes a '.' number if Culture_enUS uses '.'. When no
                                // conversion is needed, the unquoted text is used as it is.
                                if (bNeedToConvertDecimalStringToEnUS)
                                {
                                    if (arrAOLDataType[idx2] == (int)AOLDataTypeEnum.AOL_REAL)
                                        sString_decimal_digit = float.Parse(sStringWODoubleQuote, xCultureOfDataSource).ToString(AOLConstants.Culture_enUS);
                                    else
                                        sString_decimal_digit = double.Parse(sStringWODoubleQuote, xCultureOfDataSource).ToString(AOLConstants.Culture_enUS);
                                }
                                else
                                    sString_decimal_digit = sStringWODoubleQuote;

                                if (isDecimalStringDelimiteredByDoubleQuote)
                                    sString_decimal_digit = "\"" + sString_decimal_digit + "\"";
                            }
                        }
                        else
                            sString_decimal_digit = sTemp;

                        arrField[idx2] = sString_decimal_digit;
                    }//for (int idx2 = 0; idx2 < arrField.Length; idx2++)

                    // Each data line is rebuilt with the original delimiter.
                    arrLine[idx1] = string.Join(sDelimiter, arrField);

                }//for (int idx1 = 1; idx1 < arrLine.Length; idx1++)

                // Lines are rejoined with CRLF regardless of how they were separated before.
                sFileContent = string.Join("\r\n", arrLine);


            }//try
            catch (Exception e)
            { sMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;

        }//ConvertFileContentToEnUS

        public static string SplitEx(string sLine, string sDelimiter, out string[] arrWord)
        {
            string fMsg = "";
            arrWord = null;

            try
            {
                string sLocal;
                // Tab and space delimiters would be lost by trimming, so the line is trimmed only
                // for other delimiters.
                if ((sDelimiter == "\t") || (sDelimiter == " "))
                    sLocal = sLine;
                else
                    sLocal = sLine.Trim();

                // A blank line is reported as an error rather than returning a single empty field.
                if (sLocal.Length == 0)
                {
                    fMsg = string.Format(Resources.InputLineIsBlank, sLine);
                    goto FuncEnd;
                }

                string sLocalDelimiteredWOQuote;
                string[] strSep1;
                char cToBeEscaped;
                string sReplaced = AOLConstants.GenericDelimiterReplacement;

                bool bTempVal;
                string sOldString = AOLConstants.DoubleQuoteReplacement + AOLConstants.DoubleQuoteReplacement;
                // Doubled quotes are swapped for two DoubleQuoteReplacement markers before
                // masking, so they do not toggle the in-quotes state in
                // EscapeCharacterWithinDoubleQuotes.
                bTempVal = sLocal.IndexOf(@"""""") >= 0;
                if (bTempVal)
                {
                    sLocal = sLocal.Replace(@"""""", sOldString);
                }
                // Only the first character of sDelimiter is masked inside quotes, while the split
                // below uses the whole delimiter string.
                cToBeEscaped = sDelimiter.ToCharArray()[0];
                fMsg = EscapeCharacterWithinDoubleQuotes(sLocal, cToBeEscaped, sReplaced, out sLocalDelimiteredWOQuote);
                if (fMsg.Length > 0)
                    goto FuncEnd;

                strSep1 = new string[1];
                strSep1[0] = sDelimiter;

                // Empty entries are kept, so adjacent delimiters yield empty fields.
                arrWord = sLocalDelimiteredWOQuote.Split(strSep1, StringSplitOptions.None);

                // Masked delimiters, and doubled quotes when present, are restored in each field,
                // so a quoted field keeps the delimiter as text: with ",", the line "a","b,c"
                // gives the fields "a" and "b,c", each still quoted.
                for (int i = 0; i < arrWord.Length; i++)
                {
                    if (bTempVal)
                    {
                        arrWord[i] = arrWord[i].Replace(sOldString, @"""""").Replace(sReplaced, sDelimiter);                        
                    }
                    else
                    {
                        arrWord[i] = arrWord[i].Replace(sReplaced, sDelimiter);
                    }
                }
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//StringUtils.SplitEx

        public static string EscapeCharacterWithinDoubleQuotes(string sLineIn, char cToBeEscaped, string sReplacement, out string sLineOut)
        {
            string fMsg = "";
            char[] arrChar;
            string[] arrWord;
            bool bInDoubleQuotes = false;
            bool bIsCharToBeEscaped = false;
            sLineOut = "";

            try
            {
                // Walks the line one character at a time, toggling an in-quotes flag at each
                // double quote.
                arrChar = sLineIn.ToCharArray();
                arrWord = new string[arrChar.Length];

                string sKey = cToBeEscaped.ToString();

                bInDoubleQuotes = false;
                for (int idx = 0; idx < arrChar.Length; idx++)
                {
                    bIsCharToBeEscaped = false;

                    // Inside quotes the target character is marked for replacement. cToBeEscaped
                    // should not be the double quote: inside a section the quote would match as
                    // the target first and the section would never close.
                    if (bInDoubleQuotes)
                    {
                        // Inside a double-quoted section
                        if (arrChar[idx] == cToBeEscaped)
                        {
                            bIsCharToBeEscaped = true;
                        }
                        else if (arrChar[idx] == '\"')
                        {
                            // Closing double quote
                            bInDoubleQuotes = false;
                        }
                    }
                    else if (arrChar[idx] == '\"')
                    {
                        // Opening double quote
                        bInDoubleQuotes = true;
                    }

                    // Each character becomes a one-character string so that a marked one can take
                    // a longer sReplacement. An unmatched quote leaves the rest of the line
                    // treated as quoted.
                    arrWord[idx] = arrChar[idx].ToString();
                    if (bIsCharToBeEscaped)
                    {
                        arrWord[idx] = arrWord[idx].Replace(sKey, sReplacement);
                    }
                }

                // Example: a;"b;c";d with ';' keeps the outer semicolons and replaces only the one
                // between b and c.
                sLineOut = string.Join("", arrWord);

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//StringUtils.EscapeCharacterWithinDoubleQuotes

        /// <summary> Convert double quotes (") to its designated character sequence
        /// when inserting/updating a name field.
        /// </summary>
        public static string ToDBReadyString(string sIn)
        {
            string fMsg = "";
            string sOut = "";

            try
            {
                // Null and empty input both return "".
                if (string.IsNullOrEmpty(sIn))
                    goto FuncEnd;

                // Every quote is swapped for AOLConstants.DoubleQuoteReplacement;
                // FromADOReadyString reverses this.
                sOut = sIn.Replace("\"", AOLConstants.DoubleQuoteReplacement);

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(fMsg);
            }

            return sOut;
        }

        /// <summary> Add double quote (") on both the left and right sides of the input parameter.
        /// </summary>
        public static string AddDoubleQuoteToLeftAndRight(string sIn)
        {
            string fMsg = "";
            string sOut = "";

            try
            {
                // Null and empty input return "" rather than a pair of quotes.
                if (string.IsNullOrEmpty(sIn))
                    goto FuncEnd;

                sOut = "\"" + sIn + "\"";

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(fMsg);
            }

            return sOut;

        }//AddDoubleQuoteToLeftAndRight

        /// <summary>
        /// Convert designated character sequence back to (") when selecting parameters from DB.
        /// </summary>
        public static string FromADOReadyString(string sIn)
        {
            string fMsg = "";
            string sOut = "";

            try
            {
                if (string.IsNullOrEmpty(sIn))
                    goto FuncEnd;

                // Reverses ToDBReadyString, turning every AOLConstants.DoubleQuoteReplacement back
                // into a quote; null and empty input give "".
                sOut = sIn.Replace(AOLConstants.DoubleQuoteReplacement, "\"");

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(fMsg);
            }

            return sOut;
        }//FromADOReadyString

        public static string APVarNameASWToAOL(string sAPVarNameInASW, out string sAPVarNameInAOL)
        {
            string sMsg = "";
            // The longer prefix also starts with the shorter one, so it must be tested first
            // below.
            string sEOPrefix = "Top.appModel.EO Flowsheet.appModel.";
            string sTopPrefix = "Top.appModel.";

            sAPVarNameInAOL = "";
            try
            {
                // Null and empty names return "" with no message.
                if (string.IsNullOrEmpty(sAPVarNameInASW)) 
                    goto FuncEnd;
                else if (sAPVarNameInASW.StartsWith(sEOPrefix, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Top.appModel.EO Flowsheet.appModel.FLOWSHEET.SPLITTER-ADIABATICFLASH.BkpFile.Parameter("GH/GL Param").Vector("Prooduct").Element(0) =
                    // Top.appModel.FLOWSHEET.SPLITTER-ADIABATICFLASH.BkpFile_1.PID(12.84279983,60.91771015,0,,18.58557539,29.9999991,50.68242027,60.9999988,0,0,0)[0]
                    // FLOWSHEET.<en-US>.SPLITTER-ADIABATICFLASH.BkpFile.Parameter("GH/GL Param").Vector("Prooduct").Element(0) or
                    // FLOWSHEET (100%).<English>.SPLITTER-ADIABATICFLASH.BkpFile_1.PID(12.84279983,60.91771015,0,,18.58557539,29.9999991,50.68242027,60.9999988,0,0,0)[0]
                    sMsg = NameUtils.GetAPEOVarFullNameByCxsFullName(sAPVarNameInASW, out sAPVarNameInAOL);
                    // The NameUtils conversion result is passed on unchanged; its failure becomes
                    // this method's message.
                    if (sMsg != "")
                        goto FuncEnd;
                }
                else if (sAPVarNameInASW.StartsWith(sTopPrefix, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Names under the plain prefix are already in the target form and are passed
                    // through.
                    sAPVarNameInAOL = sAPVarNameInASW;
                }
                else
                {
                    // Any other prefix is rejected with a message and an empty output name.
                    sMsg = string.Format(Resources.UnexpectedVariableNamePrefixForAspenPlusModelEncountered, sAPVarNameInASW);
                    goto FuncEnd;
                }

            }//try
            catch (Exception e)
            { sMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;

        }//APVarNameASWToAOL

        /// <summary>
        /// Convert an APWZ variable full name to an APWZ variable name.
        /// </summary>
        /// <param name="sAPSMOldVarName"></param>
        /// <param name="sAPSMCxsVarName"></param>
        /// <returns></returns>
        public static string APSMOldVarNameToCxsName(string sAPSMOldVarName, out string sAPSMCxsVarName)
        {
            string fMsg = "";
            string sOldPrefix = "Root.Data.";
            string sCxsPrefix = "Top.appModel.";
            string[] arrWord;
            bool bNeedFlowsheetPrefix = false;

            // Output starts as the input, so the early exits return the name unchanged.
            sAPSMCxsVarName = sAPSMOldVarName;
            try
            {
                // The sAPSMOldVarName should not suffixed with ".Value".
                if (string.IsNullOrEmpty(sAPSMOldVarName))
                    goto FuncEnd;

                // Only names under "Root.Data." are rewritten: that prefix becomes "Top.appModel."
                // and the segments are rebuilt below, while all other names return as they are.
                if (sAPSMCxsVarName.StartsWith(sOldPrefix, StringComparison.InvariantCultureIgnoreCase))
                {
                    sAPSMCxsVarName = sCxsPrefix + sAPSMCxsVarName.Substring(sOldPrefix.Length);
                    bNeedFlowsheetPrefix = true;
                }
                else //::: BKP File in POET v24.X
                {
                    goto FuncEnd;
                }

                string sTrySeperator;
                sTrySeperator = sAPSMCxsVarName.Replace("\"\"", "\"");
                // Splits at every dot, including dots inside quoted parts; the path is then
                // rebuilt from the first segment and each following one.
                arrWord = sAPSMCxsVarName.Split(AOLConstants.CharArrayDot);

                sTrySeperator = arrWord[0];

                for (int idx = 1; idx < arrWord.Length; idx++)
                {
                    // Doubled quotes collapse to single ones in each segment before it is
                    // combined.
                    arrWord[idx] = arrWord[idx].Replace("\"\"", "\"");
                    if (bNeedFlowsheetPrefix)
                    {
                        // CxsPath.CombinePathAndId builds each step from the path so far and the
                        // next segment.
                        sTrySeperator = CxsPath.CombinePathAndId(sTrySeperator, arrWord[idx]);
                    }
                    else
                        sTrySeperator = sTrySeperator + "." + arrWord[idx];
                }

                // Remaining quotes are swapped for DoubleQuoteReplacement so the name can be
                // stored like ToDBReadyString output.
                sAPSMCxsVarName = sTrySeperator.Replace("\"", AOLConstants.DoubleQuoteReplacement);

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//APSMOldVarNameToCxsName

        /// <summary>
        /// Convert an ACM variable full name to an ACM variable name. 
        /// </summary>
        /// <param name="sACMOldVarName"></param>
        /// <param name="sACMCxsVarName"></param>
        /// <returns></returns>
        public static string ACMOldVarNameToCxsName(string sACMOldVarName, out string sACMCxsVarName)
        {
            string fMsg = "";
            string sBlocksPrefix = "Root.Blocks.";
            string sStreamsPrefix = "Root.Streams.";
            string sFlowsheetVarsPrefix = "Root.Flowsheet Vars.";
            string[] arrWord;
            bool needFlowsheetPrefix = false;

            sACMCxsVarName = sACMOldVarName;
            try
            {
                // sACMVarFullName Should not have a suffix of "Value".
                if (string.IsNullOrEmpty(sACMOldVarName))
                {
                    goto FuncEnd;
                }

                // The Blocks, Streams and Flowsheet Vars prefixes all map to
                // "Top.appModel.Flowsheet."; e.g. "Root.Blocks.B1.T" becomes
                // "Top.appModel.Flowsheet.B1.T" before its segments are rebuilt.
                if (sACMCxsVarName.StartsWith(sBlocksPrefix, StringComparison.InvariantCultureIgnoreCase))
                {
                    sACMCxsVarName = "Top.appModel.Flowsheet." + sACMCxsVarName.Substring(sBlocksPrefix.Length);
                    needFlowsheetPrefix = true;
                }
                else if (sACMCxsVarName.StartsWith(sStreamsPrefix, StringComparison.InvariantCultureIgnoreCase))
                {
                    sACMCxsVarName = "Top.appModel.Flowsheet." + sACMCxsVarName.Substring(sStreamsPrefix.Length);
                    needFlowsheetPrefix = true;
                }
                else if (sACMCxsVarName.StartsWith(sFlowsheetVarsPrefix, StringComparison.InvariantCultureIgnoreCase))
                {
                    sACMCxsVarName = "Top.appModel.Flowsheet." + sACMCxsVarName.Substring(sFlowsheetVarsPrefix.Length);
                    needFlowsheetPrefix = true;
                }

                string sTrySeperator;
                sTrySeperator = sACMCxsVarName.Replace("\"\"", "\"");
                // Unlike APSMOldVarNameToCxsName, names without a known prefix still go through
                // the loop and are rejoined with plain dots.
                arrWord = sACMCxsVarName.Split(AOLConstants.CharArrayDot);

                sTrySeperator = arrWord[0];

                for (int idx = 1; idx < arrWord.Length; idx++)
                {
                    // Doubled quotes collapse to single ones in each segment.
                    arrWord[idx] = arrWord[idx].Replace("\"\"", "\"");
                    if (needFlowsheetPrefix)
                    {
                        sTrySeperator = CxsPath.CombinePathAndId(sTrySeperator, arrWord[idx]);
                    }
                    else
                        sTrySeperator = sTrySeperator + "." + arrWord[idx];
                }

                // Remaining quotes are stored as DoubleQuoteReplacement markers, as in
                // APSMOldVarNameToCxsName.
                sACMCxsVarName = sTrySeperator.Replace("\"", AOLConstants.DoubleQuoteReplacement);

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;
        }

        public static string YesNo2Short(string sIn, short iValueForYes, out short iOut)
        {
            string sMsg = "";
            iOut = 0;

            try
            {
                // Null or empty text is an error, not a "No".
                if (string.IsNullOrEmpty(sIn))
                {
                    sMsg = Resources.EmptyStringEncounteredWhileYesOrNoIsExpected;
                    goto FuncEnd;
                }

                // The comparison ignores case but not surrounding blanks, so " yes" is rejected.
                if (string.Compare(sIn, "No", true) == 0)
                {
                    iOut = 0;
                }
                else if (string.Compare(sIn, "Yes", true) == 0)
                {
                    // The caller chooses the value that stands for "Yes"; "No" always gives 0.
                    iOut = iValueForYes;
                }
                else
                {
                    sMsg = string.Format(Resources.UnexpectedValueEncounteredWhileYesOrNoIsExpected, sIn);
                    goto FuncEnd;
                }


            }//try
            catch (Exception e)
            { sMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;

        }//YesNo2Short

        public static string YesNo2Bool(string sIn, out bool bOut)
        {
            string sMsg = "";
            bOut = false;

            try
            {
                if (string.IsNullOrEmpty(sIn))
                {
                    sMsg = Resources.EmptyStringEncounteredWhileYesOrNoIsExpected;
                    goto FuncEnd;
                }

                // Same rules as YesNo2Short: case is ignored, blanks are not, and anything else is
                // an error with bOut false.
                if (string.Compare(sIn, "No", true) == 0)
                {
                    bOut = false;
                }
                else if (string.Compare(sIn, "Yes", true) == 0)
                {
                    bOut = true;
                }
                else
                {
                    sMsg = string.Format(Resources.UnexpectedValueEncounteredWhileYesOrNoIsExpected, sIn);
                    goto FuncEnd;
                }


            }//try
            catch (Exception e)
            { sMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;

        }

        /// <summary>
        /// Convert a hour:minute:second string to minutes.  If the computed minutes is greater 
        /// than the limit specified in AppContentBase.m_NumDataPoints, the input time interval is beyond 
        /// the maximum time read from a database file.  In such a case, the time span is set to the maximum value.
        /// </summary>
        /// <param name="sIn"></param>
        /// <param name="iOut"></param>
        /// <returns></returns>
        public static string TimeInterval2Minutes(string sIn, out int iOut)
        {
            string sMsg = "";
            iOut = 0;

            try
            {
                if (string.IsNullOrEmpty(sIn))
                {
                    sMsg = Resources.EmptyStringEncounteredWhileATimeStringIsExpected;
                    goto FuncEnd;
                }

                // Whitespace-only text is treated like empty text.
                if (string.IsNullOrEmpty(sIn.Trim()))
                {
                    sMsg = Resources.EmptyStringEncounteredWhileATimeStringIsExpected;
                    goto FuncEnd;
                }
                // Exactly three colon-separated parts are required.
                string[] arrTimeToken = sIn.Split(AOLConstants.CharArrayColon);
                if (arrTimeToken.Length != 3)
                {
                    sMsg = string.Format(Resources.TheFormatOfTheInputStringMustBeInFormat, sIn);
                    goto FuncEnd;
                }

                // int.Parse uses the current culture; a non-numeric part throws and the exception
                // text is returned with iOut still 0.
                int nHour = int.Parse(arrTimeToken[0]);
                int nMinute = int.Parse(arrTimeToken[1]);
                int nSecond = int.Parse(arrTimeToken[2]);

                // Seconds are converted to whole minutes by truncation; e.g. "1:30:59" gives 60 +
                // 30 + 0 = 90 minutes.
                iOut = nHour * 60 + nMinute + (int)(nSecond / 60.0d);
                // The result is capped at AppContentBase.m_NumDataPoints.
                if (iOut > AppContentBase.m_NumDataPoints)
                    iOut = AppContentBase.m_NumDataPoints;

            }//try
            catch (Exception e)
            { sMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;

        }

        public static string GetFileHeader()
        {
            string fMsg = "";
            string sHeader = "";
            try
            {
                // Produces the newer-format header that ParseHeader expects: tab-separated clauses
                // with ';' as the data delimiter and the en-US culture, which ParseHeader reads as
                // the new format with delimiter ";" and culture "en-US".
                sHeader = "Version=" + VersionHelper.InternalVersion +
                                "\t" +
                                "Delimiter=;" +
                                "\t" +
                                "Culture=en-US";
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(fMsg);
            }

            return sHeader;
        }//GetFileHeader

        public static string ExtractVariableFullNameFromAOD(ModelTypeEnum iModelType, string sIn, out string sVariableFullName)
        {
            string fMsg = "";
            sVariableFullName = "";

            try
            {
                // Null, empty and all-blank names are reported as blank.
                if (string.IsNullOrWhiteSpace(sIn))
                {
                    fMsg = string.Format(Resources.VariableNameIsBlank, sIn);
                    goto FuncEnd;
                }

                sVariableFullName = sIn;
                // CommaReplacement markers turn back into commas before the quotes are removed.
                sVariableFullName = sVariableFullName.Replace(AOLConstants.CommaReplacement, ",");

                fMsg = RemoveDoubleQuoteOnLeftAndRightForAString(ref sVariableFullName);
                if (fMsg != "")
                    goto FuncEnd;

                // Only the three listed model types go through APVarNameASWToAOL; for other types
                // the unquoted name is returned.
                if (iModelType == ModelTypeEnum.BKP ||
                    iModelType == ModelTypeEnum.APW ||
                    iModelType == ModelTypeEnum.APWZ)
                {
                    fMsg = APVarNameASWToAOL(sVariableFullName, out string sAPVarNameInAOL);
                    if (fMsg.Length > 0)
                        goto FuncEnd;

                    sVariableFullName = sAPVarNameInAOL;
                }
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        } //ExtractVariableFullNameFromAOD

        public static string RemoveLeadingRN(ref string s)
        {
            string fMsg = "";

            try
            {
                if (string.IsNullOrEmpty(s))
                    goto FuncEnd;

                // Strips leading CRLF pairs one at a time by recursion; "\r\n\r\nab" becomes "ab",
                // while a lone "\n" at the start is kept.
                if (s.StartsWith("\r\n", StringComparison.InvariantCultureIgnoreCase))
                {
                    s = s.Substring(2);
                    fMsg = RemoveLeadingRN(ref s);
                    if (fMsg != "")
                        goto FuncEnd;
                }
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//RemoveLeadingRN

        public static string SplitStringDelimiteredByNewLineReplacement(string sIn, out string[] arrOut)
        {
            string fMsg = "";
            arrOut = null;

            try
            {
                // Blank input leaves arrOut null rather than an empty array.
                if (string.IsNullOrWhiteSpace(sIn))
                    goto FuncEnd;

                // Empty pieces between consecutive markers are dropped.
                arrOut = sIn.Split(AOLConstants.StringArrayNewLineReplacement, StringSplitOptions.RemoveEmptyEntries);

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//SplitStringDelimiteredByNewLineReplacement

        /// <summary>
        /// Compose a text file to be exported.  1st character of the file folder is prepended to the filename.
        /// </summary>
        /// <param name="sFileNameWOExtMod">File name without extension.</param>
        /// <param name="sTextFileName">The exported file.</param>
        /// <returns></returns>
        /// *****************************************  Observe  *********************************************
        /// Important Note:
        /// 1.  The routine is called from the POET module to compose a file name for the ApplicationType property.
        /// Thus, modifying the name of the text file to be exported might break the Applictation Link as the 
        /// result of the upgrade to POET.
        /// 2. sTextFileName may exceed the limit set in AOLConstants.cNameLength.  Thus, the caller must
        /// handle such a condition.
        /// *****************************************  Observe  **********************************************
        public static string TextFileNameForImport(string sFileNameWOExtMod, out string sTextFileName)
        {
            string fMsg = "";
            sTextFileName = "";
            string sNameLeft;

            try
            {
                // Only the first character of the name is kept, followed by the time-based suffix
                // from AOLTime. An empty name gives the suffix alone, and a null name throws into
                // the message.
                if (sFileNameWOExtMod.Length > 1)
                    sNameLeft = sFileNameWOExtMod.Substring(0, 1);
                else
                    sNameLeft = sFileNameWOExtMod;

                sTextFileName = sNameLeft + AOLTime.TimeAsFileFolderNameSuffix();
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//StringUtils.TextFileNameForImport

        /// <summary> Get the temporary variable list DB name.</summary>
        public static string GetTempVarListDBname(string sModelName,
                                                         out string sTempVarListDBName,
                                                         out string sTempVarListDBDataFileName,
                                                         out string sTempVarListDBLogFileName)
        {
            string fMsg = "";
            sTempVarListDBName = "";
            sTempVarListDBDataFileName = "";
            sTempVarListDBLogFileName = "";

            string sModelNameLocal = "";
            string sNameLeft;

            try
            {
                // The model name goes through three steps: its extension is removed,
                // AppUtils.ModifyProjectName adjusts it, and TextFileNameForImport builds the
                // database name.
                fMsg = FileFolderUtils.RemoveFileExtension(sModelName, out sModelNameLocal);
                if (fMsg != "")
                    goto FuncEnd;

                fMsg = AppUtils.ModifyProjectName(sModelNameLocal, out sNameLeft);
                if (fMsg != "")
                    goto FuncEnd;

                fMsg = StringUtils.TextFileNameForImport(sNameLeft, out sTempVarListDBName);
                if (fMsg != "")
                    goto FuncEnd;

                // The file names derive from the database name; e.g. a name N gives "NData.mdf"
                // and "NData_log.ldf".
                sTempVarListDBDataFileName = sTempVarListDBName + "Data" + @".mdf";
                sTempVarListDBLogFileName = sTempVarListDBName + "Data" + @"_log" + @".ldf";

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;
        }//StringUtils.GetTempVarListDBname

        /// <summary>
        /// Extract the invalid characters for a given file path and return the result delimitered by blank.
        /// </summary>
        /// <param name="sPath"></param>
        /// <param name="sInvalidPathCharacters"></param>
        public static string ExtractInvalidPathCharacters(string sPath, out string sInvalidPathCharacters)
        {
            string sMsg = "";
            sInvalidPathCharacters = "";

            try
            {
                // Path.GetInvalidPathChars returns the characters the platform rejects in paths.
                char[] cInvalidSet = Path.GetInvalidPathChars();

                Dictionary<string, string> dicInvalidChar = new Dictionary<string, string>();

                string sTemp;
                for (int idx = 0; idx < cInvalidSet.Length; idx++)
                {
                    sTemp = cInvalidSet[idx].ToString();
                    // Each invalid character in the path is listed once, wrapped in quotes.
                    if ((sPath.IndexOf(sTemp) >= 0) && (!dicInvalidChar.ContainsKey(sTemp.ToUpper())))
                    {
                        dicInvalidChar.Add(sTemp.ToUpper(), "\"" + sTemp + "\"");
                    }
                }

                // The result is "" when the path contains none of them, and otherwise the quoted
                // characters are separated by blanks.
                if (dicInvalidChar.Count == 0)
                    goto FuncEnd;
                else
                    sInvalidPathCharacters = string.Join(" ", dicInvalidChar.Values);
            }//try
            catch (Exception e)
            { sMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;

        }//ExtractInvalidPathCharacters

        /// <summary>
        /// Determine if the user is on the user list.
        /// </summary>
        /// <param name="sClient"></param>
        /// <param name="sClients"></param>
        /// <param name="bClientIsOnTheList"></param>
        /// <returns></returns>
        public static string IsClientOnTheList(string sClient, string sClients, out bool bClientIsOnTheList)
        {
            string sMsg = "";
            bClientIsOnTheList = false;
            try
            {
                // A blank client name is an error.
                if (string.IsNullOrEmpty(sClient))
                {
                    sMsg = Resources.TheInputClientStringIsBlank;
                    goto FuncEnd;
                }

                string sEntryClient;
                string sClientU = sClient.ToUpper();

                // An empty list means the client is not on it, with no message.
                if (string.IsNullOrEmpty(sClients))
                    goto FuncEnd;

                string[] arrClients = sClients.Split(AOLConstants.CharArraySemicolon);
                foreach (string element in arrClients)
                {
                    sEntryClient = element.Trim();
                    // Every entry must start with "Client name: " in any case, and one malformed
                    // entry aborts the whole check with a message.
                    if (!sEntryClient.StartsWith("Client name: ", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sMsg = Resources.EachClientEntryShouldStartWithClientName;
                        goto FuncEnd;
                    }

                    // 13 is the length of "Client name: ", so the remainder starts at the name.
                    sEntryClient = sEntryClient.Substring(13);
                    sEntryClient = sEntryClient.Trim();
                    // The name ends at the first blank; with true, GetFirstWord returns "" when no
                    // blank follows, so "Client name: PC1 extra" gives "PC1" while an entry with
                    // nothing after the name is reported as unparseable.
                    sEntryClient = StringUtils.GetFirstWord(sEntryClient, " ", true);
                    if (sEntryClient.Length == 0)
                    {
                        sMsg = string.Format(Resources.FailedToParseClientName);
                        goto FuncEnd;
                    }

                    // The comparison ignores case; the first matching entry ends the search.
                    if (sClientU.Equals(sEntryClient, StringComparison.InvariantCultureIgnoreCase))
                    {
                        bClientIsOnTheList = true;
                        goto FuncEnd;
                    }
                }

            }//try
            catch (Exception e)
            { sMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }

        public static string GetMessageCannotCleanUpDueToMissingVarListDB(string sVarListDBPathName)
        {
            string sMsgReturn = "";
            string sMsg = "";

            try
            {
                // Fills the resource text with the missing database path.
                sMsg = string.Format(Resources.FileDoesNotExistVariableCleaningUpWonTBePerformedPleasePerformOfflineToOnlineFirst, sVarListDBPathName);
            }//try
            catch (Exception e)
            { sMsgReturn = e.Message + "\r\n" + e.StackTrace; }

            if (sMsgReturn.Length > 0)
            {
                sMsgReturn = sMsgReturn + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsgReturn);
            }

            return sMsg;

        }//GetMessageCannotCleanUpDueToMissingVarListDB

        public static string GetMessagePortNumberMustBeBetweenAnd()
        {
            string sMsgReturn = "";
            string sMsg = "";

            try
            {
                // Fills the resource text with the allowed port range, 1025 to 65534.
                sMsg = string.Format(Resources.APortNumberMustBeBetweenAnd, 1025.ToString(), 65534.ToString());
            }//try
            catch (Exception e)
            { sMsgReturn = e.Message + "\r\n" + e.StackTrace; }

            if (sMsgReturn.Length > 0)
            {
                sMsgReturn = sMsgReturn + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsgReturn);
            }

            return sMsg;

        }//GetMessagePortNumberMustBeBetweenAnd

        public static string ReplaceTwoDoubleQuotesInVariableExport(double dInternalVersion,
                                                         string sDelimiter,
                                                         ref string sFilecontent)
        {
            string fMsg = "";
            string[] arrLine, arrWord;
            string sOleVarName_0;
            string sPairVarName_9;
            string sVarNameWODoubleQuote_0, sVarNameWODoubleQuote_9;
            string sSubDelimiter;

            string[] strSep1;
            string sVarFullName;
            int iPosOfPairName = -1;
            int iPosOfPairedTo = -1;
            int iPosOfSecMeas = -1;
            int iPosOfAlternaetTo = -1;
            int iPosOfControlledPair = -1;
            int iPosOfManipulatePair = -1;

            try
            {
                // Null or empty content returns at once with no message.
                if (string.IsNullOrEmpty(sFilecontent))
                    goto FuncEnd;

                sFilecontent = sFilecontent.Trim();
                if (sFilecontent.Length == 0)
                    goto FuncEnd;

                // Inside quoted fields the delimiter is masked with SemicolonReplacementEx when it
                // is ';' and with CommaReplacement otherwise; the mask is removed once the fields
                // are edited.
                if (string.Compare(sDelimiter, ";", true) == 0)
                    sSubDelimiter = AOLConstants.SemicolonReplacementEx;
                else
                    sSubDelimiter = AOLConstants.CommaReplacement;

                char cToBeEscaped = sDelimiter.ToCharArray()[0];

                strSep1 = new string[1];

                // Empty lines are dropped, so the first remaining line is the heading.
                arrLine = sFilecontent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                strSep1[0] = sDelimiter;

                string sField0;
                // The heading is split without quote handling, so heading names must not contain
                // the delimiter.
                arrWord = arrLine[0].Split(strSep1, StringSplitOptions.None);

                for (int idx = 0; idx < arrWord.Length; idx++)
                {
                    sField0 = arrWord[idx];
                    fMsg = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sField0);
                    if (fMsg.Length > 0)
                        goto FuncEnd;

                    // The first heading match of each named column is remembered; a column absent
                    // from the heading keeps -1 and is skipped for every line.
                    if ((iPosOfPairedTo < 0) && (string.Compare(sField0, "PairedTo", true) == 0))
                    {
                        iPosOfPairedTo = idx;
                    }
                    if ((iPosOfPairName < 0) && (string.Compare(sField0, "ParameterPair", true) == 0))
                    {
                        iPosOfPairName = idx;
                    }
                    if ((iPosOfSecMeas < 0) && (string.Compare(sField0, "SecMeas", true) == 0))
                    {
                        iPosOfSecMeas = idx;
                    }
                    if ((iPosOfAlternaetTo < 0) && (string.Compare(sField0, "AlternateTo", true) == 0))
                    {
                        iPosOfAlternaetTo = idx;
                    }
                    if ((iPosOfControlledPair < 0) && (string.Compare(sField0, "ControlledPair", true) == 0))
                    {
                        iPosOfControlledPair = idx;
                    }
                    if ((iPosOfManipulatePair < 0) && (string.Compare(sField0, "ManipulatedPair", true) == 0))
                    {
                        iPosOfManipulatePair = idx;
                    }
                }


                // Each data line is masked, split, edited field by field and rejoined.
                for (int idx1 = 1; idx1 < arrLine.Length; idx1++)
                {
                    //&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&& For each line &&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&
                    fMsg = EscapeCharacterWithinDoubleQuotes(arrLine[idx1], cToBeEscaped, sSubDelimiter, out string sLineEscaped);
                    if (fMsg != "")
                        goto FuncEnd;

                    arrWord = sLineEscaped.Split(strSep1, StringSplitOptions.None);

                    // The number of fields in each line must be no less than 2.
                    if (arrWord.Length < 2)
                    {
                        fMsg = string.Format(Resources.ThereShouldBeMoreThanTwoFieldsForAVariableLine, arrLine[idx1]);
                        goto FuncEnd;
                    }

                    // Field 0 is the variable name and field 1 a model file name; both lose their
                    // enclosing quotes before use.
                    sOleVarName_0 = arrWord[0];
                    sVarNameWODoubleQuote_0 = arrWord[1];
                    // Remove double quote on both ends of the Ole variable name and CRef.
                    fMsg = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sVarNameWODoubleQuote_0);
                    if (fMsg.Length > 0)
                        goto FuncEnd;

                    fMsg = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sOleVarName_0);
                    if (fMsg.Length > 0)
                        goto FuncEnd;

                    // This is a variable table record.  Declare it as a string to be converted.
                    if (sVarNameWODoubleQuote_0.EndsWith(@".acmf", StringComparison.InvariantCultureIgnoreCase) ||
                        sVarNameWODoubleQuote_0.EndsWith(@".bkp", StringComparison.InvariantCultureIgnoreCase) ||
                        sVarNameWODoubleQuote_0.EndsWith(@".apw", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sVarFullName = sOleVarName_0;
                        if ((sVarNameWODoubleQuote_0.EndsWith(@".acmf", StringComparison.InvariantCultureIgnoreCase)))
                        {
                            // .acmf files use ACMOldVarNameToCxsName; .bkp and .apw files use
                            // APSMOldVarNameToCxsName.
                            fMsg = StringUtils.ACMOldVarNameToCxsName(sVarFullName, out sOleVarName_0);
                            if (fMsg.Length > 0)
                                goto FuncEnd;
                        }
                        else if (sVarNameWODoubleQuote_0.EndsWith(@".bkp", StringComparison.InvariantCultureIgnoreCase) ||
                            sVarNameWODoubleQuote_0.EndsWith(@".apw", StringComparison.InvariantCultureIgnoreCase))
                        {
                            fMsg = StringUtils.APSMOldVarNameToCxsName(sVarFullName, out sOleVarName_0);
                            if (fMsg.Length > 0)
                                goto FuncEnd;
                        }
                    }

                    // Doubled quotes left in the name become DoubleQuoteReplacement markers, so
                    // re-quoting below cannot mix them up with field quotes.
                    sOleVarName_0 = sOleVarName_0.Replace("\"\"", AOLConstants.DoubleQuoteReplacement);

                    // Both leading fields are written back with fresh quotes.
                    arrWord[0] = "\"" + sOleVarName_0 + "\"";
                    arrWord[1] = "\"" + sVarNameWODoubleQuote_0 + "\"";

                    // Each paired-name column gets the same treatment: one pair of quotes removed,
                    // doubled quotes replaced with markers, then quoted again.
                    if (iPosOfPairName >= 0)
                    {
                        sVarNameWODoubleQuote_9 = arrWord[iPosOfPairName];
                        fMsg = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sVarNameWODoubleQuote_9);
                        if (fMsg.Length > 0)
                            goto FuncEnd;

                        arrWord[iPosOfPairName] = "\"" + sVarNameWODoubleQuote_9.Replace("\"\"", AOLConstants.DoubleQuoteReplacement) + "\"";
                    }

                    if (iPosOfPairedTo >= 0)
                    {
                        sPairVarName_9 = arrWord[iPosOfPairedTo];
                        fMsg = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sPairVarName_9);
                        if (fMsg.Length > 0)
                            goto FuncEnd;

                        arrWord[iPosOfPairedTo] = "\"" + sPairVarName_9.Replace("\"\"", AOLConstants.DoubleQuoteReplacement) + "\"";
                    }

                    if (iPosOfSecMeas >= 0)
                    {
                        string sVarNameWODoubleQuote;
                        sVarNameWODoubleQuote = arrWord[iPosOfSecMeas];
                        fMsg = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sVarNameWODoubleQuote);
                        if (fMsg.Length > 0)
                            goto FuncEnd;

                        arrWord[iPosOfSecMeas] = "\"" + sVarNameWODoubleQuote.Replace("\"\"", AOLConstants.DoubleQuoteReplacement) + "\"";
                    }

                    if (iPosOfAlternaetTo >= 0)
                    {
                        string sVarNameWODoubleQuote;
                        sVarNameWODoubleQuote = arrWord[iPosOfAlternaetTo];
                        fMsg = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sVarNameWODoubleQuote);
                        if (fMsg.Length > 0)
                            goto FuncEnd;

                        arrWord[iPosOfAlternaetTo] = "\"" + sVarNameWODoubleQuote.Replace("\"\"", AOLConstants.DoubleQuoteReplacement) + "\"";
                    }

                    if (iPosOfControlledPair >= 0)
                    {
                        string sVarNameWODoubleQuote;
                        sVarNameWODoubleQuote = arrWord[iPosOfControlledPair];
                        fMsg = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sVarNameWODoubleQuote);
                        if (fMsg.Length > 0)
                            goto FuncEnd;

                        arrWord[iPosOfControlledPair] = "\"" + sVarNameWODoubleQuote.Replace("\"\"", AOLConstants.DoubleQuoteReplacement) + "\"";
                    }

                    if (iPosOfManipulatePair >= 0)
                    {
                        string sVarNameWODoubleQuote;
                        sVarNameWODoubleQuote = arrWord[iPosOfManipulatePair];
                        fMsg = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sVarNameWODoubleQuote);
                        if (fMsg.Length > 0)
                            goto FuncEnd;

                        arrWord[iPosOfManipulatePair] = "\"" + sVarNameWODoubleQuote.Replace("\"\"", AOLConstants.DoubleQuoteReplacement) + "\"";
                    }


                    // The masked delimiters are restored in every field before the line is
                    // rejoined.
                    for (int idx2 = 0; idx2 < arrWord.Length; idx2++)
                    {
                        arrWord[idx2] = arrWord[idx2].Replace(sSubDelimiter, sDelimiter);
                    }


                    arrLine[idx1] = string.Join(sDelimiter, arrWord);

                }//for (int idx1 = 1; idx1 < arrLine.Length; idx1++)

                // Lines are rejoined with CRLF; blank lines dropped by the split do not come back.
                sFilecontent = string.Join("\r\n", arrLine);

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//ReplaceTwoDoubleQuotesInVariableExport

        public static string ConvertStringValueToInt(string sTableName,
                                                          string sDelimiter,
                                                          int iHeaderLine,
                                                          ref string sFilecontent)
        {
            string fMsg = "";
            string[] arrLine, arrField;
            string[] strSep1;
            string sField;
            AOLTableInfo xAOLTableInfo;
            string sTableNameU, sFieldNameWODoubleQuote;

            List<int> lstPosOfStringValue = new List<int>();

            try
            {
                // A negative heading index means there is nothing to convert, and the content is
                // returned untouched.
                if (iHeaderLine < 0)
                    goto FuncEnd;

                if (string.IsNullOrEmpty(sFilecontent))
                {
                    fMsg = string.Format(Resources.TheContentOfTheExportedTableIsBlank, sTableName);
                    goto FuncEnd;
                }

                // The trimmed content is written back even if a later step fails.
                sFilecontent = sFilecontent.Trim();
                if (sFilecontent.Length == 0)
                {
                    fMsg = string.Format(Resources.TheContentOfTheExportedTableIsBlank, sTableName);
                    goto FuncEnd;
                }

                sTableNameU = sTableName.ToUpper();
                // Table names are looked up upper-cased in AOLSystemHelper.dicAOLTableInfo; an
                // unknown table is an error.
                if (!AOLSystemHelper.dicAOLTableInfo.ContainsKey(sTableNameU))
                {
                    fMsg = string.Format(Resources.UnknownTableNameEncountered, sTableName);
                    goto FuncEnd;
                }

                xAOLTableInfo = AOLSystemHelper.dicAOLTableInfo[sTableNameU];

                strSep1 = new string[1];

                arrLine = sFilecontent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                strSep1[0] = sDelimiter;

                // The heading is found at iHeaderLine after empty lines were dropped.
                arrField = arrLine[iHeaderLine].Split(strSep1, StringSplitOptions.None);
                for (int idx1 = 0; idx1 < arrField.Length; idx1++)
                {
                    sFieldNameWODoubleQuote = arrField[idx1];
                    fMsg = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFieldNameWODoubleQuote);
                    if (fMsg.Length > 0)
                        goto FuncEnd;

                    // Columns whose field info has DataTypeID 7 are collected, and only those are
                    // converted below.
                    if ((xAOLTableInfo.dicAOLFieldInfo.ContainsKey(sFieldNameWODoubleQuote.ToUpper())) &&
                        (xAOLTableInfo.dicAOLFieldInfo[sFieldNameWODoubleQuote.ToUpper()].DataTypeID == 7))
                    {
                        lstPosOfStringValue.Add(idx1);
                    }
                }

                List<string> lstEach = new List<string>();

                char cDel = sDelimiter.ToCharArray()[0];

                string sKey = AOLConstants.GenericDelimiterReplacement;

                // The pass starts at the heading line itself, so the heading is processed along
                // with the data lines.
                for (int idx1 = (iHeaderLine); idx1 < arrLine.Length; idx1++)
                {
                    //&&&&&&&&&&&&&&&&&& For each line&&&&&&&&&&&&&&&&&&&&&&&&&&&&&
                    sField = arrLine[idx1];
                    // Delimiters inside quoted fields are masked with GenericDelimiterReplacement
                    // so the split keeps quoted text whole.
                    fMsg = EscapeCharacterWithinDoubleQuotes(sField, cDel, sKey, out string sEaccapedField);
                    if (fMsg.Length > 0)
                        goto FuncEnd;

                    arrField = sEaccapedField.Split(strSep1, StringSplitOptions.None);

                    lstEach.Clear();
                    for (int idx2 = 0; idx2 < arrField.Length; idx2++)
                    {
                        string sTemp = arrField[idx2];

                        // YES and NO in any case, with or without quotes, are mapped through the
                        // localized Yes or No text to their NOYES list integer; any other value is
                        // kept exactly as it was, quotes included.
                        if (lstPosOfStringValue.Contains(idx2))
                        {
                            sFieldNameWODoubleQuote = sTemp;
                            fMsg = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFieldNameWODoubleQuote);
                            if (string.Equals(sFieldNameWODoubleQuote, "YES", StringComparison.InvariantCultureIgnoreCase))
                            {
                                sFieldNameWODoubleQuote = AOLLocalization.Properties.Resources.Yes;
                                int iValue = AOLLists.S2I(AOLConstListEnum.NOYES, sFieldNameWODoubleQuote);
                                sTemp = iValue.ToString();
                            }
                            else if (string.Equals(sFieldNameWODoubleQuote, "NO", StringComparison.InvariantCultureIgnoreCase))
                            {
                                sFieldNameWODoubleQuote = AOLLocalization.Properties.Resources.No;
                                int iValue = AOLLists.S2I(AOLConstListEnum.NOYES, sFieldNameWODoubleQuote);
                                sTemp = iValue.ToString();
                            }
                        }// if (lstPosOfStringValue.Contains(idx2))
                        lstEach.Add(sTemp);
                    }

                    sField = string.Join(sDelimiter, lstEach);
                    // The masked delimiters are restored after the fields are rejoined.
                    arrLine[idx1] = sField.Replace(AOLConstants.GenericDelimiterReplacement, sDelimiter);
                }

                sFilecontent = string.Join("\r\n", arrLine);

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//StringUtils.ConvertStringValueToInt

        /// <summary>
        /// Extract the build number from the Setup table of the model to ensure the corressponding ACM version is sufficient.
        /// </summary>
        /// <param name="sDelimiter"></param>
        /// <param name="sFilecontent"></param>
        /// <param name="iBuildNumber"></param>
        /// <returns></returns>
        public static string GetBuildNumberFromSetupDump(
                                                          string sDelimiter,                                                          
                                                          string sFilecontent,
                                                          ref int iBuildNumber)
        {
            string fMsg = "";
            string[] arrLine, arrField;
            string[] strSep1;
            string sName, sField;
            string sTableName = "Setup";
            string sValue = "";

            try
            {
                if (string.IsNullOrEmpty(sFilecontent))
                {
                    fMsg = string.Format(Resources.TheContentOfTheExportedTableIsBlank, sTableName);
                    goto FuncEnd;
                }

                // The trimmed copy is local; the caller's string is not changed.
                sFilecontent = sFilecontent.Trim();
                if (sFilecontent.Length == 0)
                {
                    fMsg = string.Format(Resources.TheContentOfTheExportedTableIsBlank, sTableName);
                    goto FuncEnd;
                }

                string sTableNameU = sTableName.ToUpper();
                if (!AOLSystemHelper.dicAOLTableInfo.ContainsKey(sTableNameU))
                {
                    fMsg = string.Format(Resources.UnknownTableNameEncountered, sTableName);
                    goto FuncEnd;
                }
                else
                {
                    _ = AOLSystemHelper.dicAOLTableInfo[sTableNameU];
                }

                strSep1 = new string[1];

                arrLine = sFilecontent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                strSep1[0] = sDelimiter;

                // The column heading is taken from the second non-empty line; the first line is
                // skipped.
                arrField = arrLine[1].Split(strSep1, StringSplitOptions.None);
                int iNameIndex = -1;
                for (int idx1 = 0; idx1 < arrField.Length; idx1++)
                {
                    sName = arrField[idx1];
                    fMsg = RemoveDoubleQuoteOnLeftAndRightForAString(ref sName);
                    if (fMsg.Length > 0)
                        goto FuncEnd;

                    // Only the first "Miscellaneous" column, in any case, is used.
                    if ((iNameIndex < 0) && (string.Compare(sName, "Miscellaneous", true) == 0))
                    {
                        iNameIndex = idx1;
                        break;
                    }
                }

                // Without that column the build number stays as passed in and no message is
                // returned.
                if (iNameIndex < 0)
                    goto FuncEnd;

                char cDel = sDelimiter.ToCharArray()[0];

                // Only the line at index 2, the first data row after the heading, is read; the
                // loop stops there.
                for (int idx1 = 1; idx1 < arrLine.Length; idx1++)
                {
                    //&&&&&&&&&&&&&&&&&& For each line&&&&&&&&&&&&&&&&&&&&&&&&&&&&&
                    sField = arrLine[idx1];
                    fMsg = EscapeCharacterWithinDoubleQuotes(sField, cDel, AOLConstants.SemicolonReplacement, out string sEaccapedField);
                    if (fMsg.Length > 0)
                        goto FuncEnd;

                    arrField = sEaccapedField.Split(strSep1, StringSplitOptions.None);
                    if ((idx1 == 2) && (iNameIndex >= 0))
                    {
                        sValue = arrField[iNameIndex];
                        fMsg = RemoveDoubleQuoteOnLeftAndRightForAString(ref sValue);
                        if (fMsg.Length > 0)
                            goto FuncEnd;
                        else
                            break;
                    }
                }

                if (!string.IsNullOrEmpty(sValue))
                {
                    // iBuildNumber changes only when a value was found and
                    // CurVerMigrationUtils.ExtractBuildNumber succeeds.
                    fMsg = CurVerMigrationUtils.ExtractBuildNumber(sValue, out int iValue);
                    if (fMsg != "")
                        goto FuncEnd;
                    iBuildNumber = iValue;
                }
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//StringUtils.GetBuildNumberFromSetupDump

        /// <summary>
        /// Remove the Obsolete Fields from a table export.
        /// </summary>
        /// <param name="sTableName"></param>
        /// <param name="sDelimiter"></param>
        /// <param name="sFilecontent"></param>
        /// <returns></returns>
        public static string RemoveObsoleteFieldsATableExport(string sTableName,
                                                          string sDelimiter,
                                                          ref string sFilecontent)
        {
            string fMsg = "";
            string[] arrLine, arrField;
            string[] strSep1;
            string sField;
            AOLTableInfo xAOLTableInfo;
            string sTableNameU, sFieldNameU;

            Dictionary<int, int> dicObsoleteField = null;

            try
            {
                if (string.IsNullOrEmpty(sFilecontent))
                {
                    fMsg = string.Format(Resources.TheContentOfTheExportedTableIsBlank, sTableName);
                    goto FuncEnd;
                }

                sFilecontent = sFilecontent.Trim();
                if (sFilecontent.Length == 0)
                {
                    fMsg = string.Format(Resources.TheContentOfTheExportedTableIsBlank, sTableName);
                    goto FuncEnd;
                }

                sTableNameU = sTableName.ToUpper();
                if (!AOLSystemHelper.dicAOLTableInfo.ContainsKey(sTableNameU))
                {
                    fMsg = string.Format(Resources.UnknownTableNameEncountered, sTableName);
                    goto FuncEnd;
                }

                xAOLTableInfo = AOLSystemHelper.dicAOLTableInfo[sTableNameU];

                strSep1 = new string[1];

                arrLine = sFilecontent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                strSep1[0] = sDelimiter;

                // The heading is the second non-empty line; the first line is kept but not
                // examined.
                arrField = arrLine[1].Split(strSep1, StringSplitOptions.None);
                dicObsoleteField = new Dictionary<int, int>();
                for (int idx1 = 0; idx1 < arrField.Length; idx1++)
                {
                    sFieldNameU = arrField[idx1];
                    fMsg = RemoveDoubleQuoteOnLeftAndRightForAString(ref sFieldNameU);
                    if (fMsg.Length > 0)
                        goto FuncEnd;

                    // A heading name unknown to the table's field info marks that column position
                    // as obsolete.
                    if (!xAOLTableInfo.dicAOLFieldInfo.ContainsKey(sFieldNameU.ToUpper()))
                    {
                        dicObsoleteField.Add(idx1, idx1);
                    }
                }

                // Without obsolete columns the content is returned only trimmed.
                if (dicObsoleteField.Count == 0)
                    goto FuncEnd;

                List<string> lstEach = new List<string>();

                char cDel = sDelimiter.ToCharArray()[0];

                // From the heading on, every line drops the obsolete positions, so the heading and
                // data stay aligned.
                for (int idx1 = 1; idx1 < arrLine.Length; idx1++)
                {
                    //&&&&&&&&&&&&&&&&&& For each line&&&&&&&&&&&&&&&&&&&&&&&&&&&&&
                    sField = arrLine[idx1];
                    fMsg = EscapeCharacterWithinDoubleQuotes(sField, cDel, AOLConstants.SemicolonReplacement, out string sEaccapedField);
                    if (fMsg.Length > 0)
                        goto FuncEnd;

                    arrField = sEaccapedField.Split(strSep1, StringSplitOptions.None);
                    lstEach.Clear();
                    for (int idx2 = 0; idx2 < arrField.Length; idx2++)
                    {
                        if (!dicObsoleteField.ContainsKey(idx2))
                            lstEach.Add(arrField[idx2]);
                    }

                    sField = string.Join(sDelimiter, lstEach);
                    // The masked delimiters are restored after the remaining fields are joined.
                    arrLine[idx1] = sField.Replace(AOLConstants.SemicolonReplacement, sDelimiter);
                }

                sFilecontent = string.Join("\r\n", arrLine);
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//RemoveObsoleteFieldsATableExport

        /// <summary>
        /// Check redundant variables and return as a list.
        /// </summary>
        /// <param name="sDelimiter"></param>
        /// <param name="sFilecontent"></param>
        /// <param name="lstRedundantVar"></param>
        /// <returns></returns>
        public static string CheckRedundantVariables(string sDelimiter,
                                                          string sFilecontent,
                                                          out List<string> lstRedundantVar)
        {
            string fMsg = "";
            string[] arrLine, arrField;
            string[] strSep1;
            string sField;
            string sTableName = "Variables";
            lstRedundantVar = new List<string>();

            try
            {
                if (string.IsNullOrEmpty(sFilecontent))
                {
                    fMsg = string.Format(Resources.TheContentOfTheExportedTableIsBlank, sTableName);
                    goto FuncEnd;
                }

                sFilecontent = sFilecontent.Trim();
                if (sFilecontent.Length == 0)
                {
                    fMsg = string.Format(Resources.TheContentOfTheExportedTableIsBlank, sTableName);
                    goto FuncEnd;
                }

                strSep1 = new string[1];

                arrLine = sFilecontent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                strSep1[0] = sDelimiter;

                // Here the heading is the first non-empty line.
                arrField = arrLine[0].Split(strSep1, StringSplitOptions.None);
                int iPos_MID = -1;
                int iPos_Name = -1;
                for (int idx1 = 0; idx1 < arrField.Length; idx1++)
                {
                    sField = arrField[idx1];
                    fMsg = RemoveDoubleQuoteOnLeftAndRightForAString(ref sField);
                    if (fMsg.Length > 0)
                        goto FuncEnd;

                    if ((iPos_MID < 0) && (sField.Equals("MID", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        iPos_MID = idx1;
                    }
                    if ((iPos_Name < 0) && (sField.Equals("Name", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        iPos_Name = idx1;
                    }

                    // The search stops as soon as both columns are found.
                    if ((iPos_MID >= 0) && (iPos_Name >= 0))
                    {
                        break;
                    }
                }

                // Both MID and Name columns are required.
                if (iPos_MID < 0)
                {
                    fMsg = Resources.TheTableDoesNotHaveMIDField;
                    goto FuncEnd;
                }

                if (iPos_Name < 0)
                {
                    fMsg = Resources.TheTableDoesNotHaveNameField;
                    goto FuncEnd;
                }

                char cDel = sDelimiter.ToCharArray()[0];

                Dictionary<string, string> dicSeen = new Dictionary<string, string>();
                for (int idx1 = 1; idx1 < arrLine.Length; idx1++)
                {
                    //&&&&&&&&&&&&&&&&&& For each line&&&&&&&&&&&&&&&&&&&&&&&&&&&&&
                    sField = arrLine[idx1];
                    fMsg = EscapeCharacterWithinDoubleQuotes(sField, cDel, AOLConstants.SemicolonReplacement, out string sEaccapedField);
                    if (fMsg.Length > 0)
                        goto FuncEnd;

                    arrField = sEaccapedField.Split(strSep1, StringSplitOptions.None);
                    // Only the Name field has its masked delimiters restored, since MID and Name
                    // are the only fields used.
                    arrField[iPos_Name] = arrField[iPos_Name].Replace(AOLConstants.SemicolonReplacement, sDelimiter);

                    fMsg = RemoveDoubleQuoteOnLeftAndRightForAString(ref arrField[iPos_MID]);
                    if (fMsg != "")
                        goto FuncEnd;

                    fMsg = RemoveDoubleQuoteOnLeftAndRightForAString(ref arrField[iPos_Name]);
                    if (fMsg != "")
                        goto FuncEnd;

                    // The key is MID and Name joined by a tab and upper-cased, so a pair repeated
                    // in any case is caught. Each repeat after the first is added, so three equal
                    // rows add two entries.
                    string sTemp = arrField[iPos_MID] + "\t" + arrField[iPos_Name];
                    string sTempU = sTemp.ToUpper();

                    if (dicSeen.ContainsKey(sTempU))
                    {
                        // Redundant variable encountered
                        lstRedundantVar.Add(sTemp);
                    }
                    else
                    {
                        dicSeen.Add(sTempU, sTemp);
                    }
                }
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//CheckRedundantVariables

        public static string CheckLastWord(string symbol, bool isRemove, ref string sFileContent)
        {
            string fMsg = "";

            try
            {
                // When not removing, one leading character is cut if the content starts with the
                // symbol, which fits one-character symbols, and the symbol is appended if missing;
                // e.g. ";a" with ";" becomes "a;".
                if (!isRemove) 
                {
                    if (sFileContent.StartsWith(symbol))
                    {
                        sFileContent = sFileContent.Substring(1);
                    }
                    if (!sFileContent.EndsWith(symbol))
                    {
                        sFileContent = sFileContent + symbol;
                    }
                }
                else
                {
                    // When removing, a single trailing character is dropped if the content ends
                    // with the symbol.
                    if (sFileContent.EndsWith(symbol))
                    {
                        sFileContent = sFileContent.Substring(0, sFileContent.Length - 1);
                    }
                }
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;
        }

        /// <summary>
        /// Remove the symbol from the start and from the end of the content.
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="sFileContent"></param>
        /// <returns></returns>
        public static string RemoveSymbol(string symbol, ref string sFileContent)
        {
            string fMsg = "";

            try
            {
                // Uses the full symbol length at each end; "--a--" with "--" becomes "a", and
                // content equal to the symbol becomes "".
                if (sFileContent.StartsWith(symbol))
                {
                    sFileContent = sFileContent.Substring(symbol.Length);
                }
                if (sFileContent.EndsWith(symbol))
                {
                    sFileContent = sFileContent.Substring(0, sFileContent.Length - symbol.Length);
                }
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;
        }


        public static string GetSubstring(ref string str, string startString, string endString)
        {
            string fMsg = "";

            try
            {
                // startString and endString are inserted as regex text, so their special
                // characters act as pattern syntax. The lazy middle returns the shortest text
                // between the first start match and the next end match, e.g. "b" from "a<b>c<d>"
                // with "<" and ">".
                Regex rg = new Regex("(?<=(" + startString + "))[.\\s\\S]*?(?=(" + endString + "))", RegexOptions.Multiline | RegexOptions.Singleline);
                // With no match the string becomes "".
                str = rg.Match(str).Value;                
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;
        }//GetSubstring

        public static string AddDoubleQuotesAroundFieldNames(string sDelimiter, ref string sFilecontent)
        {
            string fMsg = "";

            try
            {
                // Determine whether Double Quotes are indeed suffixed to all fields.  If not,
                // add DQs before and after the field that is missing DQ.  Since VarMapping does not have.
                string[] arrLine = sFilecontent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None);
                // Only the heading line changes; it is split on the delimiter's first character
                // without quote awareness.
                string[] arrWord = arrLine[0].Split(sDelimiter.ToCharArray()[0]);
                for (int idx = 0; idx < arrWord.Length; idx++)
                {
                    // A name missing a quote on either side gets it added there: "a becomes "a",
                    // b" becomes "b", and c becomes "c". An empty field becomes a quoted empty
                    // pair.
                    if (!arrWord[idx].StartsWith("\"", StringComparison.InvariantCultureIgnoreCase) || !arrWord[idx].EndsWith("\"", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if(arrWord[idx].StartsWith("\"", StringComparison.InvariantCultureIgnoreCase))
                        {
                            arrWord[idx] = arrWord[idx] + "\"";
                        }
                        else if(arrWord[idx].EndsWith("\"", StringComparison.InvariantCultureIgnoreCase))
                        {
                            arrWord[idx] = "\"" + arrWord[idx];
                        }
                        else
                        {
                            arrWord[idx] = "\"" + arrWord[idx] + "\"";
                        }
                    }
                }
                arrLine[0] = string.Join(sDelimiter, arrWord);
                sFilecontent = string.Join("\r\n", arrLine);
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//AddDoubleQuotesAroundFieldNames

        /// <summary>
        /// Determine whether the trimmed input string starts with a digit.
        /// </summary>
        /// <param name="sIn"></param>
        /// <param name="bStartsWithADigit"></param>
        /// <returns></returns>
        public static string StartsWithADigit(string sIn, out bool bStartsWithADigit)
        {
            string fMsg = "";
            bStartsWithADigit = false;

            try
            {
                // Null, empty and all-blank text give false.
                if (string.IsNullOrWhiteSpace(sIn))
                    goto FuncEnd;

                string sFirstChar = sIn.Trim().Substring(0, 1);
                // A single character parses as an int only when it is a digit, so " 7a" gives true
                // and "-7" gives false.
                bStartsWithADigit = int.TryParse(sFirstChar, out _);
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//StartsWithADigit

        public static string DigitalFormat
        {
            get
            {
                // Format strings for numbers written by FormatDecimals: "G4" keeps four
                // significant digits when the application type is InHYSYS and "G6" keeps six
                // otherwise, so 3.14159265 becomes "3.142" or "3.14159".
                if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.InHYSYS)
                {
                    return "G4";
                }
                else
                {
                    return "G6";
                }
            }
            set { }
        }

        public static string ToMixCase(ref string sIn)
        {
            string fMsg = "";

            try
            {
                // Null, empty and all-blank strings are left as they are.
                if (string.IsNullOrWhiteSpace(sIn))
                    goto FuncEnd;

                // Without a hyphen the whole string is one word; blanks are not word breaks, so
                // "HEAT EX" becomes "Heat ex".
                if (sIn.IndexOf("-") < 0)
                {
                    fMsg = ToMixCaseForAWord(ref sIn);
                    goto FuncEnd;
                }
                // Each hyphen-separated part is capitalized on its own; "HEAT-EXCHANGER" becomes
                // "Heat-Exchanger".
                string[] arrStr = sIn.Split(AOLConstants.CharArrayHyphen);
                for (int i = 0; i < arrStr.Length; i++)
                {
                    fMsg = ToMixCaseForAWord(ref arrStr[i]);
                    if (fMsg != "")
                        goto FuncEnd;
                }
                sIn = string.Join("-", arrStr);
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;
        }//ToMixCase

        public static string ToMixCaseForAWord(ref string sIn)
        {
            string fMsg = "";

            try
            {
                // Blank parts, such as the empty one in "a--b", are left as they are.
                if (string.IsNullOrWhiteSpace(sIn))
                    goto FuncEnd;

                string sLower = sIn.ToLower();

                if (sIn.Length == 1)
                {
                    sIn = sIn.ToUpper();
                    goto FuncEnd;
                }

                // The first character is raised and the rest lowered without trimming, so a
                // leading blank stays first and nothing is capitalized.
                sIn = (sLower.Substring(0, 1).ToUpper() + sLower.Substring(1));

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;
        }

        public static string FormatDecimals(string sFilecontentIn, List<string> lstField, string sDelimiter, out string sFilecontentOut)
        {
            string fMsg = "";
            sFilecontentOut = "";

            try
            {
                if (string.IsNullOrEmpty(sFilecontentIn))
                {
                    fMsg = Resources.BlankContentEncountered;
                    goto FuncEnd;
                }

                if (string.IsNullOrEmpty(sDelimiter))
                {
                    fMsg = Resources.BlankDelimiterEncountered;
                    goto FuncEnd;
                }

                // The delimiter must be a single character because the lines are split on a char
                // array.
                if (sDelimiter.Length > 1)
                {
                    fMsg = string.Format(Resources.DelimiterContainsMoreThanOneCharacter, sDelimiter);
                    goto FuncEnd;
                }

                char[] arrDelimiter = sDelimiter.ToCharArray();

                // With no fields to format the content is returned unchanged.
                if (lstField == null)
                {
                    sFilecontentOut = sFilecontentIn;
                    goto FuncEnd;
                }
                else if (lstField.Count == 0)
                {
                    sFilecontentOut = sFilecontentIn;
                    goto FuncEnd;
                }                

                // Empty lines are kept so that they survive the rejoin.
                string[] arrLine = sFilecontentIn.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None);
                if (string.IsNullOrWhiteSpace(arrLine[0]))
                {
                    fMsg = Resources.BlankHeadingLineEncountered;
                    goto FuncEnd;
                }

                string[] arrHeading = arrLine[0].Split(arrDelimiter, StringSplitOptions.None);
                // Maps each requested field name, upper-cased, to its heading column, with -1
                // until it is found.
                Dictionary<string, int> arrPos = new Dictionary<string, int>();

                string sField, sField1;
                double fValue;

                foreach (string str in lstField)
                {
                    // A name repeated in lstField makes Add throw, and the exception becomes the
                    // returned message.
                    arrPos.Add(str.ToUpper(), -1);
                }

                for (int idx = 0; idx < arrHeading.Length; idx++)
                {
                    // Heading names are trimmed and upper-cased but not unquoted, so lstField
                    // entries must match the heading text, quotes included.
                    sField = arrHeading[idx].Trim().ToUpper();
                    if (arrPos.ContainsKey(sField))
                    {
                        // A requested field appearing twice in the heading is an error.
                        if (arrPos[sField] >= 0)
                        {
                            fMsg = string.Format(Resources.RedundantFieldNameEncountered, arrHeading[idx]);
                            goto FuncEnd;
                        }
                        else
                            arrPos[sField] = idx;
                    }
                }

                // Every requested field must exist in the heading.
                foreach (string k in arrPos.Keys)
                {
                    if (arrPos[k] < 0)
                    {
                        fMsg = string.Format(Resources.FileContentDoesNotContainField, k);
                        goto FuncEnd;
                    }
                }

                // The format is read once, so the whole content uses a single precision.
                string sDigitalFormat = DigitalFormat;

                for (int idx1 = 1; idx1 < arrLine.Length; idx1++)
                {
                    // Blank lines are passed through unchanged.
                    if (!string.IsNullOrWhiteSpace(arrLine[idx1]))
                    { 
                        string[] arrValue = arrLine[idx1].Split(arrDelimiter, StringSplitOptions.None);

                        foreach (int value in arrPos.Values)
                        {
                            sField1 = arrValue[value];
                            // Values that parse in Culture_enUS are rewritten with the current
                            // culture and the chosen precision, e.g. "12.3456789" becomes
                            // "12.3457" with G6; quoted numbers and text are left as they are.
                            if (double.TryParse(sField1, NumberStyles.Any, AOLConstants.Culture_enUS, out fValue))
                            {
                                arrValue[value] = fValue.ToString(sDigitalFormat);
                            }
                        }
                        arrLine[idx1] = string.Join(sDelimiter, arrValue);                        
                    }
                }

                sFilecontentOut = string.Join("\r\n", arrLine);


            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }
        FuncEnd:
            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;
        }//FormatDecimals

        public static bool StartWithPrefix(List<string> lstPrefix, string sIn, out string sHEOTopLevelSubflowsheetName)
        {
            string fMsg = "";
            bool bStartWithPrefix = false;
            sHEOTopLevelSubflowsheetName = "";

            try
            {
                // Null, empty and all-blank input return false.
                if (string.IsNullOrWhiteSpace(sIn))
                    goto FuncEnd;  // bStartWithPrefix is returned as false.

                var unitopLength = AOLConstants.Len_PathToUnitOpsDot;
                // The subflowsheet name is cut from the matching prefix itself:
                // Len_PathToUnitOpsDot characters are skipped at the front, and the
                // Length_DotVariablesDotEO_VariableDot tail plus one further character are dropped
                // at the end.
                var heoChildNameLength = unitopLength + AOLConstants.Length_DotVariablesDotEO_VariableDot + 1; // + "(".Length

                foreach (string str in lstPrefix)
                {
                    // The first prefix in list order that matches, ignoring case, wins.
                    if (sIn.StartsWith(str, StringComparison.InvariantCultureIgnoreCase))
                    {
                        bStartWithPrefix = true;
                        // heoChildNameLength already includes the front part, so the length is
                        // prefix length minus front, tail and one; e.g. a 10-character front, a
                        // 5-character tail and a 20-character prefix give Substring(10, 4).
                        sHEOTopLevelSubflowsheetName = str.Substring(unitopLength, str.Length - heoChildNameLength);
                        goto FuncEnd;
                    }
                }
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(fMsg);
            }

            return bStartWithPrefix;

        }//StartWithPrefix

        /// <summary>
        /// Convert the input string from a filespec to two lists by splitting it according to ":" and "|".
        /// The input string may have a blank.
        /// </summary>
        /// <param name="sFileNameSpec"></param>
        /// <param name="bAllowBlankValue"></param>
        /// <param name="lstName"></param>
        /// <param name="lstValue"></param>
        /// <returns></returns>
        /// <example>
        /// "dataName1:val1|dataName2:val2"
        /// </example>
        public static string FileSpecToNameValueLists(string sFileNameSpec, bool bAllowBlankValue, out List<string> lstName, out List<string> lstValue)
        {
            string sMsg = "";
            lstName = new List<string>();
            lstValue = new List<string>();

            try
            {
                // Null, empty and all-blank specs give empty lists with no message.
                if (string.IsNullOrWhiteSpace(sFileNameSpec))
                    goto FuncEnd;

                // A spec without '|' is rejected; e.g. "a:1" fails, while "a:1|b:2" gives the
                // names {a, b} and the values {1, 2}.
                if (sFileNameSpec.Trim().IndexOf('|') < 0)
                {
                    sMsg = string.Format(Resources.DoesNotContainCharcter, sFileNameSpec, '|'.ToString());
                    goto FuncEnd;
                }

                string[] arrWord = sFileNameSpec.Trim().Split(AOLConstants.CharArrayVerticalBar);
                string[] arrSub;
                string sName, sValue;

                for (int i = 0; i < arrWord.Length; i++)
                {
                    // Each entry needs exactly one ':', so values that contain ':', such as drive
                    // paths, are rejected.
                    arrSub = arrWord[i].Split(AOLConstants.CharArrayColon);
                    if (arrSub.Length != 2)
                    {
                        sMsg = string.Format(Resources.MustContainExactlyTwoFieldsDelimiteredBy,
                            arrWord[i], AOLConstants.CharArrayColon[0].ToString());
                        goto FuncEnd;
                    }

                    sName = arrSub[0].Trim();

                    // bAllowBlankValue governs blank names as well as blank values.
                    if (string.IsNullOrWhiteSpace(sName) && !bAllowBlankValue)
                    {
                        sMsg = string.Format(Resources.CannotBeBlankPleaseCheckFileSpecification, sName, sFileNameSpec);
                        goto FuncEnd;
                    }

                    sValue = arrSub[1].Trim();
                    if (string.IsNullOrWhiteSpace(sValue) && !bAllowBlankValue)
                    {
                        sMsg = string.Format(Resources.CannotBeBlankPleaseCheckFileSpecification, sValue, sFileNameSpec);
                        goto FuncEnd;
                    }

                    // Names and values are trimmed and kept in spec order, so the two lists stay
                    // index-aligned.
                    lstName.Add(sName);
                    lstValue.Add(sValue);
                }
            }//try
            catch (Exception e)
            { sMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }// FileSpecToNameValueLists

        public static string TruncateStringValue(string sCharToBeEscaped, string sReplacement, string sValueIn, out string sValueTruncated)
        {
            string fMsg = "";
            sValueTruncated = "";

            try
            {
                sValueTruncated = sValueIn;
                // The value is first cut to MaxNodeTextLength - 1 characters.
                if (sValueTruncated.Length >= AOLConstants.MaxNodeTextLength)
                {
                    sValueTruncated = sValueTruncated.Substring(0, AOLConstants.MaxNodeTextLength - 1);
                }

                while(true)
                {
                    // Then it loses two characters at a time until its stored form is shorter than
                    // MaxNodeTextLength. The stored form has quotes replaced by
                    // DoubleQuoteReplacement and sCharToBeEscaped replaced by sReplacement, so
                    // growth caused by those replacements counts toward the limit.
                    if (ToDBReadyString(sValueTruncated).Replace(sCharToBeEscaped, sReplacement).Length < AOLConstants.MaxNodeTextLength)
                        break;
                    sValueTruncated = sValueTruncated.Substring(0, sValueTruncated.Length - 2);
                }
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//TruncateStringValue


        /// <summary>
        /// Remove a blocks or a streams qualifier after a HEO subflowsheet qualifier since EO treats HEO as UnitOp in model tree.
        /// </summary>
        /// <param name="sAOLName"></param>
        /// <param name="sAOLNameU"></param>
        /// <param name="sHierarchyPathDotU"></param>
        /// <returns></returns>
        public static string RemoveDotBlocks(ref string sAOLName, ref string sAOLNameU, string sHierarchyPathDotU)
        {
            string fMsg = "";

            try
            {
                int iPos;

                string sBlocksPrefixU = sHierarchyPathDotU + "BLOCKS.";
                string sStreamsPrefixU = sHierarchyPathDotU + "STREAMS.";
                // Ordinal, case-sensitive tests against upper-case prefixes, so sAOLNameU must
                // already be upper case and sHierarchyPathDotU must end with a dot.
                if (sAOLNameU.StartsWith(sHierarchyPathDotU, StringComparison.InvariantCulture))
                {
                    // HEO top level subflowsheet name shoud be ended with ".Variables.EO_Variable.(one blcck)"
                    if (sAOLNameU.StartsWith(sBlocksPrefixU, StringComparison.InvariantCulture))
                    {
                        // TopLevelHEOSubflowsheetName.Variables.EO_Variable.Blocks.B1.CalcMode => TopLevelHEOSubflowsheetName.Variables.EO_Variable.B1.CalcMode
                        iPos = sHierarchyPathDotU.Length;
                        // 7 is the length of "BLOCKS."; it is removed at the same offset from both
                        // the original and the upper-case name so the two stay aligned.
                        sAOLName = sAOLName.Substring(0, iPos) + sAOLName.Substring(iPos + 7);
                        sAOLNameU = sAOLNameU.Substring(0, iPos) + sAOLNameU.Substring(iPos + 7);
                    }
                    else if (sAOLNameU.StartsWith(sStreamsPrefixU, StringComparison.InvariantCulture))
                    {
                        // TopLevelHEOSubflowsheetName.Variables.EO_Variable.Streams.S1.P => TopLevelHEOSubflowsheetName.Variables.EO_Variable.S1.P
                        iPos = sHierarchyPathDotU.Length;
                        // 8 is the length of "STREAMS.", removed from both names at the same
                        // offset.
                        sAOLName = sAOLName.Substring(0, iPos) + sAOLName.Substring(iPos + 8);
                        sAOLNameU = sAOLNameU.Substring(0, iPos) + sAOLNameU.Substring(iPos + 8);
                    }
                }
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//RemoveDotBlocks

        public static string OneEntryToArray(List<string> lstTopHEOsubflowsheet, string sScalarValue, bool bIncludeEmptyEntryOnList, ref List<string> lstName, ref List<string> lstValue)
        {
            string fMsg = "";
            try
            {
                // Only the first ':' separates the target subflowsheet from the value.
                int i = sScalarValue.IndexOf(":");
                if(i < 0)
                {
                    // Without ':' the value applies to every subflowsheet in the list; the lists
                    // are appended to, not cleared.
                    for(int idx=0; idx < lstTopHEOsubflowsheet.Count; idx++)
                    {
                        lstName.Add(lstTopHEOsubflowsheet[idx]);
                        lstValue.Add(sScalarValue);
                    }
                    goto FuncEnd;
                }

                // A ':' at the start or the end is an error, since either the target or the value
                // would be empty.
                if (i == 0 || i == (sScalarValue.Length - 1))
                {
                    fMsg = string.Format(Resources.TheFormatOfTheSpecificationIsIncorrect, sScalarValue);
                    goto FuncEnd;
                }

                string sAppliedTo, sValue;
                sAppliedTo = sScalarValue.Substring(0, i);
                sValue = sScalarValue.Substring(i + 1);

                foreach (string str in lstTopHEOsubflowsheet)
                {
                    // The target is compared to each subflowsheet ignoring case. E.g. "H1:abc"
                    // with the list {H1, H2} and empty entries included gives the names {H1, H2}
                    // and the values {"abc", ""}.
                    if (string.Compare(str, sAppliedTo, true) == 0)
                    {
                        lstName.Add(str);
                        lstValue.Add(sValue);
                    }
                    else if (bIncludeEmptyEntryOnList)
                    {
                        lstName.Add(str);
                        lstValue.Add("");
                    }
                }
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;
        }

        /// <summary>
        /// Replace Script Name with "<TopLevelHEOName(i):><ScriptName(i)>.
        /// Transform files specified as 'ScriptName' to 
        /// sFileSpec = "<TopLevelHEOName(i)>:<ScriptName(i)>"; idx = 0, 1, ...; i = FileIndexInFileTable.
        /// The scripting plug-in will parse sFileSpec to obtain the executor and executant.
        /// </summary>
        /// <param name="lstSubFlowsheetName"></param>
        /// <param name="sScriptNameIn"></param>
        /// <param name="sScriptNameOut"></param>
        /// <returns></returns>
        public static string FormatScriptNameBeforeCommit(List<string> lstSubFlowsheetName, string sScriptNameIn, out string sScriptNameOut)
        {
            string fMsg = "";
            sScriptNameOut = "";

            try
            {
                // A blank script name gives "" with no message.
                if (string.IsNullOrWhiteSpace(sScriptNameIn))
                {
                    sScriptNameOut = "";
                    goto FuncEnd;
                }

                string strTemp;
                strTemp = sScriptNameIn.Trim();

                // A single entry has no '|'. With exactly one subflowsheet, a "name:script" entry
                // is reduced to the text after its first ':', e.g. "H1:run.py" gives "run.py";
                // otherwise the trimmed text is kept.
                if (strTemp.IndexOf('|') < 0)
                {
                    if (lstSubFlowsheetName.Count == 1)
                    {
                        int iTemp = strTemp.IndexOf(':');
                        if (iTemp >= 0)
                        {
                            sScriptNameOut = strTemp.Substring(iTemp + 1);
                        }
                        else
                            sScriptNameOut = strTemp;
                    }
                    else
                        sScriptNameOut = strTemp;

                    goto FuncEnd;
                }

                List<string> lstName, lstValue;
                // Blank names and values are allowed in the per-subflowsheet spec.
                fMsg = FileSpecToNameValueLists(sScriptNameIn, true, out lstName, out lstValue);
                if (fMsg != "")
                    goto FuncEnd;

                if (lstValue == null)
                    goto FuncEnd;

                // When every value is identical, one shared script name is stored instead of
                // per-name entries.
                fMsg = ArrayUtils.ArrayContainsIdenticalElements(lstValue, out bool bIdentical);
                if (fMsg != "")
                    goto FuncEnd;

                if (bIdentical)
                {
                    sScriptNameOut = lstValue[0];
                    goto FuncEnd;
                }

                List<string> lstTemp = new List<string>();

                for (int idx = 0; idx < lstName.Count; idx++)
                {
                    // Entries with blank values are dropped.
                    if (!string.IsNullOrWhiteSpace(lstValue[idx]))
                    {
                        lstTemp.Add(lstName[idx] + ":" + lstValue[idx]);
                    }
                }

                // If every value was blank the output stays "".
                if (lstTemp.Count == 0)
                    goto FuncEnd;

                // Entries are joined with AOLConstants.VerticalBarReplacement rather than '|';
                // e.g. "H1:a|H2:b|H3:" keeps "H1:a" and "H2:b".
                sScriptNameOut = string.Join(AOLConstants.VerticalBarReplacement, lstTemp);

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;
        }


        /// <summary>
        /// Convert the values in a table paying attension to the general file specification.
        /// </summary>
        /// <param name="lstTopHEOsubflowsheet"></param>
        /// <param name="sScalarValue"></param>
        /// <param name="lstName"></param>
        /// <param name="lstValue"></param>
        /// <returns></returns>
        public static string ScalarValueToLists(List<string> lstTopHEOsubflowsheet, string sScalarValue, out List<string> lstName, out List<string> lstValue)
        {
            string fMsg = "";
            string sTemp;
            bool fileSepc = false;

            lstName = null;
            lstValue = null;

            try
            {
                // A null or blank value is treated as "".
                if (string.IsNullOrWhiteSpace(sScalarValue))
                    sTemp = "";
                else
                    sTemp = sScalarValue.Trim();

                lstName = new List<string>();
                lstValue = new List<string>();

                // Without '|', OneEntryToArray fills the lists and includes empty values for the
                // subflowsheets not named.
                if (sTemp.IndexOf('|') < 0)
                {
                    fMsg = OneEntryToArray(lstTopHEOsubflowsheet, sTemp, true, ref lstName, ref lstValue);
                    goto FuncEnd;
                }

                List<string> lstValue1;
                // Blank names and values are allowed, as in FormatScriptNameBeforeCommit.
                fMsg = FileSpecToNameValueLists(sTemp, true, out List<string> lstName1, out lstValue1);
                if (fMsg != "")
                    goto FuncEnd;

                if (lstValue1 == null)
                    fileSepc = false;
                else if (lstValue1.Count == 0)
                    fileSepc = false;
                else
                    fileSepc = true;

                lstName = new List<string>();
                lstValue = new List<string>();

                // An empty spec gives every subflowsheet an empty value.
                if (!fileSepc)
                {
                    for (int i = 0; i < lstTopHEOsubflowsheet.Count; i++)
                    {
                        lstName.Add(lstTopHEOsubflowsheet[i]);
                        lstValue.Add("");
                    }
                    goto FuncEnd;
                }

                Dictionary<string, string> dicValue = new Dictionary<string, string>();
                string sKey;

                for (int idx = 0; idx < lstName1.Count; idx++)
                {
                    // Spec names are upper-cased for lookup; a name repeated in the spec makes Add
                    // throw, and the exception becomes the message.
                    dicValue.Add(lstName1[idx].ToUpper(), lstValue1[idx]);
                }

                // The output follows the order of lstTopHEOsubflowsheet, with "" for subflowsheets
                // the spec does not name, and spec names not in the list are dropped. E.g. the
                // list {H1, H2, H3} with "h2:x|H9:y" gives the values {"", "x", ""}.
                for (int idx = 0; idx < lstTopHEOsubflowsheet.Count; idx++)
                {
                    sKey = lstTopHEOsubflowsheet[idx].ToUpper();
                    if (dicValue.ContainsKey(sKey))
                    {
                        lstName.Add(lstTopHEOsubflowsheet[idx]);
                        lstValue.Add(dicValue[sKey]);
                    }
                    else
                    {
                        lstName.Add(lstTopHEOsubflowsheet[idx]);
                        lstValue.Add("");
                    }
                }

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//ScalarValueToLists

        public static string GetExpectedExcelFormula(HistDataExcelTypeEnum xExcelOrientation,
                                                        string sRowNumberOrColumnName, 
                                                        List<string> lstSegment, 
                                                        List<bool> lstAddRowNumber, 
                                                        out string sExpectedExcelFormula)
        {
            string fMsg = "";
            List<string> lstExcelFormula = new List<string>();
            sExpectedExcelFormula = "";

            try
            {
                // Rebuilds a formula from segments: a flagged segment gets sRowNumberOrColumnName
                // appended in Transpose orientation and prepended otherwise, which reverses what
                // GetExcelFormulaSegment removed. E.g. Transpose, segments {"=A", "+B"}, both
                // flagged, and "7" give "=A7+B7".
                for (int i = 0; i < lstSegment.Count; i++)
                {
                    if (lstAddRowNumber[i])
                    {
                        if (xExcelOrientation == HistDataExcelTypeEnum.Transpose)
                            lstExcelFormula.Add(lstSegment[i] + sRowNumberOrColumnName);
                        else
                            lstExcelFormula.Add(sRowNumberOrColumnName + lstSegment[i]);
                    }
                    else
                    {
                        lstExcelFormula.Add(lstSegment[i]);
                    }
                }

                sExpectedExcelFormula = string.Join("", lstExcelFormula);

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//GetExpectedExcelFormula

        /// <summary>
        /// Extract Excel Formula Segment.
        /// </summary>
        /// <param name="xExcelOrientation"></param>
        /// <param name="sExcelFormula"></param>
        /// <param name="sRowNumberOrColumnName"></param>
        /// <param name="lstSegment"></param>
        /// <param name="lstAddRowNumberOrColumnName"></param>
        /// <returns></returns>
        public static string GetExcelFormulaSegment(HistDataExcelTypeEnum xExcelOrientation, 
                                                    string sExcelFormula, 
                                                    string sRowNumberOrColumnName, 
                                                    out List<string> lstSegment,
                                                    out List<bool> lstAddRowNumberOrColumnName)
        {
            string fMsg = "";
            lstSegment = new List<string>();
            lstAddRowNumberOrColumnName = new List<bool>();

            try
            {
                // A blank formula gives empty lists with no message.
                if (string.IsNullOrWhiteSpace(sExcelFormula))
                    goto FuncEnd;

                List<string> lstFormula = new List<string>();

                // The formula is first cut into quoted and unquoted pieces.
                fMsg = ExcelFormulaToSegmentListDelimiteredByDoubleQuotePair(sExcelFormula, ref lstFormula);
                if (fMsg != "")
                    goto FuncEnd;

                foreach(string str in lstFormula)
                {
                    // Quoted pieces are kept whole and never flagged, so the text inside string
                    // literals is not altered.
                    if (str.StartsWith("\"", StringComparison.InvariantCultureIgnoreCase) &&
                        str.EndsWith("\"", StringComparison.InvariantCultureIgnoreCase))
                    {
                        lstSegment.Add(str);
                        lstAddRowNumberOrColumnName.Add(false);
                    }
                    else
                    {
                        // Transpose orientation looks for a row number after letters; otherwise a
                        // column name before digits is sought.
                        if (xExcelOrientation == HistDataExcelTypeEnum.Transpose)
                        {
                            fMsg = ExtractExcelFormulaContentWithoutRowNumber(str,
                                                                                sRowNumberOrColumnName,
                                                                                ref lstSegment,
                                                                                ref lstAddRowNumberOrColumnName);
                            if (fMsg != "")
                                goto FuncEnd;
                        }
                        else
                        {
                            fMsg = ExtractExcelFormulaContentWithoutColumnName(str,
                                                                                sRowNumberOrColumnName,
                                                                                ref lstSegment,
                                                                                ref lstAddRowNumberOrColumnName);
                            if (fMsg != "")
                                goto FuncEnd;
                        }
                    }
                }

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//GetExcelFormulaSegment

        /// <summary>
        /// Split an Excel formula into segments, keeping each double-quoted section as one segment.
        /// </summary>
        /// <param name="sIn"></param>
        /// <param name="lstSegmentByDQ"></param>
        /// <returns></returns>
        private static string ExcelFormulaToSegmentListDelimiteredByDoubleQuotePair(string sIn,
                                                    ref List<string> lstSegmentByDQ)
        {
            string fMsg = "";

            try
            {
                // A null input adds nothing.
                if (sIn == null)
                    goto FuncEnd;

                // A blank input is kept as one segment.
                if (string.IsNullOrWhiteSpace(sIn))
                {
                    lstSegmentByDQ.Add(sIn);
                    goto FuncEnd;
                }

                int iPosOfDQLeft = sIn.IndexOf('"');
                if (iPosOfDQLeft < 0)
                {
                    lstSegmentByDQ.Add(sIn);
                    goto FuncEnd;
                }

                int iDQsRight = sIn.LastIndexOf('"');
                // A single quote character cannot form a pair, so the whole input stays one
                // segment.
                if (iPosOfDQLeft == iDQsRight)
                {
                    lstSegmentByDQ.Add(sIn);
                    goto FuncEnd;
                }

                if (iPosOfDQLeft == 0)
                {
                    // For a leading quote the segment runs to the next quote; e.g. "ab"&C1 gives
                    // the quoted "ab" and then continues with &C1.
                    iDQsRight = sIn.Substring(1).IndexOf('"') + 1;
                    // If that next quote is the last character, the whole rest is one quoted
                    // segment.
                    if (iDQsRight == sIn.Length - 1)
                    {
                        lstSegmentByDQ.Add(sIn);
                        goto FuncEnd;
                    }

                    lstSegmentByDQ.Add(sIn.Substring(0, iDQsRight + 1));
                    fMsg = ExcelFormulaToSegmentListDelimiteredByDoubleQuotePair(sIn.Substring(iDQsRight + 1), ref lstSegmentByDQ);
                    if (fMsg != "")
                        goto FuncEnd;
                }
                else
                {
                    // Text before the first quote becomes its own segment, and the rest is
                    // processed from the quote; e.g. =A1&"x"&B1 gives =A1&, then "x", then &B1.
                    lstSegmentByDQ.Add(sIn.Substring(0, iPosOfDQLeft));
                    fMsg = ExcelFormulaToSegmentListDelimiteredByDoubleQuotePair(sIn.Substring(iPosOfDQLeft), ref lstSegmentByDQ);
                    if (fMsg != "")
                        goto FuncEnd;
                }
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//ExcelFormulaToSegmentListDelimiteredByDoubleQuotePair

        private static string ExtractExcelFormulaContentWithoutRowNumber(string sExcelFormulaSegmentByDQ,
                                                                                            string sRow,
                                                                                            ref List<string> lstSegment,
                                                                                            ref List<bool> lstAddRowNumber)
        {
            string fMsg = "";

            try
            {
                string sRemind = sExcelFormulaSegmentByDQ;

                // Only the first occurrence of the row number is handled per call; the remainder
                // is processed by recursion.
                int iPosOfRow = sRemind.IndexOf(sRow);
                // 0) There is no row number.
                if (iPosOfRow < 0)
                {
                    lstSegment.Add(sRemind);
                    lstAddRowNumber.Add(false);
                    goto FuncEnd;
                }

                int iDisplacement;
                int iLenOfRow = sRow.Length;
                // 1) The segment starts with the row number.
                if (iPosOfRow == 0)
                {
                    // A row number at the very start is kept as its own unflagged segment.
                    lstSegment.Add(sRow);
                    lstAddRowNumber.Add(false);
                    if (sRemind.Length == iLenOfRow)
                        goto FuncEnd;

                    sRemind = sRemind.Substring(iLenOfRow);
                    fMsg = ExtractExcelFormulaContentWithoutRowNumber(sRemind, sRow, ref lstSegment, ref lstAddRowNumber);
                    if (fMsg != "")
                        goto FuncEnd;

                    goto FuncEnd;
                }

                // 2) The row number is not preceded by a column letter.
                if (!Regex.IsMatch(sRemind.Substring(iPosOfRow - 1, 1), "[a-zA-Z]"))
                {
                    if (sRemind.Length == (iPosOfRow + iLenOfRow))
                    {
                        // 2.1) The row number itself is the end of the string
                        lstSegment.Add(sRemind);
                        lstAddRowNumber.Add(false);
                        goto FuncEnd;
                    }

                    lstSegment.Add(sRemind.Substring(0, iPosOfRow + iLenOfRow));
                    lstAddRowNumber.Add(false);
                    sRemind = sRemind.Substring(iPosOfRow + iLenOfRow);
                    fMsg = ExtractExcelFormulaContentWithoutRowNumber(sRemind, sRow, ref lstSegment, ref lstAddRowNumber);
                    if (fMsg != "")
                        goto FuncEnd;

                    goto FuncEnd;
                }

                // A reference at the very end: the text before the number is flagged so that the
                // row is appended again when the formula is rebuilt.
                if (sRemind.Length == (iPosOfRow + iLenOfRow)) 
                {
                    lstSegment.Add(sRemind.Substring(0, iPosOfRow));
                    lstAddRowNumber.Add(true);
                    goto FuncEnd;
                }

                // A non-digit after the number means a complete reference such as A7 in "=A7+B7";
                // the "=A" part is flagged and the scan continues with "+B7".
                if (!Regex.IsMatch(sRemind.Substring(iPosOfRow + iLenOfRow, 1), "[0-9]"))
                {
                    // 3) The one preceded by a alphabetical characters and the expected row number itself is not a leading
                    // part of a larger row number built up from the expected row number.
                    lstSegment.Add(sRemind.Substring(0, iPosOfRow));
                    lstAddRowNumber.Add(true);
                    sRemind = sRemind.Substring(iPosOfRow + iLenOfRow);
                    fMsg = ExtractExcelFormulaContentWithoutRowNumber(sRemind, sRow, ref lstSegment, ref lstAddRowNumber);
                    if (fMsg != "")
                        goto FuncEnd;

                    goto FuncEnd;
                }

                // 4) the expected row number is a leading part of a larger row number.
                iDisplacement = iPosOfRow + iLenOfRow;
                // More digits follow, as in A71 when looking for 7, so the segment runs to the
                // last digit of that number and stays unflagged. E.g. "=A71+A7" gives "=A71"
                // unflagged and then "+A" flagged.
                fMsg = GetIndexOfLastMatch(sRemind, "[0-9]", ref iDisplacement);
                if (fMsg != "")
                    goto FuncEnd;

                if (sRemind.Length == (iDisplacement + 1))
                {
                    lstSegment.Add(sRemind);
                    lstAddRowNumber.Add(false);
                    goto FuncEnd;
                }

                lstSegment.Add(sRemind.Substring(0, iDisplacement + 1));
                lstAddRowNumber.Add(false);

                sRemind = sRemind.Substring(iDisplacement + 1);
                fMsg = ExtractExcelFormulaContentWithoutRowNumber(sRemind, sRow, ref lstSegment, ref lstAddRowNumber);
                if (fMsg != "")
                    goto FuncEnd;


            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }
        FuncEnd:
            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//ExtractExcelFormulaContentWithoutRowNumber

        private static string ExtractExcelFormulaContentWithoutColumnName(string sExcelFormulaSegmentByDQ,
                                                                                            string sColumnName,
                                                                                            ref List<string> lstSegment,
                                                                                            ref List<bool> lstAddColumnName)
        {
            string fMsg = "";

            try
            {
                string sRemind = sExcelFormulaSegmentByDQ;

                // Only the first occurrence of the column name is handled per call; the remainder
                // is processed by recursion.
                int iPosOfColumnName = sRemind.IndexOf(sColumnName);
                // 0) There is no column name.
                if (iPosOfColumnName < 0)
                {
                    lstSegment.Add(sRemind);
                    lstAddColumnName.Add(false);
                    goto FuncEnd;
                }

                int iDisplacement;
                string sRight1;
                int iLenOfName = sColumnName.Length;
                // 1) The column name is the end of the string.
                if (sRemind.Length == (iPosOfColumnName + iLenOfName))
                {
                    lstSegment.Add(sRemind);
                    lstAddColumnName.Add(false);
                    goto FuncEnd;
                }

                sRight1 = sRemind.Substring(iPosOfColumnName + iLenOfName, 1);

                // 2) The column name is at the leading edge
                if (iPosOfColumnName == 0)
                {
                    //             2.1) and is followed by a digit
                    if (Regex.IsMatch(sRight1, @"[0-9]"))
                    {
                        lstSegment.Add(sRemind.Substring(iLenOfName, 1));
                        lstAddColumnName.Add(true);
                        if (sRemind.Length == iLenOfName + 1)
                            goto FuncEnd;

                        sRemind = sRemind.Substring(iLenOfName + 1);
                        fMsg = ExtractExcelFormulaContentWithoutColumnName(sRemind, sColumnName, ref lstSegment, ref lstAddColumnName);
                        if (fMsg != "")
                            goto FuncEnd;

                        goto FuncEnd;
                    }

                    //             2.2) and is not followed by a digit
                    iDisplacement = iPosOfColumnName + iLenOfName;
                    // Otherwise the name starts a longer token such as "BC"; the segment runs
                    // through the last letter or digit and stays unflagged.
                    fMsg = GetIndexOfLastMatch(sRemind, "[a-zA-Z0-9]", ref iDisplacement);
                    if (fMsg != "")
                        goto FuncEnd;

                    lstSegment.Add(sRemind.Substring(0, iDisplacement + 1));
                    lstAddColumnName.Add(false);
                    if (sRemind.Length == (iDisplacement + 1))
                        goto FuncEnd;

                    sRemind = sRemind.Substring(iDisplacement + 1);
                    fMsg = ExtractExcelFormulaContentWithoutColumnName(sRemind, sColumnName, ref lstSegment, ref lstAddColumnName);
                    if (fMsg != "")
                        goto FuncEnd;

                    goto FuncEnd;
                }

                // 3) The column name is not at the leading edge
                string sLeft1 = sRemind.Substring(iPosOfColumnName - 1, 1);                
                // A letter or digit before the name means it sits inside a longer token, so the
                // text through the name is kept unflagged.
                if (Regex.IsMatch(sLeft1, "[a-zA-Z0-9]"))
                {
                    // 3.1) The one preceded by is also alphabetical or alphanumerical that the provided segment is a substring.
                    if (sRemind.Length == (iPosOfColumnName + iLenOfName))
                    {
                        lstSegment.Add(sRemind);
                        lstAddColumnName.Add(false);
                        goto FuncEnd;
                    }

                    lstSegment.Add(sRemind.Substring(0, iPosOfColumnName + iLenOfName));
                    lstAddColumnName.Add(false);
                    sRemind = sRemind.Substring(iPosOfColumnName + iLenOfName);
                    fMsg = ExtractExcelFormulaContentWithoutColumnName(sRemind, sColumnName, ref lstSegment, ref lstAddColumnName);
                    if (fMsg != "")
                        goto FuncEnd;

                    goto FuncEnd;
                }

                // 3.2) The one preceded by is not alphabetical or digit, if sRight1 is a digit this sRight one is separated out.
                if (Regex.IsMatch(sRight1, @"[0-9]"))
                {
                    lstSegment.Add(sRemind.Substring(0, iPosOfColumnName));
                    lstAddColumnName.Add(false);
                    lstSegment.Add(sRemind.Substring(iPosOfColumnName + iLenOfName, 1));
                    lstAddColumnName.Add(true);
                    if (sRemind.Length == (iPosOfColumnName + iLenOfName + 1))
                        goto FuncEnd;

                    sRemind = sRemind.Substring(iPosOfColumnName + iLenOfName + 1);
                    fMsg = ExtractExcelFormulaContentWithoutColumnName(sRemind, sColumnName, ref lstSegment, ref lstAddColumnName);
                    if (fMsg != "")
                        goto FuncEnd;

                    goto FuncEnd;
                }

                // 3.3) The one preceded by is not alphabetical or digit, if sRight1 is not a digit.
                iDisplacement = iPosOfColumnName + iLenOfName;
                // Otherwise the name is followed by letters or digits that form one token, which
                // is kept whole and unflagged.
                fMsg = GetIndexOfLastMatch(sRemind, "[a-zA-Z0-9]", ref iDisplacement);
                if (fMsg != "")
                    goto FuncEnd;

                lstSegment.Add(sRemind.Substring(0, iDisplacement + 1));
                lstAddColumnName.Add(false);
                if (sRemind.Length == (iDisplacement + 1))
                    goto FuncEnd;

                sRemind = sRemind.Substring(iDisplacement + 1);
                fMsg = ExtractExcelFormulaContentWithoutColumnName(sRemind, sColumnName, ref lstSegment, ref lstAddColumnName);
                if (fMsg != "")
                    goto FuncEnd;

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }
        FuncEnd:
            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//ExtractExcelFormulaContentWithoutColumnName


        private static string GetIndexOfLastMatch(string sIn, string sPattern, ref int idxEnd)
        {
            string fMsg = "";

            try
            {
                char[] arrCharacter = sIn.ToCharArray();

                // Advances idxEnd over consecutive characters that match sPattern, starting at its
                // given value, and stops at the last match, or leaves it unchanged if the first
                // character fails. E.g. "A71+" from 1 with [0-9] ends at 2.
                for (int i = idxEnd; i < arrCharacter.Length; i++)
                {
                    if (!Regex.IsMatch(arrCharacter[i].ToString(), sPattern))
                        break;
                    idxEnd = i;
                }
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return fMsg;
        }

        public static string NeedToConvertDecimalStringToEnUS(float fVer,
                                                            string sCultureOfDataSource,
                                                            string sTableName,
                                                            out bool bNeedToConvertDecimalStringToEnUS)
        {
            string fMsg = "";
            bNeedToConvertDecimalStringToEnUS = false;

            try
            {
                // The culture name is compared case-sensitively, and exactly "en-US"
                // short-circuits before the table and version tests.
                if (string.Compare(sCultureOfDataSource, "en-US") == 0)
                {
                    // Double values in the file have been converted to en-US and indicated in culture clause in its file header.
                    // Decimal digits in such a file content thus no longer needs the convertion.
                    bNeedToConvertDecimalStringToEnUS = false;
                }
                else if (string.Compare(sTableName, AOLConstants.cTagVals, true) == 0)
                {
                    // TagVals' double values needs to be converted to en-US.
                    bNeedToConvertDecimalStringToEnUS = true;
                }
                else if ((fVer < 36.5))
                {
                    // Before Version 36.5 values of IT_REAL or IT_DOUBLE type might have a different culture format.
                    bNeedToConvertDecimalStringToEnUS = true;
                }
                else
                {
                    bNeedToConvertDecimalStringToEnUS = false;
                }
            }
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//NeedToConvertDecimalStringToEnUS

        /// <summary>
        /// Fuzzy matching.
        /// </summary>
        /// <param name="sIn"></param>
        /// <param name="lstOption"></param>
        /// <param name="idx"></param>
        /// <param name="iMatchType"></param>
        /// <returns></returns>
        public static string FuzzyComparison(
                           string sIn,                           
                           List<string> lstOption,
                           out int idx,
                           out MatchTypeEnum iMatchType)
        {
            string fMsg = "";
            idx = -1;
            iMatchType = MatchTypeEnum.NotFound;

            string sString;
            var dist = double.PositiveInfinity;
            double distTemp = double.NaN;

            try
            {
                // A null or empty list, or a null sIn, returns NotFound with idx -1 and no
                // message.
                if (lstOption == null)
                    goto FuncEnd;
                if (lstOption.Count == 0)
                    goto FuncEnd;
                if (sIn == null)
                    goto FuncEnd;

                // 1. Compare on case sensitive basis.
                for (int i = 0; i < lstOption.Count; i++)
                {
                    // At each stage the first option in list order wins.
                    if (string.Compare(sIn, lstOption[i], false) == 0)
                    {
                        idx = i;
                        iMatchType = MatchTypeEnum.ExactMatch;
                        goto FuncEnd;
                    }
                }

                // 2. Compare ignoring case.
                for (int i = 0; i < lstOption.Count; i++)
                {
                    if (string.Compare(sIn, lstOption[i], true) == 0)
                    {
                        idx = i;
                        iMatchType = MatchTypeEnum.MatchByIgnoreCase;
                        goto FuncEnd;
                    }
                }

                // 3. Compare removing hyphen, if any.
                sString = sIn.Replace("-", "");

                // Names in an exported mapping file may carry leading or trailing blanks that are
                // not visible in a spreadsheet but make the comparison with lstOption fail.
                // Blanks are therefore removed as well before comparing.
                sString = sString.Replace(" ", "");

                List<string> lstTemp = new List<string>();
                string sElement_op_remove;
                for (int i = 0; i < lstOption.Count; i++)
                {
                    sElement_op_remove = lstOption[i].Replace("-", "");
                    sElement_op_remove = sElement_op_remove.Replace(" ", "");
                    lstTemp.Add(sElement_op_remove);
                }

                for (int i = 0; i < lstOption.Count; i++)
                {
                    // Both sides lose hyphens and blanks and are compared ignoring case; e.g.
                    // "HEAT EX" matches "heat-ex" here.
                    if (sString.Equals(lstTemp[i], StringComparison.InvariantCultureIgnoreCase))
                    {
                        idx = i;
                        iMatchType = MatchTypeEnum.MatchByIgnoreHyphenAndBlank;
                        goto FuncEnd;
                    }
                }

                // 4. Use fuzzy matching.
                for (int i = 0; i < lstOption.Count; i++)
                {
                    // The distance is computed on the original strings, hyphens and blanks
                    // included, ignoring case.
                    fMsg = CalculateLevenshteinDistance(sIn, lstOption[i], out distTemp);
                    if (fMsg.Length > 0)
                        goto FuncEnd;

                    // The strict comparison keeps the earliest of equally close options; every
                    // distance is finite, so a non-empty list ends with a closest match unless the
                    // computation fails.
                    if (distTemp < dist)
                    {
                        dist = distTemp;
                        idx = i;
                    }
                }

                if (idx >= 0)
                {
                    iMatchType = MatchTypeEnum.ClosestFuzzyMatch;
                }
                else
                {
                    iMatchType = MatchTypeEnum.NotFound;
                }

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//FuzzyComparison

        /// <summary>
        /// Calculate the Levenshtein distance between two strings, ignoring case.
        /// </summary>
        /// <param name="sSource"></param>
        /// <param name="sTarget"></param>
        /// <param name="dDistance"></param>
        /// <returns></returns>
        public static string CalculateLevenshteinDistance(string sSource, 
                                                            string sTarget,
                                                            out double dDistance)
        {
            string fMsg = "";
            dDistance = double.NaN;

            // The lengths are read before the try, so a null argument throws to the caller instead
            // of producing a message.
            int n = sSource.Length;

            int m = sTarget.Length;

            // Cell [i, j] holds the edit count that turns the first i source characters into the
            // first j target characters.
            int[,] matrix = new int[n + 1, m + 1];

            try
            {
                sSource = sSource.ToLower();
                sTarget = sTarget.ToLower();            

                // initialization
                for (int i = 1; i < (n+1); i++)
                {
                    matrix[i, 0] = i;
                }
                for (int i = 1; i < (m+1); i++)
                {
                    matrix[0, i] = i;
                }

                // logic part
                int cost;
                for (int j = 1; j < (m + 1); j++)
                {
                    for (int i = 1; i < (n + 1); i++)
                    {
                        // Both strings were lower-cased, so letters that differ only in case cost
                        // nothing.
                        if (sSource[i - 1] == sTarget[j - 1])
                        {
                            cost = 0;
                        }
                        else
                        {
                            cost = 1;
                        }

                        // Each cell takes the cheapest of a deletion, an insertion or a
                        // substitution, which is free when the characters match; "kitten" and
                        // "sitting" give 3.
                        int delectionDist = matrix[i - 1, j] + 1;
                        int insertionDist = matrix[i, j - 1] + 1;
                        matrix[i, j] = Math.Min(Math.Min(delectionDist,
                            insertionDist),
                            matrix[i - 1, j - 1] + cost);                       


                    }
                }

                // The bottom-right cell is the full distance, returned as a double.
                dDistance = matrix[n, m];
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

            if (fMsg.Length > 0)
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//StringUtils.CalculateLevenshteinDistance

        /// <summary>
        /// completely replace the string until it match no more
        /// </summary>
        /// <param name="sSearch"></param>
        /// <param name="sReplace"></param>
        /// <param name="sStr"></param>
        public static string CompleteRepalce(string sSearch, string sReplace, ref string sStr)
        {
            string fMsg = "";

            try
            {
                int pos;

                // Replace repeats while a pass changes the length, so matches created by a
                // replacement are also handled: "aaaa" with "aa" to "a" goes aaaa, aa, a. When
                // both strings have the same length, only one pass runs.
                pos = sStr.Length;

                sStr = sStr.Replace(sSearch, sReplace);

                if (sStr.Length != pos)
                {
                    fMsg = CompleteRepalce(sSearch, sReplace, ref sStr);
                    if (fMsg != "")
                        goto FuncEnd;
                }
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//StringUtils.CompleteRepalce

        public static string RemoveNameFromArray(ref string[] arrFieldName)
        {
            string fMsg = "";

            List<string> lstTemp;
            bool bHasName = false;

            try
            {
                lstTemp = new List<string>();
                // Every entry equal to "Name", in any case, is left out of the copy.
                for (int idx1 = 0; idx1 < arrFieldName.Length; idx1++)
                {
                    if (string.Compare("Name", arrFieldName[idx1], true) == 0)
                        bHasName = true;
                    else
                        lstTemp.Add(arrFieldName[idx1]);
                }

                // When no such entry exists the array reference is left as it was.
                if (!bHasName)
                    goto FuncEnd;

                arrFieldName = lstTemp.ToArray();
            }
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//StringUtils.RemoveNameFromArray

        public static string RemoveNameFromArrays(ref string[] arrFieldName, ref string[] arrDType)
        {
            string fMsg = "";

            List<string> lstTemp, lstTemp1;
            bool bHasName = false;

            try
            {
                lstTemp = new List<string>();
                lstTemp1 = new List<string>();
                // arrDType is filtered by the same indexes, so it must be at least as long as
                // arrFieldName and the two stay aligned.
                for (int idx1 = 0; idx1 < arrFieldName.Length; idx1++)
                {
                    if (string.Compare("Name", arrFieldName[idx1], true) == 0)
                        bHasName = true;
                    else
                    {
                        lstTemp.Add(arrFieldName[idx1]);
                        lstTemp1.Add(arrDType[idx1]);
                    }
                }

                if (!bHasName)
                    goto FuncEnd;

                arrFieldName = lstTemp.ToArray();
                arrDType = lstTemp1.ToArray();
            }
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//StringUtils.RemoveNameFromArrays

        /// <summary>
        /// Convert an AspenPlus model name to a model folder neam, used to store hist.dat, as specified in VarMaintenance model.
        /// Here file extension is retained.
        /// </summary>
        /// <param name="sModelName"></param>
        /// <param name="sModelFolderName"></param>
        /// <returns></returns>
        public static string ModelNameToModelFolderName(string sModelName,
                                                        out string sModelFolderName)
        {
            string fMsg = "";
            sModelFolderName = "";

            try
            {
                // Model names whose type TypeUtils.GetModelType does not recognise are rejected.
                if((ModelTypeEnum)TypeUtils.GetModelType(sModelName) == ModelTypeEnum.UNKNOWN)
                {
                    fMsg = "The model type of model (" + sModelName + ") is not supported.";
                    goto FuncEnd;
                }

                // The folder name is the file name plus its extension without the dot, joined by
                // '_'; e.g. "C:\m\Plant.bkp" gives "Plant_bkp", and the directory is dropped.
                sModelFolderName = Path.GetFileNameWithoutExtension(sModelName) + "_"
                    + Path.GetExtension(sModelName).Substring(1);

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//ModelNameToModelFolderName

        public static string ModelNameToHistDatFileName(string sModelName,
                                                        out string sHistDatFileName)
        {
            string fMsg = "";
            sHistDatFileName = "";

            try
            {
                fMsg = ModelNameToModelFolderName(sModelName, out string sModelFolderName);
                if (fMsg != "")
                    goto FuncEnd;

                // E.g. "Plant.bkp" gives "hist_Plant_bkp.dat".
                sHistDatFileName = "hist_" + sModelFolderName + ".dat";

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//ModelNameToHistDatFileName

        public static string CombineFilters(List<string> lstFilter, out string sFilter)
        {
            string fMsg = "";
            sFilter = "";


            try
            {
                HashSet<string> hisTemp = new HashSet<string>();
                List<string> lstFilter1 = new List<string>();

                
                string sTempU;
                string sTemp;

                // Null and blank entries are skipped; each entry may hold several filters
                // separated by ';'.
                foreach (string s in lstFilter)
                { 
                    if(!string.IsNullOrWhiteSpace(s))
                    {
                        string[] arrSub = s.Split(AOLConstants.CharArraySemicolon);
                        foreach (string sb in arrSub)
                        {
                            sTemp = sb.Trim();
                            sTempU = sTemp.ToUpper();
                            // Filters are trimmed and de-duplicated ignoring case, and the first
                            // spelling is kept; {"a; B", "b;c"} gives a, B and c.
                            if (!string.IsNullOrWhiteSpace(sTemp) && !hisTemp.Contains(sTempU))
                            {
                                lstFilter1.Add(sTemp);
                                hisTemp.Add(sTempU);
                            }
                        }
                    }
                }

                // When nothing remains, sFilter stays "".
                if (lstFilter1.Count == 0)
                    goto FuncEnd;

                sFilter = string.Join(AOLConstants.StringSemicolon, lstFilter1.ToArray());

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//CombineFilters

        /// <summary>
        /// The requirements:
        ///(a) OS level standard
        ///(i) first character must be alphabetical character[A - Z, a - z]
        ///(ii) not include white space[blank space tab, carriage return, new line, vertical tab, form folder]
        ///(iii) try to avoid invalid characters[listed below]
        ///< > : " / \ | ? *
        ///• (iv) can't consist entirely of integers(1, 2, etc.)
        ///(b) Always apply square brackets, i.e., "[" and "]", to the name.
        ///<example>
        ///Admin[Log(ActivityLog)], Top.appModel.Model1.TemperatureLDT:Terminal(Destination).
        ///</example>
        /// </summary>
        /// <param name="sIn"></param>
        /// <param name="bNeedDoubleQuote"></param>
        /// <returns></returns>
        public static string AUBSNameNeedDoubleQuote(string sIn, out bool bNeedDoubleQuote)
        {
            string fMsg = "";
            string sRe = @"^[a-zA-Z0-9_]*$"; // alphanumeric and underscoore only.  Might need to be correated to RE and MUA which allows other characters.
            bNeedDoubleQuote = false;

            try
            {
                if (string.IsNullOrWhiteSpace(sIn))
                {
                    fMsg = AOLLocalization.Properties.Resources.InputStringIsBlank;
                    goto FuncEnd;
                }

                // Only ASCII letters, digits and '_' may appear without quoting; any other
                // character, including a blank or a non-ASCII letter, sets bNeedDoubleQuote.
                // "Tank_1" gives false and "Tank 1" gives true.
                bNeedDoubleQuote = !Regex.IsMatch(sIn, sRe);
           }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }

        public static string GetNodeText(string sName, string sPath, out string sNodeText)
        {
            string fMsg = "";
            sNodeText = "";

            try
            {
                // A path ending in a quote followed by ')' ends in a node indexed by a quoted
                // string.
                if (sPath.EndsWith(@""")", StringComparison.InvariantCultureIgnoreCase))
                {
                    // A child node of a parent node indexed by a user-specified string
                    // For example, 
                    // Top.appModel.Flowsheet.Transfers.Terminal("Terminal controlled by HYBlockEx_1.bkp (Dist_Sensitivity_001).TREB.out - Block output at HYBLOCK "HYBlockEx_1".TREB (Dist_Sensitivity_001).bkp").Parameter("Terminal Modes")
                    // name = Transfers
                    // sPath = Top.appModel.Flowsheet.Transfers.Terminal("Terminal controlled by HYBlockEx_1.bkp (Dist_Sensitivity_001).TREB.out - Block output at HYBLOCK "HYBlockEx_1".TREB (Dist_Sensitivity_001).bkp").Parameter("Terminal Modes")
                    // => sNodeText = Terminal("Terminal controlled by HYBlockEx_1.bkp (Dist_Sensitivity_001).TREB.out - Block output at HYBLOCK "HYBlockEx_1".TREB (Dist_Sensitivity_001).bkp").Parameter("Terminal Modes")
                    // Top.appModel.Flowsheet.Transfers.Terminal("Terminal controlled by HYBlockEx_1.bkp (Dist_Sensitivity_001).TREB.out - Block output at HYBLOCK "HYBlockEx_1".TREB (Dist_Sensitivity_001).bkp") => Terminal("Terminal controlled by HYBlockEx_1.bkp (Dist_Sensitivity_001).TREB.out - Block output at HYBLOCK "HYBlockEx_1".TREB (Dist_Sensitivity_001).bkp")
                    int idx;
                    // Finds the opening of that final quoted index.
                    idx = sPath.LastIndexOf(@"(""", StringComparison.InvariantCultureIgnoreCase);
                    if (idx < 0)
                    {
                        fMsg = "Variable path (" + sPath + ") is not well-formatted.";
                        goto FuncEnd;
                    }
                    // The head keeps the '(' so that the last dot found lies before the final
                    // quoted index, and dots inside that index do not count.
                    string sPathHead = sPath.Substring(0, idx + 1);
                    idx = sPathHead.LastIndexOf(@".", StringComparison.InvariantCultureIgnoreCase);
                    if (idx < 0)
                    {
                        sNodeText = sPath;
                        goto FuncEnd;
                    }
                    // The node text runs from after that dot to the end; e.g. X.Y.Terminal("a.b")
                    // gives Terminal("a.b").
                    sNodeText = sPath.Substring(idx + 1);
                    goto FuncEnd;
                }
                // Every other path uses the plain name as the node text.
                sNodeText = sName;
            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return fMsg;

        }//GetNodeText

        public static string ContainsDigitsOnly(string sIn, out bool bDigitsOnly)
        {
            string fMsg = "";
            bDigitsOnly = false;

            try
            {
                // Null and empty input give false.
                if (string.IsNullOrEmpty(sIn))
                    goto FuncEnd;

                // Only ASCII digits are accepted: "0123" gives true, while "12a" and "-1" give
                // false.
                Regex rx = new Regex(@"^[0-9]+$");
                bDigitsOnly = rx.IsMatch(sIn);

            }//try
            catch (Exception e)
            { fMsg = e.Message + "\r\n" + e.StackTrace; }

        FuncEnd:
            if (fMsg != "")
            {
                fMsg = fMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return fMsg;

        }//ContainsDigitsOnly
    }
}
