/*
 * Defines the shared contract for helpers that reach process data through named data sources:
 * subclasses connect to a source, browse its tags, read attributes, current values and history,
 * write values and clear tags. Every operation returns a string and hands results back through out
 * parameters or lists that the caller supplies. The base keeps the configured source names, the
 * list of connected source objects, the tag and source pairs that could not be found, and the last
 * connection error. A static probe tells whether a source offers the service category given by
 * CAT_ID_PDSERVICE.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using BelneLia.ADSA.Locator;


namespace WelraRel
{
    public abstract class ProcessDataHelperBase
    {
        /// <summary>
        /// This is passed as the category to QueryDataSourceProperties. The field is static and not
        /// readonly, so any code can reassign it for every instance.
        /// </summary>
        public static string CAT_ID_PDSERVICE = @"{714176e9-575e-4d8b-b02b-c1648cc1bbd4}";

        /// <summary>
        /// The reference is readonly but the contents are not, so subclasses fill this list;
        /// callers see it only through DataSourceNames.
        /// </summary>
        protected readonly List<string> m_lstDataSourceName = new List<string>();//暂不支持动态修改
        /// <summary>
        /// Elements are dynamic, so member calls on them are bound at run time.
        /// </summary>
        protected readonly List<dynamic> _dataSourceList = new List<dynamic>();

        //返回调用AddTag或WriteTag方法时，找不到Tag的Tag
        //返回的list中Tag是偶然的，因为无法知道哪些Tag是真正无效的Tag，只能知道数据源名中部分Tag无效
        private readonly List<Tuple<string, string>> m_lstInvalidTagNameDS = new List<Tuple<string, string>>();
        /// <summary>
        /// It starts empty and only derived classes can change it, through the protected setter.
        /// </summary>
        private string _dsConnectionError = string.Empty;

        protected ProcessDataHelperBase() { }

        /// <summary>
        /// 默认读取的属性名
        /// </summary>
        public abstract List<string> DefaulAttrNames { get; }

        /// <summary>
        /// 是否可获取PD
        /// </summary>
        public bool HasDataSource
        {
            // This depends only on this list, not on the configured names, so names can exist
            // while this still reports false.
            get { return _dataSourceList != null && _dataSourceList.Count > 0; }
        }

        /// <summary>
        /// 读取过程的数据源名
        /// </summary>
        public ReadOnlyCollection<string> DataSourceNames
        {
            // AsReadOnly wraps the live list, so callers see later additions but cannot add or
            // remove entries.
            get { return m_lstDataSourceName.AsReadOnly(); }
        }

        /// <summary>
        /// List<string>:存储143的数据源名称[0]和位号
        /// </summary>
        public List<Tuple<string, string>> InvalidTagNameDSTupleList
        {
            // This returns the field itself, not a copy, so callers can add to or clear the pairs
            // directly.
            get { return m_lstInvalidTagNameDS; }
        }
        /// <summary>
        /// 获取数据源的错误字符串
        /// </summary>
        public string DSConnectionError
        {
            get { return _dsConnectionError; }
            protected set { _dsConnectionError = value; }
        }

        /// <summary>
        /// 获取指定数据源是否支持PD
        /// </summary>
        /// <param name="dsDtaSourceName"></param>
        /// <param name="bContainsPDService"></param>
        /// <returns></returns>
        public static string ContainsProcessDataService(string dsDtaSourceName, out bool bContainsPDService)
        {
            string sError = "";
            // False is the default and stays false on every path where the query does not succeed.
            bContainsPDService = false;
            //如果对话框还未被呼出过下面的方法会报出异常:未将对象引用设置到对象的实例，
            //笔者能力有限，目前只能找到一个解决方法:确保先呼出过至少一次PlantExplroer对话框
            //因为使用的是这个对话框的数据源管理器
            try
            {
                //获取数据源的信息---------**未将对象引用设置到对象的实例**---------
                //1.配套[软件]得到的DSA连接对象 
                IAtDataSourceLocator2 dataSourceLocator = new DsaLocator();
                // This inner catch swallows any failure of the query or the cast, so an
                // unsupported source just leaves the flag false with no error text. Only
                // exceptions from creating the locator reach the outer catch.
                try
                {
                    // Only whether the call and cast succeed matters; the returned property bag is
                    // not used.
                    IAtPropertyBagEx propertyBag = (IAtPropertyBagEx)dataSourceLocator.QueryDataSourceProperties(CAT_ID_PDSERVICE, dsDtaSourceName);
                    bContainsPDService = true;
                }
                catch { }
            }
            catch (Exception exp)
            {
                sError = exp.Message + "\r\n" + exp.StackTrace;
            }
            // The Routine suffix is added only when an exception was caught.
            if (sError != "")
                sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            // Returns "" both when the service is present and when it is not, so callers must read
            // bContainsPDService to tell them apart.
            return sError;

        }

        /// <summary>
        /// 如果未连接数据源,使连接
        /// </summary>
        public abstract string ConnectToDataSourceIfNotYet(string dataSourceStr, out bool bConnected);

        /// <summary>
        /// 在数据源中查找匹配的位号
        /// </summary>
        public abstract string BrowseTags(string dataSourceName, BrowserTagsRequest request, BrowserTagsResult results);

        /// <summary>
        /// 一次性读取同一数据源的若干个位号的若干个属性值
        /// </summary>
        public abstract string GetTagAttributeValues(string tagName,
            string dataSourceName, List<string> attrNames, List<object> attrValues);

        /// <summary>
        /// 读取多个位号的历史值
        /// </summary>
        /// <param name="lstTagNameDSTuple"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="maxPoint"></param>
        /// <param name="lstTagNameDSListOfHValueQualityTuple"></param>
        /// <returns></returns>
        public abstract string GetMultipleTagsHistory(List<Tuple<string, string>> lstTagNameDSTuple,
            DateTime from, DateTime to, int maxPoint,
            List<Tuple<string, string, List<HistorianValueQuality>>> lstTagNameDSListOfHValueQualityTuple, AOLHistoryTypeEnum historyType);

        /// <summary>
        /// 读取多个位号的历史值(如果是连续周期，提供周期信息)
        /// </summary>
        /// <param name="lstTagNameDSTuple"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="maxPoint"></param>
        /// <param name="lstTagNameDSListOfHValueQualityTuple"></param>
        /// <param name="periodInMinutes"></param>
        /// <returns></returns>
        public abstract string GetMultipleTagsHistory(List<Tuple<string, string>> lstTagNameDSTuple,
            DateTime from, DateTime to, int maxPoint,
            List<Tuple<string, string, List<HistorianValueQuality>>> lstTagNameDSListOfHValueQualityTuple, AOLHistoryTypeEnum historyType,
            int periodInMinutes);

        /// <summary>
        /// 清除指定的数据源中的位号
        /// </summary>
        public abstract string ClearTags(string dataSourceName);

        #region IO api

        /// <summary>
        /// Results come back through three out parameters: a float value, a string value and a
        /// short quality code.
        /// </summary>
        public abstract string ReadCurrentValue(string sDataSource, string sTagName, TagDataType iAOLDataType, out float fValue, out string sValue, out short iAOLQual);
        public abstract string WriteCurrentValue(string sDataSource, string sTagName, TagDataType iAOLDataType, float fValue, string sValue);
        /// <summary>
        /// 从PD中获取到的值直接保存到TagPDIO中
        /// </summary>
        public abstract string ReadCurrentValues(string sDataSource, Dictionary<string, TagPDIO> dicTagNameUTagPDIO);
        /// <summary>
        /// 把需写PD值的位号压到TagPDIO中
        /// </summary>
        public abstract string WriteCurrentValues(string sDataSource, List<TagPDIO> lstTagPDIO);

        #endregion
    }
}
