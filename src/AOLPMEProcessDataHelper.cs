/*
 * Gives read-only access to a stored manager object and two Type values, returning the held fields
 * with no further logic.
 */
using System;

namespace WelraRel {
    public partial class AOLPMEProcessDataHelper : ProcessDataHelperBase {
        #region Variables
        /// <summary>
        /// Typed dynamic so calls on it bind at run time; it starts null, so PMEPDManager returns
        /// null until something assigns it.
        /// </summary>
        private dynamic m_PMEPDManager = null;

        #endregion

        #region Properties
        public object PMEPDManager {
            get {
                return m_PMEPDManager;
            }
        }
        public Type PMEPDTagType {
            get {
                return m_PMEPDTagType;
            }
        }
        public Type SteppedEnumType {
            get {
                return m_SteppedEnumType;
            }
        }
        #endregion
    }
}
