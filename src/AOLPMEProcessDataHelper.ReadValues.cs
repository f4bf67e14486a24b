using AOLLocalization.Properties;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WelraRel
{
    /// <summary>
    /// Utility class for retrieving data via Aspen PME Process Data
    /// </summary>
    public partial class AOLPMEProcessDataHelper : ProcessDataHelperBase
    {

        public override string ReadCurrentValues(string sDataSource, Dictionary<string, TagPDIO> dicTagNameUTagPDIO)
        {
            string functionReturnValue = string.Empty;
            string tagName = "";
            try
            {
                m_PMEPDManager.Tags.Clear(); // start fresh each time in case sampling frequency changed
                dynamic pdTag;
                var cimAttribs = new List<dynamic>();
                var dataSourceKeyList = new List<string>();
                foreach (var dicEntry in dicTagNameUTagPDIO)
                {
                    tagName = dicEntry.Value.TagName;
                    pdTag = Activator.CreateInstance(m_PMEPDTagType, tagName, sDataSource);
                    pdTag.AttributeRequest.AttributeName = "VAL"; // Aspen PME Process Data default is 'VAL'
                    // Each tag gets a new Guid as its key, so two entries with the same tag name
                    // do not collide in the manager's collection.
                    m_PMEPDManager.Tags.Add(Guid.NewGuid(), pdTag);
                    // cimAttribs and dataSourceKeyList are filled in the same order, so one index
                    // pairs each read tag with its dictionary key.
                    cimAttribs.Add(pdTag);
                    dataSourceKeyList.Add(dicEntry.Key);
                }
                // The read is synchronous, so once this returns every tag's AttributeRequest.Data
                // is filled in and the loop below can read results by index. The third value of
                // the stepped enum is passed as it stands.
                m_PMEPDManager.Tags.ReadAttributes(DateTime.Now, true, Enum.GetValues(m_SteppedEnumType).GetValue(2));
                // Wait for results for call PMEProcessData method since using Synchronous call
                for (var idx = 0; idx < dataSourceKeyList.Count; idx++)
                {
                    const float FLOAT_BAD_VAL = -9999.0f;
                    float outValue = 1e+35f;
                    string outCharVal = "";
                    // If data type is char, we don't want to transmit -9999
                    // If it's numeric, the plant data historian will throw a bad hair day because it can't tell the difference
                    // between a -9999 in the char string and a numeric -9999
                    short outQual = 1; // Current Quality, Very Poor
                    dynamic pdData = cimAttribs[idx].AttributeRequest.Data;
                    var tagPDIO = dicTagNameUTagPDIO[dataSourceKeyList[idx]];
                    if (tagPDIO.ValueDataType == TagDataType.DataType_Char)
                    {
                        // A null text value is not an error. It is stored as an empty string and
                        // still goes through quality mapping.
                        if ((pdData.Value == null))
                        {
                            outCharVal = "";
                        }
                        else
                        {
                            outCharVal = pdData.Value.ToString();
                        }
                    }
                    else
                    {
                        if ((pdData.Value == null))
                        {
                            outValue = FLOAT_BAD_VAL;
                            outQual = 1;
                            tagPDIO.Value = outValue;
                            tagPDIO.CharVal = outCharVal;
                            tagPDIO.ValQual = outQual;
                            functionReturnValue = string.Format(Resources.RetrievedValueForTagWithDataSourceIsNull, dataSourceKeyList[idx], sDataSource);
                            // A null numeric value stops the whole read. Tags before this one are
                            // already updated, and tags after it keep their old values.
                            break;
                        }
                        else
                        {
                            outValue = (float)pdData.Value;
                        }
                    }
                    // A non-empty result means the status could not be mapped. The current tag is
                    // then left unchanged and the loop stops.
                    functionReturnValue = QualUtils.CIMIOQual2AOLQual((short)pdData.Status, 0, out outQual);
                    if (functionReturnValue != "")
                    {
                        // Error
                        // No reason to loop through the results, so exit For
                        break;
                    }
                    tagPDIO.Value = outValue;
                    tagPDIO.CharVal = outCharVal;
                    tagPDIO.ValQual = outQual;
                }
            }
            catch (Exception ex)
            {
                // The stack trace is returned as part of the message instead of being rethrown.
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }
            // An empty string means success, so the routine name is appended only to error text.
            if (functionReturnValue.Length > 0)
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine" + "=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }
    }
}
