/*
 * Writes one value to a named tag on a data source and returns an empty string on success, or the
 * error text with the routine name on failure. The source is looked up by name in _dataSourceList,
 * its tags are cleared, and the tag is added and written with the current UTC time.
 */
namespace WelraRel
{
    using System.Linq;
    using System.Reflection;

    public partial class AOLCOMProcessDataHelper : ProcessDataHelperBase
    {
        public override string WriteCurrentValue(string sDataSource, string sTagName, TagDataType iAOLDataType, float fValue, string sValue)
        {
            string sReturnMsg = string.Empty;

            try
            {
                // Clear the data source's tags and add the tag to be written.
                dynamic dataSource = this._dataSourceList.FirstOrDefault(p => p.Name == sDataSource);

                // If no source matches the name, this call on a null dynamic throws, and the catch
                // below reports it.
                dataSource.Tags.RemoveAll();

                dynamic tag = dataSource.Tags.Add(sTagName);

                System.DateTime dtNow = System.DateTime.UtcNow;

                if (null != tag)
                {
                    // Only DataType_Single writes the float fValue; every other type writes the
                    // string sValue.
                    if (iAOLDataType == TagDataType.DataType_Single)
                    {
                        tag.WriteAttribute("VAL", dtNow, true, fValue, 0, (short)-1);
                    }
                    else
                    {
                        tag.WriteAttribute("VAL", dtNow, true, sValue, 0, (short)-1);
                    }
                }
            }
            catch (System.Exception err)
            {
                sReturnMsg = err.Message + "\r\n" + err.StackTrace;
            }

            // Only a failure gets the routine-name suffix, so an empty result means success.
            if (sReturnMsg.Length > 0)
            {
                sReturnMsg = sReturnMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sReturnMsg;
        }
    }
}
