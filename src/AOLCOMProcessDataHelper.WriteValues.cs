/*
 * Writes a batch of tag values to a named data source, stamping all of them with one UTC time.
 * Each item goes through a freshly cleared tag collection. The first exception ends the batch and
 * is returned as text, so an empty string means every item was written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelraRel;
using System.Reflection;
using System.Diagnostics;

using System.Data.SqlClient;

using BelneLia.ProcessData;

namespace WelraRel
{
    public partial class AOLCOMProcessDataHelper : WelraRel.ProcessDataHelperBase
    {
        /// <summary>
        /// Write the current real-time value
        /// </summary>
        /// <param name="sDataSource"></param>
        /// <param name="lstTagPDIO"></param>
        /// <returns></returns>
        public override string WriteCurrentValues(string sDataSource, List<TagPDIO> lstTagPDIO)
        {
           string sErr = String.Empty;

            string sTagName;

            dynamic ds;
            dynamic tag;
            int i;

            DateTime dtCurrent;

            dtCurrent = DateTime.UtcNow;

            try
            {
                // If no data source matches, ds is null and the first ds.Tags access throws, which
                // is returned as the error.
                ds = _dataSourceList.FirstOrDefault(p => p.Name == sDataSource);

                for (i = 0; i < lstTagPDIO.Count; i++)
                {
                    sTagName = lstTagPDIO[i].TagName;

                    // Clearing before each Add keeps only the current tag in the collection.
                    ds.Tags.RemoveAll();
                    tag = ds.Tags.Add(sTagName);

                    if (tag != null)
                    {
                        // Single-typed items send Value; every other type sends CharVal.
                        if (lstTagPDIO[i].ValueDataType == TagDataType.DataType_Single)
                        {
                            tag.WriteAttribute("VAL", dtCurrent, true, lstTagPDIO[i].Value, 0, (short)-1);
                        }
                        else
                        {
                            tag.WriteAttribute("VAL", dtCurrent, true, lstTagPDIO[i].CharVal, 0, (short)-1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Items before the failing one stay written; later ones are skipped.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErr.Length > 0)
            {
                // Appends the class name and method signature to show where the failure came from.
                sErr = sErr + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErr;
        }//end of Write
    }//end of class
}
