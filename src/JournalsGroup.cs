/*
 * Caches JOURNALS rows as Journals objects in dicJournals, keyed by the AutoID column's text, and
 * forwards keyed property reads and writes to them. SetJournals clears the cache and reloads it
 * from a DataTable on every call; the keyed accessors and GetAutoIDList see only what that load
 * left in the dictionary. The string-returning methods give an empty string on success and a
 * message with a Routine suffix on failure, while ClearDictionary, and so ClearCache, throw
 * instead.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Reflection;

namespace WelraRel
{
	public class JournalsGroup : IProjectDataRecordGroup, System.IDisposable
	{
		
		/// <summary>
		/// Keys are AutoID as text (for example "42"); GetProjectDataRecord, GetProp and SetProp
		/// all look up by that exact string.
		/// </summary>
		public Dictionary<string, Journals> dicJournals;
		
		/// <summary>
		/// Each row's object is added to the dictionary before its fields are filled, so a failing
		/// parse or cast leaves that partly filled entry cached, skips the remaining rows and
		/// returns the error text; a duplicate AutoID makes Add throw the same way.
		/// </summary>
		public string SetJournals(DataTable rs)
		{
            string functionReturnValue = "";
			
			try 
            { 
				// Clearing first makes each call a full reload instead of a merge.
				ClearDictionary();
				foreach (DataRow r in rs.Rows)
				{
                    string strValue = r["AutoID"].ToString();
					Journals x = new Journals();
					dicJournals.Add(strValue, x);

                    if (r["Name"] == null)
                        x.Name = "";
                    else
                        x.Name = r["Name"].ToString();

                    // Int16.Parse throws OverflowException for an ID outside -32768..32767, which
                    // ends the load.
                    x.ID = Int16.Parse(r["ID"].ToString());
					x.MIDB = Int32.Parse(r["MID"].ToString());
					x.Case1.TheValue = r["Case1"];
					// The UserEntered columns are unboxed straight to bool, so DBNull or a
					// non-bool value there throws InvalidCastException.
					x.Case1.IsUserEntered = (bool)r["Case1UserEntered"];
					x.Case2.TheValue = r["Case2"];
					x.Case2.IsUserEntered = (bool)r["Case2UserEntered"];
					x.FullCase.TheValue = r["FullCase"];
					// AutoID is parsed from the same column as the key, so for an integer column
					// the key equals AutoID.ToString().
					x.FullCase.IsUserEntered = (bool)r["FullCaseUserEntered"];x.AutoID = Int32.Parse(r["AutoID"].ToString());
				}
			}
			catch(Exception e) 
			{ 
                functionReturnValue = e.Message + "\r\n" + e.StackTrace;
			}
			
			if (functionReturnValue.Length > 0) 
			{
                functionReturnValue = functionReturnValue + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}
			
			return functionReturnValue;
		}
		
		
		public JournalsGroup()
		{
			dicJournals = new Dictionary<string, Journals>();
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

            // Only an explicit Dispose clears the dictionary; the finalizer path leaves managed
            // objects alone.
            if (bIsdisposing)
            {
                dicJournals.Clear();
            }
            m_Disposed = true;
        }
		
		~JournalsGroup()
		{
			Dispose(false);
		}

		
		
		/// <summary>
		/// Throws on failure instead of returning a message, so SetJournals' catch turns it into
		/// its return string while ClearCache passes it on.
		/// </summary>
		public void ClearDictionary()
		{
            string functionReturnValue = "";
			
			try 
			{
				dicJournals.Clear();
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
		
		public void ClearCache()
		{
			ClearDictionary();
		}
		
		
		/// <summary>
		/// Hands out the cached Journals itself as IProjectDataRecord; an unknown key gives a
		/// KeyNotRecognized message and leaves xPDR null.
		/// </summary>
		public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
		{
            string functionReturnValue = "";
			
			xPDR = null;
			
			try 
			{
				if (!dicJournals.ContainsKey(sKey))
				{
                    functionReturnValue = string.Format(AOLLocalization.Properties.Resources.KeyNotRecognized, sKey);
					goto ExitHandler;
				}
				
				xPDR = dicJournals[sKey];
				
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
		/// Two-stage lookup: the record by AutoID key, then the field through Journals.GetProp. The
		/// inner message already ends with its own Routine suffix, so a field failure returned here
		/// carries two suffixes, Journals' first and this group's second.
		/// </summary>
		public string GetProp(string sAutoID, string sPropertyName, out object xObj)
		{
            string functionReturnValue = "";
			
			xObj = null;
			
			try 
			{
				if (!dicJournals.ContainsKey(sAutoID)) 
				{
                    functionReturnValue = string.Format(AOLLocalization.Properties.Resources.NameNotRecognized, sAutoID);
					goto ExitHandler;
				}
				functionReturnValue = dicJournals[sAutoID].GetProp(sPropertyName, out xObj);
				if (functionReturnValue.Length > 0)
				{
                    goto ExitHandler;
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
		/// Same path as GetProp but writes through Journals.SetProp; an unknown AutoID reports
		/// NameNotRecognized, not KeyNotRecognized.
		/// </summary>
		public string SetProp(string sAutoID, string sPropertyName, object xObj)
		{
            string functionReturnValue = "";
			
			try 
			{
				if (!dicJournals.ContainsKey(sAutoID)) 
				{
                    functionReturnValue = string.Format(AOLLocalization.Properties.Resources.NameNotRecognized, sAutoID);
					goto ExitHandler;
				}
				functionReturnValue = dicJournals[sAutoID].SetProp(sPropertyName, xObj);
				if (functionReturnValue.Length > 0)
				{
					goto ExitHandler;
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
		/// Collects the AutoIDs of records whose MIDB equals iMID, orders them by each record's ID
		/// through AOLSort.SortStringListByIntList, and joins them with
		/// AOLConstants.StringSemicolon; sAutoIDs stays empty on failure.
		/// </summary>
		public string GetAutoIDList(int iMID, out string sAutoIDs)
		{
            string functionReturnValue = "";
			
			List<string> lstAutoID = null;
			
			sAutoIDs = "";
			
			try 
			{
				lstAutoID = new List<string>();
				List<Int16> lstID = new List<Int16>();
				
				foreach (Journals x in dicJournals.Values)
				{
                
                    // Both lists are appended together, so index i pairs an AutoID with its ID for
                    // the sort.
                    if (x.MIDB == iMID)
                    {
                        lstAutoID.Add(x.AutoID.ToString());
                        lstID.Add(x.ID);
                    }
                }
				
				functionReturnValue = AOLSort.SortStringListByIntList(lstID, ref lstAutoID);
				if (functionReturnValue != "")
				{
					goto ExitHandler;
				}
				
				sAutoIDs = string.Join(AOLConstants.StringSemicolon, lstAutoID);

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

	}
	
}
