/*
 * Fills the shared static dictionary dicCfgTimeStampIndex the first time this runs while it is
 * empty. Each key is a string spelled like a TableRowIndex member, and its value is that member
 * cast to short. The number of keys then sets the length of the timestamp arrays. After the keys
 * are in place the method sizes and resets m_arrCfgTimeStamp, and also m_arrCfgClientTimeStamp for
 * the configuration or data-server executable or an analytics project. It then runs the
 * Initialize*Schema methods and finishes by filling the single-timestamp index array through
 * GetCfgTimeStampIndices. Failures come back as text instead of an exception, so callers check the
 * result for emptiness.
 */
using System;
using System.Diagnostics;
using System.Management;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;

using WelraRel;

namespace WelraRel
{
    public static partial class AOLSystemHelper
    {
        /// <summary>
        /// Returns an empty string on success. It also returns an empty string when the dictionary
        /// already has entries and nothing is done. A non-empty result holds either the text
        /// returned by GetCfgTimeStampIndices or an exception message with its stack trace, and in
        /// both cases ends with a "Routine=" line naming this method. Once any key is present,
        /// later calls skip the whole setup. Code that reads the dictionary or the timestamp arrays
        /// therefore depends on a first call having completed.
        /// </summary>
        public static string InitializeCfgTimeStamp()
        {
            // The empty string marks success. The closing block tests Length > 0, so any text
            // stored here by the try body or the catch counts as failure and gets the routine
            // suffix.
            string theErrMsg = "";
            // The try covers every Add, the array allocation, both resets, the schema calls and
            // the index lookup. An exception from any of them ends the sequence at that point and
            // becomes the returned message instead of propagating. One example is the
            // ArgumentException that Dictionary.Add throws for a key already present. Steps after
            // the failing one do not run.
            try
            {
                // The dictionary doubles as the "already initialized" flag. With Count 0 the whole
                // block runs. With one or more entries the method goes straight to the return and
                // hands back an empty string. A Dictionary's Count cannot be negative, so the <= 0
                // test behaves like == 0.
                if (dicCfgTimeStampIndex.Count <= 0)
                {
                    // Read once here and used twice below: to choose the reset value for
                    // m_arrCfgTimeStamp and to decide whether the client array is created. Both
                    // decisions therefore rest on the same reading of the property.
                    var bIsAOLConfigExeOrDataSvrExe = AppUtils.IsAOLConfigExeOrDataSvrExe;

                    // Each Add maps a key string to the numeric value of the TableRowIndex member
                    // spelled the same way. The value comes from the enum, not from the order of
                    // the Add calls, so moving a line leaves every lookup unchanged. Adding or
                    // removing a line does change Count, and with it the array lengths below. A
                    // repeated key makes Dictionary.Add throw ArgumentException, which is caught
                    // and returned as the error text. Two different keys carrying the same enum
                    // value are accepted without complaint.
                    dicCfgTimeStampIndex.Add("SETUP_PROJECTNAME", (short)TableRowIndex.SETUP_PROJECTNAME);
                    // A caller looking up a SETUP_ key gets back the member's number as a short.
                    // It can be cast back to TableRowIndex as long as the member's value fits in a
                    // short, which the cast on each Add line requires anyway.
                    dicCfgTimeStampIndex.Add("SETUP_VERSION", (short)TableRowIndex.SETUP_VERSION);
                    dicCfgTimeStampIndex.Add("SETUP_DESCRIPTION", (short)TableRowIndex.SETUP_DESCRIPTION);
                    // 5.9.0
                    dicCfgTimeStampIndex.Add("SETUP_AMBIENTPRESSURE", (short)TableRowIndex.SETUP_AMBIENTPRESSURE);
                    // 4.0.4 Major.Minor.Maintenance.Build
                    dicCfgTimeStampIndex.Add("SETUP_FTPASSWORD", (short)TableRowIndex.SETUP_FTPASSWORD);
                    dicCfgTimeStampIndex.Add("SETUP_MAXLOGFILESIZE", (short)TableRowIndex.SETUP_MAXLOGFILESIZE);
                    dicCfgTimeStampIndex.Add("SETUP_UPDATEINTERVAL", (short)TableRowIndex.SETUP_UPDATEINTERVAL);
                    dicCfgTimeStampIndex.Add("SETUP_INITTIMEOUT", (short)TableRowIndex.SETUP_INITTIMEOUT);
                    dicCfgTimeStampIndex.Add("SETUP_CASE1TIMEOUT", (short)TableRowIndex.SETUP_CASE1TIMEOUT);
                    // Core
                    dicCfgTimeStampIndex.Add("SETUP_SSCOLFREQ", (short)TableRowIndex.SETUP_SSCOLFREQ);
                    dicCfgTimeStampIndex.Add("SETUP_SSCALCFREQ", (short)TableRowIndex.SETUP_SSCALCFREQ);
                    dicCfgTimeStampIndex.Add("SETUP_SSOFFSET", (short)TableRowIndex.SETUP_SSOFFSET);
                    // New variable (independent)
                    dicCfgTimeStampIndex.Add("SETUP_SSRESFREQ", (short)TableRowIndex.SETUP_SSRESFREQ);
                    dicCfgTimeStampIndex.Add("SETUP_SSMAXBADVALUES", (short)TableRowIndex.SETUP_SSMAXBADVALUES);
                    dicCfgTimeStampIndex.Add("SETUP_SSMAXBADTAGS", (short)TableRowIndex.SETUP_SSMAXBADTAGS);
                    dicCfgTimeStampIndex.Add("SETUP_SSCYCLETOL", (short)TableRowIndex.SETUP_SSCYCLETOL);
                    // Model
                    dicCfgTimeStampIndex.Add("SETUP_SSDEVSTATFLAG", (short)TableRowIndex.SETUP_SSDEVSTATFLAG);
                    dicCfgTimeStampIndex.Add("SETUP_SSFLATLINECOUNT", (short)TableRowIndex.SETUP_SSFLATLINECOUNT);
                    // Database
                    dicCfgTimeStampIndex.Add("SETUP_CVTBSAVEFREQ", (short)TableRowIndex.SETUP_CVTBSAVEFREQ);
                    dicCfgTimeStampIndex.Add("SETUP_EOMODEL", (short)TableRowIndex.SETUP_EOMODEL);
                    dicCfgTimeStampIndex.Add("SETUP_MESSAGELEVEL", (short)TableRowIndex.SETUP_MESSAGELEVEL);
                    dicCfgTimeStampIndex.Add("SETUP_NUMHISTDIR", (short)TableRowIndex.SETUP_NUMHISTDIR);
                    dicCfgTimeStampIndex.Add("SETUP_MINHISTFAILEDDIR", (short)TableRowIndex.SETUP_MINHISTFAILEDDIR);
                    dicCfgTimeStampIndex.Add("SETUP_MINHISTSOLVEDIR", (short)TableRowIndex.SETUP_MINHISTSOLVEDIR);
                    dicCfgTimeStampIndex.Add("SETUP_SAVEFILESTOHIST", (short)TableRowIndex.SETUP_SAVEFILESTOHIST);
                    dicCfgTimeStampIndex.Add("SETUP_ADDFILESTOHIST", (short)TableRowIndex.SETUP_ADDFILESTOHIST);
                    dicCfgTimeStampIndex.Add("SETUP_DISABLECIMIO", (short)TableRowIndex.SETUP_DISABLECIMIO);
                    dicCfgTimeStampIndex.Add("SETUP_RESTINITSPECS", (short)TableRowIndex.SETUP_RESTINITSPECS);
                    dicCfgTimeStampIndex.Add("SETUP_CONNECTLISTSIZE", (short)TableRowIndex.SETUP_CONNECTLISTSIZE);
                    dicCfgTimeStampIndex.Add("SETUP_CIMIOSMARTDESC", (short)TableRowIndex.SETUP_CIMIOSMARTDESC);
                    dicCfgTimeStampIndex.Add("SETUP_CIMIOSMARTUNITS", (short)TableRowIndex.SETUP_CIMIOSMARTUNITS);
                    dicCfgTimeStampIndex.Add("SETUP_CIMIOAGDESC", (short)TableRowIndex.SETUP_CIMIOAGDESC);
                    dicCfgTimeStampIndex.Add("SETUP_CIMIOAGUNITS", (short)TableRowIndex.SETUP_CIMIOAGUNITS);
                    dicCfgTimeStampIndex.Add("SETUP_TREATSUSPECTEDASGOOD", (short)TableRowIndex.SETUP_TREATSUSPECTEDASGOOD);
                    // 5.0.4 moved from Misc
                    dicCfgTimeStampIndex.Add("SETUP_DEBUGPRINTLEVEL", (short)TableRowIndex.SETUP_DEBUGPRINTLEVEL);
                    // 5.10.1
                    dicCfgTimeStampIndex.Add("SETUP_SYSLOGRESETCOUNT", (short)TableRowIndex.SETUP_SYSLOGRESETCOUNT);
                    // 5.12.2
                    dicCfgTimeStampIndex.Add("SETUP_ALLOWNONCRITWRFAILS", (short)TableRowIndex.SETUP_ALLOWNONCRITWRFAILS);
                    // 5.12.6
                    dicCfgTimeStampIndex.Add("SETUP_DISSPECCHANGES", (short)TableRowIndex.SETUP_DISSPECCHANGES);
                    // 5.13.0
                    dicCfgTimeStampIndex.Add("SETUP_MODELWDOGCOUNT", (short)TableRowIndex.SETUP_MODELWDOGCOUNT);
                    // 5.14.0
                    dicCfgTimeStampIndex.Add("SETUP_URLFORWSDLFILE", (short)TableRowIndex.SETUP_URLFORWSDLFILE);
                    // 5.16.0
                    dicCfgTimeStampIndex.Add("SETUP_CHANGELOGSIZE", (short)TableRowIndex.SETUP_CHANGELOGSIZE);

                    dicCfgTimeStampIndex.Add("SETUP_RESTOREAFTERRUN", (short)TableRowIndex.SETUP_RESTOREAFTERRUN);
                    dicCfgTimeStampIndex.Add("SETUP_DATASOURCEFORIMPORT", (short)TableRowIndex.SETUP_DATASOURCEFORIMPORT);
                    dicCfgTimeStampIndex.Add("SETUP_STARTDATEFORIMPORT", (short)TableRowIndex.SETUP_STARTDATEFORIMPORT);
                    dicCfgTimeStampIndex.Add("SETUP_STARTTIMEFORIMPORT", (short)TableRowIndex.SETUP_STARTTIMEFORIMPORT);
                    dicCfgTimeStampIndex.Add("SETUP_ENDDATEFORIMPORT", (short)TableRowIndex.SETUP_ENDDATEFORIMPORT);
                    dicCfgTimeStampIndex.Add("SETUP_ENDTIMEFORIMPORT", (short)TableRowIndex.SETUP_ENDTIMEFORIMPORT);
                    dicCfgTimeStampIndex.Add("SETUP_USEPROJECTWIDESCHEDULE", (short)TableRowIndex.SETUP_USEPROJECTWIDESCHEDULE);
                    dicCfgTimeStampIndex.Add("SETUP_RUNSEQUENCEAOAP", (short)TableRowIndex.SETUP_RUNSEQUENCEAOAP);
                    dicCfgTimeStampIndex.Add("SETUP_RUNSEQUENCEINTERVAL", (short)TableRowIndex.SETUP_RUNSEQUENCEINTERVAL);
                    dicCfgTimeStampIndex.Add("SETUP_RUNSEQUENCEINTERVALUNITS", (short)TableRowIndex.SETUP_RUNSEQUENCEINTERVALUNITS);
                    dicCfgTimeStampIndex.Add("SETUP_NORMALIZATIONTHRESHOLD", (short)TableRowIndex.SETUP_NORMALIZATIONTHRESHOLD);

                    dicCfgTimeStampIndex.Add("SETUP_ABSOLUTETOLERANCE", (short)TableRowIndex.SETUP_ABSOLUTETOLERANCE);
                    dicCfgTimeStampIndex.Add("SETUP_RELATIVETOLERANCE", (short)TableRowIndex.SETUP_RELATIVETOLERANCE);
                    // Open Device (Smart Units)
                    dicCfgTimeStampIndex.Add("SETUP_ODACTIVE", (short)TableRowIndex.SETUP_ODACTIVE);
                    dicCfgTimeStampIndex.Add("SETUP_EPSILONOD", (short)TableRowIndex.SETUP_EPSILONOD);
                    dicCfgTimeStampIndex.Add("SETUP_NPOINTSINDISKOD", (short)TableRowIndex.SETUP_NPOINTSINDISKOD);
                    dicCfgTimeStampIndex.Add("SETUP_DATATOINCLUDEOD", (short)TableRowIndex.SETUP_DATATOINCLUDEOD);
                    dicCfgTimeStampIndex.Add("SETUP_ODMETHOD", (short)TableRowIndex.SETUP_ODMETHOD);
                    // Snapshot (Conditioned Data)
                    dicCfgTimeStampIndex.Add("SETUP_SSACTIVE", (short)TableRowIndex.SETUP_SSACTIVE);
                    dicCfgTimeStampIndex.Add("SETUP_EPSILONSS", (short)TableRowIndex.SETUP_EPSILONSS);
                    dicCfgTimeStampIndex.Add("SETUP_NPOINTSINDISKSS", (short)TableRowIndex.SETUP_NPOINTSINDISKSS);
                    dicCfgTimeStampIndex.Add("SETUP_MAXNPOINTS", (short)TableRowIndex.SETUP_MAXNPOINTS);
                    dicCfgTimeStampIndex.Add("SETUP_DATATOINCLUDESS", (short)TableRowIndex.SETUP_DATATOINCLUDESS);
                    dicCfgTimeStampIndex.Add("SETUP_SSMETHOD", (short)TableRowIndex.SETUP_SSMETHOD);

                    dicCfgTimeStampIndex.Add("SETUP_PARALLELACTIVE", (short)TableRowIndex.SETUP_PARALLELACTIVE);
                    dicCfgTimeStampIndex.Add("SETUP_MATCHEDDATAOPTION", (short)TableRowIndex.SETUP_MATCHEDDATAOPTION);
                    // 5.16.3
                    dicCfgTimeStampIndex.Add("SETUP_TASKCHECKINTERVAL", (short)TableRowIndex.SETUP_TASKCHECKINTERVAL);
                    // 5.17.0
                    dicCfgTimeStampIndex.Add("SETUP_IMPORTINFOFROMAIMODEL", (short)TableRowIndex.SETUP_IMPORTINFOFROMAIMODEL);

                    // SETUP_MISCELLANEOUS ends the SETUP keys. The SETUP group has no *_ADDED or
                    // *_DELETED pair, unlike the table groups that follow. Many later groups also
                    // end with a *_MISCELLANEOUS key, but RUNSEQUENCES, MODELRUNINPUTS,
                    // RESULTSETS, DCRUNS, SNAPSHOTS, FORMS, CLEANUPSPECS and RESULTSPLOTS have
                    // none. Code that builds such a key from a table prefix has to allow for it
                    // being absent.
                    dicCfgTimeStampIndex.Add("SETUP_MISCELLANEOUS", (short)TableRowIndex.SETUP_MISCELLANEOUS);

                    // The MODELS_ keys start here. Each value comes from
                    // TableRowIndex.MODELS_MODELNAME and its siblings, not from the position after
                    // the SETUP keys. The group can be reordered or split without changing any
                    // lookup result, provided no key appears twice.
                    dicCfgTimeStampIndex.Add("MODELS_MODELNAME", (short)TableRowIndex.MODELS_MODELNAME);
                    dicCfgTimeStampIndex.Add("MODELS_DESCRIPTION", (short)TableRowIndex.MODELS_DESCRIPTION);
                    // 5.8.1
                    dicCfgTimeStampIndex.Add("MODELS_OBJECTTORUN", (short)TableRowIndex.MODELS_OBJECTTORUN);
                    dicCfgTimeStampIndex.Add("MODELS_OBJECTLIST", (short)TableRowIndex.MODELS_OBJECTLIST);
                    dicCfgTimeStampIndex.Add("MODELS_PATHTOAIBLOCKCFGXML", (short)TableRowIndex.MODELS_PATHTOAIBLOCKCFGXML);
                    dicCfgTimeStampIndex.Add("MODELS_LOADONCE", (short)TableRowIndex.MODELS_LOADONCE);
                    // Long keys like this one are still single whole strings. A Dictionary offers
                    // no lookup by prefix or partial name, so callers must pass
                    // MODELS_TERMINATEMODELONERROREVENIFLOADONCEISON in full.
                    dicCfgTimeStampIndex.Add("MODELS_TERMINATEMODELONERROREVENIFLOADONCEISON", (short)TableRowIndex.MODELS_TERMINATEMODELONERROREVENIFLOADONCEISON);
                    dicCfgTimeStampIndex.Add("MODELS_RUNMODELINRTOMODE", (short)TableRowIndex.MODELS_RUNMODELINRTOMODE);
                    dicCfgTimeStampIndex.Add("MODELS_APRUNTYPE", (short)TableRowIndex.MODELS_APRUNTYPE);

                    // 5.0.1
                    dicCfgTimeStampIndex.Add("MODELS_ACMRUNTYPE", (short)TableRowIndex.MODELS_ACMRUNTYPE);
                    dicCfgTimeStampIndex.Add("MODELS_ACMWEIGHTTYPE", (short)TableRowIndex.MODELS_ACMWEIGHTTYPE);

                    dicCfgTimeStampIndex.Add("MODELS_NCASES", (short)TableRowIndex.MODELS_NCASES);
                    dicCfgTimeStampIndex.Add("MODELS_CASE1SOLMODE", (short)TableRowIndex.MODELS_CASE1SOLMODE);
                    dicCfgTimeStampIndex.Add("MODELS_CASE2SOLMODE", (short)TableRowIndex.MODELS_CASE2SOLMODE);
                    dicCfgTimeStampIndex.Add("MODELS_HEOCASE1SOLMODE", (short)TableRowIndex.MODELS_HEOCASE1SOLMODE);
                    dicCfgTimeStampIndex.Add("MODELS_HEOCASE2SOLMODE", (short)TableRowIndex.MODELS_HEOCASE2SOLMODE);
                    dicCfgTimeStampIndex.Add("MODELS_FULLCASEFLAG", (short)TableRowIndex.MODELS_FULLCASEFLAG);
                    dicCfgTimeStampIndex.Add("MODELS_CASE1TIMEOUT", (short)TableRowIndex.MODELS_CASE1TIMEOUT);

                    // 5.0.1
                    dicCfgTimeStampIndex.Add("MODELS_CASE2TIMEOUT", (short)TableRowIndex.MODELS_CASE2TIMEOUT);
                    dicCfgTimeStampIndex.Add("MODELS_INITTIMEOUT", (short)TableRowIndex.MODELS_INITTIMEOUT);

                    // 5.0.1
                    dicCfgTimeStampIndex.Add("MODELS_CASE1MAXEXECTIME", (short)TableRowIndex.MODELS_CASE1MAXEXECTIME);

                    // MODELS_CASEFLAG1 to MODELS_CASEFLAG3 are three separate keys with three
                    // separate values and three array slots. There is no CASEFLAG4 key, so a
                    // lookup for one finds nothing in this dictionary.
                    dicCfgTimeStampIndex.Add("MODELS_CASEFLAG1", (short)TableRowIndex.MODELS_CASEFLAG1);
                    dicCfgTimeStampIndex.Add("MODELS_CASEFLAG2", (short)TableRowIndex.MODELS_CASEFLAG2);
                    dicCfgTimeStampIndex.Add("MODELS_CASEFLAG3", (short)TableRowIndex.MODELS_CASEFLAG3);
                    dicCfgTimeStampIndex.Add("MODELS_MODELPATH", (short)TableRowIndex.MODELS_MODELPATH);
                    dicCfgTimeStampIndex.Add("MODELS_ONLINEPATH", (short)TableRowIndex.MODELS_ONLINEPATH);
                    dicCfgTimeStampIndex.Add("MODELS_HISTORYROOT", (short)TableRowIndex.MODELS_HISTORYROOT);
                    dicCfgTimeStampIndex.Add("MODELS_DATAVALIDATIONREQUIRED", (short)TableRowIndex.MODELS_DATAVALIDATIONREQUIRED);
                    dicCfgTimeStampIndex.Add("MODELS_SSDREQUIRED", (short)TableRowIndex.MODELS_SSDREQUIRED);
                    dicCfgTimeStampIndex.Add("MODELS_USEFIXTIME", (short)TableRowIndex.MODELS_USEFIXTIME);
                    dicCfgTimeStampIndex.Add("MODELS_USEFIXINTERVAL", (short)TableRowIndex.MODELS_USEFIXINTERVAL);
                    dicCfgTimeStampIndex.Add("MODELS_STARTAT", (short)TableRowIndex.MODELS_STARTAT);
                    dicCfgTimeStampIndex.Add("MODELS_EXECUTIONINTERVAL", (short)TableRowIndex.MODELS_EXECUTIONINTERVAL);
                    dicCfgTimeStampIndex.Add("MODELS_RETRYAFTER", (short)TableRowIndex.MODELS_RETRYAFTER);
                    dicCfgTimeStampIndex.Add("MODELS_NFIXTIME", (short)TableRowIndex.MODELS_NFIXTIME);
                    // The fixed-time keys MODELS_FIXTIME1 through MODELS_FIXTIME8 sit on eight
                    // consecutive lines, and each takes its own array slot, so this run alone adds
                    // 8 to Count. MODELS_NFIXTIME on the line above is a separate key. The
                    // dictionary holds no FIXTIME9, whatever value NFIXTIME carries elsewhere.
                    dicCfgTimeStampIndex.Add("MODELS_FIXTIME1", (short)TableRowIndex.MODELS_FIXTIME1);
                    dicCfgTimeStampIndex.Add("MODELS_FIXTIME2", (short)TableRowIndex.MODELS_FIXTIME2);
                    dicCfgTimeStampIndex.Add("MODELS_FIXTIME3", (short)TableRowIndex.MODELS_FIXTIME3);
                    dicCfgTimeStampIndex.Add("MODELS_FIXTIME4", (short)TableRowIndex.MODELS_FIXTIME4);
                    dicCfgTimeStampIndex.Add("MODELS_FIXTIME5", (short)TableRowIndex.MODELS_FIXTIME5);
                    dicCfgTimeStampIndex.Add("MODELS_FIXTIME6", (short)TableRowIndex.MODELS_FIXTIME6);
                    dicCfgTimeStampIndex.Add("MODELS_FIXTIME7", (short)TableRowIndex.MODELS_FIXTIME7);
                    dicCfgTimeStampIndex.Add("MODELS_FIXTIME8", (short)TableRowIndex.MODELS_FIXTIME8);
                    dicCfgTimeStampIndex.Add("MODELS_WATCHDOG", (short)TableRowIndex.MODELS_WATCHDOG);
                    dicCfgTimeStampIndex.Add("MODELS_INCLUDECOMPONENTWISEINFO", (short)TableRowIndex.MODELS_INCLUDECOMPONENTWISEINFO);
                    dicCfgTimeStampIndex.Add("MODELS_INCLUDEPERFORMANCETABLES", (short)TableRowIndex.MODELS_INCLUDEPERFORMANCETABLES);
                    // The key is written MODELS_INCLUDECALULATOR, matching the enum member
                    // exactly. A lookup with any other spelling of the word will not find it.
                    dicCfgTimeStampIndex.Add("MODELS_INCLUDECALULATOR", (short)TableRowIndex.MODELS_INCLUDECALULATOR);

                    // 5.0.1
                    dicCfgTimeStampIndex.Add("MODELS_INCLUDETOPLEVELEOVARS", (short)TableRowIndex.MODELS_INCLUDETOPLEVELEOVARS);

                    dicCfgTimeStampIndex.Add("MODELS_ISDYNAMICCASE", (short)TableRowIndex.MODELS_ISDYNAMICCASE);
                    dicCfgTimeStampIndex.Add("MODELS_LOOKAHEADINTERVAL", (short)TableRowIndex.MODELS_LOOKAHEADINTERVAL);
                    dicCfgTimeStampIndex.Add("MODELS_WAITAFTEROPEN", (short)TableRowIndex.MODELS_WAITAFTEROPEN);
                    dicCfgTimeStampIndex.Add("MODELS_NUMBEROFNODESPERBATCH", (short)TableRowIndex.MODELS_NUMBEROFNODESPERBATCH);
                    dicCfgTimeStampIndex.Add("MODELS_WAITPOSTSIMULATION", (short)TableRowIndex.MODELS_WAITPOSTSIMULATION);
                    dicCfgTimeStampIndex.Add("MODELS_WAITBEFORECLOSE", (short)TableRowIndex.MODELS_WAITBEFORECLOSE);
                    dicCfgTimeStampIndex.Add("MODELS_PRERUNCONDITION", (short)TableRowIndex.MODELS_PRERUNCONDITION);
                    dicCfgTimeStampIndex.Add("MODELS_NUMCONSECUTIVESUCCRUNS", (short)TableRowIndex.MODELS_NUMCONSECUTIVESUCCRUNS);
                    dicCfgTimeStampIndex.Add("MODELS_DATEOFLASTSUCCESSFULRUN", (short)TableRowIndex.MODELS_DATEOFLASTSUCCESSFULRUN);

                    // 5.0.1
                    dicCfgTimeStampIndex.Add("MODELS_TIMEOFLASTSUCCESSFULRUN", (short)TableRowIndex.MODELS_TIMEOFLASTSUCCESSFULRUN);

                    dicCfgTimeStampIndex.Add("MODELS_TAGTORESETAFTERSUCCRUN", (short)TableRowIndex.MODELS_TAGTORESETAFTERSUCCRUN);
                    dicCfgTimeStampIndex.Add("MODELS_MODELRUNSTATUS", (short)TableRowIndex.MODELS_MODELRUNSTATUS);
                    dicCfgTimeStampIndex.Add("MODELS_TIMEREQUIREDTOCONFIRMCOMPLETION", (short)TableRowIndex.MODELS_TIMEREQUIREDTOCONFIRMCOMPLETION);
                    dicCfgTimeStampIndex.Add("MODELS_POSTRUNWAIT", (short)TableRowIndex.MODELS_POSTRUNWAIT);
                    dicCfgTimeStampIndex.Add("MODELS_POSTRUNWAITUNITS", (short)TableRowIndex.MODELS_POSTRUNWAITUNITS);
                    dicCfgTimeStampIndex.Add("MODELS_RUNORDER", (short)TableRowIndex.MODELS_RUNORDER);
                    dicCfgTimeStampIndex.Add("MODELS_SAVEMODELAFTERSUCCRUN", (short)TableRowIndex.MODELS_SAVEMODELAFTERSUCCRUN);
                    dicCfgTimeStampIndex.Add("MODELS_INONLINEMODE", (short)TableRowIndex.MODELS_INONLINEMODE);
                    dicCfgTimeStampIndex.Add("MODELS_SCRVARLIST", (short)TableRowIndex.MODELS_SCRVARLIST);
                    dicCfgTimeStampIndex.Add("MODELS_SCRINIT", (short)TableRowIndex.MODELS_SCRINIT);
                    dicCfgTimeStampIndex.Add("MODELS_SCRRESETBASESPEC", (short)TableRowIndex.MODELS_SCRRESETBASESPEC);
                    dicCfgTimeStampIndex.Add("MODELS_SCRENDCYCLE", (short)TableRowIndex.MODELS_SCRENDCYCLE);
                    dicCfgTimeStampIndex.Add("MODELS_CASE1COMMAND", (short)TableRowIndex.MODELS_CASE1COMMAND);
                    dicCfgTimeStampIndex.Add("MODELS_CASE2COMMAND", (short)TableRowIndex.MODELS_CASE2COMMAND);
                    dicCfgTimeStampIndex.Add("MODELS_FULLCASECOMMAND", (short)TableRowIndex.MODELS_FULLCASECOMMAND);
                    dicCfgTimeStampIndex.Add("MODELS_ENDCYCLECOMMAND", (short)TableRowIndex.MODELS_ENDCYCLECOMMAND);
                    dicCfgTimeStampIndex.Add("MODELS_UPDATEONLINECMD", (short)TableRowIndex.MODELS_UPDATEONLINECMD);
                    dicCfgTimeStampIndex.Add("MODELS_UPDATEONLINEFILES", (short)TableRowIndex.MODELS_UPDATEONLINEFILES);
                    dicCfgTimeStampIndex.Add("MODELS_JOURNALLEVEL", (short)TableRowIndex.MODELS_JOURNALLEVEL);
                    dicCfgTimeStampIndex.Add("MODELS_JOUINIT", (short)TableRowIndex.MODELS_JOUINIT);
                    dicCfgTimeStampIndex.Add("MODELS_DISABLEREPLAYJOU", (short)TableRowIndex.MODELS_DISABLEREPLAYJOU);
                    dicCfgTimeStampIndex.Add("MODELS_XFILEBASEREFWRF", (short)TableRowIndex.MODELS_XFILEBASEREFWRF);
                    dicCfgTimeStampIndex.Add("MODELS_READSUPPINPUT", (short)TableRowIndex.MODELS_READSUPPINPUT);
                    dicCfgTimeStampIndex.Add("MODELS_RAMPTIMEOUT", (short)TableRowIndex.MODELS_RAMPTIMEOUT);
                    dicCfgTimeStampIndex.Add("MODELS_SOLUTIONLINEOUT", (short)TableRowIndex.MODELS_SOLUTIONLINEOUT);
                    dicCfgTimeStampIndex.Add("MODELS_RAMPOFFSET", (short)TableRowIndex.MODELS_RAMPOFFSET);
                    dicCfgTimeStampIndex.Add("MODELS_RAMPDELAY", (short)TableRowIndex.MODELS_RAMPDELAY);
                    dicCfgTimeStampIndex.Add("MODELS_NONRAMPWAIT", (short)TableRowIndex.MODELS_NONRAMPWAIT);
                    dicCfgTimeStampIndex.Add("MODELS_RMPOUTRESET", (short)TableRowIndex.MODELS_RMPOUTRESET);
                    dicCfgTimeStampIndex.Add("MODELS_IMPLBOUNDSHONORED", (short)TableRowIndex.MODELS_IMPLBOUNDSHONORED);
                    dicCfgTimeStampIndex.Add("MODELS_EXTTARGETTYPE", (short)TableRowIndex.MODELS_EXTTARGETTYPE);
                    dicCfgTimeStampIndex.Add("MODELS_DEFLOOPSTART", (short)TableRowIndex.MODELS_DEFLOOPSTART);
                    dicCfgTimeStampIndex.Add("MODELS_IMPLSPFROMSTART", (short)TableRowIndex.MODELS_IMPLSPFROMSTART);
                    dicCfgTimeStampIndex.Add("MODELS_RESRAMPPVCALS", (short)TableRowIndex.MODELS_RESRAMPPVCALS);
                    dicCfgTimeStampIndex.Add("MODELS_ZEROSTEPBOUND", (short)TableRowIndex.MODELS_ZEROSTEPBOUND);
                    dicCfgTimeStampIndex.Add("MODELS_MSGFLAGPARAMNAME", (short)TableRowIndex.MODELS_MSGFLAGPARAMNAME);
                    dicCfgTimeStampIndex.Add("MODELS_MSGTEXTPARAMNAME", (short)TableRowIndex.MODELS_MSGTEXTPARAMNAME);
                    dicCfgTimeStampIndex.Add("MODELS_FAILWAITTIME", (short)TableRowIndex.MODELS_FAILWAITTIME);
                    dicCfgTimeStampIndex.Add("MODELS_STARTCYCDATASOURCE", (short)TableRowIndex.MODELS_STARTCYCDATASOURCE);
                    dicCfgTimeStampIndex.Add("MODELS_FAILIFINACTIVESPECGROUPS", (short)TableRowIndex.MODELS_FAILIFINACTIVESPECGROUPS);
                    dicCfgTimeStampIndex.Add("MODELS_WAITOTHERPLANT", (short)TableRowIndex.MODELS_WAITOTHERPLANT);
                    // 5.4.0 - change of AddOnIndiaAPC naming convention
                    dicCfgTimeStampIndex.Add("MODELS_NONRAMPVARBOUNDSGVC", (short)TableRowIndex.MODELS_NONRAMPVARBOUNDSGVC);
                    // 5.5.0
                    dicCfgTimeStampIndex.Add("MODELS_ONLOUTRESET", (short)TableRowIndex.MODELS_ONLOUTRESET);
                    dicCfgTimeStampIndex.Add("MODELS_MISCELLANEOUS", (short)TableRowIndex.MODELS_MISCELLANEOUS);
                    dicCfgTimeStampIndex.Add("MODELS_MID", (short)TableRowIndex.MODELS_MID);
                    // The add and delete markers use the singular prefix MODEL_ rather than
                    // MODELS_. Every later table group with such a pair does the same, for example
                    // RUNSEQUENCE_, RESULTSET_, DCRUN_, TAG_, VARIABLE_ and NNLAYER_. A key built
                    // by appending _ADDED to the plural column prefix would not be found.
                    dicCfgTimeStampIndex.Add("MODEL_ADDED", (short)TableRowIndex.MODEL_ADDED);
                    dicCfgTimeStampIndex.Add("MODEL_DELETED", (short)TableRowIndex.MODEL_DELETED);

                    // The RUNSEQUENCES_ group has nine keys, from RUNSEQUENCES_NAME down to the
                    // RUNSEQUENCE_ADDED and RUNSEQUENCE_DELETED pair. It therefore lengthens both
                    // timestamp arrays by nine slots.
                    dicCfgTimeStampIndex.Add("RUNSEQUENCES_NAME", (short)TableRowIndex.RUNSEQUENCES_NAME);
                    dicCfgTimeStampIndex.Add("RUNSEQUENCES_MID", (short)TableRowIndex.RUNSEQUENCES_MID);
                    dicCfgTimeStampIndex.Add("RUNSEQUENCES_DESCRIPTION", (short)TableRowIndex.RUNSEQUENCES_DESCRIPTION);
                    dicCfgTimeStampIndex.Add("RUNSEQUENCES_ACTIVE", (short)TableRowIndex.RUNSEQUENCES_ACTIVE);
                    dicCfgTimeStampIndex.Add("RUNSEQUENCES_STATUS", (short)TableRowIndex.RUNSEQUENCES_STATUS);
                    dicCfgTimeStampIndex.Add("RUNSEQUENCES_ORDER", (short)TableRowIndex.RUNSEQUENCES_ORDER);
                    dicCfgTimeStampIndex.Add("RUNSEQUENCES_SEQID", (short)TableRowIndex.RUNSEQUENCES_SEQID);
                    dicCfgTimeStampIndex.Add("RUNSEQUENCE_ADDED", (short)TableRowIndex.RUNSEQUENCE_ADDED);
                    dicCfgTimeStampIndex.Add("RUNSEQUENCE_DELETED", (short)TableRowIndex.RUNSEQUENCE_DELETED);

                    // MODELRUNINPUTS_ is the smallest prefixed group here, with four keys: NAME,
                    // ID and the MODELRUNINPUT_ADDED and MODELRUNINPUT_DELETED pair. It adds 4 to
                    // Count.
                    dicCfgTimeStampIndex.Add("MODELRUNINPUTS_NAME", (short)TableRowIndex.MODELRUNINPUTS_NAME);
                    dicCfgTimeStampIndex.Add("MODELRUNINPUTS_ID", (short)TableRowIndex.MODELRUNINPUTS_ID);
                    dicCfgTimeStampIndex.Add("MODELRUNINPUT_ADDED", (short)TableRowIndex.MODELRUNINPUT_ADDED);
                    dicCfgTimeStampIndex.Add("MODELRUNINPUT_DELETED", (short)TableRowIndex.MODELRUNINPUT_DELETED);

                    // The table prefix keeps apart keys that share a column name.
                    // RESULTSETS_DCRUNID and DCRUNS_DCRUNID are different keys mapped to different
                    // enum members, and so are RESULTSETS_RESULTSETID and SNAPSHOTS_RESULTSETID.
                    // Dropping the prefix from any of them would make two Add calls collide and
                    // throw.
                    dicCfgTimeStampIndex.Add("RESULTSETS_NAME", (short)TableRowIndex.RESULTSETS_NAME);
                    dicCfgTimeStampIndex.Add("RESULTSETS_ACTIVE", (short)TableRowIndex.RESULTSETS_ACTIVE);
                    dicCfgTimeStampIndex.Add("RESULTSETS_SEQID", (short)TableRowIndex.RESULTSETS_SEQID);
                    dicCfgTimeStampIndex.Add("RESULTSETS_CONDITIONEDDATASETNAME", (short)TableRowIndex.RESULTSETS_CONDITIONEDDATASETNAME);
                    dicCfgTimeStampIndex.Add("RESULTSETS_EXPLANATION", (short)TableRowIndex.RESULTSETS_EXPLANATION);
                    dicCfgTimeStampIndex.Add("RESULTSETS_DCRUNID", (short)TableRowIndex.RESULTSETS_DCRUNID);

                    dicCfgTimeStampIndex.Add("RESULTSETS_TIMESTAMP", (short)TableRowIndex.RESULTSETS_TIMESTAMP);
                    dicCfgTimeStampIndex.Add("RESULTSETS_DESCRIPTION", (short)TableRowIndex.RESULTSETS_DESCRIPTION);

                    // 5.3.0
                    dicCfgTimeStampIndex.Add("RESULTSETS_REINITIALIZATION", (short)TableRowIndex.RESULTSETS_REINITIALIZATION);

                    dicCfgTimeStampIndex.Add("RESULTSETS_ORDER", (short)TableRowIndex.RESULTSETS_ORDER);
                    dicCfgTimeStampIndex.Add("RESULTSETS_MODELRUNINPUTID", (short)TableRowIndex.RESULTSETS_MODELRUNINPUTID);
                    dicCfgTimeStampIndex.Add("RESULTSETS_PRERUNSNAPSHOTID", (short)TableRowIndex.RESULTSETS_PRERUNSNAPSHOTID);
                    dicCfgTimeStampIndex.Add("RESULTSETS_POSTRUNSNAPSHOTID", (short)TableRowIndex.RESULTSETS_POSTRUNSNAPSHOTID);

                    // 5.0.3
                    dicCfgTimeStampIndex.Add("RESULTSETS_STATUS", (short)TableRowIndex.RESULTSETS_STATUS);

                    // 5.2.0
                    dicCfgTimeStampIndex.Add("RESULTSETS_MODELRUNINFO", (short)TableRowIndex.RESULTSETS_MODELRUNINFO);

                    // 5.6.1
                    dicCfgTimeStampIndex.Add("RESULTSETS_RESULTSETID", (short)TableRowIndex.RESULTSETS_RESULTSETID);

                    // The RESULTSET_ pair comes after every RESULTSETS_ column key, as the pairs
                    // do in the other groups. Because values come from the enum, this position has
                    // no effect on what a lookup returns.
                    dicCfgTimeStampIndex.Add("RESULTSET_ADDED", (short)TableRowIndex.RESULTSET_ADDED);
                    dicCfgTimeStampIndex.Add("RESULTSET_DELETED", (short)TableRowIndex.RESULTSET_DELETED);

                    // The DCRUNS_ group runs from DCRUNS_NAME to the DCRUN_ pair and includes the
                    // DCRUNS_WHATIF keys below. Those resemble SETUP keys such as SETUP_EPSILONOD
                    // but are separate strings mapped to separate enum members. A change to one
                    // set does not carry over to the other.
                    dicCfgTimeStampIndex.Add("DCRUNS_NAME", (short)TableRowIndex.DCRUNS_NAME);
                    dicCfgTimeStampIndex.Add("DCRUNS_DESCRIPTION", (short)TableRowIndex.DCRUNS_DESCRIPTION);
                    dicCfgTimeStampIndex.Add("DCRUNS_STARTTIME", (short)TableRowIndex.DCRUNS_STARTTIME);
                    dicCfgTimeStampIndex.Add("DCRUNS_ENDTIME", (short)TableRowIndex.DCRUNS_ENDTIME);
                    dicCfgTimeStampIndex.Add("DCRUNS_DURATION", (short)TableRowIndex.DCRUNS_DURATION);
                    dicCfgTimeStampIndex.Add("DCRUNS_PERCENTATSTEADYSTATE", (short)TableRowIndex.DCRUNS_PERCENTATSTEADYSTATE);

                    dicCfgTimeStampIndex.Add("DCRUNS_PERCENTGOOD", (short)TableRowIndex.DCRUNS_PERCENTGOOD);
                    dicCfgTimeStampIndex.Add("DCRUNS_NOUTLIER", (short)TableRowIndex.DCRUNS_NOUTLIER);
                    dicCfgTimeStampIndex.Add("DCRUNS_NBORDER", (short)TableRowIndex.DCRUNS_NBORDER);
                    dicCfgTimeStampIndex.Add("DCRUNS_NCORE", (short)TableRowIndex.DCRUNS_NCORE);
                    dicCfgTimeStampIndex.Add("DCRUNS_NEXCLUDEDBYSS", (short)TableRowIndex.DCRUNS_NEXCLUDEDBYSS);
                    dicCfgTimeStampIndex.Add("DCRUNS_NKEPTBYSS", (short)TableRowIndex.DCRUNS_NKEPTBYSS);
                    dicCfgTimeStampIndex.Add("DCRUNS_STATUS", (short)TableRowIndex.DCRUNS_STATUS);

                    // 5.0.4
                    dicCfgTimeStampIndex.Add("DCRUNS_MAXEPSILONALL", (short)TableRowIndex.DCRUNS_MAXEPSILONALL);
                    dicCfgTimeStampIndex.Add("DCRUNS_MAXEPSILONPERHOUR", (short)TableRowIndex.DCRUNS_MAXEPSILONPERHOUR);
                    dicCfgTimeStampIndex.Add("DCRUNS_MAXEPSILONPERDAY", (short)TableRowIndex.DCRUNS_MAXEPSILONPERDAY);

                    dicCfgTimeStampIndex.Add("DCRUNS_WHATIFEPSILONOD", (short)TableRowIndex.DCRUNS_WHATIFEPSILONOD);
                    dicCfgTimeStampIndex.Add("DCRUNS_WHATIFNPOINTSINDISKOD", (short)TableRowIndex.DCRUNS_WHATIFNPOINTSINDISKOD);
                    dicCfgTimeStampIndex.Add("DCRUNS_WHATIFDATATOINCLUDEOD", (short)TableRowIndex.DCRUNS_WHATIFDATATOINCLUDEOD);
                    dicCfgTimeStampIndex.Add("DCRUNS_WHATIFPARALLELACTIVEOD", (short)TableRowIndex.DCRUNS_WHATIFPARALLELACTIVEOD);
                    dicCfgTimeStampIndex.Add("DCRUNS_WHATIFEPSILONSS", (short)TableRowIndex.DCRUNS_WHATIFEPSILONSS);
                    dicCfgTimeStampIndex.Add("DCRUNS_WHATIFNPOINTSINDISKSS", (short)TableRowIndex.DCRUNS_WHATIFNPOINTSINDISKSS);
                    dicCfgTimeStampIndex.Add("DCRUNS_WHATIFDATATOINCLUDESS", (short)TableRowIndex.DCRUNS_WHATIFDATATOINCLUDESS);
                    // This key is spelled DCRUNS_WAHTIFMAXNPOINTS, the same as its enum member,
                    // while its neighbours use WHATIF. A lookup for DCRUNS_WHATIFMAXNPOINTS finds
                    // nothing.
                    dicCfgTimeStampIndex.Add("DCRUNS_WAHTIFMAXNPOINTS", (short)TableRowIndex.DCRUNS_WAHTIFMAXNPOINTS);
                    dicCfgTimeStampIndex.Add("DCRUNS_WHATIFPARALLELACTIVESS", (short)TableRowIndex.DCRUNS_WHATIFPARALLELACTIVESS);

                    // DCRUNS_DCRUNID comes after the WHATIF keys and just before the DCRUN_ pair.
                    // It is an ordinary entry with one slot, distinct from RESULTSETS_DCRUNID and
                    // TRAININGOBJECTS_DCRUNID under their own prefixes.
                    dicCfgTimeStampIndex.Add("DCRUNS_DCRUNID", (short)TableRowIndex.DCRUNS_DCRUNID);

                    dicCfgTimeStampIndex.Add("DCRUN_ADDED", (short)TableRowIndex.DCRUN_ADDED);
                    dicCfgTimeStampIndex.Add("DCRUN_DELETED", (short)TableRowIndex.DCRUN_DELETED);

                    // The TRAININGOBJECTS_ keys begin here and run to TRAININGOBJECTS_AUTOID and
                    // the TRAININGOBJECT_ pair. The singular TRAININGOBJECT_ prefix appears only
                    // on that pair. The TRAININGOBJTAGS_ keys further down share the TRAININGOBJ
                    // stem but form a separate group with their own keys.
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_NAME", (short)TableRowIndex.TRAININGOBJECTS_NAME);

                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_DESCRIPTION", (short)TableRowIndex.TRAININGOBJECTS_DESCRIPTION);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_STATUS", (short)TableRowIndex.TRAININGOBJECTS_STATUS);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_MID", (short)TableRowIndex.TRAININGOBJECTS_MID);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_DCRUNID", (short)TableRowIndex.TRAININGOBJECTS_DCRUNID);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_NNTYPE", (short)TableRowIndex.TRAININGOBJECTS_NNTYPE);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_NUMBEROFLAYERS", (short)TableRowIndex.TRAININGOBJECTS_NUMBEROFLAYERS);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_LEARNINGRATE", (short)TableRowIndex.TRAININGOBJECTS_LEARNINGRATE);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_NUMBEROFEPOCHS", (short)TableRowIndex.TRAININGOBJECTS_NUMBEROFEPOCHS);

                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_TRAININGSETFRACTION", (short)TableRowIndex.TRAININGOBJECTS_TRAININGSETFRACTION);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_STARTOPTION", (short)TableRowIndex.TRAININGOBJECTS_STARTOPTION);

                    // 4.0.0
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_PARALLELCALCULATIONS", (short)TableRowIndex.TRAININGOBJECTS_PARALLELCALCULATIONS);

                    // 5.16.0
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_ADAPTIVELEARNINGRATE", (short)TableRowIndex.TRAININGOBJECTS_ADAPTIVELEARNINGRATE);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_BATCHSIZE", (short)TableRowIndex.TRAININGOBJECTS_BATCHSIZE);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_DECAYRATE", (short)TableRowIndex.TRAININGOBJECTS_DECAYRATE);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_METHOD", (short)TableRowIndex.TRAININGOBJECTS_METHOD);

                    // 4.0.0
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_CYCLES", (short)TableRowIndex.TRAININGOBJECTS_CYCLES);

                    // 5.16.0
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_MOMENTUM", (short)TableRowIndex.TRAININGOBJECTS_MOMENTUM);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_LRMULTIPLIER", (short)TableRowIndex.TRAININGOBJECTS_LRMULTIPLIER);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_FITTYPE", (short)TableRowIndex.TRAININGOBJECTS_FITTYPE);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_FITSCALE", (short)TableRowIndex.TRAININGOBJECTS_FITSCALE);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_HUBERDELTA", (short)TableRowIndex.TRAININGOBJECTS_HUBERDELTA);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_ADAMBETA1", (short)TableRowIndex.TRAININGOBJECTS_ADAMBETA1);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_ADAMBETA2", (short)TableRowIndex.TRAININGOBJECTS_ADAMBETA2);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_ADAMEPS", (short)TableRowIndex.TRAININGOBJECTS_ADAMEPS);

                    // QA Release 5.6.0
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_DELETETEMPORARYFILES", (short)TableRowIndex.TRAININGOBJECTS_DELETETEMPORARYFILES);

                    // 5.18.0
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_RRSTOP", (short)TableRowIndex.TRAININGOBJECTS_RRSTOP);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_NUMBEROFSTOPSTOTERMINATE", (short)TableRowIndex.TRAININGOBJECTS_NUMBEROFSTOPSTOTERMINATE);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_SHUFFLETRAININGSETONEACHPASS", (short)TableRowIndex.TRAININGOBJECTS_SHUFFLETRAININGSETONEACHPASS);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_VIPTRIALS", (short)TableRowIndex.TRAININGOBJECTS_VIPTRIALS);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_CALCULATORNAME", (short)TableRowIndex.TRAININGOBJECTS_CALCULATORNAME);

                    // 5.8.0
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_FNNFILENAME", (short)TableRowIndex.TRAININGOBJECTS_FNNFILENAME);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_DEPLOYMENTTIME", (short)TableRowIndex.TRAININGOBJECTS_DEPLOYMENTTIME);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_MISCELLANEOUS", (short)TableRowIndex.TRAININGOBJECTS_MISCELLANEOUS);

                    // New variable (independent)
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_VALIDWEIGHT", (short)TableRowIndex.TRAININGOBJECTS_VALIDWEIGHT);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_NUMTRY", (short)TableRowIndex.TRAININGOBJECTS_NUMTRY);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_TRYCYCLE", (short)TableRowIndex.TRAININGOBJECTS_TRYCYCLE);

                    dicCfgTimeStampIndex.Add("TRAININGOBJECTS_AUTOID", (short)TableRowIndex.TRAININGOBJECTS_AUTOID);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECT_ADDED", (short)TableRowIndex.TRAININGOBJECT_ADDED);
                    dicCfgTimeStampIndex.Add("TRAININGOBJECT_DELETED", (short)TableRowIndex.TRAININGOBJECT_DELETED);

                    // The SNAPSHOTS_ group has ten keys: NAME, MID, VARIABLETYPE, DESCRIPTION,
                    // TIMESTAMP, SNAPSHOTTYPE, RESULTSETID, SNAPSHOTID and the SNAPSHOT_ pair. It
                    // grows each array by ten slots.
                    dicCfgTimeStampIndex.Add("SNAPSHOTS_NAME", (short)TableRowIndex.SNAPSHOTS_NAME);
                    dicCfgTimeStampIndex.Add("SNAPSHOTS_MID", (short)TableRowIndex.SNAPSHOTS_MID);
                    dicCfgTimeStampIndex.Add("SNAPSHOTS_VARIABLETYPE", (short)TableRowIndex.SNAPSHOTS_VARIABLETYPE);
                    dicCfgTimeStampIndex.Add("SNAPSHOTS_DESCRIPTION", (short)TableRowIndex.SNAPSHOTS_DESCRIPTION);
                    dicCfgTimeStampIndex.Add("SNAPSHOTS_TIMESTAMP", (short)TableRowIndex.SNAPSHOTS_TIMESTAMP);

                    // 5.0.3
                    dicCfgTimeStampIndex.Add("SNAPSHOTS_SNAPSHOTTYPE", (short)TableRowIndex.SNAPSHOTS_SNAPSHOTTYPE);

                    // 5.6.1
                    dicCfgTimeStampIndex.Add("SNAPSHOTS_RESULTSETID", (short)TableRowIndex.SNAPSHOTS_RESULTSETID);
                    dicCfgTimeStampIndex.Add("SNAPSHOTS_SNAPSHOTID", (short)TableRowIndex.SNAPSHOTS_SNAPSHOTID);

                    dicCfgTimeStampIndex.Add("SNAPSHOT_ADDED", (short)TableRowIndex.SNAPSHOT_ADDED);
                    dicCfgTimeStampIndex.Add("SNAPSHOT_DELETED", (short)TableRowIndex.SNAPSHOT_DELETED);

                    // The TAGS_ keys run down to the TAG_ pair. They include TAGS_DUMMY2,
                    // TAGS_DUMMY3 and TAGS_FORMULA2 next to TAGS_FORMULA. Each of these takes a
                    // slot like any other key, so removing one would shorten both arrays by one.
                    dicCfgTimeStampIndex.Add("TAGS_TAGNAME", (short)TableRowIndex.TAGS_TAGNAME);
                    dicCfgTimeStampIndex.Add("TAGS_DESCRIPTION", (short)TableRowIndex.TAGS_DESCRIPTION);
                    dicCfgTimeStampIndex.Add("TAGS_CAPTION", (short)TableRowIndex.TAGS_CAPTION);
                    dicCfgTimeStampIndex.Add("TAGS_DCSIMSUNITS", (short)TableRowIndex.TAGS_DCSIMSUNITS);
                    dicCfgTimeStampIndex.Add("TAGS_TAGTYPE", (short)TableRowIndex.TAGS_TAGTYPE);
                    dicCfgTimeStampIndex.Add("TAGS_UNITTYPE", (short)TableRowIndex.TAGS_UNITTYPE);

                    // 5.9.1 new schemas
                    dicCfgTimeStampIndex.Add("TAGS_PHYSICALTYPEDISPLAYNAME", (short)TableRowIndex.TAGS_PHYSICALTYPEDISPLAYNAME);

                    dicCfgTimeStampIndex.Add("TAGS_SOURCEUNITS", (short)TableRowIndex.TAGS_SOURCEUNITS);
                    dicCfgTimeStampIndex.Add("TAGS_DISPLAYUNITS", (short)TableRowIndex.TAGS_DISPLAYUNITS);
                    dicCfgTimeStampIndex.Add("TAGS_FORMULA", (short)TableRowIndex.TAGS_FORMULA);
                    dicCfgTimeStampIndex.Add("TAGS_OUTPUTTOIMD", (short)TableRowIndex.TAGS_OUTPUTTOIMD);
                    dicCfgTimeStampIndex.Add("TAGS_VALUEDATATYPE", (short)TableRowIndex.TAGS_VALUEDATATYPE);

                    // 4.0.4
                    dicCfgTimeStampIndex.Add("TAGS_WEIGHTGOOD", (short)TableRowIndex.TAGS_WEIGHTGOOD);
                    dicCfgTimeStampIndex.Add("TAGS_WEIGHTBAD", (short)TableRowIndex.TAGS_WEIGHTBAD);
                    dicCfgTimeStampIndex.Add("TAGS_LOWLIMIT", (short)TableRowIndex.TAGS_LOWLIMIT);
                    // 5.8.0
                    dicCfgTimeStampIndex.Add("TAGS_LOWLIMITCLAMPFLAG", (short)TableRowIndex.TAGS_LOWLIMITCLAMPFLAG);

                    dicCfgTimeStampIndex.Add("TAGS_UPPERLIMIT", (short)TableRowIndex.TAGS_UPPERLIMIT);
                    // 5.8.0
                    dicCfgTimeStampIndex.Add("TAGS_UPPERLIMITCLAMPFLAG", (short)TableRowIndex.TAGS_UPPERLIMITCLAMPFLAG);

                    dicCfgTimeStampIndex.Add("TAGS_OPTLOWLIMIT", (short)TableRowIndex.TAGS_OPTLOWLIMIT);
                    dicCfgTimeStampIndex.Add("TAGS_OPTUPPERLIMIT", (short)TableRowIndex.TAGS_OPTUPPERLIMIT);
                    dicCfgTimeStampIndex.Add("TAGS_CIMIODEVICE", (short)TableRowIndex.TAGS_CIMIODEVICE);
                    dicCfgTimeStampIndex.Add("TAGS_CIMIOSOURCE", (short)TableRowIndex.TAGS_CIMIOSOURCE);
                    dicCfgTimeStampIndex.Add("TAGS_CIMIOUNIT", (short)TableRowIndex.TAGS_CIMIOUNIT);
                    dicCfgTimeStampIndex.Add("TAGS_CIMIOFORMAT", (short)TableRowIndex.TAGS_CIMIOFORMAT);
                    // 4.0.4 
                    dicCfgTimeStampIndex.Add("TAGS_VALIDATED", (short)TableRowIndex.TAGS_VALIDATED);
                    dicCfgTimeStampIndex.Add("TAGS_ADSAVALIDATED", (short)TableRowIndex.TAGS_ADSAVALIDATED);
                    // 5.3.1
                    dicCfgTimeStampIndex.Add("TAGS_VALIDATIONOPTION", (short)TableRowIndex.TAGS_VALIDATIONOPTION);
                    // 5.8.0
                    dicCfgTimeStampIndex.Add("TAGS_USERATTRIBUTE", (short)TableRowIndex.TAGS_USERATTRIBUTE);

                    dicCfgTimeStampIndex.Add("TAGS_SSOUTPUTTAG", (short)TableRowIndex.TAGS_SSOUTPUTTAG);
                    dicCfgTimeStampIndex.Add("TAGS_SECTION", (short)TableRowIndex.TAGS_SECTION);
                    dicCfgTimeStampIndex.Add("TAGS_AVERAGETAG", (short)TableRowIndex.TAGS_AVERAGETAG);
                    dicCfgTimeStampIndex.Add("TAGS_SSTIMESPAN", (short)TableRowIndex.TAGS_SSTIMESPAN);

                    // 5.16.0
                    dicCfgTimeStampIndex.Add("TAGS_MANUALINPUTVALUE", (short)TableRowIndex.TAGS_MANUALINPUTVALUE);
                    dicCfgTimeStampIndex.Add("TAGS_MANUALINPUTVALUESTRING", (short)TableRowIndex.TAGS_MANUALINPUTVALUESTRING);
                    dicCfgTimeStampIndex.Add("TAGS_AVERAGEPERIOD", (short)TableRowIndex.TAGS_AVERAGEPERIOD);
                    dicCfgTimeStampIndex.Add("TAGS_SSTYPE", (short)TableRowIndex.TAGS_SSTYPE);
                    dicCfgTimeStampIndex.Add("TAGS_SSMETHOD", (short)TableRowIndex.TAGS_SSMETHOD);
                    dicCfgTimeStampIndex.Add("TAGS_LIGHTFILTER", (short)TableRowIndex.TAGS_LIGHTFILTER);
                    dicCfgTimeStampIndex.Add("TAGS_HEAVYFILTER", (short)TableRowIndex.TAGS_HEAVYFILTER);
                    dicCfgTimeStampIndex.Add("TAGS_BADFLAGFROZENVALUES", (short)TableRowIndex.TAGS_BADFLAGFROZENVALUES);
                    dicCfgTimeStampIndex.Add("TAGS_IFNOTGOOD", (short)TableRowIndex.TAGS_IFNOTGOOD);

                    dicCfgTimeStampIndex.Add("TAGS_OVERRIDETAG", (short)TableRowIndex.TAGS_OVERRIDETAG);
                    dicCfgTimeStampIndex.Add("TAGS_OVERRIDEVALUE", (short)TableRowIndex.TAGS_OVERRIDEVALUE);
                    dicCfgTimeStampIndex.Add("TAGS_OVERRIDEVALUESTRING", (short)TableRowIndex.TAGS_OVERRIDEVALUESTRING);
                    dicCfgTimeStampIndex.Add("TAGS_INITTAG", (short)TableRowIndex.TAGS_INITTAG);

                    dicCfgTimeStampIndex.Add("TAGS_PARAMETERNAME", (short)TableRowIndex.TAGS_PARAMETERNAME);

                    dicCfgTimeStampIndex.Add("TAGS_PARAMUNITS", (short)TableRowIndex.TAGS_PARAMUNITS);

                    // 5.9.*
                    dicCfgTimeStampIndex.Add("TAGS_USEBASICTABLEUNITS", (short)TableRowIndex.TAGS_USEBASICTABLEUNITS);

                    dicCfgTimeStampIndex.Add("TAGS_PARAMDEFAULTVALUE", (short)TableRowIndex.TAGS_PARAMDEFAULTVALUE);
                    dicCfgTimeStampIndex.Add("TAGS_INPUTBEFORECASE1", (short)TableRowIndex.TAGS_INPUTBEFORECASE1);
                    dicCfgTimeStampIndex.Add("TAGS_INPUTBEFORECASE2", (short)TableRowIndex.TAGS_INPUTBEFORECASE2);
                    dicCfgTimeStampIndex.Add("TAGS_OUTPUTAFTERCASE1", (short)TableRowIndex.TAGS_OUTPUTAFTERCASE1);
                    dicCfgTimeStampIndex.Add("TAGS_OUTPUTAFTERCASE2", (short)TableRowIndex.TAGS_OUTPUTAFTERCASE2);
                    dicCfgTimeStampIndex.Add("TAGS_OUTPUTAFTERFULLCASE", (short)TableRowIndex.TAGS_OUTPUTAFTERFULLCASE);
                    // SYS internal
                    dicCfgTimeStampIndex.Add("TAGS_PARAMDATATYPE", (short)TableRowIndex.TAGS_PARAMDATATYPE);
                    // 5.15.0 attributes to handle bad tags that are used as inputs before case 1
                    dicCfgTimeStampIndex.Add("TAGS_ONBADINPUT", (short)TableRowIndex.TAGS_ONBADINPUT);
                    dicCfgTimeStampIndex.Add("TAGS_ONNOLASTGOODVALUE", (short)TableRowIndex.TAGS_ONNOLASTGOODVALUE);

                    dicCfgTimeStampIndex.Add("TAGS_TESTVALUE", (short)TableRowIndex.TAGS_TESTVALUE);
                    dicCfgTimeStampIndex.Add("TAGS_TESTVALUESTRING", (short)TableRowIndex.TAGS_TESTVALUESTRING);
                    dicCfgTimeStampIndex.Add("TAGS_TESTVALUESTATUS", (short)TableRowIndex.TAGS_TESTVALUESTATUS);

                    // 5.9.*
                    dicCfgTimeStampIndex.Add("TAGS_SCALE", (short)TableRowIndex.TAGS_SCALE);
                    dicCfgTimeStampIndex.Add("TAGS_UPPERPLOTSCALE", (short)TableRowIndex.TAGS_UPPERPLOTSCALE);
                    dicCfgTimeStampIndex.Add("TAGS_LOWERPLOTSCALE", (short)TableRowIndex.TAGS_LOWERPLOTSCALE);

                    // 5.16.0
                    dicCfgTimeStampIndex.Add("TAGS_DATASOURCE", (short)TableRowIndex.TAGS_DATASOURCE);
                    dicCfgTimeStampIndex.Add("TAGS_USEDSFORONLINE", (short)TableRowIndex.TAGS_USEDSFORONLINE);
                    // 5.3.0
                    dicCfgTimeStampIndex.Add("TAGS_MEASDELAY", (short)TableRowIndex.TAGS_MEASDELAY);
                    // 5.9.5
                    dicCfgTimeStampIndex.Add("TAGS_PARAMDEFAULTCHARVALUE", (short)TableRowIndex.TAGS_PARAMDEFAULTCHARVALUE);

                    dicCfgTimeStampIndex.Add("TAGS_TAGFLAGS", (short)TableRowIndex.TAGS_TAGFLAGS);

                    // 5.13.0
                    dicCfgTimeStampIndex.Add("TAGS_DCSREADIGNORE", (short)TableRowIndex.TAGS_DCSREADIGNORE);

                    dicCfgTimeStampIndex.Add("TAGS_TRENDON", (short)TableRowIndex.TAGS_TRENDON);
                    dicCfgTimeStampIndex.Add("TAGS_TOLERANCE", (short)TableRowIndex.TAGS_TOLERANCE);
                    dicCfgTimeStampIndex.Add("TAGS_TRENDTOLERANCE", (short)TableRowIndex.TAGS_TRENDTOLERANCE);

                    // 5.6.0 - Dynamic Data Rec and Dynamic SSD
                    dicCfgTimeStampIndex.Add("TAGS_INCLUDEFORDCRUN", (short)TableRowIndex.TAGS_INCLUDEFORDCRUN);

                    // Ver 6.0.0 - previously forgot these two entries which created problems in import/export
                    dicCfgTimeStampIndex.Add("TAGS_DUMMY3", (short)TableRowIndex.TAGS_DUMMY3);
                    dicCfgTimeStampIndex.Add("TAGS_FORMULA2", (short)TableRowIndex.TAGS_FORMULA2);
                    dicCfgTimeStampIndex.Add("TAGS_DUMMY2", (short)TableRowIndex.TAGS_DUMMY2);

                    dicCfgTimeStampIndex.Add("TAGS_MISCELLANEOUS", (short)TableRowIndex.TAGS_MISCELLANEOUS);
                    // TAGS_TID is one of several *_TID keys, alongside BADDATASLICETAGS_TID,
                    // PATTERNTAGS_TID, PATTERNMATCHS_TID and TRAININGOBJTAGS_TID. Each sits under
                    // its own prefix, so none of them collide in the dictionary.
                    dicCfgTimeStampIndex.Add("TAGS_TID", (short)TableRowIndex.TAGS_TID);
                    dicCfgTimeStampIndex.Add("TAG_ADDED", (short)TableRowIndex.TAG_ADDED);
                    dicCfgTimeStampIndex.Add("TAG_DELETED", (short)TableRowIndex.TAG_DELETED);

                    // BADDATASLICES_ adds nine keys and BADDATASLICETAGS_ below adds seven. The
                    // two groups share a stem but differ in full prefix, so BADDATASLICES_AUTOID
                    // and BADDATASLICETAGS_AUTOID are distinct entries.
                    dicCfgTimeStampIndex.Add("BADDATASLICES_NAME", (short)TableRowIndex.BADDATASLICES_NAME);
                    dicCfgTimeStampIndex.Add("BADDATASLICES_DESCRIPTION", (short)TableRowIndex.BADDATASLICES_DESCRIPTION);
                    dicCfgTimeStampIndex.Add("BADDATASLICES_STARTTIME", (short)TableRowIndex.BADDATASLICES_STARTTIME);
                    dicCfgTimeStampIndex.Add("BADDATASLICES_ENDTIME", (short)TableRowIndex.BADDATASLICES_ENDTIME);
                    dicCfgTimeStampIndex.Add("BADDATASLICES_DATAOPTION", (short)TableRowIndex.BADDATASLICES_DATAOPTION);
                    dicCfgTimeStampIndex.Add("BADDATASLICES_MISCELLANEOUS", (short)TableRowIndex.BADDATASLICES_MISCELLANEOUS);
                    dicCfgTimeStampIndex.Add("BADDATASLICES_AUTOID", (short)TableRowIndex.BADDATASLICES_AUTOID);
                    dicCfgTimeStampIndex.Add("BADDATASLICE_ADDED", (short)TableRowIndex.BADDATASLICE_ADDED);
                    dicCfgTimeStampIndex.Add("BADDATASLICE_DELETED", (short)TableRowIndex.BADDATASLICE_DELETED);

                    dicCfgTimeStampIndex.Add("BADDATASLICETAGS_TID", (short)TableRowIndex.BADDATASLICETAGS_TID);
                    dicCfgTimeStampIndex.Add("BADDATASLICETAGS_ACTIVE", (short)TableRowIndex.BADDATASLICETAGS_ACTIVE);
                    dicCfgTimeStampIndex.Add("BADDATASLICETAGS_SLICEID", (short)TableRowIndex.BADDATASLICETAGS_SLICEID);
                    dicCfgTimeStampIndex.Add("BADDATASLICETAGS_MISCELLANEOUS", (short)TableRowIndex.BADDATASLICETAGS_MISCELLANEOUS);
                    dicCfgTimeStampIndex.Add("BADDATASLICETAGS_AUTOID", (short)TableRowIndex.BADDATASLICETAGS_AUTOID);
                    dicCfgTimeStampIndex.Add("BADDATASLICETAG_ADDED", (short)TableRowIndex.BADDATASLICETAG_ADDED);
                    dicCfgTimeStampIndex.Add("BADDATASLICETAG_DELETED", (short)TableRowIndex.BADDATASLICETAG_DELETED);

                    // The PATTERNS_ group has eight keys: NAME, DESCRIPTION, STARTTIME, ENDTIME,
                    // MISCELLANEOUS, AUTOID and the PATTERN_ pair. That adds eight slots.
                    dicCfgTimeStampIndex.Add("PATTERNS_NAME", (short)TableRowIndex.PATTERNS_NAME);
                    dicCfgTimeStampIndex.Add("PATTERNS_DESCRIPTION", (short)TableRowIndex.PATTERNS_DESCRIPTION);
                    dicCfgTimeStampIndex.Add("PATTERNS_STARTTIME", (short)TableRowIndex.PATTERNS_STARTTIME);
                    dicCfgTimeStampIndex.Add("PATTERNS_ENDTIME", (short)TableRowIndex.PATTERNS_ENDTIME);
                    dicCfgTimeStampIndex.Add("PATTERNS_MISCELLANEOUS", (short)TableRowIndex.PATTERNS_MISCELLANEOUS);
                    dicCfgTimeStampIndex.Add("PATTERNS_AUTOID", (short)TableRowIndex.PATTERNS_AUTOID);
                    dicCfgTimeStampIndex.Add("PATTERN_ADDED", (short)TableRowIndex.PATTERN_ADDED);
                    dicCfgTimeStampIndex.Add("PATTERN_DELETED", (short)TableRowIndex.PATTERN_DELETED);

                    // The PATTERNTAGS_ group has twenty keys, from PATTERNTAGS_NAME to the
                    // PATTERNTAG_ pair. It is the largest of the pattern-related groups here.
                    dicCfgTimeStampIndex.Add("PATTERNTAGS_NAME", (short)TableRowIndex.PATTERNTAGS_NAME);
                    dicCfgTimeStampIndex.Add("PATTERNTAGS_TID", (short)TableRowIndex.PATTERNTAGS_TID);
                    dicCfgTimeStampIndex.Add("PATTERNTAGS_PATTERNID", (short)TableRowIndex.PATTERNTAGS_PATTERNID);
                    dicCfgTimeStampIndex.Add("PATTERNTAGS_LINEARIZATIONTOLERANCE", (short)TableRowIndex.PATTERNTAGS_LINEARIZATIONTOLERANCE);
                    dicCfgTimeStampIndex.Add("PATTERNTAGS_SINGLEPOINTTOLERANCE", (short)TableRowIndex.PATTERNTAGS_SINGLEPOINTTOLERANCE);
                    dicCfgTimeStampIndex.Add("PATTERNTAGS_PATTERNPADDINGFLEXIBILITY", (short)TableRowIndex.PATTERNTAGS_PATTERNPADDINGFLEXIBILITY);
                    dicCfgTimeStampIndex.Add("PATTERNTAGS_MAXIMUMTIMERANGE", (short)TableRowIndex.PATTERNTAGS_MAXIMUMTIMERANGE);
                    dicCfgTimeStampIndex.Add("PATTERNTAGS_MINHORIZONTALSCALESIMILARITY", (short)TableRowIndex.PATTERNTAGS_MINHORIZONTALSCALESIMILARITY);
                    dicCfgTimeStampIndex.Add("PATTERNTAGS_MINVERTICALSCALESIMILARITY", (short)TableRowIndex.PATTERNTAGS_MINVERTICALSCALESIMILARITY);
                    dicCfgTimeStampIndex.Add("PATTERNTAGS_MINQUALITATIVESIMILARITY", (short)TableRowIndex.PATTERNTAGS_MINQUALITATIVESIMILARITY);
                    dicCfgTimeStampIndex.Add("PATTERNTAGS_MINQUANTITATIVESIMILARITY", (short)TableRowIndex.PATTERNTAGS_MINQUANTITATIVESIMILARITY);
                    dicCfgTimeStampIndex.Add("PATTERNTAGS_MINOVERALL", (short)TableRowIndex.PATTERNTAGS_MINOVERALL);
                    dicCfgTimeStampIndex.Add("PATTERNTAGS_WEIGHTHORIZONTALSCALE", (short)TableRowIndex.PATTERNTAGS_WEIGHTHORIZONTALSCALE);
                    dicCfgTimeStampIndex.Add("PATTERNTAGS_WEIGHTVERTICALSCALE", (short)TableRowIndex.PATTERNTAGS_WEIGHTVERTICALSCALE);
                    dicCfgTimeStampIndex.Add("PATTERNTAGS_WEIGHTSHAPEQUALITATIVE", (short)TableRowIndex.PATTERNTAGS_WEIGHTSHAPEQUALITATIVE);
                    dicCfgTimeStampIndex.Add("PATTERNTAGS_WEIGHTSHAPEQUANTITATIVE", (short)TableRowIndex.PATTERNTAGS_WEIGHTSHAPEQUANTITATIVE);
                    dicCfgTimeStampIndex.Add("PATTERNTAGS_MISCELLANEOUS", (short)TableRowIndex.PATTERNTAGS_MISCELLANEOUS);
                    dicCfgTimeStampIndex.Add("PATTERNTAGS_AUTOID", (short)TableRowIndex.PATTERNTAGS_AUTOID);
                    dicCfgTimeStampIndex.Add("PATTERNTAG_ADDED", (short)TableRowIndex.PATTERNTAG_ADDED);
                    dicCfgTimeStampIndex.Add("PATTERNTAG_DELETED", (short)TableRowIndex.PATTERNTAG_DELETED);

                    // PATTERNMATCHS_ is kept with that spelling in all fifteen of its keys, and
                    // the pair uses PATTERNMATCH_. Lookups have to use these exact prefixes.
                    dicCfgTimeStampIndex.Add("PATTERNMATCHS_NAME", (short)TableRowIndex.PATTERNMATCHS_NAME);
                    dicCfgTimeStampIndex.Add("PATTERNMATCHS_ACTIVE", (short)TableRowIndex.PATTERNMATCHS_ACTIVE);
                    dicCfgTimeStampIndex.Add("PATTERNMATCHS_TID", (short)TableRowIndex.PATTERNMATCHS_TID);
                    dicCfgTimeStampIndex.Add("PATTERNMATCHS_PATTERNID", (short)TableRowIndex.PATTERNMATCHS_PATTERNID);
                    dicCfgTimeStampIndex.Add("PATTERNMATCHS_STARTTIME", (short)TableRowIndex.PATTERNMATCHS_STARTTIME);
                    dicCfgTimeStampIndex.Add("PATTERNMATCHS_ENDTIME", (short)TableRowIndex.PATTERNMATCHS_ENDTIME);
                    dicCfgTimeStampIndex.Add("PATTERNMATCHS_HORIZONTALSCALESIMILARITY", (short)TableRowIndex.PATTERNMATCHS_HORIZONTALSCALESIMILARITY);
                    dicCfgTimeStampIndex.Add("PATTERNMATCHS_VERTICALSCALESIMILARITY", (short)TableRowIndex.PATTERNMATCHS_VERTICALSCALESIMILARITY);
                    dicCfgTimeStampIndex.Add("PATTERNMATCHS_QUALITATIVESHAPESIMILARITY", (short)TableRowIndex.PATTERNMATCHS_QUALITATIVESHAPESIMILARITY);
                    dicCfgTimeStampIndex.Add("PATTERNMATCHS_QUANTITATIVESHAPESIMILARITY", (short)TableRowIndex.PATTERNMATCHS_QUANTITATIVESHAPESIMILARITY);
                    dicCfgTimeStampIndex.Add("PATTERNMATCHS_OVERALLSIMILARITY", (short)TableRowIndex.PATTERNMATCHS_OVERALLSIMILARITY);
                    dicCfgTimeStampIndex.Add("PATTERNMATCHS_MISCELLANEOUS", (short)TableRowIndex.PATTERNMATCHS_MISCELLANEOUS);
                    dicCfgTimeStampIndex.Add("PATTERNMATCHS_AUTOID", (short)TableRowIndex.PATTERNMATCHS_AUTOID);
                    dicCfgTimeStampIndex.Add("PATTERNMATCH_ADDED", (short)TableRowIndex.PATTERNMATCH_ADDED);
                    dicCfgTimeStampIndex.Add("PATTERNMATCH_DELETED", (short)TableRowIndex.PATTERNMATCH_DELETED);

                    // The VARIABLES_ keys begin here and end with VARIABLES_VARID and the
                    // VARIABLE_ pair. As in the other groups, placement only decides the order of
                    // insertion into the dictionary, never the value returned.
                    dicCfgTimeStampIndex.Add("VARIABLES_NAME", (short)TableRowIndex.VARIABLES_NAME);
                    dicCfgTimeStampIndex.Add("VARIABLES_MID", (short)TableRowIndex.VARIABLES_MID);
                    dicCfgTimeStampIndex.Add("VARIABLES_DESCRIPTION", (short)TableRowIndex.VARIABLES_DESCRIPTION);
                    dicCfgTimeStampIndex.Add("VARIABLES_SOURCETAG", (short)TableRowIndex.VARIABLES_SOURCETAG);

                    // 5.17.0
                    dicCfgTimeStampIndex.Add("VARIABLES_SOURCETAGTYPE", (short)TableRowIndex.VARIABLES_SOURCETAGTYPE);
                    dicCfgTimeStampIndex.Add("VARIABLES_TARGETTAG", (short)TableRowIndex.VARIABLES_TARGETTAG);
                    dicCfgTimeStampIndex.Add("VARIABLES_LOOKAHEADRESULT", (short)TableRowIndex.VARIABLES_LOOKAHEADRESULT);
                    dicCfgTimeStampIndex.Add("VARIABLES_BADDATAFLAG", (short)TableRowIndex.VARIABLES_BADDATAFLAG);

                    // 5.9.0
                    dicCfgTimeStampIndex.Add("VARIABLES_CRITICAL", (short)TableRowIndex.VARIABLES_CRITICAL);

                    dicCfgTimeStampIndex.Add("VARIABLES_TESTFROZENVALUES", (short)TableRowIndex.VARIABLES_TESTFROZENVALUES);
                    dicCfgTimeStampIndex.Add("VARIABLES_DEFAULTVALUE", (short)TableRowIndex.VARIABLES_DEFAULTVALUE);

                    dicCfgTimeStampIndex.Add("VARIABLES_DEFAULTCHARVAL", (short)TableRowIndex.VARIABLES_DEFAULTCHARVAL);
                    dicCfgTimeStampIndex.Add("VARIABLES_VARUNITSTYPE", (short)TableRowIndex.VARIABLES_VARUNITSTYPE);

                    // 5.9.1 new schemas
                    dicCfgTimeStampIndex.Add("VARIABLES_PHYSICALTYPEDISPLAYNAME", (short)TableRowIndex.VARIABLES_PHYSICALTYPEDISPLAYNAME);

                    dicCfgTimeStampIndex.Add("VARIABLES_VARIABLEUNITS", (short)TableRowIndex.VARIABLES_VARIABLEUNITS);

                    // 5.8.1
                    dicCfgTimeStampIndex.Add("VARIABLES_UNITSINMODEL", (short)TableRowIndex.VARIABLES_UNITSINMODEL);
                    dicCfgTimeStampIndex.Add("VARIABLES_UNITSTYPEINMODEL", (short)TableRowIndex.VARIABLES_UNITSTYPEINMODEL);

                    // 5.15.0 attributes to identify IMODE2 objects type, spec type, and other info
                    dicCfgTimeStampIndex.Add("VARIABLES_OBJECTTYPE", (short)TableRowIndex.VARIABLES_OBJECTTYPE);
                    dicCfgTimeStampIndex.Add("VARIABLES_SPECTYPE", (short)TableRowIndex.VARIABLES_SPECTYPE);
                    dicCfgTimeStampIndex.Add("VARIABLES_PARAMETERPAIR", (short)TableRowIndex.VARIABLES_PARAMETERPAIR);
                    dicCfgTimeStampIndex.Add("VARIABLES_PAIREDTO", (short)TableRowIndex.VARIABLES_PAIREDTO);
                    dicCfgTimeStampIndex.Add("VARIABLES_SECMEAS", (short)TableRowIndex.VARIABLES_SECMEAS);
                    dicCfgTimeStampIndex.Add("VARIABLES_ALTERNATETO", (short)TableRowIndex.VARIABLES_ALTERNATETO);

                    // 5.17.0
                    dicCfgTimeStampIndex.Add("VARIABLES_OVERRIDEVALUE", (short)TableRowIndex.VARIABLES_OVERRIDEVALUE);
                    dicCfgTimeStampIndex.Add("VARIABLES_OVERRIDEFLAG", (short)TableRowIndex.VARIABLES_OVERRIDEFLAG);
                    dicCfgTimeStampIndex.Add("VARIABLES_PARAMVALUE", (short)TableRowIndex.VARIABLES_PARAMVALUE);
                    dicCfgTimeStampIndex.Add("VARIABLES_PARAMFLAG", (short)TableRowIndex.VARIABLES_PARAMFLAG);

                    // The bound tags and bound flags form two runs of four keys each: UPPER1,
                    // UPPER2, LOWER1 and LOWER2. Together they add eight entries, and each tag key
                    // is separate from the flag key of the same position.
                    dicCfgTimeStampIndex.Add("VARIABLES_BOUNDSUPPER1TAG", (short)TableRowIndex.VARIABLES_BOUNDSUPPER1TAG);
                    dicCfgTimeStampIndex.Add("VARIABLES_BOUNDSUPPER2TAG", (short)TableRowIndex.VARIABLES_BOUNDSUPPER2TAG);
                    dicCfgTimeStampIndex.Add("VARIABLES_BOUNDSLOWER1TAG", (short)TableRowIndex.VARIABLES_BOUNDSLOWER1TAG);
                    dicCfgTimeStampIndex.Add("VARIABLES_BOUNDSLOWER2TAG", (short)TableRowIndex.VARIABLES_BOUNDSLOWER2TAG);

                    dicCfgTimeStampIndex.Add("VARIABLES_BOUNDSUPPER1FLAG", (short)TableRowIndex.VARIABLES_BOUNDSUPPER1FLAG);
                    dicCfgTimeStampIndex.Add("VARIABLES_BOUNDSUPPER2FLAG", (short)TableRowIndex.VARIABLES_BOUNDSUPPER2FLAG);
                    dicCfgTimeStampIndex.Add("VARIABLES_BOUNDSLOWER1FLAG", (short)TableRowIndex.VARIABLES_BOUNDSLOWER1FLAG);
                    dicCfgTimeStampIndex.Add("VARIABLES_BOUNDSLOWER2FLAG", (short)TableRowIndex.VARIABLES_BOUNDSLOWER2FLAG);

                    // 5.15.0 additional limit arguments for the improved built-in syscheck model validation
                    dicCfgTimeStampIndex.Add("VARIABLES_OPTCASEVALIDITYUPPERLIMIT", (short)TableRowIndex.VARIABLES_OPTCASEVALIDITYUPPERLIMIT);
                    dicCfgTimeStampIndex.Add("VARIABLES_OPTCASEVALIDITYLOWERLIMIT", (short)TableRowIndex.VARIABLES_OPTCASEVALIDITYLOWERLIMIT);

                    dicCfgTimeStampIndex.Add("VARIABLES_STEP", (short)TableRowIndex.VARIABLES_STEP);
                    dicCfgTimeStampIndex.Add("VARIABLES_STEPCASE", (short)TableRowIndex.VARIABLES_STEPCASE);
                    dicCfgTimeStampIndex.Add("VARIABLES_STARTPOSITION", (short)TableRowIndex.VARIABLES_STARTPOSITION);

                    // VARIABLES_OPTDV and VARIABLES_CTRLDV1 to VARIABLES_CTRLDV3 are followed by a
                    // matching *FLAG key for each. That makes eight keys, with no CTRLDV4 or
                    // CTRLDV4FLAG.
                    dicCfgTimeStampIndex.Add("VARIABLES_OPTDV", (short)TableRowIndex.VARIABLES_OPTDV);
                    dicCfgTimeStampIndex.Add("VARIABLES_CTRLDV1", (short)TableRowIndex.VARIABLES_CTRLDV1);
                    dicCfgTimeStampIndex.Add("VARIABLES_CTRLDV2", (short)TableRowIndex.VARIABLES_CTRLDV2);
                    dicCfgTimeStampIndex.Add("VARIABLES_CTRLDV3", (short)TableRowIndex.VARIABLES_CTRLDV3);
                    dicCfgTimeStampIndex.Add("VARIABLES_OPTDVFLAG", (short)TableRowIndex.VARIABLES_OPTDVFLAG);
                    dicCfgTimeStampIndex.Add("VARIABLES_CTRLDV1FLAG", (short)TableRowIndex.VARIABLES_CTRLDV1FLAG);
                    dicCfgTimeStampIndex.Add("VARIABLES_CTRLDV2FLAG", (short)TableRowIndex.VARIABLES_CTRLDV2FLAG);
                    dicCfgTimeStampIndex.Add("VARIABLES_CTRLDV3FLAG", (short)TableRowIndex.VARIABLES_CTRLDV3FLAG);
                    dicCfgTimeStampIndex.Add("VARIABLES_ACTIONFOROFFOPTONCTRL", (short)TableRowIndex.VARIABLES_ACTIONFOROFFOPTONCTRL);
                    dicCfgTimeStampIndex.Add("VARIABLES_ACTIONFOROFFOPTOFFCTRL", (short)TableRowIndex.VARIABLES_ACTIONFOROFFOPTOFFCTRL);
                    dicCfgTimeStampIndex.Add("VARIABLES_CONTROLLEDPAIR", (short)TableRowIndex.VARIABLES_CONTROLLEDPAIR);
                    dicCfgTimeStampIndex.Add("VARIABLES_MANIPULATEDPAIR", (short)TableRowIndex.VARIABLES_MANIPULATEDPAIR);
                    dicCfgTimeStampIndex.Add("VARIABLES_RTORESULTSVALUE", (short)TableRowIndex.VARIABLES_RTORESULTSVALUE);
                    dicCfgTimeStampIndex.Add("VARIABLES_RTORESULTSMOVE", (short)TableRowIndex.VARIABLES_RTORESULTSMOVE);

                    dicCfgTimeStampIndex.Add("VARIABLES_IMPLEMENTATIONPERIOD", (short)TableRowIndex.VARIABLES_IMPLEMENTATIONPERIOD);
                    dicCfgTimeStampIndex.Add("VARIABLES_IMPLEMENTATIONDELAY", (short)TableRowIndex.VARIABLES_IMPLEMENTATIONDELAY);

                    dicCfgTimeStampIndex.Add("VARIABLES_DMCHIGH", (short)TableRowIndex.VARIABLES_DMCHIGH);
                    dicCfgTimeStampIndex.Add("VARIABLES_DMCLOW", (short)TableRowIndex.VARIABLES_DMCLOW);
                    dicCfgTimeStampIndex.Add("VARIABLES_SETPOINT", (short)TableRowIndex.VARIABLES_SETPOINT);
                    dicCfgTimeStampIndex.Add("VARIABLES_DMCHIGHACTIVE", (short)TableRowIndex.VARIABLES_DMCHIGHACTIVE);
                    dicCfgTimeStampIndex.Add("VARIABLES_DMCLOWACTIVE", (short)TableRowIndex.VARIABLES_DMCLOWACTIVE);
                    dicCfgTimeStampIndex.Add("VARIABLES_SETPOINTCHANGEOPTION", (short)TableRowIndex.VARIABLES_SETPOINTCHANGEOPTION);
                    dicCfgTimeStampIndex.Add("VARIABLES_IMPLEMENTTARGET", (short)TableRowIndex.VARIABLES_IMPLEMENTTARGET);
                    dicCfgTimeStampIndex.Add("VARIABLES_IMPLEMENTMOVE", (short)TableRowIndex.VARIABLES_IMPLEMENTMOVE);
                    dicCfgTimeStampIndex.Add("VARIABLES_IMPLEMENTFLAG", (short)TableRowIndex.VARIABLES_IMPLEMENTFLAG);

                    // Core 3.0 DMC+ - Control Window feature
                    dicCfgTimeStampIndex.Add("VARIABLES_OBEYSTEPBOUNDONIMPL", (short)TableRowIndex.VARIABLES_OBEYSTEPBOUNDONIMPL);

                    // DMC+ RES - Core 3.0
                    dicCfgTimeStampIndex.Add("VARIABLES_DMCCRITICAL", (short)TableRowIndex.VARIABLES_DMCCRITICAL);
                    dicCfgTimeStampIndex.Add("VARIABLES_CTRLLASTRUNTIME1", (short)TableRowIndex.VARIABLES_CTRLLASTRUNTIME1);
                    dicCfgTimeStampIndex.Add("VARIABLES_CTRLLASTRUNTIME2", (short)TableRowIndex.VARIABLES_CTRLLASTRUNTIME2);

                    // DMC+ RES - Core 4.0 
                    dicCfgTimeStampIndex.Add("VARIABLES_CTRLLASTUPDATETIME1", (short)TableRowIndex.VARIABLES_CTRLLASTUPDATETIME1);
                    dicCfgTimeStampIndex.Add("VARIABLES_CTRLLASTUPDATETIME2", (short)TableRowIndex.VARIABLES_CTRLLASTUPDATETIME2);
                    dicCfgTimeStampIndex.Add("VARIABLES_DMCPUPDATEFLAG", (short)TableRowIndex.VARIABLES_DMCPUPDATEFLAG);
                    dicCfgTimeStampIndex.Add("VARIABLES_ACTIVECONSTRAINT", (short)TableRowIndex.VARIABLES_ACTIVECONSTRAINT);
                    dicCfgTimeStampIndex.Add("VARIABLES_SHADOWPRICE", (short)TableRowIndex.VARIABLES_SHADOWPRICE);

                    // 6.0.5 - Selectie Methods
                    dicCfgTimeStampIndex.Add("VARIABLES_MEASPROCFLAG", (short)TableRowIndex.VARIABLES_MEASPROCFLAG);
                    dicCfgTimeStampIndex.Add("VARIABLES_FULLCASEOUTTAG", (short)TableRowIndex.VARIABLES_FULLCASEOUTTAG);
                    dicCfgTimeStampIndex.Add("VARIABLES_ALTSOURCETAG", (short)TableRowIndex.VARIABLES_ALTSOURCETAG);
                    dicCfgTimeStampIndex.Add("VARIABLES_VARIABLETYPE", (short)TableRowIndex.VARIABLES_VARIABLETYPE);
                    dicCfgTimeStampIndex.Add("VARIABLES_XID", (short)TableRowIndex.VARIABLES_XID);

                    // 6.0.5 - Approximate/SSS Calculators (Weighted and Limit)
                    dicCfgTimeStampIndex.Add("VARIABLES_WEIGHTTAG", (short)TableRowIndex.VARIABLES_WEIGHTTAG);

                    dicCfgTimeStampIndex.Add("VARIABLES_MISCELLANEOUS", (short)TableRowIndex.VARIABLES_MISCELLANEOUS);

                    // Solution 6.2 - New variable (need more dummy columns for Solution)
                    dicCfgTimeStampIndex.Add("VARIABLES_IDUMMY", (short)TableRowIndex.VARIABLES_IDUMMY);
                    dicCfgTimeStampIndex.Add("VARIABLES_SDUMMY", (short)TableRowIndex.VARIABLES_SDUMMY);

                    dicCfgTimeStampIndex.Add("VARIABLES_VARID", (short)TableRowIndex.VARIABLES_VARID);
                    dicCfgTimeStampIndex.Add("VARIABLE_ADDED", (short)TableRowIndex.VARIABLE_ADDED);
                    dicCfgTimeStampIndex.Add("VARIABLE_DELETED", (short)TableRowIndex.VARIABLE_DELETED);

                    // The TRAININGOBJTAGS_ group contributes sixteen keys, including the
                    // custom-variable keys, and ends with the TRAININGOBJTAG_ pair.
                    dicCfgTimeStampIndex.Add("TRAININGOBJTAGS_NAME", (short)TableRowIndex.TRAININGOBJTAGS_NAME);

                    dicCfgTimeStampIndex.Add("TRAININGOBJTAGS_DESCRIPTION", (short)TableRowIndex.TRAININGOBJTAGS_DESCRIPTION);
                    dicCfgTimeStampIndex.Add("TRAININGOBJTAGS_TID", (short)TableRowIndex.TRAININGOBJTAGS_TID);
                    dicCfgTimeStampIndex.Add("TRAININGOBJTAGS_INCLUDE", (short)TableRowIndex.TRAININGOBJTAGS_INCLUDE);
                    dicCfgTimeStampIndex.Add("TRAININGOBJTAGS_VID", (short)TableRowIndex.TRAININGOBJTAGS_VID);
                    dicCfgTimeStampIndex.Add("TRAININGOBJTAGS_ISINDEPENDENT", (short)TableRowIndex.TRAININGOBJTAGS_ISINDEPENDENT);
                    // 5.6.0 - Neural Network TO - Custom Variable
                    dicCfgTimeStampIndex.Add("TRAININGOBJTAGS_CUSTOMVARNAME", (short)TableRowIndex.TRAININGOBJTAGS_CUSTOMVARNAME);
                    // 5.9.5
                    dicCfgTimeStampIndex.Add("TRAININGOBJTAGS_CUSTOMVARUNITTYPE", (short)TableRowIndex.TRAININGOBJTAGS_CUSTOMVARUNITTYPE);
                    dicCfgTimeStampIndex.Add("TRAININGOBJTAGS_CUSTOMVARPHYSICALTYPEDISPLAYNAME", (short)TableRowIndex.TRAININGOBJTAGS_CUSTOMVARPHYSICALTYPEDISPLAYNAME);
                    dicCfgTimeStampIndex.Add("TRAININGOBJTAGS_CUSTOMVARUNITS", (short)TableRowIndex.TRAININGOBJTAGS_CUSTOMVARUNITS);
                    dicCfgTimeStampIndex.Add("TRAININGOBJTAGS_ISCUSTOMVAR", (short)TableRowIndex.TRAININGOBJTAGS_ISCUSTOMVAR);
                    // 5.6.0 - Neural Network TO - Training Set Data
                    dicCfgTimeStampIndex.Add("TRAININGOBJTAGS_TRAININGOBJID", (short)TableRowIndex.TRAININGOBJTAGS_TRAININGOBJID);
                    // 5.18.0 - Neural Network TO - Missing TrainingSet Data
                    dicCfgTimeStampIndex.Add("TRAININGOBJTAGS_MISCELLANEOUS", (short)TableRowIndex.TRAININGOBJTAGS_MISCELLANEOUS);

                    dicCfgTimeStampIndex.Add("TRAININGOBJTAGS_AUTOID", (short)TableRowIndex.TRAININGOBJTAGS_AUTOID);
                    dicCfgTimeStampIndex.Add("TRAININGOBJTAG_ADDED", (short)TableRowIndex.TRAININGOBJTAG_ADDED);
                    dicCfgTimeStampIndex.Add("TRAININGOBJTAG_DELETED", (short)TableRowIndex.TRAININGOBJTAG_DELETED);

                    // The TRAINEDVARS_ group contributes fourteen keys, ending with
                    // TRAINEDVARS_AUTOID and the TRAINEDVAR_ pair.
                    dicCfgTimeStampIndex.Add("TRAINEDVARS_NAME", (short)TableRowIndex.TRAINEDVARS_NAME);
                    dicCfgTimeStampIndex.Add("TRAINEDVARS_VID", (short)TableRowIndex.TRAINEDVARS_VID);
                    dicCfgTimeStampIndex.Add("TRAINEDVARS_LOWERLIMIT", (short)TableRowIndex.TRAINEDVARS_LOWERLIMIT);
                    dicCfgTimeStampIndex.Add("TRAINEDVARS_UPPERLIMIT", (short)TableRowIndex.TRAINEDVARS_UPPERLIMIT);
                    dicCfgTimeStampIndex.Add("TRAINEDVARS_INITIALGUESS", (short)TableRowIndex.TRAINEDVARS_INITIALGUESS);
                    dicCfgTimeStampIndex.Add("TRAINEDVARS_SCALE", (short)TableRowIndex.TRAINEDVARS_SCALE);

                    // 5.6.0 - Neural Network TO - Transformation Constants after Training
                    dicCfgTimeStampIndex.Add("TRAINEDVARS_TRAINEDVALUE", (short)TableRowIndex.TRAINEDVARS_TRAINEDVALUE);

                    // 5.18.0 - Output Layer Transformation Function
                    dicCfgTimeStampIndex.Add("TRAINEDVARS_OUTPUTLAYERACTIVATIONFUNCTION", (short)TableRowIndex.TRAINEDVARS_OUTPUTLAYERACTIVATIONFUNCTION);
                    dicCfgTimeStampIndex.Add("TRAINEDVARS_OUTPUTLAYERACTIVATIONPARAMETER", (short)TableRowIndex.TRAINEDVARS_OUTPUTLAYERACTIVATIONPARAMETER);

                    dicCfgTimeStampIndex.Add("TRAINEDVARS_TRAININGOBJID", (short)TableRowIndex.TRAINEDVARS_TRAININGOBJID);
                    dicCfgTimeStampIndex.Add("TRAINEDVARS_MISCELLANEOUS", (short)TableRowIndex.TRAINEDVARS_MISCELLANEOUS);

                    dicCfgTimeStampIndex.Add("TRAINEDVARS_AUTOID", (short)TableRowIndex.TRAINEDVARS_AUTOID);
                    dicCfgTimeStampIndex.Add("TRAINEDVAR_ADDED", (short)TableRowIndex.TRAINEDVAR_ADDED);
                    dicCfgTimeStampIndex.Add("TRAINEDVAR_DELETED", (short)TableRowIndex.TRAINEDVAR_DELETED);

                    // The TRAININGRESULTS_ group contributes ten keys, ending with
                    // TRAININGRESULTS_AUTOID and the TRAININGRESULT_ pair.
                    dicCfgTimeStampIndex.Add("TRAININGRESULTS_NAME", (short)TableRowIndex.TRAININGRESULTS_NAME);
                    dicCfgTimeStampIndex.Add("TRAININGRESULTS_DESCRIPTION", (short)TableRowIndex.TRAININGRESULTS_DESCRIPTION);
                    dicCfgTimeStampIndex.Add("TRAININGRESULTS_OVERALLSTATUS", (short)TableRowIndex.TRAININGRESULTS_OVERALLSTATUS);
                    dicCfgTimeStampIndex.Add("TRAININGRESULTS_CONVERGENCE", (short)TableRowIndex.TRAININGRESULTS_CONVERGENCE);
                    dicCfgTimeStampIndex.Add("TRAININGRESULTS_STATUSTEXT", (short)TableRowIndex.TRAININGRESULTS_STATUSTEXT);
                    dicCfgTimeStampIndex.Add("TRAININGRESULTS_TRAININGOBJID", (short)TableRowIndex.TRAININGRESULTS_TRAININGOBJID);
                    dicCfgTimeStampIndex.Add("TRAININGRESULTS_MISCELLANEOUS", (short)TableRowIndex.TRAININGRESULTS_MISCELLANEOUS);

                    dicCfgTimeStampIndex.Add("TRAININGRESULTS_AUTOID", (short)TableRowIndex.TRAININGRESULTS_AUTOID);
                    dicCfgTimeStampIndex.Add("TRAININGRESULT_ADDED", (short)TableRowIndex.TRAININGRESULT_ADDED);
                    dicCfgTimeStampIndex.Add("TRAININGRESULT_DELETED", (short)TableRowIndex.TRAININGRESULT_DELETED);

                    // The NNLAYERS_ group has nine keys. NNLAYERS_ID is the first of them, while
                    // NNLAYERS_AUTOID near the end is a different key, and both map to their own
                    // enum members.
                    dicCfgTimeStampIndex.Add("NNLAYERS_ID", (short)TableRowIndex.NNLAYERS_ID);
                    dicCfgTimeStampIndex.Add("NNLAYERS_NUMBEROFNEURONS", (short)TableRowIndex.NNLAYERS_NUMBEROFNEURONS);
                    // 5.18.0
                    dicCfgTimeStampIndex.Add("NNLAYERS_ACTIVATIONFUNCTION", (short)TableRowIndex.NNLAYERS_ACTIVATIONFUNCTION);
                    dicCfgTimeStampIndex.Add("NNLAYERS_ACTIVATIONPARAMETER", (short)TableRowIndex.NNLAYERS_ACTIVATIONPARAMETER);

                    dicCfgTimeStampIndex.Add("NNLAYERS_TRAININGOBJID", (short)TableRowIndex.NNLAYERS_TRAININGOBJID);
                    dicCfgTimeStampIndex.Add("NNLAYERS_MISCELLANEOUS", (short)TableRowIndex.NNLAYERS_MISCELLANEOUS);

                    dicCfgTimeStampIndex.Add("NNLAYERS_AUTOID", (short)TableRowIndex.NNLAYERS_AUTOID);
                    dicCfgTimeStampIndex.Add("NNLAYER_ADDED", (short)TableRowIndex.NNLAYER_ADDED);
                    // 5.18.0
                    dicCfgTimeStampIndex.Add("NNLAYER_DELETED", (short)TableRowIndex.NNLAYER_DELETED);

                    // The FORMS_ group has eleven keys: FORMNAME, DESCRIPTION, BACKCOLOR, LEFT,
                    // TOP, WIDTH, HEIGHT, WINDOWSTATE, FID and the FORM_ pair.
                    dicCfgTimeStampIndex.Add("FORMS_FORMNAME", (short)TableRowIndex.FORMS_FORMNAME);
                    dicCfgTimeStampIndex.Add("FORMS_DESCRIPTION", (short)TableRowIndex.FORMS_DESCRIPTION);
                    dicCfgTimeStampIndex.Add("FORMS_BACKCOLOR", (short)TableRowIndex.FORMS_BACKCOLOR);
                    dicCfgTimeStampIndex.Add("FORMS_LEFT", (short)TableRowIndex.FORMS_LEFT);
                    dicCfgTimeStampIndex.Add("FORMS_TOP", (short)TableRowIndex.FORMS_TOP);
                    dicCfgTimeStampIndex.Add("FORMS_WIDTH", (short)TableRowIndex.FORMS_WIDTH);
                    dicCfgTimeStampIndex.Add("FORMS_HEIGHT", (short)TableRowIndex.FORMS_HEIGHT);
                    // Core 4.0
                    dicCfgTimeStampIndex.Add("FORMS_WINDOWSTATE", (short)TableRowIndex.FORMS_WINDOWSTATE);

                    dicCfgTimeStampIndex.Add("FORMS_FID", (short)TableRowIndex.FORMS_FID);
                    dicCfgTimeStampIndex.Add("FORM_ADDED", (short)TableRowIndex.FORM_ADDED);
                    dicCfgTimeStampIndex.Add("FORM_DELETED", (short)TableRowIndex.FORM_DELETED);

                    // The CLEANUPSPECS_ group has eight keys, ending with CLEANUPSPECS_ID and the
                    // CLEANUPSPEC_ pair.
                    dicCfgTimeStampIndex.Add("CLEANUPSPECS_FOLDER", (short)TableRowIndex.CLEANUPSPECS_FOLDER);
                    dicCfgTimeStampIndex.Add("CLEANUPSPECS_FILES", (short)TableRowIndex.CLEANUPSPECS_FILES);
                    dicCfgTimeStampIndex.Add("CLEANUPSPECS_AGE", (short)TableRowIndex.CLEANUPSPECS_AGE);
                    dicCfgTimeStampIndex.Add("CLEANUPSPECS_AGEUNITS", (short)TableRowIndex.CLEANUPSPECS_AGEUNITS);
                    dicCfgTimeStampIndex.Add("CLEANUPSPECS_DELETEEMPTYFOLDER", (short)TableRowIndex.CLEANUPSPECS_DELETEEMPTYFOLDER);
                    dicCfgTimeStampIndex.Add("CLEANUPSPECS_ID", (short)TableRowIndex.CLEANUPSPECS_ID);
                    dicCfgTimeStampIndex.Add("CLEANUPSPEC_ADDED", (short)TableRowIndex.CLEANUPSPEC_ADDED);
                    dicCfgTimeStampIndex.Add("CLEANUPSPEC_DELETED", (short)TableRowIndex.CLEANUPSPEC_DELETED);

                    // The RESULTSPLOTS_ group has sixteen keys. The start-time and end-time filter
                    // keys come as two runs of three, each with ON, DATE and TIME keys. The group
                    // ends with RESULTSPLOTS_ID and the RESULTSPLOT_ pair.
                    dicCfgTimeStampIndex.Add("RESULTSPLOTS_NAME", (short)TableRowIndex.RESULTSPLOTS_NAME);
                    dicCfgTimeStampIndex.Add("RESULTSPLOTS_INCLUDEDRESULTSSETS", (short)TableRowIndex.RESULTSPLOTS_INCLUDEDRESULTSSETS);
                    dicCfgTimeStampIndex.Add("RESULTSPLOTS_EXCLUDEDRESULTSSETS", (short)TableRowIndex.RESULTSPLOTS_EXCLUDEDRESULTSSETS);
                    dicCfgTimeStampIndex.Add("RESULTSPLOTS_TIMEASXAXIS", (short)TableRowIndex.RESULTSPLOTS_TIMEASXAXIS);
                    dicCfgTimeStampIndex.Add("RESULTSPLOTS_XVARIABLE", (short)TableRowIndex.RESULTSPLOTS_XVARIABLE);
                    dicCfgTimeStampIndex.Add("RESULTSPLOTS_YVARIABLES", (short)TableRowIndex.RESULTSPLOTS_YVARIABLES);
                    // 6.0.4
                    dicCfgTimeStampIndex.Add("RESULTSPLOTS_STARTTIMEFILTERON", (short)TableRowIndex.RESULTSPLOTS_STARTTIMEFILTERON);
                    dicCfgTimeStampIndex.Add("RESULTSPLOTS_STARTTIMEDATE", (short)TableRowIndex.RESULTSPLOTS_STARTTIMEDATE);
                    dicCfgTimeStampIndex.Add("RESULTSPLOTS_STARTTIMETIME", (short)TableRowIndex.RESULTSPLOTS_STARTTIMETIME);
                    dicCfgTimeStampIndex.Add("RESULTSPLOTS_ENDTIMEFILTERON", (short)TableRowIndex.RESULTSPLOTS_ENDTIMEFILTERON);
                    dicCfgTimeStampIndex.Add("RESULTSPLOTS_ENDTIMEDATE", (short)TableRowIndex.RESULTSPLOTS_ENDTIMEDATE);
                    dicCfgTimeStampIndex.Add("RESULTSPLOTS_ENDTIMETIME", (short)TableRowIndex.RESULTSPLOTS_ENDTIMETIME);
                    // 5.6.0
                    dicCfgTimeStampIndex.Add("RESULTSPLOTS_YACTIVEFLAGS", (short)TableRowIndex.RESULTSPLOTS_YACTIVEFLAGS);

                    dicCfgTimeStampIndex.Add("RESULTSPLOTS_ID", (short)TableRowIndex.RESULTSPLOTS_ID);
                    dicCfgTimeStampIndex.Add("RESULTSPLOT_ADDED", (short)TableRowIndex.RESULTSPLOT_ADDED);
                    dicCfgTimeStampIndex.Add("RESULTSPLOT_DELETED", (short)TableRowIndex.RESULTSPLOT_DELETED);

                    // From here the keys carry no column prefix and come without an ADDED or
                    // DELETED pair. This block has nine keys: DEVICE_LIST, UNITS, SECTIONS,
                    // SIGTIDS, SIGTIDMIDS, CASESCRIPTS, READSUPSCRIPTS, JOURNALS and XFILES. Each
                    // name stands for a whole list and gets exactly one slot.
                    dicCfgTimeStampIndex.Add("DEVICE_LIST", (short)TableRowIndex.DEVICE_LIST);
                    dicCfgTimeStampIndex.Add("UNITS", (short)TableRowIndex.UNITS);
                    dicCfgTimeStampIndex.Add("SECTIONS", (short)TableRowIndex.SECTIONS);
                    dicCfgTimeStampIndex.Add("SIGTIDS", (short)TableRowIndex.SIGTIDS);
                    // 5.3.0 added SignalTag Lists
                    dicCfgTimeStampIndex.Add("SIGTIDMIDS", (short)TableRowIndex.SIGTIDMIDS);
                    dicCfgTimeStampIndex.Add("CASESCRIPTS", (short)TableRowIndex.CASESCRIPTS);
                    dicCfgTimeStampIndex.Add("READSUPSCRIPTS", (short)TableRowIndex.READSUPSCRIPTS);
                    dicCfgTimeStampIndex.Add("JOURNALS", (short)TableRowIndex.JOURNALS);
                    dicCfgTimeStampIndex.Add("XFILES", (short)TableRowIndex.XFILES);

                    // The last block has fifteen display keys, from BUTTONCONDDISP to
                    // TAGVALUECONDDISP, again without prefix or pair. TAGDISPLAY here is a
                    // separate key from any TAGS_ column key.
                    dicCfgTimeStampIndex.Add("BUTTONCONDDISP", (short)TableRowIndex.BUTTONCONDDISP);
                    dicCfgTimeStampIndex.Add("BUTTONDISPLAY", (short)TableRowIndex.BUTTONDISPLAY);
                    // 6.0 - Troubleshooting
                    dicCfgTimeStampIndex.Add("BUTTONMODEL", (short)TableRowIndex.BUTTONMODEL);
                    dicCfgTimeStampIndex.Add("GRIDCOLUMN", (short)TableRowIndex.GRIDCOLUMN);
                    dicCfgTimeStampIndex.Add("GRIDCONDDISP", (short)TableRowIndex.GRIDCONDDISP);
                    dicCfgTimeStampIndex.Add("GRIDDISPLAY", (short)TableRowIndex.GRIDDISPLAY);
                    dicCfgTimeStampIndex.Add("GRIDROW", (short)TableRowIndex.GRIDROW);
                    dicCfgTimeStampIndex.Add("IMAGECONDDISP", (short)TableRowIndex.IMAGECONDDISP);
                    dicCfgTimeStampIndex.Add("IMAGEDISPLAY", (short)TableRowIndex.IMAGEDISPLAY);
                    dicCfgTimeStampIndex.Add("LABELCONDDISP", (short)TableRowIndex.LABELCONDDISP);
                    dicCfgTimeStampIndex.Add("LABELDISPLAY", (short)TableRowIndex.LABELDISPLAY);
                    dicCfgTimeStampIndex.Add("TAGDISPLAY", (short)TableRowIndex.TAGDISPLAY);
                    dicCfgTimeStampIndex.Add("TAGLABELCONDDISP", (short)TableRowIndex.TAGLABELCONDDISP);
                    dicCfgTimeStampIndex.Add("TAGUNITSCONDDISP", (short)TableRowIndex.TAGUNITSCONDDISP);
                    dicCfgTimeStampIndex.Add("TAGVALUECONDDISP", (short)TableRowIndex.TAGVALUECONDDISP);

                    // The length is read from Count after the last Add, so it equals the number of
                    // keys. With 600 keys, for instance, the valid positions are 0 to 599. A
                    // TableRowIndex member gains a slot only when it has an Add line above. The
                    // new array replaces whatever the field held, and C# fills it with 0.0 before
                    // ResetCfgTimeStamp is called.
                    m_arrCfgTimeStamp = new double[dicCfgTimeStampIndex.Count];
                    // The reset value depends on the flag read at the start. ResetCfgTimeStamp
                    // receives 0 when IsAOLConfigExeOrDataSvrExe was true and -1 in any other
                    // process. The reset runs after allocation because it needs the array to exist
                    // at its final length.
                    ResetCfgTimeStamp(bIsAOLConfigExeOrDataSvrExe ? 0 : -1);
                    // The client array is created when either condition holds. Otherwise this
                    // method neither allocates nor resets m_arrCfgClientTimeStamp and leaves the
                    // field as it was.
                    if (bIsAOLConfigExeOrDataSvrExe || AppUtils.IsAnalyticsProject)
                    {
                        // The client array is sized from the same Count as m_arrCfgTimeStamp. Both
                        // arrays have equal length, so any position valid in one is valid in the
                        // other.
                        m_arrCfgClientTimeStamp = new double[dicCfgTimeStampIndex.Count];
                        // The client array is reset with -1 whatever the process type, unlike the
                        // server array above. In the configuration or data-server executable the
                        // two arrays therefore start from different values: 0 for the server array
                        // and -1 for the client array.
                        ResetCfgClientTimeStamp(-1);
                    }

                    // The twenty-four schema initializers run in this fixed order, after the
                    // dictionary and arrays exist and inside the same try. If one of them throws,
                    // the remaining initializers and GetCfgTimeStampIndices are skipped, and the
                    // exception text becomes the result.
                    InitializeSetupSchema();
                    InitializeTagsSchema();
                    InitializeModelsSchema();
                    InitializeVariablesSchema();
                    InitializeFormsSchema();
                    InitializeRunSequencesSchema();
                    InitializeResultSetsSchema();
                    InitializeDCRunsSchema();
                    InitializeCleanupSpecsSchema();
                    InitializeResultsPlotsSchema();
                    InitializeModelRunInputsSchema();
                    InitializeSnapshotsSchema();
                    InitializeBadDataSlicesSchema();
                    InitializeBadDataSliceTagsSchema();
                    InitializePatternsSchema();
                    InitializePatternTagsSchema();
                    InitializePatternMatchsSchema();
                    InitializeSigTIDsSchema();
                    InitializeSigTIDMIDsSchema();
                    InitializeTrainingObjTagsSchema();
                    InitializeTrainedVarsSchema();
                    InitializeTrainingObjectsSchema();
                    InitializeTrainingResultsSchema();
                    InitializeNNLayersSchema();

                    // GetCfgTimeStampIndices runs last and receives TablesWithSingleTimestamp. It
                    // can assign m_arrCfgTimeStampIndexForTablesWithSingleTimestamp through the
                    // ref argument. Its returned string overwrites theErrMsg, which is still empty
                    // at this point, so a non-empty return is reported as failure just like a
                    // caught exception.
                    theErrMsg = GetCfgTimeStampIndices(TablesWithSingleTimestamp, ref m_arrCfgTimeStampIndexForTablesWithSingleTimestamp);
                }
            }
            catch (System.Exception theException)
            {
                // The message and stack trace are joined with CRLF. Whatever had already been done
                // stays in place, including dictionary entries added before the failure.
                theErrMsg = theException.Message + "\r\n" + theException.StackTrace;
            }

            // The routine suffix is added only to a non-empty message, so the success path, and
            // the early-skip path, return an exact empty string.
            if (theErrMsg.Length > 0)
            {
                // The suffix names the reflected type and then the method's ToString form. For
                // this method that gives text like "\r\nRoutine=AOLSystemHelper.System.String
                // InitializeCfgTimeStamp()". The type name comes from ReflectedType.Name, and the
                // signature includes the return type.
                theErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            // The string is the only channel for reporting failure, since every exception inside
            // the try is caught. Callers have to inspect it.
            return theErrMsg;
        }
    }
}
