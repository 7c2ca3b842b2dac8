/*
 * Builds parameterized SQL for staff, staff change records, attendance, meals, TP_HR_StaffAdminRAP
 * entries and salary settlements, and returns each result as a DataSet from DbHelper.GetDataSet.
 * The shared select strings Staff, Records and Salary are combined with the common staff filter
 * StaffWhere. StaffWhere's nine ? marks are filled by StaffArgs in a fixed order. Args flattens
 * nested argument arrays so several filter blocks can be chained into one parameter list.
 * Statements joined with ';' come back as one table each. Every filter in StaffWhere after the
 * account is optional: a null value turns that condition off.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.HRModule;
using static Brisalin.IBOSS.PRD.WCF.DataModels.WCFConstant;

namespace Brisalin.IBOSS.PRD.Service.HRModuleLogic
{
    /// <summary>
    /// 人事模块查询
    /// </summary>
    public static class HRModuleLogic
    {
        /// <summary>
        /// Base staff select. The left joins keep a staff row whose organization, job or post is
        /// missing, with those names null. Callers append their own where or join text, so the
        /// string ends with a space.
        /// </summary>
        private const string Staff = "select s.StaffID, s.StaffCode, s.StaffName, s.OrganizationID, o.OrganizationName, s.JobsID, j.JobsName, " +
            "s.PostID, p.PostName, s.SuperiorID, s.BasicSalary, s.StaffStatus, s.ValueFlag, s.Remarks from TP_HR_Staff s " +
            "left join TP_MST_Organization o on o.OrganizationID = s.OrganizationID left join TP_MST_Jobs j on j.JobsID = s.JobsID " +
            "left join TP_MST_Post p on p.PostID = s.PostID ";

        // 账套、编码、姓名、部门、状态
        private const string StaffWhere = " s.AccountID = ? and (? is null or s.StaffCode like concat('%', ?, '%')) " +
            "and (? is null or s.StaffName like concat('%', ?, '%')) and (? is null or s.OrganizationID = ?) and (? is null or s.StaffStatus = ?) ";

        /// <summary>
        /// Change-record select. The inner join drops records without a staff row and puts alias s
        /// in scope, so StaffWhere can be appended to it.
        /// </summary>
        internal const string Records = "select r.StaffRecordID, r.StaffID, s.StaffCode, s.StaffName, r.RecordType, r.OldID, r.TargetID, r.RecordDate, " +
            "r.ApprovalState, r.ApprovalUserID, r.ApprovalMemo, r.ValueFlag, r.Remarks, r.OPTimeStamp from TP_HR_StaffRecord r " +
            "join TP_HR_Staff s on s.StaffID = r.StaffID ";

        /// <summary>
        /// 参数：其中的 object[] 展开
        /// </summary>
        internal static object[] Args(params object[] values)
        {
            // Flattens one level only. Args(new object[] { 1, 2 }, 3) gives { 1, 2, 3 }. A null
            // value is kept as a single null because it is not an object[], and arrays nested
            // deeper are added as they are.
            List<object> list = new List<object>();
            foreach (object v in values)
                if (v is object[] a) list.AddRange(a); else list.Add(v);
            return list.ToArray();
        }

        private static object[] StaffArgs(SUserInfo u, string code, string name, int? org, int? status)
        {
            // The order must match StaffWhere: the account, then each optional value twice, once
            // for its "is null" test and once for the comparison. For example, code "A1" with
            // everything else null gives { account, "A1", "A1", null, null, null, null, null, null
            // }, so only the code filter applies.
            return new object[] { u.AccountID, code, code, name, name, org, org, status, status };
        }

        private static object[] StaffArgs(SearchStaffEntity e, SUserInfo u)
        {
            return StaffArgs(u, e.StaffCode, e.StaffName, e.OrganizationID, e.StaffStatus);
        }

        public static DataSet SearchHrStaff(SearchStaffEntity pSearchStaff, SUserInfo u)
        {
            // "where" has no trailing space; StaffWhere supplies the leading one.
            return DbHelper.GetDataSet(Staff + "where" + StaffWhere + "order by s.StaffCode", StaffArgs(pSearchStaff, u));
        }

        public static DataSet IsExistsStaffCode(string staffCode, SUserInfo u)
        {
            // Exact code match within the account. An empty table means the code is not yet used
            // there.
            return DbHelper.GetDataSet("select StaffID, StaffCode, StaffName from TP_HR_Staff where AccountID = ? and StaffCode = ?", u.AccountID, staffCode);
        }

        public static DataSet GetRowData(int staffid)
        {
            // Looks up by StaffID alone, without an account condition.
            return DbHelper.GetDataSet(Staff + "where s.StaffID = ?", staffid);
        }

        /// <summary>
        /// 员工及其异动两个表
        /// </summary>
        public static DataSet SearchHrStaffAndRecord(SearchStaffEntity staffEntity, SUserInfo u)
        {
            // Two statements give two tables. The same staff filter is applied to both, so table 1
            // holds only records of staff that could appear in table 0, further narrowed by
            // RecordType. Parameters: 9 for staff, 9 for the record side, then RecordType twice,
            // 20 in all.
            return DbHelper.GetDataSet(Staff + "where" + StaffWhere + "order by s.StaffCode;" + Records + "where" + StaffWhere +
                "and (? is null or r.RecordType = ?) order by r.StaffRecordID",
                Args(StaffArgs(staffEntity, u), StaffArgs(staffEntity, u), staffEntity.RecordType, staffEntity.RecordType));
        }

        /// <summary>
        /// 待审批的异动
        /// </summary>
        public static DataSet SearchHrStaffApprove(SearchStaffEntity staffEntity, SUserInfo u)
        {
            // ApprovalState 0 is the pending state here. Parameters: 9 from StaffArgs plus
            // RecordType twice.
            return DbHelper.GetDataSet(Records + "where r.ApprovalState = 0 and" + StaffWhere + "and (? is null or r.RecordType = ?) order by r.StaffRecordID",
                Args(StaffArgs(staffEntity, u), staffEntity.RecordType, staffEntity.RecordType));
        }

        public static DataSet GetImageByStaffId(SUserInfo u, int staffid)
        {
            // The account is checked through the staff join, because the photo table is matched
            // only by StaffID.
            return DbHelper.GetDataSet("select p.PhotoID, p.StaffID, p.Photo from TP_HR_StaffPhoto p join TP_HR_Staff s on s.StaffID = p.StaffID " +
                "where s.AccountID = ? and p.StaffID = ? order by p.PhotoID", u.AccountID, staffid);
        }

        public static DataSet GetStaffRecorsRowData(int staffrecordid)
        {
            // Looks up by record ID alone, without an account condition.
            return DbHelper.GetDataSet(Records + "where r.StaffRecordID = ?", staffrecordid);
        }

        /// <summary>
        /// 系统用户对应的员工（TP_MST_UserStaff）
        /// </summary>
        public static DataSet SearchHrStaffInfo(int userId, SUserInfo u)
        {
            // Parameter order follows the text: userId first, then the account.
            return DbHelper.GetDataSet(Staff + "join TP_MST_UserStaff us on us.StaffID = s.StaffID where us.UserID = ? and s.AccountID = ?", userId, u.AccountID);
        }

        /// <summary>
        /// 可选的员工：有效且未离职
        /// </summary>
        public static DataSet SearchStaffInfo(SearchStaffEntity searchStaffEntity, SUserInfo u)
        {
            // Status 3 is always excluded. The optional StaffStatus filter from StaffWhere still
            // applies on top of it.
            return DbHelper.GetDataSet(Staff + "where s.ValueFlag = 1 and s.StaffStatus <> 3 and" + StaffWhere + "order by s.StaffCode", StaffArgs(searchStaffEntity, u));
        }

        /// <summary>
        /// 员工与期间条件下 table 的行（别名 x，日期列 dateColumn）
        /// </summary>
        private static DataSet Period(string columns, string table, string dateColumn, string tail, HRSearchEntity e, SUserInfo u)
        {
            // columns and tail are inserted as text. table must have StaffID and the named date
            // column, and is aliased x. Status is passed as null, so the status filter never
            // applies here. Both date bounds are inclusive and optional; a null BeginDate leaves
            // only the upper bound. Parameters: 9 + 4 = 13.
            return DbHelper.GetDataSet("select " + columns + " from " + table + " x join TP_HR_Staff s on s.StaffID = x.StaffID " +
                "left join TP_MST_Organization o on o.OrganizationID = s.OrganizationID where" + StaffWhere +
                "and (? is null or x." + dateColumn + " >= ?) and (? is null or x." + dateColumn + " <= ?) " + tail,
                Args(StaffArgs(u, e.StaffCode, e.StaffName, e.OrganizationID, null), e.BeginDate, e.BeginDate, e.EndDate, e.EndDate));
        }

        public static DataSet SearcStaffAttendance(SearchAttendanceEntity searchAttendanceEntity, SUserInfo u)
        {
            // One row per attendance record in the period.
            return Period("x.AttendanceID, x.StaffID, s.StaffCode, s.StaffName, o.OrganizationName, x.AttendanceDate, x.WorkHours, x.OvertimeHours, x.Remarks",
                "TP_HR_StaffAttendance", "AttendanceDate", "order by x.AttendanceDate, s.StaffCode", searchAttendanceEntity, u);
        }

        /// <summary>
        /// 成本调整：每个员工期间内的出勤天数与工时
        /// </summary>
        public static DataSet SearcStaffAttendanceForEdit(SearchAttendanceEntity searchAttendanceEntity, SUserInfo u)
        {
            // Grouped by StaffID. WorkDays counts attendance rows, so two records on one day count
            // as two. Staff with no attendance in the period are absent because of the inner join.
            return Period("s.StaffID, s.StaffCode, s.StaffName, s.OrganizationID, o.OrganizationName, count(*) WorkDays, sum(x.WorkHours) WorkHours, " +
                "sum(x.OvertimeHours) OvertimeHours", "TP_HR_StaffAttendance", "AttendanceDate", "group by s.StaffID order by s.StaffCode", searchAttendanceEntity, u);
        }

        public static DataSet SearcStaffAdminRAPInfo(SearchAdminRAPEntity searchAdminRAPEntity, SUserInfo u)
        {
            // Lists entries of every ApprovalState; the state is returned as a column for the
            // caller.
            return Period("x.RAPID, x.StaffID, s.StaffCode, s.StaffName, o.OrganizationName, x.RAPDate, x.RAPContent, x.Amount, x.ApprovalState, " +
                "x.ApprovalUserID, x.ValueFlag, x.OPTimeStamp", "TP_HR_StaffAdminRAP", "RAPDate", "order by x.RAPDate, x.RAPID", searchAdminRAPEntity, u);
        }

        public static DataSet SearcStaffDailyMealInfo(SearchDailyMealEntity searchDailyMealEntity, SUserInfo u)
        {
            // One row per meal record, ordered by date and then staff code.
            return Period("x.MealID, x.StaffID, s.StaffCode, s.StaffName, o.OrganizationName, x.MealDate, x.MealCount, x.MealAmount",
                "TP_HR_StaffDailyMeal", "MealDate", "order by x.MealDate, s.StaffCode", searchDailyMealEntity, u);
        }

        /// <summary>
        /// 成本核算：每个部门期间内的用餐次数与餐费
        /// </summary>
        public static DataSet SearcStaffDailyMealInfoForEdit(SearchDailyMealEntity searchDailyMealEntity, SUserInfo u)
        {
            // Sums per organization. Staff with no organization fall into a single group whose
            // OrganizationID is null.
            return Period("s.OrganizationID, o.OrganizationName, sum(x.MealCount) MealCount, sum(x.MealAmount) MealAmount",
                "TP_HR_StaffDailyMeal", "MealDate", "group by s.OrganizationID order by s.OrganizationID", searchDailyMealEntity, u);
        }

        /// <summary>
        /// Excel 的行作为派生表 t（列 columns），值加入 args
        /// </summary>
        private static string Rows(DataTable table, List<object> args, params string[] columns)
        {
            // The seed select names the columns and adds no row because of "where false". For
            // example, columns StaffCode and AttendanceDate give "select null StaffCode, null
            // AttendanceDate from dual where false". An empty table therefore yields an empty
            // derived table.
            string sql = "select null " + string.Join(", null ", columns) + " from dual where false";
            foreach (DataRow row in table.Rows)
            {
                // Each Excel row adds one "union all" branch with a ? per column. Its values, read
                // through HRModuleDAL.Cell, go into args in the same column order.
                sql += " union all select " + string.Join(", ", columns.Select(c => "?"));
                foreach (string c in columns)
                    args.Add(HRModuleDAL.Cell(row, c));
            }
            // The account ? comes after all cell placeholders, so the caller must add AccountID
            // only after Rows has filled args. The left join keeps unknown codes, with null staff
            // columns.
            return "(" + sql + ") t left join TP_HR_Staff s on s.AccountID = ? and s.StaffCode = t.StaffCode ";
        }

        /// <summary>
        /// Excel 中的员工（StaffCode, AttendanceDate）及其已有的考勤；StaffID 为空即编码不存在
        /// </summary>
        public static DataSet GetStaffAttendanceInfoForExcel(DataTable pStaff, SUserInfo u)
        {
            List<object> args = new List<object>();
            // Attendance is matched by staff and date, so AttendanceID is null where that staff
            // has no record for that day.
            string sql = "select t.StaffCode, t.AttendanceDate, s.StaffID, s.StaffName, x.AttendanceID, x.WorkHours, x.OvertimeHours from " +
                Rows(pStaff, args, "StaffCode", "AttendanceDate") + "left join TP_HR_StaffAttendance x on x.StaffID = s.StaffID and x.AttendanceDate = t.AttendanceDate";
            // Example: 2 Excel rows × 2 columns give 4 cell values, then AccountID as the fifth
            // parameter.
            args.Add(u.AccountID);
            return DbHelper.GetDataSet(sql, args.ToArray());
        }

        /// <summary>
        /// Excel 中的用餐（StaffCode, MealDate, MealCount, MealAmount）：新增时取当天尚无记录的行，编辑时取已有记录（MealID）的行
        /// </summary>
        public static DataSet GetStaffDailyMealInfoForExcel(DataTable pStaff, FormMode pStatus, SUserInfo u)
        {
            List<object> args = new List<object>();
            // In Add mode, rows with an unknown code also pass, because their null StaffID matches
            // no meal and MealID stays null.
            string sql = "select t.StaffCode, t.MealDate, t.MealCount, t.MealAmount, s.StaffID, s.StaffName, x.MealID from " +
                Rows(pStaff, args, "StaffCode", "MealDate", "MealCount", "MealAmount") +
                "left join TP_HR_StaffDailyMeal x on x.StaffID = s.StaffID and x.MealDate = t.MealDate where x.MealID is " + (pStatus == FormMode.Add ? "null" : "not null");
            args.Add(u.AccountID);
            return DbHelper.GetDataSet(sql, args.ToArray());
        }

        /// <summary>
        /// IsManager 为 true 时员工的上级，否则其下级
        /// </summary>
        public static DataSet SearchManagersOrMembers(SearchStaffEntity searchStaffEntity, SUserInfo u)
        {
            // s is the result row and m is the given staff. When IsManager is true, m.SuperiorID =
            // s.StaffID makes s the superior of m. When false, the rows are staff whose SuperiorID
            // is m, that is, its subordinates. IsManager is bound twice, once for each ? test.
            return DbHelper.GetDataSet(Staff + "join TP_HR_Staff m on (? and m.SuperiorID = s.StaffID) or (not ? and s.SuperiorID = m.StaffID) " +
                "where s.AccountID = ? and m.StaffID = ? order by s.StaffCode",
                searchStaffEntity.IsManager, searchStaffEntity.IsManager, u.AccountID, searchStaffEntity.StaffID);
        }

        /// <summary>
        /// 期间内每个员工的工资（基本工资 + 审批通过的奖惩 - 餐费）与出勤天数；第二个表为奖惩明细（结算的基础数据）
        /// </summary>
        public static DataSet GetSalaryData(GetSalaryEntity gsEntity, SUserInfo u)
        {
            // .Date drops the time part. A null OrganizationID in o turns the organization filter
            // off.
            object b = gsEntity.BeginDate.Date, e = gsEntity.EndDate.Date, o = gsEntity.OrganizationID;
            // coalesce makes missing meals or entries count as 0. For example, BasicSalary 3000,
            // RAPAmount 200 and MealAmount 150 give Salary 3050. Only ApprovalState 1 entries
            // count, with both ends of the period inclusive. Parameters: three period pairs,
            // account, o twice, then period, account and o twice for the item table, 14 in all.
            return DbHelper.GetDataSet("select t.*, t.BasicSalary + t.RAPAmount - t.MealAmount Salary from (select s.StaffID, s.StaffCode, s.StaffName, s.BasicSalary, " +
                "(select count(*) from TP_HR_StaffAttendance x where x.StaffID = s.StaffID and x.AttendanceDate between ? and ?) WorkDays, " +
                "(select coalesce(sum(x.MealAmount), 0) from TP_HR_StaffDailyMeal x where x.StaffID = s.StaffID and x.MealDate between ? and ?) MealAmount, " +
                "(select coalesce(sum(x.Amount), 0) from TP_HR_StaffAdminRAP x where x.StaffID = s.StaffID and x.ApprovalState = 1 and x.RAPDate between ? and ?) RAPAmount " +
                "from TP_HR_Staff s where s.AccountID = ? and (? is null or s.OrganizationID = ?)) t order by t.StaffCode;" +
                "select x.StaffID, x.RAPContent ItemName, x.Amount from TP_HR_StaffAdminRAP x join TP_HR_Staff s on s.StaffID = x.StaffID " +
                "where x.ApprovalState = 1 and x.RAPDate between ? and ? and s.AccountID = ? and (? is null or s.OrganizationID = ?) order by x.RAPID",
                b, e, b, e, b, e, u.AccountID, o, o, b, e, u.AccountID, o, o);
        }

        /// <summary>
        /// 与期间相交的结算单；AuditFlag 为 1 即全部审核
        /// </summary>
        public static DataSet GetSettlementMain(GetSalaryEntity gsEntity, SUserInfo u)
        {
            // Overlap test: a settlement running from day 1 to day 15 matches a query starting on
            // day 10, since 15 >= 10 and 1 <= the query end. min(AuditFlag) reaches the top value
            // only when no detail has a lower flag. A settlement with no details gives StaffCount
            // 0 and null Salary and AuditFlag.
            return DbHelper.GetDataSet("select m.MainId, m.BeginDate, m.EndDate, m.Remarks, m.CreateUserID, m.CreateTime, count(d.StaffSalaryID) StaffCount, " +
                "sum(d.Salary) Salary, min(d.AuditFlag) AuditFlag from TP_HR_SalaryMain m left join TP_HR_StaffSalary d on d.MainId = m.MainId " +
                "where m.AccountID = ? and m.EndDate >= ? and m.BeginDate <= ? group by m.MainId order by m.MainId",
                u.AccountID, gsEntity.BeginDate.Date, gsEntity.EndDate.Date);
        }

        /// <summary>
        /// Detail select shared by the settlement queries; StaffCode and StaffName come from the
        /// staff join.
        /// </summary>
        private const string Salary = "select d.StaffSalaryID, d.MainId, d.StaffID, s.StaffCode, s.StaffName, d.BasicSalary, d.WorkDays, d.MealAmount, " +
            "d.RAPAmount, d.Salary, d.AuditFlag, d.AuditUserID from TP_HR_StaffSalary d join TP_HR_Staff s on s.StaffID = d.StaffID ";

        public static DataSet GetSettlementDetail(int MainId)
        {
            // Filters by MainId alone, without an account condition.
            return DbHelper.GetDataSet(Salary + "where d.MainId = ? order by s.StaffCode", MainId);
        }

        /// <summary>
        /// 员工工资及其明细项
        /// </summary>
        public static DataSet GetStaffSalaryDetail(int StaffSalaryID, int StaffID)
        {
            // StaffID is checked together with StaffSalaryID in both statements, so a mismatched
            // pair returns two empty tables. Four parameters, the pair repeated.
            return DbHelper.GetDataSet(Salary + "where d.StaffSalaryID = ? and d.StaffID = ?;select i.ItemName, i.Amount from TP_HR_StaffSalaryItem i " +
                "join TP_HR_StaffSalary d on d.StaffSalaryID = i.StaffSalaryID where d.StaffSalaryID = ? and d.StaffID = ?", StaffSalaryID, StaffID, StaffSalaryID, StaffID);
        }
    }
}
