/*
 * Resolves physical type names and units names to integer type and units IDs, called row and
 * column, for several application contexts: HYSYS, ACM, EDR, HYSYS EO variables and system names.
 * It also converts values between a tag's units and a variable's units, and between two UnitsGroup
 * instances. It reports custom units and builds display names. All lookups go through dicUnitType,
 * keyed by the decimal string of a type ID, and through per-application display-name maps. Most
 * methods return an error string that is empty on success, jump to a single EndRtn exit that
 * appends the class and method signature, and turn caught exceptions into message plus stack
 * trace. The methods that return a flag or name throw instead.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Reflection;
using AOLLocalization;
using Properties = AOLLocalization.Properties;
using WelraRel;

namespace WelraRel
{
	public partial class UnitsGroup : IDisposable
	{
		#region code from UnitsGroupProviderEx.cs
		/// <summary>
		/// Gets the units ID for a units name of the given physical type and application type.
		/// </summary>
		/// <param name="iUOMPurpose"></param>
		/// <param name="iAOLAppType"></param>
		/// <param name="iUTypeID"></param>
		/// <param name="sUName"></param>
		/// <param name="sUID"></param>
		/// <returns></returns>
		public string GetUIDByNameByAppType(UOMPurposeEnum iUOMPurpose, AOLAppTypeEnum iAOLAppType, int iUTypeID,
			string sUName, out string sUID)
		{
			// dicUnitType is keyed by the decimal string of the ID, e.g. 7 becomes "7", so the int
			// is converted before lookup, and the units lookup is then delegated to that UnitType.
			string sFMsg = "";
			sUID = "";
			try
			{
				string sUTypeID = iUTypeID.ToString();
				if (!this.dicUnitType.ContainsKey(sUTypeID))
				{
					sFMsg = string.Format(Properties.Resources.InvalidPhysicalTypeIDIsEncountered, sUTypeID);
					goto EndRtn;
				}
				sFMsg = dicUnitType[sUTypeID].GetUIDByNameByAppType(iUOMPurpose, iAOLAppType, sUName, out sUID);
				if (sFMsg.Length > 0)
				{
					goto EndRtn;
				}
			}
			catch (Exception ex)
			{
				// Exceptions are not rethrown; message and stack trace become the returned string,
				// and sUID keeps whatever value was last assigned.
				sFMsg = ex.Message + "\r\n" + ex.StackTrace;
			}
		// Every failure path, including a caught exception, reaches this exit and gets the
		// reflected class name and method signature appended, so the caller sees where the message
		// came from; success returns an empty string untouched.
		EndRtn:
			if (sFMsg.Length > 0)
			{
				sFMsg = sFMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + 
					MethodBase.GetCurrentMethod().ToString();
			}
			return sFMsg;
		}

		/// <summary>
		/// Returns, through sUTypeNameOut, the stored spelling of a physical type name matched
		/// case-insensitively, with the source chosen by application type: HYSYS display-name keys
		/// for HYSYS, only UsedInAPlus unit types for Aspen Plus, and for any other type the HYSYS
		/// names first, falling back to all unit types.
		/// </summary>
		public string ValidateUnitTypeNameByAppType(AOLAppTypeEnum iAOLAppType, string sUTypeName, 
			out string sUTypeNameOut)
		{
			string sFMsg = "";
			sUTypeNameOut = "";
			try
			{
				if (iAOLAppType == AOLAppTypeEnum.InHYSYS)
				{
					// The containment check uses an upper-cased key, while the output comes from
					// the loop below, which returns the key in the casing stored in
					// dicHYSYSDisplayNameAOLUTypeID.
					string sKey = sUTypeName.ToUpper();
					if (!dicHYSYSDisplayNameUAOLUTypeID.ContainsKey(sKey))
					{
						sFMsg = string.Format(Properties.Resources.DisplayNameForPhysicalTypeNotRecognized, sUTypeName);
						goto EndRtn;
					}
					// Passing the containment check does not itself set the output; if no key
					// matches in this loop, control falls through to the unknown-name message.
					foreach (string sKey1 in dicHYSYSDisplayNameAOLUTypeID.Keys)
					{
						if (sUTypeName.Equals(sKey1, StringComparison.InvariantCultureIgnoreCase))
						{
							sUTypeNameOut = sKey1;
							goto EndRtn;
						}
					}
				}
				else if (iAOLAppType == AOLAppTypeEnum.InAspenPlus)
				{
					foreach (UnitType xUType in dicUnitType.Values)
					{
						// Types not flagged for Aspen Plus are skipped, so a name that exists only
						// for other applications is reported as unknown on this path.
						if (!xUType.UsedInAPlus)
						{
							continue;
						}
						if (xUType.DisplayName.Equals(sUTypeName, StringComparison.InvariantCultureIgnoreCase))
						{
							sUTypeNameOut = xUType.DisplayName;
							goto EndRtn;
						}
					}
				}
				else
				{
					// For other application types, the HYSYS map decides which source is searched;
					// a name found in that map never reaches the scan of all unit types.
					string sKey = sUTypeName.ToUpper();
					if (dicHYSYSDisplayNameUAOLUTypeID.ContainsKey(sKey))
					{
						foreach (string sKey1 in dicHYSYSDisplayNameAOLUTypeID.Keys)
						{
							if (sUTypeName.Equals(sKey1, StringComparison.InvariantCultureIgnoreCase))
							{
								sUTypeNameOut = sKey1;
								goto EndRtn;
							}
						}
					}
					else
					{
						foreach (UnitType xUType in dicUnitType.Values)
						{
							if (xUType.DisplayName.Equals(sUTypeName, StringComparison.InvariantCultureIgnoreCase))
							{
								sUTypeNameOut = xUType.DisplayName;
								goto EndRtn;
							}
						}
					}
				}
				// Reached only when no branch jumped to EndRtn with a match.
				sFMsg = string.Format(Properties.Resources.UnknownPhysicalTypeNameIsEncountered, sUTypeName);
			}
			catch (Exception ex)
			{
				sFMsg = ex.Message + "\r\n" + ex.StackTrace;
			}
		EndRtn:
			if (sFMsg.Length > 0)
			{
				sFMsg = sFMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
					    MethodBase.GetCurrentMethod().ToString();
			}
			return sFMsg;
		}

		/// <summary>
		/// Checks that the type ID is known, then delegates validation of the units name for the
		/// given purpose to that UnitType; sUNameOut is whatever the UnitType returns, and stays
		/// empty on an unknown ID.
		/// </summary>
		public string ValidateUnitsNameByAppType(UOMPurposeEnum iUOMPurpose, int iUTypeID,
			string sUName, out string sUNameOut)
		{
			string sFMsg = "";
			sUNameOut = "";
			try
			{
				string sUTypeID = iUTypeID.ToString();
				if (!this.dicUnitType.ContainsKey(sUTypeID))
				{
					sFMsg = string.Format(Properties.Resources.InvalidPhysicalTypeIDIsEncountered, sUTypeID);
					goto EndRtn;
				}
				sFMsg = dicUnitType[sUTypeID].ValidateUnitsNameByAppType(iUOMPurpose, sUName, out sUNameOut);
				if (sFMsg.Length > 0)
				{
					goto EndRtn;
				}
			}
			catch (Exception ex)
			{
				sFMsg = ex.Message + "\r\n" + ex.StackTrace;
			}
		EndRtn:
			if (sFMsg.Length > 0)
			{
				sFMsg = sFMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
				    MethodBase.GetCurrentMethod().ToString();
			}
			return sFMsg;			
		}

		/// <summary>
		/// Same pattern as ValidateUnitsNameByAppType, but the UnitType validates against a model
		/// type instead of a purpose.
		/// </summary>
		public string ValidateUnitsNameByModelType(ModelTypeEnum iModelType, int iUTypeID,
			string sUName, out string sUNameOut)
		{
			string sFMsg = "";
			sUNameOut = "";
			try
			{
				string sUTypeID = iUTypeID.ToString();
				if (!this.dicUnitType.ContainsKey(sUTypeID))
				{
					sFMsg = string.Format(Properties.Resources.InvalidPhysicalTypeIDIsEncountered, sUTypeID);
					goto EndRtn;
				}
				sFMsg = dicUnitType[sUTypeID].ValidateUnitsNameByModelType(iModelType, sUName, out sUNameOut);
				if (sFMsg.Length > 0)
				{
					goto EndRtn;
				}
			}
			catch (Exception ex)
			{
				sFMsg = ex.Message + "\r\n" + ex.StackTrace;
			}
		EndRtn:
			if (sFMsg.Length > 0)
			{
				sFMsg = sFMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
				    MethodBase.GetCurrentMethod().ToString();
			}
			return sFMsg;
		}

		/// <summary>
		/// Maps a HYSYS dimension name and units name to a row, the physical type ID, and a column,
		/// the units ID. Both outputs start at the untyped defaults and are reset to them on each
		/// handled failure, so callers get a usable pair alongside any error message.
		/// </summary>
		public string GetUnitRowColByHYSYSDimensionUName(string sDimension, string sUnits, out int iUnitRow, out int iUnitCol)
		{
			string sFMsg = "";
			iUnitRow = 44;        // Physical type = 'UNTYPED
			iUnitCol = 554;       // Units = '*'
			try
			{
				string sKey = sDimension.ToUpper();
				// This shortcut compares the raw input case-sensitively, unlike the upper-cased
				// key used for the map lookup below.
				if (sDimension == "UNTYPED" && sUnits == "*")
				{
					iUnitRow = 44;
					iUnitCol = 554;
					goto EndRtn;
				}

				if (!dicHYSYSDisplayNameUAOLUTypeID.ContainsKey(sKey))
				{
					sFMsg = string.Format(Properties.Resources.UnrecognizedAspenHYSYSPhysicalTypeEncountered, sDimension);
					goto EndRtn;
				}
				// The map value is the type ID; it is then turned back into a string to key
				// dicUnitType.
				iUnitRow = dicHYSYSDisplayNameUAOLUTypeID[sKey];
				string sUTypeID = iUnitRow.ToString();
				if (!this.dicUnitType.ContainsKey(sUTypeID))
				{
					// Reset because iUnitRow was already overwritten from the map and is not a
					// known type.
					iUnitRow = 44;
					iUnitCol = 554;
					sFMsg = string.Format(Properties.Resources.UnexpectedPhysicalTypeIDEncountered, sUTypeID);
					goto EndRtn;
				}
				UnitType xUType = dicUnitType[sUTypeID];

				// The UnitType writes the units ID straight into iUnitCol; on an error the pair
				// reverts to the defaults so a half-set result is not returned.
				sFMsg = xUType.GetUIDByHYSYSUnitsName(sUnits, out iUnitCol);
				if (sFMsg.Length > 0)
				{
					iUnitRow = 44;
					iUnitCol = 554;
					goto EndRtn;
				}
			}
			catch (Exception ex)
			{
				sFMsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			EndRtn:
			if (sFMsg.Length > 0)
			{
				sFMsg = sFMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
					MethodBase.GetCurrentMethod().ToString();
			}
			return sFMsg;			
		}

        /// <summary>
        /// Same row and column mapping for ACM dimension names, with a fallback: a dimension absent
        /// from the ACM map is treated as a system physical type name, and its units are resolved
        /// as variable units for the current application type.
        /// </summary>
        public string GetUnitRowColByACMDimensionUName(string sDimension, string sUnits, out int iUnitRow, out int iUnitCol)
        {
            string sFMsg = "";
            iUnitRow = 44;        // Physical type = 'UNTYPED, but just a place holder. ACM does not use these physical type IDs or units IDs.
            iUnitCol = 554;       // Units = '*', but just a place holder. ACM does not use these physical type IDs or units IDs.
            try
            {
                string sKey = sDimension.ToUpper();
                if (!dicACMDisplayNameUAOLUTypeID.ContainsKey(sKey))
                {
                    // The application type comes from the global AppContentBase setting, not from
                    // a parameter.
                    AOLAppTypeEnum iAOLAppType = AppContentBase.AOLApplicationType;
                    sFMsg = GetUTIDBySysUTName(sKey, out int iUTypeID);
                    if (sFMsg.Length > 0)
                    {
                        iUnitRow = 44;
                        iUnitCol = 554;
                        goto EndRtn;
                    }
                    // Indexing dicUnitType directly relies on GetUTIDBySysUTName having returned a
                    // present ID; a missing key throws and is reported through the catch.
                    sFMsg = dicUnitType[iUTypeID.ToString()].GetUIDByNameByAppType(UOMPurposeEnum.Var, iAOLAppType, sUnits, out string sUID);
                    // On the fallback path, an unresolvable units name is not an error: the
                    // message is cleared and the defaults are returned.
                    if (sFMsg.Length > 0)
                    {
                        iUnitRow = 44;
                        iUnitCol = 554;
                        sFMsg = "";
                        goto EndRtn;
                    }
                    // An empty units ID with no error also falls back silently to the defaults.
                    if (sUID.Length == 0)
                    {
                        iUnitRow = 44;
                        iUnitCol = 554;
                        sFMsg = "";
                        goto EndRtn;
                    }

                    iUnitRow = iUTypeID;
                    // iUnitRow is already set before parsing, so if int.Parse throws on a
                    // non-numeric ID, the caught message is returned with the new row and the
                    // default column.
                    iUnitCol = int.Parse(sUID);
                    goto EndRtn;
                }
                // Dimension found in the ACM map: the same steps as the HYSYS path, but with the
                // ACM units-name lookup.
                iUnitRow = dicACMDisplayNameUAOLUTypeID[sKey];
                string sUTypeID = iUnitRow.ToString();
                if (!this.dicUnitType.ContainsKey(sUTypeID))
                {
                    iUnitRow = 44;
                    iUnitCol = 554;
                    sFMsg = string.Format(Properties.Resources.UnexpectedPhysicalTypeIDEncountered, sUTypeID);
                    goto EndRtn;
                }
                UnitType xUType = dicUnitType[sUTypeID];

                sFMsg = xUType.GetUIDByACMUnitsName(sUnits, out iUnitCol);
                if (sFMsg.Length > 0)
                {
                    iUnitRow = 44;
                    iUnitCol = 554;
                    goto EndRtn;
                }
            }
            catch (Exception ex)
            {
                sFMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
        EndRtn:
            if (sFMsg.Length > 0)
            {
                sFMsg = sFMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            }
            return sFMsg;
        }

        /// <summary>
        /// Maps a system physical type name and system units name to row and column. The untyped
        /// name, in any casing, returns the defaults with no error. Otherwise the type ID comes
        /// from GetUTIDBySysUTName and the units ID from that UnitType.
        /// </summary>
        public string GetUnitRowColBySysUTNameSysUName(string sUTypeName, string sUnits, out int iUnitRow, out int iUnitCol)
		{
			string sFMsg = "";
			iUnitRow = 44;        // Physical type = 'UNTYPED
			iUnitCol = 554;       // Units = '*'
			try
			{
				if (sUTypeName.Equals("UNTYPED", StringComparison.InvariantCultureIgnoreCase))
				{
					goto EndRtn;
				}
				// Unlike the HYSYS and ACM methods, outputs are not reset on failure, so after an
				// error the row holds whatever GetUTIDBySysUTName assigned.
				sFMsg = GetUTIDBySysUTName(sUTypeName, out iUnitRow);
				if (sFMsg.Length > 0)
				{
					goto EndRtn;
				}

				sFMsg = dicUnitType[iUnitRow.ToString()].GetUIDBySysUName(sUnits, out iUnitCol);
				if (sFMsg.Length > 0)
				{
					// The added line names the type and units being resolved, on top of the
					// UnitType's own message.
					sFMsg = sFMsg + "\r\n" + string.Format(Properties.Resources.ErrorEncounteredWhileRetrievingUnitIDForGivenPhysicalTypeAndUnits, sUTypeName, sUnits);
					goto EndRtn;
				}
			}
			catch (Exception ex)
			{
				sFMsg = ex.Message + "\r\n" + ex.StackTrace;
			}
		EndRtn:
			if (sFMsg.Length > 0)
			{
				sFMsg = sFMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
					MethodBase.GetCurrentMethod().ToString();
			}
			return sFMsg;			
		}

		#region HYSYS EO variable units
		/// <summary>
		/// This routine is similar to GetUnitRowColByHYSYSDimensionUName. Unlike GetUnitRowColByHYSYSDimensionUName, the physical type and units input include non-standard units, 
		/// that is, user defined units. This is to support users to use user defined units for EO variables in HYSYS.
		/// </summary>
		/// <param name="sDimension"></param>
		/// <param name="sUnit"></param>
		/// <param name="iUnitRow"></param>
		/// <param name="iUnitCol"></param>
		/// <returns></returns>
		public string GetUnitRowColForHYSYSEOVarByHYSYSDimensionAndUnit(string sDimension,string sUnit, out int iUnitRow, out int iUnitCol)
		{
			string sFMsg = "";
			iUnitRow = 44;        // Physical type = 'UNTYPED
			iUnitCol = 554;       // Units = '*'
			try
			{
				// The untyped name, in any casing, leaves both defaults and returns no error.
				if (sDimension.Equals("UNTYPED", StringComparison.InvariantCultureIgnoreCase))
				{
					goto EndRtn;
				}

				// The type ID comes from GetUTIDByHYSYSDisplayNameExact instead of the upper-cased
				// map lookup used by GetUnitRowColByHYSYSDimensionUName.
				sFMsg=GetUTIDByHYSYSDisplayNameExact(sDimension,out iUnitRow);
				if (sFMsg != "")
				{
					goto EndRtn;
				}

				string sUTypeID = iUnitRow.ToString();
				// There is no ContainsKey check here: an ID missing from dicUnitType throws and is
				// reported through the catch.
				UnitType xUType = dicUnitType[sUTypeID];

				// The outputs are not reset on this failure, so iUnitCol holds whatever
				// GetUIDForHYSYSEOVarByUName assigned.
				sFMsg = xUType.GetUIDForHYSYSEOVarByUName(sUnit, out iUnitCol);
				if (sFMsg.Length > 0)
				{
					sFMsg = sFMsg + "\r\n" + String.Format(Properties.Resources.ErrorEncounteredWhileRetrievingUnitIDForGivenPhysicalTypeAndUnits, sDimension, sUnit);
					goto EndRtn;
				}
			}
			catch (Exception ex)
			{
				sFMsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			EndRtn:
			if (sFMsg.Length > 0)
			{
				sFMsg = sFMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
						MethodBase.GetCurrentMethod().ToString();
			}
			return sFMsg;			
		}

		#endregion // HYSYS EO variable units

        /// <summary>
        /// Same steps as GetUnitRowColByACMDimensionUName, with the EDR display-name map and the
        /// EDR units-name lookup in place of the ACM ones.
        /// </summary>
        public string GetUnitRowColByEDRDimensionUName(string sDimension, string sUnits, out int iUnitRow, out int iUnitCol)
        {
            string sFMsg = "";
            iUnitRow = 44;        // Physical type = 'UNTYPED, but just a place holder. EDR does not use these physical type IDs or units IDs.
            iUnitCol = 554;       // Units = '*', but just a place holder. EDR does not use these physical type IDs or units IDs.
            try
            {
                string sKey = sDimension.ToUpper();
                // A dimension not in the EDR map is resolved as a system type name with
                // Var-purpose units, and unresolved units fall back silently to the defaults.
                if (!dicEDRDisplayNameUAOLUTypeID.ContainsKey(sKey))
                {
                    AOLAppTypeEnum iAOLAppType = AppContentBase.AOLApplicationType;
                    sFMsg = GetUTIDBySysUTName(sKey, out int iUTypeID);
                    if (sFMsg.Length > 0)
                    {
                        iUnitRow = 44;
                        iUnitCol = 554;
                        goto EndRtn;
                    }
                    sFMsg = dicUnitType[iUTypeID.ToString()].GetUIDByNameByAppType(UOMPurposeEnum.Var, iAOLAppType, sUnits, out string sUID);
                    if (sFMsg.Length > 0)
                    {
                        iUnitRow = 44;
                        iUnitCol = 554;
                        sFMsg = "";
                        goto EndRtn;
                    }
                    if (sUID.Length == 0)
                    {
                        iUnitRow = 44;
                        iUnitCol = 554;
                        sFMsg = "";
                        goto EndRtn;
                    }

                    iUnitRow = iUTypeID;
                    iUnitCol = int.Parse(sUID);
                    goto EndRtn;
                }
                iUnitRow = dicEDRDisplayNameUAOLUTypeID[sKey];
                string sUTypeID = iUnitRow.ToString();
                if (!this.dicUnitType.ContainsKey(sUTypeID))
                {
                    iUnitRow = 44;
                    iUnitCol = 554;
                    sFMsg = string.Format(Properties.Resources.UnexpectedPhysicalTypeIDEncountered, sUTypeID);
                    goto EndRtn;
                }
                UnitType xUType = dicUnitType[sUTypeID];

                sFMsg = xUType.GetUIDByEDRUnitsName(sUnits, out iUnitCol);
                if (sFMsg.Length > 0)
                {
                    iUnitRow = 44;
                    iUnitCol = 554;
                    goto EndRtn;
                }
            }
            catch (Exception ex)
            {
                sFMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
        EndRtn:
            if (sFMsg.Length > 0)
            {
                sFMsg = sFMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            }
            return sFMsg;
        }
	#endregion // code from UnitsGroupProviderEx.cs



		/// <summary>
		/// Maps a HYSYS vapour fraction without units to the percent physical type with fractional units.
		/// </summary>
		/// <param name="sUnitTypeName"></param>
		/// <param name="sUnit"></param>
		/// <returns></returns>
		public static string HYSYSVapourFractionToUOMSystemString(ref string sUnitTypeName, ref string sUnit)
		{
			// Works on the caller's variables through ref; the returned string is non-empty only
			// if an exception occurs.
			string sFMsg = "";
			try
			{
				if (string.IsNullOrWhiteSpace(sUnitTypeName))
				{
					goto EndRtn;
				}

				// Both conditions must hold: ("vapour fraction", "") becomes ("Percent",
				// "fract."), while ("Vapour Fraction", "%") and a blank type name are left
				// unchanged.
				if (string.Compare(sUnitTypeName, "Vapour Fraction", true) == 0 && string.IsNullOrWhiteSpace(sUnit))
				{
					sUnitTypeName = "Percent";
					sUnit = "fract.";
				}
			}
			catch (Exception ex)
			{
				sFMsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			EndRtn:
			if (sFMsg.Length > 0)
			{
				sFMsg = sFMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
				        MethodBase.GetCurrentMethod().ToString();
			}
			return sFMsg;
		}


		#region Float-float conversion
		/// <summary>
		/// Specfically for Apw_CO
		/// </summary>
		/// <param name="xTag"></param>
		/// <param name="xVar"></param>
		/// <param name="fTagValue"></param>
		/// <param name="fVarValue"></param>
		/// <returns></returns>
		public string UnitConversion(TagInEng xTag, AOLVar xVar, float fTagValue, out float fVarValue)
		{
			// Tag-to-variable wrapper over the private float overload; fVarValue keeps the initial
			// 1e+35f whenever the private method fails before converting.
			string sFMsg = "";
			fVarValue = 1e+35f;
			try
			{
				sFMsg = this.UnitConversion(xTag, xVar, UOMConvDirectionEnum.TagToVariable, fTagValue, out fVarValue);
				if (sFMsg != "")
				{
					goto EndRtn;
				}
			}
			#region // try-catch
			catch (Exception ex)
			{
				sFMsg = ex.Message + "\r\n" + ex.StackTrace;

			}
			#endregion // try-catch
		EndRtn:
			if (sFMsg.Length > 0)
			{
				sFMsg = sFMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
				        MethodBase.GetCurrentMethod().ToString();
			}
			return sFMsg;
		}
		/// <summary>
		/// Specfically for AtAug
		/// </summary>
		/// <param name="xVar"></param>
		/// <param name="xTag"></param>
		/// <param name="fVarValue"></param>
		/// <param name="fTagValue"></param>
		/// <returns></returns>
		public string UnitConversion(AOLVar xVar, TagInEng xTag, float fVarValue, out float fTagValue)
		{
			// The argument order differs from the other public overload, but the private method
			// always takes the tag first; only the direction flag selects VariableToTag.
			string sFMsg = "";
			fTagValue = 1e+35f;
			try
			{
				sFMsg = this.UnitConversion(xTag, xVar, UOMConvDirectionEnum.VariableToTag, fVarValue, out fTagValue);
				if (sFMsg != "")
				{
					goto EndRtn;
				}
			}
			#region // try-catch
			catch (Exception ex)
			{
				sFMsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			#endregion // try-catch
		EndRtn:
			if (sFMsg.Length > 0)
			{
				sFMsg = sFMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
				        MethodBase.GetCurrentMethod().ToString();
			}
			return sFMsg;
					
		}

		/// <summary>
		/// Converts between the tag's source units and the variable's units within one physical
		/// type. Tag and variable must share the type ID: a mismatch yields a three-line message
		/// naming both types, and equal units IDs copy the value without calling UnitsConversion.
		/// </summary>
		private string UnitConversion(TagInEng xTag, AOLVar xVar, UOMConvDirectionEnum iDirection, 
			float fIn, out float fOut)
		{
			string sFMsg = "";
			fOut = 1e+35f;
			try
			{
				int iTagUTypeID = xTag.UnitType;
				int iVarUTypeID = xVar.VarUnitsType;
				string sTagUTypeID = iTagUTypeID.ToString();
				string sVarUTypeID = iVarUTypeID.ToString();
				// Each ID is checked against dicUnitType before its name is read, so an unknown ID
				// gets its own message rather than a KeyNotFoundException.
				if (iTagUTypeID != iVarUTypeID)
				{
					if (!dicUnitType.ContainsKey(sTagUTypeID))
					{
						sFMsg = String.Format(Properties.Resources.UnknownPhysicalTypeIDEncounteredForTag, sTagUTypeID, xTag.Name);
						goto EndRtn;
					}
					string sUTypeName4Tag = dicUnitType[sTagUTypeID].Name.GetStringValue();
					if (!dicUnitType.ContainsKey(sVarUTypeID))
					{
						sFMsg = String.Format(Properties.Resources.UnknownPhysicalTypeIDEncounteredForVariable, sVarUTypeID, xVar.NameWORoot);
						goto EndRtn;
					}
					string sUTypeName4Var = dicUnitType[sVarUTypeID].Name.GetStringValue();
					sFMsg = Properties.Resources.PhysicalTypeMismatchEncounteredBetweenTagAndVariable + "\r\n" +
						String.Format(Properties.Resources.ThePhysicalTypeOfTagIs, xTag.Name, sUTypeName4Tag) + "\r\n" +
						String.Format(Properties.Resources.ThePhysicalTypeOfVariableIs, xVar.NameWORoot, sUTypeName4Var); 
					goto EndRtn;
				}
				// The IDs are equal at this point, so checking the tag's ID covers both.
				if (!dicUnitType.ContainsKey(sTagUTypeID))
				{
					sFMsg = String.Format(Properties.Resources.UnknownPhysicalTypeIDEncounteredForTag, sTagUTypeID, xTag.Name);
					goto EndRtn;
				}
				UnitType xUType = dicUnitType[sTagUTypeID];
				int iSourceUnits = xTag.SourceUnits;
				int iVarUnits = xVar.VariableUnits;
				if (iSourceUnits == iVarUnits)
				{
					fOut = fIn;
					goto EndRtn;
				}
				// Direction only swaps the from and to units: with tag units 3 and variable units
				// 5, TagToVariable calls UnitsConversion(fIn, 3, 5) and VariableToTag calls
				// UnitsConversion(fIn, 5, 3).
				if (iDirection == UOMConvDirectionEnum.TagToVariable)
				{
					fOut = xUType.UnitsConversion(fIn, iSourceUnits, iVarUnits);
				}
				else
				{
					fOut = xUType.UnitsConversion(fIn, iVarUnits, iSourceUnits);
				}
			}
			#region // try-catch
			catch (Exception ex)
			{
				sFMsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			#endregion // try-catch
		EndRtn:
			if (sFMsg.Length > 0)
			{
				sFMsg = sFMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
				        MethodBase.GetCurrentMethod().ToString();
			}
			return sFMsg;
		}
		#endregion // Float-float conversion
		/// <summary>
		/// Specfically for Apw_CO
		/// </summary>
		/// <param name="xTag"></param>
		/// <param name="xVar"></param>
		/// <param name="dTagValue"></param>
		/// <param name="dVarValue"></param>
		/// <returns></returns>
		public string UnitConversion(TagInEng xTag, AOLVar xVar, double dTagValue, out double dVarValue)
		{
			// Double counterpart of the float tag-to-variable wrapper; dVarValue keeps 1e+35 if
			// the conversion fails.
			string sFMsg = "";
			dVarValue = 1e+35;
			try
			{
				sFMsg = this.UnitConversion(xTag, xVar, UOMConvDirectionEnum.TagToVariable, dTagValue, out dVarValue);
				if (sFMsg != "")
				{
					goto EndRtn;
				}
			}
			#region // try-catch
			catch (Exception ex)
			{
				sFMsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			#endregion // try-catch
		EndRtn:
			if (sFMsg.Length > 0)
			{
				sFMsg = sFMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
				        MethodBase.GetCurrentMethod().ToString();
			}
			return sFMsg;
		}
		/// <summary>
		/// Specfically for AtAug
		/// </summary>
		/// <param name="xVar"></param>
		/// <param name="xTag"></param>
		/// <param name="dVarValue"></param>
		/// <param name="dTagValue"></param>
		/// <returns></returns>
		public string UnitConversion(AOLVar xVar, TagInEng xTag, double dVarValue, out double dTagValue)
		{
			// Double counterpart of the float variable-to-tag wrapper; the tag is still passed
			// first to the private method.
			string sFMsg = "";
			dTagValue = 1e+35;
			try
			{
				sFMsg = this.UnitConversion(xTag, xVar, UOMConvDirectionEnum.VariableToTag, dVarValue, out dTagValue);
				if (sFMsg != "")
				{
					goto EndRtn;
				}
			}
			#region // try-catch
			catch (Exception ex)
			{
				sFMsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			#endregion // try-catch
		EndRtn:
			if (sFMsg.Length > 0)
			{
				sFMsg = sFMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
				        MethodBase.GetCurrentMethod().ToString();
			}
			return sFMsg;
					
		}

		/// <summary>
		/// Same checks and direction handling as the float private overload, with double values and
		/// double UnitsConversion.
		/// </summary>
		private string UnitConversion(TagInEng xTag, AOLVar xVar, UOMConvDirectionEnum iDirection, 
			double dIn, out double dOut)
		{
			string sFMsg = "";
			dOut = 1e+35;
			try
			{
				int iTagUTypeID = xTag.UnitType;
				int iVarUTypeID = xVar.VarUnitsType;
				string sTagUTypeID = (iTagUTypeID).ToString();
				string sVarUTypeID = (iVarUTypeID).ToString();
				if (iTagUTypeID != iVarUTypeID)
				{
					if (!dicUnitType.ContainsKey(sTagUTypeID))
					{
						sFMsg = String.Format(Properties.Resources.UnknownPhysicalTypeIDEncounteredForTag, sTagUTypeID, xTag.Name);
						goto EndRtn;
					}
					string sUTypeName4Tag = dicUnitType[sTagUTypeID].Name.GetStringValue();
					if (!dicUnitType.ContainsKey(sVarUTypeID))
					{
						sFMsg = String.Format(Properties.Resources.UnknownPhysicalTypeIDEncounteredForVariable, sVarUTypeID, xVar.NameWORoot);
						goto EndRtn;
					}
					string sUTypeName4Var = dicUnitType[sVarUTypeID].Name.GetStringValue();
					sFMsg = Properties.Resources.PhysicalTypeMismatchEncounteredBetweenTagAndVariable + "\r\n" +
						String.Format(Properties.Resources.ThePhysicalTypeOfTagIs, xTag.Name, sUTypeName4Tag) + "\r\n" +
						String.Format(Properties.Resources.ThePhysicalTypeOfVariableIs, xVar.NameWORoot, sUTypeName4Var); 
					goto EndRtn;
				}
				if (!dicUnitType.ContainsKey(sTagUTypeID))
				{
					sFMsg = String.Format(Properties.Resources.UnknownPhysicalTypeIDEncounteredForTag, sTagUTypeID, xTag.Name);
					goto EndRtn;
				}
				UnitType xUType = dicUnitType[sTagUTypeID];
				int iSourceUnits = xTag.SourceUnits;
				int iVarUnits = xVar.VariableUnits;
				if (iSourceUnits == iVarUnits)
				{
					dOut = dIn;
					goto EndRtn;
				}
				if (iDirection == UOMConvDirectionEnum.TagToVariable)
				{
					dOut = xUType.UnitsConversion(dIn, iSourceUnits, iVarUnits);
				}
				else
				{
					dOut = xUType.UnitsConversion(dIn, iVarUnits, iSourceUnits);
				}
			}
			#region // try-catch
			catch (Exception ex)
			{
				sFMsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			#endregion // try-catch
		EndRtn:
			if (sFMsg.Length > 0)
			{
				sFMsg = sFMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
				        MethodBase.GetCurrentMethod().ToString();
			}
			return sFMsg;
		}
		/// <summary>
		/// Converts a value between units that may come from two different UnitsGroup instances for
		/// one type ID. Both groups must know the type, and each units ID must exist in its own
		/// group's UnitType before any arithmetic runs.
		/// </summary>
		public static string UnitConversion(UnitsGroup xUnitsGroupIn, UnitsGroup xUnitsGroupOut,
			int iUnitTypeID, int iUIDIn, int iUIDOut, double dIn, out double dOut)
		{
			string sFMsg = "";
			dOut = 1e+35;
			try
			{
				string sUTypeID = iUnitTypeID.ToString();
				if (!xUnitsGroupIn.dicUnitType.ContainsKey(sUTypeID))
				{
					sFMsg = String.Format(Properties.Resources.PhysicalTypeIDIsNotRecognizedByInputUnitsGroup, sUTypeID);
					goto EndRtn;
				}
				if (!xUnitsGroupOut.dicUnitType.ContainsKey(sUTypeID))
				{
					sFMsg = String.Format(Properties.Resources.PhysicalTypeIDIsNotRecognizedByOutputUnitsGroup, sUTypeID);
					goto EndRtn;
				}
				UnitType xUTypeIn = xUnitsGroupIn.dicUnitType[sUTypeID];
				string sUIDIn = iUIDIn.ToString();
				if (!xUTypeIn.dicUnits.ContainsKey(sUIDIn))
				{
					// The type name in the message depends on the global application type: the
					// generic name for Aspen Plus, the HYSYS name for every other type.
					string sAppName;
					if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.InAspenPlus)
					{
						sAppName = xUTypeIn.Name.GetStringValue();
					}
					else
					{
						sAppName = xUTypeIn.NameInHYSYS;
					}
					sFMsg = String.Format(Properties.Resources.UnitIDIsNotRecognizedByPhysicalTypeOfInputUnitsGroup, sUIDIn, sAppName);
					goto EndRtn;
				}
				UnitType xUTypeOut = xUnitsGroupOut.dicUnitType[sUTypeID];
				string sUIDOut = iUIDOut.ToString();
				if (!xUTypeOut.dicUnits.ContainsKey(sUIDOut))
				{
					string sAppName;
					if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.InAspenPlus)
					{
						sAppName = xUTypeOut.Name.GetStringValue();
					}
					else
					{
						sAppName = xUTypeOut.NameInHYSYS;
					}
					sFMsg = String.Format(Properties.Resources.UnitIDIsNotRecognizedByPhysicalTypeOfOutputUnitsGroup, sUIDOut, sAppName);
					goto EndRtn;
				}
				// Conversion always takes two steps, ThisToBase on the input group's units and
				// then BaseToThis on the output group's units; there is no same-ID shortcut, so
				// equal iUIDIn and iUIDOut still go through both.
				double dBase = xUTypeIn.dicUnits[sUIDIn].ThisToBase(dIn);
				Units xUnits = xUTypeOut.dicUnits[sUIDOut];
				dOut = xUnits.BaseToThis(dBase);
			}
			#region // try-catch
			catch (Exception ex)
			{
				sFMsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			#endregion // try-catch

		EndRtn:
			if (sFMsg.Length > 0)
			{
				sFMsg = sFMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
				        MethodBase.GetCurrentMethod().ToString();
			}
			return sFMsg;
		}
		/// <summary>
		/// Translates a units ID in one group to the ID of the same-named units in another group.
		/// The input ID becomes a name through the input UnitType with ModelTypeEnum.BKP, and that
		/// name is looked up as a system units name in the output UnitType.
		/// </summary>
		public static string ConvertUnitCol(UnitsGroup xUnitsGroupIn, UnitsGroup xUnitsGroupOut,
			int iUnitTypeID, int iUIDIn, out int iUIDOut)
		{
			string sFMsg = "";
			// iUIDOut stays 0 on any failure before the final lookup.
			iUIDOut = 0;
			try
			{
				string sUTypeID = iUnitTypeID.ToString();
				if (!xUnitsGroupIn.dicUnitType.ContainsKey(sUTypeID))
				{
					sFMsg = String.Format(Properties.Resources.PhysicalTypeIDIsNotRecognizedByInputUnitsGroup, sUTypeID);
					goto EndRtn;
				}
				if (!xUnitsGroupOut.dicUnitType.ContainsKey(sUTypeID))
				{
					sFMsg = String.Format(Properties.Resources.PhysicalTypeIDIsNotRecognizedByOutputUnitsGroup, sUTypeID);
					goto EndRtn;
				}
				UnitType xUTypeIn = xUnitsGroupIn.dicUnitType[sUTypeID];
				string sUIDIn = iUIDIn.ToString();
				if (!xUTypeIn.dicUnits.ContainsKey(sUIDIn))
				{
					string sAppName;
					if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.InAspenPlus)
					{
						sAppName = xUTypeIn.Name.GetStringValue();
					}
					else
					{
						sAppName = xUTypeIn.NameInHYSYS;
					}
					sFMsg = String.Format(Properties.Resources.UnitIDIsNotRecognizedByPhysicalTypeOfInputUnitsGroup, sUIDIn, sAppName);
					goto EndRtn;
				}
				string sUnits;
				sFMsg = xUTypeIn.GetUnitsNameByID(ModelTypeEnum.BKP, iUIDIn.ToString(), out sUnits);
				if (sFMsg != "")
				{
					goto EndRtn;
				}
				UnitType xUTypeOut = xUnitsGroupOut.dicUnitType[sUTypeID];
				sFMsg = xUTypeOut.GetUIDBySysUName(sUnits, out iUIDOut);
			}
			catch (Exception ex)
			{
				sFMsg = ex.Message + "\r\n" + ex.StackTrace;
			}
		EndRtn:
			if (sFMsg.Length > 0)
			{
				sFMsg = sFMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
				        MethodBase.GetCurrentMethod().ToString();
			}
			return sFMsg;
		}

		/// <summary>
		/// Determines whether the given units of the given physical type are custom units.
		/// </summary>
		/// <param name="iUTypeID"></param>
		/// <param name="iUID"></param>
		/// <returns></returns>
		public bool IsCustomUOM(int iUTypeID, int iUID)
		{
			// Errors are thrown rather than returned, because the return value is the flag.
			string sFMsg = "";
			bool bCustomUOM = false;
			try
			{
				string sUTypeID = iUTypeID.ToString();
				if (!dicUnitType.ContainsKey(sUTypeID))
				{
					sFMsg = String.Format(Properties.Resources.UnknownPhysicalTypeIDEncountered, sUTypeID);
					goto EndRtn;
				}
				UnitType xUType = dicUnitType[sUTypeID];
				// A Removable unit type counts as custom for every units ID, without consulting
				// iUID.
				if (xUType.Removable)
				{
					bCustomUOM = true;
					goto EndRtn;
				}
				bCustomUOM = xUType.IsCustomUOM(iUID);
			}
			catch (Exception ex)
			{
				sFMsg = ex.Message + "\r\n" + ex.StackTrace;
			}
		EndRtn:
			if (sFMsg.Length > 0)
			{
				sFMsg = sFMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
				        MethodBase.GetCurrentMethod().ToString();
				// Both the unknown-ID message and a caught exception end here and are thrown with
				// the routine name appended.
				throw new Exception(sFMsg);
			}
			return bCustomUOM;
		}

		/// <summary>
		/// dicCustomUOM: key==sysUName(which includes sysUTName).
		/// </summary>
		/// <param name="dicCustomUOM"></param>
		/// <returns></returns>
		public string GetAllCustomUOM(out Dictionary<string, bool> dicCustomUOM)
		{
			string sFMsg = "";
			// The dictionary is created before the try, so callers get a non-null dictionary even
			// on error, holding whatever was gathered before the failure.
			dicCustomUOM = new Dictionary<string, bool>();
			try
			{
				foreach (UnitType xUType in dicUnitType.Values)
				{
					// Removable types are skipped here, whereas IsCustomUOM treats them as custom
					// outright.
					if (xUType.Removable)
					{
						continue;
					}
					// Each UnitType adds its entries to the shared dictionary through ref; the
					// first error stops the loop.
					sFMsg = xUType.GetAllCustomUOM(ref dicCustomUOM);
					if (sFMsg != "")
					{
						goto EndRtn;
					}
				}
			}
			catch (Exception ex)
			{
				sFMsg = ex.Message + "\r\n" + ex.StackTrace;
			}
		EndRtn:
			if (sFMsg.Length > 0)
			{
				sFMsg = sFMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
				        MethodBase.GetCurrentMethod().ToString();
			}
			return sFMsg;
		}

		/// <summary>
		/// String value used as AOLUTypeEnum
		/// </summary>
		/// <param name="sDimension"></param>
		/// <returns></returns>
		public static string AspenPlusDimentionToDisplayName(string sDimension)
		{
			// Builds a display name from an Aspen Plus dimension name: the StringUtils.FirstCap
			// form, with "(A+)" appended when the upper-cased name is in the redundant-names set.
			// Errors are thrown.
			string sFMsg = "";
			string sRetVal = "";
			try
			{
                // The untyped name, in any casing, returns a fixed literal before the shared set
                // is touched.
                if (sDimension.Equals("UNTYPED", StringComparison.InvariantCultureIgnoreCase))
                {
                    sRetVal = "Dimensionles"; 
                    goto EndRtn;
                }
				// The shared set in AOLSystemHelper is filled lazily: an empty set is taken to
				// mean it is not yet initialised.
				if (AOLSystemHelper.m_hsRedundantPhysicalTypeNamesWithDifferentTypeID.Count == 0)
				{
					AOLSystemHelper.InitializeRedundantPhysicalTypeNamesWithDifferentTypeIDs();
				}
				string sKey = sDimension.ToUpper();
				sRetVal = StringUtils.FirstCap(sDimension);
				// Membership is tested on the upper-cased key, but the suffix goes on the FirstCap
				// form, e.g. a member name yields FirstCap(sDimension) + "(A+)".
				if (AOLSystemHelper.m_hsRedundantPhysicalTypeNamesWithDifferentTypeID.Contains(sKey))
				{
					sRetVal = sRetVal + "(A+)";
				}
			}
			catch (Exception ex)
			{
				sFMsg = ex.Message + "\r\n" + ex.StackTrace;
			}
		EndRtn:
			if (sFMsg.Length > 0)
			{
				sFMsg = sFMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
				        MethodBase.GetCurrentMethod().ToString();
				throw(new Exception(sFMsg));
			}
			return sRetVal;						
		}

		#region HYSYS EO variable dimension display names
		public string DimentionToDisplayNameForHYSYSEOVar(string sDimension)
		{
			// Turns a HYSYS EO variable dimension into the display name of the matching physical
			// type; a blank or whitespace dimension keeps type ID 44 and gets that type's display
			// name. Errors are thrown.
			string sFMsg = "";
			string sDisplayName = "";
			int iUTypeID = 44;    // UNTYPED
			try
			{
				if (!string.IsNullOrWhiteSpace(sDimension))
				{
					sFMsg=GetUTIDByHYSYSDisplayNameExact(sDimension, out iUTypeID);
					if (sFMsg != "")
					{
						goto EndRtn;
					}
                }
				// The display name is always requested for InAspenPlus, whatever application is
				// running.
				sFMsg = GetPhysicalTypeDisplayNameByUTIDByAOLAppType(AOLAppTypeEnum.InAspenPlus, iUTypeID.ToString(), out sDisplayName);
				if (sFMsg.Length > 0)
				{
					goto EndRtn;
				}
			}
			catch (Exception ex)
			{
				sFMsg = ex.Message + "\r\n" + ex.StackTrace;
			}
		EndRtn:
			if (sFMsg.Length > 0)
			{
				sFMsg = sFMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
				        MethodBase.GetCurrentMethod().ToString();
				throw (new Exception(sFMsg));
			}
			return sDisplayName;
		}

		#endregion // HYSYS EO variable dimension display names

		public string CheckMultiplersAndOffsetsDefinedInSim(UOMSystemTypeEnum iUOMSystemType,
			Dictionary<string, Dictionary<string, SimCustomUnits>> xDicPhysicalTypeUDicSimCustomUnits)
		{
			// Resolves each physical type name in the outer dictionary to a type ID and has that
			// UnitType check the inner dictionary of simulator custom units for the given UOM
			// system; the first failure stops the loop.
			string sFMsg = "";
			try
			{
				// For the HYSYS UOM system type, the loop is skipped and no checks run.
				if (iUOMSystemType == UOMSystemTypeEnum.HYSYS)
				{
					string s = string.Format(Properties.Resources.UnexpectedUOMSystemTypeEncountered, iUOMSystemType);
					goto EndRtn;
				}
				foreach (string sSysUTName in xDicPhysicalTypeUDicSimCustomUnits.Keys)
				{	// key==sPhysicalTypeName (which could have (A+) appended);
					sFMsg = GetUTIDBySysUTName(sSysUTName, out int iUTypeID);
					if (sFMsg != "")
					{
						goto EndRtn;
					}
					// Indexing directly relies on GetUTIDBySysUTName having returned an ID present
					// in dicUnitType; a missing key throws and is reported through the catch.
					sFMsg = dicUnitType[iUTypeID.ToString()].CheckMultiplersAndOffsetsDefinedInSim(iUOMSystemType, 
						xDicPhysicalTypeUDicSimCustomUnits[sSysUTName]);
					if (sFMsg != "")
					{
						goto EndRtn;
					}
				}
			}
			catch (Exception ex)
			{
				sFMsg = ex.Message + "\r\n" + ex.StackTrace;
			}
		EndRtn:
			if (sFMsg != "")
			{
				sFMsg = sFMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
				        MethodBase.GetCurrentMethod().ToString();
			}
            return sFMsg;
        }
    }
}
