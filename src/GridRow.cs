using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;

namespace WelraRel
{
	/// <summary>
	/// Loads row settings into dicGridRow keyed by the RowID text. Errors come back as text; only
	/// ClearDictionary throws.
	/// </summary>
	public class GridRowGroup : IDisposable
	{
		public Dictionary<string, GridRow> dicGridRow;
		private bool m_RTInfoInitialized;
		private bool m_Disposed;

		public string SetGridRow(System.Data.DataTable rs)
		{
			string sErrorText = "";
			try
			{
				// After one complete load, later calls return an empty string without reading rs.
				// A failed load leaves the flag unset, so the next call clears and reloads.
				if (m_RTInfoInitialized)
					return sErrorText;

				ClearDictionary();
				string sRefID;
				foreach (DataRow row in rs.Rows)
				{
					sRefID = row["RowID"].ToString();
					GridRow GridRow = new GridRow();
					// The entry is added before parsing. A duplicate RowID makes Add throw, and a
					// later parse failure leaves a partly filled entry until the next load.
					dicGridRow.Add(sRefID, GridRow);
					GridRow.GridID = int.Parse(row["GridID"].ToString());
					// Here TID goes through int.Parse, so an empty cell throws FormatException
					// instead of becoming 0 as in the condition tables.
					GridRow.TID = int.Parse(row["TID"].ToString());
					// An empty cell holds DBNull, whose ToString is an empty string, so RowTitle
					// is empty either way.
					if (row["RowTitle"] == null)
						GridRow.RowTitle = "";
					else
						GridRow.RowTitle = row["RowTitle"].ToString();
					GridRow.RowHeight = int.Parse(row["RowHeight"].ToString());
					GridRow.RowID = int.Parse(row["RowID"].ToString());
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

		public GridRowGroup()
		{
			m_RTInfoInitialized = false;
			dicGridRow = new Dictionary<string, GridRow>();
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

			// Only an explicit Dispose clears the dictionary; entries are dropped, not disposed.
			if (bIsdisposing == true)
			{
				//   LOOK AT DESTRUCTOR "FINALIZE" BELOW TO SEE WHAT PROCESSES MUST BE CALLED FROM THERE.
				//   Objects responsible for function "unmanaged code" because they have finite lives
				//   must be handled in the Finalize method.
				//   
				//   THIS METHOD "DISPOSE" Handles function that only need to be called when program code explicitly calls this disposal method,
				//   e.g., the programmer might call this if the object is no longer needed.
				dicGridRow.Clear();
			}
			m_Disposed = true;
		}

		~GridRowGroup()
		{
			//   Do not change the code in this subroutine!   
			//   This sets up calling the Dispose routine automatically.
			Dispose(false);
		}

		public void ClearDictionary()
		{
			string sErrorText = "";
			try
			{
				dicGridRow.Clear();
			}
			catch (Exception ex)
			{
				sErrorText = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (sErrorText.Length > 0)
			{
				sErrorText += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				// Inside SetGridRow this throw is caught and returned as error text.
				throw (new Exception(sErrorText));
			}
		}

		public void ClearCache()
		{
			m_RTInfoInitialized = false;
			ClearDictionary();
		}

		/// <summary>
		/// RowIDs are sorted as numbers, so 10, 9, 100 give "9", "10", "100". They come from the
		/// parsed int, so a key "007" is listed as "7". The list is empty, never null, when nothing
		/// is loaded.
		/// </summary>
		public string GetOrderedIDs(out List<string> lstOrderedID)
		{
			string sErrorText = "";
			List<int> List = null;
			lstOrderedID = null;
			try
			{
				lstOrderedID = new List<string>();
				if (dicGridRow.Count > 0)
				{
					List = new List<int>();
					foreach (GridRow oGridRow in dicGridRow.Values)
					{
						List.Add(oGridRow.RowID);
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

	public class GridRow : IDisposable
	{

		public int GridID;
		public int TID;
		public string RowTitle;
		public int RowHeight;
		public int RowID;

		private static string m_TableNameU = "GRIDROW";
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

		~GridRow()
		{
			//   Do not change the code in this subroutine!   
			//   This sets up calling the Dispose routine automatically.
			Dispose(false);
		}

	}
}
