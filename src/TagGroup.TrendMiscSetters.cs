/*
 * Copies one tag property at a time from DataTable rows onto the Tag objects this group holds in
 * dicTag, with one setter per property and all of them built the same way. Each setter walks the
 * rows in order, turns the integer TID column into the string key dicTag uses, and writes the
 * property column into the tag's TheValue along with the matching "UserEntered" column into
 * IsUserEntered. Failures come back as a returned string rather than an exception: an empty string
 * means every row was applied, and anything else is a message followed by the routine's name. Rows
 * handled before a failure keep their new values, because nothing is rolled back.
 */
using System.Data;
using System;
using Microsoft.VisualBasic;
using AOLLocalization;
using System.Dynamic;

namespace WelraRel
{
	public partial class TagGroup : GroupWithOrder, IProjectDataRecordGroup
	{
        /// <summary>
        /// Sets ParamDefaultCharValue on each listed tag. For example, with rows for TID 5 and TID
        /// 9 where only "5" is in dicTag, tag 5 is updated, the loop stops at 9, and the result is
        /// "Tag ID(9) not recognized." plus the routine line.
        /// </summary>
        public string SetTagParamDefaultCharValue(DataTable rs)
        {
            // The empty string is the success value that the check after the try block tests for,
            // so it has to start empty.
            string functionReturnValue = "";
            try
            {
                foreach (DataRow r in rs.Rows)
                {
                    // The unboxing cast only works if the TID column holds an Int32. A DBNull,
                    // long or decimal value throws InvalidCastException, which the catch below
                    // turns into the error text.
                    int tid = (int)r["TID"];
                    // dicTag is keyed by the decimal string of the ID, so TID 42 is looked up as
                    // "42".
                    string tidString = tid.ToString();
                    Tag o;
                    if (dicTag.ContainsKey(tidString))
                    {
                        o = dicTag[tidString];
                    }
                    else
                    {
                        // break ends the whole loop, not just this row. Later rows are never
                        // applied and earlier ones stay applied.
                        functionReturnValue = "Tag ID(" + tidString + ") not recognized.";
                        break;
                    }

                    // The tag is in this group.
                    o.ParamDefaultCharValue.TheValue = r["ParamDefaultCharValue"];
                    // TheValue has already been assigned by now. If this column holds DBNull, the
                    // cast throws and leaves the tag with a new value but its old IsUserEntered
                    // flag.
                    o.ParamDefaultCharValue.IsUserEntered = (bool)r["ParamDefaultCharValueUserEntered"];
                }
            }
            catch (System.Exception ex)
            {
                // Any exception becomes its message plus stack trace and is not rethrown. The
                // caller sees the problem only through the returned string.
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Add method name to the return value if it is set.
            if (functionReturnValue != "")
            {
                // ReflectedType.Name yields the class name, and MethodBase.ToString adds the
                // method's return type, name and parameter types. This lets a caller tell which of
                // the near-identical setters failed.
                functionReturnValue = functionReturnValue + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString() + "";
            }

            // Callers should treat any non-empty result as a failure that may have left part of
            // the table applied.
            return functionReturnValue;
        }

        /// <summary>
        /// Sets TagFlags and its user-entered flag for each row, stopping at the first TID that
        /// dicTag lacks.
        /// </summary>
        public string SetTagTagFlags(DataTable rs)
        {
            string functionReturnValue = "";
            try
            {
                foreach (DataRow r in rs.Rows)
                {
                    // Same rule as the other setters: TID must be a boxed Int32, or the cast
                    // throws into the catch.
                    int tid = (int)r["TID"];
                    string tidString = tid.ToString();
                    Tag o;
                    if (dicTag.ContainsKey(tidString))
                    {
                        o = dicTag[tidString];
                    }
                    else
                    {
                        // An unknown tag ends processing here, and the rows after it are ignored.
                        functionReturnValue = "Tag ID(" + tidString + ") not recognized.";
                        break;
                    }

                    // The tag is in this group.
                    o.TagFlags.TheValue = r["TagFlags"];
                    // If TagFlagsUserEntered is DBNull, the throw happens after TagFlags.TheValue
                    // was already set on this tag.
                    o.TagFlags.IsUserEntered = (bool)r["TagFlagsUserEntered"];
                }
            }
            catch (System.Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Add method name to the return value if it is set.
            if (functionReturnValue != "")
            {
                // This suffix is added only when an error text exists, so success still returns
                // exactly "".
                functionReturnValue = functionReturnValue + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString() + "";
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Applies DCSReadIgnore values row by row. An empty table leaves every tag untouched and
        /// returns "".
        /// </summary>
        public string SetTagDCSReadIgnore(DataTable rs)
        {
            string functionReturnValue = "";
            try
            {
                foreach (DataRow r in rs.Rows)
                {
                    int tid = (int)r["TID"];
                    string tidString = tid.ToString();
                    Tag o;
                    if (dicTag.ContainsKey(tidString))
                    {
                        o = dicTag[tidString];
                    }
                    else
                    {
                        // The message embeds the string key that missed, which makes the failing
                        // row easy to find in the source table.
                        functionReturnValue = "Tag ID(" + tidString + ") not recognized.";
                        break;
                    }

                    // The tag is in this group.
                    o.DCSReadIgnore.TheValue = r["DCSReadIgnore"];
                    // The column name is built from the property name plus "UserEntered". A table
                    // missing that column throws ArgumentException, which the catch reports.
                    o.DCSReadIgnore.IsUserEntered = (bool)r["DCSReadIgnoreUserEntered"];
                }
            }
            catch (System.Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Add method name to the return value if it is set.
            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString() + "";
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Applies TrendOn values, with the same lookup, stop-on-unknown and error-string behaviour
        /// as the other setters.
        /// </summary>
        public string SetTagTrendOn(DataTable rs)
        {
            string functionReturnValue = "";
            try
            {
                foreach (DataRow r in rs.Rows)
                {
                    int tid = (int)r["TID"];
                    string tidString = tid.ToString();
                    Tag o;
                    if (dicTag.ContainsKey(tidString))
                    {
                        o = dicTag[tidString];
                    }
                    else
                    {
                        // Stops on the first TID not in this group. Partial application up to that
                        // row is expected.
                        functionReturnValue = "Tag ID(" + tidString + ") not recognized.";
                        break;
                    }

                    // The tag is in this group.
                    o.TrendOn.TheValue = r["TrendOn"];
                    // TheValue takes the raw column object with no conversion, while the flag must
                    // cast to bool.
                    o.TrendOn.IsUserEntered = (bool)r["TrendOnUserEntered"];
                }
            }
            catch (System.Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Add method name to the return value if it is set.
            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString() + "";
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Applies Tolerance values per tag, in the order of rs.Rows.
        /// </summary>
        public string SetTagTolerance(DataTable rs)
        {
            string functionReturnValue = "";
            try
            {
                foreach (DataRow r in rs.Rows)
                {
                    int tid = (int)r["TID"];
                    string tidString = tid.ToString();
                    Tag o;
                    if (dicTag.ContainsKey(tidString))
                    {
                        o = dicTag[tidString];
                    }
                    else
                    {
                        // The message text matches the other setters exactly, so only the appended
                        // routine line says which property was being set.
                        functionReturnValue = "Tag ID(" + tidString + ") not recognized.";
                        break;
                    }

                    // The tag is in this group.
                    o.Tolerance.TheValue = r["Tolerance"];
                    // A missing ToleranceUserEntered column or a null value throws here, after
                    // Tolerance.TheValue was written.
                    o.Tolerance.IsUserEntered = (bool)r["ToleranceUserEntered"];
                }
            }
            catch (System.Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Add method name to the return value if it is set.
            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString() + "";
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Applies TrendTolerance values per tag. This is kept separate from Tolerance, with its
        /// own pair of columns.
        /// </summary>
        public string SetTagTrendTolerance(DataTable rs)
        {
            string functionReturnValue = "";
            try
            {
                foreach (DataRow r in rs.Rows)
                {
                    int tid = (int)r["TID"];
                    string tidString = tid.ToString();
                    Tag o;
                    if (dicTag.ContainsKey(tidString))
                    {
                        o = dicTag[tidString];
                    }
                    else
                    {
                        functionReturnValue = "Tag ID(" + tidString + ") not recognized.";
                        break;
                    }

                    // The tag is in this group.
                    o.TrendTolerance.TheValue = r["TrendTolerance"];
                    // Reads TrendToleranceUserEntered, which must hold a boolean for the cast to
                    // succeed.
                    o.TrendTolerance.IsUserEntered = (bool)r["TrendToleranceUserEntered"];
                }
            }
            catch (System.Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Add method name to the return value if it is set.
            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString() + "";
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Applies IncludeForDCRun values and their user-entered flags per tag.
        /// </summary>
        public string SetTagIncludeForDCRun(DataTable rs)
        {
            string functionReturnValue = "";
            try
            {
                foreach (DataRow r in rs.Rows)
                {
                    int tid = (int)r["TID"];
                    string tidString = tid.ToString();
                    Tag o;
                    if (dicTag.ContainsKey(tidString))
                    {
                        o = dicTag[tidString];
                    }
                    else
                    {
                        // The failure message is returned without throwing, so callers must check
                        // the string.
                        functionReturnValue = "Tag ID(" + tidString + ") not recognized.";
                        break;
                    }

                    // The tag is in this group.
                    o.IncludeForDCRun.TheValue = r["IncludeForDCRun"];
                    // A non-bool value in IncludeForDCRunUserEntered throws an
                    // InvalidCastException, which the catch returns as text.
                    o.IncludeForDCRun.IsUserEntered = (bool)r["IncludeForDCRunUserEntered"];
                }
            }
            catch (System.Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Add method name to the return value if it is set.
            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString() + "";
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Applies Miscellaneous values per tag, following the same pattern as the setters above.
        /// </summary>
        public string SetTagMiscellaneous(DataTable rs)
        {
            string functionReturnValue = "";
            try
            {
                foreach (DataRow r in rs.Rows)
                {
                    int tid = (int)r["TID"];
                    string tidString = tid.ToString();
                    Tag o;
                    if (dicTag.ContainsKey(tidString))
                    {
                        o = dicTag[tidString];
                    }
                    else
                    {
                        // Stops here on an unrecognised TID, so the rows after it are skipped.
                        functionReturnValue = "Tag ID(" + tidString + ") not recognized.";
                        break;
                    }

                    // The tag is in this group.
                    o.Miscellaneous.TheValue = r["Miscellaneous"];
                    // As in every setter, the value is written before the flag, so a bad flag
                    // column leaves this tag partly updated.
                    o.Miscellaneous.IsUserEntered = (bool)r["MiscellaneousUserEntered"];
                }
            }
            catch (System.Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Add method name to the return value if it is set.
            if (functionReturnValue != "")
            {
                // Appends this routine's class and signature to the error text.
                functionReturnValue = functionReturnValue + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString() + "";
            }

            // Returns "" when every row matched a tag and no exception occurred.
            return functionReturnValue;
        }
    }
}
