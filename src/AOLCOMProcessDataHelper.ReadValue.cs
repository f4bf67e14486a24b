#region Using directives
using System;
using System.Linq;
using System.Diagnostics;

#endregion

namespace WelraRel
{
/// <summary>
/// COM-based Process Data helper class
/// Concrete implementation for accessing process data via COM
/// </summary>
public partial class AOLCOMProcessDataHelper : ProcessDataHelperBase
{
    /// <summary>
    /// Read the current value.
    /// Uses the CIMIO Shared API
    /// </summary>
    public override string ReadCurrentValue(string sDataSource, string sTagName, TagDataType iAOLDataType, out float fValue, out string sValue, out short iAOLQual)
    {
        // Declared dynamic so every member call on the data source, tag collection and tag is
        // bound at run time through the COM object; a misspelt member fails only when reached,
        // landing in the catch below.
        dynamic dataSource;
        dynamic tags;
        dynamic tag;

        string
    sReturn = string.Empty;
        // Defaults returned when the read fails or no tag is added: 1e+35 as the number, empty
        // text, quality 1.
        fValue = 1e+35f;
        iAOLQual = 1; // Default to BAD_QUAL
        sValue = "";

        try
        {
            // Get the data source
            dataSource = _dataSourceList.FirstOrDefault(p => p.Name == sDataSource);

            /// <remarks>
        /// We rebuild the list of active tags, so that we implicitly deactivate tags not required anymore. 
        /// This is required to prevent stalled tags from triggering a trip by incorrectly reporting process data failures.
        /// </remarks>
            dataSource.Tags.RemoveAll();

            // Get the tag collection
            tags = dataSource.Tags;

            // Add the Tag that we are accessing now to the list of active tags
            tag = tags.Add(sTagName);

            // If Add returns null, the outputs keep their defaults and the method returns an empty
            // string.
            if (tag != null)
            {
                tag.Attributes.Query.UseCurrentTime = true;

                // Specify which attributes we are interested in
                tag.Attributes.Add("VAL");

                // Do the read 
                tag.Attributes.Read(false);

                // Get the attribute we are interested in
                dynamic attributes = tag.Attributes.Item("VAL");

                // Extract the value based on the datatype we need to read
                if (iAOLDataType == TagDataType.DataType_Single)
                {
                    // Explicit cast of the dynamic value; a null or non-convertible value throws
                    // and is reported through the catch.
                    fValue = (float)attributes.Value;
                }
                else
                {
                    if (attributes.Value == null)
                    {
                        sValue = "";
                    }
                    else
                    {
                        sValue = attributes.Value.ToString();
                    }
                }

                // Status is read for both data types, so quality is set whichever value was
                // extracted.
                short iCIMIOQual = attributes.Status;
                sReturn = QualUtils.CIMIOQual2AOLQual(iCIMIOQual, 0, out iAOLQual);
            }
        }
        catch (Exception e)
        {
            sReturn = e.Message + "\r\n" + e.StackTrace;

            Debug.WriteLine("ReadCurrentValue: exception " + e.Message);
        }

        // An empty string means success; any message gets the routine name appended.
        if (sReturn.Length > 0)
        {
            sReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
        }

        return sReturn;
    }
  }
}
