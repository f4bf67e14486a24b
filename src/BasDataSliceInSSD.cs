/*
 * Holds one slice's ID, start and end times and data option, with both times given to the
 * constructor as OLE Automation date numbers. If converting a time throws, the error message,
 * stack trace and routine name are joined and rethrown as an ArgumentException.
 */
using System;
using System.Reflection;

namespace WelraRel
{
	public class BasDataSliceInSSD
	{
		private int m_SliceID;
		public int SliceID
		{
			get { return this.m_SliceID; }
			set { this.m_SliceID = value; }
		}

		private DateTime m_StartTime;
		public DateTime StartTime
		{
			get { return this.m_StartTime; }
			set { this.m_StartTime = value; }
		}

		private DateTime m_EndTime;
		public DateTime EndTime
		{
			get { return this.m_EndTime; }
			set { this.m_EndTime = value; }
		}

		private int m_DataOption;
		public int DataOption
		{
			get { return this.m_DataOption; }
			set { this.m_DataOption = value; }
		}

		public BasDataSliceInSSD(int iSliceID, double dStartTime, double dEndTime, int iDataOption)
		{
			string GetMsg = "";
			try
			{
				m_SliceID = iSliceID;
				// For example, 0.5 becomes noon on 30 December 1899, and a value outside the range
				// FromOADate accepts throws.
				m_StartTime = DateTime.FromOADate(dStartTime);
				m_EndTime = DateTime.FromOADate(dEndTime);
				m_DataOption = iDataOption;
			}
			catch ( Exception fxEx )
			{
				GetMsg = fxEx.Message + "\r\n" + fxEx.StackTrace;
			}
			// The built error text is passed to the caller as an ArgumentException on a conversion failure.
			if (GetMsg != "")
			{
				GetMsg = GetMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
				throw new ArgumentException(GetMsg);
			}
		}
	}
}
