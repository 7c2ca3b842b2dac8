/*
 * Saves piece-rate pay settings (pay plans, job and wage-type links to plans, goods unit prices,
 * piece and quality tactics) and generates, reads and adjusts the monthly TP_PAM_Payroll. SaveRows
 * and PlanRows run each batch inside DbHelper.InTransaction and count only rows actually written.
 * Payroll generation uses the Pieces query, which ties production records to staff through user,
 * job and pay plan and prices them per wage type. Regeneration keeps manual adjustment and audit
 * columns, and is refused once any row of the month is approved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PAMModule;
using static Brisalin.IBOSS.PRD.Basics.BaseResources.Constant;

namespace Brisalin.IBOSS.PRD.Service.PAMModuleService
{
    /// <summary>
    /// 计件工资：保存与工资表
    /// </summary>
    public class PAMModuleDAL
    {
        // 查询 sql where ...：conds 为条件与值交替（见 DbHelper.Where）
        internal static DataSet Find(string sql, string tail, params object[] conds) => DbHelper.Find(sql + " where 1 = 1", tail, conds);

        // 表中各行：isEdit 为 null 时按主键有无值决定改或增；返回保存的行数
        private static int SaveRows(DataTable dt, string table, string key, bool? isEdit, SUserInfo user, params string[] cols)
        {
            // Columns absent from dt are dropped. Precedence reads as (isEdit ?? key-is-not-blank)
            // ? r[key] : null. So with isEdit null, a row whose key is DBNull passes a null key
            // and is inserted. A non-null isEdit forces the same choice for every row.
            cols = cols.Where(dt.Columns.Contains).ToArray();
            return DbHelper.InTransaction(() => dt.Rows.Cast<DataRow>().Count(r =>
                DbHelper.SaveRow(table, key, isEdit ?? r[key] + "" != "" ? r[key] : null, user.AccountID, cols, cols.Select(c => r[c])) > 0));
        }

        public static int SavePayPlanSetting(DataTable dataPayPlanSetting, SUserInfo user)
        {
            // isEdit is null, so each row is inserted or updated depending on whether its
            // PayPlanID is blank.
            return SaveRows(dataPayPlanSetting, "TP_PAM_PayPlan", "PayPlanID", null, user, "PayPlanName", "ValueFlag", "Remarks");
        }

        // 行（PayPlanID, col）归入本账套的方案；clear 时先清空这些方案原有的行
        private static int PlanRows(DataTable dt, string table, string col, bool clear, SUserInfo user)
        {
            // rows is enumerated twice: once to clear old links, once to write the new ones.
            IEnumerable<DataRow> rows = dt.Rows.Cast<DataRow>();
            return DbHelper.InTransaction(() =>
            {
                // Deletes only rows of plans that belong to the account. Distinct gives one delete
                // per plan ID even when many rows share it.
                if (clear)
                    foreach (object plan in rows.Select(r => r["PayPlanID"]).Distinct())
                        DbHelper.ExecuteNonQuery("delete x from " + table + " x join TP_PAM_PayPlan p on p.PayPlanID = x.PayPlanID " +
                            "where p.PayPlanID = ? and p.AccountID = ?", plan, user.AccountID);
                // The value comes from a select on TP_PAM_PayPlan, so a row whose plan is outside
                // the account writes nothing and is not counted. "replace into" removes any
                // existing row that collides on a unique key before inserting.
                return rows.Count(r => DbHelper.ExecuteNonQuery("replace into " + table + " (PayPlanID, " + col + ") select PayPlanID, ? " +
                    "from TP_PAM_PayPlan where PayPlanID = ? and AccountID = ?", r[col], r["PayPlanID"], user.AccountID) > 0);
            });
        }

        /// <summary>
        /// 行（PayPlanID, JobsID）：工种（只属一个方案）归入方案；编辑时替换这些方案原有的工种
        /// </summary>
        public static int SaveJobsPayPlan(bool IsEdit, DataTable dtJobsPayPlan, SUserInfo user)
        {
            // When adding, the plans' existing links stay and only the given rows are written.
            return PlanRows(dtJobsPayPlan, "TP_PAM_JobsPayPlan", "JobsID", IsEdit, user);
        }

        /// <summary>
        /// 行（PayPlanID, WagesTypeID）：方案所付的工资类型，替换这些方案原有的
        /// </summary>
        public static int SavetJobsData(DataTable datatWagesTypeData, SUserInfo user)
        {
            // Always clears first, so each listed plan ends with exactly the wage types in this
            // table.
            return PlanRows(datatWagesTypeData, "TP_PAM_JobsWagesType", "WagesTypeID", true, user);
        }

        public static int SaveGoodsWagesTypeData(bool IsEdit, DataTable dtGoodsPayPlan, SUserInfo user)
        {
            // IsEdit forces update or insert for every row, whatever the key column holds.
            return SaveRows(dtGoodsPayPlan, "TP_PAM_GoodsWagesType", "GoodsWagesTypeID", IsEdit, user, "WagesTypeID", "GoodsID", "ProcedureID", "UnitPrice");
        }

        /// <summary>
        /// 新增返回新 ID，编辑返回行数
        /// </summary>
        public static int SavePiecework(PieceworkEntity p, SUserInfo user)
        {
            // ID 0 means a new tactic; otherwise the existing row is updated.
            return DbHelper.SaveRow("TP_PAM_PieceTactics", "PieceTacticsID", p.PieceTacticsID == 0 ? null : (object)p.PieceTacticsID, user.AccountID,
                new[] { "PieceTacticsName", "PayPlanID", "ProcedureID", "ValueFlag", "Remarks" },
                new object[] { p.PieceTacticsName, p.PayPlanID, p.ProcedureID, p.ValueFlag, p.Remarks });
        }

        public static int SaveQualityASS(QualityASS q, SUserInfo user)
        {
            // A null or non-positive ID inserts a new row.
            return DbHelper.SaveRow("TP_PAM_QualityASSTactics", "QualityASSTacticsID", q.QualityASSTacticsID > 0 ? q.QualityASSTacticsID : null, user.AccountID,
                new[] { "QualityTacticsName", "PayPlanID", "QualityBaseProcedureID", "UnitAmount", "ValueFlag", "Remarks" },
                new object[] { q.QualityTacticsName, q.PayPlanID, q.QualityBaseProcedureID, q.UnitAmount, q.ValueFlag, q.Remarks });
        }

        public static int SavePayPiecework(int Month, int Year, SUserInfo user)
        {
            // Month 2 gives a start on day 1 and an end one day before the first of month 3, that
            // is, the 28th or 29th. An out-of-range month makes the DateTime constructor throw.
            DateTime start = new DateTime(Year, Month, 1);
            return SavePayPiecework2(Month, Year, start, start.AddMonths(1).AddDays(-1), user);
        }

        // 期间 ?..? 内计件工序的有效生产行 pc（员工经用户、工种、方案），及其按工资类型的单价 pw；参数：账套、起、止（不含）
        private const string Pieces = "with pc as (select us.StaffID, jp.PayPlanID, p.BarCode, p.GoodsID, p.ProcedureID from TP_PM_ProductionData p " +
            "join TP_MST_UserStaff us on us.UserID = p.UserID join TP_HR_Staff s on s.StaffID = us.StaffID " +
            "join TP_PAM_JobsPayPlan jp on jp.JobsID = s.JobsID join TP_PAM_PieceTactics t on t.PayPlanID = jp.PayPlanID " +
            "and t.ProcedureID = p.ProcedureID and t.ValueFlag = 1 where p.ValueFlag = 1 and p.AccountID = ? and p.CreateTime >= ? and p.CreateTime < ?), " +
            "pw as (select pc.*, g.WagesTypeID, g.UnitPrice from pc join TP_PAM_JobsWagesType w on w.PayPlanID = pc.PayPlanID " +
            "join TP_PAM_GoodsWagesType g on g.WagesTypeID = w.WagesTypeID and g.GoodsID = pc.GoodsID and g.ProcedureID = pc.ProcedureID) ";

        /// <summary>
        /// 生成月份的工资表（start..end 含两端）：在职员工各一行，计件、品质稽核与已审核的行政稽核金额；
        /// 保留手工调整。该月已有审核通过的行时不生成，返回 -1；否则返回行数
        /// </summary>
        public static int SavePayPiecework2(int Month, int Year, DateTime start, DateTime end, SUserInfo user)
        {
            // Year * 100 + Month: month 7 of a four-digit year gives a six-digit key ending in 07.
            string ym = (Year * 100 + Month).ToString();
            return DbHelper.InTransaction(() =>
            {
                // Any approved row for the month blocks the whole run, so nothing is rewritten.
                if (DbHelper.ExecuteScalar("select 1 from TP_PAM_Payroll where AccountID = ? and YYYYMM = ? and AuditStatus = ? limit 1",
                    user.AccountID, ym, (int)AuditStatus.Approved) != null)
                    return -1;
                // One row per active staff of the account. PieceWages sums UnitPrice over pw, so
                // each production row counts once per wage type of the plan. QualityWages adds a
                // tactic's UnitAmount per piece row whose barcode also has an active record at the
                // tactic's base procedure. "on duplicate key update" overwrites only the listed
                // columns, keeping ChangeAmount, Remarks and AuditStatus.
                return Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_PAM_Payroll (AccountID, YYYYMM, StaffID, StartDate, EndDate, " +
                    "PieceWages, QualityWages, AdminAmount) " + Pieces + "select s.AccountID, ?, s.StaffID, ?, ?, " +
                    "coalesce((select sum(UnitPrice) from pw where pw.StaffID = s.StaffID), 0), " +
                    "coalesce((select sum(q.UnitAmount) from pc join TP_PAM_QualityASSTactics q on q.PayPlanID = pc.PayPlanID and q.ValueFlag = 1 " +
                    "where pc.StaffID = s.StaffID and exists (select 1 from TP_PM_ProductionData b where b.AccountID = s.AccountID " +
                    "and b.BarCode = pc.BarCode and b.ProcedureID = q.QualityBaseProcedureID and b.ValueFlag = 1)), 0), " +
                    "coalesce((select sum(a.Amount) from TP_PAM_AdminEXA a where a.StaffID = s.StaffID and a.ValueFlag = 1 and a.AuditStatus = ? " +
                    "and a.EXADate between ? and ?), 0) from TP_HR_Staff s where s.AccountID = ? and s.ValueFlag = 1 " +
                    "on duplicate key update StartDate = values(StartDate), EndDate = values(EndDate), PieceWages = values(PieceWages), " +
                    "QualityWages = values(QualityWages), AdminAmount = values(AdminAmount); " +
                    "select count(*) from TP_PAM_Payroll where AccountID = ? and YYYYMM = ?",
                    user.AccountID, start.Date, end.Date.AddDays(1), ym, start.Date, end.Date, (int)AuditStatus.Approved, start.Date, end.Date,
                    user.AccountID, user.AccountID, ym));
            });
        }

        /// <summary>
        /// 按该月工资表的期间重新生成；该月没有工资表时返回 0
        /// </summary>
        public static int ChangePayPiecework(string YYYYMM, SUserInfo user)
        {
            // The aggregate always returns one row; with no payroll for the month both values are
            // null.
            DataRow r = DbHelper.GetDataSet("select min(StartDate) s, max(EndDate) e from TP_PAM_Payroll where AccountID = ? and YYYYMM = ?",
                user.AccountID, YYYYMM).Tables[0].Rows[0];
            // YYYYMM must have six digits: the first four are the year and the rest the month. The
            // stored period is reused rather than the calendar month.
            return r["s"] is DBNull ? 0 : SavePayPiecework2(int.Parse(YYYYMM.Substring(4)), int.Parse(YYYYMM.Substring(0, 4)),
                (DateTime)r["s"], (DateTime)r["e"], user);
        }

        /// <summary>
        /// Shared payroll select with two parameters: account, then YYYYMM.
        /// </summary>
        private const string Payroll = "select p.*, s.StaffCode, s.StaffName from TP_PAM_Payroll p join TP_HR_Staff s on s.StaffID = p.StaffID " +
            "where p.AccountID = ? and p.YYYYMM = ?";

        public static DataSet GetPayroll(string YYYYMM, SUserInfo user)
        {
            return DbHelper.GetDataSet(Payroll + " order by s.StaffCode", user.AccountID, YYYYMM);
        }

        /// <summary>
        /// 表0 员工该月的工资行；表1 计件明细（按产品、工序、工资类型）；表2 期间内的行政稽核
        /// </summary>
        public static DataSet GetPayrollInfo(string YYYYMM, int staffid, SUserInfo user)
        {
            string sql = Payroll + " and p.StaffID = ?";
            // The first query reads the period stored on the staff's payroll row.
            DataTable t = DbHelper.GetDataSet(sql, user.AccountID, YYYYMM, staffid).Tables[0];
            // With no payroll row, the returned DataSet holds only this empty table.
            if (t.Rows.Count == 0)
                return t.DataSet;
            DateTime start = (DateTime)t.Rows[0]["StartDate"], end = (DateTime)t.Rows[0]["EndDate"];
            // Table 1 counts pw rows as Quantity and sums their prices per goods, procedure, wage
            // type and price. Table 2 lists active entries of any audit status, while the payroll
            // total counted only approved ones. Parameters: 3 for table 0, account, start and end
            // + 1 day for Pieces, staffid for pw, then staffid, start and end for table 2.
            return DbHelper.GetDataSet(sql + "; " + Pieces + "select g.GoodsCode, g.GoodsName, pr.ProcedureName, t.WagesTypeName, pw.UnitPrice, " +
                "count(*) Quantity, sum(pw.UnitPrice) Amount from pw join TP_MST_Goods g on g.GoodsID = pw.GoodsID " +
                "join TP_MST_Procedure pr on pr.ProcedureID = pw.ProcedureID join TP_PAM_WagesType t on t.WagesTypeID = pw.WagesTypeID " +
                "where pw.StaffID = ? group by g.GoodsCode, g.GoodsName, pr.ProcedureName, t.WagesTypeName, pw.UnitPrice; " +
                "select * from TP_PAM_AdminEXA where StaffID = ? and ValueFlag = 1 and EXADate between ? and ? order by EXADate",
                user.AccountID, YYYYMM, staffid, user.AccountID, start, end.AddDays(1), staffid, staffid, start, end);
        }

        /// <summary>
        /// 行（PayrollID, ChangeAmount, Remarks）：手工调整
        /// </summary>
        public static int SavePayrollChange(DataTable dataPayroll, SUserInfo user)
        {
            // Always updates by PayrollID. Generation leaves ChangeAmount and Remarks untouched.
            return SaveRows(dataPayroll, "TP_PAM_Payroll", "PayrollID", true, user, "ChangeAmount", "Remarks");
        }

        /// <summary>
        /// 行（PayrollID, AuditStatus）
        /// </summary>
        public static int SavePayrollAuditStatus(DataTable dataPayrollAuditStatus, SUserInfo user)
        {
            // Once any row of a month is approved, SavePayPiecework2 returns -1 for that month.
            return SaveRows(dataPayrollAuditStatus, "TP_PAM_Payroll", "PayrollID", true, user, "AuditStatus");
        }
    }
}
