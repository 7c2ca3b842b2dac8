/*
 * Reads and writes the account's piece-rate pay data: pay plans with their jobs and wage types,
 * goods wage types, piecework and quality tactics, and administrative assessment rows. Most
 * readers give Find a base select, an order clause and alternating condition and value pairs. The
 * private helpers JobsPlans, Piecework, Quality and AdminEXA fix the joins, and the public methods
 * add only their filters. Assessment writes go through Touch, which updates a row only while its
 * OPTimeStamp still equals the one the caller read, and then through Affected, which turns a zero
 * row count into Unexist.
 */
using System;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PAMModule;
using static Brisalin.IBOSS.PRD.Basics.BaseResources.Constant;
using static Brisalin.IBOSS.PRD.Service.PAMModuleService.PAMModuleDAL;

namespace Brisalin.IBOSS.PRD.Service.PAMModuleService
{
    /// <summary>
    /// 计件工资：方案、工资类型、计件制度、品质稽核与行政稽核
    /// </summary>
    public class PAMModuleLogic
    {
        /// <summary>
        /// 工资方案配置：账套的全部方案
        /// </summary>
        public static DataSet GetPayPlanSetting(SUserInfo user)
        {
            // Returns every plan of the account, valid and stopped, ordered by ID; GetPayPlan
            // below keeps only ValueFlag 1 and the two columns a pick list needs.
            return Find("select * from TP_PAM_PayPlan", " order by PayPlanID", "AccountID = ?", user.AccountID);
        }

        /// <summary>
        /// 有效的方案
        /// </summary>
        public static DataSet GetPayPlan(SUserInfo user)
        {
            return Find("select PayPlanID, PayPlanName from TP_PAM_PayPlan", " order by PayPlanName", "AccountID = ?", user.AccountID, "ValueFlag = ?", 1);
        }

        // 方案及其工种
        private static DataSet JobsPlans(string select, string tail, string jobsCode, string PayPlanName, string jobsName, SUserInfo user)
        {
            // The left joins keep a plan even when it has no jobs. A job code or job name filter
            // tests j in the where clause, so when such a filter is applied, plans without a
            // matching job drop out. Job code matches by prefix; plan and job names match by
            // substring.
            return Find("select " + select + " from TP_PAM_PayPlan p left join TP_PAM_JobsPayPlan jp on jp.PayPlanID = p.PayPlanID " +
                "left join TP_MST_Jobs j on j.JobsID = jp.JobsID", tail, "p.AccountID = ?", user.AccountID,
                "j.JobsCode like concat(?, '%')", jobsCode, "p.PayPlanName like concat('%', ?, '%')", PayPlanName,
                "j.JobsName like concat('%', ?, '%')", jobsName);
        }

        /// <summary>
        /// 工种与其方案，每个工种一行
        /// </summary>
        public static DataSet GetJobsPayPlan(string jobsCode, string PayPlanName, SUserInfo user)
        {
            return JobsPlans("p.PayPlanID, p.PayPlanName, j.JobsID, j.JobsCode, j.JobsName", " order by p.PayPlanName, j.JobsCode",
                jobsCode, PayPlanName, null, user);
        }

        /// <summary>
        /// 方案列表，每个方案一行，JobsNames 为其工种
        /// </summary>
        public static DataSet GetJobsPayPlanList(string jobsCode, string PayPlanName, string jobsName, SUserInfo user)
        {
            // Grouping by plan folds its jobs into one comma list ordered by job code; under a job
            // filter only the matching jobs appear in that list.
            return JobsPlans("p.PayPlanID, p.PayPlanName, p.ValueFlag, group_concat(j.JobsName order by j.JobsCode) JobsNames",
                " group by p.PayPlanID, p.PayPlanName, p.ValueFlag order by p.PayPlanName", jobsCode, PayPlanName, jobsName, user);
        }

        /// <summary>
        /// 表0 方案；表1 其工种；表2 其工资类型
        /// </summary>
        public static DataSet GetJobsPayPlanInfo(int PayPlanID, SUserInfo user)
        {
            // Three statements run in one call, and each has its own PayPlanID and AccountID
            // placeholders, so the six values repeat the pair in order. The job and wage-type
            // statements check the account on the joined master table, not on the link table.
            return DbHelper.GetDataSet("select * from TP_PAM_PayPlan where PayPlanID = ? and AccountID = ?; " +
                "select j.JobsID, j.JobsCode, j.JobsName from TP_PAM_JobsPayPlan jp join TP_MST_Jobs j on j.JobsID = jp.JobsID " +
                "where jp.PayPlanID = ? and j.AccountID = ? order by j.JobsCode; " +
                "select t.WagesTypeID, t.WagesTypeName from TP_PAM_JobsWagesType w join TP_PAM_WagesType t on t.WagesTypeID = w.WagesTypeID " +
                "where w.PayPlanID = ? and t.AccountID = ? order by t.WagesTypeName",
                PayPlanID, user.AccountID, PayPlanID, user.AccountID, PayPlanID, user.AccountID);
        }

        /// <summary>
        /// 名称含 WagesTypeName 的工资类型
        /// </summary>
        public static DataSet GetWagesType(string WagesTypeName, SUserInfo user)
        {
            return Find("select * from TP_PAM_WagesType", " order by WagesTypeName", "AccountID = ?", user.AccountID,
                "WagesTypeName like concat('%', ?, '%')", WagesTypeName);
        }

        /// <summary>
        /// Runs the same query, order and account scope as GetWagesType, with the name filter left
        /// null.
        /// </summary>
        public static DataSet GetAllWagesType(SUserInfo user)
        {
            return GetWagesType(null, user);
        }

        public static DataSet GetGoodsWagesType(string WagesTypeName, string GoodsCode, SUserInfo user)
        {
            // Inner joins to wage type, goods and procedure mean a goods wage row whose referenced
            // row is missing is not returned; rows sort by goods code, then by the procedure's
            // DisplayNo.
            return Find("select gw.*, t.WagesTypeName, g.GoodsCode, g.GoodsName, p.ProcedureName from TP_PAM_GoodsWagesType gw " +
                "join TP_PAM_WagesType t on t.WagesTypeID = gw.WagesTypeID join TP_MST_Goods g on g.GoodsID = gw.GoodsID " +
                "join TP_MST_Procedure p on p.ProcedureID = gw.ProcedureID", " order by g.GoodsCode, p.DisplayNo",
                "gw.AccountID = ?", user.AccountID, "t.WagesTypeName like concat('%', ?, '%')", WagesTypeName,
                "g.GoodsCode like concat(?, '%')", GoodsCode);
        }

        // 计件制度及方案、工序名
        private static DataSet Piecework(SUserInfo user, params object[] conds)
        {
            // The account pair is placed ahead of the caller's conds with Concat, so every
            // piecework query is scoped to the account whatever filters follow.
            return Find("select t.*, p.PayPlanName, pr.ProcedureName from TP_PAM_PieceTactics t join TP_PAM_PayPlan p on p.PayPlanID = t.PayPlanID " +
                "join TP_MST_Procedure pr on pr.ProcedureID = t.ProcedureID", " order by t.PieceTacticsID",
                new object[] { "t.AccountID = ?", user.AccountID }.Concat(conds).ToArray());
        }

        public static DataSet GetPieceworkData(PieceworkEntity p, SUserInfo user)
        {
            return Piecework(user, "t.PieceTacticsName like concat('%', ?, '%')", p.PieceTacticsName, "t.PayPlanID = ?", p.PayPlanID,
                "t.ProcedureID = ?", p.ProcedureID);
        }

        public static DataSet GetPieceworkByID(int PieceTacticsID, SUserInfo user)
        {
            return Piecework(user, "t.PieceTacticsID = ?", PieceTacticsID);
        }

        // 品质稽核及方案、基准工序名；为 null 的条件不用
        private static DataSet Quality(SUserInfo user, string cond, object value, int? PayPlanID = null)
        {
            // Adds the caller's one condition and an optional plan condition after the account
            // condition; the procedure name is aliased QualityBaseProcedureName because the join
            // uses the base procedure.
            return Find("select q.*, p.PayPlanName, pr.ProcedureName QualityBaseProcedureName from TP_PAM_QualityASSTactics q " +
                "join TP_PAM_PayPlan p on p.PayPlanID = q.PayPlanID join TP_MST_Procedure pr on pr.ProcedureID = q.QualityBaseProcedureID",
                " order by q.QualityASSTacticsID", "q.AccountID = ?", user.AccountID, cond, value, "q.PayPlanID = ?", PayPlanID);
        }

        public static DataSet GetQualityASS(int? QualityBaseProcedureID, SUserInfo user)
        {
            return Quality(user, "q.QualityBaseProcedureID = ?", QualityBaseProcedureID);
        }

        public static DataSet GetQualityASSList(string QualityTacticsName, int? PayPlanID, SUserInfo user)
        {
            return Quality(user, "q.QualityTacticsName like concat('%', ?, '%')", QualityTacticsName, PayPlanID);
        }

        public static DataSet GetQualityASSByID(int? QualityASSTacticsID, SUserInfo user)
        {
            return Quality(user, "q.QualityASSTacticsID = ?", QualityASSTacticsID);
        }

        private static ServiceResultEntity AdminEXA(params object[] conds)
        {
            // Puts the rows into the result's Data; the staff join supplies code and name, and
            // rows sort by assessment date with the ID breaking ties.
            return new ServiceResultEntity { Data = Find("select a.*, s.StaffCode, s.StaffName from TP_PAM_AdminEXA a " +
                "join TP_HR_Staff s on s.StaffID = a.StaffID", " order by a.EXADate, a.AdminEXAID", conds) };
        }

        public static ServiceResultEntity GetAdminEXA(AdminEXAEntity e, SUserInfo user)
        {
            // Both date bounds are inclusive; the status is cast to int? so it is bound as a
            // number, and a null stays null.
            return AdminEXA("a.AccountID = ?", user.AccountID, "a.StaffID = ?", e.StaffID, "s.StaffName like concat('%', ?, '%')", e.StaffName,
                "a.EXADate >= ?", e.BeginDate, "a.EXADate <= ?", e.EndDate, "a.AuditStatus = ?", (int?)e.AuditStatus);
        }

        public static ServiceResultEntity GetAdminEXAByID(int id)
        {
            return AdminEXA("a.AdminEXAID = ?", id);
        }

        // 行数；没有改到（已被他人修改或不存在）时 Unexist
        private static ServiceResultEntity Affected(int rows)
        {
            // Example: an update that matches 2 rows gives Result 2 and Success; a stale timestamp
            // or an unknown ID matches 0 rows and gives Result 0 and Unexist.
            return new ServiceResultEntity { Result = rows, Status = rows > 0 ? ServiceResultStatus.Success : ServiceResultStatus.Unexist };
        }

        // 改时间戳仍为 opTimeStamp 的行
        private static int Touch(string set, object id, object opTimeStamp, SUserInfo user, params object[] values)
        {
            // The set fragment must end with a comma and space because the new stamp is appended
            // right after it. The caller's values come first, then ID, account and old stamp,
            // which matches the placeholder order. now(6) keeps microseconds, so the exact stamp
            // read back must be passed in unchanged.
            return DbHelper.ExecuteNonQuery("update TP_PAM_AdminEXA set " + set + "OPTimeStamp = now(6) where AdminEXAID = ? and AccountID = ? " +
                "and OPTimeStamp = ?", values.Concat(new object[] { id, user.AccountID, Convert.ToDateTime(opTimeStamp) }).ToArray());
        }

        public static ServiceResultEntity StopAdminEXAByID(int id, object opTimeStamp, SUserInfo user)
        {
            // Stopping keeps the row and only sets ValueFlag 0 plus a new stamp; it gives Unexist
            // when the stamp no longer matches.
            return Affected(Touch("ValueFlag = 0, ", id, opTimeStamp, user));
        }

        /// <summary>
        /// ids 以逗号分隔
        /// </summary>
        public static ServiceResultEntity AuditAdminEXA(string ids, AuditStatus auditStatus, SUserInfo user)
        {
            // Spaces are stripped before find_in_set, so "3, 5" matches IDs 3 and 5. This update
            // does not compare OPTimeStamp but does replace it, so a client holding the old stamp
            // must reread before editing.
            return Affected(DbHelper.ExecuteNonQuery("update TP_PAM_AdminEXA set AuditStatus = ?, AuditUserID = ?, OPTimeStamp = now(6) " +
                "where find_in_set(AdminEXAID, replace(?, ' ', '')) and AccountID = ?", (int)auditStatus, user.UserID, ids, user.AccountID));
        }

        /// <summary>
        /// Result 为新 ID
        /// </summary>
        public static ServiceResultEntity AddAdminEXA(AdminEXAEntity e, SUserInfo user)
        {
            // A null key and ID make SaveRow add a new row under the account, with the creating
            // user recorded.
            return new ServiceResultEntity { Result = DbHelper.SaveRow("TP_PAM_AdminEXA", null, null, user.AccountID, new[] { "StaffID", "EXADate", "Amount", "Remarks", "CreateUserID" },
                new object[] { e.StaffID, e.EXADate, e.Amount, e.Remarks, user.UserID }) };
        }

        /// <summary>
        /// 行（AdminEXAID, StaffID, EXADate, Amount, Remarks, OPTimeStamp）；Result 为改到的行数
        /// </summary>
        public static ServiceResultEntity EditAdminEXA(DataTable dt, SUserInfo user)
        {
            // Each row is a separate stamp-checked update, and the counts are summed inside one
            // transaction. A stale row adds 0 without stopping the others, so three rows with one
            // stale give Result 2 and Success; only when every row is stale is the result Unexist.
            return Affected(DbHelper.InTransaction(() => dt.Rows.Cast<DataRow>().Sum(r =>
                Touch("StaffID = ?, EXADate = ?, Amount = ?, Remarks = ?, ", r["AdminEXAID"], r["OPTimeStamp"], user,
                    r["StaffID"], r["EXADate"], r["Amount"], r["Remarks"]))));
        }
    }
}
