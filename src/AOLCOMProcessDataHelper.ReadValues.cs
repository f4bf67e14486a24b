/*
 * Reads the current value and quality of a set of tags from a named data source and writes them
 * into the caller's TagPDIO objects, returning an error text or an empty string on success. The
 * data source's tag list is cleared and refilled with the requested names, each asking for the VAL
 * attribute at the current time, and then one ReadAttributes call fetches them all. The tags and
 * the dictionary keys are kept in two parallel lists, so the read loop can match each result to
 * its TagPDIO by index.
 */
using BelneLia.ProcessData;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelraRel
{
    public partial class AOLCOMProcessDataHelper : ProcessDataHelperBase
    {
        public override string ReadCurrentValues(string sDataSource, Dictionary<string, TagPDIO> dicTagNameUTagPDIO)
        {
            string sReturn = "";

            try
            {
                //Get the DataSource
                dynamic otagSrc = _dataSourceList.FirstOrDefault(p => p.Name == sDataSource);

                // An unknown data source returns an empty string, the same as success, and no tag
                // is touched.
                if (otagSrc == null)
                {
                    return sReturn;
                }

                //Remove all tags
                otagSrc.Tags.RemoveAll();

                //Add the tags names
                BelneLia.ProcessData.Tag oTag;
                List<dynamic> varTagsArray = new List<dynamic>();
                List<string> listTagNames = new List<string>();
                foreach (KeyValuePair<string, TagPDIO> ti in dicTagNameUTagPDIO)
                {
                    string sTagName = ti.Value.TagName;
                    otagSrc.Tags.Add(sTagName);
                    oTag = otagSrc.Tags.Item(sTagName);
                    // Stops at the first tag the source did not accept; the non-empty message then
                    // skips the read step, so no tag gets a value.
                    if (oTag == null)
                    {
                        sReturn = string.Format(AOLLocalization.Properties.Resources.TagCouldNotBeAddedToDataSource2, sTagName, sDataSource);
                        break;
                    }
                    oTag.Attributes.Query.UseCurrentTime = true;
                    oTag.Attributes.Add("VAL");
                    varTagsArray.Add(oTag);
                    listTagNames.Add(ti.Key);
                }

                if (sReturn.Length == 0)
                {
                    otagSrc.ReadAttributes(false);

                    //Read/dereference the tags values / statuses
                    float fTagValue;
                    string sTagValue;
                    short iTagStatus;
                    dynamic otagAttribute;
                    TagPDIO tagPDIO;
                    for (int iTag = 0; iTag < listTagNames.Count; iTag++)
                    {
                        // A Char tag keeps this preset in Value, because only CharVal is read for
                        // it.
                        fTagValue = 1e+35f;
                        sTagValue = "";

                        otagAttribute = varTagsArray[iTag].Attributes.Item("VAL");

                        tagPDIO = dicTagNameUTagPDIO[listTagNames[iTag]];
                        if (tagPDIO.ValueDataType == TagDataType.DataType_Char)
                        {
                            sTagValue = (otagAttribute.Value == null) ? "" : otagAttribute.Value.ToString();
                        }
                        else
                        {
                            fTagValue = (float)otagAttribute.Value;
                        }
                        short iQual = (short)otagAttribute.Status;
                        sReturn = QualUtils.CIMIOQual2AOLQual(iQual, 0, out iTagStatus);
                        // A non-empty quality conversion result stops the loop; tags before this
                        // index keep their new values, while this one and later ones keep their
                        // old ones.
                        if (sReturn != "")
                        {
                            break;
                        }

                        //Put the values / statuses in the objects
                        tagPDIO.Value = fTagValue;
                        tagPDIO.CharVal = sTagValue;
                        tagPDIO.ValQual = iTagStatus;
                    }
                }
            }
            catch (Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sReturn.Length > 0)
            {
                // Appends the class and method signature so the message shows which routine
                // produced it; success stays an empty string.
                sReturn = sReturn + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
            }

            return sReturn;
        }
    }
}
