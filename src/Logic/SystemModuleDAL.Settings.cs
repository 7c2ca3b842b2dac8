using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.SystemModuleLogic
{
    public static partial class SystemModuleDAL
    {
        /// <summary>
        /// 在一个事务中保存 data 的各行（删除的行不管）到 table 的 columns（data 中没有的列不管）：
        /// idColumn 为空或 0 的行新增，交给 added 新主键；其余按主键修改。
        /// sUserInfo 不为 null 时新增的行属于其账套，只改其账套的行。返回新增和修改的行数。
        /// </summary>
        private static int SaveRows(DataTable data, string table, string idColumn, SUserInfo sUserInfo, Action<object> added, params string[] columns)
        {
            string[] cols = columns.Where(data.Columns.Contains).ToArray();
            string[] insertCols = sUserInfo == null ? cols : cols.Concat(new[] { "AccountID" }).ToArray();
            string where = (sUserInfo == null ? "" : "AccountID = ? and ") + idColumn + " = ?";
            return DbHelper.InTransaction(() =>
            {
                int count = 0;
                foreach (DataRow row in data.Select())
                {
                    List<object> values = cols.Select(c => row[c]).ToList();
                    if (sUserInfo != null)
                        values.Add(sUserInfo.AccountID);
                    string id = data.Columns.Contains(idColumn) ? row[idColumn] + "" : "";
                    if (id == "" || id == "0")
                    {
                        object newID = DbHelper.ExecuteScalar("insert into " + table + " (" + string.Join(", ", insertCols) + ") values (" +
                            string.Join(", ", insertCols.Select(c => "?")) + "); select last_insert_id()", values.ToArray());
                        if (added != null)
                            added(newID);
                        count++;
                    }
                    else
                    {
                        values.Add(id);
                        count += DbHelper.ExecuteNonQuery("update " + table + " set " + string.Join(", ", cols.Select(c => c + " = ?")) + " where " + where, values.ToArray());
                    }
                }
                return count;
            });
        }

        /// <summary>
        /// 换掉报表的来源工序：dsSourse 第一个表的 ProcedureID 列中本账套的工序
        /// </summary>
        private static void SaveRptSources(int rptProcedureID, DataSet dsSourse, SUserInfo sUserInfo)
        {
            DbHelper.ExecuteNonQuery("delete from TP_MST_RptSourceProcedure where RptProcedureID = ?", rptProcedureID);
            foreach (DataRow row in dsSourse.Tables[0].Select())
                DbHelper.ExecuteNonQuery("insert ignore into TP_MST_RptSourceProcedure (RptProcedureID, ProcedureID) " +
                    "select ?, ProcedureID from TP_MST_Procedure where ProcedureID = ? and AccountID = ?", rptProcedureID, row["ProcedureID"], sUserInfo.AccountID);
        }

        /// <summary>
        /// 新增报表定义及其来源工序，返回新的 RptProcedureID
        /// </summary>
        public static int AddRptProcedure(RptProcedureEntity rptProcedureEntity, DataSet dsSourse, SUserInfo sUserInfo)
        {
            return DbHelper.InTransaction(() =>
            {
                int id = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_MST_RptProcedure (AccountID, RptProcedureCode, RptProcedureName, ValueFlag) " +
                    "values (?, ?, ?, ifnull(?, 1)); select last_insert_id()", sUserInfo.AccountID, rptProcedureEntity.RptProcedureCode,
                    rptProcedureEntity.RptProcedureName, rptProcedureEntity.ValueFlag));
                SaveRptSources(id, dsSourse, sUserInfo);
                return id;
            });
        }

        /// <summary>
        /// 保存账套：新账套同时建用户 admin，密码为 defaultPassword，以便登录。返回保存的行数
        /// </summary>
        public static int SaveAccountData(DataTable accountData, string defaultPassword, SUserInfo sUserInfo)
        {
            return SaveRows(accountData, "TP_MST_Account", "AccountID", null,
                id => DbHelper.ExecuteNonQuery("insert into TP_MST_User (AccountID, UserCode, UserName, Password) values (?, 'admin', 'Administrator', ?)", id, defaultPassword),
                "AccountCode", "AccountName", "ValueFlag");
        }

        /// <summary>
        /// 保存账套内的数据字典，返回保存的行数
        /// </summary>
        public static int SaveDictionaryData(SUserInfo sUserInfo, DataTable dataDictionaryData)
        {
            return SaveRows(dataDictionaryData, "TP_MST_DataDictionary", "DictionaryID", sUserInfo, null,
                "DictionaryType", "DictionaryValue", "DisplayNo", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存账套内的公司标识，返回保存的行数
        /// </summary>
        public static int SaveLogoData(DataTable datatLogoData, SUserInfo sUserInfo)
        {
            return SaveRows(datatLogoData, "TP_MST_Logo", "LogoID", sUserInfo, null, "LogoCode", "LogoName", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 按 SettingCode 改账套内系统参数的值，返回改的行数
        /// </summary>
        public static int SaveSystemData(DataTable datatSystemData, SUserInfo sUserInfo)
        {
            return DbHelper.InTransaction(() => datatSystemData.Select().Sum(row => DbHelper.ExecuteNonQuery(
                "update TP_MST_SystemSetting set SettingValue = ? where AccountID = ? and SettingCode = ?", row["SettingValue"], sUserInfo.AccountID, row["SettingCode"])));
        }

        /// <summary>
        /// 停用账套内的报表定义，返回改的行数
        /// </summary>
        public static int StopRptProcedure(RptProcedureEntity rptProcedureEntity, SUserInfo sUserInfo)
        {
            return DbHelper.ExecuteNonQuery("update TP_MST_RptProcedure set ValueFlag = 0 where RptProcedureID = ? and AccountID = ?",
                rptProcedureEntity.RptProcedureID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 修改账套内的报表定义并换掉其来源工序，返回改的行数（不是本账套的为 0，不动来源工序）
        /// </summary>
        public static int UpdateRptProcedure(RptProcedureEntity rptProcedureEntity, DataSet dsSourse, SUserInfo sUserInfo)
        {
            return DbHelper.InTransaction(() =>
            {
                int count = DbHelper.ExecuteNonQuery("update TP_MST_RptProcedure set RptProcedureCode = ?, RptProcedureName = ?, ValueFlag = ifnull(?, ValueFlag) " +
                    "where RptProcedureID = ? and AccountID = ?", rptProcedureEntity.RptProcedureCode, rptProcedureEntity.RptProcedureName,
                    rptProcedureEntity.ValueFlag, rptProcedureEntity.RptProcedureID, sUserInfo.AccountID);
                if (count > 0)
                    SaveRptSources(rptProcedureEntity.RptProcedureID, dsSourse, sUserInfo);
                return count;
            });
        }
    }
}
