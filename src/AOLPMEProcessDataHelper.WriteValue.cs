/*
 * Writes one value to a named tag in a data source by creating a tag object from a tag type held
 * in a field, registering it in the shared manager's tag collection, and writing it. Failures come
 * back as text rather than as exceptions.
 */
using System;
using System.Reflection;

namespace WelraRel
{
    public partial class AOLPMEProcessDataHelper : ProcessDataHelperBase
    {

        public override string WriteCurrentValue(string sDataSource, string sTagName, TagDataType iAOLDataType, float fValue, string sValue)
        {
            // An empty string means success. Any caught exception fills it with its message and
            // stack trace.
            string sReturn = string.Empty;
            try
            {
                // The manager's tags are cleared first, so it holds only the tag created here.
                m_PMEPDManager.Tags.Clear();

                dynamic NewTag = Activator.CreateInstance(m_PMEPDTagType, sTagName, sDataSource);

                if (NewTag != null)
                {
                    m_PMEPDManager.Tags.Add(Guid.NewGuid(), NewTag);
                    NewTag.AttributeRequest.AttributeName = "VAL";
                    // Only single-precision tags take fValue. Every other data type writes sValue.
                    if (iAOLDataType == TagDataType.DataType_Single)
                    {
                        NewTag.AttributeRequest.Data.Value = fValue;
                    }
                    else
                    {
                        NewTag.AttributeRequest.Data.Value = sValue;
                    }
                    NewTag.AttributeRequest.Data.Status = (short)-1;
                    NewTag.AttributeRequest.Data.Level = 0;
                    NewTag.AttributeRequest.Write(DateTime.Now, true);
                }
            }
            catch (Exception x)
            {
                sReturn = x.Message + "\r\n" + x.StackTrace;

            }
            if (sReturn.Length > 0)
            {
                // Appends the reflected class name and method signature so the caller can see
                // where the error arose.
                sReturn += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sReturn;
        }

    }
}
