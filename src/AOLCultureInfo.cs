/*
 * Carries a culture's display name, name and three-letter name as plain settable properties with
 * no validation; each getter returns what was last assigned, or null before any assignment.
 */
namespace WelraRel {
    public class AOLCultureInfo {
        private string m_displayName;
        private string m_Name;
        private string m_ThreeLetterName;


        public string DisplayName {
            get {
                return m_displayName;
            }
            set {
                m_displayName = value;
            }
        }

        public string Name {
            get {
                return m_Name;
            }
            set {
                m_Name = value;
            }
        }


        public string ThreeLetterName {
            get {
                return m_ThreeLetterName;
            }
            set {
                m_ThreeLetterName = value;
            }
        }

    }
}
