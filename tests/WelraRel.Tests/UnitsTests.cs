/*
 * Loads the built-in units catalogue into a UnitsGroup and checks conversions, lookups by each
 * simulator's names, custom units taken from a DataTable and Aspen Plus custom units read from a
 * case file. A units type is addressed by its row, the key of dicUnitType as a string, and a unit
 * within it by its column, the key of dicUnits, so each conversion first resolves both units to a
 * row and a column. Every test calls InitializeSchema before LoadBuildInUnits, and every call
 * reports failure through its returned string, where empty means success.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using BelneLia.AspenCxs;
using WelraRel;
using Xunit;

namespace WelraRel.Tests
{
    // Units of measure: built-in and custom units of a UnitsGroup.
    public class UnitsTests
    {
        static UnitsGroup LoadBuildIn()
        {
            Assert.Equal("", AOLSystemHelper.InitializeSchema());
            UnitsGroup g = new UnitsGroup();
            Assert.Equal("", g.LoadBuildInUnits());
            return g;
        }

        static double Convert(UnitsGroup g, string sType, string sFrom, string sTo, double dIn)
        {
            // Both lookups use the same type, so the iRow from the second call is the same row;
            // the group is then passed as both source and target.
            Assert.Equal("", g.GetUnitRowColBySysUTNameSysUName(sType, sFrom, out int iRow, out int iColIn));
            Assert.Equal("", g.GetUnitRowColBySysUTNameSysUName(sType, sTo, out iRow, out int iColOut));
            Assert.Equal("", UnitsGroup.UnitConversion(g, g, iRow, iColIn, iColOut, dIn, out double dOut));
            return dOut;
        }

        [Fact]
        public void BuildInUnits_ConvertTemperatureAndGaugePressure()
        {
            UnitsGroup g = LoadBuildIn();
            // 100 C × 9/5 + 32 = 212 F.
            Assert.Equal(212.0, Convert(g, "TEMPERATURE", "C", "F", 100.0), 9);
            Assert.Equal("", g.GetUnitRowColBySysUTNameSysUName("TEMPERATURE", "F", out int iTemp, out int iF));
            Assert.Equal("", g.GetUnitRowColBySysUTNameSysUName("TEMPERATURE", "C", out iTemp, out int iC));
            // UnitsConversion on the type converts directly between two column IDs; -40 is where
            // the two scales meet.
            Assert.Equal(-40.0, g.dicUnitType[iTemp.ToString()].UnitsConversion(-40.0, iF, iC), 9);
            // Gauge units read against the ambient pressure.
            Assert.Equal(AppContentBase.m_AmbientPressure / 1000.0, Convert(g, "PRESSURE", "psig", "kPa", 0.0), 9);
            // 1 kg/sqcm is 98066.5 Pa and 1 bar is 100000 Pa, so 2 kg/sqcm gives 1.96133 bar.
            Assert.Equal(2.0 * 98066.5 / 1e5, Convert(g, "PDROP", "kg/sqcm", "bar", 2.0), 9);
            // The untyped type and its '*' units keep the IDs the rest of the code uses.
            Assert.Equal("", g.GetUnitRowColBySysUTNameSysUName("DIMENSIONLES", "*", out int iRow, out int iCol));
            Assert.Equal(AOLConstants.UNITROW_DIMENSIONLESS, iRow);
            Assert.Equal(AOLConstants.UNITCOL_UNITLESS, iCol);
        }

        [Fact]
        public void BuildInUnits_CatalogueFactorsGiveTheSIValue()
        {
            UnitsGroup g = LoadBuildIn();
            // 1 kN/mm2 is 1e9 Pa, which is 10000 bar.
            Assert.Equal(10000.0, Convert(g, "PDROP", "kN/mm2", "bar", 1.0), 6);                   // HYSYS
            // 1 cal is 4.1868 J, so 1 cal/s/K is 4.1868 W/K, or 0.0041868 kW/K.
            Assert.Equal(0.0041868, Convert(g, "HTCoeffArea", "cal/s/K", "kW/K", 1.0), 9);         // ACM
            // Per degree C and per K differ only by an offset, so only the factor of 4.1868 J per
            // cal applies.
            Assert.Equal(4.1868, Convert(g, "MassSpecificHeat", "cal/C", "J/K", 1.0), 9);           // EDR
        }

        [Fact]
        public void CustomUnits_FromDataTable_AreAddedAndClearedAgain()
        {
            UnitsGroup g = LoadBuildIn();
            DataTable dt = new DataTable();
            // Columns that the lambda below doesn't set stay DBNull in every row.
            foreach (string s in new[] { "TypeID", "UID" }) dt.Columns.Add(s, typeof(int));
            foreach (string s in new[] { "UnitsType", "Name", "NameInHYSYS1", "NameInACM1", "NameInEDR1", "NameInHYSYS", "NameInACM", "NameInEDR" }) dt.Columns.Add(s, typeof(string));
            foreach (string s in new[] { "Factor", "Offset" }) dt.Columns.Add(s, typeof(double));
            foreach (string s in new[] { "UsedInAPlus1", "UsedInAPlus", "IsBaseUnits", "NameUserEntered", "FactorUserEntered", "OffsetUserEntered" }) dt.Columns.Add(s, typeof(bool));
            Action<int, string, int, string, double, double, bool> add = (iType, sType, iUID, sName, dF, dO, bBase) =>
            {
                DataRow r = dt.NewRow();
                r["TypeID"] = iType; r["UnitsType"] = sType; r["UID"] = iUID; r["Name"] = sName; r["Factor"] = dF; r["Offset"] = dO;
                r["IsBaseUnits"] = bBase; r["NameUserEntered"] = r["FactorUserEntered"] = r["OffsetUserEntered"] = false;
                dt.Rows.Add(r);
            };
            // Custom units can join a built-in type when the row gives that type's ID.
            g.GetUTIDBySysUTName("TEMPERATURE", out int iTemp);
            add(iTemp, "TEMPERATURE", 2300, "mK", 0.001, 0.0, false);    // a custom units of a built-in type
            // Type 300 is new, and widget is its base units with factor 1.
            add(300, "WIDGETS", 2301, "widget", 1.0, 0.0, true);         // a custom type
            add(300, "WIDGETS", 2302, "dozen", 12.0, 0.0, false);
            Assert.Equal("", g.SetCustomUnits(dt));

            // Only WIDGETS counts as a custom type; mK sits under the built-in TEMPERATURE type,
            // yet IsCustomUOM still marks it as custom.
            Assert.Equal(1, g.CustomUTypeCount);
            Assert.True(g.IsCustomUOM(iTemp, 2300));
            // LargestUID is the highest units ID, here 2302 from the dozen row.
            Assert.Equal(2302, g.LargestUID);
            // A dozen has factor 12, so 36 widgets are 3 dozen.
            Assert.Equal(3.0, Convert(g, "WIDGETS", "widget", "dozen", 36.0), 9);
            // 0 C is 273.15 K, and with factor 0.001 a mK is a thousandth of a K, giving 273150.
            Assert.Equal(273150.0, Convert(g, "TEMPERATURE", "C", "mK", 0.0), 6);

            // Clone copies the columns without the rows, so passing it removes every custom type
            // and unit added before.
            Assert.Equal("", g.SetCustomUnits(dt.Clone()));
            Assert.Equal(0, g.CustomUTypeCount);
            Assert.False(g.dicUnitType.ContainsKey("300"));
            Assert.False(g.dicUnitType[iTemp.ToString()].dicUnits.ContainsKey("2300"));
        }

        [Fact]
        public void Lookup_ByEachSimulatorsNames_FindsTheSameUnits()
        {
            UnitsGroup g = LoadBuildIn();
            // Returns the AOL display name of the unit at a given row and column.
            Func<int, int, string> name = (iRow, iCol) => g.dicUnitType[iRow.ToString()].dicUnits[iCol.ToString()].Name.GetStringValue();

            // The HYSYS units kg/cm2_g under the Pressure dimension resolve to the AOL unit
            // kg/sqcmg.
            Assert.Equal("", g.GetUnitRowColByHYSYSDimensionUName("Pressure", "kg/cm2_g", out int iRow, out int iCol));
            Assert.Equal("PRESSURE", g.dicUnitType[iRow.ToString()].Name.GetStringValue());
            Assert.Equal("kg/sqcmg", name(iRow, iCol));
            Assert.Equal("", g.GetUnitRowColByACMDimensionUName("Pressure", "N/m2", out iRow, out iCol));
            Assert.Equal("N/sqm", name(iRow, iCol));
            Assert.Equal("", g.GetUnitRowColByEDRDimensionUName("Area", "ft2", out iRow, out iCol));
            Assert.Equal("sqft", name(iRow, iCol));

            // The HYSYS display name and the AOL system name of the temperature-difference type
            // resolve to the same type ID.
            Assert.Equal("", g.GetUTIDByUTDisplayNameExactByModelType(ModelTypeEnum.HSC, "Delta Temp.", out int iHYSYS));
            Assert.Equal("", g.GetUTIDBySysUTName("DELTA-T", out int iAOL));
            Assert.Equal(iAOL, iHYSYS);
        }

        [Fact]
        public void Lookup_UnknownUnitsOrType_GivesTheErrorText()
        {
            UnitsGroup g = LoadBuildIn();
            string sErr = g.GetUnitRowColBySysUTNameSysUName("PRESSURE", "furlong", out int iRow, out int iCol);
            // Unknown units yield both the unexpected-units message and the retrieval-failure
            // message naming the type and the units.
            Assert.Contains(string.Format(AOLLocalization.Properties.Resources.UnexpectedUnitsEncountered, "furlong"), sErr);
            Assert.Contains(string.Format(AOLLocalization.Properties.Resources.ErrorEncounteredWhileRetrievingUnitIDForGivenPhysicalTypeAndUnits, "PRESSURE", "furlong"), sErr);

            sErr = g.GetUnitRowColBySysUTNameSysUName("NOSUCHTYPE", "C", out iRow, out iCol);
            // An unknown type fails first, with the type-not-found message at the start.
            Assert.StartsWith(string.Format(AOLLocalization.Properties.Resources.PhysicalTypeNameNotFound, "NOSUCHTYPE"), sErr);

            // An unknown HYSYS dimension falls back to the untyped row and '*' column.
            sErr = g.GetUnitRowColByHYSYSDimensionUName("No Such Dimension", "C", out iRow, out iCol);
            // The error is returned even though the row and column are still filled in.
            Assert.NotEqual("", sErr);
            Assert.Equal(44, iRow);
            Assert.Equal(554, iCol);

            // An unknown input column is reported by its number, and dOut becomes 1e+35 rather
            // than the input value.
            sErr = UnitsGroup.UnitConversion(g, g, iRow, 999999, 554, 1.0, out double dOut);
            Assert.Contains("999999", sErr);
            Assert.Equal(1e+35, dOut);
        }

        [Fact]
        public void SimCustomUnits_AspenPlus_ResolveChainedUnitsAndFlagFactorsUnlikeTheBuiltIn()
        {
            UnitsGroup g = LoadBuildIn();
            // A temporary .bkp file written as sections with value lines, the layout that CxsCase
            // reads.
            string sFile = Path.Combine(Path.GetTempPath(), "units_" + Guid.NewGuid().ToString("N") + ".bkp");
            StringBuilder sb = new StringBuilder();
            // Each row gives custom units, base units and a multiplier; daPa is based on hPa,
            // which is itself custom.
            string[][] arrRows = { new[] { "hPa", "kPa", "10" }, new[] { "daPa", "hPa", "10" }, new[] { "mbar", "kPa", "10" }, new[] { "bar", "kPa", "0.1" } };
            for (int i = 0; i < arrRows.Length; i++)
            {
                // Row i is written as a COLNO section, then one section per field holding its
                // value, all indexed by i.
                sb.AppendLine("[appModel.Setup.Custom-Uom.Input.COLNO." + i + "]");
                foreach (var f in new[] { new[] { "PHYS_QTY", "PRESSURE" }, new[] { "CUSTOM_UNIT", arrRows[i][0] }, new[] { "BASE_UNIT", arrRows[i][1] }, new[] { "MULTIPLIER", arrRows[i][2] }, new[] { "OFFSET", "0" } })
                    sb.AppendLine("[appModel.Setup.Custom-Uom.Input." + f[0] + "." + i + "]\nvalue = " + f[1]);
            }
            File.WriteAllText(sFile, sb.ToString());
            try
            {
                CxsCase xCase = new CxsCase { CaseFilePath = sFile };
                xCase.OpenCase();
                var d = new Dictionary<string, Dictionary<string, SimCustomUnits>>();
                // Results are keyed by physical type and then by the custom unit name in upper
                // case, as HPA and DAPA below show.
                Assert.Equal("", SimCustomUnits.ReadAllAspenPlusCustomUOM(xCase, ref d));
                // Turns each simulator multiplier into an AOL multiplier, following chains of
                // custom base units.
                Assert.Equal("", SimCustomUnits.UpdateMultiplierAndOffset(UOMSystemTypeEnum.AspenPlus, g, ref d, out bool bUpdated));
                // Compares the multipliers with the built-in catalogue and sets
                // MultiplierInSimInconsistentWithAOL where they differ.
                Assert.Equal("", g.CheckMultiplersAndOffsetsDefinedInSim(UOMSystemTypeEnum.AspenPlus, d));

                Dictionary<string, SimCustomUnits> dP = d["PRESSURE"];
                // 10 hPa per kPa gives 100 in AOL terms, the value of 100 Pa; daPa at 10 per hPa
                // resolves to 10, the value of 10 Pa.
                Assert.Equal(100.0, dP["HPA"].MultiplierInAOL, 9);
                Assert.Equal(10.0, dP["DAPA"].MultiplierInAOL, 9);   // based on the custom hPa
                // mbar at 10 per kPa agrees with the built-in mbar, since 1 kPa is 10 mbar; bar at
                // 0.1 disagrees, since 1 kPa is 0.01 bar.
                Assert.False(dP["MBAR"].MultiplierInSimInconsistentWithAOL);
                Assert.True(dP["BAR"].MultiplierInSimInconsistentWithAOL);
            }
            finally { File.Delete(sFile); }
        }
    }
}
