using System;
using System.Reflection;
using System.Data;

namespace WelraRel {
    /// <summary>This object is a bit unusual, since it is a collection of variables.  The ProjectData object has a collection of
    /// it's own, VarGroups, since there are two different ways to create and use a VarGroup.
    /// Typically when a VarGroup is created as a member of a ProjectData object it does not contain all the variables in the model. 
    /// It only needs to contain the variables that were listed in the
    /// issue. In that respect it is like an ordinary DataRecordGroup. On the other hand a VarGroup can be created to represent all the
    /// variables in the model. In this siduation the VarGroup is very usefull as an object that contains all the knowledge of the model.
    /// It build on the DataRecordGroup a lot of functionality to retrieve, give names and units, and query variables.
    /// !!note that the VarGroup should never contain a variable that is not already in the dictionary!!</summary>
    public partial class VarGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable {

        #region string SetVarVariableUnits(DataTable rs)
        /// <summary>This method sets the VariableUnits for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, VariableUnits and VariableUnitsUserEntered</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarVariableUnits(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                // An empty table skips the loop and returns "". A null rs throws at rs.Rows inside
                // the try, so it comes back as an error message rather than an exception. If a
                // VarID appears twice, the later row's values win.
                foreach (DataRow row in rs.Rows) {
                    // The cast unboxes, so VarID must hold a boxed Int32. A DBNull, a string such
                    // as "7", or an Int64 or Int16 column throws InvalidCastException, which the
                    // catch turns into the returned message. Every setter in this class reads
                    // VarID this same way.
                    VarID = (int)row["VarID"];
                    // Keys in dicVar are the decimal text of the ID, so 42 looks up "42". An entry
                    // stored under a different form such as "042" would never match.
                    key = VarID.ToString();
                    // These setters only update variables that are already in dicVar and never
                    // create one. The set of variables must be built before any of them runs.
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        // An unknown ID stops the loop at this row and is never added to dicVar.
                        // Rows before it have already been applied and are not rolled back, so on
                        // failure the group holds a mix of new and old values. Rows after it are
                        // never read.
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    // The cell object is assigned unchanged, with no type conversion. A database
                    // null arrives as DBNull.Value, not null.
                    var.VariableUnits.TheValue = row["VariableUnits"];
                    // This cast runs after TheValue has already been set. A DBNull or non-boolean
                    // flag cell therefore leaves this variable with the new value but its old
                    // IsUserEntered, and the catch then ends the load.
                    var.VariableUnits.IsUserEntered = (bool)row["VariableUnitsUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                // Exceptions are returned as text and never rethrown, so the caller has to test
                // for a non-empty result. A column name missing from the table raises
                // ArgumentException and lands here too. The stack trace makes the message span
                // several lines.
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            // The routine suffix is added only on error, so success stays exactly "". With the
            // default reflection text it reads like "VarGroup.System.String
            // SetVarVariableUnits(System.Data.DataTable)", which tells the caller which setter
            // failed.
            if (msg!="")msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion

        #region string SetVarUnitsInModel(DataTable rs)
        /// <summary>This method sets the UnitsInModel for each Var with the data given
        /// in rs. The rs should contain at least two columns, VarID and UnitsInModel.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarUnitsInModel(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    // For a database null the DataRow indexer yields DBNull.Value, which takes the
                    // ToString branch, and DBNull.ToString() gives "". A null cell is therefore
                    // stored as an empty string either way. UnitsInModel is a plain string with no
                    // user-entered flag.
                    if (row["UnitsInModel"] == null)
                        var.UnitsInModel = "";
                    else var.UnitsInModel = row["UnitsInModel"].ToString();
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg!="")msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion

        #region string SetVarUnitsTypeInModel(DataTable rs)
        /// <summary>This method sets the UnitsTypeInModel for each Var with the data given
        /// in rs. The rs should contain at least two columns, VarID and UnitsTypeInModel.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarUnitsTypeInModel(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    // This uses the same rule as UnitsInModel: a database null reaches ToString
                    // and is stored as "".
                    if (row["UnitsTypeInModel"] == null)
                        var.UnitsTypeInModel = "";
                    else var.UnitsTypeInModel = row["UnitsTypeInModel"].ToString();
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg!="")msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion

        #region string SetVarSpecType(DataTable rs)
        /// <summary>This method sets the SpecType for each Var with the data given
        /// in rs. The rs should contain at least two columns, VarID and SpecType.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarSpecType(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    // Parsing the cell's text accepts any column type that prints as an integer,
                    // for example an int 3 or a string "3". A decimal 3.5 or a DBNull (whose text
                    // is "") throws FormatException, and a value above 2147483647 throws
                    // OverflowException; both end the load through the catch. SpecType has no
                    // user-entered flag, so this table needs only VarID and SpecType.
                    var.SpecType = int.Parse(row["SpecType"].ToString());
                }  //loop all records
            }
            catch(Exception e) {
                // A parse failure in SpecType arrives here without the VarID of the bad row. Rows
                // before it are already set.
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg!="")msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion

        #region string SetVarParameterPair(DataTable rs)
        /// <summary>This method sets the ParameterPair for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, ParameterPair and ParameterPairUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarParameterPair(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    // Only the row's own VarID is looked up in dicVar. The ParameterPair cell is
                    // stored as it stands, without any lookup.
                    var.ParameterPair.TheValue = row["ParameterPair"];
                    var.ParameterPair.IsUserEntered = (bool)row["ParameterPairUserEntered"];
                }  //loop all records
            }
            catch (Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg!="")msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion

        #region string SetVarPairedTo(DataTable rs)
        /// <summary>This method sets the PairedTo for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, PairedTo and PairedToUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarPairedTo(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    // As with ParameterPair, the PairedTo cell is stored without a lookup. The
                    // variable it refers to does not have to be loaded first.
                    var.PairedTo.TheValue = row["PairedTo"];
                    var.PairedTo.IsUserEntered = (bool)row["PairedToUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion

        #region string SetVarSecMeas(DataTable rs)
        /// <summary>This method sets the SecMeas for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, SecMeas and SecMeasUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarSecMeas(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    // A table must supply both SecMeas and SecMeasUserEntered under exactly these
                    // names. If either is absent, the first row throws and nothing is set.
                    var.SecMeas.TheValue = row["SecMeas"];
                    var.SecMeas.IsUserEntered = (bool)row["SecMeasUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion

        #region string SetVarAlternateTo(DataTable rs)
        /// <summary>This method sets the AlternateTo for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, AlternateTo and AlternateToUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarAlternateTo(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    var.AlternateTo.TheValue = row["AlternateTo"];
                    var.AlternateTo.IsUserEntered = (bool)row["AlternateToUserEntered"];
                }  //loop all records
            }
            catch (Exception e) {
                // Cast, parse and missing-column errors do not name the VarID of the failing row.
                // Only the unknown-ID message carries the ID, so a bad cell must be found from the
                // exception text alone.
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion

        #region string SetVarOverrideValue(DataTable rs)
        /// <summary>This method sets the OverrideValue for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, OverrideValue and OverrideValueUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarOverrideValue(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    // OverrideValue and OverrideFlag come from separate tables and methods, so
                    // loading one never changes the other.
                    var.OverrideValue.TheValue = row["OverrideValue"];
                    var.OverrideValue.IsUserEntered = (bool)row["OverrideValueUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion

        #region string SetVarOverrideFlag(DataTable rs)
        /// <summary>This method sets the OverrideFlag for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, OverrideFlag and OverrideFlagUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarOverrideFlag(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    // The flag is kept as the raw cell object and is not cast to bool. Only
                    // OverrideFlagUserEntered must be a boolean column, so a DBNull is accepted
                    // here but throws in the next line.
                    var.OverrideFlag.TheValue = row["OverrideFlag"];
                    var.OverrideFlag.IsUserEntered = (bool)row["OverrideFlagUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion

        #region string SetVarParamValue(DataTable rs)
        /// <summary>This method sets the ParamValue for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, ParamValue and ParamValueUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarParamValue(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    var.ParamValue.TheValue = row["ParamValue"];
                    var.ParamValue.IsUserEntered = (bool)row["ParamValueUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion

        #region string SetVarParamFlag(DataTable rs)
        /// <summary>This method sets the ParamFlag for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, ParamFlag and ParamFlagUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarParamFlag(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    // As with OverrideFlag, ParamFlag is stored uncast. A DBNull here is accepted,
                    // while a DBNull in ParamFlagUserEntered throws.
                    var.ParamFlag.TheValue = row["ParamFlag"];
                    var.ParamFlag.IsUserEntered = (bool)row["ParamFlagUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion

        #region string SetVarBoundsUpper1Tag(DataTable rs)
        /// <summary>This method sets the BoundsUpper1Tag for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, BoundsUpper1Tag and BoundsUpper1TagUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarBoundsUpper1Tag(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    // Each of the four bound tags (Upper1, Upper2, Lower1, Lower2) is loaded by
                    // its own method. One table can refresh Upper1 without touching the other
                    // three.
                    var.BoundsUpper1Tag.TheValue = row["BoundsUpper1Tag"];
                    var.BoundsUpper1Tag.IsUserEntered = (bool)row["BoundsUpper1TagUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion

        #region string SetVarBoundsUpper2Tag(DataTable rs)
        /// <summary>This method sets the BoundsUpper2Tag for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, BoundsUpper2Tag and BoundsUpper2TagUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarBoundsUpper2Tag(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    // Each row only overwrites, so calling again with a corrected table brings
                    // every listed variable to its row's value. This holds even after a partial
                    // load stopped by an unknown ID.
                    var.BoundsUpper2Tag.TheValue = row["BoundsUpper2Tag"];
                    var.BoundsUpper2Tag.IsUserEntered = (bool)row["BoundsUpper2TagUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion

        #region string SetVarBoundsLower1Tag(DataTable rs)
        /// <summary>This method sets the BoundsLower1Tag for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, BoundsLower1Tag and BoundsLower1TagUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarBoundsLower1Tag(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    var.BoundsLower1Tag.TheValue = row["BoundsLower1Tag"];
                    var.BoundsLower1Tag.IsUserEntered = (bool)row["BoundsLower1TagUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion

        #region string SetVarBoundsLower2Tag(DataTable rs)
        /// <summary>This method sets the BoundsLower2Tag for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, BoundsLower2Tag and BoundsLower2TagUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarBoundsLower2Tag(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    var.BoundsLower2Tag.TheValue = row["BoundsLower2Tag"];
                    var.BoundsLower2Tag.IsUserEntered = (bool)row["BoundsLower2TagUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion

        #region string SetVarBoundsUpper1Flag(DataTable rs)
        /// <summary>This method sets the BoundsUpper1Flag for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, BoundsUpper1Flag and BoundsUpper1FlagUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarBoundsUpper1Flag(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    // Tags and flags for a bound come from separate setters, and this method does
                    // not read BoundsUpper1Tag. The two can be loaded in either order.
                    var.BoundsUpper1Flag.TheValue = row["BoundsUpper1Flag"];
                    var.BoundsUpper1Flag.IsUserEntered = (bool)row["BoundsUpper1FlagUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion
 
        #region string SetVarBoundsUpper2Flag(DataTable rs)
        /// <summary>This method sets the BoundsUpper2Flag for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, BoundsUpper2Flag and BoundsUpper2FlagUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarBoundsUpper2Flag(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    var.BoundsUpper2Flag.TheValue = row["BoundsUpper2Flag"];
                    var.BoundsUpper2Flag.IsUserEntered = (bool)row["BoundsUpper2FlagUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion
 
        #region string SetVarBoundsLower1Flag(DataTable rs)
        /// <summary>This method sets the BoundsLower1Flag for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, BoundsLower1Flag and BoundsLower1FlagUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarBoundsLower1Flag(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    var.BoundsLower1Flag.TheValue = row["BoundsLower1Flag"];
                    var.BoundsLower1Flag.IsUserEntered = (bool)row["BoundsLower1FlagUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion
 
        #region string SetVarBoundsLower2Flag(DataTable rs)
        /// <summary>This method sets the BoundsLower2Flag for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, BoundsLower2Flag and BoundsLower2FlagUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarBoundsLower2Flag(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    var.BoundsLower2Flag.TheValue = row["BoundsLower2Flag"];
                    var.BoundsLower2Flag.IsUserEntered = (bool)row["BoundsLower2FlagUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion

        #region string SetVarOptCaseValidityUpperLimit(DataTable rs)
        /// <summary>This method sets the OptCaseValidityUpperLimit for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, OptCaseValidityUpperLimit and OptCaseValidityUpperLimitUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarOptCaseValidityUpperLimit(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    // No comparison with OptCaseValidityLowerLimit is made here. The two limits
                    // can be loaded in either order, and a table may set just one of them.
                    var.OptCaseValidityUpperLimit.TheValue = row["OptCaseValidityUpperLimit"];
                    var.OptCaseValidityUpperLimit.IsUserEntered = (bool)row["OptCaseValidityUpperLimitUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion
 
        #region string SetVarOptCaseValidityLowerLimit(DataTable rs)
        /// <summary>This method sets the OptCaseValidityLowerLimit for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, OptCaseValidityLowerLimit and OptCaseValidityLowerLimitUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarOptCaseValidityLowerLimit(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    var.OptCaseValidityLowerLimit.TheValue = row["OptCaseValidityLowerLimit"];
                    var.OptCaseValidityLowerLimit.IsUserEntered = (bool)row["OptCaseValidityLowerLimitUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion

        #region string SetVarStep(DataTable rs)
        /// <summary>This method sets the Step for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, Step and StepUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarStep(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    // The column is named "Step" but the property is Step_Renamed. The table
                    // column and the Var member must each keep their own name for this mapping to
                    // hold.
                    var.Step_Renamed.TheValue = row["Step"];
                    var.Step_Renamed.IsUserEntered = (bool)row["StepUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion

        #region string SetVarStepCase(DataTable rs)
        /// <summary>This method sets the StepCase for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, StepCase and StepCaseUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarStepCase(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    var.StepCase.TheValue = row["StepCase"];
                    var.StepCase.IsUserEntered = (bool)row["StepCaseUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion

        #region string SetVarStartPosition(DataTable rs)
        /// <summary>This method sets the StartPosition for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, StartPosition and StartPositionUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarStartPosition(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    var.StartPosition.TheValue = row["StartPosition"];
                    var.StartPosition.IsUserEntered = (bool)row["StartPositionUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion

        #region string SetVarOptDV(DataTable rs)
        /// <summary>This method sets the OptDV for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, OptDV and OptDVUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarOptDV(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    // OptDV, CtrlDV1, CtrlDV2 and CtrlDV3 each have their own setter and table.
                    // Variables not listed in a table keep whatever values they already had.
                    var.OptDV.TheValue = row["OptDV"];
                    var.OptDV.IsUserEntered = (bool)row["OptDVUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion
 
        #region string SetVarCtrlDV1(DataTable rs)
        /// <summary>This method sets the CtrlDV1 for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, CtrlDV1 and CtrlDV1UserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarCtrlDV1(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    // CtrlDV1UserEntered must be a boolean column. The CtrlDV1 cell itself may be
                    // of any type, DBNull included.
                    var.CtrlDV1.TheValue = row["CtrlDV1"];
                    var.CtrlDV1.IsUserEntered = (bool)row["CtrlDV1UserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion
 
        #region string SetVarCtrlDV2(DataTable rs)
        /// <summary>This method sets the CtrlDV2 for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, CtrlDV2 and CtrlDV2UserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarCtrlDV2(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    var.CtrlDV2.TheValue = row["CtrlDV2"];
                    var.CtrlDV2.IsUserEntered = (bool)row["CtrlDV2UserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion
 
        #region string SetVarCtrlDV3(DataTable rs)
        /// <summary>This method sets the CtrlDV3 for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, CtrlDV3 and CtrlDV3UserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarCtrlDV3(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    var.CtrlDV3.TheValue = row["CtrlDV3"];
                    var.CtrlDV3.IsUserEntered = (bool)row["CtrlDV3UserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion

        #region string SetVarOptDVFlag(DataTable rs)
        /// <summary>This method sets the OptDVFlag for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, OptDVFlag and OptDVFlagUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarOptDVFlag(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    // Like the other flag setters, OptDVFlag is not cast, so any cell type is
                    // stored as it is.
                    var.OptDVFlag.TheValue = row["OptDVFlag"];
                    var.OptDVFlag.IsUserEntered = (bool)row["OptDVFlagUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion
 
        #region string SetVarCtrlDV1Flag(DataTable rs)
        /// <summary>This method sets the CtrlDV1Flag for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, CtrlDV1Flag and CtrlDV1FlagUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarCtrlDV1Flag(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    var.CtrlDV1Flag.TheValue = row["CtrlDV1Flag"];
                    var.CtrlDV1Flag.IsUserEntered = (bool)row["CtrlDV1FlagUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion
 
        #region string SetVarCtrlDV2Flag(DataTable rs)
        /// <summary>This method sets the CtrlDV2Flag for each Var with the data given
        /// in rs. The rs should contain at least three columns, VarID, CtrlDV2Flag and CtrlDV2FlagUserEntered.</summary>
        /// <returns>empty string if no problems, error text if problems</returns>
        public string SetVarCtrlDV2Flag(DataTable rs) {
            string msg = "";
            try {
                Var var;
                int VarID;
                string key;  //the key for the dictionary
                foreach (DataRow row in rs.Rows) {
                    VarID = (int)row["VarID"];
                    key = VarID.ToString();
                    if (dicVar.ContainsKey(key))
                        var = dicVar[key];
                    else {
                        msg = "Variable ID(" + key + ") not recognized.";
                        break;
                    }
                    var.CtrlDV2Flag.TheValue = row["CtrlDV2Flag"];
                    var.CtrlDV2Flag.IsUserEntered = (bool)row["CtrlDV2FlagUserEntered"];
                }  //loop all records
            }
            catch(Exception e) {
                msg = e.Message + "\r\n" + e.StackTrace;
            }
            if (msg != "") msg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return msg;
        }
        #endregion
    }  //class VarGroup : GroupWithOrder, IProjectDataRecordGroup
}
