/*
 * Provides a COM-visible facade that converts a COM client's loosely typed arguments into typed
 * arrays and forwards them to the static AOLExcelUtils routines. Each method casts the incoming
 * objects to object[], rejects partly null or mismatched key/value pairs, and turns keys and tags
 * into strings with ToString. Results are copied back into the ref parameters only when the core
 * routine returns an empty error string. Errors are returned as text with the routine name
 * appended, and exceptions such as a failed cast become that text.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;
using System.Data.SqlClient;

namespace WelraRel
{
    /// <summary>
    /// The fixed GUID with no class interface makes ITheAOLCtrlClass the COM contract and
    /// TheAOLCtrlEvents the event source.
    /// </summary>
    [Guid("1F06A818-91F4-4819-9C91-BDBD0188785A")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComSourceInterfacesAttribute(typeof(TheAOLCtrlEvents))]
    public class TheAOLCtrlClass : ITheAOLCtrlClass
    {

        /// <summary>
        /// Normalizes the misc arrays and calls AOLExcelUtils.ParseDataToTemplate, copying its misc
        /// outputs into the ref arguments only on success.
        /// </summary>
        public string ParseDataToTemplate(string sInputFilePathName, string sOutputFilePathName, 
                                          short iInputOrientation, short iOutputOrientation,                                          
                                          object xarrMiscInputKeys, object xarrMiscInputValues, 
                                          ref object xarrMiscOutputKeys, ref object xarrMiscOutputValues, ref string sMessage)
        {
            string sErrorList = "";
            try
            {
                string[] arrMiscInputKeys;
                // The client must pass an object array or null; anything else throws
                // InvalidCastException, which the catch below reports.
                object[] arrMiscInputKeysTemp = (object[])xarrMiscInputKeys;
                object[] arrMiscInputValues  = (object[])xarrMiscInputValues;

                // Keys and values must both be given or both be missing; when both are missing,
                // two empty arrays are substituted.
                if ((arrMiscInputKeysTemp == null) && (arrMiscInputValues != null))
                {
                    sErrorList = "The misc input key array is null";
                    goto FuncExit;
                }

                if ((arrMiscInputKeysTemp != null) && (arrMiscInputValues == null))
                {
                    sErrorList = "The misc input value array is null";
                    goto FuncExit;
                }

                if ((arrMiscInputKeysTemp == null) && (arrMiscInputValues == null))
                {
                    arrMiscInputKeys = new string[0];
                    arrMiscInputValues = new object[0];
                }
                else
                {
                    if (arrMiscInputKeysTemp.Length != arrMiscInputValues.Length)
                    {
                        sErrorList = "The misc input key and value arrays have different lengths.";
                        goto FuncExit;
                    }

                    arrMiscInputKeys = new string[arrMiscInputKeysTemp.Length];
                    for (int idx = 0; idx < arrMiscInputKeysTemp.Length; idx++)
                    {
                        // Null keys are rejected, but null values are let through, and the core
                        // routine treats a null value like a missing key.
                        if (arrMiscInputKeysTemp[idx] == null)
                        {
                            sErrorList = "Misc input key at index " + idx + " is null.";
                            goto FuncExit;
                        }

                        arrMiscInputKeys[idx] = arrMiscInputKeysTemp[idx].ToString();
                    }
                }

                string[] arrMiscOutputKeys;
                object[] arrMiscOutputValues;

                // sMessage is an out argument of the core routine, so the value the caller passed
                // in is overwritten.
                sErrorList = AOLExcelUtils.ParseDataToTemplate(sInputFilePathName, sOutputFilePathName, iInputOrientation, iOutputOrientation,
                                                               arrMiscInputKeys, arrMiscInputValues,
                                                               out arrMiscOutputKeys, out arrMiscOutputValues, out sMessage);
                if (sErrorList != "")
                {
                    goto FuncExit;
                }

                // On failure these ref arguments keep whatever the caller passed in.
                xarrMiscOutputKeys = arrMiscOutputKeys;
                xarrMiscOutputValues = arrMiscOutputValues;

            }
            catch (Exception ex)
            {
                sErrorList = ex.Message + "\r\n" + ex.StackTrace;
            }

        FuncExit:
            if (sErrorList != "")
            {
                sErrorList += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorList;
        }

        /// <summary>
        /// Converts the tag, data-source and misc arrays to typed arrays and calls
        /// AOLExcelUtils.GetTagAverageValues. On success it returns its arrays through the ref
        /// arguments, with values and qualities as two-dimensional arrays whose first index is the
        /// tag.
        /// </summary>
        public string GetTagAverageValues(object xarrTagName, object xarrDataSource, double dStartDateTime, double dEndDateTime, 
                                          int iAveragePeriod, int iInterval,  
                                          object xarrMiscInputKeys, object xarrMiscInputValues,
                                          ref object xarrDescription, ref object xarrUOM, ref object xarrType, ref object xarrTimeStamp, ref object xarrValue, ref object xarrQuality, 
                                          ref object xarrMiscOutputKeys, ref object xarrMiscOutputValues, ref string sMessage)
        {
            string sErrorList = "";
            try
            {
                string[] arrTagName;
                string[] arrDataSource;
                string[] arrMiscInputKeys;

                string[] arrDescription = null;
                string[] arrUOM = null;
                string[] arrType = null;
                double[] arrTimeStamp = null;
                double[,] arrValue = null;
                string[,] arrQuality = null;
                string[] arrMiscOutputKeys;
                object[] arrMiscOutputValues;

                string sXeqDir;
                AppUtils.GetAOLXeqDir(out sXeqDir);

                object[] arrTagNameTemp = (object[])xarrTagName;
                object[] arrDataSourceTemp = (object[])xarrDataSource; 
                object[] arrMiscInputKeysTemp;
                object[] arrMiscInputValues;

                // A null cast result means the client passed no array, and nothing is forwarded.
                if (arrTagNameTemp == null)
                {
                    sErrorList = "The tag name array could not be parsed. Make sure it is not empty.";
                    goto FuncExit;
                }
                if (arrDataSourceTemp == null)
                {
                    sErrorList = "The data source name array could not be parsed. Make sure it is not empty.";
                    goto FuncExit;
                }

                int iTotalTags = arrTagNameTemp.Length;
                arrTagName = new string[iTotalTags];
                arrDataSource = new string[iTotalTags];
                // Both arrays are indexed up to the tag count. The markers "Tag:i" and
                // "Datasource:i" use the same form the core routine writes into sMessage.
                for (int i = 0; i < iTotalTags; i++)
                {
                    if (arrTagNameTemp[i] == null)
                    {
                        sErrorList = "Tag at index " + i + " is null.";
                        sMessage ="Tag:" + i;
                        goto FuncExit;
                    }

                    if (arrDataSourceTemp[i] == null)
                    {
                        sErrorList = "Data source at index " + i + " is null.";
                        sMessage = "Datasource:" + i;
                        goto FuncExit;
                    }
                    // ToString lets non-string elements, such as numbers, be used as tag and
                    // source names.
                    arrTagName[i] = arrTagNameTemp[i].ToString();
                    arrDataSource[i] = arrDataSourceTemp[i].ToString();
                }                

                arrMiscInputKeysTemp = (object[])xarrMiscInputKeys;
                arrMiscInputValues = (object[])xarrMiscInputValues;

                if (arrMiscInputKeysTemp == null && arrMiscInputValues != null)
                {
                    sErrorList = "The misc input key array is null";
                    goto FuncExit;
                }

                if (arrMiscInputKeysTemp != null && arrMiscInputValues == null)
                {
                    sErrorList = "The misc input value array is null";
                    goto FuncExit;
                }

                if (arrMiscInputKeysTemp == null && arrMiscInputValues == null)
                {
                    arrMiscInputKeys = new string[0];
                    arrMiscInputValues = new object[0];
                }
                else
                {
                    if (arrMiscInputKeysTemp.Length != arrMiscInputValues.Length)
                    {
                        sErrorList = "The misc input key and value arrays have different lengths.";
                        goto FuncExit;
                    }

                    arrMiscInputKeys = new string[arrMiscInputKeysTemp.Length];
                    for (int idx = 0; idx < arrMiscInputKeysTemp.Length; idx++)
                    {
                        if (arrMiscInputKeysTemp[idx] == null)
                        {
                            sErrorList = "Misc input key at index " + idx + " is null.";
                            goto FuncExit;
                        }

                        // Null values are refused here because the core routine casts the
                        // ValidateOnly value to bool.
                        if (arrMiscInputValues[idx] == null)
                        {
                            sErrorList = "Misc input value at index " + idx + " is null.";
                            goto FuncExit;
                        }

                        arrMiscInputKeys[idx] = arrMiscInputKeysTemp[idx].ToString();
                    }
                }

                sErrorList = AOLExcelUtils.GetTagAverageValues(arrTagName, arrDataSource, dStartDateTime, dEndDateTime, 
                                                               iAveragePeriod,iInterval,
                                                               arrMiscInputKeys, arrMiscInputValues,
                                                               out arrDescription, out arrUOM, out arrType, out arrTimeStamp, out arrValue, out arrQuality,
                                                               out arrMiscOutputKeys, out arrMiscOutputValues, out sMessage);
                if (sErrorList != "")
                {
                    goto FuncExit;
                }

                // These assignments run only after success; on failure the caller's ref arguments
                // stay untouched.
                xarrDescription = arrDescription;
                xarrUOM = arrUOM;
                xarrType = arrType;
                xarrTimeStamp = arrTimeStamp;
                xarrValue = arrValue;
                xarrQuality = arrQuality;
                xarrMiscOutputKeys = arrMiscOutputKeys;
                xarrMiscOutputValues = arrMiscOutputValues;

            }
            catch (Exception ex)
            {
                sErrorList = ex.Message + "\r\n" + ex.StackTrace;
            }

        FuncExit:
            if (sErrorList != "")
            {
                sErrorList += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorList;
        }        

    }
}
