using System;
using System.Reflection;

namespace WelraRel
{
	/// <summary>
	/// Runs the first date rule and, if set, the second one joined by IsOr. The first rule must be
	/// non-null.
	/// </summary>
	public class DateTimeComparisonPair : ComparisonPair
	{
		DateTimeComparison m_FirstDateTimeComparison;
		DateTimeComparison m_SecondDateTimeComparison;

		#region .. Properties ..
		public DateTimeComparison FirstDateTimeComparison
		{
			get
			{
				return m_FirstDateTimeComparison;
			}
			set
			{
				m_FirstDateTimeComparison = value;
			}
		}

		public DateTimeComparison SecondDateTimeComparison
		{
			get
			{
				return m_SecondDateTimeComparison;
			}
			set
			{
				m_SecondDateTimeComparison = value;
			}
		}
		#endregion

		#region .. Constructors ..

		public DateTimeComparisonPair() :
			base()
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
				m_FirstDateTimeComparison = null;
				m_SecondDateTimeComparison = null;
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

		#region .. Utilities ..
		public String ContainsDateTime(String sInput, out Boolean bOut)
		{
			String sErr = "";

			bOut = false;

			try
			{
				Boolean bIsOr = IsOr;
				Boolean bMet1;
				sErr = m_FirstDateTimeComparison.ContainsDateTime(sInput, out bMet1);
				if (sErr == "")
				{
					// If the user has not selected a second filter, we just use the first filter
					if (m_SecondDateTimeComparison == null)
					{
						bOut = bMet1;
						return sErr;
					}
					// Short-circuits when the first result already decides the answer: true under
					// OR, false under AND. The second rule is then never evaluated, so its parse
					// errors are not raised.
					if (bMet1)
					{
						if (bIsOr)
						{
							// Since it is an OR filter we do not have to examine the second comparison
							bOut = true;
							return sErr;
						}
					}
					else
					{
						if (!bIsOr)
						{
							// Since it is an AND filter we return at this point because it is known to have failed
							bOut = false;
							return sErr;
						}
					}
					// Now we have a second comparison to run
					Boolean bMet2;
					sErr = m_SecondDateTimeComparison.ContainsDateTime(sInput, out bMet2);
					if (sErr == "")
					{
						if (bIsOr)
						{
							bOut = bMet1 | bMet2;
						}
						else
						{
							// AND ith
							bOut = bMet1 & bMet2;
						}
					}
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
			return sErr;
		}
		#endregion
	}
}
