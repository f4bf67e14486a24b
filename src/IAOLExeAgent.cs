/*
 * Single-member contract for an agent told to end its executable via EndExe, which takes no
 * arguments and returns nothing.
 */
using System.Runtime.ConstrainedExecution;
using System.Runtime.Remoting;
using System.Windows;
using System.Windows.Forms;
using WinApp = System.Windows.Forms;
using al=AOLLocalization;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Win32;

namespace WelraRel
{
	public interface IAOLExeAgent
	{
		void EndExe();
	}
}
