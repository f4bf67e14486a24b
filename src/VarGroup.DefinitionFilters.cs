/*
 * Builds per-column filter matches for variables. Each method takes one Var and one ColumnFilter
 * and first reads any pending edit for that column from PChangeGroup, stored under the key
 * "VARIABLES_" + FieldNameU + "_" + VarID. When that lookup returns DBNull, the method uses the
 * value already held on the Var. The value is then turned into the form its filter compares: an
 * uppercased string, an integer, a boolean, a formatted double, or a label resolved through
 * TagGroup, ModelGroup or this group's own names. On a match, the VarID string is added to the
 * filter's HsFilteredID. Every method has the same signature and the same error contract: it
 * returns an empty string on success, or the exception text plus the routine name.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using Microsoft.VisualBasic.FileIO;
namespace WelraRel {
    public partial class VarGroup : GroupWithOrder, IProjectDataRecordGroup, System.IDisposable {

		/// <summary>
		/// Matches on the spec type's label rather than its number. The integer is mapped to text
		/// by EnumUtils using the entity type of the variable's model, so the model lookup must
		/// succeed before any comparison happens.
		/// </summary>
		public string GetFilteredVIDsForSpecType(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				// The VarID string is used twice: it forms the pending-change key and it is the ID
				// recorded in HsFilteredID.
				string strVID = xVar.VarID.ToString();
				// The key joins three parts, so for FieldNameU "SPECTYPE" and VarID 42 the lookup
				// key is "VARIABLES_SPECTYPE_42". A pending edit for that column takes priority
				// over the stored value.
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);
				int intVal;
				
				// DBNull means no pending change exists for this column and variable, so the
				// stored spec type is used.
				if (objNewVal == System.DBNull.Value) {
                    intVal = xVar.SpecType;
				}
				else {
					// A pending value that cannot be converted to Int32 throws, and the catch
					// below turns that into the returned error.
					intVal = Convert.ToInt32(objNewVal);
				}

				// Get the MID - needed for EntityType later
				int intCurrentMID = 0;
				string strEntityType = "";
                // MIDB is the model ID used to fetch the entity type, which the enum-to-label
                // mapping needs as its second input.
                intCurrentMID = xVar.MIDB;
				// GetModelNameByMID reports failure through a non-empty string rather than an
				// exception. The goto skips the label lookup and filter test, and the routine name
				// is still appended at Finished.
				ErrorMessage = xModelGroup.GetModelNameByMID(intCurrentMID.ToString(), out strEntityType);
				if (ErrorMessage.Length > 0) {
					goto Finished;
				}

                string strCurrVal;
                // The same integer can yield different labels for different entity types, which is
                // why the model lookup comes first. A non-empty message again jumps straight to
                // Finished.
                ErrorMessage = EnumUtils.GetStringValueFromSpectypeEnum(intVal, strEntityType, out strCurrVal);
                if (ErrorMessage.Length > 0) {
                    goto Finished;
                }

                // The label is uppercased before ContainsStringU is called. For example, a
                // spec-type label of "Input" is tested as "INPUT".
                if (xColumnFilter.ContainsStringU(strCurrVal.ToUpper())) {
                    xColumnFilter.HsFilteredID.Add(strVID);
                }	
				
			} 
			catch(Exception ex) {
				// The stack trace is kept together with the message, so the caller receives the
				// full failure text in the returned string.
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			// Both the goto jumps and the exception path arrive here, so every error gets the same
			// routine suffix appended.
			Finished:
			if (ErrorMessage != "") {
				// ReflectedType.Name gives the class name, and MethodBase.ToString gives the
				// method signature, including its return and parameter types.
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			// An empty string means success; whether the variable matched is shown only by the
			// addition to HsFilteredID.
			return (ErrorMessage);
			
		}


		/// <summary>
		/// Matches on the variable's free-text description, with both a pending and a stored value
		/// uppercased before the test.
		/// </summary>
		public string GetFilteredVIDsForDescription(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				string strCurrVal;

				if (objNewVal == System.DBNull.Value) {
                    // With no pending edit, the text comes from the Description wrapper's string
                    // accessor.
                    strCurrVal = xVar.Description.GetStringValue();
				}
				else {
					// A pending value of any type is compared through its ToString form.
					strCurrVal = objNewVal.ToString();
				}
					
				// If strCurrVal is null, ToUpper throws, and the catch reports it as an error
				// instead of as a non-match.
				if (xColumnFilter.ContainsStringU(strCurrVal.ToUpper())) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// Matches on the name of the source tag, not its numeric tag ID, so a user filters by the
		/// text shown in the grid.
		/// </summary>
		public string GetFilteredVIDsForSourceTag(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				int intTID;
				
				if (objNewVal == System.DBNull.Value) {
                    // The stored source tag is an integer tag ID held in a wrapper.
                    intTID = xVar.SourceTag.GetIntValue();
				}
				else {
					// A pending edit also holds a tag ID, converted the same way as the stored
					// value.
					intTID = Convert.ToInt32(objNewVal);
				}

				string strSourceTag;
				// Zero means no tag assigned. The filter is then tested against the empty string,
				// so untagged variables match only when the filter accepts an empty value.
				if (intTID == 0) {
					strSourceTag = "";
				}
				else {
					// xTagGroup.dicTag uses strings as keys, so you must convert
					strSourceTag = xTagGroup.dicTag[intTID.ToString()].TagName.GetStringValue().ToUpper();
				}

				// The tag name is uppercased before the test.
				if (xColumnFilter.ContainsStringU(strSourceTag)) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// Source tag type is compared as a raw integer with ContainsInteger; no label or tag-name
		/// lookup is done.
		/// </summary>
		public string GetFilteredVIDsForSourceTagType(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				int intSTT;
				
				if (objNewVal == System.DBNull.Value) {
                    // The stored value comes from the wrapper's integer accessor; a pending edit
                    // is converted with Convert.ToInt32 below.
                    intSTT = xVar.SourceTagType.GetIntValue();
				}
				else {
					intSTT = Convert.ToInt32(objNewVal);
				}

				// For example, if the filter holds the integer 2, only variables whose effective
				// source tag type is 2 are added.
				if (xColumnFilter.ContainsInteger(intSTT)) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// Same path as the source tag match, but reading TargetTag: the tag ID is resolved to an
		/// uppercased tag name before comparison.
		/// </summary>
		public string GetFilteredVIDsForTargetTag(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				int intTID;
				
				if (objNewVal == System.DBNull.Value) {
                    // The stored target tag is an integer tag ID; zero is handled below as no tag.
                    intTID = xVar.TargetTag.GetIntValue();
				}
				else {
					intTID = Convert.ToInt32(objNewVal);
				}

				string strTargetTag;
				// Zero yields the empty string instead of a dictionary lookup.
				if (intTID == 0) {
					strTargetTag = "";
				}
				else {
					// xTagGroup.dicTag uses strings as keys, so you must convert
					strTargetTag = xTagGroup.dicTag[intTID.ToString()].TagName.GetStringValue().ToUpper();
				}

				// The tag name was already uppercased when it was read from the tag group.
				if (xColumnFilter.ContainsStringU(strTargetTag)) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// LookAheadResult is held as a tag ID, so it is resolved through the tag group to its
		/// uppercased tag name in the same way as the tag columns.
		/// </summary>
		public string GetFilteredVIDsForLookAheadResult(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				int intTID;
				
				if (objNewVal == System.DBNull.Value) {
                    // The stored value comes from the LookAheadResult wrapper as an integer.
                    intTID = xVar.LookAheadResult.GetIntValue();
				}
				else {
					intTID = Convert.ToInt32(objNewVal);
				}

				string strLookAheadResult;
				// An ID of zero is compared as the empty string.
				if (intTID == 0) {
					strLookAheadResult = "";
				}
				else {
					// xTagGroup.dicTag uses strings as keys, so you must convert
					strLookAheadResult = xTagGroup.dicTag[intTID.ToString()].TagName.GetStringValue().ToUpper();
				}

				// A match records this variable's VarID, not the looked-up tag ID.
				if (xColumnFilter.ContainsStringU(strLookAheadResult)) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// The bad-data flag is read as a 16-bit value and compared as an integer.
		/// </summary>
		public string GetFilteredVIDsForBadDataFlag(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				short intVal;
				
				if (objNewVal == System.DBNull.Value) {
                    intVal = xVar.BadDataFlag.GetShortValue();
				}
				else {
					// Convert.ToInt16 throws OverflowException for values outside -32768 to 32767,
					// and that is reported as an error.
					intVal = Convert.ToInt16(objNewVal);
				}

				// The comparison is numeric, so a flag of 1 matches a filter entry of 1 without
				// any text formatting.
				if (xColumnFilter.ContainsInteger(intVal)) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// The critical flag is compared against the set of booleans the user selected, held in
		/// HsSelectedBoolean.
		/// </summary>
		public string GetFilteredVIDsForCritical(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				bool blnVal;
				
				if (objNewVal == System.DBNull.Value) {
                    blnVal = xVar.Critical.GetBoolValue();
				}
				else {
					// Convert.ToBoolean accepts "True" and "False" strings in any case, and treats
					// nonzero numbers as true.
					blnVal = Convert.ToBoolean(objNewVal);
				}

				// If both true and false are selected, every variable that reaches this line
				// matches.
				if (xColumnFilter.HsSelectedBoolean.Contains(blnVal)) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// Default value is matched as text: the double is formatted with StringUtils.DigitalFormat
		/// and that string is passed to ContainsDouble.
		/// </summary>
		public string GetFilteredVIDsForDefaultValue(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				double fltVal;
				
				if (objNewVal == System.DBNull.Value) {
                    fltVal = xVar.DefaultValue.GetDoubleValue();
				}
				else {
					// A pending value is converted to double first, so it is formatted by the same
					// rule as a stored one.
					fltVal = Convert.ToDouble(objNewVal);
				}

				// Values that differ only beyond the precision shown by DigitalFormat produce the
				// same string and so match the same filter entries.
				if (xColumnFilter.ContainsDouble(fltVal.ToString(StringUtils.DigitalFormat))) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// The default character value is compared as uppercased text, just like the description.
		/// </summary>
		public string GetFilteredVIDsForDefaultCharVal(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				string strVal;
				
				if (objNewVal == System.DBNull.Value) {
                    // The stored value comes from the DefaultCharVal wrapper's string accessor.
                    strVal = xVar.DefaultCharVal.GetStringValue();
				}
				else {
					strVal = objNewVal.ToString();
				}

				// Uppercasing happens here, so a filter entry of "ABC" matches a stored "abc".
				if (xColumnFilter.ContainsStringU(strVal.ToUpper())) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// The physical type display name is a plain string property on Var, so no wrapper accessor
		/// is involved.
		/// </summary>
		public string GetFilteredVIDsForPhysicalTypeDisplayName(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				string strVal;
				
				if (objNewVal == System.DBNull.Value) {
                    // A null display name makes ToUpper below throw, and that becomes the returned
                    // error.
                    strVal = xVar.PhysicalTypeDisplayName;
				}
				else {
					strVal = objNewVal.ToString();
				}

				// The comparison is on uppercase text.
				if (xColumnFilter.ContainsStringU(strVal.ToUpper())) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// Units in model is a plain string property, compared after uppercasing.
		/// </summary>
		public string GetFilteredVIDsForUnitsInModel(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				string strVal;
				
				if (objNewVal == System.DBNull.Value) {
                    strVal = xVar.UnitsInModel;
				}
				else {
					strVal = objNewVal.ToString();
				}

				// Pending and stored values are both uppercased here before the containment test.
				if (xColumnFilter.ContainsStringU(strVal.ToUpper())) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// Units type in model follows the same string path as units in model.
		/// </summary>
		public string GetFilteredVIDsForUnitsTypeInModel(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				string strVal;
				
				if (objNewVal == System.DBNull.Value) {
                    strVal = xVar.UnitsTypeInModel;
				}
				else {
					strVal = objNewVal.ToString();
				}

				// Uppercased before testing, as with the other free-text columns.
				if (xColumnFilter.ContainsStringU(strVal.ToUpper())) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// ParameterPair holds the VarID of another variable. The filter is tested against that
		/// variable's name, with its prefix removed, rather than against the ID.
		/// </summary>
		public string GetFilteredVIDsForParameterPair(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				int intVal;
				
				if (objNewVal == System.DBNull.Value) {
                    // The stored value is an integer VarID taken from the wrapper.
                    intVal = xVar.ParameterPair.GetIntValue();
				}
				else {
					intVal = Convert.ToInt32(objNewVal);
				}

				// Note that we are testing the value of the label, not the value itself.
				string strVName;
				string strPrefix = "";
				// GetVNameByVID returns the stored name, in which
				// AOLConstants.DoubleQuoteReplacement stands for double quotes; Replace puts the
				// quote characters back before matching.
				strVName = GetVNameByVID(intVal).Replace(AOLConstants.DoubleQuoteReplacement, "\"");
				// RemoveVarPrefix strips the prefix from strVName in place and writes it into
				// strPrefix, which is not used afterwards. Only the bare name is compared.
				NameUtils.RemoveVarPrefix(ref strVName, ref strPrefix);

				// For example, if ID 7 names a variable whose name without prefix is "Flow", the
				// filter is tested with "FLOW".
				if (xColumnFilter.ContainsStringU(strVName.ToUpper())) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// PairedTo is resolved the same way: the referenced VarID is turned into the other
		/// variable's bare, uppercased name.
		/// </summary>
		public string GetFilteredVIDsForPairedTo(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				int intVal;
				
				if (objNewVal == System.DBNull.Value) {
                    // The stored value is the referenced variable's ID.
                    intVal = xVar.PairedTo.GetIntValue();
				}
				else {
					intVal = Convert.ToInt32(objNewVal);
				}

				// Note that we are testing the value of the label, not the value itself.
				string strVName;
				string strPrefix = "";
				// Placeholder characters are turned back into double quotes so that names
				// containing quotes match what the user typed.
				strVName = GetVNameByVID(intVal).Replace(AOLConstants.DoubleQuoteReplacement, "\"");
				NameUtils.RemoveVarPrefix(ref strVName, ref strPrefix);

				// A name lookup that throws is reported as an error instead of as a non-match.
				if (xColumnFilter.ContainsStringU(strVName.ToUpper())) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// SecMeas also refers to another variable by VarID, and is matched on that variable's
		/// name.
		/// </summary>
		public string GetFilteredVIDsForSecMeas(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				int intVal;
				
				if (objNewVal == System.DBNull.Value) {
                    // The integer read here is a VarID, resolved to a name below.
                    intVal = xVar.SecMeas.GetIntValue();
				}
				else {
					intVal = Convert.ToInt32(objNewVal);
				}

				// Note that we are testing the value of the label, not the value itself.
				string strVName;
				string strPrefix = "";
				// The name is taken from this VarGroup through GetVNameByVID, with double-quote
				// placeholders restored.
				strVName = GetVNameByVID(intVal).Replace(AOLConstants.DoubleQuoteReplacement, "\"");
				// Only the prefix-free name reaches the filter; the prefix is discarded.
				NameUtils.RemoveVarPrefix(ref strVName, ref strPrefix);

				if (xColumnFilter.ContainsStringU(strVName.ToUpper())) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// AlternateTo refers to another variable and is matched by that variable's bare name, as
		/// in the other reference columns.
		/// </summary>
		public string GetFilteredVIDsForAlternateTo(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				int intVal;
				
				if (objNewVal == System.DBNull.Value) {
                    // The stored value is the referenced VarID.
                    intVal = xVar.AlternateTo.GetIntValue();
				}
				else {
					intVal = Convert.ToInt32(objNewVal);
				}

				// Note that we are testing the value of the label, not the value itself.
				string strVName;
				string strPrefix = "";
				// Quote placeholders are restored, and the prefix is stripped on the next line.
				strVName = GetVNameByVID(intVal).Replace(AOLConstants.DoubleQuoteReplacement, "\"");
				NameUtils.RemoveVarPrefix(ref strVName, ref strPrefix);

				// The comparison uses the uppercased name without its prefix.
				if (xColumnFilter.ContainsStringU(strVName.ToUpper())) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// The override value is matched on its DigitalFormat text, like the default value.
		/// </summary>
		public string GetFilteredVIDsForOverrideValue(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				double fltVal;
				
				if (objNewVal == System.DBNull.Value) {
                    fltVal = xVar.OverrideValue.GetDoubleValue();
				}
				else {
					fltVal = Convert.ToDouble(objNewVal);
				}

				// Matching depends on the formatted string, so the filter entries must use the
				// same format to match.
				if (xColumnFilter.ContainsDouble(fltVal.ToString(StringUtils.DigitalFormat))) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// The override flag is a short value compared as an integer.
		/// </summary>
		public string GetFilteredVIDsForOverrideFlag(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				short intVal;
				
				if (objNewVal == System.DBNull.Value) {
                    intVal = xVar.OverrideFlag.GetShortValue();
				}
				else {
					// Pending values outside the Int16 range throw and are returned as an error.
					intVal = Convert.ToInt16(objNewVal);
				}

				// The test is a plain numeric containment check.
				if (xColumnFilter.ContainsInteger(intVal)) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// The parameter value is matched on its DigitalFormat text, like the other double columns.
		/// </summary>
		public string GetFilteredVIDsForParamValue(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				double fltVal;
				
				if (objNewVal == System.DBNull.Value) {
                    fltVal = xVar.ParamValue.GetDoubleValue();
				}
				else {
					// The pending value is converted to double before formatting, so both sources
					// share one text form.
					fltVal = Convert.ToDouble(objNewVal);
				}

				// Formatting before comparison means rounding by DigitalFormat decides equality.
				if (xColumnFilter.ContainsDouble(fltVal.ToString(StringUtils.DigitalFormat))) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// The parameter flag is read as a short and compared as an integer.
		/// </summary>
		public string GetFilteredVIDsForParamFlag(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				short intVal;
				
				if (objNewVal == System.DBNull.Value) {
                    intVal = xVar.ParamFlag.GetShortValue();
				}
				else {
					// Convert.ToInt16 overflow on a pending value is reported through the catch.
					intVal = Convert.ToInt16(objNewVal);
				}

				// Numeric match; there is no label lookup for this flag.
				if (xColumnFilter.ContainsInteger(intVal)) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// The first upper bound tag is an integer tag ID, matched by the uppercased name of that
		/// tag.
		/// </summary>
		public string GetFilteredVIDsForBoundsUpper1Tag(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				int intTID;
				
				if (objNewVal == System.DBNull.Value) {
                    // The stored tag ID comes from the BoundsUpper1Tag wrapper.
                    intTID = xVar.BoundsUpper1Tag.GetIntValue();
				}
				else {
					intTID = Convert.ToInt32(objNewVal);
				}

				string strTagName;
				// Zero means no bound tag is set, so the empty string is tested.
				if (intTID == 0) {
					strTagName = "";
				}
				else {
					// xTagGroup.dicTag uses strings as keys, so you must convert
					strTagName = xTagGroup.dicTag[intTID.ToString()].TagName.GetStringValue().ToUpper();
				}

				// The tag name has already been uppercased.
				if (xColumnFilter.ContainsStringU(strTagName)) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// The second upper bound tag follows the same tag-ID-to-name path as the first.
		/// </summary>
		public string GetFilteredVIDsForBoundsUpper2Tag(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				int intTID;
				
				if (objNewVal == System.DBNull.Value) {
                    // The stored value is read from BoundsUpper2Tag.
                    intTID = xVar.BoundsUpper2Tag.GetIntValue();
				}
				else {
					intTID = Convert.ToInt32(objNewVal);
				}

				string strTagName;
				// Zero is treated as no tag and compared as the empty string.
				if (intTID == 0) {
					strTagName = "";
				}
				else {
					// xTagGroup.dicTag uses strings as keys, so you must convert
					strTagName = xTagGroup.dicTag[intTID.ToString()].TagName.GetStringValue().ToUpper();
				}

				// A match adds this variable's VarID.
				if (xColumnFilter.ContainsStringU(strTagName)) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// The first lower bound tag is resolved from tag ID to tag name before the test.
		/// </summary>
		public string GetFilteredVIDsForBoundsLower1Tag(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				int intTID;
				
				if (objNewVal == System.DBNull.Value) {
                    // The stored value is read from BoundsLower1Tag.
                    intTID = xVar.BoundsLower1Tag.GetIntValue();
				}
				else {
					intTID = Convert.ToInt32(objNewVal);
				}

				string strTagName;
				// An ID of zero skips the tag-group lookup.
				if (intTID == 0) {
					strTagName = "";
				}
				else {
					// xTagGroup.dicTag uses strings as keys, so you must convert
					strTagName = xTagGroup.dicTag[intTID.ToString()].TagName.GetStringValue().ToUpper();
				}

				// The test uses the uppercased tag name.
				if (xColumnFilter.ContainsStringU(strTagName)) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// The second lower bound tag follows the same tag-name path.
		/// </summary>
		public string GetFilteredVIDsForBoundsLower2Tag(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				int intTID;
				
				if (objNewVal == System.DBNull.Value) {
                    // The stored value is read from BoundsLower2Tag.
                    intTID = xVar.BoundsLower2Tag.GetIntValue();
				}
				else {
					intTID = Convert.ToInt32(objNewVal);
				}

				string strTagName;
				// Zero maps to the empty string.
				if (intTID == 0) {
					strTagName = "";
				}
				else {
					// xTagGroup.dicTag uses strings as keys, so you must convert
					strTagName = xTagGroup.dicTag[intTID.ToString()].TagName.GetStringValue().ToUpper();
				}

				// The comparison is on the uppercased tag name.
				if (xColumnFilter.ContainsStringU(strTagName)) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// The first upper bound flag is a short compared as an integer.
		/// </summary>
		public string GetFilteredVIDsForBoundsUpper1Flag(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				short intVal;
				
				if (objNewVal == System.DBNull.Value) {
                    intVal = xVar.BoundsUpper1Flag.GetShortValue();
				}
				else {
					// A pending value outside the Int16 range throws and is reported as an error.
					intVal = Convert.ToInt16(objNewVal);
				}

				// Numeric containment check against the filter's integer entries.
				if (xColumnFilter.ContainsInteger(intVal)) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}


		/// <summary>
		/// The second upper bound flag is matched numerically, like the first.
		/// </summary>
		public string GetFilteredVIDsForBoundsUpper2Flag(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup) {

			string ErrorMessage = "";

			try {
				
				string strVID = xVar.VarID.ToString();
				object objNewVal = xPChangeGroup.GetValByKey("VARIABLES_" + xColumnFilter.FieldNameU + "_" + strVID);		
				short intVal;
				
				if (objNewVal == System.DBNull.Value) {
                    intVal = xVar.BoundsUpper2Flag.GetShortValue();
				}
				else {
					// Int16 conversion of the pending value; overflow lands in the catch.
					intVal = Convert.ToInt16(objNewVal);
				}

				// A match adds the VarID string to HsFilteredID.
				if (xColumnFilter.ContainsInteger(intVal)) {
					xColumnFilter.HsFilteredID.Add(strVID);
				}
			} 
			catch(Exception ex) {
				ErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (ErrorMessage != "") {
				ErrorMessage = ErrorMessage + "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return (ErrorMessage);
			
		}

    }
}
