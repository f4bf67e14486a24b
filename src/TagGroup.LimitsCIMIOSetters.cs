/*
 * Copies one column at a time from a DataTable into the Tag objects already held in dicTag,
 * finding each row's tag by the string form of its integer TID column. Most setters write the
 * row's raw value into a property's TheValue and a companion "...UserEntered" boolean column into
 * IsUserEntered; Caption, PhysicalTypeDisplayName and DisplayUnits set plain members instead.
 * Every setter returns an empty string on success, or error text followed by the routine name.
 * Each stops at the first unknown TID or exception and does not undo rows already applied. The
 * tags must be in dicTag before any setter runs, but the setters do not depend on one another's
 * order.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing.Design;
using System.Reflection;

namespace WelraRel
{
	public partial class TagGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
	{
		/// <summary>
		/// Describes the Description field
		/// </summary>
		public string SetTagDescription(DataTable rs)
		{
			// An empty result is the success signal, so callers must compare the result with ""
			// rather than test for null.
			string rtnString = "";
			try
			{
				// A null table makes rs.Rows throw; the catch below turns that into returned text.
				// An empty table skips the loop and returns "", the same result as a successful
				// load.
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					// This is an unboxing cast, so the cell must hold a boxed Int32. A long, a
					// decimal or DBNull throws InvalidCastException, and that ends the whole loop
					// through the catch.
					int TID = ((int)(dr["TID"]));
					// The dictionary is keyed by text, so TID 42 is looked up as "42".
					string strKey = TID.ToString();
					Tag tag = null;
					// Only tags already present in dicTag can be updated. This method never
					// creates a tag, so the tags must be loaded first.
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						// The break keeps the rows already handled. For rows with TIDs 5, 7, 99
						// and 8, where only 99 is unknown, tags 5 and 7 are updated and tag 8 is
						// not.
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// The value is written before the flag is cast. If DescriptionUserEntered
					// holds DBNull, the cast below throws after TheValue has already changed, so
					// that tag keeps a new value beside its old flag.
					tag.Description.TheValue = dr["Description"];
					tag.Description.IsUserEntered = ((bool)(dr["DescriptionUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				// The exception replaces any earlier text. Because the exception ends the loop, at
				// most one problem is reported per call.
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			// MethodBase.ToString gives the return type and signature. The added text therefore
			// reads like "Routine = TagGroup.System.String
			// SetTagDescription(System.Data.DataTable)".
			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the TagCaption field.
		/// </summary>
		public string SetTagCaption(DataTable rs)
		{
			string rtnString = "";
			try
			{
                // When two rows share a TID, both are applied in table order, so the later row's
                // caption is the one that remains.
                foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// Caption is a plain string member with no user-entered flag, so this table
					// needs only TID and Caption. The value goes through ToString, so a numeric
					// cell becomes its text form.
					if (dr["Caption"] == null)
						tag.Caption = "";
					else
						tag.Caption = dr["Caption"].ToString();
				}
			}
			catch (Exception exc)
			{
				// A missing Caption column makes the DataRow indexer throw ArgumentException,
				// which lands here. Rows before it keep their captions.
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the DcsImsUnits field.
		/// </summary>
		public string SetTagDcsImsUnits(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// The cell object goes into TheValue without any conversion here, whether it
					// is a string, a number or DBNull.
					tag.DcsImsUnits.TheValue = dr["DcsImsUnits"];
					// DcsImsUnitsUserEntered must be a boxed Boolean. A bit column read through
					// ADO.NET arrives as Boolean, but an integer 0 or 1 throws
					// InvalidCastException.
					tag.DcsImsUnits.IsUserEntered = ((bool)(dr["DcsImsUnitsUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the TagType field.
		/// </summary>
		public string SetTagTagType(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					// TID is cast before the dictionary lookup. A row with a DBNull TID therefore
					// ends in the catch with an exception message, not with the "not recognized"
					// text.
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// The setter reads only TID, TagType and TagTypeUserEntered. A wider table
					// with extra columns works unchanged.
					tag.TagType.TheValue = dr["TagType"];
					tag.TagType.IsUserEntered = ((bool)(dr["TagTypeUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the UnitType field.
		/// </summary>
		public string SetTagUnitType(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					// The same table can be passed to several setters, because each one reads only
					// the columns it names and leaves the others alone.
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// The member is UnitType_Renamed while the columns are UnitType and
					// UnitTypeUserEntered. Renaming either side does not carry over to the other,
					// so both must be kept in step by hand.
					tag.UnitType_Renamed.TheValue = dr["UnitType"];
					tag.UnitType_Renamed.IsUserEntered = ((bool)(dr["UnitTypeUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the PhysicalTypeDisplayName field.
		/// </summary>
		public string SetTagPhysicalTypeDisplayName(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// Like Caption, this is a plain string with no user-entered column, so any
					// value read here leaves no record of whether a user entered it.
					if (dr["PhysicalTypeDisplayName"] == null)
						tag.PhysicalTypeDisplayName = "";
					else
						tag.PhysicalTypeDisplayName = dr["PhysicalTypeDisplayName"].ToString();
				}
			}
			catch (Exception exc)
			{
				// Error text built here includes the stack trace, so the returned string can span
				// many lines and is meant for display or logging, not for parsing.
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the SourceUnits field.
		/// </summary>
		public string SetTagSourceUnits(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// The cell object goes into SourceUnits unchanged. SourceUnits, DcsImsUnits
					// and DisplayUnits are each set by their own call, so loading one does not
					// refresh the others.
					tag.SourceUnits.TheValue = dr["SourceUnits"];
					tag.SourceUnits.IsUserEntered = ((bool)(dr["SourceUnitsUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the DisplayUnits field
		/// </summary>
		public string SetTagDisplayUnits(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// The cell is turned into text and then parsed. A value of 3 becomes "3" and
					// then 3, while 2.5 becomes "2.5" and makes Int32.Parse throw FormatException.
					// DBNull becomes "", which also throws, and that error ends the loop.
					tag.DisplayUnits = Int32.Parse(dr["DisplayUnits"].ToString());
				}
			}
			catch (Exception exc)
			{
				// DisplayUnits has no user-entered column, so a parse failure is the only way this
				// setter reports a problem with the value itself.
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the Formula field
		/// </summary>
		public string SetTagFormula(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// The formula cell goes into TheValue as read, and its user-entered flag is
					// cast from FormulaUserEntered right after it.
					tag.Formula.TheValue = dr["Formula"];
					tag.Formula.IsUserEntered = ((bool)(dr["FormulaUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the OutPutToIMD field
		/// </summary>
		public string SetTagOutPutToIMD(DataTable rs)
		{
			string rtnString = "";
			try
			{
				// There is no rollback. If this call fails part way, running it again from the
				// start with a fixed table is what brings all tags back in line.
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// The value and flag for OutPutToIMD come from two columns of the same row, so
					// both must be present in every row.
					tag.OutPutToIMD.TheValue = dr["OutPutToIMD"];
					tag.OutPutToIMD.IsUserEntered = ((bool)(dr["OutPutToIMDUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the ValueDataType field
		/// </summary>
		public string SetTagValueDataType(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					// Each row is matched by its own TID, so the rows may come in any order and
					// need not cover every tag. Tags with no row keep their current value.
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// ValueDataType is written as the raw cell object. Any interpretation of the
					// stored type is left to the property that receives it.
					tag.ValueDataType.TheValue = dr["ValueDataType"];
					tag.ValueDataType.IsUserEntered = ((bool)(dr["ValueDataTypeUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}
		/// <summary>
		/// Describes the WeightGood field
		/// </summary>
		public string SetTagWeightGood(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// WeightGood and WeightBad are set by separate calls, so loading one leaves
					// the other untouched.
					tag.WeightGood.TheValue = dr["WeightGood"];
					tag.WeightGood.IsUserEntered = ((bool)(dr["WeightGoodUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the WeightBad field
		/// </summary>
		public string SetTagWeightBad(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// The WeightBad columns are read on their own, with no check against
					// WeightGood in this method.
					tag.WeightBad.TheValue = dr["WeightBad"];
					tag.WeightBad.IsUserEntered = ((bool)(dr["WeightBadUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the LowLimit field
		/// </summary>
		public string SetTagLowLimit(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// LowLimit and UpperLimit are set by separate methods. Between the two calls a
					// tag can therefore hold a new low limit beside its old upper limit.
					tag.LowLimit.TheValue = dr["LowLimit"];
					tag.LowLimit.IsUserEntered = ((bool) (dr["LowLimitUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the LowLimitClampFlag field
		/// </summary>
		public string SetTagLowLimitClampFlag(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// The clamp flag is its own value and flag pair, independent of LowLimit, so
					// loading the limit does not load its clamp setting.
					tag.LowLimitClampFlag.TheValue = dr["LowLimitClampFlag"];
					tag.LowLimitClampFlag.IsUserEntered = ((bool) (dr["LowLimitClampFlagUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the UpperLimit field
		/// </summary>
		public string SetTagUpperLimit(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// UpperLimit is stored exactly as read. Values are not compared against
					// LowLimit or clamped here.
					tag.UpperLimit.TheValue = dr["UpperLimit"];
					tag.UpperLimit.IsUserEntered = ((bool) (dr["UpperLimitUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the UpperLimitClampFlag field
		/// </summary>
		public string SetTagUpperLimitClampFlag(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// UpperLimitClampFlag carries its own user-entered column, separate from
					// UpperLimitUserEntered.
					tag.UpperLimitClampFlag.TheValue = dr["UpperLimitClampFlag"];
					tag.UpperLimitClampFlag.IsUserEntered = ((bool) (dr["UpperLimitClampFlagUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the OptLowLimit field
		/// </summary>
		public string SetTagOptLowLimit(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// OptLowLimit has its own pair of columns. The plain LowLimit columns are not
					// consulted.
					tag.OptLowLimit.TheValue = dr["OptLowLimit"];
					tag.OptLowLimit.IsUserEntered = ((bool) (dr["OptLowLimitUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the OptUpperLimit field
		/// </summary>
		public string SetTagOptUpperLimit(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// OptUpperLimit is loaded independently of OptLowLimit, so the pair can be
					// refreshed one side at a time.
					tag.OptUpperLimit.TheValue = dr["OptUpperLimit"];
					tag.OptUpperLimit.IsUserEntered = ((bool) (dr["OptUpperLimitUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the CIMIODevice field
		/// </summary>
		public string SetTagCIMIODevice(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// The four CIMIO setters each read one column pair. Loading a full CIMIO setup
					// means calling all four, in any order.
					tag.CIMIODevice.TheValue = dr["CIMIODevice"];
					tag.CIMIODevice.IsUserEntered = ((bool) (dr["CIMIODeviceUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the CIMIOSource field
		/// </summary>
		public string SetTagCIMIOSource(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// CIMIOSource is passed through as the cell object, including DBNull when the
					// cell is empty.
					tag.CIMIOSource.TheValue = dr["CIMIOSource"];
					tag.CIMIOSource.IsUserEntered = ((bool) (dr["CIMIOSourceUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the CIMIOUnit field
		/// </summary>
		public string SetTagCIMIOUnit(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// CIMIOUnitUserEntered must be a boxed Boolean in every row. One bad flag
					// stops the call at that row.
					tag.CIMIOUnit.TheValue = dr["CIMIOUnit"];
					tag.CIMIOUnit.IsUserEntered = ((bool) (dr["CIMIOUnitUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the CIMIOFormat field
		/// </summary>
		public string SetTagCIMIOFormat(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// CIMIOFormat follows the same pattern: the value first, then the flag cast,
					// so a failing flag leaves this row's value already written.
					tag.CIMIOFormat.TheValue = dr["CIMIOFormat"];
					tag.CIMIOFormat.IsUserEntered = ((bool) (dr["CIMIOFormatUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the Validated field
		/// </summary>
		public string SetTagValidated(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// Validated is read from its own column pair, independent of ADSAValidated and
					// ValidationOption.
					tag.Validated.TheValue = dr["Validated"];
					tag.Validated.IsUserEntered = ((bool) (dr["ValidatedUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the ADSAValidated field
		/// </summary>
		public string SetTagADSAValidated(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// ADSAValidated takes its value and flag from ADSAValidated and
					// ADSAValidatedUserEntered. The column names must match exactly, because the
					// DataRow indexer looks them up by name.
					tag.ADSAValidated.TheValue = dr["ADSAValidated"];
					tag.ADSAValidated.IsUserEntered = ((bool) (dr["ADSAValidatedUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}
		/// <summary>
		/// Describes the ValidationOption field
		/// </summary>
		public string SetTagValidationOption(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// ValidationOption is stored as the raw cell object, with its flag cast from
					// ValidationOptionUserEntered.
					tag.ValidationOption.TheValue = dr["ValidationOption"];
					tag.ValidationOption.IsUserEntered = ((bool) (dr["ValidationOptionUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the UserAttribute field
		/// </summary>
		public string SetTagUserAttribute(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// UserAttribute takes whatever object the cell holds. Its type is not checked
					// here.
					tag.UserAttribute.TheValue = dr["UserAttribute"];
					tag.UserAttribute.IsUserEntered = ((bool) (dr["UserAttributeUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the SSOutputTag field
		/// </summary>
		public string SetTagSSOutputTag(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// SSOutputTag is written per row. A duplicated TID leaves the last row's value
					// and flag in place.
					tag.SSOutputTag.TheValue = dr["SSOutputTag"];
					tag.SSOutputTag.IsUserEntered = ((bool) (dr["SSOutputTagUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the Section field
		/// </summary>
		public string SetTagSection(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// Section is set from its value column and its user-entered column. Rows for
					// unknown TIDs stop the loop before any later rows are applied.
					tag.Section.TheValue = dr["Section"];
					tag.Section.IsUserEntered = ((bool) (dr["SectionUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the AverageTag field
		/// </summary>
		public string SetTagAverageTag(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// AverageTag follows the same lookup-then-assign pattern. A tag found in
					// dicTag is changed in place, not replaced.
					tag.AverageTag.TheValue = dr["AverageTag"];
					tag.AverageTag.IsUserEntered = ((bool) (dr["AverageTagUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the SSTimeSpan field
		/// </summary>
		public string SetTagSSTimeSpan(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// SSTimeSpan arrives as whatever object the column holds. No conversion to a
					// time type happens here.
					tag.SSTimeSpan.TheValue = dr["SSTimeSpan"];
					tag.SSTimeSpan.IsUserEntered = ((bool) (dr["SSTimeSpanUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}

		/// <summary>
		/// Describes the ManualInputValue field
		/// </summary>
		public string SetTagManualInputValue(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// ManualInputValue and ManualInputValueString are separate properties, each
					// loaded by its own call from its own column pair.
					tag.ManualInputValue.TheValue = dr["ManualInputValue"];
					tag.ManualInputValue.IsUserEntered = ((bool) (dr["ManualInputValueUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}
		/// <summary>
		/// Describes the ManualInputValueString field
		/// </summary>
		public string SetTagManualInputValueString(DataTable rs)
		{
			string rtnString = "";
			try
			{
				foreach (DataRow dr in rs.Rows)  //cycle through all records
				{
					int TID = ((int)(dr["TID"]));
					string strKey = TID.ToString();
					Tag tag = null;
					if (dicTag.ContainsKey(strKey))
					{
						tag = dicTag[strKey];
					}
					else
					{
						// The message names only the TID, not the row's position. To locate the
						// row, search the table for that TID.
						rtnString = "Tag ID(" + strKey + ") not recognized.";
						break;
					}
					// The string form is loaded here separately from the value loaded in
					// SetTagManualInputValue. Calling one does not update the other.
					tag.ManualInputValueString.TheValue = dr["ManualInputValueString"];
					tag.ManualInputValueString.IsUserEntered = ((bool)(dr["ManualInputValueStringUserEntered"]));
				}
			}
			catch (Exception exc)
			{
				rtnString = exc.Message + "\r\n" + exc.StackTrace;
			}

			// The routine name is resolved at run time in each method, so this suffix always names
			// the setter that failed.
			if (rtnString != "")
				rtnString = rtnString + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return rtnString;
		}
	}
}
