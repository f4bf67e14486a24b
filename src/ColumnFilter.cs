/*
 * Holds one column's filter state and decides whether a cell value passes it. A filter is either a
 * set of selected values (strings stored upper-cased, integers or booleans) or a typed comparison
 * pair. Each Contains method checks the value set first and consults the pair only when the set is
 * empty; a value passes when neither is set. Update methods replace a set's contents, and the
 * clear methods reset sets and pairs. Internal errors become a message with the stack trace and a
 * "Routine=" suffix, which update and clear methods return and HasFilter and the Contains methods
 * throw.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

namespace WelraRel
{
	public class ColumnFilter
	{
		private string m_FieldName;
		/// <summary>
		/// Upper-cased copy of m_FieldName, kept in step only through the FieldName setter;
		/// Initialize sets both to empty.
		/// </summary>
		private string m_FieldNameU;						
		private ColumnFilterTypeEnum m_ColumnFilterType;
		/// <summary>
		/// Selected values for string, decimal and date-time columns, stored upper-cased by
		/// UpdateStringFilter; a non-empty set overrides the comparison pair in ContainsStringU,
		/// ContainsDouble and ContainsDateTime.
		/// </summary>
		private HashSet<string> m_hsSelectedStringU;
		/// <summary>
		/// Selected values for NativeInteger, FixedList and IntegerCheckBox columns, as HasFilter
		/// maps them.
		/// </summary>
		private HashSet<int> m_hsSelectedInteger;
		private HashSet<bool> m_hsSelectedBoolean;
		
		/// <summary>
		/// Created empty by Initialize and exposed through HsFilteredID; no other member here reads
		/// or changes it, and ClearFilter leaves it as is.
		/// </summary>
		private HashSet<string> m_hsFilteredID;

		/// <summary>
		/// Null means no comparison filter of that kind; HasFilter and the Contains methods look at
		/// a pair only alongside, or after, the matching value set.
		/// </summary>
		private DateTimeComparisonPair m_DateTimeComparisonPair; 
		private DoubleComparisonPair m_DoubleComparisonPair;
		private IntegerComparisonPair m_IntegerComparisonPair;
		private StrComparisonPair m_StrComparisonPair;

		#region .. Properties ..

		public string FieldName
		{
			get
			{
				return m_FieldName;
			}
			set
			{
				m_FieldName = value;
				// A null or empty name gives an empty FieldNameU rather than null; ToUpper uses
				// the current culture.
				if (string.IsNullOrEmpty(m_FieldName))
				{
					m_FieldNameU = "";
				}
				else
				{
					m_FieldNameU = m_FieldName.ToUpper();
				}
			}
		}

		public string FieldNameU
		{
			get
			{
				return m_FieldNameU;
			}
		}

		public ColumnFilterTypeEnum ColumnFilterType
		{
			get
			{
				return m_ColumnFilterType;
			}
			set
			{
				m_ColumnFilterType = value;
			}
		}

		public HashSet<string> HsSelectedStringU
		{
			get
			{
				return m_hsSelectedStringU;
			}
		}

		public HashSet<int> HsSelectedInteger
		{
			get
			{
				return m_hsSelectedInteger;
			}
		}

		public HashSet<bool> HsSelectedBoolean
		{
			get
			{
				return m_hsSelectedBoolean;
			}
		}
		public HashSet<string> HsFilteredID
        {
            get
            {
                return m_hsFilteredID;
            }
        }
        /// <summary>
        /// True when the set or pair that the column type uses holds anything, e.g. a NativeInteger
        /// column with an empty integer set but a non-null IntegerComparisonPair gives true; types
        /// not listed give false.
        /// </summary>
        public bool HasFilter
		{
			get
			{
				String sErr = "";
				bool bOut = false;

				try
				{
					if (m_ColumnFilterType == ColumnFilterTypeEnum.NativeString ||
						m_ColumnFilterType == ColumnFilterTypeEnum.DynamicList)
					{
						bOut = m_hsSelectedStringU.Count > 0 || m_StrComparisonPair != null;
					}
					else if (m_ColumnFilterType == ColumnFilterTypeEnum.NativeDecimal)
					{
						bOut = m_hsSelectedStringU.Count > 0 || m_DoubleComparisonPair != null;
					}
					else if (m_ColumnFilterType == ColumnFilterTypeEnum.NativeInteger ||
							 m_ColumnFilterType == ColumnFilterTypeEnum.FixedList ||
							 m_ColumnFilterType == ColumnFilterTypeEnum.IntegerCheckBox)
					{
						bOut = m_hsSelectedInteger.Count > 0 || m_IntegerComparisonPair != null;
					}
					else if (m_ColumnFilterType == ColumnFilterTypeEnum.NativeBoolean)
					{
						bOut = m_hsSelectedBoolean.Count > 0 || m_StrComparisonPair != null;
					}
					else if (m_ColumnFilterType == ColumnFilterTypeEnum.NativeDateTime)
					{
						bOut = m_hsSelectedStringU.Count > 0 || m_DateTimeComparisonPair != null;
					}
				}
				catch (Exception ex)
				{
					sErr = ex.Message + "\r\n" + ex.StackTrace;
				}
				if (sErr != "")
				{
					sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
					throw new Exception(sErr);
				}
				return bOut;
			}
		}

		public DateTimeComparisonPair DateTimeComparisonPair
		{
			get
			{
				return m_DateTimeComparisonPair;
			}
			set
			{
				m_DateTimeComparisonPair = value;
			}
		}

		public DoubleComparisonPair DoubleComparisonPair
		{
			get
			{
				return m_DoubleComparisonPair;
			}
			set
			{
				m_DoubleComparisonPair = value;
			}
		}

		public IntegerComparisonPair IntegerComparisonPair
		{
			get
			{
				return m_IntegerComparisonPair;
			}
			set
			{
				m_IntegerComparisonPair = value;
			}
		}

		public StrComparisonPair StrComparisonPair
		{
			get
			{
				return m_StrComparisonPair;
			}
			set
			{
				m_StrComparisonPair = value;
			}
		}

		#endregion

		#region .. Constructors ..

		/// <summary>
		/// Calls Initialize so every set exists before any Update, Clear or Contains call, all of
		/// which dereference them.
		/// </summary>
		public ColumnFilter()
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
				m_FieldName = "";
				m_FieldNameU = "";
				m_hsSelectedStringU = new HashSet<string>();
				m_hsSelectedInteger = new HashSet<int>();
				m_hsSelectedBoolean = new HashSet<Boolean>();
				m_hsFilteredID = new HashSet<string>();
				m_DateTimeComparisonPair = null;
				m_DoubleComparisonPair = null;
				m_IntegerComparisonPair = null;
				m_StrComparisonPair = null;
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

		#region .. Updates ..

		/// <summary>
		/// Replaces the selected strings with upper-cased copies, so entries differing only in case
		/// collapse: "abc" and "ABC" store one entry "ABC". A null list or null element is reported
		/// through the returned string; a null element leaves the set holding the items added
		/// before it.
		/// </summary>
		public String UpdateStringFilter(List<string> lstSelectedFilterStringValue)
		{
			String sErr = "";
			try
			{
				m_hsSelectedStringU.Clear();
				foreach (String s in lstSelectedFilterStringValue)
				{
					m_hsSelectedStringU.Add(s.ToUpper());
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

		/// <summary>
		/// Replaces the selected integers; an empty list empties the set, so the integer comparison
		/// pair, if any, applies again in ContainsInteger.
		/// </summary>
		public String UpdateIntegerFilter(List<int> lstSelectedFilterIntegerValue)
		{
			String sErr = "";
			try
			{
				m_hsSelectedInteger.Clear();
				foreach (int i in lstSelectedFilterIntegerValue)
				{
					m_hsSelectedInteger.Add(i);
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

		/// <summary>
		/// Replaces the selected booleans; duplicates collapse, so at most two entries remain.
		/// </summary>
		public String UpdateBooleanFilter(List<bool> lstSelectedFilterBooleanValue)
		{
			String sErr = "";
			try
			{
				m_hsSelectedBoolean.Clear();
				foreach (bool b in lstSelectedFilterBooleanValue)
				{
					m_hsSelectedBoolean.Add(b);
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


		/// <summary>
		/// Empties all three value sets and drops every pair, after which HasFilter is false;
		/// FieldName, ColumnFilterType and HsFilteredID are kept.
		/// </summary>
		public String ClearFilter()
		{
			String sErr = "";
			try
			{
				m_hsSelectedStringU.Clear();
				m_hsSelectedBoolean.Clear();
				m_hsSelectedInteger.Clear();
				m_DateTimeComparisonPair = null;
				m_DoubleComparisonPair = null;
				m_IntegerComparisonPair = null;
				m_StrComparisonPair = null;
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

		/// <summary>
		/// Drops only the comparison pairs; selected values stay and keep precedence.
		/// </summary>
		public String ClearComparisonPairFilter()
		{
			String sErr = "";
			try
			{
				m_DateTimeComparisonPair = null;
				m_DoubleComparisonPair = null;
				m_IntegerComparisonPair = null;
				m_StrComparisonPair = null;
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

		/// <summary>
		/// Returns true when no filter applies. The set's default comparer is case-sensitive and
		/// holds upper-cased strings, so the input must already be upper-case to match.
		/// </summary>
		public Boolean ContainsStringU(String sU)
		{
			String sErr = "";
			Boolean bIncl = true;

			try
			{
				if (m_hsSelectedStringU.Count > 0)
				{
					bIncl = m_hsSelectedStringU.Contains(sU);
					return bIncl;
				}
				// Reached only when the set is empty; any error string from the pair is thrown
				// below.
				if (m_StrComparisonPair != null)
				{
					sErr = m_StrComparisonPair.ContainsStringU(sU, out bIncl);
					if (sErr != "")
                    {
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
				throw new Exception(sErr);
			}
			return bIncl;
		}

		/// <summary>
		/// Same precedence as ContainsStringU: selected integers first, then the pair, else true.
		/// </summary>
		public Boolean ContainsInteger(int iInput)
		{
			String sErr = "";
			Boolean bIncl = true;

			try
			{
				if (m_hsSelectedInteger.Count > 0)
				{
					// Special case is the Fixed List UpperLimitClampFlag or LowerLimitClampFlag
					if (FieldName.Equals("LowLimitClampFlag") || FieldName.Equals("UpperLimitClampFlag"))
					{
						// For these two field names the sign is ignored: a selected -1 matches an
						// input of 1 and the reverse. Math.Abs(int.MinValue) overflows and is
						// rethrown as an Exception.
						bIncl = m_hsSelectedInteger.Any(x => Math.Abs(x) == Math.Abs(iInput));
						return bIncl;
					}
					bIncl = m_hsSelectedInteger.Contains(iInput);
					return bIncl;
				}
				if (m_IntegerComparisonPair != null)
				{
					sErr = m_IntegerComparisonPair.ContainsInteger(iInput, out bIncl);
					if (sErr != "")
                    {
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
				throw new Exception(sErr);
			}
			return bIncl;
		}

		/// <summary>
		/// The set is matched against the raw string without parsing. With a pair, a null or empty
		/// string becomes a null double, while a non-numeric string such as "abc" throws with the
		/// localized cannot-be-parsed message.
		/// </summary>
		public Boolean ContainsDouble(String sDoubleAsString)
		{
			String sErr = "";
			Double dOut;
			Double? dOutNullable = null;
			Boolean bIncl = true;

			try
			{
				// Filter by native values
				if (m_hsSelectedStringU.Count > 0)
				{
					bIncl = m_hsSelectedStringU.Contains(sDoubleAsString);
					return bIncl;
				}

				if (m_DoubleComparisonPair != null)
				{
					if (!string.IsNullOrEmpty(sDoubleAsString))
					{
						if (!Double.TryParse(sDoubleAsString, out dOut))
						{
							sErr = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsADouble, sDoubleAsString);
						}
						else
						{
							dOutNullable = dOut;
						}
					}
					// Skips the pair after a parse failure, so the error is thrown instead of a
					// result computed from a null value.
					if (sErr == "")
					{
						sErr = m_DoubleComparisonPair.ContainsDouble(dOutNullable, out bIncl);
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
				throw new Exception(sErr);
			}
			return bIncl;
		}

		/// <summary>
		/// The set lookup uses the string as given; the pair parses it itself and a parse failure
		/// there is thrown.
		/// </summary>
		public Boolean ContainsDateTime(String sDateTimeAsString)
		{
			String sErr = "";

			Boolean bIncl = true;

			try
			{
				if (m_hsSelectedStringU.Count > 0)
				{
					bIncl = m_hsSelectedStringU.Contains(sDateTimeAsString);
					return bIncl;
				}
				if (m_DateTimeComparisonPair != null)
				{
					sErr = m_DateTimeComparisonPair.ContainsDateTime(sDateTimeAsString, out bIncl);
					if (sErr != "")
                    {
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
				throw new Exception(sErr);
			}
			return bIncl;
		}

		#endregion
	}
}
