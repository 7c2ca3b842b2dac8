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
        /// 保存主数据表格（限当前账套）：键列为空或不大于 0 的行新增，其余修改；只写表格中有的列，删除的行不管。返回写入行数
        /// </summary>
        private static int SaveMasterRows(DataTable table, SUserInfo user, string dbTable, string key, params string[] columns)
        {
            string[] cols = columns.Where(table.Columns.Contains).ToArray();
            string insert = "insert into " + dbTable + " (" + string.Join(", ", cols) + ", AccountID) values (" + string.Join("", cols.Select(c => "?, ")) + "?)";
            string update = "update " + dbTable + " set " + string.Join(", ", cols.Select(c => c + " = ?")) + " where AccountID = ? and " + key + " = ?";
            return DbHelper.InTransaction(() => table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).Sum(row =>
            {
                List<object> values = cols.Select(c => row[c]).ToList();
                values.Add(user.AccountID);
                if (row[key] == DBNull.Value || Convert.ToInt32(row[key]) <= 0)
                    return DbHelper.ExecuteNonQuery(insert, values.ToArray());
                values.Add(row[key]);
                return DbHelper.ExecuteNonQuery(update, values.ToArray());
            }));
        }

        /// <summary>
        /// 保存货物等级
        /// </summary>
        public static int SaveGoodsLevelData(DataTable datatGoodsLevelData, SUserInfo sUserInfo)
        {
            return SaveMasterRows(datatGoodsLevelData, sUserInfo, "TP_MST_GoodsLevel", "GoodsLevelID",
                "GoodsLevelCode", "GoodsLevelName", "GoodsLevelTypeID", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存货物类型，再按编码重设账套中各类型的叶子标记（有下级编码的不是叶子）
        /// </summary>
        public static int SaveGoodsTypeData(DataTable dataGoodsTypeData, SUserInfo sUserInfo)
        {
            return DbHelper.InTransaction(() =>
            {
                int count = SaveMasterRows(dataGoodsTypeData, sUserInfo, "TP_MST_GoodsType", "GoodsTypeID",
                    "GoodsTypeCode", "GoodsTypeName", "ValueFlag", "Remarks");
                DbHelper.ExecuteNonQuery("update TP_MST_GoodsType t set LeafFlag = not exists (select 1 from TP_MST_GoodsType c " +
                    "where c.AccountID = t.AccountID and c.GoodsTypeCode like concat(t.GoodsTypeCode, '_%')) where t.AccountID = ?", sUserInfo.AccountID);
                return count;
            });
        }

        /// <summary>
        /// 保存模具类型
        /// </summary>
        public static int SavetGMouldTypeData(DataTable datatGMouldTypeData, SUserInfo sUserInfo)
        {
            return SaveMasterRows(datatGMouldTypeData, sUserInfo, "TP_MST_GMouldType", "GMouldTypeID",
                "GMouldTypeCode", "GMouldTypeName", "ValueFlag", "Remarks");
        }
    }
}
