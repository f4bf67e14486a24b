/*
 * Declares what a client exposes: identity and mode properties, a read-only PID, string-returning
 * calls, and DataReady, which also reports confirmation through an out flag.
 */
namespace WelraRel
{
    public interface IAOLClientForEngine
    {
        string ClientID { get; set; }
        string ClientName { get; set; }
        bool Interactive { get; set; }
        short SaveAfterRun { get; set; }
        int PID { get; }
        string MessageToConsole(string sMessage);
        string UnloadRTGUI();
        string LoadRTGUI();
        string DataReady(out bool bConfirmed);
        string EngineError(string sErrorMessage, short iAction);
        void StillAlife();
    }
}
