using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using BelneLia.Cxs;
using BelneLia.Cxs.Plugin;
using BelneLia.CxsAdapter;
using BelneLia.CxsAdapter.PluginCommon;
using BelneLia.ProcessData;
using static System.Double;
using static System.FormattableString;
using static BelneLia.InvariantCurrentCulture.ComputerCultureInfo;
using static BelneLia.ProcessData.ProcessDataInvariantHelper;

namespace WelraRel {
    public partial class AOLCOMProcessDataHelper : ProcessDataHelperBase
    {
    }
}
