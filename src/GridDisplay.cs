using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;

namespace WelraRel
{
	/// <summary>
	/// Loads grid layout rows into dicGridDisplay keyed by the GridID text. Errors come back as
	/// text; only ClearDictionary throws.
	/// </summary>
	public class GridDisplayGroup : IDisposable
	{
		public Dictionary<string, GridDisplay> dicGridDisplay;
		private bool m_RTInfoInitialized;
		private bool m_Disposed;

		public string SetGridDisplay(System.Data.DataTable rs)
		{
			string sErrorText = "";
			try
			{
				// After one complete load, later calls return an empty string without reading rs
				// until the dictionary is cleared.
				// A failed load leaves the flag unset, so the next call clears and reloads.
				if (m_RTInfoInitialized)
					return sErrorText;

				ClearDictionary();
				string sRefID;
				foreach (DataRow row in rs.Rows)
				{
					sRefID = row["GridID"].ToString();
					GridDisplay GridDisplay = new GridDisplay();
					// The entry is added before its fields are parsed. A duplicate GridID makes
					// Add throw, and a failure on any later column leaves a partly filled entry
					// until the next load.
					dicGridDisplay.Add(sRefID, GridDisplay);
					GridDisplay.GridID = int.Parse(row["GridID"].ToString());
					// Each number goes through ToString and Parse. An empty cell gives an empty
					// string and throws FormatException, ending the load, so every numeric column
					// must hold a value.
					GridDisplay.FID = int.Parse(row["FID"].ToString());
					// bool.Parse accepts only "True" or "False" in any case. A flag stored as an
					// integer gives "1" and throws.
					GridDisplay.Locked = bool.Parse(row["Locked"].ToString());
					// The column is named "Left" while the field is Left_Renamed.
					GridDisplay.Left_Renamed = int.Parse(row["Left"].ToString());
					GridDisplay.Top = int.Parse(row["Top"].ToString());
					GridDisplay.Width = int.Parse(row["Width"].ToString());
					GridDisplay.Height = int.Parse(row["Height"].ToString());
					// short.Parse throws OverflowException outside -32768 to 32767, so a Rows
					// value of 40000 fails the load.
					GridDisplay.Columns = short.Parse(row["Columns"].ToString());
					GridDisplay.Rows = short.Parse(row["Rows"].ToString());
					// Colours are kept as the int values read, with no conversion here.
					GridDisplay.BackColor = int.Parse(row["BackColor"].ToString());
					GridDisplay.BackColorBkg = int.Parse(row["BackColorBkg"].ToString());
					GridDisplay.BackColorFixed = int.Parse(row["BackColorFixed"].ToString());
					GridDisplay.BackColorSel = int.Parse(row["BackColorSel"].ToString());
					GridDisplay.ForeColor = int.Parse(row["ForeColor"].ToString());
					GridDisplay.ForeColorFixed = int.Parse(row["ForeColorFixed"].ToString());
					GridDisplay.ForeColorSel = int.Parse(row["ForeColorSel"].ToString());
					GridDisplay.GridColor = int.Parse(row["GridColor"].ToString());
					GridDisplay.GridColorFixed = int.Parse(row["GridColorFixed"].ToString());
					GridDisplay.GridLines = int.Parse(row["GridLines"].ToString());
					GridDisplay.TextStyle = int.Parse(row["TextStyle"].ToString());
					GridDisplay.TitleGridLines = int.Parse(row["TitleGridLines"].ToString());
					GridDisplay.TitleTextStyle = int.Parse(row["TitleTextStyle"].ToString());
					// An empty cell holds DBNull, whose ToString is an empty string, so the font
					// name is empty either way.
					if (row["ColTitleFontName"] == null)
						GridDisplay.ColTitleFontName = "";
					else
						GridDisplay.ColTitleFontName = row["ColTitleFontName"].ToString();
					GridDisplay.ColTitleFontSize = short.Parse(row["ColTitleFontSize"].ToString());
					GridDisplay.ColTitleFontBold = bool.Parse(row["ColTitleFontBold"].ToString());
					GridDisplay.ColTitleFontItalic = bool.Parse(row["ColTitleFontItalic"].ToString());
					if (row["RowTitleFontName"] == null)
						GridDisplay.RowTitleFontName = "";
					else
						GridDisplay.RowTitleFontName = row["RowTitleFontName"].ToString();
					GridDisplay.RowTitleFontSize = short.Parse(row["RowTitleFontSize"].ToString());
					GridDisplay.RowTitleFontBold = bool.Parse(row["RowTitleFontBold"].ToString());
					GridDisplay.RowTitleFontItalic = bool.Parse(row["RowTitleFontItalic"].ToString());
					if (row["FieldDataFontName"] == null)
						GridDisplay.FieldDataFontName = "";
					else
						GridDisplay.FieldDataFontName = row["FieldDataFontName"].ToString();
					GridDisplay.FieldDataFontSize = short.Parse(row["FieldDataFontSize"].ToString());
					GridDisplay.FieldDataFontBold = bool.Parse(row["FieldDataFontBold"].ToString());
					GridDisplay.FieldDataFontItalic = bool.Parse(row["FieldDataFontItalic"].ToString());
					GridDisplay.ColTitleAlign = int.Parse(row["ColTitleAlign"].ToString());
					GridDisplay.RowTitleAlign = int.Parse(row["RowTitleAlign"].ToString());
					GridDisplay.FieldDataAlign = int.Parse(row["FieldDataAlign"].ToString());
					GridDisplay.Z_Order = int.Parse(row["Z_Order"].ToString());
					GridDisplay.Freeze = bool.Parse(row["Freeze"].ToString());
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

		public GridDisplayGroup()
		{
			m_RTInfoInitialized = false;
			dicGridDisplay = new Dictionary<string, GridDisplay>();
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
			// because it may already be finalized. Entries are dropped, not disposed.
			if (bIsdisposing == true)
			{
				//   LOOK AT DESTRUCTOR "FINALIZE" BELOW TO SEE WHAT PROCESSES MUST BE CALLED FROM THERE.
				//   Objects responsible for function "unmanaged code" because they have finite lives
				//   must be handled in the Finalize method.
				//   
				//   THIS METHOD "DISPOSE" Handles function that only need to be called when program code explicitly calls this disposal method,
				//   e.g., the programmer might call this if the object is no longer needed.
				dicGridDisplay.Clear();
			}
			m_Disposed = true;
		}

		~GridDisplayGroup()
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
				dicGridDisplay.Clear();
				m_RTInfoInitialized = false;
			}
			catch (Exception ex)
			{
				sErrorText = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (sErrorText.Length > 0)
			{
				sErrorText += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				// Inside SetGridDisplay this throw is caught and returned as error text.
				throw (new Exception(sErrorText));
			}
		}

		public void ClearCache()
		{
			ClearDictionary();
		}

		/// <summary>
		/// GridIDs are sorted as numbers, so 10, 9, 100 give "9", "10", "100". They are rebuilt
		/// from the parsed int, so a key "007" is listed as "7". The list is empty, never null,
		/// when nothing is loaded.
		/// </summary>
		public string GetOrderedIDs(out List<string> lstOrderedID)
		{
			string sErrorText = "";
			List<int> List = null;
			lstOrderedID = null;
			try
			{
				lstOrderedID = new List<string>();
				if (dicGridDisplay.Count > 0)
				{
					List = new List<int>();
					foreach (GridDisplay oGridDisplay in dicGridDisplay.Values)
					{
						List.Add(oGridDisplay.GridID);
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

	/// <summary>
	/// One grid's position, size, colours, fonts and alignment as read by GridDisplayGroup. It
	/// holds no resource, so disposing only sets a flag.
	/// </summary>
	public class GridDisplay : IDisposable
	{

		public int GridID;
		public int FID;
		public bool Locked;
		public int Left_Renamed;
		public int Top;
		public int Width;
		public int Height;
		public short Columns;
		public short Rows;
		public int BackColor;
		public int BackColorBkg;
		public int BackColorFixed;
		public int BackColorSel;
		public int ForeColor;
		public int ForeColorFixed;
		public int ForeColorSel;
		public int GridColor;
		public int GridColorFixed;
		public int GridLines;
		public int TextStyle;
		public int TitleGridLines;
		public int TitleTextStyle;
		public string ColTitleFontName;
		public short ColTitleFontSize;
		public bool ColTitleFontBold;
		public bool ColTitleFontItalic;
		public string RowTitleFontName;
		public short RowTitleFontSize;
		public bool RowTitleFontBold;
		public bool RowTitleFontItalic;
		public string FieldDataFontName;
		public short FieldDataFontSize;
		public bool FieldDataFontBold;
		public bool FieldDataFontItalic;
		public int ColTitleAlign;
		public int RowTitleAlign;
		public int FieldDataAlign;
		public int Z_Order;
		public bool Freeze;

		private static string m_TableNameU = "GRIDDISPLAY";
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

		~GridDisplay()
		{
			//   Do not change the code in this subroutine!   
			//   This sets up calling the Dispose routine automatically.
			Dispose(false);
		}


	}
}
