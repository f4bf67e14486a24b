using System;
using System.Collections.Generic;
using WelraRel;

namespace Example
{
    // Project schema metadata: the tables and fields of the shipped schema.
    public static partial class Program
    {
        // schema <TABLE> [FIELD [VALUE]]: a table's fields with type, default and limits, or one field's,
        // with the texts of its fixed list (e.g. schema Tags TagType); a VALUE is checked as an entry
        // of the field (SchemaUtils.ValidateEntry) and printed as stored.
        static int Job_schema(string[] args)
        {
            if (args.Length < 1 || args.Length > 3) { Console.Error.WriteLine("usage: schema <TABLE> [FIELD [VALUE]]"); return 2; }
            string sErr = AOLSystemHelper.InitializeSchema();
            if (sErr.Length > 0) return Report(sErr);

            if (args.Length == 3)
            {
                sErr = SchemaUtils.ValidateEntry(args[0].ToUpper(), args[1].ToUpper(), args[2], out object xValue);
                if (sErr.Length > 0) return Report(sErr);
                Console.WriteLine(args[1] + " = " + xValue + " (" + xValue.GetType().Name + ")");
                return 0;
            }
            string[] arrFieldName;
            if (args.Length == 2)
            {
                arrFieldName = new[] { args[1] };
            }
            else
            {
                sErr = AOLSystemHelper.GetTextTableFlds(args[0], out string[] arrDataTypeInTextTable, out arrFieldName);
                if (sErr.Length > 0) return Report(sErr);
                Console.WriteLine(AOLSystemHelper.GetTableNameMixedCase(args[0]) + ": " + arrFieldName.Length + " fields");
            }

            foreach (string sField in arrFieldName)
            {
                sErr = AOLSystemHelper.GetAOLDataType(args[0], sField, out short iAOLDataType);
                if (sErr.Length > 0) return Report(sErr);
                sErr = AOLSystemHelper.GetFieldName(args[0], sField, out string sFieldName);
                if (sErr.Length > 0) return Report(sErr);
                sErr = AOLSystemHelper.GetFldDefault(args[0], sField, out object xDefault);
                if (sErr.Length > 0) return Report(sErr);

                string sLimits = "";
                if (iAOLDataType == (short)AOLDataTypeEnum.AOL_REAL || iAOLDataType == (short)AOLDataTypeEnum.AOL_DOUBLE)
                {
                    sErr = AOLSystemHelper.GetAOLValueLimitsReal(args[0], sField, out double dLower, out double dUpper);
                    if (sErr.Length > 0) return Report(sErr);
                    sLimits = "  limits " + dLower + " .. " + dUpper;
                }
                else
                {
                    sErr = AOLSystemHelper.GetAOLValueLimit(args[0], sField, out List<string> lstLimits);
                    if (sErr.Length > 0) return Report(sErr);
                    if (lstLimits[0].Length > 0) sLimits = "  limits " + lstLimits[0] + " .. " + lstLimits[1];
                }
                Console.WriteLine(sFieldName + "  type " + (AOLDataTypeEnum)iAOLDataType + "  default '" + xDefault + "'" + sLimits);

                // The texts of a fixed list, with the index each stands for (lists AOLLists never fills have none).
                if (AOLLists.GetIDOfFixedList(args[0].ToUpper(), sFieldName.ToUpper(), out AOLConstListEnum iList) == ""
                    && AOLLists.GetArray(iList, out string[] arrText) == "")
                {
                    for (int i = 0; i < arrText.Length; i++)
                        if (arrText[i] != null) Console.WriteLine("    " + AOLLists.S2I(iList, arrText[i]) + " = " + AOLLists.I2S(iList, i));
                }
            }
            return 0;
        }
    }
}
