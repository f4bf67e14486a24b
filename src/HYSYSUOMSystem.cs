/*
 * Builds a shared lookup, filled once per process, from short group keys such as "PRESS" or
 * "MASSFLOW" to HYSYSPhysicalType objects, each holding HYSYSUnits entries.
 * InitializeHYSYSPhysicalTypes runs straight down a long list of blocks. Each block creates one
 * group, appends its units and any extra names in order, then stores the group in the public
 * static dictionary under its key. The method returns an empty string on success and an error text
 * otherwise, and a later call returns at once while the dictionary holds any entry. Callers must
 * run it before reading m_dicHYSYSPhysicalType, which starts out empty.
 */
using System;
using System.Collections.Generic;

namespace WelraRel
{
    /// <summary>
    /// Only static members are declared, so the group table is one object per application domain,
    /// shared by every caller and kept for as long as that domain lives. Nothing here needs an
    /// instance of the class.
    /// </summary>
    public class HYSYSUOMSystem
    {
        #region "Methods"

        /// <summary>
        /// Initialize the HYSYS Units system
        /// </summary>
        public static string InitializeHYSYSPhysicalTypes()
        {
            // The result starts empty and only the catch block fills it, so an empty string is the
            // success signal. Callers test its Length rather than expecting an exception to
            // escape, because every throw inside the try is turned into this text.
            string strError = "";

            // One try covers every block below. A throw from any HYSYSPhysicalType or HYSYSUnits
            // constructor, from an AddHYSYSUnits or AddHYSYSDisplayName call, or from a duplicate
            // dictionary key skips all the groups after the failing one and jumps straight to the
            // catch.
            try
            {
                // Because the table is static, this check turns repeat calls into cheap no-ops. It
                // tests only for a nonzero count, so if an earlier call stopped partway after
                // storing, say, PHASE and SG, a later call returns success at once and the groups
                // after the failure stay missing until something clears the dictionary.
                if (m_dicHYSYSPhysicalType.Count > 0)
                { return strError; }                                           //Already have existing list

                // Holds the key of the group being built. Every block here sets it first and then
                // passes it both as the constructor's first argument and as the dictionary key, so
                // a group's own key and the key it is stored under are the same string.
                string strUOMGroup;
                // One variable is reused for every group. Each block assigns a freshly constructed
                // object before calling AddHYSYSUnits, and that order is what keeps the units
                // meant for one group from being appended to the group stored just before it.
                HYSYSPhysicalType oHYSYSUOMGroup;

                // Built with the four-argument constructor: display text second, the key repeated
                // as the third argument, and false last. In every group built with false in this
                // method exactly one unit is passed true, and that unit has factor 1; the other
                // factors in such a group are consistent with being stated in that unit. Here the
                // only unit is Unitless.
                strUOMGroup = "PHASE";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Phase", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Unitless", true, 1.0, 0.0));
                // Dictionary.Add throws ArgumentException when the key is already present, so
                // every key used in this method must be unique; a repeated key would end the run
                // at that block through the catch, with all later groups left out.
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // SG mirrors PHASE with its own object and its own single Unitless entry. The two
                // Unitless entries come from separate constructor calls, so each group holds its
                // own entry even though the label and numbers match.
                strUOMGroup = "SG";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "SG", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Unitless", true, 1.0, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // UNITLESS uses the three-argument constructor with "DIMENSIONLES" as its third
                // argument and receives no units at all, so code that enumerates this group's
                // units gets none from this method.
                strUOMGroup = "UNITLESS";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Unitless", "DIMENSIONLES");
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Temperature is keyed TEMP but passes "TEMPERATURE" as its third argument. In the
                // three-argument groups the third argument is a separate uppercase name instead of
                // a repeat of the key, so anything matching on that name has to use "TEMPERATURE",
                // not "TEMP".
                strUOMGroup = "TEMP";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Temperature", "TEMPERATURE");
                // Temperature units are added by label only, as Aspen Plus units. The HYSYSUnits
                // constructor leaves their factors and offsets at 0; UnitsGroup.LoadBuildInUnits
                // gives them the factors and offsets of the built-in AOL units of the same name.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("C"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("K"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("F"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("R"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Delta temperature repeats the four temperature labels as new HYSYSUnits objects
                // under a different key. Because the same label text such as "C" lives in both
                // groups, a label alone does not pick out one entry; the group key is needed
                // first.
                strUOMGroup = "DELTATEMP";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Delta Temp.", "DELTA-T");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("C"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("K"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("F"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("R"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Pressure mixes three entry forms: a label alone, a label plus a second spelling
                // such as "kg/m-sqsec", and a label with false, a factor and an offset. The
                // explicit factors here read as pascals per unit, for example "at" at 98066.5 and
                // "inHg(60F)" at 3386.395899, while label-only entries such as "kPa" and "psia"
                // carry no number in this method.
                strUOMGroup = "PRESS";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Pressure", "PRESSURE");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kPa"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Pa"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MPa"));
                // In this form the second string is another spelling of the same unit ("m-s2"
                // against "m-sqsec", "N/m2" against "N/sqm"). The pair travels together in one
                // HYSYSUnits entry, and the many two-string entries in later groups follow the
                // same pattern.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/m-s2", "kg/m-sqsec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("bar"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mbar"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("N/m2", "N/sqm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("atm"));
                // The explicit form passes false, then a scale factor, then an offset. "at" gets
                // 98066.5 with offset 0.0, the same numbers DELTAP gives its "at" entry further
                // down.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("at", false, 98066.5, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/cm2", "kg/sqcm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("psia"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbf/ft2", "lbf/sqft"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("torr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mmHg(0C)", "mmHg"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("inHg(32F)", "in-Hg"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("inHg(60F)", false, 3386.395899, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cmH2O(4C)", false, 98.06382778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("inH2O(60F)", "in-water-60F"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kPag"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MPag"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("bar_g", "barg"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mbar_g", "mbarg"));
                // The gauge entries given explicit numbers in this group pass -99999.0 as their
                // offset, while the same labels in DELTAP and DESIGNPRESSURE pass 0.0. The offset
                // belongs to the entry within its group, not to the label text, so converting a
                // gauge reading depends on which group it is looked up in.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("N/m2_g", false, 1.0, -99999.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("atm_g", "atmg"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ate", false, 98066.5, -99999.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/cm2_g", "kg/sqcmg"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("psig"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbf/ft2_g", false, 47.8802589803359, -99999.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("torr_g", false, 133.322368421053, -99999.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mmHg(0C)_g", false, 133.322368421053, -99999.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("inHg(32F)_g", false, 3386.38815789474, -99999.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("inHg(60F)_g", false, 3386.395899, -99999.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cmH2O(4C)_g", false, 98.06382778, -99999.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("inH2O(60F)_g", "in-water-60F-g"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Delta pressure repeats many labels from PRESS, but as new HYSYSUnits objects
                // with their own numbers. The explicit factors again read as pascals per unit:
                // "N/mm2" at 1000000, "kN/mm2" at 1000 times that, and "MMbar" at 100000000000.
                strUOMGroup = "DELTAP";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Delta Pressure", "PDROP");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kPa"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MPa"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/m-s2", "kg/m-sqsec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Pa"));
                // "kg/(m-sqsec)" is given 1.0 explicitly here, while the near-identical "kg/m-s2"
                // two lines up is given only a second spelling. The two labels are distinct
                // strings and are stored as separate entries.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/(m-sqsec)", false, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("bar"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mbar"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("N/m2", "N/sqm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("atm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("at", false, 98066.5, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/cm2", "kg/sqcm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("N/mm2", false, 1000000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kN/mm2", false, 1000000000, 0.0));
                // Integer literals such as 1000000 convert implicitly to double. 100000000000 here
                // and 9806652048 below exceed int range, so C# types them as long before the
                // conversion; both values are exactly representable as doubles, so nothing is
                // lost.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMbar", false, 100000000000, 0.0));
                // The three kgf entries step by area: kgf/mm2 at 9806652.048 is 100 times kgf/cm2
                // at 98066.52048, which in turn is 10000 times kgf/m2 at 9.806652048, matching 100
                // mm2 per cm2 and 10000 cm2 per m2.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgf/mm2", false, 9806652.048, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgf/cm2", false, 98066.52048, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgf/m2", false, 9.806652048, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Mgf/mm2", false, 9806652048, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mbar"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("psi"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbf/ft2", "lbf/sqft"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("torr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mmHg(0C)", "mmHg"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("inHg(32F)", "in-Hg"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("inHg(60F)", false, 3386.395899, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cmH2O(4C)", false, 98.06382778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("inH2O(60F)", "in-water-60F"));
                // For a difference the gauge labels reduce to plain scale factors with offset 0.0:
                // kPag at 1000.0, MPag at 1000000.0, bar_g at 100000.0 and psig at 6894.759087, so
                // a gauge delta converts the same way as its absolute counterpart.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kPag", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MPag", false, 1000000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("bar_g", false, 100000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mbar_g", false, 100.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("N/m2_g", false, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("atm_g", false, 101324.9966, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ate", false, 98066.52048, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/cm2_g", false, 98066.52048, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("psia"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("psig", false, 6894.759087, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbf/ft2_g", false, 47.88026868, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("torr_g", false, 133.3224009, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mmHg(0C)_g", false, 133.3224009, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("inHg(32F)_g", false, 3386.395899, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("inHg(60F)_g", false, 3376.849669, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cmH2O(4C)_g", false, 98.06382778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("inH2O(60F)_g", false, 248.8399703, 0.0));
                // "lb/(ft-sec2)" is given by spelling, while "lb/(ft-s2)" on the next line carries
                // an explicit 1.488166103. Only the text differs, and each label is stored and
                // matched as its own entry.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/(ft-sec2)", "lb/ft-sqsec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/(ft-s2)", false, 1.488166103, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("osi", false, 430.921923, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mmH2O(60F)", "mm-water-60F"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mmH2O(4C)", false, 9.806382778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ftH2O(4C)", false, 2988.97993, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ftH2O(60F)", false, 2986.139832, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("inH2O(4C)", false, 249.0820083, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mmHg(60F)", false, 132.9599994, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbf/in2", "psia"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMpsi", false, 6894759087, 0.0));
                // AddHYSYSDisplayName attaches further names to the group beyond the display text
                // given to the constructor, here "Small Delta Pressure" and "Small Pressure Drop".
                // In each block the extra names are added after the units and before the group is
                // stored.
                oHYSYSUOMGroup.AddHYSYSDisplayName("Small Delta Pressure");
                oHYSYSUOMGroup.AddHYSYSDisplayName("Small Pressure Drop");
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Heat flow is keyed ENTHALPY although its display text is "Large Heat Flow", and
                // it also takes the names "Energy" and "Power". Its explicit factors read as watts
                // per unit: kJ/min at 16.66666667 is 1000/60, kWh/day at 41.66666667 is 1000/24,
                // and MWh/day is 1000 times that.
                strUOMGroup = "ENTHALPY";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Large Heat Flow", "ENTHALPY-FLO");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/h", "kJ/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/min", false, 16.66666667, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/s", "kJ/sec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MJ/h", "MJ/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("GJ/h", "GJ/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kW"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MW"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("W", "Watt"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kWh/day", false, 41.66666667, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MWh/day", false, 41666.66667, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/h", "kcal/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/h", false, 0.001162221, 0.0));
                // kcal/min at 69.73325635 is 1000 times cal/min at 0.069733256, and kcal/s at
                // 4183.995381 is 60 times kcal/min. Nothing here derives one number from another,
                // so editing one of these factors leaves the related ones unchanged.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/min", false, 69.73325635, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/min", false, 0.069733256, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/s", false, 4183.995381, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/s", "cal/sec"));
                // Btu/hr is label-only while Btu/h carries 0.293071070172222 explicitly. The same
                // split recurs in TCOND, UA, HEATFLUX, HTCOEFF, FOULING and ENTHALPYPERLENGTH: the
                // "hr" spelling comes without a number and the "h" spelling with one.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/h", false, 0.293071070172222, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu(tc)/hr", false, 0.292875016, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMBtu/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMBtu(tc)/hr", false, 292875.1398, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMBtu/day"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMMBtu/day", false, 12211297.43, 0.0));
                // hp carries 745.7001438 here, and Mhp below carries 745700.1438, one thousand
                // times as much. WORK lists hp again as a separate, label-only entry.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("hp", false, 745.7001438, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Mkcal/h", "MMkcal/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MBtu/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Mhp", false, 745700.1438, 0.0));
                oHYSYSUOMGroup.AddHYSYSDisplayName("Energy");
                oHYSYSUOMGroup.AddHYSYSDisplayName("Power");
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Work holds only kW and hp, both without numbers. Its hp entry is a separate
                // object from ENTHALPY's hp, so the 745.7001438 given there does not apply to this
                // entry.
                strUOMGroup = "WORK";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Work", "POWER");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kW"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("hp"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Molar enthalpy factors read as J/kgmole per unit: J/gmole at 1000.0 because a
                // kgmole is 1000 gmole, cal/kgmole at 4.183995381, and kkcal/kgmole at
                // 4183995.381, one million times that. The group also takes three extra names,
                // among them "Heat Of Vap." and "Heating Value".
                strUOMGroup = "MOLEENTH";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Molar Enthalpy", "MOLE-ENTHALP");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/gmole", "kJ/mol"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/kgmole", "kJ/kmol"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("J/gmole", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("J/kgmole", "J/kmol"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/gmole", "kcal/mol"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MJ/kgmole", "MJ/kmol"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/kgmole", "kcal/kmol"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/gmole", "cal/mol"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/kgmole", false, 4.183995381, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/lbmole", "Btu/lbmol"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kkcal/kgmole", false, 4183995.381, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/SCF", "Btu/scf"));
                // Btu/MSCF at 882.6187652 and Btu/MMSCF at 0.882618765 differ by a factor of 1000,
                // the step between the M and MM prefixes in these labels; the per-volume unit sits
                // in the denominator, so the larger volume gives the smaller factor.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/MSCF", false, 882.6187652, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/MMSCF", false, 0.882618765, 0.0));
                oHYSYSUOMGroup.AddHYSYSDisplayName("Gibbs. Coeff. CA");
                oHYSYSUOMGroup.AddHYSYSDisplayName("Heat Of Vap.");
                oHYSYSUOMGroup.AddHYSYSDisplayName("Heating Value");
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Mass enthalpy reads in J/kg: kJ/g at 1000000.0 is 1000 for the kilojoule times
                // 1000 for the gram, J/g is 1000.0, and kcal/g at 4183995.381 is one million times
                // cal/kg at 4.183995381.
                strUOMGroup = "MASSENTH";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Mass Enthalpy", "MASS-ENTHALP");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/g", false, 1000000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/kg"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("J/g", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("J/kg"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/g", false, 4183995.381, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MJ/kg"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/kg"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/g", "cal/gm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/kg", false, 4.183995381, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/lb"));
                oHYSYSUOMGroup.AddHYSYSDisplayName("Enth. Coeff. CA");
                oHYSYSUOMGroup.AddHYSYSDisplayName("Mass Heat Of Vap.");
                oHYSYSUOMGroup.AddHYSYSDisplayName("Mass Heating Value");
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Mass entropy lists per-C and per-K spellings side by side with identical
                // factors, for example kJ/g-C and kJ/g-K both at 1000000, since a degree step is
                // the same size on both scales. Where only one of a pair has a number, as kJ/kg-C
                // at 1000 beside label-only kJ/kg-K, the C form is pinned explicitly and the K
                // form is left to its label.
                strUOMGroup = "MASSENTRO";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Mass Entropy", "MASS-ENTROPY");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/g-C", false, 1000000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/g-K", false, 1000000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/kg-C", false, 1000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/kg-K"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("J/g-C", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("J/g-K", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("J/kg-C", false, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("J/kg-K"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/g-C", false, 4183995.381, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/g-K", false, 4183995.381, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/kg-C", false, 4183.995381, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/kg-K"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/g-C", false, 4183.995381, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/g-K", "cal/gm-K"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/kg-C", false, 4.183995381, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/kg-K", false, 4.183995381, 0.0));
                // Btu/lb-F is given 4186.799941 explicitly beside label-only Btu/lb-R. The display
                // names "Enth. Coeff. CB" and "Mass Cp" are attached to this group after its
                // units.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/lb-F", false, 4186.799941, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/lb-R"));
                oHYSYSUOMGroup.AddHYSYSDisplayName("Enth. Coeff. CB");
                oHYSYSUOMGroup.AddHYSYSDisplayName("Mass Cp");
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Molar entropy follows the mass-entropy layout with gmole and kgmole in place of
                // g and kg: kJ/gmole-C at 1000000 and J/gmole-C at 1000, both measured against
                // J/kgmole-C at 1.0. The kcal labels are spelled "gmol" and "kgmol" without the
                // trailing e, so a search for "kcal/gmole-C" finds nothing here.
                strUOMGroup = "ENTROPY";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Molar Entropy", "MOLE-ENTROPY");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/gmole-C", false, 1000000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/gmole-K", "kJ/mol-K"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/kgmole-C", false, 1000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/kgmole-K", "kJ/kmol-K"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("J/gmole-C", false, 1000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("J/gmole-K", false, 1000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("J/kgmole-C", false, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("J/kgmole-K", "J/kmol-K"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/gmol-C", false, 4183995.381, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/gmol-K", "kcal/mol-K"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/kgmol-C", false, 4183.995381, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/kgmol-K", "kcal/kmol-K"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/gmole-C", false, 4183.995381, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/gmole-K", "cal/mol-K"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/kgmole-C", false, 4.183995381, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/kgmole-K", false, 4.183995381, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/lbmole-F", false, 4183.995381, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/lbmole-R", "Btu/lbmol-R"));
                oHYSYSUOMGroup.AddHYSYSDisplayName("Gibbs. Coeff. CB");
                oHYSYSUOMGroup.AddHYSYSDisplayName("Heat Capacity");
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Molar volume reads in m3/kgmole: m3/gmole at 1000.0, and L/gmole at 1.0 because
                // a litre per gmole is a cubic metre per kgmole. kJ/kgmole-kPa is also 1.0, and
                // kJ/kgmole-atm is 0.009869233, roughly 1/101.325, since energy per pressure per
                // mole has the dimensions of molar volume.
                strUOMGroup = "MOLEVOL";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Molar Volume", "MOLE-VOLUME");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3/gmole", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3/kgmole", "cum/kmol"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("L/gmole", false, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cm3/gmole", "cc/mol"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mL/gmole", "ml/mol"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/kgmole-kPa", false, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/kgmole-atm", false, 0.009869233, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/gmole-atm", false, 0.04129287, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft3/lbmole", "cuft/lbmol"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Molar density reads in kgmole/m3: gmol/m3 at 0.001 and gmole/mL at 1000.0, a
                // ratio of one million matching the mL-to-m3 step. The two labels spell the mole
                // as "gmol" and "gmole" respectively, and lookups must use the exact text.
                strUOMGroup = "DENSITY";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Molar Density", "MOLE-DENSITY");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmole/m3", "kmol/cum"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmole/L", "mol/l"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmol/m3", false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmole/cm3", "mol/cc"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmole/mL", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbmole/ft3", "lbmol/cuft"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Mass density mixes true densities with API and specific-gravity labels, each
                // given one scale factor and offset 0.0. g/L at 1.0 equals kg/m3, while g/cm3 and
                // g/mL come only as spellings here; STDDEN below gives them explicit numbers.
                strUOMGroup = "MASSDENS";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Mass Density", "MASS-DENSITY");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/m3", "kg/cum"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/L", false, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/cm3", "gm/cc"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/mL", "gm/ml"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/ft3", "lb/cuft"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("API", false, 0.001002016, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("SG_60/60api", false, 997.9879, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("SG_H2O60nbs", false, 998.94, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("SG_H2O4", false, 1000.0, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Standard density is a four-argument group with kg/m3 as its factor-1 unit, and
                // its numbers read as kg/m3 per unit: one g/cm3 is 1000 kg/m3 and one lb/ft3 is
                // 16.01845325815 kg/m3. API_60 and the SG labels also appear as plain scale
                // factors with offset 0.0.
                strUOMGroup = "STDDEN";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Standard Density", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/m3", true, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/L", false, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/cm3", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/mL", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/ft3", false, 16.01845325815, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("API_60", false, 0.001002016156709, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("SG_60/60api", false, 997.9879, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("SG_60/60nbs", false, 998.94, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("SG_15/4", false, 1000.0, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Delta density copies STDDEN's density and SG entries with the same numbers but
                // leaves out API_60. The entries are built anew, so editing a factor here does not
                // change STDDEN.
                strUOMGroup = "DELTADENS";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Delta Density", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/m3", true, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/L", false, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/cm3", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/mL", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/ft3", false, 16.01845325815, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("SG_60/60api", false, 997.9879, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("SG_60/60nbs", false, 998.94, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("SG_15/4", false, 1000.0, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Standard gas density keeps kg/m3 at 1, g/cm3 at 1000.0, and lb/ft3 at the same
                // 16.01845325815 that STDDEN and DELTADENS use.
                strUOMGroup = "STDGASDEN";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Std Gas Den", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/m3", true, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/cm3", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/ft3", false, 16.01845325815, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("SG_rel_to_air", false, 1.22237, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // A single-entry group whose only unit, rel_to_air, is its factor-1 unit, so there
                // is nothing within it to convert between.
                strUOMGroup = "SGAIR";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "SG Air", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("rel_to_air", true, 1.0, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Thermal conductivity pairs most labels with a second spelling; only Btu/h-ft-F
                // carries a number, 1.73073466637139, read as W/m-K per unit.
                strUOMGroup = "TCOND";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Thermal Cond.", "THERMAL-COND");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("W/m-K", "Watt/m-K"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/hr-ft-F"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/h-ft-F", false, 1.73073466637139, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Kcal/m-hr-C", "kcal/hr-m-K"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/cm-s-C", "cal-cm/sec-sqcm-K"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Viscosity factors read as Pa-s per unit: mP at 0.0001 and microP at 0.0000001
                // differ by 1000, mPa-s is 0.001, and kg/s-m at 1.0 has the same dimensions as
                // Pa-s.
                strUOMGroup = "VISC";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Viscosity", "VISCOSITY");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cP"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mP", false, 0.0001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("microP", false, 0.0000001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("P", "p"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Pa-s", "Pa-sec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mPa-s", false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/s-m", false, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("N-s/m2", "N-sec/sqm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("dyn-s/cm2", "dyn-sec/sqcm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/s-cm", "gm/sec-cm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mN-s/m2", "mN-sec/sqm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbf-s/ft2", false, 47.89272, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbm/s-ft", false, 1.488164, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbm/h-ft", false, 0.0004133786, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("slug/h-ft", false, 0.0133001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("poundals/ft2", false, 1.488159, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                strUOMGroup = "KINVISC";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Kinematic Visc.", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cSt", true, 1.0, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Surface tension reads in N/m: N/cm at 100.0 and kN/m at 1000.0. kgf/cm at
                // 980.6614 is 100 times kgf/m at 9.806614. The text "dyne/cm" appears both as an
                // entry label and as the second spelling of dyn/cm.
                strUOMGroup = "SURTEN";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Surf Tension", "SURFACE-TENS");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("dyne/cm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("dyn/cm", "dyne/cm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbf/ft"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbf/in", false, 175.1271, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgf/m", false, 9.806614, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgf/cm", false, 980.6614, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mN/m"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("N/cm", false, 100.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kN/m", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("N/m"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // UA factors read in W/C: kJ/C-s at 1000.0 and kJ/C-h at 0.2777778, which is
                // 1000/3600 rounded to seven places.
                strUOMGroup = "UA";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "UA", "UA");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/C-h", false, 0.2777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/C-s", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("W/C", false, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/F-hr", "Btu/hr-F"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/F-h", false, 0.52752792631, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/C-h", "kcal/hr-K"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Heat flux reads in W/m2: kJ/h-m2 at 0.2777777777778 is 1000/3600, and kJ/s-m2 at
                // 1000 is an integer literal widened to double. kcal/h-m2 at 1.16222093913 is a
                // kcal over 3600 seconds.
                strUOMGroup = "HEATFLUX";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Heat Flux", "FLUX-HEAT-AR");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/h-m2", false, 0.2777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/s-m2", false, 1000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kW/m2", "kW/sqm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("W/m2", "Watt/sqm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/hr-ft2", "Btu/hr-sqft"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/h-ft2", false, 3.154591527527, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/h-m2", false, 1.16222093913, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Heat transfer coefficients follow UA's pattern with area added: kJ/h-m2-C at
                // 0.2777778, W/m2-C at 1.0, and cal/s-m2-C at 4.183995.
                strUOMGroup = "HTCOEFF";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Ht. Tran. Coeff", "HEAT-TRANS-C");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/h-m2-C", false, 0.2777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/s-m2-C", "kJ/sec-sqm-C"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("W/m2-C", false, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("W/m2-K", "Watt/sqm-K"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/hr-ft2-F", "Btu/hr-sqft-F"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/h-ft2-F", false, 5.678267, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/h-m2-C", "kcal/hr-sqm-C"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/s-m2-C", false, 4.183995, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/s-cm2-C", "cal/sec-sqcm-K"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // The IDLHTERM groups hold one coefficient unit per power of temperature. kJ/g-K^2
                // at 1000.0 reflects only the gram against the kilogram. The Btu entries appear
                // twice, with and without the caret, at identical factors, so both spellings
                // resolve alike; 7.536238000425 is close to 4.1868 × 1.8.
                strUOMGroup = "IDLHTERM_C";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Enth. Coeff. CC", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/g-K^2", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/kg-K^2", true, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/lb-R^2", false, 7.536238000425, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/lb-R2", false, 7.536238000425, 0.0));
                // The kcal/kg-K^n entry keeps 4.183995380869 in every IDLHTERM group because
                // kelvin appears in both units, so only the kcal-to-kJ step remains whatever the
                // power.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/kg-K^2", false, 4.183995380869, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Each step up in the temperature power multiplies the Btu factor by about 1.8,
                // the kelvin-to-rankine ratio: 7.536238000425 × 1.8 ≈ 13.5652, matching
                // 13.56523187661 here.
                strUOMGroup = "IDLHTERM_D";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Enth. Coeff. CD", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/g-K^3", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/kg-K^3", true, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/lb-R^3", false, 13.56523187661, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/lb-R3", false, 13.56523187661, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/kg-K^3", false, 4.183995380869, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // One more factor of 1.8: 13.56523187661 × 1.8 ≈ 24.4174, the value given to the
                // Btu/lb-R^4 entries.
                strUOMGroup = "IDLHTERM_E";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Enth. Coeff. CE", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/g-K^4", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/kg-K^4", true, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/lb-R^4", false, 24.41741870281, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/lb-R4", false, 24.41741870281, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/kg-K^4", false, 4.183995380869, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Again 24.41741870281 × 1.8 ≈ 43.9514 for the fifth power, while the kJ/g entry
                // stays at 1000.0 in all four groups.
                strUOMGroup = "IDLHTERM_F";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Enth. Coeff. CF", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/g-K^5", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/kg-K^5", true, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/lb-R^5", false, 43.95134937235, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/lb-R5", false, 43.95134937235, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/kg-K^5", false, 4.183995380869, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // The molar counterpart of IDLHTERM_C reuses its numbers. Its two Btu spellings
                // differ by more than the caret ("lbmolR^2" against "lbmole-R2"), so each must be
                // matched as written.
                strUOMGroup = "GIBBSTERM_C";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Gibbs. Coeff. CC", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/gmol-K^2", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/kgmol-K^2", true, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/lbmolR^2", false, 7.536238000425, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/lbmole-R2", false, 7.536238000425, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/kgmol-K^2", false, 4.183995380869, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Molar flow factors read as kgmole/s per unit. m3/h_(gas) at 11.74812e-6 is 24
                // times m3/d_(gas) at 0.4895052e-6 to the digits given, and lbmole/h at
                // 125.9992E-6 carries a number while lbmole/hr keeps its label form. The group
                // also takes the name "Comp. Mole Flow".
                strUOMGroup = "FLOW";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Molar Flow", "MOLE-FLOW");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmole/h", "kmol/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmole/min", "kmol/min"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmole/s", "kmol/sec"));
                // E-notation places the decimal point: 11.74812e-6 is 0.00001174812, and the same
                // applies to the other E literals through the rest of the method.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3/h_(gas)", false, 11.74812e-6, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3/d_(gas)", false, 0.4895052e-6, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Nm3/h(gas)", "ncmh"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Nm3/d(gas)", "ncmd"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmole/h", "mol/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmole/min", "mol/min"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmole/s", "mol/sec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbmole/hr", "lbmol/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbmole/h", false, 125.9992E-6, 0.0));
                // MMSCFH and MMSCFD are label-only here with a second spelling. STDGASFLOW later
                // adds entries with the same label text and explicit numbers, and the two sets
                // stay independent because they are stored under different keys.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMSCFH", "MMscfh"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMSCFD", "MMscfd"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kscfd", false, 13.8353E-6, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MSCFD", "Mscfd"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MSCFH", "Mscfh"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("scfd"));
                oHYSYSUOMGroup.AddHYSYSDisplayName("Comp. Mole Flow");
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Mass flow reads in kg/s. kg/wk at 1.653439E-6 is 1/604800, the seconds in a
                // week; kilo tonne/h at 277.7778 is 1000000/3600 and kilo tonne/d at 11.57407 is
                // 1000000/86400.
                strUOMGroup = "MASSFLOW";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Mass Flow", "MASS-FLOW");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/h", "kg/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/min"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/s", "kg/sec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/d", "kg/day"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/wk", false, 1.653439E-6, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/year"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Mg/hr", "Mgm/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Mg/d", "Mgm/day"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Gg/hr", "Ggm/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Gg/d", "Ggm/day"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("tonne/d", "tonne/day"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("tonne/h", "tonne/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("tonne/year"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kilo tonne/h", false, 277.7778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kilo tonne/d", false, 11.57407, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kilo tonne/year", "ktonne/year"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/d", "gm/day"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/h", "gm/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/min", "gm/min"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/s", "gm/sec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Mlb/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMlb/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Mlb/day"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMlb/day"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/s", "lb/sec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/min"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/day"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/wk", false, 7.49987384e-7, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/year"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Mlb/year"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMlb/year"));
                // klb/day at 5249.910789E-6 is about 0.00525, that is 453.59237 kg spread over
                // 86400 seconds; lb/wk above at 7.49987384e-7 is likewise 0.45359237/604800.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("klb/day", false, 5249.910789E-6, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("tn(short)/min", "tons/min"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("tn(short)/h", "tons/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("tn(short)/d", "tons/day"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("tn(short)/year", "tons/year"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kilo tn(short)/year", false, 0.02874689965, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mega tn(short)/year", "MMtons/year"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("tn(long)/min", "L-tons/min"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("tn(long)/h", "L-tons/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("tn(long)/d", "L-tons/day"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("tn(long)/year", false, 32.21860193E-6, 0.0));
                // The kilo ton(short) and kilo ton(long) pairs keep a ratio of 24 between hourly
                // and daily: 251.9959973/10.49982594 and 282.2349736/11.75980849 both come to
                // about 24. These labels use "ton" while the earlier entries use "tn".
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kilo ton(short)/d", false, 10.49982594, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kilo ton(short)/h", false, 251.9959973, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kilo ton(long)/d", false, 11.75980849, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kilo ton(long)/h", false, 282.2349736, 0.0));
                // kilo ton(long)/year at 0.03221860193 sits 1000 below mega ton(long)/year at
                // 32.21860193 and 1000 above tn(long)/year at 32.21860193E-6.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kilo ton(long)/year", false, 0.03221860193, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mega ton(long)/year", false, 32.21860193, 0.0));

                // The single extra name is added after the blank line and before the group is
                // stored, like the names in every other block.
                oHYSYSUOMGroup.AddHYSYSDisplayName("Comp. Mass Flow");
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Actual volume flow reads in m3/s and collects four extra names after all its
                // units. L/wk at 1.653439153E-9 is 0.001/604800, and L/year at 3.170979198E-11 is
                // 0.001 spread over a 365-day year of 31536000 seconds.
                strUOMGroup = "VOLFLOW";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Act. Vol. Flow", "VOLUME-FLOW");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3/h", "cum/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3/min", "cum/min"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3/s", "cum/sec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3/d", "cum/day"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3/year", "cum/year"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Mcum/s", "kcum/sec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMcum/s", "Mcum/sec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Mcum/h", "kcum/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMcum/h", "Mcum/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Mcum/d", "kcum/day"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMcum/d", "Mcum/day"));
                // Mcum/year at 0.0000316881 and MMcum/year at 0.0316881 differ by 1000; 0.0316881
                // is 1000000 divided by 31557600, the seconds in a 365.25-day year.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Mcum/year", false, 0.0000316881, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMcum/year", false, 0.0316881, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("L/h", "l/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("L/d", "l/day"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("L/min", "l/min"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("L/s", "l/sec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("L/wk", false, 1.653439153E-9, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("L/year", false, 3.170979198E-11, 0.0));
                // mL and cm3 are the same volume, so each time base gives both the same factor:
                // 2.777777778E-10 per hour, 1.666666667E-8 per minute and 0.000001 per second.
                // ul/min at 1.666666667E-11 is a thousandth of mL/min.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mL/h", false, 2.777777778E-10, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mL/min", false, 1.666666667E-8, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mL/s", false, 0.000001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cm3/h", false, 2.777777778E-10, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cm3/min", false, 1.666666667E-8, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cm3/s", false, 0.000001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ul/min", false, 1.666666667E-11, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("barrel/day", "bbl/day"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kbpd", "Mbbl/day"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kbph", "Mbbl/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MBPH", "MMbbl/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("barrel/hr", "bbl/hr"));
                // barrel/year, kb/year and MB/year step by 1000 each: 5.037999999E-9,
                // 0.000005037999999 and 0.005037999999.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("barrel/year", false, 5.037999999E-9, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kb/year", false, 0.000005037999999, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MB/year", false, 0.005037999999, 0.0));
                // Mgal/day is written 438.1304972E-7, which is 0.00004381304972, exactly 1000
                // below MMgal/day's 0.04381304972; the unusual mantissa does not change the value.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Mgal/day", false, 438.1304972E-7, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMgal/day", false, 0.04381304972, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("USGPM", "gal/min"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("USGPS", false, 0.003785409668, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("USGPH", "gal/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("USGPD", false, 4.381263893E-8, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("USG/wk", false, 6.258949986E-9, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("USGPY", false, 1.20035E-10, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MUSGPM", "Mgal/min"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMUSGPM", "MMgal/min"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MUSGPH", "Mgal/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMUSGPH", "MMgal/hr"));
                // The UK gallon entries all carry explicit numbers, while most US gallon entries
                // are label-only; USGPS, USGPD, USG/wk and USGPY are the US entries given numbers.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("UKGPM", false, 7.576820053E-5, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("UKGPH", false, 1.262799993E-6, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("UKGPD", false, 5.263879988E-8, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("UKGPY", false, 1.44156E-10, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft3/s", "cuft/sec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft3/min", "cuft/min"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft3/hr", "cuft/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft3/d", "cuft/day"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft3/year", false, 8.979209996E-10, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Mcuft/min"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Mcuft/h", "Mcuft/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMcuft/h", "MMcuft/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Mcuft/d", "Mcuft/day"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMcuft/d", "MMcuft/day"));

                // Four extra names follow the units, so this group can be reached under "Std. Vol.
                // Flow", "Actual Liquid Flow", "Comp. Vol. Flow" and "Liq. Vol. Flow" as well as
                // its display text.
                oHYSYSUOMGroup.AddHYSYSDisplayName("Std. Vol. Flow");
                oHYSYSUOMGroup.AddHYSYSDisplayName("Actual Liquid Flow");
                oHYSYSUOMGroup.AddHYSYSDisplayName("Comp. Vol. Flow");
                oHYSYSUOMGroup.AddHYSYSDisplayName("Liq. Vol. Flow");

                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Standard gas flow is a four-argument group with STD_m3/s at 1. Hour, day and
                // minute entries divide by 3600, 86400 and 60, and Nm3/h and Nm3/d take the same
                // factors as STD_m3/h and STD_m3/d. The kn_ and Mn_ prefixes scale the hourly and
                // daily factors by 1000 and 1000000.
                strUOMGroup = "STDGASFLOW";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Std. Gas Flow", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("STD_m3/h", false, 0.0002777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("STD_m3/d", false, 0.00001157407407407, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("STD_m3/min", false, 0.01666666666667, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("STD_m3/s", true, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Nm3/h", false, 0.0002777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Nm3/d", false, 0.00001157407407407, 0.0));
                // MMSCFD at 0.3277419958899 is 1000 times MSCFD, and MMSCFH at 7.865807901357 is
                // 24 times MMSCFD, since one unit per hour is 24 units per day.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMSCFD", false, 0.3277419958899, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kn_m3/h", false, 0.2777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kn_m3/d", false, 0.01157407407407, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MSCFD", false, 0.0003277419958899, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMSCFH", false, 7.865807901357, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MSCFH", false, 0.007865807901357, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Mn_m3/h", false, 277.7777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Mn_m3/d", false, 11.57407407407, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Actual gas flow uses ACT_m3/s at 1 and ACT_m3/min at 1/60. ACFM and ft3/min are
                // two labels for one rate and share 0.4719472657452e-3, about 0.000472 m3/s.
                strUOMGroup = "ACTGASFLOW";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Act. Gas Flow", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ACT_m3/h", false, 0.0002777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ACT_m3/min", false, 0.01666666666667, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ACT_m3/s", true, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ACFM", false, 0.4719472657452e-3, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft3/min", false, 0.4719472657452e-3, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);
                
                // Length entries carry no numbers in this method; the group also takes the name
                // "Small Length" after its units.
                strUOMGroup = "LENGTH";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Length", "LENGTH");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m", "meter"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("km"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("micron"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("in"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("miles", "mile"));
                oHYSYSUOMGroup.AddHYSYSDisplayName("Small Length");
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Head mixes lengths with energy-per-mass labels such as kJ/kg and m2/s2. Only cm
                // carries a number, 0.0980665, so its scale is fixed here while m, ft and in are
                // left to their labels.
                strUOMGroup = "HEAD";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Head", "HEAD");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m", "meter-head"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cm", false, 0.0980665, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbf-ft/lbm", "ft-lbf/lb"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("in", "inch-head"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/kg"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m2/s2", "sqm/sqsec"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // A four-argument group with m at 1 and mm at 0.001, which also takes the name "mm
                // Length". Its labels pass through szLabel, declared on the next line.
                strUOMGroup = "MMLENGTH";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Petroleum Small Length", strUOMGroup, false);
                // szLabel is declared here, inside the try, and reused by later blocks such as
                // RADIUSGY, SMALLVELOCITY, VOLCONC and FLUIDPOTENTIAL; a block using it cannot be
                // moved above this line without moving the declaration too. Each HYSYSUnits call
                // receives the string value held at that moment.
                string szLabel = "m";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, true, 1.0, 0.0));
                szLabel = "mm";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSDisplayName("mm Length");
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Angstrom is the factor-1 unit, so m gets 10000000000.0: one metre is 10^10
                // angstrom.
                strUOMGroup = "RADIUSGY";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Radiusgy", strUOMGroup, false);
                szLabel = "Angstrom";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, true, 1.0, 0.0));
                szLabel = "m";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, false, 10000000000.0, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Dipole moment has two label entries; "coulomb meter" contains a space, and its
                // second spelling is "C*m". Labels are stored exactly as written.
                strUOMGroup = "DIPMOMENT";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Dipmoment", "DIPOLEMOMENT");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Debye", "debye"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("coulomb meter", "C*m"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Area entries are label-only, each paired with a "sq" spelling, and the group
                // also takes the name "Small Area".
                strUOMGroup = "AREA";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Area", "AREA");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m2", "sqm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cm2", "sqcm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mm2", "sqmm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft2", "sqft"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("in2", "sqin"));
                oHYSYSUOMGroup.AddHYSYSDisplayName("Small Area");
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Volume entries carry no numbers here. OILVOLUME later repeats m3, cm3, L, bbl
                // and ft3 with explicit factors under its own key.
                strUOMGroup = "VOLUME";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Volume", "VOLUME");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3", "cum"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cm3", "cc"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("L", "l"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mL", "ml"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft3", "cuft"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("in3", "cuin"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gal"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("bbl"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Velocity reads in m/s: m/min at 0.01666666667 is 1/60, cm/s is 0.01 and mm/s is
                // 0.001. MPH and mi/h share 0.4470400000109 as two names for one speed.
                strUOMGroup = "VELOCITY";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Velocity", "VELOCITY");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m/s", "m/sec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m/min", false, 0.01666666667, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m/h", false, 0.0002777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("km/h", "km/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cm/s", false, 0.01, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cm/min", false, 0.0001666666667, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cm/h", false, 0.000002777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mm/s", false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mm/h", "mm/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mm/d", "mm/day"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mm/30d", "mm/day30"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft/s", "ft/sec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MPH", false, .4470400000109, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mi/h", false, .4470400000109, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft/min"));
                // The inch entries step down by time: in/min at 0.0004233333000734 is in/s at
                // 0.02539980000208 divided by 60, in/h divides by 60 again, and in/d at
                // 0.0000002939800000026 is in/h divided by 24.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft/hr", false, 0.00008466683600034, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("in/s", false, 0.02539980000208, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("in/min", false, 0.0004233333000734, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("in/h", false, 0.000007055509999617, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("in/d", false, 0.0000002939800000026, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // mm/year is the factor-1 unit. mm/day at 365.0 counts days per year, in/year at
                // 25.4 counts mm per inch, and in/day at 9271.0 is 25.4 × 365, both steps at once.
                strUOMGroup = "SMALLVELOCITY";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Small Velocity", strUOMGroup, false);
                szLabel = "mm/year";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, true, 1.0, 0.0));
                szLabel = "mm/day";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, false, 365.0, 0.0));
                szLabel = "in/year";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, false, 25.4, 0.0));
                szLabel = "in/day";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, false, 9271.0, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Time units are label-only, each paired with a short second spelling such as
                // "sec" or "hr".
                strUOMGroup = "TIME";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Time", "TIME");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("seconds", "sec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("minutes", "min"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("hours", "hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("days", "day"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("weeks", "week"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("months", "month"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("years", "year"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // C-h-m2/J at 3599.997120002 is 1000 times C-h-m2/kJ at 3.599997120002. The energy
                // unit sits in the denominator, so the larger energy unit gets the smaller factor.
                strUOMGroup = "FOULING"; //inverted htc
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Fouling", "INVERSE-HT-C");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("C-h-m2/J", false, 3599.997120002, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("C-h-m2/kJ", false, 3.599997120002, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("C-h-m2/kcal", "hr-sqm-K/kcal"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("C-m2/W", "sqm-K/Watt"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("C-m2/kW", "sqm-K/kW"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("F-hr-ft2/Btu", "hr-sqft-R/Btu"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("F-h-ft2/Btu", false, 0.1761099771585, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // m/g at 1000.0 sits beside label-only m/kg: per gram is 1000 times per kilogram,
                // since the mass is in the denominator.
                strUOMGroup = "CAKELOADING"; 
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Cake Loading", "SPEC-FLT-RES");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m/g", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m/kg", "meter/kg"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft/lb"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // m3/s2 is the factor-1 unit and ft3/s2 is 0.02831684396315, the cubic metres in a
                // cubic foot; OILVOLUME later gives its ft3 entry the same number.
                strUOMGroup = "PERMEABILITY";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Permeability", strUOMGroup, false);                
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3/s2", true, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft3/s2", false, 0.02831684396315, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Mass entries are label-only except oz, which is given 0.02835270768358, read as
                // kilograms per ounce.
                strUOMGroup = "MASS";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Mass", "MASS");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g", "gm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("tonne"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ton(long)", "L-ton"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("tn(short)", "ton"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("oz", false, 0.02835270768358, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Mass velocity holds four label-only entries, each with a second spelling that
                // puts "sqm" or "sqft" before the time unit.
                strUOMGroup = "MASSVEL";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Mass Velocity", "MASS-FLUX");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/s-m2", "kg/sqm-s"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/h-m2", "kg/sqm-hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/s-ft2", "lb/sqft-s"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/hr-ft2", "lb/sqft-hr"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // kg/m-h2 at 7.716049382716e-08 is 1/3600², that is 1/12960000, because the hour
                // is squared. lb/ft-hr2 and lb/in-s2 both imply about 1.4882 kg/m-s2 per lb/ft-s2:
                // 1.148274636979e-07 × 12960000 and 17.85809954105 / 12.
                strUOMGroup = "RVS";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Rho-V-Sqr", "RHO-VSQRD");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/m-s2", "kg/m-sqsec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/m-h2", false, 7.716049382716e-08, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/ft-s2", "lb/ft-sqsec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/ft-hr2", false, 1.148274636979e-07, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/in-s2", false, 17.85809954105, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // mm2/mm3 is 1000.0 and in2/in3 is 39.37007874016, which is 1/0.0254; an
                // area-per-volume value scales inversely with the length unit.
                strUOMGroup = "AREAPERVOLUME";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "AreaPerVolume", "SPECIFICAREA");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m2/m3", "sqm/cum"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cm2/cm3", "sqcm/cc"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mm2/mm3", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft2/ft3", "sqft/cuft"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("in2/in3", false, 39.37007874016, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // 1/km is 0.001, 1/yd at 1.093613298338 is 1/0.9144, and 1/mi at
                // 0.0006213709991863 is 1/1609.344; the larger the length unit, the smaller its
                // factor.
                strUOMGroup = "PERLENGTH";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Per Length", "INVERSE-LENG");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/m"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/cm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/mm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/km", false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/ft"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/in"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/yd", false, 1.093613298338, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/mi", false, 0.0006213709991863, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // F-factor labels are written with sqrt(...) and paired with a power-of-0.5
                // spelling such as "(kg-cum)**.5/sec"; none carries a number in this method.
                strUOMGroup = "FFACTOR"; //kg-m3
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "F Factor", "F-FACTOR");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("sqrt(kg-m3)/s", "(kg-cum)**.5/sec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("sqrt(g-L)/min", "(gm-l)**.5/min"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("sqrt(lb-gal)/min", "(lb-gal)**.5/min"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("sqrt(lb-ft3)/h", "(lb-cuft)**.5/hr"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Two label-only entries; the second label nests parentheses and slashes, and it
                // is stored exactly as written.
                strUOMGroup = "FS";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Fs", "FS");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("sqrt(pa)"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft/(s/sqrt(lb/ft3))", "ft/s-sqrt(lb/cuft)"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Two label-only reciprocal-area entries with "sq" second spellings.
                strUOMGroup = "PERAREA";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Per Area", "INVERSE-AREA");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/m2", "1/sqm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/ft2", "1/sqft"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Only the last three entries carry numbers, MMlb/MMBtu at 0.0004299270499782 and
                // the long and short ton per MMBtu entries; the others are label-only.
                strUOMGroup = "MASSEMISSIONS"; 
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Mass Emissions", "MASS-EMISSIO");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/kJ"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/GJ"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/J"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/MJ"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("tonne/GJ"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/kcal"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/MMkcal"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("tonne/MMkcal"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/Btu"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/MMBtu"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMlb/MMBtu", false, 0.0004299270499782, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ton(long)/MMBtu", false, 0.0000009630274501344, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("tn(short)/MMBtu", false, 0.0000008598459671934, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // mg/STD_m3 is the factor-1 unit. g/STD_m3 is 1000, g/Nm3 at 947.9608645619 is
                // 1000 times mg/Nm3 at 0.9479608645619, and lb/SCF and lb/MSCF are one million and
                // one thousand times lb/MMSCF at 16.04859257053.
                strUOMGroup = "WATERCONTENT";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Water Content", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mg/Nm3", false, 0.9479608645619, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mg/STD_m3", true, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/STD_m3", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/Nm3", false, 947.9608645619, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/MMSCF", false, 16.04859257053, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/SCF", false, 16048592.57053, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/MSCF", false, 16048.59257053, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Pressure per length reads in Pa/m: kPa/m is 1000.0, kPa/km and Pa/m are both 1.0
                // because the kilos cancel, bar/m is 100000.0 and bar/km 100.0. psi/ft at
                // 22620.60116962 is 100 times psi/100_ft.
                strUOMGroup = "PRESSPERLENGTH";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "PressPerLength", "PDROP-PER-HT");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kPa/m", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mmH2O/m", "mm-water/m"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cmH2O/m", false, 98.06382778423, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kPa/km", false, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("bar/m", false, 100000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("bar/km", false, 100.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Pa/m", false, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("N/m2-m", "N/cum"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("atm/m", false, 101324.9965828, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("at/m", false, 98066.52048217, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("psi/ft", false, 22620.60116962, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mbar/m"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("inH2O/ft", "in-water/ft"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("psi/100_ft", false, 226.2060116962, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbf/ft2-ft", false, 157.0874957841, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("torr/ft", false, 437.4094521427, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mmHg(0C)/ft", "mmHg/ft"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("inHg(32F)/ft", false, 11110.20007471, 0.0));
                // The single extra name "Small Press Per Length" is attached before the group is
                // stored.
                oHYSYSUOMGroup.AddHYSYSDisplayName("Small Press Per Length");
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Volume flow per length reads in m3/s-m: m3/min-m is 1/60, L/s-m is 0.001, and
                // L/min-m is 0.001/60, that is 0.00001666666666667.
                strUOMGroup = "VFLOWPERLENGTH";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "VFlowPerLength", "WEIR-LOAD");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3/h-m", "cum/hr-meter"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3/min-m", false, 0.01666666666667, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3/s-m", "cum/sec-meter"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("L/h-m", "l/hr-meter"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("L/min-m", false, 0.00001666666666667, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("L/s-m", false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("USGPM/ft", "gpm/ft"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("USGPH/ft", false, 0.000003449813955673, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("USGPM/in", "gpm/in"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft3/hr-ft", "cuft/hr-ft"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("barrel/hr-ft", false, 0.0001448766404382, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // m3/h-m2 is 1/3600, cm3/s-cm2 is 0.01 because a cm3 per cm2 is a centimetre, and
                // L/h-m2 is 0.001/3600, that is 2.777777777778e-7.
                strUOMGroup = "VFLOWPERAREA";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "VFlowPerArea", "VELOCIT-FLUX");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3/h-m2", false, 0.0002777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3/min-m2", false, 0.01666666666667, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3/s-m2", "cum/sqm-sec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cm3/s-cm2", false, 0.01, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("L/h-m2", false, 0.0000002777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("L/min-m2", false, 0.00001666666666667, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("L/s-m2", "l/sqm-sec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("USGPM/ft2", "gal/sqft-min"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("USGPM/in2", false, 0.09779058676261, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("USGPH/ft2", false, 0.00001131829014862, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft3/s-ft2", "cuft/sqft-sec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft3/min-ft2", "ft/min"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft3/hr-ft2", false, 0.00008466666395733, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("bbl/hr-ft2", false, 0.0004753172504988, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // m3_(gas) is 0.04229324818744 kgmole; MOLESPERMASS gives STD_m3/kg exactly this
                // number, so both groups convert a cubic metre of gas with the same value.
                strUOMGroup = "MOLES";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Moles", "MOLES");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmole", "kmol"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmole", "mol"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3_(gas)", false, 0.04229324818744, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbmole", "lbmol"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMSCF", "MMscf"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MSCF", "Mscf"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("SCF", "scf"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // gmole/L-s is 1.0 and gmole/mL-s 1000.0 in kgmole/m3-s. The lbmole entries scale
                // by time: lbmole/ft3-s at 16.01863287376 is 60 times lbmole/ft3-min at
                // 0.2669771995945 and 3600 times lbmole/ft3-h at 0.004449620005121.
                strUOMGroup = "RXNRATE";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Reaction Rate", "MOLE-RXN-RAT");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmole/m3-s", "kmol/cum-s"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmole/m3-h", "kmol/cum-hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmole/L-s", false, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmole/L-h", false, 0.0002777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmole/cm3-s", "mol/cc-s"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmole/cm3-h", false, 0.2777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmole/mL-s", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmole/mL-h", false, 0.2777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbmole/ft3-hr", "lbmol/cuft-hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbmole/ft3-h", false, 0.004449620005121, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbmole/ft3-min", false, 0.2669771995945, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbmole/ft3-s", false, 16.01863287376, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // kgmole/s-kPa is the factor-1 unit. Hours divide by 3600 (kgmole/h-kPa at
                // 0.0002777777777778), minutes by 60, and a per-Pa entry is 1000 times its per-kPa
                // twin, so kgmole/h-Pa is 0.2777777777778. Per bar is per 100 kPa, so kgmole/s-bar
                // is 0.01.
                strUOMGroup = "VALVECVMOLE"; //only flowrate, not fugacity
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Valve CV Mole", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmole/h-kPa", false, 0.0002777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmole/h-Pa", false, 0.2777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmole/min-kPa", false, 0.01666666666667, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmole/s-kPa", true, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmole/h-atm", false, 0.000002741453518656, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmole/s-atm", false, 0.00986923266716, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmole/h-bar", false, 0.000002777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmole/s-bar", false, 0.01, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmole/h-mmHg(OC)", false, 0.002083504180676, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmole/h-mmH2O", false, 0.02832622222409, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmole/h-cmH2O(4C)", false, 0.002832622222409, 0.0));
                // The gmole entries are a thousandth of the kgmole ones and are written as
                // mantissa-times-E: 0.2777777777778E-6 is 2.777777777778e-7, and gmole/h-bar's
                // 0.00002777777777778E-4 is 2.777777777778e-9, that is 0.01/3600/1000.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmole/h-kPa", false, 0.2777777777778E-6, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmole/min-kPa", false, 0.01666666666667E-3, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmole/s-kPa", false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmole/h-atm", false, 0.002741453610346E-6, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmole/h-bar", false, 0.00002777777777778E-4, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmole/h-mmHg(OC)", false, 0.002083504166785E-3, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbmole/h-psia", false, 1.827398551969E-5, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbmole/min-psia", false, 0.001096467904082, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbmole/s-psia", false, 0.06578808867182, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbmole/h-atm", false, 1.24350391936E-6, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbmole/h-inH2O(60F)", false, 0.506341607102E-3, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbmole/h-inHg(32F)", false, 0.3720711757902E-4, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbmole/h-lbf/ft2", false, 0.002631523044124, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbmole/s-atm", false, 0.004476614109695, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMSCF/h-psia", false, 0.04815937284938, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMSCF/min-psia", false, 2.88956217614, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMSCF/h-inH2O(60F)", false, 1.334380679833, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMSCF/h-inHg(32F)", false, 0.09805328671744, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MSCF/h-psia", false, 4.815936913846E-5, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("SCF/h-psia", false, 4.815936913846E-8, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Mass valve coefficients copy VALVECVMOLE's numbers line for line with kg, g and
                // lb in place of kgmole, gmole and lbmole, and stop before the MMSCF rows. The
                // entries are built separately, so a change to one group's factor does not reach
                // the other.
                strUOMGroup = "VALVECVMASS"; //only flowrate, not fugacity
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Valve CV Mass", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/h-kPa", false, 0.0002777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/h-Pa", false, 0.2777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/min-kPa", false, 0.01666666666667, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/s-kPa", true, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/h-atm", false, 0.000002741453518656, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/s-atm", false, 0.00986923266716, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/h-bar", false, 0.000002777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/s-bar", false, 0.01, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/h-mmHg(OC)", false, 0.002083504180676, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/h-mmH2O", false, 0.02832622222409, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/h-cmH2O(4C)", false, 0.002832622222409, 0.0));
                // Lowercase e and uppercase E exponent markers are equivalent in C# literals, so
                // 0.0002777777777778e-3 here equals the E-form used for the gmole entry in the
                // molar group.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/h-kPa", false, 0.0002777777777778e-3, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/min-kPa", false, 0.01666666666667e-3, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/s-kPa", false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/h-atm", false, 0.002741453610346e-3, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/h-bar", false, 0.00002777777777778e-4, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/h-mmHg(OC)", false, 0.002083504166785e-3, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/h-psia", false, 1.827398551969E-5, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/min-psia", false, 0.001096467904082, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/s-psia", false, 0.06578808867182, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/h-atm", false, 1.24350391936E-6, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/h-inH2O(60F)", false, 0.506341607102E-3, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/h-inHg(32F)", false, 0.3720711757902E-4, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/h-lbf/ft2", false, 0.002631523044124, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/s-atm", false, 0.004476614109695, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // m3/s-kPa is the factor-1 unit. cm3/h-kPa and mL/h-kPa share
                // 0.0002777777777778E-6 because a cm3 is a mL, and L/h-kPa is 1000 times that.
                strUOMGroup = "VALVECVVOL"; //only flowrate, not fugacity
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Valve CV Volume", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3/h-kPa", false, 0.0002777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3/min-kPa", false, 0.01666666666667, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3/s-kPa", true, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cm3/h-kPa", false, 0.0002777777777778E-6, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("L/h-kPa", false, 0.0002777777777778E-3, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("L/h-atm", false, 0.002741453518656E-6, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("L/h-mmHg(OC)", false, 0.002083504166785E-3, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mL/h-kPa", false, 0.0002777777777778E-6, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mL/h-atm", false, 0.002741453518656E-9, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft3/h-psia", false, 1.140836088752E-6, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft3/min-psia", false, 6.845016534072E-5, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft3/s-psia", false, 0.004107009951367, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("in3/h-psia", false, 6.602066083835E-10, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("barrel/h-psia", false, 6.405330854539E-6, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("USGPM/psia", false, 9.150472645154E-6, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("USGPH/psia", false, 1.525076465309E-7, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Hz is label-only; kHz and MHz use the integer literals 1000 and 1000000 widened
                // to double. "1/min" and "per min" share 0.01666666666667, and "per sec" is 1.
                strUOMGroup = "FREQUENCY";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Frequency", "FREQUENCY");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Hz"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kHz", false, 1000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MHz", false, 1000000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("per sec", false, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("rpm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/min", false, 0.01666666666667, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("per min", false, 0.01666666666667, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("per hr", "rph"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Three label-only entries; CONCENTRATION later gives % and ppm explicit factors
                // under its own key.
                strUOMGroup = "PERCENT";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Percent", "CONTENTS");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("%", "percent"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("fract.", "fraction"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ppm"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Watts per metre: kJ/s-m is 1000.0 and cal/h-m is 1.16222093913E-3.
                // MMBtu(tc)/hr-ft at 960876.4453852 is about one million times Btu(tc)/hr-ft at
                // 0.9608760114421, and "kW/m" passes the same text as both spellings.
                strUOMGroup = "ENTHALPYPERLENGTH";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Enthalpy Per Length", "HEAT-FLUX");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/h-m", "kJ/hr-m"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/s-m", false, 1000.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kW/m", "kW/m"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/h-m", "kcal/hr-m"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/h-m", false, 1.16222093913E-3, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/hr-ft"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/h-ft", false, 0.9615195085097, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu(tc)/hr-ft", false, 0.9608760114421, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMBtu/hr-ft"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMBtu(tc)/hr-ft", false, 960876.4453852, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("hp-ft", false, 2446.522683914, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // kPa m9/mol3 is the factor-1 unit, with Pa at 0.001 and bar at 100. The psi
                // entries appear with space and hyphen spellings at one factor. The display text
                // "BWR 'A'" has one space after BWR, while B through Alpha are written with two,
                // so any comparison against these names must keep the spacing exactly.
                strUOMGroup = "BWR_A";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "BWR 'A'", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kPa m9/mol3", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Pa m9/mol3", false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("bar m9/mol3", false, 100, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("psi ft9/lbmol3", false, 1.67747642441, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("psi-ft9/lbmole3", false, 1.67747642441, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Same kPa, Pa and bar steps as BWR_A, now with m6/mol2; the psi factor
                // 26.87059466508 differs from BWR_A's because the length and mole powers change.
                strUOMGroup = "BWR_A0";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "BWR 'A0'", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kPa m6/mol2", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Pa m6/mol2", false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("bar m6/mol2", false, 100, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("psi ft6/lbmol2", false, 26.87059466508, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("psi-ft6/lbmole2", false, 26.87059466508, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // m6/mol2 is the factor-1 unit, and the two ft6 spellings share 0.003897250261695.
                strUOMGroup = "BWR_B";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "BWR  'B'", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m6/mol2", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft6/lbmol2", false, 0.003897250261695, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft6/lbmole2", false, 0.003897250261695, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // m3/mol is the factor-1 unit, with one ft3/lbmol entry at 0.06242796057599.
                strUOMGroup = "BWR_B0";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "BWR  'B0'", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3/mol", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft3/lbmol", false, 0.06242796057599, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // kPa m9 K2/mol3 is the factor-1 unit and bar is again 100; C and C0 have no Pa
                // entry, and their psi entries come in space and hyphen spellings at one factor.
                strUOMGroup = "BWR_C";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "BWR  'C'", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kPa m9 K2/mol3", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("bar m9 K2/mol3", false, 100, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("psi ft9 F2/lbmol3", false, 0.5177396371637, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("psi-ft9-F2/lbmole3", false, 0.5177396371637, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                strUOMGroup = "BWR_C0";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "BWR  'C0'", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kPa m6 K2/mol2", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("bar m6 K2/mol2", false, 100, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("psi ft6 F2/lbmol2", false, 8.293393415172, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("psi-ft6-F2/lbmole2", false, 8.293393415172, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // m9/mol3 is the factor-1 unit, with a single ft9/lbmol3 entry at
                // 0.0002432973856933.
                strUOMGroup = "BWR_ALPHA";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "BWR  'Alpha'", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m9/mol3", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft9/lbmol3", false, 0.0002432973856933, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // kW/kgmole/s and kJ/kgmole both sit at 1, since a kilowatt-second is a kilojoule;
                // hp/lbmole/s and hp-s/lbmole share 1.644006773308 for the same reason.
                strUOMGroup = "POWERPERFLOW";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Power Per Flow", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kW/kgmole/s", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/kgmole", false, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kW/kgmole/h", false, 3599.712023038, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("hp/lbmole/s", false, 1.644006773308, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("hp-s/lbmole", false, 1.644006773308, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("hp/lbmole/h", false, 5918.560606061, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("hp/MMSCFH", false, 2.245777937478, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("hp/MMSCFD", false, 53.89963887242, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/lbmole", false, 2.326000075362, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // gmol/g equals kgmol/kg at 1 and gmol/kg is 0.001; lbmol/lb and lbmole/lb are
                // also 1 because the mole and mass units scale together.
                strUOMGroup = "MOLESPERMASS";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Moles Per Mass", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmol/kg", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmol/g", false, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmol/kg", false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("STD_m3/kg", false, 0.04229324818744, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbmol/lb", false, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbmole/lb", false, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("SCF/lb", false, 0.002635323881305, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // per m3 is the factor-1 unit. 1000 * 1000 below is a constant int expression that
                // the compiler folds to 1000000, well inside int range, before widening. per ft3
                // and 1/ft3 share 35.31447540347.
                strUOMGroup = "PERVOLUME";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Per Volume", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("per m3", true, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("per L", false, 1000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("per mL", false, 1000 * 1000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("per cm3", false, 1000 * 1000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/bbl", false, 6.289810609337, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("per ft3", false, 35.31447540347, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/ft3", false, 35.31447540347, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/gal", false, 264.1720523581, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // per kg-m3 is the factor-1 unit, and the two lb-ft3 spellings share
                // 77.85736530676.
                strUOMGroup = "PERMASSVOL";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Per Mass Volume", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("per kg-m3", true, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("per lb-ft3", false, 77.85736530676, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/lb-ft3", false, 77.85736530676, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // STD_m3/m3 is the factor-1 unit with one SCF/bbl entry; VOLRATIO later has its
                // own SCF/bbl entry with a different number, kept apart by the keys.
                strUOMGroup = "GASOILRATIO";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Gas Oil Ratio", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("STD_m3/m3", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("SCF/bbl", false, 0.1781076172531, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // A single-entry group; m3/STD_m3 is its only unit.
                strUOMGroup = "FVF";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Formation Volume Factor", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3/STD_m3", true, 1, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // m3 is the factor-1 unit: cm3 is 0.000001, L 0.001, bbl 0.1589872891252 and ft3
                // 0.02831684396315 cubic metres.
                strUOMGroup = "OILVOLUME";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Oil Volume", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cm3", false, 0.000001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("L", false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("bbl", false, 0.1589872891252, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft3", false, 0.02831684396315, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // L/g is 1 because a litre per gram is a cubic metre per kilogram, and mL/g is
                // 0.001.
                strUOMGroup = "SPECIFICVOL";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Specific Volume", "MASS-VOLUME");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m3/kg", "cum/kg"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("L/g", false, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cm3/g", "cc/g"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mL/g", false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft3/lb", "cuft/lb"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("bbl/lb", false, 0.3505069869848, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Only 1/MPa has a number, 0.000001; a reciprocal pressure unit shrinks as the
                // pressure unit grows.
                strUOMGroup = "COMPRESSIB";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Compressibility", "INVERSE-PRES");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/kPa"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/MPa", false, 0.000001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/bar"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m2/N", "sqm/N"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/atm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cm2/kg", "sqcm/kg"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/psia", "1/psi"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft2/lbf", "sqft/lbf"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/torr"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // kJ/m3-s is the factor-1 unit; cal/cm3-s at 4184.000632621 is 1000 times cal/L-s
                // at 4.184000632621.
                strUOMGroup = "VOLENTHFLOW";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Volumetric Enthalpy Flow", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/m3-s", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/cm3-s", false, 4184.000632621, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/L-s", false, 4.184000632621, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("BTU/ft3-h", false, 0.01034970622359, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // kW/kg equals kJ/kg-s at 1. cal/g-s and kcal/kg-s share 4.184000632621 because
                // scaling both numerator and denominator by 1000 cancels, and cal/kg-s is a
                // thousandth of that.
                strUOMGroup = "MASSENTHFLOW";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Mass Enthalpy Flow", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/kg-s", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kW/kg", false, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/g-s", false, 4.184000632621, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal/kg-s", false, 0.004184000632621, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal/kg-s", false, 4.184000632621, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("BTU/lb-h", false, 0.0006460703738615, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // kgmol/m2-s-Pa is the factor-1 unit and kgmol/m2-s-kPa is 0.001, since the
                // pressure sits in the denominator.
                strUOMGroup = "MTCOEFF";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Mass Transfer Coefficient", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmol/m2-s-Pa", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmol-s/kg-m", false, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmol/m2-s-kPa", false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmol/m2-s-torr", false, 7.500637554192e-06, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbmol/ft2-s-psi", false, 0.000708118507881, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbmol/ft2-s-atm", false, 4.818631527921e-05, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Three label-only diffusivity entries, each with a second spelling.
                strUOMGroup = "DIFFUSIVITY";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Diffusivity", "DIFFUSIVITY");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m2/s", "sqm/sec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cm2/s", "sqcm/sec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mm2/s", "cs"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // 1.0 / 1000 is folded by the compiler to 0.001. lbmol/lb-s at 1.0 matches
                // kgmol/kg-s because the mass ratio cancels.
                strUOMGroup = "MASSRXNRATE";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Mass Reaction Rate", "MOL-RXN-RATW");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmol/kg-s", "kmol/kg-s"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmol/g-s", "mol/gm-s"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmol/kg-s", false, 1.0 / 1000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbmol/lb-s", false, 1.0, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Built like MOLESPERMASS with kgmol/kg as the factor-1 unit, but without its
                // lbmole/lb, STD_m3 and SCF entries.
                strUOMGroup = "MOLEYIELD";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Molar Yield From Reaction", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgmol/kg", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmol/g", false, 1.0, 0.0));
                // gmol/kg at 0.001 here matches MOLESPERMASS, which gives the same label
                // 0.001. Each group keeps its own value.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gmol/kg", false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbmol/lb", false, 1, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                strUOMGroup = "MASSYIELD";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Mass Yield From Reaction", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/kg", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("g/kg", false, 0.001, 0.0));
                // 0.45359237 / 0.45359237 is a constant expression; dividing a finite nonzero
                // double by itself gives exactly 1.0, so lb/lb carries the same factor as kg/kg.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/lb", false, 0.45359237 / 0.45359237, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // The cost group uses the three-argument form with "FISCAL" and passes false for
                // every unit; "Cost" has factor 1 and "$" is label-only. Labels contain £, € and
                // ¥, so the source file's encoding must keep those characters intact or the stored
                // label text changes.
                strUOMGroup = "HCOST";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Cost Index", "FISCAL");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost", false, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("UK£", false, 1.870662401556, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("$"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("€", false, 1.256297189663, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Jap¥", false, 0.008427297702719, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("A$", false, 0.7562408778444, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Bt", false, 0.01432808447839, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Can$", false, 0.8809330843229, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cr", false, 0.0002321262766945, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("DKr", false, 0.1686906735987, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("FI", false, 1.87230855645, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("HK$", false, 0.1284133883799, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("NewPeso", false, 0.09224547628184, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("NKr", false, 0.1481542938077, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("NZ$", false, 0.6644518272425, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Peso(Argentina)", false, 0.3232793456826, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Peso(Phillipines)", false, 0.01995806411568, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("R", false, 0.03717058958874, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("S$", false, 0.634981109312, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("SFr", false, 0.7898332661975, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("SKr", false, 0.1359674765796, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("SR", false, 0.2666240068256, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("T$", false, 0.03010600021616, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Won", false, 0.001034699688762, 0.0));
                // Each MM entry is one million times its plain counterpart, for example MMUK£ at
                // 1870662.401556 against UK£ at 1.870662401556, and MMCr at 232.1262766945 against
                // Cr at 0.0002321262766945; MM$ is 1000000 while "$" is label-only.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMUK£", false, 1870662.401556, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MM$", false, 1000000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MM€", false, 1256297.189663, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMJap¥", false, 8427.297702719, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMA$", false, 756240.8778444, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMBt", false, 14328.08447839, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMCan$", false, 880933.0843229, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMCr", false, 232.1262766945, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMDKr", false, 168690.6735987, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMFI", false, 1872308.55645, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMHK$", false, 128413.3883799, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMNewPeso", false, 92245.47628184, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMNKr", false, 148154.2938077, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMNZ$", false, 664451.8272425, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMPeso(Argentina)", false, 323279.3456826, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMPeso(Phillipines)", false, 19958.06411568, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMR", false, 37170.58958874, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMS$", false, 634981.109312, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMSFr", false, 789833.2661975, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMSKr", false, 135967.4765796, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMSR", false, 266624.0068256, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMT$", false, 30106.00021616, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMWon", false, 1034.699688762, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Cost/s is 1, Cost/min 1/60, Cost/hr 1/3600, Cost/day 1/86400, and Cost/year
                // 3.168808781403e-08, which is 1/31557600, the seconds in a 365.25-day year.
                strUOMGroup = "HCOSTPERTIME";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Cost Index per Time", "COST-RATE");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/s", false, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/min", false, 0.01666666666667, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/hr", false, 0.0002777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/day", false, 1.157407407407e-05, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/year", false, 3.168808781403e-08, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Cost/J is 1. A price per larger energy unit is a smaller price per joule, so
                // Cost/kJ is 0.001, Cost/MJ 0.000001, Cost/kW-h 1/3600000, Cost/cal 1000 times
                // Cost/kcal, and Cost/MMBtu one millionth of Cost/Btu.
                strUOMGroup = "HCOSTPERENERGY";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Cost Index per Energy", "ENERGY-PRICE");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/kJ", false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/J", false, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/MJ", false, 0.000001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/kW-h", false, 2.777777777778e-7, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/kcal", false, 0.0002390059646329, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/cal", false, 0.2390059646329, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/Btu", false, 0.0009486000134132, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/Btu(tc)", false, 0.0009492218516566, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/MMBtu", false, 9.486000134132e-10, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/MMBtu(tc)", false, 9.492218516566e-10, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // A single-entry group with one factor-1 unit, so nothing converts within it.
                strUOMGroup = "CVDYN";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Dynamics Cv", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("USGPM(60F,1psi)", true, 1, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // kg/s/sqrt(kPa-kg/m3) is the factor-1 unit. Switching to bar puts 100 under the
                // root, so kg/s/sqrt(bar-kg/m3) is 1/sqrt(100) = 0.1, and the per-hour bar form is
                // 0.1/3600 = 0.00002777777777778.
                strUOMGroup = "KTURBDYN";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Dynamics k - Turbulent", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/hr/sqrt(kPa-kg/m3)", false, 0.0002777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/s/sqrt(kPa-kg/m3)", true, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/hr/sqrt(bar-kg/m3)", false, 0.00002777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/s/sqrt(bar-kg/m3)", false, 0.1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/hr/sqrt(psia-lb/ft3)", false, 1.198929120346e-05, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/s/sqrt(psia-lb/ft3)", false, 0.04316144833247, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // The laminar coefficient has one metric factor-1 unit and one imperial entry at
                // 0.06408630836396.
                strUOMGroup = "KLAMDYN";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Dynamics k - Laminar", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("sqrt(kg/s/(kPa-kg/m3))", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("sqrt(lb/s/(psia-lb/ft3))", false, 0.06408630836396, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // m is the factor-1 unit and ft is 0.3047999902464.
                strUOMGroup = "SURGEADYN";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Surge Control Para. A", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft", false, 0.3047999902464, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // m/(m6/s2) is the factor-1 unit; the ft factor 380.1240724973 is about 0.3048^-5,
                // the foot appearing once above and six times below. The two ft spellings share
                // it.
                strUOMGroup = "SURGEBDYN";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Surge Control Para. B", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m/(m6/s2)", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft/(ft6/s2)", false, 380.1240724973, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft-s2/ft6", false, 380.1240724973, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // The same rule with the foot once above and three times below gives about
                // 0.3048^-2 = 10.7639, shared by both ft spellings.
                strUOMGroup = "SURGECDYN";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Surge Control Para. C", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m/(m3/s)", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft/(ft3/s)", false, 10.76391111188, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft-s/ft3", false, 10.76391111188, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // With the foot once above and nine times below the factor is about 0.3048^-8 =
                // 13423.95, again shared by both spellings.
                strUOMGroup = "SURGEDDYN";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Surge Control Para. D", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m/(m9/s3)", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft/(ft9/s3)", false, 13423.9525952, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ft-s3/ft9", false, 13423.9525952, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // A single-entry group; "%/s" is its only unit.
                strUOMGroup = "QOPENRATE";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Quick Opening Rate", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("%/s", true, 1, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Two label-only entries with "sq" second spellings.
                strUOMGroup = "ROTATINERTIA";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Rotational Inertia", "MOM-INERTIA");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg-m2", "kg-sqm"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb-ft2", "lb-sqft"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // kg-m2/s is the factor-1 unit and lb-ft2/s is 0.04214016408537, the
                // kilogram-square-metres in one pound-square-foot.
                strUOMGroup = "FLOSSFACTOR";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Friction Power Loss Factor", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg-m2/s", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb-ft2/s", false, 0.04214016408537, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // newton and kg-m/s2 are label-only; kN is the integer 1000, and kgf 9.8067, tonf
                // 9964 and pdl 0.13826 are newtons per unit.
                strUOMGroup = "FORCE";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Force", "FORCE");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("newton", "Newton"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg-m/s2", "kg-m/s2"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kN", false, 1000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("dyn", "dyne"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgf", false, 9.8067, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("tonf", false, 9964, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbf"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("pdl", false, 0.13826, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // N-m and kg-m2/s2 are both 1; lbf-in at 0.1129847753015 is lbf-ft's
                // 1.355818222739 divided by 12.
                strUOMGroup = "TORQUE";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Torque", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("N-m", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg-m2/s2", false, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgf-m", false, 9.806613580198, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("tonf-ft", false, 3037.030513046, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbf-ft", false, 1.355818222739, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbf-in", false, 0.1129847753015, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // kg/m3 is the factor-1 unit with a single lb/ft3 entry at 16.01846337396.
                strUOMGroup = "ACTLIQDENSITY";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Actual Mass Density", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/m3", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lb/ft3", false, 16.01846337396, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // kW-h/h is the factor-1 unit, and kW-h/d is 1/24 of it.
                strUOMGroup = "ELECFLOW";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Electrical Flow", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kW-h/h", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kW-h/d", false, 0.04166666666667, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // mg/mile is the factor-1 unit, so mg/km is 1.609344: a mile is 1.609344 km, and a
                // value per km is that many times the value per mile.
                strUOMGroup = "EMISSIONS";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Emissions", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mg/mile", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mg/km", false, 1.609344, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Energy reads in joules: MW-hr is 3.5999999712E+9 and kW-yr 31535999983.85, close
                // to 3600000 J times 8760 hours. Btu(tc) and MMBtu(tc) differ by one million.
                strUOMGroup = "ENERGY";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Energy (Lrg)", "ENERGY");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MJ"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("GJ"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kW-hr", "kWhr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MW-hr", false, 3.5999999712E+9, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("J"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kW-yr", false, 31535999983.85, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cal"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kcal"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Mcal"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Gcal"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMkcal", "MMkcal"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbf-ft", "ft-lbf"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMBtu"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu(tc)", false, 1053.494501839, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMBtu(tc)", false, 1053494501.839, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // teFOE/kW-h is the factor-1 unit and bblFOE/kW-h is 0.1588302313793, the same
                // number FOEFACTOR uses for bblFOE/te.
                strUOMGroup = "ELECTRICFOE"; //teFOE/kW-h
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Electrical Fuel Oil Factor", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("teFOE/kW-h", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("bblFOE/kW-h", false, 0.1588302313793, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // teFOE/lb at 2204.622621849 is 1000/0.45359237, pounds per tonne, and bblFOE/lb
                // at 350.1607211324 is that times 0.1588302313793.
                strUOMGroup = "FOEFACTOR";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Fuel Oil eqv Factor", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("teFOE/te", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("bblFOE/lb", false, 350.1607211324, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("teFOE/lb", false, 2204.622621849, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("bblFOE/te", false, 0.1588302313793, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // teFOE/d is 1/24 of teFOE/h, lbFOE/h at 0.00045359237 is a pound in tonnes, and
                // each /d entry is its /h twin divided by 24, for example bblFOE/d at
                // 0.006617926307473.
                strUOMGroup = "FOEFLOW";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Fuel Oil eqv Mass Flowrate", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("teFOE/h", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("teFOE/d", false, 0.04166666666667, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("bblFOE/h", false, 0.1588302313793, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("bblFOE/d", false, 0.006617926307473, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbFOE/h", false, 0.00045359237, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbFOE/d", false, 0.00001889968208333, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // gPb/l equals kgPb/m3 at 1, and lTEL/m3 and ccTEL/l share 0.07389740530572
                // because a litre per cubic metre is a cubic centimetre per litre.
                strUOMGroup = "LEADLEVEL";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Lead Level in Gasoline", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgPb/m3", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gPb/l", false, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ccTEL/gal", false, 0.2797321088513, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lTEL/m3", false, 0.07389740530572, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ccTEL/Impgal", false, 0.2329257056523, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ccTEL/l", false, 0.07389740530572, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // 1/teFOE is the factor-1 unit; 1/lbFOE at 2204.622621849 counts pounds per tonne,
                // as a reciprocal unit scales inversely.
                strUOMGroup = "PERFOE";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Reciprocal FOE", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/teFOE", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/bblFOE", false, 6.296030619081, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/lbFOE", false, 2204.622621849, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Reciprocal mass scales inversely with the mass unit: 1/g is 1000, 1/tonne 0.001,
                // and 1/lb 2.204622621849, which is 1/0.45359237.
                strUOMGroup = "PERMASS";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Reciprocal Mass", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/kg", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/g", false, 1000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/tonne", false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/lb", false, 2.204622621849, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/ton", false, 0.0009842065276111, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/tn", false, 0.001102311310924, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/oz", false, 35.27396194958, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // The same inverse pattern for moles: 1/gmole is 1000 and 1/lbmole 2.204622621849.
                strUOMGroup = "PERMOLE";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Reciprocal Moles", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/kgmole", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/gmole", false, 1000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/lbmole", false, 2.204622621849, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Five label-only reciprocal time entries, each with a short second spelling.
                strUOMGroup = "PERTIME";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Reciprocal Time", "INVERSE-TIME");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/seconds", "1/sec"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/minutes", "1/min"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/hours", "1/hr"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/days", "1/day"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/years", "1/year"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);
                
                // 1/nm3 is the factor-1 unit; 1/knm3 is 0.001 and 1/knft3 a thousandth of 1/nft3.
                strUOMGroup = "PERVAPVOL";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Reciprocal Vapour Volume", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/nm3", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/knm3", false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/nft3", false, 35.31466672149, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/knft3", false, 0.03531466672149, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // gsteam/l equals kgsteam/m3 at 1; the two per-gallon entries differ because the
                // gallon sizes differ.
                strUOMGroup = "STEAMRATIO";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Steam Ratio", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kgsteam/m3", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbsteam/gal", false, 119.8264273169, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("gsteam/l", false, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbsteam/impgal", false, 99.7763726631, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // nm3 is the factor-1 unit; knm3 is 1000, and knft3 at 28.316846592 is 1000 times
                // nft3.
                strUOMGroup = "VAPVOL";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Vapour Volume", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("nm3", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("knm3", false, 1000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("nft3", false, 0.028316846592, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("knft3", false, 28.316846592, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // nm3/m3 is the factor-1 unit with two per-barrel labels; SCF/bbl here carries
                // 0.1685088453881, separate from GASOILRATIO's SCF/bbl entry.
                strUOMGroup = "VOLRATIO";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Volume Ratio", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("nm3/m3", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("nft3/bbl", false, 0.178107606679, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("SCF/bbl", false, 0.1685088453881, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Mkcal/m3 is written 4186.8000e6, that is 4186800000, while MJ/m3 and MMBtu/bbl
                // are label-only.
                strUOMGroup = "VOLSPECENER";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Volume Specific Energy", "VOL-ENTHALPY");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MJ/m3", "MJ/cum"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Mkcal/m3", false, 4186.8000e6, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMBtu/gal", false, 2.787162699391e+11, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMBtu/Impgal", false, 2.320798428144e+11, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MMBtu/bbl"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // vol/vol is the factor-1 unit, vol % is 0.01 and ppmvol 0.000001: a percent is a
                // hundredth and a ppm a millionth of the ratio. Two extra names follow.
                strUOMGroup = "VOLCONC";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Volume Concentration", strUOMGroup, false);
                szLabel = "vol/vol";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, true, 1, 0.0));
                szLabel = "vol %";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, false, 0.01, 0.0));
                szLabel = "ppmvol";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, false, 0.000001, 0.0));
                oHYSYSUOMGroup.AddHYSYSDisplayName("Volume Concentration ppm");
                oHYSYSUOMGroup.AddHYSYSDisplayName("Volume Ratio Concentration");
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // The same three steps for weight: wt/wt at 1, wt % at 0.01, ppmwt at 0.000001,
                // plus two extra names.
                strUOMGroup = "MASSCONC";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Mass Concentration", strUOMGroup, false);
                szLabel = "wt/wt";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, true, 1, 0.0));
                szLabel = "wt %";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, false, 0.01, 0.0));
                szLabel = "ppmwt";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, false, 0.000001, 0.0));
                oHYSYSUOMGroup.AddHYSYSDisplayName("Mass Concentration ppm");
                oHYSYSUOMGroup.AddHYSYSDisplayName("Mass Ratio Concentration");
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // The molar version of the same scale: mol/mol at 1, mol % at 0.01, ppmmol at
                // 0.000001, with its two extra names added in the reverse order of the other two
                // groups.
                strUOMGroup = "MOLCONC";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Molar Concentration", strUOMGroup, false);
                szLabel = "mol/mol";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, true, 1, 0.0));
                szLabel = "mol %";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, false, 0.01, 0.0));
                szLabel = "ppmmol";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, false, 0.000001, 0.0));
                oHYSYSUOMGroup.AddHYSYSDisplayName("Molar Ratio Concentration");
                oHYSYSUOMGroup.AddHYSYSDisplayName("Molar Concentration ppm");
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // %/% is the factor-1 unit with % and ppm; PERCENT also holds % and ppm,
                // label-only, under another key.
                strUOMGroup = "CONCENTRATION";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Concentration", strUOMGroup, false);
                szLabel = "%/%";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, true, 1, 0.0));
                szLabel = "%";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, false, 0.01, 0.0));
                szLabel = "ppm";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, false, 0.000001, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // C/(bbl/lb) is the factor-1 unit and F/(bbl/lb) is also given 1.
                strUOMGroup = "DEACTRATE";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Deactivation Rate", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("C/(bbl/lb)", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("F/(bbl/lb)", false, 1, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // A single-entry group; "mg KOH/g" is its only unit.
                strUOMGroup = "ACIDITY";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Acidity", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mg KOH/g", true, 1, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Two label-only entries with "volt" spellings.
                strUOMGroup = "ELECPOTENTIAL";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Electric Potential", "VOLTAGE");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("V", "volt"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mV", "mvolt"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // S/m is the factor-1 unit: S/cm is 100, S/ft 3.280839895013 = 1/0.3048, S/in
                // 39.37007874016 = 1/0.0254, and 1/ohm-m equals S/m.
                strUOMGroup = "ELECCOND";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Electrical Conductivity", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("S/m", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("S/cm", false, 100, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("S/ft", false, 3.280839895013, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("S/in", false, 39.37007874016, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/ohm-m", false, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("1/ohm-cm", false, 100, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // S-cm2/kgmole is 0.0001 for cm2 in m2, S-m2/gmole 1000 for kgmole per gmole, and
                // S-cm2/gmole 0.1 combining both; the cm2/ohm forms repeat those numbers.
                strUOMGroup = "MOLARELECCOND";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Molar Electrical Conductivity", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("S-m2/kgmole", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("S-cm2/kgmole", false, 0.0001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("S-m2/gmole", false, 1000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("S-cm2/gmole", false, 0.1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("S-ft2/lbmole", false, 0.2048140419826, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("S-in2/lbmole", false, 0.001422319735958, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cm2/ohm-kgmole", false, 0.0001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cm2/ohm-gmole", false, 0.1, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Uses the same numbers as PERFOE, since a cost per unit converts like the
                // reciprocal of that unit.
                strUOMGroup = "COSTPERFOE";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Cost Per FOE", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/teFOE", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/bblFOE", false, 6.296030619081, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/lbFOE", false, 2204.622621849, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Three-argument form with "UNIT-PRICE", and no unit passed true; Cost/kg is 1 and
                // the rest match PERMASS entry for entry.
                strUOMGroup = "COSTPERMASS";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Cost Per Mass", "UNIT-PRICE");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/kg", false, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/g", false, 1000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/tonne", false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/lb", false, 2.204622621849, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/ton", false, 0.0009842065276111, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/tn", false, 0.001102311310924, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/oz", false, 35.27396194958, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Three-argument form with "MOLE-PRICE"; the numbers match PERMOLE entry for
                // entry.
                strUOMGroup = "COSTPERMOLE";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Cost Per Mole", "MOLE-PRICE");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/kgmole", false, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/gmole", false, 1000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/lbmole", false, 2.204622621849, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Three-argument form with "VOLUME-PRICE"; the numbers match PERVOLUME entry for
                // entry, with Cost/L at 1000 and Cost/mL and Cost/cm3 at 1000000.
                strUOMGroup = "COSTPERVOLUME";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Cost Per Volume", "VOLUME-PRICE");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/m3", false, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/L", false, 1000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/mL", false, 1000000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/cm3", false, 1000000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/bbl", false, 6.289810609337, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/ft3", false, 35.31447540347, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Cost/gal", false, 264.1720523581, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // kJ/s-m1.64 is the factor-1 unit; the kJ/h form is 1/3600 and the W form 0.001.
                // Here Btu/hr and Btu/h both carry 0.002056782703299, unlike the groups where the
                // "hr" spelling has no number.
                strUOMGroup = "APIFIREEQNCORR";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "API Fire Equation Constant", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/h-m1.64", false, 0.0002777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kJ/s-m1.64", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("W/m1.64", false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/hr-ft1.64", false, 0.002056782703299, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Btu/h-ft1.64", false, 0.002056782703299, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // The productivity-index and Jones groups below each hold one factor-1 unit and
                // nothing to convert to. GASRATERECIP and LIQRATERECIP both use the label "s/sm3",
                // kept apart only by their keys.
                strUOMGroup = "DISTGASPI";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Distributed Gas Specific Productivity Index", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("sm3/s-Pa2-m", true, 1, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                strUOMGroup = "DISTLIQPI";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Distributed Liquid Specific Productivity Index", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("sm3/s-Pa-m", true, 1, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                strUOMGroup = "GASPI";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Gas Specific Productivity Index", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("sm3/s-Pa2", true, 1, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                strUOMGroup = "GASRATERECIP";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Reciprocal Gas Volume Flow", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("s/sm3", true, 1, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                strUOMGroup = "JONESGASA";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Jones Gas A", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Pa2/sm6-s2", true, 1, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                strUOMGroup = "JONESGASB";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Jones Gas B", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Pa2/sm3-s", true, 1, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                strUOMGroup = "JONESLIQA";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Jones Liq A", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Pa-s2/sm6", true, 1, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                strUOMGroup = "JONESLIQB";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Jones Liquid B", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Pa/sm3-s", true, 1, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // sm3/s/Pa is the factor-1 unit and stb/d/psi is 2.66887879995e-10; this is the
                // only group of this run with a second entry.
                strUOMGroup = "LIQPI";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Liquid Specific Productivity Index", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("sm3/s/Pa", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("stb/d/psi", false, 2.66887879995e-10, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                strUOMGroup = "LIQRATERECIP";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Reciprocal Liquid Volume Flow", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("s/sm3", true, 1, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // A single-entry group; m2 is its only unit.
                strUOMGroup = "PERMEABILITYRES";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Reservoir Permeability", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("m2", true, 1, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // A single-entry group; "Shots/m2" is its only unit.
                strUOMGroup = "SHOTS";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Shots", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Shots/m2", true, 1, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Two label-only entries, deg and rad.
                strUOMGroup = "ANGLE";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Angle", "ANGLE");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("deg"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("rad"));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // kJ/kg is the factor-1 unit and m2/s2 is 0.001, since one m2/s2 is one J/kg; HEAD
                // lists these labels too but without numbers.
                strUOMGroup = "FLUIDPOTENTIAL"; 
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Fluid Potential", strUOMGroup, false);
                szLabel = "kJ/kg";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, true, 1, 0.0));
                szLabel = "m2/s2";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, false, 0.001, 0.0));
                szLabel = "lbf-ft/lbm";
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits(szLabel, false, 0.002989044959054, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // This is the only group in the method whose factor-1 unit also carries a nonzero
                // offset. Every C entry's offset is 273.15 times its factor, for example 60 ×
                // 273.15 = 16389.0 for C/(Kg/min) and 3.6 × 273.15 = 983.34 for C/(tonne/h), while
                // the K and R entries carry offset 0.0.
                strUOMGroup = "FLOWTOTEMPLINK";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Flow To Temp Link Coeff", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("C/(Kg/h)", false, 3600, 983339.9999999999));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("C/(Kg/min)", false, 60, 16389.0));
                // 1 / 1.0 is a double division giving 1.0, so the offset folds to 273.15, matching
                // factor 1 × 273.15.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("C/(Kg/s)", true, 1, 273.15 * (1 / 1.0)));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("C/(Kg/d)", false, 86400, 23600159.999999996));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("C/(tonne/d)", false, 86.4, 23600.16));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("C/(tonne/h)", false, 3.6, 983.3399999999999));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("C/(g/h)", false, 3600000, 983339999.9999999));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("C/(g/min)", false, 60000, 16388999.999999998));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("C/(g/s)", false, 1000, 273150.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("K/(Kg/h)", false, 3600, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("K/(Kg/min)", false, 60, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("K/(Kg/s)", false, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("K/(Kg/d)", false, 86400, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("K/(tonne/d)", false, 86.4, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("K/(tonne/h)", false, 3.6, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("K/(g/h)", false, 3600000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("K/(g/min)", false, 60000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("K/(g/s)", false, 1000, 0.0));
                // The F entries follow the same rule with about 255.3722 in place of 273.15:
                // 4.4092 × 255.3722 ≈ 1125.987 for F/(Mlb/hr) and 2.2046 × 255.3722 ≈ 562.994 for
                // F/(tn(short)/h). Each F factor equals its R twin's.
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("F/(lb/hr)", false, 4409.2, 1125987.2022222213));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("F/(Mlb/hr)", false, 4.4092, 1125.9872022222212));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("F/(lb/day)", false, 105821.86, 27023963.547888864));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("F/(klb/day)", false, 105.82185999999999, 27023.963547888863));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("F/(tn(short)/h)", false, 2.2046, 562.9936011111106));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("F/(tn(short)/d)", false, 52.91092999999999, 13511.981773944432));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("R/(lb/hr)", false, 4409.2, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("R/(Mlb/hr)", false, 4.4092, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("R/(lb/day)", false, 105821.86, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("R/(klb/day)", false, 105.82185999999999, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("R/(tn(short)/h)", false, 2.2046, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("R/(tn(short)/d)", false, 52.91092999999999, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // The inverse link group passes no offsets: C and K entries share each factor, as
                // do F and R. (lb/hr)/F at 0.0002267985122018 is about 0.45359237/3600 × 1.8, the
                // 1.8 coming from the degree F in the denominator.
                strUOMGroup = "TEMPTOFLOWLINK";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Temp To Flow Link Coeff", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(Kg/h)/C", false, 0.0002777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(Kg/min)/C", false, 0.01666666666667, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(Kg/s)/C", false, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(Kg/d)/C", false, 0.00001157407407407, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(tonne/d)/C", false, 0.01157407407407, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(tonne/h)/C", false, 0.2777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(g/h)/C", false, 0.0000002777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(g/min)/C", false, 0.00001666666666667, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(g/s)/C", false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(Kg/h)/K", false, 0.0002777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(Kg/min)/K", false, 0.01666666666667, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(Kg/s)/K", true, 1.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(Kg/d)/K", false, 0.00001157407407407, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(tonne/d)/K", false, 0.01157407407407, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(tonne/h)/K", false, 0.2777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(g/h)/K", false, 0.0000002777777777778, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(g/min)/K", false, 0.00001666666666667, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(g/s)/K", false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(lb/hr)/F", false, 0.0002267985122018, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(Mlb/hr)/F", false, 0.2267985122018, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(lb/day)/F", false, 0.000009449843349947, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(klb/day)/F", false, 0.009449843349947, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(tn(short)/h)/F", false, 0.4535970244035, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(tn(short)/d)/F", false, 0.01889968669989, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(lb/hr)/R", false, 0.0002267985122018, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(Mlb/hr)/R", false, 0.2267985122018, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(lb/day)/R", false, 0.000009449843349947, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(klb/day)/R", false, 0.009449843349947, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(tn(short)/h)/R", false, 0.4535970244035, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("(tn(short)/d)/R", false, 0.01889968669989, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // Design pressure holds gauge labels with offset 0.0 and pascal factors: mbar_g
                // 100.0, atm_g 101325.0, and torr_g and mmHg(0C)_g both 133.3224008965.
                strUOMGroup = "DESIGNPRESSURE";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Design Pressure", "DESIGN-PRES");
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kPag", "kPa-gauge"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MPag", "mPa-gauge"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("bar_g", "barg"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mbar_g", false, 100.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("N/m2_g", "N/sqm-gauge"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("atm_g", false, 101325.0, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ate", false, 98066.52048217, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kg/cm2_g", false, 98066.52048217, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("psig"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("lbf/ft2_g", "lbf/sqft-gauge"));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("torr_g", false, 133.3224008965, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("mmHg(0C)_g", false, 133.3224008965, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("inHg(32F)_g", false, 3386.395899481, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("inHg(60F)_g", false, 3376.849669406, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("cmH2O(4C)_g", false, 98.06382778423, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("inH2O(60F)_g", false, 248.8399702686, 0.0));
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);

                // kPa is the factor-1 unit: MPa and N/mm2 are both 1000, GPa 1000000, Pa 0.001,
                // and ksi at 6894.759087 is 1000 times psi at 6.8947590870.
                strUOMGroup = "MECHSTRESS";
                oHYSYSUOMGroup = new HYSYSPhysicalType(strUOMGroup, "Mechanical Stress", strUOMGroup, false);
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("kPa", true, 1, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("MPa", false, 1000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("GPa", false, 1000000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("Pa", false, 0.001, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("N/mm2", false, 1000, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("ksi", false, 6894.759087, 0.0));
                oHYSYSUOMGroup.AddHYSYSUnits(new HYSYSUnits("psi", false, 6.8947590870, 0.0));
                // MECHSTRESS is the last group stored; reaching the end of the try without a throw
                // leaves strError empty.
                m_dicHYSYSPhysicalType.Add(strUOMGroup, oHYSYSUOMGroup);
                }
            catch (Exception ex)
            {
                // The message and stack trace go into the returned text instead of being rethrown.
                // Groups stored before the failure stay in the dictionary.
                strError = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Appends the routine name only on failure. GetCurrentMethod().ToString() includes the
            // return type, so the tail reads "Routine=HYSYSUOMSystem.System.String
            // InitializeHYSYSPhysicalTypes()".
            if (strError.Length > 0) {strError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "."  + System.Reflection.MethodBase.GetCurrentMethod().ToString();}
            // Empty after a full run or the early return; otherwise the text built in the catch
            // and extended above.
            return strError;

        }

        #endregion
                #region "Declarations"

        /// <summary>
        /// Public and static, so any code in the process can read or change it; it is created empty
        /// when the type initializes, which is why the guard treats a count of 0 as not yet loaded.
        /// Keys use the default comparer, which is case-sensitive, so "press" does not find
        /// "PRESS".
        /// </summary>
        public static Dictionary<string, HYSYSPhysicalType> m_dicHYSYSPhysicalType = new Dictionary<string, HYSYSPhysicalType>();     // Physical class dictionary of selected HYSYSUnit for internal use

        #endregion
    }
}
