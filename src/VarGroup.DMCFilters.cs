/*
 * Filters variables by one grid column at a time. Each method reads the value under the key
 * VARIABLES_<FieldNameU>_<VarID> from the PChangeGroup, and falls back to the Var's own property
 * when that lookup returns DBNull.Value. The value is then reduced to a short, int, bool,
 * uppercased tag name or uppercased text and tested against the ColumnFilter. On a match the VarID
 * text is added to the filter's HsFilteredID, so matches build up across calls that share one
 * filter. Exceptions are caught and returned as text; an empty return means no error.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace WelraRel
{
	public partial class VarGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
	{
		/// <summary>
		/// Integer-column filter for DMCHighActive. It takes the value from the change group when
		/// one exists, otherwise from the Var. It adds the VarID to HsFilteredID if ContainsInteger
		/// accepts the value, and returns an error description or an empty string.
		/// </summary>
		public string GetFilteredVIDsForDMCHighActive(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
		{
			// Stays empty unless the catch runs, so callers can treat a non-empty return as
			// failure.
			string result = "";
			try
			{
				// The same text is used as the key suffix and as the ID recorded on a match, so
				// both always agree.
				string text = xVar.VarID.ToString();
				// For example, FieldNameU "X" and VarID 42 give the key "VARIABLES_X_42".
				object valByKey = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + text);
				short xNum;
				// Any non-DBNull result takes precedence over the value stored on the Var.
				if (valByKey == DBNull.Value)
				{
					xNum = xVar.DMCHighActive.GetShortValue();
				}
				else
				{
					// Convert.ToInt16 throws on values outside the Int16 range, such as 40000.
					// That exception reaches the catch below, and the Var is not added.
					xNum = Convert.ToInt16(valByKey);
				}
				// A value the filter does not accept leaves HsFilteredID unchanged; nothing is
				// removed here.
				if (xColumnFilter.ContainsInteger(xNum))
				{
					xColumnFilter.HsFilteredID.Add(text);
				}
			}
			catch (Exception ex)
			{
				// The "\r\n" separator means this string is never empty, even when the message is,
				// so the routine suffix below always follows an exception.
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				// Appends the declaring type's name and the method's signature text, which
				// identifies which of these near-identical filters failed.
				result = result + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Same flow as the DMCHighActive filter, but the fallback reads DMCLowActive.
		/// </summary>
		public string GetFilteredVIDsForDMCLowActive(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
		{
			string result = "";
			try
			{
				string text = xVar.VarID.ToString();
				object valByKey = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + text);
				short xNum;
				if (valByKey == DBNull.Value)
				{
					xNum = xVar.DMCLowActive.GetShortValue();
				}
				else
				{
					// The change-group value is converted to Int16 so that it compares like the
					// stored short.
					xNum = Convert.ToInt16(valByKey);
				}
				if (xColumnFilter.ContainsInteger(xNum))
				{
					xColumnFilter.HsFilteredID.Add(text);
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Integer-column filter for SetPointChangeOption, with the same lookup, fallback and error
		/// handling as the DMC active filters.
		/// </summary>
		public string GetFilteredVIDsForSetPointChangeOption(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
		{
			string result = "";
			try
			{
				string text = xVar.VarID.ToString();
				object valByKey = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + text);
				short xNum;
				if (valByKey == DBNull.Value)
				{
					xNum = xVar.SetPointChangeOption.GetShortValue();
				}
				else
				{
					xNum = Convert.ToInt16(valByKey);
				}
				if (xColumnFilter.ContainsInteger(xNum))
				{
					xColumnFilter.HsFilteredID.Add(text);
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Tag-reference filter. The column holds a tag number, and the filter compares the
		/// referenced tag's name rather than the number.
		/// </summary>
		public string GetFilteredVIDsForImplementTarget(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
		{
			string result = "";
			try
			{
				string text = xVar.VarID.ToString();
				object valByKey = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + text);
				int num;
				if (valByKey == DBNull.Value)
				{
					// This fallback uses GetIntValue because tag numbers here are handled as
					// Int32, unlike the short flag columns.
					num = xVar.ImplementTarget.GetIntValue();
				}
				else
				{
					num = Convert.ToInt32(valByKey);
				}
				string xStr;
				// Zero means no tag is referenced. It maps to an empty string, so a filter entry
				// for blank cells can match without a tag lookup.
				if (num == 0)
				{
					xStr = "";
				}
				else
				{
					// The number is looked up by its decimal text, so 17 becomes the key "17". The
					// name is uppercased, as every ContainsStringU argument in these methods is.
					xStr = xTagGroup.dicTag[num.ToString()].TagName.GetStringValue().ToUpper();
				}
				if (xColumnFilter.ContainsStringU(xStr))
				{
					xColumnFilter.HsFilteredID.Add(text);
				}
			}
			catch (Exception ex)
			{
				// A tag number with no entry in dicTag fails in the lookup above and is reported
				// here, not filtered.
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Same tag-name filter as ImplementTarget, reading ImplementMove when the change group has
		/// no value.
		/// </summary>
		public string GetFilteredVIDsForImplementMove(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
		{
			string result = "";
			try
			{
				string text = xVar.VarID.ToString();
				object valByKey = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + text);
				int num;
				if (valByKey == DBNull.Value)
				{
					num = xVar.ImplementMove.GetIntValue();
				}
				else
				{
					num = Convert.ToInt32(valByKey);
				}
				string xStr;
				if (num == 0)
				{
					xStr = "";
				}
				else
				{
					xStr = xTagGroup.dicTag[num.ToString()].TagName.GetStringValue().ToUpper();
				}
				if (xColumnFilter.ContainsStringU(xStr))
				{
					xColumnFilter.HsFilteredID.Add(text);
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Tag-name filter for ImplementFlag. A zero means no tag and is matched as an empty
		/// string.
		/// </summary>
		public string GetFilteredVIDsForImplementFlag(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
		{
			string result = "";
			try
			{
				string text = xVar.VarID.ToString();
				object valByKey = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + text);
				int num;
				if (valByKey == DBNull.Value)
				{
					num = xVar.ImplementFlag.GetIntValue();
				}
				else
				{
					num = Convert.ToInt32(valByKey);
				}
				string xStr;
				if (num == 0)
				{
					xStr = "";
				}
				else
				{
					xStr = xTagGroup.dicTag[num.ToString()].TagName.GetStringValue().ToUpper();
				}
				if (xColumnFilter.ContainsStringU(xStr))
				{
					xColumnFilter.HsFilteredID.Add(text);
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Integer-column filter for ObeyStepBoundOnImpl, identical in flow to the DMCHighActive
		/// filter.
		/// </summary>
		public string GetFilteredVIDsForObeyStepBoundOnImpl(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
		{
			string result = "";
			try
			{
				string text = xVar.VarID.ToString();
				object valByKey = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + text);
				short xNum;
				if (valByKey == DBNull.Value)
				{
					xNum = xVar.ObeyStepBoundOnImpl.GetShortValue();
				}
				else
				{
					xNum = Convert.ToInt16(valByKey);
				}
				if (xColumnFilter.ContainsInteger(xNum))
				{
					xColumnFilter.HsFilteredID.Add(text);
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Boolean-column filter. The value is tested against the set of selected booleans rather
		/// than a ContainsInteger or ContainsStringU helper.
		/// </summary>
		public string GetFilteredVIDsForDMCCritical(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
		{
			string result = "";
			try
			{
				string text = xVar.VarID.ToString();
				object valByKey = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + text);
				bool flag;
				if (valByKey == DBNull.Value)
				{
					flag = xVar.DMCCritical.GetBoolValue();
				}
				else
				{
					// Convert.ToBoolean turns nonzero numbers into true and parses "True" or
					// "False" strings without regard to case. Other strings such as "1" throw a
					// FormatException, which the catch reports.
					flag = Convert.ToBoolean(valByKey);
				}
				// If both true and false are selected, every variable that gets this far passes.
				if (xColumnFilter.HsSelectedBoolean.Contains(flag))
				{
					xColumnFilter.HsFilteredID.Add(text);
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Tag-name filter for DMCPUpdateFlag, with the same zero-to-empty mapping and dicTag
		/// lookup as ImplementTarget.
		/// </summary>
		public string GetFilteredVIDsForDMCPUpdateFlag(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
		{
			string result = "";
			try
			{
				string text = xVar.VarID.ToString();
				object valByKey = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + text);
				int num;
				if (valByKey == DBNull.Value)
				{
					num = xVar.DMCPUpdateFlag.GetIntValue();
				}
				else
				{
					num = Convert.ToInt32(valByKey);
				}
				string xStr;
				if (num == 0)
				{
					xStr = "";
				}
				else
				{
					xStr = xTagGroup.dicTag[num.ToString()].TagName.GetStringValue().ToUpper();
				}
				if (xColumnFilter.ContainsStringU(xStr))
				{
					xColumnFilter.HsFilteredID.Add(text);
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Tag-name filter for ActiveConstraint. A missing dicTag entry is returned as an error
		/// rather than skipped.
		/// </summary>
		public string GetFilteredVIDsForActiveConstraint(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
		{
			string result = "";
			try
			{
				string text = xVar.VarID.ToString();
				object valByKey = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + text);
				int num;
				if (valByKey == DBNull.Value)
				{
					num = xVar.ActiveConstraint.GetIntValue();
				}
				else
				{
					num = Convert.ToInt32(valByKey);
				}
				string xStr;
				if (num == 0)
				{
					xStr = "";
				}
				else
				{
					xStr = xTagGroup.dicTag[num.ToString()].TagName.GetStringValue().ToUpper();
				}
				if (xColumnFilter.ContainsStringU(xStr))
				{
					xColumnFilter.HsFilteredID.Add(text);
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Tag-name filter for ShadowPrice, following the ImplementTarget pattern.
		/// </summary>
		public string GetFilteredVIDsForShadowPrice(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
		{
			string result = "";
			try
			{
				string text = xVar.VarID.ToString();
				object valByKey = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + text);
				int num;
				if (valByKey == DBNull.Value)
				{
					num = xVar.ShadowPrice.GetIntValue();
				}
				else
				{
					num = Convert.ToInt32(valByKey);
				}
				string xStr;
				if (num == 0)
				{
					xStr = "";
				}
				else
				{
					xStr = xTagGroup.dicTag[num.ToString()].TagName.GetStringValue().ToUpper();
				}
				if (xColumnFilter.ContainsStringU(xStr))
				{
					xColumnFilter.HsFilteredID.Add(text);
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Integer-column filter for MeasProcFlag. An out-of-range change-group value makes
		/// Convert.ToInt16 throw, and the error is returned.
		/// </summary>
		public string GetFilteredVIDsForMeasProcFlag(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
		{
			string result = "";
			try
			{
				string text = xVar.VarID.ToString();
				object valByKey = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + text);
				short xNum;
				if (valByKey == DBNull.Value)
				{
					xNum = xVar.MeasProcFlag.GetShortValue();
				}
				else
				{
					xNum = Convert.ToInt16(valByKey);
				}
				if (xColumnFilter.ContainsInteger(xNum))
				{
					xColumnFilter.HsFilteredID.Add(text);
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Tag-name filter for FullCaseOutTag, following the ImplementTarget pattern.
		/// </summary>
		public string GetFilteredVIDsForFullCaseOutTag(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
		{
			string result = "";
			try
			{
				string text = xVar.VarID.ToString();
				object valByKey = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + text);
				int num;
				if (valByKey == DBNull.Value)
				{
					num = xVar.FullCaseOutTag.GetIntValue();
				}
				else
				{
					num = Convert.ToInt32(valByKey);
				}
				string xStr;
				if (num == 0)
				{
					xStr = "";
				}
				else
				{
					xStr = xTagGroup.dicTag[num.ToString()].TagName.GetStringValue().ToUpper();
				}
				if (xColumnFilter.ContainsStringU(xStr))
				{
					xColumnFilter.HsFilteredID.Add(text);
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Tag-name filter for AltSourceTag, following the ImplementTarget pattern.
		/// </summary>
		public string GetFilteredVIDsForAltSourceTag(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
		{
			string result = "";
			try
			{
				string text = xVar.VarID.ToString();
				object valByKey = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + text);
				int num;
				if (valByKey == DBNull.Value)
				{
					num = xVar.AltSourceTag.GetIntValue();
				}
				else
				{
					num = Convert.ToInt32(valByKey);
				}
				string xStr;
				if (num == 0)
				{
					xStr = "";
				}
				else
				{
					xStr = xTagGroup.dicTag[num.ToString()].TagName.GetStringValue().ToUpper();
				}
				if (xColumnFilter.ContainsStringU(xStr))
				{
					xColumnFilter.HsFilteredID.Add(text);
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Integer-column filter whose fallback reads VariableType directly as a short, without a
		/// GetShortValue call.
		/// </summary>
		public string GetFilteredVIDsForVariableType(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
		{
			string result = "";
			try
			{
				string text = xVar.VarID.ToString();
				object valByKey = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + text);
				short xNum;
				if (valByKey == DBNull.Value)
				{
					xNum = xVar.VariableType;
				}
				else
				{
					xNum = Convert.ToInt16(valByKey);
				}
				if (xColumnFilter.ContainsInteger(xNum))
				{
					xColumnFilter.HsFilteredID.Add(text);
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Tag-name filter for WeightTag. A zero tag number matches only a blank filter entry.
		/// </summary>
		public string GetFilteredVIDsForWeightTag(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
		{
			string result = "";
			try
			{
				string text = xVar.VarID.ToString();
				object valByKey = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + text);
				int num;
				if (valByKey == DBNull.Value)
				{
					num = xVar.WeightTag.GetIntValue();
				}
				else
				{
					num = Convert.ToInt32(valByKey);
				}
				string xStr;
				if (num == 0)
				{
					xStr = "";
				}
				else
				{
					xStr = xTagGroup.dicTag[num.ToString()].TagName.GetStringValue().ToUpper();
				}
				if (xColumnFilter.ContainsStringU(xStr))
				{
					xColumnFilter.HsFilteredID.Add(text);
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Free-text filter. The stored text is compared uppercased, with no tag lookup.
		/// </summary>
		public string GetFilteredVIDsForMiscellaneous(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
		{
			string result = "";
			try
			{
				string text = xVar.VarID.ToString();
				object valByKey = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + text);
				string str;
				if (valByKey == DBNull.Value)
				{
					str = xVar.Miscellaneous.GetStringValue();
				}
				else
				{
					// A change-group value of any type is compared by its ToString text.
					str = valByKey.ToString();
				}
				// If the fallback text is null, ToUpper throws and the catch returns the error
				// instead of filtering.
				if (xColumnFilter.ContainsStringU(str.ToUpper()))
				{
					xColumnFilter.HsFilteredID.Add(text);
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Integer-column filter that converts to Int32, so change-group values outside the Int16
		/// range do not throw here as they do in the short-based filters.
		/// </summary>
		public string GetFilteredVIDsForIdummy(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
		{
			string result = "";
			try
			{
				string text = xVar.VarID.ToString();
				object valByKey = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + text);
				int xNum;
				if (valByKey == DBNull.Value)
				{
					xNum = xVar.Idummy;
				}
				else
				{
					xNum = Convert.ToInt32(valByKey);
				}
				if (xColumnFilter.ContainsInteger(xNum))
				{
					xColumnFilter.HsFilteredID.Add(text);
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}

		/// <summary>
		/// Free-text filter whose fallback reads Sdummy directly as a string.
		/// </summary>
		public string GetFilteredVIDsForSdummy(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
		{
			string result = "";
			try
			{
				string text = xVar.VarID.ToString();
				object valByKey = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + text);
				string str;
				if (valByKey == DBNull.Value)
				{
					str = xVar.Sdummy;
				}
				else
				{
					str = valByKey.ToString();
				}
				// As in the Miscellaneous filter, text is uppercased before the match, and a null
				// value ends in the catch block.
				if (xColumnFilter.ContainsStringU(str.ToUpper()))
				{
					xColumnFilter.HsFilteredID.Add(text);
				}
			}
			catch (Exception ex)
			{
				result = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (result != "")
			{
				result = result + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return result;
		}
	}
}
