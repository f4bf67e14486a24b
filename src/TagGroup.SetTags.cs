/*
 * Loads tag records from a DataTable into the group's in-memory tag dictionaries and manages the
 * group's lifetime. A parallel boolean array decides which columns are copied. SetTags first
 * clears the cached order string for each changed column. It then walks the rows, reusing the Tag
 * keyed by the row's TID text or creating and registering a new one, and keeps an upper-cased name
 * index in step with renames. After the rows it stores the batch's TIDs, in row order, as the
 * order string for the TagName slot; when flag 79 is set, the load sits between InitUpdateFlag and
 * DelDanglingTags, and failures come back as returned text rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Reflection;

namespace WelraRel
{
    public partial class TagGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {

        /// <summary>
        /// Applies one batch of rows to the group and returns an empty string on success, or the
        /// error text with stack trace and routine name on failure. arrChanged is read up to index
        /// 79, so it needs at least 80 entries; a shorter array throws IndexOutOfRangeException,
        /// which comes back as the error text. Indices 0 to 77 each select one column, from 0 for
        /// TagName to 77 for TID, while 78 and 79 act on the whole batch. Tags added or updated
        /// before an exception are not rolled back.
        /// </summary>
        public string SetTags(DataTable rs, bool[] arrChanged)
        {
            // Stays empty unless the catch block runs, so an empty result is the only success
            // signal the caller gets.
            string msg = "";
            Tag aTag;
            string tid;
            // Holds the upper-cased name an existing tag had before this row overwrote it. It is
            // read only in the rename branch, which is reached only for existing tags, and for
            // those it was set from the same row.
            string sOldName = "";
            // True only when the current row's TID was not yet in dicTag. It decides whether the
            // name index gets a fresh entry or a rename check.
            bool bInitTag;
            // Used only after the loop to locate the TagName slot in m_arrOrder.
            short i;
            // Collects each row's TID text in row order, repeats included, to build the TagName
            // order string after the loop.
            System.Collections.Generic.List<string> lstTID = new System.Collections.Generic.List<string>();
            try
            {
                // Either whole-batch flag drops the group's cached ordering before any per-column
                // slot is touched or any row is read.
                if (arrChanged[78] || arrChanged[79])
                    this.InvalidateOrder();

                // When flag 79 is set, InitUpdateFlag runs here before any row sets Updated, and
                // DelDanglingTags runs after the last row. Both calls therefore see the Updated
                // flags that this loop sets in between.
                if (arrChanged[79])
                    this.InitUpdateFlag();

                // Each changed column empties its own slot in m_arrOrder, found through
                // GetOrderIndex with the table name "Tags" and the column name. Flag n here always
                // names the same column the loop below copies for flag n. The TagName slot cleared
                // here is written again after the loop whether or not flag 0 is set.
                if (arrChanged[0])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "TagName")] = "";
                if (arrChanged[1])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "Description")] = "";
                if (arrChanged[2])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "Caption")] = "";
                if (arrChanged[3])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "DcsImsUnits")] = "";
                if (arrChanged[4])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "TagType")] = "";
                if (arrChanged[5])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "UnitType")] = "";
                if (arrChanged[6])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "PhysicalTypeDisplayName")] = "";
                if (arrChanged[7])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "SourceUnits")] = "";
                if (arrChanged[8])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "DisplayUnits")] = "";
                if (arrChanged[9])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "Formula")] = "";
                if (arrChanged[10])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "OutPutToIMD")] = "";
                if (arrChanged[11])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "ValueDataType")] = "";
                if (arrChanged[12])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "WeightGood")] = "";
                if (arrChanged[13])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "WeightBad")] = "";
                if (arrChanged[14])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "LowLimit")] = "";
                if (arrChanged[15])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "LowLimitClampFlag")] = "";
                if (arrChanged[16])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "UpperLimit")] = "";
                if (arrChanged[17])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "UpperLimitClampFlag")] = "";
                if (arrChanged[18])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "OptLowLimit")] = "";
                if (arrChanged[19])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "OptUpperLimit")] = "";
                if (arrChanged[20])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "CIMIODevice")] = "";
                if (arrChanged[21])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "CIMIOSource")] = "";
                if (arrChanged[22])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "CIMIOUnit")] = "";
                if (arrChanged[23])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "CIMIOFormat")] = "";
                if (arrChanged[24])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "Validated")] = "";
                if (arrChanged[25])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "ADSAValidated")] = "";
                if (arrChanged[26])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "ValidationOption")] = "";
                if (arrChanged[27])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "UserAttribute")] = "";
                if (arrChanged[28])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "SSOutputTag")] = "";
                if (arrChanged[29])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "Section")] = "";
                if (arrChanged[30])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "AverageTag")] = "";
                if (arrChanged[31])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "SSTimeSpan")] = "";
                if (arrChanged[32])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "ManualInputValue")] = "";
                if (arrChanged[33])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "ManualInputValueString")] = "";
                if (arrChanged[34])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "AveragePeriod")] = "";
                if (arrChanged[35])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "SSType")] = "";
                if (arrChanged[36])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "SSMethod")] = "";
                if (arrChanged[37])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "LightFilter")] = "";
                if (arrChanged[38])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "HeavyFilter")] = "";
                if (arrChanged[39])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "BadFlagFrozenValues")] = "";
                if (arrChanged[40])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "IfNotGood")] = "";
                if (arrChanged[41])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "OverrideTag")] = "";
                if (arrChanged[42])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "OverrideValue")] = "";
                if (arrChanged[43])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "OverrideValueString")] = "";
                if (arrChanged[44])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "InitTag")] = "";
                if (arrChanged[45])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "ParameterName")] = "";
                if (arrChanged[46])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "ParamUnits")] = "";
                if (arrChanged[47])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "UseBasicTableUnits")] = "";
                if (arrChanged[48])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "ParamDefaultValue")] = "";
                if (arrChanged[49])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "InputBeforeCase1")] = "";
                if (arrChanged[50])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "InputBeforeCase2")] = "";
                if (arrChanged[51])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "OutputAfterCase1")] = "";
                if (arrChanged[52])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "OutputAfterCase2")] = "";
                if (arrChanged[53])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "OutputAfterFullCase")] = "";
                if (arrChanged[54])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "ParamDataType")] = "";
                if (arrChanged[55])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "OnBadInput")] = "";
                if (arrChanged[56])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "OnNoLastGoodValue")] = "";
                if (arrChanged[57])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "TestValue")] = "";
                if (arrChanged[58])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "TestValueString")] = "";
                if (arrChanged[59])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "TestValueStatus")] = "";
                if (arrChanged[60])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "Scale")] = "";
                if (arrChanged[61])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "UpperPlotScale")] = "";
                if (arrChanged[62])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "LowerPlotScale")] = "";
                if (arrChanged[63])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "DataSource")] = "";
                if (arrChanged[64])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "UseDSForOnline")] = "";
                if (arrChanged[65])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "MeasDelay")] = "";
                if (arrChanged[66])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "ParamDefaultCharValue")] = "";
                if (arrChanged[67])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "TagFlags")] = "";
                if (arrChanged[68])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "DCSReadIgnore")] = "";
                if (arrChanged[69])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "TrendOn")] = "";
                if (arrChanged[70])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "Tolerance")] = "";
                if (arrChanged[71])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "TrendTolerance")] = "";
                if (arrChanged[72])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "IncludeForDCRun")] = "";
                if (arrChanged[73])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "Dummy3")] = "";
                if (arrChanged[74])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "Formula2")] = "";
                if (arrChanged[75])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "Dummy2")] = "";
                if (arrChanged[76])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "Miscellaneous")] = "";
                // The TID slot is cleared under flag 77 like the others, but unlike the TagName
                // slot this method does not refill it.
                if (arrChanged[77])
                    this.m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "TID")] = "";

                // Rows are applied in table order. With zero rows neither dictionary changes and
                // the TagName order slot ends up empty.
                foreach (DataRow drow in rs.Rows)
                {
                    // Reset for every row, so a new tag on one row does not make an existing tag
                    // on the next row look new.
                    bInitTag = false;

                    // The TID cell is read as text whatever its column type, and that text, not
                    // the integer TID property, is the key in dicTag and the value stored in
                    // dicTagByName. For example, a TID of 42 becomes the key "42".
                    tid = drow["TID"].ToString();
                    // Lookup is by exact text, so "42" and "042" would be separate keys and
                    // separate tags. A TID repeated within the table reuses the Tag created or
                    // found for its first row.
                    if (dicTag.ContainsKey(tid))
                    {
                        aTag = dicTag[tid];
                        // The old name is taken before any column is copied, so that a TagName
                        // change under flag 0 can be detected once the copy is done.
                        sOldName = aTag.TagName.GetStringValue().ToUpper();
                    }
                    else
                    {
                        // The new tag enters dicTag before any of its columns are filled. If a
                        // later cast or parse for this row throws, the tag stays in dicTag with
                        // only the columns copied so far and without a name-index entry.
                        aTag = new Tag();
                        dicTag.Add(tid, aTag);
                        bInitTag = true;
                    }
                    // Every tag named by a row is marked Updated, even when no column flag is set
                    // for the batch.
                    aTag.Updated = true;
                    // Flag 0 loads the tag name that the name index below is keyed on. For a new
                    // tag loaded without this flag, the index key comes from whatever name the
                    // fresh Tag reports.
                    if (arrChanged[0])
                    {
                        // Most columns follow this pattern: the raw cell object goes into
                        // TheValue, and the companion "<column>UserEntered" cell is cast to bool.
                        // The cast throws InvalidCastException if that companion cell is DBNull or
                        // not a boolean, which ends the batch at this row.
                        aTag.TagName.TheValue = drow["TagName"];
                        aTag.TagName.IsUserEntered = (bool)drow["TagNameUserEntered"];
                    }
                    if (arrChanged[1])
                    {
                        aTag.Description.TheValue = drow["Description"];
                        aTag.Description.IsUserEntered = (bool)drow["DescriptionUserEntered"];
                    }
                    if (arrChanged[2])
                    {
                        // DataRow returns DBNull.Value rather than null for a database null, and
                        // DBNull's ToString gives the empty string. A null caption therefore still
                        // ends up as "", through the else branch.
                        if (drow["Caption"] == null)
                            aTag.Caption = "";
                        else
                            aTag.Caption = drow["Caption"].ToString();
                    }
                    if (arrChanged[3])
                    {
                        aTag.DcsImsUnits.TheValue = drow["DcsImsUnits"];
                        aTag.DcsImsUnits.IsUserEntered = (bool)drow["DcsImsUnitsUserEntered"];
                    }
                    if (arrChanged[4])
                    {
                        aTag.TagType.TheValue = drow["TagType"];
                        aTag.TagType.IsUserEntered = (bool)drow["TagTypeUserEntered"];
                    }
                    if (arrChanged[5])
                    {
                        // The property UnitType_Renamed is filled from the column named "UnitType"
                        // and its "UnitTypeUserEntered" companion.
                        aTag.UnitType_Renamed.TheValue = drow["UnitType"];
                        aTag.UnitType_Renamed.IsUserEntered = (bool)drow["UnitTypeUserEntered"];
                    }
                    if (arrChanged[6])
                    {
                        // Stored as plain text like Caption, with no user-entered companion
                        // column.
                        if (drow["PhysicalTypeDisplayName"] == null)
                            aTag.PhysicalTypeDisplayName = "";
                        else
                            aTag.PhysicalTypeDisplayName = drow["PhysicalTypeDisplayName"].ToString();
                    }
                    if (arrChanged[7])
                    {
                        aTag.SourceUnits.TheValue = drow["SourceUnits"];
                        aTag.SourceUnits.IsUserEntered = (bool)drow["SourceUnitsUserEntered"];
                    }
                    // DisplayUnits is parsed from the cell's text with int.Parse, and it has no
                    // user-entered companion. "12" gives 12, while an empty or DBNull cell (text
                    // "") or a value like "3.5" throws FormatException and ends the batch.
                    if (arrChanged[8])
                        aTag.DisplayUnits = int.Parse(drow["DisplayUnits"].ToString());
                    if (arrChanged[9])
                    {
                        // Formula uses the TheValue and user-entered pair, unlike Formula2 under
                        // flag 74, which is stored as a plain string.
                        aTag.Formula.TheValue = drow["Formula"];
                        aTag.Formula.IsUserEntered = (bool)drow["FormulaUserEntered"];
                    }
                    if (arrChanged[10])
                    {
                        aTag.OutPutToIMD.TheValue = drow["OutPutToIMD"];
                        aTag.OutPutToIMD.IsUserEntered = (bool)drow["OutPutToIMDUserEntered"];
                    }
                    if (arrChanged[11])
                    {
                        aTag.ValueDataType.TheValue = drow["ValueDataType"];
                        aTag.ValueDataType.IsUserEntered = (bool)drow["ValueDataTypeUserEntered"];
                    }
                    if (arrChanged[12])
                    {
                        aTag.WeightGood.TheValue = drow["WeightGood"];
                        aTag.WeightGood.IsUserEntered = (bool)drow["WeightGoodUserEntered"];
                    }
                    if (arrChanged[13])
                    {
                        aTag.WeightBad.TheValue = drow["WeightBad"];
                        aTag.WeightBad.IsUserEntered = (bool)drow["WeightBadUserEntered"];
                    }
                    if (arrChanged[14])
                    {
                        aTag.LowLimit.TheValue = drow["LowLimit"];
                        aTag.LowLimit.IsUserEntered = (bool)drow["LowLimitUserEntered"];
                    }
                    if (arrChanged[15])
                    {
                        aTag.LowLimitClampFlag.TheValue = drow["LowLimitClampFlag"];
                        aTag.LowLimitClampFlag.IsUserEntered = (bool)drow["LowLimitClampFlagUserEntered"];
                    }
                    if (arrChanged[16])
                    {
                        aTag.UpperLimit.TheValue = drow["UpperLimit"];
                        aTag.UpperLimit.IsUserEntered = (bool)drow["UpperLimitUserEntered"];
                    }
                    if (arrChanged[17])
                    {
                        aTag.UpperLimitClampFlag.TheValue = drow["UpperLimitClampFlag"];
                        aTag.UpperLimitClampFlag.IsUserEntered = (bool)drow["UpperLimitClampFlagUserEntered"];
                    }
                    if (arrChanged[18])
                    {
                        aTag.OptLowLimit.TheValue = drow["OptLowLimit"];
                        aTag.OptLowLimit.IsUserEntered = (bool)drow["OptLowLimitUserEntered"];
                    }
                    if (arrChanged[19])
                    {
                        aTag.OptUpperLimit.TheValue = drow["OptUpperLimit"];
                        aTag.OptUpperLimit.IsUserEntered = (bool)drow["OptUpperLimitUserEntered"];
                    }
                    if (arrChanged[20])
                    {
                        aTag.CIMIODevice.TheValue = drow["CIMIODevice"];
                        aTag.CIMIODevice.IsUserEntered = (bool)drow["CIMIODeviceUserEntered"];
                    }
                    if (arrChanged[21])
                    {
                        aTag.CIMIOSource.TheValue = drow["CIMIOSource"];
                        aTag.CIMIOSource.IsUserEntered = (bool)drow["CIMIOSourceUserEntered"];
                    }
                    if (arrChanged[22])
                    {
                        aTag.CIMIOUnit.TheValue = drow["CIMIOUnit"];
                        aTag.CIMIOUnit.IsUserEntered = (bool)drow["CIMIOUnitUserEntered"];
                    }
                    if (arrChanged[23])
                    {
                        aTag.CIMIOFormat.TheValue = drow["CIMIOFormat"];
                        aTag.CIMIOFormat.IsUserEntered = (bool)drow["CIMIOFormatUserEntered"];
                    }
                    if (arrChanged[24])
                    {
                        aTag.Validated.TheValue = drow["Validated"];
                        aTag.Validated.IsUserEntered = (bool)drow["ValidatedUserEntered"];
                    }
                    if (arrChanged[25])
                    {
                        aTag.ADSAValidated.TheValue = drow["ADSAValidated"];
                        aTag.ADSAValidated.IsUserEntered = (bool)drow["ADSAValidatedUserEntered"];
                    }
                    if (arrChanged[26])
                    {
                        aTag.ValidationOption.TheValue = drow["ValidationOption"];
                        aTag.ValidationOption.IsUserEntered = (bool)drow["ValidationOptionUserEntered"];
                    }
                    if (arrChanged[27])
                    {
                        aTag.UserAttribute.TheValue = drow["UserAttribute"];
                        aTag.UserAttribute.IsUserEntered = (bool)drow["UserAttributeUserEntered"];
                    }
                    if (arrChanged[28])
                    {
                        aTag.SSOutputTag.TheValue = drow["SSOutputTag"];
                        aTag.SSOutputTag.IsUserEntered = (bool)drow["SSOutputTagUserEntered"];
                    }
                    if (arrChanged[29])
                    {
                        aTag.Section.TheValue = drow["Section"];
                        aTag.Section.IsUserEntered = (bool)drow["SectionUserEntered"];
                    }
                    if (arrChanged[30])
                    {
                        aTag.AverageTag.TheValue = drow["AverageTag"];
                        aTag.AverageTag.IsUserEntered = (bool)drow["AverageTagUserEntered"];
                    }
                    if (arrChanged[31])
                    {
                        aTag.SSTimeSpan.TheValue = drow["SSTimeSpan"];
                        aTag.SSTimeSpan.IsUserEntered = (bool)drow["SSTimeSpanUserEntered"];
                    }
                    if (arrChanged[32])
                    {
                        aTag.ManualInputValue.TheValue = drow["ManualInputValue"];
                        aTag.ManualInputValue.IsUserEntered = (bool)drow["ManualInputValueUserEntered"];
                    }
                    if (arrChanged[33])
                    {
                        aTag.ManualInputValueString.TheValue = drow["ManualInputValueString"];
                        aTag.ManualInputValueString.IsUserEntered = (bool)drow["ManualInputValueStringUserEntered"];
                    }
                    if (arrChanged[34])
                    {
                        aTag.AveragePeriod.TheValue = drow["AveragePeriod"];
                        aTag.AveragePeriod.IsUserEntered = (bool)drow["AveragePeriodUserEntered"];
                    }
                    if (arrChanged[35])
                    {
                        aTag.SSType.TheValue = drow["SSType"];
                        aTag.SSType.IsUserEntered = (bool)drow["SSTypeUserEntered"];
                    }
                    if (arrChanged[36])
                    {
                        aTag.SSMethod.TheValue = drow["SSMethod"];
                        aTag.SSMethod.IsUserEntered = (bool)drow["SSMethodUserEntered"];
                    }
                    if (arrChanged[37])
                    {
                        aTag.LightFilter.TheValue = drow["LightFilter"];
                        aTag.LightFilter.IsUserEntered = (bool)drow["LightFilterUserEntered"];
                    }
                    if (arrChanged[38])
                    {
                        aTag.HeavyFilter.TheValue = drow["HeavyFilter"];
                        aTag.HeavyFilter.IsUserEntered = (bool)drow["HeavyFilterUserEntered"];
                    }
                    if (arrChanged[39])
                    {
                        aTag.BadFlagFrozenValues.TheValue = drow["BadFlagFrozenValues"];
                        aTag.BadFlagFrozenValues.IsUserEntered = (bool)drow["BadFlagFrozenValuesUserEntered"];
                    }
                    if (arrChanged[40])
                    {
                        aTag.IfNotGood.TheValue = drow["IfNotGood"];
                        aTag.IfNotGood.IsUserEntered = (bool)drow["IfNotGoodUserEntered"];
                    }
                    if (arrChanged[41])
                    {
                        aTag.OverrideTag.TheValue = drow["OverrideTag"];
                        aTag.OverrideTag.IsUserEntered = (bool)drow["OverrideTagUserEntered"];
                    }
                    if (arrChanged[42])
                    {
                        aTag.OverrideValue.TheValue = drow["OverrideValue"];
                        aTag.OverrideValue.IsUserEntered = (bool)drow["OverrideValueUserEntered"];
                    }
                    if (arrChanged[43])
                    {
                        aTag.OverrideValueString.TheValue = drow["OverrideValueString"];
                        aTag.OverrideValueString.IsUserEntered = (bool)drow["OverrideValueStringUserEntered"];
                    }
                    if (arrChanged[44])
                    {
                        // The tag's InitTag column is copied like any other and has no link to the
                        // local bInitTag.
                        aTag.InitTag.TheValue = drow["InitTag"];
                        aTag.InitTag.IsUserEntered = (bool)drow["InitTagUserEntered"];
                    }
                    if (arrChanged[45])
                    {
                        aTag.ParameterName.TheValue = drow["ParameterName"];
                        aTag.ParameterName.IsUserEntered = (bool)drow["ParameterNameUserEntered"];
                    }
                    if (arrChanged[46])
                    {
                        aTag.ParamUnits.TheValue = drow["ParamUnits"];
                        aTag.ParamUnits.IsUserEntered = (bool)drow["ParamUnitsUserEntered"];
                    }
                    if (arrChanged[47])
                    {
                        aTag.UseBasicTableUnits.TheValue = drow["UseBasicTableUnits"];
                        aTag.UseBasicTableUnits.IsUserEntered = (bool)drow["UseBasicTableUnitsUserEntered"];
                    }
                    if (arrChanged[48])
                    {
                        aTag.ParamDefaultValue.TheValue = drow["ParamDefaultValue"];
                        aTag.ParamDefaultValue.IsUserEntered = (bool)drow["ParamDefaultValueUserEntered"];
                    }
                    if (arrChanged[49])
                    {
                        aTag.InputBeforeCase1.TheValue = drow["InputBeforeCase1"];
                        aTag.InputBeforeCase1.IsUserEntered = (bool)drow["InputBeforeCase1UserEntered"];
                    }
                    if (arrChanged[50])
                    {
                        aTag.InputBeforeCase2.TheValue = drow["InputBeforeCase2"];
                        aTag.InputBeforeCase2.IsUserEntered = (bool)drow["InputBeforeCase2UserEntered"];
                    }
                    if (arrChanged[51])
                    {
                        aTag.OutputAfterCase1.TheValue = drow["OutputAfterCase1"];
                        aTag.OutputAfterCase1.IsUserEntered = (bool)drow["OutputAfterCase1UserEntered"];
                    }
                    if (arrChanged[52])
                    {
                        aTag.OutputAfterCase2.TheValue = drow["OutputAfterCase2"];
                        aTag.OutputAfterCase2.IsUserEntered = (bool)drow["OutputAfterCase2UserEntered"];
                    }
                    if (arrChanged[53])
                    {
                        aTag.OutputAfterFullCase.TheValue = drow["OutputAfterFullCase"];
                        aTag.OutputAfterFullCase.IsUserEntered = (bool)drow["OutputAfterFullCaseUserEntered"];
                    }
                    if (arrChanged[54])
                    {
                        aTag.ParamDataType.TheValue = drow["ParamDataType"];
                        aTag.ParamDataType.IsUserEntered = (bool)drow["ParamDataTypeUserEntered"];
                    }
                    if (arrChanged[55])
                    {
                        aTag.OnBadInput.TheValue = drow["OnBadInput"];
                        aTag.OnBadInput.IsUserEntered = (bool)drow["OnBadInputUserEntered"];
                    }
                    if (arrChanged[56])
                    {
                        aTag.OnNoLastGoodValue.TheValue = drow["OnNoLastGoodValue"];
                        aTag.OnNoLastGoodValue.IsUserEntered = (bool)drow["OnNoLastGoodValueUserEntered"];
                    }
                    if (arrChanged[57])
                    {
                        aTag.TestValue.TheValue = drow["TestValue"];
                        aTag.TestValue.IsUserEntered = (bool)drow["TestValueUserEntered"];
                    }
                    if (arrChanged[58])
                    {
                        aTag.TestValueString.TheValue = drow["TestValueString"];
                        aTag.TestValueString.IsUserEntered = (bool)drow["TestValueStringUserEntered"];
                    }
                    if (arrChanged[59])
                    {
                        aTag.TestValueStatus.TheValue = drow["TestValueStatus"];
                        aTag.TestValueStatus.IsUserEntered = (bool)drow["TestValueStatusUserEntered"];
                    }
                    if (arrChanged[60])
                    {
                        aTag.Scale.TheValue = drow["Scale"];
                        aTag.Scale.IsUserEntered = (bool)drow["ScaleUserEntered"];
                    }
                    if (arrChanged[61])
                    {
                        aTag.UpperPlotScale.TheValue = drow["UpperPlotScale"];
                        aTag.UpperPlotScale.IsUserEntered = (bool)drow["UpperPlotScaleUserEntered"];
                    }
                    if (arrChanged[62])
                    {
                        aTag.LowerPlotScale.TheValue = drow["LowerPlotScale"];
                        aTag.LowerPlotScale.IsUserEntered = (bool)drow["LowerPlotScaleUserEntered"];
                    }
                    if (arrChanged[63])
                    {
                        aTag.DataSource.TheValue = drow["DataSource"];
                        aTag.DataSource.IsUserEntered = (bool)drow["DataSourceUserEntered"];
                    }
                    if (arrChanged[64])
                    {
                        aTag.UseDSForOnline.TheValue = drow["UseDSForOnline"];
                        aTag.UseDSForOnline.IsUserEntered = (bool)drow["UseDSForOnlineUserEntered"];
                    }
                    if (arrChanged[65])
                    {
                        aTag.MeasDelay.TheValue = drow["MeasDelay"];
                        aTag.MeasDelay.IsUserEntered = (bool)drow["MeasDelayUserEntered"];
                    }
                    if (arrChanged[66])
                    {
                        aTag.ParamDefaultCharValue.TheValue = drow["ParamDefaultCharValue"];
                        aTag.ParamDefaultCharValue.IsUserEntered = (bool)drow["ParamDefaultCharValueUserEntered"];
                    }
                    if (arrChanged[67])
                    {
                        aTag.TagFlags.TheValue = drow["TagFlags"];
                        aTag.TagFlags.IsUserEntered = (bool)drow["TagFlagsUserEntered"];
                    }
                    if (arrChanged[68])
                    {
                        aTag.DCSReadIgnore.TheValue = drow["DCSReadIgnore"];
                        aTag.DCSReadIgnore.IsUserEntered = (bool)drow["DCSReadIgnoreUserEntered"];
                    }
                    if (arrChanged[69])
                    {
                        aTag.TrendOn.TheValue = drow["TrendOn"];
                        aTag.TrendOn.IsUserEntered = (bool)drow["TrendOnUserEntered"];
                    }
                    if (arrChanged[70])
                    {
                        aTag.Tolerance.TheValue = drow["Tolerance"];
                        aTag.Tolerance.IsUserEntered = (bool)drow["ToleranceUserEntered"];
                    }
                    if (arrChanged[71])
                    {
                        aTag.TrendTolerance.TheValue = drow["TrendTolerance"];
                        aTag.TrendTolerance.IsUserEntered = (bool)drow["TrendToleranceUserEntered"];
                    }
                    if (arrChanged[72])
                    {
                        aTag.IncludeForDCRun.TheValue = drow["IncludeForDCRun"];
                        aTag.IncludeForDCRun.IsUserEntered = (bool)drow["IncludeForDCRunUserEntered"];
                    }
                    if (arrChanged[73])
                    {
                        // Dummy3, Formula2 and Dummy2 are plain strings converted the same way as
                        // Caption, each without a user-entered companion column.
                        if (drow["Dummy3"] == null)
                            aTag.Dummy3 = "";
                        else
                            aTag.Dummy3 = drow["Dummy3"].ToString();
                    }
                    if (arrChanged[74])
                    {
                        if (drow["Formula2"] == null)
                            aTag.Formula2 = "";
                        else
                            aTag.Formula2 = drow["Formula2"].ToString();
                    }
                    if (arrChanged[75])
                    {
                        if (drow["Dummy2"] == null)
                            aTag.Dummy2 = "";
                        else
                            aTag.Dummy2 = drow["Dummy2"].ToString();
                    }
                    if (arrChanged[76])
                    {
                        aTag.Miscellaneous.TheValue = drow["Miscellaneous"];
                        aTag.Miscellaneous.IsUserEntered = (bool)drow["MiscellaneousUserEntered"];
                    }
                    // The integer TID property is set only under flag 77, and int.Parse throws on
                    // text that is not an integer. The dictionary key already came from the same
                    // cell at the top of the loop, so a new tag loaded without flag 77 is keyed
                    // but its TID property is left as the new Tag had it.
                    if (arrChanged[77])
                        aTag.TID = int.Parse(drow["TID"].ToString());

                    // The name index key is the tag name upper-cased and its value is the row's
                    // TID text. Two new rows whose names differ only in case make Add throw,
                    // which stops the batch. For example, "Feed" and "FEED" both map to the key
                    // "FEED". A renamed existing tag moves from its old key to the new one.
                    if (bInitTag)
                        dicTagByName.Add(aTag.TagName.GetStringValue().ToUpper(), tid);
                    else if (arrChanged[0] && sOldName != aTag.TagName.GetStringValue().ToUpper())
                    {
                        // A rename is handled only when flag 0 is set and the upper-cased name
                        // differs, so a case-only change such as "Feed" to "FEED" leaves the index
                        // as it is. Remove runs before Add. If the new key already belongs to
                        // another tag, Add throws after the old key is gone, and this tag is left
                        // out of the name index.
                        dicTagByName.Remove(sOldName);
                        dicTagByName.Add(aTag.TagName.GetStringValue().ToUpper(), tid);
                    }

                    // Added only after the name-index update succeeds. On failure this list is not
                    // used, because the TagName slot assignment below is skipped.
                    lstTID.Add(tid);
                }
                // The TagName slot is rewritten with the batch's TIDs whether or not flag 0 was
                // set, replacing whatever order text it held. For rows with TIDs 7, 3 and 7 it
                // becomes "7", "3" and "7" joined by AOLConstants.StringSemicolon, keeping order
                // and repeats.
                i = AOLSystemHelper.GetOrderIndex("Tags", "TagName");
                if (lstTID.Count > 0)
                    this.m_arrOrder[(int)i] = string.Join(AOLConstants.StringSemicolon, lstTID);
                else
                    this.m_arrOrder[(int)i] = "";

                // Reached only after every row has been applied. If any row throws, control jumps
                // to the catch and DelDanglingTags is not called, even with flag 79 set.
                if (arrChanged[79])
                    this.DelDanglingTags();
            }
            catch (Exception ex)
            {
                // The exception becomes the return text instead of propagating. Callers must check
                // for a non-empty result to detect a failed batch.
                msg = ex.Message + "\r\n" + ex.StackTrace;
            }
            // The working list is emptied on both the success and failure paths before returning.
            if (lstTID != null)
            {
                lstTID.Clear();
                lstTID = null;
            }

            // The routine suffix is added only to an error message and names the reflected type
            // and the method signature. On success the empty string is returned unchanged.
            if (msg.Length > 0)
                msg = msg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

            return msg;
        }

        /// <summary>
        /// Sets up the state SetTags needs. The order array is sized to
        /// AOLConstants.NumberOfOrderIndicesForTags, so every slot GetOrderIndex returns for "Tags"
        /// must be below that count. Both dictionaries start empty, and SetTags uses them without
        /// null checks.
        /// </summary>
        public TagGroup()
            : base()
        {
            this.IsRTInfo = false;
            this.m_RTInfoInitialized = false;
            // The array is allocated first, so it already exists when InvalidateOrder runs.
            this.m_arrOrder = new string[AOLConstants.NumberOfOrderIndicesForTags];
            this.InvalidateOrder();
            // dicTag maps TID text to Tag, and dicTagByName maps the upper-cased tag name to TID
            // text. SetTags keeps the two in step for new and renamed tags.
            this.dicTag = new Dictionary<string, Tag>();
            this.dicTagByName = new Dictionary<string, string>();
        }

        /// <summary>
        /// Runs the shared cleanup with managed work enabled, then suppresses finalization so the
        /// finalizer does not repeat it. Exceptions from either step are caught here, so Dispose
        /// does not throw to its caller.
        /// </summary>
        public void Dispose()
        {
            string msg = "";
            try
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                msg = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (msg.Length > 0)
                msg = msg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
        }

        /// <summary>
        /// Shared cleanup for Dispose and the finalizer, with bIsdisposing true only on the Dispose
        /// path.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            // Once m_Disposed is set, any later call returns here, so the cleanup runs at most
            // once.
            if (m_Disposed)
                return;

            // The dictionaries are managed objects, so they are cleared only on the Dispose path
            // and left alone when the finalizer passes false. They are cleared, not set to null,
            // so both fields still hold empty dictionaries afterwards.
            if (bIsdisposing)
            {
                this.dicTag.Clear();
                this.dicTagByName.Clear();
            }

            // Set on both paths, so a later call from either Dispose or the finalizer stops at the
            // guard above.
            m_Disposed = true;
        }

        /// <summary>
        /// Runs only if Dispose was not called first, since Dispose suppresses finalization.
        /// Passing false keeps it from touching the dictionaries.
        /// </summary>
        ~TagGroup()
        {
            this.Dispose(false);
        }
    }
}
