/*
 * Combines one or two double comparisons into one result. The first comparison is required, and a
 * null first comparison surfaces as a returned error. With no second comparison, the first result
 * stands alone. Otherwise IsOr picks OR or AND, and the second comparison runs only when the first
 * does not decide. An error from either comparison is returned with the out flag left false.
 */
using System;
using System.Reflection;

namespace WelraRel
{
	public class DoubleComparisonPair : ComparisonPair
	{
		DoubleComparison m_FirstDoubleComparison;
		DoubleComparison m_SecondDoubleComparison;

		#region .. Properties ..
		public DoubleComparison FirstDoubleComparison
		{
			get
			{
				return m_FirstDoubleComparison;
			}
			set
			{
				m_FirstDoubleComparison = value;
			}
		}

		public DoubleComparison SecondDoubleComparison
		{
			get
			{
				return m_SecondDoubleComparison;
			}
			set
			{
				m_SecondDoubleComparison = value;
			}
		}
		#endregion

		#region .. Constructors ..

		public DoubleComparisonPair() :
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
				m_FirstDoubleComparison = null;
				m_SecondDoubleComparison = null;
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
		public String ContainsDouble(Double? dInput, out Boolean bOut)
		{
			String sErr = "";

			bOut = false;

			try
			{
				Boolean bIsOr = IsOr;
				Boolean bMet1;
				sErr = m_FirstDoubleComparison.ContainsDouble(dInput, out bMet1);
				if (sErr == "")
				{
					if (m_SecondDoubleComparison == null)
					{
						bOut = bMet1;
						return sErr;
					}
					// Short-circuit: under OR a met first comparison gives true, and under AND an
					// unmet one gives false, without running the second; e.g. AND with the first
					// false returns false at once.
					if (bMet1)
					{
						if (bIsOr)
						{
							bOut = true;
							return sErr;
						}
					}
					else
					{
						if (!bIsOr)
						{
							bOut = false;
							return sErr;
						}
					}
					Boolean bMet2;
					sErr = m_SecondDoubleComparison.ContainsDouble(dInput, out bMet2);
					if (sErr == "")
					{
						if (bIsOr)
						{
							// Reached only when the first comparison did not decide, so in both
							// branches the result equals bMet2.
							bOut = bMet1 | bMet2;
						}
						else
						{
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
