/*
 * Holds one record of the MODELRUNINPUTS table as public fields and reads or writes those fields
 * by property name. GetProp and SetProp both map the property name to a field name through
 * AOLSystemHelper.GetFieldName, apply the same two renaming rules, and then locate the public
 * field by reflection. Failures come back as a message string rather than an exception, and an
 * empty string means success. The owning group clears the Updated flag and sets it again when it
 * reloads its records.
 */
using System;
using System.Reflection;
using AOLLocalization;

namespace WelraRel
{
	public class ModelRunInput: IDisposable, IProjectDataRecord
	{
		//PROPERTIES
		public string Name;
		public int ID;
		private static string m_TableNameU = "MODELRUNINPUTS";
		
		/// <summary>
		/// The constructor and each reload row set this flag. A group reload that clears it first
		/// then deletes every record whose flag is still false.
		/// </summary>
		public bool Updated;
		
		#region "Dispose Related Routines"
		//Flag: whether or not Dispose() has been called.
		private bool m_Disposed;
		
		public ModelRunInput()
		{
			// A new record starts as updated, so a stale-record sweep in the same reload keeps it.
			this.Updated = true;
		}
		
		public void Dispose()
		{
			string returnString = "";
			try {
				this.Dispose(true);
				GC.SuppressFinalize(this);
			} catch(Exception ex) {
				returnString = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
			}
			if (returnString.Length > 0) returnString = returnString + AOLConstants.StringCRLF + AOLConstants.StringRoutine + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
		}

		// Protected implementation of Dispose pattern.
		protected virtual void Dispose(bool bIsdisposing)
		{
			if (this.m_Disposed == true) return;

			this.m_Disposed = true;
		}
		
		~ModelRunInput()
		{
			// Simply call Dispose(False) to free unmanaged resources.
			this.Dispose(false);
		}
		#endregion
		
		#region "Public Functions"
		/// <summary>
		/// Maps the property name, picks the field name to reflect on, and returns that field's
		/// current value in xObj. On any failure xObj stays null.
		/// </summary>
		public string GetProp(string sPropertyName, out object xObj)
		{
			string returnString = "";
			string sFieldName;
			string sFieldNameToGetUsingReflection;
			FieldInfo xF = null;
			xObj = null;
			try {
			returnString = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
			if (returnString.Length > 0) goto l_r;
			
			// A mapped field name of STEP, in any case, is looked up as that name plus "_Renamed",
			// so STEP becomes STEP_Renamed. The MID rule tests the caller's property name, not the
			// mapped field name.
			if (sFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase)) {
				sFieldNameToGetUsingReflection = sFieldName + "_Renamed";
			} else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase)) {
				sFieldNameToGetUsingReflection = "MIDB";
			} else {
				sFieldNameToGetUsingReflection = sFieldName;
			}
			
			// Type.GetField(string) finds only public fields and matches case exactly, so the
			// mapped name must spell a declared public field such as Name or ID.
			xF = this.GetType().GetField(sFieldNameToGetUsingReflection);
			if (xF == null) {
				returnString = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
				goto l_r;
			}
			xObj = xF.GetValue(this);
			} catch (Exception ex) {
				returnString = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
			}
			l_r:
				if (returnString.Length > 0) returnString = returnString + AOLConstants.StringCRLF + AOLConstants.StringRoutine + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
				return returnString;
		}
		
		public string SetProp(string sPropertyName, object xObj)
		{
			string returnString = "";
			string sFieldName;
			FieldInfo xF = null;
			string sFieldNameToGetUsingReflection;
			try {
			returnString = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
			if (returnString.Length > 0) goto l_r;
			
			if (sFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase)) {
				sFieldNameToGetUsingReflection = sFieldName + "_Renamed";
			} else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase)) {
				sFieldNameToGetUsingReflection = "MIDB";
			} else {
				sFieldNameToGetUsingReflection = sFieldName;
			}
			
			xF = this.GetType().GetField(sFieldNameToGetUsingReflection);
			if (xF == null) {
				returnString = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
				goto l_r;
			}
			
			// If the field holds an AOLFieldValue, only its TheValue is replaced and the same
			// object stays in the field. Otherwise the field itself is assigned, and a value of
			// the wrong type makes SetValue throw, which comes back as the message.
			AOLFieldValue xAOLFieldValue = xF.GetValue(this) as AOLFieldValue;
			if (xAOLFieldValue != null) { //it is an AOLFieldValue
				xAOLFieldValue.TheValue = xObj;
			} else {
				xF.SetValue(this, xObj);
			}
			
			} catch (Exception ex) {
				returnString = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
			}
			l_r:
				if (returnString.Length > 0) returnString = returnString + AOLConstants.StringCRLF + AOLConstants.StringRoutine + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
				return returnString;
		}
		#endregion
	}
}
