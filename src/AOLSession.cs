/*
 * Holds the settings and working names of one session: the case document handle and file names,
 * the model name, project location, server, permanent and temporary project names and folders,
 * mapped model ID, published state and case and project directories. Both constructors run
 * Initialize first, which gives each field its default, and all later state is set only through
 * the properties. Each property stores and returns its value as given, except ModelName, whose
 * setter also derives ModelNameWOExt. The Changed flags are independent booleans that callers set
 * themselves.
 */
using System;
using System.IO;

namespace WelraRel
{
	public class AOLSession
	{
		/// <summary>
		/// Stays 0 unless the long constructor or the SimCaseDocHandle setter supplies a handle.
		/// </summary>
		private long m_SimCaseDocHandle;
		private string m_SimCaseFileName;
		private string m_SimCaseFilePathName;
		private string m_ModelName;
		private string m_ModelNameWOExt;
		private bool m_UseProjectLocationChanged;
		private bool m_ProjectLocationChanged;
		private bool m_ServerNameChanged;
		private bool m_PermanentProjectNameChanged;
		private bool m_MappedModelNameChanged;
		private bool m_UseProjectLocation;
		private string m_ProjectLocation;
		private string m_ServerName;
		private string m_PermanentProjectName;
		private string m_MappedModelName;
		private string m_TempProjectFolderName;
		private string m_TempProjectName;
		private string m_TempCaseFileFullNameWOExt;
		private string m_TempCaseFileNameWOExt = "";
		private int m_MappedModelID;
		private int m_Published;
		private string m_CaseFileName;
		private string m_CasePath;
		private string m_ProjectTopDir;
		private string m_NewProjectTopDir;
		private LocationInAOLProjectEnum m_LocationInAOLProject;
		private string m_AOLProjectTopDir;

		/// <summary>
		/// Initialize must run before the handle is stored, because it resets m_SimCaseDocHandle to
		/// 0 and would otherwise overwrite the value passed in.
		/// </summary>
		public AOLSession(long iSimCaseDocHandle)
		{
			Initialize();

			m_SimCaseDocHandle = iSimCaseDocHandle;
		}

		public AOLSession()
		{
			Initialize();
		}

		/// <summary>
		/// Gives each field its default: empty strings, 0, false, with two exceptions noted below.
		/// On an exception it throws a new Exception whose message carries the original message,
		/// stack trace and the routine name.
		/// </summary>
		private void Initialize()
		{
			string sErr = "";

			try
			{
				m_SimCaseDocHandle = 0;
				m_SimCaseFileName = "";
				m_SimCaseFilePathName = "";
				m_ModelName = "";
				m_ModelNameWOExt = "";
				m_UseProjectLocationChanged = false;
                m_ProjectLocationChanged = false;
				m_ServerNameChanged = false;
                m_PermanentProjectNameChanged = false;
				m_MappedModelNameChanged = false;
				// The one flag that starts true, so a new session uses the project location until
				// a caller turns it off.
				m_UseProjectLocation = true;
                m_ProjectLocation = "";
                m_ServerName = "";
                m_PermanentProjectName = "";
                m_MappedModelName = "";
				m_TempProjectFolderName = "";
				m_TempProjectName = "";
				m_TempCaseFileFullNameWOExt = "";
                m_TempCaseFileNameWOExt = "";
                m_MappedModelID = 0;
				m_Published = 0;
				m_CaseFileName = "";
				m_CasePath = "";
                m_NewProjectTopDir = "";
                m_ProjectTopDir = "";
				m_AOLProjectTopDir = "";
				// A new session starts as Neither until a caller sets another
				// LocationInAOLProjectEnum value.
				m_LocationInAOLProject = LocationInAOLProjectEnum.Neither;
			}
			catch (Exception ex)
			{
				sErr = ex.Message + "\r\n" + ex.StackTrace;
				goto cleanup;
			}

		// Reached with an empty sErr on the normal path as well, so nothing is thrown unless the
		// catch filled it.
		cleanup:
			if (sErr.Length > 0)
			{
				// The appended text reads like "Routine=AOLSession.Void Initialize()", from the
				// reflected type name and the method signature.
				sErr = sErr + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
				throw new Exception(sErr);
			}
		}

		public long SimCaseDocHandle
		{
			get
			{
				return m_SimCaseDocHandle;
			}
			set
			{
				m_SimCaseDocHandle = value;
			}
		}

		public string SimCaseFileName
		{
			get
			{
				return m_SimCaseFileName;
			}
			set
			{
				m_SimCaseFileName = value;
			}
		}

		public string SimCaseFilePathName
		{
			get
			{
				return m_SimCaseFilePathName;
			}
			set
			{
				m_SimCaseFilePathName = value;
			}
		}

		public string ModelName
		{
			get
			{
				return m_ModelName;
			}
			set
			{
				m_ModelName = value;
				// Path.GetFileNameWithoutExtension drops the directory and the last extension, so
				// "C:\cases\Plant.v2.hsc" gives "Plant.v2"; a null name gives null.
				m_ModelNameWOExt = Path.GetFileNameWithoutExtension(m_ModelName);
			}
		}

		/// <summary>
		/// Read-only; it changes only when ModelName is set, so the two always stay in step.
		/// </summary>
		public string ModelNameWOExt
		{
			get
			{
				return m_ModelNameWOExt;
			}
		}

		/// <summary>
		/// None of the Changed flags is set by the setter of the value it refers to; for example,
		/// assigning ProjectLocation leaves ProjectLocationChanged as it was, so callers must mark
		/// changes themselves.
		/// </summary>
		public bool UseProjectLocationChanged
		{
			get
			{
				return m_UseProjectLocationChanged;
			}
			set
			{
				m_UseProjectLocationChanged = value;
			}
		}

		public bool ProjectLocationChanged
		{
			get
			{
				return m_ProjectLocationChanged;
			}
			set
			{
				m_ProjectLocationChanged = value;
			}
		}

		public bool ServerNameChanged
		{
			get
			{
				return m_ServerNameChanged;
			}
			set
			{
				m_ServerNameChanged = value;
			}
		}

		public bool PermanentProjectNameChanged
		{
			get
			{
				return m_PermanentProjectNameChanged;
			}
			set
			{
				m_PermanentProjectNameChanged = value;
			}
		}

		public bool MappedModelNameChanged
		{
			get
			{
				return m_MappedModelNameChanged;
			}
			set
			{
				m_MappedModelNameChanged = value;
			}
		}

		public bool UseProjectLocation
		{
			get
			{
				return m_UseProjectLocation;
			}
			set
			{
				m_UseProjectLocation = value;
			}
		}

		public string ProjectLocation
		{
			get
			{
				return m_ProjectLocation;
			}
			set
			{
				m_ProjectLocation = value;
			}
		}

		public string ServerName
		{
			get
			{
				return m_ServerName;
			}
			set
			{
				m_ServerName = value;
			}
		}

		public string PermanentProjectName
		{
			get
			{
				return m_PermanentProjectName;
			}
			set
			{
				m_PermanentProjectName = value;
			}
		}

		public string MappedModelName
		{
			get
			{
				return m_MappedModelName;
			}
			set
			{
				m_MappedModelName = value;
			}
		}

		public string TempProjectFolderName
		{
			get
			{
				return m_TempProjectFolderName;
			}
			set
			{
				m_TempProjectFolderName = value;
			}
		}

		public string TempProjectName
		{
			get
			{
				return m_TempProjectName;
			}
			set
			{
				m_TempProjectName = value;
			}
		}

		public string TempCaseFileFullNameWOExt
		{
			get
			{
				return m_TempCaseFileFullNameWOExt;
			}
			set
			{
				m_TempCaseFileFullNameWOExt = value;
			}
		}

        public string TempCaseFileNameWOExt
        {
            get
            {
                return m_TempCaseFileNameWOExt;
            }
            set
            {
                m_TempCaseFileNameWOExt = value;
            }
        }

        public int MappedModelID
		{
			get
			{
				return m_MappedModelID;
			}
			set
			{
				m_MappedModelID = value;
			}
		}

		public int Published
		{
			get
			{
				return m_Published;
			}
			set
			{
				m_Published = value;
			}
		}

		public string CaseFileName
		{
			get
			{
				return m_CaseFileName;
			}
			set
			{
				m_CaseFileName = value;
			}
		}

		public string CasePath
		{
			get
			{
				return m_CasePath;
			}
			set
			{
				m_CasePath = value;
			}
		}

        public string ProjectTopDir
        {
            get
            {
                return m_ProjectTopDir;
            }
            set
            {
                m_ProjectTopDir = value;
            }
        }

        public string NewProjectTopDir
		{
			get
			{
				return m_NewProjectTopDir;
			}
			set
			{
				m_NewProjectTopDir = value;
			}
		}

		public LocationInAOLProjectEnum LocationInAOLProject
		{
			get
			{
				return m_LocationInAOLProject;
			}
			set
			{
				m_LocationInAOLProject = value;
			}
		}

		public string AOLProjectTopDir
		{
			get
			{
				return m_AOLProjectTopDir;
			}
			set
			{
				m_AOLProjectTopDir = value;
			}
		}
	}
}
