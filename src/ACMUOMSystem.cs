/*
 * Builds one process-wide table that maps quantity names, such as "Area", "Pressure" or
 * "HeatRate", to objects listing the unit strings each quantity accepts.
 * InitializeACMPhysicalTypes fills it only while it is empty. For each quantity it creates an
 * ACMPhysicalType, adds ACMUnits in a fixed order, sometimes attaches extra display names, and
 * stores the result under the quantity name. Units come in three forms: a symbol alone, a symbol
 * with a second spelling, or a symbol with a flag, a numeric factor and a trailing number.
 * Failures are not thrown to the caller; the method returns an empty string on success and
 * otherwise the exception text, stack trace and method signature.
 */
using System;
using System.Collections.Generic;

namespace WelraRel
{
    /// <summary>
    /// Has only static members, so the table belongs to the process rather than to an instance, and
    /// nothing needs to be constructed before InitializeACMPhysicalTypes is called.
    /// </summary>
    public class ACMUOMSystem
    {
        /// <summary>
        /// Keyed by the quantity name used in each block below. The field is public and mutable, so
        /// other code can read, add or clear entries. If it is cleared, the next
        /// InitializeACMPhysicalTypes call rebuilds every type; if it holds even one entry, that
        /// call adds nothing.
        /// </summary>
        public static Dictionary<string, ACMPhysicalType> m_dicACMPhysicalType = new Dictionary<string, ACMPhysicalType>();
        /// <summary>
        /// Returns "" when the table was built, or was already non-empty, and a diagnostic text
        /// otherwise, so callers must test the string's length rather than wait for an exception. A
        /// second call after a successful one returns "" without touching the dictionary.
        /// </summary>
        public static string InitializeACMPhysicalTypes()
        {
            // Starts empty so that the length test after the catch block can tell success from
            // failure; only the catch assigns it.
            string strErrorMessage = "";
            // Shared by every block. Each block must assign a fresh ACMPhysicalType before its
            // AddACMUnits calls, or those units would be added to the object stored by the
            // previous block.
            ACMPhysicalType ACMPhysicalTypeTmp;
            // Wraps the whole build so that any exception, including the ArgumentException
            // Dictionary.Add raises for a repeated key, becomes the returned message instead of
            // reaching the caller.
            try
            {
                // Initialisation guard: the body runs only while the table is empty. Entries are
                // added one block at a time, so a failure midway leaves Count above zero. A later
                // call then skips the body, returns "", and the table keeps only the types added
                // before the failure.
                if (m_dicACMPhysicalType.Count == 0)
                {
                    // Holds the key for the current block. Most blocks pass this same string to
                    // the constructor and to Add, so the type's name and its dictionary key come
                    // from one value.
                    string strType;
                    strType = "Area";
                    // The two-argument constructor pairs the key with an uppercase code string,
                    // here "Area" with "AREA". The three-argument form ending in false appears
                    // only in blocks whose units all use the four-argument ACMUnits form.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "AREA");
                    // The two-string ACMUnits form gives a unit symbol and a second spelling, here
                    // "m2" and "sqm"; the one-string form used further down gives a symbol alone.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m2", "sqm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft2", "sqft"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cm2", "sqcm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("in2", "sqin"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mile2", "sqmile"));
                    // Add, unlike the indexer, throws on an existing key, so every strType in this
                    // method must be distinct. A repeated key would stop the build at that point
                    // through the catch below.
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MolarDensity";
                    // MolarDensity and MolarConcentration further down list the same five unit
                    // strings in the same order but use different keys and codes, so an edit to
                    // one list does not carry over to the other.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MOLE-DENSITY");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kmol/m3", "kmol/cum"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lbmol/ft3", "lbmol/cuft"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mol/cm3", "mol/cc"));
                    // One-string form: "lbmol/gal" and "mol/l" have no second spelling.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lbmol/gal"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mol/l"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MassDensity";
                    // MassDensity has the same four unit strings as MassConcentration; each block
                    // builds its own ACMUnits objects, so they share no instances.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MASS-DENSITY");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kg/m3", "kg/cum"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lb/ft3", "lb/cuft"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("gm/cc"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lb/gal"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "ThermalConductivity";
                    // Second spellings here put hyphens between the parts of the denominator, as
                    // in "Btu/hr-ft-F" for "Btu/h/ft/F". The strings are stored as typed,
                    // including their letter case.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "THERMAL-COND");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("W/m/K", "Watt/m-k"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Btu/h/ft/F", "Btu/hr-ft-F"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kcal/h/m/K", "kcal/hr-m-K"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Btu In/h/ft2/R", "Btu-in/hr-sqft-R"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cal cm/s/cm2/K", "cal-cm/sec-sqcm-K"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("KW/m/K", "KW/m-K"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MassHeatCapacity";
                    // Mass-based counterpart of MolarHeatCapacity below; the two blocks share no
                    // unit strings, since one divides by mass and the other by moles.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MASS-HEAT-CA");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kJ/Kg/K", "kJ/kg-K"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Btu/lb/R", "Btu/lb-R"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cal/gm/K", "cal/gm-K"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kcal/gm/K", "kcal/gm-K"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("pcu/lb/K", "Pcu/lb-K"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("J/kg/K", "J/kg-K"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MolarHeatCapacity";
                    // Its first four units, kJ/kmol/K through cal/mol/K, appear again in the same
                    // order in MolarEntropy, which stops before the kcal, Tcal and PCU entries.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MOLE-HEAT-CA");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kJ/kmol/K", "kJ/kmol-K"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Btu/lbmol/R", "Btu/lbmol-R"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("J/kmol/K", "J/kmol-K"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cal/mol/K", "cal/mol-K"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kcal/mol/K", "kcal/mol-K"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Tcal/mol/K", "tcal/mol-K"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("PCU/lbmol/K", "Pcu/lbmol-K"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "EffectiveHeatCapacity";
                    // First block built with the three-argument constructor and false. Its code
                    // string equals the key, and every unit gives a flag and factor explicitly. In
                    // each such block in this method, the first unit has the flag true and factor
                    // 1.0, and the file's own comments treat it as the reference for the other
                    // factors.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "EffectiveHeatCapacity", false);
                    // Reference unit: kJ/m/K with factor 1.0; the last argument is 0.0 here, as in
                    // every four-argument unit in this method.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kJ/m/K", true, 1.0, 0.0));
                    // 6.2311 is close to 1.055056 kJ per Btu divided by 0.3048 m per ft and
                    // multiplied by 1.8 K per R, which gives about 6.2307.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Btu/ft/R", false, 6.2311, 0.0));
                    // 0.0041868 is the 4.1868 of the kcal line below divided by 1000, since a cal
                    // is one thousandth of a kcal.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cal/m/K", false, 0.0041868, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kcal/m/K", false, 4.1868, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("pcu/ft/K", false, 1.8991, 0.0));
                    // J/m/K is one thousandth of the kJ/m/K reference.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("J/m/K", false, 0.001, 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MolarEntropy";
                    // Repeats four units of MolarHeatCapacity under a separate key and code, each
                    // as a new ACMUnits object.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MOLE-ENTROPY");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kJ/kmol/K", "kJ/kmol-K"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Btu/lbmol/R", "Btu/lbmol-R"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("J/kmol/K", "J/kmol-K"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cal/mol/K", "cal/mol-K"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "Diffusivity";
                    // Area-per-time units; the second spellings follow the Area block, with "sqcm"
                    // and "sqft" in place of cm2 and ft2.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "DIFFUSIVITY");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cm2/s", "sqcm/sec"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft2/hr", "sqft/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m2/s", "sqm/sec"));
                    // "cs" is added with the one-string form and no second spelling.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cs"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "HeatFlow";
                    // Unlike ThermalConductivity, most units here use the one-string form. The
                    // strings keep differing case, such as "MMkcal/hr" beside "MMKcal/day", and
                    // lookups that compare strings exactly will treat them as written.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "ENTHALPY-FLO");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("GJ/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MMBtu/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("W", "Watt"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Btu/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cal/s", "cal/sec"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("J/s", "J/sec"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kcal/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MMkcal/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MMKcal/day"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MMBtu/day"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("PCU/hr", "Pcu/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MMPCU/hr", "MMPcu/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kJ/s", "kJ/sec"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kW"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MW"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MJ/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Mcal/hr"));
                    // Attaches an extra name to this same HeatFlow object rather than creating a
                    // key; the dictionary still holds the object only under "HeatFlow".
                    ACMPhysicalTypeTmp.AddACMDisplayName("HeatFlowSmall");
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MassEnthalpy";
                    // Energy-per-mass units. "kJ/kg", "J/kg" and "MJ/kg" also appear under Head,
                    // as separate objects.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MASS-ENTHALP");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MJ/kg"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MBtu/lb"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("J/kg"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kJ/kg"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Btu/lb"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cal/gm"));
                    // 1.0E+6 matches J/kg: 1 GJ/tonne is 1e9 J over 1000 kg, which is 1e6 J/kg. It
                    // is the only unit in this block with an explicit factor.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("GJ/tonne", false, 1.0E+6, 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MolarEnthalpy";
                    // Molar counterpart of MassEnthalpy with eight units, all in the one-string
                    // form.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MOLE-ENTHALP");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("GJ/kmol"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MBtu/lbmol"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("J/kmol"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kJ/kmol"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Btu/lbmol"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cal/mol"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kcal/mol"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MMBtu/lbmol"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MassFlow";
                    // Fourteen mass-rate units. Only the per-second ones carry a "sec" second
                    // spelling.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MASS-FLOW");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kg/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lb/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kg/s", "kg/sec"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lb/s", "lb/sec"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Mlb/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("tons/day"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("gm/s", "gm/sec"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("tonne/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lb/day"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kg/day"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("tons/year"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("tons/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("tonne/day"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("tonne/year"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MoleFlow";
                    // Molar rates, followed by volume-based rates in SCFH, MSCFH and Nm3 units.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MOLE-FLOW");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kmol/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lbmol/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kmol/s", "kmol/sec"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mol/s", "mol/sec"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lbmol/s", "lbmol/sec"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lbmol/day"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kmol/day"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mol/min"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("SCFH"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MSCFH"));
                    // The Nm3/s factor is exactly 60 times the Nm3/min factor on the next line
                    // (0.0446150361858575 / 60 = 0.000743583936430958), so a change to one needs
                    // the matching change to the other.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Nm3/s", false, 0.0446150361858575, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Nm3/min", false, 0.000743583936430958, 0.0));
                    // The hourly and daily Nm3 units use the two-string form with "ncmh" and
                    // "ncmd" instead of an explicit factor.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Nm3/hr", "ncmh"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Nm3/day", "ncmd"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "VolumetricFlow";
                    // Twenty volume-rate units. VolFlowPerRPM below repeats them with "/rpm"
                    // appended, but it writes BBL in capitals, uses ft3/sec, and lists m3/year
                    // before m3/day.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "VOLUME-FLOW");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m3/hr", "cum/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft3/hr", "cuft/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m3/s", "cum/sec"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("l/min"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("gal/min"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("gal/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("bbl/day"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft3/min", "cuft/min"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("bbl/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft3/s", "cuft/sec"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m3/day", "cum/day"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m3/year", "cum/year"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("l/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kBBL/day", "kbbl/day"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MMft3/hr", "MMcuft/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MMft3/day", "MMcuft/day"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Mft3/day", "Mcuft/day"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("l/s", "l/sec"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("l/day"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m3/min", "cum/min"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "ELEC-PRICE";
                    // The only two-argument block whose key and code string are the same text.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "ELEC-PRICE");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("$/J"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("$/kWhr"));
                    // 2.77777777777778E-10 is 1 / 3.6e9, and 3.6e9 is the number of joules in one
                    // megawatt hour, so this is the price per joule that one $/MWhr stands for,
                    // matching the first unit.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("$/MWhr", false, 2.77777777777778E-10, 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "VolFlowPerRPM";
                    // Rate-per-speed counterpart of VolumetricFlow; keep the two lists in step
                    // when adding a flow unit.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "VFLOW-RPM");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m3/hr/rpm", "cum/hr/rpm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft3/hr/rpm", "cuft/hr/rpm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m3/s/rpm", "cum/sec/rpm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("l/min/rpm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("gal/min/rpm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("gal/hr/rpm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("BBL/day/rpm", "bbl/day/rpm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft3/min/rpm", "cuft/min/rpm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("BBL/hr/rpm", "bbl/hr/rpm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft3/sec/rpm", "cuft/sec/rpm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m3/year/rpm", "cum/year/rpm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m3/day/rpm", "cum/day/rpm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("l/hr/rpm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kBBL/day/rpm", "kbbl/day/rpm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MMft3/hr/rpm", "MMcuft/hr/rpm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MMft3/day/rpm", "MMcuft/day/rpm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Mft3/day/rpm", "Mcuft/day/rpm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("l/s/rpm", "l/sec/rpm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("l/day/rpm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m3/min/rpm", "cum/min/rpm"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "Head";
                    // Mixes energy-per-mass units with pure length units such as ft and m. "m"
                    // with "meter" and "ft" also appear under Length, and "kJ/kg" under
                    // MassEnthalpy, each as its own object.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "HEAD");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kJ/kg"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Mft lbf/lb", "Mft-lbf/lb"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("J/kg"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft lbf/lb", "ft-lbf/lb"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m kgf/kg", "m-kgf/kg"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m2/s2", "sqm/sqsec"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("in", "inch"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m", "meter"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft head", "ft-head"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("meter head", "meter-head"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("inch head", "inch-head"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MJ/kg"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Mft"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("km kgf/kg", "km-kgf/kg"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "HeatOfReaction";
                    // Heat per volume per time, stored under the code "HEAT-RATE-V". Every unit
                    // has a hyphenated second spelling.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "HEAT-RATE-V");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("GJ/m3/hr", "GJ/hr-cum"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MMBtu/ft3/hr", "MMBtu/hr-cuft"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Btu/ft3/hr", "Btu/hr-cuft"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("J/m3/hr", "J/hr-cum"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cal/cc/s", "cal/sec-cum"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("W/m3", "Watt/cum"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "HeatFlux";
                    // HeatFlux, HeatFluxLinear and HeatTransferCoeff pass the key as a literal
                    // instead of strType. Renaming one of these keys therefore means changing both
                    // strings so that they stay equal.
                    ACMPhysicalTypeTmp = new ACMPhysicalType("HeatFlux", "FLUX-HEAT-AR");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kW/m2", "kW/sqm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MMBtu/hr/ft2", "MMBtu/hr-sqft"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Btu/hr/ft2", "Btu/hr-sqft"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("W/m2", "Watt/sqm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cal/hr/cm2", "cal/hr-sqcm"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "HeatFluxLinear";
                    ACMPhysicalTypeTmp = new ACMPhysicalType("HeatFluxLinear", "HEAT-FLUX");
                    // Per-length counterpart of HeatFlux; five of its six units have a second
                    // spelling.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("W/m", "Watt/m"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MMBtu/hr/ft", "MMBtu/hr-ft"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Btu/hr/ft", "Btu/hr-ft"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kW/m"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cal/hr/cm", "cal/hr-cm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cal/s/m", "cal/sec-m"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "HeatTransferCoeff";
                    ACMPhysicalTypeTmp = new ACMPhysicalType("HeatTransferCoeff", "HEAT-TRANS-C");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kW/m2/K", "KW/sqm-K"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MBtu/hr/ft2/R", false, 0.001, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("W/m2/K", "Watt/sqm-K"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Btu/hr/ft2/R", "Btu/hr-sqft-R"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cal/s/cm2/K", "cal/sec-sqcm-K"));
                    // 4.1868 is the number of joules in one calorie, so 1 cal/s/m2/K equals 4.1868
                    // W/m2/K.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cal/s/m2/K", false, 4.1868, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kcal/hr/m2/K", "kcal/hr-sqm-K"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("pcu/hr/ft2/K", "Pcu/hr-sqft-K"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("J/s/m2/K", "J/sec-sqm-K"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kJ/s/m2/K", "kJ/sec-sqm-K"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MMBtu/hr/ft2/R", "MMBtu/hr-sqft-R"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "HTCoeffArea";
                    // Passes strType twice, so the key and code string match. The next line sets
                    // kW/K as the reference with factor 1.0.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, strType, false);
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kW/K", true, 1.0, 0.0));
                    // 0.527527926 is 1000 times the Btu/hr/R factor below, because 1 MBtu is
                    // 1000 Btu.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MBtu/hr/R", false, 0.527527926, 0.0));
                    // W/K and J/s/K are each one thousandth of kW/K; kJ/s/K below equals it
                    // exactly and so takes 1.0.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("W/K", false, 0.001, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("J/s/K", false, 0.001, 0.0));
                    // 0.000527527926 is about 0.000293071 kW per Btu/hr times 1.8 K per R.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Btu/hr/R", false, 0.000527527926, 0.0));
                    // 0.0041868 is the kcal/s/K factor below divided by 1000, with both measured
                    // against kW/K = 1.0.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cal/s/K", false, 0.0041868, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kJ/s/K", false, 1.0, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kcal/s/K", false, 4.1868, 0.0));
                    // 0.0011629833 is 4.1868 / 3600: one kcal per hour per K, expressed as kJ per
                    // second per K.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kcal/hr/K", false, 0.0011629833, 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "Energy";
                    // Eleven energy units; only kBtu at the end gives a numeric factor.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "ENERGY");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("GJ"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MMBtu"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("J"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Btu"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cal"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kcal"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MMkcal"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kWhr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft lbf", "ft-lbf"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kJ"));
                    // 1.055055853 is the number of kilojoules in one Btu, which is also the number
                    // of megajoules in one kBtu; the HeatRate block uses the same leading digits.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kBtu", false, 1.055055853, 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "Mass";
                    // Six mass units, all in the one-string form.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MASS");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kg"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lb"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("gm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ton"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Mlb"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("tonne"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "Moles";
                    // Only two units: kmol and lbmol.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MOLES");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kmol"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lbmol"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "Length";
                    // Eight length units; only m has a second spelling.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "LENGTH");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m", "meter"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("in"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("micron"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mile"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("km"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "LengthShort";
                    // Lists the same eight symbols as Length in a slightly different order and
                    // with no second spellings. Six carry explicit factors, each the length of one
                    // unit in metres, while m and mm use the one-string form.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MMLENGTH");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m"));
                    // 0.3048 m per foot; the next two lines give 0.0254 m per inch and 0.01 m per
                    // centimetre.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft", false, 0.3048, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("in", false, 0.0254, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cm", false, 0.01, 0.0));
                    // One micron is 1e-6 m, written here as 0.000001.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("micron", false, 0.000001, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mm"));
                    // 1609.344 m per mile; km on the next line is 1000 m.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mile", false, 1609.344, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("km", false, 1000.0, 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MoleFraction";
                    // Built with the two-argument constructor, yet its first unit uses the
                    // four-argument form with the flag true and factor 1.0. lbmol/lbmol also takes
                    // 1.0, because a ratio of moles to moles has the same value in either system.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MOLCONC");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kmol/kmol", true, 1.0, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lbmol/lbmol", false, 1.0, 0.0));
                    // The percent unit uses the two-string form, "mole %" with "mol %".
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mole %", "mol %"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MassFraction";
                    // Unlike MoleFraction, neither explicit unit here has the flag true. Both
                    // carry 1.0, because kg/kg and lb/lb are the same ratio.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MASSCONC");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kg/kg", false, 1.0, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lb/lb", false, 1.0, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("weight %", "wt %"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "VolFraction";
                    // Two ratio units, both with factor 1.0 and the flag false; there is no
                    // percent entry.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "VOLCONC");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m3/m3", false, 1.0, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft3/ft3", false, 1.0, 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MolarWeight";
                    // Three molar-mass units; "gm/mol" has the second spelling "g/mol".
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MOLE-WEIGHT");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kg/kmol"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lb/lbmol"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("gm/mol", "g/mol"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MomentOfInertia";
                    // Each unit symbol has a space between mass and area, and each second spelling
                    // joins them with a hyphen, as in "kg m2" and "kg-sqm".
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MOM-INERTIA");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kg m2", "kg-sqm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lb ft2", "lb-sqft"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("gm cm2", "gm-sqcm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lb in2", "lb-sqin"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "Power";
                    // Shares kW, W, Btu/hr, cal/s and MW with HeatFlow; ElectricPower below keeps
                    // only kW, W and MW.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "POWER");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kW"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("hp"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("W", "Watt"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Btu/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cal/s", "cal/sec"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft lbf/s", "ft-lbf/sec"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MW"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "ElectricPower";
                    // Three units, all also present in Power.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "ELEC-POWER");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kW"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("W", "Watt"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MW"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "Pressure";
                    // Its first twelve units match PressureDifference in order. It ends with four
                    // symbols ending in g (psig, atmg, barg, kg/cm2g) that PressureDifference does
                    // not list.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "PRESSURE");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("bar"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("psi"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("N/m2", "N/sqm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("atm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lbf/ft2", "lbf/sqft"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("torr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("in water", "in-water"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kg/cm2", "kg/sqcm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mmHg"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kPa"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mm water", "mm-water"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mbar"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("psig"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("atmg"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("barg"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kg/cm2g", "kg/sqcmg"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "PressureDifference";
                    // Shares Pressure's first twelve units and adds "in H20" instead of the four
                    // g-suffixed symbols.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "PDROP");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("bar"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("psi"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("N/m2", "N/sqm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("atm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lbf/ft2", "lbf/sqft"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("torr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("in water", "in-water"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kg/cm2", "kg/sqcm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mmHg"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kPa"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mm water", "mm-water"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mbar"));
                    // 249.0889 is the pressure in N/m2 of one inch of water column. "in H20" is a
                    // separate symbol from "in water" above and the only explicit factor in this
                    // block.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("in H20", false, 249.0889, 0.0));
                    // A display name attached to the PressureDifference object; it does not become
                    // a dictionary key.
                    ACMPhysicalTypeTmp.AddACMDisplayName("PressureDiffSmall");
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MolarReactionRate";
                    // Molar reaction rates per volume; MassReactionRate below is the mass-based
                    // set with explicit factors.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MOLE-RXN-RAT");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kmol/hr/m3", "kmol/cum-hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lbmol/hr/ft3", "lbmol/cuft-hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kmol/s/m3", "kmol/cum-s"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mol/s/cm3", "mol/cc-s"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MassReactionRate";
                    // Reference kg/hr/m3 with factor 1.0. The other factors give each unit's value
                    // in kg/hr/m3.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, strType, false);
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kg/hr/m3", true, 1.0, 0.0));
                    // 16.018463 is the number of kg/m3 in one lb/ft3.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lb/hr/ft3", false, 16.018463, 0.0));
                    // 3600 because an hour has 3600 s. gm/s/cm3 adds a further 1000 (1e-3 kg over
                    // 1e-6 m3), giving 3600000.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kg/s/m3", false, 3600.0, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("gm/s/cm3", false, 3600000.0, 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MolarVolume";
                    // Three molar-volume units, with "cc/mol" in the one-string form.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MOLE-VOLUME");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m3/kmol", "cum/kmol"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft3/lbmol", "cuft/lbmol"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cc/mol"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "Temperature";
                    // C, F, K and R are added in the one-string form. TemperatureDifference below
                    // lists the same four symbols but starts with K.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "TEMPERATURE");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("C"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("F"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("K"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("R"));
                    // Extra name for this Temperature object; the key stays "Temperature".
                    ACMPhysicalTypeTmp.AddACMDisplayName("AbsoluteTemperature");
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "TemperatureDifference";
                    // Same four symbols as Temperature, stored under its own key and the code
                    // "DELTA-T".
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "DELTA-T");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("K"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("C"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("F"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("R"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "TemperatureRate";
                    // Reference K/hr. The factors give each unit's rate in K/hr.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, strType, false);
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("K/hr", true, 1.0, 0.0));
                    // 60 minutes and 3600 seconds per hour give the K/min and K/s factors.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("K/min", false, 60.0, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("K/s", false, 3600.0, 0.0));
                    // 0.55555556 is 5/9, because a rankine step is 5/9 of a kelvin step. R/min and
                    // R/s scale that by 60 and 3600, giving 33.333333 and 2000.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("R/hr", false, (0.55555556), 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("R/min", false, (33.333333), 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("R/s", false, (2000.0), 0.0));
                    // C/hr and F/hr reuse the K/hr and R/hr factors, since a Celsius step equals a
                    // kelvin step and a Fahrenheit step equals a rankine step.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("C/hr", false, (1.0), 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("F/hr", false, (0.55555556), 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "Velocity";
                    // Nine speed units; "m/hr" and "cm/hr" have the short second spellings "m/h"
                    // and "cm/h".
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "VELOCITY");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m/s", "m/sec"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft/s", "ft/sec"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mile/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("km/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cm/s"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mm/s"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m/hr", "m/h"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cm/hr", "cm/h"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mm/hr"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "Volume";
                    // Seven volume units; m3, ft3 and in3 have the "cu" second spellings.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "VOLUME");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m3", "cum"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft3", "cuft"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("l"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("in3", "cuin"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("gal"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("bbl"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cc"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MassSecondMoment";
                    // All three units carry 1.0 against kmol/kg, because lbmol/lb and mol/gm give
                    // the same ratio of amount to mass.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, strType, false);
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kmol/kg", true, 1.0, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lbmol/lb", false, 1.0, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mol/gm", false, 1.0, 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MolesPerMass";
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MOLESPERMASS");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mol/kg", "gmol/kg"));
                    // mlbmol/lb is one thousandth of lbmol/lb and the only unit in this block with
                    // an explicit factor.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mlbmol/lb", false, 0.001, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lbmol/lb"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kmol/kg", "kgmol/kg"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mol/gm", "gmol/g"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MassThirdMoment";
                    // Reference Mmol/kg with factor 1.0. Mlbmol/lb matches it at 1.0.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, strType, false);
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Mmol/kg", true, 1.0, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Mlbmol/lb", false, 1.0, 0.0));
                    // lbmol/lb, kmol/kg and mol/gm are each one thousandth of the Mmol/kg
                    // reference, so all three take 0.001.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lbmol/lb", false, 0.001, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kmol/kg", false, 0.001, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mol/gm", false, 0.001, 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "PressureDropCoeff";
                    // Units with fractional powers. m1.5 kg0.5/hr/bar0.5 is the reference at 1.0,
                    // and the other factors are stored as given.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, strType, false);
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m1.5 kg0.5/hr/bar0.5", true, 1.0, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft1.5 lb0.5/hr/psi0.5", false, 0.431614, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cm1.5 gm0.5/s/atm0.5", false, 0.113095, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m2.5 kg0.5/s/N0.5", false, 1138420.0, 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "PressureDropCoeff2";
                    // Reference bar hr2/kg/m3 with factor 1.0; the remaining factors are stored as
                    // given.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, strType, false);
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("bar hr2/kg/m3", true, 1.0, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("psi hr2/lb/ft3", false, 5.585520039, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("atm s2/gm/cm3", false, 78.18287036, 0.0));
                    // The atm line's 78.18287036 is this line's 77.16049382 times about 1.01325,
                    // the number of bar in one atm.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("bar s2/gm/cm3", false, 77.16049382, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("N s2/kg/m5", false, 7.7160493E-13, 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MassSpecificVolume";
                    // Volume per mass, the inverse of the MassDensity units, with "cc/g" as the
                    // second spelling of cm3/gm.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MASS-VOLUME");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m3/kg", "cum/kg"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft3/lb", "cuft/lb"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cm3/gm", "cc/g"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MassSpecificFlow";
                    // Mass flow per area. MassFlux below has the same four symbols in a different
                    // order and a different second-spelling style.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MASSFL-AREA");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kg/hr/m2", "kg/hr-sqm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lb/hr/ft2", "lb/hr-sqft"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kg/s/m2", "kg/sec-sqm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lb/s/ft2", "lb/sec-sqft"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MassFlux";
                    // Its second spellings put the area first, as in "kg/sqm-s" instead of
                    // MassSpecificFlow's "kg/sec-sqm".
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MASS-FLUX");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kg/s/m2", "kg/sqm-s"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lb/s/ft2", "lb/sqft-s"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kg/hr/m2", "kg/sqm-hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lb/hr/ft2", "lb/sqft-hr"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "Angle";
                    // Two angle units, both in the one-string form.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "ANGLE");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("rad"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("deg"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "PowerSteamRate";
                    // Reference MW/tonne/hr with factor 1.0. SteamRate below uses the inverse
                    // units, and its hp factor multiplied by this block's hp factor (0.608277389 ×
                    // 1.643986803) comes to about 1.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, strType, false);
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("MW/tonne/hr", true, 1.0, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("hp/lb/hr", false, 1.643986803, 0.0));
                    // hp/Mlb/hr is hp/lb/hr divided by 1000.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("hp/Mlb/hr", false, 0.001643986803, 0.0));
                    // A watt is 1e-6 MW and 1 kg/s is 3.6 tonne/hr, so 1e-6 / 3.6 gives
                    // 2.7777777778E-07.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("W/kg/s", false, 2.7777777778E-07, 0.0));
                    // kw/tonne/hr is one thousandth of the MW/tonne/hr reference.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kw/tonne/hr", false, 0.001, 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "SteamRate";
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, strType, false);
                    // Reference tonne/hr/MW with factor 1.0.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("tonne/hr/MW", true, 1.0, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lb/hr/hp", false, 0.608277389, 0.0));
                    // Mlb/hr/hp is 1000 times lb/hr/hp.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Mlb/hr/hp", false, 608.277389, 0.0));
                    // 1 kg/s is 3.6 tonne/hr and a W is 1e-6 MW, so 3.6 / 1e-6 gives 3.6e6.
                    // tonne/hr/kw is 1000 because a kW is a thousandth of a MW.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kg/s/W", false, 3.6E+06, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("tonne/hr/kw", false, 1000.0, 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "HeatRate";
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, strType, false);
                    // Reference kJ/kW/hr with factor 1.0.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kJ/kW/hr", true, 1.0, 0.0));
                    // 1.05505585262 is the number of kJ in one Btu, so one Btu/kW/hr has that
                    // value in kJ/kW/hr.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Btu/kW/hr", false, 1.05505585262, 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MolarFlux";
                    // Molar flow per area; the second spellings put the area first, as MassFlux
                    // does.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "FLUX-MOLE");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kmol/s/m2", "kmol/sqm-s"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lbmol/s/ft2", "lbmol/sqft-s"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lbmol/hr/ft2", "lbmol/sqft-hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kmol/hr/m2", "kmol/sqm-hr"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "Momentum";
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, strType, false);
                    // Reference tonne m/s with factor 1.0.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("tonne m/s", true, 1.0, 0.0));
                    // 0.2765099 is stored as given. lb ft/s below is 0.000138255, about this
                    // value divided by 2000.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ton ft/s", false, 0.2765099, 0.0));
                    // kg m/s is one thousandth of tonne m/s.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kg m/s", false, 0.001, 0.0));
                    // 0.000138255 is 0.45359237 kg per lb times 0.3048 m per ft, divided by 1000
                    // to express it in tonne m/s.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lb ft/s", false, 0.000138255, 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "Force";
                    // N and kg m/s2 use the two-string form, and only lb ft/s2 carries a factor.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "FORCE");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("N", "Newton"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kg m/s2", "kg-m/s2"));
                    // 0.138254952 is about 0.45359237 kg per lb times 0.3048 m per ft, the newtons
                    // in one lb ft/s2.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lb ft/s2", false, 0.138254952, 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "VolumetricFlux";
                    // Volume flow per area, stored under the code "FLUX".
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "FLUX");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m3/s/m2", "cum/sqm-sec"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m3/hr/m2", "cum/sqm-hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft3/s/ft2", "cuft/sqft-sec"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft3/hr/ft2", "cuft/sqft-hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("l/min/m2", "l/sqm-min"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "Percent";
                    // Stores "%" and "Fraction" under the code "CONTENTS", each with a lower-case
                    // second spelling.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "CONTENTS");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("%", "percent"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Fraction", "fraction"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "AngularVelocity";
                    // Stored under the code "FREQUENCY", with rad/s, deg/s, rpm and Hz.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "FREQUENCY");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("rad/s", "rad/sec"));
                    // 0.002777778 is 1/360; deg/s is the only explicit factor in this block.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("deg/s", false, 0.002777778, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("rpm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("Hz"));
                    // Extra name attached to this AngularVelocity object, not a separate key.
                    ACMPhysicalTypeTmp.AddACMDisplayName("AngularVelocityRPM");
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "SurfaceTension";
                    // Four units in the one-string form. HookesConstant below reuses N/m and
                    // lbf/ft but gives factors.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "SURFACE-TENS");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("N/m"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lbf/ft"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("dyne/cm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mN/m"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "HookesConstant";
                    // Reference N/m with factor 1.0.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, strType, false);
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("N/m", true, 1.0, 0.0));
                    // 14.5939029372 is the number of N/m in one lbf/ft.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lbf/ft", false, 14.5939029372, 0.0));
                    // 0.000010 because one dyne is 1e-5 N.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("dyne/m", false, 0.000010, 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "Time";
                    // Three time units, with s also spelled "sec".
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "TIME");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("min"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("s", "sec"));
                    // Two display names are attached to the one Time object; neither becomes a
                    // dictionary key.
                    ACMPhysicalTypeTmp.AddACMDisplayName("TimeMin");
                    ACMPhysicalTypeTmp.AddACMDisplayName("TimeSec");
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "Viscosity";
                    // Four viscosity units; the symbols with spaces have hyphenated second
                    // spellings.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "VISCOSITY");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cP"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("N s/m2", "N-sec/sqm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lb/ft/hr", "lb/ft-hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mN s/m2", "mN-sec/sqm"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "ElectricalCurrent";
                    // Two current units, each with a lower-case word as its second spelling.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "CURRENT");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("A", "amp"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mA", "mamp"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "ElectricalVoltage";
                    // Three voltage units, each with a word form as its second spelling.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "VOLTAGE");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("V", "volt"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mV", "mvolt"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kV", "kvolt"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "SpecificSurfaceVol";
                    // Area per volume, with the "sq" and "cu" second spellings used in earlier
                    // blocks.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "SPECIFICAREA");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m2/m3", "sqm/cum"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft2/ft3", "sqft/cuft"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "SpecificSurfaceMass";
                    // Reference m2/kg with factor 1.0.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, strType, false);
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m2/kg", true, 1.0, 0.0));
                    // 0.20482 is stored as given, and m2/g is 1000 times the m2/kg reference.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft2/lb", false, 0.20482, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m2/g", false, 1000.0, 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "InverseLength";
                    // Five reciprocal-length units in the one-string form. PackingFactor below
                    // uses two of these symbols under its own code.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "INVERSE-LENG");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/m"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/ft"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/cm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/in"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/mm"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "InverseVolume";
                    // Reciprocal volumes. Some second spellings use the word "per", as in "per
                    // m3".
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "PERVOLUME");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/m3", "per m3"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/ft3"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/l", "per L"));
                    // 61023.744 is the number of cubic inches in one cubic metre.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/in3", false, 61023.744, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/gal"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/bbl"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/cc", "per cm3"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "InverseArea";
                    // Reciprocal areas; only 1/in2 gives a factor.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "INVERSE-AREA");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/m2", "1/sqm"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/ft2", "1/sqft"));
                    // 1549.965 is close to the number of square inches in one square metre.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/in2", false, 1549.965, 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "PackingFactor";
                    // Only 1/m and 1/ft, stored under the code "PACK-FACTOR".
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "PACK-FACTOR");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/m"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/ft"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "InverseMoles";
                    // Reciprocal amounts. The second spellings use "kgmole", "lbmole" and "gmole".
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "PERMOLE");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/kmol", "1/kgmole"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/lbmol", "1/lbmole"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/mol", "1/gmole"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MolarRateConstant";
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, strType, false);
                    // Reference m3/kmol/hr with factor 1.0.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m3/kmol/hr", true, 1.0, 0.0));
                    // Reference m3/kmol/hr. 1 m3/kmol/s = 3600 of the reference, and 1 cm3/mol/s =
                    // 3.6, because cm3/mol equals one thousandth of m3/kmol.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft3/lbmol/hr", false, 0.06242796, 0.0));
                    // 28.316846 is 0.028316846 m3 per ft3 over the 0.001 kmol in one mol. The
                    // ft3/lbmol/hr factor above divides the same 0.028316846 by 0.45359237 kmol
                    // per lbmol.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("ft3/mol/hr", false, 28.316846, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m3/kmol/s", false, 3600.0, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("cm3/mol/s", false, 3.6, 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "InverseTime";
                    // Three reciprocal-time units; only 1/s has a second spelling.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "INVERSE-TIME");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/hr"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/min"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("1/s", "1/sec"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "ScaleResistance";
                    // Inverse of HeatTransferCoeff, stored under the code "INVERSE-HT-C".
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "INVERSE-HT-C");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m2 K/kW", "sqm-K/kW"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("hr ft2 R/MBtu", "hr-sqft-R/MBtu"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("m2 K/W", "sqm-K/Watt"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("hr ft2 R/Btu", "hr-sqft-R/Btu"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("s cm2 K/cal", "sec-sqcm-K/cal"));
                    // 0.2388459 is 1/4.1868, the reciprocal of the number of joules in a calorie.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("s m2 K/cal", false, 0.2388459, 0.0));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("hr m2 K/kcal", "hr-sqm-K/kcal"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("hr ft2 K/pcu", "hr-sqft-K/Pcu"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("s m2 K/J", "sec-sqm-K/J"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("s m2 K/kJ", "sec-sqm-K/kJ"));
                    // 1.7611018368E-07 is one millionth of about 0.17611, the m2 K/W value of one
                    // hr ft2 R/Btu.
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("hr ft2 R/MMBtu", false, 1.7611018368E-07, 0.0));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MolarConcentration";
                    // Same five unit strings and order as MolarDensity, under the code
                    // "MOLE-CONC".
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MOLE-CONC");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kmol/m3", "kmol/cum"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lbmol/ft3", "lbmol/cuft"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mol/cm3", "mol/cc"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lbmol/gal"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("mol/l"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);

                    strType = "MassConcentration";
                    // Last block. Same four unit strings as MassDensity, under the code
                    // "MASS-CONC". Once it is added, every key has been stored and the guard body
                    // ends.
                    ACMPhysicalTypeTmp = new ACMPhysicalType(strType, "MASS-CONC");
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("kg/m3", "kg/cum"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lb/ft3", "lb/cuft"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("gm/cc"));
                    ACMPhysicalTypeTmp.AddACMUnits(new ACMUnits("lb/gal"));
                    m_dicACMPhysicalType.Add(strType, ACMPhysicalTypeTmp);
                }
            }
            catch (Exception ex)
            {
                // Joins message and stack trace with CRLF. The exception is not rethrown, so the
                // caller sees only this text.
                strErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Only the catch makes the message non-empty, so the routine suffix is added only on
            // failure.
            if (strErrorMessage.Length > 0)
            {
                // ReflectedType.Name gives the class name and MethodBase.ToString gives the method
                // signature with its return type, so the suffix reads "Routine=ACMUOMSystem."
                // followed by that signature.
                strErrorMessage = strErrorMessage + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            // Empty when the table was built now or was already filled; otherwise the full
            // diagnostic text.
            return strErrorMessage;
        }
    }
}
