/*
 * Copies per-tag settings from DataTable rows onto the tags already held in dicTag, one setting
 * per public method. Every method follows the same path: it walks the rows in table order, turns
 * the integer TID column into the string key used to search dicTag, then writes the row's value
 * column into that Tag member's TheValue and the matching "UserEntered" column into IsUserEntered.
 * Failures inside the loop are not thrown to the caller; they come back as the returned string,
 * which is empty on success. Processing stops at the first unrecognized tag ID or exception, so
 * rows before it stay applied and rows after it are skipped. Apart from dicTag the methods share
 * no state, and they can be called in any order.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Reflection;

namespace WelraRel
{ // Begin namespace
	public partial class TagGroup:GroupWithOrder, IProjectDataRecordGroup, IDisposable
	{ // Begin class TagGroup

        #region SetTagOrProperty Functions

        /// <summary>
        /// Loads AveragePeriod. Each row's "AveragePeriod" column becomes
        /// Tag.AveragePeriod.TheValue, and "AveragePeriodUserEntered" sets its IsUserEntered flag.
        /// Returns "" when every row matched a tag; otherwise it returns error text that ends with
        /// the routine name.
        /// </summary>
        public string SetTagAveragePeriod(DataTable rs)
        { // Begin SetTagAveragePeriod

            // Empty means success, and any non-empty text at the end is treated as failure and
            // gets the routine suffix. An empty table never enters the loop, so the method returns
            // "" and changes nothing.
            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    // The unboxing cast needs the TID cell to hold an Int32. A long, a short or a
                    // DBNull value throws InvalidCastException, which the catch below turns into
                    // the returned message.
                    int iTID = (int)dr["TID"];
                    // dicTag is keyed by text, so the ID is converted before the lookup; TID 42 is
                    // searched as "42".
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        // An unknown ID is reported but not added to dicTag, so only tags that
                        // already exist are ever updated.
                        sErr = "Tag ID("+sTID + ") not recognized.";
                        
                        // Leaving the loop here keeps the new values of rows already handled and
                        // skips the remaining rows. Only the first unknown ID of a call is ever
                        // reported.
                        break ;
                    } // End else                    
                    // The cell is stored as the raw object, so a DBNull cell passes through
                    // unconverted into TheValue.
                    tmpTag.AveragePeriod.TheValue = dr["AveragePeriod"];
                    tmpTag.AveragePeriod.IsUserEntered = (bool)dr["AveragePeriodUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                // Message and stack trace are joined with CRLF. The loop is abandoned at the
                // failing row, and earlier rows stay applied.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                // Worked result: a missing TID 42 gives "Tag ID(42) not recognized.", then CRLF,
                // then "Routine = TagGroup." followed by the method's signature text, such as
                // System.String SetTagAveragePeriod(System.Data.DataTable).
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagAveragePeriod

        /// <summary>
        /// Loads SSType from the "SSType" and "SSTypeUserEntered" columns onto the matching tags,
        /// row by row, stopping at the first problem like the other setters.
        /// </summary>
        public string SetTagSSType(DataTable rs)
        { // Begin SetTagSSType

            string sErr = "";
            try
            { // Begin try
                // Rows are applied in table order. If two rows carry the same TID, the later row
                // overwrites the earlier one, so the last occurrence wins.
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        // For ID 7 the text is "Tag ID(7) not recognized."; the routine suffix is
                        // added after the try.
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    tmpTag.SSType.TheValue = dr["SSType"];
                    // The value is written before this cast. A row whose flag cell is DBNull or
                    // not a bool therefore leaves SSType.TheValue already updated but
                    // IsUserEntered unchanged, and the cast exception ends the loop.
                    tmpTag.SSType.IsUserEntered = (bool)dr["SSTypeUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                // Any exception lands here instead of reaching the caller, including one from a
                // missing column or a bad cast.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagSSType

        /// <summary>
        /// Loads SSMethod from the "SSMethod" and "SSMethodUserEntered" columns. A null table is
        /// not rejected up front: reading rs.Rows throws NullReferenceException, which is caught
        /// and returned as text.
        /// </summary>
        public string SetTagSSMethod(DataTable rs)
        { // Begin SetTagSSMethod

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    // ContainsKey guards the indexer, which would otherwise throw
                    // KeyNotFoundException for an unknown key.
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    // If the table lacks the "SSMethod" column, the DataRow indexer throws an
                    // ArgumentException that the catch below reports.
                    tmpTag.SSMethod.TheValue = dr["SSMethod"];
                    tmpTag.SSMethod.IsUserEntered = (bool)dr["SSMethodUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                // ReflectedType.Name supplies the class name, so the suffix reads "Routine =
                // TagGroup." followed by this method's signature.
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagSSMethod

        /// <summary>
        /// Loads LightFilter from "LightFilter" and "LightFilterUserEntered". Returns "" on
        /// success; callers must inspect the string, because failures are not thrown.
        /// </summary>
        public string SetTagLightFilter(DataTable rs)
        { // Begin SetTagLightFilter

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        // tmpTag is assigned only on this branch. The else branch leaves the loop,
                        // so the assignments below never run with tmpTag unassigned.
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    // TheValue takes an object, so no conversion or range check happens here; the
                    // tag receives whatever type the column holds.
                    tmpTag.LightFilter.TheValue = dr["LightFilter"];
                    tmpTag.LightFilter.IsUserEntered = (bool)dr["LightFilterUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                // The stack trace is part of the returned text, so it reaches whatever the caller
                // does with the message.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagLightFilter

        /// <summary>
        /// Loads HeavyFilter from "HeavyFilter" and "HeavyFilterUserEntered". Example: rows with
        /// TIDs 3, 99 and 5, where 99 is unknown, update tag 3 and then stop; tag 5 is left
        /// untouched and the message names ID 99.
        /// </summary>
        public string SetTagHeavyFilter(DataTable rs)
        { // Begin SetTagHeavyFilter

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    // If the table has no "TID" column, the DataRow indexer throws
                    // ArgumentException, which ends the call through the catch before any tag is
                    // changed.
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    tmpTag.HeavyFilter.TheValue = dr["HeavyFilter"];
                    // The flag is overwritten on every matched row: true marks the value as user
                    // entered and false clears the mark.
                    tmpTag.HeavyFilter.IsUserEntered = (bool)dr["HeavyFilterUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                // Both the not-recognized text and exception text trigger this suffix, because
                // both leave sErr non-empty.
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagHeavyFilter

        /// <summary>
        /// Loads BadFlagFrozenValues from "BadFlagFrozenValues" and
        /// "BadFlagFrozenValuesUserEntered", stopping at the first unmatched ID or exception.
        /// </summary>
        public string SetTagBadFlagFrozenValues(DataTable rs)
        { // Begin SetTagBadFlagFrozenValues

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    // An ID of 0 or a negative ID is not rejected. It is looked up like any other
                    // and fails only if dicTag has no such key.
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        // The updates from earlier rows are not rolled back when this message is
                        // produced.
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    // The object from the row is assigned as it is, so DBNull stays DBNull inside
                    // TheValue.
                    tmpTag.BadFlagFrozenValues.TheValue = dr["BadFlagFrozenValues"];
                    tmpTag.BadFlagFrozenValues.IsUserEntered = (bool)dr["BadFlagFrozenValuesUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                // This assignment cannot overwrite a not-recognized message, because that message
                // is always followed by a break that leaves the try.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagBadFlagFrozenValues

        /// <summary>
        /// Loads IfNotGood from "IfNotGood" and "IfNotGoodUserEntered". With an empty table it
        /// returns "" and touches no tag.
        /// </summary>
        public string SetTagIfNotGood(DataTable rs)
        { // Begin SetTagIfNotGood

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    // The TID must be an Int32 cell. A TID stored as text, such as "12", fails
                    // this cast rather than being parsed.
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    // The row's IfNotGood cell lands in TheValue before the flag cast below, so
                    // the value stays in place even if the flag cast fails.
                    tmpTag.IfNotGood.TheValue = dr["IfNotGood"];
                    tmpTag.IfNotGood.IsUserEntered = (bool)dr["IfNotGoodUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                // The signature text from GetCurrentMethod shows which of these look-alike setters
                // failed, since their messages are otherwise identical.
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagIfNotGood

        /// <summary>
        /// Loads OverrideTag from "OverrideTag" and "OverrideTagUserEntered" onto the tags found by
        /// TID.
        /// </summary>
        public string SetTagOverrideTag(DataTable rs)
        { // Begin SetTagOverrideTag

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    // The TID is read first, so a bad ID cell fails before any part of that row is
                    // written.
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        // Only the ID is named and the row index is not reported, so the failing
                        // row has to be found by searching the table for this TID.
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    tmpTag.OverrideTag.TheValue = dr["OverrideTag"];
                    // A DBNull flag cell makes this unboxing cast throw InvalidCastException,
                    // which stops processing at this row.
                    tmpTag.OverrideTag.IsUserEntered = (bool)dr["OverrideTagUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                // This runs after the catch, so the suffix is added exactly once, whichever path
                // produced the error.
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagOverrideTag

        /// <summary>
        /// Loads OverrideValue from "OverrideValue" and "OverrideValueUserEntered". The empty
        /// string means success; anything else is an error description.
        /// </summary>
        public string SetTagOverrideValue(DataTable rs)
        { // Begin SetTagOverrideValue

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    // Every row must carry its own TID; no ID carries over from a previous row.
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    // The cell object is handed over without numeric conversion or validation.
                    tmpTag.OverrideValue.TheValue = dr["OverrideValue"];
                    tmpTag.OverrideValue.IsUserEntered = (bool)dr["OverrideValueUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                // Catching every exception type keeps the caller's contract to a single returned
                // string.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagOverrideValue

        /// <summary>
        /// Loads OverrideValueString from "OverrideValueString" and
        /// "OverrideValueStringUserEntered", in row order.
        /// </summary>
        public string SetTagOverrideValueString(DataTable rs)
        { // Begin SetTagOverrideValueString

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    // A miss here ends the whole call, not just this row.
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    // The column names are literals. If the table arrives without these exact
                    // columns, the indexer throws ArgumentException and the call stops.
                    tmpTag.OverrideValueString.TheValue = dr["OverrideValueString"];
                    tmpTag.OverrideValueString.IsUserEntered = (bool)dr["OverrideValueStringUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                // When an exception lands here, earlier rows remain applied.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagOverrideValueString

        /// <summary>
        /// Loads InitTag from "InitTag" and "InitTagUserEntered". A row for a tag not yet in dicTag
        /// stops the call instead of creating that tag, so dicTag must already be filled before
        /// this runs.
        /// </summary>
        public string SetTagInitTag(DataTable rs)
        { // Begin SetTagInitTag

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    // A DBNull TID cell throws InvalidCastException here, which is reported
                    // through the catch.
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    // Writes into the InitTag member of the tag fetched from dicTag.
                    tmpTag.InitTag.TheValue = dr["InitTag"];
                    tmpTag.InitTag.IsUserEntered = (bool)dr["InitTagUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                // Example suffix: "Routine = TagGroup." plus the signature of SetTagInitTag.
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagInitTag

        /// <summary>
        /// Loads ParameterName from "ParameterName" and "ParameterNameUserEntered". A table with
        /// zero rows is a valid no-op that returns "".
        /// </summary>
        public string SetTagParameterName(DataTable rs)
        { // Begin SetTagParameterName

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    // Rows are read in their current order in rs.Rows; they are not sorted by TID.
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        // Example: a table whose only row has TID 500, with no tag 500, returns
                        // "Tag ID(500) not recognized." plus the routine suffix, and no tag
                        // changes.
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    tmpTag.ParameterName.TheValue = dr["ParameterName"];
                    // The flag is taken from the row, not inferred from the value, so a row can
                    // carry a value while its flag is false.
                    tmpTag.ParameterName.IsUserEntered = (bool)dr["ParameterNameUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                // CRLF puts the routine name on its own line below the message.
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagParameterName

        /// <summary>
        /// Loads ParamUnits from "ParamUnits" and "ParamUnitsUserEntered", halting at the first
        /// unknown TID.
        /// </summary>
        public string SetTagParamUnits(DataTable rs)
        { // Begin SetTagParamUnits

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    // The code casts rather than converts, so a boxed long TID fails even when its
                    // value fits in an int.
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    // A DBNull units cell becomes DBNull in TheValue; no empty string is
                    // substituted.
                    tmpTag.ParamUnits.TheValue = dr["ParamUnits"];
                    tmpTag.ParamUnits.IsUserEntered = (bool)dr["ParamUnitsUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                // A failure partway through the table leaves the tags partly updated, and the
                // message does not say how many rows were applied.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagParamUnits

        /// <summary>
        /// Loads UseBasicTableUnits from "UseBasicTableUnits" and "UseBasicTableUnitsUserEntered".
        /// Only the flag column is cast to bool; the value column is stored as an object even when
        /// it holds a bool.
        /// </summary>
        public string SetTagUseBasicTableUnits(DataTable rs)
        { // Begin SetTagUseBasicTableUnits

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    // Each row costs one ID conversion and two dictionary lookups: ContainsKey,
                    // then the indexer.
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        // For TID 12 the text reads "Tag ID(12) not recognized."
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    tmpTag.UseBasicTableUnits.TheValue = dr["UseBasicTableUnits"];
                    tmpTag.UseBasicTableUnits.IsUserEntered = (bool)dr["UseBasicTableUnitsUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                // Caught exceptions lose their type; only the message and stack trace survive in
                // the returned string.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagUseBasicTableUnits

        /// <summary>
        /// Loads ParamDefaultValue from "ParamDefaultValue" and "ParamDefaultValueUserEntered".
        /// </summary>
        public string SetTagParamDefaultValue(DataTable rs)
        { // Begin SetTagParamDefaultValue

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    // The ID is cast before anything else in the row is read.
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    // A default value of any type is stored without conversion.
                    tmpTag.ParamDefaultValue.TheValue = dr["ParamDefaultValue"];
                    tmpTag.ParamDefaultValue.IsUserEntered = (bool)dr["ParamDefaultValueUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                // Keeping both parts lets the failing point inside this method be located from the
                // returned text.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                // An empty sErr skips this step, so a successful call returns exactly "".
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagParamDefaultValue

        /// <summary>
        /// Loads InputBeforeCase1 from "InputBeforeCase1" and "InputBeforeCase1UserEntered". On
        /// failure it keeps the rows already applied, like the other setters.
        /// </summary>
        public string SetTagInputBeforeCase1(DataTable rs)
        { // Begin SetTagInputBeforeCase1

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    // Unboxing requires an exact Int32, so DBNull, Int64 or a string in TID ends
                    // the call here.
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    // TheValue is set before IsUserEntered, so the two can disagree if the next
                    // line throws.
                    tmpTag.InputBeforeCase1.TheValue = dr["InputBeforeCase1"];
                    tmpTag.InputBeforeCase1.IsUserEntered = (bool)dr["InputBeforeCase1UserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                // The suffix names this routine, which tells it apart from the Case2 setter below;
                // their messages are otherwise the same.
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagInputBeforeCase1

        /// <summary>
        /// Loads InputBeforeCase2 from "InputBeforeCase2" and "InputBeforeCase2UserEntered".
        /// </summary>
        public string SetTagInputBeforeCase2(DataTable rs)
        { // Begin SetTagInputBeforeCase2

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    // Example: a TID cell of 15 becomes the key "15".
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        // This ends the call at this row, and later rows that might match are not
                        // processed.
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    tmpTag.InputBeforeCase2.TheValue = dr["InputBeforeCase2"];
                    // The flag cast fails on DBNull, and the failure is reported through the
                    // catch.
                    tmpTag.InputBeforeCase2.IsUserEntered = (bool)dr["InputBeforeCase2UserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                // The exception is turned into text and not rethrown.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagInputBeforeCase2

        /// <summary>
        /// Loads OutputAfterCase1 from "OutputAfterCase1" and "OutputAfterCase1UserEntered".
        /// Duplicate TIDs are allowed; the last row for a tag decides its final value and flag.
        /// </summary>
        public string SetTagOutputAfterCase1(DataTable rs)
        { // Begin SetTagOutputAfterCase1

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    // The value is stored raw, with no check that it has any particular type.
                    tmpTag.OutputAfterCase1.TheValue = dr["OutputAfterCase1"];
                    tmpTag.OutputAfterCase1.IsUserEntered = (bool)dr["OutputAfterCase1UserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                // This catch is reached alike for missing columns, bad casts and a null table.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                // A missing-column failure returns the exception message, then the stack trace,
                // then this suffix.
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagOutputAfterCase1

        /// <summary>
        /// Loads OutputAfterCase2 from "OutputAfterCase2" and "OutputAfterCase2UserEntered".
        /// </summary>
        public string SetTagOutputAfterCase2(DataTable rs)
        { // Begin SetTagOutputAfterCase2

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    // A DBNull TID throws, so a row without an ID cannot be skipped on its own; it
                    // ends the call.
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        // An unknown ID stops processing rather than being skipped, so one stray
                        // row blocks every row after it.
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    tmpTag.OutputAfterCase2.TheValue = dr["OutputAfterCase2"];
                    // On success, both the value and the flag for the tag come from the same row.
                    tmpTag.OutputAfterCase2.IsUserEntered = (bool)dr["OutputAfterCase2UserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                // The routine name is added only when there is an error.
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagOutputAfterCase2

        /// <summary>
        /// Loads OutputAfterFullCase from "OutputAfterFullCase" and
        /// "OutputAfterFullCaseUserEntered", returning "" when all rows matched.
        /// </summary>
        public string SetTagOutputAfterFullCase(DataTable rs)
        { // Begin SetTagOutputAfterFullCase

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    // The ID is read fresh from each row, and no state carries between iterations.
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        // Example: IDs 1 and 2 are known and 3 is not. For rows 1, 3, 2, tag 1 is
                        // updated, the call stops at 3, and tag 2 is left as it was.
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    tmpTag.OutputAfterFullCase.TheValue = dr["OutputAfterFullCase"];
                    // The flag column must hold a bool; any other type throws
                    // InvalidCastException.
                    tmpTag.OutputAfterFullCase.IsUserEntered = (bool)dr["OutputAfterFullCaseUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                // Tags updated by earlier rows keep their new values when an exception is caught
                // here.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagOutputAfterFullCase

        /// <summary>
        /// Loads ParamDataType from "ParamDataType" and "ParamDataTypeUserEntered".
        /// </summary>
        public string SetTagParamDataType(DataTable rs)
        { // Begin SetTagParamDataType

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    // A TID of int.MaxValue converts to "2147483647". Nothing can overflow,
                    // because no arithmetic is done on the ID.
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    // The data type value is stored as given and is not used here to convert any
                    // other member.
                    tmpTag.ParamDataType.TheValue = dr["ParamDataType"];
                    tmpTag.ParamDataType.IsUserEntered = (bool)dr["ParamDataTypeUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                // Exceptions of every type are reduced to text here.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagParamDataType

        /// <summary>
        /// Loads OnBadInput from "OnBadInput" and "OnBadInputUserEntered".
        /// </summary>
        public string SetTagOnBadInput(DataTable rs)
        { // Begin SetTagOnBadInput

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    // Every table passed in must have a TID column. Without it the first row
                    // throws and nothing is applied.
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        // Only existing tags can be updated, and the message names the first ID
                        // that failed.
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    // The cell object is copied into TheValue as it is.
                    tmpTag.OnBadInput.TheValue = dr["OnBadInput"];
                    tmpTag.OnBadInput.IsUserEntered = (bool)dr["OnBadInputUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                // The suffix gives the class and signature of this setter.
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagOnBadInput

        /// <summary>
        /// Loads OnNoLastGoodValue from "OnNoLastGoodValue" and "OnNoLastGoodValueUserEntered", row
        /// by row, until the table ends or a problem stops it.
        /// </summary>
        public string SetTagOnNoLastGoodValue(DataTable rs)
        { // Begin SetTagOnNoLastGoodValue

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    // The Int32 requirement is the same as in the other setters: a different
                    // integer type in the column throws.
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    // The value goes in before the flag, so a failing flag cast leaves this value
                    // written.
                    tmpTag.OnNoLastGoodValue.TheValue = dr["OnNoLastGoodValue"];
                    tmpTag.OnNoLastGoodValue.IsUserEntered = (bool)dr["OnNoLastGoodValueUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                // The loop stops at the faulting row, with no retry and no skip.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagOnNoLastGoodValue

        /// <summary>
        /// Loads TestValue from "TestValue" and "TestValueUserEntered". The next setter handles the
        /// separate TestValueString member and its columns.
        /// </summary>
        public string SetTagTestValue(DataTable rs)
        { // Begin SetTagTestValue

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    // Example: TID 8 is looked up as "8".
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    // Numeric and DBNull cells alike are stored unconverted.
                    tmpTag.TestValue.TheValue = dr["TestValue"];
                    tmpTag.TestValue.IsUserEntered = (bool)dr["TestValueUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                // A missing "TestValueUserEntered" column throws only after TestValue has already
                // been written for the first matched row.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagTestValue

        /// <summary>
        /// Loads TestValueString from "TestValueString" and "TestValueStringUserEntered".
        /// </summary>
        public string SetTagTestValueString(DataTable rs)
        { // Begin SetTagTestValueString

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    // The ID must be a boxed Int32.
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        // The reported ID is the same text key that was used for the lookup.
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    // No ToString is applied here, so TheValue receives the cell in whatever type
                    // it holds.
                    tmpTag.TestValueString.TheValue = dr["TestValueString"];
                    tmpTag.TestValueString.IsUserEntered = (bool)dr["TestValueStringUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                // An empty result means every row found its tag and both of its columns were read.
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagTestValueString

        /// <summary>
        /// Loads TestValueStatus from "TestValueStatus" and "TestValueStatusUserEntered".
        /// </summary>
        public string SetTagTestValueStatus(DataTable rs)
        { // Begin SetTagTestValueStatus

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    // Rows are handled one at a time, each with its own ID.
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    // The cell object is stored with no check on the value's range or type.
                    tmpTag.TestValueStatus.TheValue = dr["TestValueStatus"];
                    tmpTag.TestValueStatus.IsUserEntered = (bool)dr["TestValueStatusUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                // Rows applied before the exception stay applied.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagTestValueStatus

        /// <summary>
        /// Loads Scale from "Scale" and "ScaleUserEntered". There is no range check, so a zero or
        /// negative scale cell is stored as given.
        /// </summary>
        public string SetTagScale(DataTable rs)
        { // Begin SetTagScale

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    // A non-Int32 TID cell throws InvalidCastException here.
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    // The value is written before the flag, so a bad flag cell leaves Scale
                    // updated.
                    tmpTag.Scale.TheValue = dr["Scale"];
                    tmpTag.Scale.IsUserEntered = (bool)dr["ScaleUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                // Any failure is returned as text.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagScale

        /// <summary>
        /// Loads UpperPlotScale from "UpperPlotScale" and "UpperPlotScaleUserEntered". Nothing here
        /// compares it with LowerPlotScale, so an upper bound below the lower one is accepted.
        /// </summary>
        public string SetTagUpperPlotScale(DataTable rs)
        { // Begin SetTagUpperPlotScale

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    // The cell is stored raw in TheValue.
                    tmpTag.UpperPlotScale.TheValue = dr["UpperPlotScale"];
                    tmpTag.UpperPlotScale.IsUserEntered = (bool)dr["UpperPlotScaleUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                // The suffix names SetTagUpperPlotScale.
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagUpperPlotScale

        /// <summary>
        /// Loads LowerPlotScale from "LowerPlotScale" and "LowerPlotScaleUserEntered". It is set
        /// independently of the upper bound, so the two setters can run in either order.
        /// </summary>
        public string SetTagLowerPlotScale(DataTable rs)
        { // Begin SetTagLowerPlotScale

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    // The raw cell goes into TheValue, DBNull included.
                    tmpTag.LowerPlotScale.TheValue = dr["LowerPlotScale"];
                    tmpTag.LowerPlotScale.IsUserEntered = (bool)dr["LowerPlotScaleUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                // Partial updates remain after an exception.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagLowerPlotScale

        /// <summary>
        /// Loads DataSource from "DataSource" and "DataSourceUserEntered".
        /// </summary>
        public string SetTagDataSource(DataTable rs)
        { // Begin SetTagDataSource

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    // The source value is copied as an object, without conversion.
                    tmpTag.DataSource.TheValue = dr["DataSource"];
                    tmpTag.DataSource.IsUserEntered = (bool)dr["DataSourceUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                // The exception is caught rather than thrown.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagDataSource

        /// <summary>
        /// Loads UseDSForOnline from "UseDSForOnline" and "UseDSForOnlineUserEntered". The value
        /// cell is kept as an object; only the UserEntered cell is cast to bool.
        /// </summary>
        public string SetTagUseDSForOnline(DataTable rs)
        { // Begin SetTagUseDSForOnline

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    tmpTag.UseDSForOnline.TheValue = dr["UseDSForOnline"];
                    tmpTag.UseDSForOnline.IsUserEntered = (bool)dr["UseDSForOnlineUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                // Earlier rows stay applied when this catch runs.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            return sErr;
        } // End SetTagUseDSForOnline

        /// <summary>
        /// Loads MeasDelay from "MeasDelay" and "MeasDelayUserEntered". A zero or negative delay
        /// cell is stored without a check.
        /// </summary>
        public string SetTagMeasDelay(DataTable rs)
        { // Begin SetTagMeasDelay

            string sErr = "";
            try
            { // Begin try
                foreach (DataRow dr in rs.Rows)
                { // Begin foreach
                    int iTID = (int)dr["TID"];
                    string sTID = iTID.ToString();
                    Tag tmpTag;
                    if (dicTag.ContainsKey(sTID))
                    { // Begin if                        
                        tmpTag = dicTag[sTID];                       
                    } // End if
                    else
                    { // Begin else
                        sErr = "Tag ID(" + sTID + ") not recognized.";
                        
                        break ;
                    } // End else                    
                    // The value is set before the flag cast on the next line.
                    tmpTag.MeasDelay.TheValue = dr["MeasDelay"];
                    tmpTag.MeasDelay.IsUserEntered = (bool)dr["MeasDelayUserEntered"];                    
                } // End foreach
            } // End try

            #region Catch section
            catch (Exception ex)
            { // Begin catch
                // Failures here are turned into text and not rethrown, like in every other setter.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            } // End catch
            #endregion
            if (sErr != "")
            { // Begin if
                sErr = sErr + "\r\n" + "Routine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } // End if
            // Returns "" on success; otherwise it returns the error text with the routine suffix.
            return sErr;
        } // End SetTagMeasDelay

        #endregion
    } // End class TagGroup
} // End namespace
