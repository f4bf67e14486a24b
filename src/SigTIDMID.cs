using AOLLocalization.Properties;
using System;
using System.Reflection;

namespace WelraRel
{
	/// <summary>
	/// One SIGTIDMIDS row: links signal SigName of model MIDB to tag TID.
	/// </summary>
	public class SigTIDMID : IDisposable, IProjectDataRecord
	{
		public string SigName;			// Sig name in Sensors/Inferreds/Analyzers table does not have "_<id>".
		public AOLFieldValue Description = new AOLFieldValue("SIGTIDMIDS", "DESCRIPTION");
		public bool IsOutput;			// Sensors = False, Inferreds and Analyzers = True.
		public int MIDB;				// Note that MID is reserved word in APC Online schema -- use MIDB.
		public AOLFieldValue TID = new AOLFieldValue("SIGTIDMIDS", "TID");
		public short StatID;
		public int AutoID;

		private static string m_TableNameU = "SIGTIDMIDS";

		public bool Updated;			// Used by project compare.

		private bool m_Disposed = false;

		#region APC/EO data exchange

		private string m_APEOVarCxsFullName;

		/// <summary>
		/// The setter ignores null, empty and values without the EO flowsheet prefix, and keeps the
		/// previous value. The prefix check ignores case.
		/// </summary>
		public string APEOVarCxsFullName
		{
			get
			{
				return m_APEOVarCxsFullName;
			}
			set
			{
				string sRet = "";

				try
				{
					if (String.IsNullOrEmpty(value)) goto Error_Handler;
					if (!value.StartsWith("Top.appModel.EO Flowsheet.appModel.", StringComparison.InvariantCultureIgnoreCase)) goto Error_Handler;

					m_APEOVarCxsFullName = value;
				}
				catch (Exception exc)
				{
					sRet = exc.Message + "\r\n" + exc.StackTrace;
				}

			Error_Handler:

				if (sRet != "")
				{
					sRet += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
					throw new System.Exception(sRet);
				}
			}
		}// property APEOVarCxsFullName

		#endregion APC/EO data exchange

		public SigTIDMID()
		{
			// New records start as updated, so a freshly loaded record is not removed as dangling
			// unless InitUpdateFlag has reset it first.
			this.Updated = true;
		}

		#region IDisposable Members

		public void Dispose()
		{
			string sRet = "";

			try
			{
				// Dispose of this instance.
				Dispose(true);
				// Suppress finalize for this instance.
				GC.SuppressFinalize(this);
			}
			catch (Exception exc)
			{
				sRet = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (sRet.Length > 0)
			{
				sRet += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}
		}// public void Dispose()

		protected virtual void Dispose(bool bIsdisposing)
		{
			// Already been disposed, just return.
			if (m_Disposed == true)
			{
				return;
			}

			m_Disposed = true;
		}// protected virtual void Dispose (bool bIsdisposing)

		~SigTIDMID()
		{
			// Do not change this code.  Put Dispose logic in Dispose(bool bIsdisposing) above.
			Dispose(false);
		}//~SigTIDMID()

		#endregion

		public string GetVarFullName()
		{
			string sRet = "";
			string sVarFullName = "";

			try
			{
				sVarFullName = GetVarFullName(MIDB, SigName);
			}
			catch (Exception exc)
			{
				sRet = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (sRet.Length > 0)
			{
				sRet += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
				throw new System.Exception(sRet);
			}

			return sVarFullName;
		}// public string GetVarFullName()

		/// <summary>
		/// Builds "&lt;MID&gt;_&lt;name&gt;", for example 3 and "FLOW" give "3_FLOW". Throws when
		/// MID is 0 or below or the name is empty. A null name throws from Length and is rethrown
		/// with the routine name.
		/// </summary>
		public static string GetVarFullName(int iMID, string sName)
		{
			string sRet = "";
			string sVarFullName = "";

			try
			{
				if (iMID <= 0)
				{
					sRet = string.Format(AOLLocalization.Properties.Resources.InvalidModelIDEncountered, iMID.ToString());
					goto Error_Handler;
				}

				if (sName.Length == 0)
				{
					sRet = global::AOLLocalization.Properties.Resources.BlankVariableNameEncountered;
					goto Error_Handler;
				}

				sVarFullName = iMID.ToString() + "_" + sName;
			}
			catch (Exception exc)
			{
				sRet = exc.Message + "\r\n" + exc.StackTrace;
			}

		Error_Handler:

			if (sRet.Length > 0)
			{
				sRet += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
				throw new System.Exception(sRet);
			}

			return sVarFullName;
		}// public static string GetVarFullName(int iMID, string sName)

		#region Public instance methods [IProjectDataRecord]

		public string GetProp(string sPropertyName, out object xObj)
		{
			string sRet = "";
			string sFieldName;
			FieldInfo fieldinfo = null;

			xObj = null;

			try
			{
				sRet = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
				if (sRet.Length > 0) goto Error_Handler;

				// STEP is a reserved word in SQL, so we renamed it STEP_Renamed in MDB schema but exported with field 
				// name of STEP (same thing for UNIT -> UNIT_Renamed) -- this is why we deal with this special case.
				string sFieldNameTmp;
				// The MID case is tested on the caller's property name, not on the mapped field
				// name.
				if (sFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
				{
					sFieldNameTmp = sFieldName + "_Renamed";
				}
				else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
				{
					// Note that AOLSystemHelper.GetFieldName("MID") will return "MID", since MID is reserved word in APC Online schema.
					sFieldNameTmp = "MIDB";
				}
				else
				{
					sFieldNameTmp = sFieldName;
				}

				fieldinfo = this.GetType().GetField(sFieldNameTmp);
				if (fieldinfo == null)
				{
					sRet = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
					goto Error_Handler;
				}

				xObj = fieldinfo.GetValue(this);
			}
			catch (Exception exc)
			{
				sRet = exc.Message + "\r\n" + exc.StackTrace;
			}

		Error_Handler:

			if (sRet.Length > 0)
			{
				sRet += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}

			return sRet;
		}// public string GetProp(string sPropertyName, out object xObj)

		public string SetProp(string sPropertyName, object xObj)
		{
			string sRet = "";
			string sFieldName;
			FieldInfo fieldinfo = null;

			try
			{
				sRet = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
				if (sRet.Length > 0) goto Error_Handler;

				string sFieldNameTmp;
				if (sFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
				{
					sFieldNameTmp = sFieldName + "_Renamed";
				}
				else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
				{
					// Note that AOLSystemHelper.GetFieldName("MID") will return "MID", since MID is reserved word in APC Online schema.
					sFieldNameTmp = "MIDB";
				}
				else
				{
					sFieldNameTmp = sFieldName;
				}

				fieldinfo = this.GetType().GetField(sFieldNameTmp);
				if (fieldinfo == null)
				{
					sRet = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
					goto Error_Handler;
				}

				// For AOLFieldValue fields only TheValue is replaced. IsUserEntered keeps its
				// current value, and the instance stays the same.
				AOLFieldValue xFV = fieldinfo.GetValue(this) as AOLFieldValue;
				if (xFV != null)
				{
					xFV.TheValue = xObj;
				}
				else
				{
					// Plain fields need a value of an assignable type, for example an int for
					// MIDB. A string "5" throws ArgumentException, which is returned as error
					// text.
					fieldinfo.SetValue(this, xObj);
				}
			}
			catch (Exception exc)
			{
				sRet = exc.Message + "\r\n" + exc.StackTrace;
			}

		Error_Handler:

			if (sRet.Length > 0)
			{
				sRet += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}

			return sRet;
		}// public string SetProp(string sPropertyName, object xObj)

		#endregion
	}// public class SigTIDMID : IDisposable, IProjectDataRecord
}
