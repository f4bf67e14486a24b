/*
 * Each method here checks one field of a Var against a ColumnFilter and, on a match, adds the
 * Var's ID as text to the filter's HsFilteredID collection, which all of them write into. The
 * value tested comes first from xPChangeGroup under the key "VARIABLES_" + FieldNameU + "_" +
 * VarID; only a DBNull result falls back to the value stored on the Var. The match is done in one
 * of four ways: as a short through ContainsInteger, as a number formatted with
 * StringUtils.DigitalFormat through ContainsDouble, as an upper-cased tag name from
 * xTagGroup.dicTag, or as a variable name from GetVNameByVID with its prefix removed. Every method
 * shares one signature and one error contract: it returns an empty string on success, or the
 * exception text plus the routine name on failure.
 */
using System;
using System.Collections.Concurrent;

namespace WelraRel
{
   public partial class VarGroup:GroupWithOrder, IProjectDataRecordGroup,IDisposable
   {		
     #region Codesmith Generated Partial Methods

      #region Old Generated Code

      #region Filter Code		
		
		/// <summary>
		/// Tests BoundsLower1Flag as a short. A caller learns of failure only through the returned
		/// text, because every exception is caught here and a failed Var is simply not added.
		/// </summary>
		public string  GetFilteredVIDsForBoundsLower1Flag(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			// The try covers the key lookup, the conversion and the filter test. Any of them
			// failing leaves the VID out of the filter and turns the exception into returned text,
			// so one bad Var does not stop a caller looping over many.
			try
			{
				// The same text is used twice: inside the override key and as the entry added to
				// HsFilteredID. The filtered collection therefore holds IDs as strings, for
				// example "42" for VarID 42.
				string VID =xVar.VarID.ToString();
			
				// The key is built from the filter's column name and the VID. With FieldNameU
				// "BOUNDSLOWER1FLAG" and VID "42" it reads "VARIABLES_BOUNDSLOWER1FLAG_42", so
				// each column of each Var has its own entry.
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				short iValue1 = 0;				
				// A DBNull result sends the read to the Var's own field; any other result replaces
				// that field's value for this test.
				if(objValue1 == System.DBNull.Value)
				 iValue1 = xVar.BoundsLower1Flag.GetShortValue();	 
				else iValue1 = Convert.ToInt16( objValue1 );
				
				// Nothing in these methods removes an ID from HsFilteredID. A VID that matched in
				// an earlier call stays in the collection whatever later calls find.
				if(xColumnFilter.ContainsInteger(iValue1)){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  // The stack trace is kept with the message so the returned text shows where inside
			  // the try the failure happened.
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	// An empty retStr is the success marker, so the routine name is appended only when an
		 	// exception was caught.
		 	if(retStr!=""){
				// The routine name is appended so the text shows where it failed. It reads like
				// "Routine = VarGroup.System.String
				// GetFilteredVIDsForBoundsLower1Flag(WelraRel.Var, ...)", with the class name from
				// ReflectedType followed by the method signature.
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			// The empty string means the field was read and tested, whether or not the VID was
			// added.
			return retStr;
		}
	
		/// <summary>
		/// Same flow as the BoundsLower1Flag test, applied to BoundsLower2Flag, with both sides
		/// compared as shorts.
		/// </summary>
		public string  GetFilteredVIDsForBoundsLower2Flag(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			try
			{
				string VID =xVar.VarID.ToString();
			
				// The key differs from the other methods only through FieldNameU. The same method
				// handles whatever column name the filter carries.
				object objValue2 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				short iValue2 = 0;				
				// An override that does not fit a short makes Convert.ToInt16 throw, for example
				// 40000. The catch below then returns the error, and the VID is not added.
				if(objValue2 == System.DBNull.Value)
				   iValue2 = xVar.BoundsLower2Flag.GetShortValue();	
				else iValue2 = Convert.ToInt16( objValue2 );
				
				// ContainsInteger receives the short, so the filter's own list decides whether
				// values such as 0 or 1 match.
				if(xColumnFilter.ContainsInteger(iValue2)){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	// The routine name comes from reflection, so it reports the method this code actually
		 	// runs in.
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests OptCaseValidityUpperLimit as a double. The match is made on the number's text in
		/// StringUtils.DigitalFormat, not on the raw double.
		/// </summary>
		public string  GetFilteredVIDsForOptCaseValidityUpperLimit(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				// As in the other methods, this column's override for this Var takes priority over
				// the stored limit.
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				double dValue1 = 0;				
				if(objValue1 == System.DBNull.Value)
				 dValue1 = xVar.OptCaseValidityUpperLimit.GetDoubleValue();	 
				else dValue1 = Convert.ToDouble( objValue1 );
				
				// Formatting first lets ContainsDouble compare strings, so two doubles that format
				// alike match even if their binary values differ slightly.
				if(xColumnFilter.ContainsDouble(dValue1.ToString(StringUtils.DigitalFormat))){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests OptCaseValidityLowerLimit the same way as the upper limit: double value,
		/// DigitalFormat text, ContainsDouble.
		/// </summary>
		public string  GetFilteredVIDsForOptCaseValidityLowerLimit(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				double dValue1 = 0;				
				if(objValue1 == System.DBNull.Value)
				 dValue1 = xVar.OptCaseValidityLowerLimit.GetDoubleValue();	 
				else dValue1 = Convert.ToDouble( objValue1 );
				
				// The DBNull fallback and the override give the same formatted text for the same
				// number, so both paths filter alike.
				if(xColumnFilter.ContainsDouble(dValue1.ToString(StringUtils.DigitalFormat))){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests Step_Renamed, an integer that refers to a tag. The filter matches on the tag's
		/// upper-cased name, not on the number.
		/// </summary>
		public string  GetFilteredVIDsForStep(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				int iValue1 = 0;				
				// The override, if present, is also taken as a tag ID and converted with
				// Convert.ToInt32.
				if(objValue1 == System.DBNull.Value)
				 iValue1 = xVar.Step_Renamed.GetIntValue();	 
				else iValue1 = Convert.ToInt32( objValue1 );
				
				string FieldStr = "";
				// Zero is treated as "no tag" and becomes the empty string. A filter that lists
				// the empty entry can therefore select Vars with no tag here, and dicTag is never
				// asked for "0".
				if(iValue1 == 0)
				  FieldStr = "";
				else
				  FieldStr = xTagGroup.dicTag[iValue1.ToString()].TagName.GetStringValue().ToUpper();
				
				// FieldStr is already upper-case, which is the form ContainsStringU is given in
				// every tag-based method here.
				if(xColumnFilter.ContainsStringU(FieldStr)){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests StepCase as a short through ContainsInteger, with the same override-then-field
		/// order as the flag columns.
		/// </summary>
		public string  GetFilteredVIDsForStepCase(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				short iValue1 = 0;				
				if(objValue1 == System.DBNull.Value)
				 iValue1 = xVar.StepCase.GetShortValue();	 
				else iValue1 = Convert.ToInt16( objValue1 );
				
				// Only the short value is compared; no tag or name lookup is involved for this
				// column.
				if(xColumnFilter.ContainsInteger(iValue1)){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests StartPosition, an integer resolved to an upper-cased tag name before matching,
		/// with 0 treated as no tag.
		/// </summary>
		public string  GetFilteredVIDsForStartPosition(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				int iValue1 = 0;				
				if(objValue1 == System.DBNull.Value)
				 iValue1 = xVar.StartPosition.GetIntValue();	 
				else iValue1 = Convert.ToInt32( objValue1 );
				
				string FieldStr = "";
				// The zero check has to come before the dicTag lookup. Without it, an unset
				// position would be looked up as "0".
				if(iValue1 == 0)
				  FieldStr = "";
				else
				  FieldStr = xTagGroup.dicTag[iValue1.ToString()].TagName.GetStringValue().ToUpper();
				
				if(xColumnFilter.ContainsStringU(FieldStr)){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests OptDV by tag name. The steps match the Step column: override or field, 0 to empty,
		/// otherwise the upper-cased TagName from dicTag.
		/// </summary>
		public string  GetFilteredVIDsForOptDV(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				int iValue1 = 0;				
				if(objValue1 == System.DBNull.Value)
				 iValue1 = xVar.OptDV.GetIntValue();	 
				else iValue1 = Convert.ToInt32( objValue1 );
				
				// FieldStr stays empty for ID 0, which is what the filter sees for a Var with no
				// OptDV tag.
				string FieldStr = "";
				if(iValue1 == 0)
				  FieldStr = "";
				else
				  FieldStr = xTagGroup.dicTag[iValue1.ToString()].TagName.GetStringValue().ToUpper();
				
				if(xColumnFilter.ContainsStringU(FieldStr)){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests CtrlDV1 by the upper-cased name of the tag it refers to, with 0 meaning no tag.
		/// </summary>
		public string  GetFilteredVIDsForCtrlDV1(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				int iValue1 = 0;				
				if(objValue1 == System.DBNull.Value)
				 iValue1 = xVar.CtrlDV1.GetIntValue();	 
				else iValue1 = Convert.ToInt32( objValue1 );
				
				string FieldStr = "";
				if(iValue1 == 0)
				  FieldStr = "";
				else
				  FieldStr = xTagGroup.dicTag[iValue1.ToString()].TagName.GetStringValue().ToUpper();
				
				if(xColumnFilter.ContainsStringU(FieldStr)){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests CtrlDV2 in the same tag-name way as CtrlDV1.
		/// </summary>
		public string  GetFilteredVIDsForCtrlDV2(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				int iValue1 = 0;				
				if(objValue1 == System.DBNull.Value)
				 iValue1 = xVar.CtrlDV2.GetIntValue();	 
				else iValue1 = Convert.ToInt32( objValue1 );
				
				string FieldStr = "";
				if(iValue1 == 0)
				  FieldStr = "";
				else
				  FieldStr = xTagGroup.dicTag[iValue1.ToString()].TagName.GetStringValue().ToUpper();
				
				if(xColumnFilter.ContainsStringU(FieldStr)){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests CtrlDV3 in the same tag-name way as CtrlDV1 and CtrlDV2.
		/// </summary>
		public string  GetFilteredVIDsForCtrlDV3(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				int iValue1 = 0;				
				if(objValue1 == System.DBNull.Value)
				 iValue1 = xVar.CtrlDV3.GetIntValue();	 
				else iValue1 = Convert.ToInt32( objValue1 );
				
				string FieldStr = "";
				if(iValue1 == 0)
				  FieldStr = "";
				else
				  FieldStr = xTagGroup.dicTag[iValue1.ToString()].TagName.GetStringValue().ToUpper();
				
				// A nonzero CtrlDV3 whose tag is found compares as that tag's name in upper case,
				// for example a TagName "fic101" is tested as "FIC101".
				if(xColumnFilter.ContainsStringU(FieldStr)){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests OptDVFlag as a short through ContainsInteger.
		/// </summary>
		public string  GetFilteredVIDsForOptDVFlag(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				short iValue1 = 0;				
				// The flag is read as a short on both paths, so the override must convert to the
				// same range as the stored flag.
				if(objValue1 == System.DBNull.Value)
				 iValue1 = xVar.OptDVFlag.GetShortValue();	 
				else iValue1 = Convert.ToInt16( objValue1 );
				
				if(xColumnFilter.ContainsInteger(iValue1)){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests CtrlDV1Flag as a short, following the same override-then-field order.
		/// </summary>
		public string  GetFilteredVIDsForCtrlDV1Flag(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				short iValue1 = 0;				
				if(objValue1 == System.DBNull.Value)
				 iValue1 = xVar.CtrlDV1Flag.GetShortValue();	 
				else iValue1 = Convert.ToInt16( objValue1 );
				
				if(xColumnFilter.ContainsInteger(iValue1)){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests CtrlDV2Flag as a short, the same as CtrlDV1Flag.
		/// </summary>
		public string  GetFilteredVIDsForCtrlDV2Flag(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				short iValue1 = 0;				
				if(objValue1 == System.DBNull.Value)
				 iValue1 = xVar.CtrlDV2Flag.GetShortValue();	 
				else iValue1 = Convert.ToInt16( objValue1 );
				
				if(xColumnFilter.ContainsInteger(iValue1)){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests CtrlDV3Flag as a short, the same as the other CtrlDV flags.
		/// </summary>
		public string  GetFilteredVIDsForCtrlDV3Flag(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				short iValue1 = 0;				
				if(objValue1 == System.DBNull.Value)
				 iValue1 = xVar.CtrlDV3Flag.GetShortValue();	 
				else iValue1 = Convert.ToInt16( objValue1 );
				
				if(xColumnFilter.ContainsInteger(iValue1)){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests ActionForOffOptOnCtrl as a short through ContainsInteger.
		/// </summary>
		public string  GetFilteredVIDsForActionForOffOptOnCtrl(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				short iValue1 = 0;				
				if(objValue1 == System.DBNull.Value)
				 iValue1 = xVar.ActionForOffOptOnCtrl.GetShortValue();	 
				else iValue1 = Convert.ToInt16( objValue1 );
				
				// The short is passed straight to the filter with no lookup, so the filter must
				// list the numeric codes themselves.
				if(xColumnFilter.ContainsInteger(iValue1)){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests ActionForOffOptOffCtrl as a short, in the same way as ActionForOffOptOnCtrl.
		/// </summary>
		public string  GetFilteredVIDsForActionForOffOptOffCtrl(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				short iValue1 = 0;				
				if(objValue1 == System.DBNull.Value)
				 iValue1 = xVar.ActionForOffOptOffCtrl.GetShortValue();	 
				else iValue1 = Convert.ToInt16( objValue1 );
				
				if(xColumnFilter.ContainsInteger(iValue1)){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests ControlledPair, an integer VarID of another variable. The match uses that
		/// variable's name rather than a tag name.
		/// </summary>
		public string  GetFilteredVIDsForControlledPair(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				int iValue1 = 0;				
				// The stored value and any override are both taken as the paired variable's ID.
				if(objValue1 == System.DBNull.Value)
				 iValue1 = xVar.ControlledPair.GetIntValue();	 
				else iValue1 = Convert.ToInt32( objValue1 );
				
				// GetVNameByVID turns the ID into a name, and every
				// AOLConstants.DoubleQuoteReplacement in it becomes a real double quote, so the
				// name is compared in its displayed form.
				string FieldStr = GetVNameByVID(iValue1).Replace(AOLConstants.DoubleQuoteReplacement, "\"");	;
				string Prefix="";
				// RemoveVarPrefix strips the prefix from FieldStr by reference and returns it in
				// Prefix, which is not used afterwards. Only the bare name is matched.
				NameUtils.RemoveVarPrefix( ref FieldStr, ref Prefix);
				
				// The name is upper-cased here, at the call, because neither GetVNameByVID nor the
				// prefix removal is shown doing it.
				if(xColumnFilter.ContainsStringU(FieldStr.ToUpper())){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests ManipulatedPair in the same way as ControlledPair: ID to name, quote restored,
		/// prefix removed, then an upper-case match.
		/// </summary>
		public string  GetFilteredVIDsForManipulatedPair(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				int iValue1 = 0;				
				if(objValue1 == System.DBNull.Value)
				 iValue1 = xVar.ManipulatedPair.GetIntValue();	 
				else iValue1 = Convert.ToInt32( objValue1 );
				
				// A failure in the name lookup or the replace reaches the catch, and this Var is
				// left out of the filter.
				string FieldStr = GetVNameByVID(iValue1).Replace(AOLConstants.DoubleQuoteReplacement, "\"");	;
				string Prefix="";
				NameUtils.RemoveVarPrefix( ref FieldStr, ref Prefix);
				
				if(xColumnFilter.ContainsStringU(FieldStr.ToUpper())){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests RTOResultsValue by the upper-cased name of the referenced tag, with 0 meaning no
		/// tag.
		/// </summary>
		public string  GetFilteredVIDsForRTOResultsValue(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				int iValue1 = 0;				
				if(objValue1 == System.DBNull.Value)
				 iValue1 = xVar.RTOResultsValue.GetIntValue();	 
				else iValue1 = Convert.ToInt32( objValue1 );
				
				string FieldStr = "";
				if(iValue1 == 0)
				  FieldStr = "";
				else
				  FieldStr = xTagGroup.dicTag[iValue1.ToString()].TagName.GetStringValue().ToUpper();
				
				if(xColumnFilter.ContainsStringU(FieldStr)){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests RTOResultsMove in the same tag-name way as RTOResultsValue.
		/// </summary>
		public string  GetFilteredVIDsForRTOResultsMove(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				int iValue1 = 0;				
				if(objValue1 == System.DBNull.Value)
				 iValue1 = xVar.RTOResultsMove.GetIntValue();	 
				else iValue1 = Convert.ToInt32( objValue1 );
				
				string FieldStr = "";
				if(iValue1 == 0)
				  FieldStr = "";
				else
				  FieldStr = xTagGroup.dicTag[iValue1.ToString()].TagName.GetStringValue().ToUpper();
				
				if(xColumnFilter.ContainsStringU(FieldStr)){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests ImplementationPeriod as a float, matched on its DigitalFormat text through
		/// ContainsDouble.
		/// </summary>
		public string  GetFilteredVIDsForImplementationPeriod(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				float fValue1 = 0;				
				// The override is parsed from its text with NumberStyles.Any and
				// AOLConstants.Culture_enUS rather than the current culture. If that culture is
				// en-US, "1,234.5" is read as 1234.5.
				if(objValue1 == System.DBNull.Value)
				 fValue1 = xVar.ImplementationPeriod.GetFloatValue();	 
				else fValue1 = float.Parse(objValue1.ToString(),System.Globalization.NumberStyles.Any,AOLConstants.Culture_enUS);
				
				// The float is formatted directly, so the filter sees the float's text, which can
				// differ from the text of the same value held as a double.
				if(xColumnFilter.ContainsDouble(fValue1.ToString(StringUtils.DigitalFormat))){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests ImplementationDelay as a float, parsed and formatted the same way as
		/// ImplementationPeriod.
		/// </summary>
		public string  GetFilteredVIDsForImplementationDelay(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				float fValue1 = 0;				
				if(objValue1 == System.DBNull.Value)
				 fValue1 = xVar.ImplementationDelay.GetFloatValue();	 
				else fValue1 = float.Parse(objValue1.ToString(),System.Globalization.NumberStyles.Any,AOLConstants.Culture_enUS);
				
				if(xColumnFilter.ContainsDouble(fValue1.ToString(StringUtils.DigitalFormat))){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests DMCHigh by the upper-cased name of the tag it refers to, with 0 meaning no tag.
		/// </summary>
		public string  GetFilteredVIDsForDMCHigh(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				int iValue1 = 0;				
				if(objValue1 == System.DBNull.Value)
				 iValue1 = xVar.DMCHigh.GetIntValue();	 
				else iValue1 = Convert.ToInt32( objValue1 );
				
				string FieldStr = "";
				if(iValue1 == 0)
				  FieldStr = "";
				else
				  FieldStr = xTagGroup.dicTag[iValue1.ToString()].TagName.GetStringValue().ToUpper();
				
				if(xColumnFilter.ContainsStringU(FieldStr)){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests DMCLow in the same tag-name way as DMCHigh.
		/// </summary>
		public string  GetFilteredVIDsForDMCLow(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				int iValue1 = 0;				
				if(objValue1 == System.DBNull.Value)
				 iValue1 = xVar.DMCLow.GetIntValue();	 
				else iValue1 = Convert.ToInt32( objValue1 );
				
				string FieldStr = "";
				if(iValue1 == 0)
				  FieldStr = "";
				else
				  FieldStr = xTagGroup.dicTag[iValue1.ToString()].TagName.GetStringValue().ToUpper();
				
				if(xColumnFilter.ContainsStringU(FieldStr)){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}
	
		/// <summary>
		/// Tests SetPoint by the upper-cased name of the tag it refers to, with 0 giving the empty
		/// string.
		/// </summary>
		public string  GetFilteredVIDsForSetPoint(Var xVar, ColumnFilter xColumnFilter,PChangeGroup xPChangeGroup,TagGroup xTagGroup,UnitsGroup xUnitsGroup , ModelGroup xModelGroup)
		{
			string retStr = "";
			
			try
			{
				string VID =xVar.VarID.ToString();
			
				object objValue1 = xPChangeGroup.GetValByKey("VARIABLES_"+xColumnFilter.FieldNameU+"_"+VID);
				
				int iValue1 = 0;				
				if(objValue1 == System.DBNull.Value)
				 iValue1 = xVar.SetPoint.GetIntValue();	 
				else iValue1 = Convert.ToInt32( objValue1 );
				
				string FieldStr = "";
				if(iValue1 == 0)
				  FieldStr = "";
				else
				  FieldStr = xTagGroup.dicTag[iValue1.ToString()].TagName.GetStringValue().ToUpper();
				
				// As with every tag-based method here, a Var without a tag can be selected only
				// when the filter accepts the empty string.
				if(xColumnFilter.ContainsStringU(FieldStr)){
					xColumnFilter.HsFilteredID.Add(VID);
				}
			} 
			catch(Exception e)
			{			
			  retStr = e.Message+"\r\n"+e.StackTrace;
			}
			
		 	if(retStr!=""){
				retStr = retStr+"\r\nRoutine = "+System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name 
						  +"."+System.Reflection.MethodBase.GetCurrentMethod().ToString();
		  	}
		  
			return retStr;
		}

		
		#endregion

      #endregion

      #endregion

   
   }
}
