using System;
using System.ComponentModel; // required for BackgroundWorker class
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;

namespace WelraRel
{
    /// <summary>
    /// Provides PMEx data helper functionality. PMEx data source type is mapped as PI in context. Refer to 
    /// the following base method for more details.
    /// 
    /// Note: The implementation of this class should behave as closely to the Excel Tools Data Reader/Writer 
    /// as possible. This consolidates all of the shared logic in a single location in the event any 
    /// behavior changes need to be made to one or both items.
    /// </summary>
    public partial class AOLPMEProcessDataHelper : ProcessDataHelperBase
    {

        /// <summary>
        /// This method has been replaced by a non-blocking asynchronous 
        /// partner method (WriteCurrentValuesAsync) that supports a progress update function.
        /// </summary>
        public override string WriteCurrentValues(string sDataSource, List<TagPDIO> lstTagPDIO)
        {
            string sErrorMessage = string.Empty;
            try
            {
                string sTags;
                dynamic m_item = null;
                List<dynamic> lstItems = new List<dynamic>();
                // The shared Tags collection is cleared first so tags from an earlier call are not
                // written again.
                m_PMEPDManager.Tags.Clear();
                for (int iCount = 0; iCount < lstTagPDIO.Count; iCount++)
                {
                    sTags = lstTagPDIO[iCount].TagName;
                    // The tag object is built late-bound from the loaded type; the format argument
                    // is the first value of the format enum.
                    m_item = Activator.CreateInstance(m_PMEPDTagType, new object[] { sTags, sDataSource, "", "VAL", Enum.GetValues(m_FormatEnumType).GetValue(0) });
                    m_PMEPDManager.Tags.Add(Guid.NewGuid(), m_item);
                    lstItems.Add(m_item);
                    m_item.AttributeRequest.AttributeName = "VAL";

                    // Single values go out as numbers; every other data type is sent as its text
                    // value.
                    if (lstTagPDIO[iCount].ValueDataType == TagDataType.DataType_Single)
                        m_item.AttributeRequest.Data.Value = lstTagPDIO[iCount].Value;
                    else
                        m_item.AttributeRequest.Data.Value = lstTagPDIO[iCount].CharVal;

                    // Status -1 with Valid set marks the value as good, and UseCurrentTime stamps
                    // it with the server's current time.
                    m_item.AttributeRequest.Data.Status = (short)-1;
                    m_item.AttributeRequest.Data.Level = 0;
                    m_item.AttributeRequest.Data.UseCurrentTime = true;
                    m_item.AttributeRequest.Data.Valid = true;
                }

                // All queued tags are written in one call.
                m_PMEPDManager.Tags.WriteAttributes();

                dynamic queryResult;

                // The last tag's query result is read here; earlier tags of the batch write are
                // checked below. If the list is empty, m_item stays null and this
                // line throws, so the catch returns the exception text.
                queryResult = m_item.AttributeRequest.QueryResult;

                // Assign the error text (which may be empty)
                sErrorMessage = queryResult.Text;

                // If query result indicates error, return error
                if (queryResult.Status != Enum.GetValues(_queryStatusType).GetValue(5))
                {
                    // Set your error message
                    sErrorMessage = queryResult.Text;
                }

                // Earlier tags of the batch are checked too so their write errors are reported.
                for (int iItem = 0; iItem < lstItems.Count - 1; iItem++)
                {
                    dynamic itemResult = lstItems[iItem].AttributeRequest.QueryResult;
                    if (itemResult.Status != Enum.GetValues(_queryStatusType).GetValue(5))
                        sErrorMessage += (sErrorMessage.Length > 0 ? "\r\n" : "") + itemResult.Text;
                }
            }
            catch (Exception exc2)
            {
                // Exception details replace any earlier text so the caller gets a non-empty
                // message.
                sErrorMessage = exc2.Message + "\r\n" + exc2.StackTrace;
            }
            // Add routine
            if (sErrorMessage.Length > 0)
                sErrorMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            // Done
            return sErrorMessage;
        }

    }
}
