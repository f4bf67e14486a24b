/*
 * Base for the typed comparison pairs, holding only whether the pair's two comparisons combine
 * with OR; a new instance starts with false, which DoubleComparisonPair and DateTimeComparisonPair
 * treat as AND.
 */
using System;
using System.Reflection;

namespace WelraRel
{
	public class ComparisonPair
	{
		private Boolean m_IsOr;

		#region .. Properties ..
		public Boolean IsOr
		{
			get
			{
				return m_IsOr;
			}
			set
			{
				m_IsOr = value;
			}
		}
		#endregion

		#region .. Constructors ..

		public ComparisonPair()
		{
			String sErr = "";

			try
			{
				sErr = Initialize();
				if (sErr != "")
				{
				}
			}
			catch (Exception ex)
			{
				sErr = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (sErr != "")
			{
				sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
		}

		private String Initialize()
		{
			String sErr = "";
			try
			{
				// False means both comparisons of the pair must hold.
				m_IsOr = false;
			}
			catch (Exception ex)
			{
				sErr = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (sErr != "")
			{
				sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sErr;
		}
		#endregion
	}
}
