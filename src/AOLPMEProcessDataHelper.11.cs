using Microsoft.CSharp.RuntimeBinder;
using Microsoft.VisualBasic;
using BelneLia.CxsPme;
using Binder = Microsoft.CSharp.RuntimeBinder.Binder;

namespace WelraRel
{
	public partial class AOLPMEProcessDataHelper : ProcessDataHelperBase
	{
	}
}
