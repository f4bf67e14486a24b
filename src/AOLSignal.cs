/*
 * Holds one named signal with its TID, MID, PRMID, source flag and DCS flag. The constructor runs
 * Initialize for the defaults, stores the name and lets SignalUtils.UpdateSrcFlag adjust the
 * source flag from that name; any error string from either step is thrown as an Exception. The
 * name is fixed at construction, and the other values are set through their properties afterwards.
 */
using System;

namespace WelraRel
{
	public class AOLSignal
	{
		private string m_Name;
		private int m_iTID;
		private short m_PRMID;
		private string m_SrcFlag;
		private short m_DcsFlag;
		private int m_MID;

		public AOLSignal(string sName)
		{
			string sErr;

			try
			{
				sErr = Initialize();
				if (sErr != "")
				{
					goto cleanup;
				}

				m_Name = sName;
				// Runs after Initialize, so UpdateSrcFlag receives the default "I" by ref and may
				// replace it; a non-empty return string counts as failure.
				sErr = SignalUtils.UpdateSrcFlag(m_Name, ref m_SrcFlag);
				if (sErr != "")
				{
					goto cleanup;
				}
			}
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
                goto cleanup;
            }

		cleanup:
			if (sErr != "")
			{
				sErr = sErr + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
				// When Initialize failed, its message already ends with its own Routine line, so
				// the thrown text carries two Routine lines, the inner one first.
				throw new Exception(sErr);
			}
		}

		private string Initialize()
		{
			string sErr = "";

			try
			{
				// TID and PRMID are not set here and keep the field default 0.
				m_SrcFlag = "I";
				m_DcsFlag = 0;
				m_MID = 0;
			}
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
                goto cleanup;
            }

		cleanup:
			if (sErr != "")
			{
				sErr = sErr + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}

			return sErr;
		}

		public string Name
		{
			get
			{
				return m_Name;
			}
		}

		public int TID
		{
			get
			{
				return m_iTID;
			}
			set
			{
				m_iTID = value;
			}
		}

		public int MID
		{
			get
			{
				return m_MID;
			}
			set
			{
				m_MID = value;
			}
		}

		public short PRMID
		{
			get
			{
				return m_PRMID;
			}
			set
			{
				m_PRMID = value;
			}
		}

		public string SrcFlag
		{
			get
			{
				return m_SrcFlag;
			}
			set
			{
				m_SrcFlag = value;
			}
		}

		public short DcsFlag
		{
			get
			{
				return m_DcsFlag;
			}
			set
			{
				m_DcsFlag = value;
			}
		}
	}
}
