using System;
using System.Reflection;

namespace WelraRel
{
	/// <summary>
	/// Holds one grid column's settings as public fields. It owns no resource, so disposing only
	/// sets a flag and repeated calls do nothing.
	/// </summary>
	public class GridColumn : IDisposable
	{
		public int GridID;
		public string FieldName;
		public string ColumnTitle;
		public string Format_Renamed;
		public int ColumnWidth;
		public int ColID;

		private static string m_TableNameU = "GRIDCOLUMN";
		private bool m_Disposed;

		/// <summary>
		/// Dispose(bool) here only sets a flag and cannot throw, so GC.SuppressFinalize is always
		/// reached.
		/// </summary>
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

		/// <summary>
		/// The finalizer passes false and only marks the object done.
		/// </summary>
		~GridColumn()
		{
			//   Do not change the code in this subroutine!   
			//   This sets up calling the Dispose routine automatically.
			Dispose(false);
		}


	}
}
