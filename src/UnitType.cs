/*
 * Holds one physical quantity type together with its units of measure, keyed by UID string, and
 * translates names between several host applications and model file types. Units are loaded
 * through AddUnits, which also records the base units column. UnitsConversion then converts values
 * by going through that base units. Lookup methods turn a type or units name into a UID, or a UID
 * into a name, and they choose among the generic Name, NameInHYSYS, NameInACM and NameInEDR by the
 * application type, model type or UOM purpose that is passed in or read from AppContentBase. UID
 * orderings are cached in m_arrOrder and reset by InvalidateOrder. Many methods return an error
 * description that is empty on success, while others throw instead.
 */
using AOLLocalization;
using Properties = AOLLocalization.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace WelraRel
{
    /// <summary>
    /// Its members under the Interfaces region serve the two interfaces: GetProjectDataRecord hands
    /// out individual Units objects, and GetProp reads this type's own public fields by reflection.
    /// </summary>
    public class UnitType : IDisposable, IProjectDataRecordGroup, IProjectDataRecord
    {
        #region FieldDefinitions
        /// <summary>
        /// This table name is shared by the Name and UnitsType field values and by GetProp, which
        /// maps a property name to a field name through it. Because the field is static, every
        /// instance refers to the same table.
        /// </summary>
        private static string m_TableNameU = "UNITSTYPES";
        /// <summary>
        /// Numeric identifier of this type. It prefixes the keys built in GetAllCustomUOM, is
        /// written into the report from CheckRedundantUOMNameWithDifferentUIDs, and is stored
        /// against names in AddToUnitTypeListForStandAlone. It is also compared with
        /// AOLConstants.UNITROW_DIMENSIONLESS.
        /// </summary>
        public int ID;
        /// <summary>
        /// Name and UnitsType are AOLFieldValue wrappers bound to the table above.
        /// Name.GetStringValue() is the generic type name that several error messages fall back to.
        /// </summary>
        public AOLFieldValue Name = new AOLFieldValue(m_TableNameU, "NAME");
        public AOLFieldValue UnitsType = new AOLFieldValue(m_TableNameU, "UNITSTYPE");
        /// <summary>
        /// These are type-level flags, and each Units object carries its own flags of the same
        /// name. The type's Removable and UsedInAPlus flags decide which display names
        /// GetPhysicalTypeDisplayNameByModelType and AddToUnitTypeListForStandAlone accept.
        /// </summary>
        public bool Removable;
        public bool UsedInAPlus;
        /// <summary>
        /// Type names for individual host applications. When NameInHYSYS, NameInACM or NameInEDR is
        /// empty, the error messages of the matching GetUIDBy...UnitsName method name the type by
        /// its generic Name instead.
        /// </summary>
        public string NameInHYSYS;
        public string NameInACM;
        public string NameInEDR;
        /// <summary>
        /// Units of this type, keyed by UID.ToString(). AddUnits keeps each key equal to its UID,
        /// and UnitsConversion, GetUIDs and GetUIDsExByAppType rely on that when they build or
        /// parse keys. The enumeration order of Values decides which units wins when several match
        /// in the name lookups.
        /// </summary>
        public Dictionary<string, Units> dicUnits;
        /// <summary>
        /// Eleven cached UID orderings, one per order index. An empty string marks a slot that
        /// GetUIDs will rebuild from dicUnits on its next use. Reading or writing an index above 10
        /// throws.
        /// </summary>
        private string[] m_arrOrder;
        private bool m_Disposed = false;
        /// <summary>
        /// Count of removable units added so far. RemoveCustomUnits treats zero as a reason to skip
        /// its scan, and it resets the count after removing.
        /// </summary>
        private short m_NumberOfCustomUnits = 0;
        /// <summary>
        /// HYSYS display names for this type, kept in insertion order. Entry 0 is the default
        /// wherever a method needs a single HYSYS name, so reading it throws when the list is
        /// empty.
        /// </summary>
        public List<string> m_lstHYSYSDisplayName;
        private string m_DisplayName = "";
        /// <summary>
        /// UID of the base units, set by AddUnits when a units is flagged as base. UnitsConversion
        /// routes every conversion between two non-base units through it. The value is 0 until it
        /// is set.
        /// </summary>
        private int m_BaseUnitsCol;

        #endregion

        #region ContructorsAnddestructor
        public UnitType() : base()
        {
            m_DisplayName = "";
            m_lstHYSYSDisplayName = new List<string>();
            m_NumberOfCustomUnits = 0;
            dicUnits = new Dictionary<string, Units>();

            // The array must exist before InvalidateOrder runs, because that method writes into
            // every slot.
            m_arrOrder = new string[11];
            InvalidateOrder();
        }

        /// <summary>
        /// Routes to Dispose(true) and then stops the finalizer from running later. Nothing is
        /// released beyond setting the disposed flag.
        /// </summary>
        public void Dispose()
        {
            string sErrorDescription = "";

            try
            {
                Dispose(true);

                GC.SuppressFinalize(this);
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }

        /// <summary>
        /// Only marks the instance as disposed, and a second call returns at once. The bIsdisposing
        /// argument is not consulted.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
                return;

            m_Disposed = true;
        }

        /// <summary>
        /// This path is reached only when Dispose was never called, since Dispose suppresses
        /// finalization.
        /// </summary>
        ~UnitType()
        {
            Dispose(false);
        }
        /// <summary>
        /// Empties the units but leaves m_arrOrder, m_NumberOfCustomUnits, m_BaseUnitsCol and the
        /// HYSYS display names unchanged. Cached orders therefore keep listing the old UIDs until
        /// InvalidateOrder runs.
        /// </summary>
        public void Clear()
        {
            dicUnits.Clear();
        }
        #endregion

        public string DisplayName
        {
            get
            {
                return m_DisplayName;
            }
            set
            {
                m_DisplayName = value;
            }
        }
        /// <summary>
        /// Appends without checking for duplicates, so a repeated name is stored twice. Returns an
        /// error description that is empty on success.
        /// </summary>
        public string AddHYSYSDisplayName(string sHYSYSDisplayName)
        {
            string sErrorDescription = "";
            try
            {
                m_lstHYSYSDisplayName.Add(sHYSYSDisplayName);

            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorDescription;
        }
        /// <summary>
        /// List.Remove drops only the first entry equal to the name under default, case-sensitive
        /// equality, and does nothing when the name is absent. Removing entry 0 changes the default
        /// HYSYS name that other methods read.
        /// </summary>
        public string RemoveHYSYSDisplayName(string sHYSYSDisplayName)
        {
            string sErrorDescription = "";
            try
            {
                m_lstHYSYSDisplayName.Remove(sHYSYSDisplayName);

            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorDescription;
        }

        /// <summary>
        /// UnitsConversion treats the units with this UID as the base. When either side of a
        /// conversion equals it, only BaseToThis or ThisToBase is called.
        /// </summary>
        public int BaseUnitsCol
        {
            get
            {
                return m_BaseUnitsCol;
            }
            set
            {
                m_BaseUnitsCol = value;
            }
        }
        /// <summary>
        /// Builds a Units from the arguments and stores it under iUID.ToString(), replacing any
        /// units already stored with that UID. The units display name starts out equal to sName.
        /// Cached orders are not reset here, so an order built earlier will not list the new UID
        /// until InvalidateOrder is called. Any failure is rethrown with the routine name appended.
        /// </summary>
        public void AddUnits(int iUID, string sName, int iTypeID, string sTypeName, double dFactor, double dOffset, bool bIsBaseUnits, bool bRemovable, bool bUsedInAPlus, string sNameInHYSYS, string sNameInACM, string sNameInEDR, bool bNameUserEntered = false, bool bFactorUserEntered = false, bool bOffsetUserEntered = false)
        {
            string sErrorDescription = "";

            try
            {

                Units ThisUnits = new Units();

                ThisUnits.UID = iUID;
                ThisUnits.Name.TheValue = sName;
                ThisUnits.DisplayName = sName;
                ThisUnits.TypeID = iTypeID;
                ThisUnits.TypeName = sTypeName;
                ThisUnits.Factor.TheValue = dFactor;
                ThisUnits.Offset.TheValue = dOffset;
                ThisUnits.IsBaseUnits = bIsBaseUnits;
                ThisUnits.Removable = bRemovable;
                ThisUnits.UsedInAPlus = bUsedInAPlus;
                ThisUnits.NameInHYSYS = sNameInHYSYS;
                ThisUnits.NameInACM = sNameInACM;
                ThisUnits.NameInEDR = sNameInEDR;
                ThisUnits.Name.IsUserEntered = bNameUserEntered;
                ThisUnits.Factor.IsUserEntered = bFactorUserEntered;
                ThisUnits.Offset.IsUserEntered = bOffsetUserEntered;
                // If several units are flagged as base, the last one added sets BaseUnitsCol.
                // GetBaseUID instead returns whichever base units the enumeration meets first.
                if (bIsBaseUnits)
                {
                    this.m_BaseUnitsCol = iUID;
                }

                // Removing and then adding turns a duplicate UID into a replacement, instead of
                // the ArgumentException that Dictionary.Add would throw.
                if (this.dicUnits.Keys.Contains(iUID.ToString()))
                {
                    this.dicUnits.Remove(iUID.ToString());
                }
                this.dicUnits.Add(iUID.ToString(), ThisUnits);
                // RemoveCustomUnits only needs this count to be non-zero to carry out its scan.
                if (bRemovable)
                {
                    this.m_NumberOfCustomUnits += 1;
                }


            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorDescription);
            }

        }
        /// <summary>
        ///  Notes:Resets the orders so that they will be recreated
        ///  </summary>
        public void InvalidateOrder()
        {
            string sErrorDescription = "";

            try
            {
                // Writes an empty string into every slot rather than null, because GetUIDs tests
                // the length of a slot and would fail on null.
                for (int idx = 0; idx < this.m_arrOrder.Length; idx++)
                {
                    this.m_arrOrder[idx] = "";
                }
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorDescription);
            }

        }
        /// <summary>
        ///  Outputs: An error description, "" if no error was encountered
        ///  </summary>
        public string SetOrder(short iOrderIndex, DataTable rs)
        {
            // Stores the UIDs of rs in row order as one string joined by
            // AOLConstants.StringSemicolon, so the order of the caller's query becomes the cached
            // order for that slot. Returns an error description that is empty on success.
            string sErrorDescription = "";
            try
            {

                // The slot is cleared first, so an empty table or a failing row leaves it empty,
                // and GetUIDs will then rebuild it from dicUnits.
                this.m_arrOrder[(int)iOrderIndex] = "";
                if ((rs.Rows.Count <= 0))
                {
                    goto Handler;
                }

                List<string> lstUIDs = new List<string>();

                foreach (DataRow drow in rs.Rows)
                {
                    int iUID;
                    // This is an unboxing cast, so the column value must be a boxed int. A long or
                    // short value throws InvalidCastException, and the message is returned.
                    iUID = (int)drow["UID"];
                    lstUIDs.Add(iUID.ToString());
                }
                this.m_arrOrder[(int)iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstUIDs);

            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorDescription;

        }
        public string GetOrder(short iOrderIndex)
        {
            // Returns the cached string for the slot as it stands, which is empty when the order
            // has not been built yet. An out-of-range index throws, and the exception is rethrown
            // with the routine name.
            string sErrorDescription = "";
            string GetOrder = "";

            try
            {

                GetOrder = this.m_arrOrder[(int)iOrderIndex];

            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorDescription);
            }
            return GetOrder;
        }
        public string GetUIDs(string sFieldName)
        {
            // Maps the field name to one of the order slots through AOLSystemHelper.GetOrderIndex
            // and returns the cached list when it is non-empty. Otherwise it sorts the dictionary
            // keys numerically and caches the joined result. For example, keys "10", "2" and "3"
            // give 2, 3, 10 instead of the string order 10, 2, 3.
            string sErrorDescription = "";
            string GetUIDs = "";

            try
            {
                short iOrderIndex = AOLSystemHelper.GetOrderIndex("Units", sFieldName);
                GetUIDs = m_arrOrder[(int)iOrderIndex];
                if ((GetUIDs.Length > 0))
                {
                    goto Handler;
                }
                // With no units the result stays empty and nothing is cached, so a later call made
                // after units are added still builds the order.
                if ((dicUnits.Count <= 0))
                {
                    goto Handler;
                }

                List<short> lstKeys = new List<short>();

                foreach (string s in dicUnits.Keys)
                {
                    // short.Parse requires every key to fit in a 16-bit integer. A UID above 32767
                    // makes it throw, and the exception is rethrown with the routine name.
                    lstKeys.Add(short.Parse(s));
                }
                lstKeys.Sort();
                List<string> lstUIDs = new List<string>();
                for (int idx = 0; idx <= (lstKeys.Count - 1); idx++)
                {
                    lstUIDs.Add(lstKeys[idx].ToString());
                }
                GetUIDs = string.Join(AOLConstants.StringSemicolon, lstUIDs);
                this.m_arrOrder[(int)iOrderIndex] = GetUIDs;
                lstUIDs.Clear();
                lstKeys.Clear();

            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorDescription);
            }
            return GetUIDs;

        }
        /// <summary>
        ///  Outputs: An error description, "" if no error was encountered
        ///  </summary>
        public string GetUIDsExByAppType(UOMPurposeEnum iUOMPurpose, AOLAppTypeEnum iAOLAppType, bool bOnUnitTypeChanged, out int[] arrUID, out string[] arrUName)
        {
            // Produces parallel arrays of UIDs and display names, sorted by name, from the UID
            // order cached for field "UID". It stops with an error naming the first UID that
            // dicUnits does not contain. On an error the out arrays may be null, or allocated at
            // full length with default entries, so callers must check the returned string first.
            string sErrorDescription = "";
            arrUID = null;
            arrUName = null;

            try
            {
                string sUIDs = GetUIDs("UID");

                if ((sUIDs.Length <= 0))
                {
                    sErrorDescription = Properties.Resources.BlankUnitsIDsEncountered;

                    goto Handler;
                }
                string[] arrUIDOriginal;
                // Splits on ';', so this relies on AOLConstants.StringSemicolon, which GetUIDs
                // uses to join the list, being that character.
                arrUIDOriginal = sUIDs.Split(';');
                if ((arrUIDOriginal.Length == 0))
                {
                    goto Handler;
                }
                List<int> lstUID = new List<int>();
                List<string> lstUName = new List<string>();
                Dictionary<int, string> dicNotSorted = new Dictionary<int, string>();
                arrUID = new int[arrUIDOriginal.Length];
                arrUName = new string[arrUIDOriginal.Length];
                for (int idx = 0; idx <= (arrUIDOriginal.Length - 1); idx++)
                {
                    if (this.dicUnits.ContainsKey(arrUIDOriginal[idx]))
                    {
                        Units ThisUnits = this.dicUnits[arrUIDOriginal[idx]];

                        // In Aspen Plus, && binds tighter than ||, so the condition reads
                        // UsedInAPlus || (purpose is AOL && !bOnUnitTypeChanged). Units not used
                        // in Aspen Plus therefore appear only for the AOL purpose, and only when
                        // the call is not made on a units-type change.
                        if ((iAOLAppType == AOLAppTypeEnum.InAspenPlus))
                        {
                            if (ThisUnits.UsedInAPlus || (iUOMPurpose == UOMPurposeEnum.AOL) && !bOnUnitTypeChanged)
                            {
                                dicNotSorted[int.Parse(arrUIDOriginal[idx])] = ThisUnits.Name.GetStringValue();
                            }
                        }
                        else if ((iAOLAppType == AOLAppTypeEnum.InHYSYS))
                        {
                            // In HYSYS the HYSYS-specific name is shown when it is set. Otherwise
                            // the generic name is shown only for the AOL purpose, and for other
                            // purposes the units is left out.
                            if (!string.IsNullOrEmpty(ThisUnits.NameInHYSYS))
                            {
                                dicNotSorted[int.Parse(arrUIDOriginal[idx])] = ThisUnits.NameInHYSYS;
                            }
                            else if ((iUOMPurpose == UOMPurposeEnum.AOL))
                            {
                                dicNotSorted[int.Parse(arrUIDOriginal[idx])] = ThisUnits.Name.GetStringValue();
                            }
                        }
                        else
                            dicNotSorted[int.Parse(arrUIDOriginal[idx])] = ThisUnits.Name.GetStringValue();
                    }
                    else
                    {
                        sErrorDescription = string.Format(Properties.Resources.UnitsCollectionDoesNotContainUID, arrUIDOriginal[idx]);
                        goto Handler;
                    }
                }
                // This branch runs when every units was filtered out. The error names the type by
                // its HYSYS name when the global application type is HYSYS, which is read from
                // AppContentBase rather than from iAOLAppType.
                if (dicNotSorted.Count == 0)
                {
                    string s;
                    if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.InHYSYS)
                        s = NameInHYSYS;
                    else
                        s = Name.GetStringValue();

                    sErrorDescription = string.Format(Properties.Resources.PhysicalTypeDoesNotContainAnyUnits, s);

                    goto Handler;
                }
                // OrderBy sorts by name with the default, culture-sensitive string comparer. Each
                // pair keeps a UID with its name, so the two output lists stay aligned. Because
                // OrderBy is stable, units with equal names keep their order from the UID list.
                foreach (KeyValuePair<int, string> KeyValue in dicNotSorted.OrderBy(p => p.Value))
                {
                    lstUID.Add(KeyValue.Key);
                    lstUName.Add(KeyValue.Value);
                }
                arrUID = lstUID.ToArray();
                arrUName = lstUName.ToArray();

            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorDescription;
        }
        public short RemoveCustomUnits()
        {
            // Removes every units flagged Removable, then resets the cached orders and the custom
            // count. Keys are collected first and removed in a second loop, because removing from
            // a Dictionary while enumerating it throws. The return value is 0 on every path, and
            // failures are thrown.
            string sErrorDescription = "";
            short RemoveCustomUnits = 0;
            try
            {
                // When no removable units was ever counted, nothing is scanned and the cached
                // orders are kept.
                if (this.m_NumberOfCustomUnits == 0)
                {
                    goto Handler;
                }

                List<string> lstUIDs = new List<string>();

                foreach (KeyValuePair<string, Units> KeyValue in this.dicUnits)
                {
                    if ((KeyValue.Value.Removable))
                        lstUIDs.Add(KeyValue.Key);
                }

                foreach (string Key in lstUIDs)
                {
                    this.dicUnits.Remove(Key);
                }

                InvalidateOrder();
                m_NumberOfCustomUnits = 0;
                lstUIDs.Clear();

            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorDescription);
            }
            return RemoveCustomUnits;
        }
        //The routine validates the physical type display name defined in any of the AOL sim, where xSim can be a HYSYS file, a HYSIM file,
        //an Aspen Plus backup file, or an Aspen HYSYS acmf file
        public string GetPhysicalTypeDisplayName(VariableTypeEnum iVariableType, string sPhysicalTypeDisplayNameIn, out string sPhysicalTypeDisplayNameOut)
        {
            // Checks a physical type name read from a simulation against the name this type uses
            // for the given variable type. The comparison ignores case, and the stored spelling is
            // returned in sPhysicalTypeDisplayNameOut. HYSYS steady-state variables may match any
            // HYSYS display name, Aspen Plus variables match DisplayName, the ACM family matches
            // NameInACM and EDR matches NameInEDR. A mismatch or an unlisted variable type returns
            // an error and leaves the output empty.
            string sErrorDescription = "";
            sPhysicalTypeDisplayNameOut = "";

            try
            {
                switch (iVariableType)
                {
                    case VariableTypeEnum.HYSYSSM:
                        {
                            foreach (string sHYSYSDisplayName in m_lstHYSYSDisplayName)
                            {
                                // Equals is called on the input, so a null name throws and comes
                                // back as an exception message. An empty HYSYS list falls through
                                // to the not-recognized error.
                                if (sPhysicalTypeDisplayNameIn.Equals(sHYSYSDisplayName, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    sPhysicalTypeDisplayNameOut = sHYSYSDisplayName;

                                    goto Handler;
                                }
                            }
                            sErrorDescription = string.Format(Properties.Resources.PhysicalTypeDisplayNameNotRecognized, sPhysicalTypeDisplayNameIn);
                        }
                        break;
                    case VariableTypeEnum.AspenPlusSM:
                    case VariableTypeEnum.AspenPlusEO:
                        {
                            if (sPhysicalTypeDisplayNameIn.Equals(DisplayName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                sPhysicalTypeDisplayNameOut = DisplayName;

                                goto Handler;
                            }
                            sErrorDescription = string.Format(Properties.Resources.PhysicalTypeDisplayNameNotRecognized, sPhysicalTypeDisplayNameIn);
                        }
                        break;
                    case VariableTypeEnum.ACM:
                    case VariableTypeEnum.AU:
                    case VariableTypeEnum.AMR:
                    case VariableTypeEnum.AspenDynamics:
                        {
                            if (sPhysicalTypeDisplayNameIn.Equals(NameInACM, StringComparison.InvariantCultureIgnoreCase))
                            {
                                sPhysicalTypeDisplayNameOut = NameInACM;

                                goto Handler;
                            }
                            sErrorDescription = string.Format(Properties.Resources.PhysicalTypeDisplayNameNotRecognized, sPhysicalTypeDisplayNameIn);
                        }
                        break;
                    case VariableTypeEnum.EDR:
                        {
                            if (sPhysicalTypeDisplayNameIn.Equals(NameInEDR, StringComparison.InvariantCultureIgnoreCase))
                            {
                                sPhysicalTypeDisplayNameOut = NameInEDR;

                                goto Handler;
                            }
                            sErrorDescription = string.Format(Properties.Resources.PhysicalTypeDisplayNameNotRecognized, sPhysicalTypeDisplayNameIn);
                        }
                        break;
                    default:
                        {
                            sErrorDescription = string.Format(Properties.Resources.UnexpectedVariableTypeEncountered, iVariableType.ToString());
                        }
                        break;
                }
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorDescription;


        }
        /// <summary>
        /// //The routine validates the physical type display name used in the given AOL simulation. Here xSim can be a HYSYS file,
        ///  a HYSIM file, an Aspen Plus backup file, or an Aspen HYSYS acmf file
        /// </summary>
       public string GetPhysicalTypeDisplayNameByModelType(string sPhysicalTypeDisplayNameIn, ModelTypeEnum iModelType, APlusRunType iAPlusRunType, out string sPhysicalTypeDisplayNameOut)
        {
            // Performs the same check keyed by model file type, with extra acceptance rules for
            // blank names, for names of redundant physical types, and for types that are used only
            // outside a given model type. Returns an error description that is empty on success.
            string sErrorDescription = "";

            sPhysicalTypeDisplayNameOut = "";

            try
            {
                switch (iModelType)
                {
                    case ModelTypeEnum.HSC:
                    case ModelTypeEnum.HSCZ:
                        {
                            // IsNullOrWhiteSpace means a name made only of spaces also selects the
                            // first HYSYS display name. With an empty list the call goes on to the
                            // loop and ends in the not-recognized error.
                            if (string.IsNullOrWhiteSpace(sPhysicalTypeDisplayNameIn) && m_lstHYSYSDisplayName.Count > 0)
                            {
                                sPhysicalTypeDisplayNameOut = m_lstHYSYSDisplayName[0];
                                goto Handler;
                            }
                            foreach (string sHYSYSDisplayName in m_lstHYSYSDisplayName)
                            {
                                if (sPhysicalTypeDisplayNameIn.Equals(sHYSYSDisplayName, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    sPhysicalTypeDisplayNameOut = sHYSYSDisplayName;

                                    goto Handler;
                                }
                            }
                            sErrorDescription = string.Format(Properties.Resources.PhysicalTypeDisplayNameNotRecognized, sPhysicalTypeDisplayNameIn);
                        }
                        break;
                    case ModelTypeEnum.BKP:
                    case ModelTypeEnum.APW:
                    case ModelTypeEnum.APWZ:
                        {
                            // Only EO runs accept an empty name. In other runs an empty name goes
                            // on to the comparisons and is rejected, and a null name throws at the
                            // Equals call.
                            if ((iAPlusRunType == APlusRunType.EO) && string.IsNullOrEmpty(sPhysicalTypeDisplayNameIn))
                            {
                                sPhysicalTypeDisplayNameOut = DisplayName;
                                goto Handler;
                            }

                            if (sPhysicalTypeDisplayNameIn.Equals(DisplayName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                sPhysicalTypeDisplayNameOut = DisplayName;

                                goto Handler;
                            }

                            // Accepts a name when its upper-case form is in the shared set of
                            // redundant names and appending "(A+)" to it gives DisplayName. For
                            // example, with DisplayName "Pressure(A+)" and "PRESSURE" in the set,
                            // the input "pressure" returns "Pressure(A+)".
                            if (AOLSystemHelper.m_hsRedundantPhysicalTypeNamesWithDifferentTypeID.Contains(sPhysicalTypeDisplayNameIn.ToUpper()) &&
                                (sPhysicalTypeDisplayNameIn + "(A+)").Equals(DisplayName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                sPhysicalTypeDisplayNameOut = DisplayName;

                                goto Handler;   
                            }
                            sErrorDescription = string.Format(Properties.Resources.PhysicalTypeDisplayNameNotRecognized, sPhysicalTypeDisplayNameIn);
                        }
                        break;
                    case ModelTypeEnum.ACMF:
                    case ModelTypeEnum.AUF:
                    case ModelTypeEnum.AMRF:
                    case ModelTypeEnum.DYNF:
                        {
                            // For ACM-family files, a type used in Aspen Plus, or one with any
                            // units that has an ACM name, returns DisplayName whatever the input
                            // was. Otherwise only a removable type whose DisplayName matches the
                            // input is accepted.
                            if (!UsedInAPlus && !UsedByACM())
                            {
                                if (Removable && sPhysicalTypeDisplayNameIn.Equals(DisplayName, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    sPhysicalTypeDisplayNameOut = DisplayName;

                                    goto Handler;
                                }

                                sErrorDescription = string.Format(Properties.Resources.PhysicalTypeDisplayNameNotRecognizedForTheGivenModelType, sPhysicalTypeDisplayNameIn, iModelType.ToString());
                                goto Handler;
                            }
                            sPhysicalTypeDisplayNameOut = DisplayName;
                        }
                        break;
                    case ModelTypeEnum.EDR:
                        {
                            // Follows the same rule as the ACM-family case, with EDR units names
                            // in place of ACM names.
                            if (!UsedInAPlus && !UsedByEDR())
                            {
                                if (Removable && sPhysicalTypeDisplayNameIn.Equals(DisplayName, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    sPhysicalTypeDisplayNameOut = DisplayName;

                                    goto Handler;
                                }

                                sErrorDescription = string.Format(Properties.Resources.PhysicalTypeDisplayNameNotRecognizedForTheGivenModelType, sPhysicalTypeDisplayNameIn, iModelType.ToString());
                                goto Handler;
                            }
                            sPhysicalTypeDisplayNameOut = DisplayName;
                        }
                        break;
                    default:
                        {
                            sErrorDescription = string.Format(Properties.Resources.UnexpectedModelTypeEncountered, iModelType.ToString());
                        }
                        break;
                }
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }

        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorDescription;

        }

        public string ValidateHYSYSPhysicalDisplayName(string sPhysicalTypeDisplayNameIn, string sUnitsTypeInModel, out string sPhysicalTypeDisplayNameOut)
        {
            // Exact matches against the HYSYS display names, ignoring case, come first and return
            // the stored spelling. Only after that does the fallback run. An error comes back only
            // when the fallback fails, for example when the HYSYS list is empty.
            string sErrorDescription = "";

            sPhysicalTypeDisplayNameOut = "";

            try
            {
                //Sometimes the Physical Display Name is not defined in HYSYS, in that case, we will use the UnitsType defined in the model
                //for the current variable, if UnitsType is also undefined, the first HYSYS display units of the given physical type
                //will be used as the UOM
                if (string.IsNullOrEmpty(sPhysicalTypeDisplayNameIn))
                {
                    sErrorDescription = GetHYSYSPhysicalDisplayNameByUnitsTypeInModelOrFirstOne(sUnitsTypeInModel, out sPhysicalTypeDisplayNameOut);
                    goto Handler;
                }

                foreach (string sHYSYSDisplayName in m_lstHYSYSDisplayName)
                {
                    if (sPhysicalTypeDisplayNameIn.Equals(sHYSYSDisplayName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        sPhysicalTypeDisplayNameOut = sHYSYSDisplayName;

                        goto Handler;
                    }
                }

                sErrorDescription = GetHYSYSPhysicalDisplayNameByUnitsTypeInModelOrFirstOne(sUnitsTypeInModel, out sPhysicalTypeDisplayNameOut);
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }

        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorDescription;

        }
        private string GetHYSYSPhysicalDisplayNameByUnitsTypeInModelOrFirstOne(string sUnitsTypeInModel, out string sPhysicalTypeDisplayNameOut)
        {
            // Compares sUnitsTypeInModel with the HYSYS display names using string.Compare with
            // ignoreCase, which uses the current culture. With no match, or with an empty
            // sUnitsTypeInModel, entry 0 is used. An empty list makes the indexer throw, and the
            // message is returned.
            string sErrorDescription = "";

            sPhysicalTypeDisplayNameOut = "";

            try
            {
                if (!string.IsNullOrEmpty(sUnitsTypeInModel))
                {
                    foreach (string sHYSYSDisplayName in m_lstHYSYSDisplayName)
                    {
                        if (string.Compare(sHYSYSDisplayName, sUnitsTypeInModel, true) == 0)
                        {
                            sPhysicalTypeDisplayNameOut = sHYSYSDisplayName;
                            goto Handler;
                        }
                    }
                }

                sPhysicalTypeDisplayNameOut = m_lstHYSYSDisplayName[0];
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }

        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorDescription;

        }
        public bool UsedByACM()
        {
            string sErrorDescription = "";
            // True when at least one units has an ACM name. The test is against "" only, so a
            // units whose NameInACM is null also counts.
            bool UsedByACM = false;

            try
            {
                foreach (Units KeyValue in dicUnits.Values)
                {
                    if (KeyValue.NameInACM != "")
                    {
                        UsedByACM = true;

                        break;
                    }
                }
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorDescription);
            }

            return UsedByACM;
        }
        public bool UsedByEDR()
        {
            string sErrorDescription = "";
            // Runs the same test over EDR names. GetPhysicalTypeDisplayNameByModelType and
            // AddToUnitTypeListForStandAlone consult it.
            bool UsedByEDR = false;

            try
            {
                foreach (Units KeyValue in dicUnits.Values)
                {
                    if (KeyValue.NameInEDR != "")
                    {
                        UsedByEDR = true;

                        break;
                    }
                }
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorDescription);
            }

            return UsedByEDR;
        }
        public string GetPhysicalTypeDisplayNameByAOLAppType(UOMPurposeEnum iUOMPurpose, string sPhysicalTypeDisplayNameIn, out string sPhysicalTypeDisplayNameOut)
        {
            // Resolves a physical type name for the host held in
            // AppContentBase.AOLApplicationType. It tries a special name mapping, then exact
            // case-insensitive matches, then for the AOL purpose the single-entry and fuzzy
            // fallbacks. Each branch ends with goto Handler, so the HYSYS and Aspen Plus blocks
            // never reach the generic checks at the end. When AOLConstants.m_IgnoreError is set,
            // any error, including a caught exception, is dropped and the input is passed through.
            string sErrorDescription = "";
            sPhysicalTypeDisplayNameOut = "";

            try
            {
                if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.InHYSYS)
                {
                    // In HYSYS the spelling "Dimensionles" maps to "Unitless". The generic branch
                    // further down returns "Dimensionles" for the dimensionless row.
                    if (sPhysicalTypeDisplayNameIn.Equals("Dimensionles", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sPhysicalTypeDisplayNameOut = "Unitless";
                        goto Handler;
                    }

                    foreach (string sHYSYSDisplayName in m_lstHYSYSDisplayName)
                    {
                        if (sPhysicalTypeDisplayNameIn.Equals(sHYSYSDisplayName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            sPhysicalTypeDisplayNameOut = sHYSYSDisplayName;

                            goto Handler;
                        }
                    }

                    //if the sPhysicalTypeDisplayNameIn is NOT HYSYS physical system name
                    if (iUOMPurpose == UOMPurposeEnum.AOL)
                    {
                        // For the AOL purpose, a type with exactly one HYSYS display name accepts
                        // any input and returns that name.
                        if (m_lstHYSYSDisplayName.Count == 1)
                        {
                            sPhysicalTypeDisplayNameOut = m_lstHYSYSDisplayName[0];
                            goto Handler;
                        }
                        else if (NameInHYSYS == "" && sPhysicalTypeDisplayNameIn.Equals(DisplayName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            sPhysicalTypeDisplayNameOut = DisplayName;
                            goto Handler;
                        }

                        int iAcceptableCnt = 0;
                        MatchTypeEnum iMatchType;
                        // FuzzyComparison picks a candidate from the HYSYS display names, and
                        // iAcceptableCnt is then used as an index into m_lstHYSYSDisplayName. The
                        // candidate is taken only for the four listed match types. Any other match
                        // type falls through to the not-recognized error.
                        sErrorDescription = StringUtils.FuzzyComparison(sPhysicalTypeDisplayNameIn, m_lstHYSYSDisplayName, out iAcceptableCnt, out iMatchType);

                        if (sErrorDescription != "")
                        {
                            goto Handler;
                        }
                        else if (iMatchType == MatchTypeEnum.ExactMatch || iMatchType == MatchTypeEnum.MatchByIgnoreCase
                            || iMatchType == MatchTypeEnum.MatchByIgnoreHyphenAndBlank
                            || iMatchType == MatchTypeEnum.ClosestFuzzyMatch)
                        {
                            sPhysicalTypeDisplayNameOut = m_lstHYSYSDisplayName[iAcceptableCnt];

                            goto Handler;
                        }

                    }
                    sErrorDescription = string.Format(Properties.Resources.PhysicalTypeDisplayNameNotRecognized, sPhysicalTypeDisplayNameIn);

                    goto Handler;
                }

                if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.InAspenPlus)
                {
                    // In Aspen Plus, DisplayName is checked first, followed by the same
                    // AOL-purpose fallbacks over the HYSYS display names as in the HYSYS branch,
                    // without the NameInHYSYS rule.
                    if (sPhysicalTypeDisplayNameIn.Equals(DisplayName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        sPhysicalTypeDisplayNameOut = DisplayName;

                        goto Handler;
                    }

                    if (iUOMPurpose == UOMPurposeEnum.AOL)
                    {
                        if (m_lstHYSYSDisplayName.Count == 1)
                        {
                            sPhysicalTypeDisplayNameOut = m_lstHYSYSDisplayName[0];
                            goto Handler;
                        }

                        int iAcceptableCnt = 0;
                        MatchTypeEnum iMatchType;
                        sErrorDescription = StringUtils.FuzzyComparison(sPhysicalTypeDisplayNameIn, m_lstHYSYSDisplayName, out iAcceptableCnt, out iMatchType);

                        if (sErrorDescription != "")
                        {
                            goto Handler;
                        }
                        else if (iMatchType == MatchTypeEnum.ExactMatch || iMatchType == MatchTypeEnum.MatchByIgnoreCase
                            || iMatchType == MatchTypeEnum.MatchByIgnoreHyphenAndBlank
                            || iMatchType == MatchTypeEnum.ClosestFuzzyMatch)
                        {
                            sPhysicalTypeDisplayNameOut = m_lstHYSYSDisplayName[iAcceptableCnt];

                            goto Handler;
                        }

                    }
                    sErrorDescription = string.Format(Properties.Resources.PhysicalTypeDisplayNameNotRecognized, sPhysicalTypeDisplayNameIn);

                    goto Handler;
                }

                // Other hosts accept DisplayName or any HYSYS display name.
                if (sPhysicalTypeDisplayNameIn.Equals(DisplayName, StringComparison.InvariantCultureIgnoreCase))
                {
                    sPhysicalTypeDisplayNameOut = DisplayName;

                    goto Handler;
                }

                foreach (string sHYSYSDisplayName in m_lstHYSYSDisplayName)
                {
                    if (sPhysicalTypeDisplayNameIn.Equals(sHYSYSDisplayName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        sPhysicalTypeDisplayNameOut = sHYSYSDisplayName;

                        goto Handler;
                    }
                }

                // For the dimensionless row under the AOL purpose, any unmatched input resolves to
                // "Dimensionles".
                if (iUOMPurpose == UOMPurposeEnum.AOL && ID == AOLConstants.UNITROW_DIMENSIONLESS)
                {
                    sPhysicalTypeDisplayNameOut = "Dimensionles";

                    goto Handler;
                }

                sErrorDescription = string.Format(Properties.Resources.PhysicalTypeDisplayNameNotRecognized, sPhysicalTypeDisplayNameIn);
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }

            Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

                // Suppression happens after the routine name was appended, so none of the message
                // survives. The caller sees success, with the raw input as the output.
                if (AOLConstants.m_IgnoreError)
                {
                    sPhysicalTypeDisplayNameOut = sPhysicalTypeDisplayNameIn;
                    sErrorDescription = "";
                }
            }
            return sErrorDescription;

        }

        public string GetPhysicalTypeDisplayNameByAOLAppType(AOLAppTypeEnum iAOLAppType, out string sPhysicalTypeDisplayNameOut)
        {
            // Returns the default physical type name for a host: the first HYSYS display name for
            // HYSYS, and DisplayName otherwise. For HYSYS with an empty list the indexer throws,
            // and the message is returned.
            string sErrorDescription = "";

            sPhysicalTypeDisplayNameOut = "";

            try
            {
                if (iAOLAppType == AOLAppTypeEnum.InHYSYS)
                {
                    sPhysicalTypeDisplayNameOut = m_lstHYSYSDisplayName[0];
                    goto Handler;
                }
                else
                    sPhysicalTypeDisplayNameOut = DisplayName;
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorDescription;
        }


        /// <summary>
        ///  Outputs: An error description, "" if no error was encountered
        ///  </summary>
        public string GetPhysicalTypeDisplayNameByModelType(ModelTypeEnum iModelType, out string sPhysicalTypeDisplayNameOut)
        {
            // Returns the default name by model file type: the first HYSYS display name for HYSYS
            // case files, and DisplayName for every other listed type. An unlisted model type
            // returns an error.
            string sErrorDescription = "";
            sPhysicalTypeDisplayNameOut = "";
            try
            {
                switch (iModelType)
                {
                    case ModelTypeEnum.HSC:
                    case ModelTypeEnum.HSCZ:
                        sPhysicalTypeDisplayNameOut = m_lstHYSYSDisplayName[0];

                        break;
                    case ModelTypeEnum.BKP:
                    case ModelTypeEnum.APW:
                    case ModelTypeEnum.ACMF:
                    case ModelTypeEnum.AUF:
                    case ModelTypeEnum.AMRF:
                    case ModelTypeEnum.DYNF:
                    case ModelTypeEnum.APWZ:
                    case ModelTypeEnum.EDR:
                        sPhysicalTypeDisplayNameOut = DisplayName;
                        break;
                    default:
                        sErrorDescription = string.Format(Properties.Resources.UnknownModelTypeEncountered, iModelType.ToString());
                        break;

                }

            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorDescription;

        }
        /// <summary>
        ///  Outputs: An error description, "" if no error was encountered
        ///  </summary>
        public string GetUnitsNameByID(UOMPurposeEnum iUOMPurpose, string sUID, out string sUnitsName)
        {
            // Looks up a units by UID key and picks which of its names to return. The HYSYSEOVar
            // purpose is tested before the host, so it takes the generic name even in HYSYS. A
            // HYSYS host takes NameInHYSYS and falls back to the generic name only for the AOL
            // purpose, and other hosts take the generic name. In HYSYS, with no HYSYS name and a
            // non-AOL purpose, sUnitsName stays empty and no error is reported.
            string sErrorDescription = "";
            sUnitsName = "";
            try
            {
                if (!dicUnits.ContainsKey(sUID))
                {
                    sErrorDescription = string.Format(Properties.Resources.TheKeyForUnitsIsNotRecognizedForPhysicalType, sUID, Name.GetStringValue());
                    goto Handler;
                }

                if (iUOMPurpose == UOMPurposeEnum.HYSYSEOVar)
                {
                    sUnitsName = dicUnits[sUID].Name.GetStringValue();
                }
                else if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.InHYSYS)
                {
                    if (!string.IsNullOrEmpty(dicUnits[sUID].NameInHYSYS))
                    {
                        sUnitsName = dicUnits[sUID].NameInHYSYS;
                    }
                    else if ((iUOMPurpose == UOMPurposeEnum.AOL))
                    {
                        sUnitsName = dicUnits[sUID].Name.GetStringValue();
                    }
                }
                else
                    sUnitsName = dicUnits[sUID].Name.GetStringValue();
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }

        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorDescription;
        }
        public string GetUnitsNameByID(ModelTypeEnum iModelType, string sUID, out string sUnitsName)
        {
            // HYSYS case files take NameInHYSYS, unless it is empty and the units is removable, in
            // which case the generic name is used. ACMF, AMRF and DYNF take the ACM name and EDR
            // takes the EDR name. Any other model type, AUF included, takes the generic name. The
            // returned name is empty whenever the chosen field is empty.
            string sErrorDescription = "";
            sUnitsName = "";
            try
            {
                if (!dicUnits.ContainsKey(sUID))
                {
                    sErrorDescription = string.Format(Properties.Resources.TheKeyForUnitsIsNotRecognizedForPhysicalType, sUID, Name.GetStringValue());
                    goto Handler;
                }

                if (iModelType == ModelTypeEnum.HSC || iModelType == ModelTypeEnum.HSCZ)
                {
                    Units ThisUnit = dicUnits[sUID];
                    if (string.IsNullOrEmpty(ThisUnit.NameInHYSYS) && ThisUnit.Removable)
                        sUnitsName = ThisUnit.Name.GetStringValue();
                    else
                        sUnitsName = ThisUnit.NameInHYSYS;
                }
                else if (iModelType == ModelTypeEnum.ACMF || iModelType == ModelTypeEnum.AMRF || iModelType == ModelTypeEnum.DYNF)
                {
                    sUnitsName = dicUnits[sUID].NameInACM;
                }
                else if (iModelType == ModelTypeEnum.EDR)
                {
                    sUnitsName = dicUnits[sUID].NameInEDR;
                }
                else
                {
                    sUnitsName = dicUnits[sUID].Name.GetStringValue();
                }

            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }

            Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorDescription;
        }
        /// <summary>
        ///  Outputs: An error description, "" if no error was encountered
        ///  </summary>
        public string GetProp(string sUID, string sPropertyName, out object xObj)
        {
            // Forwards to the units' own GetProp. An unknown UID returns an empty error with a
            // null xObj, which is the same result as a property whose value is null.
            string sErrorDescription = "";
            xObj = null;
            try
            {

                if (!dicUnits.ContainsKey(sUID))
                {
                    goto Handler;
                }
                sErrorDescription = dicUnits[sUID].GetProp(sPropertyName, out xObj);
                if ((sErrorDescription.Length > 0))
                    goto Handler;

            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorDescription;

        }
        public string SetProp(string sUID, string sPropertyName, object xObj)
        {
            // An unknown UID is ignored and reports success. Otherwise the error text from the
            // units' SetProp is passed back with this routine's name added.
            string sErrorDescription = "";
            try
            {

                if (!dicUnits.ContainsKey(sUID))
                {
                    goto Handler;
                }
                sErrorDescription = dicUnits[sUID].SetProp(sPropertyName, xObj);
                if (sErrorDescription.Length > 0)
                    goto Handler;

            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorDescription;

        }
        public int GetBaseUID()
        {
            string sErrorDescription = "";
            // Scans for the first units flagged IsBaseUnits in enumeration order and returns 0
            // when none is flagged. It reads the flags on each call and does not consult
            // BaseUnitsCol.
            int GetBaseUID = 0;

            try
            {
                foreach (Units ThisUnit in dicUnits.Values)
                {
                    if (ThisUnit.IsBaseUnits)
                    {
                        GetBaseUID = ThisUnit.UID;
                        break;
                    }
                }
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorDescription);
            }
            return GetBaseUID;

        }
        public void ClearCache()
        {
            // Resets every cached order and then drops custom units. RemoveCustomUnits resets the
            // orders again only when it actually removes something. Errors are thrown.
            string sErrorDescription = "";

            try
            {
                InvalidateOrder();
                RemoveCustomUnits();
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorDescription);
            }
        }
        /// <summary>
        ///  Outputs: An error description, "" if no error was encountered
        ///  </summary>
        public string GetUIDByNameByAppType(UOMPurposeEnum iUOMPurpose, AOLAppTypeEnum iAOLAppType, string sUNameIn, out string sUID)
        {
            // Finds the UID whose name matches sUNameIn, ignoring case, for the given host. Aspen
            // Plus considers units used in Aspen Plus, or all units for the AOL purpose. HYSYS
            // tests each units' HYSYS name, then its generic name for the AOL purpose or for a
            // removable units without a HYSYS name. Since both tests run per units, an earlier
            // units matching on its generic name wins over a later units matching on its HYSYS
            // name. When nothing matches, the error is empty and sUID stays empty.
            string sErrorDescription = "";
            sUID = "";

            try
            {

                if ((iAOLAppType == AOLAppTypeEnum.InAspenPlus))
                {
                    foreach (Units ThisUnit in this.dicUnits.Values)
                    {
                        if (ThisUnit.UsedInAPlus || (iUOMPurpose == UOMPurposeEnum.AOL))
                        {
                            if ((sUNameIn.Equals(ThisUnit.Name.GetStringValue(), StringComparison.InvariantCultureIgnoreCase)))
                            {
                                sUID = ThisUnit.UID.ToString();
                                goto Handler;
                            }
                        }
                    }
                }
                else if ((iAOLAppType == AOLAppTypeEnum.InHYSYS))
                {
                    foreach (Units ThisUnit in this.dicUnits.Values)
                    {
                        //searching in this priority: to support single unit on multiple units types
                        if ((sUNameIn.Equals(ThisUnit.NameInHYSYS, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            sUID = ThisUnit.UID.ToString();
                            goto Handler;
                        }
                        else if (iUOMPurpose == UOMPurposeEnum.AOL || (ThisUnit.Removable && string.IsNullOrEmpty(ThisUnit.NameInHYSYS)))
                        {
                            if ((sUNameIn.Equals(ThisUnit.Name.GetStringValue(), StringComparison.InvariantCultureIgnoreCase)))
                            {
                                sUID = ThisUnit.UID.ToString();
                                goto Handler;
                            }
                        }
                    }
                }
                else
                {
                    // Other hosts match the generic name only.
                    foreach (Units ThisUnit in this.dicUnits.Values)
                    {
                        if ((sUNameIn.Equals(ThisUnit.Name.GetStringValue(), StringComparison.InvariantCultureIgnoreCase)))
                        {
                            sUID = ThisUnit.UID.ToString();
                            goto Handler;
                        }
                    }
                }

            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorDescription;
        }
        public string GetUIDByNameByAppType(string sName, out int iUID)
        {
            // Reads the host from AppContentBase and reports UnexpectedUnitsEncountered when
            // nothing matches. Aspen Plus requires UsedInAPlus whatever the purpose, and HYSYS
            // matches only HYSYS names, so a units without one is never found there. iUID is 0 on
            // failure.
            string sErrorDescription = "";
            iUID = 0;

            try
            {
                if ((AppContentBase.AOLApplicationType == AOLAppTypeEnum.InAspenPlus))
                {
                    foreach (Units ThisUnit in this.dicUnits.Values)
                    {
                        if ((ThisUnit.UsedInAPlus) && (sName.Equals(ThisUnit.Name.GetStringValue(), StringComparison.InvariantCultureIgnoreCase)))
                        {
                            iUID = ThisUnit.UID;
                            goto Handler;
                        }
                    }
                }
                else if ((AppContentBase.AOLApplicationType == AOLAppTypeEnum.InHYSYS))
                {
                    foreach (Units ThisUnit in dicUnits.Values)
                    {
                        //searching in this priority: to support single unit on multiple units types
                        if ((sName.Equals(ThisUnit.NameInHYSYS, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            iUID = ThisUnit.UID;
                            goto Handler;
                        }
                    }
                }
                else   //in the case of EDR
                {
                    foreach (Units ThisUnit in this.dicUnits.Values)
                    {
                        if ((sName.Equals(ThisUnit.Name.GetStringValue(), StringComparison.InvariantCultureIgnoreCase)))
                        {
                            iUID = ThisUnit.UID;
                            goto Handler;
                        }
                    }
                }

                sErrorDescription = string.Format(Properties.Resources.UnexpectedUnitsEncountered, sName);
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorDescription;
        }
        public string GetUIDBySysUName(string sName, out int iUID)
        {
            // Matches only the generic name, across all units. When nothing matches it reports
            // UnexpectedUnitsEncountered with iUID 0.
            string sErrorDescription = "";
            iUID = 0;
            try
            {

                foreach (Units ThisUnit in this.dicUnits.Values)
                {
                    if ((sName.Equals(ThisUnit.Name.GetStringValue(), StringComparison.InvariantCultureIgnoreCase)))
                    {
                        iUID = ThisUnit.UID;
                        goto Handler;
                    }
                }

                sErrorDescription = string.Format(Properties.Resources.UnexpectedUnitsEncountered, sName);
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorDescription;
        }

        public string GetUIDForHYSYSEOVarByUName(string sName, out int iUID)
        {
            // Makes two full passes, so a generic-name match anywhere wins over a HYSYS-name
            // match, the reverse of GetUIDByHYSYSUnitsName. For example, if units 5 has the
            // generic name "X" and units 9 has the HYSYS name "X", the input "x" returns 5.
            string sErrorDescription = "";
            iUID = 0;
            try
            {
                foreach (Units ThisUnit in this.dicUnits.Values)
                {
                    if ((sName.Equals(ThisUnit.Name.GetStringValue(), StringComparison.InvariantCultureIgnoreCase)))
                    {
                        iUID = ThisUnit.UID;
                        goto Handler;
                    }
                }
                foreach (Units ThisUnit in this.dicUnits.Values)
                {
                    if ((sName.Equals(ThisUnit.NameInHYSYS, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        iUID = ThisUnit.UID;
                        goto Handler;
                    }
                }

                sErrorDescription = string.Format(Properties.Resources.UnexpectedUnitsEncountered, sName);
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorDescription;
        }
        /// <summary>
        ///  Outputs: An error description, "" if no error was encountered
        ///  </summary>
        public string GetUIDByHYSYSUnitsName(string sName, out int iUID)
        {
            string sErrorDescription = "";
            // iUID starts at AOLConstants.UNITCOL_UNITLESS and keeps that value, together with the
            // returned error, when no units matches. The HYSYS-name pass runs over all units
            // before the generic-name pass begins.
            iUID = AOLConstants.UNITCOL_UNITLESS;
            try
            {
                //some of the sNameInHYSYS are the common ones,such as "C", so it will also be used to search in the following routine 
                foreach (Units ThisUnit in this.dicUnits.Values)
                {
                    if ((sName.Equals(ThisUnit.NameInHYSYS, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        iUID = ThisUnit.UID;
                        goto Handler;
                    }
                }
                foreach (Units ThisUnit in this.dicUnits.Values)
                {
                    if ((sName.Equals(ThisUnit.Name.GetStringValue(), StringComparison.InvariantCultureIgnoreCase)))
                    {
                        iUID = ThisUnit.UID;
                        goto Handler;
                    }
                }
                // The error names the type by its HYSYS name when one is set, and by its generic
                // name otherwise.
                if (NameInHYSYS != "")
                {
                    sErrorDescription = string.Format(Properties.Resources.UnitsDoesNotExistWithinPhysicalType, sName, NameInHYSYS);
                }
                else
                {
                    sErrorDescription = string.Format(Properties.Resources.UnitsDoesNotExistWithinPhysicalType, sName, Name.GetStringValue());
                }
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorDescription;
        }
        /// <summary>
        ///  Outputs: An error description, "" if no error was encountered
        ///  </summary>
        public string GetUIDByACMUnitsName(string sName, out int iUID)
        {
            string sErrorDescription = "";
            // Uses the same two-pass search and the same default UID as the HYSYS variant, with
            // ACM names in the first pass.
            iUID = AOLConstants.UNITCOL_UNITLESS;
            try
            {
                //some of the sNameInACM are the common ones,such as "C", so it will also be used to search in the following routine 
                foreach (Units ThisUnit in this.dicUnits.Values)
                {
                    if ((sName.Equals(ThisUnit.NameInACM, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        iUID = ThisUnit.UID;
                        goto Handler;
                    }
                }
                foreach (Units ThisUnit in this.dicUnits.Values)
                {
                    if ((sName.Equals(ThisUnit.Name.GetStringValue(), StringComparison.InvariantCultureIgnoreCase)))
                    {
                        iUID = ThisUnit.UID;
                        goto Handler;
                    }
                }
                if (NameInACM != "")
                {
                    sErrorDescription = string.Format(Properties.Resources.UnitsDoesNotExistWithinPhysicalType, sName, NameInACM);
                }
                else
                {
                    sErrorDescription = string.Format(Properties.Resources.UnitsDoesNotExistWithinPhysicalType, sName, Name.GetStringValue());
                }
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorDescription;
        }
        public string GetUIDByEDRUnitsName(string sName, out int iUID)
        {
            string sErrorDescription = "";
            // Uses the same two-pass search and the same default UID, with EDR names in the first
            // pass. The error names the type by NameInEDR when that is set.
            iUID = AOLConstants.UNITCOL_UNITLESS;
            try
            {
                //some of the sNameInEDR are the common ones,such as "C", so it will also be used to search in the following routine 
                foreach (Units ThisUnit in this.dicUnits.Values)
                {
                    if ((sName.Equals(ThisUnit.NameInEDR, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        iUID = ThisUnit.UID;
                        goto Handler;
                    }
                }
                foreach (Units ThisUnit in this.dicUnits.Values)
                {
                    if ((sName.Equals(ThisUnit.Name.GetStringValue(), StringComparison.InvariantCultureIgnoreCase)))
                    {
                        iUID = ThisUnit.UID;
                        goto Handler;
                    }
                }
                if (NameInEDR != "")
                {
                    sErrorDescription = string.Format(Properties.Resources.UnitsDoesNotExistWithinPhysicalType, sName, NameInEDR);
                }
                else
                {
                    sErrorDescription = string.Format(Properties.Resources.UnitsDoesNotExistWithinPhysicalType, sName, Name.GetStringValue());
                }
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorDescription;
        }


        /// <summary>
        ///  Outputs: An error description, "" if no error was encountered
        ///  </summary>
        public string ValidateUnitsNameByAppType(UOMPurposeEnum iUOMPurpose, string sUNameIn, out string sUNameOut)
        {
            // Applies the same search rules as GetUIDByNameByAppType, with the host read from
            // AppContentBase, but returns the matched name in its stored spelling. In HYSYS, a
            // match on the HYSYS name returns that name and a match on the generic name returns
            // the generic name. When nothing matches it reports
            // UnknownUnitsForGivenPhysicalTypeEncountered.
            string sErrorDescription = "";
            sUNameOut = "";
            try
            {
                string sUName;
                if ((AppContentBase.AOLApplicationType == AOLAppTypeEnum.InAspenPlus))
                {
                    foreach (Units ThisUnit in this.dicUnits.Values)
                    {
                        sUName = ThisUnit.Name.GetStringValue();
                        if (ThisUnit.UsedInAPlus || (iUOMPurpose == UOMPurposeEnum.AOL))
                        {
                            if ((sUNameIn.Equals(sUName, StringComparison.InvariantCultureIgnoreCase)))
                            {
                                sUNameOut = sUName;
                                goto Handler;
                            }
                        }
                    }
                }
                else if ((AppContentBase.AOLApplicationType == AOLAppTypeEnum.InHYSYS))
                {
                    foreach (Units ThisUnit in this.dicUnits.Values)
                    {
                        sUName = ThisUnit.Name.GetStringValue();
                        //searching in this priority: to support single unit on multiple units types
                        if ((sUNameIn.Equals(ThisUnit.NameInHYSYS, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            sUNameOut = ThisUnit.NameInHYSYS;
                            goto Handler;
                        }
                        else if (iUOMPurpose == UOMPurposeEnum.AOL || (ThisUnit.Removable && string.IsNullOrEmpty(ThisUnit.NameInHYSYS)))
                        {
                            if ((sUNameIn.Equals(sUName, StringComparison.InvariantCultureIgnoreCase)))
                            {
                                sUNameOut = sUName;
                                goto Handler;
                            }
                        }
                    }
                }
                else
                {
                    foreach (Units ThisUnit in this.dicUnits.Values)
                    {
                        sUName = ThisUnit.Name.GetStringValue();
                        if ((sUNameIn.Equals(sUName, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            sUNameOut = sUName;
                            goto Handler;
                        }
                    }
                }

                sErrorDescription = string.Format(Properties.Resources.UnknownUnitsForGivenPhysicalTypeEncountered, sUNameIn);
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorDescription;
        }
        /// <summary>
        ///  Outputs: An error description, "" if no error was encountered
        ///  </summary>
        public string ValidateUnitsNameByModelType(ModelTypeEnum iModelType, string sUName, out string sUNameOut)
        {
            // BKP files accept only units used in Aspen Plus, and HYSYS case files accept only
            // HYSYS names. Every other model type, APW included, accepts any generic name.
            string sErrorDescription = "";
            sUNameOut = "";
            try
            {
                if ((iModelType == ModelTypeEnum.BKP))
                {
                    foreach (Units ThisUnit in this.dicUnits.Values)
                    {
                        if ((ThisUnit.UsedInAPlus))
                        {
                            if ((sUName.Equals(ThisUnit.Name.GetStringValue(), StringComparison.InvariantCultureIgnoreCase)))
                            {
                                sUNameOut = ThisUnit.Name.GetStringValue();
                                goto Handler;
                            }
                        }
                    }
                }
                else if ((iModelType == ModelTypeEnum.HSC || iModelType == ModelTypeEnum.HSCZ))
                {
                    foreach (Units ThisUnit in this.dicUnits.Values)
                    {
                        if ((sUName.Equals(ThisUnit.NameInHYSYS, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            sUNameOut = ThisUnit.NameInHYSYS;
                            goto Handler;
                        }
                    }
                }
                else
                {
                    foreach (Units ThisUnit in this.dicUnits.Values)
                    {
                        if ((sUName.Equals(ThisUnit.Name.GetStringValue(), StringComparison.InvariantCultureIgnoreCase)))
                        {
                            sUNameOut = ThisUnit.Name.GetStringValue();
                            goto Handler;
                        }
                    }
                }

                sErrorDescription = string.Format(Properties.Resources.UnknownUnitsForGivenPhysicalTypeEncountered, sUName);
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorDescription;
        }
        #region Interfaces
        public string GetProp(string sPropertyName, out object xObj)
        {
            // Reads a field of this type by property name. AOLSystemHelper.GetFieldName first
            // translates the name against m_TableNameU. Type.GetField(string) finds only public
            // fields, so ID, Name, the flags and the other public fields can be read, but the m_
            // fields cannot. For Name and UnitsType, the AOLFieldValue object itself is returned
            // rather than its value.
            string GetProp = "";
            xObj = null;
            try
            {

                string sFieldName;
                if ((GetProp.Length > 0))
                {
                    goto Handler;
                }
                GetProp = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
                if ((GetProp.Length > 0))
                {
                    goto Handler;
                }

                FieldInfo m_FieldType = this.GetType().GetField(sFieldName);
                // A null FieldInfo means the translated name matches no public field. This is
                // reported as an unrecognized property for this class.
                if (m_FieldType == null)
                {
                    GetProp = string.Format(Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                    goto Handler;
                }
                xObj = m_FieldType.GetValue(this);
            }
            catch (Exception Ex)
            {
                GetProp = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Handler:
            if ((GetProp.Length > 0))
            {
                GetProp = GetProp + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return GetProp;
        }
        public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
        {
            // Hands out the stored Units for a UID key as an IProjectDataRecord. An unknown key
            // returns KeyNotRecognized with xPDR null.
            string sErrorDescription = "";
            xPDR = null;

            try
            {
                if (!dicUnits.ContainsKey(sKey))
                {
                    sErrorDescription = string.Format(Properties.Resources.KeyNotRecognized, sKey);
                    goto Handler;
                }
                xPDR = dicUnits[sKey];
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }

        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorDescription;

        }

        #endregion
        #region AOLConversion
        /// <summary>
        ///  Outputs: The converted value
        ///  </summary>
        public double UnitsConversion(double InVal, int InUCol, int OutUCol)
        {
            // Converts between two units of this type by way of the base units. A base input needs
            // only BaseToThis on the target and a base output needs only ThisToBase on the source.
            // Any other pair computes target.BaseToThis(source.ThisToBase(v)). A column missing
            // from dicUnits throws KeyNotFoundException, which is rethrown with the routine name.
            string sErrorDescription = "";
            Units u = null;
            double UnitsConversion = 1E+35;

            try
            {
                // Checked first, so equal columns return the input unchanged even when that UID is
                // not in dicUnits.
                if ((InUCol == OutUCol))
                {
                    UnitsConversion = InVal;
                }
                else if ((InUCol == BaseUnitsCol))
                {
                    UnitsConversion = dicUnits[OutUCol.ToString()].BaseToThis(InVal);
                }
                else if ((OutUCol == BaseUnitsCol))
                {
                    u = dicUnits[InUCol.ToString()];
                    UnitsConversion = u.ThisToBase(InVal);
                }
                else
                {
                    Units u2 = dicUnits[OutUCol.ToString()];
                    u = dicUnits[InUCol.ToString()];
                    UnitsConversion = u2.BaseToThis(u.ThisToBase(InVal));
                }

            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }

            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorDescription);
            }
            return UnitsConversion;

        }
        /// <summary>
        ///  Outputs: The converted value
        ///  </summary>
        public float UnitsConversion(float InVal, int InUCol, int OutUCol)
        {
            // Widens the value to double, converts it and narrows it back, so a result beyond
            // float range becomes infinity. Errors from the double overload are wrapped a second
            // time.
            string sErrorDescription = "";
            float fUnitsConversion = 1E+35f;

            try
            {
                fUnitsConversion = (float)UnitsConversion((double)InVal, InUCol, OutUCol);
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }

            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorDescription);
            }

            return fUnitsConversion;
        }
        #endregion



        public bool IsCustomUOM(int iUID)
        {
            // Returns the units' Removable flag. An unknown UID throws rather than returning
            // false.
            string sErrorDescription = "";
            bool IsCustomUOM = false;

            try
            {

                string sKey = iUID.ToString();
                if (!dicUnits.ContainsKey(sKey))
                {
                    sErrorDescription = string.Format(Properties.Resources.UnknownUOMIDEncountered, sKey);
                    goto Handler;
                }
                Units u = dicUnits[sKey];
                IsCustomUOM = u.Removable;

            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorDescription);
            }
            return IsCustomUOM;

        }
        public string GetAllCustomUOM(ref Dictionary<string, bool> dicCustomUOM)
        {
            // Adds one entry per removable units, keyed by type ID and UID joined with an
            // underscore, with the value false. For example, type 5 with UID 1003 gives "5_1003".
            // Existing keys keep their current value, so the same dictionary can be passed in for
            // several types.
            string sErrorDescription = "";

            try
            {
                string sUnitKey;
                string sKey = this.ID.ToString();

                foreach (Units ThisUnits in this.dicUnits.Values)
                {
                    if ((ThisUnits.Removable))
                    {
                        sUnitKey = sKey + "_" + ThisUnits.UID.ToString();
                        if (!dicCustomUOM.ContainsKey(sUnitKey))
                        {
                            dicCustomUOM.Add(sKey + "_" + ThisUnits.UID.ToString(), false);
                        }

                    }
                }
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorDescription;

        }
        public string CheckRedundantUOMNameWithDifferentUIDs(out string sFileContent)
        {
            // Reports names that map to more than one UID within this type. Each units contributes
            // its DisplayName and, when set, its HYSYS name, each paired with its UID. The names
            // are sorted ignoring case, so equal names sit next to each other. Each neighbouring
            // pair with equal names and different UIDs writes two tab-separated lines: type
            // display name, type ID, units name and UID.
            string sErrorDescription = "";
            sFileContent = "";
            try
            {
                var lstContent = new List<string>();
                var lstCells = new List<string>();
                var lstNames = new List<string>();
                var lstUIDs = new List<int>();
                foreach (var ThisUnits in dicUnits.Values)
                {
                    lstNames.Add(ThisUnits.DisplayName);
                    lstUIDs.Add(ThisUnits.UID);
                    // Blank HYSYS names are skipped, so empty strings from different units never
                    // pair up as duplicates.
                    if (!string.IsNullOrWhiteSpace(ThisUnits.NameInHYSYS))
                    {
                        lstNames.Add(ThisUnits.NameInHYSYS);
                        lstUIDs.Add(ThisUnits.UID);
                    }
                }
                var arrMyKeys = lstNames.ToArray();
                var arrUIDs = lstUIDs.ToArray();
                // arrKeys starts as the identity permutation, and ShellSortStrings reorders it
                // together with the names. After sorting, each position tells which original list
                // position now sits there.
                var arrKeys = new int[lstNames.Count];
                for (int idx = 0; idx < arrKeys.Length; idx++)
                {
                    arrKeys[idx] = idx;
                }

                sErrorDescription = AOLSort.ShellSortStrings(ref arrMyKeys, ref arrKeys, StringComparison.InvariantCultureIgnoreCase);
                if (sErrorDescription != "")
                {
                    goto Handler;
                }
                // Rebuilds both arrays from the untouched lists through that permutation, which
                // keeps each name paired with its own UID. For example, names ["b","A","a"] with
                // UIDs [1,2,3] could sort to permutation [1,2,0], giving names A, a, b and UIDs 2,
                // 3, 1.
                for (int idx = 0; idx < arrKeys.Length; idx++)
                {
                    arrMyKeys[idx] = lstNames[arrKeys[idx]];
                    arrUIDs[idx] = lstUIDs[arrKeys[idx]];
                }
                lstContent.Clear();
                // Only neighbours are compared. Three equal names with three UIDs give two pairs,
                // so the middle entry is written twice. A units whose two names are equal is not
                // reported, because both entries carry the same UID.
                for (int idx = 0; idx < arrUIDs.Length - 1; idx++)
                {
                    if (arrMyKeys[idx + 1].Equals(arrMyKeys[idx], StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (arrUIDs[idx + 1] != arrUIDs[idx])
                        {
                            lstCells.Clear();
                            lstCells.Add(DisplayName);
                            lstCells.Add(ID.ToString());
                            lstCells.Add(arrMyKeys[idx + 1]);
                            lstCells.Add(arrUIDs[idx + 1].ToString());
                            lstContent.Add(string.Join("\t", lstCells));
                            lstCells.Clear();
                            lstCells.Add(DisplayName);
                            lstCells.Add(ID.ToString());
                            lstCells.Add(arrMyKeys[idx]);
                            lstCells.Add(arrUIDs[idx].ToString());
                            lstContent.Add(string.Join("\t", lstCells));
                        }
                    }
                }

                if (lstContent.Count > 0)
                {
                    // Lines are joined with CRLF, and sFileContent stays empty when no pair is
                    // found.
                    sFileContent = string.Join("\r\n", lstContent);
                }
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Handler:
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorDescription;

        }
        public string AddToUnitTypeListForStandAlone(ref List<string> lstUTypeName, ref Dictionary<string, int> dicUnitTypeDisplayNameUTID)
        {

            // Every HYSYS display name is appended to lstUTypeName and mapped to ID.
            // Dictionary.Add throws on a name that is already mapped, which stops the loop,
            // returns the message and leaves the list and dictionary partly filled. Then
            // DisplayName is added, unless it is empty or already present, for a type used in
            // Aspen Plus, ACM or EDR or one that is removable.
            string sErrorDescription = "";
            try
            {
                bool bFound = false;

                foreach (string sHYSYSName in m_lstHYSYSDisplayName)
                {
                    lstUTypeName.Add(sHYSYSName);
                    dicUnitTypeDisplayNameUTID.Add(sHYSYSName, ID);
                    if (!bFound && sHYSYSName.Equals(DisplayName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        bFound = true;
                    }
                }
                if (UsedInAPlus || UsedByACM() || UsedByEDR() || Removable)
                {
                    //when we are in normal mode(not EO mode), some of the display names are already added in above step already
                    if (!string.IsNullOrEmpty(DisplayName) && !dicUnitTypeDisplayNameUTID.ContainsKey(DisplayName))
                    {
                        lstUTypeName.Add(DisplayName);
                        dicUnitTypeDisplayNameUTID.Add(DisplayName, ID);
                    }
                }

            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sErrorDescription.Length > 0)
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorDescription;
        }

        public string CheckMultiplersAndOffsetsDefinedInSim(UOMSystemTypeEnum iUOMSystemType,
            Dictionary<string, SimCustomUnits> xDicCustomUnitNameUSimCustonUnits)
        {
            // Flags custom units from a simulation whose multiplier or offset differs from this
            // type's stored values by more than the limit of 1E-4. Only UOM system types other
            // than HYSYS are accepted. Custom units whose names match no generic units name are
            // skipped, and their error is cleared so the loop continues.
            string sErrorDescription = "";
            int iUID;

            double dDifferenceLimit = 1E-4;

            try
            {
                if (iUOMSystemType == UOMSystemTypeEnum.HYSYS)
                {
                    sErrorDescription = string.Format(Properties.Resources.UnexpectedUOMSystemTypeEncountered, iUOMSystemType.ToString());
                    goto Handler;
                }

                double dDifference;
                double dValueInAOL;
                double dValueInSim;
                foreach (SimCustomUnits ThisSimCustomUnits in xDicCustomUnitNameUSimCustonUnits.Values)
                {
                    sErrorDescription = GetUIDBySysUName(ThisSimCustomUnits.CustomUnit, out iUID);
                    if (sErrorDescription != "")
                    {
                        sErrorDescription = "";
                        continue;
                    }

                    Units ThisUnits = dicUnits[iUID.ToString()];
                    dValueInAOL = ThisUnits.Factor.GetDoubleValue();
                    // Relative difference against the stored factor: MultiplierInAOL 1.0002
                    // against factor 1.0 gives 2E-4 and sets the flag, while 1.00005 gives 5E-5
                    // and does not.
                    dDifference = (ThisSimCustomUnits.MultiplierInAOL - dValueInAOL) / dValueInAOL;
                    if (Math.Abs(dDifference) > dDifferenceLimit)
                    {
                        // The flags are set on the SimCustomUnits objects held in the caller's
                        // dictionary and are never cleared here, so a flag set by an earlier call
                        // stays set.
                        ThisSimCustomUnits.MultiplierInSimInconsistentWithAOL = true;
                    }
                    dValueInSim = ThisUnits.Offset.GetDoubleValue();
                    // dValueInSim holds the stored Offset of the matched units. An offset near
                    // zero is compared absolutely: offset 0 against OffsetInAOL 0.00005 gives
                    // 5E-5, which is not flagged. A non-zero offset is compared relatively: 273.15
                    // against 273.16 gives about 3.7E-5, which is also not flagged.
                    if (Math.Abs(dValueInSim) < 1E-15)
                    {
                        dDifference = ThisSimCustomUnits.OffsetInAOL - dValueInSim;
                    }
                    else
                    {
                        dDifference = (ThisSimCustomUnits.OffsetInAOL - dValueInSim) / dValueInSim;
                    }
                    if (Math.Abs(dDifference) > dDifferenceLimit)
                    {
                        ThisSimCustomUnits.OffsetInSimInconsistentWithAOL = true;
                    }

                }
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Handler:
            if (sErrorDescription != "")
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorDescription;
        }

        public string GetLargestUID(ref int iLargestUID)
        {
            // Raises iLargestUID to the largest UID among removable units and leaves it unchanged
            // when none exceeds it. The caller seeds the value, so repeated calls across several
            // types build up one overall maximum.
            string sErrorDescription = "";
            try
            {
                foreach (Units ThisUnits in dicUnits.Values)
                {
                    if (ThisUnits.Removable && ThisUnits.UID > iLargestUID)
                    {
                        iLargestUID = ThisUnits.UID;
                    }
                }
            }
            catch (Exception Ex)
            {
                sErrorDescription = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sErrorDescription != "")
            {
                sErrorDescription = sErrorDescription + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorDescription;
        }
    }
}
