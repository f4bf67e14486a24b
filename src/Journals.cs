/*
 * Holds one JOURNALS record as three AOLFieldValue wrappers and several plain fields, and reads or
 * writes any of them by name through reflection. GetProp and SetProp both map the requested
 * property to a field name with AOLSystemHelper.GetFieldName for the JOURNALS table, then look
 * that field up on the runtime type. Both catch exceptions and report failure as a non-empty
 * message string with a Routine suffix; an empty string means success.
 */
using System;
using System.Data;
using System.Reflection;

namespace WelraRel
{
	public class Journals: System.IDisposable, IProjectDataRecord
	{
		
		/// <summary>
		/// Each wrapper is built with its table and column names; SetProp writes into the existing
		/// wrapper's TheValue rather than replacing the instance.
		/// </summary>
		public AOLFieldValue Case1 = new AOLFieldValue("JOURNALS", "CASE1");
		
		public AOLFieldValue Case2 = new AOLFieldValue("JOURNALS", "CASE2");
		
		public AOLFieldValue FullCase = new AOLFieldValue("JOURNALS", "FULLCASE");

		public string Name;
		
		public short ID;
		
		public int MIDB;

		/// <summary>
		/// JournalsGroup keys its dictionary by the text of the AutoID column and GetAutoIDList
		/// returns these values.
		/// </summary>
		public int AutoID;
				
		/// <summary>
		/// Runs Dispose(true) and suppresses finalization; an exception from those calls is caught
		/// here and does not reach the caller.
		/// </summary>
		public void Dispose()
		{
            string functionReturnValue = "";
			
			try 
			{
				Dispose(true);
				System.GC.SuppressFinalize(this);	
			}
			catch(Exception e) 
			{ 
                functionReturnValue = e.Message + "\r\n" + e.StackTrace;
			}
			
			if (functionReturnValue.Length > 0) 
			{
                functionReturnValue = functionReturnValue + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}
			
		}
		
		private bool m_Disposed;

        /// <summary>
        /// m_Disposed makes repeat calls, including the finalizer's Dispose(false), return at once;
        /// setting the flag is the only effect.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
                return;
            
            m_Disposed = true;
        }
		
		/// <summary>
		/// Runs only when Dispose() was not called, because Dispose() suppresses finalization.
		/// </summary>
		~Journals()
		{
			Dispose(false);
		}

		/// <summary>
		/// Returns the raw field value in xObj: for Case1, Case2 and FullCase that is the
		/// AOLFieldValue object itself, not its TheValue, whereas SetProp writes into TheValue.
		/// </summary>
		public string GetProp(string sPropertyName, out object xObj)
		{
            string functionReturnValue = "";

            string sFieldName;
			
			FieldInfo xFI = null;
			
			// xObj stays null on every failure path, since it is assigned only after the field is
			// found.
			xObj = null;
			
			try 
			{
				// A non-empty result from GetFieldName is treated as the error and jumps straight
				// to the Routine suffix.
				functionReturnValue = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
				if (functionReturnValue.Length > 0)
				{
					goto ExitHandler;
				}
				
				// GetField(string) matches case-sensitively, so sFieldName must match the declared
				// field name exactly.
				// The MID column is held in the member MIDB.
				if (sFieldName.Equals("MID", StringComparison.InvariantCultureIgnoreCase)) sFieldName = "MIDB";
				xFI = this.GetType().GetField(sFieldName);
				
				if (xFI == null) 
				{
					// The message names the requested property, not the mapped field name.
					functionReturnValue = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
					goto ExitHandler;
				}
				
				xObj = xFI.GetValue(this);
			}
			catch(Exception e) 
			{ 
                functionReturnValue = e.Message + "\r\n" + e.StackTrace;
			}
			
			ExitHandler: ;
			
			if (functionReturnValue.Length > 0) 
			{
                functionReturnValue = functionReturnValue + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}
			
			return functionReturnValue;
		}
		
		/// <summary>
		/// An AOLFieldValue field keeps its wrapper and only TheValue is replaced; any other field
		/// is overwritten with FieldInfo.SetValue, which throws if xObj's type does not fit (for
		/// example a boxed long into the short ID), and that exception comes back as the message.
		/// </summary>
		public string SetProp(string sPropertyName, object xObj)
		{
            string functionReturnValue = "";
			
            string sFieldName;
			
			FieldInfo xFI = null;
			
			try 
			{
				functionReturnValue = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
				if (functionReturnValue.Length > 0)
				{
					goto ExitHandler;
				}
				
				// The MID column is held in the member MIDB.
				if (sFieldName.Equals("MID", StringComparison.InvariantCultureIgnoreCase)) sFieldName = "MIDB";
				xFI = this.GetType().GetField(sFieldName);
				
				if (xFI == null) 
				{
					functionReturnValue = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
					goto ExitHandler;
				}
				
				AOLFieldValue afv = xFI.GetValue(this) as AOLFieldValue;
				if (afv != null)
				{
					afv.TheValue = xObj;
				}
				else
				{
					xFI.SetValue(this, xObj);
				}

			}
			catch(Exception e) 
			{ 
                functionReturnValue = e.Message + "\r\n" + e.StackTrace;
			}
			
			ExitHandler: ;
			
			if (functionReturnValue.Length > 0) 
			{
                functionReturnValue = functionReturnValue + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}
			
			return functionReturnValue;
		}
		
		/// <summary>
		/// Passed to AOLSystemHelper.GetFieldName by GetProp and SetProp to select the JOURNALS
		/// mapping.
		/// </summary>
		private const string m_TableNameU = "JOURNALS";
		
		public Journals()
		{
			// Constructor
		}
		
	}
	
}
