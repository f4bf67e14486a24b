/*
 * Control-panel contract covering appending lines, building the UGUI tab, disconnecting from an
 * engine, refreshing the display, initialization and toggling an update timer.
 */
using System.Windows.Forms;

namespace WelraRel
{
	public interface IAOLControlPanel
	{
		void AddLines(string sLine, bool bBlankLine);

		void BuildTabUGUI();
		void DisconnectFromEngineEx(bool bCalledFromEng);
		bool TimerForUpdatingRTUFormDataEnabled { get; set; }
		void UpdateDisplay();

		void InitializeControlPanel();

	}
}
