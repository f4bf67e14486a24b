/*
 * Checks the metadata that AOLSystemHelper.InitializeSchema loads: field lists, data types,
 * defaults, value limits, timestamp slots, fixed-list lookups and column widths. The constructor
 * initializes the schema, and because xUnit builds a new instance for each test, that happens
 * before every Fact. Most lookups report failure as localized error text, but an unknown timestamp
 * key or list text throws instead.
 */
using System;
using System.Collections.Generic;
using WelraRel;
using Xunit;
using Res = AOLLocalization.Properties.Resources;

namespace WelraRel.Tests
{
    // Project schema metadata: the shipped schema read by AOLSystemHelper.InitializeSchema.
    public class SchemaTests
    {
        public SchemaTests()
        {
            Assert.Equal("", AOLSystemHelper.InitializeSchema());
        }

        [Fact]
        public void Schema_TableFieldsTypeDefaultAndLimits()
        {
            // The field-name array comes with a parallel array of type names, and its length
            // equals NumberOfFieldsForVariables.
            Assert.Equal("", AOLSystemHelper.GetTextTableFlds("Variables", out string[] arrType, out string[] arrField));
            Assert.Equal(AOLConstants.NumberOfFieldsForVariables, arrField.Length);
            Assert.Equal("Name", arrField[0]);
            Assert.Equal("Text", arrType[0]);

            Assert.Equal("", AOLSystemHelper.GetAOLDataType("Tags", "LowLimit", out short iType));
            Assert.Equal((short)AOLDataTypeEnum.AOL_DOUBLE, iType);
            // Maps a schema data type to the name of the C# type used for that field.
            Assert.Equal("DateTime", TypeUtils.AOLDataTypeToCSharpDataType("Runs", "StartTime", (short)AOLDataTypeEnum.AOL_DATETIME));
            Assert.Equal("", AOLSystemHelper.GetFldDefault("Tags", "TagType", out object xDefault));
            Assert.Equal((short)4, xDefault);
            // LowLimit is bounded by -1e35 and 1e35.
            Assert.Equal("", AOLSystemHelper.GetAOLValueLimitsReal("Tags", "LowLimit", out double dLower, out double dUpper));
            Assert.Equal(-1e35, dLower);
            Assert.Equal(1e35, dUpper);

            // The record classes find their field info through the schema.
            Tag xTag = new Tag();
            // A new Tag's fields already carry their schema FieldInfo, so TagType reports
            // AOL_INTEGER.
            Assert.Equal((short)AOLDataTypeEnum.AOL_INTEGER, xTag.TagType.TheFieldInfo.DataTypeID);
            // GetProp hands back the Tag's own field object, as Assert.Same checks.
            Assert.Equal("", xTag.GetProp("Description", out object xField));
            Assert.Same(xTag.Description, xField);
            Assert.Equal("", new ButtonDisplay().GetProp("Left", out xField));   // a column held under another member name
        }

        [Fact]
        public void UnknownTableOrField_GivesTheErrorText()
        {
            Assert.StartsWith(string.Format(Res.UnknownTableNameEncountered, "NoTable"),
                AOLSystemHelper.GetAOLDataType("NoTable", "Name", out short iType));
            Assert.StartsWith(string.Format(Res.FieldNameForTableIsNotRecognized, "NoField", "Tags"),
                AOLSystemHelper.GetFldDefault("Tags", "NoField", out object xDefault));
            Assert.StartsWith(string.Format(Res.UnknownTableNameEncountered, "NoTable"),
                AOLSystemHelper.GetTextTableFlds("NoTable", out string[] arrType, out string[] arrField));
        }

        [Fact]
        public void TimestampSlot_ByKey()
        {
            // Tags_TID resolves to the same slot that SetCfgTimeStampByKeyU later writes under
            // TAGS_TID.
            short iSlot = AOLSystemHelper.GetCfgTimeStampIndex("Tags_TID");
            Assert.Equal((short)TableRowIndex.TAGS_TID, iSlot);
            // The per-table arrays hold the same slots, in field order.
            Assert.Equal("", AOLSystemHelper.GetCfgTimeStampIndex(AOLConstants.CFGTableID_Tags, 77, out short iTableSlot));
            Assert.Equal(iSlot, iTableSlot);
            Assert.Equal("", AOLSystemHelper.GetFieldName(AOLConstants.CFGTableID_Tags, 77, out string sFieldName));
            Assert.Equal("TID", sFieldName);

            AOLSystemHelper.SetCfgTimeStampByKeyU("TAGS_TID", 42.5);
            Assert.Equal(42.5, AOLSystemHelper.GetCfgTimeStampByIndex(iSlot));
            // An unknown key throws a plain Exception rather than returning error text.
            Assert.Throws<Exception>(() => AOLSystemHelper.GetCfgTimeStampIndex("TAGS_NOFIELD"));
            // SigTIDMIDs keeps one timestamp for the whole table: every field slot is that one.
            Assert.All(AOLSystemHelper.m_arrSigTIDMIDsCfgTimeStampIndex, i => Assert.Equal((short)TableRowIndex.SIGTIDMIDS, i));
        }

        [Fact]
        public void ListIndex_ToTextAndBack()
        {
            // Tags.TagType maps to the TAGTYPE fixed list. I2S and S2I then convert between a list
            // index and its localized text.
            Assert.Equal("", AOLLists.GetIDOfFixedList("TAGS", "TAGTYPE", out AOLConstListEnum iList));
            Assert.Equal(AOLConstListEnum.TAGTYPE, iList);
            Assert.Equal(Res.Formula, AOLLists.I2S(iList, 3));
            Assert.Equal((short)3, AOLLists.S2I(iList, Res.Formula));
            // The one-letter quality codes pair with the quality texts by position.
            Assert.Equal(Res.Frozen, AOLLists.I2S(AOLConstListEnum.QUALITY, AOLLists.S2I(AOLConstListEnum.QUALITYSYMBOL, "F")));
            // Text that is not in the list throws.
            Assert.Throws<Exception>(() => AOLLists.S2I(iList, "NoSuchText"));
        }

        [Fact]
        public void ColumnWidths_SurviveAClear()
        {
            Assert.Equal("", AOLSystemHelper.ClearColumnWidthDictionary());
            // The width is still found after the clear, so lookups do not depend on entries held
            // before ClearColumnWidthDictionary.
            Assert.Equal("", AOLSystemHelper.GetColumnWidthByKey("SETUP_DATATOINCLUDEOD", out int iWidth));
            Assert.Equal(66, iWidth);
            // Keys written in mixed case are found by the upper-cased lookup.
            Assert.Equal("", AOLSystemHelper.GetColumnWidthByKey("HTDEVSUM_VALUE", out iWidth));
            Assert.Equal(66, iWidth);
        }
    }
}
