/*
 * Reversibly scrambles formula text into a printable string and back, and rewrites bracketed tag
 * references in formulas between two identifier forms. Encryption turns each character into two
 * hex digits (padding one-digit codes with a random letter), adds two random digits at each end,
 * passes the text through StringUtils.RevertString and interleaves its two halves. Decryption
 * undoes those steps in the opposite order. FormulaProtectionInit builds the shared static key
 * m_MyHomeTown once, and it must run before Encrypt2, which cycles through that key. Protected
 * formulas carry a "PROTECTED:" prefix, which isProtectedFormula detects and CyperToPlainStr
 * strips, while ConvertFormu2 resolves each [..] reference through a dictionary or a DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace WelraRel
{
    public class EncryptUtils
    {
        public static short m_NumberOfFTPassFailure;
        public static bool m_bFTPassConfirmed;
        /// <summary>
        /// Key text read by Encrypt2; it stays null until FormulaProtectionInit has run.
        /// </summary>
        public static string m_MyHomeTown;

        /// <summary>
        /// Static, so it is shared by all callers; it is set before the key is built, so the key is
        /// built at most once.
        /// </summary>
        private static bool m_bFormulaProtectionInitialized = false;

        #region functions
        /// <summary>
        /// Builds the key by alternately appending and prepending single characters to an empty
        /// string; the order of these steps decides the key, so reordering them changes what
        /// Encrypt2 produces.
        /// </summary>
        public static void FormulaProtectionInit()
        {
            string msg = string.Empty;

            try
            {
                if (m_bFormulaProtectionInitialized) return;

                m_bFormulaProtectionInitialized = true;
                m_MyHomeTown = "";

                m_MyHomeTown = m_MyHomeTown + "l";
                m_MyHomeTown = "i" + m_MyHomeTown;
                m_MyHomeTown = m_MyHomeTown + "i";
                m_MyHomeTown = "x" + m_MyHomeTown;
                m_MyHomeTown = m_MyHomeTown + "j";
                m_MyHomeTown = "a" + m_MyHomeTown;
                m_MyHomeTown = m_MyHomeTown + "i";
                m_MyHomeTown = "h" + m_MyHomeTown;
                m_MyHomeTown = m_MyHomeTown + "a";
                m_MyHomeTown = "s" + m_MyHomeTown;
            }
            catch (Exception ex)
            {
                msg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (msg.Length > 0)
            {
                msg = msg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
        }

        /// <summary>
        /// Example: secret "A" plus a tab gives hex "41" and, since the tab's code 9 has one hex
        /// digit, a random letter plus "9" such as "K9", making "41K9". Two random digits are then
        /// added at each end, e.g. "3"+"7"+"41K9"+"5"+"2", giving 8 characters, which stays even
        /// while every character code is below 0x100. OneMoreStep therefore loses nothing. On any
        /// exception the method returns "".
        /// </summary>
        public static string Encryption(string secret)
        {
            string msg = string.Empty;
            string sEncrypted = "";

            string Result;

            string b = "";

            try
            {
                Result = secret;

                Encrypt2(ref Result);
                Result = secret;
                StringToText(Result, ref b);

                // genRandomNum yields one digit from '0' to '8'. Decryption's Substring(2, Length
                // - 4) removes exactly two of these digits from each end, so the number added on
                // each side must stay at two.
                b = genRandomNum() + b;
                b = b + genRandomNum();

                b = genRandomNum() + b;
                b = b + genRandomNum();

                // Decryption applies StringUtils.RevertString to the same data right after undoing
                // OneMoreStep, so these two steps must stay in mirrored order.
                b = StringUtils.RevertString(b);

                sEncrypted = OneMoreStep(b);
            }
            catch (Exception ex)
            {
                msg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (msg.Length > 0)
            {
                msg = msg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sEncrypted;
        }

        /// <summary>
        /// Reverses Encryption step by step: OneMoreStep2 undoes the interleave, RevertString is
        /// applied again, two random digits are cut from each end, and TextToString turns the hex
        /// pairs back into characters. If the text is shorter than 4 characters, Substring throws;
        /// the exception is caught and "" is returned.
        /// </summary>
        public static string Decryption(string secret)
        {
            string msg = string.Empty;
            string sDecrypted = "";

            string Result;

            try
            {
                Result = OneMoreStep2(secret);

                Result = StringUtils.RevertString(Result);

                TextToString(Result.Substring(2, Result.Length - 4), ref Result);

                string a = Result;
                Encrypt2(ref a);

                sDecrypted = Result;
            }
            catch (Exception ex)
            {
                msg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (msg.Length > 0)
            {
                msg = msg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sDecrypted;
        }

        /// <summary>
        /// XORs each character in place with the key character at the same position modulo the key
        /// length, so applying it twice restores the input. If m_MyHomeTown is null, reading its
        /// Length throws before any change, so the exception is caught and secret is left
        /// unchanged.
        /// </summary>
        private static void Encrypt2(ref string secret)
        {
            string msg = string.Empty;

            try
            {
                int i;
                int lKeyLen = m_MyHomeTown.Length;
                int lSecretLen = secret.Length;
                int j;
                int lKeyPos;
                char b;
                for (i = 1; i < lSecretLen + 1; i++)
                {
                    // At the last key position i % lKeyLen is 0, so j = -1 adds lKeyLen back. For
                    // key length 4, i = 4 gives 0 + 4 - 1 = 3, and i = 5 gives 1 - 0 - 1 = 0, so
                    // the key wraps around.
                    if (i % lKeyLen == 0)
                        j = -1;
                    else
                        j = 0;

                    lKeyPos = m_MyHomeTown.Substring((i % lKeyLen - lKeyLen * j - 1), 1).ToCharArray()[0];
                    b = (char)((char)secret.Substring(i - 1, 1).ToCharArray()[0] ^ lKeyPos);

                    // Strings are immutable, so the string is rebuilt around the one changed
                    // character, and the ref parameter carries the result out.
                    secret = secret.Substring(0, i - 1) + b.ToString() + secret.Substring(i);
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (msg.Length > 0)
            {
                msg = msg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
        }

        /// <summary>
        /// Writes each character's code as lowercase hex, e.g. 'A' gives "41". Codes below 0x10
        /// give one digit and get a random letter from 'G' to 'Y' in front, e.g. code 10 gives "a"
        /// and then something like "Pa". Null or empty input leaves MyText as "".
        /// </summary>
        private static void StringToText(string MyStr, ref string MyText)
        {
            string msg = string.Empty;

            try
            {
                MyText = "";

                if (MyStr == null)
                    return;

                if (MyStr.Length <= 0)
                    return;

                foreach (var c in MyStr.ToCharArray())
                {
                    string nChar = string.Format("{0:x}", Convert.ToInt32(c));

                    if (nChar.Length < 2)
                        nChar = genRandomChar() + nChar;

                    MyText = MyText + nChar;
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (msg.Length > 0)
            {
                msg = msg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
        }

        /// <summary>
        /// Reads MyText two characters at a time. A first character from 'G' to 'Z' marks padding,
        /// so only the second character is parsed: "Pa" gives "a" and then code 10, while "41"
        /// gives 'A'. An odd trailing character is ignored because lStringLength rounds down.
        /// MyText must not be null, since its Length is read before the try.
        /// </summary>
        private static void TextToString(string MyText, ref string MyStr)
        {
            string msg = string.Empty;

            int lStringLength = MyText.Length / 2;

            MyStr = "";

            try
            {
                for (int i = 0; i < lStringLength; i++)
                {
                    string nChar = MyText.Substring(2 * i, 2);
                    int nIntChar = Convert.ToInt32(nChar.ToCharArray()[0]);

                    if (nIntChar >= 0x47 && nIntChar <= 0x5a)
                    {
                        nChar = MyText.Substring(2 * i + 1, 1);
                    }

                    string s = char.ConvertFromUtf32(Convert.ToInt32(nChar.TrimStart(), 16));

                    MyStr = MyStr + s;
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (msg.Length > 0)
            {
                msg = msg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
        }

        /// <summary>
        /// Leading whitespace is ignored and the prefix match is case-insensitive, so "
        /// protected:x" counts as protected.
        /// </summary>
        public static bool isProtectedFormula(string aFormula)
        {
            return aFormula.TrimStart().StartsWith("PROTECTED:", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Builds a masked label, e.g. nStringLength 3 gives "PROTECTED:***". A negative length
        /// makes PadRight throw, and this method does not catch it.
        /// </summary>
        public static string CyperToDisplayStr(int nStringLength)
        {
            string s = "";
            
            s = s.PadRight(nStringLength, '*');

            return "PROTECTED:" + s;
        }

        /// <summary>
        /// The prefix is skipped by length only and is not compared. Input shorter than the prefix
        /// after trimming makes Substring throw ArgumentOutOfRangeException, which is not caught
        /// here.
        /// </summary>
        public static string CyperToPlainStr(string aFormula)
        {
            // 10 for "PROTECTED:"
            return Decryption(aFormula.TrimStart().Substring(10));
        }

        /// <summary>
        /// genRandomLong never reaches iStop, so this yields a digit from '0' to '8'.
        /// </summary>
        private static string genRandomNum()
        {
            int iStart = 0x30;
            int iStop = 0x39;

            return ((char)genRandomLong(iStart, iStop)).ToString();
        }

        /// <summary>
        /// Yields 'G' (0x47) to 'Y' (0x59). These lie outside the hex digits, so TextToString can
        /// tell padding from data.
        /// </summary>
        private static string genRandomChar()
        {
            int iStart = 0x47;
            int iStop = 90;

            return ((char)genRandomLong(iStart, iStop)).ToString();
        }

        /// <summary>
        /// NextDouble lies in [0, 1) and the cast truncates, so the result runs from iStart to
        /// iStop - 1; e.g. 0x30..0x39 gives 0x30..0x38. A new Random is created on each call.
        /// </summary>
        private static int genRandomLong(int iStart, int iStop)
        {
            string msg = string.Empty;

            int nRandomResult = 0;

            try
            {
                System.Random objRandom = new System.Random();
                nRandomResult = (int)(((iStop - iStart) * objRandom.NextDouble()) + iStart);
            }
            catch (Exception ex)
            {
                msg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (msg.Length > 0)
            {
                msg = msg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return nRandomResult;
        }

        /// <summary>
        /// Interleaves the first and second halves, so "abcd" becomes "acbd". For an odd length the
        /// last character is dropped, because lStrLen rounds down. OneMoreStep2 is its inverse.
        /// </summary>
        private static string OneMoreStep(string MyText)
        {
            string msg = string.Empty;

            string result = "";

            try
            {
                int lStrLen = MyText.Length / 2;

                for (int i = 0; i < lStrLen; i++)
                {
                    result = result + MyText.Substring(i, 1);
                    result = result + MyText.Substring(lStrLen + i, 1);
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (msg.Length > 0)
            {
                msg = msg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return result;
        }

        /// <summary>
        /// Collects the even-indexed characters first, then the odd-indexed ones: "acbd" becomes
        /// "ab" + "cd" = "abcd", which undoes OneMoreStep for even lengths.
        /// </summary>
        private static string OneMoreStep2(string MyText)
        {
            string msg = string.Empty;

            string nText = "";

            try
            {
                int lStrLen = MyText.Length / 2;

                for (int i = 0; i < lStrLen; i++)
                {
                    nText = nText + MyText.Substring(2 * i, 1);
                }

                for (int i = 0; i < lStrLen; i++)
                {
                    nText = nText + MyText.Substring(2 * i + 1, 1);
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (msg.Length > 0)
            {
                msg = msg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return nText;
        }

        /// <summary>
        /// convert tag name(manual) to TID(auto), vice versa.
        /// </summary>
        /// <returns></returns>
        public static string ConvertFormu2(string sAction, Dictionary<string, string> dicTagName, ref DataTable rs, string sFormu, out string sOut)
        {
            // This value is returned to the caller. Empty means success, and sOut then holds the
            // converted formula; otherwise sOut stays "" and msg holds the error with the routine
            // name appended.
            string msg = "";

            short eTT;
            string soFormu;
            int lOpenPos, lClosePos;
            string sTagName, sTagIndex;

            string sFirst;

            string sSource = "";
            bool bExist;

            sOut = "";

            try
            {
                // to S2I, source is TagName, target is TID
                if (sAction.Equals("S2I", StringComparison.InvariantCultureIgnoreCase)) eTT = 1;
                // to I2S
                else eTT = 2;

                // A supplied dictionary takes precedence and serves both directions, keyed by the
                // bracket content. A missing key throws KeyNotFoundException, which ends up in
                // msg.
                if (dicTagName == null) bExist = false;
                else bExist = true;

                if (!bExist)
                {
                    // sSource names the column copied from the matching row: S2I looks up by
                    // TagName and returns TID, while the other direction looks up by TID and
                    // returns TagName.
                    if (eTT == 1) sSource = "TID";
                    else sSource = "TagName";
                }

                soFormu = sFormu;

                lOpenPos = lClosePos = 0;
                do
                {
                    lOpenPos = soFormu.IndexOf('[');
                    lClosePos = soFormu.IndexOf(']');

                    if ((lOpenPos >= 0) && (lClosePos >= 0))
                    {
                        sTagName = soFormu.Substring(lOpenPos + 1, lClosePos - lOpenPos - 1);
                        // Spaces inside the brackets are trimmed, so "[ A ]" looks up "A".
                        sTagName = sTagName.Trim();

                        if (bExist)
                        {
                            sTagIndex = dicTagName[sTagName].ToString();
                        }
                        else if (eTT == 1)
                        {
                            // Single quotes are doubled so that a name containing ' stays a valid
                            // DataTable.Select string literal; only the first matching row is
                            // used.
                            DataRow[] rows = rs.Select("TagName = '" + sTagName.Replace("'", "''") + "'");
                            if (rows.GetLength(0) == 0)
                            {
                                msg = string.Format(AOLLocalization.Properties.Resources.TagDoesNotExist, sTagName);
                                break;
                            }

                            sTagIndex = rows[0][sSource].ToString();

                            rows = null;
                        }
                        else
                        {
                            DataRow[] rows = rs.Select("TID = '" + sTagName.Replace("'", "''") + "'");    // row.Tid = 786432
                            if (rows.GetLength(0) == 0)
                            {
                                msg = string.Format(AOLLocalization.Properties.Resources.TagIDDoesNotExist, sTagName);
                                break;
                            }

                            sTagIndex = rows[0][sSource].ToString();

                            rows = null;
                        }

                        sTagIndex = "¶" + sTagIndex.Trim() + "\u0095";
                        // for [CoTa33.PV]
                        soFormu = soFormu.Substring(0, lOpenPos) + sTagIndex + soFormu.Substring(lClosePos + 1);
                    }
                    else
                    {
                        // A ']' with no '[' left, or a '[' with no ']' left, stops the loop with
                        // an error. When neither is left, the while test ends the loop normally.
                        if ((lOpenPos < 0) && (lClosePos >= 0))
                        {
                            msg = string.Format(AOLLocalization.Properties.Resources.SquareBracketsNotInPair);
                            break;
                        }
                        else if ((lOpenPos >= 0) && (lClosePos < 0))
                        {
                            msg = string.Format(AOLLocalization.Properties.Resources.SquareBracketsNotInPair);
                            break;
                        }
                    }

                } while (lOpenPos >= 0);

                if (msg.Length == 0)
                {
                    sFirst = soFormu.Replace('¶', '[');
                    sOut = sFirst.Replace('\u0095', ']');
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (msg.Length > 0)
            {
                msg = msg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return msg;
        }
        #endregion
    }
}
