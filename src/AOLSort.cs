/*
 * Sorting, duplicate-check and binary-search helpers that report failure through a returned string
 * rather than by throwing: an empty string means success, and otherwise the text holds an
 * exception message and stack trace, or a localized message, followed by a "Routine=" line naming
 * the method. Five Shell sort variants order a key array ascending and move a parallel int index
 * array in step, so callers can recover each key's original position. The duplicate checks, the
 * length sort and the key-based string sort build key and index arrays, call those sorts, then
 * read the permuted indices. The four binary searches expect an ascending list and return, through
 * an out index, an exact match or the element just before or after the value.
 */
using AOLLocalization;
using System;
using System.Reflection;
using System.Collections.Generic;

namespace WelraRel
{
    /// <summary>
    /// All members are static and share no state, so calls do not depend on each other or on call
    /// order.
    /// </summary>
    public class AOLSort
    {
        /// <summary>
        /// Sorts arrDouble ascending in place and applies every move to arrIndex as well, so
        /// arrIndex needs at least as many elements as arrDouble. Callers usually preset arrIndex
        /// to 0..n-1, so afterwards arrIndex[k] is the original position of the k-th smallest
        /// value. Shell sort is not stable, so equal values may end up with their indices in any
        /// order. A null array or a short index array throws, and the exception is caught and
        /// returned as text.
        /// </summary>
        public static string ShellSortDoubles( ref double[] arrDouble, ref int[] arrIndex)
        {
            string rtrn = "";
            try
            {
                int start = 0;
                // For an empty array last is -1: the gap loop below stops at 1, the next pass has
                // gap 0 and runs no iterations, and the method returns "".
                int last = arrDouble.Length - 1;
                int j;

                // Builds the gap sequence 1, 4, 13, 40, ... until the gap exceeds last; for 10
                // elements (last = 9) it stops at 13, so the passes use gaps 4, 1 and then 0.
                int n = start;
                do
                {
                    n = 3 * n + 1;
                }
                while (n <= last);

                do
                {
                    // Each pass first divides the gap by 3. In the gap-0 pass every element is
                    // compared with itself, so nothing moves, and after it n equals start and the
                    // loop ends.
                    n = n / 3;
                    for (int i = n + start; i <= last; i++)
                    {
                        double pivot = arrDouble[i];
                        int index = arrIndex[i];
                        j = i;
                        // Gapped insertion: entries n apart that are greater than the pivot shift
                        // up by n, with their indices, until a smaller or equal entry is reached.
                        // A comparison involving NaN is false, so a NaN never causes a shift.
                        while (arrDouble[j - n] > pivot)
                        {
                            arrDouble[j] = arrDouble[j - n];
                            arrIndex[j] = arrIndex[j - n];
                            j = j - n;
                            // j started at i >= n and drops by n each step; once j < n, j - n
                            // would be negative, so the scan must stop here.
                            if (j < n) break;
                        }
                        arrDouble[j] = pivot;
                        arrIndex[j] = index;
                    }
                }
                while (n != start);
            }
            catch (Exception exc)
            {
                // Any failure, such as a null array or an index array shorter than the key array,
                // becomes message plus stack trace instead of propagating.
                rtrn = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (rtrn.Length > 0)
            {
                // The suffix is added only when something failed, so an empty return still means
                // success. MethodBase.ToString() yields the full signature, which tells the
                // overloads apart.
                rtrn += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return rtrn;
        }

        /// <summary>
        /// Same gapped insertion sort as ShellSortDoubles, with the order decided by string.Compare
        /// under xCompareOption. With an ignore-case option "a" and "A" compare equal, so neither
        /// moves past the other within a pass.
        /// </summary>
        public static string ShellSortStrings( ref string[] arrStr, ref int[] arrIndex, StringComparison xCompareOption)
        {
            string rtrn = "";
            try
            {
                int start = 0;
                int last = arrStr.Length - 1;
                int j;

                int n = start;
                do
                {
                    n = 3 * n + 1;
                }
                while (n <= last);

                do
                {
                    n = n / 3;
                    for (int i = n + start; i <= last; i++)
                    {
                        string pivot = arrStr[i];
                        int index = arrIndex[i];
                        j = i;
                        while (string.Compare(arrStr[j - n], pivot, xCompareOption) > 0)
                        {
                            arrStr[j] = arrStr[j - n];
                            arrIndex[j] = arrIndex[j - n];
                            j = j - n;
                            if (j < n) break;
                        }
                        arrStr[j] = pivot;
                        arrIndex[j] = index;
                    }
                }
                while (n != start);
            }
            catch (Exception exc)
            {
                rtrn = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (rtrn.Length > 0)
            {
                rtrn += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return rtrn;
        }

        /// <summary>
        /// Same algorithm as ShellSortDoubles for int keys. SortStringListByLengthInDescOrder
        /// relies on it to order lengths.
        /// </summary>
        public static string ShellSortInts( ref int[] arrInt, ref int[] arrIndex)
        {
            string rtrn = "";
            try
            {
                int start = 0;
                int last = arrInt.Length - 1;
                int j;

                int n = start;
                do
                {
                    n = 3 * n + 1;
                }
                while (n <= last);

                do
                {
                    n = n / 3;
                    for (int i = n + start; i <= last; i++)
                    {
                        int pivot = arrInt[i];
                        int index = arrIndex[i];
                        j = i;
                        while (arrInt[j - n] > pivot)
                        {
                            arrInt[j] = arrInt[j - n];
                            arrIndex[j] = arrIndex[j - n];
                            j = j - n;
                            if (j < n) break;
                        }
                        arrInt[j] = pivot;
                        arrIndex[j] = index;
                    }
                }
                while (n != start);
            }
            catch (Exception exc)
            {
                rtrn = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (rtrn.Length > 0)
            {
                rtrn += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return rtrn;
        }

        /// <summary>
        /// Same algorithm for short keys. SortStringListByIntList relies on it to reorder strings
        /// by their Int16 keys.
        /// </summary>
        public static string ShellSortShorts( ref short[] arrInteger, ref int[] arrIndex)
        {
            string rtrn = "";
            try
            {
                int start = 0;
                int last = arrInteger.Length - 1;
                int j;

                int n = start;
                do
                {
                    n = 3 * n + 1;
                }
                while (n <= last);

                do
                {
                    n = n / 3;
                    for (int i = n + start; i <= last; i++)
                    {
                        short pivot = arrInteger[i];
                        int index = arrIndex[i];
                        j = i;
                        while (arrInteger[j - n] > pivot)
                        {
                            arrInteger[j] = arrInteger[j - n];
                            arrIndex[j] = arrIndex[j - n];
                            j = j - n;
                            if (j < n) break;
                        }
                        arrInteger[j] = pivot;
                        arrIndex[j] = index;
                    }
                }
                while (n != start);
            }
            catch (Exception exc)
            {
                rtrn = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (rtrn.Length > 0)
            {
                rtrn += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return rtrn;
        }

        /// <summary>
        /// Same algorithm for float keys. As with doubles, a NaN never triggers a shift.
        /// </summary>
        public static string ShellSortSingles( ref float[] arrSingle, ref int[] arrIndex)
        {
            string rtrn = "";
            try
            {
                int start = 0;
                int last = arrSingle.Length - 1;
                int j;

                int n = start;
                do
                {
                    n = 3 * n + 1;
                }
                while (n <= last);

                do
                {
                    n = n / 3;
                    for (int i = n + start; i <= last; i++)
                    {
                        float pivot = arrSingle[i];
                        int index = arrIndex[i];
                        j = i;
                        while (arrSingle[j - n] > pivot)
                        {
                            arrSingle[j] = arrSingle[j - n];
                            arrIndex[j] = arrIndex[j - n];
                            j = j - n;
                            if (j < n) break;
                        }
                        arrSingle[j] = pivot;
                        arrIndex[j] = index;
                    }
                }
                while (n != start);
            }
            catch (Exception exc)
            {
                rtrn = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (rtrn.Length > 0)
            {
                rtrn += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return rtrn;
        }

        /// <summary>
        /// Returns "" when no two elements are equal ignoring case, or a localized
        /// ElementIsRedundant message naming the first duplicate found in sorted order. Example:
        /// {"a", "B", "A"} becomes {"A", "B", "A"}, which sorts to {"A", "A", "B"}. The first
        /// adjacent pair matches, so the message names "A". A null element makes ToUpper throw, and
        /// that failure is returned as text.
        /// </summary>
        public static string CheckRedundantEntry(string[] arr)
        {
            string rtrn = "";
            try
            {
                int iCt = arr.Length;
                // An empty array has nothing to compare, so it returns "" at once.
                if (iCt == 0) return rtrn;
                string[] arrU = new string[iCt];
                int[] arrIdx = new int[iCt];
                for (int i = 0; i < iCt; i++)
                {
                    // The index array is filled only because ShellSortStrings needs a parallel
                    // array. The duplicate check reads just the sorted keys.
                    arrIdx[i] = i;
                    arrU[i] = arr[i].ToUpper();
                }
                // If the sort fails, its text already ends in a Routine line, and the suffix below
                // adds a second one for this method.
                rtrn = AOLSort.ShellSortStrings(ref arrU, ref arrIdx, StringComparison.InvariantCultureIgnoreCase);
                if (rtrn.Length == 0)
                {
                    // After sorting, equal strings sit next to each other, so checking each
                    // adjacent pair finds a duplicate whenever one exists.
                    for (int i = 0; i < iCt - 1; i++)
                    {
                        if (arrU[i].Equals(arrU[i + 1], StringComparison.InvariantCultureIgnoreCase))
                        {
                            rtrn = string.Format(AOLLocalization.Properties.Resources.ElementIsRedundant, arrU[i]);
                            break;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                rtrn = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (rtrn.Length > 0)
            {
                rtrn += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return rtrn;
        }

        /// <summary>
        /// List variant: trims and upper-cases each entry, so " a" and "A " count as duplicates.
        /// Lists of zero or one entry return "" at once. A null list or null element throws, and
        /// that failure is returned as text.
        /// </summary>
        public static string CheckRedundantEntry(List<string> lstStr)
        {
            string rtrn = "";
            List<string> lstU = null;

            try
            {
                if (lstStr.Count <= 1) return rtrn;

                lstU = new List<string>();
                for (int i = 0; i < lstStr.Count; i++)
                {
                    lstU.Add(lstStr[i].Trim().ToUpper());
                }
                // List.Sort uses the default string comparer; the following adjacent-pair check
                // relies on identical strings ending up next to each other.
                lstU.Sort();
                for (int i = 0; i < lstU.Count - 1; i++)
                {
                    if (lstU[i].Equals(lstU[i + 1], StringComparison.InvariantCulture))
                    {
                        rtrn = string.Format(AOLLocalization.Properties.Resources.ElementIsRedundant, lstU[i]);
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                rtrn = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (rtrn.Length > 0)
            {
                rtrn += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return rtrn;
        }

        /// <summary>
        /// Expects lstValue in ascending order. Sets idx to the index of an exact match, or else of
        /// the largest element below fValue. idx stays -1 when fValue is below the first element or
        /// the search fails. An empty list throws at lstValue[0], which is caught, so idx stays -1
        /// and the error text is returned. All comparisons use exact float equality.
        /// </summary>
        public static string BSearchForMatchOrPrevious(float fValue, List<float> lstValue, out int idx)
        {
            int i1 = 0;
            int i2 = 0;
            int i3 = 0;

            float fCompareValue = 0;
            int ctr = 0;
            int iMaxCtr = 30000;
            string rtrn = "";
            idx = -1;
            try
            {
                int iCount = lstValue.Count;
                // Early exits for three special cases.
                if (fValue < lstValue[0]) return rtrn;

                if (fValue == lstValue[0])
                {
                    idx = 0;
                    return rtrn;
                }

                // Any value at or above the last element maps to the last index; a one-element
                // list is fully handled by these three checks.
                if (fValue >= lstValue[iCount - 1])
                {
                    idx = iCount - 1;
                    return rtrn;
                }

                // From here lstValue[i1] < fValue < lstValue[i3] holds, and each step keeps it by
                // moving one bound to the midpoint.
                i1 = 0;
                i3 = iCount - 1;

                ctr = 0;
                while (true)
                {
                    if (fValue == lstValue[i1])
                    {
                        idx = i1;
                        return rtrn;
                    }
                    ctr++;
                    // If the cap is exceeded, the loop breaks with a localized message and idx
                    // left at -1.
                    if (ctr > iMaxCtr)
                    {
                        rtrn = string.Format(AOLLocalization.Properties.Resources.MaximumNumberOfIterationsExceeded, iMaxCtr.ToString());
                        break;
                    }

                    // Once the bounds are adjacent, fValue lies strictly between them, so the
                    // lower bound is the previous element. Example: for {1, 3, 5, 7} and 4, the
                    // bounds go (0,3) to (1,3) to (1,2), and idx = 1, the index of 3.
                    if (i3 == (i1 + 1))
                    {
                        if (fValue == lstValue[i1])
                        {
                            idx = i1;
                            return rtrn;
                        }
                        if (fValue == lstValue[i3])
                        {
                            idx = i3;
                            return rtrn;
                        }
                        idx = i1;
                        return rtrn;
                    }

                    // Midpoint written as i1 + half the span; when i3 >= i1 + 2 it lies strictly
                    // inside, so the range always shrinks.
                    i2 = i1 + ((i3 - i1) / 2);
                    fCompareValue = lstValue[i2];
                    if (fValue == fCompareValue)
                    {
                        idx = i2;
                        return rtrn;
                    }
                    else if (fValue < fCompareValue)
                    {
                        i3 = i2;
                    }
                    else
                    {
                        i1 = i2;
                    }
                }
            }
            catch (Exception exc)
            {
                rtrn = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (rtrn != "")
            {
                rtrn += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return rtrn;
        }

        /// <summary>
        /// Mirror of the previous-match search: sets idx to an exact match or to the smallest
        /// element above fValue. A value at or below the first element gives 0, and a value above
        /// the last gives int.MaxValue rather than a valid index, so callers must check for it.
        /// </summary>
        public static string BSearchForMatchOrNext(float fValue, List<float> lstValue, out int idx)
        {
            int i1 = 0;
            int i2 = 0;
            int i3 = 0;

            float fCompareValue = 0;
            int ctr = 0;
            int iMaxCtr = 30000;
            string rtrn = "";
            idx = -1;
            try
            {
                int iCount = lstValue.Count;
                // Early exits for three special cases.
                if (fValue <= lstValue[0])
                {
                    idx = 0;
                    return rtrn;
                }

                if (fValue == lstValue[iCount - 1])
                {
                    idx = iCount - 1;
                    return rtrn;
                }

                if (fValue > lstValue[iCount - 1])
                {
                    idx = System.Int32.MaxValue;
                    return rtrn;
                }

                i1 = 0;
                i3 = iCount - 1;

                ctr = 0;
                while (true)
                {
                    if (fValue == lstValue[i3])
                    {
                        idx = i3;
                        return rtrn;
                    }
                    ctr++;
                    if (ctr > iMaxCtr)
                    {
                        rtrn = string.Format(AOLLocalization.Properties.Resources.MaximumNumberOfIterationsExceeded, iMaxCtr.ToString());
                        break;
                    }
                    // With adjacent bounds and no match, the upper bound is the next element. For
                    // {1, 3, 5, 7} and 4 this gives idx = 2, the index of 5.
                    if (i3 == (i1 + 1))
                    {
                        if (fValue == lstValue[i3])
                        {
                            idx = i3;
                            return rtrn;
                        }
                        if (fValue == lstValue[i1])
                        {
                            idx = i1;
                            return rtrn;
                        }
                        idx = i3;
                        return rtrn;
                    }

                    i2 = i1 + ((i3 - i1) / 2);
                    fCompareValue = lstValue[i2];
                    if (fValue == fCompareValue)
                    {
                        idx = i2;
                        return rtrn;
                    }
                    else if (fValue < fCompareValue)
                    {
                        i3 = i2;
                    }
                    else
                    {
                        i1 = i2;
                    }
                }
            }
            catch (Exception exc)
            {
                rtrn = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (rtrn != "")
            {
                rtrn += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return rtrn;
        }

        /// <summary>
        /// Same search as the float overload, keyed on each point's TimeStamp, which must be
        /// ascending. DateTime comparison uses ticks only and ignores Kind. An empty list throws at
        /// the first index access, which is caught, leaving idx at -1.
        /// </summary>
        public static string BSearchForMatchOrPrevious(DateTime dtIn, List<TagRawDataPoint> lstRawDataPoint, out int idx)
        {
            int i1 = 0;
            int i2 = 0;
            int i3 = 0;

            DateTime dtCompareValue = DateTime.MinValue;
            int ctr = 0;
            int iMaxCtr = 30000;
            string rtrn = "";
            idx = -1;
            try
            {
                int iCount = lstRawDataPoint.Count;
                // Early exits for three special cases.
                string s1 = lstRawDataPoint[0].TimeStamp.ToString(AOLTime.RawdataDTFormat);
                string s2 = lstRawDataPoint[iCount - 1].TimeStamp.ToString(AOLTime.RawdataDTFormat);
                string s3 = dtIn.ToString(AOLTime.RawdataDTFormat);

                // Before the first timestamp there is no previous point, so idx stays -1.
                if (dtIn < lstRawDataPoint[0].TimeStamp) return rtrn;

                if (dtIn == lstRawDataPoint[0].TimeStamp)
                {
                    idx = 0;
                    return rtrn;
                }

                if (dtIn >= lstRawDataPoint[iCount - 1].TimeStamp)
                {
                    idx = iCount - 1;
                    return rtrn;
                }

                i1 = 0;
                i3 = iCount - 1;

                ctr = 0;
                while (true)
                {
                    if (dtIn == lstRawDataPoint[i1].TimeStamp)
                    {
                        idx = i1;
                        return rtrn;
                    }
                    ctr++;
                    if (ctr > iMaxCtr)
                    {
                        rtrn = string.Format(AOLLocalization.Properties.Resources.MaximumNumberOfIterationsExceeded, iMaxCtr.ToString());
                        break;
                    }

                    // Adjacent bounds with no match: the earlier point is returned as the previous
                    // one.
                    if (i3 == (i1 + 1))
                    {
                        if (dtIn == lstRawDataPoint[i1].TimeStamp)
                        {
                            idx = i1;
                            return rtrn;
                        }
                        if (dtIn == lstRawDataPoint[i3].TimeStamp)
                        {
                            idx = i3;
                            return rtrn;
                        }
                        idx = i1;
                        return rtrn;
                    }

                    i2 = i1 + ((i3 - i1) / 2);
                    dtCompareValue = lstRawDataPoint[i2].TimeStamp;
                    if (dtIn == dtCompareValue)
                    {
                        idx = i2;
                        return rtrn;
                    }
                    else if (dtIn < dtCompareValue)
                    {
                        i3 = i2;
                    }
                    else
                    {
                        i1 = i2;
                    }
                }
            }
            catch (Exception exc)
            {
                rtrn = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (rtrn != "")
            {
                rtrn += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return rtrn;
        }

        /// <summary>
        /// Next-match search on TimeStamp. Unlike the float overload, a time before the first point
        /// leaves idx at -1 instead of 0. A time after the last point gives int.MaxValue, and an
        /// exact match on either end gives that end's index.
        /// </summary>
        public static string BSearchForMatchOrNext(DateTime dtIn, List<TagRawDataPoint> lstRawDataPoint, out int idx)
        {
            int i1 = 0;
            int i2 = 0;
            int i3 = 0;

            System.DateTime dtCompareValue = DateTime.MinValue;
            int ctr = 0;
            int iMaxCtr = 30000;
            string rtrn = "";
            idx = -1;
            try
            {
                int iCount = lstRawDataPoint.Count;
                // Early exits for three special cases.
                string s1 = lstRawDataPoint[0].TimeStamp.ToString(AOLTime.RawdataDTFormat);
                string s2 = lstRawDataPoint[iCount - 1].TimeStamp.ToString(AOLTime.RawdataDTFormat);
                string s3 = dtIn.ToString(AOLTime.RawdataDTFormat);

                if (dtIn < lstRawDataPoint[0].TimeStamp)
                {
                    return rtrn;
                }

                if (dtIn == lstRawDataPoint[0].TimeStamp)
                {
                    idx = 0;
                    return rtrn;
                }

                if (dtIn == lstRawDataPoint[iCount - 1].TimeStamp)
                {
                    idx = iCount - 1;
                    return rtrn;
                }

                if (dtIn > lstRawDataPoint[iCount - 1].TimeStamp)
                {
                    idx = int.MaxValue;
                    return rtrn;
                }

                i1 = 0;
                i3 = iCount - 1;

                ctr = 0;
                while (true)
                {
                    if (dtIn == lstRawDataPoint[i3].TimeStamp)
                    {
                        idx = i3;
                        return rtrn;
                    }
                    ctr++;
                    if (ctr > iMaxCtr)
                    {
                        rtrn = string.Format(AOLLocalization.Properties.Resources.MaximumNumberOfIterationsExceeded, iMaxCtr.ToString());
                        break;
                    }
                    // Adjacent bounds with no match: the later point is returned as the next one.
                    if (i3 == (i1 + 1))
                    {
                        if (dtIn == lstRawDataPoint[i3].TimeStamp)
                        {
                            idx = i3;
                            return rtrn;
                        }
                        if (dtIn == lstRawDataPoint[i1].TimeStamp)
                        {
                            idx = i1;
                            return rtrn;
                        }
                        idx = i3;
                        return rtrn;
                    }

                    i2 = i1 + ((i3 - i1) / 2);
                    dtCompareValue = lstRawDataPoint[i2].TimeStamp;
                    if (dtIn == dtCompareValue)
                    {
                        idx = i2;
                        return rtrn;
                    }
                    else if (dtIn < dtCompareValue)
                    {
                        i3 = i2;
                    }
                    else
                    {
                        i1 = i2;
                    }
                }
            }
            catch (Exception exc)
            {
                rtrn = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (rtrn != "")
            {
                rtrn += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return rtrn;
        }

        /// <summary>
        /// Returns in lstOut the strings of lstIn ordered from longest to shortest. Lengths are
        /// sorted ascending with their indices, and the indices are then read backwards. Example:
        /// {"ab", "abcd", "a"} gives lengths {2, 4, 1}, sorted {1, 2, 4} with indices {2, 0, 1}, so
        /// the output is "abcd", "ab", "a". Strings of equal length may come out in any order.
        /// </summary>
        public static string SortStringListByLengthInDescOrder(List<string> lstIn, out List<string> lstOut)
        {
            string rtrn = "";
            // lstOut is created before the try, so callers get an empty list, never null, when the
            // sort or input fails.
            lstOut = new List<string>();
            try
            {
                int[] arrIndex = new int[lstIn.Count];
                int[] arrLen = new int[lstIn.Count];
                for (int i = 0; i < lstIn.Count; i++)
                {
                    arrIndex[i] = i;
                    arrLen[i] = lstIn[i].Length;
                }
                rtrn = AOLSort.ShellSortInts(ref arrLen, ref arrIndex);
                if (rtrn == "")
                {
                    for (int i = arrIndex.Length - 1; i >= 0; i--)
                    {
                        lstOut.Add(lstIn[arrIndex[i]]);
                    }
                }
            }
            catch (Exception exc)
            {
                rtrn = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (rtrn != "")
            {
                rtrn += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return rtrn;
        }

        /// <summary>
        /// Reorders the first lstInt.Count entries of lstString in place so they follow ascending
        /// Int16 keys from lstInt. Example: keys {3, 1, 2} with {"c", "a", "b"} sort to indices {1,
        /// 2, 0}, giving {"a", "b", "c"}. Entries beyond lstInt.Count stay where they are. A
        /// shorter lstString throws while copying, before any entry is changed.
        /// </summary>
        public static string SortStringListByIntList(List<Int16> lstInt, ref List<string> lstString)
        {
            string rtrn = "";
            try
            {
                int iCt = lstInt.Count;
                int[] arrIdx = new int[iCt];
                Int16[] arrInt = new Int16[iCt];
                // A copy is needed because writing lstString[i] while reading lstString[arrIdx[i]]
                // from the same list would overwrite entries still to be read.
                List<string> lstStrTemp = new List<string>();
                for (int i = 0; i < iCt; i++)
                {
                    arrIdx[i] = i;
                    arrInt[i] = lstInt[i];
                    lstStrTemp.Add(lstString[i]);
                }
                rtrn = AOLSort.ShellSortShorts(ref arrInt, ref arrIdx);
                // lstString is modified only after a successful sort, so on failure it keeps its
                // original order.
                if (rtrn == "")
                {
                    for (int i = 0; i < iCt; i++)
                    {
                        lstString[i] = lstStrTemp[arrIdx[i]];
                    }
                }
            }
            catch (Exception exc)
            {
                rtrn = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (rtrn != "")
            {
                rtrn += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return rtrn;
        }
    }
}
