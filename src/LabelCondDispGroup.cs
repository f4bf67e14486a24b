/*
 * Caches LABELCONDDISP rows as LabelCondDisp objects keyed by CondID text and lists those keys in
 * numeric order. SetLabelCondDisp fills the cache once; m_RTInfoInitialized then turns later loads
 * into no-ops until ClearCache empties the dictionary and resets the flag. A failed load leaves
 * the flag false, so the next call clears and reads the table again.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Reflection;

namespace WelraRel
{
	public class LabelCondDispGroup : System.IDisposable
	{
		
		/// <summary>
		/// Set only after every row loads without error; after construction ClearCache is the only
		/// member that resets it.
		/// </summary>
		private bool m_RTInfoInitialized;
		
		public Dictionary<string, LabelCondDisp> dicLabelCondDisp;
		
		/// <summary>
		/// Loads only once. After a successful load, later calls return "" without reading rs, until
		/// ClearCache resets m_RTInfoInitialized.
		/// </summary>
		public string SetLabelCondDisp(DataTable rs)
		{
            string functionReturnValue = "";
			
			try 
			{
				if (m_RTInfoInitialized)
				{
					goto ExitHandler;
				}
				
				// Reached only while not initialized, so rows left by an earlier failed load are
				// dropped here.
				ClearDictionary();
				
				foreach (DataRow r in rs.Rows)
				{
                    string strValue = r["CondID"].ToString();
					LabelCondDisp x = new LabelCondDisp();
					// Add throws on a duplicate CondID, ending the load without setting
					// m_RTInfoInitialized.
					dicLabelCondDisp.Add(strValue, x);
					
					x.LabelID = Int32.Parse(r["LabelID"].ToString());

                    if (r["DisplayState"] == null)
                        x.DisplayState = "";
                    else
                        x.DisplayState = r["DisplayState"].ToString();

                    // TID and MID are unboxed straight to int, so a non-null value of another type
                    // (for example long or short) throws InvalidCastException, unlike LabelID and
                    // CondID, which go through Parse.
                    if (r["TID"] == null || r["TID"] == DBNull.Value)
                        x.TID = 0;
                    else
                        x.TID = (int)(r["TID"]);

                    if (r["MID"] == null || r["MID"] == DBNull.Value)
                        x.MIDB = 0;
                    else
                        x.MIDB = (int)(r["MID"]);

                    if (r["Operator"] == null)
                        x.Operator = "";
                    else
                        x.Operator = r["Operator"].ToString();

                    if (r["CompareValue"] == null)
                        x.CompareValue = "";
                    else
                        x.CompareValue = r["CompareValue"].ToString();
					x.CondID = Int32.Parse(r["CondID"].ToString());
				}
				
				m_RTInfoInitialized = true;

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

		
		public LabelCondDispGroup()
		{
			m_RTInfoInitialized = false;
			
			dicLabelCondDisp = new Dictionary<string, LabelCondDisp>();
		}
		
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

            if (bIsdisposing)
            {
                // Only an explicit Dispose clears the dictionary; the finalizer path skips it.
                dicLabelCondDisp.Clear();
            }
            m_Disposed = true;
        }
		
		~LabelCondDispGroup()
		{
			Dispose(false);
		}

		
		
		public void ClearDictionary()
		{
            string functionReturnValue = "";
			
			try 
			{
				dicLabelCondDisp.Clear();
			}
			catch(Exception e) 
			{ 
                functionReturnValue = e.Message + "\r\n" + e.StackTrace;
			}
			
			if (functionReturnValue.Length > 0) 
			{
                functionReturnValue = functionReturnValue + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
				throw new Exception(functionReturnValue);
			}
			
		}
		
		/// <summary>
		/// Clears before resetting the flag; if ClearDictionary throws, the flag stays true and
		/// loading stays disabled.
		/// </summary>
		public void ClearCache()
		{
			ClearDictionary();
			m_RTInfoInitialized = false;
		}
		
		/// <summary>
		/// Sorts CondIDs as integers before turning them into strings, so 2 comes before 10, where
		/// a string sort would give "10", "2". An empty cache returns "" with an empty list.
		/// </summary>
		public string GetOrderedIDs(out List<string> lstOrderedID)
		{
            string functionReturnValue = "";
			
            List<int> lstSortID = null;
			
			lstOrderedID = null;
			
			try 
			{
				lstOrderedID = new List<string>();
				
				if (dicLabelCondDisp.Count == 0)
				{
					goto ExitHandler;
				}
				
				lstSortID = new List<int>();
				
				foreach (LabelCondDisp x in dicLabelCondDisp.Values)
				{
					lstSortID.Add(x.CondID);
				}
				
				lstSortID.Sort();
				
				for (int i=0;i<lstSortID.Count;i++)
				{
					lstOrderedID.Add(lstSortID[i].ToString());
				}
			}
			catch(Exception e) 
			{ 
                functionReturnValue = e.Message + "\r\n" + e.StackTrace;
			}
			
			ExitHandler: ;
			
			// Runs on every exit path, including the early exit on an empty cache, where lstSortID
			// was never created.
			if (lstSortID != null) 
			{
				lstSortID.Clear();
				lstSortID = null;
			}
			
			if (functionReturnValue.Length > 0) 
			{
                functionReturnValue = functionReturnValue + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}
			
			return functionReturnValue;
		}
	}
	
}
