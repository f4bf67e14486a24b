/*
 * Holds the rows of a READSUPSCRIPTS table in memory. ReadSupScriptsGroup.SetReadSupScripts
 * empties its dictionary and builds one ReadSupScripts per DataTable row, keyed by the text of the
 * row's AutoID column. Callers then read or write single fields by AutoID and property name: the
 * group finds the record and passes the call to the record's own GetProp or SetProp, which map the
 * name through AOLSystemHelper.GetFieldName and reach public fields by reflection. GetAutoIDList
 * gives the AutoIDs of the records that share one MID, put in order by their ID. Most methods
 * return an error string, empty on success, instead of throwing; ClearDictionary rethrows.
 */
using System.Reflection;
using System.Collections.Generic;
using System.Diagnostics;
using System;
using System.Data;

using AOLLocalization.Properties;

namespace WelraRel
{
	/// <summary>
	/// One table row; Case1 and Case2 are AOLFieldValue wrappers that also carry an IsUserEntered
	/// flag, while the other fields hold plain values.
	/// </summary>
	public class ReadSupScripts: IDisposable, IProjectDataRecord
	{
		public string Name;
		public short ID;
		/// <summary>
		/// Holds the MID column; GetProp and SetProp turn the mapped name "MID" into this field,
		/// and GetAutoIDList filters on it.
		/// </summary>
		public int MIDB;
		public AOLFieldValue Case1 = new AOLFieldValue("READSUPSCRIPTS", "CASE1");
		public AOLFieldValue Case2 = new AOLFieldValue("READSUPSCRIPTS", "CASE2");
		/// <summary>
		/// The same value, as text, is this record's key in ReadSupScriptsGroup.dicReadSupScripts.
		/// </summary>
		public int AutoID;

		public void Dispose()
		{		
			string sError = "";
			
			try
			{
				//**************************************************************************
				Dispose(true);
				// After Dispose(true) the finalizer is suppressed, so Dispose(false) is not run
				// again for this object.
				GC.SuppressFinalize(this);
				//**************************************************************************
			}
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (sError.Length > 0)
			{
				sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
		}
		private bool m_Disposed = false;
		/// <summary>
		/// The m_Disposed flag makes repeated calls do nothing; this class has no other state to
		/// free.
		/// </summary>
		protected virtual void Dispose(bool bIsdisposing)	
		{
			if (m_Disposed)
			{
				return;
			}
			//======================================
			m_Disposed = true;
		}		
		~ReadSupScripts()
		{
			Dispose(false);
		}
		/// <summary>
		/// Passed to GetFieldName so that property names are mapped against this table's columns.
		/// </summary>
		private static string m_TableNameU = "READSUPSCRIPTS";

		public string GetProp(string sPropertyName, out object xObj)
		{
			string sError = "";
			string sPosFieldNameU;
			FieldInfo xField = null;
			
			xObj = null;
			try
			{				
				sError = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sPosFieldNameU);
				// A mapping error skips the lookup and leaves xObj null.
				if (sError.Length > 0)
					goto ErrorExit;
				
				// GetField is case-sensitive and only sees public fields, so the mapped name must
				// match a declared field exactly.
				// The MID column is held in the member MIDB.
				if (sPosFieldNameU.Equals("MID", StringComparison.InvariantCultureIgnoreCase)) sPosFieldNameU = "MIDB";
				xField = this.GetType().GetField(sPosFieldNameU);

				if (xField == null)
				{
					sError = string.Format(Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
					goto ErrorExit;
				}
				else
				{
					// When the mapped field is Case1 or Case2, xObj is the AOLFieldValue wrapper
					// itself, not its TheValue.
					xObj = xField.GetValue(this);
				}
			}
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
		// Reached both by goto and by normal flow; the routine name is appended only when an error
		// is present.
		ErrorExit:
			if (sError.Length > 0)
			{
				sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sError;
		}
		//same as GetProp
		public string SetProp(string sPropertyName, object xObj)
		{
			string sError = "";
			FieldInfo xField = null;
			string sPosFieldNameU;
			
			try
			{
				sError = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sPosFieldNameU);
				if (sError.Length > 0)
					goto ErrorExit;

				//====================================				
				// The MID column is held in the member MIDB.
				if (sPosFieldNameU.Equals("MID", StringComparison.InvariantCultureIgnoreCase)) sPosFieldNameU = "MIDB";
				xField = this.GetType().GetField(sPosFieldNameU);

				if (xField == null)
				{
					sError = string.Format(Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
					goto ErrorExit;
				}
				else
				{
					// For a wrapper field, only TheValue is replaced, so the same AOLFieldValue
					// instance and its IsUserEntered flag are kept.
					AOLFieldValue xFV = xField.GetValue(this) as AOLFieldValue;
					if (xFV != null)
					{
						xFV.TheValue = xObj;
					}
					else
					{
						// xObj must be of a type the field accepts, for example a short for ID; an
						// int passed for ID makes SetValue throw, and the catch below returns that
						// as the error.
						xField.SetValue(this, xObj);
					}
				}
			}
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
		ErrorExit:
			if (sError.Length > 0)
			{
				sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sError;
	//**************************************
		}//.SetProp
	}//.ReadSupScripts
	
	public class ReadSupScriptsGroup: IProjectDataRecordGroup, IDisposable
    {
		/// <summary>
		/// Keyed by the AutoID column text; Dictionary.Add throws on a repeated AutoID, which ends
		/// the load with an error.
		/// </summary>
		public Dictionary<string, ReadSupScripts> dicReadSupScripts;
		
		public string SetReadSupScripts(DataTable rs)
		{
			string sError = "";
			
            try
            {
				// Clearing first makes a reload replace the earlier contents instead of merging
				// with them.
				ClearDictionary();

				ReadSupScripts xR;
				string sIDB;
				
				foreach (DataRow vR in rs.Rows)
				{
	                sIDB = vR["AutoID"].ToString();
	                
					xR = new ReadSupScripts();
					// The record is added before its fields are filled, so if a later parse fails
					// it stays in the dictionary with default values and the loop stops there.
					dicReadSupScripts.Add(sIDB, xR);
					
					// A database null comes back as DBNull.Value, whose ToString is empty, so Name
					// is "" in that case as well.
					if (vR["Name"] == null)
					{
						xR.Name = "";
					}
					else
					{
						xR.Name = vR["Name"].ToString();
					}
					// Int16.Parse throws on empty text or on values outside -32768..32767, for
					// example "40000", which ends the load.
					xR.ID = Int16.Parse(vR["ID"].ToString());
					xR.MIDB = Int32.Parse(vR["MID"].ToString());
					xR.Case1.TheValue = vR["Case1"];
					// The cast needs a boolean column value; a DBNull here throws
					// InvalidCastException.
					xR.Case1.IsUserEntered = (bool)vR["Case1UserEntered"];
					xR.Case2.TheValue = vR["Case2"];
					xR.Case2.IsUserEntered = (bool)vR["Case2UserEntered"];
					xR.AutoID = Int32.Parse(vR["AutoID"].ToString());
				}//.foreach
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
			if (sError.Length > 0)
			{
				sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sError;
		}
		
		public ReadSupScriptsGroup()
		{
			dicReadSupScripts = new Dictionary<string, ReadSupScripts>();
		}
		
		public void Dispose()
		{		
			string sError = "";
			
			try
			{
				//**************************************************************************
				Dispose(true);
				GC.SuppressFinalize(this);
				//**************************************************************************
			}
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (sError.Length > 0)
			{
				sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
		}

		private bool m_Disposed = false;
		protected virtual void Dispose(bool bIsdisposing)	
		{
			if (m_Disposed)
			{
				return;
			}
			// Only the Dispose() path clears the dictionary; the finalizer path does not touch
			// managed objects.
			if (bIsdisposing)	
			{
				//.*** Free other state (managed objects)
				dicReadSupScripts.Clear();
			}
			//======================================
			m_Disposed = true;
		}
		~ReadSupScriptsGroup()
		{
			Dispose(false);
		}
		
		public void ClearDictionary()
		{
			string sError = "";
			
			try
			{
				dicReadSupScripts.Clear();
			}
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (sError.Length > 0)
			{
				sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				// Unlike the other methods, this one throws, so SetReadSupScripts reports the
				// failure through its own catch.
				throw new Exception(sError);
			}
		}
		public void ClearCache()
		{
			ClearDictionary();
		}
		
		public string GetProp(string sAutoID, string sPropertyName, out object xObj)
		{
			string sError = "";
			xObj = null;
			
			try
			{
				// An unknown AutoID gives a NameNotRecognized message instead of a
				// KeyNotFoundException.
				if (dicReadSupScripts.ContainsKey(sAutoID) == false)
				{
					sError = string.Format(Resources.NameNotRecognized, sAutoID);
					goto ErrorExit;
				}
				
                //go retrieve the property requested
                sError = dicReadSupScripts[sAutoID].GetProp(sPropertyName, out xObj);
                if (sError.Length > 0)
                {
                    goto ErrorExit;
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
        ErrorExit:
            if (sError.Length > 0)
            {
                sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
			return sError;
		}
		//************************************
		public string SetProp(string sAutoID, string sPropertyName, object xObj)
		{
			string sError = "";

			try
			{
				if (dicReadSupScripts.ContainsKey(sAutoID) == false)
				{
					sError = string.Format(Resources.NameNotRecognized, sAutoID);
					goto ErrorExit;
				}

	            //go update the property requested
	            sError = dicReadSupScripts[sAutoID].SetProp(sPropertyName, xObj);
	            if (sError.Length > 0)
	            {
	                goto ErrorExit;
	            }

	        }
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
		ErrorExit:
			if (sError.Length > 0)
			{
				sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sError;
		}		
	//**************************************
		public string GetAutoIDList(int iMID, out string sAutoIDs)
		{
			string sError = "";
			List<string> sList = null;
			sAutoIDs = "";
			
			try
			{
				sList = new List<string>();
				// arrIDs is kept parallel to sList, so index i of each belongs to the same record.
				List<short> arrIDs = new List<short>();
				
				foreach (ReadSupScripts xR in dicReadSupScripts.Values)
				{
					//filter class's dictionary values by parent ID
					if (xR.MIDB == iMID)
					{
						sList.Add(xR.AutoID.ToString());
						arrIDs.Add(xR.ID);
					}
				}
				
				// SortStringListByIntList reorders sList by the paired ID values; any error it
				// returns skips the join.
				sError = AOLSort.SortStringListByIntList(arrIDs, ref sList);
				if (sError != "")
					goto ErrorExit;

				// The AutoIDs are joined with AOLConstants.StringSemicolon; when no record has MID
				// iMID, the result is an empty string and no error.
				sAutoIDs = string.Join(AOLConstants.StringSemicolon, sList);
            }
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
		ErrorExit:
			if (sError.Length > 0)
			{
				sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sError;
		}//.GetAutoIDList
    //*************************************
        public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
	    {
			string sError = "";
			xPDR = null;
			
			try
			{
				if (dicReadSupScripts.ContainsKey(sKey) == false)
				{
					sError = string.Format(Resources.KeyNotRecognized, sKey);
					goto ErrorExit;
				}
				// The cached instance itself is returned, so changes made through xPDR change the
				// record held in the dictionary.
				xPDR = this.dicReadSupScripts[sKey];
			}
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
        ErrorExit:
            if (sError.Length > 0)
            {
                sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
			return sError;
		}//.GetProjectDataRecord

    }//.ReadSupScriptsGroup
}
