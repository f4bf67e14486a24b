/*
 * Loads simulator variable definitions from a sorted record set into the group's dictionaries,
 * then answers queries over the loaded variables. SetInSimulatorVarDef uses a per-column change
 * mask to choose which cached orders to reset and which Var fields to copy; it keys dicVar by
 * VarID text and dicVarByName by the upper-cased MID_Name, and stores the row order in m_arrOrder.
 * GetVariableList and SetAPEOCxsFullPath only see Var objects already held in dicVar. Each method
 * catches exceptions and returns their message, stack trace and routine name, so an empty string
 * means success.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace WelraRel
{
    /// <summary>
    /// 变量集合
    /// </summary>
    public partial class VarGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        #region 公有方法

        /// <summary>
        /// 在模拟器中设置变量
        /// </summary>
        /// <param name="iOrderIndex"></param>
        /// <param name="arrChanged">属性是否发生变化</param>
        /// <param name="rs">已结序的记录集</param>
        /// <param name="iMID"></param>
        /// <param name="sFilter"></param>
        /// <param name="sVIDs"></param>
        /// <returns>描述</returns>
        public string SetInSimulatorVarDef(short iOrderIndex, bool[] arrChanged, DataTable rs, int iMID, string sFilter, out string sVIDs)
        {
            string sResult = "";
            string sRemainFilter;
            // Both lists start as null so the EXIT cleanup can tell whether they were ever
            // created.
            List<string> lstVarIDKey = null;
            List<string> lstFilteredVids = null;

            // sVIDs stays empty on an early exit, on an exception, or when no row passes the model
            // and name filter.
            sVIDs = "";
            try
            {
                // 先处理特殊情形

                // 结序已改变，排序失效
                if (arrChanged[0] || arrChanged[1])
                {
                    // A change flagged at index 0 or 1 invalidates every cached order before any
                    // row is read.
                    InvalidateOrder();
                }

                // 刷新更新标记
                if (arrChanged[1])
                {
                    // Index 1 also refreshes the update flags, before the row loop sets Updated on
                    // each Var it touches.
                    InitUpdateFlag();
                }

                // 再处理一般情形

                if (rs.Rows.Count == 0)
                {
                    // An empty record set has no order to commit; with index 1 set, dangling
                    // variables are still deleted, and the method returns an empty result and
                    // empty sVIDs.
                    InvalidateOrder();
                    if (arrChanged[1])
                    {
                        DelDanglingVars();
                    }
                    goto EXIT;
                }

                // A non-empty return means the filter could not be converted and ends the call;
                // sRemainFilter is the part tested against each variable name further down.
                sResult = StringUtils.FilterToPattern(sFilter, out sRemainFilter);
                if (sResult.Length > 0)
                {
                    goto EXIT;
                }

                lstVarIDKey = new List<string>();
                lstFilteredVids = new List<string>();

                // Indexes 2 through 16 each stand for one column, and the same index chooses which
                // fields the row loop copies, so a new column needs both a ResetOrder block here
                // and a copy block below with the same index.
                if (arrChanged[2])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Name"));
                }

                if (arrChanged[3])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Description"));
                }

                if (arrChanged[4])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VarUnitsType"));
                }

                if (arrChanged[5])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VariableUnits"));
                }

                if (arrChanged[6])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "PhysicalTypeDisplayName"));
                }

                if (arrChanged[7])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "SourceTag"));
                }

                if (arrChanged[8])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "SourceTagType"));
                }

                if (arrChanged[9])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Critical"));
                }

                if (arrChanged[10])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "UnitsTypeInModel"));
                }

                if (arrChanged[11])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "UnitsInModel"));
                }

                if (arrChanged[12])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "SpecType"));
                }

                if (arrChanged[13])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "TargetTag"));
                }

                if (arrChanged[14])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "RTOResultsValue"));
                }

                if (arrChanged[15])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VariableType"));
                }

                if (arrChanged[16])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "MID"));
                }

                bool bExistingRecord;
                int iVarID;
                string sVarIDKey;
                Var oVar;
                string sName;
                string sVarFullName;

                foreach (DataRow rw in rs.Rows)
                {
                    bExistingRecord = false;

                    // 检索集合，获取结果结
                    // 没有则增加结
                    iVarID = (int)rw["VarID"];
                    // The cast throws if VarID is DBNull or not an int; the decimal text, e.g. 42
                    // gives "42", is the key used in dicVar, in the order string and as the value
                    // in dicVarByName.
                    sVarIDKey = iVarID.ToString();

                    if (dicVar.ContainsKey(sVarIDKey))
                    {
                        oVar = dicVar[sVarIDKey];
                    }
                    else
                    {
                        oVar = new Var();
                        dicVar.Add(sVarIDKey, oVar);
                        // Despite its name, bExistingRecord is true only for a Var created just
                        // now; false means it was already in dicVar.
                        bExistingRecord = true;
                    }
                    // Every row in the set is marked, whether its Var is new or reused.
                    oVar.Updated = true;

                    // 更新变量内容
                    oVar.VarID = iVarID;
                    // 增加索引Key
                    lstVarIDKey.Add(sVarIDKey);

                    if (arrChanged[2])
                    {
                        sName = rw["Name"].ToString();
                        sVarFullName = rw["MID"].ToString() + "_" + sName;

                        // For a reused Var, the old name entry is removed first, while oVar.Name
                        // still holds the previous name; assigning the new name first would leave
                        // the stale key behind.
                        if (!bExistingRecord)
                        {
                            dicVarByName.Remove(oVar.GetVarFullName().ToUpper());
                        }
                        // For MID 3 and Name "Flow" the key is "3_FLOW"; Add throws if another
                        // variable already holds that key, and the catch below then ends the whole
                        // call.
                        dicVarByName.Add(sVarFullName.ToUpper(), sVarIDKey);

                        oVar.Name.TheValue = sName;
                        oVar.Name.IsUserEntered = (bool)rw["NameUserEntered"];
                    }

                    if (arrChanged[3])
                    {
                        oVar.Description.TheValue = rw["Description"];
                        oVar.Description.IsUserEntered = (bool)rw["DescriptionUserEntered"];
                    }

                    if (arrChanged[4])
                    {
                        oVar.VarUnitsType.TheValue = rw["VarUnitsType"];
                        oVar.VarUnitsType.IsUserEntered = (bool)rw["VarUnitsTypeUserEntered"];
                    }

                    if (arrChanged[5])
                    {
                        oVar.VariableUnits.TheValue = rw["VariableUnits"];
                        oVar.VariableUnits.IsUserEntered = (bool)rw["VariableUnitsUserEntered"];
                    }

                    if (arrChanged[6])
                    {
                        // These three fields are plain strings rather than value-and-user-entered
                        // pairs, so DBNull is turned into an empty string.
                        if (rw["PhysicalTypeDisplayName"] == System.DBNull.Value)
                        {
                            oVar.PhysicalTypeDisplayName = "";
                        }
                        else
                        {
                            oVar.PhysicalTypeDisplayName = rw["PhysicalTypeDisplayName"].ToString();
                        }
                    }

                    if (arrChanged[7])
                    {
                        oVar.SourceTag.TheValue = rw["SourceTag"];
                        oVar.SourceTag.IsUserEntered = (bool)rw["SourceTagUserEntered"];
                    }

                    if (arrChanged[8])
                    {
                        oVar.SourceTagType.TheValue = rw["SourceTagType"];
                        oVar.SourceTagType.IsUserEntered = (bool)rw["SourceTagTypeUserEntered"];
                    }

                    if (arrChanged[9])
                    {
                        oVar.Critical.TheValue = rw["Critical"];
                        oVar.Critical.IsUserEntered = (bool)rw["CriticalUserEntered"];
                    }

                    if (arrChanged[10])
                    {
                        if (rw["UnitsTypeInModel"] == System.DBNull.Value)
                        {
                            oVar.UnitsTypeInModel = "";
                        }
                        else
                        {
                            oVar.UnitsTypeInModel = rw["UnitsTypeInModel"].ToString();
                        }
                    }

                    if (arrChanged[11])
                    {
                        if (rw["UnitsInModel"] == System.DBNull.Value)
                        {
                            oVar.UnitsInModel = "";
                        }
                        else
                        {
                            oVar.UnitsInModel = rw["UnitsInModel"].ToString();
                        }
                    }

                    if (arrChanged[12])
                    {
                        // SpecType, VariableType and MIDB are direct casts, so the columns must
                        // hold int, short and int values, or an InvalidCastException ends the
                        // call.
                        oVar.SpecType = (int)rw["SpecType"];
                    }

                    if (arrChanged[13])
                    {
                        oVar.TargetTag.TheValue = rw["TargetTag"];
                        oVar.TargetTag.IsUserEntered = (bool)rw["TargetTagUserEntered"];
                    }

                    if (arrChanged[14])
                    {
                        oVar.RTOResultsValue.TheValue = rw["RTOResultsValue"];
                        oVar.RTOResultsValue.IsUserEntered = (bool)rw["RTOResultsValueUserEntered"];
                    }

                    if (arrChanged[15])
                    {
                        oVar.VariableType = (short)rw["VariableType"];
                    }

                    if (arrChanged[16])
                    {
                        oVar.MIDB = (int)rw["MID"];
                    }

                    // iMID 0 disables the model test; otherwise a variable whose MIDB is 5 is
                    // skipped when iMID is 3. MIDB is refreshed from the row only when index 16 is
                    // set.
                    if ((iMID == 0 || oVar.MIDB == iMID))
                    {
                        if (StringUtils.IsVarNamesMatchFilter(oVar.Name.GetStringValue(), sRemainFilter))
                        {
                            lstFilteredVids.Add(sVarIDKey);
                        }
                    }

                } // 循环添加或更新每一个变量

                if (lstFilteredVids.Count > 0)
                {
                    // Matching keys are joined in record-set order with
                    // AOLConstants.StringSemicolon between them.
                    sVIDs = string.Join(AOLConstants.StringSemicolon, lstFilteredVids);
                }

                // The order string lists every row's key in the order of rs and replaces whatever
                // the iOrderIndex slot held.
                if (lstVarIDKey.Count > 0)
                {
                    // 提交结序
                    m_arrOrder[(int)iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstVarIDKey);
                }

                // 后处理特殊情形

                // 触发删除悬挂
                if (arrChanged[1])
                {
                    // This runs after every row has set Updated, so the flags it sees reflect this
                    // record set.
                    DelDanglingVars();
                }
            }
            catch (Exception exc)
            {
                // Rows handled before the failure stay applied to dicVar, but the order slot is
                // not committed and sVIDs stays empty.
                sResult = exc.Message + "\r\n" + exc.StackTrace;
            }
        // Reached by the early gotos, after a caught exception and after normal completion alike.
        EXIT:
            if (lstVarIDKey != null)
            {
                lstVarIDKey.Clear();
                lstVarIDKey = null;
            }
            if (lstFilteredVids != null)
            {
                lstFilteredVids.Clear();
                lstFilteredVids = null;
            }

            if (sResult.Length > 0)
            {
                // The routine name is added only to a non-empty message, so success still returns
                // an empty string.
                sResult += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        public string GetVariableList(int iMID, short iVariableType, out List<string> lstVariableName)
        {
            string sResult = "";
            // The list is created before the try, so the caller gets a non-null list even when an
            // error is returned.
            lstVariableName = new List<string>();

            try
            {
                // Names come back in dictionary enumeration order, not in any order stored in
                // m_arrOrder.
                foreach (Var var in dicVar.Values)
                {
                    if (var.MIDB == iMID && var.VariableType == iVariableType)
                    {
                        lstVariableName.Add(var.Name.GetStringValue());
                    }
                }
            }
            catch (Exception exc)
            {
                sResult = exc.Message + "\r\n" + exc.StackTrace;
            }

            if (sResult.Length > 0)
            {
                sResult += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        public string SetAPEOCxsFullPath(Dictionary<string, string> dicAPEOVarNamePathCxsNamePath, int iMID)
        {
            string result = "";
            try
            {
                string sVarName;
                foreach (Var var in dicVar.Values)
                {
                    // Variables of other models are left untouched.
                    if (var.MIDB == iMID)
                    {
                        // Only VariableType 2 gets a looked-up path; every other type in the model
                        // has the field cleared.
                        if (var.VariableType == 2)
                        {
                            sVarName = var.Name.GetStringValue();
                            // The lookup's own error text becomes this method's result, and its
                            // boolean output is discarded.
                            result = NameUtils.GetCxsVarFullNameByAPEOVarFullName(dicAPEOVarNamePathCxsNamePath, sVarName, out string sCxsFullName, out bool _);
                            // Stopping here leaves the variables visited so far updated and the
                            // rest unchanged.
                            if (result != "") goto EXIT;
                            var.APEOVarCxsFullName = sCxsFullName;
                        }
                        else
                        {
                            // Clearing the field keeps a path set by an earlier call from staying
                            // on a variable whose type is no longer 2.
                            var.APEOVarCxsFullName = "";
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                result = exc.Message + "\r\n" + exc.StackTrace;
            }

        EXIT:
            if (result != "") result += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return result;
        }

        #endregion
    }
}
