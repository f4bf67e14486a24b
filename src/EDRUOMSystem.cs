/*
 * Fills a shared, static lookup from dimension names such as "Length" or "Pressure" to
 * EDRPhysicalType objects, each holding an ordered list of EDRUnits and any extra display names.
 * InitializeEDRPhysicalTypes is the only method, and nothing else here fills m_dicEDRPhysicalType,
 * so callers must run it before reading the dictionary. It builds every type in one pass inside a
 * single try block. It reports failure through its string return value instead of throwing. A
 * later call on a dictionary that already has entries returns at once with an empty string.
 */
using System;
using System.Collections.Generic;

namespace WelraRel
{
  /// <summary>
  /// Has only static members, so the dictionary and every EDRPhysicalType in it are shared by all
  /// callers in the application domain; creating an instance adds no state of its own.
  /// </summary>
  public class EDRUOMSystem
  {
    /// <summary>
    /// Keyed by dimensionname exactly as written, using the default case-sensitive string comparer,
    /// so "invLength" and "InvLength" would be different keys. Names passed to AddEDRDisplayName
    /// are not keys, so looking up "Angel2" or "Speed" directly finds nothing. The field is public
    /// and mutable, so other code can add or clear entries, and that changes what the Count check
    /// in the initializer sees.
    /// </summary>
    public static Dictionary<string, EDRPhysicalType> m_dicEDRPhysicalType 
      = new Dictionary<string, EDRPhysicalType>();
    /// <summary>
    /// Returns an empty string on success or when the dictionary already has entries, and
    /// diagnostic text otherwise; exceptions raised inside the try block are caught and turned into
    /// that text. Each block below follows one pattern: set dimensionname, create ept, add its
    /// units in order, add any display names, then store ept under dimensionname.
    /// </summary>
    public static string InitializeEDRPhysicalTypes()
    {
      // Stays empty unless the catch block runs, and its length is the only signal the later
      // branch uses to decide whether to add the routine name.
      string errmsg = "";
      // One try covers every block, so a failure anywhere stops the build at that point and skips
      // all later types.
      try
      {
        // Even one existing entry makes the call a no-op that returns the empty string. If an
        // exception stopped an earlier run partway, the entries added before it remain, and this
        // check then treats the dictionary as filled.
        if (m_dicEDRPhysicalType.Count > 0)
        {
          return errmsg;
        }
        // The same local is passed as the constructor's first argument and used as the dictionary
        // key, so in every block the key and the type's own name are the same string.
        string dimensionname = "Acceleration";
        // Two-argument form: the dimension name plus a second, upper-case string that differs from
        // it. The other form, first seen at AreaPerUnit, passes the name twice followed by false.
        EDRPhysicalType ept = new EDRPhysicalType(dimensionname, "ACCELERATION");
        // Units are added in the order written. Here each EDRUnits gets two strings; other blocks
        // use a one-string form, a string-bool form, a string-bool-number form and, only under
        // Length, a two-string-bool-number form.
        ept.AddEDRUnits(new EDRUnits("m/s2", "m/sqsec"));
        ept.AddEDRUnits(new EDRUnits("ft/s2", "ft/sqsec"));
        // Dictionary.Add throws ArgumentException when the key already exists, so a repeated
        // dimensionname anywhere below would send the run to the catch block, keeping the entries
        // added before it.
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "Angle";
        ept = new EDRPhysicalType(dimensionname, "ANGLE");
        ept.AddEDRUnits(new EDRUnits("Degrees", "deg"));
        ept.AddEDRUnits(new EDRUnits("Radians", "rad"));
        // Display names are attached to the type object only; the dictionary key for this entry
        // stays "Angle".
        ept.AddEDRDisplayName("Angel2");
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "Area";
        ept = new EDRPhysicalType(dimensionname, "AREA");
        ept.AddEDRUnits(new EDRUnits("m2", "sqm"));
        ept.AddEDRUnits(new EDRUnits("ft2", "sqft"));
        ept.AddEDRUnits(new EDRUnits("in2", "sqin"));
        ept.AddEDRUnits(new EDRUnits("cm2", "sqcm"));
        // First entry that passes false and a number instead of a second string; 0.83612736 equals
        // 0.9144 squared, and 0.9144 m is the international yard.
        ept.AddEDRUnits(new EDRUnits("yd2", false, 0.83612736));
        ept.AddEDRUnits(new EDRUnits("mm2", "sqmm"));
        // Area is one of four types that get three extra display names; Length, Pressure and
        // UnitLessLarge are the others.
        ept.AddEDRDisplayName("AreaSmall");
        ept.AddEDRDisplayName("Area2");
        ept.AddEDRDisplayName("AreaSmall2");
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "AreaPerUnit";
        // Three-argument form: the name is passed twice and the third argument is false. In every
        // block built this way only the first unit is passed true and the rest false, and no
        // two-argument block passes true to any unit.
        ept = new EDRPhysicalType(dimensionname, dimensionname, false);
        ept.AddEDRUnits(new EDRUnits("m2/m", true));
        // 0.3048 is the length of one foot in metres. The in2/in, cm2/cm and mm2/mm entries that
        // follow hold 0.0254, 0.01 and 0.001, the metre lengths of an inch, a centimetre and a
        // millimetre.
        ept.AddEDRUnits(new EDRUnits("ft2/ft", false, 0.3048));
        ept.AddEDRUnits(new EDRUnits("in2/in", false, 0.0254));
        ept.AddEDRUnits(new EDRUnits("cm2/cm", false, 0.01));
        ept.AddEDRUnits(new EDRUnits("mm2/mm", false, 0.001));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "Currency";
        ept = new EDRPhysicalType(dimensionname, "FISCAL");
        // Currency mixes two-string units with numeric ones; RMB, Real, Bolivar and Peso take the
        // false-and-number form, and the rest get a symbol-like second string.
        ept.AddEDRUnits(new EDRUnits("Dollar(US)", "$"));
        ept.AddEDRUnits(new EDRUnits("Yen(Japan)", "Jap¥"));
        ept.AddEDRUnits(new EDRUnits("HKD(Hong Kong)", "HK$"));
        ept.AddEDRUnits(new EDRUnits("RMB(China)", false, 0.120751));
        ept.AddEDRUnits(new EDRUnits("Pound(UK)", "UK£"));
        ept.AddEDRUnits(new EDRUnits("Rupee(India)", "R"));
        ept.AddEDRUnits(new EDRUnits("Dollar(Canada)", "Can$"));
        ept.AddEDRUnits(new EDRUnits("Real(Brazil)", false, 0.3416));
        ept.AddEDRUnits(new EDRUnits("Bolivar(Venezuela)", false, 0.0005208));
        ept.AddEDRUnits(new EDRUnits("Euro(EU)", "€"));
        ept.AddEDRUnits(new EDRUnits("Peso(Mexico)", false, 0.0878));
        ept.AddEDRUnits(new EDRUnits("Franc(Swiss)", "SFr"));
        ept.AddEDRDisplayName("Currency2");
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "CurrencyOld";
        // CurrencyOld reuses unit names from Currency, such as "Dollar(US)" and "Euro(EU)", but
        // they sit in a separate EDRPhysicalType under a different key, so they do not clash.
        // Every unit after the first carries a number.
        ept = new EDRPhysicalType(dimensionname, dimensionname, false);
        ept.AddEDRUnits(new EDRUnits("Dollar(US)", true));
        ept.AddEDRUnits(new EDRUnits("Yen(Japan)", false, 0.0077775));
        ept.AddEDRUnits(new EDRUnits("Mark(German)", false, 0.551998));
        ept.AddEDRUnits(new EDRUnits("Franc(France)", false, 0.164867));
        ept.AddEDRUnits(new EDRUnits("HKD(Hong Kong)", false, 0.129082));
        ept.AddEDRUnits(new EDRUnits("RMB(China)", false, 0.120351));
        ept.AddEDRUnits(new EDRUnits("Lire(Italy)", false, 0.000559));
        ept.AddEDRUnits(new EDRUnits("Peseta(Spain)", false, 0.006511));
        ept.AddEDRUnits(new EDRUnits("Pound(UK)", false, 1.6484));
        ept.AddEDRUnits(new EDRUnits("Rupee(India)", false, 0.025471));
        ept.AddEDRUnits(new EDRUnits("Dollar(Canada)", false, 0.702642));
        ept.AddEDRUnits(new EDRUnits("Real(Brazil)", false, 0.885347));
        ept.AddEDRUnits(new EDRUnits("Bolivar(Venezuela)", false, 0.001934));
        ept.AddEDRUnits(new EDRUnits("Franc(Belgium)", false, 0.026752));
        ept.AddEDRUnits(new EDRUnits("Guilder(Netherlands)", false, 0.489812));
        ept.AddEDRUnits(new EDRUnits("Euro(EU)", false, 1.0915));
        ept.AddEDRUnits(new EDRUnits("Peso(Mexico)", false, 0.116509));
        ept.AddEDRUnits(new EDRUnits("Franc(Swiss)", false, 0.682454));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "CurrencyUnit";
        ept = new EDRPhysicalType(dimensionname, "UNIT-PRICE");
        // CurrencyUnit has only two units, both in the two-string form and with no display names.
        ept.AddEDRUnits(new EDRUnits("USD/lb", "$/lb"));
        ept.AddEDRUnits(new EDRUnits("USD/kg", "$/kg"));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "Density";
        ept = new EDRPhysicalType(dimensionname, "DENSITY");
        ept.AddEDRUnits(new EDRUnits("kg/m3", "kg/cum"));
        ept.AddEDRUnits(new EDRUnits("lb/in3", false, 27679.9047));
        ept.AddEDRUnits(new EDRUnits("g/cm3", "gm/cc"));
        ept.AddEDRUnits(new EDRUnits("lb/ft3", "lb/cuft"));
        ept.AddEDRUnits(new EDRUnits("g/m3", "gm/cum"));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "Diffusivity";
        ept = new EDRPhysicalType(dimensionname, "DIFFUSIVITY");
        ept.AddEDRUnits(new EDRUnits("m2/s", "sqm/sec"));
        ept.AddEDRUnits(new EDRUnits("ft2/hr", "sqft/hr"));
        ept.AddEDRUnits(new EDRUnits("cm2/s", "sqcm/sec"));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "EffectiveMass";
        ept = new EDRPhysicalType(dimensionname, "MASS-PER-LEN");
        // One-string form: only a name is passed for kg/m and lb/ft, and the same form recurs for
        // many plain symbols below.
        ept.AddEDRUnits(new EDRUnits("kg/m"));
        ept.AddEDRUnits(new EDRUnits("lb/ft"));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "Elasticity";
        ept = new EDRPhysicalType(dimensionname, dimensionname, false);
        // The "10E+6*" and "10E+3*" prefixes are part of the unit name strings; nothing in this
        // method reads the numbers inside them.
        ept.AddEDRUnits(new EDRUnits("10E+6*psi", true));
        ept.AddEDRUnits(new EDRUnits("10E+3*N/mm2", false, 0.1450377));
        ept.AddEDRUnits(new EDRUnits("10E+3*kgf/mm", false, 1.4223344));
        ept.AddEDRUnits(new EDRUnits("N/m2", false, 0.0001450377));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "Energy";
        ept = new EDRPhysicalType(dimensionname, "ENERGY");
        ept.AddEDRUnits(new EDRUnits("J"));
        ept.AddEDRUnits(new EDRUnits("kJ"));
        ept.AddEDRUnits(new EDRUnits("BTU", "Btu"));
        ept.AddEDRUnits(new EDRUnits("cal"));
        ept.AddEDRUnits(new EDRUnits("kcal"));
        ept.AddEDRUnits(new EDRUnits("ft*lbf", "ft-lbf"));
        ept.AddEDRUnits(new EDRUnits("ft*pundal", false, 0.04214011));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "Force";
        ept = new EDRPhysicalType(dimensionname, "FORCE");
        ept.AddEDRUnits(new EDRUnits("N", "Newton"));
        ept.AddEDRUnits(new EDRUnits("kgf"));
        ept.AddEDRUnits(new EDRUnits("lbf"));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "Frequency";
        ept = new EDRPhysicalType(dimensionname, "FREQUENCY");
        ept.AddEDRUnits(new EDRUnits("Hz"));
        ept.AddEDRUnits(new EDRUnits("kHz"));
        ept.AddEDRUnits(new EDRUnits("MHz"));
        ept.AddEDRUnits(new EDRUnits("cycle/s", "rps"));
        ept.AddEDRDisplayName("Frequency2");
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "HeadSlope";
        ept = new EDRPhysicalType(dimensionname, dimensionname, false);
        ept.AddEDRUnits(new EDRUnits("mm/m", true));
        ept.AddEDRUnits(new EDRUnits("in/ft", false, 83.333));
        // m/m gets 1000, and in/ft gets 83.333, which is close to 1000 divided by 12.
        ept.AddEDRUnits(new EDRUnits("m/m", false, 1000));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "HeatExchanged";
        ept = new EDRPhysicalType(dimensionname, "ENTHALPY-FLO");
        // The unit names here repeat under Power with the same second strings, and BTU/s gets
        // 1055.05596 in both. Only the last entries differ: MW and "MMkcal/hr" here, hp and
        // "Gcal/hr" under Power.
        ept.AddEDRUnits(new EDRUnits("W", "Watt"));
        ept.AddEDRUnits(new EDRUnits("kW"));
        ept.AddEDRUnits(new EDRUnits("BTU/h", "Btu/hr"));
        ept.AddEDRUnits(new EDRUnits("BTU/s", false, 1055.05596));
        // kBTU/h is paired with "MBtu/hr" and MBTU/h with "MMBtu/hr", so the two strings of one
        // unit need not share a prefix; Power uses the same pairing.
        ept.AddEDRUnits(new EDRUnits("kBTU/h", "MBtu/hr"));
        ept.AddEDRUnits(new EDRUnits("MBTU/h", "MMBtu/hr"));
        ept.AddEDRUnits(new EDRUnits("cal/s", "cal/sec"));
        ept.AddEDRUnits(new EDRUnits("kcal/h", "kcal/hr"));
        ept.AddEDRUnits(new EDRUnits("MW"));
        ept.AddEDRUnits(new EDRUnits("Mkcal/h", "MMkcal/hr"));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "HeatFlux";
        ept = new EDRPhysicalType(dimensionname, "FLUX-HEAT-AR");
        ept.AddEDRUnits(new EDRUnits("W/m2", "Watt/sqm"));
        ept.AddEDRUnits(new EDRUnits("BTU/(h*ft2)", "Btu/hr-sqft"));
        ept.AddEDRUnits(new EDRUnits("BTU/(s*ft2)", false, 11356.526682216));
        ept.AddEDRUnits(new EDRUnits("W/cm2", false, 10000));
        ept.AddEDRUnits(new EDRUnits("cal/(s*cm2)", false, 41868));
        ept.AddEDRUnits(new EDRUnits("kcal/(h*m2)", "kcal/h-m2"));
        ept.AddEDRUnits(new EDRUnits("kW/m2", "kW/sqm"));
        // HeatDuty is a display name on HeatFlux, not a dictionary key of its own.
        ept.AddEDRDisplayName("HeatDuty");
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "HeatTransferCoef";
        ept = new EDRPhysicalType(dimensionname, "HEAT-TRANS-C");
        ept.AddEDRUnits(new EDRUnits("W/(m2*K)", "Watt/sqm-K"));
        ept.AddEDRUnits(new EDRUnits("BTU/(s*ft2*F)", false, 20441.7504));
        ept.AddEDRUnits(new EDRUnits("BTU/(h*ft2*F)", "Btu/hr-sqft-F"));
        ept.AddEDRUnits(new EDRUnits("cal/(s*cm2*C)", false, 41840));
        ept.AddEDRUnits(new EDRUnits("kcal/(h*m2*C)", "kcal/hr-sqm-C"));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "invLength";
        ept = new EDRPhysicalType(dimensionname, "INVERSE-LENG");
        ept.AddEDRUnits(new EDRUnits("#/m", "1/m"));
        ept.AddEDRUnits(new EDRUnits("#/in", "1/in"));
        ept.AddEDRUnits(new EDRUnits("#/ft", "1/ft"));
        ept.AddEDRUnits(new EDRUnits("#/mm", "1/mm"));
        ept.AddEDRDisplayName("invLengthShort");
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "LatentHeat";
        ept = new EDRPhysicalType(dimensionname, "MASS-ENTHALP");
        ept.AddEDRUnits(new EDRUnits("kJ/kg"));
        ept.AddEDRUnits(new EDRUnits("BTU/lb", "Btu/lb"));
        ept.AddEDRUnits(new EDRUnits("kcal/kg"));
        ept.AddEDRUnits(new EDRUnits("J/kg"));
        ept.AddEDRUnits(new EDRUnits("J/g"));
        ept.AddEDRUnits(new EDRUnits("cal/g", "cal/gm"));
        ept.AddEDRUnits(new EDRUnits("cal/kg"));
        ept.AddEDRUnits(new EDRUnits("MJ/kg"));
        ept.AddEDRUnits(new EDRUnits("KBTU/lb", "MBtu/lb"));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "Length";
        ept = new EDRPhysicalType(dimensionname, "LENGTH");
        ept.AddEDRUnits(new EDRUnits("m", "meter"));
        ept.AddEDRUnits(new EDRUnits("ft"));
        ept.AddEDRUnits(new EDRUnits("in"));
        ept.AddEDRUnits(new EDRUnits("cm"));
        ept.AddEDRUnits(new EDRUnits("mm"));
        ept.AddEDRUnits(new EDRUnits("km"));
        ept.AddEDRUnits(new EDRUnits("mile"));
        ept.AddEDRUnits(new EDRUnits("mu"));
        ept.AddEDRUnits(new EDRUnits("angstrom"));
        // The only four-argument unit: two strings, false and 304800, which is 1,000,000 times
        // 0.3048.
        ept.AddEDRUnits(new EDRUnits("MMft", "mft", false, 304800));
        ept.AddEDRDisplayName("LengthLong");
        ept.AddEDRDisplayName("LengthShort");
        ept.AddEDRDisplayName("LengthShort2");
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "Mass";
        ept = new EDRPhysicalType(dimensionname, "MASS");
        ept.AddEDRUnits(new EDRUnits("kg"));
        ept.AddEDRUnits(new EDRUnits("lb"));
        // slug gets 14.5939, the same number that slug/s gets under MassFlowrate.
        ept.AddEDRUnits(new EDRUnits("slug", false, 14.5939));
        ept.AddEDRUnits(new EDRUnits("g", "gm"));
        ept.AddEDRUnits(new EDRUnits("metric ton", "tonne"));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "MassFlowrate";
        ept = new EDRPhysicalType(dimensionname, "MASS-FLOW");
        ept.AddEDRUnits(new EDRUnits("kg/s", "kg/sec"));
        ept.AddEDRUnits(new EDRUnits("kg/h", "kg/hr"));
        ept.AddEDRUnits(new EDRUnits("kg/min"));
        ept.AddEDRUnits(new EDRUnits("lb/h", "lb/hr"));
        ept.AddEDRUnits(new EDRUnits("lb/s", "lb/sec"));
        ept.AddEDRUnits(new EDRUnits("lb/min"));
        ept.AddEDRUnits(new EDRUnits("slug/s", false, 14.5939));
        // 0.004053861111 is 14.5939 divided by 3600, the slug/s number spread over the seconds in
        // one hour.
        ept.AddEDRUnits(new EDRUnits("slug/h", false, 0.004053861111));
        ept.AddEDRDisplayName("MassFlowrateSmall");
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "MassFlowrateUnit";
        ept = new EDRPhysicalType(dimensionname, dimensionname, false);
        ept.AddEDRUnits(new EDRUnits("lb/h/ft", true));
        // The numbers in this block are linked by factors of 60: 1.488164042 × 60 = 89.28984252
        // for kg/min/m, and 89.28984252 × 60 = 5357.3905512 for kg/s/m. lb/min/ft gets 60 itself.
        ept.AddEDRUnits(new EDRUnits("kg/h/m", false, 1.488164042));
        ept.AddEDRUnits(new EDRUnits("lb/min/ft", false, 60));
        ept.AddEDRUnits(new EDRUnits("kg/min/m", false, 89.28984252));
        ept.AddEDRUnits(new EDRUnits("kg/s/m", false, 5357.3905512));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "MassSpecificHeat";
        ept = new EDRPhysicalType(dimensionname, dimensionname, false);
        ept.AddEDRUnits(new EDRUnits("kJ/C", true));
        // BTU/F is 1.8991 here, cal/C is 0.0041868, and kcal/C is 4.1868. The table's values are kept as
        // written; no value is derived from another at run time.
        ept.AddEDRUnits(new EDRUnits("BTU/F", false, 1.8991));
        ept.AddEDRUnits(new EDRUnits("cal/C", false, 0.0041868));
        // kcal/C gets 4.1868, which is 1000 times the 0.0041868 given to cal/C.
        ept.AddEDRUnits(new EDRUnits("kcal/C", false, 4.1868));
        ept.AddEDRUnits(new EDRUnits("J/K", false, 0.001));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "MassVelocity";
        ept = new EDRPhysicalType(dimensionname, "MASS-FLUX");
        ept.AddEDRUnits(new EDRUnits("kg/s/m2", "kg/sqm-s"));
        ept.AddEDRUnits(new EDRUnits("lb/h/ft2", "lb/sqft-hr"));
        ept.AddEDRUnits(new EDRUnits("lb/s/ft2", "lb/sqft-s"));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "MolarVolume";
        ept = new EDRPhysicalType(dimensionname, "MOLE-VOLUME");
        ept.AddEDRUnits(new EDRUnits("m3/kmole", "cum/kmol"));
        ept.AddEDRUnits(new EDRUnits("ft3/lbmole", "cuft/lbmol"));
        ept.AddEDRUnits(new EDRUnits("cm3/gmole", "cc/mol"));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "MolecularVolume";
        ept = new EDRPhysicalType(dimensionname, dimensionname, false);
        ept.AddEDRUnits(new EDRUnits("m3/mole", true));
        // The metric entries differ by factors of 1000: cm3/mole gets 0.000001 and mm3/mole gets
        // 0.000000001.
        ept.AddEDRUnits(new EDRUnits("cm3/mole", false, 0.000001));
        ept.AddEDRUnits(new EDRUnits("in3/mole", false, 0.0000163871));
        ept.AddEDRUnits(new EDRUnits("mm3/mole", false, 0.000000001));
        ept.AddEDRUnits(new EDRUnits("ft3/mole", false, 0.02831685));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "Percent";
        ept = new EDRPhysicalType(dimensionname, "CONTENTS");
        // The unit here is named with a single hyphen, the same name UnitLessLarge uses. They
        // belong to different types and keys, so they do not clash.
        ept.AddEDRUnits(new EDRUnits("-", "percent"));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "Power";
        ept = new EDRPhysicalType(dimensionname, "POWER");
        ept.AddEDRUnits(new EDRUnits("W", "Watt"));
        ept.AddEDRUnits(new EDRUnits("kW"));
        ept.AddEDRUnits(new EDRUnits("BTU/h", "Btu/hr"));
        ept.AddEDRUnits(new EDRUnits("BTU/s", false, 1055.05596));
        ept.AddEDRUnits(new EDRUnits("kBTU/h", "MBtu/hr"));
        ept.AddEDRUnits(new EDRUnits("MBTU/h", "MMBtu/hr"));
        ept.AddEDRUnits(new EDRUnits("cal/s", "cal/sec"));
        ept.AddEDRUnits(new EDRUnits("kcal/h", "kcal/hr"));
        ept.AddEDRUnits(new EDRUnits("hp"));
        ept.AddEDRUnits(new EDRUnits("Mkcal/h", "Gcal/hr"));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "Pressure";
        ept = new EDRPhysicalType(dimensionname, "PRESSURE");
        ept.AddEDRUnits(new EDRUnits("Pa"));
        ept.AddEDRUnits(new EDRUnits("psi"));
        ept.AddEDRUnits(new EDRUnits("bar"));
        ept.AddEDRUnits(new EDRUnits("kPa"));
        ept.AddEDRUnits(new EDRUnits("atm"));
        ept.AddEDRUnits(new EDRUnits("MPa"));
        ept.AddEDRUnits(new EDRUnits("inHg", "in-Hg"));
        ept.AddEDRUnits(new EDRUnits("inH2O", "in-Water"));
        ept.AddEDRUnits(new EDRUnits("mmHg"));
        ept.AddEDRUnits(new EDRUnits("torr"));
        ept.AddEDRUnits(new EDRUnits("lbf/ft2", "lbf/sqft"));
        ept.AddEDRUnits(new EDRUnits("kgf/cm2", "kg/sqcm"));
        // Pressure and Stress give the same numbers to N/mm2 (1000000) and kgf/mm2 (9806650). Here
        // kgf/cm2 has a second string, while Stress gives it 98066.5, one hundredth of 9806650.
        ept.AddEDRUnits(new EDRUnits("dyne/cm2", false, 0.1));
        ept.AddEDRUnits(new EDRUnits("poundal/ft2", false, 1.488164));
        ept.AddEDRUnits(new EDRUnits("kgf/mm2", false, 9806650));
        ept.AddEDRUnits(new EDRUnits("mmH2O", "mm-water"));
        ept.AddEDRUnits(new EDRUnits("N/mm2", false, 1000000));
        ept.AddEDRUnits(new EDRUnits("N/m2", "N/sqm"));
        // Pressure2, HeadPressure and PressureLow are display names on this type, not dictionary
        // keys.
        ept.AddEDRDisplayName("Pressure2");
        ept.AddEDRDisplayName("HeadPressure");
        ept.AddEDRDisplayName("PressureLow");
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "PressureGradient";
        ept = new EDRPhysicalType(dimensionname, "PDROP-PER-HT");
        ept.AddEDRUnits(new EDRUnits("Pa/m"));
        ept.AddEDRUnits(new EDRUnits("psi/ft"));
        ept.AddEDRUnits(new EDRUnits("bar/m"));
        ept.AddEDRUnits(new EDRUnits("kPa/m"));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "RhoV2";
        ept = new EDRPhysicalType(dimensionname, "RHO-VSQRD");
        ept.AddEDRUnits(new EDRUnits("kg/(m*s2)", "kg/m-sqsec"));
        ept.AddEDRUnits(new EDRUnits("lb/(ft*s2)", "lb/ft-sqsec"));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "Solubility";
        ept = new EDRPhysicalType(dimensionname, "SOLUPARAM");
        ept.AddEDRUnits(new EDRUnits("(kJ/m3)^0.5", "(kJ/cum)**.5"));
        ept.AddEDRUnits(new EDRUnits("(Btu/ft3)^0.5", "(Btu/cuft)**.5"));
        ept.AddEDRUnits(new EDRUnits("(J/m3)^0.5", "(J/cum)**.5"));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "SpecificHeat";
        ept = new EDRPhysicalType(dimensionname, "MASS-HEAT-CA");
        ept.AddEDRUnits(new EDRUnits("kJ/(kg*K)", "kJ/kg-K"));
        ept.AddEDRUnits(new EDRUnits("BTU/(lb*F)", "Btu/lb-F"));
        ept.AddEDRUnits(new EDRUnits("cal/(g*C)", false, 4186.8));
        ept.AddEDRUnits(new EDRUnits("J/(kg*K)", "J/kg-K"));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "Stress";
        ept = new EDRPhysicalType(dimensionname, dimensionname, false);
        // N/m2 also appears under Pressure, but in a separate type under another key.
        ept.AddEDRUnits(new EDRUnits("N/m2", true));
        ept.AddEDRUnits(new EDRUnits("kgf/m2", false, 9.807));
        ept.AddEDRUnits(new EDRUnits("N/mm2", false, 1000000));
        ept.AddEDRUnits(new EDRUnits("kgf/mm2", false, 9806650));
        ept.AddEDRUnits(new EDRUnits("kgf/cm2", false, 98066.5));
        ept.AddEDRUnits(new EDRUnits("lbf/ft2", false, 47.88026));
        // lbf/in2 and psi both get 6894.757, and N/mm2 and Mpa both get 1000000, so each pair
        // carries one number under two names.
        ept.AddEDRUnits(new EDRUnits("lbf/in2", false, 6894.757));
        ept.AddEDRUnits(new EDRUnits("psi", false, 6894.757));
        ept.AddEDRUnits(new EDRUnits("Mpa", false, 1000000));
        ept.AddEDRDisplayName("StressSmall");
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "SurfaceTension";
        ept = new EDRPhysicalType(dimensionname, "SURFACE-TENS");
        ept.AddEDRUnits(new EDRUnits("N/m"));
        ept.AddEDRUnits(new EDRUnits("lbf/ft"));
        ept.AddEDRUnits(new EDRUnits("dynes/cm", "dyne/cm"));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "SpringRate";
        ept = new EDRPhysicalType(dimensionname, dimensionname, false);
        ept.AddEDRUnits(new EDRUnits("N/mm", true));
        ept.AddEDRUnits(new EDRUnits("kgf/mm", false, 9.806614));
        ept.AddEDRUnits(new EDRUnits("lbf/in", false, 0.1751268));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "Temperature";
        ept = new EDRPhysicalType(dimensionname, "TEMPERATURE");
        // Temperature and TemperatureDiff list the same four one-letter names in the same order.
        // They are separate types, so code that needs one must choose by key.
        ept.AddEDRUnits(new EDRUnits("C"));
        ept.AddEDRUnits(new EDRUnits("F"));
        ept.AddEDRUnits(new EDRUnits("K"));
        ept.AddEDRUnits(new EDRUnits("R"));
        ept.AddEDRDisplayName("TemperatureHigh");
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "TemperatureDiff";
        ept = new EDRPhysicalType(dimensionname, "DELTA-T");
        ept.AddEDRUnits(new EDRUnits("C"));
        ept.AddEDRUnits(new EDRUnits("F"));
        ept.AddEDRUnits(new EDRUnits("K"));
        ept.AddEDRUnits(new EDRUnits("R"));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "ThermalCond";
        ept = new EDRPhysicalType(dimensionname, "THERMAL-COND");
        ept.AddEDRUnits(new EDRUnits("W/(m*K)", "Watt/m-K"));
        ept.AddEDRUnits(new EDRUnits("BTU/(ft*h*F)", "Btu/hr-ft-F"));
        ept.AddEDRUnits(new EDRUnits("cal/(s*cm*C)", "cal-cm/sec-sqcm-K"));
        ept.AddEDRUnits(new EDRUnits("kcal/(h*m*C)", "kcal/hr-m-K"));
        ept.AddEDRUnits(new EDRUnits("mW/(m*K)", "MW/m-K"));
        ept.AddEDRUnits(new EDRUnits("kW/(m*K)", "kW/m-K"));
        ept.AddEDRUnits(new EDRUnits("kBTU/(ft*h*F)", false, 1730.735));
        ept.AddEDRUnits(new EDRUnits("kcal/(s*cm*C", false, 418680));
        ept.AddEDRUnits(new EDRUnits("Mcal/(h*m*C)", false, 1161.567));
        ept.AddEDRDisplayName("ConductancePerLength");
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "ThermalExpCoef";
        ept = new EDRPhysicalType(dimensionname, dimensionname, false);
        ept.AddEDRUnits(new EDRUnits("10E-6/F", true));
        // 10E-6/C and 10E-6/K both get 0.555555.
        ept.AddEDRUnits(new EDRUnits("10E-6/C", false, 0.555555));
        ept.AddEDRUnits(new EDRUnits("10E-6/K", false, 0.555555));
        ept.AddEDRUnits(new EDRUnits("#/K", false, 5.3555555));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "FoulingRes";
        ept = new EDRPhysicalType(dimensionname, "INVERSE-HT-C");
        ept.AddEDRUnits(new EDRUnits("m2*K/W", "sqm-K/Watt"));
        ept.AddEDRUnits(new EDRUnits("ft2*h*F/BTU", "F-h-ft2/Btu"));
        ept.AddEDRUnits(new EDRUnits("m2-h-c/kcal", "hr-sqm-K/kcal"));
        ept.AddEDRDisplayName("ThermalRes");
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "TimeInterval";
        ept = new EDRPhysicalType(dimensionname, "TIME");
        ept.AddEDRUnits(new EDRUnits("Hours", "hr"));
        ept.AddEDRUnits(new EDRUnits("Minutes", "min"));
        ept.AddEDRUnits(new EDRUnits("Seconds", "sec"));
        ept.AddEDRUnits(new EDRUnits("Days", "day"));
        ept.AddEDRUnits(new EDRUnits("Weeks", "week"));
        ept.AddEDRDisplayName("TimeIntervalShort");
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "Torque";
        ept = new EDRPhysicalType(dimensionname, "TORQUE");
        ept.AddEDRUnits(new EDRUnits("N*m", "N-m"));
        ept.AddEDRUnits(new EDRUnits("lbf*ft", "lbf-ft"));
        ept.AddEDRUnits(new EDRUnits("lbf*in", "lbf-in"));
        ept.AddEDRUnits(new EDRUnits("kgf*m", "kgf-m"));
        ept.AddEDRUnits(new EDRUnits("N*mm", false, 0.001));
        // kgf*mm gets 0.009807, one thousandth of the 9.807 that kgf gets under Weight, and N*mm
        // gets 0.001.
        ept.AddEDRUnits(new EDRUnits("kgf*mm", false, 0.009807));
        ept.AddEDRDisplayName("Moment");
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "UA";
        ept = new EDRPhysicalType(dimensionname, "UA");
        ept.AddEDRUnits(new EDRUnits("W/K", "W/C"));
        ept.AddEDRUnits(new EDRUnits("BTU/(s*F)", false, 1899.1));
        ept.AddEDRUnits(new EDRUnits("BTU/(h*F)", "Btu/hr-F"));
        ept.AddEDRUnits(new EDRUnits("cal/(s*C)", "cal/sec-K"));
        ept.AddEDRUnits(new EDRUnits("kcal/(h*C)", "kcal/hr-K"));
        // kW/K passes the same text as both strings.
        ept.AddEDRUnits(new EDRUnits("kW/K", "kW/K"));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "UnitLessLarge";
        ept = new EDRPhysicalType(dimensionname, "DIMENSIONLES");
        ept.AddEDRUnits(new EDRUnits("-", "Unitless"));
        ept.AddEDRDisplayName("UnitLessMedium");
        ept.AddEDRDisplayName("UnitLessSmall");
        ept.AddEDRDisplayName("UnitLessVerySmall");
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "Velocity";
        ept = new EDRPhysicalType(dimensionname, "VELOCITY");
        ept.AddEDRUnits(new EDRUnits("m/s", "m/sec"));
        ept.AddEDRUnits(new EDRUnits("ft/s", "ft/sec"));
        ept.AddEDRUnits(new EDRUnits("km/h", "km/hr"));
        ept.AddEDRUnits(new EDRUnits("mile/h", "mile/hr"));
        // mi/h is added after mile/h with its own name passed as both strings, so Velocity holds
        // two entries of this kind.
        ept.AddEDRUnits(new EDRUnits("mi/h", "mi/h"));
        ept.AddEDRDisplayName("Speed");
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "Viscosity";
        ept = new EDRPhysicalType(dimensionname, "VISCOSITY");
        ept.AddEDRUnits(new EDRUnits("Pa*s", "Pa-sec"));
        ept.AddEDRUnits(new EDRUnits("cp", "cP"));
        ept.AddEDRUnits(new EDRUnits("poise", "p"));
        ept.AddEDRUnits(new EDRUnits("lbm/(s*ft)", "lbm/s-ft"));
        ept.AddEDRUnits(new EDRUnits("lbm/(h*ft)", "lbm/h-ft"));
        ept.AddEDRUnits(new EDRUnits("lbf*s/ft2", "lbf-s/ft2"));
        // slug/(s*ft) gets 47.88026, the same number that Stress gives lbf/ft2.
        ept.AddEDRUnits(new EDRUnits("slug/(s*ft)", false, 47.88026));
        ept.AddEDRUnits(new EDRUnits("mPa*s", "mPa-s"));
        ept.AddEDRUnits(new EDRUnits("kg/(m*s)", "kg/s-m"));
        ept.AddEDRUnits(new EDRUnits("microPa*s", false, 0.000001));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "Volume";
        ept = new EDRPhysicalType(dimensionname, "VOLUME");
        ept.AddEDRUnits(new EDRUnits("m3", "cum"));
        ept.AddEDRUnits(new EDRUnits("ft3", "cuft"));
        ept.AddEDRUnits(new EDRUnits("gal(US)", "gal"));
        ept.AddEDRUnits(new EDRUnits("liter", "l"));
        // 2.957353E-5 is written in exponent form and equals 0.00002957353.
        ept.AddEDRUnits(new EDRUnits("ounce(US)", false, 2.957353E-5));
        ept.AddEDRUnits(new EDRUnits("in3", "cuin"));
        ept.AddEDRUnits(new EDRUnits("mm3", false, 0.000000001));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "VolumeFlowrate";
        ept = new EDRPhysicalType(dimensionname, "VOLUME-FLOW");
        ept.AddEDRUnits(new EDRUnits("m3/s", "cum/sec"));
        ept.AddEDRUnits(new EDRUnits("ft3/min", "cuft/min"));
        ept.AddEDRUnits(new EDRUnits("ft3/s", "cuft/sec"));
        ept.AddEDRUnits(new EDRUnits("m3/h", "cum/hr"));
        ept.AddEDRUnits(new EDRUnits("gal/min"));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "VolumetricHeatRelease";
        ept = new EDRPhysicalType(dimensionname, "HEAT-RATE-V");
        ept.AddEDRUnits(new EDRUnits("W/m3", "Watt/cum"));
        ept.AddEDRUnits(new EDRUnits("BTU/(h*ft3)", "Btu/hr-cuft"));
        ept.AddEDRUnits(new EDRUnits("BTU/(s*ft3)", false, 37258.608));
        ept.AddEDRUnits(new EDRUnits("cal/(s*m3)", "cal/sec-cum"));
        ept.AddEDRUnits(new EDRUnits("kcal/(h*m3)", false, 1.163));
        ept.AddEDRUnits(new EDRUnits("kW/m3", false, 1000));
        ept.AddEDRUnits(new EDRUnits("kBTU/h*ft3)", false, 10349.61));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "VPSlop";
        ept = new EDRPhysicalType(dimensionname, dimensionname, false);
        ept.AddEDRUnits(new EDRUnits("F/psi", true));
        // VPSlop is the only block whose later units pass false with no number.
        ept.AddEDRUnits(new EDRUnits("C/kPa", false));
        ept.AddEDRUnits(new EDRUnits("C/bar", false));
        ept.AddEDRUnits(new EDRUnits("K/Pa", false));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

        dimensionname = "Weight";
        ept = new EDRPhysicalType(dimensionname, dimensionname, false);
        // N here and N under Force are separate entries in different types.
        ept.AddEDRUnits(new EDRUnits("N", true));
        ept.AddEDRUnits(new EDRUnits("kgf", false, 9.807));
        ept.AddEDRUnits(new EDRUnits("lbf", false, 4.44822));
        m_dicEDRPhysicalType.Add(dimensionname, ept);

      }
      catch (Exception ex)
      {
        // Message and stack trace are joined with CRLF. The stack trace points at the line that
        // threw, for example a Dictionary.Add that hit a duplicate key.
        errmsg = ex.Message + "\r\n" + ex.StackTrace;
      }
      // Only a non-empty message gets the suffix, so a successful run still returns exactly the
      // empty string.
      if (errmsg.Length > 0)
      {
        // ReflectedType.Name gives "EDRUOMSystem", and the method's ToString gives its return type
        // and signature, so the suffix reads "Routine=EDRUOMSystem.System.String
        // InitializeEDRPhysicalTypes()".
        errmsg = errmsg + "\r\nRoutine=" +
          System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
          System.Reflection.MethodBase.GetCurrentMethod().ToString();
      }
      // Callers check this string's length. When it is non-empty, the dictionary may still hold
      // the types added before the failure.
      return errmsg;
    }
  }
}
