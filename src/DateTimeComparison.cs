/*
 * Tests one date-time cell string against a constant with the operator inherited from Comparison.
 * The input must parse as a DateTime for every operator, or a localized error is returned. Ordered
 * operators compare the parsed value with DateTimeConstant, while DoesNotEqual and the text
 * operators work on the raw input and DateTimeConstantString. The two constant forms are
 * independent properties that nothing here keeps in step; results come back through the out flag,
 * errors as the return string.
 */
using System;
using System.Reflection;
using AOLLocalization.Properties;

namespace WelraRel
{
	public class DateTimeComparison : Comparison
	{
		private DateTime m_DateTimeConstant;
		private String m_DateTimeConstantString;

		#region .. Properties ..

		public DateTime DateTimeConstant
		{
			get
			{
				return m_DateTimeConstant;
			}
			set
			{
				m_DateTimeConstant = value;
			}
		}

		public String DateTimeConstantString
		{
			get
			{
				return m_DateTimeConstantString;
			}
			set
			{
				m_DateTimeConstantString = value;
			}
		}

		#endregion


		#region .. Constructors ..

		public DateTimeComparison() :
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
				m_DateTimeConstant = new DateTime();
				m_DateTimeConstantString = "";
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

			// bOut stays false on every error path, including unparseable input.
			bOut = false;

			try
			{
				DateTime dt;
				if (!DateTime.TryParse(sInput, out dt))
				{
					sErr = string.Format(Resources.CannotBeParsedAsADateTime, sInput);
				}
				else
				{
					DateTime dtConst;
					// Depends on the enum's numeric order: operators at or below
					// LessThanOrEqualTo, except DoesNotEqual, require DateTimeConstantString to
					// parse and otherwise give false without an error, e.g. for an empty constant
					// string. Reordering the enum changes which operators this guard covers.
					if (CompOperator <= ComparisonOperatorTypeEnum.LessThanOrEqualTo && CompOperator != ComparisonOperatorTypeEnum.DoesNotEqual &&
						!DateTime.TryParse(m_DateTimeConstantString, out dtConst))
					{
						// OK they want all the dates between something and blank, that makes no sense
						bOut = false;
						return sErr;
					}
					// OK there is no issue with the translation
					switch (CompOperator)
					{
						case ComparisonOperatorTypeEnum.DoesNotEqual:
							// Compares the raw strings ordinally, so two spellings of the same
							// moment count as different.
							bOut = !String.Equals(sInput, DateTimeConstantString);
							break;
						case ComparisonOperatorTypeEnum.Equals:
							// Equality is exact to the tick, so a constant with a time part does
							// not match the same day at midnight.
							bOut = DateTime.Equals(dt, m_DateTimeConstant);
							break;
						case ComparisonOperatorTypeEnum.GreaterThan:
							bOut = DateTime.Compare(dt, m_DateTimeConstant) > 0;
							break;
						case ComparisonOperatorTypeEnum.GreaterThanOrEqualTo:
							bOut = DateTime.Compare(dt, m_DateTimeConstant) >= 0;
							break;
						case ComparisonOperatorTypeEnum.LessThan:
							bOut = DateTime.Compare(dt, m_DateTimeConstant) < 0;
							break;
						case ComparisonOperatorTypeEnum.LessThanOrEqualTo:
							bOut = DateTime.Compare(dt, m_DateTimeConstant) <= 0;
							break;
						// The text operators see the raw input, but only after it has parsed as a
						// date above.
						case ComparisonOperatorTypeEnum.BeginsWith:
							bOut = sInput.StartsWith(m_DateTimeConstantString);
							break;
						case ComparisonOperatorTypeEnum.DoesNotBeginsWith:
							bOut = !sInput.StartsWith(m_DateTimeConstantString);
							break;
						case ComparisonOperatorTypeEnum.Contains:
							bOut = sInput.Contains(m_DateTimeConstantString);
							break;
						case ComparisonOperatorTypeEnum.DoesNotContain:
							bOut = !sInput.Contains(m_DateTimeConstantString);
							break;
						case ComparisonOperatorTypeEnum.EndsWith:
							bOut = sInput.EndsWith(m_DateTimeConstantString);
							break;
						case ComparisonOperatorTypeEnum.DoesNotEndWith:
							bOut = !sInput.EndsWith(m_DateTimeConstantString);
							break;
						default:
							// An operator outside the handled cases is returned as a localized
							// error, leaving bOut false.
							sErr = string.Format(Resources.UnexpectedComparisonOperatorEncountered, CompOperator.ToString());
							break;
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
