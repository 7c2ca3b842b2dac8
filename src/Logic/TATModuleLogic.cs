/*
 * Builds and runs the read-only SQL for the payroll documents: header searches, header-plus-detail
 * reads, and detail queries with computed fine, piece-count and member-count columns. SQL text
 * carries positional ? placeholders, and each value array must follow them in text order; And
 * keeps the two in step. Columns decides which master tables Detail joins for codes and names, and
 * the write side reuses it to pick insertable columns. Every public method but GetAllUseStrategy
 * returns its DataSet through Query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.TATModuleLogic
{
    /// <summary>
    /// 工资类单据的查询。单据 kind 的表头为 TP_TAT_{kind}（主键 {kind}ID，列见 db/schema.sql），明细为 TP_TAT_{明细}
    /// </summary>
    public static class TATModuleLogic
    {
        /// <summary>
        /// 各明细表中客户端可写的列（上级键之外）
        /// </summary>
        internal static readonly Dictionary<string, string[]> Columns = new Dictionary<string, string[]>
        {
            { "DefectFineDetail", new[] { "StaffID", "DefectID", "Amount", "Remarks" } },
            { "BasicSalaryDetail", new[] { "StaffID", "JobsID", "Amount", "Remarks" } },
            { "QualityDetail", new[] { "StaffID", "GoodsID", "DefectID", "Amount", "Remarks" } },
            { "ProgressDetail", new[] { "StaffID", "ProcedureID", "Amount", "Remarks" } },
            { "AdministrationDetail", new[] { "StaffID", "Amount", "Remarks" } },
            { "AttFinesRules", new[] { "JobsID", "AbsentFine", "LateFine", "Remarks" } },
            { "AttendanceDetail", new[] { "JobsID", "StaffID", "WorkDays", "AbsentDays", "LateTimes", "Remarks" } },
            { "WagesDetail", new[] { "JobsID", "ProcedureID", "Remarks" } },
            { "WagesGoodsDetail", new[] { "JobsID", "GoodsID", "UnitPrice", "Remarks" } },
            // 带 ManagersID 的行保留原 ID，组成员仍挂在其下
            { "Managers", new[] { "ManagersID", "StaffID", "BonusAmount", "Remarks" } },
            { "Members", new[] { "StaffID", "Remarks" } },
        };

        // 明细所引用的主数据：{名}ID 引用表的 {名}Code、{名}Name
        private static readonly string[] Masters = { "Staff", "Jobs", "Goods", "Procedure", "Defect" };

        // 考勤罚款：缺勤天数、迟到次数按该工种的规则
        private const string Fine = ", (select d.AbsentDays * r.AbsentFine + d.LateTimes * r.LateFine from TP_TAT_AttFinesRules r " +
            "where r.AttendanceID = d.AttendanceID and r.JobsID = d.JobsID) FineAmount";

        // 计件数量：单据月份内本账套该类别工序、该商品的有效生产数据
        private const string Produced = ", (select count(*) from TP_PM_ProductionData p join TP_TAT_WagesDetail w on w.ProcedureID = p.ProcedureID " +
            "where w.WagesID = d.WagesID and w.JobsID = d.JobsID and p.GoodsID = d.GoodsID and p.AccountID = h.AccountID and p.ValueFlag = 1 " +
            "and p.CreateTime >= date_format(h.DocumentDate, '%Y-%m-01') and p.CreateTime < date_format(h.DocumentDate, '%Y-%m-01') + interval 1 month) ProductionNum";

        /// <summary>
        /// Values bind to the ? placeholders in order, so a multi-statement batch such as Read's
        /// takes one flat array.
        /// </summary>
        private static ServiceResultEntity Query(string sql, params object[] values)
        {
            return new ServiceResultEntity { Data = DbHelper.GetDataSet(sql, values) };
        }

        // 有值时加条件 cond，值加入 values
        private static string And(List<object> values, string cond, object value)
        {
            // Null or an empty string adds neither text nor value, so an unset filter does not
            // shift later placeholders; values are appended in the order the And calls run, which
            // is the order of their conditions in the concatenation. A non-string value is never
            // treated as empty, because the as-cast gives null.
            if (value == null || value as string == "")
                return "";
            values.Add(value);
            return cond;
        }

        // 单据 kind 的明细 detail（别名 d，表头 h）及所引用主数据的编码、名称和 extra 列；第一个参数为账套（null 不限）
        private static string Detail(string kind, string detail, string extra = "")
        {
            // extra follows d.*, so it can be a correlated subquery over aliases d and h, as the
            // fine, piece-count and member-count columns are; h exists only through the header
            // join added below.
            string select = "select d.*" + extra, from = " from TP_TAT_" + detail + " d";
            // Joins only the masters whose {name}ID is listed for this detail in Columns:
            // AttendanceDetail gets Staff_ and Jobs_, which supply the StaffCode and JobsCode that
            // GetAttendanceDetail sorts by.
            foreach (string m in Masters.Where(m => Columns[detail].Contains(m + "ID")))
            {
                select += string.Format(", {0}_.{0}Code, {0}_.{0}Name", m);
                // Staff comes from TP_HR_Staff and the others from TP_MST_{name}; left joins keep
                // detail rows whose master row is missing, with null code and name.
                from += string.Format(" left join {1} {0}_ on {0}_.{0}ID = d.{0}ID", m, m == "Staff" ? "TP_HR_Staff" : "TP_MST_" + m);
            }
            // coalesce(?, h.AccountID) compares the column with itself when the value is null,
            // which removes the account filter. This is the fragment's first ?, so callers pass
            // the account, or null, before their own values.
            return select + from + " join TP_TAT_" + kind + " h on h." + kind + "ID = d." + kind + "ID where h.AccountID = coalesce(?, h.AccountID)";
        }

        // 本账套的单据表头（含建单人、修改人）；条件：id（大于 0）、单号前缀、状态、单据日期起止
        private static ServiceResultEntity Search(string kind, TATDocumentEntity e, int id, SUserInfo user)
        {
            // The user's account always fills the first ?; an id of 0 or less is passed as null,
            // which drops the ID filter.
            List<object> values = new List<object> { user.AccountID };
            // DocumentCode is a prefix match, so AB finds AB01 and ABX. The left user joins keep
            // headers whose creator or updater row is absent.
            string sql = "select h.*, c.UserName CreateUserName, u.UserName UpdateUserName from TP_TAT_" + kind + " h " +
                "left join TP_MST_User c on c.UserID = h.CreateUserID left join TP_MST_User u on u.UserID = h.UpdateUserID where h.AccountID = ?" +
                And(values, " and h." + kind + "ID = ?", id > 0 ? (object)id : null) +
                And(values, " and h.DocumentCode like concat(?, '%')", e.DocumentCode) +
                And(values, " and h.DocumentStatus = ?", e.DocumentStatus) +
                And(values, " and h.DocumentDate >= ?", e.DateBegin) +
                And(values, " and h.DocumentDate <= ?", e.DateEnd);
            // Documents with the same date fall back to newest ID first.
            return Query(sql + " order by h.DocumentDate desc, h." + kind + "ID desc", values.ToArray());
        }

        // 单据表头（表 0）及其明细（表 1）；account 为 null 时不限账套
        private static ServiceResultEntity Read(string kind, int id, int? account, string detail)
        {
            // Two statements give two result tables; the values run header ID, header account,
            // then the detail fragment's account and the detail's ID, matching the four ? in text
            // order.
            return Query("select * from TP_TAT_" + kind + " h where " + kind + "ID = ? and h.AccountID = coalesce(?, h.AccountID); " +
                Detail(kind, detail) + " and d." + kind + "ID = ?", id, account, account, id);
        }

        public static ServiceResultEntity GetDefectFine(DefectFineEntity dfEntity, SUserInfo sUserInfo)
        {
            // The entity's own ID is the ID filter; 0 searches by the other conditions only.
            return Search("DefectFine", dfEntity, dfEntity.DefectFineID, sUserInfo);
        }

        public static ServiceResultEntity GetDefectFineDetailById(int DefectId)
        {
            return Read("DefectFine", DefectId, null, "DefectFineDetail");
        }

        public static ServiceResultEntity GetBasicSalary(BasicSalaryEntity basicSalaryEntity, SUserInfo sUserInfo)
        {
            return Search("BasicSalary", basicSalaryEntity, basicSalaryEntity.BasicSalaryID, sUserInfo);
        }

        public static ServiceResultEntity GetBasicSalaryDetailById(int BasicSalaryID, SUserInfo sUserInfo)
        {
            return Read("BasicSalary", BasicSalaryID, sUserInfo.AccountID, "BasicSalaryDetail");
        }

        public static ServiceResultEntity GetAttendance(AttendanceEntity attendanceEntity, SUserInfo sUserInfo)
        {
            return Search("Attendance", attendanceEntity, attendanceEntity.AttendanceID, sUserInfo);
        }

        /// <summary>
        /// 生产考勤表头及其各工种的罚款规则
        /// </summary>
        public static ServiceResultEntity GetAttendanceEntityById(int AttendanceID, SUserInfo sUserInfo)
        {
            // Table 1 is therefore the per-job fine rules, not staff attendance rows.
            return Read("Attendance", AttendanceID, sUserInfo.AccountID, "AttFinesRules");
        }

        /// <summary>
        /// 本账套的考勤详情（含按规则算出的罚款 FineAmount）；条件：考勤、工种、员工
        /// </summary>
        public static ServiceResultEntity GetAttendanceDetail(AttendanceDetailEntity attendanceDetailEntity, SUserInfo sUserInfo)
        {
            List<object> values = new List<object> { sUserInfo.AccountID };
            // Fine uses the rule row with the same AttendanceID and JobsID: AbsentDays 2 ×
            // AbsentFine 50 plus LateTimes 3 × LateFine 10 gives FineAmount 130. With no matching
            // rule, FineAmount is null.
            string sql = Detail("Attendance", "AttendanceDetail", Fine) +
                And(values, " and d.AttendanceID = ?", attendanceDetailEntity.AttendanceID) +
                And(values, " and d.JobsID = ?", attendanceDetailEntity.JobsID) +
                And(values, " and d.StaffID = ?", attendanceDetailEntity.StaffID);
            return Query(sql + " order by d.AttendanceID, JobsCode, StaffCode", values.ToArray());
        }

        public static ServiceResultEntity GetAttFinesRulesById(int AttendanceID, int JobsID, SUserInfo sUserInfo)
        {
            // Values follow the placeholders: the account for Detail's filter, then AttendanceID,
            // then JobsID.
            return Query(Detail("Attendance", "AttFinesRules") + " and d.AttendanceID = ? and d.JobsID = ?", sUserInfo.AccountID, AttendanceID, JobsID);
        }

        public static ServiceResultEntity GetWages(WagesEntity wagesEntity, SUserInfo sUserInfo)
        {
            return Search("Wages", wagesEntity, wagesEntity.WagesID, sUserInfo);
        }

        /// <summary>
        /// 计件工资表头及其工序类别
        /// </summary>
        public static ServiceResultEntity GetWagesDetailById(int WagesId)
        {
            return Read("Wages", WagesId, null, "WagesDetail");
        }

        /// <summary>
        /// 一个工序类别的货品单价，及单据月份的计件数量 ProductionNum 与金额 WagesAmount
        /// </summary>
        public static ServiceResultEntity GetWagesGoodsDetail(int WagesId, int JobsId)
        {
            // Produced counts this document's account's production rows with ValueFlag 1 for the
            // row's goods and for any procedure the document lists under the same job. It takes
            // rows created from the first day of the document's month up to, but not including,
            // the first day of the next month, so a document dated the 17th counts that whole
            // month. Wrapping the query as t lets the outer select multiply the ProductionNum
            // alias: 120 pieces at UnitPrice 0.5 give WagesAmount 60. The leading null lifts the
            // account filter.
            return Query("select t.*, t.ProductionNum * t.UnitPrice WagesAmount from (" + Detail("Wages", "WagesGoodsDetail", Produced) +
                " and d.WagesID = ? and d.JobsID = ?) t order by t.GoodsCode", null, WagesId, JobsId);
        }

        public static ServiceResultEntity GetQuality(QualityEntity quality, SUserInfo sUserInfo)
        {
            return Search("Quality", quality, quality.QualityID, sUserInfo);
        }

        public static ServiceResultEntity GetQualityDetailById(int qualityID)
        {
            return Read("Quality", qualityID, null, "QualityDetail");
        }

        public static ServiceResultEntity GetProgress(ProgressEntity progres, SUserInfo sUserInfo)
        {
            return Search("Progress", progres, progres.ProgressID, sUserInfo);
        }

        public static ServiceResultEntity GetProgressDetailById(int progresID)
        {
            return Read("Progress", progresID, null, "ProgressDetail");
        }

        public static ServiceResultEntity GetAdministration(AdministrationEntity administration, SUserInfo sUserInfo)
        {
            return Search("Administration", administration, administration.AdministrationID, sUserInfo);
        }

        public static ServiceResultEntity GetAdminDetailEntityById(int administrationID)
        {
            return Read("Administration", administrationID, null, "AdministrationDetail");
        }

        public static ServiceResultEntity GetManagerSalary(ManagerSalaryEntity msEntity, SUserInfo sUserInfo)
        {
            return Search("ManagerSalary", msEntity, msEntity.ManagerSalaryID, sUserInfo);
        }

        /// <summary>
        /// 经理奖金的管理人及其组成员人数 MemberNum
        /// </summary>
        public static ServiceResultEntity GetManagersById(int ManagerSalaryID)
        {
            // MemberNum counts the Members rows that share this row's ManagersID; the leading null
            // lifts the account filter.
            return Query(Detail("ManagerSalary", "Managers", ", (select count(*) from TP_TAT_Members m where m.ManagersID = d.ManagersID) MemberNum") +
                " and d.ManagerSalaryID = ? order by StaffCode", null, ManagerSalaryID);
        }

        public static ServiceResultEntity GetMembers(int ManagersID)
        {
            // Members lists only StaffID among the master columns, so Staff is its one join and
            // supplies StaffCode for the sort.
            return Query(Detail("ManagerSalary", "Members") + " and d.ManagersID = ? order by StaffCode", null, ManagersID);
        }

        /// <summary>
        /// 本账套在工资日期有效的工资策略
        /// </summary>
        public static DataSet GetAllUseStrategy(DateTime SalaryTimeS, SUserInfo sUserInfo)
        {
            // BeginDate is compared with the full SalaryTimeS but EndDate only with its date part,
            // so a strategy ending on the salary day stays valid even when SalaryTimeS carries a
            // time. A null EndDate never expires.
            return DbHelper.GetDataSet("select * from TP_TAT_SalaryStrategy where AccountID = ? and ValueFlag = 1 and BeginDate <= ? " +
                "and (EndDate is null or EndDate >= date(?)) order by StrategyCode", sUserInfo.AccountID, SalaryTimeS, SalaryTimeS);
        }
    }
}
