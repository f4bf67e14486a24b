/*
 * Holds one LABELCONDDISP row as public fields filled by LabelCondDispGroup; disposal only sets a
 * flag.
 */
using System;
using System.Reflection;

namespace WelraRel
{
	public class LabelCondDisp: System.IDisposable
	{

		public int LabelID;
		
		public string DisplayState;
		
		public int TID;
		
		/// <summary>
		/// Filled from the MID column, and 0 when that column is DBNull.
		/// </summary>
		public int MIDB;
		
		public string Operator;
		
		public string CompareValue;

		/// <summary>
		/// LabelCondDispGroup keys its dictionary by this column's text and sorts on it in
		/// GetOrderedIDs.
		/// </summary>
		public int CondID;
		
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

        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
                return;
            
            m_Disposed = true;
        }
		
		~LabelCondDisp()
		{
			Dispose(false);
		}
		private const string m_TableNameU = "LABELCONDDISP";
		public LabelCondDisp()
		{
		}
	}
	
}
