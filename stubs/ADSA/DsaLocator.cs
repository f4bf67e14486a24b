// Stand-in for the data source locator of the historian's data source architecture
// (BelneLia.ADSA.Locator): it knows the data sources of the historian server stand-in
// (stubs/ProcessData/HistorianServer.cs) and the service categories each one offers.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BelneLia.ProcessData;

namespace BelneLia.ADSA.Locator
{
    public interface IAtPropertyBagEx
    {
    }

    public interface IAtDataSourceLocator2
    {
        object QueryDataSourceProperties(string sCategoryId, string sDataSourceName);
    }

    /// <summary>The properties of one service of a data source (the callers read none of them).</summary>
    public class AtPropertyBag : IAtPropertyBagEx
    {
    }

    public class DsaLocator : IAtDataSourceLocator2
    {
        /// <summary>
        /// The properties of the service of the given category on the data source; throws when the
        /// source is unknown or does not offer that service, as the locator does.
        /// </summary>
        public object QueryDataSourceProperties(string sCategoryId, string sDataSourceName)
        {
            HistorianSource src = HistorianServer.Find(HistorianServer.Load(), sDataSourceName);
            if (src == null)
                throw new COMException("Data source " + sDataSourceName + " is not defined.");
            if (!src.Services.Exists(s => string.Equals(s, sCategoryId, StringComparison.OrdinalIgnoreCase)))
                throw new COMException("Data source " + sDataSourceName + " does not offer service " + sCategoryId + ".");
            return new AtPropertyBag();
        }
    }
}
