/*
 * Holds one user-defined unit of measure as read from a simulator, together with its conversion
 * into the application's unit terms. The definition fields keep the values as read. The InAOL
 * fields start at Constants.RMiss until UpdateMultiplierAndOffsetForAUnit fills them, and the
 * static UpdateMultiplierAndOffset calls that method pass after pass until no unit changes. The
 * readers use one constructor for Aspen Plus rows and the other for HYSYS rows. Both constructors
 * call Initialize first, so every field not passed in starts at a known default; the rest of the
 * class is plain get/set properties.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BelneLia.AspenCxs;
using AOLLocalization.Properties;

namespace WelraRel
{
    public partial class SimCustomUnits
    {
        #region FIELDS

        #region UNIT DEFINITION

        /// <summary>
        /// Physical type name as read; the readers key the outer dictionary by its upper-cased
        /// form.
        /// </summary>
        private string m_PhysicalType;

        /// <summary>
        /// The upper-cased form of this name is the inner dictionary key, and also what a sibling
        /// unit's BaseUnit must match to be used as its base.
        /// </summary>
        private string m_CustomUnit;

        /// <summary>
        /// "*" or "/" for HYSYS units; stays empty for the Aspen Plus constructor, and any other
        /// value fails the HYSYS conversion.
        /// </summary>
        private string m_Operation;

        /// <summary>
        /// Either a built-in unit of the physical type or, for Aspen Plus, another custom unit in
        /// the same inner dictionary.
        /// </summary>
        private string m_BaseUnit;

        /// <summary>
        /// Divides the base factor for Aspen Plus and "*" units, and multiplies it for "/" units.
        /// </summary>
        private double m_Multiplier;

        /// <summary>
        /// Scaled by the multiplier and the base factor, then subtracted from the base unit's
        /// offset.
        /// </summary>
        private double m_Offset;

        #endregion
        #region CONVERTED UNIT TO AOL

        // Converted from APLUS or HYSYS

        private string m_BaseUnitInAOL;

        /// <summary>
        /// RMiss until conversion succeeds. With m_OffsetInAOL it marks whether the unit is
        /// converted and can serve as a base for sibling units.
        /// </summary>
        private double m_MultiplierInAOL;

        /// <summary>
        /// Copied as -99999 when the base unit's offset holds that value, instead of being
        /// computed.
        /// </summary>
        private double m_OffsetInAOL;

        #endregion
        #region MISCELLANIOUS

        private bool m_ExistsInConfigMDB;

        /// <summary>
        /// Starts at 9999 and takes the UnitType's ID once conversion succeeds.
        /// </summary>
        private int m_UnitTypeID;

        private bool m_MultiplierInSimInconsistentWithAOL;

        private bool m_OffsetInSimInconsistentWithAOL;

        /// <summary>
        /// True only when the Aspen Plus constructor is called with bUsedInAPlus set.
        /// </summary>
        private bool m_UsedInAPlus;

        /// <summary>
        /// The HYSYS reader passes the custom unit name here as well.
        /// </summary>
        private string m_NameInHYSYS;

        #endregion

        #endregion
        #region		CONSTRUCTORS

        /// <summary>
        /// Aspen Plus form; no operation is stored, and the other fields keep their Initialize
        /// defaults.
        /// </summary>
        public SimCustomUnits(string sPhysicalType, string sCustomUnit,
            string sBaseUnit, double dMultiplier, double dOffset, bool bUsedInAPlus)
        {
            Initialize();
            m_PhysicalType = sPhysicalType;
            m_CustomUnit = sCustomUnit;
            m_BaseUnit = sBaseUnit;
            m_Multiplier = dMultiplier;
            m_Offset = dOffset;
            m_UsedInAPlus = bUsedInAPlus;
        }

        /// <summary>
        /// HYSYS form, carrying the operation and the simulator's own name for the unit;
        /// UsedInAPlus stays false.
        /// </summary>
        public SimCustomUnits(string sPhysicalType, string sCustomUnit, double dMultiplier,
            string sOperation, string sBaseUnit, double dOffset, String sNameInHYSYS)
        {
            Initialize();
            m_PhysicalType = sPhysicalType;
            m_CustomUnit = sCustomUnit;
            m_Operation = sOperation;
            m_BaseUnit = sBaseUnit;
            m_Multiplier = dMultiplier;
            m_Offset = dOffset;
            m_NameInHYSYS = sNameInHYSYS;
        }

        /// <summary>
        /// Runs before the constructors assign their arguments, so the InAOL values start at RMiss,
        /// the flags at false and the strings at empty.
        /// </summary>
        void Initialize()
        {
            m_PhysicalType = "";
            m_CustomUnit = "";
            m_Operation = "";
            m_BaseUnit = "";
            m_Multiplier = Constants.RMiss;
            m_Offset = Constants.RMiss;

            m_MultiplierInAOL = Constants.RMiss;
            m_OffsetInAOL = Constants.RMiss;
            m_BaseUnitInAOL = "";
            m_ExistsInConfigMDB = false;
            m_UnitTypeID = 9999;
            m_MultiplierInSimInconsistentWithAOL = false;
            m_OffsetInSimInconsistentWithAOL = false;

            m_UsedInAPlus = false;

            m_NameInHYSYS = "";
        }

        #endregion
        #region PUBLIC METHODS

        /// <summary>
        /// Converts this unit against its base unit, which is either another entry of xDic or a
        /// unit of xUnitType. An already converted unit, or one whose sibling base is not yet
        /// converted, returns an empty message with bUpdated false. On success the method stores
        /// the type ID and sets bUpdated. Example: with base factor 2, base offset 10, multiplier 4
        /// and offset 8, Aspen Plus or "*" gives MultiplierInAOL 2/4 = 0.5 and OffsetInAOL 10 -
        /// 8/4*2 = 6.
        /// </summary>
        public string UpdateMultiplierAndOffsetForAUnit(UOMSystemTypeEnum iUOMSystemType, UnitType xUnitType,
            Dictionary<string, SimCustomUnits> xDic,
            out bool bUpdated)
        {
            string sMessage = "";
            bUpdated = false;


            try
            {
                // Either value still at RMiss means not yet converted; when both are set, control
                // goes straight to LEnd with no update.
                if (NumericalUtils.EqualsToRMiss(m_MultiplierInAOL) || NumericalUtils.EqualsToRMiss(m_OffsetInAOL))
                {
                    string sBaseUnitUpperCase = m_BaseUnit.ToUpper();

                    // A base found here is another custom unit of the same physical type.
                    if (xDic.ContainsKey(sBaseUnitUpperCase))
                    {
                        // The base unit of this unit is defined in the same dictionary

                        SimCustomUnits xBaseUnit = xDic[sBaseUnitUpperCase];

                        // The base is not converted yet, so this unit is left for a later pass,
                        // with no message.
                        if (NumericalUtils.EqualsToRMiss(xBaseUnit.MultiplierInAOL) || NumericalUtils.EqualsToRMiss(xBaseUnit.OffsetInAOL))
                        {
                            goto LEnd;
                        }

                        if (iUOMSystemType == UOMSystemTypeEnum.AspenPlus)
                        {
                            // There is a chance the base unit Offset is an undefined -99999, so we need to check first
                            // Otherwise, the resulting offset is wrong
                            if (Math.Abs(xBaseUnit.OffsetInAOL + 99999d) < 0.000000000000001d)
                            {
                                m_OffsetInAOL = -99999d;
                            }
                            else
                            {
                                 // The own offset is scaled by the own multiplier and the base
                                 // factor, as in the formula used for built-in base units.
                                 m_OffsetInAOL = xBaseUnit.OffsetInAOL - m_Offset / m_Multiplier * xBaseUnit.MultiplierInAOL;
                                // Results within 1e-15 of zero are snapped to exactly 0, here and
                                // in the branches below.
                                if (Math.Abs(m_OffsetInAOL) < 0.000000000000001d)
                                {
                                    m_OffsetInAOL = 0;
                                }
                            }

                            // Chains the same way as a built-in base; for example, a base already
                            // at 0.5 with own multiplier 4 gives 0.125.
                            m_MultiplierInAOL = xBaseUnit.MultiplierInAOL / m_Multiplier;


                            // Skips the built-in branch and goes on to record the type ID and flag
                            // the update.
                            goto LBreak;
                        }

                        // For HYSYS, a base unit that is itself a custom unit is rejected with an
                        // error rather than deferred.
                        sMessage = Resources.ForAspenHYSYSBaseUnitCanNeverBeAUserDefinedUnit;
                        goto LEnd;
                    }
                
                    else
                    {
                        if (iUOMSystemType == UOMSystemTypeEnum.AspenPlus)
                        {
                            int iUnitID;
                            // Aspen Plus base units are looked up by application-type name within
                            // the physical type; the returned ID keys dicUnits.
                            sMessage = xUnitType.GetUIDByNameByAppType(m_BaseUnit, out iUnitID);
                            if (sMessage != "")
                            {
                                goto LEnd;
                            }

                            // An ID missing from dicUnits throws, and the catch returns the
                            // exception text.
                            Units xUnits = xUnitType.dicUnits[iUnitID.ToString()];

                            // There is a chance the base unit Offset is an undefined -99999, so we need to check first
                            // Otherwise, the resulting offset is wrong
                            if (Math.Abs(xUnits.Offset.GetDoubleValue() + 99999d) < 0.000000000000001d)
                            {
                                m_OffsetInAOL = -99999d;
                            }
                            else
                            {
                                m_OffsetInAOL = xUnits.Offset.GetDoubleValue() - m_Offset / m_Multiplier * xUnits.Factor.GetDoubleValue();
                                if (Math.Abs(m_OffsetInAOL) < 0.000000000000001d)
                                {
                                    m_OffsetInAOL = 0;
                                }
                            }

                            m_MultiplierInAOL = xUnits.Factor.GetDoubleValue() / m_Multiplier;
                        }
                        else
                        {
                            // A HYSYS unit without a base unit name fails here, and the message
                            // names the physical type.
                            if (string.IsNullOrEmpty(m_BaseUnit))
                            {
                                sMessage = String.Format(Resources.BaseUnitsOfPhysicalTypeIsEmpty, xUnitType.Name);
                                goto LEnd;
                            }

                            int iUnitID;

                            // HYSYS base units are looked up by their HYSYS name instead.
                            sMessage = xUnitType.GetUIDByHYSYSUnitsName(m_BaseUnit, out iUnitID);
                            if (sMessage != "")
                            {
                                goto LEnd;
                            }

                            Units xUnits = xUnitType.dicUnits[iUnitID.ToString()];

                            // There is a chance the base unit Offset is an undefined -99999, so we need to check first
                            // Otherwise, the resulting offset is wrong
                            if (Math.Abs(xUnits.Offset.GetDoubleValue() + 99999d) < 0.000000000000001d)
                            {
                                m_OffsetInAOL = -99999d;
                            }
                            else if (m_Operation == "/")
                            {
                                // "/" scales the other way: with base factor 2, offset 8 and
                                // multiplier 4, the result is base offset - 8*4*2.
                                m_OffsetInAOL = xUnits.Offset.GetDoubleValue() - m_Offset * m_Multiplier * xUnits.Factor.GetDoubleValue();
                                if (Math.Abs(m_OffsetInAOL) < 0.000000000000001d)
                                {
                                    m_OffsetInAOL = 0;
                                }
                            }
                            else if(m_Operation=="*")
                            {
                                m_OffsetInAOL = xUnits.Offset.GetDoubleValue() - m_Offset / m_Multiplier * xUnits.Factor.GetDoubleValue();

                                if (Math.Abs(m_OffsetInAOL) < 0.000000000000001d)
                                {
                                    m_OffsetInAOL = 0;
                                }
                            }
                            else
                            {
                                // Any operation other than "*" or "/" is reported as blank, even
                                // if it is not empty.
                                sMessage = String.Format(Resources.OperationIsBlankForUserDefinedUnit, m_CustomUnit);
                                goto LEnd;
                            }

                            // The multiplier follows the same split: with base factor 2 and
                            // multiplier 4, "/" gives 8 and "*" gives 0.5.
                            if (m_Operation == "/")
                            {
                                m_MultiplierInAOL = xUnits.Factor.GetDoubleValue() * m_Multiplier;
                            }
                            else if (m_Operation == "*")
                            {
                                m_MultiplierInAOL = xUnits.Factor.GetDoubleValue() / m_Multiplier;
                            }
                            else
                            {
                                sMessage = String.Format(Resources.OperationIsBlankForUserDefinedUnit, m_CustomUnit);
                                goto LEnd;
                            }
                        }
                    }
                }
                else
                {
                    goto LEnd;
                }

            // Reached only after a successful conversion on either branch.
            LBreak:

                m_UnitTypeID = xUnitType.ID;
                bUpdated = true;

            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

        // Errors, skipped units and already converted units all arrive here; only a non-empty
        // message gets the routine name appended.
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
        #region GETTERS AND SETTERS

        public string PhysicalType
        {
            get
            {
                return m_PhysicalType;
            }
            set
            {
                m_PhysicalType = value;
            }
        }

        public string CustomUnit
        {
            get
            {
                return m_CustomUnit;
            }
            set
            {
                m_CustomUnit = value;
            }
        }

        public string Operation
        {
            get
            {
                return m_Operation;
            }
            set
            {
                m_Operation = value;
            }
        }

        public string BaseUnit
        {
            get
            {
                return m_BaseUnit;
            }
            set
            {
                m_BaseUnit = value;
            }
        }

        public double Multiplier
        {
            get
            {
                return m_Multiplier;
            }
            set
            {
                m_Multiplier = value;
            }
        }

        public double Offset
        {
            get
            {
                return m_Offset;
            }
            set
            {
                m_Offset = value;
            }
        }

        public string BaseUnitInAOL
        {
            get
            {
                return m_BaseUnitInAOL;
            }
            set
            {
                m_BaseUnitInAOL = value;
            }
        }

        /// <summary>
        /// Setting this and OffsetInAOL to values other than RMiss makes
        /// UpdateMultiplierAndOffsetForAUnit treat the unit as already converted and skip it.
        /// </summary>
        public double MultiplierInAOL
        {
            get
            {
                return m_MultiplierInAOL;
            }
            set
            {
                m_MultiplierInAOL = value;
            }
        }

        public double OffsetInAOL
        {
            get
            {
                return m_OffsetInAOL;
            }
            set
            {
                m_OffsetInAOL = value;
            }
        }

        public bool ExistsInConfigMDB
        {
            get
            {
                return m_ExistsInConfigMDB;
            }
            set
            {
                m_ExistsInConfigMDB = value;
            }
        }

        /// <summary>
        /// Holds 9999 until a conversion succeeds.
        /// </summary>
        public int UnitTypeID
        {
            get
            {
                return m_UnitTypeID;
            }
            set
            {
                m_UnitTypeID = value;
            }
        }

        public bool MultiplierInSimInconsistentWithAOL
        {
            get
            {
                return m_MultiplierInSimInconsistentWithAOL;
            }
            set
            {
                m_MultiplierInSimInconsistentWithAOL = value;
            }
        }

        public bool OffsetInSimInconsistentWithAOL
        {
            get
            {
                return m_OffsetInSimInconsistentWithAOL;
            }
            set
            {
                m_OffsetInSimInconsistentWithAOL = value;
            }
        }

        public bool UsedInAPlus
        {
            get
            {
                return m_UsedInAPlus;
            }
            set
            {
                m_UsedInAPlus = value;
            }
        }

        public string NameInHYSYS
        {
            get
            {
                return m_NameInHYSYS;
            }
            set
            {
                m_NameInHYSYS = value;
            }
        }

        #endregion
    }
}
