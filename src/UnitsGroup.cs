using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace WelraRel
{
    /// <summary>
    /// Class of the units group.
    /// </summary>
    public partial class UnitsGroup:IDisposable
    {
        #region Private data definition

        /// <summary>
        /// Count of user-defined unit types; it stays zero until something sets it.
        /// </summary>
        private short m_NumberOfCustomUnitTypes = 0;

        /// <summary>
        /// Dictionary of AOL unit type.
        /// </summary>
        public Dictionary<string, UnitType> dicUnitType;

        /// <summary>
        /// Boolean flag indicating whether the unit type list for
        /// the AOL application type has been found.
        /// </summary>
        private bool m_HasUTypeListForAOLAppType = false;

        /// <summary>
        /// Dynamic array of unit type id for the AOL application type.
        /// </summary>
        private Int32[] m_arrUTypeIDForAOLAppType;

        /// <summary>
        /// Dynamic array of unit type name for the AOL application type.
        /// </summary>
        private string[] m_arrUTypeNameForAOLAppType;

        /// <summary>
        /// Boolean flag indicating whether AspenPlus unit type list has been found.
        /// </summary>
        private bool m_HasUTypeListForAspenPlus = false;

        /// <summary>
        /// Dictionary of AspenPlus DisplayName vs. AOL UnitType IDs.
        /// </summary>
        public Dictionary<string, int> dicAspenPlusDisplayNameAOLUTypeID;

        /// <summary>
        /// Dictionary of AspenPlus DisplayName vs. AOL UserDefined UnitType IDs.
        /// </summary>
        public Dictionary<string, int> dicAspenPlusDisplayNameUAOLUTypeID;

        /// <summary>
        /// Dynamic array of unit type id for AspenPlus.
        /// </summary>
        private Int32[] m_arrUTypeIDForAspenPlus;

        /// <summary>
        /// Dynamic array of unit type name for AspenPlus.
        /// </summary>
        private string[] m_arrUTypeNameForAspenPlus;

        /// <summary>
        /// Boolean flag indicating whether HYSYS unit type list has been found.
        /// </summary>
        private bool m_HasUTypeListForHYSYS = false;

        /// <summary>
        /// Dictionary.
        /// The 'key' is AOL English unit type name. The 'value' is AOL unit type
        /// ID in the AOLDB.MAIN_undefUTypeModel table for HYSYS.
        /// </summary>
        public Dictionary<string, int> dicHYSYSDisplayNameAOLUTypeID;

        /// <summary>
        /// Dictionary.
        /// The 'key' is AOL English unit type name. The 'value' is AOL user 
        /// definedunit type ID in the AOLDB.MAIN_undefUTypeModel table for HYSYS.
        /// </summary>
        public Dictionary<string, int> dicHYSYSDisplayNameUAOLUTypeID;

        /// <summary>
        /// Dynamic array of unit type id for HYSYS.
        /// </summary>
        private Int32[] m_arrUTypeIDForHYSYS;

        /// <summary>
        /// Dynamic array of unit type name for HYSYS.
        /// </summary>
        private string[] m_arrUTypeNameForHYSYS;

        /// <summary>
        /// Boolean flag indicating whether the unit type list for
        /// ACM has been found.
        /// </summary>
        private bool m_HasUTypeListForACM = false;

        /// <summary>
        /// Dynamic array of unit type id for ACM.
        /// </summary>
        private Int32[] m_arrUTypeIDForACM;

        /// <summary>
        /// Dynamic array of unit type name for ACM.
        /// </summary>
        private string[] m_arrUTypeNameForACM;

        /// <summary>
        /// Boolean flag indicating whether the unit type list for
        /// EDR has been found.
        /// </summary>
        private bool m_HasUTypeListForEDR = false;

        /// <summary>
        /// Dynamic array of unit type id for EDR.
        /// </summary>
        private Int32[] m_arrUTypeIDForEDR;

        /// <summary>
        /// Dynamic array of unit type name for EDR.
        /// </summary>
        private string[] m_arrUTypeNameForEDR;

        /// <summary>
        /// Boolean flag indicating whether the unit type list for
        /// HYSYSEOVar has been found.
        /// </summary>
        private bool m_HasUTypeListForHYSYSEOVar = false;

        /// <summary>
        /// Dynamic array of unit type id for HYSYSEOVar.
        /// </summary>
        private Int32[] m_arrUTypeIDForHYSYSEOVar;

        /// <summary>
        /// Dynamic array of unit type name for HYSYSEOVar.
        /// </summary>
        private string[] m_arrUTypeNameForHYSYSEOVar;       

        /// <summary>
        /// Dictionary.
        /// The 'key' is AOL English unit type name. The 'value' is AOL user 
        /// defined unit type ID in the AOLDB.MAIN_undefUTypeModel table for ACM.
        /// </summary>
        public Dictionary<string, int> dicACMDisplayNameUAOLUTypeID;

        /// <summary>
        /// Dictionary.
        /// The 'key' is AOL English unit type name. The 'value' is AOL unit type
        /// ID in the AOLDB.MAIN_undefUTypeModel table for ACM.
        /// </summary>
        public Dictionary<string, int> dicACMDisplayNameAOLUTypeID;

        /// <summary>
        /// Dictionary.
        /// The 'key' is AOL English unit type name. The 'value' is AOL user 
        /// defined unit type ID in the AOLDB.MAIN_undefUTypeModel table for EDR.
        /// </summary>
        public Dictionary<string, int> dicEDRDisplayNameUAOLUTypeID;

        /// <summary>
        /// Dictionary.
        /// The 'key' is AOL English unit type name. The 'value' is AOL unit type
        /// ID in the AOLDB.MAIN_undefUTypeModel table for EDR. 
        /// </summary>
        public Dictionary<string, int> dicEDRDisplayNameAOLUTypeID;

        #endregion

        #region Dispose

        /// <summary>
        /// Records that Dispose has already run. It is never reset, so the dictionaries are cleared
        /// at most once.
        /// </summary>
        private bool m_Disposed = false;

        /// <summary>
        /// Releases the per-simulator display-name dictionaries; Dispose(bool) calls it.
        /// </summary>
        private void DisposeSimulatorDictionaries()
        {
            // Dispose can be called more than once; after the first call this guard skips all
            // clearing, so a second call never touches the dictionaries that were already set to
            // null.
            if (m_Disposed == false)
            {
                // The AspenPlus dictionaries are only cleared when the flag says the list was
                // found. If the flag is set to true without both dictionaries being created, Clear
                // throws a NullReferenceException here.
                if (m_HasUTypeListForAspenPlus == true)
                {
                    // Clear runs before the reference is dropped so that any other holder of the
                    // same dictionary object also sees it empty after Dispose.
                    this.dicAspenPlusDisplayNameAOLUTypeID.Clear();
                    this.dicAspenPlusDisplayNameAOLUTypeID = null;

                    this.dicAspenPlusDisplayNameUAOLUTypeID.Clear();
                    this.dicAspenPlusDisplayNameUAOLUTypeID = null;
                }

                // Both HYSYS dictionaries must exist whenever this flag is true; the standard and
                // the user-defined lookup are always released together.
                if (m_HasUTypeListForHYSYS == true)
                {
                    this.dicHYSYSDisplayNameAOLUTypeID.Clear();
                    this.dicHYSYSDisplayNameAOLUTypeID = null;

                    this.dicHYSYSDisplayNameUAOLUTypeID.Clear();
                    this.dicHYSYSDisplayNameUAOLUTypeID = null;
                }

                // The ACM pair is released only when the ACM list was found. Keep the flag and the
                // two dictionaries set together, or Dispose fails at the first Clear.
                if (m_HasUTypeListForACM == true)
                {
                    this.dicACMDisplayNameUAOLUTypeID.Clear();
                    this.dicACMDisplayNameUAOLUTypeID = null;

                    this.dicACMDisplayNameAOLUTypeID.Clear();
                    this.dicACMDisplayNameAOLUTypeID = null;
                }

                // The EDR pair follows the same rule as the other applications: the flag being
                // true requires both EDR dictionaries to be non-null.
                if (m_HasUTypeListForEDR == true)
                {
                    this.dicEDRDisplayNameUAOLUTypeID.Clear();
                    this.dicEDRDisplayNameUAOLUTypeID = null;

                    this.dicEDRDisplayNameAOLUTypeID.Clear();
                    this.dicEDRDisplayNameAOLUTypeID = null;
                }
            }

            // This is set even when no list was found, so later calls do nothing. Any member that
            // reads the dictionaries after Dispose gets null for each application whose list had
            // been found.
            m_Disposed = true;
        }

        #endregion
    }
}
