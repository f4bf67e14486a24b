using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;

namespace WelraRel
{
	/// <summary>
	/// Loads condition rows into dicGridCondDisp keyed by the CondID text and hands out their ids
	/// in numeric order. Errors come back as text; only ClearDictionary throws.
	/// </summary>
	public class GridCondDispGroup : IDisposable
	{
		public Dictionary<string, GridCondDisp> dicGridCondDisp;
		private bool m_RTInfoInitialized;
		private bool m_Disposed;

		public string SetGridCondDisp(System.Data.DataTable rs)
		{
			string sErrorText = "";
			try
			{
				// After one complete load, every later call until ClearCache returns an empty
				// string without reading rs, even if rs holds different rows.
				if (m_RTInfoInitialized)
					return sErrorText;

				// A failed load leaves the flag unset, so the next call first drops the entries
				// that failed load left behind.
				ClearDictionary();
				string sRefID;
				foreach (DataRow row in rs.Rows)
				{
					sRefID = row["CondID"].ToString();
					GridCondDisp GridCondDisp = new GridCondDisp();
					// The entry is added before its fields are set. A duplicate CondID makes Add
					// throw, and a later parse failure leaves a half-filled entry until the next
					// load.
					dicGridCondDisp.Add(sRefID, GridCondDisp);
					GridCondDisp.GridID = int.Parse(row["GridID"].ToString());
					// An empty cell holds DBNull, whose ToString is an empty string, so
					// DisplayState is empty either way.
					if (row["DisplayState"] == null)
						GridCondDisp.DisplayState = "";
					else
						GridCondDisp.DisplayState = row["DisplayState"].ToString();
					// The cast needs the column typed as Int32 in the table; a long or decimal
					// column throws InvalidCastException, returned as error text. DBNull gives 0.
					if (row["TID"] == null || row["TID"] is DBNull)
						GridCondDisp.TID = 0;
					else
						GridCondDisp.TID = (int)row["TID"];
					if (row["MID"] == null || row["MID"] is DBNull)
						GridCondDisp.MIDB = 0;
					else
						GridCondDisp.MIDB = (int)row["MID"];
					if (row["Operator"] == null)
						GridCondDisp.Operator = "";
					else
						GridCondDisp.Operator = row["Operator"].ToString();
					if (row["CompareValue"] == null)
						GridCondDisp.CompareValue = "";
					else
						GridCondDisp.CompareValue = row["CompareValue"].ToString();
					// CondID is parsed from the key text, so a key "007" is stored under "007"
					// while CondID becomes 7.
					GridCondDisp.CondID = int.Parse(row["CondID"].ToString());
				}
				m_RTInfoInitialized = true;
			}
			catch (Exception ex)
			{
				sErrorText = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (sErrorText.Length > 0)
			{
				sErrorText += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sErrorText;
		}

		public GridCondDispGroup()
		{
			m_RTInfoInitialized = false;
			dicGridCondDisp = new Dictionary<string, GridCondDisp>();
		}
		public void Dispose()
		{
			string sErrorText = "";
			try
			{
				Dispose(true);
				//   Setup GC to not automatically call "Finalize" because this class' "Dispose" method handles 
				//   un-initializing processes and Finalize will do nothing at this point except retain system resources if not handled here
				GC.SuppressFinalize(this);
			}
			catch (Exception ex)
			{
				sErrorText = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (sErrorText.Length > 0)
			{
				sErrorText += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
		}

		protected virtual void Dispose(bool bIsdisposing)
		{
			//Dispose only if client code has called explicitly (disposing = true), 'disposing'=false if it is called by the finalizer
			if (m_Disposed)
			{
				//   Have we already done this?
				return;
			}

			// Only an explicit Dispose clears the dictionary; the finalizer path leaves it alone
			// because it may already be finalized. Clearing drops entries without disposing them.
			if (bIsdisposing == true)
			{
				//   LOOK AT DESTRUCTOR "FINALIZE" BELOW TO SEE WHAT PROCESSES MUST BE CALLED FROM THERE.
				//   Objects responsible for function "unmanaged code" because they have finite lives
				//   must be handled in the Finalize method.
				//   
				//   THIS METHOD "DISPOSE" Handles function that only need to be called when program code explicitly calls this disposal method,
				//   e.g., the programmer might call this if the object is no longer needed.
				dicGridCondDisp.Clear();
			}
			m_Disposed = true;
		}

		~GridCondDispGroup()
		{
			//   Do not change the code in this subroutine!   
			//   This sets up calling the Dispose routine automatically.
			Dispose(false);
		}

		public string SetGridCondDisp()
		{
			string sErrorText = "";
			if (sErrorText.Length > 0)
			{
				sErrorText += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sErrorText;
		}



		public void ClearDictionary()
		{
			string sErrorText = "";
			try
			{
				dicGridCondDisp.Clear();
			}
			catch (Exception ex)
			{
				sErrorText = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (sErrorText.Length > 0)
			{
				sErrorText += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				// Inside SetGridCondDisp this throw is caught and returned as error text.
				throw (new Exception(sErrorText));
			}
		}

		public void ClearCache()
		{
			ClearDictionary();
			m_RTInfoInitialized = false;
		}

		/// <summary>
		/// CondIDs are sorted as numbers, so 10, 9, 100 give "9", "10", "100". They come from the
		/// parsed int, not the key text. The list is empty, never null, when nothing is loaded.
		/// </summary>
		public string GetOrderedIDs(out List<string> lstOrderedID)
		{
			string sErrorText = "";
			List<int> List = null;
			lstOrderedID = null;
			try
			{
				lstOrderedID = new List<string>();
				if (dicGridCondDisp.Count > 0)
				{
					List = new List<int>();
					foreach (GridCondDisp oGridCondDisp in dicGridCondDisp.Values)
					{
						List.Add(oGridCondDisp.CondID);
					}
					List.Sort();
					for (int j = 0; j < List.Count; j++)
					{
						lstOrderedID.Add(List[j].ToString());
					}
				}
			}
			catch (Exception ex)
			{
				sErrorText = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (List != null)
			{
				List.Clear();
				List = null;
			}
			if (sErrorText.Length > 0)
			{
				sErrorText += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sErrorText;
		}

	}

	public class GridCondDisp : IDisposable
	{

		public int GridID;
		public string DisplayState;
		public int TID;
		public int MIDB;
		public string Operator;
		public string CompareValue;
		/// <summary>
		///  Refer to GridCondDisp.CondID field
		/// </summary>
		public int CondID;

		private static string m_TableNameU = "GRIDCONDDISP";
		private bool m_Disposed;

		public void Dispose()
		{
			string sErrorText = "";
			try
			{
				Dispose(true);
				//   Setup GC to not automatically call "Finalize" because this class' "Dispose" method handles 
				//   un-initializing processes and Finalize will do nothing at this point except retain system resources if not handled here
				GC.SuppressFinalize(this);
			}
			catch (Exception ex)
			{
				sErrorText = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (sErrorText.Length > 0)
			{
				sErrorText += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
		}

		protected virtual void Dispose(bool bIsdisposing)
		{
			//Dispose only if client code has called explicitly (disposing = true), 'disposing'=false if it is called by the finalizer

			if (m_Disposed)
			{
				//   Have we already done this?
				return;
			}

			//   LOOK AT DESTRUCTOR "FINALIZE" BELOW TO SEE WHAT PROCESSES MUST BE CALLED FROM THERE.
			//   Objects responsible for function "unmanaged code" because they have finite lives
			//   must be handled in the Finalize method.
			//   
			//   THIS METHOD "DISPOSE" Handles function that only need to be called when program code explicitly calls this disposal method,
			//   e.g., the programmer might call this if the object is no longer needed.

			m_Disposed = true;
		}

		~GridCondDisp()
		{
			//   Do not change the code in this subroutine!   
			//   This sets up calling the Dispose routine automatically.
			Dispose(false);
		}

	}
}
