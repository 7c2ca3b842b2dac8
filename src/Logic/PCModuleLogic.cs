/*
 * Builds the read queries for production lines, grouting lines and their mould positions, mould
 * action records and history, line orders, class settings, procedures and daily grouting reports.
 * Most go through the private Find, which appends one and-clause per non-empty pair and binds the
 * values by position. For that reason each base select ends in "where 1 = 1". Periods and Classes
 * fix the joins for the record, history and class queries. The other methods call
 * DbHelper.GetDataSet directly, with several statements when they return more than one table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.ConfigModule;
using Brisalin.IBOSS.PRD.WCF.DataModels.PCModule;

namespace Brisalin.IBOSS.PRD.Service.PCModuleLogic
{
    /// <summary>
    /// 生产控制的查询
    /// </summary>
    public class PCModuleLogic
    {
        /// <summary>
        /// sql 加上条件（pairs: 列, 值, ...；值为 null 或空的不用）：编码按前缀、名称按包含、以比较符结尾的列照写，其余相等
        /// </summary>
        private static DataSet Find(string sql, string orderBy, params object[] pairs)
        {
            List<object> values = new List<object>();
            for (int i = 0; i < pairs.Length; i += 2)
                if (pairs[i + 1] + "" != "")
                {
                    string c = (string)pairs[i];
                    // The column's ending picks the operator. "x.BeginTime <=" ends in "=" and
                    // becomes "x.BeginTime <= ?". A column ending in Code gets a prefix like, one
                    // ending in Name a substring like, and anything else "= ?". A trailing "=" is
                    // also how a Code column gets an exact match, as with "d.GroutingUserCode =".
                    sql += " and " + c + (c.EndsWith("=") ? " ?" : c.EndsWith("Code") ? " like concat(?, '%')" : c.EndsWith("Name") ? " like concat('%', ?, '%')" : " = ?");
                    values.Add(pairs[i + 1]);
                }
            // orderBy is raw SQL placed after "order by", so it may list several columns.
            return DbHelper.GetDataSet(sql + " order by " + orderBy, values.ToArray());
        }

        #region 生产线

        /// <summary>
        /// 生产线（表 0）与其工序（表 1）
        /// </summary>
        public static DataSet GetProductionLineDetail(int lineID)
            => DbHelper.GetDataSet("select * from TP_PC_ProductionLine where ProductionLineID = ?; select ProcedureID, ProcedureCode, ProcedureName, DisplayNo, ValueFlag " +
                "from TP_MST_Procedure where ProductionLineID = ? order by DisplayNo, ProcedureCode", lineID, lineID);

        public static DataSet SearchProductionLine(ProductionLineEntity productionLine, SUserInfo user)
        {
            // ProductionLineCode is the sort order, and the account pair comes first; the three
            // flags are exact matches and apply only when the entity gives a non-empty value.
            return Find("select ProductionLineID, ProductionLineCode, ProductionLineName, ProductionFlag, ReadyFlag, ValueFlag, Remarks from TP_PC_ProductionLine where 1 = 1",
                "ProductionLineCode", "AccountID", user.AccountID, "ProductionLineCode", productionLine.ProductionLineCode, "ProductionLineName", productionLine.ProductionLineName,
                "ValueFlag", productionLine.ValueFlag, "ProductionFlag", productionLine.ProductionFlag, "ReadyFlag", productionLine.ReadyFlag);
        }

        #endregion

        #region 生产工段

        /// <summary>
        /// 成型线，LineOPTimeStamp 为其并发戳，MouldCount 为模位数
        /// </summary>
        public static DataSet GetGroutingLine(GroutingLineEntity ginfo, SUserInfo user)
            => Find("select l.GroutingLineID, l.GroutingLineCode, l.GroutingLineName, l.GMouldTypeID, t.GMouldTypeName, l.ValueFlag, l.Remarks, l.OPTimeStamp LineOPTimeStamp, " +
                "(select count(*) from TP_PC_GroutingLineDetail d where d.GroutingLineID = l.GroutingLineID) MouldCount from TP_PC_GroutingLine l " +
                "left join TP_MST_GMouldType t on t.GMouldTypeID = l.GMouldTypeID where 1 = 1", "l.GroutingLineCode", "l.AccountID", user.AccountID,
                "l.GroutingLineID", ginfo.GroutingLineID > 0 ? (object)ginfo.GroutingLineID : null, "l.GroutingLineCode", ginfo.GroutingLineCode,
                "l.GroutingLineName", ginfo.GroutingLineName, "l.GMouldTypeID", ginfo.GMouldTypeID, "l.ValueFlag", ginfo.ValueFlag);

        /// <summary>
        /// 线 gid 或 gids（逗号分隔）中各线的模位；DetailStatus 1 投产 2 停产 3 告修 4 变更中 5 卸模。
        /// PurviewTypeId 非 0 时只取用户有该类数据权限（PurviewID 为线）的线
        /// </summary>
        public static DataSet GetGroutingLineDetailByMainId(int gid, string gids, int PurviewTypeId, SUserInfo user)
            => DbHelper.GetDataSet("select d.GroutingLineDetailID, d.GroutingLineID, l.GroutingLineCode, l.GroutingLineName, l.GMouldTypeID, l.OPTimeStamp LineOPTimeStamp, " +
                "d.GroutingMouldCode, d.MouldID, d.MouldCode, if(d.MouldID is null, '0', '1') MouldSource, d.GoodsID, g.GoodsCode, g.GoodsName, d.MouldOutputNo, " +
                "d.StandardGroutingCount, d.GroutingCount, d.DetailStatus, d.OPTimeStamp, d.Remarks from TP_PC_GroutingLineDetail d " +
                "join TP_PC_GroutingLine l on l.GroutingLineID = d.GroutingLineID left join TP_MST_Goods g on g.GoodsID = d.GoodsID " +
                "where l.AccountID = ? and (d.GroutingLineID = ? or find_in_set(d.GroutingLineID, ?)) and (? = 0 or d.GroutingLineID in " +
                "(select PurviewID from TP_MST_UserPurview where UserID = ? and PurviewType = ?)) order by l.GroutingLineCode, d.GroutingMouldCode",
                user.AccountID, gid, gids ?? "", PurviewTypeId, user.UserID, PurviewTypeId);

        /// <summary>
        /// The user columns are renamed with a Grouting prefix; GroutingUserID is the column
        /// SaveLine reads back when it replaces a line's operators.
        /// </summary>
        public static DataSet GetGroutingLineUserDetailByMainId(int GroutingLineID)
            => DbHelper.GetDataSet("select x.GroutingLineID, u.UserID GroutingUserID, u.UserCode GroutingUserCode, u.UserName GroutingUserName " +
                "from TP_PC_GroutingLineUser x join TP_MST_User u on u.UserID = x.UserID where x.GroutingLineID = ? order by u.UserCode", GroutingLineID);

        #endregion

        #region 配模记录与历史

        // 与时间段 [start, end] 相交的记录或历史行
        private static DataSet Periods(string table, object account, object gid, object did, object start, object end, object type = null)
            => Find("select x.*, l.GroutingLineCode, d.GroutingMouldCode from " + table + " x join TP_PC_GroutingLine l on l.GroutingLineID = x.GroutingLineID " +
                "left join TP_PC_GroutingLineDetail d on d.GroutingLineDetailID = x.GroutingLineDetailID where 1 = 1", "x.BeginTime desc", "l.AccountID", account,
                "x.GroutingLineID", gid, "x.GroutingLineDetailID", did, "x.BeginTime <=", end, "coalesce(x.EndTime, now()) >=", start, "x.GMouldRecordType", type);

        /// <summary>
        /// 模位动作记录（GMouldRecordType 1 停产 2 告修 3 换模 4 换订单 5 整线变更 6 卸模；EndTime 空为进行中）
        /// </summary>
        public static DataSet GetMouldRecordByMainId(int? gid, int? did, DateTime? TimeStart, DateTime? TimeEnd, SUserInfo user)
            => Periods("TP_PC_GMouldRecord", user.AccountID, gid, did, TimeStart, TimeEnd);

        /// <summary>
        /// 配模历史：模位上的模具与品名及其期间
        /// </summary>
        public static DataSet GetMouldHistoryByMainId(int? gid, int? did, DateTime? TimeStart, DateTime? TimeEnd, SUserInfo user)
            => Periods("TP_PC_GMouldHistory", user.AccountID, gid, did, TimeStart, TimeEnd);

        /// <summary>
        /// 按实体的线、模位、类型与 BeginTime-EndTime 时间段查动作记录
        /// </summary>
        public static DataSet GetGMouldRecordInfoByMainId(GMouldRecordEntity entity)
            => Periods("TP_PC_GMouldRecord", null, entity.GroutingLineID, entity.GroutingLineDetailID, entity.BeginTime, entity.EndTime, entity.GMouldRecordType);

        /// <summary>
        /// 线在投产时间生效的工单（表 0）与下一工单（表 1）
        /// </summary>
        public static DataSet GetLineChange(GetLineChangeEntity glcEntity, SUserInfo user)
        {
            // The shared prefix ends in "o.BeginTime " so that each statement adds its own
            // comparison; the line must belong to the user's account.
            string from = "select o.* from TP_PC_GroutingLineOrder o join TP_PC_GroutingLine l on l.GroutingLineID = o.GroutingLineID where o.GroutingLineID = ? and l.AccountID = ? and o.BeginTime ";
            object id = glcEntity.GroutingLineID, t = glcEntity.ProductionTime;
            // Table 0 is the latest order starting at or before ProductionTime, with ties broken
            // by the larger LineOrderID; table 1 is the earliest order starting after it. Example:
            // orders starting 08:00 and 14:00 with ProductionTime 10:00 give 08:00 in table 0 and
            // 14:00 in table 1. Each statement has its own three placeholders, so the values
            // repeat.
            return DbHelper.GetDataSet(from + "<= ? order by o.BeginTime desc, o.LineOrderID desc limit 1; " + from + "> ? order by o.BeginTime, o.LineOrderID limit 1",
                id, user.AccountID, t, id, user.AccountID, t);
        }

        #endregion

        #region 班次设定、工序

        // 班次设定（表 0）与其人员（表 1）
        private static DataSet Classes(params object[] pairs)
        {
            const string from = " from TP_PC_ClassesSetting s ";
            // Both queries take the same pairs, and every column in them is qualified with s., so
            // the filters select the settings in the header query and the parent settings in the
            // detail query.
            DataSet ds = Find("select s.*" + from + "where 1 = 1", "s.ClassesSettingCode", pairs);
            // The inner join to users drops detail rows whose user is missing; the job is left
            // joined, so a detail without a job still appears.
            DataTable t = Find("select d.*, u.UserCode, u.UserName, j.JobsCode, j.JobsName" + from + "join TP_PC_ClassesDetail d on d.ClassesSettingID = s.ClassesSettingID " +
                "join TP_MST_User u on u.UserID = d.UserID left join TP_MST_Jobs j on j.JobsID = d.JobsID where 1 = 1", "s.ClassesSettingCode, u.UserCode", pairs).Tables[0];
            // DataSet.Merge matches tables by name; a name of its own makes the detail table a
            // second table instead of merging its rows into the header table.
            t.TableName = "Table1";
            ds.Merge(t);
            return ds;
        }

        /// <summary>
        /// Code matches by prefix, name by substring, and ValueFlag exactly.
        /// </summary>
        public static DataSet SearchClassesSetting(SearchClassesSettingEntity searchEntity, SUserInfo user)
            => Classes("s.AccountID", user.AccountID, "s.ClassesSettingCode", searchEntity.ClassesSettingCode, "s.ClassesSettingName", searchEntity.ClassesSettingName,
                "s.ValueFlag", searchEntity.ValueFlag);

        /// <summary>
        /// The ID is always bound, 0 included, because Find skips only null or empty values; 0
        /// filters on ID 0 and does not list all settings.
        /// </summary>
        public static DataSet SearchClassesDetail(int classesSettingID, SUserInfo user)
            => Classes("s.AccountID", user.AccountID, "s.ClassesSettingID", classesSettingID);

        /// <summary>
        /// 工序的生产数据（检验）不多于 1 条时允许删除
        /// </summary>
        public static bool GetAllowDelete(int procedureID)
            => Convert.ToInt32(DbHelper.ExecuteScalar("select count(*) from TP_PM_ProductionData d join TP_MST_Procedure p on p.ProcedureID = d.ProcedureID " +
                "and p.AccountID = d.AccountID where d.ProcedureID = ?", procedureID)) <= 1;

        #endregion

        /// <summary>
        /// FPM2105 作业报道结果：日报明细及其日报、线、品名
        /// </summary>
        public static ServiceResultEntity GetFPM2105Data(GroutingDailyEntity se, SUserInfo user)
            => new ServiceResultEntity
            {
                Data = Find("select d.*, h.GroutingDate, h.GroutingLineID, l.GroutingLineCode, l.GroutingLineName, l.GMouldTypeID, g.GoodsCode, g.GoodsName " +
                    "from TP_PM_GroutingDailyDetail d join TP_PM_GroutingDaily h on h.GroutingDailyID = d.GroutingDailyID join TP_PC_GroutingLine l on l.GroutingLineID = h.GroutingLineID " +
                    "left join TP_MST_Goods g on g.GoodsID = d.GoodsID where 1 = 1", "h.GroutingDate, l.GroutingLineCode, d.GroutingMouldCode", "h.AccountID", user.AccountID,
                    "h.GroutingDailyID", se.GroutingDailyID, "h.GroutingLineID", se.GroutingLineID, "h.GroutingDate", se.GroutingDate?.Date, "d.GroutingUserCode =", se.GroutingUserCode,
                    "d.GoodsID", se.GoodsID, "d.BarCode =", se.BarCode, "d.GroutingFlag", se.GroutingFlag)
            };
    }
}
