/*
 * Reads user-defined units of measure from a simulator case into a two-level dictionary, then
 * converts each unit's multiplier and offset into the application's own unit terms. The Aspen Plus
 * reader and the HYSYS reader follow the same steps. Each lists the child IDs under one node and
 * builds every per-ID path. It fetches all of those values in a single batch call, parses them,
 * and files each SimCustomUnits under its upper-cased physical type and upper-cased custom unit
 * name. UpdateMultiplierAndOffset works on a dictionary a reader has already filled. It resolves
 * each physical type to a UnitType, asks every unit to convert itself, and repeats the pass while
 * any unit changed. All three methods return an empty string on success, or an error text ending
 * with the routine name.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.CodeDom.Compiler;
using BelneLia.AspenCxs;
using AOLLocalization.Properties;


namespace WelraRel
{
    public partial class SimCustomUnits
    {
        #region STATIC READING METHODS

        /// <summary>
        /// Fills the caller's dictionary in place; entries already present are kept. A custom unit
        /// already filed under the same physical type stops the read with an AlreadyExists message.
        /// Units added before any error stay in the dictionary. An empty result also covers the
        /// case where the case holds no custom unit rows at all.
        /// </summary>
        public static string ReadAllAspenPlusCustomUOM(
            CxsCase xCxsCase,
            ref Dictionary<string, Dictionary<string, SimCustomUnits> > xDicSimCustomUnits
            )
        {
            #region PATHS
            // Prefix shared by the element paths below; each one is combined with a row ID to
            // address one value of one custom unit row.
            const string sAppModelSetupCustomUomInput = "appModel.Setup.Custom-Uom.Input.";

            // AppModel.Setup.Custom-Uom.Input element paths
            const string sAppModelSetupCustomUomInputCOLNO = sAppModelSetupCustomUomInput + "COLNO";
            const string sAppModelSetupCustomUomInputBASE_UNIT = sAppModelSetupCustomUomInput + "BASE_UNIT";
            const string sAppModelSetupCustomUomInputCUSTOM_UNIT = sAppModelSetupCustomUomInput + "CUSTOM_UNIT";
            const string sAppModelSetupCustomUomInputMULTIPLIER = sAppModelSetupCustomUomInput + "MULTIPLIER";
            const string sAppModelSetupCustomUomInputOFFSET = sAppModelSetupCustomUomInput + "OFFSET";
            const string sAppModelSetupCustomUomInputPHYS_QTY = sAppModelSetupCustomUomInput + "PHYS_QTY";

            #endregion



            string sMessage = "";

            try
            {
                // "appModel.Setup.Custom-Uom.Input"
                sMessage = CxsUtils.GetChildIDs(xCxsCase, sAppModelSetupCustomUomInputCOLNO, out string sIDs);
                // The row IDs under COLNO come back as one newline-separated string; a failed
                // lookup ends the routine with that lookup's message.
                if (sMessage != "")
                {
                    goto LEnd;
                }

                // No rows means no custom units, so the routine returns an empty message and
                // leaves the dictionary untouched.
                if (sIDs == "")
                {
                    goto LEnd;
                }

                // One array entry per custom unit row; the same array drives both the
                // path-building loop and the reading loop, so their orders match.
                string[] r_asArray = sIDs.Split(AOLConstants.CharArrayNewLineWOR);

                // Five paths per row are gathered so that every value comes back from one
                // GetValuesForAListOfPaths call rather than one call per value.
                List<string> xPathsList = new List<string>();

                for (int i = 0; i < r_asArray.Length; i++)
                {
                    xPathsList.Add(
                        CxsPath.CombinePathAndId(sAppModelSetupCustomUomInputBASE_UNIT, r_asArray[i])
                        );

                    xPathsList.Add(
                        CxsPath.CombinePathAndId(sAppModelSetupCustomUomInputCUSTOM_UNIT, r_asArray[i])
                        );

                    xPathsList.Add(
                        CxsPath.CombinePathAndId(sAppModelSetupCustomUomInputMULTIPLIER, r_asArray[i])
                        );

                    xPathsList.Add(
                        CxsPath.CombinePathAndId(sAppModelSetupCustomUomInputOFFSET, r_asArray[i])
                        );

                    xPathsList.Add(
                        CxsPath.CombinePathAndId(sAppModelSetupCustomUomInputPHYS_QTY, r_asArray[i])
                        );
                }


                // dicValues is read below with the upper-cased path as its key. A path absent from
                // it throws KeyNotFoundException, which the catch turns into a message with a
                // stack trace.
                sMessage = CxsUtils.GetValuesForAListOfPaths(
                    xCxsCase,
                    xPathsList,
                    out Dictionary<string, string> dicValues
                    );
                if (sMessage != "")
                {
                    goto LEnd;
                }


                Dictionary<string, SimCustomUnits> xDicTemp2;

                // Rebuilds each row's paths to read its values; the first failing row ends the
                // loop, and rows already added remain in the dictionary.
                for (int i = 0; i < r_asArray.Length; i++)
                {
                    string sTemp;
                    sTemp = CxsPath.CombinePathAndId(sAppModelSetupCustomUomInputBASE_UNIT, r_asArray[i]);
                    string sBaseUnit = dicValues[sTemp.ToUpper()];

                    sTemp = CxsPath.CombinePathAndId(sAppModelSetupCustomUomInputCUSTOM_UNIT, r_asArray[i]);
                    string sCustomUnit = dicValues[sTemp.ToUpper()];
                    // The upper-cased name is the inner key, so names that differ only in case are
                    // treated as the same unit.
                    string sCustomUpperCase = sCustomUnit.ToUpper();

                    sTemp = CxsPath.CombinePathAndId(sAppModelSetupCustomUomInputMULTIPLIER, r_asArray[i]);
                    string sMultiplier = dicValues[sTemp.ToUpper()];
                    // NumberStyles.Any with the en-US culture accepts text such as "1,000.5"
                    // (1000.5) or "1.5E3" (1500) whatever the machine culture is. An empty or
                    // unparsable value ends the read with FailedToConvertToADecimal.
                    if (!double.TryParse(
                        sMultiplier,
                        NumberStyles.Any,
                        AOLConstants.Culture_enUS,
                        out double dMultiplier)
                        )
                    {
                        sMessage = String.Format(Resources.FailedToConvertToADecimal, sMultiplier);
                        goto LEnd;
                    }

                    sTemp = CxsPath.CombinePathAndId(sAppModelSetupCustomUomInputOFFSET, r_asArray[i]);
                    string sOffset = dicValues[sTemp.ToUpper()];
                    // Unlike the HYSYS reader, a blank offset gets no default here, so it fails
                    // this parse.
                    if (!double.TryParse(
                        sOffset,
                        NumberStyles.Any,
                        AOLConstants.Culture_enUS,
                        out double dOffset)
                        )
                    {
                        sMessage = String.Format(Resources.FailedToConvertToADecimal, sOffset);
                        goto LEnd;
                    }

                    sTemp = CxsPath.CombinePathAndId(sAppModelSetupCustomUomInputPHYS_QTY, r_asArray[i]);
                    string sPhysicalType = dicValues[sTemp.ToUpper()];
                    string sPhysicalTypeUpperCase = sPhysicalType.ToUpper();


                    // Now add to dictionary
                    if (!xDicSimCustomUnits.ContainsKey(sPhysicalTypeUpperCase))
                    {
                        // The first unit of a physical type creates its inner dictionary; later
                        // units of that type reuse it through the else branch.
                        xDicTemp2 = new Dictionary<string, SimCustomUnits>();
                        xDicSimCustomUnits.Add(sPhysicalTypeUpperCase, xDicTemp2);
                    }
                    else
                    {
                        xDicTemp2 = xDicSimCustomUnits[sPhysicalTypeUpperCase];
                    }

                    // The Aspen Plus constructor stores no operation, so the later conversion
                    // always divides the base factor by this multiplier.
                    SimCustomUnits xSimCustomUnits = new SimCustomUnits(
                            sPhysicalType,
                            sCustomUnit,
                            sBaseUnit,
                            dMultiplier,
                            dOffset,
                            true
                            );
                    // Checked before Add, so a repeated name stops the whole read instead of
                    // replacing the earlier definition.
                    if (xDicTemp2.ContainsKey(sCustomUpperCase))
                    {
                        sMessage = string.Format(Resources.AlreadyExists, sCustomUnit);
                        goto LEnd;
                    }

                    xDicTemp2.Add(sCustomUpperCase, xSimCustomUnits);
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes the returned text together with its stack trace; the
                // dictionary keeps whatever was added before it.
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

        // Every early exit lands here. A non-empty message gets the declaring class and method
        // signature appended, so the caller can tell which routine failed.
        LEnd:

            if (sMessage.Length > 0)
            {
                sMessage = sMessage
                    + "\r\nRoutine="
                    + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }


            return sMessage;
        }

        /// <summary>
        /// Same steps as the Aspen Plus reader, with three differences: the row IDs are the custom
        /// unit names themselves, the physical type comes from the English UserUnit node, and an
        /// operation code decides whether the factor multiplies or divides. Each ID becomes both
        /// CustomUnit and NameInHYSYS of its unit.
        /// </summary>
        public static string ReadAllHYSYSCustomUOM(
            CxsCase xCxsCase,
            ref Dictionary<string, Dictionary<string, SimCustomUnits>> xDicSimCustomUnits
            )
        {
            #region PATHS
            // The trailing space belongs to the prefix, so appending "Type Name" or "Factor"
            // yields a path such as "...UserUnit Factor".
            string sTypeOfUOMUserSettingsPath = "Top.appModel.Variables.UserUnit ";

            string sCustomUnitsPath = sTypeOfUOMUserSettingsPath + "Base Type Name";
            string sOperationPath = sTypeOfUOMUserSettingsPath + "Operation";
            string sMultiplierPath = sTypeOfUOMUserSettingsPath + "Factor";
            string sOffsetPath = sTypeOfUOMUserSettingsPath + "Offset";
            string sUnitsTypeNamePath = "Top.appModel.Variables.English UserUnit " + "Type Name";

            #endregion



            string sMessage = "";

            try
            {
                // The child IDs under the Type Name node are the custom unit names; every other
                // path is keyed by them.
                sMessage = CxsUtils.GetChildIDs(xCxsCase, sTypeOfUOMUserSettingsPath + "Type Name", out string sIDs);
                if (sMessage != "")
                {
                    goto LEnd;
                }

                if (sIDs == "")
                {
                    goto LEnd;
                }

                string[] r_asArray = sIDs.Split(AOLConstants.CharArrayNewLineWOR);

                // No duplicate units of two different types are allowed
                List<string> xTypeNamesList = new List<string>();
                // Keeps the first spelling of each name and drops later ones that differ only in
                // case; for example, "kPa2" followed by "KPA2" leaves only "kPa2". Within one
                // call, the AlreadyExists check below can therefore fire only against entries the
                // dictionary held before the call.
                HashSet<string> xUpperCaseTypeNames = new HashSet<string>();
                for (int j = 0; j < r_asArray.Length; j++)
                {
                    string sTemp = r_asArray[j].ToUpper();
                    if (!xUpperCaseTypeNames.Contains(sTemp))
                    {
                        xUpperCaseTypeNames.Add(sTemp);
                        xTypeNamesList.Add(r_asArray[j]);
                    }
                }

                r_asArray = xTypeNamesList.ToArray();

                List<string> xPathsList = new List<string>();

                // Five paths per name, fetched together in one batch call as in the Aspen Plus
                // reader.
                for (int i = 0; i < r_asArray.Length; i++)
                {
                    xPathsList.Add(
                        CxsPath.CombinePathAndId(sUnitsTypeNamePath, r_asArray[i])
                        );

                    xPathsList.Add(
                        CxsPath.CombinePathAndId(sOperationPath, r_asArray[i])
                        );

                    xPathsList.Add(
                        CxsPath.CombinePathAndId(sMultiplierPath, r_asArray[i])
                        );

                    xPathsList.Add(
                        CxsPath.CombinePathAndId(sOffsetPath, r_asArray[i])
                        );

                    xPathsList.Add(
                        CxsPath.CombinePathAndId(sCustomUnitsPath, r_asArray[i])
                        );
                }


                sMessage = CxsUtils.GetValuesForAListOfPaths(
                    xCxsCase,
                    xPathsList,
                    out Dictionary<string, string> dicValues
                    );
                if (sMessage != "")
                {
                    goto LEnd;
                }


                Dictionary<string, SimCustomUnits> xDicTemp2;

                for (int i = 0; i < r_asArray.Length; i++)
                {
                    string sCustomUnit = r_asArray[i];
                    string sCustomUnitUpperCase = sCustomUnit.ToUpper();

                    string sTemp;
                    sTemp = CxsPath.CombinePathAndId(sUnitsTypeNamePath, r_asArray[i]);
                    // The physical type is read from the English UserUnit Type Name node, not from
                    // the UserUnit node used to list the IDs.
                    string sPhysicalType = dicValues[sTemp.ToUpper()];
                    

                    sTemp = CxsPath.CombinePathAndId(sOperationPath, r_asArray[i]);
                    string sTempOperation = dicValues[sTemp.ToUpper()];
                    string sOperation = "";
                    // Only "1" maps to multiply; every other value, including empty, maps to
                    // divide, so units built here never carry a blank operation.
                    if (sTempOperation == "1")
                    {
                        sOperation = "*";
                    }
                    else
                    {
                        sOperation = "/";
                    }

                    sTemp = CxsPath.CombinePathAndId(sMultiplierPath, r_asArray[i]);
                    string sMultiplier = dicValues[sTemp.ToUpper()];
                    // A blank or unparsable factor ends the read; only the offset gets a default.
                    if (!double.TryParse(
                        sMultiplier,
                        NumberStyles.Any,
                        AOLConstants.Culture_enUS,
                        out double dMultiplier)
                        )
                    {
                        sMessage = String.Format(Resources.FailedToConvertToADecimal, sMultiplier);
                        goto LEnd;
                    }

                    sTemp = CxsPath.CombinePathAndId(sOffsetPath, r_asArray[i]);
                    string sOffset = dicValues[sTemp.ToUpper()];

                    // A blank offset counts as zero: "" or "  " becomes "0.0", which parses to 0.
                    if (String.IsNullOrWhiteSpace(sOffset))
                    {
                        sOffset = "0.0";
                    }

                    if (!double.TryParse(
                        sOffset,
                        NumberStyles.Any,
                        AOLConstants.Culture_enUS,
                        out double dOffset)
                        )
                    {
                        sMessage = String.Format(Resources.FailedToConvertToADecimal, sOffset);
                        goto LEnd;
                    }

                    // The Base Type Name value is the unit this custom unit is defined against. It
                    // may be empty, and the conversion step reports that case.
                    sTemp = CxsPath.CombinePathAndId(sCustomUnitsPath, r_asArray[i]);
                    string sBaseUnit = dicValues[sTemp.ToUpper()];

                    // Now add to dictionary
                    string sPhysicalTypeUpperCase = sPhysicalType.ToUpper();
                    if (!xDicSimCustomUnits.ContainsKey(sPhysicalTypeUpperCase))
                    {
                        xDicTemp2 = new Dictionary<string, SimCustomUnits>();
                        xDicSimCustomUnits.Add(sPhysicalTypeUpperCase, xDicTemp2);
                    }
                    else
                    {
                        xDicTemp2 = xDicSimCustomUnits[sPhysicalTypeUpperCase];
                    }

                    // Argument order differs from the Aspen Plus constructor: the multiplier comes
                    // before the operation and the base unit. UsedInAPlus stays false.
                    SimCustomUnits xSimCustomUnits = new SimCustomUnits(
                            sPhysicalType,
                            sCustomUnit,
                            dMultiplier,
                            sOperation,
                            sBaseUnit,
                            dOffset,
                            sCustomUnit
                            );

                    if (xDicTemp2.ContainsKey(sCustomUnitUpperCase))
                    {
                        sMessage = string.Format(Resources.AlreadyExists, sCustomUnit);
                        goto LEnd;
                    }

                    xDicTemp2.Add(sCustomUnitUpperCase, xSimCustomUnits);
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

        LEnd:

            if (sMessage.Length > 0)
            {
                sMessage = sMessage
                    + "\r\nRoutine="
                    + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }

            return sMessage;
        }

        /// <summary>
        /// The unit type for a physical type is resolved once, from the first unit met in that
        /// inner dictionary, and reused for the rest of that dictionary. A unit whose base is
        /// another custom unit not yet converted is skipped without error. If any unit changed, the
        /// method calls itself for another pass, so a chain of C based on B based on a built-in
        /// unit settles in three passes. A pass that changes nothing ends the recursion, and units
        /// whose base never converts stay unconverted with no message.
        /// </summary>
        public static string UpdateMultiplierAndOffset(
            UOMSystemTypeEnum iUOMSystemType,
            UnitsGroup xUnitsGroup,
            ref Dictionary<string, Dictionary<string, SimCustomUnits>> xDicSimCustomUnits,
            out bool bUpdated
            )

        {
            string sMessage = "";
            bUpdated = false;

            try
            {
                bool bUpdatedTemp;
                foreach (Dictionary<string, SimCustomUnits> dic in xDicSimCustomUnits.Values)
                {
                    // Cleared for each physical type so each inner dictionary looks up its own
                    // UnitType.
                    UnitType xUnitType = null;

                    foreach (SimCustomUnits xUnit in dic.Values)
                    {
                        if (xUnitType == null)
                        {
                            int iUTID;

                            string sPhysicalType = xUnit.PhysicalType.ToUpper();

                            // The UNTYPED physical type skips the name lookup and takes the fixed
                            // type ID 44; that ID must still exist in dicUnitType.
                            if (sPhysicalType == "UNTYPED")
                            {
                                iUTID = 44;
                            }
                            else
                            {
                                // Aspen Plus types are matched by system name; any other system is
                                // matched by exact display name for the HSC model type.
                                if (iUOMSystemType == UOMSystemTypeEnum.AspenPlus)
                                {
                                    sMessage = xUnitsGroup.GetUTIDBySysUTName(xUnit.PhysicalType, out iUTID);
                                    if (sMessage == "")
                                    {

                                    }
                                    else
                                    {
                                        goto LEnd;
                                    }
                                }
                                else
                                {
                                    sMessage = xUnitsGroup.GetUTIDByUTDisplayNameExactByModelType(
                                        ModelTypeEnum.HSC,
                                        xUnit.PhysicalType,
                                        out iUTID);
                                    if (sMessage != "")
                                    {
                                        goto LEnd;
                                    }
                                }
                            }

                            string sUTID = iUTID.ToString();
                            // The resolved ID must also be a key of dicUnitType; otherwise the
                            // routine stops with IsNotARecognizedPhysicalType, naming the
                            // upper-cased type.
                            if (!xUnitsGroup.dicUnitType.ContainsKey(sUTID))
                            {
                                sMessage = String.Format(
                                    Resources.IsNotARecognizedPhysicalType,
                                    sPhysicalType);
                                goto LEnd;
                            }

                            xUnitType = xUnitsGroup.dicUnitType[sUTID];
                        }

                        // The whole inner dictionary is passed so the unit can find a base unit
                        // that is itself a custom unit of the same physical type.
                        sMessage = xUnit.UpdateMultiplierAndOffsetForAUnit(
                            iUOMSystemType,
                            xUnitType,
                            dic,
                            out bUpdatedTemp
                            );
                        if (sMessage != "")
                        {
                            goto LEnd;
                        }

                        if (bUpdatedTemp)
                        {
                            bUpdated = true;
                        }
                    }
                }

                // bUpdatedTemp from the recursive call is not passed back; bUpdated already shows
                // that this pass changed something.
                if (bUpdated)
                {
                    sMessage = UpdateMultiplierAndOffset(
                        iUOMSystemType,
                        xUnitsGroup,
                        ref xDicSimCustomUnits,
                        out bUpdatedTemp
                        );
                    if (sMessage != "")
                    {
                        goto LEnd;
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

        LEnd:

            if (sMessage.Length > 0)
            {
                sMessage = sMessage
                    + "\r\nRoutine="
                    + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }

            return sMessage;
        }

        #endregion
    }
}
