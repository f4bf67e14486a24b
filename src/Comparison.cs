/*
 * Base for the typed comparisons, holding only the operator that the subclasses switch on; a new
 * instance starts with Equals.
 */
using System;
using System.Reflection;

namespace WelraRel
{
	public class Comparison
	{
		private ComparisonOperatorTypeEnum m_CompOperator;
		#region .. Properties ..
		
		public ComparisonOperatorTypeEnum CompOperator
		{
			get
			{
				return m_CompOperator;
			}
			set
			{
				m_CompOperator = value;
			}
		}
		#endregion 

		#region .. Constructors ..

		public Comparison()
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
				// Equals is the default, so a comparison whose operator is never set tests
				// equality with its constant.
				m_CompOperator = ComparisonOperatorTypeEnum.Equals;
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
