/*
 * Holds one client's view of a tag's value, status, steady-state status, text value and set flag,
 * with the tag itself reached through Parent. A ClientID of "0" routes reads and most writes to
 * AppContentBase.m_DMaster, keyed by Parent.TID as a string. Any other client keeps its own
 * fields, except on GBLDCS, GBLAVERAGE and GBLMANUAL tags, where it reads from
 * Parent.ValueObjects["0"] instead. Setters do nothing while AppContentBase.m_CVTBAccess is 2, and
 * the Value setter applies the tag's limits and sets status codes. Most members catch any
 * exception and throw a new Exception whose message carries the original text, its stack trace and
 * the routine name.
 */
using System;
using System.Reflection;

namespace WelraRel
{
	public class ValueObject
	{
		/// <summary>
		/// Set by Dispose(bool) the first time it runs; it only records the state and releases
		/// nothing.
		/// </summary>
		private bool m_Disposed;

		/// <summary>
		/// Compared with "0" ignoring case on every routed access, so a null ClientID makes those
		/// members throw the wrapped exception.
		/// </summary>
		public string ClientID;

		private double m_Value;

		private short m_Status;

		private short m_SSStatus;

		private bool m_IsSet;

		/// <summary>
		/// Supplies the tag type, limits, clamp flags, unit settings, TID and the ValueObjects
		/// lookup that non-"0" clients use to reach the "0" entry.
		/// </summary>
		public TagInEng Parent;

		private string m_CharVal;

		/// <summary>
		/// Any exception here is caught and only formatted into a local message, so it does not
		/// reach the caller.
		/// </summary>
		public void Dispose()
		{
			string message = "";
			try
			{
				Dispose(bIsdisposing: true);
				GC.SuppressFinalize(this);
			}
			catch (Exception ex)
			{
				message = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (message.Length > 0)
			{
				message = message + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
		}

		protected virtual void Dispose(bool bIsdisposing)
		{
			if (!m_Disposed)
			{
				m_Disposed = true;
			}
		}

		/// <summary>
		/// Passes false so the shared Dispose(bool) path can tell finalizer cleanup from an
		/// explicit Dispose call.
		/// </summary>
		~ValueObject()
		{
			Dispose(bIsdisposing: false);
		}

		/// <summary>
		/// The other fields keep their defaults: m_Value and both status codes start at 0, and
		/// m_CharVal starts as null.
		/// </summary>
		public ValueObject()
		{
			m_IsSet = false;
		}

		/// <summary>
		/// Reads Value, so it goes through the same routing to m_DMaster or the "0" sibling, and
		/// then converts from the tag's SourceUnits to its DisplayUnits.
		/// </summary>
		public double DisplayValue
		{
			get
			{
				string message = "";
				double num = 0.0;
				try
				{
					int unitType = Parent.UnitType;
					int sourceUnits = Parent.SourceUnits;
					int displayUnits = Parent.DisplayUnits;
					// Unit type 44 is passed through without conversion, and no lookup in
					// dicUnitType happens for it.
					if (unitType != 44)
					{
						// For example, with unit type 3, source 1 and display 2,
						// dicUnitType["3"].UnitsConversion(Value, 1, 2) is returned. If source
						// equals display, Value is returned as it is. A missing key surfaces as
						// the wrapped exception.
						num = ((sourceUnits != displayUnits) ? AppContentBase.m_TheStaticProjInfo.theUnitsGroup.dicUnitType[unitType.ToString()].UnitsConversion(Value, sourceUnits, displayUnits) : Value);
					}
					else
					{
						num = Value;
					}
				}
				catch (Exception ex)
				{
					message = ex.Message + "\r\n" + ex.StackTrace;
				}
				if (message.Length > 0)
				{
					// The inner exception object is not attached; only its message and stack trace
					// survive inside the new message text.
					message = message + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
					throw new Exception(message);
				}
				return num;
			}
		}

		public double Value
		{
			get
			{
				string message = "";
				double result = 0.0;
				try
				{
					// A non-"0" client of a GBLDCS, GBLAVERAGE or GBLMANUAL tag reads the "0"
					// sibling, which in turn reads m_DMaster. Other tag types use the local
					// m_Value.
					if (!ClientID.Equals("0", StringComparison.InvariantCultureIgnoreCase))
					{
						result = ((Parent.TagType == TagTypeConst.GBLDCS || Parent.TagType == TagTypeConst.GBLAVERAGE || Parent.TagType == TagTypeConst.GBLMANUAL) ? Parent.ValueObjects["0"].Value : m_Value);
					}
					else
					{
						result = AppContentBase.m_DMaster.GetTagValue(Parent.TID.ToString());
					}
				}
				catch (Exception ex)
				{
					message = ex.Message + "\r\n" + ex.StackTrace;
				}
				if (message.Length > 0)
				{
					message = message + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
					throw new Exception(message);
				}
				return result;
			}
			set
			{
				string message = "";
				try
				{
					// While access mode is 2 the write is dropped silently; no exception is thrown
					// and no state changes.
					if (AppContentBase.m_CVTBAccess == 2)
					{
						return;
					}
					if (!ClientID.Equals("0", StringComparison.InvariantCultureIgnoreCase))
					{
						// Marks that m_Value already holds a clamped limit, so the raw value must
						// not overwrite it afterwards.
						bool flag = false;
						// GBLDCS tags skip the status reset and the limit checks, and store the
						// value as given.
						if (Parent.TagType != TagTypeConst.GBLDCS)
						{
							// Only LOCAL and GBLMANUAL start from status 0. For other types the
							// previous status carries over, so a status of 1 is never replaced by
							// 2 or 3.
							if (Parent.TagType == TagTypeConst.LOCAL || Parent.TagType == TagTypeConst.GBLMANUAL)
							{
								m_Status = 0;
							}
							// With LLimit 0, ULimit 100 and a value of -5: if clamping is on,
							// m_Value becomes 0 and the status 2. If clamping is off, -5 is stored
							// and the status becomes 3. Values equal to a limit pass unchanged.
							if (value < Parent.LLimit)
							{
								if (Parent.LLimitClampFlag != 0)
								{
									m_Value = Parent.LLimit;
									flag = true;
									if (m_Status != 1)
									{
										m_Status = 2;
									}
								}
								else if (m_Status != 1)
								{
									m_Status = 3;
								}
							}
							else if (value > Parent.ULimit)
							{
								if (Parent.ULimitClampFlag != 0)
								{
									m_Value = Parent.ULimit;
									flag = true;
									if (m_Status != 1)
									{
										m_Status = 2;
									}
								}
								else if (m_Status != 1)
								{
									m_Status = 3;
								}
							}
						}
						if (!flag)
						{
							m_Value = value;
						}
						// The value counts as set even when it was clamped or flagged out of
						// range.
						m_IsSet = true;
					}
					else
					{
						// For the "0" client, GBLAVERAGE and GBLSSD tags skip the limit checks and
						// the quality write, and only the value is pushed.
						if (Parent.TagType != TagTypeConst.GBLAVERAGE && Parent.TagType != TagTypeConst.GBLSSD)
						{
							// GBLFORMULA keeps its previous status; the other types are reset to 0
							// before the limit checks.
							if (Parent.TagType != TagTypeConst.GBLFORMULA)
							{
								m_Status = 0;
							}
							if (value < Parent.LLimit)
							{
								if (Parent.LLimitClampFlag != 0)
								{
									// The parameter itself is replaced by the limit so that the
									// SetTagValue call below writes the clamped number.
									m_Value = value = Parent.LLimit;
									if (m_Status != 1)
									{
										m_Status = 2;
									}
								}
								else if (m_Status != 1)
								{
									m_Status = 3;
								}
							}
							else if (value > Parent.ULimit)
							{
								if (Parent.ULimitClampFlag != 0)
								{
									m_Value = value = Parent.ULimit;
									if (m_Status != 1)
									{
										m_Status = 2;
									}
								}
								else if (m_Status != 1)
								{
									m_Status = 3;
								}
							}
						}
						// Quality is written to m_DMaster before the value.
						if (Parent.TagType != TagTypeConst.GBLAVERAGE && Parent.TagType != TagTypeConst.GBLSSD)
						{
							AppContentBase.m_DMaster.SetTagValQual(Parent.TID.ToString(), m_Status);
						}
						// The value is narrowed to float, so digits beyond float precision are
						// lost. For this client m_Value changes only when clamped: Value reads
						// come back from m_DMaster, while GetValue returns m_Value.
						AppContentBase.m_DMaster.SetTagValue(Parent.TID.ToString(), (float)value);
					}
				}
				catch (Exception ex)
				{
					message = ex.Message + "\r\n" + ex.StackTrace;
				}
				if (message.Length > 0)
				{
					message = message + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
					throw new Exception(message);
				}
			}
		}

		public bool IsSet
		{
			get
			{
				string message = "";
				bool result = false;
				try
				{
					if (!ClientID.Equals("0", StringComparison.InvariantCultureIgnoreCase))
					{
						// Uses the same routing as Value; the "0" client asks m_DMaster rather
						// than reading m_IsSet.
						result = ((Parent.TagType == TagTypeConst.GBLDCS || Parent.TagType == TagTypeConst.GBLAVERAGE || Parent.TagType == TagTypeConst.GBLMANUAL) ? Parent.ValueObjects["0"].IsSet : m_IsSet);
					}
					else
					{
						result = AppContentBase.m_DMaster.IsTagValueSet(Parent.TID.ToString());
					}
				}
				catch (Exception ex)
				{
					message = ex.Message + "\r\n" + ex.StackTrace;
				}
				if (message.Length > 0)
				{
					message = message + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
					throw new Exception(message);
				}
				return result;
			}
		}

		public short Status
		{
			get
			{
				short result = 0;
				string message = "";
				try
				{
					if (!ClientID.Equals("0", StringComparison.InvariantCultureIgnoreCase))
					{
						// Same routing. The "0" client reads the quality from m_DMaster, which can
						// differ from m_Status if m_DMaster was written elsewhere.
						result = ((Parent.TagType == TagTypeConst.GBLDCS || Parent.TagType == TagTypeConst.GBLAVERAGE || Parent.TagType == TagTypeConst.GBLMANUAL) ? Parent.ValueObjects["0"].Status : m_Status);
					}
					else
					{
						result = AppContentBase.m_DMaster.GetTagValQual(Parent.TID.ToString());
					}
				}
				catch (Exception ex)
				{
					message = ex.Message + "\r\n" + ex.StackTrace;
				}
				if (message.Length > 0)
				{
					message = message + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
					throw new Exception(message);
				}
				return result;
			}
			set
			{
				string message = "";
				try
				{
					if (AppContentBase.m_CVTBAccess == 2)
					{
						return;
					}
					// Both branches update m_Status. The "0" client also pushes it to m_DMaster,
					// so Status and GetQuality agree after this call.
					if (!ClientID.Equals("0", StringComparison.InvariantCultureIgnoreCase))
					{
						m_Status = value;
					}
					else
					{
						m_Status = value;
						AppContentBase.m_DMaster.SetTagValQual(Parent.TID.ToString(), value);
					}
				}
				catch (Exception ex)
				{
					message = ex.Message + "\r\n" + ex.StackTrace;
				}
				if (message.Length > 0)
				{
					message = message + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
					throw new Exception(message);
				}
			}
		}

		public short SSStatus
		{
			get
			{
				short result = 0;
				string message = "";
				try
				{
					if (!ClientID.Equals("0", StringComparison.InvariantCultureIgnoreCase))
					{
						// Same routing as Value, applied to the steady-state status.
						result = ((Parent.TagType == TagTypeConst.GBLDCS || Parent.TagType == TagTypeConst.GBLAVERAGE || Parent.TagType == TagTypeConst.GBLMANUAL) ? Parent.ValueObjects["0"].SSStatus : m_SSStatus);
					}
					else
					{
						result = AppContentBase.m_DMaster.GetTagSSDQual(Parent.TID.ToString());
					}
				}
				catch (Exception ex)
				{
					message = ex.Message + "\r\n" + ex.StackTrace;
				}
				if (message.Length > 0)
				{
					message = message + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
					throw new Exception(message);
				}
				return result;
			}
			set
			{
				string message = "";
				try
				{
					if (AppContentBase.m_CVTBAccess == 2)
					{
						return;
					}
					if (!ClientID.Equals("0", StringComparison.InvariantCultureIgnoreCase))
					{
						// The "0" client writes only to m_DMaster, so its m_SSStatus stays
						// unchanged.
						m_SSStatus = value;
					}
					else
					{
						AppContentBase.m_DMaster.SetTagSSDQual(Parent.TID.ToString(), value);
					}
				}
				catch (Exception ex)
				{
					message = ex.Message + "\r\n" + ex.StackTrace;
				}
				if (message.Length > 0)
				{
					message = message + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
					throw new Exception(message);
				}
			}
		}

		public string CharVal
		{
			get
			{
				string message = "";
				string result = "";
				try
				{
					if (!ClientID.Equals("0", StringComparison.InvariantCultureIgnoreCase))
					{
						// Same routing. The "0" client reads the text from m_DMaster, not from
						// m_CharVal.
						result = ((Parent.TagType == TagTypeConst.GBLDCS || Parent.TagType == TagTypeConst.GBLAVERAGE || Parent.TagType == TagTypeConst.GBLMANUAL) ? Parent.ValueObjects["0"].CharVal : m_CharVal);
					}
					else
					{
						result = AppContentBase.m_DMaster.GetTagCharVal(Parent.TID.ToString());
					}
				}
				catch (Exception ex)
				{
					message = ex.Message + "\r\n" + ex.StackTrace;
				}
				if (message.Length > 0)
				{
					message = message + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
					throw new Exception(message);
				}
				return result;
			}
			set
			{
				string message = "";
				try
				{
					if (AppContentBase.m_CVTBAccess == 2)
					{
						return;
					}
					if (!ClientID.Equals("0", StringComparison.InvariantCultureIgnoreCase))
					{
						// Only GBLFORMULA, LOCAL and GBLMANUAL reset the status to 0. Text values
						// get no limit checking.
						if (Parent.TagType != TagTypeConst.GBLDCS && (Parent.TagType == TagTypeConst.GBLFORMULA || Parent.TagType == TagTypeConst.LOCAL || Parent.TagType == TagTypeConst.GBLMANUAL))
						{
							m_Status = 0;
						}
						m_CharVal = value;
						m_IsSet = true;
					}
					else
					{
						// Unlike the numeric setter, GBLFORMULA is also reset to 0 here. m_CharVal
						// is not updated for this client; the text goes only to m_DMaster.
						if (Parent.TagType != TagTypeConst.GBLAVERAGE && Parent.TagType != TagTypeConst.GBLSSD)
						{
							m_Status = 0;
						}
						if (Parent.TagType != TagTypeConst.GBLAVERAGE && Parent.TagType != TagTypeConst.GBLSSD)
						{
							AppContentBase.m_DMaster.SetTagValQual(Parent.TID.ToString(), m_Status);
						}
						AppContentBase.m_DMaster.SetTagCharVal(Parent.TID.ToString(), value);
					}
				}
				catch (Exception ex)
				{
					message = ex.Message + "\r\n" + ex.StackTrace;
				}
				if (message.Length > 0)
				{
					message = message + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
					throw new Exception(message);
				}
			}
		}

		/// <summary>
		/// Converts any number with the tag's unit settings, using the same rules as DisplayValue.
		/// </summary>
		public double ToDisplayValue(double dValue)
		{
			string message = "";
			double result = 0.0;
			try
			{
				// A ValueDataType of 4 returns 0.0 at once, with no conversion.
				if (Parent.ValueDataType == 4)
				{
					return result;
				}
				int unitType = Parent.UnitType;
				int sourceUnits = Parent.SourceUnits;
				int displayUnits = Parent.DisplayUnits;
				if (unitType != 44)
				{
					if (sourceUnits != displayUnits)
					{
						result = AppContentBase.m_TheStaticProjInfo.theUnitsGroup.dicUnitType[unitType.ToString()].UnitsConversion(dValue, sourceUnits, displayUnits);
					}
					else
					{
						result = dValue;
					}
				}
				else
				{
					result = dValue;
				}
			}
			catch (Exception ex)
			{
				message = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (message.Length > 0)
			{
				message = message + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				throw new Exception(message);
			}
			return result;
		}

		/// <summary>
		/// Writes the local field directly. It sets no status, IsSet flag or m_DMaster entry, but
		/// still respects access mode 2.
		/// </summary>
		public void SetCharVal(string sNewValue)
		{
			string message = "";
			try
			{
				if (AppContentBase.m_CVTBAccess == 2)
				{
					return;
				}
				m_CharVal = sNewValue;
			}
			catch (Exception ex)
			{
				message = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (message.Length > 0)
			{
				message = message + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				throw new Exception(message);
			}
		}

		/// <summary>
		/// Unlike CharVal, the "0" client returns its local m_CharVal, so delegating clients see
		/// what SetCharVal stored rather than the m_DMaster text.
		/// </summary>
		public string GetCharVal()
		{
			string message = "";
			string result = "";
			try
			{
				if (!ClientID.Equals("0", StringComparison.InvariantCultureIgnoreCase))
				{
					result = ((Parent.TagType == TagTypeConst.GBLDCS || Parent.TagType == TagTypeConst.GBLAVERAGE || Parent.TagType == TagTypeConst.GBLMANUAL) ? Parent.ValueObjects["0"].GetCharVal() : m_CharVal);
				}
				else
				{
					result = m_CharVal;
				}
			}
			catch (Exception ex)
			{
				message = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (message.Length > 0)
			{
				message = message + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				throw new Exception(message);
			}
			return result;
		}

		/// <summary>
		/// Raw write with no limit checks, no clamping and no status or IsSet change. Access mode 2
		/// still blocks it.
		/// </summary>
		public void SetValue(double dNewValue)
		{
			string message = "";
			try
			{
				if (AppContentBase.m_CVTBAccess == 2)
				{
					return;
				}
				m_Value = dNewValue;
			}
			catch (Exception ex)
			{
				message = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (message.Length > 0)
			{
				message = message + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				throw new Exception(message);
			}
		}

		/// <summary>
		/// Local counterpart of Value: the "0" client returns m_Value, and delegating clients
		/// recurse into the sibling's GetValue.
		/// </summary>
		public double GetValue()
		{
			string message = "";
			double result = 0.0;
			try
			{
				if (!ClientID.Equals("0", StringComparison.InvariantCultureIgnoreCase))
				{
					result = ((Parent.TagType == TagTypeConst.GBLDCS || Parent.TagType == TagTypeConst.GBLAVERAGE || Parent.TagType == TagTypeConst.GBLMANUAL) ? Parent.ValueObjects["0"].GetValue() : m_Value);
				}
				else
				{
					result = m_Value;
				}
			}
			catch (Exception ex)
			{
				message = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (message.Length > 0)
			{
				message = message + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				throw new Exception(message);
			}
			return result;
		}

		/// <summary>
		/// Raw status write that bypasses m_DMaster. Through Status, the "0" client would read
		/// m_DMaster's quality instead.
		/// </summary>
		public void SetQuality(short iNewValue)
		{
			string message = "";
			try
			{
				if (AppContentBase.m_CVTBAccess == 2)
				{
					return;
				}
				m_Status = iNewValue;
			}
			catch (Exception ex)
			{
				message = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (message.Length > 0)
			{
				message = message + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				throw new Exception(message);
			}
		}

		/// <summary>
		/// Returns m_Status for the "0" client; delegating clients ask the sibling's GetQuality.
		/// </summary>
		public short GetQuality()
		{
			string message = "";
			short result = 0;
			try
			{
				if (!ClientID.Equals("0", StringComparison.InvariantCultureIgnoreCase))
				{
					result = ((Parent.TagType == TagTypeConst.GBLDCS || Parent.TagType == TagTypeConst.GBLAVERAGE || Parent.TagType == TagTypeConst.GBLMANUAL) ? Parent.ValueObjects["0"].GetQuality() : m_Status);
				}
				else
				{
					result = m_Status;
				}
			}
			catch (Exception ex)
			{
				message = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (message.Length > 0)
			{
				message = message + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				throw new Exception(message);
			}
			return result;
		}

		/// <summary>
		/// Raw flag write that bypasses m_DMaster, blocked only by access mode 2.
		/// </summary>
		public void SetIsSet(bool bNewValue)
		{
			string message = "";
			try
			{
				if (AppContentBase.m_CVTBAccess == 2)
				{
					return;
				}
				m_IsSet = bNewValue;
			}
			catch (Exception ex)
			{
				message = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (message.Length > 0)
			{
				message = message + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				throw new Exception(message);
			}
		}

		/// <summary>
		/// Returns m_IsSet for the "0" client, while IsSet would ask m_DMaster. Delegating clients
		/// recurse into the sibling.
		/// </summary>
		public bool GetIsSet()
		{
			string message = "";
			bool result = false;
			try
			{
				if (!ClientID.Equals("0", StringComparison.InvariantCultureIgnoreCase))
				{
					result = ((Parent.TagType == TagTypeConst.GBLDCS || Parent.TagType == TagTypeConst.GBLAVERAGE || Parent.TagType == TagTypeConst.GBLMANUAL) ? Parent.ValueObjects["0"].GetIsSet() : m_IsSet);
				}
				else
				{
					result = m_IsSet;
				}
			}
			catch (Exception ex)
			{
				message = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (message.Length > 0)
			{
				message = message + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				throw new Exception(message);
			}
			return result;
		}
	}
}
