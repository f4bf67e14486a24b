/*
 * Fills the shared dicOrderIndex dictionary with fixed string keys, each made of a table prefix,
 * an underscore and a column-like name, mapped to a zero-based short position that restarts at 0
 * for every prefix. The single method first checks whether the dictionary already holds entries
 * and, if it does, returns at once without adding anything. Otherwise it adds every key inside one
 * try block, so any exception stops the filling and becomes a returned text instead of propagating
 * to the caller. The caller reads the string result: empty means every key was added, and anything
 * else carries the exception message, stack trace and the routine name.
 */
using System;
using System.Collections.Generic;

namespace WelraRel
{
    public static partial class AOLSystemHelper
    {
        #region InitializeOrderIndices
        /// <summary>
        /// Initializes Dictionary of table order indices.
        /// </summary>
        /// <returns>Error message. Empty if no error.</returns>
        public static string InitializeOrderIndices()
        {
            // Starts empty, and it stays empty on every path that succeeds, including the early
            // return. It only becomes non-empty in the catch block, so the final Length test can
            // tell success from failure without a separate flag.
            string errMsg = "";
            // All the Add calls share this one try block. If any call throws, the remaining keys
            // after it are not added, and control jumps straight to the catch with whatever
            // entries were already in the dictionary left in place.
            try
            {
                // The guard makes repeated calls harmless: the first call that succeeds leaves
                // well over a hundred entries, so every later call sees a Count above zero and
                // returns the empty errMsg at once. The test is on Count alone, not on any
                // particular key. If an earlier call stopped part way through, the partial
                // contents still count as filled, and this call returns without adding the rest.
                if (dicOrderIndex.Count > 0)
                    return errMsg;

                // The MODELS prefix is the largest group here, with 103 keys numbered 0 through
                // 102 in one unbroken run. Each number is the key's position within the MODELS
                // group and has no link to the numbers used by any other prefix.
                dicOrderIndex.Add("MODELS_MODELNAME", (short)0);
                dicOrderIndex.Add("MODELS_DESCRIPTION", (short)1);
                dicOrderIndex.Add("MODELS_OBJECTTORUN", (short)2);
                dicOrderIndex.Add("MODELS_OBJECTLIST", (short)3);
                dicOrderIndex.Add("MODELS_PATHTOAIBLOCKCFGXML", (short)4);
                dicOrderIndex.Add("MODELS_LOADONCE", (short)5);
                dicOrderIndex.Add("MODELS_TERMINATEMODELONERROREVENIFLOADONCEISON", (short)6);
                dicOrderIndex.Add("MODELS_RUNMODELINRTOMODE", (short)7);
                dicOrderIndex.Add("MODELS_APRUNTYPE", (short)8);
                dicOrderIndex.Add("MODELS_ACMRUNTYPE", (short)9);
                dicOrderIndex.Add("MODELS_ACMWEIGHTTYPE", (short)10);
                // MODELS_NCASES sits at 11, just before the per-case settings. The case entries
                // that follow use numbered names such as CASE1 and CASE2, each at its own
                // position, so a lookup of "MODELS_CASE2SOLMODE" returns 13 and
                // "MODELS_CASE2TIMEOUT" returns 18.
                dicOrderIndex.Add("MODELS_NCASES", (short)11);
                dicOrderIndex.Add("MODELS_CASE1SOLMODE", (short)12);
                dicOrderIndex.Add("MODELS_CASE2SOLMODE", (short)13);
                dicOrderIndex.Add("MODELS_HEOCASE1SOLMODE", (short)14);
                dicOrderIndex.Add("MODELS_HEOCASE2SOLMODE", (short)15);
                dicOrderIndex.Add("MODELS_FULLCASEFLAG", (short)16);
                dicOrderIndex.Add("MODELS_CASE1TIMEOUT", (short)17);
                dicOrderIndex.Add("MODELS_CASE2TIMEOUT", (short)18);
                dicOrderIndex.Add("MODELS_INITTIMEOUT", (short)19);
                dicOrderIndex.Add("MODELS_CASE1MAXEXECTIME", (short)20);
                // The three CASEFLAG keys take 21, 22 and 23 in the order of their trailing digit.
                // This lets a position for flag n be found by name, for example "MODELS_CASEFLAG3"
                // returns 23.
                dicOrderIndex.Add("MODELS_CASEFLAG1", (short)21);
                dicOrderIndex.Add("MODELS_CASEFLAG2", (short)22);
                dicOrderIndex.Add("MODELS_CASEFLAG3", (short)23);
                dicOrderIndex.Add("MODELS_MODELPATH", (short)24);
                dicOrderIndex.Add("MODELS_ONLINEPATH", (short)25);
                dicOrderIndex.Add("MODELS_HISTORYROOT", (short)26);
                dicOrderIndex.Add("MODELS_DATAVALIDATIONREQUIRED", (short)27);
                dicOrderIndex.Add("MODELS_SSDREQUIRED", (short)28);
                dicOrderIndex.Add("MODELS_USEFIXTIME", (short)29);
                dicOrderIndex.Add("MODELS_USEFIXINTERVAL", (short)30);
                dicOrderIndex.Add("MODELS_STARTAT", (short)31);
                dicOrderIndex.Add("MODELS_EXECUTIONINTERVAL", (short)32);
                dicOrderIndex.Add("MODELS_RETRYAFTER", (short)33);
                dicOrderIndex.Add("MODELS_NFIXTIME", (short)34);
                // The eight FIXTIME keys run from 35 for FIXTIME1 to 42 for FIXTIME8, so the
                // position for FIXTIMEk is 34 + k. The count key MODELS_NFIXTIME sits right before
                // them at 34.
                dicOrderIndex.Add("MODELS_FIXTIME1", (short)35);
                dicOrderIndex.Add("MODELS_FIXTIME2", (short)36);
                dicOrderIndex.Add("MODELS_FIXTIME3", (short)37);
                dicOrderIndex.Add("MODELS_FIXTIME4", (short)38);
                dicOrderIndex.Add("MODELS_FIXTIME5", (short)39);
                dicOrderIndex.Add("MODELS_FIXTIME6", (short)40);
                dicOrderIndex.Add("MODELS_FIXTIME7", (short)41);
                dicOrderIndex.Add("MODELS_FIXTIME8", (short)42);
                // Numbering carries on without a gap after the last FIXTIME entry at 42, so
                // WATCHDOG is 43. Inserting a key anywhere in this run would shift the positions
                // of every MODELS key after it by one.
                dicOrderIndex.Add("MODELS_WATCHDOG", (short)43);
                dicOrderIndex.Add("MODELS_INCLUDECOMPONENTWISEINFO", (short)44);
                dicOrderIndex.Add("MODELS_INCLUDEPERFORMANCETABLES", (short)45);
                dicOrderIndex.Add("MODELS_INCLUDECALULATOR", (short)46);
                dicOrderIndex.Add("MODELS_INCLUDETOPLEVELEOVARS", (short)47);
                dicOrderIndex.Add("MODELS_ISDYNAMICCASE", (short)48);
                dicOrderIndex.Add("MODELS_LOOKAHEADINTERVAL", (short)49);
                dicOrderIndex.Add("MODELS_WAITAFTEROPEN", (short)50);
                dicOrderIndex.Add("MODELS_NUMBEROFNODESPERBATCH", (short)51);
                dicOrderIndex.Add("MODELS_WAITPOSTSIMULATION", (short)52);
                dicOrderIndex.Add("MODELS_WAITBEFORECLOSE", (short)53);
                dicOrderIndex.Add("MODELS_PRERUNCONDITION", (short)54);
                dicOrderIndex.Add("MODELS_NUMCONSECUTIVESUCCRUNS", (short)55);
                dicOrderIndex.Add("MODELS_DATEOFLASTSUCCESSFULRUN", (short)56);
                dicOrderIndex.Add("MODELS_TIMEOFLASTSUCCESSFULRUN", (short)57);
                dicOrderIndex.Add("MODELS_TAGTORESETAFTERSUCCRUN", (short)58);
                // These keys continue the MODELS run at 59 through 64. Each number is written out
                // by hand rather than computed, so the order of the Add calls has no effect on the
                // stored values; only the literal in each call counts.
                dicOrderIndex.Add("MODELS_MODELRUNSTATUS", (short)59);
                dicOrderIndex.Add("MODELS_TIMEREQUIREDTOCONFIRMCOMPLETION", (short)60);
                dicOrderIndex.Add("MODELS_POSTRUNWAIT", (short)61);
                dicOrderIndex.Add("MODELS_POSTRUNWAITUNITS", (short)62);
                dicOrderIndex.Add("MODELS_RUNORDER", (short)63);
                dicOrderIndex.Add("MODELS_SAVEMODELAFTERSUCCRUN", (short)64);

                // The blank line above does not restart the numbering; this key takes 65,
                // continuing directly from MODELS_SAVEMODELAFTERSUCCRUN at 64, and the MODELS run
                // keeps counting up from here.
                dicOrderIndex.Add("MODELS_INONLINEMODE", (short)65);
                dicOrderIndex.Add("MODELS_SCRVARLIST", (short)66);
                dicOrderIndex.Add("MODELS_SCRINIT", (short)67);
                dicOrderIndex.Add("MODELS_SCRRESETBASESPEC", (short)68);
                dicOrderIndex.Add("MODELS_SCRENDCYCLE", (short)69);
                dicOrderIndex.Add("MODELS_CASE1COMMAND", (short)70);
                dicOrderIndex.Add("MODELS_CASE2COMMAND", (short)71);
                dicOrderIndex.Add("MODELS_FULLCASECOMMAND", (short)72);
                dicOrderIndex.Add("MODELS_ENDCYCLECOMMAND", (short)73);
                dicOrderIndex.Add("MODELS_UPDATEONLINECMD", (short)74);
                dicOrderIndex.Add("MODELS_UPDATEONLINEFILES", (short)75);
                dicOrderIndex.Add("MODELS_JOURNALLEVEL", (short)76);
                dicOrderIndex.Add("MODELS_JOUINIT", (short)77);
                dicOrderIndex.Add("MODELS_DISABLEREPLAYJOU", (short)78);
                // The MODELS keys in this stretch follow the same pattern of one literal position
                // per key, so "MODELS_XFILEBASEREFWRF" returns 79 and "MODELS_READSUPPINPUT"
                // returns 80.
                dicOrderIndex.Add("MODELS_XFILEBASEREFWRF", (short)79);
                dicOrderIndex.Add("MODELS_READSUPPINPUT", (short)80);
                dicOrderIndex.Add("MODELS_RAMPTIMEOUT", (short)81);
                dicOrderIndex.Add("MODELS_SOLUTIONLINEOUT", (short)82);
                dicOrderIndex.Add("MODELS_RAMPOFFSET", (short)83);
                dicOrderIndex.Add("MODELS_RAMPDELAY", (short)84);
                dicOrderIndex.Add("MODELS_NONRAMPWAIT", (short)85);
                dicOrderIndex.Add("MODELS_RMPOUTRESET", (short)86);
                dicOrderIndex.Add("MODELS_IMPLBOUNDSHONORED", (short)87);
                dicOrderIndex.Add("MODELS_EXTTARGETTYPE", (short)88);
                dicOrderIndex.Add("MODELS_DEFLOOPSTART", (short)89);
                dicOrderIndex.Add("MODELS_IMPLSPFROMSTART", (short)90);
                dicOrderIndex.Add("MODELS_RESRAMPPVCALS", (short)91);
                dicOrderIndex.Add("MODELS_ZEROSTEPBOUND", (short)92);
                dicOrderIndex.Add("MODELS_MSGFLAGPARAMNAME", (short)93);
                dicOrderIndex.Add("MODELS_MSGTEXTPARAMNAME", (short)94);
                dicOrderIndex.Add("MODELS_FAILWAITTIME", (short)95);
                dicOrderIndex.Add("MODELS_STARTCYCDATASOURCE", (short)96);
                dicOrderIndex.Add("MODELS_FAILIFINACTIVESPECGROUPS", (short)97);
                dicOrderIndex.Add("MODELS_WAITOTHERPLANT", (short)98);
                dicOrderIndex.Add("MODELS_NONRAMPVARBOUNDSGVC", (short)99);
                dicOrderIndex.Add("MODELS_ONLOUTRESET", (short)100);
                // MISCELLANEOUS at 101 is the next-to-last MODELS key. Several other groups below
                // also place a MISCELLANEOUS key near their end, followed by one final key.
                dicOrderIndex.Add("MODELS_MISCELLANEOUS", (short)101);
                // MODELS_MID closes the MODELS group at 102, the highest MODELS position, which
                // makes 103 MODELS entries in all when counted from 0.
                dicOrderIndex.Add("MODELS_MID", (short)102);

                // A new prefix starts again at 0. Because each key carries its prefix,
                // "RUNSEQUENCES_NAME" and "MODELS_MODELNAME" can both map to 0 without clashing in
                // the dictionary.
                dicOrderIndex.Add("RUNSEQUENCES_NAME", (short)0);
                dicOrderIndex.Add("RUNSEQUENCES_MID", (short)1);
                dicOrderIndex.Add("RUNSEQUENCES_DESCRIPTION", (short)2);
                dicOrderIndex.Add("RUNSEQUENCES_ACTIVE", (short)3);
                dicOrderIndex.Add("RUNSEQUENCES_STATUS", (short)4);
                dicOrderIndex.Add("RUNSEQUENCES_ORDER", (short)5);
                // RUNSEQUENCES has seven keys, 0 through 6, ending with SEQID at 6.
                // RUNSEQUENCES_MID is at 1 here, while MODELS_MID was at 102, so the same suffix
                // does not imply the same position across prefixes.
                dicOrderIndex.Add("RUNSEQUENCES_SEQID", (short)6);

                // MODELRUNINPUTS is the smallest group, with only NAME at 0 and ID at 1.
                dicOrderIndex.Add("MODELRUNINPUTS_NAME", (short)0);
                dicOrderIndex.Add("MODELRUNINPUTS_ID", (short)1);

                // RESULTSETS has sixteen keys, 0 through 15, ending with RESULTSETID at 15.
                dicOrderIndex.Add("RESULTSETS_NAME", (short)0);
                dicOrderIndex.Add("RESULTSETS_ACTIVE", (short)1);
                dicOrderIndex.Add("RESULTSETS_SEQID", (short)2);
                dicOrderIndex.Add("RESULTSETS_CONDITIONEDDATASETNAME", (short)3);
                dicOrderIndex.Add("RESULTSETS_EXPLANATION", (short)4);
                // RESULTSETS_DCRUNID sits at 5 within its own group, while DCRUNS_DCRUNID below
                // sits at 25. A lookup must use the full prefixed key, because the bare suffix
                // DCRUNID maps to different positions under different prefixes.
                dicOrderIndex.Add("RESULTSETS_DCRUNID", (short)5);
                dicOrderIndex.Add("RESULTSETS_TIMESTAMP", (short)6);
                dicOrderIndex.Add("RESULTSETS_DESCRIPTION", (short)7);
                dicOrderIndex.Add("RESULTSETS_REINITIALIZATION", (short)8);
                dicOrderIndex.Add("RESULTSETS_ORDER", (short)9);
                dicOrderIndex.Add("RESULTSETS_MODELRUNINPUTID", (short)10);
                // The two snapshot id keys sit next to each other, PRERUNSNAPSHOTID at 11 and
                // POSTRUNSNAPSHOTID at 12.
                dicOrderIndex.Add("RESULTSETS_PRERUNSNAPSHOTID", (short)11);
                dicOrderIndex.Add("RESULTSETS_POSTRUNSNAPSHOTID", (short)12);
                dicOrderIndex.Add("RESULTSETS_STATUS", (short)13);
                dicOrderIndex.Add("RESULTSETS_MODELRUNINFO", (short)14);
                dicOrderIndex.Add("RESULTSETS_RESULTSETID", (short)15);

                // DCRUNS has twenty-six keys, 0 through 25, with DCRUNID last at 25.
                dicOrderIndex.Add("DCRUNS_NAME", (short)0);
                dicOrderIndex.Add("DCRUNS_DESCRIPTION", (short)1);
                dicOrderIndex.Add("DCRUNS_STARTTIME", (short)2);
                dicOrderIndex.Add("DCRUNS_ENDTIME", (short)3);
                dicOrderIndex.Add("DCRUNS_DURATION", (short)4);
                dicOrderIndex.Add("DCRUNS_PERCENTATSTEADYSTATE", (short)5);
                dicOrderIndex.Add("DCRUNS_PERCENTGOOD", (short)6);
                dicOrderIndex.Add("DCRUNS_NOUTLIER", (short)7);
                dicOrderIndex.Add("DCRUNS_NBORDER", (short)8);
                dicOrderIndex.Add("DCRUNS_NCORE", (short)9);
                dicOrderIndex.Add("DCRUNS_NEXCLUDEDBYSS", (short)10);
                dicOrderIndex.Add("DCRUNS_NKEPTBYSS", (short)11);
                dicOrderIndex.Add("DCRUNS_STATUS", (short)12);
                dicOrderIndex.Add("DCRUNS_MAXEPSILONALL", (short)13);
                dicOrderIndex.Add("DCRUNS_MAXEPSILONPERHOUR", (short)14);
                dicOrderIndex.Add("DCRUNS_MAXEPSILONPERDAY", (short)15);
                // The WHATIF keys run 16 through 24. The names ending in OD take 16 to 19 and
                // those ending in SS take 20 to 22 and 24, with DCRUNS_WAHTIFMAXNPOINTS placed
                // between them at 23.
                dicOrderIndex.Add("DCRUNS_WHATIFEPSILONOD", (short)16);
                dicOrderIndex.Add("DCRUNS_WHATIFNPOINTSINDISKOD", (short)17);
                dicOrderIndex.Add("DCRUNS_WHATIFDATATOINCLUDEOD", (short)18);
                dicOrderIndex.Add("DCRUNS_WHATIFPARALLELACTIVEOD", (short)19);
                dicOrderIndex.Add("DCRUNS_WHATIFEPSILONSS", (short)20);
                dicOrderIndex.Add("DCRUNS_WHATIFNPOINTSINDISKSS", (short)21);
                dicOrderIndex.Add("DCRUNS_WHATIFDATATOINCLUDESS", (short)22);
                // This key is spelled WAHTIF, unlike its neighbours. A dictionary lookup needs
                // this exact spelling, since the string "DCRUNS_WHATIFMAXNPOINTS" is not among the
                // keys added here.
                dicOrderIndex.Add("DCRUNS_WAHTIFMAXNPOINTS", (short)23);
                dicOrderIndex.Add("DCRUNS_WHATIFPARALLELACTIVESS", (short)24);
                dicOrderIndex.Add("DCRUNS_DCRUNID", (short)25);

                // TRAININGOBJECTS has thirty-eight keys, 0 through 37, ending with AUTOID at 37.
                dicOrderIndex.Add("TRAININGOBJECTS_NAME", (short)0);
                dicOrderIndex.Add("TRAININGOBJECTS_DESCRIPTION", (short)1);
                dicOrderIndex.Add("TRAININGOBJECTS_STATUS", (short)2);
                dicOrderIndex.Add("TRAININGOBJECTS_MID", (short)3);
                dicOrderIndex.Add("TRAININGOBJECTS_DCRUNID", (short)4);
                dicOrderIndex.Add("TRAININGOBJECTS_NNTYPE", (short)5);
                dicOrderIndex.Add("TRAININGOBJECTS_NUMBEROFLAYERS", (short)6);
                dicOrderIndex.Add("TRAININGOBJECTS_LEARNINGRATE", (short)7);
                dicOrderIndex.Add("TRAININGOBJECTS_NUMBEROFEPOCHS", (short)8);
                dicOrderIndex.Add("TRAININGOBJECTS_TRAININGSETFRACTION", (short)9);
                dicOrderIndex.Add("TRAININGOBJECTS_STARTOPTION", (short)10);
                dicOrderIndex.Add("TRAININGOBJECTS_PARALLELCALCULATIONS", (short)11);
                dicOrderIndex.Add("TRAININGOBJECTS_ADAPTIVELEARNINGRATE", (short)12);
                dicOrderIndex.Add("TRAININGOBJECTS_BATCHSIZE", (short)13);
                dicOrderIndex.Add("TRAININGOBJECTS_DECAYRATE", (short)14);
                dicOrderIndex.Add("TRAININGOBJECTS_METHOD", (short)15);
                dicOrderIndex.Add("TRAININGOBJECTS_CYCLES", (short)16);
                dicOrderIndex.Add("TRAININGOBJECTS_MOMENTUM", (short)17);
                dicOrderIndex.Add("TRAININGOBJECTS_LRMULTIPLIER", (short)18);
                dicOrderIndex.Add("TRAININGOBJECTS_FITTYPE", (short)19);
                dicOrderIndex.Add("TRAININGOBJECTS_FITSCALE", (short)20);
                dicOrderIndex.Add("TRAININGOBJECTS_HUBERDELTA", (short)21);
                // The three ADAM keys take 22, 23 and 24, in the order BETA1, BETA2, EPS.
                dicOrderIndex.Add("TRAININGOBJECTS_ADAMBETA1", (short)22);
                dicOrderIndex.Add("TRAININGOBJECTS_ADAMBETA2", (short)23);
                dicOrderIndex.Add("TRAININGOBJECTS_ADAMEPS", (short)24);
                dicOrderIndex.Add("TRAININGOBJECTS_DELETETEMPORARYFILES", (short)25);
                dicOrderIndex.Add("TRAININGOBJECTS_RRSTOP", (short)26);
                dicOrderIndex.Add("TRAININGOBJECTS_NUMBEROFSTOPSTOTERMINATE", (short)27);
                dicOrderIndex.Add("TRAININGOBJECTS_SHUFFLETRAININGSETONEACHPASS", (short)28);
                dicOrderIndex.Add("TRAININGOBJECTS_VIPTRIALS", (short)29);
                dicOrderIndex.Add("TRAININGOBJECTS_CALCULATORNAME", (short)30);
                dicOrderIndex.Add("TRAININGOBJECTS_FNNFILENAME", (short)31);
                dicOrderIndex.Add("TRAININGOBJECTS_DEPLOYMENTTIME", (short)32);
                dicOrderIndex.Add("TRAININGOBJECTS_MISCELLANEOUS", (short)33);
                dicOrderIndex.Add("TRAININGOBJECTS_VALIDWEIGHT", (short)34);
                dicOrderIndex.Add("TRAININGOBJECTS_NUMTRY", (short)35);
                dicOrderIndex.Add("TRAININGOBJECTS_TRYCYCLE", (short)36);
                // AUTOID at 37 closes the TRAININGOBJECTS group. Groups that end in AUTOID here
                // include BADDATASLICES, BADDATASLICETAGS, PATTERNS, PATTERNTAGS, PATTERNMATCHS,
                // SIGTIDMIDS, TRAININGOBJTAGS, TRAINEDVARS, TRAININGRESULTS and NNLAYERS, each at
                // its own last position.
                dicOrderIndex.Add("TRAININGOBJECTS_AUTOID", (short)37);

                // SNAPSHOTS has eight keys, 0 through 7, with SNAPSHOTID last at 7.
                dicOrderIndex.Add("SNAPSHOTS_NAME", (short)0);
                dicOrderIndex.Add("SNAPSHOTS_MID", (short)1);
                dicOrderIndex.Add("SNAPSHOTS_VARIABLETYPE", (short)2);
                dicOrderIndex.Add("SNAPSHOTS_DESCRIPTION", (short)3);
                dicOrderIndex.Add("SNAPSHOTS_TIMESTAMP", (short)4);
                dicOrderIndex.Add("SNAPSHOTS_SNAPSHOTTYPE", (short)5);
                dicOrderIndex.Add("SNAPSHOTS_RESULTSETID", (short)6);
                dicOrderIndex.Add("SNAPSHOTS_SNAPSHOTID", (short)7);

                // TAGS has eighty-six keys, 0 through 85, the second largest group after MODELS.
                dicOrderIndex.Add("TAGS_TAGNAME", (short)0);
                dicOrderIndex.Add("TAGS_DESCRIPTION", (short)1);
                dicOrderIndex.Add("TAGS_CAPTION", (short)2);
                dicOrderIndex.Add("TAGS_DCSIMSUNITS", (short)3);
                dicOrderIndex.Add("TAGS_TAGTYPE", (short)4);
                dicOrderIndex.Add("TAGS_UNITTYPE", (short)5);
                dicOrderIndex.Add("TAGS_PHYSICALTYPEDISPLAYNAME", (short)6);
                dicOrderIndex.Add("TAGS_SOURCEUNITS", (short)7);
                dicOrderIndex.Add("TAGS_DISPLAYUNITS", (short)8);
                dicOrderIndex.Add("TAGS_FORMULA", (short)9);
                dicOrderIndex.Add("TAGS_OUTPUTTOIMD", (short)10);
                dicOrderIndex.Add("TAGS_VALUEDATATYPE", (short)11);
                dicOrderIndex.Add("TAGS_WEIGHTGOOD", (short)12);
                dicOrderIndex.Add("TAGS_WEIGHTBAD", (short)13);
                // The limit keys come in value and flag pairs: LOWLIMIT 14 with LOWLIMITCLAMPFLAG
                // 15, and UPPERLIMIT 16 with UPPERLIMITCLAMPFLAG 17. The OPT limits follow at 18
                // and 19.
                dicOrderIndex.Add("TAGS_LOWLIMIT", (short)14);
                dicOrderIndex.Add("TAGS_LOWLIMITCLAMPFLAG", (short)15);
                dicOrderIndex.Add("TAGS_UPPERLIMIT", (short)16);
                dicOrderIndex.Add("TAGS_UPPERLIMITCLAMPFLAG", (short)17);
                dicOrderIndex.Add("TAGS_OPTLOWLIMIT", (short)18);
                dicOrderIndex.Add("TAGS_OPTUPPERLIMIT", (short)19);
                // The four CIMIO keys occupy 20 through 23 in the order DEVICE, SOURCE, UNIT,
                // FORMAT.
                dicOrderIndex.Add("TAGS_CIMIODEVICE", (short)20);
                dicOrderIndex.Add("TAGS_CIMIOSOURCE", (short)21);
                dicOrderIndex.Add("TAGS_CIMIOUNIT", (short)22);
                dicOrderIndex.Add("TAGS_CIMIOFORMAT", (short)23);
                dicOrderIndex.Add("TAGS_VALIDATED", (short)24);
                dicOrderIndex.Add("TAGS_ADSAVALIDATED", (short)25);
                dicOrderIndex.Add("TAGS_VALIDATIONOPTION", (short)26);
                dicOrderIndex.Add("TAGS_USERATTRIBUTE", (short)27);
                dicOrderIndex.Add("TAGS_SSOUTPUTTAG", (short)28);
                dicOrderIndex.Add("TAGS_SECTION", (short)29);
                dicOrderIndex.Add("TAGS_AVERAGETAG", (short)30);
                dicOrderIndex.Add("TAGS_SSTIMESPAN", (short)31);
                dicOrderIndex.Add("TAGS_MANUALINPUTVALUE", (short)32);
                dicOrderIndex.Add("TAGS_MANUALINPUTVALUESTRING", (short)33);
                dicOrderIndex.Add("TAGS_AVERAGEPERIOD", (short)34);
                dicOrderIndex.Add("TAGS_SSTYPE", (short)35);
                dicOrderIndex.Add("TAGS_SSMETHOD", (short)36);
                dicOrderIndex.Add("TAGS_LIGHTFILTER", (short)37);
                dicOrderIndex.Add("TAGS_HEAVYFILTER", (short)38);
                dicOrderIndex.Add("TAGS_BADFLAGFROZENVALUES", (short)39);
                dicOrderIndex.Add("TAGS_IFNOTGOOD", (short)40);
                dicOrderIndex.Add("TAGS_OVERRIDETAG", (short)41);
                dicOrderIndex.Add("TAGS_OVERRIDEVALUE", (short)42);
                dicOrderIndex.Add("TAGS_OVERRIDEVALUESTRING", (short)43);
                dicOrderIndex.Add("TAGS_INITTAG", (short)44);
                dicOrderIndex.Add("TAGS_PARAMETERNAME", (short)45);
                dicOrderIndex.Add("TAGS_PARAMUNITS", (short)46);
                dicOrderIndex.Add("TAGS_USEBASICTABLEUNITS", (short)47);
                dicOrderIndex.Add("TAGS_PARAMDEFAULTVALUE", (short)48);
                // The case input and output keys run 49 through 53: two INPUTBEFORE keys, then
                // OUTPUTAFTERCASE1, OUTPUTAFTERCASE2 and OUTPUTAFTERFULLCASE.
                dicOrderIndex.Add("TAGS_INPUTBEFORECASE1", (short)49);
                dicOrderIndex.Add("TAGS_INPUTBEFORECASE2", (short)50);
                dicOrderIndex.Add("TAGS_OUTPUTAFTERCASE1", (short)51);
                dicOrderIndex.Add("TAGS_OUTPUTAFTERCASE2", (short)52);
                dicOrderIndex.Add("TAGS_OUTPUTAFTERFULLCASE", (short)53);
                dicOrderIndex.Add("TAGS_PARAMDATATYPE", (short)54);
                dicOrderIndex.Add("TAGS_ONBADINPUT", (short)55);
                dicOrderIndex.Add("TAGS_ONNOLASTGOODVALUE", (short)56);
                dicOrderIndex.Add("TAGS_TESTVALUE", (short)57);
                dicOrderIndex.Add("TAGS_TESTVALUESTRING", (short)58);
                dicOrderIndex.Add("TAGS_TESTVALUESTATUS", (short)59);
                dicOrderIndex.Add("TAGS_SCALE", (short)60);
                dicOrderIndex.Add("TAGS_UPPERPLOTSCALE", (short)61);
                dicOrderIndex.Add("TAGS_LOWERPLOTSCALE", (short)62);
                dicOrderIndex.Add("TAGS_DATASOURCE", (short)63);
                dicOrderIndex.Add("TAGS_USEDSFORONLINE", (short)64);
                dicOrderIndex.Add("TAGS_MEASDELAY", (short)65);
                dicOrderIndex.Add("TAGS_PARAMDEFAULTCHARVALUE", (short)66);
                dicOrderIndex.Add("TAGS_TAGFLAGS", (short)67);
                dicOrderIndex.Add("TAGS_DCSREADIGNORE", (short)68);
                dicOrderIndex.Add("TAGS_TRENDON", (short)69);
                dicOrderIndex.Add("TAGS_TOLERANCE", (short)70);
                dicOrderIndex.Add("TAGS_TRENDTOLERANCE", (short)71);
                dicOrderIndex.Add("TAGS_INCLUDEFORDCRUN", (short)72);
                // DUMMY3 at 73 comes before DUMMY2 at 75, with FORMULA2 at 74 between them. The
                // positions follow the literals as written, not the digits in the names.
                dicOrderIndex.Add("TAGS_DUMMY3", (short)73);
                dicOrderIndex.Add("TAGS_FORMULA2", (short)74);
                dicOrderIndex.Add("TAGS_DUMMY2", (short)75);
                dicOrderIndex.Add("TAGS_MISCELLANEOUS", (short)76);
                // TAGS_TID is not the last TAGS key: it sits at 77, and eight more keys, VALUE
                // through CHARVAL, take 78 through 85 after it.
                dicOrderIndex.Add("TAGS_TID", (short)77);
                dicOrderIndex.Add("TAGS_VALUE", (short)78);
                dicOrderIndex.Add("TAGS_QUALITY", (short)79);
                dicOrderIndex.Add("TAGS_AVGVAL", (short)80);
                dicOrderIndex.Add("TAGS_AVGQUAL", (short)81);
                dicOrderIndex.Add("TAGS_SSDEV", (short)82);
                dicOrderIndex.Add("TAGS_SSINDICATOR", (short)83);
                dicOrderIndex.Add("TAGS_SSQUAL", (short)84);
                // CHARVAL at 85 is the highest TAGS position, so "TAGS_CHARVAL" returns 85 and the
                // group holds 86 entries.
                dicOrderIndex.Add("TAGS_CHARVAL", (short)85);

                // BADDATASLICES has seven keys, 0 through 6.
                dicOrderIndex.Add("BADDATASLICES_NAME", (short)0);
                dicOrderIndex.Add("BADDATASLICES_DESCRIPTION", (short)1);
                dicOrderIndex.Add("BADDATASLICES_STARTTIME", (short)2);
                dicOrderIndex.Add("BADDATASLICES_ENDTIME", (short)3);
                dicOrderIndex.Add("BADDATASLICES_DATAOPTION", (short)4);
                dicOrderIndex.Add("BADDATASLICES_MISCELLANEOUS", (short)5);
                dicOrderIndex.Add("BADDATASLICES_AUTOID", (short)6);

                // BADDATASLICETAGS has five keys, 0 through 4. SLICEID at 2 has its own position
                // here, separate from BADDATASLICES_AUTOID at 6.
                dicOrderIndex.Add("BADDATASLICETAGS_TID", (short)0);
                dicOrderIndex.Add("BADDATASLICETAGS_ACTIVE", (short)1);
                dicOrderIndex.Add("BADDATASLICETAGS_SLICEID", (short)2);
                dicOrderIndex.Add("BADDATASLICETAGS_MISCELLANEOUS", (short)3);
                dicOrderIndex.Add("BADDATASLICETAGS_AUTOID", (short)4);

                // PATTERNS has six keys, 0 through 5.
                dicOrderIndex.Add("PATTERNS_NAME", (short)0);
                dicOrderIndex.Add("PATTERNS_DESCRIPTION", (short)1);
                dicOrderIndex.Add("PATTERNS_STARTTIME", (short)2);
                dicOrderIndex.Add("PATTERNS_ENDTIME", (short)3);
                dicOrderIndex.Add("PATTERNS_MISCELLANEOUS", (short)4);
                dicOrderIndex.Add("PATTERNS_AUTOID", (short)5);

                // PATTERNTAGS has eighteen keys, 0 through 17. The four MIN similarity keys take 7
                // to 10 and MINOVERALL 11, then the four WEIGHT keys take 12 to 15.
                dicOrderIndex.Add("PATTERNTAGS_NAME", (short)0);
                dicOrderIndex.Add("PATTERNTAGS_TID", (short)1);
                dicOrderIndex.Add("PATTERNTAGS_PATTERNID", (short)2);
                dicOrderIndex.Add("PATTERNTAGS_LINEARIZATIONTOLERANCE", (short)3);
                dicOrderIndex.Add("PATTERNTAGS_SINGLEPOINTTOLERANCE", (short)4);
                dicOrderIndex.Add("PATTERNTAGS_PATTERNPADDINGFLEXIBILITY", (short)5);
                dicOrderIndex.Add("PATTERNTAGS_MAXIMUMTIMERANGE", (short)6);
                dicOrderIndex.Add("PATTERNTAGS_MINHORIZONTALSCALESIMILARITY", (short)7);
                dicOrderIndex.Add("PATTERNTAGS_MINVERTICALSCALESIMILARITY", (short)8);
                dicOrderIndex.Add("PATTERNTAGS_MINQUALITATIVESIMILARITY", (short)9);
                dicOrderIndex.Add("PATTERNTAGS_MINQUANTITATIVESIMILARITY", (short)10);
                dicOrderIndex.Add("PATTERNTAGS_MINOVERALL", (short)11);
                dicOrderIndex.Add("PATTERNTAGS_WEIGHTHORIZONTALSCALE", (short)12);
                dicOrderIndex.Add("PATTERNTAGS_WEIGHTVERTICALSCALE", (short)13);
                dicOrderIndex.Add("PATTERNTAGS_WEIGHTSHAPEQUALITATIVE", (short)14);
                dicOrderIndex.Add("PATTERNTAGS_WEIGHTSHAPEQUANTITATIVE", (short)15);
                dicOrderIndex.Add("PATTERNTAGS_MISCELLANEOUS", (short)16);
                dicOrderIndex.Add("PATTERNTAGS_AUTOID", (short)17);

                // PATTERNMATCHS has thirteen keys, 0 through 12. Its five similarity keys, 6
                // through 10, follow the same horizontal, vertical, qualitative, quantitative
                // order as the MIN keys in PATTERNTAGS, but at different positions.
                dicOrderIndex.Add("PATTERNMATCHS_NAME", (short)0);
                dicOrderIndex.Add("PATTERNMATCHS_ACTIVE", (short)1);
                dicOrderIndex.Add("PATTERNMATCHS_TID", (short)2);
                dicOrderIndex.Add("PATTERNMATCHS_PATTERNID", (short)3);
                dicOrderIndex.Add("PATTERNMATCHS_STARTTIME", (short)4);
                dicOrderIndex.Add("PATTERNMATCHS_ENDTIME", (short)5);
                dicOrderIndex.Add("PATTERNMATCHS_HORIZONTALSCALESIMILARITY", (short)6);
                dicOrderIndex.Add("PATTERNMATCHS_VERTICALSCALESIMILARITY", (short)7);
                dicOrderIndex.Add("PATTERNMATCHS_QUALITATIVESHAPESIMILARITY", (short)8);
                dicOrderIndex.Add("PATTERNMATCHS_QUANTITATIVESHAPESIMILARITY", (short)9);
                dicOrderIndex.Add("PATTERNMATCHS_OVERALLSIMILARITY", (short)10);
                dicOrderIndex.Add("PATTERNMATCHS_MISCELLANEOUS", (short)11);
                dicOrderIndex.Add("PATTERNMATCHS_AUTOID", (short)12);

                // SIGTIDS has five keys, 0 through 4, and has no AUTOID entry; STATID at 4 is its
                // last key.
                dicOrderIndex.Add("SIGTIDS_SIGNAME", (short)0);
                dicOrderIndex.Add("SIGTIDS_DESCRIPTION", (short)1);
                dicOrderIndex.Add("SIGTIDS_TID", (short)2);
                dicOrderIndex.Add("SIGTIDS_ISOUTPUT", (short)3);
                dicOrderIndex.Add("SIGTIDS_STATID", (short)4);

                // SIGTIDMIDS repeats the SIGTIDS suffixes but inserts MID at 1, so each shared
                // suffix moves up by one: "SIGTIDS_TID" returns 2 while "SIGTIDMIDS_TID" returns
                // 3. AUTOID then closes the group at 6.
                dicOrderIndex.Add("SIGTIDMIDS_SIGNAME", (short)0);
                dicOrderIndex.Add("SIGTIDMIDS_MID", (short)1);
                dicOrderIndex.Add("SIGTIDMIDS_DESCRIPTION", (short)2);
                dicOrderIndex.Add("SIGTIDMIDS_TID", (short)3);
                dicOrderIndex.Add("SIGTIDMIDS_ISOUTPUT", (short)4);
                dicOrderIndex.Add("SIGTIDMIDS_STATID", (short)5);
                dicOrderIndex.Add("SIGTIDMIDS_AUTOID", (short)6);

                // VARIABLES has eighty-four keys, 0 through 83, ending with VARID at 83.
                dicOrderIndex.Add("VARIABLES_NAME", (short)0);
                dicOrderIndex.Add("VARIABLES_MID", (short)1);
                dicOrderIndex.Add("VARIABLES_DESCRIPTION", (short)2);
                dicOrderIndex.Add("VARIABLES_SOURCETAG", (short)3);
                dicOrderIndex.Add("VARIABLES_SOURCETAGTYPE", (short)4);
                dicOrderIndex.Add("VARIABLES_TARGETTAG", (short)5);
                dicOrderIndex.Add("VARIABLES_LOOKAHEADRESULT", (short)6);
                dicOrderIndex.Add("VARIABLES_BADDATAFLAG", (short)7);
                dicOrderIndex.Add("VARIABLES_CRITICAL", (short)8);
                dicOrderIndex.Add("VARIABLES_TESTFROZENVALUES", (short)9);
                dicOrderIndex.Add("VARIABLES_DEFAULTVALUE", (short)10);
                dicOrderIndex.Add("VARIABLES_DEFAULTCHARVAL", (short)11);
                dicOrderIndex.Add("VARIABLES_VARUNITSTYPE", (short)12);
                dicOrderIndex.Add("VARIABLES_PHYSICALTYPEDISPLAYNAME", (short)13);
                dicOrderIndex.Add("VARIABLES_VARIABLEUNITS", (short)14);
                dicOrderIndex.Add("VARIABLES_UNITSINMODEL", (short)15);
                dicOrderIndex.Add("VARIABLES_UNITSTYPEINMODEL", (short)16);
                dicOrderIndex.Add("VARIABLES_OBJECTTYPE", (short)17);
                dicOrderIndex.Add("VARIABLES_SPECTYPE", (short)18);
                dicOrderIndex.Add("VARIABLES_PARAMETERPAIR", (short)19);
                dicOrderIndex.Add("VARIABLES_PAIREDTO", (short)20);
                dicOrderIndex.Add("VARIABLES_SECMEAS", (short)21);
                dicOrderIndex.Add("VARIABLES_ALTERNATETO", (short)22);
                dicOrderIndex.Add("VARIABLES_OVERRIDEVALUE", (short)23);
                dicOrderIndex.Add("VARIABLES_OVERRIDEFLAG", (short)24);
                dicOrderIndex.Add("VARIABLES_PARAMVALUE", (short)25);
                dicOrderIndex.Add("VARIABLES_PARAMFLAG", (short)26);
                // The eight BOUNDS keys hold four tags at 27 to 30 and then four flags at 31 to
                // 34, in the same UPPER1, UPPER2, LOWER1, LOWER2 order. So the flag for any bound
                // sits exactly four places after its tag, for example BOUNDSLOWER1TAG 29 and
                // BOUNDSLOWER1FLAG 33.
                dicOrderIndex.Add("VARIABLES_BOUNDSUPPER1TAG", (short)27);
                dicOrderIndex.Add("VARIABLES_BOUNDSUPPER2TAG", (short)28);
                dicOrderIndex.Add("VARIABLES_BOUNDSLOWER1TAG", (short)29);
                dicOrderIndex.Add("VARIABLES_BOUNDSLOWER2TAG", (short)30);
                dicOrderIndex.Add("VARIABLES_BOUNDSUPPER1FLAG", (short)31);
                dicOrderIndex.Add("VARIABLES_BOUNDSUPPER2FLAG", (short)32);
                dicOrderIndex.Add("VARIABLES_BOUNDSLOWER1FLAG", (short)33);
                dicOrderIndex.Add("VARIABLES_BOUNDSLOWER2FLAG", (short)34);
                dicOrderIndex.Add("VARIABLES_OPTCASEVALIDITYUPPERLIMIT", (short)35);
                dicOrderIndex.Add("VARIABLES_OPTCASEVALIDITYLOWERLIMIT", (short)36);
                dicOrderIndex.Add("VARIABLES_STEP", (short)37);
                dicOrderIndex.Add("VARIABLES_STEPCASE", (short)38);
                dicOrderIndex.Add("VARIABLES_STARTPOSITION", (short)39);
                // OPTDV and the three CTRLDV keys take 40 to 43, and their FLAG keys take 44 to 47
                // in the same order, so each flag is four positions after its value key.
                dicOrderIndex.Add("VARIABLES_OPTDV", (short)40);
                dicOrderIndex.Add("VARIABLES_CTRLDV1", (short)41);
                dicOrderIndex.Add("VARIABLES_CTRLDV2", (short)42);
                dicOrderIndex.Add("VARIABLES_CTRLDV3", (short)43);
                dicOrderIndex.Add("VARIABLES_OPTDVFLAG", (short)44);
                dicOrderIndex.Add("VARIABLES_CTRLDV1FLAG", (short)45);
                dicOrderIndex.Add("VARIABLES_CTRLDV2FLAG", (short)46);
                dicOrderIndex.Add("VARIABLES_CTRLDV3FLAG", (short)47);
                dicOrderIndex.Add("VARIABLES_ACTIONFOROFFOPTONCTRL", (short)48);
                dicOrderIndex.Add("VARIABLES_ACTIONFOROFFOPTOFFCTRL", (short)49);
                dicOrderIndex.Add("VARIABLES_CONTROLLEDPAIR", (short)50);
                dicOrderIndex.Add("VARIABLES_MANIPULATEDPAIR", (short)51);
                dicOrderIndex.Add("VARIABLES_RTORESULTSVALUE", (short)52);
                dicOrderIndex.Add("VARIABLES_RTORESULTSMOVE", (short)53);
                dicOrderIndex.Add("VARIABLES_IMPLEMENTATIONPERIOD", (short)54);
                dicOrderIndex.Add("VARIABLES_IMPLEMENTATIONDELAY", (short)55);
                dicOrderIndex.Add("VARIABLES_DMCHIGH", (short)56);
                dicOrderIndex.Add("VARIABLES_DMCLOW", (short)57);
                dicOrderIndex.Add("VARIABLES_SETPOINT", (short)58);
                dicOrderIndex.Add("VARIABLES_DMCHIGHACTIVE", (short)59);
                dicOrderIndex.Add("VARIABLES_DMCLOWACTIVE", (short)60);
                dicOrderIndex.Add("VARIABLES_SETPOINTCHANGEOPTION", (short)61);
                dicOrderIndex.Add("VARIABLES_IMPLEMENTTARGET", (short)62);
                dicOrderIndex.Add("VARIABLES_IMPLEMENTMOVE", (short)63);
                dicOrderIndex.Add("VARIABLES_IMPLEMENTFLAG", (short)64);
                dicOrderIndex.Add("VARIABLES_OBEYSTEPBOUNDONIMPL", (short)65);
                dicOrderIndex.Add("VARIABLES_DMCCRITICAL", (short)66);
                // The controller time keys take 67 through 70: two CTRLLASTRUNTIME entries
                // followed by two CTRLLASTUPDATETIME entries.
                dicOrderIndex.Add("VARIABLES_CTRLLASTRUNTIME1", (short)67);
                dicOrderIndex.Add("VARIABLES_CTRLLASTRUNTIME2", (short)68);
                dicOrderIndex.Add("VARIABLES_CTRLLASTUPDATETIME1", (short)69);
                dicOrderIndex.Add("VARIABLES_CTRLLASTUPDATETIME2", (short)70);
                dicOrderIndex.Add("VARIABLES_DMCPUPDATEFLAG", (short)71);
                dicOrderIndex.Add("VARIABLES_ACTIVECONSTRAINT", (short)72);
                dicOrderIndex.Add("VARIABLES_SHADOWPRICE", (short)73);
                dicOrderIndex.Add("VARIABLES_MEASPROCFLAG", (short)74);
                dicOrderIndex.Add("VARIABLES_FULLCASEOUTTAG", (short)75);
                dicOrderIndex.Add("VARIABLES_ALTSOURCETAG", (short)76);
                dicOrderIndex.Add("VARIABLES_VARIABLETYPE", (short)77);
                dicOrderIndex.Add("VARIABLES_XID", (short)78);
                dicOrderIndex.Add("VARIABLES_WEIGHTTAG", (short)79);
                dicOrderIndex.Add("VARIABLES_MISCELLANEOUS", (short)80);
                // IDUMMY at 81 and SDUMMY at 82 sit between MISCELLANEOUS at 80 and the closing
                // VARID at 83.
                dicOrderIndex.Add("VARIABLES_IDUMMY", (short)81);
                dicOrderIndex.Add("VARIABLES_SDUMMY", (short)82);
                dicOrderIndex.Add("VARIABLES_VARID", (short)83);

                // TRAININGOBJTAGS has fourteen keys, 0 through 13. Its four CUSTOMVAR keys take 6
                // to 9, and ISCUSTOMVAR follows at 10.
                dicOrderIndex.Add("TRAININGOBJTAGS_NAME", (short)0);
                dicOrderIndex.Add("TRAININGOBJTAGS_DESCRIPTION", (short)1);
                dicOrderIndex.Add("TRAININGOBJTAGS_TID", (short)2);
                dicOrderIndex.Add("TRAININGOBJTAGS_INCLUDE", (short)3);
                dicOrderIndex.Add("TRAININGOBJTAGS_VID", (short)4);
                dicOrderIndex.Add("TRAININGOBJTAGS_ISINDEPENDENT", (short)5);
                dicOrderIndex.Add("TRAININGOBJTAGS_CUSTOMVARNAME", (short)6);
                dicOrderIndex.Add("TRAININGOBJTAGS_CUSTOMVARUNITTYPE", (short)7);
                dicOrderIndex.Add("TRAININGOBJTAGS_CUSTOMVARPHYSICALTYPEDISPLAYNAME", (short)8);
                dicOrderIndex.Add("TRAININGOBJTAGS_CUSTOMVARUNITS", (short)9);
                dicOrderIndex.Add("TRAININGOBJTAGS_ISCUSTOMVAR", (short)10);
                dicOrderIndex.Add("TRAININGOBJTAGS_TRAININGOBJID", (short)11);
                dicOrderIndex.Add("TRAININGOBJTAGS_MISCELLANEOUS", (short)12);
                dicOrderIndex.Add("TRAININGOBJTAGS_AUTOID", (short)13);

                // TRAINEDVARS has twelve keys, 0 through 11. Its VID at 1 and TRAININGOBJID at 9
                // differ from the TRAININGOBJTAGS positions for the same suffixes, 4 and 11.
                dicOrderIndex.Add("TRAINEDVARS_NAME", (short)0);
                dicOrderIndex.Add("TRAINEDVARS_VID", (short)1);
                dicOrderIndex.Add("TRAINEDVARS_LOWERLIMIT", (short)2);
                dicOrderIndex.Add("TRAINEDVARS_UPPERLIMIT", (short)3);
                dicOrderIndex.Add("TRAINEDVARS_INITIALGUESS", (short)4);
                dicOrderIndex.Add("TRAINEDVARS_SCALE", (short)5);
                dicOrderIndex.Add("TRAINEDVARS_TRAINEDVALUE", (short)6);
                dicOrderIndex.Add("TRAINEDVARS_OUTPUTLAYERACTIVATIONFUNCTION", (short)7);
                dicOrderIndex.Add("TRAINEDVARS_OUTPUTLAYERACTIVATIONPARAMETER", (short)8);
                dicOrderIndex.Add("TRAINEDVARS_TRAININGOBJID", (short)9);
                dicOrderIndex.Add("TRAINEDVARS_MISCELLANEOUS", (short)10);
                dicOrderIndex.Add("TRAINEDVARS_AUTOID", (short)11);

                // TRAININGRESULTS has eight keys, 0 through 7.
                dicOrderIndex.Add("TRAININGRESULTS_NAME", (short)0);
                dicOrderIndex.Add("TRAININGRESULTS_DESCRIPTION", (short)1);
                dicOrderIndex.Add("TRAININGRESULTS_OVERALLSTATUS", (short)2);
                dicOrderIndex.Add("TRAININGRESULTS_CONVERGENCE", (short)3);
                dicOrderIndex.Add("TRAININGRESULTS_STATUSTEXT", (short)4);
                dicOrderIndex.Add("TRAININGRESULTS_TRAININGOBJID", (short)5);
                dicOrderIndex.Add("TRAININGRESULTS_MISCELLANEOUS", (short)6);
                dicOrderIndex.Add("TRAININGRESULTS_AUTOID", (short)7);

                // NNLAYERS has seven keys, 0 through 6, and starts with ID at 0 rather than NAME.
                dicOrderIndex.Add("NNLAYERS_ID", (short)0);
                dicOrderIndex.Add("NNLAYERS_NUMBEROFNEURONS", (short)1);
                dicOrderIndex.Add("NNLAYERS_ACTIVATIONFUNCTION", (short)2);
                dicOrderIndex.Add("NNLAYERS_ACTIVATIONPARAMETER", (short)3);
                dicOrderIndex.Add("NNLAYERS_TRAININGOBJID", (short)4);
                dicOrderIndex.Add("NNLAYERS_MISCELLANEOUS", (short)5);
                dicOrderIndex.Add("NNLAYERS_AUTOID", (short)6);

                // UNITS and ALLUNITS are added in alternating order, and each pair shares one
                // position, so "UNITS_FACTOR" and "ALLUNITS_FACTOR" both return 3. Interleaving
                // does not affect the values, because each position is written as a literal.
                dicOrderIndex.Add("UNITS_UID", (short)0);
                dicOrderIndex.Add("ALLUNITS_UID", (short)0);
                dicOrderIndex.Add("UNITS_NAME", (short)1);
                dicOrderIndex.Add("ALLUNITS_NAME", (short)1);
                dicOrderIndex.Add("UNITS_TYPEID", (short)2);
                dicOrderIndex.Add("ALLUNITS_TYPEID", (short)2);
                dicOrderIndex.Add("UNITS_FACTOR", (short)3);
                dicOrderIndex.Add("ALLUNITS_FACTOR", (short)3);
                dicOrderIndex.Add("UNITS_OFFSET", (short)4);
                dicOrderIndex.Add("ALLUNITS_OFFSET", (short)4);
                dicOrderIndex.Add("UNITS_ISBASEUNITS", (short)5);
                dicOrderIndex.Add("ALLUNITS_ISBASEUNITS", (short)5);
                dicOrderIndex.Add("UNITS_REMOVABLE", (short)6);
                dicOrderIndex.Add("ALLUNITS_REMOVABLE", (short)6);
                dicOrderIndex.Add("UNITS_USEDINAPLUS", (short)7);
                dicOrderIndex.Add("ALLUNITS_USEDINAPLUS", (short)7);
                dicOrderIndex.Add("UNITS_NAMEINHYSYS", (short)8);
                dicOrderIndex.Add("ALLUNITS_NAMEINHYSYS", (short)8);
                dicOrderIndex.Add("UNITS_NAMEINACM", (short)9);
                dicOrderIndex.Add("ALLUNITS_NAMEINACM", (short)9);
                dicOrderIndex.Add("UNITS_NAMEINEDR", (short)10);
                dicOrderIndex.Add("ALLUNITS_NAMEINEDR", (short)10);
                // ALLUNITS has one extra key, UNITSTYPE at 11, with no UNITS counterpart. This
                // gives ALLUNITS twelve keys, 0 through 11, against eleven for UNITS, 0 through
                // 10.
                dicOrderIndex.Add("ALLUNITS_UNITSTYPE", (short)11);

                // FORMS has nine keys, 0 through 8. The window keys LEFT, TOP, WIDTH, HEIGHT and
                // WINDOWSTATE take 3 through 7, and FID closes the group at 8.
                dicOrderIndex.Add("FORMS_FORMNAME", (short)0);
                dicOrderIndex.Add("FORMS_DESCRIPTION", (short)1);
                dicOrderIndex.Add("FORMS_BACKCOLOR", (short)2);
                dicOrderIndex.Add("FORMS_LEFT", (short)3);
                dicOrderIndex.Add("FORMS_TOP", (short)4);
                dicOrderIndex.Add("FORMS_WIDTH", (short)5);
                dicOrderIndex.Add("FORMS_HEIGHT", (short)6);
                dicOrderIndex.Add("FORMS_WINDOWSTATE", (short)7);
                dicOrderIndex.Add("FORMS_FID", (short)8);

                // CLEANUPSPECS has six keys, 0 through 5, ending with ID at 5.
                dicOrderIndex.Add("CLEANUPSPECS_FOLDER", (short)0);
                dicOrderIndex.Add("CLEANUPSPECS_FILES", (short)1);
                dicOrderIndex.Add("CLEANUPSPECS_AGE", (short)2);
                dicOrderIndex.Add("CLEANUPSPECS_AGEUNITS", (short)3);
                dicOrderIndex.Add("CLEANUPSPECS_DELETEEMPTYFOLDER", (short)4);
                dicOrderIndex.Add("CLEANUPSPECS_ID", (short)5);

                // RESULTSPLOTS has fourteen keys, 0 through 13. The start and end filters each
                // take three keys, FILTERON, DATE and TIME: 6 to 8 for the start and 9 to 11 for
                // the end.
                dicOrderIndex.Add("RESULTSPLOTS_NAME", (short)0);
                dicOrderIndex.Add("RESULTSPLOTS_INCLUDEDRESULTSSETS", (short)1);
                dicOrderIndex.Add("RESULTSPLOTS_EXCLUDEDRESULTSSETS", (short)2);
                dicOrderIndex.Add("RESULTSPLOTS_TIMEASXAXIS", (short)3);
                dicOrderIndex.Add("RESULTSPLOTS_XVARIABLE", (short)4);
                dicOrderIndex.Add("RESULTSPLOTS_YVARIABLES", (short)5);
                dicOrderIndex.Add("RESULTSPLOTS_STARTTIMEFILTERON", (short)6);
                dicOrderIndex.Add("RESULTSPLOTS_STARTTIMEDATE", (short)7);
                dicOrderIndex.Add("RESULTSPLOTS_STARTTIMETIME", (short)8);
                dicOrderIndex.Add("RESULTSPLOTS_ENDTIMEFILTERON", (short)9);
                dicOrderIndex.Add("RESULTSPLOTS_ENDTIMEDATE", (short)10);
                dicOrderIndex.Add("RESULTSPLOTS_ENDTIMETIME", (short)11);
                dicOrderIndex.Add("RESULTSPLOTS_YACTIVEFLAGS", (short)12);
                // ID at 13 is the last key added. Reaching it without an exception means the try
                // block finished, and errMsg is still empty when it reaches the final test.
                dicOrderIndex.Add("RESULTSPLOTS_ID", (short)13);
            }
            catch (Exception ex)
            {
                // The message and the stack trace are joined with a carriage return and line feed,
                // so the text shows the error on its first line and the call stack below it.
                errMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            // This runs only on failure and appends a Routine= line built by reflection from the
            // current method: the reflected type's Name, a dot, then the method's ToString form.
            // For this method that gives AOLSystemHelper followed by the method signature text.
            if (errMsg.Length > 0)
                errMsg += "\r\n" + @"Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            // Returns the empty string after a full fill or an early return, and otherwise the
            // combined message, stack trace and routine text.
            return errMsg;
        }
        #endregion
    }
}
