using System;
using System.Collections.Generic;
using System.Reflection;

namespace WelraRel
{
    /// <summary>
    /// The built-in unit types and units. They are built from the simulator catalogues
    /// (HYSYSUOMSystem, ACMUOMSystem, EDRUOMSystem): each catalogue type names its AOL unit type,
    /// and each catalogue unit names its AOL units. The AOL name joins the three catalogues into one
    /// UnitType per AOL type and one Units per AOL units, carrying the name used by each simulator.
    /// A catalogue unit that is not an Aspen Plus unit brings its own factor and offset; the
    /// factor and offset of an Aspen Plus unit are worked out from its name (GetBuildInFactor).
    /// </summary>
    public partial class UnitsGroup : IDisposable, IProjectDataRecordGroup
    {
        /// <summary>
        /// The unit type of the given ID, as the record of ProjInfo's UNITSTYPES and UNITS tables
        /// (a unit type is itself the group of its units).
        /// </summary>
        public string GetProjectDataRecord(string sKey, out IProjectDataRecord xProjectDataRecord)
        {
            string sErrMsg = "";
            xProjectDataRecord = null;
            if (dicUnitType.ContainsKey(sKey))
                xProjectDataRecord = dicUnitType[sKey];
            else
                sErrMsg = string.Format(AOLLocalization.Properties.Resources.KeyNotRecognized, sKey) + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Clears this group and loads the built-in unit types and units. The untyped type is
        /// always ID 44 (UnitsPhysicalTypeIDEnum.APlusVariablesStructure) and its units '*' always
        /// UID 554 (UnitTypeIDEnum.dimensionless); the other IDs follow the catalogue order.
        /// Custom units are added afterwards with SetCustomUnits.
        /// Outputs: An error description, "" if no error was encountered
        /// </summary>
        public string LoadBuildInUnits()
        {
            string sErrMsg = "";

            try
            {
                sErrMsg = HYSYSUOMSystem.InitializeHYSYSPhysicalTypes();
                if (sErrMsg != "")
                    goto EndRoutine;
                sErrMsg = ACMUOMSystem.InitializeACMPhysicalTypes();
                if (sErrMsg != "")
                    goto EndRoutine;
                sErrMsg = EDRUOMSystem.InitializeEDRPhysicalTypes();
                if (sErrMsg != "")
                    goto EndRoutine;

                dicUnitType.Clear();
                m_NumberOfCustomUnitTypes = 0;
                m_NextBuildInUTypeID = 1;
                m_NextBuildInUID = 1;

                // Factors and offsets given by the catalogues, keyed "AOL TYPE NAME|AOL units name".
                m_dicBuildInFactorOffset = new Dictionary<string, double[]>();
                foreach (HYSYSPhysicalType xType in HYSYSUOMSystem.m_dicHYSYSPhysicalType.Values)
                    foreach (HYSYSUnits xUnits in xType.m_dicHYSYSUnits.Values)
                        if (!xUnits.IsSupportedByAPlus)
                            AddBuildInFactorOffset(xType.NameInAOL, xUnits.NameInAOL, xUnits.Factor, xUnits.Offset);
                foreach (ACMPhysicalType xType in ACMUOMSystem.m_dicACMPhysicalType.Values)
                    foreach (ACMUnits xUnits in xType.m_dicACMUnits.Values)
                        if (!xUnits.IsSupportedByAPlusOrHYSYS)
                            AddBuildInFactorOffset(xType.NameInAOL, xUnits.NameInAOL, xUnits.Factor, xUnits.Offset);
                foreach (EDRPhysicalType xType in EDRUOMSystem.m_dicEDRPhysicalType.Values)
                    foreach (EDRUnits xUnits in xType.m_dicEDRUnits.Values)
                        if (!xUnits.IsSupportedByAPlusHYSYSorACM)
                            AddBuildInFactorOffset(xType.NameInAOL, xUnits.NameInAOL, xUnits.Factor, xUnits.Offset);

                // The untyped type and its '*' units come first, with their fixed IDs.
                UnitType xUType = GetOrAddBuildInUnitType("DIMENSIONLES", true);
                xUType.AddUnits((int)UnitTypeIDEnum.dimensionless, "*", xUType.ID, xUType.Name.GetStringValue(), 1.0, 0.0, true, false, true, "", "", "");

                Units xU;
                foreach (HYSYSPhysicalType xType in HYSYSUOMSystem.m_dicHYSYSPhysicalType.Values)
                {
                    xUType = GetOrAddBuildInUnitType(xType.NameInAOL, xType.IsSupportedByAPlus);
                    if (string.IsNullOrEmpty(xUType.NameInHYSYS))
                        xUType.NameInHYSYS = xType.NameInHYSYS;
                    xUType.AddHYSYSDisplayName(xType.DisplayNameInHYSYS);
                    foreach (string sDisplayName in xType.m_lstAdditionalDisplayNameInHYSYS)
                        xUType.AddHYSYSDisplayName(sDisplayName);
                    foreach (HYSYSUnits xUnits in xType.m_dicHYSYSUnits.Values)
                    {
                        xU = GetOrAddBuildInUnits(xUType, xUnits.NameInAOL, xUnits.IsSupportedByAPlus, xUnits.IsBaseUnits);
                        if (xU != null && string.IsNullOrEmpty(xU.NameInHYSYS))
                            xU.NameInHYSYS = xUnits.NameInHYSYS;
                    }
                }

                foreach (ACMPhysicalType xType in ACMUOMSystem.m_dicACMPhysicalType.Values)
                {
                    xUType = GetOrAddBuildInUnitType(xType.NameInAOL, xType.IsSupportedByAPlusOrHYSYS);
                    if (string.IsNullOrEmpty(xUType.NameInACM))
                        xUType.NameInACM = xType.NameInACM;
                    foreach (ACMUnits xUnits in xType.m_dicACMUnits.Values)
                    {
                        xU = GetOrAddBuildInUnits(xUType, xUnits.NameInAOL, xUnits.IsSupportedByAPlusOrHYSYS, xUnits.IsBaseUnits);
                        if (xU != null && string.IsNullOrEmpty(xU.NameInACM))
                            xU.NameInACM = xUnits.NameInACM;
                    }
                }

                foreach (EDRPhysicalType xType in EDRUOMSystem.m_dicEDRPhysicalType.Values)
                {
                    xUType = GetOrAddBuildInUnitType(xType.NameInAOL, xType.IsSupportedByAPlusHYSYSorACM);
                    if (string.IsNullOrEmpty(xUType.NameInEDR))
                        xUType.NameInEDR = xType.NameInEDR;
                    foreach (EDRUnits xUnits in xType.m_dicEDRUnits.Values)
                    {
                        xU = GetOrAddBuildInUnits(xUType, xUnits.NameInAOL, xUnits.IsSupportedByAPlusHYSYSorACM, xUnits.IsBaseUnits);
                        if (xU != null && string.IsNullOrEmpty(xU.NameInEDR))
                            xU.NameInEDR = xUnits.NameInEDR;
                    }
                }

                // A type whose catalogues flag no base units takes its first units with factor 1
                // and offset 0, the unit the factors are given against.
                foreach (UnitType xType in dicUnitType.Values)
                {
                    if (xType.GetBaseUID() != 0)
                        continue;
                    foreach (Units xUnits in xType.dicUnits.Values)
                    {
                        xU = xUnits;
                        if (xU.Factor.GetDoubleValue() == 1.0 && xU.Offset.GetDoubleValue() == 0.0)
                        {
                            xU.IsBaseUnits = true;
                            xType.BaseUnitsCol = xU.UID;
                            break;
                        }
                    }
                    xType.InvalidateOrder();
                }

                InvalidateOrder();

                // The display-name maps are read directly by the row/column lookups of each
                // simulator, so they are built here.
                sErrMsg = SetUnitTypeListForAspenPlus();
                if (sErrMsg != "")
                    goto EndRoutine;
                m_HasUTypeListForAspenPlus = true;
                sErrMsg = SetUnitTypeListForHYSYS();
                if (sErrMsg != "")
                    goto EndRoutine;
                m_HasUTypeListForHYSYS = true;
                sErrMsg = SetUnitTypeListForACM();
                if (sErrMsg != "")
                    goto EndRoutine;
                m_HasUTypeListForACM = true;
                sErrMsg = SetUnitTypeListForEDR();
                if (sErrMsg != "")
                    goto EndRoutine;
                m_HasUTypeListForEDR = true;
            }
            catch (System.Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:
            if (sErrMsg.Length > 0)
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return sErrMsg;
        }   // end LoadBuildInUnits

        private int m_NextBuildInUTypeID = 1;
        private int m_NextBuildInUID = 1;
        private Dictionary<string, double[]> m_dicBuildInFactorOffset;

        private void AddBuildInFactorOffset(string sTypeName, string sUnitsName, double dFactor, double dOffset)
        {
            string sKey = sTypeName.ToUpper() + "|" + sUnitsName;
            if (!m_dicBuildInFactorOffset.ContainsKey(sKey))
                m_dicBuildInFactorOffset.Add(sKey, new double[] { dFactor, dOffset });
        }

        /// <summary>
        /// The type of the given AOL name, added as a built-in (not removable) type when it is new.
        /// Names are matched without regard to case.
        /// </summary>
        private UnitType GetOrAddBuildInUnitType(string sName, bool bUsedInAPlus)
        {
            foreach (UnitType xType in dicUnitType.Values)
            {
                if (xType.Name.GetStringValue().Equals(sName, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (bUsedInAPlus)
                        xType.UsedInAPlus = true;
                    return xType;
                }
            }

            int iID;
            if (sName.Equals("DIMENSIONLES", StringComparison.InvariantCultureIgnoreCase))
                iID = (int)UnitsPhysicalTypeIDEnum.APlusVariablesStructure;
            else
            {
                if (m_NextBuildInUTypeID == (int)UnitsPhysicalTypeIDEnum.APlusVariablesStructure)
                    m_NextBuildInUTypeID++;
                iID = m_NextBuildInUTypeID++;
            }

            UnitType xUType = AddUnitType(iID, sName, sName, false, bUsedInAPlus, "", "", "");
            xUType.DisplayName = AspenPlusDimentionToDisplayName(sName);
            return xUType;
        }

        /// <summary>
        /// The units of the given AOL name within the type, added when new. Returns null when no
        /// factor and offset are known for a new units, which is then left out.
        /// </summary>
        private Units GetOrAddBuildInUnits(UnitType xUType, string sName, bool bUsedInAPlus, bool bIsBaseUnits)
        {
            foreach (Units xUnits in xUType.dicUnits.Values)
            {
                if (xUnits.Name.GetStringValue() == sName)
                {
                    if (bUsedInAPlus)
                        xUnits.UsedInAPlus = true;
                    return xUnits;
                }
            }

            double dFactor, dOffset;
            if (!GetBuildInFactor(xUType.Name.GetStringValue(), sName, out dFactor, out dOffset))
                return null;

            if (m_NextBuildInUID == (int)UnitTypeIDEnum.dimensionless)
                m_NextBuildInUID++;
            int iUID = m_NextBuildInUID++;
            xUType.AddUnits(iUID, sName, xUType.ID, xUType.Name.GetStringValue(), dFactor, dOffset, bIsBaseUnits, false, bUsedInAPlus, "", "", "");
            return xUType.dicUnits[iUID.ToString()];
        }

        /// <summary>
        /// Factor and offset of a built-in units against the base of its type (SI, with kmol for
        /// amounts, Pa for pressure and K for temperature): the value in base units is
        /// value * factor + offset, and an offset of -99999 stands for the ambient pressure (gauge
        /// units). A catalogue's own numbers come first; otherwise the Aspen Plus units name is read
        /// as a product of the parts joined by '-', divided by the parts after each '/'.
        /// </summary>
        private bool GetBuildInFactor(string sTypeName, string sName, out double dFactor, out double dOffset)
        {
            string sType = sTypeName.ToUpper();
            dOffset = 0.0;
            dFactor = 0.0;

            double[] arrFO;
            if (m_dicBuildInFactorOffset.TryGetValue(sType + "|" + sName, out arrFO))
            {
                dFactor = arrFO[0];
                dOffset = arrFO[1];
                return true;
            }

            if (sType == "TEMPERATURE")
            {
                switch (sName)
                {
                    case "K": dFactor = 1.0; return true;
                    case "C": dFactor = 1.0; dOffset = 273.15; return true;
                    case "F": dFactor = 5.0 / 9.0; dOffset = 459.67 * 5.0 / 9.0; return true;
                    case "R": dFactor = 5.0 / 9.0; return true;
                }
                return false;
            }

            if (sType == "HEAD" && m_dicBuildInAtom.TryGetValue(sName, out dFactor) && !sName.Contains("/"))
            {
                // A head given as a height of liquid is that height times the standard gravity.
                dFactor = dFactor * (sName.EndsWith("-head") ? 1.0 : 9.80665);
                return true;
            }

            if (ParseBuildInUnitsName(sName, out dFactor))
                return true;

            // Gauge pressures read against the ambient pressure.
            if (sType.Contains("PRES"))
            {
                foreach (string sSuffix in new string[] { "-gauge", "-g", "g" })
                {
                    if (sName.Length > sSuffix.Length && sName.EndsWith(sSuffix) && ParseBuildInUnitsName(sName.Substring(0, sName.Length - sSuffix.Length), out dFactor))
                    {
                        dOffset = -99999.0;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reads an Aspen Plus units name such as "Btu/hr-sqft-R" as Btu / (hr * ft2 * R): the
        /// part before the first '/' is the numerator, every part after a '/' a denominator, and
        /// '-' joins factors of the same part. "sq"/"cu" or a trailing 2/3 square or cube a part,
        /// "(...)**.5" and "sqrt(...)" take the root.
        /// </summary>
        private static bool ParseBuildInUnitsName(string sName, out double dFactor)
        {
            dFactor = 1.0;
            if (m_dicBuildInAtom.TryGetValue(sName, out dFactor))
                return true;

            // Split on '/' outside parentheses.
            List<string> lstParts = new List<string>();
            int iDepth = 0, iStart = 0;
            for (int i = 0; i < sName.Length; i++)
            {
                if (sName[i] == '(') iDepth++;
                else if (sName[i] == ')') iDepth--;
                else if (sName[i] == '/' && iDepth == 0)
                {
                    lstParts.Add(sName.Substring(iStart, i - iStart));
                    iStart = i + 1;
                }
            }
            lstParts.Add(sName.Substring(iStart));
            if (lstParts.Count == 1 && !sName.Contains("-") && !sName.StartsWith("(") && !sName.StartsWith("sqrt("))
                return ParseBuildInUnitsAtom(sName, out dFactor);

            dFactor = 1.0;
            for (int i = 0; i < lstParts.Count; i++)
            {
                double dPart;
                if (!ParseBuildInUnitsProduct(lstParts[i], out dPart))
                    return false;
                dFactor = (i == 0) ? dPart : dFactor / dPart;
            }
            return true;
        }

        private static bool ParseBuildInUnitsProduct(string sPart, out double dFactor)
        {
            dFactor = 1.0;
            if (m_dicBuildInAtom.TryGetValue(sPart, out dFactor))
                return true;
            if (sPart.EndsWith(")**.5") && sPart.StartsWith("("))
            {
                if (!ParseBuildInUnitsName(sPart.Substring(1, sPart.Length - 6), out dFactor))
                    return false;
                dFactor = Math.Sqrt(dFactor);
                return true;
            }

            dFactor = 1.0;
            foreach (string sAtom in sPart.Split('-'))
            {
                double dAtom;
                if (sAtom.StartsWith("sqrt(") && sAtom.EndsWith(")"))
                {
                    if (!ParseBuildInUnitsName(sAtom.Substring(5, sAtom.Length - 6), out dAtom))
                        return false;
                    dAtom = Math.Sqrt(dAtom);
                }
                else if (!ParseBuildInUnitsAtom(sAtom, out dAtom))
                    return false;
                dFactor *= dAtom;
            }
            return true;
        }

        private static bool ParseBuildInUnitsAtom(string sAtom, out double dFactor)
        {
            if (m_dicBuildInAtom.TryGetValue(sAtom, out dFactor))
                return true;
            int iPower = 1;
            string sBase = sAtom;
            if (sAtom.Length > 2 && sAtom.StartsWith("sq")) { iPower = 2; sBase = sAtom.Substring(2); }
            else if (sAtom.Length > 2 && sAtom.StartsWith("cu")) { iPower = 3; sBase = sAtom.Substring(2); }
            else if (sAtom.Length > 1 && (sAtom.EndsWith("2") || sAtom.EndsWith("3")))
            {
                iPower = sAtom[sAtom.Length - 1] - '0';
                sBase = sAtom.Substring(0, sAtom.Length - 1);
            }
            if (iPower == 1 || !m_dicBuildInAtom.TryGetValue(sBase, out dFactor))
                return false;
            dFactor = Math.Pow(dFactor, iPower);
            return true;
        }

        /// <summary>
        /// The parts of the Aspen Plus units names, in base units (SI, kmol for amounts). In the
        /// names an "M" before a customary unit (Btu, lb, scf, bbl, gal, cuft, cum) is a thousand
        /// and "MM" a million; before an SI unit "M" is mega.
        /// </summary>
        private static readonly Dictionary<string, double> m_dicBuildInAtom = new Dictionary<string, double>
        {
            // dimensionless
            { "*", 1 }, { "Unitless", 1 }, { "1", 1 }, { "fraction", 1 }, { "percent", 0.01 }, { "ppm", 1e-6 },
            { "wt %", 0.01 }, { "mol %", 0.01 }, { "$", 1 },
            // length
            { "m", 1 }, { "meter", 1 }, { "cm", 0.01 }, { "mm", 0.001 }, { "km", 1000 }, { "micron", 1e-6 }, { "mu", 1e-6 },
            { "angstrom", 1e-10 }, { "ft", 0.3048 }, { "Mft", 304.8 }, { "in", 0.0254 }, { "inch", 0.0254 }, { "mile", 1609.344 }, { "mi", 1609.344 },
            { "meter-head", 9.80665 }, { "ft-head", 0.3048 * 9.80665 }, { "inch-head", 0.0254 * 9.80665 },
            // mass
            { "kg", 1 }, { "gm", 0.001 }, { "g", 0.001 }, { "Mgm", 1000 }, { "Ggm", 1e6 }, { "tonne", 1000 }, { "ktonne", 1e6 },
            { "lb", 0.45359237 }, { "lbm", 0.45359237 }, { "Mlb", 453.59237 }, { "MMlb", 453592.37 },
            { "ton", 907.18474 }, { "tons", 907.18474 }, { "MMtons", 907184740 }, { "L-ton", 1016.0469088 }, { "L-tons", 1016.0469088 },
            // time
            { "sec", 1 }, { "s", 1 }, { "min", 60 }, { "hr", 3600 }, { "h", 3600 }, { "day", 86400 }, { "week", 604800 },
            { "month", 2629800 }, { "year", 31557600 },
            // amount (kmol)
            { "kmol", 1 }, { "kgmol", 1 }, { "kgmole", 1 }, { "mol", 0.001 }, { "gmol", 0.001 }, { "gmole", 0.001 },
            { "lbmol", 0.45359237 }, { "lbmole", 0.45359237 },
            { "scf", 0.0011953 }, { "Mscf", 1.1953 }, { "MMscf", 1195.3 },
            { "scfd", 0.0011953 / 86400 }, { "Mscfd", 1.1953 / 86400 }, { "MMscfd", 1195.3 / 86400 },
            { "SCFH", 0.0011953 / 3600 }, { "MSCFH", 1.1953 / 3600 }, { "Mscfh", 1.1953 / 3600 }, { "MMscfh", 1195.3 / 3600 },
            { "ncmh", 1 / 22.414 / 3600 }, { "ncmd", 1 / 22.414 / 86400 },
            // volume
            { "cc", 1e-6 }, { "l", 0.001 }, { "L", 0.001 }, { "ml", 1e-6 }, { "gal", 0.003785411784 }, { "Mgal", 3.785411784 },
            { "MMgal", 3785.411784 }, { "bbl", 0.158987294928 }, { "kbbl", 158.987294928 }, { "Mbbl", 158.987294928 },
            { "MMbbl", 158987.294928 }, { "kcum", 1000 }, { "Mcum", 1000 }, { "Mcuft", 28.316846592 }, { "MMcuft", 28316.846592 },
            { "gpm", 0.003785411784 / 60 },
            // energy
            { "J", 1 }, { "kJ", 1000 }, { "MJ", 1e6 }, { "GJ", 1e9 }, { "cal", 4.1868 }, { "kcal", 4186.8 }, { "Mcal", 4.1868e6 },
            { "Gcal", 4.1868e9 }, { "MMkcal", 4.1868e9 }, { "MMKcal", 4.1868e9 }, { "tcal", 4.184 }, { "Btu", 1055.05585262 },
            { "MBtu", 1055055.85262 }, { "MMBtu", 1055055852.62 }, { "Pcu", 1899.10053472 }, { "MMPcu", 1899100534.72 },
            { "kWhr", 3.6e6 },
            // power
            { "W", 1 }, { "Watt", 1 }, { "kW", 1000 }, { "KW", 1000 }, { "MW", 1e6 }, { "hp", 745.69987158 },
            // force
            { "N", 1 }, { "Newton", 1 }, { "mN", 0.001 }, { "dyne", 1e-5 }, { "dyn", 1e-5 }, { "lbf", 4.4482216152605 }, { "kgf", 9.80665 },
            // pressure; Aspen Plus names ignore case, so "mPa" is MPa ("mPa-gauge" is HYSYS "MPag")
            { "Pa", 1 }, { "pa", 1 }, { "kPa", 1000 }, { "MPa", 1e6 }, { "mPa", 1e6 }, { "bar", 1e5 }, { "mbar", 100 },
            { "atm", 101325 }, { "psi", 6894.75729 }, { "psia", 6894.75729 }, { "torr", 133.322368 }, { "mmHg", 133.322368 },
            { "in-Hg", 3386.38816 }, { "in-water", 249.08891 }, { "in-Water", 249.08891 }, { "in-water-60F", 248.84 },
            { "mm-water", 9.80665 }, { "mm-water-60F", 9.7969 }, { "kg/sqcm", 98066.5 }, { "sqcm/kg", 1 / 98066.5 },
            { "cP", 0.001 }, { "p", 0.1 }, { "cs", 1e-6 },
            // temperature within other units (differences)
            { "K", 1 }, { "k", 1 }, { "C", 1 }, { "R", 5.0 / 9.0 }, { "F", 5.0 / 9.0 },
            // frequency, angle, electrical
            { "Hz", 1 }, { "kHz", 1000 }, { "MHz", 1e6 }, { "rps", 1 }, { "rpm", 1.0 / 60 }, { "rph", 1.0 / 3600 },
            { "rad", 1 }, { "deg", Math.PI / 180 }, { "volt", 1 }, { "mvolt", 0.001 }, { "kvolt", 1000 }, { "amp", 1 }, { "mamp", 0.001 },
            { "debye", 3.33564e-30 }, { "C*m", 1 },
            { "per m3", 1 }, { "per L", 1000 }, { "per cm3", 1e6 },
            // F-factor: (ft/s) times sqrt(lb/cuft), as its HYSYS name ft/(s/sqrt(lb/ft3)) says
            { "ft/s-sqrt(lb/cuft)", 0.3048 * Math.Sqrt(0.45359237 / 0.028316846592) },
        };
    }
}
