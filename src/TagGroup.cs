/*
 * Resolves the effective value of one tag property for filtering, given the tag's TID string. A
 * getter looks the tag up in dicTag, then asks the PChangeGroup for a value stored under a key of
 * the form "TAGS_<FIELD>_<TID>". It uses that value when one is present and otherwise falls back
 * to the Tag's own property; the run-time field getter is the exception and reads only the Tag.
 * Every getter takes the same lookup groups and three out parameters, and fills only the out whose
 * type fits the field. The returned string carries errors rather than the value: it is empty on
 * success, and otherwise holds the exception text plus the routine's name. None of the shown
 * getters modifies dicTag or the groups it reads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace WelraRel
{
    public partial class TagGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
	{
		/// <summary>
		/// Tags keyed by TID string. Every getter reads it with the indexer rather than
		/// TryGetValue. An unknown TID therefore throws KeyNotFoundException, which the getter
		/// catches and returns as error text, with the out values still at their defaults.
		/// </summary>
		public Dictionary<string, Tag> dicTag;
		
		public Dictionary<string, string> dicTagByName;
		
		private bool m_RTInfoInitialized;
		
		public bool IsRTInfo;
		
		private bool m_Disposed;

		/// <summary>
		/// Produces the unit-type display name in sUnitsType_Renamed and the effective unit-type id
		/// in iUnitsType_Renamed. The id is taken from the pending change if there is one, else
		/// from the tag, and the name comes from the units group lookup.
		/// </summary>
		public string GetUnitTypeByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sUnitsType_Renamed, out int iUnitsType_Renamed, out bool bUnitsType_Renamed)
		{
			// text is the result channel shared by all getters. Empty means success, and anything
			// else reaches the caller as an error message.
			string text = "";
			sUnitsType_Renamed = "";
			// Each getter sets its int out to 9999 before any lookup. A caller sees 9999 when a
			// failure happens before assignment, and also on success for getters that only fill
			// the string out.
			iUnitsType_Renamed = 9999;
			bUnitsType_Renamed = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				string physicalTypeName = tag.PhysicalTypeDisplayName;
				// This key is built from tag.TID rather than from sTID, unlike the other getters.
				// It only matches the others when the tag's TID prints the same as its dictionary
				// key.
				object valByKey = xPChangeGroup.GetValByKey("TAGS_UNITTYPE_" + tag.TID.ToString());
				// DBNull means the change group holds no pending value for this key, so the tag's
				// stored unit type is used. Any other value goes through Convert.ToInt32, which
				// throws on non-numeric text and lands in the catch.
				if (valByKey == DBNull.Value)
				{
					iUnitsType_Renamed = tag.UnitType_Renamed.GetIntValue();
				}
				else
				{
					iUnitsType_Renamed = Convert.ToInt32(valByKey);
				}
				// Only when the physical type name is blank and the effective unit type is 44 is
				// the name replaced by the literal below, so that the lookup receives a non-empty
				// name. Any other blank name is passed through unchanged.
				if (string.IsNullOrWhiteSpace(physicalTypeName) && iUnitsType_Renamed == 44)
				{
					physicalTypeName = "Dimensionles";
				}
				// The lookup's return becomes text, so a non-empty return is treated exactly like
				// a caught exception and gets the routine suffix. The display name itself comes
				// back through sUnitsType_Renamed.
				text = xUnitsGroup.GetPhysicalTypeDisplayNameByUTIDByAOLAppType(UOMPurposeEnum.Tag, physicalTypeName, iUnitsType_Renamed.ToString(), out sUnitsType_Renamed);
				int length = text.Length;
			}
			
			catch ( Exception ex)
			{
				// Every failure is folded into the returned string instead of propagating: a
				// missing TID, a bad conversion or a failing lookup. Out values keep whatever was
				// assigned before the throw.
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			// Appends the class and method signature so the caller can tell which getter failed.
			// For an unknown TID the result looks like the KeyNotFoundException message, its stack
			// trace, then "Routine = TagGroup.System.String
			// GetUnitTypeByTIDForFilter(System.String, ...)".
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Returns the source-units name in sSourceUnits and the effective source-units id in
		/// iSourceUnits. Two values are resolved independently, unit type and source units, each
		/// with its own pending-change fallback, and both are sent as strings to GetUNameByIDs.
		/// </summary>
		public string GetSourceUnitsByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sSourceUnits, out int iSourceUnits, out bool bSourceUnits)
		{
			string text = "";
			iSourceUnits = 9999;
			sSourceUnits = "";
			bSourceUnits = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				// The unit type is needed here only as the first id for the name lookup. It is
				// resolved the same way as in GetUnitTypeByTIDForFilter but keyed by sTID, and it
				// is not returned.
				object value = xPChangeGroup.GetValByKey("TAGS_UNITTYPE_" + sTID);
				int intValue;
				if (value == DBNull.Value)
				{
					intValue = tag.UnitType_Renamed.GetIntValue();
				}
				else
				{
					intValue = Convert.ToInt32(value);
				}
				// Example: a pending unit type of 5 with no pending source units and a tag
				// source-units value of 3 leads to GetUNameByIDs(Tag, "5", "3"), and iSourceUnits
				// becomes 3.
				object valByKey = xPChangeGroup.GetValByKey("TAGS_SOURCEUNITS_" + sTID);
				if (valByKey == DBNull.Value)
				{
					iSourceUnits = tag.SourceUnits.GetIntValue();
				}
				else
				{
					iSourceUnits = Convert.ToInt32(valByKey);
				}
				// As with the unit-type getter, a non-empty return from the units lookup is
				// reported as an error. The name arrives through sSourceUnits.
				text = xUnitsGroup.GetUNameByIDs(UOMPurposeEnum.Tag, intValue.ToString(), iSourceUnits.ToString(), out sSourceUnits);
				int length = text.Length;
			}
			
			catch ( Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Returns the effective section id in iSection and its name in sSection. The name is
		/// looked up in the SectionsGroup by the id's string form.
		/// </summary>
		public string GetSectionByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sSection, out int iSection, out bool bSection)
		{
			string text = "";
			iSection = 9999;
			sSection = "";
			bSection = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_SECTION_" + sTID);
				if (valByKey == DBNull.Value)
				{
					iSection = tag.Section.GetIntValue();
				}
				else
				{
					iSection = Convert.ToInt32(valByKey);
				}
				// Section id 0 is treated as "no section" and yields an empty name without
				// touching dicSections.
				if (iSection == 0)
				{
					sSection = "";
				}
				else
				{
					// A non-zero id missing from dicSections throws. The catch then returns error
					// text while iSection already holds the id.
					sSection = xSectionsGroup.dicSections[iSection.ToString()].Name.GetStringValue();
				}
			}
			catch(Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Delegates the whole resolution to the static GetInitTagDescriotionByTag. That call
		/// receives this group and the change group, and its return is treated as error text.
		/// </summary>
		public string GetInitTagDescriptionByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sInitTagDescription, out int iInitTagDescription, out bool bInitTagDescription)
		{
			string text = "";
			sInitTagDescription = "";
			iInitTagDescription = 9999;
			bInitTagDescription = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				// The description arrives through sInitTagDescription. The units and sections
				// groups are not used on this path.
				text = TagGroup.GetInitTagDescriotionByTag(tag, this, xPChangeGroup, out sInitTagDescription);
			}
			
			catch(Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Reads a live run-time field named by sFieldName directly from the Tag, without
		/// consulting the change group. Only the string out is filled.
		/// </summary>
		public string GetRunTimeFieldsvalueByIDForFilter(string sTID, string sFieldName, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sValue, out int iValue, out bool bValue)
		{
			string text = "";
			sValue = "";
			iValue = 9999;
			bValue = false;
			Tag tag;
			string fieldValue = "";
			try
			{
				tag = this.dicTag[sTID];
				// An sFieldName that matches no case leaves fieldValue empty, so sValue is "" and
				// no error is returned. Matching is exact and case-sensitive.
				switch (sFieldName)
				{
					case "Value":
						fieldValue = tag.Value.ToString();
						break;
					case "Quality":
						// The numeric quality is converted to its character form by QualUtils
						// rather than returned as a number.
						fieldValue = QualUtils.QualInt2C(tag.Quality);
						break;
					case "AvgVal":
						fieldValue = tag.AvgVal;
						break;
					case "AvgQual":
						// AvgQual is stored as text. It is parsed as a short using the en-US
						// culture before conversion, so text that does not parse, or lies outside
						// the short range, throws into the catch.
						fieldValue = QualUtils.QualInt2C(short.Parse(tag.AvgQual, NumberStyles.Any, AOLConstants.Culture_enUS));
						break;
					case "SSDev":
						fieldValue = tag.SSDev;
						break;
					case "SSIndicator":
						// SSIndicator is likewise stored as text. It is parsed as a float with the
						// en-US culture, then mapped to its character form.
						fieldValue = QualUtils.SSDIndicatorF2C(float.Parse(tag.SSIndicator, NumberStyles.Any, AOLConstants.Culture_enUS));
						break;
					case "SSQual":
						fieldValue = tag.SSQual;
						break;
					case "CharVal":
						fieldValue = tag.CharVal;
						break;
				}
				// Assigned only after the switch succeeds. On a parse failure sValue stays "".
				sValue = fieldValue;
			
			} catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Resolves the effective tag name into sTagName. A pending rename in the change group
		/// takes precedence over the stored name.
		/// </summary>
		public string GetTagNameByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sTagName, out int iTagName, out bool bTagName)
		{
			string text = "";
			sTagName = "";
			iTagName = 9999;
			bTagName = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_TAGNAME_" + sTID);
				string stringValue;
				if (valByKey == DBNull.Value)
				{
					stringValue = tag.TagName.GetStringValue();
				}
				else
				{
					// Pending string values are used via ToString, so any boxed type is accepted
					// as is.
					stringValue = valByKey.ToString();
				}
				sTagName = stringValue;
			
			} catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Resolves the effective description into sDescription by the same pending-then-stored
		/// order.
		/// </summary>
		public string GetDescriptionByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sDescription, out int iDescription, out bool bDescription)
		{
			string text = "";
			sDescription = "";
			iDescription = 9999;
			bDescription = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_DESCRIPTION_" + sTID);
				string stringValue;
				if (valByKey == DBNull.Value)
				{
					stringValue = tag.Description.GetStringValue();
				}
				else
				{
					stringValue = valByKey.ToString();
				}
				sDescription = stringValue;
			
			} catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Resolves the effective DCS/IMS units text into sDcsImsUnits. Only the string out is
		/// filled, and no units-group lookup is made.
		/// </summary>
		public string GetDcsImsUnitsByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sDcsImsUnits, out int iDcsImsUnits, out bool bDcsImsUnits)
		{
			string text = "";
			sDcsImsUnits = "";
			iDcsImsUnits = 9999;
			bDcsImsUnits = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_DCSIMSUNITS_" + sTID);
				string stringValue;
				if (valByKey == DBNull.Value)
				{
					stringValue = tag.DcsImsUnits.GetStringValue();
				}
				else
				{
					stringValue = valByKey.ToString();
				}
				sDcsImsUnits = stringValue;
			
			}
			
			catch ( Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Resolves the effective tag type, held as a short, into iTagType. sTagType stays "".
		/// </summary>
		public string GetTagTypeByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sTagType, out int iTagType, out bool bTagType)
		{
			string text = "";
			sTagType = "";
			iTagType = 9999;
			bTagType = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_TAGTYPE_" + sTID);
				short num;
				if (valByKey == DBNull.Value)
				{
					num = tag.TagType.GetShortValue();
				}
				else
				{
					// Convert.ToInt16 throws OverflowException for values outside -32768..32767,
					// which returns error text with iTagType still 9999.
					num = Convert.ToInt16(valByKey);
				}
				// The short is widened implicitly, so any short value fits the int out.
				iTagType = num;
			
			} catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Resolves the effective formula text into sFormula.
		/// </summary>
		public string GetFormulaByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sFormula, out int iFormula, out bool bFormula)
		{
			string text = "";
			sFormula = "";
			iFormula = 9999;
			bFormula = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_FORMULA_" + sTID);
				string stringValue;
				if (valByKey == DBNull.Value)
				{
					stringValue = tag.Formula.GetStringValue();
				}
				else
				{
					stringValue = valByKey.ToString();
				}
				sFormula = stringValue;
			
			} catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Resolves the effective output flag as an int into iOutPutToIMD. Unlike the short-typed
		/// fields, it uses Convert.ToInt32.
		/// </summary>
		public string GetOutPutToIMDByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sOutPutToIMD, out int iOutPutToIMD, out bool bOutPutToIMD)
		{
			string text = "";
			sOutPutToIMD = "";
			iOutPutToIMD = 9999;
			bOutPutToIMD = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_OUTPUTTOIMD_" + sTID);
				int num;
				if (valByKey == DBNull.Value)
				{
					num = tag.OutPutToIMD.GetIntValue();
				}
				else
				{
					num = Convert.ToInt32(valByKey);
				}
				iOutPutToIMD = num;
			
			} catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Resolves the effective value data type, held as a short, into iValueDataType.
		/// </summary>
		public string GetValueDataTypeByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sValueDataType, out int iValueDataType, out bool bValueDataType)
		{
			string text = "";
			sValueDataType = "";
			iValueDataType = 9999;
			bValueDataType = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_VALUEDATATYPE_" + sTID);
				short num;
				if (valByKey == DBNull.Value)
				{
					num = tag.ValueDataType.GetShortValue();
				}
				else
				{
					num = Convert.ToInt16(valByKey);
				}
				iValueDataType = num;
			
			} catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Resolves the effective good weight and returns it as formatted text in sWeightGood.
		/// iWeightGood stays 9999 even on success.
		/// </summary>
		public string GetWeightGoodByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sWeightGood, out int iWeightGood, out bool bWeightGood)
		{
			string text = "";
			sWeightGood = "";
			iWeightGood = 9999;
			bWeightGood = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_WEIGHTGOOD_" + sTID);
				float num;
				if (valByKey == DBNull.Value)
				{
					num = tag.WeightGood.GetFloatValue();
				}
				else
				{
					// A pending value is turned to text and parsed as a float with the en-US
					// culture and NumberStyles.Any. This makes the parse independent of the
					// machine's culture, provided the stored text uses a dot decimal separator.
					num = float.Parse(valByKey.ToString(), NumberStyles.Any, AOLConstants.Culture_enUS);
				}
				// The float is rendered with StringUtils.DigitalFormat, so the caller gets a
				// string in one consistent format whatever the value's source.
				sWeightGood = num.ToString(StringUtils.DigitalFormat);
			
			} catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Same resolution and formatting as the good weight, for the bad weight field, returned in
		/// sWeightBad.
		/// </summary>
		public string GetWeightBadByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sWeightBad, out int iWeightBad, out bool bWeightBad)
		{
			string text = "";
			sWeightBad = "";
			iWeightBad = 9999;
			bWeightBad = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_WEIGHTBAD_" + sTID);
				float num;
				if (valByKey == DBNull.Value)
				{
					num = tag.WeightBad.GetFloatValue();
				}
				else
				{
					num = float.Parse(valByKey.ToString(), NumberStyles.Any, AOLConstants.Culture_enUS);
				}
				sWeightBad = num.ToString(StringUtils.DigitalFormat);
			
			} catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Resolves the effective low limit as a double and returns it formatted into sLowLimit.
		/// </summary>
		public string GetLowLimitByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sLowLimit, out int iLowLimit, out bool bLowLimit)
		{
			string text = "";
			sLowLimit = "";
			iLowLimit = 9999;
			bLowLimit = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_LOWLIMIT_" + sTID);
				double value;
				if (valByKey == DBNull.Value)
				{
					value = tag.LowLimit.GetDoubleValue();
				}
				else
				{
					value = Convert.ToDouble(valByKey);
				}
				// Formatted with the same DigitalFormat as the weights, for example the caller
				// receives text rather than the double.
				sLowLimit = value.ToString(StringUtils.DigitalFormat);
			
			} catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Resolves the effective low-limit clamp flag, held as a short, into iLowLimitClampFlag.
		/// </summary>
		public string GetLowLimitClampFlagByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sLowLimitClampFlag, out int iLowLimitClampFlag, out bool bLowLimitClampFlag)
		{
			string text = "";
			sLowLimitClampFlag = "";
			iLowLimitClampFlag = 9999;
			bLowLimitClampFlag = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_LOWLIMITCLAMPFLAG_" + sTID);
				short num;
				if (valByKey == DBNull.Value)
				{
					num = tag.LowLimitClampFlag.GetShortValue();
				}
				else
				{
					num = Convert.ToInt16(valByKey);
				}
				iLowLimitClampFlag = num;
			
			} catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Resolves the effective upper limit as a double, returned formatted in sUpperLimit. It
		/// follows the same conversion rules as the low limit.
		/// </summary>
		public string GetUpperLimitByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sUpperLimit, out int iUpperLimit, out bool bUpperLimit)
		{
			string text = "";
			sUpperLimit = "";
			iUpperLimit = 9999;
			bUpperLimit = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_UPPERLIMIT_" + sTID);
				double value;
				if (valByKey == DBNull.Value)
				{
					value = tag.UpperLimit.GetDoubleValue();
				}
				else
				{
					value = Convert.ToDouble(valByKey);
				}
				sUpperLimit = value.ToString(StringUtils.DigitalFormat);
			}
			
			catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Resolves the effective upper-limit clamp flag, held as a short, into
		/// iUpperLimitClampFlag.
		/// </summary>
		public string GetUpperLimitClampFlagByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sUpperLimitClampFlag, out int iUpperLimitClampFlag, out bool bUpperLimitClampFlag)
		{
			string text = "";
			sUpperLimitClampFlag = "";
			iUpperLimitClampFlag = 9999;
			bUpperLimitClampFlag = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_UPPERLIMITCLAMPFLAG_" + sTID);
				short value;
				if (valByKey == DBNull.Value)
				{
					value = tag.UpperLimitClampFlag.GetShortValue();
				}
				else
				{
					value = Convert.ToInt16(valByKey);
				}
				iUpperLimitClampFlag = value;
			}
			
			catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Resolves the effective optimisation low limit as a double, formatted into sOptLowLimit.
		/// </summary>
		public string GetOptLowLimitByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sOptLowLimit, out int iOptLowLimit, out bool bOptLowLimit)
		{
			string text = "";
			sOptLowLimit = "";
			iOptLowLimit = 9999;
			bOptLowLimit = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_OPTLOWLIMIT_" + sTID);
				double value;
				if (valByKey == DBNull.Value)
				{
					value = tag.OptLowLimit.GetDoubleValue();
				}
				else
				{
					value = Convert.ToDouble(valByKey);
				}
				sOptLowLimit = value.ToString(StringUtils.DigitalFormat);
			
			} catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Resolves the effective optimisation upper limit as a double, formatted into
		/// sOptUpperLimit.
		/// </summary>
		public string GetOptUpperLimitByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sOptUpperLimit, out int iOptUpperLimit, out bool bOptUpperLimit)
		{
			string text = "";
			sOptUpperLimit = "";
			iOptUpperLimit = 9999;
			bOptUpperLimit = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_OPTUPPERLIMIT_" + sTID);
				double value;
				if (valByKey == DBNull.Value)
				{
					value = tag.OptUpperLimit.GetDoubleValue();
				}
				else
				{
					value = Convert.ToDouble(valByKey);
				}
				sOptUpperLimit = value.ToString(StringUtils.DigitalFormat);
			
			} catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Resolves the effective CIM-IO device text into sCIMIODevice.
		/// </summary>
		public string GetCIMIODeviceByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sCIMIODevice, out int iCIMIODevice, out bool bCIMIODevice)
		{
			string text = "";
			sCIMIODevice = "";
			iCIMIODevice = 9999;
			bCIMIODevice = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_CIMIODEVICE_" + sTID);
				string stringValue;
				if (valByKey == DBNull.Value)
				{
					stringValue = tag.CIMIODevice.GetStringValue();
				}
				else
				{
					stringValue = valByKey.ToString();
				}
				sCIMIODevice = stringValue;
			
			} catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Resolves the effective CIM-IO source text into sCIMIOSource.
		/// </summary>
		public string GetCIMIOSourceByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sCIMIOSource, out int iCIMIOSource, out bool bCIMIOSource)
		{
			string text = "";
			sCIMIOSource = "";
			iCIMIOSource = 9999;
			bCIMIOSource = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_CIMIOSOURCE_" + sTID);
				string stringValue;
				if (valByKey == DBNull.Value)
				{
					stringValue = tag.CIMIOSource.GetStringValue();
				}
				else
				{
					stringValue = valByKey.ToString();
				}
				sCIMIOSource = stringValue;
			
			} catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Resolves the effective CIM-IO unit text into sCIMIOUnit. This is plain text and goes
		/// through no units-group lookup.
		/// </summary>
		public string GetCIMIOUnitByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sCIMIOUnit, out int iCIMIOUnit, out bool bCIMIOUnit)
		{
			string text = "";
			sCIMIOUnit = "";
			iCIMIOUnit = 9999;
			bCIMIOUnit = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_CIMIOUNIT_" + sTID);
				string stringValue;
				if (valByKey == DBNull.Value)
				{
					stringValue = tag.CIMIOUnit.GetStringValue();
				}
				else
				{
					stringValue = valByKey.ToString();
				}
				sCIMIOUnit = stringValue;
			
			} catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Resolves the effective CIM-IO format text into sCIMIOFormat.
		/// </summary>
		public string GetCIMIOFormatByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sCIMIOFormat, out int iCIMIOFormat, out bool bCIMIOFormat)
		{
			string text = "";
			sCIMIOFormat = "";
			iCIMIOFormat = 9999;
			bCIMIOFormat = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_CIMIOFORMAT_" + sTID);
				string stringValue;
				if (valByKey == DBNull.Value)
				{
					stringValue = tag.CIMIOFormat.GetStringValue();
				}
				else
				{
					stringValue = valByKey.ToString();
				}
				sCIMIOFormat = stringValue;
			}
			
			catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Resolves the effective validated flag, held as a short, into iValidated. The bool out is
		/// still left false, as in every getter here.
		/// </summary>
		public string GetValidatedByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sValidated, out int iValidated, out bool bValidated)
		{
			string text = "";
			sValidated = "";
			iValidated = 9999;
			bValidated = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_VALIDATED_" + sTID);
				short num;
				if (valByKey == DBNull.Value)
				{
					num = tag.Validated.GetShortValue();
				}
				else
				{
					num = Convert.ToInt16(valByKey);
				}
				iValidated = num;
			
			} catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Resolves the effective ADSA validated value as an int into iADSAValidated, using
		/// Convert.ToInt32 rather than the short conversion used for Validated.
		/// </summary>
		public string GetADSAValidatedByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sADSAValidated, out int iADSAValidated, out bool bADSAValidated)
		{
			string text = "";
			sADSAValidated = "";
			iADSAValidated = 9999;
			bADSAValidated = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_ADSAVALIDATED_" + sTID);
				int num;
				if (valByKey == DBNull.Value)
				{
					num = tag.ADSAValidated.GetIntValue();
				}
				else
				{
					num = Convert.ToInt32(valByKey);
				}
				iADSAValidated = num;
			
			} catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Resolves the effective validation option, held as a short, into iValidationOption.
		/// </summary>
		public string GetValidationOptionByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sValidationOption, out int iValidationOption, out bool bValidationOption)
		{
			string text = "";
			sValidationOption = "";
			iValidationOption = 9999;
			bValidationOption = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_VALIDATIONOPTION_" + sTID);
				short num;
				if (valByKey == DBNull.Value)
				{
					num = tag.ValidationOption.GetShortValue();
				}
				else
				{
					num = Convert.ToInt16(valByKey);
				}
				iValidationOption = num;
			
			} catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			return text;
		}
		
		/// <summary>
		/// Resolves the effective user attribute text into sUserAttribute.
		/// </summary>
		public string GetUserAttributeByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sUserAttribute, out int iUserAttribute, out bool bUserAttribute)
		{
			string text = "";
			sUserAttribute = "";
			iUserAttribute = 9999;
			bUserAttribute = false;
			try
			{
				Tag tag = this.dicTag[sTID];
				object valByKey = xPChangeGroup.GetValByKey("TAGS_USERATTRIBUTE_" + sTID);
				string stringValue;
				if (valByKey == DBNull.Value)
				{
					stringValue = tag.UserAttribute.GetStringValue();
				}
				else
				{
					stringValue = valByKey.ToString();
				}
				sUserAttribute = stringValue;
			
			} catch (Exception ex)
			{
				text = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (text != "")
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\nRoutine = ",
					MethodBase.GetCurrentMethod().ReflectedType.Name,
					".",
					MethodBase.GetCurrentMethod().ToString()
				});
			}
			// As in every getter, an empty return means sUserAttribute holds the resolved value. A
			// non-empty return means it may still be "".
			return text;
		}
	}
}
