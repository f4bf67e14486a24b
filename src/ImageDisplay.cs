using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;

namespace WelraRel
{
	/// <summary>
	/// Loads image rows, picture included, into dicImageDisplay keyed by the ImageID text. Errors
	/// come back as text; only ClearDictionary throws.
	/// </summary>
	public class ImageDisplayGroup : IDisposable
	{
		public Dictionary<string, ImageDisplay> dicImageDisplay;
		private bool m_RTInfoInitialized;
		private bool m_Disposed;

		public string SetImageDisplay(System.Data.DataTable rs)
		{
			string sErrorText = "";
			ImageDisplay oImageDisplay;
			string sRefID;
			System.Drawing.Image oImage = null;
			try
			{
				// After one complete load, later calls return an empty string without reading rs.
				if (m_RTInfoInitialized)
					return sErrorText;

				ClearDictionary();
				foreach (DataRow row in rs.Rows)
				{
					sRefID = row["ImageID"].ToString();
					oImageDisplay = new ImageDisplay();
					// The entry is added before parsing. A duplicate ImageID makes Add throw, and
					// a later failure leaves the entry partly filled, with Picture null.
					dicImageDisplay.Add(sRefID, oImageDisplay);
					oImageDisplay.ImageID = int.Parse(row["ImageID"].ToString());
					oImageDisplay.FID = int.Parse(row["FID"].ToString());
					oImageDisplay.Left_Renamed = int.Parse(row["Left"].ToString());
					oImageDisplay.Top = int.Parse(row["Top"].ToString());
					oImageDisplay.Width = int.Parse(row["Width"].ToString());
					oImageDisplay.Height = int.Parse(row["Height"].ToString());
					// A non-empty result stops the loop at this row. Its entry stays without
					// Picture or Z_Order, and the text is returned with the routine name added.
					sErrorText = BinaryFieldUtils.FieldToPicture(row["Picture"], out oImage);
					if (sErrorText.Length > 0)
						break;
					oImageDisplay.Picture = oImage;
					// The entry now holds the image; the local is cleared so only the entry refers
					// to it.
					oImage = null;
					oImageDisplay.Z_Order = int.Parse(row["Z_Order"].ToString());
				}
				// A picture error leaves the flag unset, so the next call clears and reloads.
				if (sErrorText.Length == 0)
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

		public ImageDisplayGroup()
		{
			m_RTInfoInitialized = false;
			dicImageDisplay = new Dictionary<string, ImageDisplay>();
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

			// Only an explicit Dispose clears the dictionary. The images held by the entries are
			// dropped, not disposed, here.
			if (bIsdisposing == true)
			{
				//   LOOK AT DESTRUCTOR "FINALIZE" BELOW TO SEE WHAT PROCESSES MUST BE CALLED FROM THERE.
				//   Objects responsible for function "unmanaged code" because they have finite lives
				//   must be handled in the Finalize method.
				//   
				//   THIS METHOD "DISPOSE" Handles function that only need to be called when program code explicitly calls this disposal method,
				//   e.g., the programmer might call this if the object is no longer needed.
				dicImageDisplay.Clear();
			}
			m_Disposed = true;
		}

		~ImageDisplayGroup()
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
				dicImageDisplay.Clear();
			}
			catch (Exception ex)
			{
				sErrorText = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (sErrorText.Length > 0)
			{
				sErrorText += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				// Inside SetImageDisplay this throw is caught and returned as error text.
				throw (new Exception(sErrorText));
			}
		}

		public void ClearCache()
		{
			ClearDictionary();
			m_RTInfoInitialized = false;
		}

		/// <summary>
		/// ImageIDs are sorted as numbers, so 10, 9, 100 give "9", "10", "100". The list is empty,
		/// never null, when nothing is loaded.
		/// </summary>
		public string GetOrderedIDs(out List<string> lstOrderedID)
		{
			string sErrorText = "";
			List<int> List = null;
			lstOrderedID = null;
			try
			{
				lstOrderedID = new List<string>();
				if (dicImageDisplay.Count > 0)
				{
					List = new List<int>();
					foreach (ImageDisplay oImageDisplay in dicImageDisplay.Values)
					{
						List.Add(oImageDisplay.ImageID);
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
	/// One image's position, size, picture and Z order. Dispose only sets a flag and leaves Picture
	/// as it is.
	/// </summary>
	public class ImageDisplay : IDisposable
	{

		public int ImageID;
		public int FID;
		public int Left_Renamed;
		public int Top;
		public int Width;
		public int Height;
		public System.Drawing.Image Picture;
		public int Z_Order;

		private static string m_TableNameU = "IMAGEDISPLAY";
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

		~ImageDisplay()
		{
			//   Do not change the code in this subroutine!   
			//   This sets up calling the Dispose routine automatically.
			Dispose(false);
		}

	}
}
