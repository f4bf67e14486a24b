/*
 * Keeps the program's unit types in dicUnitType, a dictionary keyed by each type's numeric ID as a
 * string, and builds cached ID and display-name arrays for each simulator or application type on
 * demand. SetUnits and SetCustomUnits load unit rows from DataTables into those types, and
 * AddUnitType creates the types, marking custom ones as removable. Every change to the dictionary
 * clears the m_HasUTypeListFor* flags, so the next Get* call rebuilds the matching arrays before
 * copying them out. Twelve parallel slots hold semicolon-joined order strings. Most methods catch
 * exceptions and return the message, stack trace and routine name as a string, but ClearRemovable,
 * AddUnitType, GetOrder, SetOrder, RemoveCustomUType and GetUnitsOrder throw a new Exception
 * carrying that text instead.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using AOLLocalization;

namespace WelraRel
{
	// Holds the UnitOrder1-3 information going in and out of the database.  It also holds information about
	// custom Unit Types.
	//
	public partial class UnitsGroup : IDisposable
	{

        #region UnitOrder members
        // Holds the names of the units allowed in each Unit Type, in order.
        // There is a semicolon delimited list for each unit type, of Unit Order 1, 2, and 3.
        //
        private string [] m_arrOrderUTypeID = new string[12];
		
		/// <summary>
		/// Parallel to m_arrOrderUTypeID: slot i here holds the joined UIDs that go with the joined
		/// type IDs in slot i there. Both arrays have exactly 12 slots, so GetOrder and SetOrder
		/// fail for any index outside 0 to 11, negative Int16 values included.
		/// </summary>
		private string [] m_arrOrderUID = new string[12];
        #endregion

        #region Constructor
        /// <summary>
        /// Creates empty dictionaries and resets the counters, so every lookup and cache build that
        /// follows works on an empty but non-null state until units are loaded.
        /// </summary>
        public UnitsGroup()
        {
            // Starting at zero lets RemoveCustomUType take its quick exit until AddUnitType
            // registers a removable type.
            m_NumberOfCustomUnitTypes = 0;

            // Keys are ID.ToString(). For example, AddUnitType(5, ...) stores the type under "5",
            // and SetUnits must find the same text in a row's TypeID column.
            dicUnitType = new Dictionary<string, UnitType>();

            // Each simulator gets a pair of name-to-ID maps. They are created here so that
            // DisposeSimulatorDictionaries has objects to act on later.
            dicAspenPlusDisplayNameUAOLUTypeID = new Dictionary<string, Int32>();
            dicAspenPlusDisplayNameAOLUTypeID = new Dictionary<string, Int32>();

            dicHYSYSDisplayNameUAOLUTypeID = new Dictionary<string, Int32>();
            dicHYSYSDisplayNameAOLUTypeID = new Dictionary<string, Int32>();

            dicACMDisplayNameUAOLUTypeID = new Dictionary<string, Int32>();
            dicACMDisplayNameAOLUTypeID = new Dictionary<string, Int32>();

            dicEDRDisplayNameUAOLUTypeID = new Dictionary<string, Int32>();
            dicEDRDisplayNameAOLUTypeID = new Dictionary<string, Int32>();

            AOLSystemHelper.InitializeRedundantPhysicalTypeNamesWithDifferentTypeIDs();

            // Fills all twelve order slots with empty strings, so GetOrder returns "" rather than
            // null before any SetOrder call. It also leaves every list cache marked as not built.
            InvalidateOrder();
        }   // end UnitsGroup
        #endregion

        #region Dispose
		/// <summary>
		/// Public dispose entry. It runs the managed cleanup and then stops the finalizer. Any
		/// exception is caught here and not passed on to the caller.
		/// </summary>
		public void Dispose()
		{
            string sErrMsg = "";

            try
            {
                Dispose(true);
                // Once Dispose(true) has run, the finalizer has nothing left to do, so it is
                // suppressed.
                GC.SuppressFinalize(this);
            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0)
				sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
		}	// end Dispose

		/// <summary>
		/// m_Disposed makes the method idempotent: a second Dispose() call, or the finalizer after
		/// an explicit Dispose, returns at once.
		/// </summary>
		protected virtual void Dispose(bool bIsdisposing)
		{
            if (m_Disposed)
                return;

            // The dictionaries are cleared only on the explicit path (true). The finalizer passes
            // false and skips them, because managed objects may already have been collected by
            // then.
            if (bIsdisposing)
            {
                // Leaves dicUnitType empty but not null. The list builders check Count == 0 and
                // return without building anything in that case.
                dicUnitType.Clear();
                DisposeSimulatorDictionaries();
            }

            m_Disposed = true;
		}	// end Dispose

        /// <summary>
        /// Finalizer path. It passes false, so only the m_Disposed flag changes here.
        /// </summary>
        ~UnitsGroup()
        {
            ///  Second phase of dispose.  Dispose is for user initiated.  
            ///  This dispose call also is called when GC decides to rid of it.
            ///  Prcoed with caution.
            ///  
            Dispose(false);
        }
        #endregion 

        #region Public Accessor methods

        #region Set/Get HYSYS/Haphtek/ACM UnitTypes
        /// <summary>
        /// Adds each row of a Units table to the already existing UnitType named by its TypeID. It
        /// returns "" on success and an error string otherwise. It creates no types, so AddUnitType
        /// or SetCustomUnits must have registered every TypeID first. On the first unknown TypeID
        /// the loop stops, and the rows added before it stay in place.
        /// </summary>
        public string SetUnits(System.Data.DataTable rs)
        {
            string sErrMsg = "";

            try
            {
                // Each row of the Units table is stored in the unit type its TypeID names.
                foreach (DataRow dr in rs.Rows)
                {
                    // ToString turns an integer column value such as 5 into "5", matching the key
                    // format AddUnitType uses.
                    string sUTypeID = dr["TypeID"].ToString();
                    if (!dicUnitType.ContainsKey(sUTypeID))
                    {
                        sErrMsg = string.Format(AOLLocalization.Properties.Resources.TheKeyForPhysicalTypeIsNotRecognized, sUTypeID);
                        break;
                    }
                    UnitType objUT = dicUnitType[sUTypeID];
                    // Factor, Offset, IsBaseUnits, Removable and UID are cast directly, so a
                    // DBNull in any of them throws and ends up in the returned error. Only
                    // UsedInAPlus has a default: DBNull counts as true. The type's own ID and name
                    // are passed along, not values from the row.
                    objUT.AddUnits((Int32)dr["UID"], dr["Name"].ToString(), objUT.ID, objUT.Name.GetStringValue(),
                                   (double)dr["Factor"], (double)dr["Offset"], (bool)dr["IsBaseUnits"], (bool)dr["Removable"],
                                   dr["UsedInAPlus"] == System.DBNull.Value || (bool)dr["UsedInAPlus"],
                                   dr["NameInHYSYS"].ToString(), dr["NameInACM"].ToString(), dr["NameInEDR"].ToString());
                    // Resets the order held by that UnitType, since its unit list has just grown.
                    objUT.InvalidateOrder();
                }
            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0)
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            // An empty string means every row was stored. Any other value already carries the
            // routine name appended above.
            return (sErrMsg);
        } // end SetUnits
        #endregion Set/Get HYSYS/Haphtek/ACM UnitTypes

        #region Setting Custom UnitTypes 

        // Sets the Unit Types.  If these types are custom, they are removeable.
        //
        public string SetCustomUnits(System.Data.DataTable rsUnits)
        {
            // Replaces all custom units and custom unit types with the rows of rsUnits. The rows
            // are expected to be grouped by TypeID, because the target type is resolved only when
            // TypeID changes from the previous row. Every unit added here is removable, whether
            // its type is new or a built-in one.
            string sErrMsg = "";

            UnitType objUT = null;

            Int32 iUnitsTypeID;
            Int32 iUnitsTypeIDPrior;

            string sUnitsTypeID;

            string UnitsTypeName;

            bool bUnitsUsedInAPlus1;
            bool bUnitsUsedInAPlus;

            string sNameInHYSYS1;
            string sNameInHYSYS;

            string sNameInACM1;
            string sNameInACM;

            string sNameInEDR1;
            string sNameInEDR;

            bool bNameUserEntered;
            bool bFactorUserEntered;
            bool bOffsetUserEntered;

            try
            {
                // Remove all custom unit types.
                ClearRemovable();

                // An empty table still goes through ClearRemovable above, so passing no rows
                // removes all custom data.
                if (rsUnits.Rows.Count > 0)
                {
                    objUT = null;
                    // The prior ID starts at 0. The first row with a non-zero TypeID therefore
                    // always triggers a type lookup.
                    iUnitsTypeIDPrior = 0;
                    
                    foreach (DataRow dr in rsUnits.Rows)
                    {
                        iUnitsTypeID = (Int32)dr["TypeID"];
                        // Example: TypeIDs 7,7,9 resolve type 7 once and type 9 once. Ungrouped
                        // rows 7,9,7 still work, because the second lookup of 7 finds the entry
                        // created earlier.
                        if (iUnitsTypeID != iUnitsTypeIDPrior)
                        {
                            sUnitsTypeID = iUnitsTypeID.ToString();

                            // A TypeID already present, for example a built-in type, is reused as
                            // is, and its row-level "1" columns are ignored.
                            if (dicUnitType.ContainsKey(sUnitsTypeID))
                            {
                                objUT = dicUnitType[sUnitsTypeID];
                            }
                            else
                            {
                                // The type columns carry a "1" suffix to tell them apart from the
                                // unit columns of the same names read further down.
                                UnitsTypeName = dr["UnitsType"].ToString();

                                // DBNull defaults: UsedInAPlus1 becomes true, and each simulator
                                // name becomes an empty string. The same defaults are applied to
                                // the unit columns below.
                                if (dr["UsedInAPlus1"] == System.DBNull.Value)
                                    bUnitsUsedInAPlus1 = true;
                                else
                                    bUnitsUsedInAPlus1 = (bool)dr["UsedInAPlus1"];

                                if (dr["NameInHYSYS1"] == System.DBNull.Value)
                                    sNameInHYSYS1 = "";
                                else
                                    sNameInHYSYS1 = dr["NameInHYSYS1"].ToString();

                                if (dr["NameInACM1"] == System.DBNull.Value)
                                    sNameInACM1 = "";
                                else
                                    sNameInACM1 = dr["NameInACM1"].ToString();

                                // A type missing from the dictionary is created through
                                // AddUnitType with bRemovable true. That increments the custom
                                // type count, so a later RemoveCustomUType drops it again.
                                if (dr["NameInEDR1"] == System.DBNull.Value)
                                    sNameInEDR1 = "";
                                else
                                    sNameInEDR1 = dr["NameInEDR1"].ToString();

                                // The Physical Type and Physical Type User Full Name are both set to the short name.
                                //
                                objUT = AddUnitType(iUnitsTypeID, UnitsTypeName, UnitsTypeName, true, bUnitsUsedInAPlus1,
                                                                       sNameInHYSYS1, sNameInACM1, sNameInEDR1);
                            }

                            // Update for next round
                            iUnitsTypeIDPrior = iUnitsTypeID;
                        }


                        // Unit-level columns. They follow the same DBNull rules as the type-level
                        // ones above.
                        if (dr["UsedInAPlus"] == System.DBNull.Value)
                            bUnitsUsedInAPlus = true;
                        else
                            bUnitsUsedInAPlus = (bool)dr["UsedInAPlus"];

                        if (dr["NameInHYSYS"] == System.DBNull.Value)
                            sNameInHYSYS = "";
                        else
                            sNameInHYSYS = dr["NameInHYSYS"].ToString();

                        if (dr["NameInACM"] == System.DBNull.Value)
                            sNameInACM = "";
                        else
                            sNameInACM = dr["NameInACM"].ToString();

                        if (dr["NameInEDR"] == System.DBNull.Value)
                            sNameInEDR = "";
                        else
                            sNameInEDR = dr["NameInEDR"].ToString();

                        // These three flags have no DBNull handling. A null in any of them throws,
                        // and the rest of the table is not loaded.
                        bNameUserEntered = (bool)dr["NameUserEntered"];
                        bFactorUserEntered = (bool)dr["FactorUserEntered"];
                        bOffsetUserEntered = (bool)dr["OffsetUserEntered"];

                        // The Removable argument is fixed at true, which marks every unit from
                        // this table for RemoveCustomUnits.
                        objUT.AddUnits((Int32)dr["UID"], dr["Name"].ToString(), iUnitsTypeID, objUT.Name.GetStringValue(),
                                       (double)dr["Factor"], (double)dr["Offset"], (bool)dr["IsBaseUnits"], true,
                                       bUnitsUsedInAPlus, sNameInHYSYS, sNameInACM, sNameInEDR, bNameUserEntered, bFactorUserEntered, bOffsetUserEntered);

                        // Resets the type's own order after each added unit, as SetUnits does.
                        objUT.InvalidateOrder();

                    } // end foreach (DataRow dr in rsUnits.Rows)

                } // end of if (rsUnits.Rows.Count > 0)
            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Could be added because of the above event.
            m_HasUTypeListForAOLAppType = false;

            // Could be added because of the above event.
            m_HasUTypeListForAspenPlus = false;

            // Could be added because of the above event.
            m_HasUTypeListForHYSYS = false;

            // Could be added because of the above event.
            m_HasUTypeListForACM = false;

            // Could be added because of the above event.
            m_HasUTypeListForEDR = false;

            // Could be added because of the above event.
            m_HasUTypeListForHYSYSEOVar = false;

            // The list caches above are cleared whether or not the load finished. A partial load
            // is therefore still reflected the next time a list is requested.
            if (sErrMsg.Length > 0)
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return (sErrMsg);
        }	// end SetCustomUnits

        // This removes all 'custom' Unit Types because AOL still allows users to edit them.
        //
        public void ClearRemovable()
        {
            // Removes every custom unit type first, then every custom unit still left on the
            // remaining types. Unlike SetUnits, it throws on failure instead of returning a
            // message.
            string sErrMsg = "";
            bool bUserUnitTypeHasBeenRemoved = false;

            try
            {
                // A null dictionary skips all removal and leaves the caches untouched.
                if (dicUnitType != null)
                {
                    // Whole removable types go first, so the loop below only visits types that
                    // were kept.
                    RemoveCustomUType();

                    // RemoveCustomUnits returns how many units it removed, and any count above
                    // zero marks the order as stale.
                    foreach (var oneUnitType in dicUnitType.Values)
                    {
                        if (oneUnitType.RemoveCustomUnits() > 0)
                            bUserUnitTypeHasBeenRemoved = true;
                    }

                    // The order is reset only when units were removed. RemoveCustomUType has
                    // already reset it if whole types went.
                    if (bUserUnitTypeHasBeenRemoved)
                        InvalidateOrder();
                }
            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

                // Callers get the exception instead of a returned string, so SetCustomUnits ends
                // up reporting this failure through its own catch.
                throw (new System.Exception(sErrMsg));
            }
        }	// end ClearRemovable
        #endregion Setting Custom UnitTypes

        #region Get Custom Unit Type Count Property
        /// <summary>
        /// Number of AddUnitType calls made with bRemovable true since the last RemoveCustomUType.
        /// Re-adding the same ID replaces the dictionary entry but still adds one to this count.
        /// </summary>
        public Int16 CustomUTypeCount
        {
            get
            {
                return m_NumberOfCustomUnitTypes;
            }
        }   // end CustomUTypeCount
        #endregion Get Custom Unit Type Count Property

        #region method to Add Adds a Unit Type
        /// <summary>
        /// Builds a new UnitType, stores it under iID.ToString() and returns it. The short name
        /// goes to Name; the long name goes to both UnitsType and DisplayName. An existing entry
        /// with the same ID is replaced, not merged. Any failure is rethrown, so a return always
        /// means the object was stored.
        /// </summary>
        public UnitType AddUnitType(Int32 iID, string sUnitTypeName,
										string  sUnitTypeLongName, bool bRemovable,
										bool bUsedInAPlus, string sNameInHYSYS,
										string sNameInACM, string sNameInEDR)
		{
            string sErrMsg = "";

            UnitType wUnitType = null;  // UnitType

            try
            {
                // A new object is always created. Units already held by an entry with the same ID
                // are therefore not carried over to its replacement.
                wUnitType = new UnitType();
                
                wUnitType.ID = iID;
                wUnitType.Name.TheValue = sUnitTypeName;
                wUnitType.UnitsType.TheValue = sUnitTypeLongName;
                wUnitType.DisplayName = sUnitTypeLongName;
                wUnitType.Removable = bRemovable;
                wUnitType.UsedInAPlus = bUsedInAPlus;
                wUnitType.NameInHYSYS = sNameInHYSYS;
                wUnitType.NameInACM = sNameInACM;
                wUnitType.NameInEDR = sNameInEDR;

                // Removing first avoids the ArgumentException that Dictionary.Add throws on a
                // duplicate key.
                if (dicUnitType.Keys.Contains(iID.ToString()))
                {
                    dicUnitType.Remove(iID.ToString());
                }

                dicUnitType.Add(iID.ToString(), wUnitType);

                // Only removable types are counted. This count decides whether RemoveCustomUType
                // scans the dictionary at all.
                if (bRemovable)
                    m_NumberOfCustomUnitTypes += 1;

            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Will be added to because of the above event.
            m_HasUTypeListForAOLAppType = false;

            // Could be added because of the above event.
            m_HasUTypeListForAspenPlus = false;

            // Could be added because of the above event.
            m_HasUTypeListForHYSYS = false;

            // Could be added because of the above event.
            m_HasUTypeListForACM = false;

            // Could be added because of the above event.
            m_HasUTypeListForEDR = false;

            // Could be added because of the above event.
            m_HasUTypeListForHYSYSEOVar = false;

            // The caches above are cleared before the failure check, so they are reset even when
            // adding failed.
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

                throw (new System.Exception(sErrMsg));
            }
            // Non-null whenever control gets here, because every failure path has already thrown.
            return (wUnitType);
        }   // end AddUnitType

        /// <summary>
        /// Puts the group's order and list state back to "unknown". All twelve order slots become
        /// empty strings, and all six cache flags are cleared, so each Get* list method rebuilds on
        /// its next call.
        /// </summary>
        public void InvalidateOrder()
		{
			// Reset unit orders.
			for (int i = 0; i < m_arrOrderUTypeID.Length; i++)
            {
                // The slots are set to empty strings, not null, which keeps GetOrder's out values
                // non-null.
                m_arrOrderUTypeID[i] = "";
                m_arrOrderUID[i] = "";
            }

            // A change in the number of unit types may have necessitated changing
            // the lists of units.
            //
            m_HasUTypeListForAOLAppType = false;

            m_HasUTypeListForAspenPlus = false;
            m_HasUTypeListForHYSYS = false;
            m_HasUTypeListForACM = false;
            m_HasUTypeListForEDR = false;
            m_HasUTypeListForHYSYSEOVar = false;
        }   // end InvalidateOrder

        /// <summary>
        /// Returns the two joined strings stored in slot iOrderIndex. An index outside 0 to 11
        /// raises IndexOutOfRangeException, which is rethrown as a plain Exception with the routine
        /// name added.
        /// </summary>
        public void GetOrder(Int16 iOrderIndex, out string sOrderOfUTypeIDs, out string sOrderOfUIDs)
        {
            string sErrMsg = "";

            // The outs are set to "" first because C# requires out parameters to be assigned
            // before an exception can leave the method.
            sOrderOfUTypeIDs = "";
            sOrderOfUIDs = "";

            try
            {
                sOrderOfUTypeIDs = m_arrOrderUTypeID[iOrderIndex];
                sOrderOfUIDs = m_arrOrderUID[iOrderIndex];
            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

                throw (new System.Exception(sErrMsg));
            }
        }   // end GetOrder

        /// <summary>
        /// Stores one order by joining each array into a single string with the semicolon constant.
        /// For example, type IDs {"3","5"} become "3" and "5" separated by that constant. A null
        /// array makes string.Join throw, and that is rethrown with the routine name.
        /// </summary>
        public void SetOrder(Int16 iOrderIndex, string[] arrUTypeID, string[] arrUID)
        {
            string sErrMsg = "";

            try
            {
                // The two arrays are joined separately. Nothing checks that they have the same
                // length.
                m_arrOrderUTypeID[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, arrUTypeID);
                m_arrOrderUID[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, arrUID);
            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

                throw (new System.Exception(sErrMsg));
            }
        }   // end SetOrder

        /// <summary>
        /// Deletes every unit type marked Removable and resets the custom count to zero. The list
        /// caches are cleared on every call, including the early exit.
        /// </summary>
        public void RemoveCustomUType()
		{
            string sErrMsg = "";

			try
			{
				// Quick return because it is called a a excessive rate where there
				// are no custom units.
				//
				if (m_NumberOfCustomUnitTypes == 0)
					goto EndRoutine;

                // Keys are collected first, because removing from a Dictionary while enumerating
                // it makes the enumerator throw InvalidOperationException.
                List<string> lstKeyToBeRemoved = new List<string>();

                foreach (var dicPair in dicUnitType)
                {
                    if (dicPair.Value.Removable)
                    {
                        lstKeyToBeRemoved.Add(dicPair.Key);
                    }
                }

                // The second loop removes the entries once the enumeration above has finished.
                foreach (string key in lstKeyToBeRemoved)
                {
                    dicUnitType.Remove(key);
                }

                // This event ‘order’ can change when the number of unit types changes.
                InvalidateOrder();

				// The count is reset only after the removal succeeded. If an exception occurs, the
				// count keeps its old value.
				m_NumberOfCustomUnitTypes = 0;

                lstKeyToBeRemoved.Clear();
            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        // The early exit jumps here past the try block, so even a call with no custom types clears
        // the six cache flags.
        EndRoutine:

            // A change in the number of unit types may have necessitated changing
            // the lists of units.
            //
            m_HasUTypeListForAOLAppType = false;

            m_HasUTypeListForAspenPlus = false;
            m_HasUTypeListForHYSYS = false;
            m_HasUTypeListForACM = false;
            m_HasUTypeListForEDR = false;

            m_HasUTypeListForHYSYSEOVar = false;

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

                throw (new System.Exception(sErrMsg));
            }
        }	// end RemoveCustomUType
        #endregion method to Add Adds a Unit Type


        #region Lists of units for different situations, in a semi-acessible fashion.
        /// <summary>
        /// Returns copies of the cached type ID and name arrays for the current application type,
        /// building them first if the cache flag is false. Callers get new arrays, so changing them
        /// leaves the cache untouched. On failure the outs stay null and the message is returned.
        /// </summary>
        public string GetUnitTypeListByAOLAppType(out Int32[] arrUTypeID, out string[] arrUTypeName)
        {
            string sErrMsg = "";
            arrUTypeID = null;
            arrUTypeName = null;

            try
            {
                // This is the lazy-build step. The arrays are rebuilt only after AddUnitType,
                // SetCustomUnits, InvalidateOrder or RemoveCustomUType has cleared the flag.
                if (!m_HasUTypeListForAOLAppType)
                {
                    sErrMsg = SetUnitTypeListByAOLAppType();

                    if (sErrMsg != "")
                        goto EndRoutine;

                    // The flag is set only after a successful build, so a failed build is tried
                    // again on the next call.
                    m_HasUTypeListForAOLAppType = true;
                }

                // m_arrOrderUTypeID always has twelve slots, so this copy runs whenever building
                // succeeded or was not needed.
                if (m_arrOrderUTypeID.Length > 0)
                {
                    arrUTypeID = new int[m_arrUTypeIDForAOLAppType.Length];
                    arrUTypeName = new string[m_arrUTypeIDForAOLAppType.Length];

                    // The ID and name arrays are copied one after the other, and their indexes
                    // line up: name i belongs to ID i.
                    m_arrUTypeIDForAOLAppType.CopyTo(arrUTypeID, 0);
                    m_arrUTypeNameForAOLAppType.CopyTo(arrUTypeName, 0);
                }


            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sErrMsg.Length > 0)
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return (sErrMsg);
        }	// end GetUnitTypeListByAOLAppType

        /// <summary>
        /// Works like GetUnitTypeListByAOLAppType, but uses the HYSYSEOVar cache. That cache is
        /// built from the AspenPlus list by SetUnitTypeListForHYSYSEOVar.
        /// </summary>
        public string GetUnitTypeListForHYSYSEOVar(out Int32[] arrUTypeID, out string[] arrUTypeName)
        {
            string sErrMsg = "";
            arrUTypeID = null;
            arrUTypeName = null;

            try
            {
                if (!m_HasUTypeListForHYSYSEOVar)
                {
                    sErrMsg = SetUnitTypeListForHYSYSEOVar();

                    if (sErrMsg != "")
                        goto EndRoutine;

                    m_HasUTypeListForHYSYSEOVar = true;
                }

                if (m_arrOrderUTypeID.Length > 0)
                {
                    arrUTypeID = new int[m_arrUTypeIDForHYSYSEOVar.Length];
                    arrUTypeName = new string[m_arrUTypeIDForHYSYSEOVar.Length];

                    m_arrUTypeIDForHYSYSEOVar.CopyTo(arrUTypeID, 0);
                    m_arrUTypeNameForHYSYSEOVar.CopyTo(arrUTypeName, 0);
                }


            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sErrMsg.Length > 0)
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return (sErrMsg);
        }	// end GetUnitTypeListForHYSYSEOVar

        /// <summary>
        /// Maps a model type to one of four simulator caches and returns copies of that cache's
        /// parallel ID and name arrays. BKP, APW and APWZ share the AspenPlus list; HSC and HSCZ
        /// the HYSYS list; ACMF, AUF, AMRF and DYNF the ACM list; and EDR has its own.
        /// </summary>
        public string GetUnitTypeUTIDDisplayNameListsByModelType(ModelTypeEnum iModelType, out Int32[] arrUTypeID, out string[] arrUTypeName)
        {
            string sErrMsg = "";
            arrUTypeID = null;
            arrUTypeName = null;

            try
            {
                // Each case builds its cache only when the flag is clear, then copies the arrays.
                // Model types in the same group therefore share one build.
                switch (iModelType)
                {
                    case ModelTypeEnum.BKP:
                    case ModelTypeEnum.APW:
                    case ModelTypeEnum.APWZ:
                        {
                            if (!m_HasUTypeListForAspenPlus)
                            {
                                sErrMsg = SetUnitTypeListForAspenPlus();

                                if (sErrMsg != "")
                                    goto EndRoutine;

                                m_HasUTypeListForAspenPlus = true;
                            }

                            arrUTypeID = new Int32[m_arrUTypeIDForAspenPlus.Length];
                            arrUTypeName = new string[m_arrUTypeIDForAspenPlus.Length];

                            m_arrUTypeIDForAspenPlus.CopyTo(arrUTypeID, 0);
                            m_arrUTypeNameForAspenPlus.CopyTo(arrUTypeName, 0);

                            break;
                        }
                    case ModelTypeEnum.HSC:
                    case ModelTypeEnum.HSCZ:
                        {
                            if (!m_HasUTypeListForHYSYS)
                            {
                                sErrMsg = SetUnitTypeListForHYSYS();

                                if (sErrMsg != "")
                                    goto EndRoutine;

                                m_HasUTypeListForHYSYS = true;
                            }

                            arrUTypeID = new Int32[m_arrUTypeIDForHYSYS.Length];
                            arrUTypeName = new string[m_arrUTypeIDForHYSYS.Length];

                            m_arrUTypeIDForHYSYS.CopyTo(arrUTypeID, 0);
                            m_arrUTypeNameForHYSYS.CopyTo(arrUTypeName, 0);

                            break;
                        }
                    case ModelTypeEnum.ACMF:
                    case ModelTypeEnum.AUF:
                    case ModelTypeEnum.AMRF:
                    case ModelTypeEnum.DYNF:
                        {
                            if (!m_HasUTypeListForACM)
                            {
                                sErrMsg = SetUnitTypeListForACM();

                                if (sErrMsg != "")
                                    goto EndRoutine;

                                m_HasUTypeListForACM = true;
                            }

                            arrUTypeID = new Int32[m_arrUTypeIDForACM.Length];
                            arrUTypeName = new string[m_arrUTypeIDForACM.Length];

                            m_arrUTypeIDForACM.CopyTo(arrUTypeID, 0);
                            m_arrUTypeNameForACM.CopyTo(arrUTypeName, 0);

                            break;
                        }
                    case ModelTypeEnum.EDR:
                        {
                            if (!m_HasUTypeListForEDR)
                            {
                                sErrMsg = SetUnitTypeListForEDR();

                                if (sErrMsg != "")
                                    goto EndRoutine;

                                m_HasUTypeListForEDR = true;
                            }

                            arrUTypeID = new Int32[m_arrUTypeIDForEDR.Length];
                            arrUTypeName = new string[m_arrUTypeIDForEDR.Length];

                            m_arrUTypeIDForEDR.CopyTo(arrUTypeID, 0);
                            m_arrUTypeNameForEDR.CopyTo(arrUTypeName, 0);

                            break;
                        }
                    // Any other model type returns a localized error and leaves both out arrays
                    // null.
                    default:
                        {
                            sErrMsg = string.Format(AOLLocalization.Properties.Resources.UnknownModelTypeEncountered, iModelType.ToString());
                            goto EndRoutine;
                        }
                } // end Select Case
            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sErrMsg.Length > 0)
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return (sErrMsg);
        }	// end GetUnitTypeUTIDDisplayNameListsByModelType

        /// <summary>
        /// Finds the UnitType by its string ID and asks it for the display name used by the given
        /// model type. An unknown ID returns an error, and the out value stays null.
        /// </summary>
        public string GetPhysicalTypeDisplayNameByUTIDByModelType(ModelTypeEnum iModelType, string sID, out string sPhysicalTypeDisplayNameOut)
        {
            string sErrMsg = "";
            sPhysicalTypeDisplayNameOut = null;

            try
            {
                // The ID must be in the same string form as the dictionary keys, for example "12".
                if (!dicUnitType.ContainsKey(sID))
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.TheKeyForPhysicalTypeIsNotRecognized, sID);
                    goto EndRoutine;
                }

                UnitType oUnitType = dicUnitType[sID];
                // The UnitType's error string is passed back unchanged, with this routine's name
                // added below.
                sErrMsg = oUnitType.GetPhysicalTypeDisplayNameByModelType(iModelType, out sPhysicalTypeDisplayNameOut);

                if (sErrMsg != "")
                    goto EndRoutine;
            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sErrMsg.Length > 0)
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return (sErrMsg);
        }	// end GetPhysicalTypeDisplayNameByUTIDByModelType

        /// <summary>
        /// Confirms a HYSYS display name for the unit type sID. If the UnitType rejects the given
        /// name, it falls back to the type's first HYSYS display name. An error is returned only if
        /// the ID is unknown or the type has no HYSYS display names at all.
        /// </summary>
        public string ConfirmGetHYSYSPhysicalTypeDisplayNameByUTIDByModelType(string sPhysicalTypeDisplayNameIn, string sUnitsTypeInModel, string sID,
                                                                              out string sPhysicalTypeDisplayNameOut)
        {
            string sErrMsg = "";
            sPhysicalTypeDisplayNameOut = null;

            try
            {
                if (!dicUnitType.ContainsKey(sID))
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.TheKeyForPhysicalTypeIsNotRecognized, sID);
                    goto EndRoutine;
                }

                UnitType oUnitType = dicUnitType[sID];
                // The UnitType checks the given name against the units type found in the model and
                // sets the out value when it accepts it.
                sErrMsg = oUnitType.ValidateHYSYSPhysicalDisplayName(sPhysicalTypeDisplayNameIn, sUnitsTypeInModel, out sPhysicalTypeDisplayNameOut);

                // A validation error is discarded here and does not reach the caller; the fallback
                // below takes over.
                if (sErrMsg != "")
                {
                    sErrMsg = "";

                    // sUnitsTypeInModel
                    if (oUnitType.m_lstHYSYSDisplayName.Count == 0)
                    {
                        sErrMsg = string.Format(AOLLocalization.Properties.Resources.PhysicalTypeDoesNotHaveAHYSYSDisplayName, oUnitType.DisplayName);
                        goto EndRoutine;
                    }

                    // Example: if validation fails and m_lstHYSYSDisplayName holds "A" and "B",
                    // the method returns "" with "A" as the display name.
                    sPhysicalTypeDisplayNameOut = oUnitType.m_lstHYSYSDisplayName[0];
                }
            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sErrMsg.Length > 0)
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return (sErrMsg);
        }	// end ConfirmGetHYSYSPhysicalTypeDisplayNameByUTIDByModelType

        /// <summary>
        /// Overload that passes an incoming display name and an APlusRunType to the UnitType. The
        /// lookup and error handling match the two-argument version.
        /// </summary>
        public string GetPhysicalTypeDisplayNameByUTIDByModelType(string sPhysicalTypeDisplayNameIn,
                                                                  ModelTypeEnum iModelType, APlusRunType iAPlusRunType,
                                                                  string sID, out string sPhysicalTypeDisplayNameOut)
        {
            string sErrMsg = "";
            sPhysicalTypeDisplayNameOut = null;

            try
            {
                if (!dicUnitType.ContainsKey(sID))
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.TheKeyForPhysicalTypeIsNotRecognized, sID);
                    goto EndRoutine;
                }

                UnitType oUnitType = dicUnitType[sID];
                // Choosing the name, and any error, is left entirely to
                // UnitType.GetPhysicalTypeDisplayNameByModelType.
                sErrMsg = oUnitType.GetPhysicalTypeDisplayNameByModelType(sPhysicalTypeDisplayNameIn, iModelType, iAPlusRunType, out sPhysicalTypeDisplayNameOut);

                if (sErrMsg != "")
                    goto EndRoutine;
            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sErrMsg.Length > 0)
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return (sErrMsg);
        }	// end GetPhysicalTypeDisplayNameByUTIDByModelType

        // The Unit Type displays the make up the columns when editing the Unit Types 
        // allowed on a Unit Type by Unit Type basis.   It begins on Column 2.  Column 1 is the list of 
        // Unit Types available.  The next three, Column 2, 3, 4, are the Tabs for the aforementioned 
        // Unit Types.  The available Unit Types listed for supporting models is based upon the HYSYS or 
        // Haphtek connection, when through AdvantageNXT connection.  They are supported by a database.  
        // When under a Standalone environment, a list is created based upon the system Currently available.
        //
        public string GetUnitTypeDisplayNameListByModelType(ModelTypeEnum iModelType, out List<string> lstUnitTypeDisplayName)
        {
            // Uses the same model-type grouping and lazy build as
            // GetUnitTypeUTIDDisplayNameListsByModelType, but returns only the names, as a List.
            string sErrMsg = "";
            lstUnitTypeDisplayName = null;

            try
            {
                switch (iModelType)
                {
                    case ModelTypeEnum.BKP:
                    case ModelTypeEnum.APW:
                    case ModelTypeEnum.APWZ:
                        {
                            if (!m_HasUTypeListForAspenPlus)
                            {
                                sErrMsg = SetUnitTypeListForAspenPlus();

                                if (sErrMsg != "")
                                    goto EndRoutine;

                                m_HasUTypeListForAspenPlus = true;
                            }

                            // ToList creates a new list, so a caller that adds or sorts entries
                            // does not change the cached array.
                            lstUnitTypeDisplayName = m_arrUTypeNameForAspenPlus.ToList();

                            break;
                        }
                    case ModelTypeEnum.HSC:
                    case ModelTypeEnum.HSCZ:
                        {
                            if (!m_HasUTypeListForHYSYS)
                            {
                                sErrMsg = SetUnitTypeListForHYSYS();

                                if (sErrMsg != "")
                                    goto EndRoutine;

                                m_HasUTypeListForHYSYS = true;
                            }

                            lstUnitTypeDisplayName = m_arrUTypeNameForHYSYS.ToList();

                            break;
                        }
                    case ModelTypeEnum.ACMF:
                    case ModelTypeEnum.AUF:
                    case ModelTypeEnum.AMRF:
                    case ModelTypeEnum.DYNF:
                        {
                            if (!m_HasUTypeListForACM)
                            {
                                sErrMsg = SetUnitTypeListForACM();

                                if (sErrMsg != "")
                                    goto EndRoutine;

                                m_HasUTypeListForACM = true;
                            }

                            lstUnitTypeDisplayName = m_arrUTypeNameForACM.ToList();

                            break;
                        }
                    case ModelTypeEnum.EDR:
                        {
                            if (!m_HasUTypeListForEDR)
                            {
                                sErrMsg = SetUnitTypeListForEDR();

                                if (sErrMsg != "")
                                    goto EndRoutine;

                                m_HasUTypeListForEDR = true;
                            }

                            lstUnitTypeDisplayName = m_arrUTypeNameForEDR.ToList();

                            break;
                        }
                    default:
                        {
                            sErrMsg = string.Format(AOLLocalization.Properties.Resources.UnknownModelTypeEncountered, iModelType.ToString());
                            goto EndRoutine;
                        }

                } // end Select Case
            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sErrMsg.Length > 0)
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return (sErrMsg);
        }	// end GetUnitTypeDisplayNameListByModelType 

        /// <summary>
        /// Returns a copy of the cached display names for the current application type, built on
        /// first use. It shares its cache flag with GetUnitTypeListByAOLAppType, so one build
        /// serves both methods.
        /// </summary>
        public string GetUnitTypeNameListByAOLAppType(out string[] arrPhysicalTypeDisplayName)
        {
            string sErrMsg = "";
            arrPhysicalTypeDisplayName = null;

            try
            {
                if (!m_HasUTypeListForAOLAppType)
                {
                    sErrMsg = SetUnitTypeListByAOLAppType();

                    if (sErrMsg != "")
                        goto EndRoutine;

                    m_HasUTypeListForAOLAppType = true;
                }

                // A new array of the same length is filled by CopyTo, so the caller never holds a
                // reference to the cache.
                arrPhysicalTypeDisplayName = new string[m_arrUTypeNameForAOLAppType.Length];
                m_arrUTypeNameForAOLAppType.CopyTo(arrPhysicalTypeDisplayName, 0);
            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sErrMsg.Length > 0)
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return (sErrMsg);
        }	// end GetUnitTypeNameListByAOLAppType

        /// <summary>
        /// Name-only form of GetUnitTypeListForHYSYSEOVar. It shares its cache and flag with that
        /// method.
        /// </summary>
        public string GetUnitTypeNameListForHYSYSEOVar(out string[] arrPhysicalTypeDisplayName)
        {
            string sErrMsg = "";
            arrPhysicalTypeDisplayName = null;

            try
            {
                if (!m_HasUTypeListForHYSYSEOVar)
                {
                    sErrMsg = SetUnitTypeListForHYSYSEOVar();

                    if (sErrMsg != "")
                        goto EndRoutine;

                    m_HasUTypeListForHYSYSEOVar = true;
                }

                arrPhysicalTypeDisplayName = new string[m_arrUTypeNameForHYSYSEOVar.Length];
                m_arrUTypeNameForHYSYSEOVar.CopyTo(arrPhysicalTypeDisplayName, 0);
            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sErrMsg.Length > 0)
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return (sErrMsg);
        }	// end GetUnitTypeNameListForHYSYSEOVar

        /// <summary>
        /// Builds a fresh, sorted list of every unit type's DisplayName each time it is called. No
        /// cache is involved, and UsedInAPlus is not checked.
        /// </summary>
        public string GetUnitTypeNameListInAplus(out List<string> lstPhysicalTypeDisplayNameInAplus)
        {
            string sErrMsg = "";
            // The list is created before the try block, so the out value is non-null even when an
            // error string is returned.
            lstPhysicalTypeDisplayNameInAplus = new List<string>();

            try
            {
                foreach (var oneUnitType in dicUnitType.Values)
                {
                    lstPhysicalTypeDisplayNameInAplus.Add(oneUnitType.DisplayName);
                }
                // Sorting uses the default string comparer, and duplicate display names are kept.
                lstPhysicalTypeDisplayNameInAplus.Sort();
            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0)
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return (sErrMsg);
        }	// end GetUnitTypeNameListInAplus
        #endregion

        #region Units Order Function
        /// <summary>
        /// Returns the order string that unit type sUTID holds for iOrderIndex. An unknown ID
        /// returns "" without an error, and failures inside the UnitType are rethrown.
        /// </summary>
        public string GetUnitsOrder(string sUTID, Int16 iOrderIndex)
        {
            string sErrMsg = "";
            string sRetVal = "";

            try
            {
                // A missing key is not an error here, unlike SetUnitsOrder, which reports it.
                if (dicUnitType.ContainsKey(sUTID))
                {
                    sRetVal = dicUnitType[sUTID].GetOrder(iOrderIndex);
                }

            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

                throw (new System.Exception(sErrMsg));
            }
            return sRetVal;
        }   // end GetUnitsOrder

        /// <summary>
        /// Passes an order table to the unit type sUTID and returns that type's error string. An
        /// unknown ID returns a localized error.
        /// </summary>
        public string SetUnitsOrder(string sUTID, Int16 iOrderIndex, DataTable rs)
        {
            string sErrMsg = "";
            try
            {
                if (!dicUnitType.ContainsKey(sUTID))
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.UnexpectedPhysicalTypeIDEncountered, sUTID);
                    goto EndRoutine;
                }

                // The table's contents, and the index range, are checked by UnitType.SetOrder, not
                // here.
                sErrMsg = dicUnitType[sUTID].SetOrder(iOrderIndex, rs);
            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sErrMsg.Length > 0)
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return sErrMsg;
        }	// end SetUnitsOrder

        /// <summary>
        /// Fills m_arrUTypeNameForAOLAppType and m_arrUTypeIDForAOLAppType, the parallel arrays for
        /// the current application type. Inside HYSYS or Aspen Plus it reuses that simulator's list
        /// builder, writing straight into these fields. Standalone, it gathers names from every
        /// unit type, sorts them, and looks up each name's ID in sorted order.
        /// </summary>
        private string SetUnitTypeListByAOLAppType()
		{
			string sErrMsg = "";
			List<string> lstUnitDisplayNameForAspenPlus = null;
            List<Int32> lstUnitTypeIDForAspenPlus = null;
            Dictionary<string, Int32> dicUnitDisplayNameAOLUnitTypeID = null;

            try
            {
                // Can occur if Dispose( True) is run.
                //
                if (dicUnitType.Count == 0)
                    goto ZEROEXIT;

                // Used where HYSYS or a combination of HYSYS and Haphtek runs, such as AdvantageNXT.
                //
                if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.InHYSYS)
                {
                    // The out overload writes the result straight into the AppType fields, and
                    // control then goes to cleanup.
                    sErrMsg = SetUnitTypeListForHYSYS(out m_arrUTypeNameForAOLAppType, out m_arrUTypeIDForAOLAppType);

                    goto ZEROEXIT;
                }

                // Used where  OR AspenPlus or a combination of AspenPlus, such as AdvantageNXT. runs, such as AdvantageNXT.
                //
                if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.InAspenPlus)
                {
                    // Same as the HYSYS branch, but the list comes from the Aspen Plus builder.
                    sErrMsg = SetUnitTypeListForAspenPlus(out m_arrUTypeNameForAOLAppType, out m_arrUTypeIDForAOLAppType);

                    goto ZEROEXIT;
                }

                // Used where AOL runs as a standalone.
                lstUnitDisplayNameForAspenPlus = new List<string>();
                lstUnitTypeIDForAspenPlus = new List<Int32>();
                dicUnitDisplayNameAOLUnitTypeID = new Dictionary<string, int>();

                // Each UnitType adds its display names to the list and maps each name to its type
                // ID in the dictionary. The first non-empty error stops the loop.
                foreach (var oneUnitType in dicUnitType.Values)
                {
                    sErrMsg = oneUnitType.AddToUnitTypeListForStandAlone(ref lstUnitDisplayNameForAspenPlus, 
                                                                               ref dicUnitDisplayNameAOLUnitTypeID);
                    if (sErrMsg != "")
                        goto ZEROEXIT;
                }

                // Sorting the names first and then looking up IDs keeps the arrays parallel. For
                // example, names Temp (4) and Mass (2) become ["Mass","Temp"] with IDs [2,4].
                lstUnitDisplayNameForAspenPlus.Sort();
                for (int i=0; i < lstUnitDisplayNameForAspenPlus.Count; i++)
                {
                    // A name missing from the dictionary throws KeyNotFoundException, which is
                    // caught and returned as the error string.
                    lstUnitTypeIDForAspenPlus.Add(dicUnitDisplayNameAOLUnitTypeID[lstUnitDisplayNameForAspenPlus[i]]);
                }

                m_arrUTypeNameForAOLAppType = lstUnitDisplayNameForAspenPlus.ToArray();
                m_arrUTypeIDForAOLAppType = lstUnitTypeIDForAspenPlus.ToArray();
            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        // Every path comes here. The temporary name list and the name-to-ID dictionary are
        // released, and the arrays stored in the fields are kept.
        ZEROEXIT:

            ArrayUtils.NullAStringList(ref lstUnitDisplayNameForAspenPlus);

            // The dictionary is null when a simulator branch or an empty dicUnitType returned
            // early, so it is only cleared if it was created.
            if (dicUnitDisplayNameAOLUnitTypeID != null)
            {
                dicUnitDisplayNameAOLUnitTypeID.Clear();
                dicUnitDisplayNameAOLUnitTypeID = null;
            }

            if (sErrMsg.Length > 0)
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return sErrMsg;
        }   // end SetUnitTypeListByAOLAppType

        /// <summary>
        /// Fills the HYSYSEOVar name and ID arrays with the Aspen Plus list via the out overload.
        /// An empty dicUnitType returns "" and leaves the arrays as they were.
        /// </summary>
        private string SetUnitTypeListForHYSYSEOVar()
        {
            string sErrMsg = "";

            try
            {
                // Can occur if Dispose( True) is run.
                //
                if (dicUnitType.Count == 0)
                    goto ZEROEXIT;

                // HYSYS is a super set of AspenPlus at this time and discovery will likely be released first.
                //
                sErrMsg = SetUnitTypeListForAspenPlus(out m_arrUTypeNameForHYSYSEOVar, out m_arrUTypeIDForHYSYSEOVar);

                // Both the error path and the success path end at the same code below; the two
                // labels only name the reason for leaving.
                if (sErrMsg != "")
                    goto EndRoutine;

                goto ZEROEXIT;
            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
        // Reached from the empty-dictionary check, from success and from the catch block. Only a
        // non-empty message gets the routine name added.
        ZEROEXIT:

        EndRoutine:
            if (sErrMsg.Length > 0)
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return sErrMsg;
        }   // end SetUnitTypeListForHYSYSEOVar
        #endregion

        #endregion Public Accessor methods
    }	// end UnitsGroup
}
