/*
 * Static helpers that join arrays and lists into delimited text, copy, fill or clear collections,
 * and flatten a parent/child name list into full names. Most methods share one pattern. The work
 * runs inside try; a failed validation stores a localized message and jumps to the EndRoutine
 * label; a caught exception stores its message and stack trace. A non-empty message then gets the
 * routine name appended and is returned, and an empty string means success. Results come back
 * through ref or out parameters, so callers check the returned string before using them. The Null*
 * helpers, InitLongArray and the two-argument ArrayToString do not follow this convention.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Linq;

namespace WelraRel
{
    public class ArrayUtils
    {
        /// <summary>
        /// Joins arrIn[iStart..iStop], both ends inclusive, with sDelimiter into sOut. For example,
        /// {"a","b","c","d"} with 1, 2 and "," gives "b,c". sOut is cleared first, so it is empty
        /// after any error.
        /// </summary>
        public static string ArrayToString(string[] arrIn, int iStart, int iStop, string sDelimiter, ref string sOut)
        {
            string Message = "";

            try
            {
                sOut = "";
                // The checks run in this order, so a range that is both reversed and out of bounds
                // reports the reversal. A null arrIn passes the first two checks and throws on
                // arrIn.Length, and that exception's message is what comes back.
                if (iStart > iStop)
                {
                    Message = String.Format(AOLLocalization.Properties.Resources.IStartCannotBeGreaterThanIStop, iStart.ToString(), iStop.ToString());
                    goto EndRoutine;
                }
                if (iStart < 0)
                {
                    Message = String.Format(AOLLocalization.Properties.Resources.IStartIsLessThan0, iStart.ToString());
                    goto EndRoutine;
                }
                if (iStop >= arrIn.Length)
                {
                    Message = String.Format(AOLLocalization.Properties.Resources.IStopIsGreaterThanOrEqualToTheLengthOfArrIn, iStop.ToString(), arrIn.Length);
                    goto EndRoutine;
                }
                // The range is inclusive, so the slice length is iStop - iStart + 1, and iStart ==
                // iStop copies one element.
                string[] arrOut = new string[iStop - iStart + 1];
                int iOut = 0;
                for (int i = iStart; i <= iStop; i++)
                {
                    arrOut[iOut] = arrIn[i];
                    iOut++;
                }
                sOut = String.Join(sDelimiter, arrOut);
            }
            catch (Exception exc)
            {
                Message = exc.Message + "\r\n" + exc.StackTrace;
            }
        // Both the validation jumps and the normal path end here. The appended routine name shows
        // which method produced the message.
        EndRoutine:
            if (Message != "")
            {
                Message = Message + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return Message;
        }

        /// <summary>
        /// Same checks and slicing as the string overload. Each double goes through ToString(),
        /// which formats with the current culture's decimal separator.
        /// </summary>
        public static string ArrayToString(double[] arrIn, int iStart, int iStop, string sDelimiter, ref string sOut)
        {
            string Message = "";
            try
            {
                sOut = "";
                if (iStart > iStop)
                {
                    Message = String.Format(AOLLocalization.Properties.Resources.IStartCannotBeGreaterThanIStop, iStart.ToString(), iStop.ToString());
                    goto EndRoutine;
                }
                if (iStart < 0)
                {
                    Message = String.Format(AOLLocalization.Properties.Resources.IStartIsLessThan0, iStart.ToString());
                    goto EndRoutine;
                }
                if (iStop >= arrIn.Length)
                {
                    Message = String.Format(AOLLocalization.Properties.Resources.IStopIsGreaterThanOrEqualToTheLengthOfArrIn, iStop.ToString(), arrIn.Length);
                    goto EndRoutine;
                }
                string[] sOut1 = new string[iStop - iStart + 1];
                int iOut = 0;
                for (int i = iStart; i <= iStop; i++)
                {
                    sOut1[iOut] = arrIn[i].ToString();
                    iOut++;
                }
                sOut = String.Join(sDelimiter, sOut1);
            }
            catch (Exception exc)
            {
                Message = exc.Message + "\r\n" + exc.StackTrace;
            }
        EndRoutine:
            if (Message != "")
            {
                Message = Message + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return Message;
        }

        /// <summary>
        /// Unlike the other overloads, this one returns the joined text and not a message. A null
        /// arrIn gives "". An error from the inner call is kept only in Message, so the caller
        /// receives "" both for an error and for an empty result.
        /// </summary>
        public static string ArrayToString(double[] arrIn, string sDelimiter)
        {
            string Message = "";
            string sOut = "";
            try
            {
                sOut = "";
                if (arrIn == null)
                {
                    goto EndRoutine;
                }
                // An empty array passes iStop = -1, which fails the iStart > iStop check inside,
                // so sOut stays "".
                Message = ArrayToString(arrIn, 0, arrIn.Length - 1, sDelimiter, ref sOut);
            }
            catch (Exception exc)
            {
                Message = exc.Message + "\r\n" + exc.StackTrace;
            }
        EndRoutine:
            if (Message != "")
            {
                Message = Message + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sOut;
        }

        /// <summary>
        /// Joins each element's ToString() with sDelimiter. A null list is reported as an error. An
        /// empty list is a success with sOut "". A null element throws inside the loop and is
        /// returned as the caught message.
        /// </summary>
        public static string ArrayListToString(ArrayList arrList, string sDelimiter, ref string sOut)
        {
            string Message = "";
            try
            {
                sOut = "";
                if (arrList == null)
                {
                    Message = AOLLocalization.Properties.Resources.InputArrayListIsNull;
                    goto EndRoutine;
                }
                int iCount = arrList.Count;
                if (iCount == 0)
                {
                    goto EndRoutine;
                }
                string[] sArr = new string[iCount];

                for (int i = 0; i < iCount; i++)
                {
                    sArr[i] = arrList[i].ToString();
                }
                sOut = String.Join(sDelimiter, sArr);
            }
            catch (Exception exc)
            {
                Message = exc.Message + "\r\n" + exc.StackTrace;
            }
        EndRoutine:
            if (Message != "")
            {
                Message = Message + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return Message;
        }

        /// <summary>
        /// Overwrites every element with dIn in place. A null array counts as nothing to do and
        /// returns success.
        /// </summary>
        public static string ResetArray(double dIn, ref double[] arrDouble)
        {
            string Message = "";
            try
            {
                if (arrDouble == null)
                {
                    goto EndRoutine;
                }
                for (int i = 0; i < arrDouble.Length; i++)
                {
                    arrDouble[i] = dIn;
                }
            }
            catch (Exception exc)
            {
                Message = exc.Message + "\r\n" + exc.StackTrace;
            }
        EndRoutine:
            if (Message.Length > 0)
            {
                Message = Message + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return Message;
        }

        /// <summary>
        /// Replaces the list's content with arrIn's elements in order. For a null or empty arrIn
        /// the list is cleared and set to null, not left empty, so callers must expect a null list
        /// afterwards. An existing list is cleared and reused, so other holders of the same list
        /// see the new content.
        /// </summary>
        public static string CopyStringArrayToStringList(string[] arrIn, ref List<string> lstString)
        {
            string Message = "";
            try
            {
                if (arrIn == null)
                {
                    NullAStringList(ref lstString);
                    goto EndRoutine;
                }
                if (arrIn.Length == 0)
                {
                    NullAStringList(ref lstString);
                    goto EndRoutine;
                }
                if (lstString == null)
                {
                    lstString = new List<string>();
                }
                else
                {
                    lstString.Clear();
                }
                for (int i = 0; i < arrIn.Length; i++)
                {
                    lstString.Add(arrIn[i]);
                }
            }
            catch (Exception exc)
            {
                Message = exc.Message + "\r\n" + exc.StackTrace;
            }
        EndRoutine:
            if (Message.Length > 0)
            {
                Message = Message + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return Message;
        }

        /// <summary>
        /// Copies into a newly allocated array. A null arrSrc throws on Length; arrDes then stays
        /// null and the message is returned.
        /// </summary>
        public static string CopyIntArray(int[] arrSrc, out int[] arrDes)
        {
            string Message = "";
            arrDes = null;
            try
            {
                arrDes = new int[arrSrc.Length];
                arrSrc.CopyTo(arrDes, 0);
            }
            catch (Exception exc)
            {
                Message = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (Message.Length > 0)
            {
                Message = Message + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return Message;
        }

        /// <summary>
        /// Shallow copy: a new array holding the same string references. A null arrSrc leaves
        /// arrDes null and returns the error message.
        /// </summary>
        public static string CopyStringArray(string[] arrSrc, out string[] arrDes)
        {
            string Message = "";
            arrDes = null;
            try
            {
                arrDes = new string[arrSrc.Length];
                arrSrc.CopyTo(arrDes, 0);
            }
            catch (Exception exc)
            {
                Message = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (Message.Length > 0)
            {
                Message = Message + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return Message;
        }

        /// <summary>
        /// Clears the list before dropping the caller's reference, so any other variable that
        /// shares the list also sees it emptied.
        /// </summary>
        public static void NullAStringList(ref List<string> lstString)
        {
            if (lstString != null)
            {
                lstString.Clear();
                lstString = null;
            }
        }

        /// <summary>
        /// Same clear-then-null behaviour as NullAStringList, for int lists.
        /// </summary>
        public static void NullAIntList(ref List<int> lstInt)
        {
            if (lstInt != null)
            {
                lstInt.Clear();
                lstInt = null;
            }
        }

        /// <summary>
        /// Same clear-then-null behaviour, for string-to-string dictionaries; other holders see an
        /// empty dictionary.
        /// </summary>
        public static void NullAStringStringDictionary(ref Dictionary<string, string> dicStringString)
        {
            if (dicStringString != null)
            {
                dicStringString.Clear();
                dicStringString = null;
            }
        }

        /// <summary>
        /// Fills in place. There is no try block, so a null array throws NullReferenceException
        /// straight to the caller.
        /// </summary>
        public static void InitLongArray(long[] arrInt, long iVal)
        {
            for (int i = 0; i < arrInt.Length; i++)
            {
                arrInt[i] = iVal;
            }
        }

        /// <summary>
        /// Turns parallel ID, parent ID and name arrays into full delimited names and then keeps
        /// only the rows whose name matches sNameFilter. All three arrays must be at least
        /// arrID.Length long, or the index error is returned as the message. arrName's elements are
        /// modified in place before the ref parameters are reassigned to new, filtered arrays, or
        /// to null when nothing matches.
        /// </summary>
        public static string StagerParent(string sDelimiter, string sNameFilter, ref int[] arrID, ref int[] arrParentID, ref string[] arrName, out int nItem)
        {
            string Message = "";
            string sPattern;
            List<int> lstID = new List<int>();
            List<int> lstParentID = new List<int>();
            List<string> lstName = new List<string>();
            nItem = 0;

            try
            {
                // StringUtils.FilterToPattern turns the filter into the regular expression used in
                // the second pass; if it fails, the method returns before touching the arrays.
                Message = StringUtils.FilterToPattern(sNameFilter, out sPattern);
                if (Message.Length > 0)
                {
                    goto EndRoutine;
                }
                bool bChanged;
                // First pass: each named row prefixes its name to every later row whose parent ID
                // equals its ID, then blanks itself if it had a child. Because children are
                // searched only after i, prefixes carry down when parents come first. For rows
                // (1,0,"V14A"), (2,1,"9"), (3,2,"8") with ".", row 2 becomes "V14A.9" and row 3
                // "V14A.9.8", rows 1 and 2 become "", and only the leaf keeps a name. A child
                // listed before its parent is not prefixed.
                for (int i = 0; i < arrID.Length; i++)
                {
                    bChanged = false;
                    if (arrName[i].Length > 0)
                    {
                        for (int j = i + 1; j < arrID.Length; j++)
                        {
                            if (arrParentID[j] == arrID[i])
                            {
                                bChanged = true;
                                arrName[j] = arrName[i] + sDelimiter + arrName[j];
                            }
                        }
                        if (bChanged)
                        {
                            arrName[i] = "";
                        }
                    }
                }
                for (int i = 0; i < arrID.Length; i++)
                {
                    if (arrName[i].Length == 0)
                    {
                        continue; // This row name is stagered by its parent (eg, V14A.9.8 is stagered by V14A.9 who is the parent of V14A.9.8)
                    }
                    // Second pass: among rows whose name is still non-empty, those matching the
                    // pattern case-insensitively are collected in their original order.
                    if (System.Text.RegularExpressions.Regex.IsMatch(arrName[i], sPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                    {
                        lstName.Add(arrName[i]);
                        lstID.Add(arrID[i]);
                        lstParentID.Add(arrParentID[i]);
                    }
                }
                // The caller's arrays are replaced here. They stay null when no row matched, so
                // callers must check for null, not for zero length.
                arrID = null;
                arrParentID = null;
                arrName = null;
                if (lstID.Count > 0)
                {
                    arrID = lstID.ToArray();
                    arrParentID = lstParentID.ToArray();
                    arrName = lstName.ToArray();
                }
            }
            catch (Exception exc)
            {
                Message = exc.Message + "\r\n" + exc.StackTrace;
            }

        EndRoutine:
            NullAIntList(ref lstID);
            NullAIntList(ref lstParentID);
            NullAStringList(ref lstName);
            if (Message.Length > 0)
            {
                Message = Message + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return Message;
        }

        /// <summary>
        /// Maps each element's upper-case form to the element itself, e.g. "abc" gets the key
        /// "ABC". A null arrIn gives a null dic and success. Two elements that are equal ignoring
        /// case, or a null element, throw inside the loop; the error is returned and dic keeps the
        /// entries added before it.
        /// </summary>
        public static string Array2Dictionary(string[] arrIn, out Dictionary<string, string> dic)
        {
            string Message = "";

            dic = null;
            try
            {
                if (arrIn == null)
                {
                    goto EndRoutine;
                }
                dic = new Dictionary<string, string>();
                for (int i = 0; i < arrIn.Length; i++)
                {
                    dic.Add(arrIn[i].ToUpper(), arrIn[i]);
                }
            }
            catch (Exception exc)
            {
                Message = exc.Message + "\r\n" + exc.StackTrace;
            }
        EndRoutine:
            if (Message.Length > 0)
            {
                Message = Message + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return Message;
        }

        /// <summary>
        /// Builds a new array of nLength zeros and copies only positions iStart..iStop from arrIn
        /// to the same indexes. For example, arrIn {5,6,7,8} with nLength 3, iStart 1 and iStop 2
        /// gives {0,6,7}.
        /// </summary>
        public static string CreateCopyArray(Int16[] arrIn, int nLength, int iStart, int iStop, out Int16[] arrOut)
        {
            string Message = "";
            arrOut = null;
            try
            {
                if (arrIn == null)
                {
                    Message = AOLLocalization.Properties.Resources.TheInputArrayIsNull;
                    goto EndRoutine;
                }
                if (arrIn.Length == 0)
                {
                    Message = AOLLocalization.Properties.Resources.TheInputArrayHasNoElement;
                    goto EndRoutine;
                }
                if (nLength > arrIn.Length)
                {
                    Message = AOLLocalization.Properties.Resources.TheRequestedLengthOfTheOutputArrayIsGreaterThanTheLengthOfTheInputArray;
                    goto EndRoutine;
                }
                // Bounds are checked against nLength, not arrIn.Length. Because nLength <=
                // arrIn.Length was checked first, any index valid for arrOut is also valid for
                // arrIn. A negative iStart passes these checks, throws in the loop, and comes back
                // as the caught message.
                if (iStart >= nLength)
                {
                    Message = AOLLocalization.Properties.Resources.StartPositionIsGreaterThanTheRequestedLengthOfTheOutputArray;
                    goto EndRoutine;
                }
                if (iStop >= nLength)
                {
                    Message = AOLLocalization.Properties.Resources.StopPositionIsGreaterThanTheRequestedLengthOfTheOutputArray;
                    goto EndRoutine;
                }
                if (iStart > iStop)
                {
                    Message = AOLLocalization.Properties.Resources.StartPositionIsGreaterThanTheStopPosition;
                    goto EndRoutine;
                }
                arrOut = new Int16[nLength];
                for (int i = iStart; i <= iStop; i++)
                {
                    arrOut[i] = arrIn[i];
                }
            }
            catch (Exception exc)
            {
                Message = exc.Message + "\r\n" + exc.StackTrace;
            }
            EndRoutine:
            if (Message.Length > 0)
            {
                Message = Message + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return Message;
        }

        /// <summary>
        /// Reports whether all values are equal after trimming and upper-casing, with null or empty
        /// counted as "". A null list or one with fewer than two entries counts as identical.
        /// </summary>
        public static string ArrayContainsIdenticalElements(List<string> lstValue, out bool bIdentical)
        {
            string Message = "";
            bIdentical = false;
            try
            {
                if (lstValue == null)
                {
                    bIdentical = true;
                    goto EndRoutine;
                }
                if (lstValue.Count <= 1)
                {
                    bIdentical = true;
                    goto EndRoutine;
                }
                List<string> lstValueTemp = new List<string>();
                foreach (string sVal in lstValue)
                {
                    if (string.IsNullOrEmpty(sVal))
                    {
                        lstValueTemp.Add("");
                        continue;
                    }
                    lstValueTemp.Add(sVal.Trim().ToUpper());
                }
                // After sorting, the first and last entries are equal only if every entry is. For
                // example, " a", "A" and "a " all become "A", so the result is true.
                lstValueTemp.Sort();
                bIdentical = String.Compare(lstValueTemp[0], lstValueTemp[lstValueTemp.Count - 1]) == 0;
            }
            catch (Exception exc)
            {
                Message = exc.Message + "\r\n" + exc.StackTrace;
            }
        EndRoutine:
            if (Message != "")
            {
                Message = Message + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return Message;
        }

        /// <summary>
        /// Makes sure a per-data-source dictionary exists under sDataSourceU, used exactly as
        /// passed without upper-casing. It then adds a TagPDIO under the upper-cased tag name
        /// unless that key is already present, so the first entry for a tag is kept. The caller's
        /// dictionary is changed in place.
        /// </summary>
        public static string AddTagNameToDicDSNameUTagNameList(string sDataSourceU, string sTagName, TagDataType iAOLDataType, 
                                                               Dictionary<string, Dictionary<string, TagPDIO>> dicDSNameUTagNameUTagPDIO)
        {
            string Message = "";
            try
            {
                TagPDIO TagIO;
                string sTagNameU = sTagName.ToUpper();
                if (!dicDSNameUTagNameUTagPDIO.ContainsKey(sDataSourceU))
                {
                    dicDSNameUTagNameUTagPDIO.Add(sDataSourceU, new Dictionary<string, TagPDIO>());
                }
                TagIO = new TagPDIO(sTagName, iAOLDataType);
                if (!dicDSNameUTagNameUTagPDIO[sDataSourceU].ContainsKey(sTagNameU))
                {
                    dicDSNameUTagNameUTagPDIO[sDataSourceU].Add(sTagNameU, TagIO);
                }
            }
            catch (Exception exc)
            {
                Message = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (Message != "")
            {
                Message = Message + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return Message;
        }

        /// <summary>
        /// Builds one line per value, as the index, a tab and the value, joined by CRLF with no
        /// trailing newline. For example, {1.5, 2} gives "0\t1.5\r\n1\t2". Values are formatted
        /// with the current culture. A null list throws and comes back as the message.
        /// </summary>
        public static string FloatListToFilecontent(List<float> lstFloat, out string sFilecontent)
        {
            string Message = "";
            List<string> sList = new List<string>();
            sFilecontent = "";
            try
            {
                for (int i = 0; i < lstFloat.Count; i++)
                {
                    sList.Add(i.ToString() + "\t" + lstFloat[i].ToString());
                }
                sFilecontent = string.Join("\r\n", sList);
            }
            catch (Exception exc)
            {
                Message = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (Message != "")
            {
                Message = Message + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return Message;
        }
    }
}
