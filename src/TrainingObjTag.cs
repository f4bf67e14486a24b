/*
 * Holds one row of the TRAININGOBJTAGS table as public fields, lets callers read and write those
 * fields by property name through reflection, and builds a composite variable name from a fixed
 * model number, the training object ID and Name. Column values live in AOLFieldValue objects bound
 * to this table and a column, while IDs and flags are plain fields. GetProp and SetProp report
 * problems as returned error text, whereas GetVarFullName and the APEOVarCxsFullName setter throw.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using AOLLocalization.Properties;

namespace WelraRel
{
	public class TrainingObjTag : IDisposable, IProjectDataRecord
	{
		/// <summary>
		/// Table key passed to AOLSystemHelper.GetFieldName so a property name can be mapped to
		/// this table's field name.
		/// </summary>
		private static string m_TableNameU = "TRAININGOBJTAGS";

		public string CustomVarPhysicalTypeDisplayName;

		public int TrainingObjID;

		public int AutoID;

		public bool Updated;

		private bool m_Disposed;

		private string m_APEOVarCxsFullName;

		/// <summary>
		/// The setter stores only names that start with the fixed flowsheet prefix, compared
		/// without case; a null, empty or other value leaves the old value in place with no error.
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
					// The rethrown message carries the original message, the stack trace and a
					// Routine= suffix naming the type and method, the same layout used by every
					// method here.
					sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
					throw new Exception(sErr);
				}
			}
		}

		/// <summary>
		/// Each column field is created already bound to its table and column, and SetProp writes
		/// into these objects rather than replacing them.
		/// </summary>
		public AOLFieldValue Name = new AOLFieldValue("TRAININGOBJTAGS", "NAME");

		public AOLFieldValue Description = new AOLFieldValue("TRAININGOBJTAGS", "DESCRIPTION");

		public AOLFieldValue TID = new AOLFieldValue("TRAININGOBJTAGS", "TID");

		public AOLFieldValue Include = new AOLFieldValue("TRAININGOBJTAGS", "INCLUDE");

		public AOLFieldValue VID = new AOLFieldValue("TRAININGOBJTAGS", "VID");

		public AOLFieldValue IsIndependent = new AOLFieldValue("TRAININGOBJTAGS", "ISINDEPENDENT");

		public AOLFieldValue CustomVarName = new AOLFieldValue("TRAININGOBJTAGS", "CUSTOMVARNAME");

		public AOLFieldValue CustomVarUnitType = new AOLFieldValue("TRAININGOBJTAGS", "CUSTOMVARUNITTYPE");

		public AOLFieldValue CustomVarUnits = new AOLFieldValue("TRAININGOBJTAGS", "CUSTOMVARUNITS");

		public AOLFieldValue IsCustomVar = new AOLFieldValue("TRAININGOBJTAGS", "ISCUSTOMVAR");

		public AOLFieldValue Miscellaneous = new AOLFieldValue("TRAININGOBJTAGS", "MISCELLANEOUS");

		/// <summary>
		/// New tags start marked as updated.
		/// </summary>
		public TrainingObjTag()
		{
			Updated = true;
		}

		/// <summary>
		/// Only sets m_Disposed, as the class holds nothing to release; an exception inside is
		/// caught and not passed on.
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

		~TrainingObjTag()
		{
			Dispose(bIsdisposing: false);
		}

		/// <summary>
		/// Uses model number 1 with this tag's TrainingObjID and Name; TrainingObjID 7 and Name
		/// "Flow" give "1_7_Flow".
		/// </summary>
		public string GetVarFullName()
		{
			string emsg = "";
			string result = "";
			try
			{
				result = GetVarFullName(1, TrainingObjID, Name.GetStringValue());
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
		/// Only iMID and the name are checked: iMID of zero or less, or an empty name, throws with
		/// a localized message, and a null name throws through the caught NullReferenceException.
		/// trainingObjId is used as given, so 0 yields "1_0_Flow".
		/// </summary>
		public static string GetVarFullName(int iMID, int trainingObjId, string sName)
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
					result = string.Format("{0}_{1}_{2}", iMID, trainingObjId, sName);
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
		/// Looks up the field name for sPropertyName, applies two renames (a STEP field becomes
		/// STEP_Renamed, the MID property becomes MIDB), then reads that public field by
		/// reflection. GetField matches case-sensitively and finds fields only, so
		/// APEOVarCxsFullName cannot be read this way. xObj stays null on any error, and for column
		/// fields it receives the AOLFieldValue object itself.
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
		/// Resolves the field as GetProp does. A field holding an AOLFieldValue keeps its object
		/// and only TheValue is replaced; any other field is assigned directly, and a value of the
		/// wrong type makes SetValue throw, which comes back as error text.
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
