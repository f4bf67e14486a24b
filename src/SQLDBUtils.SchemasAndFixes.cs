/*
 * Builds the text of SQL Server bcp non-XML format files for several bulk-insert layouts and
 * applies data fixes to a temporary SQL Server database. Each format builder returns the file text
 * through an out parameter. Some builders write fixed lines. Others assemble each line from a
 * per-field lookup method that supplies the server column ordinal, byte length and collation. Most
 * fix routines come in pairs: an overload keyed by temp database name checks the name with
 * CheckTempDBNameU, fetches the SqlConnection from m_dicTempDBNameUCN, then calls the connection
 * overload. Every method returns "" on success, or an error text ending in a "Routine=" line
 * naming the method.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;

namespace WelraRel
{
	public partial class SQLDBUtils
	{
		/// <summary>
		/// Writes a fixed two-field format file. The first line is the format version and the
		/// second is the field count. Each field line then gives host field order, SQLNCHAR type,
		/// prefix length 0, host data length in bytes, terminator, server column ordinal, server
		/// column name and collation. The empty last list entry makes string.Join end the text with
		/// a CRLF.
		/// </summary>
		public static string GetSQLSchemaForTimespanBulkInsert(string sFieldDelimiter, out string sSQLFormatFileContent)
		{
			string result = "";
			List<string> list = new List<string>();
			sSQLFormatFileContent = "";
			try
			{
				list.Add("12.0");
				list.Add("2");
				// The C# text "\\0" writes a literal backslash-zero, which bcp reads as a zero
				// byte, so each terminator character is matched as a little-endian UTF-16 unit. A
				// host length of 60 bytes is 30 UTF-16 characters. Host field 1 loads server
				// column 66.
				list.Add($"1       SQLNCHAR            0       60      \"{sFieldDelimiter}\\0\"        66     SSTimeSpan                           \"\"");
				// The last field ends at CRLF written as UTF-16 pairs, so each data row is one
				// line with delimiter-separated fields. A collation of "" means no collation for
				// the column.
				list.Add($"2       SQLNCHAR            0       60     \"\\r\\0\\n\\0\"   157     TID                      \"\"");
				list.Add("");
				sSQLFormatFileContent = string.Join("\r\n", list);
			}
			catch (Exception ex)
			{
				// Errors carry message and stack trace; the non-empty result is what tells callers
				// the out text is unusable.
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				// The suffix names the declaring class and the method signature, so chained errors
				// show each routine they passed through.
				result = result + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Same two-field layout as the timespan builder, except that host field 1 loads server
		/// column 72.
		/// </summary>
		public static string GetSQLSchemaForAveragePeriodBulkInsert(string sFieldDelimiter, out string sSQLFormatFileContent)
		{
			string result = "";
			List<string> list = new List<string>();
			sSQLFormatFileContent = "";
			try
			{
				list.Add("12.0");
				list.Add("2");
				list.Add($"1       SQLNCHAR            0       60      \"{sFieldDelimiter}\\0\"        72     AveragePeriod                           \"\"");
				list.Add($"2       SQLNCHAR            0       60     \"\\r\\0\\n\\0\"   157     TID                      \"\"");
				list.Add("");
				sSQLFormatFileContent = string.Join("\r\n", list);
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Three fields. The data file order (DataSource, ADSAValidated, TID) is independent of the
		/// server ordinals 132, 51 and 157. The 24-byte ADSAValidated field holds at most 12 UTF-16
		/// characters.
		/// </summary>
		public static string GetSQLSchemaForRenameDataSourceBulkInsert(string sFieldDelimiter, out string sSQLFormatFileContent)
		{
			string result = "";
			List<string> list = new List<string>();
			sSQLFormatFileContent = "";
			try
			{
				list.Add("12.0");
				list.Add("3");
				list.Add($"1       SQLNCHAR            0       60      \"{sFieldDelimiter}\\0\"        132     DataSource                           \"\"");
				list.Add($"2       SQLNCHAR            0       24      \"{sFieldDelimiter}\\0\"        51     ADSAValidated                           \"\"");
				list.Add($"3       SQLNCHAR            0       60     \"\\r\\0\\n\\0\"   157     TID                      \"\"");
				list.Add("");
				sSQLFormatFileContent = string.Join("\r\n", list);
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Two fields: Validated (24 bytes, server column 49) and TID (server column 157), the
		/// latter ending at CRLF.
		/// </summary>
		public static string GetSQLSchemaForTextTagsBulkInsert(string sFieldDelimiter, out string sSQLFormatFileContent)
		{
			string result = "";
			List<string> list = new List<string>();
			sSQLFormatFileContent = "";
			try
			{
				list.Add("12.0");
				list.Add("2");
				list.Add($"1       SQLNCHAR            0       24      \"{sFieldDelimiter}\\0\"        49     Validated                           \"\"");
				list.Add($"2       SQLNCHAR            0       60     \"\\r\\0\\n\\0\"   157     TID                      \"\"");
				list.Add("");
				sSQLFormatFileContent = string.Join("\r\n", list);
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Maps a field name, compared case-insensitively through ToUpper, to its server column
		/// ordinal, host byte length and collation. TIMESTAMP gives 1, 100 and a Latin1 collation;
		/// IDX gives 2, 24 and "". Any other name yields a localized error message containing the
		/// name. A null name throws inside the try and comes back as an error string.
		/// </summary>
		public static string GetDatasetDBAttributesForBulkInsertForAField(string sFieldName, out string sServerColumnOrder, out string sHostFileDataLength, out string sColumnCollation)
		{
			string result = "";
			int num = -1;
			int num2 = -1;
			sServerColumnOrder = "";
			sHostFileDataLength = "";
			// The quoted empty string is the format-file value for "no collation". Only the
			// TIMESTAMP case replaces it.
			sColumnCollation = "\"\"";
			try
			{
				switch (sFieldName.ToUpper())
				{
				case "TIMESTAMP":
					num = 1;
					num2 = 100;
					sColumnCollation = "SQL_Latin1_General_CP1_CI_AS";
					break;
				case "IDX":
					num = 2;
					num2 = 24;
					break;
				default:
					result = string.Format(AOLLocalization.Properties.Resources.UnrecognizedFieldNameForVariableLsitDBEncountered, sFieldName);
					break;
				}
				// The order and length outputs are filled only when the name matched, so on
				// failure they stay "" rather than showing -1.
				if (result == "")
				{
					sServerColumnOrder = num.ToString();
					sHostFileDataLength = num2.ToString();
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Builds a two-field format file by looping over the names TagName and TIDX and taking
		/// each field's attributes from GetTagNameTIDXsDBAttributesForBulkInsertForAField. The
		/// resulting host field order matches the list order.
		/// </summary>
		public static string GetSQLSchemaForTagNameTIDXsBulkInsert(string sFieldDelimiter, out string sSQLFormatFileContent)
		{
			string result = string.Empty;
			sSQLFormatFileContent = "";
			try
			{
				List<string> list = new List<string>
				{
					"TagName",
					"TIDX"
				};
				int count = list.Count;
				List<string> list2 = new List<string>();
				list2.Add("12.0");
				list2.Add(list.Count.ToString());
				// Template reused for every field line. Slots 1, 2 and 4 hold the constant type,
				// prefix length and delimiter terminator. Slots 0, 3, 5, 6 and 7 are overwritten
				// per field with host order, byte length, server ordinal, name and collation.
				string[] array = new string[8]
				{
					null,
					"SQLNCHAR",
					"0",
					null,
					"\"" + sFieldDelimiter + "\\0\"",
					null,
					null,
					null
				};
				for (int i = 0; i < count; i++)
				{
					// A lookup failure already carries its own Routine line. Breaking here leaves
					// sSQLFormatFileContent empty, and the outer handler appends a second Routine
					// line for this method.
					result = GetTagNameTIDXsDBAttributesForBulkInsertForAField(list[i], out string sServerColumnOrder, out string sHostFileDataLength, out string sColumnCollation);
					if (result != "")
					{
						break;
					}
					array[0] = (i + 1).ToString();
					array[3] = sHostFileDataLength;
					array[5] = sServerColumnOrder;
					array[6] = list[i];
					array[7] = sColumnCollation;
					// Only the final field gets the CRLF terminator. Because it is the last pass
					// through the reused array, no later line inherits it.
					if (i == count - 1)
					{
						array[4] = "\"\\r\\0\\n\\0\"";
					}
					// Slots are joined with five spaces. For TagName with delimiter "|" this
					// gives: 1     SQLNCHAR     0     510     "|\0"     1     TagName
					// SQL_Latin1_General_CP1_CI_AS.
					list2.Add(string.Join("     ", array));
				}
				// The file text is produced only when every field resolved, so callers never
				// receive a partial format file.
				if (result == "")
				{
					list2.Add("");
					sSQLFormatFileContent = string.Join("\r\n", list2);
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// TAGNAME maps to server column 1 with 510 bytes (255 UTF-16 characters) and a Latin1
		/// collation. TIDX maps to column 2 with 24 bytes and no collation. Any other name is an
		/// error.
		/// </summary>
		public static string GetTagNameTIDXsDBAttributesForBulkInsertForAField(string sFieldName, out string sServerColumnOrder, out string sHostFileDataLength, out string sColumnCollation)
		{
			string result = "";
			int num = -1;
			int num2 = -1;
			sServerColumnOrder = "";
			sHostFileDataLength = "";
			sColumnCollation = "\"\"";
			try
			{
				switch (sFieldName.ToUpper())
				{
				case "TAGNAME":
					num = 1;
					num2 = 510;
					sColumnCollation = "SQL_Latin1_General_CP1_CI_AS";
					break;
				case "TIDX":
					num = 2;
					num2 = 24;
					break;
				default:
					result = string.Format(AOLLocalization.Properties.Resources.UnrecognizedFieldNameForVariableLsitDBEncountered, sFieldName);
					break;
				}
				if (result == "")
				{
					sServerColumnOrder = num.ToString();
					sHostFileDataLength = num2.ToString();
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Like the TagName/TIDX builder, but the caller's list sets the field order and count. For
		/// ["Distance", "RIDX"], host field 1 loads server column 3 with 60 bytes, and host field 2
		/// loads column 1 with 24 bytes and the CRLF terminator. An empty list gives a header with
		/// count 0 and no field lines.
		/// </summary>
		public static string GetSQLSchemaForDistanceBulkInsert(string sFieldDelimiter, List<string> lstFieldName, out string sSQLFormatFileContent)
		{
			string result = string.Empty;
			sSQLFormatFileContent = "";
			try
			{
				// A null list throws here and is returned as an error string with empty content.
				int count = lstFieldName.Count;
				List<string> list = new List<string>();
				list.Add("12.0");
				list.Add(lstFieldName.Count.ToString());
				string[] array = new string[8]
				{
					null,
					"SQLNCHAR",
					"0",
					null,
					"\"" + sFieldDelimiter + "\\0\"",
					null,
					null,
					null
				};
				for (int i = 0; i < count; i++)
				{
					// An unknown name stops the loop and returns the lookup's error. Fields
					// already formatted are discarded because the content is set only after the
					// loop succeeds.
					result = GetDistanceDBAttributesForBulkInsertForAField(lstFieldName[i], out string sServerColumnOrder, out string sHostFileDataLength, out string sColumnCollation);
					if (result != "")
					{
						break;
					}
					array[0] = (i + 1).ToString();
					array[3] = sHostFileDataLength;
					array[5] = sServerColumnOrder;
					array[6] = lstFieldName[i];
					array[7] = sColumnCollation;
					if (i == count - 1)
					{
						array[4] = "\"\\r\\0\\n\\0\"";
					}
					list.Add(string.Join("     ", array));
				}
				if (result == "")
				{
					list.Add("");
					sSQLFormatFileContent = string.Join("\r\n", list);
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Maps RIDX, CIDX, DISTANCE and IDXCALCULATED, case-insensitively, to server columns 1 to
		/// 4. Only DISTANCE uses 60 bytes; the others use 24. None sets a collation.
		/// </summary>
		public static string GetDistanceDBAttributesForBulkInsertForAField(string sFieldName, out string sServerColumnOrder, out string sHostFileDataLength, out string sColumnCollation)
		{
			string result = "";
			int num = -1;
			int num2 = -1;
			sServerColumnOrder = "";
			sHostFileDataLength = "";
			sColumnCollation = "\"\"";
			try
			{
				switch (sFieldName.ToUpper())
				{
				case "RIDX":
					num = 1;
					num2 = 24;
					break;
				case "CIDX":
					num = 2;
					num2 = 24;
					break;
				case "DISTANCE":
					num = 3;
					num2 = 60;
					break;
				case "IDXCALCULATED":
					num = 4;
					num2 = 24;
					break;
				default:
					result = string.Format(AOLLocalization.Properties.Resources.UnrecognizedFieldNameForVariableLsitDBEncountered, sFieldName);
					break;
				}
				if (result == "")
				{
					sServerColumnOrder = num.ToString();
					sHostFileDataLength = num2.ToString();
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Writes a fixed ten-field format file whose host field order equals server columns 1 to
		/// 10. Text columns (TagName, CharVal, Quality, AvgQual, LinkType, VariableName) carry a
		/// Latin1 collation. VariableName, the last field, ends at CRLF.
		/// </summary>
		public static string GetSQLSchemaForProcessValuesInsert(string sFieldDelimiter, out string sSQLFormatFileConten)
		{
			string result = string.Empty;
			sSQLFormatFileConten = string.Empty;
			List<string> list = new List<string>();
			try
			{
				list.Add("12.0");
				list.Add("10");
				list.Add($"1       SQLNCHAR            0       24      \"{sFieldDelimiter}\\0\"        1     ID                           \"\"");
				list.Add($"2       SQLNCHAR            0       2       \"{sFieldDelimiter}\\0\"        2     ReadOnly                     \"\"");
				list.Add($"3       SQLNCHAR            0       510     \"{sFieldDelimiter}\\0\"        3     TagName                      SQL_Latin1_General_CP1_CI_AS");
				list.Add($"4       SQLNCHAR            0       60      \"{sFieldDelimiter}\\0\"        4     Value                        \"\"");
				list.Add($"5       SQLNCHAR            0       510     \"{sFieldDelimiter}\\0\"        5     CharVal                      SQL_Latin1_General_CP1_CI_AS");
				list.Add($"6       SQLNCHAR            0       100     \"{sFieldDelimiter}\\0\"        6     Quality                      SQL_Latin1_General_CP1_CI_AS");
				list.Add($"7       SQLNCHAR            0       60      \"{sFieldDelimiter}\\0\"        7     AvgVal                       \"\"");
				list.Add($"8       SQLNCHAR            0       100     \"{sFieldDelimiter}\\0\"        8     AvgQual                      SQL_Latin1_General_CP1_CI_AS");
				list.Add($"9       SQLNCHAR            0       100     \"{sFieldDelimiter}\\0\"        9     LinkType                     SQL_Latin1_General_CP1_CI_AS");
				list.Add($"10      SQLNCHAR            0       0       \"\\r\\0\\n\\0\"    10    VariableName                 SQL_Latin1_General_CP1_CI_AS");
				list.Add("");
				sSQLFormatFileConten = string.Join("\r\n", list);
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Writes four fields loading server columns 1, 3, 4 and 11 (TID, Value, Quality, CharVal).
		/// Table columns not listed receive no value from the data file.
		/// </summary>
		public static string GetSQLSchemaForRunTiimeTagVals(string sFieldDelimiter, out string sSQLFormatFileContent)
		{
			string result = "";
			sSQLFormatFileContent = "";
			try
			{
				List<string> list = new List<string>();
				list.Add("12.0");
				list.Add("4");
				string[] array = new string[8]
				{
					null,
					"SQLNCHAR",
					"0",
					null,
					"\"" + sFieldDelimiter + "\\0\"",
					null,
					null,
					null
				};
				array[0] = "1";
				array[3] = "24";
				array[5] = "1";
				array[6] = "TID";
				array[7] = "\"\"";
				list.Add(string.Join("     ", array));
				array[0] = "2";
				array[3] = "60";
				array[5] = "3";
				array[6] = "Value";
				array[7] = "\"\"";
				list.Add(string.Join("     ", array));
				array[0] = "3";
				array[3] = "100";
				array[5] = "4";
				array[6] = "Quality";
				array[7] = "SQL_Latin1_General_CP1_CI_AS";
				list.Add(string.Join("     ", array));
				array[0] = "4";
				array[3] = "510";
				// The CRLF terminator is set only for the fourth field. The three earlier lines
				// were already joined with the delimiter terminator.
				array[4] = "\"\\r\\0\\n\\0\"";
				array[5] = "11";
				array[6] = "CharVal";
				array[7] = "SQL_Latin1_General_CP1_CI_AS";
				list.Add(string.Join("     ", array));
				list.Add("");
				sSQLFormatFileContent = string.Join("\r\n", list);
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Same four server columns as GetSQLSchemaForRunTiimeTagVals, but the data file must carry
		/// CharVal third and Quality last. The two builders cannot share data files.
		/// </summary>
		public static string GetSQLSchemaForTagValsBulkInsertWithoutName(string sFieldDelimiter, out string sSQLFormatFileContent)
		{
			string result = "";
			sSQLFormatFileContent = "";
			try
			{
				List<string> list = new List<string>();
				list.Add("12.0");
				list.Add("4");
				string[] array = new string[8]
				{
					null,
					"SQLNCHAR",
					"0",
					null,
					"\"" + sFieldDelimiter + "\\0\"",
					null,
					null,
					null
				};
				array[0] = "1";
				array[3] = "24";
				array[5] = "1";
				array[6] = "TID";
				array[7] = "\"\"";
				list.Add(string.Join("     ", array));
				array[0] = "2";
				array[3] = "60";
				array[5] = "3";
				array[6] = "Value";
				array[7] = "\"\"";
				list.Add(string.Join("     ", array));
				array[0] = "3";
				array[3] = "510";
				array[5] = "11";
				array[6] = "CharVal";
				array[7] = "SQL_Latin1_General_CP1_CI_AS";
				list.Add(string.Join("     ", array));
				array[0] = "4";
				array[3] = "100";
				array[4] = $"\"\\r\\0\\n\\0\"";
				array[5] = "4";
				array[6] = "Quality";
				array[7] = "SQL_Latin1_General_CP1_CI_AS";
				list.Add(string.Join("     ", array));
				list.Add("");
				sSQLFormatFileContent = string.Join("\r\n", list);
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Resolves the temp database's connection by name, then runs the connection overload. The
		/// dictionary lookup happens only after CheckTempDBNameU returns "".
		/// </summary>
		public static string FixResultsPlotsTable(string sConfigMDBPathName, string sTempDBNameU, string sPw)
		{
			string result = "";
			try
			{
				result = CheckTempDBNameU(sTempDBNameU);
				if (result == "")
				{
					result = FixResultsPlotsTable(m_dicTempDBNameUCN[sTempDBNameU]);
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result.Length > 0)
			{
				result = result + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Resolves the connection the same way and runs the connection overload of
		/// GeneralFixbeforeExportingMDF.
		/// </summary>
		public static string GeneralFixbeforeExportingMDF(string sConfigMDBPathName, string sTempDBNameU, string sPw)
		{
			string result = "";
			try
			{
				result = CheckTempDBNameU(sTempDBNameU);
				if (result == "")
				{
					result = GeneralFixbeforeExportingMDF(m_dicTempDBNameUCN[sTempDBNameU]);
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result.Length > 0)
			{
				result = result + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Replaces every occurrence of AOLConstants.StringSemicolon in Variables.Description with
		/// a space, across all rows, in one UPDATE.
		/// </summary>
		public static string GeneralFixbeforeExportingMDF(SqlConnection cn)
		{
			string result = "";
			try
			{
				string commandText = "UPDATE Variables SET Description=REPLACE (Description, '" + AOLConstants.StringSemicolon + "', ' ')";
				result = ExecuteNonQuery(cn, commandText);
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result.Length > 0)
			{
				result = result + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Reads every ResultsPlots row and replaces AOLConstants.StringSemicolon with
		/// AOLConstants.SemicolonReplacement in the included and excluded result-set texts. It
		/// queues one UPDATE per row that contains the character, then runs the batch through
		/// ExecuteCommands.
		/// </summary>
		public static string FixResultsPlotsTable(SqlConnection cn)
		{
			string result = "";
			string cmdText;
			DataTable dtResult = null;
			try
			{
				cmdText = "SELECT IncludedResultsSets, ExcludedResultsSets, ID FROM ResultsPlots ORDER BY ID";
				result = GetCliRS(cn, cmdText, out dtResult);
				if (result.Length == 0)
				{
					List<string> list = new List<string>();
					foreach (DataRow item in dtResult.Rows)
					{
						// ID is unboxed directly as int, so the column must come back as a 32-bit
						// integer for the cast to succeed.
						string text = ((int)item["ID"]).ToString();
						string text2;
						if (item["IncludedResultsSets"] == DBNull.Value)
						{
							text2 = "";
						}
						else
						{
							text2 = item["IncludedResultsSets"].ToString();
						}
						string text3;
						if (item["ExcludedResultsSets"] == DBNull.Value)
						{
							text3 = "";
						}
						else
						{
							text3 = item["ExcludedResultsSets"].ToString();
						}
						int num3 = text2.IndexOf(AOLConstants.StringSemicolon);
						int num4 = text3.IndexOf(AOLConstants.StringSemicolon);
						// Rows without the character in either column produce no statement.
						// Otherwise the UPDATE sets only the column or columns that changed.
						if (num3 >= 0 || num4 >= 0)
						{
							if (num3 >= 0 && num4 >= 0)
							{
								text2 = text2.Replace(AOLConstants.StringSemicolon, AOLConstants.SemicolonReplacement);
								text3 = text3.Replace(AOLConstants.StringSemicolon, AOLConstants.SemicolonReplacement);
								// Single quotes are doubled because the new text is embedded as a
								// SQL string literal.
								list.Add("UPDATE ResultsPlots SET IncludedResultsSets='" + text2.Replace("'", "''") + "', ExcludedResultsSets='" + text3.Replace("'", "''") + "' WHERE ID=" + text);
							}
							else if (num3 >= 0)
							{
								text2 = text2.Replace(AOLConstants.StringSemicolon, AOLConstants.SemicolonReplacement);
								list.Add("UPDATE ResultsPlots SET IncludedResultsSets='" + text2.Replace("'", "''") + "' WHERE ID=" + text);
							}
							else
							{
								text3 = text3.Replace(AOLConstants.StringSemicolon, AOLConstants.SemicolonReplacement);
								list.Add("UPDATE ResultsPlots SET ExcludedResultsSets='" + text3.Replace("'", "''") + "' WHERE ID=" + text);
							}
						}
					}
					// ExecuteCommands runs only when at least one row needed changing; its result
					// becomes this method's result.
					if (list.Count > 0)
					{
						result = ExecuteCommands(cn, list.ToArray());
					}
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			// Runs on both success and failure, so the read table is released before returning.
			if (dtResult != null)
			{
				dtResult.Clear();
				dtResult.Dispose();
				dtResult = null;
			}
			if (result.Length > 0)
			{
				result = result + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Resolves the connection by temp database name, then runs the connection overload.
		/// </summary>
		public static string FixPhysicalDisplayNameForHYSYSVariables(string sConfigMDBPathName, string sTempDBNameU, string sPw)
		{
			string result = "";
			try
			{
				result = CheckTempDBNameU(sTempDBNameU);
				if (result == "")
				{
					result = FixPhysicalDisplayNameForHYSYSVariables(m_dicTempDBNameUCN[sTempDBNameU]);
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result.Length > 0)
			{
				result = result + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Recomputes PhysicalTypeDisplayName for variables of models whose name ends in .hsc. It
		/// first loads built-in units and then the removable units stored in the database, so the
		/// lookup sees both. Only rows whose computed name differs are updated.
		/// </summary>
		public static string FixPhysicalDisplayNameForHYSYSVariables(SqlConnection cn)
		{
			string result = "";
			string cmdText;
			DataTable dtResult = null;
			List<string> list;
			UnitsGroup unitsGroup = null;
			short num;
			try
			{
				// Variables of this VariableType value are excluded by the second query.
				num = 9;
				string text = num.ToString();
				unitsGroup = new UnitsGroup();
				unitsGroup.LoadBuildInUnits();
				cmdText = "SELECT Units.*, UnitsTypes.* FROM Units INNER JOIN UnitsTypes ON Units.TypeID = UnitsTypes.ID WHERE NOT Units.Removable = 0 ORDER BY UnitsTypes.UnitsType, Units.Name";
				result = GetCliRS(cn, cmdText, out dtResult);
				if (result.Length == 0)
				{
					// SetCustomUnits receives the joined Units/UnitsTypes rows; a failure here
					// skips the variable query.
					result = unitsGroup.SetCustomUnits(dtResult);
				}
				if (result.Length == 0)
				{
					// The first table is disposed before dtResult is reused, so the later cleanup
					// releases the second table.
					if (dtResult != null)
					{
						dtResult.Clear();
						dtResult.Dispose();
						dtResult = null;
					}
					// LIKE '%.hsc' matches model names ending in .hsc, compared with the
					// database's collation rules.
					cmdText = "SELECT VarID, PhysicalTypeDisplayName, VarUnitsType, UnitsTypeInModel FROM Variables INNER JOIN Models ON Variables.MID=Models.MID WHERE ModelName LIKE '%.hsc' AND NOT VariableType=" + text;
					result = GetCliRS(cn, cmdText, out dtResult);
				}
				if (result.Length == 0)
				{
					list = new List<string>();
					string sUnitsTypeInModel;
					foreach (DataRow item in dtResult.Rows)
					{
						string text2 = ((int)item["VarID"]).ToString();
						string text3;
						if (item["PhysicalTypeDisplayName"] == DBNull.Value)
						{
							text3 = "";
						}
						else
						{
							text3 = item["PhysicalTypeDisplayName"].ToString();
						}
						if (item["UnitsTypeInModel"] == DBNull.Value)
						{
							sUnitsTypeInModel = "";
						}
						else
						{
							sUnitsTypeInModel = item["UnitsTypeInModel"].ToString();
						}
						int varUnitsType = (int)item["VarUnitsType"];
						// Null display name and model units type are passed as "". A non-empty
						// result stops the loop, and the queued updates are not run.
						result = unitsGroup.ConfirmGetHYSYSPhysicalTypeDisplayNameByUTIDByModelType(text3, sUnitsTypeInModel, varUnitsType.ToString(), out string sPTDN);
						if (result != "")
						{
							break;
						}
						// The comparison is ordinal string inequality, so a change in case alone
						// also triggers an update.
						if (sPTDN != text3)
						{
							list.Add("UPDATE Variables SET PhysicalTypeDisplayName='" + sPTDN.Replace("'", "''") + "' WHERE VarID=" + text2);
						}
					}
					if (result == "" && list.Count > 0)
					{
						result = ExecuteCommands(cn, list.ToArray());
					}
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			// Cleanup errors are swallowed so they cannot replace the fix's own result.
			try
			{
				if (unitsGroup != null)
				{
					unitsGroup.ClearRemovable();
					unitsGroup.ClearCache();
				}
			}
			catch
			{
			}
			if (dtResult != null)
			{
				dtResult.Clear();
				dtResult.Dispose();
				dtResult = null;
			}
			if (result.Length > 0)
			{
				result = result + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Resets plot scales only for databases at version 37.5 or lower. Because the test is
		/// negated, a NaN version also runs the update.
		/// </summary>
		public static string FixPlotScale(SqlConnection cn, float fVersion)
		{
			string result = "";
			try
			{
				if (!(fVersion > 37.5f))
				{
					List<string> list = new List<string>();
					// Tags whose lower scale is not below the upper get -1E+35 and 1E+35, and both
					// user-entered flags are cleared. Other tags are left unchanged.
					list.Add("UPDATE Tags SET LowerPlotScale=" + (-1E+35).ToString() + ", UpperPlotScale=" + 1E+35.ToString() + ", LowerPlotScaleUserEntered=0, UpperPlotScaleUserEntered=0 WHERE LowerPlotScale >= UpperPlotScale");
					if (list.Count > 0)
					{
						result = ExecuteCommands(cn, list.ToArray());
					}
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result.Length > 0)
			{
				result = result + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Runs only when fVersion is 36.5 or lower (or NaN). It resolves the connection by temp
		/// database name.
		/// </summary>
		public static string FixVariableType(bool bIsForPlantData, string sConfigMDBPathName, string sTempDBNameU, string sPw, float fVersion)
		{
			string result = "";
			try
			{
				if (!(fVersion > 36.5f))
				{
					result = CheckTempDBNameU(sTempDBNameU);
					if (result == "")
					{
						// The overload takes the connection first, then the version, then the
						// plant-data flag, which is a different order from this method's
						// parameters.
						result = FixVariableType(m_dicTempDBNameUCN[sTempDBNameU], fVersion, bIsForPlantData);
					}
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result.Length > 0)
			{
				result = result + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}
	}
}
