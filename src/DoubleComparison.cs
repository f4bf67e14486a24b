/*
 * Tests a nullable double against a nullable constant with the inherited operator. Equality and
 * ordered operators use C# lifted nullable semantics. The text operators compare the values'
 * default string forms, with a missing value and an empty constant handled explicitly. The result
 * goes to the out flag and any failure comes back as the returned message.
 */
using System;
using System.Reflection;
using AOLLocalization.Properties;

namespace WelraRel
{
	public class DoubleComparison : Comparison
	{
		/// <summary>
		/// Null means no constant; see how the lifted comparisons in ContainsDouble treat it.
		/// </summary>
		private Double? m_DoubleConstant;

		#region .. Properties ..
		
		public Double? DoubleConstant
		{
			get
			{
				return m_DoubleConstant;
			}
			set
			{
				m_DoubleConstant = value;
			}
		}
		#endregion

		#region .. Constructors ..

		public DoubleComparison() :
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

		/// <summary>
		/// Nothing to reset: the nullable constant already starts as null.
		/// </summary>
		private String Initialize()
		{
			String sErr = "";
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
			String sDInput = "";
			String sDConst = "";

			bOut = false;

			try
			{
				if (dInput!=null)
				{
					// ToString follows the current culture, so the text operators may see "12.5"
					// or "12,5".
					sDInput = dInput.ToString();
				}
				if (m_DoubleConstant != null)
				{
					sDConst = m_DoubleConstant.ToString();
				}

				switch (CompOperator)
				{
					case ComparisonOperatorTypeEnum.DoesNotEqual:
						// Lifted operators: != is true when exactly one side is null and == is
						// true when both are null. The ordered comparisons below are false
						// whenever either side is null, e.g. null > 5 is false.
						bOut = dInput != m_DoubleConstant;
						break;
					case ComparisonOperatorTypeEnum.Equals:
						bOut = dInput == m_DoubleConstant;
						break;
					case ComparisonOperatorTypeEnum.GreaterThan:
						bOut = dInput > m_DoubleConstant;
						break;
					case ComparisonOperatorTypeEnum.GreaterThanOrEqualTo:
						bOut = dInput >= m_DoubleConstant;
						break;
					case ComparisonOperatorTypeEnum.LessThan:
						bOut = dInput < m_DoubleConstant;
						break;
					case ComparisonOperatorTypeEnum.LessThanOrEqualTo:
						bOut = dInput <= m_DoubleConstant;
						break;
					case ComparisonOperatorTypeEnum.BeginsWith:
						// With no constant, BeginsWith, EndsWith and Contains match only a missing
						// input, and their negations match any present input.
						if (string.IsNullOrEmpty(sDConst))
						{
							bOut = string.IsNullOrEmpty(sDInput);
							break;
						}
						// Works on text, not magnitude: constant 12 matches input 125 because
						// "125" starts with "12".
						bOut = sDInput.StartsWith(sDConst);
						break;
					case ComparisonOperatorTypeEnum.DoesNotBeginsWith:
						if (string.IsNullOrEmpty(sDConst))
						{
							bOut = !string.IsNullOrEmpty(sDInput);
							break;
						}
						bOut = !sDInput.StartsWith(sDConst);
						break;
					case ComparisonOperatorTypeEnum.EndsWith:
						if (string.IsNullOrEmpty(sDConst))
						{
							bOut = string.IsNullOrEmpty(sDInput);
							break;
						}
						bOut = sDInput.EndsWith(sDConst);
						break;
					case ComparisonOperatorTypeEnum.DoesNotEndWith:
						if (string.IsNullOrEmpty(sDConst))
						{
							bOut = !string.IsNullOrEmpty(sDInput);
							break;
						}
						bOut = !sDInput.EndsWith(sDConst);
						break;
					case ComparisonOperatorTypeEnum.Contains:
						if (string.IsNullOrEmpty(sDConst))
						{
							bOut = string.IsNullOrEmpty(sDInput);
							break;
						}
						bOut = sDInput.Contains(sDConst);
						break;
					case ComparisonOperatorTypeEnum.DoesNotContain:
						if (string.IsNullOrEmpty(sDConst))
						{
							bOut = !string.IsNullOrEmpty(sDInput);
							break;
						}
						bOut = !sDInput.Contains(sDConst);
						break;
					default:
						sErr = string.Format(Resources.UnexpectedComparisonOperatorEncountered, CompOperator.ToString());
						break;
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
