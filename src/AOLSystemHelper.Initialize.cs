/*
 * Builds the table and field metadata held in this class's static fields, plus per-table arrays of
 * configuration timestamp indices. InitializeSchema reads the schema text embedded in the assembly
 * and parses it with LoadSchema into the table and field dictionaries. It then runs further setup
 * steps in a fixed order, stopping at the first one that reports an error. Each per-table
 * Initialize…Schema method looks up timestamp indices by key string and stores them in a static
 * array in a fixed slot order. Every method guards its work with a static flag that is set only
 * after the work completes, so repeat calls do nothing and a failed call is retried. Errors come
 * back as returned text rather than exceptions, and an empty string means success.
 */
#region NameSpaces
using System;
using System.Globalization;
using System.Reflection;
#endregion NameSpaces

namespace WelraRel
{
	public static partial  class AOLSystemHelper
	{
		#region Initialize
		#region Initialize - ResultsPlots
		/// <summary>
		/// Stores the index GetCfgTimeStampIndex returns for each of the 16 ResultsPlots keys, in
		/// slots 0 to 15. The slot number ties a key to a position, so inserting a key in the
		/// middle shifts every later slot. The array must hold at least 16 elements; writing to a
		/// missing slot throws IndexOutOfRangeException, which the catch turns into returned text.
		/// The key strings must match exactly; note that the added and deleted keys use
		/// RESULTSPLOT_ rather than RESULTSPLOTS_.
		/// </summary>
		public static string InitializeResultsPlotsSchema()
		{
			string strErrMsg = "";

			try
			{
				// The flag is set only after the last slot is written. If a lookup throws part
				// way, the flag stays false and the next call redoes every lookup from slot 0;
				// once the flag is set, later calls return an empty string at once.
				if (m_bResultsPlotsSchemaInitialized == false)
				{
					m_arrResultsPlotsCfgTimeStampIndex[ 0] = GetCfgTimeStampIndex("RESULTSPLOTS_NAME");
					m_arrResultsPlotsCfgTimeStampIndex[ 1] = GetCfgTimeStampIndex("RESULTSPLOTS_INCLUDEDRESULTSSETS");
					m_arrResultsPlotsCfgTimeStampIndex[ 2] = GetCfgTimeStampIndex("RESULTSPLOTS_EXCLUDEDRESULTSSETS");
					m_arrResultsPlotsCfgTimeStampIndex[ 3] = GetCfgTimeStampIndex("RESULTSPLOTS_TIMEASXAXIS");
					m_arrResultsPlotsCfgTimeStampIndex[ 4] = GetCfgTimeStampIndex("RESULTSPLOTS_XVARIABLE");
					m_arrResultsPlotsCfgTimeStampIndex[ 5] = GetCfgTimeStampIndex("RESULTSPLOTS_YVARIABLES");
					m_arrResultsPlotsCfgTimeStampIndex[ 6] = GetCfgTimeStampIndex("RESULTSPLOTS_STARTTIMEFILTERON");
					m_arrResultsPlotsCfgTimeStampIndex[ 7] = GetCfgTimeStampIndex("RESULTSPLOTS_STARTTIMEDATE");
					m_arrResultsPlotsCfgTimeStampIndex[ 8] = GetCfgTimeStampIndex("RESULTSPLOTS_STARTTIMETIME");
					m_arrResultsPlotsCfgTimeStampIndex[ 9] = GetCfgTimeStampIndex("RESULTSPLOTS_ENDTIMEFILTERON");
					m_arrResultsPlotsCfgTimeStampIndex[10] = GetCfgTimeStampIndex("RESULTSPLOTS_ENDTIMEDATE");
					m_arrResultsPlotsCfgTimeStampIndex[11] = GetCfgTimeStampIndex("RESULTSPLOTS_ENDTIMETIME");
					m_arrResultsPlotsCfgTimeStampIndex[12] = GetCfgTimeStampIndex("RESULTSPLOTS_YACTIVEFLAGS");
					m_arrResultsPlotsCfgTimeStampIndex[13] = GetCfgTimeStampIndex("RESULTSPLOTS_ID");
					m_arrResultsPlotsCfgTimeStampIndex[14] = GetCfgTimeStampIndex("RESULTSPLOT_ADDED");
					m_arrResultsPlotsCfgTimeStampIndex[15] = GetCfgTimeStampIndex("RESULTSPLOT_DELETED");

					m_bResultsPlotsSchemaInitialized = true;
				}
			}
			catch(Exception exc)
			{
				// The exception does not propagate: its message and stack trace, joined by CRLF,
				// become the return value, so a caller learns of the failure only by checking for
				// a non-empty string.
				strErrMsg = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (strErrMsg.Length > 0)
				strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return strErrMsg;
		}
		#endregion Initialize - ResultsPlots
		#region Initialize - RunSequences
		/// <summary>
		/// Same pattern as the ResultsPlots method over nine RunSequences keys in slots 0 to 8. It
		/// has its own flag, so this table's slots are filled or retried independently of every
		/// other table.
		/// </summary>
		public static string InitializeRunSequencesSchema()
		{
			string strErrMsg = "";

			try
			{
				if (m_bRunSequencesSchemaInitialized == false)
				{
					m_arrRunSequencesCfgTimeStampIndex[0] = GetCfgTimeStampIndex("RUNSEQUENCES_NAME");
					m_arrRunSequencesCfgTimeStampIndex[1] = GetCfgTimeStampIndex("RUNSEQUENCES_MID");
					m_arrRunSequencesCfgTimeStampIndex[2] = GetCfgTimeStampIndex("RUNSEQUENCES_DESCRIPTION");
					m_arrRunSequencesCfgTimeStampIndex[3] = GetCfgTimeStampIndex("RUNSEQUENCES_ACTIVE");
					m_arrRunSequencesCfgTimeStampIndex[4] = GetCfgTimeStampIndex("RUNSEQUENCES_STATUS");
					m_arrRunSequencesCfgTimeStampIndex[5] = GetCfgTimeStampIndex("RUNSEQUENCES_ORDER");
					m_arrRunSequencesCfgTimeStampIndex[6] = GetCfgTimeStampIndex("RUNSEQUENCES_SEQID");
					m_arrRunSequencesCfgTimeStampIndex[7] = GetCfgTimeStampIndex("RUNSEQUENCE_ADDED");
					m_arrRunSequencesCfgTimeStampIndex[8] = GetCfgTimeStampIndex("RUNSEQUENCE_DELETED");

					m_bRunSequencesSchemaInitialized = true;
				}
			}
			catch(Exception exc)
			{
				strErrMsg = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (strErrMsg.Length > 0)
				strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return strErrMsg;
		}
		#endregion Initialize - RunSequences
		#region Initialize - Sections
		public static string InitializeSectionsSchema()
		{
			string strErrMsg = "";

			try
			{
				if (m_bSectionsSchemaInitialized == false)
				{
					m_bSectionsSchemaInitialized = true;
				}
			}
			catch(Exception exc)
			{
				strErrMsg = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (strErrMsg.Length > 0)
				strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return strErrMsg;
		}
		#endregion Initialize - Sections
		#region Initialize - Setup
		/// <summary>
		/// Same pattern over the 70 Setup keys in slots 0 to 69; the array must hold at least 70
		/// elements. One throwing lookup leaves the flag false, and the next call repeats all 70
		/// lookups.
		/// </summary>
		public static string InitializeSetupSchema()
		{
			string strErrMsg = "";

			try
			{
				if (m_bSetupSchemaInitialized == false)
				{
					m_arrSetupCfgTimeStampIndex[ 0] = GetCfgTimeStampIndex("SETUP_PROJECTNAME");
					m_arrSetupCfgTimeStampIndex[ 1] = GetCfgTimeStampIndex("SETUP_VERSION");
					m_arrSetupCfgTimeStampIndex[ 2] = GetCfgTimeStampIndex("SETUP_DESCRIPTION");
					m_arrSetupCfgTimeStampIndex[ 3] = GetCfgTimeStampIndex("SETUP_AMBIENTPRESSURE");
					m_arrSetupCfgTimeStampIndex[ 4] = GetCfgTimeStampIndex("SETUP_FTPASSWORD");
					m_arrSetupCfgTimeStampIndex[ 5] = GetCfgTimeStampIndex("SETUP_MAXLOGFILESIZE");
					m_arrSetupCfgTimeStampIndex[ 6] = GetCfgTimeStampIndex("SETUP_UPDATEINTERVAL");
					m_arrSetupCfgTimeStampIndex[ 7] = GetCfgTimeStampIndex("SETUP_INITTIMEOUT");
					m_arrSetupCfgTimeStampIndex[ 8] = GetCfgTimeStampIndex("SETUP_CASE1TIMEOUT");
					m_arrSetupCfgTimeStampIndex[ 9] = GetCfgTimeStampIndex("SETUP_SSCOLFREQ");
					m_arrSetupCfgTimeStampIndex[10] = GetCfgTimeStampIndex("SETUP_SSCALCFREQ");
					m_arrSetupCfgTimeStampIndex[11] = GetCfgTimeStampIndex("SETUP_SSOFFSET");
					m_arrSetupCfgTimeStampIndex[12] = GetCfgTimeStampIndex("SETUP_SSRESFREQ");
					m_arrSetupCfgTimeStampIndex[13] = GetCfgTimeStampIndex("SETUP_SSMAXBADVALUES");
					m_arrSetupCfgTimeStampIndex[14] = GetCfgTimeStampIndex("SETUP_SSMAXBADTAGS");
					m_arrSetupCfgTimeStampIndex[15] = GetCfgTimeStampIndex("SETUP_SSCYCLETOL");
					m_arrSetupCfgTimeStampIndex[16] = GetCfgTimeStampIndex("SETUP_SSDEVSTATFLAG");
					m_arrSetupCfgTimeStampIndex[17] = GetCfgTimeStampIndex("SETUP_SSFLATLINECOUNT");
					m_arrSetupCfgTimeStampIndex[18] = GetCfgTimeStampIndex("SETUP_CVTBSAVEFREQ");
					m_arrSetupCfgTimeStampIndex[19] = GetCfgTimeStampIndex("SETUP_EOMODEL");
					m_arrSetupCfgTimeStampIndex[20] = GetCfgTimeStampIndex("SETUP_MESSAGELEVEL");
					m_arrSetupCfgTimeStampIndex[21] = GetCfgTimeStampIndex("SETUP_NUMHISTDIR");
					m_arrSetupCfgTimeStampIndex[22] = GetCfgTimeStampIndex("SETUP_MINHISTFAILEDDIR");
					m_arrSetupCfgTimeStampIndex[23] = GetCfgTimeStampIndex("SETUP_MINHISTSOLVEDIR");
					m_arrSetupCfgTimeStampIndex[24] = GetCfgTimeStampIndex("SETUP_SAVEFILESTOHIST");
					m_arrSetupCfgTimeStampIndex[25] = GetCfgTimeStampIndex("SETUP_ADDFILESTOHIST");
					m_arrSetupCfgTimeStampIndex[26] = GetCfgTimeStampIndex("SETUP_DISABLECIMIO");
					m_arrSetupCfgTimeStampIndex[27] = GetCfgTimeStampIndex("SETUP_RESTINITSPECS");
					m_arrSetupCfgTimeStampIndex[28] = GetCfgTimeStampIndex("SETUP_CONNECTLISTSIZE");
					m_arrSetupCfgTimeStampIndex[29] = GetCfgTimeStampIndex("SETUP_CIMIOSMARTDESC");
					m_arrSetupCfgTimeStampIndex[30] = GetCfgTimeStampIndex("SETUP_CIMIOSMARTUNITS");
					m_arrSetupCfgTimeStampIndex[31] = GetCfgTimeStampIndex("SETUP_CIMIOAGDESC");
					m_arrSetupCfgTimeStampIndex[32] = GetCfgTimeStampIndex("SETUP_CIMIOAGUNITS");
					m_arrSetupCfgTimeStampIndex[33] = GetCfgTimeStampIndex("SETUP_TREATSUSPECTEDASGOOD");
					m_arrSetupCfgTimeStampIndex[34] = GetCfgTimeStampIndex("SETUP_DEBUGPRINTLEVEL");
					m_arrSetupCfgTimeStampIndex[35] = GetCfgTimeStampIndex("SETUP_SYSLOGRESETCOUNT");
					m_arrSetupCfgTimeStampIndex[36] = GetCfgTimeStampIndex("SETUP_ALLOWNONCRITWRFAILS");
					m_arrSetupCfgTimeStampIndex[37] = GetCfgTimeStampIndex("SETUP_DISSPECCHANGES");
					m_arrSetupCfgTimeStampIndex[38] = GetCfgTimeStampIndex("SETUP_MODELWDOGCOUNT");
					m_arrSetupCfgTimeStampIndex[39] = GetCfgTimeStampIndex("SETUP_URLFORWSDLFILE");
					m_arrSetupCfgTimeStampIndex[40] = GetCfgTimeStampIndex("SETUP_CHANGELOGSIZE");
					m_arrSetupCfgTimeStampIndex[41] = GetCfgTimeStampIndex("SETUP_RESTOREAFTERRUN");
					m_arrSetupCfgTimeStampIndex[42] = GetCfgTimeStampIndex("SETUP_DATASOURCEFORIMPORT");
					m_arrSetupCfgTimeStampIndex[43] = GetCfgTimeStampIndex("SETUP_STARTDATEFORIMPORT");
					m_arrSetupCfgTimeStampIndex[44] = GetCfgTimeStampIndex("SETUP_STARTTIMEFORIMPORT");
					m_arrSetupCfgTimeStampIndex[45] = GetCfgTimeStampIndex("SETUP_ENDDATEFORIMPORT");
					m_arrSetupCfgTimeStampIndex[46] = GetCfgTimeStampIndex("SETUP_ENDTIMEFORIMPORT");
					m_arrSetupCfgTimeStampIndex[47] = GetCfgTimeStampIndex("SETUP_USEPROJECTWIDESCHEDULE");
					m_arrSetupCfgTimeStampIndex[48] = GetCfgTimeStampIndex("SETUP_RUNSEQUENCEAOAP");
					m_arrSetupCfgTimeStampIndex[49] = GetCfgTimeStampIndex("SETUP_RUNSEQUENCEINTERVAL");
					m_arrSetupCfgTimeStampIndex[50] = GetCfgTimeStampIndex("SETUP_RUNSEQUENCEINTERVALUNITS");
					m_arrSetupCfgTimeStampIndex[51] = GetCfgTimeStampIndex("SETUP_NORMALIZATIONTHRESHOLD");
					m_arrSetupCfgTimeStampIndex[52] = GetCfgTimeStampIndex("SETUP_ABSOLUTETOLERANCE");
					m_arrSetupCfgTimeStampIndex[53] = GetCfgTimeStampIndex("SETUP_RELATIVETOLERANCE");
					m_arrSetupCfgTimeStampIndex[54] = GetCfgTimeStampIndex("SETUP_ODACTIVE");
					m_arrSetupCfgTimeStampIndex[55] = GetCfgTimeStampIndex("SETUP_EPSILONOD");
					m_arrSetupCfgTimeStampIndex[56] = GetCfgTimeStampIndex("SETUP_NPOINTSINDISKOD");
					m_arrSetupCfgTimeStampIndex[57] = GetCfgTimeStampIndex("SETUP_DATATOINCLUDEOD");
					m_arrSetupCfgTimeStampIndex[58] = GetCfgTimeStampIndex("SETUP_ODMETHOD");
					m_arrSetupCfgTimeStampIndex[59] = GetCfgTimeStampIndex("SETUP_SSACTIVE");
					m_arrSetupCfgTimeStampIndex[60] = GetCfgTimeStampIndex("SETUP_EPSILONSS");
					m_arrSetupCfgTimeStampIndex[61] = GetCfgTimeStampIndex("SETUP_NPOINTSINDISKSS");
					m_arrSetupCfgTimeStampIndex[62] = GetCfgTimeStampIndex("SETUP_MAXNPOINTS");
					m_arrSetupCfgTimeStampIndex[63] = GetCfgTimeStampIndex("SETUP_DATATOINCLUDESS");
					m_arrSetupCfgTimeStampIndex[64] = GetCfgTimeStampIndex("SETUP_SSMETHOD");
					m_arrSetupCfgTimeStampIndex[65] = GetCfgTimeStampIndex("SETUP_PARALLELACTIVE");
					m_arrSetupCfgTimeStampIndex[66] = GetCfgTimeStampIndex("SETUP_MATCHEDDATAOPTION");
					m_arrSetupCfgTimeStampIndex[67] = GetCfgTimeStampIndex("SETUP_TASKCHECKINTERVAL");
					m_arrSetupCfgTimeStampIndex[68] = GetCfgTimeStampIndex("SETUP_IMPORTINFOFROMAIMODEL");
					m_arrSetupCfgTimeStampIndex[69] = GetCfgTimeStampIndex("SETUP_MISCELLANEOUS");

					m_bSetupSchemaInitialized = true;
				}
			}
			catch(Exception exc)
			{
				strErrMsg = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (strErrMsg.Length > 0)
				strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return strErrMsg;
		}
		#endregion Initialize - Setup
		#region Initialize - SigTIDMIDs
		/// <summary>
		/// Fills the SigTIDMID table once: SigTIDMIDs keeps a single timestamp for the whole table
		/// (key SIGTIDMIDS), so each of its seven field slots holds that one index.
		/// </summary>
		public static string InitializeSigTIDMIDsSchema()
		{
			string strErrMsg = "";

			try
			{
				if (m_bSigTIDMIDsSchemaInitialized == false)
				{
					// The loop bound is the array's own Length, so no slot count is written here
					// and resizing the array needs no change in this method. Every slot receives
					// the index of the one SIGTIDMIDS key; on a zero-length array no lookup runs,
					// yet the flag is still set.
					for (int i = 0; i < m_arrSigTIDMIDsCfgTimeStampIndex.Length; i++)
						m_arrSigTIDMIDsCfgTimeStampIndex[i] = GetCfgTimeStampIndex("SIGTIDMIDS");

					m_bSigTIDMIDsSchemaInitialized = true;
				}
			}
			catch(Exception exc)
			{
				strErrMsg = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (strErrMsg.Length > 0)
				strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return strErrMsg;
		}
		#endregion Initialize - SigTIDMIDs
		#region Initialize - SigTIDs
		public static string InitializeSigTIDsSchema()
		{
			string strErrMsg = "";

			try
			{
				if (m_bSigTIDsSchemaInitialized == false)
				{
					m_bSigTIDsSchemaInitialized = true;
				}
			}
			catch(Exception exc)
			{
				strErrMsg = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (strErrMsg.Length > 0)
				strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return strErrMsg;
		}
		#endregion Initialize - SigTIDs
		#region Initialize - Snapshots
		/// <summary>
		/// Same pattern over the ten Snapshots keys in slots 0 to 9, with the singular SNAPSHOT_
		/// prefix on the added and deleted keys.
		/// </summary>
		public static string InitializeSnapshotsSchema()
		{
			string strErrMsg = "";

			try
			{
				if (m_bSnapshotsSchemaInitialized == false)
				{
					m_arrSnapshotsCfgTimeStampIndex[0] = GetCfgTimeStampIndex("SNAPSHOTS_NAME");
					m_arrSnapshotsCfgTimeStampIndex[1] = GetCfgTimeStampIndex("SNAPSHOTS_MID");
					m_arrSnapshotsCfgTimeStampIndex[2] = GetCfgTimeStampIndex("SNAPSHOTS_VARIABLETYPE");
					m_arrSnapshotsCfgTimeStampIndex[3] = GetCfgTimeStampIndex("SNAPSHOTS_DESCRIPTION");
					m_arrSnapshotsCfgTimeStampIndex[4] = GetCfgTimeStampIndex("SNAPSHOTS_TIMESTAMP");
					m_arrSnapshotsCfgTimeStampIndex[5] = GetCfgTimeStampIndex("SNAPSHOTS_SNAPSHOTTYPE");
					m_arrSnapshotsCfgTimeStampIndex[6] = GetCfgTimeStampIndex("SNAPSHOTS_RESULTSETID");
					m_arrSnapshotsCfgTimeStampIndex[7] = GetCfgTimeStampIndex("SNAPSHOTS_SNAPSHOTID");
					m_arrSnapshotsCfgTimeStampIndex[8] = GetCfgTimeStampIndex("SNAPSHOT_ADDED");
					m_arrSnapshotsCfgTimeStampIndex[9] = GetCfgTimeStampIndex("SNAPSHOT_DELETED");

					m_bSnapshotsSchemaInitialized = true;
				}
			}
			catch(Exception exc)
			{
				strErrMsg = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (strErrMsg.Length > 0)
				strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return strErrMsg;
		}
		#endregion Initialize - Snapshots
		#region Initialize - TagDisplay
		public static string InitializeTagDisplaySchema()
		{
			string strErrMsg = "";

			try
			{
				if (m_bTagDisplaySchemaInitialized == false)
				{
					m_bTagDisplaySchemaInitialized = true;
				}
			}
			catch(Exception exc)
			{
				strErrMsg = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (strErrMsg.Length > 0)
				strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return strErrMsg;
		}
		#endregion Initialize - TagDisplay
		#region Initialize - TagLabelCondDisp
		public static string InitializeTagLabelCondDispSchema()
		{
			string strErrMsg = "";

			try
			{
				if (m_bTagLabelCondDispSchemaInitialized == false)
				{
					m_bTagLabelCondDispSchemaInitialized = true;
				}
			}
			catch(Exception exc)
			{
				strErrMsg = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (strErrMsg.Length > 0)
				strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return strErrMsg;
		}
		#endregion Initialize - TagLabelCondDisp
		#region Initialize - Tags
		/// <summary>
		/// Same pattern over the 80 Tags keys in slots 0 to 79; the last two keys use the singular
		/// TAG_ prefix, and the array must hold at least 80 elements.
		/// </summary>
		public static string InitializeTagsSchema()
		{
			string strErrMsg = "";

			try
			{
				if (m_bTagsSchemaInitialized == false)
				{
					m_arrTagsCfgTimeStampIndex[ 0] = GetCfgTimeStampIndex("TAGS_TAGNAME");
					m_arrTagsCfgTimeStampIndex[ 1] = GetCfgTimeStampIndex("TAGS_DESCRIPTION");
					m_arrTagsCfgTimeStampIndex[ 2] = GetCfgTimeStampIndex("TAGS_CAPTION");
					m_arrTagsCfgTimeStampIndex[ 3] = GetCfgTimeStampIndex("TAGS_DCSIMSUNITS");
					m_arrTagsCfgTimeStampIndex[ 4] = GetCfgTimeStampIndex("TAGS_TAGTYPE");
					m_arrTagsCfgTimeStampIndex[ 5] = GetCfgTimeStampIndex("TAGS_UNITTYPE");
					m_arrTagsCfgTimeStampIndex[ 6] = GetCfgTimeStampIndex("TAGS_PHYSICALTYPEDISPLAYNAME");
					m_arrTagsCfgTimeStampIndex[ 7] = GetCfgTimeStampIndex("TAGS_SOURCEUNITS");
					m_arrTagsCfgTimeStampIndex[ 8] = GetCfgTimeStampIndex("TAGS_DISPLAYUNITS");
					m_arrTagsCfgTimeStampIndex[ 9] = GetCfgTimeStampIndex("TAGS_FORMULA");
					m_arrTagsCfgTimeStampIndex[10] = GetCfgTimeStampIndex("TAGS_OUTPUTTOIMD");
					m_arrTagsCfgTimeStampIndex[11] = GetCfgTimeStampIndex("TAGS_VALUEDATATYPE");
					m_arrTagsCfgTimeStampIndex[12] = GetCfgTimeStampIndex("TAGS_WEIGHTGOOD");
					m_arrTagsCfgTimeStampIndex[13] = GetCfgTimeStampIndex("TAGS_WEIGHTBAD");
					m_arrTagsCfgTimeStampIndex[14] = GetCfgTimeStampIndex("TAGS_LOWLIMIT");
					m_arrTagsCfgTimeStampIndex[15] = GetCfgTimeStampIndex("TAGS_LOWLIMITCLAMPFLAG");
					m_arrTagsCfgTimeStampIndex[16] = GetCfgTimeStampIndex("TAGS_UPPERLIMIT");
					m_arrTagsCfgTimeStampIndex[17] = GetCfgTimeStampIndex("TAGS_UPPERLIMITCLAMPFLAG");
					m_arrTagsCfgTimeStampIndex[18] = GetCfgTimeStampIndex("TAGS_OPTLOWLIMIT");
					m_arrTagsCfgTimeStampIndex[19] = GetCfgTimeStampIndex("TAGS_OPTUPPERLIMIT");
					m_arrTagsCfgTimeStampIndex[20] = GetCfgTimeStampIndex("TAGS_CIMIODEVICE");
					m_arrTagsCfgTimeStampIndex[21] = GetCfgTimeStampIndex("TAGS_CIMIOSOURCE");
					m_arrTagsCfgTimeStampIndex[22] = GetCfgTimeStampIndex("TAGS_CIMIOUNIT");
					m_arrTagsCfgTimeStampIndex[23] = GetCfgTimeStampIndex("TAGS_CIMIOFORMAT");
					m_arrTagsCfgTimeStampIndex[24] = GetCfgTimeStampIndex("TAGS_VALIDATED");
					m_arrTagsCfgTimeStampIndex[25] = GetCfgTimeStampIndex("TAGS_ADSAVALIDATED");
					m_arrTagsCfgTimeStampIndex[26] = GetCfgTimeStampIndex("TAGS_VALIDATIONOPTION");
					m_arrTagsCfgTimeStampIndex[27] = GetCfgTimeStampIndex("TAGS_USERATTRIBUTE");
					m_arrTagsCfgTimeStampIndex[28] = GetCfgTimeStampIndex("TAGS_SSOUTPUTTAG");
					m_arrTagsCfgTimeStampIndex[29] = GetCfgTimeStampIndex("TAGS_SECTION");
					m_arrTagsCfgTimeStampIndex[30] = GetCfgTimeStampIndex("TAGS_AVERAGETAG");
					m_arrTagsCfgTimeStampIndex[31] = GetCfgTimeStampIndex("TAGS_SSTIMESPAN");
					m_arrTagsCfgTimeStampIndex[32] = GetCfgTimeStampIndex("TAGS_MANUALINPUTVALUE");
					m_arrTagsCfgTimeStampIndex[33] = GetCfgTimeStampIndex("TAGS_MANUALINPUTVALUESTRING");
					m_arrTagsCfgTimeStampIndex[34] = GetCfgTimeStampIndex("TAGS_AVERAGEPERIOD");
					m_arrTagsCfgTimeStampIndex[35] = GetCfgTimeStampIndex("TAGS_SSTYPE");
					m_arrTagsCfgTimeStampIndex[36] = GetCfgTimeStampIndex("TAGS_SSMETHOD");
					m_arrTagsCfgTimeStampIndex[37] = GetCfgTimeStampIndex("TAGS_LIGHTFILTER");
					m_arrTagsCfgTimeStampIndex[38] = GetCfgTimeStampIndex("TAGS_HEAVYFILTER");
					m_arrTagsCfgTimeStampIndex[39] = GetCfgTimeStampIndex("TAGS_BADFLAGFROZENVALUES");
					m_arrTagsCfgTimeStampIndex[40] = GetCfgTimeStampIndex("TAGS_IFNOTGOOD");
					m_arrTagsCfgTimeStampIndex[41] = GetCfgTimeStampIndex("TAGS_OVERRIDETAG");
					m_arrTagsCfgTimeStampIndex[42] = GetCfgTimeStampIndex("TAGS_OVERRIDEVALUE");
					m_arrTagsCfgTimeStampIndex[43] = GetCfgTimeStampIndex("TAGS_OVERRIDEVALUESTRING");
					m_arrTagsCfgTimeStampIndex[44] = GetCfgTimeStampIndex("TAGS_INITTAG");
					m_arrTagsCfgTimeStampIndex[45] = GetCfgTimeStampIndex("TAGS_PARAMETERNAME");
					m_arrTagsCfgTimeStampIndex[46] = GetCfgTimeStampIndex("TAGS_PARAMUNITS");
					m_arrTagsCfgTimeStampIndex[47] = GetCfgTimeStampIndex("TAGS_USEBASICTABLEUNITS");
					m_arrTagsCfgTimeStampIndex[48] = GetCfgTimeStampIndex("TAGS_PARAMDEFAULTVALUE");
					m_arrTagsCfgTimeStampIndex[49] = GetCfgTimeStampIndex("TAGS_INPUTBEFORECASE1");
					m_arrTagsCfgTimeStampIndex[50] = GetCfgTimeStampIndex("TAGS_INPUTBEFORECASE2");
					m_arrTagsCfgTimeStampIndex[51] = GetCfgTimeStampIndex("TAGS_OUTPUTAFTERCASE1");
					m_arrTagsCfgTimeStampIndex[52] = GetCfgTimeStampIndex("TAGS_OUTPUTAFTERCASE2");
					m_arrTagsCfgTimeStampIndex[53] = GetCfgTimeStampIndex("TAGS_OUTPUTAFTERFULLCASE");
					m_arrTagsCfgTimeStampIndex[54] = GetCfgTimeStampIndex("TAGS_PARAMDATATYPE");
					m_arrTagsCfgTimeStampIndex[55] = GetCfgTimeStampIndex("TAGS_ONBADINPUT");
					m_arrTagsCfgTimeStampIndex[56] = GetCfgTimeStampIndex("TAGS_ONNOLASTGOODVALUE");
					m_arrTagsCfgTimeStampIndex[57] = GetCfgTimeStampIndex("TAGS_TESTVALUE");
					m_arrTagsCfgTimeStampIndex[58] = GetCfgTimeStampIndex("TAGS_TESTVALUESTRING");
					m_arrTagsCfgTimeStampIndex[59] = GetCfgTimeStampIndex("TAGS_TESTVALUESTATUS");
					m_arrTagsCfgTimeStampIndex[60] = GetCfgTimeStampIndex("TAGS_SCALE");
					m_arrTagsCfgTimeStampIndex[61] = GetCfgTimeStampIndex("TAGS_UPPERPLOTSCALE");
					m_arrTagsCfgTimeStampIndex[62] = GetCfgTimeStampIndex("TAGS_LOWERPLOTSCALE");
					m_arrTagsCfgTimeStampIndex[63] = GetCfgTimeStampIndex("TAGS_DATASOURCE");
					m_arrTagsCfgTimeStampIndex[64] = GetCfgTimeStampIndex("TAGS_USEDSFORONLINE");
					m_arrTagsCfgTimeStampIndex[65] = GetCfgTimeStampIndex("TAGS_MEASDELAY");
					m_arrTagsCfgTimeStampIndex[66] = GetCfgTimeStampIndex("TAGS_PARAMDEFAULTCHARVALUE");
					m_arrTagsCfgTimeStampIndex[67] = GetCfgTimeStampIndex("TAGS_TAGFLAGS");
					m_arrTagsCfgTimeStampIndex[68] = GetCfgTimeStampIndex("TAGS_DCSREADIGNORE");
					m_arrTagsCfgTimeStampIndex[69] = GetCfgTimeStampIndex("TAGS_TRENDON");
					m_arrTagsCfgTimeStampIndex[70] = GetCfgTimeStampIndex("TAGS_TOLERANCE");
					m_arrTagsCfgTimeStampIndex[71] = GetCfgTimeStampIndex("TAGS_TRENDTOLERANCE");
					m_arrTagsCfgTimeStampIndex[72] = GetCfgTimeStampIndex("TAGS_INCLUDEFORDCRUN");
					m_arrTagsCfgTimeStampIndex[73] = GetCfgTimeStampIndex("TAGS_DUMMY3");
					m_arrTagsCfgTimeStampIndex[74] = GetCfgTimeStampIndex("TAGS_FORMULA2");
					m_arrTagsCfgTimeStampIndex[75] = GetCfgTimeStampIndex("TAGS_DUMMY2");
					m_arrTagsCfgTimeStampIndex[76] = GetCfgTimeStampIndex("TAGS_MISCELLANEOUS");
					m_arrTagsCfgTimeStampIndex[77] = GetCfgTimeStampIndex("TAGS_TID");
					m_arrTagsCfgTimeStampIndex[78] = GetCfgTimeStampIndex("TAG_ADDED");
					m_arrTagsCfgTimeStampIndex[79] = GetCfgTimeStampIndex("TAG_DELETED");

					m_bTagsSchemaInitialized = true;
				}
			}
			catch(Exception exc)
			{
				strErrMsg = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (strErrMsg.Length > 0)
				strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return strErrMsg;
		}
		#endregion Initialize - Tags
		#region Initialize - Schema
		/// <summary>
		/// Stays false until every step of the InitializeSchema chain returns an empty string, so a
		/// failed load is retried from the start on the next call.
		/// </summary>
		private static bool m_bSchemaInitialized = false;

		/// <summary>
		/// Name of the schema data that ships inside this assembly (Schema\AOLSchema.txt): one
		/// TABLE line per table and one FIELD line per field, tab separated, in the column order of
		/// the AOLTableInfo and AOLFieldInfo constructors.
		/// </summary>
		public const string SchemaResourceName = "WelraRel.Schema.AOLSchema.txt";

		/// <summary>
		/// Builds the table and field metadata once per process: fills dicAOLTableInfo and
		/// dicAOLFieldInfo from the shipped schema data, then the timestamp slots and table schemas,
		/// the column widths, the order indices, the fixed lists, the attribute group numbers and the
		/// read-only variable fields. Returns an empty string on success, or the error text with the
		/// routine name; after a failure the next call tries again.
		/// </summary>
		public static string InitializeSchema()
		{
			string strErrMsg = "";

			try
			{
					if (m_bSchemaInitialized == false)
					{
						// Clearing first lets a retry after a failed load start over. Without it,
						// the Add calls in LoadSchema would throw ArgumentException on table and
						// field keys that an earlier partial load had already stored.
						dicAOLTableInfo.Clear();
						dicAOLFieldInfo.Clear();

						// If the resource name does not match, GetManifestResourceStream returns
						// null and the StreamReader constructor throws ArgumentNullException,
						// which the catch below reports as text. Both using blocks dispose the
						// reader and the stream before the remaining steps run.
						using (System.IO.Stream xStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(SchemaResourceName))
						using (System.IO.StreamReader xReader = new System.IO.StreamReader(xStream))
						{
							strErrMsg = LoadSchema(xReader);
						}

						// Each step runs only while strErrMsg is still empty, so the first failure
						// skips every later step, and its text is what the method returns. All
						// later steps run only after the dictionaries have been filled.
						if (strErrMsg.Length == 0)
							strErrMsg = InitializeCfgTimeStamp();
						if (strErrMsg.Length == 0)
							strErrMsg = InitializeColumnWidth();
						if (strErrMsg.Length == 0)
							strErrMsg = InitializeOrderIndices();
						// AOLLists.Initialize returns nothing, so it can fail only by throwing,
						// which jumps straight to the catch. The guard on the next step therefore
						// tests the same text that was checked here.
						if (strErrMsg.Length == 0)
							AOLLists.Initialize();
						if (strErrMsg.Length == 0)
							strErrMsg = InitializeTagAttributeGroupNumbers();
						if (strErrMsg.Length == 0)
							strErrMsg = InitializeVarAttributeGroupNumbers();
						if (strErrMsg.Length == 0)
							strErrMsg = InitializeHsVariablesReadOnlyFieldNameU();

						// Reached with empty text only when every step succeeded. Otherwise the
						// flag stays false, and the next call clears the dictionaries and reruns
						// the whole chain, including the steps that had already succeeded.
						if (strErrMsg.Length == 0)
							m_bSchemaInitialized = true;
					}
			}
			catch(Exception exc)
			{
				strErrMsg = exc.Message + "\r\n" + exc.StackTrace;
			}

			// When LoadSchema fails, its text already ends with its own line report and Routine
			// tail. This appends a second Routine line, so the result names both methods, the
			// inner one first.
			if (strErrMsg.Length > 0)
				strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return strErrMsg;
		}

		/// <summary>
		/// Reads the schema lines into dicAOLTableInfo (keyed by upper-case table name) and
		/// dicAOLFieldInfo (keyed by TABLE_FIELD in upper case, as StringUtils.GetKey builds it).
		/// Blank lines and lines starting with '#' are skipped.
		/// </summary>
		private static string LoadSchema(System.IO.TextReader xReader)
		{
			// Returns an empty string once the reader is used up without error. A stopped load
			// leaves the dictionaries holding whatever lines were read before the stop.
			string strErrMsg = "";
			string sLine = "";
			int iLine = 0;

			try
			{
				// sLine still holds the line being handled when the loop breaks, because the loop
				// exits before the next ReadLine. At a normal end it is null, but strErrMsg is
				// then empty and sLine is never reported.
				while ((sLine = xReader.ReadLine()) != null)
				{
					// The counter is incremented before the skip test, so iLine is the 1-based
					// position in the text, blank and comment lines included. The reported number
					// therefore matches the line as it appears in the file.
					iLine++;
					// Whitespace-only lines are skipped. The '#' test runs on the untrimmed line,
					// though, so a marker after leading spaces is not treated as a comment; such a
					// line falls through to the unknown-keyword branch.
					if (sLine.Trim().Length == 0 || sLine.StartsWith("#"))
						continue;

					// Columns are split on tab alone, and text columns keep any surrounding
					// spaces. Flag columns count as true only when they equal "1" exactly, so
					// "true", "Y", "01" or " 1" all read as false.
					string[] f = sLine.Split('\t');
					// A TABLE line needs at least 13 columns (f[0] to f[12]); with fewer, the
					// index throws IndexOutOfRangeException, which is reported along with the
					// line. Numbers are parsed with the invariant culture, so the machine's locale
					// does not change the result. A short column above 32767 throws
					// OverflowException.
					if (f[0] == "TABLE")
					{
						AOLTableInfo xAOLTableInfo = new AOLTableInfo(int.Parse(f[1], CultureInfo.InvariantCulture), f[2], f[3], f[4], f[5], f[6] == "1",
							short.Parse(f[7], CultureInfo.InvariantCulture), short.Parse(f[8], CultureInfo.InvariantCulture), short.Parse(f[9], CultureInfo.InvariantCulture),
							short.Parse(f[10], CultureInfo.InvariantCulture), f[11] == "1", f[12]);
						// Keyed by NameU. A second TABLE line with the same key makes Add throw
						// ArgumentException, which stops the load at that line.
						dicAOLTableInfo.Add(xAOLTableInfo.NameU, xAOLTableInfo);
					}
					else if (f[0] == "FIELD")
					{
						// A FIELD line needs 25 columns (f[0] to f[24]). Column f[1] names the
						// owning table and is not passed to the constructor, which takes f[2]
						// onward in order.
						AOLFieldInfo xAOLFieldInfo = new AOLFieldInfo(int.Parse(f[2], CultureInfo.InvariantCulture), f[3],
							int.Parse(f[4], CultureInfo.InvariantCulture), int.Parse(f[5], CultureInfo.InvariantCulture), f[6], f[7] == "1",
							f[8] == "1", short.Parse(f[9], CultureInfo.InvariantCulture), f[10] == "1", short.Parse(f[11], CultureInfo.InvariantCulture), f[12] == "1",
							f[13] == "1", f[14], f[15], f[16], f[17], f[18], f[19], f[20], f[21], f[22] == "1", f[23] == "1", f[24] == "1");
						// The owning table is looked up by f[1] in upper case, so its TABLE line
						// must come earlier in the text. A field for an unknown or later table
						// throws KeyNotFoundException. A non-empty return from AddAOLFieldInfo
						// stops the load before this field reaches dicAOLFieldInfo.
						strErrMsg = dicAOLTableInfo[f[1].ToUpper()].AddAOLFieldInfo(xAOLFieldInfo);
						if (strErrMsg.Length > 0)
							break;
						// Runs only after the table has accepted the field. A second line with the
						// same table and attribute pair makes this Add throw ArgumentException,
						// even though the field was already added to its table one line earlier.
						dicAOLFieldInfo.Add(StringUtils.GetKey(f[1], xAOLFieldInfo.AttributeName), xAOLFieldInfo);
					}
					else
					{
						// Any first column other than TABLE or FIELD stops the load. The resource
						// format string receives the unknown keyword as its argument.
						strErrMsg = string.Format(AOLLocalization.Properties.Resources.UnknownKeyEncountered, f[0]);
						break;
					}
				}
			}
			catch(Exception exc)
			{
				strErrMsg = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (strErrMsg.Length > 0)
				strErrMsg += "\r\nLine " + iLine.ToString() + ": " + sLine + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

			return strErrMsg;
		}
		#endregion Initialize - Schema
		#endregion Initialize
	}
}
