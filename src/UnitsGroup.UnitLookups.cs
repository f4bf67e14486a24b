/*
 * Builds and queries per-application lookup tables that map physical type display names to IDs
 * over the shared dicUnitType collection of UnitType entries. Four builders (Aspen Plus, HYSYS,
 * ACM, EDR) each pick a subset of unit types and fill an exact-case and an upper-case name-to-ID
 * dictionary, plus a sorted name array with a matching ID array.
 * GetUTIDByUTDisplayNameExactByModelType builds the table it needs on first use and sets a flag,
 * so later calls reuse it. GetUTIDByHYSYSDisplayNameExact and the application-type lookup read the
 * HYSYS upper-case dictionary directly, so that table must already have been built. The remaining
 * methods find a UnitType by its string ID key and pass the request to it, and most report failure
 * through a returned message that is empty on success.
 */
using AOLLocalization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace WelraRel
{
    public partial class UnitsGroup : IDisposable
    {
        /// <summary>
        /// Fills the Aspen Plus member arrays. When dicUnitType is empty it sets both arrays to
        /// null and returns an empty string, without calling the builder, so the Aspen Plus name
        /// dictionaries keep whatever they held before.
        /// </summary>
        private string SetUnitTypeListForAspenPlus()
        {
            string RC = "";
            try
            {
                if (dicUnitType.Count == 0) { m_arrUTypeNameForAspenPlus = null; m_arrUTypeIDForAspenPlus = null; goto Finished; }

                // The member fields are passed as out arguments, so the builder's early null
                // assignments reach them at once; if the build fails partway, both arrays are left
                // null rather than holding an older list.
                RC = SetUnitTypeListForAspenPlus(out m_arrUTypeNameForAspenPlus, out m_arrUTypeIDForAspenPlus);
                if (RC != "") { goto Finished; }
            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

            // Shared exit pattern: on any error, the message gets "Routine=" plus the class name
            // and the full method signature, such as its return type and parameters. This tells
            // apart overloads that share a name.
            Finished:
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }

        /// <summary>
        /// Selects every unit type that is UsedInAPlus or Removable. It registers each one's
        /// DisplayName in an exact-case dictionary and an upper-case dictionary, both mapping to
        /// the type's ID. It returns sorted names with a parallel ID array, and both outputs stay
        /// null on an empty collection or on failure.
        /// </summary>
        private string SetUnitTypeListForAspenPlus(out string[] arrUTypeNameForAspenPlus, out int[] arrUTypeIDForAspenPlus)
        {
            string RC = "";
            List<string> lst = null;
            List<int> lngs = null;
            arrUTypeNameForAspenPlus = null;
            arrUTypeIDForAspenPlus = null;

            int j = 0;
            string sDN = "";
            try
            {
                // An empty collection returns success with null outputs and does not create or
                // clear the two dictionaries.
                if (dicUnitType.Count == 0) { goto Finished; }
                lst = new List<String>();
                lngs = new List<Int32>();

                // The dictionaries are reset before refilling, so names from an earlier build
                // cannot survive a rebuild.
                if (dicAspenPlusDisplayNameUAOLUTypeID == null) { dicAspenPlusDisplayNameUAOLUTypeID = new Dictionary<string, int>(); } else { dicAspenPlusDisplayNameUAOLUTypeID.Clear(); }
                if (dicAspenPlusDisplayNameAOLUTypeID == null) { dicAspenPlusDisplayNameAOLUTypeID = new Dictionary<string, int>(); } else { dicAspenPlusDisplayNameAOLUTypeID.Clear(); }

                foreach (UnitType ut in dicUnitType.Values)
                {
                    if (ut.UsedInAPlus || ut.Removable)
                    {
                        sDN = ut.DisplayName;
                        lst.Add(sDN);
                        // Dictionary.Add throws on a duplicate key, so two selected types with the
                        // same display name make the whole build fail. Names that differ only by
                        // case fail on the upper-case add that follows. The exception text becomes
                        // the returned message.
                        dicAspenPlusDisplayNameAOLUTypeID.Add(sDN, ut.ID);
                        dicAspenPlusDisplayNameUAOLUTypeID.Add(sDN.ToUpper(), ut.ID);
                    }
                }

                // The default string sort orders the names; the ID array is then derived from this
                // order rather than from the collection's order.
                lst.Sort();
                // Each sorted name is looked up in the exact-case dictionary to keep IDs aligned
                // by index. For example, Temperature=5 and Pressure=3 give names [Pressure,
                // Temperature] and IDs [3, 5].
                for (j = 0; j <= (lst.Count - 1); j++) { lngs.Add(dicAspenPlusDisplayNameAOLUTypeID[lst[j]]); }

                arrUTypeNameForAspenPlus = lst.ToArray();
                arrUTypeIDForAspenPlus = lngs.ToArray();
            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

        Finished:
            ArrayUtils.NullAStringList(ref lst);
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }

        /// <summary>
        /// Same as the Aspen Plus wrapper but for the HYSYS arrays: an empty collection nulls both
        /// member arrays and leaves the HYSYS dictionaries untouched.
        /// </summary>
        private string SetUnitTypeListForHYSYS()
        {
            string RC = "";
            try
            {
                if (dicUnitType.Count == 0) { m_arrUTypeNameForHYSYS = null; m_arrUTypeIDForHYSYS = null; goto Finished; }

                // The out arguments write straight into the member fields, so a failed build
                // leaves them null.
                RC = SetUnitTypeListForHYSYS(out m_arrUTypeNameForHYSYS, out m_arrUTypeIDForHYSYS);
                if (RC != "") { goto Finished; }
            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

        Finished:
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }

        /// <summary>
        /// Only unit types with a non-blank NameInHYSYS are used, and each contributes every entry
        /// of its m_lstHYSYSDisplayName list. One type can therefore appear under several names
        /// that all map to the same ID, and a type with an empty list adds nothing.
        /// </summary>
        private string SetUnitTypeListForHYSYS(out string[] arrUTypeNameForHYSYS, out int[] arrUTypeIDForHYSYS)
        {
            string RC = "";
            List<string> lst = null;
            List<int> lngs = null;
            arrUTypeNameForHYSYS = null;
            arrUTypeIDForHYSYS = null;

            int j = 0;
            try
            {
                if (dicUnitType.Count == 0) { goto Finished; }
                lst = new List<String>();
                lngs = new List<Int32>();

                // Resets or creates both HYSYS dictionaries so a rebuild starts from empty.
                if (dicHYSYSDisplayNameUAOLUTypeID != null) { dicHYSYSDisplayNameUAOLUTypeID.Clear(); } else { dicHYSYSDisplayNameUAOLUTypeID = new Dictionary<string, int>(); }
                if (dicHYSYSDisplayNameAOLUTypeID != null) { dicHYSYSDisplayNameAOLUTypeID.Clear(); } else { dicHYSYSDisplayNameAOLUTypeID = new Dictionary<string, int>(); }

                foreach (UnitType ut in dicUnitType.Values)
                {
                    if (!string.IsNullOrWhiteSpace(ut.NameInHYSYS))
                    {
                        if (ut.m_lstHYSYSDisplayName.Count > 0)
                        {
                            foreach (string sDN in ut.m_lstHYSYSDisplayName)
                            {
                                lst.Add(sDN);
                                // A display name shared by two types, or listed twice for one
                                // type, throws on Add and fails the build with the outputs still
                                // null.
                                dicHYSYSDisplayNameAOLUTypeID.Add(sDN, ut.ID);
                                dicHYSYSDisplayNameUAOLUTypeID.Add(sDN.ToUpper(), ut.ID);
                            }
                        }
                    }
                }

                lst.Sort();
                // The IDs follow the sorted name order, so the name and ID arrays are aligned by
                // index.
                for (j = 0; j <= (lst.Count - 1); j++) { lngs.Add(dicHYSYSDisplayNameAOLUTypeID[lst[j]]); }

                arrUTypeNameForHYSYS = lst.ToArray();
                arrUTypeIDForHYSYS = lngs.ToArray();
            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

        Finished:
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;

        }

        /// <summary>
        /// Builds the ACM table straight into the member arrays. Its selection is wider than Aspen
        /// Plus: any type UsedInAPlus, UsedByACM or Removable. On an empty collection it returns
        /// success and leaves the member arrays and dictionaries as they were.
        /// </summary>
        private string SetUnitTypeListForACM()
        {
            string RC = "";
            List<string> lst = null;
            List<int> lngs = null;

            int j = 0; string sDN = "";
            try
            {
                if (dicUnitType.Count == 0) { goto Finished; }
                lst = new List<String>();
                lngs = new List<Int32>();

                // Both ACM dictionaries start empty on every build.
                if (dicACMDisplayNameUAOLUTypeID == null) { dicACMDisplayNameUAOLUTypeID = new Dictionary<string, int>(); } else { dicACMDisplayNameUAOLUTypeID.Clear(); }
                if (dicACMDisplayNameAOLUTypeID == null) { dicACMDisplayNameAOLUTypeID = new Dictionary<string, int>(); } else { dicACMDisplayNameAOLUTypeID.Clear(); }

                foreach (UnitType ut in dicUnitType.Values)
                {
                    if (ut.UsedInAPlus || ut.UsedByACM() || ut.Removable)
                    {
                        sDN = ut.DisplayName;
                        lst.Add(sDN);
                        // Duplicate display names among the selected types throw here and the
                        // message is returned; the member arrays are assigned only after every add
                        // succeeds.
                        dicACMDisplayNameAOLUTypeID.Add(sDN, ut.ID);
                        dicACMDisplayNameUAOLUTypeID.Add(sDN.ToUpper(), ut.ID);
                    }
                }

                lst.Sort();
                // Maps each sorted name back to its ID through the exact-case dictionary, keeping
                // the two member arrays index-aligned.
                for (j = 0; j <= (lst.Count - 1); j++) { lngs.Add(dicACMDisplayNameAOLUTypeID[lst[j]]); }

                m_arrUTypeNameForACM = lst.ToArray();
                m_arrUTypeIDForACM = lngs.ToArray();
            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

        Finished:
            ArrayUtils.NullAStringList(ref lst);
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }

        /// <summary>
        /// Builds the EDR table like the ACM one, but the extra selection test is UsedByEDR. An
        /// empty collection returns success without changing the member arrays.
        /// </summary>
        private string SetUnitTypeListForEDR()
        {
            string RC = "";
            List<string> lst = null;
            List<int> lngs = null;

            int j = 0; string sDN = "";
            try
            {
                if (dicUnitType.Count == 0) { goto Finished; }
                lst = new List<String>();
                lngs = new List<Int32>();

                // Both EDR dictionaries start empty on every build.
                if (dicEDRDisplayNameUAOLUTypeID == null) { dicEDRDisplayNameUAOLUTypeID = new Dictionary<string, int>(); } else { dicEDRDisplayNameUAOLUTypeID.Clear(); }
                if (dicEDRDisplayNameAOLUTypeID == null) { dicEDRDisplayNameAOLUTypeID = new Dictionary<string, int>(); } else { dicEDRDisplayNameAOLUTypeID.Clear(); }

                foreach (UnitType ut in dicUnitType.Values)
                {
                    if (ut.UsedInAPlus || ut.UsedByEDR() || ut.Removable)
                    {
                        sDN = ut.DisplayName;
                        lst.Add(sDN);
                        // A display name shared by two selected types throws and fails the build.
                        dicEDRDisplayNameAOLUTypeID.Add(sDN, ut.ID);
                        dicEDRDisplayNameUAOLUTypeID.Add(sDN.ToUpper(), ut.ID);
                    }
                }

                lst.Sort();
                // The ID array follows the sorted name order.
                for (j = 0; j <= (lst.Count - 1); j++) { lngs.Add(dicEDRDisplayNameAOLUTypeID[lst[j]]); }

                m_arrUTypeNameForEDR = lst.ToArray();
                m_arrUTypeIDForEDR = lngs.ToArray();
            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

        Finished:
            ArrayUtils.NullAStringList(ref lst);
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }

        #region ======Get Units Physical Type ID routines
        /// <summary>
        /// Same as the overload below with a missing name treated as an error.
        /// </summary>
        public string GetUTIDBySysUTName(string sLongName, out Int32 iUTypeID)
        {
            return GetUTIDBySysUTName(sLongName, false, out  iUTypeID);
        }

        /// <summary>
        /// Scans every unit type and compares the string value of its UnitsType to sLongName,
        /// ignoring case with invariant culture. The first match in the collection's enumeration
        /// order wins. When nothing matches and bOKIfNotFound is true, it returns success with the
        /// ID left at -1, so callers must check for -1 themselves.
        /// </summary>
        public string GetUTIDBySysUTName(string sLongName, bool bOKIfNotFound, out Int32 iUTypeID)
        {
            string RC = "";
            iUTypeID = -1;
            try
            {
                foreach (UnitType i in dicUnitType.Values)
                {
                    if (i.UnitsType.GetStringValue().Equals(sLongName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        iUTypeID = i.ID; goto Finished;
                    }
                }

                // if we didn't find it and we're supposed to fail, then report the error
                if (!bOKIfNotFound) { RC = string.Format(AOLLocalization.Properties.Resources.PhysicalTypeNameNotFound, sLongName); }
            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

        Finished:
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }

        /// <summary>
        /// The search depends on AppContentBase.AOLApplicationType and starts from the
        /// dimensionless ID. Inside HYSYS, a HYSYS display name is tried first. Inside Aspen Plus,
        /// Aspen Plus display names are tried first. Each falls back to the other kind only for
        /// title pages. Any other application type tries HYSYS names and then every unit type's
        /// DisplayName with no UsedInAPlus filter.
        /// </summary>
        public string GetUTIDByUTDisplayNameExactByAOLAppType(UOMPurposeEnum iUOMPurpose, string sLongName, out Int32 iUTypeID)
        {
            string RC = "";

            // Default == no physical unit was matched, so track as dimensionless
            iUTypeID = AOLConstants.UNITROW_DIMENSIONLESS; // this is our internal ID for dimensionless type

            try
            {
                if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.InHYSYS)
                {
                    // first handle as if we are trying to match a HYSYS display name
                    RC = GetUTIDByHYSYSDisplayNameExact(sLongName, out iUTypeID);
                    // A HYSYS success makes this condition false and exits through the else
                    // branch. A failure on a non-title-page purpose also exits there, with the
                    // HYSYS error. Only a title-page failure clears the error and retries.
                    if ((RC != "") && (iUOMPurpose == UOMPurposeEnum.titlePage))
                    {
                        //Since HYSYS's Unknowns UOM was made to have an UOM display name of 'Dimensionless', we need to
                        //recover and check if we have an exact 'AOL display name' that matches users sLongName with a HYSYS App, 
                        //else it will fail on the next step below if there is no such HYSYS display name that matches sLongName in *.conv file
                        RC = "";
                        // The title-page retry matches only types that are UsedInAPlus; if none
                        // matches, control falls through to the not-found message.
                        foreach (UnitType i in dicUnitType.Values)
                        {
                            if (i.UsedInAPlus && i.DisplayName.Equals(sLongName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                iUTypeID = i.ID; goto Finished;
                            }
                        }

                    }
                    else
                    {
                        goto Finished;
                    }
                }
                else if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.InAspenPlus)
                {
                    // first handle as if we are trying to match an Aspen Plus display name
                    foreach (UnitType i in dicUnitType.Values)
                    {
                        // A case-insensitive, first-match scan over Aspen Plus display names.
                        if (i.UsedInAPlus && i.DisplayName.Equals(sLongName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            iUTypeID = i.ID; goto Finished;
                        }
                    }

                    // if we did not find it, only title pages get a second try; anything else is reported as not found.
                    if (iUOMPurpose == UOMPurposeEnum.titlePage)
                    {
                        //Since HYSYS's Unknowns UOM was made to have an UOM display name of 'Dimensionless', we need to
                        //recover and check if we have an exact 'HYSYS display name' that matches users sLongName (sPhysicalType inside a LIT page)
                        RC = GetUTIDByHYSYSDisplayNameExact(sLongName, out iUTypeID);
                        // The HYSYS lookup's result, success or error, is returned as is; it does
                        // not fall through to the generic not-found message.
                        goto Finished;
                    }
                }
                else
                {
                    // First try to match a HYSYS display name exactly
                    string sLongNameU = sLongName.ToUpper();
                    // This uses the HYSYS upper-case dictionary, so the HYSYS table must have been
                    // built before this branch runs.
                    if (dicHYSYSDisplayNameUAOLUTypeID.ContainsKey(sLongNameU))
                    {
                        iUTypeID = dicHYSYSDisplayNameUAOLUTypeID[sLongNameU];
                        goto Finished;
                    }

                    // Didn't match HYSYS display name.  Try matching to Aspen Plus display name (however Dimensionless will error because the AP display name for dimensionless is empty)
                    foreach (UnitType i in dicUnitType.Values)
                    {
                        // This fallback checks DisplayName on every unit type without a
                        // UsedInAPlus filter, so it accepts names the Aspen Plus branch would
                        // reject.
                        if (i.DisplayName.Equals(sLongName, StringComparison.InvariantCultureIgnoreCase)) { iUTypeID = i.ID; goto Finished; }
                    }
                }

                // Reached only when no branch matched. The out ID is not reset here, so it holds
                // whatever the last attempt left in it.
                RC = string.Format(AOLLocalization.Properties.Resources.PhysicalTypeNameNotFound, sLongName);
            }
            catch (Exception exc) { RC = exc.Message + "\r\n" + exc.StackTrace; }

        Finished:
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }

        /// <summary>
        /// Picks the lookup table by model type, builds it on first use, and resolves the name
        /// case-insensitively by upper-casing it. For example, BKP with "pressure" looks up
        /// "PRESSURE" in the Aspen Plus upper-case dictionary. A name missing from the table
        /// returns a not-found message with the ID left at the dimensionless default.
        /// </summary>
        public string GetUTIDByUTDisplayNameExactByModelType(ModelTypeEnum iModelType, string sPhysicalTypeDisplayName, out Int32 iUTypeID)
        {
            string RC = "";

            // Default == no physical unit was matched, so track as dimensionless
            iUTypeID = AOLConstants.UNITROW_DIMENSIONLESS; // this is our internal ID for dimensionless type

            try
            {
                string sPhysicalTypeDisplayNameU = sPhysicalTypeDisplayName.ToUpper();
                // BKP, APW and APWZ share the Aspen Plus table; HSC and HSCZ use HYSYS; ACMF, AUF,
                // AMRF and DYNF use ACM; EDR uses its own. Any other model type returns the
                // unknown-model message.
                switch (iModelType)
                {
                    case ModelTypeEnum.BKP:
                    case ModelTypeEnum.APW:
                    case ModelTypeEnum.APWZ:
                        // The flag is set only after a successful build, so a failed build is
                        // tried again on the next call.
                        if (!m_HasUTypeListForAspenPlus) { RC = SetUnitTypeListForAspenPlus(); if (RC != "") { goto Finished; } m_HasUTypeListForAspenPlus = true; }
                        if (!dicAspenPlusDisplayNameUAOLUTypeID.ContainsKey(sPhysicalTypeDisplayNameU)) { RC = string.Format(AOLLocalization.Properties.Resources.PhysicalTypeNameNotFound, sPhysicalTypeDisplayName); goto Finished; }
                        iUTypeID = dicAspenPlusDisplayNameUAOLUTypeID[sPhysicalTypeDisplayNameU];
                        break;

                    case ModelTypeEnum.HSC:
                    case ModelTypeEnum.HSCZ:
                        // Builds the HYSYS table, which the application-type lookup and
                        // GetUTIDByHYSYSDisplayNameExact also read.
                        if (!m_HasUTypeListForHYSYS) { RC = SetUnitTypeListForHYSYS(); if (RC != "") { goto Finished; } m_HasUTypeListForHYSYS = true; }
                        if (!dicHYSYSDisplayNameUAOLUTypeID.ContainsKey(sPhysicalTypeDisplayNameU)) { RC = string.Format(AOLLocalization.Properties.Resources.PhysicalTypeNameNotFound, sPhysicalTypeDisplayName); goto Finished; }
                        iUTypeID = dicHYSYSDisplayNameUAOLUTypeID[sPhysicalTypeDisplayNameU];
                        break;

                    case ModelTypeEnum.ACMF:
                    case ModelTypeEnum.AUF:
                    case ModelTypeEnum.AMRF:
                    case ModelTypeEnum.DYNF:
                        // The ACM table is shared by four model types, so it is built once for
                        // whichever of them asks first.
                        if (!m_HasUTypeListForACM) { RC = SetUnitTypeListForACM(); if (RC != "") { goto Finished; } m_HasUTypeListForACM = true; }
                        if (!dicACMDisplayNameUAOLUTypeID.ContainsKey(sPhysicalTypeDisplayNameU)) { RC = string.Format(AOLLocalization.Properties.Resources.PhysicalTypeNameNotFound, sPhysicalTypeDisplayName); goto Finished; }
                        iUTypeID = dicACMDisplayNameUAOLUTypeID[sPhysicalTypeDisplayNameU];
                        break;

                    case ModelTypeEnum.EDR:
                        // The EDR table is built lazily in the same way, guarded by its own flag.
                        if (!m_HasUTypeListForEDR) { RC = SetUnitTypeListForEDR(); if (RC != "") { goto Finished; } m_HasUTypeListForEDR = true; }
                        if (!dicEDRDisplayNameUAOLUTypeID.ContainsKey(sPhysicalTypeDisplayNameU)) { RC = string.Format(AOLLocalization.Properties.Resources.PhysicalTypeNameNotFound, sPhysicalTypeDisplayName); goto Finished; }
                        iUTypeID = dicEDRDisplayNameUAOLUTypeID[sPhysicalTypeDisplayNameU];
                        break;

                    default:
                        RC = string.Format(AOLLocalization.Properties.Resources.UnknownModelTypeEncountered, iModelType.ToString());
                        goto Finished;
                }
            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

        Finished:
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }

        /// <summary>
        /// Two checks must pass: the upper-cased name must be in the HYSYS upper-case dictionary,
        /// and the ID found must also be a key of dicUnitType. It does not build the HYSYS table
        /// itself.
        /// </summary>
        public string GetUTIDByHYSYSDisplayNameExact(string sDisplayName, out Int32 iUTID)
        {
            string RC = "";

            // Default == no physical unit was matched, so track as dimensionless
            iUTID = AOLConstants.UNITROW_DIMENSIONLESS; // this is our internal ID for dimensionless type

            try
            {
                string sDisplayNameU = sDisplayName.ToUpper();
                if (!dicHYSYSDisplayNameUAOLUTypeID.ContainsKey(sDisplayNameU)) { RC = string.Format(AOLLocalization.Properties.Resources.DisplayNameForPhysicalTypeNotRecognized, sDisplayName); goto Finished; }
                Int32 iID = dicHYSYSDisplayNameUAOLUTypeID[sDisplayNameU];
                // The ID is assigned before the second check, so if that check fails the caller
                // still gets the ID found along with the error.
                iUTID = iID;
                // dicUnitType is keyed by the decimal string of the ID, so ID 12 is looked up as
                // "12".
                string sID = iID.ToString();
                if (!dicUnitType.ContainsKey(sID)) { RC = string.Format(AOLLocalization.Properties.Resources.UnexpectedPhysicalTypeIDEncountered, sID); goto Finished; }
            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

        Finished:
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }
        #endregion

        #region ======Get Step/Col text routines
        /// <summary>
        /// Returns the stored DisplayName for a string type ID, or an empty name with an
        /// unrecognized-key message.
        /// </summary>
        public string GetSysUTDisplayNameByUTID(string sID, out String sSysUTypeDisplayName)
        {
            string RC = "";

            // Default = failed to get Display name.
            sSysUTypeDisplayName = "";

            try
            {
                if (!dicUnitType.ContainsKey(sID)) { RC = string.Format(AOLLocalization.Properties.Resources.TheKeyForPhysicalTypeIsNotRecognized, sID); goto Finished; }
                sSysUTypeDisplayName = dicUnitType[sID].DisplayName;

            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

        Finished:
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }

        /// <summary>
        /// iUnitRow is the physical type ID and iUnitCol the unit ID; both are turned into string
        /// keys. The type's display name is set before the unit name lookup, so a unit lookup
        /// failure still returns the type name.
        /// </summary>
        public string GetSysUTDisplayNameAndUNameByUTIDUID(UOMPurposeEnum iUOMPurpose, Int32 iUnitRow, Int32 iUnitCol, out string sSysUTypeDisplayName, out string sSysUName)
        {
            string RC = "";

            // Default = failed to get Display name.
            sSysUTypeDisplayName = "";
            sSysUName = "";

            try
            {
                string sUTypeID = iUnitRow.ToString();
                if (!dicUnitType.ContainsKey(sUTypeID)) { RC = string.Format(AOLLocalization.Properties.Resources.TheKeyForPhysicalTypeIsNotRecognized, sUTypeID); goto Finished; }
                UnitType ut = dicUnitType[sUTypeID];
                sSysUTypeDisplayName = ut.DisplayName;
                string sUID = iUnitCol.ToString();
                // The unit name lookup is passed to the UnitType with the given purpose, and its
                // message becomes this method's result.
                RC = ut.GetUnitsNameByID(iUOMPurpose, sUID, out sSysUName);
                if (RC != "") { goto Finished; }
            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

        Finished:
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }

        /// <summary>
        /// Checks the type key, then lets the UnitType work out the display name from the variable
        /// type and the incoming name.
        /// </summary>
        public string GetPhysicalTypeDisplayNameByUTID(VariableTypeEnum iVariableType, string sPhysicalTypeDisplayNameIn, string sID, out String sPhysicalTypeDisplayNameOut)
        {
            string RC = "";

            // Default = failed to get Display name.
            sPhysicalTypeDisplayNameOut = "";

            try
            {
                if (!dicUnitType.ContainsKey(sID)) { RC = string.Format(AOLLocalization.Properties.Resources.TheKeyForPhysicalTypeIsNotRecognized, sID); goto Finished; }
                RC = dicUnitType[sID].GetPhysicalTypeDisplayName(iVariableType, sPhysicalTypeDisplayNameIn, out sPhysicalTypeDisplayNameOut);
                if (RC != "") { goto Finished; }
            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

        Finished:
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }

        /// <summary>
        /// Same key check as above; the UnitType chooses the name from the purpose and the incoming
        /// name.
        /// </summary>
        public string GetPhysicalTypeDisplayNameByUTIDByAOLAppType(UOMPurposeEnum iUOMPurpose, string sPhysicalTypeDisplayNameIn, string sID, out String sPhysicalTypeDisplayNameOut)
        {
            string RC = "";

            // Default = failed to get Display name.
            sPhysicalTypeDisplayNameOut = "";

            try
            {
                if (!dicUnitType.ContainsKey(sID)) { RC = string.Format(AOLLocalization.Properties.Resources.TheKeyForPhysicalTypeIsNotRecognized, sID); goto Finished; }
                RC = dicUnitType[sID].GetPhysicalTypeDisplayNameByAOLAppType(iUOMPurpose, sPhysicalTypeDisplayNameIn, out sPhysicalTypeDisplayNameOut);
                if (RC != "") { goto Finished; }
            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

        Finished:
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }

        /// <summary>
        /// This overload chooses the display name from an explicit application type instead of a
        /// purpose and incoming name.
        /// </summary>
        public string GetPhysicalTypeDisplayNameByUTIDByAOLAppType(AOLAppTypeEnum iAOLAppType, string sID, out string sPhysicalTypeDisplayNameOut)
        {
            string RC = "";

            // Default = failed to get Display name.
            sPhysicalTypeDisplayNameOut = "";

            try
            {
                if (!dicUnitType.ContainsKey(sID)) { RC = string.Format(AOLLocalization.Properties.Resources.TheKeyForPhysicalTypeIsNotRecognized, sID); goto Finished; }
                RC = dicUnitType[sID].GetPhysicalTypeDisplayNameByAOLAppType(iAOLAppType, out sPhysicalTypeDisplayNameOut);
                if (RC != "") { goto Finished; }
            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

        Finished:
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }

        /// <summary>
        /// Takes both IDs as strings and resolves the unit name by purpose.
        /// </summary>
        public string GetUNameByIDs(UOMPurposeEnum iUOMPurpose, string sUTypeID, string sUID, out String sUnitsName)
        {
            string RC = "";

            // Default = failed to get Units name.
            sUnitsName = "";

            try
            {
                if (!dicUnitType.ContainsKey(sUTypeID)) { RC = string.Format(AOLLocalization.Properties.Resources.TheKeyForPhysicalTypeIsNotRecognized, sUTypeID); goto Finished; }
                RC = dicUnitType[sUTypeID].GetUnitsNameByID(iUOMPurpose, sUID, out sUnitsName);
            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

        Finished:
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }

        /// <summary>
        /// Takes integer row and column IDs and resolves the unit name by model type rather than by
        /// purpose.
        /// </summary>
        public string GetUNameByIDs(ModelTypeEnum iModelType, Int32 iUnitRow, Int32 iUnitCol, out String sUnitsName)
        {
            string RC = "";

            // Default = failed to get Units name.
            sUnitsName = "";

            try
            {
                string sUTypeID = iUnitRow.ToString();
                string sUID = iUnitCol.ToString();
                if (!dicUnitType.ContainsKey(sUTypeID)) { RC = string.Format(AOLLocalization.Properties.Resources.TheKeyForPhysicalTypeIsNotRecognized, sUTypeID); goto Finished; }
                RC = dicUnitType[sUTypeID].GetUnitsNameByID(iModelType, sUID, out sUnitsName);
            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

        Finished:
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }

        /// <summary>
        /// Returns whatever single string UnitType.GetUIDs produces for the "UID" argument; an
        /// unknown type key gives an empty string and an error.
        /// </summary>
        public string GetUIDs(string sUTypeID, out String sUIDs)
        {
            string RC = "";

            // Default = failed to get Unit IDs.
            sUIDs = "";

            try
            {
                if (!dicUnitType.ContainsKey(sUTypeID)) { RC = string.Format(AOLLocalization.Properties.Resources.TheKeyForPhysicalTypeIsNotRecognized, sUTypeID); goto Finished; }
                UnitType ut = dicUnitType[sUTypeID];
                sUIDs = ut.GetUIDs("UID");
            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

        Finished:
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }

        /// <summary>
        /// Both arrays start null, so a failed key check leaves the caller with nulls and a message
        /// rather than empty arrays.
        /// </summary>
        public string GetUIDsExByAppType(UOMPurposeEnum iUOMPurpose, AOLAppTypeEnum iAOLAppType, string sUTypeID, bool bOnUnitTypeChanged, out int[] arrUID, out string[] arrUName)
        {
            string RC = "";

            // Use empty lists and fail if we can't fulfill.
            arrUID = null;
            arrUName = null;
            try
            {
                if (!dicUnitType.ContainsKey(sUTypeID)) { RC = string.Format(AOLLocalization.Properties.Resources.TheKeyForPhysicalTypeIsNotRecognized, sUTypeID); goto Finished; }
                RC = dicUnitType[sUTypeID].GetUIDsExByAppType(iUOMPurpose, iAOLAppType, bOnUnitTypeChanged, out arrUID, out arrUName);
                if (RC != "") { goto Finished; }
            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

        Finished:
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }

        /// <summary>
        /// Reads a field of the UnitType object by name through reflection. Type.GetField(string)
        /// finds public fields only, so properties and non-public fields are not seen. An unknown
        /// type key or field name returns success with a null value, which looks the same to the
        /// caller as a field that holds null.
        /// </summary>
        public string GetProp(string sUTypeID, string sPropertyName, out object xObj)
        {
            string RC = "";

            xObj = null;
            try
            {
                if (!dicUnitType.ContainsKey(sUTypeID)) { goto Finished; }
                UnitType ut = dicUnitType[sUTypeID];

                FieldInfo p = ut.GetType().GetField(sPropertyName);
                if (p == null) { goto Finished; }
                xObj = p.GetValue(ut);
            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

        Finished:
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }

        /// <summary>
        /// Writes a public field of the UnitType by name through reflection. An unknown type key or
        /// field name returns success without writing anything. A value of the wrong type makes
        /// FieldInfo.SetValue throw, and that is returned as the message.
        /// </summary>
        public string SetProp(string sUTypeID, string sPropertyName, object xObj)
        {
            string RC = "";

            try
            {
                if (!dicUnitType.ContainsKey(sUTypeID)) { goto Finished; }
                UnitType ut = dicUnitType[sUTypeID];

                FieldInfo p;
                p = ut.GetType().GetField(sPropertyName);
                if (p == null) { goto Finished; }
                p.SetValue(ut, xObj);
            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

        Finished:
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }

        /// <summary>
        /// Unlike GetProp, an unknown type key here is an error; the field read for the unit sUID
        /// is passed to the UnitType.
        /// </summary>
        public string GetUProp(string sUTypeID, string sUID, string sPropertyName, out object xObj)
        {
            string RC = "";

            xObj = null;
            try
            {
                if (!dicUnitType.ContainsKey(sUTypeID)) { RC = string.Format(AOLLocalization.Properties.Resources.InvalidPhysicalTypeIDIsEncountered, sUTypeID); goto Finished; }
                RC = dicUnitType[sUTypeID].GetProp(sUID, sPropertyName, out xObj);
                if (RC != "") { goto Finished; }
            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

        Finished:
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }

        /// <summary>
        /// Rejects an unknown type key with a message, then leaves the unit-level write to the
        /// UnitType.
        /// </summary>
        public string SetUProp(string sUTypeID, string sUID, string sPropertyName, object xObj)
        {
            string RC = "";

            try
            {
                if (!dicUnitType.ContainsKey(sUTypeID)) { RC = string.Format(AOLLocalization.Properties.Resources.InvalidPhysicalTypeIDIsEncountered, sUTypeID); goto Finished; }
                RC = dicUnitType[sUTypeID].SetProp(sUID, sPropertyName, xObj);
                if (RC != "") { goto Finished; }
            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

        Finished:
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }

        /// <summary>
        /// Because this returns the ID itself rather than a message, every failure is thrown as an
        /// Exception carrying the built message. Callers therefore never receive a fallback value.
        /// </summary>
        public Int32 GetBaseUID(string sUTypeID)
        {
            string RC = "";

            Int32 iBaseUID = 0;
            try
            {
                if (!dicUnitType.ContainsKey(sUTypeID)) { RC = string.Format(AOLLocalization.Properties.Resources.InvalidPhysicalTypeIDIsEncountered, sUTypeID); goto Finished; }
                iBaseUID = dicUnitType[sUTypeID].GetBaseUID();

            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

        Finished:
            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); throw new Exception(RC); }
            return iBaseUID;
        }
        #endregion
        #region ======Class Maintenance routines
        /// <summary>
        /// Runs InvalidateOrder, then each UnitType's ClearCache, then RemoveCustomUType, in that
        /// order. An exception at any step skips the rest and is returned as the message. The
        /// lazily built lookup tables and their m_Has flags are not touched here.
        /// </summary>
        public string ClearCache()
        {
            string RC = "";

            try
            {
                InvalidateOrder();
                foreach (UnitType i in dicUnitType.Values) { i.ClearCache(); }
                RemoveCustomUType();
            }
            catch (Exception e) { RC = e.Message + "\r\n" + e.StackTrace; }

            if (RC.Length > 0) { RC = RC + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return RC;
        }
        #endregion
    }
}
