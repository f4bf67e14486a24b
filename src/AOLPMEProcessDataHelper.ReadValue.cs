using System;
using System.Reflection;

namespace WelraRel
{
    public partial class AOLPMEProcessDataHelper : ProcessDataHelperBase
    {


        /// <summary>
        /// Defaults hold when no tag object is created: 1e+35 value, quality 1, empty text, and an
        /// empty return meaning no error.
        /// </summary>
        public override string ReadCurrentValue(string sDataSource, string sTagName, TagDataType iAOLDataType, out float fValue, out string sValue, out short iAOLQual)
        {
            //Implementation example with COM interop, change to your environment specific technology/technique to read the current value.
            string sRetMsg = string.Empty;
            fValue = 1e+35f;
            iAOLQual = 1;
            sValue = "";
            try
            {
                // 1. Clear the existing tags
                m_PMEPDManager.Tags.Clear();

                // 2. Create a new Tag object
                dynamic oTag = Activator.CreateInstance(m_PMEPDTagType,
                    sTagName, // Domain-qualified name of the IP tag
                    sDataSource   // ID of the data source (name or address)
                    );

                // 3. Add the tag to the IP.Tags collection
                if (oTag != null)
                {
                    m_PMEPDManager.Tags.Add(Guid.NewGuid(), oTag);

                    // 4. Prepare read
                    oTag.AttributeRequest.AttributeName = "VAL"; // Attribute to read
                    // The third argument is the third member of the stepped enum type, whatever
                    // its name; the read happens before Data is taken below.
                    oTag.AttributeRequest.Read(DateTime.Now, true, Enum.GetValues(m_SteppedEnumType).GetValue(2)); //Leave the value being 2 - synchronous read

                    // 5. Perform synchronous read
                    var oData = oTag.AttributeRequest.Data;
                    // Only the single type is read as a number; every other type comes back as
                    // text, and fValue keeps its default.
                    if (iAOLDataType == TagDataType.DataType_Single)
                    {
                        // As in ReadCurrentValues, a null number is reported and keeps the bad
                        // value and quality.
                        if (oData.Value == null)
                            sRetMsg = string.Format(AOLLocalization.Properties.Resources.RetrievedValueForTagWithDataSourceIsNull, sTagName, sDataSource);
                        else
                            fValue = (float)oData.Value;
                    }
                    else if (oData.Value == null)
                    {
                        sValue = "";
                    }
                    else
                    {
                        sValue = oData.Value.ToString();
                    }
                    // The source's status code is mapped to the application's quality, and any
                    // mapping message becomes the return text.
                    short iCIMIOQual = (short)oData.Status;
                    if (sRetMsg == "")
                        sRetMsg = QualUtils.CIMIOQual2AOLQual(iCIMIOQual, 0, out iAOLQual);
                }
            } catch (Exception ex) {
                // On any failure the quality and value keep whatever they held when the exception
                // was thrown.
                sRetMsg = ex.Message + "\r\n" + ex.StackTrace;
            }


            //Adding function to sRetMsg name - required for debugging of partially implemented libs.
            if (sRetMsg.Length > 0)
            {
                // Appended only when there is already a message, so a clean read still returns an
                // empty string.
                sRetMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sRetMsg;
        }
    }
}
