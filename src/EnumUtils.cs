/*
 * Reads enum names and values through reflection, and maps names and numeric codes to enum members
 * or display labels. Each method returns an error text that is empty on success and passes its
 * results through out parameters. Caught exceptions become the exception message, except in
 * GetStringValueFromSpectypeEnum, and the routine name is appended. GetEnumValueByName builds on
 * GetEnumNamesValues, and GetStringValueFromSpectypeEnum checks hsFixedFreeSpecSupportedModels to
 * relabel two codes for some model types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace WelraRel
{

    public static class EnumUtils
    {
        /// <summary>
        /// A non-enum type is not treated as an error here: both outputs stay null and msg stays
        /// empty.
        /// </summary>
        public static string GetEnumNamesValues(Type xType, out string[] arrItemName, out Array arrItemValue)
        {
            string msg = "";

            arrItemName = null;
            arrItemValue = null;

            try
            {
                if (xType.IsEnum)
                {
                    arrItemName = Enum.GetNames(xType);
                    arrItemValue = Enum.GetValues(xType);
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (msg != "")
            {
                msg = msg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return msg;
        }

        /// <summary>
        /// Compares sItemName case-insensitively against the names in the order Enum.GetNames
        /// returns them, and the first match wins. iValue stays 9999 on a miss or on any error. For
        /// a non-enum type arrNames is null, so arrNames.Length throws and the exception text
        /// becomes msg. The (int) unboxing succeeds only when the enum's underlying type is int;
        /// otherwise InvalidCastException is caught into msg.
        /// </summary>
        public static string GetEnumValueByName(Type xType, string sItemName, out int iValue)
        {
            string msg = "";

            iValue = 9999;

            try
            {
                string[] arrNames;
                Array arrValues;

                msg = GetEnumNamesValues(xType, out arrNames, out arrValues);
                if (msg.Length == 0)
                {
                    bool bFound = false;

                    for (int i = 0; i < arrNames.Length; i++)
                    {
                        if (sItemName.Equals(arrNames[i], StringComparison.InvariantCultureIgnoreCase))
                        {
                            iValue = (int)arrValues.GetValue(i);
                            bFound = true;
                            break;
                        }
                    }

                    // Reached when the type is an enum but no name matches; iValue stays 9999.
                    if (!bFound)
                        msg = string.Format(AOLLocalization.Properties.Resources.ItemNameIsNotAnOptionForEnum, sItemName, xType.Name);
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (msg.Length > 0)
            {
                msg = msg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return msg;
        }

        /// <summary>
        /// Accepts exactly the four listed names, compared case-insensitively and without trimming.
        /// Any other text sets msg and leaves iType at Unknown. A null sUtilityName throws inside
        /// the try and is reported through msg.
        /// </summary>
        public static string GetUtilityTypeByName(string sUtilityName, out UtilityTypeEnum iType)
        {
            string msg = "";

            iType = UtilityTypeEnum.Unknown;

            try
            {
                if (sUtilityName.Equals("Steam", StringComparison.InvariantCultureIgnoreCase))
                    iType = UtilityTypeEnum.Steam;
                else if (sUtilityName.Equals("Water", StringComparison.InvariantCultureIgnoreCase))
                    iType = UtilityTypeEnum.Water;
                else if (sUtilityName.Equals("Coolant (Propylene)", StringComparison.InvariantCultureIgnoreCase))
                    iType = UtilityTypeEnum.CoolantPropylene;
                else if (sUtilityName.Equals("Unknown", StringComparison.InvariantCultureIgnoreCase))
                    iType = UtilityTypeEnum.Unknown;
                else
                    msg = string.Format(AOLLocalization.Properties.Resources.UnexpectedUtilityTypeEncountered, sUtilityName);
            }
            catch (Exception ex)
            {
                msg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (msg != "")
            {
                msg = msg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return msg;
        }

        /// <summary>
        /// Counts names, so two names that share one value count twice. A non-enum type yields a
        /// message and leaves nCount at 0.
        /// </summary>
        public static string NumberOfEnumEntries(Type xType, out int nCount)
        {
            string msg = "";
            string[] arrNames = null;

            nCount = 0;

            try
            {
                if (!xType.IsEnum)
                {
                    msg = string.Format(AOLLocalization.Properties.Resources.TheSpecifiedTypeIsNotAnEnum, xType.Name);
                }
                else
                {
                    arrNames = Enum.GetNames(xType);
                    nCount = arrNames.Length;
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (msg.Length > 0)
            {
                msg = msg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return msg;
        }

        /// <summary>
        /// Maps a numeric spec code to a localized label. 9999, the value GetEnumValueByName leaves
        /// on a miss, maps to All, and unlisted codes give "" with no error. Codes 8 and 9 become
        /// the fixed texts "Fixed" and "Free" when the model type from TypeUtils.GetModelType is in
        /// hsFixedFreeSpecSupportedModels; otherwise they become Input and Output.
        /// </summary>
        public static string GetStringValueFromSpectypeEnum(int iSpecType, string sModelName, out string sSpecType)
        {
            string msg = "";

            sSpecType = string.Empty;
            short eModelType = 0;

            try
            {
                // The model type is read before the switch, even for codes that do not use it. An
                // exception from GetModelType therefore leaves sSpecType empty for every code.
                eModelType = TypeUtils.GetModelType(sModelName);

                switch (iSpecType)
                {
                    case 17:
                        sSpecType = AOLLocalization.Properties.Resources.Active;
                        break;
                    case 9999:
                        sSpecType = AOLLocalization.Properties.Resources.All;
                        break;
                    case 10:
                        sSpecType = AOLLocalization.Properties.Resources.Blank;
                        break;
                    case 0:
                        sSpecType = AOLLocalization.Properties.Resources.Calculated;
                        break;
                    case 1:
                        sSpecType = AOLLocalization.Properties.Resources.Constant;
                        break;
                    case 12:
                        sSpecType = AOLLocalization.Properties.Resources.Default;
                        break;
                    case 13:
                        sSpecType = AOLLocalization.Properties.Resources.Idle;
                        break;
                    case 21:
                        sSpecType = AOLLocalization.Properties.Resources.Inactive;
                        break;
                    case 2:
                        sSpecType = AOLLocalization.Properties.Resources.Independent;
                        break;
                    case 7:
                        sSpecType = AOLLocalization.Properties.Resources.Initial;
                        break;
                    case 8:
                        if (hsFixedFreeSpecSupportedModels.Contains((ModelTypeEnum)eModelType))
                            sSpecType = "Fixed";
                        else
                            sSpecType = AOLLocalization.Properties.Resources.Input;
                        break;
                    case 3:
                        sSpecType = AOLLocalization.Properties.Resources.Measured;
                        break;
                    case 11:
                        sSpecType = AOLLocalization.Properties.Resources.Missing;
                        break;
                    case 5:
                        sSpecType = AOLLocalization.Properties.Resources.Optimized;
                        break;
                    case 9:
                        if (hsFixedFreeSpecSupportedModels.Contains((ModelTypeEnum)eModelType))
                            sSpecType = "Free";
                        else
                            sSpecType = AOLLocalization.Properties.Resources.Output;
                        break;
                    case 6:
                        sSpecType = AOLLocalization.Properties.Resources.Reconciled;
                        break;
                    case 4:
                        sSpecType = AOLLocalization.Properties.Resources.Parameterized;
                        break;
                    default:
                        sSpecType = "";
                        break;
                }
            }
            catch (Exception)
            {
                // The exception text is not kept here; msg holds only the routine name, which
                // still makes it non-empty.
                msg = msg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return msg;
        }

        #region Fixed and Free Specs for Apc

        /// <summary>
        /// Export of Fixed or Free Specs are supported only for following models
        /// </summary>
        public static HashSet<ModelTypeEnum> hsFixedFreeSpecSupportedModels = new HashSet<ModelTypeEnum>
            {
                ModelTypeEnum.ACMF,
                ModelTypeEnum.AMRF,
                ModelTypeEnum.AUF,
                ModelTypeEnum.DYNF
            };

        #endregion
    }
}
