/*
 * Fills the shared static dictionary dicColumnWidth with default grid column widths, keyed by a
 * table or view prefix, an underscore and a column name, plus a few window sizes and one button
 * width. InitializeColumnWidth first empties the dictionary and then adds every entry in a fixed
 * order inside one try block, so calling it again rebuilds the same contents rather than piling up
 * duplicates. It does not throw to its caller. It returns an empty string on success, or an error
 * text that names the routine when any step fails. Code that later looks up a width relies on this
 * method having run first, and on its key text matching exactly.
 */
using System;
using System.Collections.Generic;

namespace WelraRel
{
    public static partial class AOLSystemHelper
    {
        #region InitializeDefaultColumnWidth
        /// <summary>
        /// Rebuilds the defaults from scratch and reports the outcome as a string rather than an
        /// exception. Callers test the result for emptiness: "" means every Add below completed.
        /// Any other value means the dictionary may hold only the entries added before the failing
        /// one, because nothing is rolled back.
        /// </summary>
        public static string InitializeColumnWidth()
        {
            // Starts empty so that the length test after the catch can tell success from failure.
            // Only the catch block ever changes this value before that test.
            string strError = "";
            // All the Adds share one try, so a failure at any entry skips every entry after it and
            // goes straight to the catch. The entries already added stay in the dictionary.
            try
            {
                // Clearing first is what makes a second call work. Without it, the first Add on a
                // repeat call would meet a key already present, throw, and leave the method
                // returning an error. The Count check only skips Clear when there is nothing to
                // remove; clearing an empty dictionary would have the same effect.
                if (dicColumnWidth.Count > 0) { dicColumnWidth.Clear(); }

                #region Filling Dictionary
                //---SYSTEM
                dicColumnWidth.Add("DBROWSER_HEIGHT", 415);
                // These two keys are not column names. They store a height of 415 and a width of
                // 703 in the same table as the column widths, so any code that reads them gets a
                // size from the same lookup and must know which of the two keys it needs.
                dicColumnWidth.Add("DBROWSER_WIDTH", 703);
                //---MANAGER
                //SETUP
                dicColumnWidth.Add("SETUP_PROJECTNAME", 66);
                // Every SETUP_ entry from here to the end of the data processor block uses the
                // same width of 66. Changing one setup column's default means editing only that
                // line; there is no shared constant behind these values.
                dicColumnWidth.Add("SETUP_VERSION", 66);
                dicColumnWidth.Add("SETUP_DESCRIPTION", 66);
                dicColumnWidth.Add("SETUP_AMBIENTPRESSURE", 66);
                // The key is stored as plain text like its neighbours, and only a width is
                // attached to it. The dictionary itself holds no setup values.
                dicColumnWidth.Add("SETUP_FTPASSWORD", 66);
                dicColumnWidth.Add("SETUP_MAXLOGFILESIZE", 66);
                dicColumnWidth.Add("SETUP_UPDATEINTERVAL", 66);
                dicColumnWidth.Add("SETUP_INITTIMEOUT", 66);
                dicColumnWidth.Add("SETUP_CASE1TIMEOUT", 66);
                dicColumnWidth.Add("SETUP_SSCOLFREQ", 66);
                dicColumnWidth.Add("SETUP_SSCALCFREQ", 66);
                dicColumnWidth.Add("SETUP_SSOFFSET", 66);
                dicColumnWidth.Add("SETUP_SSRESFREQ", 66);
                dicColumnWidth.Add("SETUP_SSMAXBADVALUES", 66);
                dicColumnWidth.Add("SETUP_SSMAXBADTAGS", 66);
                dicColumnWidth.Add("SETUP_SSCYCLETOL", 66);
                dicColumnWidth.Add("SETUP_SSDEVSTATFLAG", 66);
                dicColumnWidth.Add("SETUP_SSFLATLINECOUNT", 66);
                dicColumnWidth.Add("SETUP_CVTBSAVEFREQ", 66);
                dicColumnWidth.Add("SETUP_EOMODEL", 66);
                // Key order here has no effect on lookups. The order matters only when an Add
                // fails: entries before the failing line survive and entries after it are missing.
                dicColumnWidth.Add("SETUP_MESSAGELEVEL", 66);
                dicColumnWidth.Add("SETUP_NUMHISTDIR", 66);
                dicColumnWidth.Add("SETUP_MINHISTFAILEDDIR", 66);
                dicColumnWidth.Add("SETUP_MINHISTSOLVEDIR", 66);
                dicColumnWidth.Add("SETUP_SAVEFILESTOHIST", 66);
                dicColumnWidth.Add("SETUP_ADDFILESTOHIST", 66);
                dicColumnWidth.Add("SETUP_DISABLECIMIO", 66);
                dicColumnWidth.Add("SETUP_RESTINITSPECS", 66);
                dicColumnWidth.Add("SETUP_CONNECTLISTSIZE", 66);
                dicColumnWidth.Add("SETUP_CIMIOSMARTDESC", 66);
                dicColumnWidth.Add("SETUP_CIMIOSMARTUNITS", 66);
                dicColumnWidth.Add("SETUP_CIMIOAGDESC", 66);
                dicColumnWidth.Add("SETUP_CIMIOAGUNITS", 66);
                dicColumnWidth.Add("SETUP_TREATSUSPECTEDASGOOD", 66);
                dicColumnWidth.Add("SETUP_DEBUGPRINTLEVEL", 66);
                dicColumnWidth.Add("SETUP_SYSLOGRESETCOUNT", 66);
                dicColumnWidth.Add("SETUP_ALLOWNONCRITWRFAILS", 66);
                dicColumnWidth.Add("SETUP_DISSPECCHANGES", 66);
                dicColumnWidth.Add("SETUP_MODELWDOGCOUNT", 66);
                dicColumnWidth.Add("SETUP_URLFORWSDLFILE", 66);
                dicColumnWidth.Add("SETUP_CHANGELOGSIZE", 66);
                dicColumnWidth.Add("SETUP_RESTOREAFTERRUN", 66);

                //DATA PROCESSOR
                dicColumnWidth.Add("SETUP_DATASOURCEFORIMPORT", 66);
                // These data processor columns still use the SETUP_ prefix, so a lookup that
                // builds keys from a prefix and a field name finds them under SETUP_. The heading
                // comments are for reading only; the prefix in the key is what groups them.
                dicColumnWidth.Add("SETUP_STARTDATEFORIMPORT", 66);
                dicColumnWidth.Add("SETUP_STARTTIMEFORIMPORT", 66);
                dicColumnWidth.Add("SETUP_ENDDATEFORIMPORT", 66);
                dicColumnWidth.Add("SETUP_ENDTIMEFORIMPORT", 66);
                dicColumnWidth.Add("SETUP_USEPROJECTWIDESCHEDULE", 66);
                dicColumnWidth.Add("SETUP_RUNSEQUENCEAOAP", 66);
                // Interval and interval-units columns are separate keys, so each can be widened on
                // its own. Both currently default to 66.
                dicColumnWidth.Add("SETUP_RUNSEQUENCEINTERVAL", 66);
                dicColumnWidth.Add("SETUP_RUNSEQUENCEINTERVALUNITS", 66);
                dicColumnWidth.Add("SETUP_NORMALIZATIONTHRESHOLD", 66);
                dicColumnWidth.Add("SETUP_ABSOLUTETOLERANCE", 66);
                dicColumnWidth.Add("SETUP_RELATIVETOLERANCE", 66);
                dicColumnWidth.Add("SETUP_ODACTIVE", 66);
                dicColumnWidth.Add("SETUP_EPSILONOD", 66);
                dicColumnWidth.Add("SETUP_NPOINTSINDISKOD", 66);
                dicColumnWidth.Add("SETUP_DATATOINCLUDEOD", 66);
                dicColumnWidth.Add("SETUP_ODMETHOD", 66);
                dicColumnWidth.Add("SETUP_SSACTIVE", 66);
                dicColumnWidth.Add("SETUP_EPSILONSS", 66);
                dicColumnWidth.Add("SETUP_NPOINTSINDISKSS", 66);
                dicColumnWidth.Add("SETUP_MAXNPOINTS", 66);
                dicColumnWidth.Add("SETUP_DATATOINCLUDESS", 66);
                dicColumnWidth.Add("SETUP_SSMETHOD", 66);
                dicColumnWidth.Add("SETUP_PARALLELACTIVE", 66);
                dicColumnWidth.Add("SETUP_MATCHEDDATAOPTION", 66);

                // The blank line above does not start a new group; these keys carry the SETUP_
                // prefix and width 66 like the lines before them.
                dicColumnWidth.Add("SETUP_TASKCHECKINTERVAL", 66);
                dicColumnWidth.Add("SETUP_IMPORTINFOFROMAIMODEL", 66);
                dicColumnWidth.Add("SETUP_MISCELLANEOUS", 66);

                //MODELS
                dicColumnWidth.Add("MODELS_MODELNAME", 121);
                // Name and description get 121 here instead of the 66 used for most model fields,
                // so the two text columns open wider than the flags and numbers that follow.
                dicColumnWidth.Add("MODELS_DESCRIPTION", 121);
                dicColumnWidth.Add("MODELS_OBJECTTORUN", 66);
                dicColumnWidth.Add("MODELS_OBJECTLIST", 66);
                dicColumnWidth.Add("MODELS_PATHTOAIBLOCKCFGXML", 66);
                dicColumnWidth.Add("MODELS_LOADONCE", 66);
                dicColumnWidth.Add("MODELS_TERMINATEMODELONERROREVENIFLOADONCEISON", 66);
                dicColumnWidth.Add("MODELS_RUNMODELINRTOMODE", 66);
                dicColumnWidth.Add("MODELS_APRUNTYPE", 66);
                dicColumnWidth.Add("MODELS_ACMRUNTYPE", 66);
                dicColumnWidth.Add("MODELS_ACMWEIGHTTYPE", 66);
                dicColumnWidth.Add("MODELS_NCASES", 66);
                dicColumnWidth.Add("MODELS_CASE1SOLMODE", 66);
                dicColumnWidth.Add("MODELS_CASE2SOLMODE", 66);
                dicColumnWidth.Add("MODELS_HEOCASE1SOLMODE", 66);
                dicColumnWidth.Add("MODELS_HEOCASE2SOLMODE", 66);
                dicColumnWidth.Add("MODELS_FULLCASEFLAG", 66);
                dicColumnWidth.Add("MODELS_CASE1TIMEOUT", 66);
                dicColumnWidth.Add("MODELS_CASE2TIMEOUT", 66);
                dicColumnWidth.Add("MODELS_INITTIMEOUT", 66);
                dicColumnWidth.Add("MODELS_CASE1MAXEXECTIME", 66);
                dicColumnWidth.Add("MODELS_CASEFLAG1", 66);
                dicColumnWidth.Add("MODELS_CASEFLAG2", 66);
                dicColumnWidth.Add("MODELS_CASEFLAG3", 66);
                // At 440 this is the widest entry in the MODELS_ group. A change here affects only
                // this column; the neighbouring path-like keys below have their own values.
                dicColumnWidth.Add("MODELS_MODELPATH", 440);
                // MODELS_ONLINEPATH and MODELS_HISTORYROOT are stored with 0. The method does not
                // check widths, so zero goes in exactly as written and whatever reads it receives
                // 0.
                dicColumnWidth.Add("MODELS_ONLINEPATH", 0);
                dicColumnWidth.Add("MODELS_HISTORYROOT", 0);
                dicColumnWidth.Add("MODELS_DATAVALIDATIONREQUIRED", 66);
                dicColumnWidth.Add("MODELS_SSDREQUIRED", 66);
                dicColumnWidth.Add("MODELS_USEFIXTIME", 66);
                dicColumnWidth.Add("MODELS_USEFIXINTERVAL", 66);
                dicColumnWidth.Add("MODELS_STARTAT", 66);
                dicColumnWidth.Add("MODELS_EXECUTIONINTERVAL", 66);
                dicColumnWidth.Add("MODELS_RETRYAFTER", 66);
                dicColumnWidth.Add("MODELS_NFIXTIME", 66);
                // The eight fix-time keys differ only by their trailing digit. A caller that
                // builds them as "MODELS_FIXTIME" plus a number finds entries for 1 through 8
                // only; 9 or 0 would not be present.
                dicColumnWidth.Add("MODELS_FIXTIME1", 66);
                dicColumnWidth.Add("MODELS_FIXTIME2", 66);
                dicColumnWidth.Add("MODELS_FIXTIME3", 66);
                dicColumnWidth.Add("MODELS_FIXTIME4", 66);
                dicColumnWidth.Add("MODELS_FIXTIME5", 66);
                dicColumnWidth.Add("MODELS_FIXTIME6", 66);
                dicColumnWidth.Add("MODELS_FIXTIME7", 66);
                dicColumnWidth.Add("MODELS_FIXTIME8", 66);
                dicColumnWidth.Add("MODELS_WATCHDOG", 66);
                dicColumnWidth.Add("MODELS_INCLUDECOMPONENTWISEINFO", 66);
                dicColumnWidth.Add("MODELS_INCLUDEPERFORMANCETABLES", 66);
                // Key text must match the lookup exactly, letter for letter, so this key is found
                // only under the spelling written here.
                dicColumnWidth.Add("MODELS_INCLUDECALULATOR", 66);
                dicColumnWidth.Add("MODELS_INCLUDETOPLEVELEOVARS", 66);
                dicColumnWidth.Add("MODELS_ISDYNAMICCASE", 66);
                dicColumnWidth.Add("MODELS_LOOKAHEADINTERVAL", 66);
                dicColumnWidth.Add("MODELS_WAITAFTEROPEN", 66);
                dicColumnWidth.Add("MODELS_NUMBEROFNODESPERBATCH", 66);
                dicColumnWidth.Add("MODELS_WAITPOSTSIMULATION", 66);
                dicColumnWidth.Add("MODELS_WAITBEFORECLOSE", 66);
                dicColumnWidth.Add("MODELS_PRERUNCONDITION", 66);
                dicColumnWidth.Add("MODELS_NUMCONSECUTIVESUCCRUNS", 66);
                dicColumnWidth.Add("MODELS_DATEOFLASTSUCCESSFULRUN", 66);
                dicColumnWidth.Add("MODELS_TIMEOFLASTSUCCESSFULRUN", 66);
                dicColumnWidth.Add("MODELS_TAGTORESETAFTERSUCCRUN", 66);
                dicColumnWidth.Add("MODELS_MODELRUNSTATUS", 66);
                dicColumnWidth.Add("MODELS_TIMEREQUIREDTOCONFIRMCOMPLETION", 66);
                dicColumnWidth.Add("MODELS_POSTRUNWAIT", 66);
                dicColumnWidth.Add("MODELS_POSTRUNWAITUNITS", 66);
                dicColumnWidth.Add("MODELS_RUNORDER", 66);
                dicColumnWidth.Add("MODELS_SAVEMODELAFTERSUCCRUN", 66);
                //ADV OPTIONS
                dicColumnWidth.Add("MODELS_INONLINEMODE", 66);
                // Although a heading marks the advanced options, these keys keep the MODELS_
                // prefix and sit in the same group as the general model fields for any
                // prefix-based lookup.
                dicColumnWidth.Add("MODELS_SCRVARLIST", 66);
                dicColumnWidth.Add("MODELS_SCRINIT", 66);
                dicColumnWidth.Add("MODELS_SCRRESETBASESPEC", 66);
                dicColumnWidth.Add("MODELS_SCRENDCYCLE", 66);
                dicColumnWidth.Add("MODELS_CASE1COMMAND", 66);
                dicColumnWidth.Add("MODELS_CASE2COMMAND", 66);
                dicColumnWidth.Add("MODELS_FULLCASECOMMAND", 66);
                dicColumnWidth.Add("MODELS_ENDCYCLECOMMAND", 66);
                dicColumnWidth.Add("MODELS_UPDATEONLINECMD", 66);
                dicColumnWidth.Add("MODELS_UPDATEONLINEFILES", 66);

                // The journal and ramp settings that follow are also MODELS_ keys at 66. The blank
                // line above only separates them visually.
                dicColumnWidth.Add("MODELS_JOURNALLEVEL", 66);
                dicColumnWidth.Add("MODELS_JOUINIT", 66);
                dicColumnWidth.Add("MODELS_DISABLEREPLAYJOU", 66);
                dicColumnWidth.Add("MODELS_XFILEBASEREFWRF", 66);
                dicColumnWidth.Add("MODELS_READSUPPINPUT", 66);
                dicColumnWidth.Add("MODELS_RAMPTIMEOUT", 66);
                dicColumnWidth.Add("MODELS_SOLUTIONLINEOUT", 66);
                dicColumnWidth.Add("MODELS_RAMPOFFSET", 66);
                dicColumnWidth.Add("MODELS_RAMPDELAY", 66);
                dicColumnWidth.Add("MODELS_NONRAMPWAIT", 66);
                dicColumnWidth.Add("MODELS_RMPOUTRESET", 66);
                dicColumnWidth.Add("MODELS_IMPLBOUNDSHONORED", 66);
                dicColumnWidth.Add("MODELS_EXTTARGETTYPE", 66);
                dicColumnWidth.Add("MODELS_DEFLOOPSTART", 66);
                dicColumnWidth.Add("MODELS_IMPLSPFROMSTART", 66);
                dicColumnWidth.Add("MODELS_RESRAMPPVCALS", 66);
                dicColumnWidth.Add("MODELS_ZEROSTEPBOUND", 66);
                dicColumnWidth.Add("MODELS_MSGFLAGPARAMNAME", 66);
                dicColumnWidth.Add("MODELS_MSGTEXTPARAMNAME", 66);
                dicColumnWidth.Add("MODELS_FAILWAITTIME", 66);
                dicColumnWidth.Add("MODELS_STARTCYCDATASOURCE", 66);
                dicColumnWidth.Add("MODELS_FAILIFINACTIVESPECGROUPS", 66);
                dicColumnWidth.Add("MODELS_WAITOTHERPLANT", 66);
                dicColumnWidth.Add("MODELS_NONRAMPVARBOUNDSGVC", 66);
                dicColumnWidth.Add("MODELS_ONLOUTRESET", 66);

                // The miscellaneous column keeps the common width of 66, unlike the identifier on
                // the next line.
                dicColumnWidth.Add("MODELS_MISCELLANEOUS", 66);

                // MODELS_MID is stored with 0, like the other identifier keys given 0 in this
                // method, such as SECTIONS_ID and UNITS_UID.
                dicColumnWidth.Add("MODELS_MID", 0);


                //RUN SEQUENCES
                dicColumnWidth.Add("RUNSEQUENCES_NAME", 180);
                // Run sequence widths vary from column to column: the name gets 180, the
                // description 250 and the status 750, the widest run sequence entry.
                // RUNSEQUENCES_MID gets 66 here, while MODELS_MID above gets 0, so the same field
                // name can have different widths under different prefixes.
                dicColumnWidth.Add("RUNSEQUENCES_MID", 66);
                dicColumnWidth.Add("RUNSEQUENCES_DESCRIPTION", 250);
                dicColumnWidth.Add("RUNSEQUENCES_ACTIVE", 66);
                dicColumnWidth.Add("RUNSEQUENCES_STATUS", 750);
                dicColumnWidth.Add("RUNSEQUENCES_ORDER", 66);
                dicColumnWidth.Add("RUNSEQUENCES_SEQID", 66);

                // These two keys sit under the run sequence heading but carry their own
                // MODELRUNINPUTS_ prefix, so they are a separate group for lookups.
                dicColumnWidth.Add("MODELRUNINPUTS_NAME", 66);
                dicColumnWidth.Add("MODELRUNINPUTS_ID", 66);


                //RESULTSETS
                dicColumnWidth.Add("RESULTSETS_NAME", 180);
                // Result set widths also vary: name and timestamp 180, conditioned dataset name
                // 200, description and reinitialization 150, status 120, and 66 for the rest.
                dicColumnWidth.Add("RESULTSETS_ACTIVE", 66);
                dicColumnWidth.Add("RESULTSETS_SEQID", 66);
                dicColumnWidth.Add("RESULTSETS_CONDITIONEDDATASETNAME", 200);
                dicColumnWidth.Add("RESULTSETS_EXPLANATION", 66);
                dicColumnWidth.Add("RESULTSETS_DCRUNID", 66);
                dicColumnWidth.Add("RESULTSETS_TIMESTAMP", 180);
                dicColumnWidth.Add("RESULTSETS_DESCRIPTION", 150);
                dicColumnWidth.Add("RESULTSETS_REINITIALIZATION", 150);
                dicColumnWidth.Add("RESULTSETS_ORDER", 66);
                dicColumnWidth.Add("RESULTSETS_MODELRUNINPUTID", 66);
                dicColumnWidth.Add("RESULTSETS_PRERUNSNAPSHOTID", 66);
                dicColumnWidth.Add("RESULTSETS_POSTRUNSNAPSHOTID", 66);
                dicColumnWidth.Add("RESULTSETS_STATUS", 120);
                dicColumnWidth.Add("RESULTSETS_MODELRUNINFO", 66);
                dicColumnWidth.Add("RESULTSETS_RESULTSETID", 66);


                //DATA CONDITIONING RUNS
                dicColumnWidth.Add("DCRUNS_NAME", 180);
                dicColumnWidth.Add("DCRUNS_DESCRIPTION", 250);
                dicColumnWidth.Add("DCRUNS_STARTTIME", 180);
                dicColumnWidth.Add("DCRUNS_ENDTIME", 180);
                dicColumnWidth.Add("DCRUNS_DURATION", 120);
                dicColumnWidth.Add("DCRUNS_PERCENTATSTEADYSTATE", 66);
                dicColumnWidth.Add("DCRUNS_PERCENTGOOD", 66);
                dicColumnWidth.Add("DCRUNS_NOUTLIER", 66);
                dicColumnWidth.Add("DCRUNS_NBORDER", 66);
                dicColumnWidth.Add("DCRUNS_NCORE", 66);
                dicColumnWidth.Add("DCRUNS_NEXCLUDEDBYSS", 66);
                dicColumnWidth.Add("DCRUNS_NKEPTBYSS", 66);
                dicColumnWidth.Add("DCRUNS_STATUS", 120);
                dicColumnWidth.Add("DCRUNS_MAXEPSILONALL", 66);
                dicColumnWidth.Add("DCRUNS_MAXEPSILONPERHOUR", 66);
                dicColumnWidth.Add("DCRUNS_MAXEPSILONPERDAY", 66);
                dicColumnWidth.Add("DCRUNS_WHATIFEPSILONOD", 66);
                dicColumnWidth.Add("DCRUNS_WHATIFNPOINTSINDISKOD", 66);
                dicColumnWidth.Add("DCRUNS_WHATIFDATATOINCLUDEOD", 66);
                dicColumnWidth.Add("DCRUNS_WHATIFPARALLELACTIVEOD", 66);
                dicColumnWidth.Add("DCRUNS_WHATIFEPSILONSS", 66);
                dicColumnWidth.Add("DCRUNS_WHATIFNPOINTSINDISKSS", 66);
                dicColumnWidth.Add("DCRUNS_WHATIFDATATOINCLUDESS", 66);
                // This key's letters differ from its WHATIF siblings and it is stored exactly as
                // written, so a lookup must use the same letters to find its 66.
                dicColumnWidth.Add("DCRUNS_WAHTIFMAXNPOINTS", 66);
                dicColumnWidth.Add("DCRUNS_WHATIFPARALLELACTIVESS", 66);
                // The run identifier closes the DCRUNS_ group at 66. Unlike some identifier
                // columns elsewhere it is not stored as 0.
                dicColumnWidth.Add("DCRUNS_DCRUNID", 66);

                //TRAINING OBJECTS
                dicColumnWidth.Add("TRAININGOBJECTS_NAME", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_DESCRIPTION", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_STATUS", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_MID", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_DCRUNID", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_NNTYPE", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_NUMBEROFLAYERS", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_LEARNINGRATE", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_NUMBEROFEPOCHS", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_TRAININGSETFRACTION", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_STARTOPTION", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_PARALLELCALCULATIONS", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_ADAPTIVELEARNINGRATE", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_BATCHSIZE", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_DECAYRATE", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_METHOD", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_CYCLES", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_MOMENTUM", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_LRMULTIPLIER", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_FITTYPE", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_FITSCALE", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_HUBERDELTA", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_ADAMBETA1", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_ADAMBETA2", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_ADAMEPS", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_DELETETEMPORARYFILES", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_RRSTOP", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_NUMBEROFSTOPSTOTERMINATE", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_SHUFFLETRAININGSETONEACHPASS", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_VIPTRIALS", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_CALCULATORNAME", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_FNNFILENAME", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_DEPLOYMENTTIME", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_MISCELLANEOUS", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_VALIDWEIGHT", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_NUMTRY", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_TRYCYCLE", 66);
                dicColumnWidth.Add("TRAININGOBJECTS_AUTOID", 66);

                //SNAPSHOTS
                dicColumnWidth.Add("SNAPSHOTS_NAME", 180);
                // Snapshot name and timestamp get 180, description 300, and identifier and type
                // columns 66, so the free-text description is the widest snapshot entry.
                dicColumnWidth.Add("SNAPSHOTS_MID", 66);
                dicColumnWidth.Add("SNAPSHOTS_VARIABLETYPE", 66);
                dicColumnWidth.Add("SNAPSHOTS_DESCRIPTION", 300);
                dicColumnWidth.Add("SNAPSHOTS_TIMESTAMP", 180);
                dicColumnWidth.Add("SNAPSHOTS_SNAPSHOTTYPE", 66);
                dicColumnWidth.Add("SNAPSHOTS_RESULTSETID", 66);
                dicColumnWidth.Add("SNAPSHOTS_SNAPSHOTID", 66);


                //TAGS
                dicColumnWidth.Add("TAGS_TAGNAME", 200);
                // Tag widths are the most varied in the method. Tag name 200, description 230,
                // caption 0, with most flags and values at 53 to 100 and a few wider columns such
                // as the formula.
                dicColumnWidth.Add("TAGS_DESCRIPTION", 230);
                dicColumnWidth.Add("TAGS_CAPTION", 0);
                dicColumnWidth.Add("TAGS_DCSIMSUNITS", 121);
                dicColumnWidth.Add("TAGS_TAGTYPE", 66);
                dicColumnWidth.Add("TAGS_UNITTYPE", 150);
                dicColumnWidth.Add("TAGS_PHYSICALTYPEDISPLAYNAME", 66);
                dicColumnWidth.Add("TAGS_SOURCEUNITS", 66);
                dicColumnWidth.Add("TAGS_DISPLAYUNITS", 66);
                // At 650 TAGS_FORMULA is far wider than TAGS_FORMULA2, which is only 66 further
                // down; the two keys are independent entries.
                dicColumnWidth.Add("TAGS_FORMULA", 650);
                dicColumnWidth.Add("TAGS_OUTPUTTOIMD", 53);
                dicColumnWidth.Add("TAGS_VALUEDATATYPE", 100);
                dicColumnWidth.Add("TAGS_WEIGHTGOOD", 66);
                dicColumnWidth.Add("TAGS_WEIGHTBAD", 66);
                dicColumnWidth.Add("TAGS_LOWLIMIT", 66);
                // The clamp-flag columns use 67, one more than the common 66, as does
                // TAGS_BADFLAGFROZENVALUES. The value is stored as written; nothing in this method
                // rounds or normalises widths.
                dicColumnWidth.Add("TAGS_LOWLIMITCLAMPFLAG", 67);
                dicColumnWidth.Add("TAGS_UPPERLIMIT", 66);
                dicColumnWidth.Add("TAGS_UPPERLIMITCLAMPFLAG", 67);
                dicColumnWidth.Add("TAGS_OPTLOWLIMIT", 66);
                dicColumnWidth.Add("TAGS_OPTUPPERLIMIT", 66);
                dicColumnWidth.Add("TAGS_CIMIODEVICE", 66);
                dicColumnWidth.Add("TAGS_CIMIOSOURCE", 100);
                dicColumnWidth.Add("TAGS_CIMIOUNIT", 100);
                dicColumnWidth.Add("TAGS_CIMIOFORMAT", 100);
                dicColumnWidth.Add("TAGS_VALIDATED", 100);
                dicColumnWidth.Add("TAGS_ADSAVALIDATED", 100);
                dicColumnWidth.Add("TAGS_VALIDATIONOPTION", 66);
                // TAGS_USERATTRIBUTE, and TAGS_TAGFLAGS further down, are stored with 0 like
                // TAGS_CAPTION above.
                dicColumnWidth.Add("TAGS_USERATTRIBUTE", 0);
                dicColumnWidth.Add("TAGS_SSOUTPUTTAG", 200);
                dicColumnWidth.Add("TAGS_SECTION", 66);
                dicColumnWidth.Add("TAGS_AVERAGETAG", 200);
                dicColumnWidth.Add("TAGS_SSTIMESPAN", 100);
                dicColumnWidth.Add("TAGS_MANUALINPUTVALUE", 66);
                dicColumnWidth.Add("TAGS_MANUALINPUTVALUESTRING", 66);
                dicColumnWidth.Add("TAGS_AVERAGEPERIOD", 100);
                dicColumnWidth.Add("TAGS_SSTYPE", 100);
                dicColumnWidth.Add("TAGS_SSMETHOD", 85);
                dicColumnWidth.Add("TAGS_LIGHTFILTER", 66);
                dicColumnWidth.Add("TAGS_HEAVYFILTER", 66);
                dicColumnWidth.Add("TAGS_BADFLAGFROZENVALUES", 67);
                // TAGS_IFNOTGOOD gets 205, slightly wider than the 200 used for the tag-reference
                // columns around it.
                dicColumnWidth.Add("TAGS_IFNOTGOOD", 205);
                dicColumnWidth.Add("TAGS_OVERRIDETAG", 200);
                dicColumnWidth.Add("TAGS_OVERRIDEVALUE", 66);
                dicColumnWidth.Add("TAGS_OVERRIDEVALUESTRING", 66);
                dicColumnWidth.Add("TAGS_INITTAG", 121);
                dicColumnWidth.Add("TAGS_PARAMETERNAME", 66);
                dicColumnWidth.Add("TAGS_PARAMUNITS", 66);
                dicColumnWidth.Add("TAGS_USEBASICTABLEUNITS", 100);
                dicColumnWidth.Add("TAGS_PARAMDEFAULTVALUE", 66);
                dicColumnWidth.Add("TAGS_INPUTBEFORECASE1", 100);
                dicColumnWidth.Add("TAGS_INPUTBEFORECASE2", 100);
                dicColumnWidth.Add("TAGS_OUTPUTAFTERCASE1", 100);
                dicColumnWidth.Add("TAGS_OUTPUTAFTERCASE2", 100);
                dicColumnWidth.Add("TAGS_OUTPUTAFTERFULLCASE", 100);
                dicColumnWidth.Add("TAGS_PARAMDATATYPE", 100);
                dicColumnWidth.Add("TAGS_ONBADINPUT", 66);
                dicColumnWidth.Add("TAGS_ONNOLASTGOODVALUE", 66);
                dicColumnWidth.Add("TAGS_TESTVALUE", 66);
                dicColumnWidth.Add("TAGS_TESTVALUESTRING", 66);
                dicColumnWidth.Add("TAGS_TESTVALUESTATUS", 100);
                dicColumnWidth.Add("TAGS_SCALE", 100);
                dicColumnWidth.Add("TAGS_UPPERPLOTSCALE", 100);
                dicColumnWidth.Add("TAGS_LOWERPLOTSCALE", 100);
                dicColumnWidth.Add("TAGS_DATASOURCE", 167);
                // TAGS_USEDSFORONLINE and TAGS_MEASDELAY share 80; TAGS_DATASOURCE just above gets
                // 167.
                dicColumnWidth.Add("TAGS_USEDSFORONLINE", 80);
                dicColumnWidth.Add("TAGS_MEASDELAY", 80);
                dicColumnWidth.Add("TAGS_PARAMDEFAULTCHARVALUE", 66);
                dicColumnWidth.Add("TAGS_TAGFLAGS", 0);
                dicColumnWidth.Add("TAGS_DCSREADIGNORE", 66);
                dicColumnWidth.Add("TAGS_TRENDON", 53);
                dicColumnWidth.Add("TAGS_TOLERANCE", 66);
                dicColumnWidth.Add("TAGS_TRENDTOLERANCE", 66);
                dicColumnWidth.Add("TAGS_INCLUDEFORDCRUN", 90);
                dicColumnWidth.Add("TAGS_DUMMY3", 66);
                dicColumnWidth.Add("TAGS_FORMULA2", 66);
                dicColumnWidth.Add("TAGS_DUMMY2", 66);
                dicColumnWidth.Add("TAGS_MISCELLANEOUS", 66);
                dicColumnWidth.Add("TAGS_TID", 66);
                // These eight value, quality and steady-state keys are the only entries given -1.
                // The method stores negative numbers unchanged, so the reader of the dictionary
                // receives -1 and must handle it itself; nothing here maps it to another width.
                dicColumnWidth.Add("TAGS_VALUE", -1);
                dicColumnWidth.Add("TAGS_QUALITY", -1);
                dicColumnWidth.Add("TAGS_AVGVAL", -1);
                dicColumnWidth.Add("TAGS_AVGQUAL", -1);
                dicColumnWidth.Add("TAGS_SSDEV", -1);
                dicColumnWidth.Add("TAGS_SSINDICATOR", -1);
                dicColumnWidth.Add("TAGS_SSQUAL", -1);
                dicColumnWidth.Add("TAGS_CHARVAL", -1);

                //SECTIONS
                dicColumnWidth.Add("SECTIONS_NAME", 121);
                // Every SECTIONS_ column except the identifier gets 121; SECTIONS_ID is stored
                // with 0.
                dicColumnWidth.Add("SECTIONS_DESCRIPTION", 121);
                dicColumnWidth.Add("SECTIONS_SWITCHTAG", 121);
                dicColumnWidth.Add("SECTIONS_SOLUTIONSSD", 121);
                dicColumnWidth.Add("SECTIONS_RAMPSSD", 121);
                dicColumnWidth.Add("SECTIONS_SSMAXBADTAGS", 121);
                dicColumnWidth.Add("SECTIONS_ID", 0);

                //BADDATASLICES
                dicColumnWidth.Add("BADDATASLICES_NAME", 180);
                // Bad-data-slice name, times and data option get 180 and the description 260;
                // miscellaneous and auto id fall back to 66.
                dicColumnWidth.Add("BADDATASLICES_DESCRIPTION", 260);
                dicColumnWidth.Add("BADDATASLICES_STARTTIME", 180);
                dicColumnWidth.Add("BADDATASLICES_ENDTIME", 180);
                dicColumnWidth.Add("BADDATASLICES_DATAOPTION", 180);
                dicColumnWidth.Add("BADDATASLICES_MISCELLANEOUS", 66);
                dicColumnWidth.Add("BADDATASLICES_AUTOID", 66);

                //BADDATASLICETAGS
                dicColumnWidth.Add("BADDATASLICETAGS_TID", 66);
                // The slice-tag ACTIVE column gets 80, the same as PATTERNMATCHS_ACTIVE below,
                // while the identifiers keep 66.
                dicColumnWidth.Add("BADDATASLICETAGS_ACTIVE", 80);
                dicColumnWidth.Add("BADDATASLICETAGS_SLICEID", 66);
                dicColumnWidth.Add("BADDATASLICETAGS_MISCELLANEOUS", 66);
                dicColumnWidth.Add("BADDATASLICETAGS_AUTOID", 66);

                //PATTERNS
                dicColumnWidth.Add("PATTERNS_NAME", 180);
                // Pattern entries mirror the bad-data-slice layout: 180 for name and times, 260
                // for description, 66 for the rest.
                dicColumnWidth.Add("PATTERNS_DESCRIPTION", 260);
                dicColumnWidth.Add("PATTERNS_STARTTIME", 180);
                dicColumnWidth.Add("PATTERNS_ENDTIME", 180);
                dicColumnWidth.Add("PATTERNS_MISCELLANEOUS", 66);
                dicColumnWidth.Add("PATTERNS_AUTOID", 66);

                //PATTERNTAGS
                dicColumnWidth.Add("PATTERNTAGS_NAME", 66);
                // Every PATTERNTAGS_ key, tolerances, minimum similarities and weights alike, gets
                // 66.
                dicColumnWidth.Add("PATTERNTAGS_TID", 66);
                dicColumnWidth.Add("PATTERNTAGS_PATTERNID", 66);
                dicColumnWidth.Add("PATTERNTAGS_LINEARIZATIONTOLERANCE", 66);
                dicColumnWidth.Add("PATTERNTAGS_SINGLEPOINTTOLERANCE", 66);
                dicColumnWidth.Add("PATTERNTAGS_PATTERNPADDINGFLEXIBILITY", 66);
                dicColumnWidth.Add("PATTERNTAGS_MAXIMUMTIMERANGE", 66);
                dicColumnWidth.Add("PATTERNTAGS_MINHORIZONTALSCALESIMILARITY", 66);
                dicColumnWidth.Add("PATTERNTAGS_MINVERTICALSCALESIMILARITY", 66);
                dicColumnWidth.Add("PATTERNTAGS_MINQUALITATIVESIMILARITY", 66);
                dicColumnWidth.Add("PATTERNTAGS_MINQUANTITATIVESIMILARITY", 66);
                dicColumnWidth.Add("PATTERNTAGS_MINOVERALL", 66);
                dicColumnWidth.Add("PATTERNTAGS_WEIGHTHORIZONTALSCALE", 66);
                dicColumnWidth.Add("PATTERNTAGS_WEIGHTVERTICALSCALE", 66);
                dicColumnWidth.Add("PATTERNTAGS_WEIGHTSHAPEQUALITATIVE", 66);
                dicColumnWidth.Add("PATTERNTAGS_WEIGHTSHAPEQUANTITATIVE", 66);
                dicColumnWidth.Add("PATTERNTAGS_MISCELLANEOUS", 66);
                dicColumnWidth.Add("PATTERNTAGS_AUTOID", 66);

                //PATTERNMATCHS
                dicColumnWidth.Add("PATTERNMATCHS_NAME", 66);
                // Pattern matches widen only ACTIVE (80) and the two time columns (180); the
                // similarity scores stay at 66.
                dicColumnWidth.Add("PATTERNMATCHS_ACTIVE", 80);
                dicColumnWidth.Add("PATTERNMATCHS_TID", 66);
                dicColumnWidth.Add("PATTERNMATCHS_PATTERNID", 66);
                dicColumnWidth.Add("PATTERNMATCHS_STARTTIME", 180);
                dicColumnWidth.Add("PATTERNMATCHS_ENDTIME", 180);
                dicColumnWidth.Add("PATTERNMATCHS_HORIZONTALSCALESIMILARITY", 66);
                dicColumnWidth.Add("PATTERNMATCHS_VERTICALSCALESIMILARITY", 66);
                dicColumnWidth.Add("PATTERNMATCHS_QUALITATIVESHAPESIMILARITY", 66);
                dicColumnWidth.Add("PATTERNMATCHS_QUANTITATIVESHAPESIMILARITY", 66);
                dicColumnWidth.Add("PATTERNMATCHS_OVERALLSIMILARITY", 66);
                dicColumnWidth.Add("PATTERNMATCHS_MISCELLANEOUS", 66);
                dicColumnWidth.Add("PATTERNMATCHS_AUTOID", 66);

                //SIGTIDS
                dicColumnWidth.Add("SIGTIDS_SIGNAME", 121);
                // SIGTIDS_ and SIGTIDMIDS_ share name, description and TID widths (121, 300, 121),
                // but their ISOUTPUT and STATID widths differ: 53 here and 66 in the next group.
                dicColumnWidth.Add("SIGTIDS_DESCRIPTION", 300);
                dicColumnWidth.Add("SIGTIDS_TID", 121);
                dicColumnWidth.Add("SIGTIDS_ISOUTPUT", 53);
                dicColumnWidth.Add("SIGTIDS_STATID", 53);

                //SIGTIDMIDS
                dicColumnWidth.Add("SIGTIDMIDS_SIGNAME", 121);
                // SIGTIDMIDS_ adds MID and AUTOID at 66 on top of the fields it shares with
                // SIGTIDS_.
                dicColumnWidth.Add("SIGTIDMIDS_MID", 66);
                dicColumnWidth.Add("SIGTIDMIDS_DESCRIPTION", 300);
                dicColumnWidth.Add("SIGTIDMIDS_TID", 121);
                dicColumnWidth.Add("SIGTIDMIDS_ISOUTPUT", 66);
                dicColumnWidth.Add("SIGTIDMIDS_STATID", 66);
                dicColumnWidth.Add("SIGTIDMIDS_AUTOID", 66);

                //CASESCRIPTS
                dicColumnWidth.Add("CASESCRIPTS_NAME", 133);
                // CASESCRIPTS_ID is stored with 0 while CASESCRIPTS_AUTOID below gets 66, so the
                // two identifier-like keys in this group are not treated alike.
                dicColumnWidth.Add("CASESCRIPTS_ID", 0);
                dicColumnWidth.Add("CASESCRIPTS_MID", 66);
                dicColumnWidth.Add("CASESCRIPTS_FULLCASE", 121);
                dicColumnWidth.Add("CASESCRIPTS_CASE1", 121);
                dicColumnWidth.Add("CASESCRIPTS_CASE2", 121);
                dicColumnWidth.Add("CASESCRIPTS_DEFAULT", 121);
                dicColumnWidth.Add("CASESCRIPTS_AUTOID", 66);

                //READSUPSCRIPTS
                dicColumnWidth.Add("READSUPSCRIPTS_NAME", 133);
                // READSUPSCRIPTS_, JOURNALS_ and XFILES_ follow the same layout as CASESCRIPTS_:
                // name 133, ID 0, MID 66, case columns 121, AUTOID 66.
                dicColumnWidth.Add("READSUPSCRIPTS_ID", 0);
                dicColumnWidth.Add("READSUPSCRIPTS_MID", 66);
                dicColumnWidth.Add("READSUPSCRIPTS_CASE1", 121);
                dicColumnWidth.Add("READSUPSCRIPTS_CASE2", 121);
                dicColumnWidth.Add("READSUPSCRIPTS_AUTOID", 66);

                //JOURNALS
                dicColumnWidth.Add("JOURNALS_NAME", 133);
                // JOURNALS_ includes a FULLCASE column at 121, as CASESCRIPTS_ and XFILES_ do;
                // READSUPSCRIPTS_ above has only the two case columns.
                dicColumnWidth.Add("JOURNALS_ID", 0);
                dicColumnWidth.Add("JOURNALS_MID", 66);
                dicColumnWidth.Add("JOURNALS_CASE1", 121);
                dicColumnWidth.Add("JOURNALS_CASE2", 121);
                dicColumnWidth.Add("JOURNALS_FULLCASE", 121);
                dicColumnWidth.Add("JOURNALS_AUTOID", 66);

                //XFILES
                dicColumnWidth.Add("XFILES_NAME", 133);
                // XFILES_ repeats the journal widths key for key, with a different prefix.
                dicColumnWidth.Add("XFILES_ID", 0);
                dicColumnWidth.Add("XFILES_MID", 66);
                dicColumnWidth.Add("XFILES_CASE1", 121);
                dicColumnWidth.Add("XFILES_CASE2", 121);
                dicColumnWidth.Add("XFILES_FULLCASE", 121);
                dicColumnWidth.Add("XFILES_AUTOID", 66);


                //VARIABLES
                dicColumnWidth.Add("VARIABLES_NAME", 300);
                // VARIABLES_NAME gets 300 while VARIABLES_DESCRIPTION gets only 68, so the name
                // column is the wide one in this group. MID and tag columns use 121.
                dicColumnWidth.Add("VARIABLES_MID", 121);
                dicColumnWidth.Add("VARIABLES_DESCRIPTION", 68);
                dicColumnWidth.Add("VARIABLES_SOURCETAG", 121);
                dicColumnWidth.Add("VARIABLES_SOURCETAGTYPE", 66);
                dicColumnWidth.Add("VARIABLES_TARGETTAG", 121);
                dicColumnWidth.Add("VARIABLES_LOOKAHEADRESULT", 121);
                dicColumnWidth.Add("VARIABLES_BADDATAFLAG", 170);
                dicColumnWidth.Add("VARIABLES_CRITICAL", 53);
                dicColumnWidth.Add("VARIABLES_TESTFROZENVALUES", 91);
                dicColumnWidth.Add("VARIABLES_DEFAULTVALUE", 66);
                dicColumnWidth.Add("VARIABLES_DEFAULTCHARVAL", 66);
                dicColumnWidth.Add("VARIABLES_VARUNITSTYPE", 135);
                dicColumnWidth.Add("VARIABLES_PHYSICALTYPEDISPLAYNAME", 66);
                dicColumnWidth.Add("VARIABLES_VARIABLEUNITS", 105);
                dicColumnWidth.Add("VARIABLES_UNITSINMODEL", 100);
                dicColumnWidth.Add("VARIABLES_UNITSTYPEINMODEL", 66);
                dicColumnWidth.Add("VARIABLES_OBJECTTYPE", 66);
                // VARIABLES_SPECTYPE uses 55, and VARIABLES_PARAMFLAG below uses 40, the smallest
                // positive width in this method.
                dicColumnWidth.Add("VARIABLES_SPECTYPE", 55);
                dicColumnWidth.Add("VARIABLES_PARAMETERPAIR", 121);
                dicColumnWidth.Add("VARIABLES_PAIREDTO", 121);
                dicColumnWidth.Add("VARIABLES_SECMEAS", 121);
                dicColumnWidth.Add("VARIABLES_ALTERNATETO", 121);
                dicColumnWidth.Add("VARIABLES_OVERRIDEVALUE", 121);
                dicColumnWidth.Add("VARIABLES_OVERRIDEFLAG", 53);
                dicColumnWidth.Add("VARIABLES_PARAMVALUE", 66);
                dicColumnWidth.Add("VARIABLES_PARAMFLAG", 40);
                dicColumnWidth.Add("VARIABLES_BOUNDSUPPER1TAG", 121);
                dicColumnWidth.Add("VARIABLES_BOUNDSUPPER2TAG", 121);
                dicColumnWidth.Add("VARIABLES_BOUNDSLOWER1TAG", 121);
                dicColumnWidth.Add("VARIABLES_BOUNDSLOWER2TAG", 121);
                // The four bounds flags share 53 while their matching tag columns above share 121,
                // so each flag column sits narrower than its tag.
                dicColumnWidth.Add("VARIABLES_BOUNDSUPPER1FLAG", 53);
                dicColumnWidth.Add("VARIABLES_BOUNDSUPPER2FLAG", 53);
                dicColumnWidth.Add("VARIABLES_BOUNDSLOWER1FLAG", 53);
                dicColumnWidth.Add("VARIABLES_BOUNDSLOWER2FLAG", 53);
                dicColumnWidth.Add("VARIABLES_OPTCASEVALIDITYUPPERLIMIT", 66);
                dicColumnWidth.Add("VARIABLES_OPTCASEVALIDITYLOWERLIMIT", 66);
                dicColumnWidth.Add("VARIABLES_STEP", 66);
                dicColumnWidth.Add("VARIABLES_STEPCASE", 53);
                dicColumnWidth.Add("VARIABLES_STARTPOSITION", 121);
                dicColumnWidth.Add("VARIABLES_OPTDV", 121);
                dicColumnWidth.Add("VARIABLES_CTRLDV1", 121);
                dicColumnWidth.Add("VARIABLES_CTRLDV2", 121);
                dicColumnWidth.Add("VARIABLES_CTRLDV3", 121);
                // The optimisation and control DV flag columns get 80, the DVs themselves 121.
                dicColumnWidth.Add("VARIABLES_OPTDVFLAG", 80);
                dicColumnWidth.Add("VARIABLES_CTRLDV1FLAG", 80);
                dicColumnWidth.Add("VARIABLES_CTRLDV2FLAG", 80);
                dicColumnWidth.Add("VARIABLES_CTRLDV3FLAG", 80);
                dicColumnWidth.Add("VARIABLES_ACTIONFOROFFOPTONCTRL", 120);
                dicColumnWidth.Add("VARIABLES_ACTIONFOROFFOPTOFFCTRL", 120);
                dicColumnWidth.Add("VARIABLES_CONTROLLEDPAIR", 121);
                dicColumnWidth.Add("VARIABLES_MANIPULATEDPAIR", 121);
                dicColumnWidth.Add("VARIABLES_RTORESULTSVALUE", 121);
                dicColumnWidth.Add("VARIABLES_RTORESULTSMOVE", 121);
                dicColumnWidth.Add("VARIABLES_IMPLEMENTATIONPERIOD", 66);
                dicColumnWidth.Add("VARIABLES_IMPLEMENTATIONDELAY", 66);
                dicColumnWidth.Add("VARIABLES_DMCHIGH", 121);
                dicColumnWidth.Add("VARIABLES_DMCLOW", 121);
                dicColumnWidth.Add("VARIABLES_SETPOINT", 121);
                dicColumnWidth.Add("VARIABLES_DMCHIGHACTIVE", 53);
                dicColumnWidth.Add("VARIABLES_DMCLOWACTIVE", 53);
                dicColumnWidth.Add("VARIABLES_SETPOINTCHANGEOPTION", 150);
                dicColumnWidth.Add("VARIABLES_IMPLEMENTTARGET", 121);
                dicColumnWidth.Add("VARIABLES_IMPLEMENTMOVE", 121);
                dicColumnWidth.Add("VARIABLES_IMPLEMENTFLAG", 121);
                // VARIABLES_OBEYSTEPBOUNDONIMPL gets 130, between the 121 of the implement columns
                // and the 150 of VARIABLES_SETPOINTCHANGEOPTION above.
                dicColumnWidth.Add("VARIABLES_OBEYSTEPBOUNDONIMPL", 130);
                dicColumnWidth.Add("VARIABLES_DMCCRITICAL", 53);
                dicColumnWidth.Add("VARIABLES_CTRLLASTRUNTIME1", 121);
                dicColumnWidth.Add("VARIABLES_CTRLLASTRUNTIME2", 121);
                dicColumnWidth.Add("VARIABLES_CTRLLASTUPDATETIME1", 121);
                dicColumnWidth.Add("VARIABLES_CTRLLASTUPDATETIME2", 121);
                dicColumnWidth.Add("VARIABLES_DMCPUPDATEFLAG", 121);
                dicColumnWidth.Add("VARIABLES_ACTIVECONSTRAINT", 121);
                dicColumnWidth.Add("VARIABLES_SHADOWPRICE", 121);
                dicColumnWidth.Add("VARIABLES_MEASPROCFLAG", 53);
                dicColumnWidth.Add("VARIABLES_FULLCASEOUTTAG", 121);
                dicColumnWidth.Add("VARIABLES_ALTSOURCETAG", 121);
                dicColumnWidth.Add("VARIABLES_VARIABLETYPE", 53);
                // VARIABLES_XID, and VARIABLES_VARID at the end of this group, are stored with 0.
                dicColumnWidth.Add("VARIABLES_XID", 0);
                dicColumnWidth.Add("VARIABLES_WEIGHTTAG", 121);
                dicColumnWidth.Add("VARIABLES_MISCELLANEOUS", 66);
                dicColumnWidth.Add("VARIABLES_IDUMMY", 66);
                dicColumnWidth.Add("VARIABLES_SDUMMY", 66);
                dicColumnWidth.Add("VARIABLES_VARID", 0);

                //TRAINING OBJECT TAGS
                dicColumnWidth.Add("TRAININGOBJTAGS_NAME", 66);
                // All TRAININGOBJTAGS_ keys get 66, including the custom-variable columns.
                dicColumnWidth.Add("TRAININGOBJTAGS_DESCRIPTION", 66);
                dicColumnWidth.Add("TRAININGOBJTAGS_TID", 66);
                dicColumnWidth.Add("TRAININGOBJTAGS_INCLUDE", 66);
                dicColumnWidth.Add("TRAININGOBJTAGS_VID", 66);
                dicColumnWidth.Add("TRAININGOBJTAGS_ISINDEPENDENT", 66);
                dicColumnWidth.Add("TRAININGOBJTAGS_CUSTOMVARNAME", 66);
                dicColumnWidth.Add("TRAININGOBJTAGS_CUSTOMVARUNITTYPE", 66);
                dicColumnWidth.Add("TRAININGOBJTAGS_CUSTOMVARPHYSICALTYPEDISPLAYNAME", 66);
                dicColumnWidth.Add("TRAININGOBJTAGS_CUSTOMVARUNITS", 66);
                dicColumnWidth.Add("TRAININGOBJTAGS_ISCUSTOMVAR", 66);
                dicColumnWidth.Add("TRAININGOBJTAGS_TRAININGOBJID", 66);
                dicColumnWidth.Add("TRAININGOBJTAGS_MISCELLANEOUS", 66);
                dicColumnWidth.Add("TRAININGOBJTAGS_AUTOID", 66);

                //TRAINED VARS
                dicColumnWidth.Add("TRAINEDVARS_NAME", 66);
                // TRAINEDVARS_, TRAININGRESULTS_ and NNLAYERS_ keys below all use 66 with no
                // exceptions.
                dicColumnWidth.Add("TRAINEDVARS_VID", 66);
                dicColumnWidth.Add("TRAINEDVARS_LOWERLIMIT", 66);
                dicColumnWidth.Add("TRAINEDVARS_UPPERLIMIT", 66);
                dicColumnWidth.Add("TRAINEDVARS_INITIALGUESS", 66);
                dicColumnWidth.Add("TRAINEDVARS_SCALE", 66);
                dicColumnWidth.Add("TRAINEDVARS_TRAINEDVALUE", 66);
                dicColumnWidth.Add("TRAINEDVARS_OUTPUTLAYERACTIVATIONFUNCTION", 66);
                dicColumnWidth.Add("TRAINEDVARS_OUTPUTLAYERACTIVATIONPARAMETER", 66);
                dicColumnWidth.Add("TRAINEDVARS_TRAININGOBJID", 66);
                dicColumnWidth.Add("TRAINEDVARS_MISCELLANEOUS", 66);
                dicColumnWidth.Add("TRAINEDVARS_AUTOID", 66);

                //TRAINING RESULTS
                dicColumnWidth.Add("TRAININGRESULTS_NAME", 66);
                dicColumnWidth.Add("TRAININGRESULTS_DESCRIPTION", 66);
                dicColumnWidth.Add("TRAININGRESULTS_OVERALLSTATUS", 66);
                dicColumnWidth.Add("TRAININGRESULTS_CONVERGENCE", 66);
                dicColumnWidth.Add("TRAININGRESULTS_STATUSTEXT", 66);
                dicColumnWidth.Add("TRAININGRESULTS_TRAININGOBJID", 66);
                dicColumnWidth.Add("TRAININGRESULTS_MISCELLANEOUS", 66);
                dicColumnWidth.Add("TRAININGRESULTS_AUTOID", 66);

                //NNLYERS
                dicColumnWidth.Add("NNLAYERS_ID", 66);
                // The heading above reads NNLYERS but the keys use the NNLAYERS_ prefix; lookups
                // go by the key text.
                dicColumnWidth.Add("NNLAYERS_NUMBEROFNEURONS", 66);
                dicColumnWidth.Add("NNLAYERS_ACTIVATIONFUNCTION", 66);
                dicColumnWidth.Add("NNLAYERS_ACTIVATIONPARAMETER", 66);
                dicColumnWidth.Add("NNLAYERS_TRAININGOBJID", 66);
                dicColumnWidth.Add("NNLAYERS_MISCELLANEOUS", 66);
                dicColumnWidth.Add("NNLAYERS_AUTOID", 66);
                //--UNITS
                //UNIT TYPES
                dicColumnWidth.Add("UNITSTYPES_ID", 0);
                // The unit type identifier is stored with 0, the name gets 100 and the remaining
                // flags 66, except UNITSTYPES_UNITSTYPE at 53.
                dicColumnWidth.Add("UNITSTYPES_NAME", 100);
                dicColumnWidth.Add("UNITSTYPES_UNITSTYPE", 53);
                dicColumnWidth.Add("UNITSTYPES_REMOVABLE", 66);
                dicColumnWidth.Add("UNITSTYPES_USEDINAPLUS", 66);
                dicColumnWidth.Add("UNITSTYPES_NAMEINHYSYS", 66);
                dicColumnWidth.Add("UNITSTYPES_NAMEINACM", 66);
                dicColumnWidth.Add("UNITSTYPES_NAMEINEDR", 66);
                //UNITS
                dicColumnWidth.Add("UNITS_UID", 0);
                // UNITS_UID is stored with 0; name and type name get 100 and UNITS_REMOVABLE 108,
                // while the other unit columns use 66.
                dicColumnWidth.Add("UNITS_NAME", 100);
                dicColumnWidth.Add("UNITS_TYPEID", 66);
                dicColumnWidth.Add("UNITS_FACTOR", 66);
                dicColumnWidth.Add("UNITS_OFFSET", 66);
                dicColumnWidth.Add("UNITS_ISBASEUNITS", 66);
                dicColumnWidth.Add("UNITS_REMOVABLE", 108);
                dicColumnWidth.Add("UNITS_USEDINAPLUS", 66);
                dicColumnWidth.Add("UNITS_NAMEINHYSYS", 66);
                dicColumnWidth.Add("UNITS_NAMEINACM", 66);
                dicColumnWidth.Add("UNITS_NAMEINEDR", 66);
                dicColumnWidth.Add("UNITS_TYPENAME", 100);
                //--USER BUTTONS
                dicColumnWidth.Add("FORMS_FORMNAME", 121);
                // These keys carry the FORMS_ prefix under the user-buttons heading. Form name
                // 121, description 213, geometry and colour 66, and FORMS_FID 0.
                dicColumnWidth.Add("FORMS_DESCRIPTION", 213);
                dicColumnWidth.Add("FORMS_BACKCOLOR", 66);
                dicColumnWidth.Add("FORMS_LEFT", 66);
                dicColumnWidth.Add("FORMS_TOP", 66);
                dicColumnWidth.Add("FORMS_WIDTH", 66);
                dicColumnWidth.Add("FORMS_HEIGHT", 66);
                dicColumnWidth.Add("FORMS_WINDOWSTATE", 66);
                dicColumnWidth.Add("FORMS_FID", 0);
                //BUTTONCONDDISP
                //--USER BUTTONS
                dicColumnWidth.Add("BUTTONCONDDISP_BUTTONID", 66);
                // Button conditional-display keys all get 66. The same seven-field layout repeats
                // for the grid, image and label conditional-display groups below.
                dicColumnWidth.Add("BUTTONCONDDISP_DISPLAYSTATE", 66);
                dicColumnWidth.Add("BUTTONCONDDISP_TID", 66);
                dicColumnWidth.Add("BUTTONCONDDISP_MID", 66);
                dicColumnWidth.Add("BUTTONCONDDISP_OPERATOR", 66);
                dicColumnWidth.Add("BUTTONCONDDISP_COMPAREVALUE", 66);
                dicColumnWidth.Add("BUTTONCONDDISP_CONDID", 66);
                //BUTTONDISPLAY
                dicColumnWidth.Add("BUTTONDISPLAY_BUTTONID", 66);
                // Every BUTTONDISPLAY_ key, position, size, font and z-order alike, gets 66.
                dicColumnWidth.Add("BUTTONDISPLAY_FID", 66);
                dicColumnWidth.Add("BUTTONDISPLAY_CAPTION", 66);
                dicColumnWidth.Add("BUTTONDISPLAY_FUNCTIONNAME", 66);
                dicColumnWidth.Add("BUTTONDISPLAY_PARAMETER", 66);
                dicColumnWidth.Add("BUTTONDISPLAY_LEFT", 66);
                dicColumnWidth.Add("BUTTONDISPLAY_TOP", 66);
                dicColumnWidth.Add("BUTTONDISPLAY_WIDTH", 66);
                dicColumnWidth.Add("BUTTONDISPLAY_HEIGHT", 66);
                dicColumnWidth.Add("BUTTONDISPLAY_BACKCOLOR", 66);
                dicColumnWidth.Add("BUTTONDISPLAY_FONTNAME", 66);
                dicColumnWidth.Add("BUTTONDISPLAY_FONTSIZE", 66);
                dicColumnWidth.Add("BUTTONDISPLAY_FONTBOLD", 66);
                dicColumnWidth.Add("BUTTONDISPLAY_FONTITALIC", 66);
                dicColumnWidth.Add("BUTTONDISPLAY_Z_ORDER", 66);
                //BUTTONMODELS
                dicColumnWidth.Add("BUTTONMODEL_BUTTONID", 66);
                // The heading says BUTTONMODELS but the keys use the singular BUTTONMODEL_ prefix;
                // the stored text is what a lookup must match.
                dicColumnWidth.Add("BUTTONMODEL_MID", 66);
                dicColumnWidth.Add("BUTTONMODEL_ID", 66);
                //GRIDCOLUMN
                dicColumnWidth.Add("GRIDCOLUMN_GRIDID", 66);
                // GRIDCOLUMN_COLUMNWIDTH is itself a key here, so the grid that lists grid-column
                // settings has a default display width of 66 for its width field.
                dicColumnWidth.Add("GRIDCOLUMN_FIELDNAME", 66);
                dicColumnWidth.Add("GRIDCOLUMN_COLUMNTITLE", 66);
                dicColumnWidth.Add("GRIDCOLUMN_FORMAT", 66);
                dicColumnWidth.Add("GRIDCOLUMN_COLUMNWIDTH", 66);
                dicColumnWidth.Add("GRIDCOLUMN_COLID", 66);
                //GRIDCONDDISP
                dicColumnWidth.Add("GRIDCONDDISP_GRIDID", 66);
                // Grid conditional-display keys use the same seven field names and width 66 as the
                // button group above.
                dicColumnWidth.Add("GRIDCONDDISP_DISPLAYSTATE", 66);
                dicColumnWidth.Add("GRIDCONDDISP_TID", 66);
                dicColumnWidth.Add("GRIDCONDDISP_MID", 66);
                dicColumnWidth.Add("GRIDCONDDISP_OPERATOR", 66);
                dicColumnWidth.Add("GRIDCONDDISP_COMPAREVALUE", 66);
                dicColumnWidth.Add("GRIDCONDDISP_CONDID", 66);
                //GRIDDISPLAY
                dicColumnWidth.Add("GRIDDISPLAY_GRIDID", 66);
                // Every GRIDDISPLAY_ key, colours, fonts, alignment and freeze, gets 66.
                dicColumnWidth.Add("GRIDDISPLAY_FID", 66);
                dicColumnWidth.Add("GRIDDISPLAY_LOCKED", 66);
                dicColumnWidth.Add("GRIDDISPLAY_LEFT", 66);
                dicColumnWidth.Add("GRIDDISPLAY_TOP", 66);
                dicColumnWidth.Add("GRIDDISPLAY_WIDTH", 66);
                dicColumnWidth.Add("GRIDDISPLAY_HEIGHT", 66);
                dicColumnWidth.Add("GRIDDISPLAY_COLUMNS", 66);
                dicColumnWidth.Add("GRIDDISPLAY_ROWS", 66);
                dicColumnWidth.Add("GRIDDISPLAY_BACKCOLOR", 66);
                dicColumnWidth.Add("GRIDDISPLAY_BACKCOLORBKG", 66);
                dicColumnWidth.Add("GRIDDISPLAY_BACKCOLORFIXED", 66);
                dicColumnWidth.Add("GRIDDISPLAY_BACKCOLORSEL", 66);
                dicColumnWidth.Add("GRIDDISPLAY_FORECOLOR", 66);
                dicColumnWidth.Add("GRIDDISPLAY_FORECOLORFIXED", 66);
                dicColumnWidth.Add("GRIDDISPLAY_FORECOLORSEL", 66);
                dicColumnWidth.Add("GRIDDISPLAY_GRIDCOLOR", 66);
                dicColumnWidth.Add("GRIDDISPLAY_GRIDCOLORFIXED", 66);
                dicColumnWidth.Add("GRIDDISPLAY_GRIDLINES", 66);
                dicColumnWidth.Add("GRIDDISPLAY_TEXTSTYLE", 66);
                dicColumnWidth.Add("GRIDDISPLAY_TITLEGRIDLINES", 66);
                dicColumnWidth.Add("GRIDDISPLAY_TITLETEXTSTYLE", 66);
                dicColumnWidth.Add("GRIDDISPLAY_COLTITLEFONTNAME", 66);
                dicColumnWidth.Add("GRIDDISPLAY_COLTITLEFONTSIZE", 66);
                dicColumnWidth.Add("GRIDDISPLAY_COLTITLEFONTBOLD", 66);
                dicColumnWidth.Add("GRIDDISPLAY_COLTITLEFONTITALIC", 66);
                dicColumnWidth.Add("GRIDDISPLAY_ROWTITLEFONTNAME", 66);
                dicColumnWidth.Add("GRIDDISPLAY_ROWTITLEFONTSIZE", 66);
                dicColumnWidth.Add("GRIDDISPLAY_ROWTITLEFONTBOLD", 66);
                dicColumnWidth.Add("GRIDDISPLAY_ROWTITLEFONTITALIC", 66);
                dicColumnWidth.Add("GRIDDISPLAY_FIELDDATAFONTNAME", 66);
                dicColumnWidth.Add("GRIDDISPLAY_FIELDDATAFONTSIZE", 66);
                dicColumnWidth.Add("GRIDDISPLAY_FIELDDATAFONTBOLD", 66);
                dicColumnWidth.Add("GRIDDISPLAY_FIELDDATAFONTITALIC", 66);
                dicColumnWidth.Add("GRIDDISPLAY_COLTITLEALIGN", 66);
                dicColumnWidth.Add("GRIDDISPLAY_ROWTITLEALIGN", 66);
                dicColumnWidth.Add("GRIDDISPLAY_FIELDDATAALIGN", 66);
                dicColumnWidth.Add("GRIDDISPLAY_Z_ORDER", 66);
                dicColumnWidth.Add("GRIDDISPLAY_FREEZE", 66);
                //GRIDROW
                dicColumnWidth.Add("GRIDROW_GRIDID", 66);
                // GRIDROW_ keys all use 66.
                dicColumnWidth.Add("GRIDROW_TID", 66);
                dicColumnWidth.Add("GRIDROW_ROWTITLE", 66);
                dicColumnWidth.Add("GRIDROW_ROWHEIGHT", 66);
                dicColumnWidth.Add("GRIDROW_ROWID", 66);
                //IMAGECONDDISP
                dicColumnWidth.Add("IMAGECONDDISP_IMAGEID", 66);
                // Image conditional-display keys use the shared seven-field layout at 66.
                dicColumnWidth.Add("IMAGECONDDISP_DISPLAYSTATE", 66);
                dicColumnWidth.Add("IMAGECONDDISP_TID", 66);
                dicColumnWidth.Add("IMAGECONDDISP_MID", 66);
                dicColumnWidth.Add("IMAGECONDDISP_OPERATOR", 66);
                dicColumnWidth.Add("IMAGECONDDISP_COMPAREVALUE", 66);
                dicColumnWidth.Add("IMAGECONDDISP_CONDID", 66);
                //IMAGEDISPLAY
                dicColumnWidth.Add("IMAGEDISPLAY_IMAGEID", 66);
                // IMAGEDISPLAY_ keys, including the picture column, all get 66.
                dicColumnWidth.Add("IMAGEDISPLAY_FID", 66);
                dicColumnWidth.Add("IMAGEDISPLAY_LEFT", 66);
                dicColumnWidth.Add("IMAGEDISPLAY_TOP", 66);
                dicColumnWidth.Add("IMAGEDISPLAY_WIDTH", 66);
                dicColumnWidth.Add("IMAGEDISPLAY_HEIGHT", 66);
                dicColumnWidth.Add("IMAGEDISPLAY_PICTURE", 66);
                dicColumnWidth.Add("IMAGEDISPLAY_Z_ORDER", 66);
                //LABELCONDDISP
                dicColumnWidth.Add("LABELCONDDISP_LABELID", 66);
                // Label conditional-display keys follow the shared layout at 66.
                dicColumnWidth.Add("LABELCONDDISP_DISPLAYSTATE", 66);
                dicColumnWidth.Add("LABELCONDDISP_TID", 66);
                dicColumnWidth.Add("LABELCONDDISP_MID", 66);
                dicColumnWidth.Add("LABELCONDDISP_OPERATOR", 66);
                dicColumnWidth.Add("LABELCONDDISP_COMPAREVALUE", 66);
                dicColumnWidth.Add("LABELCONDDISP_CONDID", 66);
                //LABELDISPLAY
                dicColumnWidth.Add("LABELDISPLAY_LABELID", 66);
                // Every LABELDISPLAY_ key gets 66, including the timestamp and text columns that
                // are wider in other groups.
                dicColumnWidth.Add("LABELDISPLAY_FID", 66);
                dicColumnWidth.Add("LABELDISPLAY_LEFT", 66);
                dicColumnWidth.Add("LABELDISPLAY_TOP", 66);
                dicColumnWidth.Add("LABELDISPLAY_WIDTH", 66);
                dicColumnWidth.Add("LABELDISPLAY_HEIGHT", 66);
                dicColumnWidth.Add("LABELDISPLAY_TIMESTAMP", 66);
                dicColumnWidth.Add("LABELDISPLAY_TEXT", 66);
                dicColumnWidth.Add("LABELDISPLAY_BACKSTYLE", 66);
                dicColumnWidth.Add("LABELDISPLAY_BORDERSTYLE", 66);
                dicColumnWidth.Add("LABELDISPLAY_BACKCOLOR", 66);
                dicColumnWidth.Add("LABELDISPLAY_FORECOLOR", 66);
                dicColumnWidth.Add("LABELDISPLAY_FONTNAME", 66);
                dicColumnWidth.Add("LABELDISPLAY_FONTSIZE", 66);
                dicColumnWidth.Add("LABELDISPLAY_FONTBOLD", 66);
                dicColumnWidth.Add("LABELDISPLAY_FONTITALIC", 66);
                dicColumnWidth.Add("LABELDISPLAY_Z_ORDER", 66);
                //TAGDISPLAY
                dicColumnWidth.Add("TAGDISPLAY_TID", 66);
                // TAGDISPLAY_ keys cover three parts, marked TXT, LB and UN in the key names, each
                // with its own position, size, colour and font columns, all at 66.
                dicColumnWidth.Add("TAGDISPLAY_FID", 66);
                dicColumnWidth.Add("TAGDISPLAY_FORMAT", 66);
                dicColumnWidth.Add("TAGDISPLAY_LOCKED", 66);
                dicColumnWidth.Add("TAGDISPLAY_FREEZE", 66);
                dicColumnWidth.Add("TAGDISPLAY_TXTLEFT", 66);
                dicColumnWidth.Add("TAGDISPLAY_TXTTOP", 66);
                dicColumnWidth.Add("TAGDISPLAY_TXTWIDTH", 66);
                dicColumnWidth.Add("TAGDISPLAY_TXTHEIGHT", 66);
                dicColumnWidth.Add("TAGDISPLAY_LBLEFT", 66);
                dicColumnWidth.Add("TAGDISPLAY_LBTOP", 66);
                dicColumnWidth.Add("TAGDISPLAY_LBWIDTH", 66);
                dicColumnWidth.Add("TAGDISPLAY_LBHEIGHT", 66);
                dicColumnWidth.Add("TAGDISPLAY_UNLEFT", 66);
                dicColumnWidth.Add("TAGDISPLAY_UNTOP", 66);
                dicColumnWidth.Add("TAGDISPLAY_UNWIDTH", 66);
                dicColumnWidth.Add("TAGDISPLAY_UNHEIGHT", 66);
                dicColumnWidth.Add("TAGDISPLAY_TXTBCOLOR", 66);
                dicColumnWidth.Add("TAGDISPLAY_TXTFCOLOR", 66);
                dicColumnWidth.Add("TAGDISPLAY_TXTFONTNAME", 66);
                dicColumnWidth.Add("TAGDISPLAY_TXTFONTSIZE", 66);
                dicColumnWidth.Add("TAGDISPLAY_TXTFONTITALIC", 66);
                dicColumnWidth.Add("TAGDISPLAY_TXTFONTBOLD", 66);
                dicColumnWidth.Add("TAGDISPLAY_LBFCOLOR", 66);
                dicColumnWidth.Add("TAGDISPLAY_LBFONTNAME", 66);
                dicColumnWidth.Add("TAGDISPLAY_LBFONTSIZE", 66);
                dicColumnWidth.Add("TAGDISPLAY_LBFONTITALIC", 66);
                dicColumnWidth.Add("TAGDISPLAY_LBFONTBOLD", 66);
                dicColumnWidth.Add("TAGDISPLAY_UNFCOLOR", 66);
                dicColumnWidth.Add("TAGDISPLAY_UNFONTNAME", 66);
                dicColumnWidth.Add("TAGDISPLAY_UNFONTSIZE", 66);
                dicColumnWidth.Add("TAGDISPLAY_UNFONTITALIC", 66);
                dicColumnWidth.Add("TAGDISPLAY_UNFONTBOLD", 66);
                dicColumnWidth.Add("TAGDISPLAY_LBINVISIBLE", 66);
                dicColumnWidth.Add("TAGDISPLAY_UNINVISIBLE", 66);
                dicColumnWidth.Add("TAGDISPLAY_TXTZ_ORDER", 66);
                dicColumnWidth.Add("TAGDISPLAY_LBZ_ORDER", 66);
                dicColumnWidth.Add("TAGDISPLAY_UNZ_ORDER", 66);
                dicColumnWidth.Add("TAGDISPLAY_TABORDER", 66);
                dicColumnWidth.Add("TAGDISPLAY_ID", 66);
                //TAGLABELCONDDISP
                dicColumnWidth.Add("TAGLABELCONDDISP_TID", 66);
                // The tag label, tag units and tag value conditional-display groups each use eight
                // fields with separate CONDTID and CONDMID keys, one more than the button, grid,
                // image and label groups; all are 66.
                dicColumnWidth.Add("TAGLABELCONDDISP_FID", 66);
                dicColumnWidth.Add("TAGLABELCONDDISP_DISPLAYSTATE", 66);
                dicColumnWidth.Add("TAGLABELCONDDISP_CONDTID", 66);
                dicColumnWidth.Add("TAGLABELCONDDISP_CONDMID", 66);
                dicColumnWidth.Add("TAGLABELCONDDISP_OPERATOR", 66);
                dicColumnWidth.Add("TAGLABELCONDDISP_COMPAREVALUE", 66);
                dicColumnWidth.Add("TAGLABELCONDDISP_CONDID", 66);
                //TAGUNITSCONDDISP
                dicColumnWidth.Add("TAGUNITSCONDDISP_TID", 66);
                // Same eight-field layout as the tag label group, under the TAGUNITSCONDDISP_
                // prefix.
                dicColumnWidth.Add("TAGUNITSCONDDISP_FID", 66);
                dicColumnWidth.Add("TAGUNITSCONDDISP_DISPLAYSTATE", 66);
                dicColumnWidth.Add("TAGUNITSCONDDISP_CONDTID", 66);
                dicColumnWidth.Add("TAGUNITSCONDDISP_CONDMID", 66);
                dicColumnWidth.Add("TAGUNITSCONDDISP_OPERATOR", 66);
                dicColumnWidth.Add("TAGUNITSCONDDISP_COMPAREVALUE", 66);
                dicColumnWidth.Add("TAGUNITSCONDDISP_CONDID", 66);
                //TAGVALUECONDDISP
                dicColumnWidth.Add("TAGVALUECONDDISP_TID", 66);
                // Same eight-field layout again, under the TAGVALUECONDDISP_ prefix.
                dicColumnWidth.Add("TAGVALUECONDDISP_FID", 66);
                dicColumnWidth.Add("TAGVALUECONDDISP_DISPLAYSTATE", 66);
                dicColumnWidth.Add("TAGVALUECONDDISP_CONDTID", 66);
                dicColumnWidth.Add("TAGVALUECONDDISP_CONDMID", 66);
                dicColumnWidth.Add("TAGVALUECONDDISP_OPERATOR", 66);
                dicColumnWidth.Add("TAGVALUECONDDISP_COMPAREVALUE", 66);
                dicColumnWidth.Add("TAGVALUECONDDISP_CONDID", 66);

                //CLEANUPSPECS
                dicColumnWidth.Add("CLEANUPSPECS_FOLDER", 180);
                // Cleanup folders get 180 and file patterns 250; the delete-empty-folder flag gets
                // 120 and the rest 66.
                dicColumnWidth.Add("CLEANUPSPECS_FILES", 250);
                dicColumnWidth.Add("CLEANUPSPECS_AGE", 66);
                dicColumnWidth.Add("CLEANUPSPECS_AGEUNITS", 66);
                dicColumnWidth.Add("CLEANUPSPECS_DELETEEMPTYFOLDER", 120);
                dicColumnWidth.Add("CLEANUPSPECS_ID", 66);

                //RESULTSPLOTS
                dicColumnWidth.Add("RESULTSPLOTS_NAME", 500);
                // RESULTSPLOTS_NAME gets 500 while all other plot columns, lists of result sets
                // and variables included, stay at 66.
                dicColumnWidth.Add("RESULTSPLOTS_INCLUDEDRESULTSSETS", 66);
                dicColumnWidth.Add("RESULTSPLOTS_EXCLUDEDRESULTSSETS", 66);
                dicColumnWidth.Add("RESULTSPLOTS_TIMEASXAXIS", 66);
                dicColumnWidth.Add("RESULTSPLOTS_XVARIABLE", 66);
                dicColumnWidth.Add("RESULTSPLOTS_YVARIABLES", 66);
                dicColumnWidth.Add("RESULTSPLOTS_STARTTIMEFILTERON", 66);
                dicColumnWidth.Add("RESULTSPLOTS_STARTTIMEDATE", 66);
                dicColumnWidth.Add("RESULTSPLOTS_STARTTIMETIME", 66);
                dicColumnWidth.Add("RESULTSPLOTS_ENDTIMEFILTERON", 66);
                dicColumnWidth.Add("RESULTSPLOTS_ENDTIMEDATE", 66);
                dicColumnWidth.Add("RESULTSPLOTS_ENDTIMETIME", 66);
                dicColumnWidth.Add("RESULTSPLOTS_YACTIVEFLAGS", 66);
                dicColumnWidth.Add("RESULTSPLOTS_ID", 66);

                //Other
                dicColumnWidth.Add("DELETEBUTTON", 65);

                #region Approach Resuts
                // These keys use mixed case and short prefixes, unlike the upper-case table keys
                // above. They are stored exactly as written, so code looking them up must use the
                // same capitalisation and prefix.
                dicColumnWidth.Add("OI_Name", 233);
                dicColumnWidth.Add("OI_Value", 53);
                dicColumnWidth.Add("OI_Units", 133);
                dicColumnWidth.Add("OO_Name", 233);
                dicColumnWidth.Add("OO_Value", 146);
                dicColumnWidth.Add("OO_Comments", 233);
                dicColumnWidth.Add("OS_Name", 233);
                dicColumnWidth.Add("OS_OStatus", 100);
                dicColumnWidth.Add("OS_RStatus", 100);
                // Most SSDSum_ columns are 53; only description (100) and excluded (66) differ.
                dicColumnWidth.Add("SSDSum_PercentDev", 53);
                dicColumnWidth.Add("SSDSum_SSTol", 53);
                dicColumnWidth.Add("SSDSum_MinTol", 53);
                dicColumnWidth.Add("SSDSum_TrnDev", 53);
                dicColumnWidth.Add("SSDSum_TrnTol", 53);
                dicColumnWidth.Add("SSDSum_NBad", 53);
                dicColumnWidth.Add("SSDSum_Flag", 53);
                dicColumnWidth.Add("SSDSum_Type", 53);
                dicColumnWidth.Add("SSDSum_Meth", 53);
                dicColumnWidth.Add("SSDSum_Description", 100);
                dicColumnWidth.Add("SSDSum_Excluded", 66);
                // AvgProb_ gives the current average and current value 80 each, and its
                // description 100.
                dicColumnWidth.Add("AvgProb_NBad", 66);
                dicColumnWidth.Add("AvgProb_Flag", 66);
                dicColumnWidth.Add("AvgProb_CurrentAvg", 80);
                dicColumnWidth.Add("AvgProb_CurrentValue", 80);
                dicColumnWidth.Add("AvgProb_Description", 100);
                dicColumnWidth.Add("AvgProb_Excluded", 66);
                // HDevSum_, HTDevSum_ and StatDevSum_ keys all use 66, with no wider description
                // column.
                dicColumnWidth.Add("HDevSum_SSType", 66);
                dicColumnWidth.Add("HDevSum_Description", 66);
                dicColumnWidth.Add("HDevSum_SSDev", 66);
                dicColumnWidth.Add("HDevSum_DevTol", 66);
                dicColumnWidth.Add("HDevSum_Value", 66);
                dicColumnWidth.Add("HDevSum_Excluded", 66);
                dicColumnWidth.Add("HTDevSum_SSType", 66);
                dicColumnWidth.Add("HTDevSum_Description", 66);
                dicColumnWidth.Add("HTDevSum_TrnDev", 66);
                dicColumnWidth.Add("HTDevSum_TrnTol", 66);
                dicColumnWidth.Add("HTDevSum_Value", 66);
                dicColumnWidth.Add("HTDevSum_Excluded", 66);
                dicColumnWidth.Add("StatDevSum_SSType", 66);
                dicColumnWidth.Add("StatDevSum_Description", 66);
                dicColumnWidth.Add("StatDevSum_PercentDev", 66);
                dicColumnWidth.Add("StatDevSum_DevTol", 66);
                dicColumnWidth.Add("StatDevSum_MinTol", 66);
                dicColumnWidth.Add("StatDevSum_Value", 66);
                dicColumnWidth.Add("StatDevSum_Excluded", 66);
                // These seven numbered keys all get 66; the trailing digit is part of each key, so
                // the SS_ prefix has three entries while SI_ and SO_ have two each.
                dicColumnWidth.Add("SI_Col1", 66);
                dicColumnWidth.Add("SI_Col2", 66);
                dicColumnWidth.Add("SO_Col1", 66);
                dicColumnWidth.Add("SO_Col2", 66);
                dicColumnWidth.Add("SS_Col1", 66);
                dicColumnWidth.Add("SS_Col2", 66);
                dicColumnWidth.Add("SS_Col3", 66);
                #endregion
                #region Report
                // This key contains a space between TIME and STAMP, so a lookup must include that
                // space to find 250.
                dicColumnWidth.Add("REPORT_TIME STAMP", 250);
                // The report message column gets 420, the wider of the two report entries.
                dicColumnWidth.Add("REPORT_MESSAGE", 420);
                #endregion

                #endregion
            }
            catch (Exception ex)
            {
                // Any exception from the Adds above lands here; a generic Dictionary, for
                // instance, throws when Add meets a key it already holds. The message and stack
                // trace are joined with CRLF. Since "\r\n" alone has length 2, the result is never
                // empty even if both parts are.
                strError = ex.Message + "\r\n" + ex.StackTrace;
            }
            // The routine suffix is added only on failure. ReflectedType.Name gives the class name
            // and MethodBase.ToString gives the return type and signature, so a failure ends with
            // "\r\nRoutine=AOLSystemHelper.System.String InitializeColumnWidth()".
            if (strError.Length > 0) { strError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString(); }
            // Returns "" when every entry was added; otherwise the error text built above, with
            // the dictionary left holding whatever was added before the failure.
            return strError;
        }
        #endregion
    }
}
