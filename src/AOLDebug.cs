namespace WelraRel
{
    /// <summary>
    /// Static debug switches. The private flags can be changed only by editing their initial
    /// values, because no setter exists and the Is... methods only read them.
    /// </summary>
    public class AOLDebug
    {
        // Default is always FALSE.
        // You need to manually set AOL debug and Svc debug to TRUE in order to do debugging.
        private static bool m_Debug = false;
        private static bool m_FormDebug = false;
        private static bool m_ServiceDebug = false;

        private static bool m_Debug_EDR = false;

        public static string m_EDRXeqDir = @"C:\EDR\main\XEQ";

        // Debug DMCplus OfflineToOnline.
        public static bool m_DebugOfflineToOnline = false;
        public static string m_FileNameForOfflineToOnlineSpeed = "OfflineToOnlineDBGInfo.txt";
        public static string m_FilePathNameForOfflineToOnlineSpeed = "";

        public static double m_OfflineToOnlineSpeed = 0.0;
        /// <summary>
        /// Starts far above any real speed so the first measured speed always becomes the minimum;
        /// the maximum starts at zero for the same reason.
        /// </summary>
        public static double m_OfflineToOnlineSpeedMin = 1e35;
        public static double m_OfflineToOnlineSpeedMax = 0.0;

        public static bool IsAOLDebug()
        {
            return m_Debug;
        }

        public static bool IsFormDebug()
        {
            return m_FormDebug;
        }

        public static bool IsAOLSvcDebug()
        {
            return m_ServiceDebug;
        }

        public static bool IsEDRDebug()
        {
            return m_Debug_EDR;
        }
    }
}
