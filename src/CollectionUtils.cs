using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.VisualBasic;


namespace WelraRel
{
   public class CollectionUtils
    
    {
        /// <summary>
        /// Empties a legacy collection in place. A null collection is ignored.
        /// </summary>
        public static void ClearMyCol(Collection xCol)
        {
            if(xCol!=null)
            {
                xCol.Clear();
            }
        }

       /// <summary>
       /// Empties the collection in place when it is not null. Assigning null affects only this
       /// method's own copy of the reference.
       /// </summary>
       public static void NullACol(Collection xCol)
       {
           if (xCol != null)
            {
                xCol.Clear();
                xCol = null;
            }
        }

        /// <summary>
        /// Compares each item's ToString with xStr exactly, case-sensitively and
        /// culture-invariantly, and stops at the first match. xCol must not be null, because
        /// foreach over null throws. An item that is null throws as well.
        /// </summary>
        public static bool IsInMyCol(string xStr, Collection xCol)
        {
            bool Result = false;
            foreach (object o in xCol)
            {
                if (o.ToString().Equals(xStr, StringComparison.InvariantCulture))
                {
                    Result = true;

                    break;
                }
            }

            return Result;
        }

        /// <summary>
        /// Is the index existing in the collection. These keys are store as string
        /// </summary>
        /// <param name="xCol">a Microsoft.VisualBasic collection</param>
        /// <param name="sKey">a Key we want to lookint up in the collection</param>
        /// <returns></returns>
        public static bool IsInCol(Collection xCol, string sKey)
        {
            bool Result = false;
            Result = false;
            try
            {
                // This returns true only when the key exists and its item's text parses as an int.
                // A missing key, a null item or text such as "1.5" all give false, because every
                // exception is swallowed.
                int Value = int.Parse(xCol[sKey].ToString());
                Result = true;
            }
            catch
            {
            }

            return Result;
        }

        /// <summary>
        /// Is the index existing in the collection. These keys are store as string
        /// </summary>
        /// <param name="xCol">a Microsoft.VisualBasic collection</param>
        /// <param name="sKey">a Key we want to lookint up in the collection</param>
        /// <returns></returns>
        public static bool IsInStrCol(Collection xCol, string sKey)
        {
            bool Result = false;
            Result = false;
            try
            {
                // Any existing item with a non-null value counts. Its text is not checked.
                string Value = xCol[sKey].ToString();
                Result = true;
            }
            catch
            {
            }

            return Result;
        }


        /// <summary>
        /// Is the index existing in the collection. These keys are store as string
        /// </summary>
        /// <param name="xCol">a Microsoft.VisualBasic collection</param>
        /// <param name="sKey">a Key we want to lookint up in the collection</param>
        /// <returns></returns>
        public static object GetValFromCol(Collection xCol, string sKey)
        {
            object Result = null;

            try
            {
                // Returns null when the key is missing or the lookup fails, so a null result
                // cannot be told apart from a failed lookup.
                Result = xCol[sKey];
            }
            catch
            {
            }

            return Result;
        }

        public static string GetStrValFromCol(Collection xCol, string sKey)
        {
            string Result = "";
            try
            {
                // Returns "" when the key is missing or the item is null, the same result as for
                // an item whose text really is empty.
                Result = xCol[sKey].ToString();
            }
            catch
            {
            }

            return Result;
        }

        /// <summary>
        /// Adds the pair only when the key is new, so the first value stored for a duplicate key is
        /// kept and later ones are ignored. Returns "" on success, or an error message with the
        /// routine name on failure, for example when sKey is null. It never throws.
        /// </summary>
        public static string AddToDicStringStringIfNotThereYet(ref Dictionary<string, string> xDicStringString, string sKey, string sValue)
        {
            string Result = "";

            try
            {
                if (!xDicStringString.ContainsKey(sKey))
                {
                    xDicStringString.Add(sKey, sValue);
                }
            }
            catch (Exception ex)
            {
                Result = string.Concat(ex.Message, "\r\n", ex.StackTrace);
            }

            if (Result.Length > 0)
            {
                Result = string.Concat(Result, "\r\nRoutine=", MethodBase.GetCurrentMethod().ReflectedType.Name, ".", MethodBase.GetCurrentMethod().ToString());
            }

            return Result;

        }

   }
}
