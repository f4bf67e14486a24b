/*
 * Holds one row of the TRAININGRESULTS table: status and convergence as integers, the status text,
 * IDs, and Name, Description and Miscellaneous as AOLFieldValue objects. TrainingResultsGroup
 * fills these fields from a DataTable, uses GetVarFullName as the key of its name index, and uses
 * the Updated flag to find records that have dropped out of the table. GetProp and SetProp give
 * reflective access by property name and return error text rather than throwing.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using AOLLocalization.Properties;

namespace WelraRel
{
	public class TrainingResult : IDisposable, IProjectDataRecord
	{
		private static string m_TableNameU = "TRAININGRESULTS";

		public int OverallStatus;

		public int Convergence;

		public string StatusText;

		public int TrainingObjID;

		public int AutoID;

		/// <summary>
		/// Set true when created or refreshed from a row; TrainingResultsGroup clears it before a
		/// refresh and removes records still false afterwards.
		/// </summary>
		public bool Updated;

		private bool m_Disposed;

		private string m_APEOVarCxsFullName;

		/// <summary>
		/// Only names beginning with the flowsheet prefix, in any case, are stored; anything else
		/// is ignored without an error.
		/// </summary>
		public string APEOVarCxsFullName
		{
			get
			{
				return m_APEOVarCxsFullName;
			}
			set
			{
				string sErr = "";
				try
				{
					if (!string.IsNullOrEmpty(value) && value.StartsWith("Top.appModel.EO Flowsheet.appModel.", StringComparison.InvariantCultureIgnoreCase))
					{
						m_APEOVarCxsFullName = value;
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
			}
		}

		public AOLFieldValue Name = new AOLFieldValue("TRAININGRESULTS", "NAME");

		public AOLFieldValue Description = new AOLFieldValue("TRAININGRESULTS", "DESCRIPTION");

		public AOLFieldValue Miscellaneous = new AOLFieldValue("TRAININGRESULTS", "MISCELLANEOUS");

		public TrainingResult()
		{
			Updated = true;
		}

		/// <summary>
		/// Any exception raised while disposing is caught and not passed on.
		/// </summary>
		public void Dispose()
		{
			string emsg = "";
			try
			{
				Dispose(bIsdisposing: true);
				GC.SuppressFinalize(this);
			}
			catch (Exception ex)
			{
				emsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (emsg.Length > 0)
			{
				emsg = emsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
		}

		protected virtual void Dispose(bool bIsdisposing)
		{
			if (!m_Disposed)
			{
				m_Disposed = true;
			}
		}

		~TrainingResult()
		{
			Dispose(bIsdisposing: false);
		}

		/// <summary>
		/// Builds the name from TrainingObjID and Name with no model number, so TrainingObjID 7 and
		/// Name "Flow" give "7_Flow". A record whose TrainingObjID is still 0 throws, because the
		/// static overload rejects values below 1.
		/// </summary>
		public string GetVarFullName()
		{
			string emsg = "";
			string result = "";
			try
			{
				result = GetVarFullName(TrainingObjID, Name.GetStringValue());
			}
			catch (Exception ex)
			{
				emsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (emsg.Length > 0)
			{
				emsg = emsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				throw new Exception(emsg);
			}
			return result;
		}

		/// <summary>
		/// The first argument must be at least 1 and the name non-empty before they are joined with
		/// an underscore; a failure throws with the localized message and the Routine suffix.
		/// </summary>
		public static string GetVarFullName(int iMID, string sName)
		{
			string emsg = "";
			string result = "";
			try
			{
				if (iMID <= 0)
				{
					emsg = string.Format(Resources.InvalidModelIDEncountered, iMID);
				}
				else if (sName.Length == 0)
				{
					emsg = Resources.BlankVariableNameEncountered;
				}
				else
				{
					result = iMID + "_" + sName;
				}
			}
			catch (Exception ex)
			{
				emsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (emsg.Length > 0)
			{
				emsg = emsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				throw new Exception(emsg);
			}
			return result;
		}

		/// <summary>
		/// Maps the property name to a field (STEP becomes STEP_Renamed, MID becomes MIDB) and
		/// reads that public field; an unknown name returns PropertyNameIsNotRecognizedForClass
		/// with xObj null.
		/// </summary>
		public string GetProp(string sPropertyName, out object xObj)
		{
			string emsg = "";
			FieldInfo fieldInfo = null;
			xObj = null;
			try
			{
				emsg = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out var sFieldName);
				if (emsg.Length <= 0)
				{
					string name = ((!sFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase)) ? (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase) ? "MIDB" : sFieldName) : (sFieldName + "_Renamed"));
					fieldInfo = GetType().GetField(name);
					if (fieldInfo == null)
					{
						emsg = string.Format(Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
					}
					else
					{
						xObj = fieldInfo.GetValue(this);
					}
				}
			}
			catch (Exception ex)
			{
				emsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (emsg.Length > 0)
			{
				emsg = emsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return emsg;
		}

		/// <summary>
		/// Writes through AOLFieldValue.TheValue for column fields and assigns other fields
		/// directly, so setting OverallStatus needs a boxed int; a type mismatch comes back as
		/// error text.
		/// </summary>
		public string SetProp(string sPropertyName, object xObj)
		{
			string emsg = "";
			FieldInfo fieldInfo = null;
			try
			{
				emsg = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out var sFieldName);
				if (emsg.Length <= 0)
				{
					string name = ((!sFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase)) ? (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase) ? "MIDB" : sFieldName) : (sFieldName + "_Renamed"));
					fieldInfo = GetType().GetField(name);
					if (fieldInfo == null)
					{
						emsg = string.Format(Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
					}
					else
					{
						object value = fieldInfo.GetValue(this);
						if (value is AOLFieldValue aOLFieldValue)
						{
							aOLFieldValue.TheValue = xObj;
						}
						else
						{
							fieldInfo.SetValue(this, xObj);
						}
					}
				}
			}
			catch (Exception ex)
			{
				emsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (emsg.Length > 0)
			{
				emsg = emsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return emsg;
		}
	}
}
