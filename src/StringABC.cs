/*
 * Bundles three strings fixed at construction; with no setters, the constructor's arguments, null
 * included, are what the properties return for the object's whole lifetime.
 */
namespace WelraRel
{
    public class StringABC
    {
        #region member variables

        private string m_StringA;
        private string m_StringB;
        private string m_StringC;

        #endregion

        #region constructors

        /// <summary>
        /// Arguments are stored as given, with no null or empty checks, and map in order to
        /// StringA, StringB and StringC.
        /// </summary>
        public StringABC(string sStringA, string sStringB, string sStringC)
        {
            this.m_StringA = sStringA;
            this.m_StringB = sStringB;
            this.m_StringC = sStringC;
        }

        #endregion

        #region public properties

        public string StringA
        {
            get
            {
                return this.m_StringA;
            }
        }

        public string StringB
        {
            get
            {
                return this.m_StringB;
            }
        }

        public string StringC
        {
            get
            {
                return this.m_StringC;
            }
        }

        #endregion
    }
}
