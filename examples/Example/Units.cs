using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using BelneLia.AspenCxs;
using WelraRel;

namespace Example
{
    // Units of measure: the built-in unit types and units of a UnitsGroup.
    public static partial class Program
    {
        // convert <unit type> <from unit> <to unit> <value>: unit type and units by their AOL
        // (Aspen Plus) names, e.g. convert TEMPERATURE C F 100.
        static int Job_convert(string[] args)
        {
            if (args.Length != 4) { Console.Error.WriteLine("usage: convert <unit type> <from unit> <to unit> <value>"); return 2; }
            return ConvertUnits(args[0], "AOL:" + args[1], "AOL:" + args[2], args[3], true);
        }

        // convertset <from set> <to set> <unit type> <value>: a set is <simulator>:<units name>, the
        // units named as that simulator names them (AOL, HYSYS, ACM or EDR), e.g.
        // convertset HYSYS:kg/cm2_g EDR:bar PRESSURE 2.
        static int Job_convertset(string[] args)
        {
            if (args.Length != 4) { Console.Error.WriteLine("usage: convertset <from set> <to set> <unit type> <value>"); return 2; }
            return ConvertUnits(args[2], args[0], args[1], args[3], false);
        }

        // Within one group the unit type converts (UnitType.UnitsConversion, as tag values are
        // converted); between unit sets the groups' UnitConversion does.
        static int ConvertUnits(string sUnitType, string sFromSet, string sToSet, string sValue, bool bInType)
        {
            string sErr = AOLSystemHelper.InitializeSchema();
            if (sErr.Length > 0) return Report(sErr);
            UnitsGroup xUnitsGroup = new UnitsGroup();
            sErr = xUnitsGroup.LoadBuildInUnits();
            if (sErr.Length > 0) return Report(sErr);

            sErr = xUnitsGroup.GetUTIDBySysUTName(sUnitType, out int iUTypeID);
            if (sErr.Length > 0) return Report(sErr);
            UnitType xUnitType = xUnitsGroup.dicUnitType[iUTypeID.ToString()];

            sErr = GetUIDInSet(xUnitType, sFromSet, out int iUIDIn);
            if (sErr.Length > 0) return Report(sErr);
            sErr = GetUIDInSet(xUnitType, sToSet, out int iUIDOut);
            if (sErr.Length > 0) return Report(sErr);

            double dIn = double.Parse(sValue, CultureInfo.InvariantCulture);
            double dOut;
            if (bInType)
                dOut = xUnitType.UnitsConversion(dIn, iUIDIn, iUIDOut);
            else
            {
                sErr = UnitsGroup.UnitConversion(xUnitsGroup, xUnitsGroup, iUTypeID, iUIDIn, iUIDOut, dIn, out dOut);
                if (sErr.Length > 0) return Report(sErr);
            }

            Console.WriteLine(dIn.ToString(CultureInfo.InvariantCulture) + " " + xUnitType.dicUnits[iUIDIn.ToString()].Name.GetStringValue()
                + " = " + dOut.ToString(CultureInfo.InvariantCulture) + " " + xUnitType.dicUnits[iUIDOut.ToString()].Name.GetStringValue()
                + " (" + xUnitType.Name.GetStringValue() + ")");
            return 0;
        }

        // simunits <case file>: the custom units a simulator case defines (a HYSYS case for a .hsc
        // file, else Aspen Plus), each resolved against the built-in units: the factor and offset
        // that take its values to the base units of its type.
        static int Job_simunits(string[] args)
        {
            if (args.Length != 1) { Console.Error.WriteLine("usage: simunits <case file>"); return 2; }
            string sErr = AOLSystemHelper.InitializeSchema();
            if (sErr.Length > 0) return Report(sErr);
            UnitsGroup xUnitsGroup = new UnitsGroup();
            sErr = xUnitsGroup.LoadBuildInUnits();
            if (sErr.Length > 0) return Report(sErr);

            CxsCase xCase = new CxsCase { CaseFilePath = Path.GetFullPath(args[0]) };
            xCase.OpenCase();
            UOMSystemTypeEnum iUOMSystemType = args[0].EndsWith(".hsc", StringComparison.OrdinalIgnoreCase) ? UOMSystemTypeEnum.HYSYS : UOMSystemTypeEnum.AspenPlus;
            var xDicSimCustomUnits = new Dictionary<string, Dictionary<string, SimCustomUnits>>();
            sErr = iUOMSystemType == UOMSystemTypeEnum.HYSYS ? SimCustomUnits.ReadAllHYSYSCustomUOM(xCase, ref xDicSimCustomUnits)
                : SimCustomUnits.ReadAllAspenPlusCustomUOM(xCase, ref xDicSimCustomUnits);
            if (sErr.Length > 0) return Report(sErr);
            sErr = SimCustomUnits.UpdateMultiplierAndOffset(iUOMSystemType, xUnitsGroup, ref xDicSimCustomUnits, out bool bUpdated);
            if (sErr.Length > 0) return Report(sErr);

            foreach (Dictionary<string, SimCustomUnits> xDic in xDicSimCustomUnits.Values)
                foreach (SimCustomUnits xUnits in xDic.Values)
                    Console.WriteLine(xUnits.PhysicalType + "\t" + xUnits.CustomUnit + " (from " + xUnits.BaseUnit + "): factor "
                        + xUnits.MultiplierInAOL.ToString(CultureInfo.InvariantCulture) + ", offset " + xUnits.OffsetInAOL.ToString(CultureInfo.InvariantCulture));
            return 0;
        }

        static string GetUIDInSet(UnitType xUnitType, string sSet, out int iUID)
        {
            iUID = 0;
            int i = sSet.IndexOf(':');
            string sSim = i < 0 ? "" : sSet.Substring(0, i).ToUpperInvariant();
            string sName = sSet.Substring(i + 1);
            switch (sSim)
            {
                case "AOL": return xUnitType.GetUIDBySysUName(sName, out iUID);
                case "HYSYS": return xUnitType.GetUIDByHYSYSUnitsName(sName, out iUID);
                case "ACM": return xUnitType.GetUIDByACMUnitsName(sName, out iUID);
                case "EDR": return xUnitType.GetUIDByEDRUnitsName(sName, out iUID);
                default: return "unknown unit set " + sSet + " (AOL:, HYSYS:, ACM: or EDR: units name)";
            }
        }
    }
}
