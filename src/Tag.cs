/*
 * Holds one tag's record as a set of column-bound field values plus display and runtime state, and
 * caches two sets of conditional display rules read from data tables. Tag exposes its members by
 * name through GetProp and SetProp. These map a caller's name to a member name with
 * AOLSystemHelper.GetFieldName and then read or write that member by reflection. The two group
 * classes each load a DataTable once into a dictionary of rule objects keyed by the CondID text,
 * stay loaded until ClearCache, and hand out the CondIDs in numeric order. The methods that return
 * a string report failure as an error message ending with the routine name, and an empty string
 * means success; ClearDictionary and TagType2 throw instead.
 */
namespace WelraRel
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Reflection;
    using AOLLocalization;

    /// <summary>
    /// A tag record: the AOLFieldValue fields each carry one column of the TAGS table, the plain
    /// fields hold display and runtime data, and callers can reach both by name through GetProp and
    /// SetProp.
    /// </summary>
    public class Tag : IDisposable, IProjectDataRecord
    {
        //Fields available to client
        public string Caption;                 //Not in template table
        public int DisplayUnits;               //Not in template table
        /// <summary>
        /// Each AOLFieldValue is built with the table and column it belongs to. SetProp writes into
        /// these instances instead of replacing them, so that binding stays fixed for the object's
        /// life.
        /// </summary>
        public AOLFieldValue TagName = new AOLFieldValue("TAGS", "TAGNAME");
        public AOLFieldValue Description = new AOLFieldValue("TAGS", "DESCRIPTION");
        public AOLFieldValue DcsImsUnits = new AOLFieldValue("TAGS", "DCSIMSUNITS");
        /// <summary>
        /// Starts as a short 4; if GetShortValue reads this back as 4, TagType2 gives 2 to the
        /// power 3 = 8 until the type is changed.
        /// </summary>
        public AOLFieldValue TagType = new AOLFieldValue("TAGS", "TAGTYPE")
        {
            TheValue = (short)4
        };
        /// <summary>
        /// The member carries a _Renamed suffix, and GetProp and SetProp add that suffix whenever
        /// the caller asks for UNITTYPE, so renaming this field means changing those two methods as
        /// well.
        /// </summary>
        public AOLFieldValue UnitType_Renamed = new AOLFieldValue("TAGS", "UNITTYPE")
        {
            TheValue = 44
        };
        /// <summary>
        /// Starts at 554, the same number the constructor gives DisplayUnits.
        /// </summary>
        public AOLFieldValue SourceUnits = new AOLFieldValue("TAGS", "SOURCEUNITS")
        {
            TheValue = 554
        };
        public AOLFieldValue Formula = new AOLFieldValue("TAGS", "FORMULA");
        public AOLFieldValue OutPutToIMD = new AOLFieldValue("TAGS", "OUTPUTTOIMD")
        {
            TheValue = "No"
        };
        public AOLFieldValue ValueDataType = new AOLFieldValue("TAGS", "VALUEDATATYPE");
        public AOLFieldValue WeightGood = new AOLFieldValue("TAGS", "WEIGHTGOOD");
        public AOLFieldValue WeightBad = new AOLFieldValue("TAGS", "WEIGHTBAD");
        public AOLFieldValue LowLimit = new AOLFieldValue("TAGS", "LOWLIMIT");
        public AOLFieldValue LowLimitClampFlag = new AOLFieldValue("TAGS", "LOWLIMITCLAMPFLAG");
        public AOLFieldValue UpperLimit = new AOLFieldValue("TAGS", "UPPERLIMIT");
        public AOLFieldValue UpperLimitClampFlag = new AOLFieldValue("TAGS", "UPPERLIMITCLAMPFLAG");
        public AOLFieldValue OptLowLimit = new AOLFieldValue("TAGS", "OPTLOWLIMIT");
        public AOLFieldValue OptUpperLimit = new AOLFieldValue("TAGS", "OPTUPPERLIMIT");
        public AOLFieldValue CIMIODevice = new AOLFieldValue("TAGS", "CIMIODEVICE");
        public AOLFieldValue CIMIOSource = new AOLFieldValue("TAGS", "CIMIOSOURCE");
        public AOLFieldValue CIMIOUnit = new AOLFieldValue("TAGS", "CIMIOUNIT");
        public AOLFieldValue CIMIOFormat = new AOLFieldValue("TAGS", "CIMIOFORMAT");
        public AOLFieldValue Validated = new AOLFieldValue("TAGS", "VALIDATED");
        public AOLFieldValue ADSAValidated = new AOLFieldValue("TAGS", "ADSAVALIDATED");
        public AOLFieldValue ValidationOption = new AOLFieldValue("TAGS", "VALIDATIONOPTION");
        public AOLFieldValue UserAttribute = new AOLFieldValue("TAGS", "USERATTRIBUTE");
        public AOLFieldValue SSOutputTag = new AOLFieldValue("TAGS", "SSOUTPUTTAG");
        public AOLFieldValue Section = new AOLFieldValue("TAGS", "SECTION");
        public AOLFieldValue AverageTag = new AOLFieldValue("TAGS", "AVERAGETAG");
        public AOLFieldValue SSTimeSpan = new AOLFieldValue("TAGS", "SSTIMESPAN");
        public AOLFieldValue ManualInputValue = new AOLFieldValue("TAGS", "MANUALINPUTVALUE");
        public AOLFieldValue ManualInputValueString = new AOLFieldValue("TAGS", "MANUALINPUTVALUESTRING");
        public AOLFieldValue AveragePeriod = new AOLFieldValue("TAGS", "AVERAGEPERIOD");
        public AOLFieldValue SSType = new AOLFieldValue("TAGS", "SSTYPE");
        public AOLFieldValue SSMethod = new AOLFieldValue("TAGS", "SSMETHOD");
        public AOLFieldValue LightFilter = new AOLFieldValue("TAGS", "LIGHTFILTER");
        public AOLFieldValue HeavyFilter = new AOLFieldValue("TAGS", "HEAVYFILTER");
        public AOLFieldValue BadFlagFrozenValues = new AOLFieldValue("TAGS", "BADFLAGFROZENVALUES");
        public AOLFieldValue IfNotGood = new AOLFieldValue("TAGS", "IFNOTGOOD");
        public AOLFieldValue OverrideTag = new AOLFieldValue("TAGS", "OVERRIDETAG");
        public AOLFieldValue OverrideValue = new AOLFieldValue("TAGS", "OVERRIDEVALUE");
        public AOLFieldValue OverrideValueString = new AOLFieldValue("TAGS", "OVERRIDEVALUESTRING");
        public AOLFieldValue InitTag = new AOLFieldValue("TAGS", "INITTAG");
        public AOLFieldValue ParameterName = new AOLFieldValue("TAGS", "PARAMETERNAME");
        public AOLFieldValue ParamUnits = new AOLFieldValue("TAGS", "PARAMUNITS");
        public AOLFieldValue UseBasicTableUnits = new AOLFieldValue("TAGS", "USEBASICTABLEUNITS");
        public AOLFieldValue ParamDefaultValue = new AOLFieldValue("TAGS", "PARAMDEFAULTVALUE");
        public AOLFieldValue InputBeforeCase1 = new AOLFieldValue("TAGS", "INPUTBEFORECASE1");
        public AOLFieldValue InputBeforeCase2 = new AOLFieldValue("TAGS", "INPUTBEFORECASE2");
        public AOLFieldValue OutputAfterCase1 = new AOLFieldValue("TAGS", "OUTPUTAFTERCASE1");
        public AOLFieldValue OutputAfterCase2 = new AOLFieldValue("TAGS", "OUTPUTAFTERCASE2");
        public AOLFieldValue OutputAfterFullCase = new AOLFieldValue("TAGS", "OUTPUTAFTERFULLCASE");
        public AOLFieldValue ParamDataType = new AOLFieldValue("TAGS", "PARAMDATATYPE");
        public AOLFieldValue OnBadInput = new AOLFieldValue("TAGS", "ONBADINPUT");
        public AOLFieldValue OnNoLastGoodValue = new AOLFieldValue("TAGS", "ONNOLASTGOODVALUE");
        public AOLFieldValue TestValue = new AOLFieldValue("TAGS", "TESTVALUE");
        public AOLFieldValue TestValueString = new AOLFieldValue("TAGS", "TESTVALUESTRING");
        public AOLFieldValue TestValueStatus = new AOLFieldValue("TAGS", "TESTVALUESTATUS");
        public AOLFieldValue Scale = new AOLFieldValue("TAGS", "SCALE");
        public AOLFieldValue UpperPlotScale = new AOLFieldValue("TAGS", "UPPERPLOTSCALE");
        public AOLFieldValue LowerPlotScale = new AOLFieldValue("TAGS", "LOWERPLOTSCALE");
        public AOLFieldValue DataSource = new AOLFieldValue("TAGS", "DATASOURCE");
        public AOLFieldValue UseDSForOnline = new AOLFieldValue("TAGS", "USEDSFORONLINE");
        public AOLFieldValue MeasDelay = new AOLFieldValue("TAGS", "MEASDELAY");
        public AOLFieldValue ParamDefaultCharValue = new AOLFieldValue("TAGS", "PARAMDEFAULTCHARVALUE");
        public AOLFieldValue TagFlags = new AOLFieldValue("TAGS", "TAGFLAGS");
        public AOLFieldValue DCSReadIgnore = new AOLFieldValue("TAGS", "DCSREADIGNORE");
        public AOLFieldValue TrendOn = new AOLFieldValue("TAGS", "TRENDON");
        public AOLFieldValue Tolerance = new AOLFieldValue("TAGS", "TOLERANCE");
        public AOLFieldValue TrendTolerance = new AOLFieldValue("TAGS", "TRENDTOLERANCE");
        public AOLFieldValue IncludeForDCRun = new AOLFieldValue("TAGS", "INCLUDEFORDCRUN");
        public AOLFieldValue Miscellaneous = new AOLFieldValue("TAGS", "MISCELLANEOUS");

        //Runtime only fields.
        public string PhysicalTypeDisplayName;
        public string Dummy3;
        public string Formula2;
        public string Dummy2;
        public int TID;
        public bool Updated;
        public string UnitString;
        public string LowLimitClampFlagS;
        public string UpperLimitClampFlagS;
        public string TagTypeS;

        public double Value;
        public string CharVal;
        public short Quality;
        public bool IsSet;
        public string AvgVal;
        public string AvgQual;
        public string SSDev;
        public string SSIndicator;
        public string SSQual;

        /// <summary>
        /// GetProp reads this member under its own name without going through GetFieldName, the
        /// same way it treats names in AOLSystemHelper.TagRunTimeAttributeList.
        /// </summary>
        public bool HasRTInfoForDBrowser;

        /// <summary>
        /// Set by the first Dispose(bool) call so that later calls return at once.
        /// </summary>
        private bool m_Disposed;

        /// <summary>
        /// Runs the cleanup and suppresses the finalizer; an exception raised here is caught and
        /// not passed on to the caller.
        /// </summary>
        public void Dispose()
        {
            string sErrMsg = "";

            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                          "." + MethodBase.GetCurrentMethod();
            }
        }

        /// <summary>
        /// The tag holds no resources of its own, so the only work is setting m_Disposed, and that
        /// flag makes repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
            {
                return;
            }
            m_Disposed = true;
        }

        /// <summary>
        /// Finalizer path; it passes false, though Dispose(bool) does the same work either way in
        /// this class.
        /// </summary>
        ~Tag()
        {
            //Call Dispose to release resources
            Dispose(false);
        }

        /// <summary>
        /// Turns the TagType number into a single bit: type n maps to 2^(n-1), so type 1 gives 1,
        /// type 3 gives 4 and type 4 gives 8. Any exception, such as one from GetShortValue, is
        /// rethrown as a new Exception whose message ends with this routine's name.
        /// </summary>
        public short TagType2
        {
            get
            {
                string sErrMsg = "";
                short iRet = 0;

                try
                {
                    // Math.Pow works in double and the result is cast back to short; a TagType of
                    // 0 gives 0.5, which the cast truncates to 0.
                    iRet = (short)Math.Pow(2, TagType.GetShortValue() - 1);
                }
                catch (Exception ex)
                {
                    sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
                }
                if (sErrMsg.Length > 0)
                {
                    sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                              "." + MethodBase.GetCurrentMethod();
                    throw new Exception(sErrMsg);
                }
                return iRet;
            }
        }

        /// <summary>
        /// The table name passed to AOLSystemHelper.GetFieldName on every lookup, so caller names
        /// are resolved against the TAGS mapping.
        /// </summary>
        private static string m_TableNameU = "TAGS";

        /// <summary>
        /// Updated starts true and DisplayUnits starts at 554. The AOLFieldValue defaults come from
        /// the field initializers, which run before this body.
        /// </summary>
        public Tag()
        {
            //Init standard default field values
            Updated = true;
            DisplayUnits = 554;
        }

        /// <summary>
        /// Reads one member by name and returns it through xObj; the return value is an empty
        /// string on success or an error message. For an AOLFieldValue field, xObj is that live
        /// instance and not a copy of its value, so changes made through it reach this tag. xObj is
        /// assigned only as the last step, so it stays null whenever an error message is returned.
        /// </summary>
        public string GetProp(string sPropertyName, out object xObj)
        {
            string sErrMsg = "";

            string sTableName;

            string sMyFieldName;

            string sMyObjectName;

            FieldInfo xFieldInfo = null;

            PropertyInfo xPropInfo = null;
            xObj = null;

            try
            {
                bool bSpecialField = false;

                // Runtime-only names, such as HasRTInfoForDBrowser or any name in
                // TagRunTimeAttributeList, are looked up under the name exactly as given. All
                // other names go through GetFieldName first.
                if (sPropertyName.Equals("HasRTInfoForDBrowser", StringComparison.InvariantCultureIgnoreCase))
                {
                    bSpecialField = true;
                }
                else if (AOLSystemHelper.TagRunTimeAttributeList.Contains(sPropertyName))
                {
                    bSpecialField = true;
                }

                if (!bSpecialField)
                {
                    // GetFieldName gives the member name in its out value. A non-empty result is
                    // an error, which jumps to Done1 and is returned with the routine name added.
                    sErrMsg = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sTableName);
                    if (sErrMsg.Length > 0)
                    {
                        goto Done1;
                    }
                    sMyFieldName = sTableName;
                }
                else
                {
                    sMyFieldName = sPropertyName;
                }
                // The test is on the caller's name, not the mapped one, so only a request spelled
                // UNITTYPE, in any letter case, gets the _Renamed suffix added to the mapped name.
                if (sPropertyName.Equals("UNITTYPE", StringComparison.InvariantCultureIgnoreCase))
                {
                    sMyObjectName = sMyFieldName + "_Renamed";
                }
                else
                {
                    sMyObjectName = sMyFieldName;
                }
                // For TagType, a public property of that name would be read in preference to the
                // field. The class declares only TagType2 as a property, so the field is what gets
                // read.
                if (sMyObjectName.Equals("TagType", StringComparison.InvariantCultureIgnoreCase))
                {
                    xPropInfo = GetType().GetProperty(sMyObjectName);
                    // TagType is a field of this class (SetProp writes it as one), so read it as
                    // a field when there is no property of that name.
                    xFieldInfo = xPropInfo == null ? GetType().GetField(sMyObjectName) : null;
                    if (xPropInfo == null && xFieldInfo == null)
                    {
                        sErrMsg = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                        goto Done1;
                    }
                    xObj = xPropInfo != null ? xPropInfo.GetValue(this) : xFieldInfo.GetValue(this);
                }
                else
                {
                    // Type.GetField with just a name matches public members case-sensitively, so
                    // the mapped name must match the member's exact spelling, including the
                    // _Renamed suffix.
                    xFieldInfo = GetType().GetField(sMyObjectName);
                    if (xFieldInfo == null)
                    {
                        sErrMsg = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                        goto Done1;
                    }
                    xObj = xFieldInfo.GetValue(this);
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        // Every failure path ends here, where the message gets a line with Routine= followed by
        // the class name and the method signature appended.
        Done1:
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                          "." + MethodBase.GetCurrentMethod();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Writes one member by name and returns an empty string on success or an error message.
        /// Every name goes through GetFieldName, with no bypass for runtime-only names as in
        /// GetProp, so a name that GetFieldName rejects cannot be set here.
        /// </summary>
        public string SetProp(string sPropertyName, object xObj)
        {
            string sErrMsg = "";

            string sTableName;

            FieldInfo xFieldInfo = null;

            try
            {
                // The out value is the member name used to find the field below.
                sErrMsg = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sTableName);
                if (sErrMsg.Length > 0)
                {
                    goto Done1;
                }
                // Normalises numeric input for the listed names, tested against the caller's name
                // in any letter case. UNITTYPE, SourceUnits and DisplayUnits become Int32;
                // Convert.ToInt32 turns null into 0 and throws on text such as abc, and the catch
                // returns that exception as the message.
                if (sPropertyName.Equals("UNITTYPE", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (!(xObj is int))
                    {
                        xObj = Convert.ToInt32(xObj);
                    }
                }
                else if (sPropertyName.Equals("SourceUnits", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (!(xObj is int))
                    {
                        xObj = Convert.ToInt32(xObj);
                    }
                }
                else if (sPropertyName.Equals("DisplayUnits", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (!(xObj is int))
                    {
                        xObj = Convert.ToInt32(xObj);
                    }
                }
                else if (sPropertyName.Equals("TagType", StringComparison.InvariantCultureIgnoreCase))
                {
                    // For TagType and the four names after it, a value already boxed as int is
                    // kept as int, and anything else goes through Convert.ToInt16. So the text 3
                    // becomes a short 3, while 40000 throws OverflowException, which is returned
                    // as the message.
                    if (!(xObj is int))
                    {
                        xObj = Convert.ToInt16(xObj);
                    }
                }
                else if (sPropertyName.Equals("ValueDataType", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (!(xObj is int))
                    {
                        xObj = Convert.ToInt16(xObj);
                    }
                }
                else if (sPropertyName.Equals("Validated", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (!(xObj is int))
                    {
                        xObj = Convert.ToInt16(xObj);
                    }
                }
                else if (sPropertyName.Equals("ADSAValidated", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (!(xObj is int))
                    {
                        xObj = Convert.ToInt16(xObj);
                    }
                }
                else if (sPropertyName.Equals("ValidationOption", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (!(xObj is int))
                    {
                        xObj = Convert.ToInt16(xObj);
                    }
                }
                string sMyFieldName;
                // Same UNITTYPE rule as GetProp: the _Renamed suffix is added to the mapped name
                // so the lookup can reach the UnitType_Renamed field.
                if (sPropertyName.Equals("UNITTYPE", StringComparison.InvariantCultureIgnoreCase))
                {
                    sMyFieldName = sTableName + "_Renamed";
                }
                else
                {
                    sMyFieldName = sTableName;
                }
                // Only fields are searched, so a name that maps to a property gets the
                // not-recognized message.
                xFieldInfo = GetType().GetField(sMyFieldName);
                if (xFieldInfo == null)
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                    goto Done1;
                }
                // When the target is an AOLFieldValue, the existing instance is updated in place.
                // From another AOLFieldValue, both TheValue and IsUserEntered are copied;
                // otherwise the raw value becomes TheValue. Either way the table and column the
                // field was built with do not change.
                AOLFieldValue val1 = xObj as AOLFieldValue;
                AOLFieldValue val2 = xFieldInfo.GetValue(this) as AOLFieldValue;
                if (val2 != null)
                {
                    if (val1 != null)
                    {
                        val2.TheValue = val1.TheValue;
                        val2.IsUserEntered = val1.IsUserEntered;
                    }
                    else
                    {
                        val2.TheValue = xObj;
                    }
                }
                else
                {
                    // Plain fields such as DisplayUnits or Caption are assigned directly, as is an
                    // AOLFieldValue field that currently holds null. A value of the wrong type
                    // makes SetValue throw ArgumentException, which the catch returns as the
                    // message.
                    xFieldInfo.SetValue(this, xObj);
                }
            }
            catch (Exception ex)
            {
                // Errors thrown inside the try, whether from conversion, reflection or assignment,
                // come back as the returned message rather than escaping SetProp.
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Done1:
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                          "." + MethodBase.GetCurrentMethod();
            }
            return sErrMsg;
        }
    }

    /// <summary>
    /// Cache of the units display rules, keyed by the CondID text. SetTagUnitsCondDisp fills it
    /// once until ClearCache; GetOrderedIDs lists the ids in numeric order.
    /// </summary>
    public class TagUnitsCondDispGroup : IDisposable
    {
        /// <summary>
        /// Keyed by the raw CondID text from each row, while each value's CondID holds the parsed
        /// int. The two agree when that text is a plain integer such as 7 rather than 07.
        /// </summary>
        public Dictionary<string, TagUnitsCondDisp> dicTagUnitsCondDisp;
        /// <summary>
        /// Becomes true only after a load reaches the end of every row; a load that throws leaves
        /// it false.
        /// </summary>
        private bool m_RTInfoInitialized;
        private bool m_Disposed;

        /// <summary>
        /// Returns an empty string on success, and also when the cache is already loaded; otherwise
        /// it returns an error message. Rows are read in table order, and each becomes one
        /// TagUnitsCondDisp.
        /// </summary>
        public string SetTagUnitsCondDisp(DataTable rs)
        {
            string sErrMsg = "";

            TagUnitsCondDisp RTTD;
            string strKey;

            try
            {
                // Loading happens once. After a successful load, later calls return an empty
                // message without reading rs, until ClearCache empties the dictionary and resets
                // this flag.
                if (m_RTInfoInitialized)
                {
                    goto Done1;
                }
                // Clearing first lets a retry after a failed load start fresh. If a row throws
                // partway, the entries added so far, including the partly filled one, remain in
                // the dictionary until this line runs again.
                ClearDictionary();

                foreach (DataRow xRow in rs.Rows)
                {
                    strKey = xRow["CondID"].ToString();
                    RTTD = new TagUnitsCondDisp();
                    // The entry is added before its fields are set. Dictionary.Add throws
                    // ArgumentException on a repeated CondID, which ends the load with that
                    // message.
                    dicTagUnitsCondDisp.Add(strKey, RTTD);
                    if (xRow["TID"] == null || xRow["TID"] == DBNull.Value)
                    {
                        RTTD.TID = 0;
                    }
                    else
                    {
                        // An unboxing cast, so the column must hold an Int32 when it has a value;
                        // a long or short value throws InvalidCastException.
                        RTTD.TID = (int)xRow["TID"];
                    }
                    // FID is parsed from text, so a DBNull (whose text is empty) or a non-numeric
                    // value throws FormatException and ends the load.
                    RTTD.FID = int.Parse(xRow["FID"].ToString());
                    // Only null is tested here. A DBNull reaches the else branch, and DBNull's
                    // ToString gives an empty string, so both cases give an empty DisplayState;
                    // Operator and CompareValue below work the same way.
                    if (xRow["DisplayState"] == null)
                    {
                        RTTD.DisplayState = "";
                    }
                    else
                    {
                        RTTD.DisplayState = xRow["DisplayState"].ToString();
                    }
                    if (xRow["CondTID"] == null || xRow["CondTID"] == DBNull.Value)
                    {
                        RTTD.CondTID = 0;
                    }
                    else
                    {
                        RTTD.CondTID = (int)xRow["CondTID"];
                    }
                    if (xRow["CondMID"] == null || xRow["CondMID"] == DBNull.Value)
                    {
                        RTTD.CondMID = 0;
                    }
                    else
                    {
                        RTTD.CondMID = (int)xRow["CondMID"];
                    }
                    if (xRow["Operator"] == null)
                    {
                        RTTD.Operator = "";
                    }
                    else
                    {
                        RTTD.Operator = xRow["Operator"].ToString();
                    }
                    if (xRow["CompareValue"] == null)
                    {
                        RTTD.CompareValue = "";
                    }
                    else
                    {
                        RTTD.CompareValue = xRow["CompareValue"].ToString();
                    }
                    // Parsed again from the same text as the key; GetOrderedIDs sorts on this int.
                    RTTD.CondID = int.Parse(xRow["CondID"].ToString());
                }
                m_RTInfoInitialized = true;

            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
        Done1:

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                          "." + MethodBase.GetCurrentMethod();
            }

            return sErrMsg;
        }

        /// <summary>
        /// The dictionary exists from construction, so ClearDictionary and GetOrderedIDs can run
        /// before any load.
        /// </summary>
        public TagUnitsCondDispGroup()
        {
            m_RTInfoInitialized = false;

            dicTagUnitsCondDisp = new Dictionary<string, TagUnitsCondDisp>();
        }
        /// <summary>
        /// Runs the cleanup and suppresses the finalizer; an exception raised here is caught and
        /// not passed on.
        /// </summary>
        public void Dispose()
        {
            string sErrMsg = "";

            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                          "." + MethodBase.GetCurrentMethod();
            }
        }

        /// <summary>
        /// Only the explicit Dispose path clears the dictionary; the finalizer passes false and
        /// leaves it untouched.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
            {
                return;
            }
            if (bIsdisposing)
            {
                dicTagUnitsCondDisp.Clear();
            }

            m_Disposed = true;
        }

        ~TagUnitsCondDispGroup()
        {
            //Call Dispose to release resources
            Dispose(false);
        }

        /// <summary>
        /// Unlike the string-returning methods, this one throws: any exception is rethrown as a new
        /// Exception with the routine name appended. Inside SetTagUnitsCondDisp, that exception is
        /// caught and returned as the message.
        /// </summary>
        public void ClearDictionary()
        {
            string sErrMsg = "";

            try
            {
                dicTagUnitsCondDisp.Clear();
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                          "." + MethodBase.GetCurrentMethod();
                throw new Exception(sErrMsg);
            }
        }
        /// <summary>
        /// The dictionary is cleared before the flag is reset, so if clearing throws, the flag
        /// keeps its old value and the exception reaches the caller. After a successful call, the
        /// next SetTagUnitsCondDisp reloads from its table.
        /// </summary>
        public void ClearCache()
        {
            ClearDictionary();
            m_RTInfoInitialized = false;
        }

        /// <summary>
        /// Returns the CondIDs of all cached entries as strings in ascending numeric order. For
        /// example, 10, 2 and 1 give 1, 2, 10, where a text sort would give 1, 10, 2. When nothing
        /// is cached, the out list is empty rather than null and the returned message is empty.
        /// </summary>
        public string GetOrderedIDs(out List<string> lstOrderedID)
        {
            string sErrMsg = "";

            List<int> lstI = null;

            lstOrderedID = null;
            try
            {
                lstOrderedID = new List<string>();
                if (dicTagUnitsCondDisp.Count == 0)
                {
                    goto Done1;
                }
                lstI = new List<int>();

                foreach (TagUnitsCondDisp xItem in dicTagUnitsCondDisp.Values)
                {
                    lstI.Add(xItem.CondID);
                }
                lstI.Sort();

                for (int i = 0; i < lstI.Count; i++)
                {
                    lstOrderedID.Add(lstI[i].ToString());
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        // Both the early exit for an empty cache and the normal path arrive here, and the
        // temporary int list is cleared before the message is finished.
        Done1:

            if (lstI != null)
            {
                lstI.Clear();
                lstI = null;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                          "." + MethodBase.GetCurrentMethod();
            }

            return sErrMsg;
        }
    }

    /// <summary>
    /// One display rule row as loaded by SetTagUnitsCondDisp. TID, CondTID and CondMID are 0 when
    /// the row has no value, and DisplayState, Operator and CompareValue are empty strings then;
    /// FID has no default, so a row without it fails to load.
    /// </summary>
    public class TagUnitsCondDisp : IDisposable
    {
        public int TID;
        public int FID;
        public string DisplayState;
        public int CondTID;
        public int CondMID;
        public string Operator;
        public string CompareValue;
        public int CondID;

        private bool m_Disposed;

        public void Dispose()
        {
            string sErrMsg = "";

            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                          "." + MethodBase.GetCurrentMethod();
            }
        }

        /// <summary>
        /// Holds only plain values, so disposal just sets the flag.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
            {
                return;
            }
            m_Disposed = true;
        }

        ~TagUnitsCondDisp()
        {
            Dispose(false);
        }

        private static string m_TableNameU = "TAGUNITSCONDDISP";

        public TagUnitsCondDisp()
        {
        }
    }

    /// <summary>
    /// Same design as TagUnitsCondDispGroup, applied to value display rules: a one-time load from a
    /// DataTable into a dictionary keyed by CondID text, reset by ClearCache and read in numeric
    /// CondID order through GetOrderedIDs.
    /// </summary>
    public class TagValueCondDispGroup : IDisposable
    {
        /// <summary>
        /// Keyed by the CondID text of each row; each value carries the parsed CondID that
        /// GetOrderedIDs sorts on.
        /// </summary>
        public Dictionary<string, TagValueCondDisp> dicTagValueCondDisp;
        private bool m_RTInfoInitialized;
        private bool m_Disposed;

        public string SetTagValueCondDisp(DataTable rs)
        {
            string sErrMsg = "";

            TagValueCondDisp RTTD;
            string strKey;

            try
            {
                // Same one-shot load as the units group: only ClearCache resets this flag.
                if (m_RTInfoInitialized)
                {
                    goto Done1;
                }
                // A failed earlier load leaves partial entries behind and the flag false; clearing
                // here lets the retry start from an empty dictionary.
                ClearDictionary();

                foreach (DataRow xRow in rs.Rows)
                {
                    strKey = xRow["CondID"].ToString();
                    RTTD = new TagValueCondDisp();
                    // Dictionary.Add rejects a repeated CondID with ArgumentException, which ends
                    // the load and returns that message.
                    dicTagValueCondDisp.Add(strKey, RTTD);
                    if (xRow["TID"] == null || xRow["TID"] == DBNull.Value)
                    {
                        RTTD.TID = 0;
                    }
                    else
                    {
                        // Unboxing cast: TID, CondTID and CondMID must be stored as Int32 when
                        // they have a value, or InvalidCastException ends the load.
                        RTTD.TID = (int)xRow["TID"];
                    }
                    // int.Parse on the text, so a DBNull FID gives empty text and a
                    // FormatException.
                    RTTD.FID = int.Parse(xRow["FID"].ToString());
                    // A DBNull falls to the else branch and its text is empty, so a missing
                    // DisplayState, Operator or CompareValue all end up as an empty string.
                    if (xRow["DisplayState"] == null)
                    {
                        RTTD.DisplayState = "";
                    }
                    else
                    {
                        RTTD.DisplayState = xRow["DisplayState"].ToString();
                    }
                    if (xRow["CondTID"] == null || xRow["CondTID"] == DBNull.Value)
                    {
                        RTTD.CondTID = 0;
                    }
                    else
                    {
                        RTTD.CondTID = (int)xRow["CondTID"];
                    }
                    if (xRow["CondMID"] == null || xRow["CondMID"] == DBNull.Value)
                    {
                        RTTD.CondMID = 0;
                    }
                    else
                    {
                        RTTD.CondMID = (int)xRow["CondMID"];
                    }
                    if (xRow["Operator"] == null)
                    {
                        RTTD.Operator = "";
                    }
                    else
                    {
                        RTTD.Operator = xRow["Operator"].ToString();
                    }
                    if (xRow["CompareValue"] == null)
                    {
                        RTTD.CompareValue = "";
                    }
                    else
                    {
                        RTTD.CompareValue = xRow["CompareValue"].ToString();
                    }
                    RTTD.CondID = int.Parse(xRow["CondID"].ToString());
                }
                // Reached only when every row has loaded, so the cache is marked loaded only when
                // complete.
                m_RTInfoInitialized = true;

            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
        Done1:

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                          "." + MethodBase.GetCurrentMethod();
            }

            return sErrMsg;
        }
        public TagValueCondDispGroup()
        {
            m_RTInfoInitialized = false;

            dicTagValueCondDisp = new Dictionary<string, TagValueCondDisp>();
        }
        public void Dispose()
        {
            string sErrMsg = "";

            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                          "." + MethodBase.GetCurrentMethod();
            }
        }

        /// <summary>
        /// Clears the dictionary only when called through Dispose, not from the finalizer.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
            {
                return;
            }
            if (bIsdisposing)
            {
                dicTagValueCondDisp.Clear();
            }

            m_Disposed = true;
        }

        ~TagValueCondDispGroup()
        {
            //Call Dispose to release resources
            Dispose(false);
        }

        /// <summary>
        /// Throws rather than returning a message; SetTagValueCondDisp's catch turns that exception
        /// into its returned message.
        /// </summary>
        public void ClearDictionary()
        {
            string sErrMsg = "";

            try
            {
                dicTagValueCondDisp.Clear();
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                          "." + MethodBase.GetCurrentMethod();
                throw new Exception(sErrMsg);
            }
        }
        /// <summary>
        /// Clears the dictionary before resetting the flag, so the next SetTagValueCondDisp call
        /// reloads from its table.
        /// </summary>
        public void ClearCache()
        {
            ClearDictionary();
            m_RTInfoInitialized = false;
        }
        /// <summary>
        /// Sorts the parsed CondIDs as integers, so 3, 12 and 1 come back as 1, 3, 12. An empty
        /// cache gives an empty list and an empty message.
        /// </summary>
        public string GetOrderedIDs(out List<string> lstOrderedID)
        {
            string sErrMsg = "";

            List<int> lstI = null;

            lstOrderedID = null;
            try
            {
                lstOrderedID = new List<string>();
                if (dicTagValueCondDisp.Count == 0)
                {
                    goto Done1;
                }
                lstI = new List<int>();

                foreach (TagValueCondDisp xItem in dicTagValueCondDisp.Values)
                {
                    lstI.Add(xItem.CondID);
                }
                lstI.Sort();

                for (int i = 0; i < lstI.Count; i++)
                {
                    lstOrderedID.Add(lstI[i].ToString());
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Done1:

            if (lstI != null)
            {
                lstI.Clear();
                lstI = null;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                          "." + MethodBase.GetCurrentMethod();
            }

            return sErrMsg;
        }
    }

    /// <summary>
    /// Plain record of one value display rule, filled field by field by SetTagValueCondDisp; FID
    /// has no default, so a row without it fails to load.
    /// </summary>
    public class TagValueCondDisp : IDisposable
    {
        public int TID;
        public int FID;
        public string DisplayState;
        public int CondTID;
        public int CondMID;
        public string Operator;
        public string CompareValue;
        public int CondID;

        private bool m_Disposed;

        public void Dispose()
        {
            string sErrMsg = "";

            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                          "." + MethodBase.GetCurrentMethod();
            }
        }

        /// <summary>
        /// Only sets the flag, since the record holds nothing else to release.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
            {
                return;
            }
            m_Disposed = true;
        }

        ~TagValueCondDisp()
        {
            Dispose(false);
        }

        private static string m_TableNameU = "TAGVALUECONDDISP";

        public TagValueCondDisp()
        {
        }
    }
}
