using System.Collections.Generic;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;

namespace Brisalin.IBOSS.PRD.Service.SystemModuleLogic
{
    public static partial class SystemModuleDAL
    {
        /// <summary>
        /// 按客户端所编辑表的行状态写入本账套的 dbTable：新增行插入，修改行、删除行按主键 key 更新、删除；
        /// 只写 cols 中表里有的列（新增行的空值留给默认值）。返回影响的行数
        /// </summary>
        private static int DefectSave(DataTable table, string dbTable, string key, SUserInfo sUserInfo, params string[] cols)
        {
            if (table == null)
                return 0;
            return DbHelper.InTransaction(() =>
            {
                int count = 0;
                foreach (DataRow row in table.Rows)
                {
                    DataRowState state = row.RowState;
                    if (state == DataRowState.Unchanged || state == DataRowState.Detached)
                        continue;
                    List<object> values = new List<object>();
                    string sql = "delete from " + dbTable;
                    if (state != DataRowState.Deleted)
                    {
                        sql = (state == DataRowState.Added ? "insert into " : "update ") + dbTable + " set AccountID = ?";
                        values.Add(sUserInfo.AccountID);
                        foreach (string col in cols)
                            if (table.Columns.Contains(col) && !(state == DataRowState.Added && row[col] is System.DBNull))
                            {
                                sql += ", " + col + " = ?";
                                values.Add(row[col]);
                            }
                    }
                    if (state != DataRowState.Added)
                    {
                        sql += " where " + key + " = ? and AccountID = ?";
                        values.Add(row[key, DataRowVersion.Original]);
                        values.Add(sUserInfo.AccountID);
                    }
                    count += DbHelper.ExecuteNonQuery(sql, values.ToArray());
                }
                return count;
            });
        }

        /// <summary>
        /// 保存缺陷
        /// </summary>
        public static int SaveDefectData(DataTable dataDefectData, SUserInfo sUserInfo)
        {
            return DefectSave(dataDefectData, "TP_MST_Defect", "DefectID", sUserInfo, "DefectCode", "DefectName", "DefectTypeID", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存缺陷扣分
        /// </summary>
        public static int SaveDefectDeduction(DataTable dataDefectDeduction, SUserInfo sUserInfo)
        {
            return DefectSave(dataDefectDeduction, "TP_MST_DefectDeduction", "DefectDeductionID", sUserInfo,
                "DefectDeductionCode", "DefectDeductionNum", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存缺陷罚分
        /// </summary>
        public static int SaveDefectFineData(DataTable dataDefectFineData, SUserInfo sUserInfo)
        {
            return DefectSave(dataDefectFineData, "TP_MST_DefectFine", "DefectFineID", sUserInfo, "DefectFineCode", "DefectFineValue", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存缺陷位置
        /// </summary>
        public static int SaveDefectPositionsData(DataTable dataDefectPositionData, SUserInfo sUserInfo)
        {
            return DefectSave(dataDefectPositionData, "TP_MST_DefectPosition", "DefectPositionID", sUserInfo,
                "DefectPositionCode", "DefectPositionName", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 在一个事务中保存罚分和扣分的关联组
        /// </summary>
        public static int SaveDefectRelation(DataTable dataDefectFineRelation, DataTable dataDefectDeductionRelation, SUserInfo sUserInfo)
        {
            return DbHelper.InTransaction(() =>
                DefectSave(dataDefectFineRelation, "TP_MST_DefectFineRelation", "DefectFineRelationID", sUserInfo, "DefectFineID", "DefectID", "DefectPositionID") +
                DefectSave(dataDefectDeductionRelation, "TP_MST_DefectDeductionRelation", "DefectDeductionRelationID", sUserInfo,
                    "DefectDeductionID", "DefectID", "DefectPositionID"));
        }

        /// <summary>
        /// 保存缺陷类型
        /// </summary>
        public static int SaveDefectTypeData(DataTable dataDefectData, SUserInfo sUserInfo)
        {
            return DefectSave(dataDefectData, "TP_MST_DefectType", "DefectTypeID", sUserInfo, "DefectTypeCode", "DefectTypeName", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存半成品缺陷位置
        /// </summary>
        public static int SaveScdefectPosition(DataTable dataDefectPositionData, SUserInfo sUserInfo)
        {
            return DefectSave(dataDefectPositionData, "TP_MST_ScDefectPosition", "ScDefectPositionID", sUserInfo,
                "DefectPositionCode", "DefectPositionName", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存半成品缺陷
        /// </summary>
        public static int SaveSemicheckDefect(DataTable dataDefectData, SUserInfo sUserInfo)
        {
            return DefectSave(dataDefectData, "TP_MST_SemiCheckDefect", "SemiCheckDefectID", sUserInfo,
                "SemiCheckTypeID", "DefectCode", "DefectName", "ValueFlag", "Remarks");
        }
    }
}
