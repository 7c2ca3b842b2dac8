/*
 * Saves personnel data through DbHelper with ? placeholders bound in order: staff, staff change
 * records, attendance, administrative records, daily meals and salary settlements. Most writes
 * filter by the caller's AccountID. Edits and approvals use optimistic locking: the update matches
 * only pending rows whose OPTimeStamp equals the value the client read, then sets a new now(6)
 * stamp, so a stale client updates nothing and gets the Changed message. Done turns an
 * affected-row count into an HRResultEntity, EachRow and Import run per-row saves inside one
 * InTransaction call, and Toggle flips ValueFlag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.HRModule;
using static Brisalin.IBOSS.PRD.WCF.DataModels.WCFConstant;

namespace Brisalin.IBOSS.PRD.Service.HRModuleLogic
{
    /// <summary>
    /// 人事模块保存
    /// </summary>
    public static class HRModuleDAL
    {
        /// <summary>
        /// Default failure text for Done; guarded updates end here when they touch no row, because
        /// a count of 0 cannot tell which guard failed.
        /// </summary>
        private const string Changed = "记录不存在、已审批或已被他人修改";

        /// <summary>
        /// 行中的列值，无此列为 null
        /// </summary>
        internal static object Cell(DataRow row, string column)
        {
            // Lets optional import columns be missing from the DataTable: a missing column binds
            // as null, e.g. no BasicSalary column gives coalesce(null, 0) = 0 in ImportStaffInfo.
            return row.Table.Columns.Contains(column) ? row[column] : null;
        }

        /// <summary>
        /// A positive count means success and carries the count and ID; 0 or less returns only
        /// Message, with AffectRow and ID left at their defaults.
        /// </summary>
        private static HRResultEntity Done(int rows, string fail = Changed, int id = 0)
        {
            return rows > 0 ? new HRResultEntity { AffectRow = rows, ID = id } : new HRResultEntity { Message = fail };
        }

        /// <summary>
        /// 在一个事务中逐行保存，返回保存了的行数
        /// </summary>
        private static int EachRow(DataTable table, Func<DataRow, int> save)
        {
            // Runs every row's save inside DbHelper.InTransaction and counts the rows whose save
            // returned a positive number; a row returning 0 is not counted but does not stop the
            // loop.
            return DbHelper.InTransaction(() =>
            {
                int n = 0;
                foreach (DataRow row in table.Rows)
                    if (save(row) > 0) n++;
                return n;
            });
        }

        /// <summary>
        /// 导入：Result 为导入的行数，Message 为未导入的员工编码
        /// </summary>
        private static ServiceResultEntity Import(DataTable table, Func<DataRow, int> save)
        {
            // Codes of rows whose save affected nothing, e.g. an existing StaffCode in
            // ImportStaffInfo or an unknown one in ImportStaffTurnover.
            List<string> skipped = new List<string>();
            int n = EachRow(table, row =>
            {
                int saved = save(row);
                // Concatenating with an empty string turns a DBNull code into an empty entry; a
                // table with no StaffCode column throws here.
                if (saved == 0) skipped.Add(row["StaffCode"] + "");
                return saved;
            });
            // Success when at least one row was imported, otherwise NoResult; Message joins the
            // skipped codes with commas, e.g. A1,B2, and is empty when nothing was skipped.
            return new ServiceResultEntity { Status = n > 0 ? Constant.ServiceResultStatus.Success : Constant.ServiceResultStatus.NoResult, Result = n, Message = string.Join(",", skipped) };
        }

        /// <summary>
        /// 切换 ValueFlag（员工账号状态、异动或行政记录的审核完成）
        /// </summary>
        private static HRResultEntity Toggle(string table, string key, int id, SUserInfo u)
        {
            // table and key are concatenated into the SQL text, and the shown callers pass fixed
            // names; 1 - ValueFlag turns 0 into 1 and 1 into 0, so a second call undoes the first.
            return Done(DbHelper.ExecuteNonQuery("update " + table + " set ValueFlag = 1 - ValueFlag where " + key + " = ? and AccountID = ?", id, u.AccountID), "记录不存在");
        }

        /// <summary>
        /// Shared by add and edit: checks that the code is unique in the account, saves the row,
        /// replaces photos when given, and returns the staff ID, all inside one InTransaction call.
        /// </summary>
        private static HRResultEntity SaveStaff(StaffEntity e, SUserInfo u, List<StaffPhotoEntity> staffPhoto, bool add)
        {
            return DbHelper.InTransaction(() =>
            {
                // On add the comparison is StaffID <> 0, so any existing row with the code blocks
                // the save; on edit the staff's own row is excluded, so keeping its current code
                // is allowed.
                if (DbHelper.ExecuteScalar("select 1 from TP_HR_Staff where AccountID = ? and StaffCode = ? and StaffID <> ?", u.AccountID, e.StaffCode, add ? 0 : e.StaffID) != null)
                    return Done(0, "员工编码已存在");
                // A null key makes SaveRow insert, and its result is used as the new ID; with a
                // key it updates, and the result is treated as a row count.
                int saved = DbHelper.SaveRow("TP_HR_Staff", "StaffID", add ? null : (object)e.StaffID, u.AccountID,
                    new[] { "StaffCode", "StaffName", "OrganizationID", "JobsID", "PostID", "SuperiorID", "BasicSalary", "Remarks" },
                    new object[] { e.StaffCode, e.StaffName, e.OrganizationID, e.JobsID, e.PostID, e.SuperiorID, e.BasicSalary, e.Remarks });
                // An edit that matched no row in this account stops here before any photo is
                // touched.
                if (!add && saved == 0)
                    return Done(0, "员工不存在");
                int id = add ? saved : e.StaffID;
                // 传来照片时替换原有照片
                if (staffPhoto != null)
                    DbHelper.ReplaceRows("TP_HR_StaffPhoto", new[] { "StaffID" }, new object[] { id }, new[] { "Photo" }, staffPhoto.Select(photo => new object[] { photo.Photo }));
                // Success carries a null Message and either the new ID or the edited StaffID.
                return Done(1, null, id);
            });
        }

        public static HRResultEntity AddStaffInfo(StaffEntity requestEntity, SUserInfo u, List<StaffPhotoEntity> staffPhoto)
        {
            return SaveStaff(requestEntity, u, staffPhoto, true);
        }

        public static HRResultEntity EditStaffInfo(StaffEntity requestEntity, SUserInfo u, List<StaffPhotoEntity> staffPhoto)
        {
            return SaveStaff(requestEntity, u, staffPhoto, false);
        }

        /// <summary>
        /// 导入员工（StaffCode, StaffName, OrganizationCode, JobsCode, PostCode, BasicSalary）；已有的编码不导入
        /// </summary>
        public static ServiceResultEntity ImportStaffInfo(DataTable staffInfo, SUserInfo u)
        {
            // Kept in a local because the insert binds the account five times.
            int a = u.AccountID;
            // Selecting from dual with not exists makes an existing StaffCode insert 0 rows, which
            // Import lists as skipped; an unknown organization, jobs or post code yields a null ID
            // instead of failing, and BasicSalary defaults to 0.
            return Import(staffInfo, r => DbHelper.ExecuteNonQuery("insert into TP_HR_Staff (AccountID, StaffCode, StaffName, OrganizationID, JobsID, PostID, BasicSalary) " +
                "select ?, ?, ?, (select OrganizationID from TP_MST_Organization where AccountID = ? and OrganizationCode = ?), " +
                "(select JobsID from TP_MST_Jobs where AccountID = ? and JobsCode = ?), (select PostID from TP_MST_Post where AccountID = ? and PostCode = ?), coalesce(?, 0) " +
                "from dual where not exists (select 1 from TP_HR_Staff where AccountID = ? and StaffCode = ?)",
                a, r["StaffCode"], r["StaffName"], a, Cell(r, "OrganizationCode"), a, Cell(r, "JobsCode"), a, Cell(r, "PostCode"), Cell(r, "BasicSalary"), a, r["StaffCode"]));
        }

        public static HRResultEntity SetValueFlag(int staffid, SUserInfo u)
        {
            return Toggle("TP_HR_Staff", "StaffID", staffid, u);
        }

        /// <summary>
        /// 新增异动（员工按 ID 或编码），记下原工种、岗位、部门或状态；返回新 ID，员工不存在为 0
        /// </summary>
        private static int InsertRecord(SUserInfo u, object type, object staffId, object staffCode, object targetId, object date, object remarks)
        {
            // Inserts by selecting the staff row, so an unknown staff inserts nothing; type is
            // bound twice and picks the current value kept as OldID, e.g. 2 copies PostID and any
            // type outside 1 to 3 copies StaffStatus. The trailing select returns last_insert_id()
            // only when exactly one row went in, otherwise 0. Callers pass either the ID or the
            // code and null for the other.
            return Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_HR_StaffRecord (AccountID, StaffID, RecordType, OldID, TargetID, RecordDate, Remarks, CreateUserID) " +
                "select s.AccountID, s.StaffID, ?, case ? when 1 then s.JobsID when 2 then s.PostID when 3 then s.OrganizationID else s.StaffStatus end, ?, ?, ?, ? " +
                "from TP_HR_Staff s where s.AccountID = ? and (s.StaffID = ? or s.StaffCode = ?); select if(row_count() = 1, last_insert_id(), 0)",
                type, type, targetId, date, remarks, u.UserID, u.AccountID, staffId, staffCode));
        }

        /// <summary>
        /// 新增或编辑 type 类的异动；编辑只改待审的、时间戳未变的
        /// </summary>
        private static HRResultEntity SaveRecord(StaffRecordEntity e, SUserInfo u, int type, FormMode mode, DateTime stamp)
        {
            // Add inserts through InsertRecord by StaffID alone; the stamp is not used on this
            // path.
            if (mode == FormMode.Add)
            {
                int id = InsertRecord(u, type, e.StaffID, null, e.TargetID, e.RecordDate, e.Remarks);
                // An ID of 0 means no such staff in this account.
                return Done(id > 0 ? 1 : 0, "员工不存在", id);
            }
            // Matches ID, account, type, pending state and the client's OPTimeStamp; a record of
            // another type, one already approved, or one saved again since it was read updates 0
            // rows and returns the Changed message. StaffID and RecordType cannot be changed here.
            return Done(DbHelper.ExecuteNonQuery("update TP_HR_StaffRecord set TargetID = ?, RecordDate = ?, Remarks = ?, OPTimeStamp = now(6) " +
                "where StaffRecordID = ? and AccountID = ? and RecordType = ? and ApprovalState = 0 and OPTimeStamp = ?",
                e.TargetID, e.RecordDate, e.Remarks, e.StaffRecordID, u.AccountID, type, stamp));
        }

        public static HRResultEntity AddStaffRecord(StaffRecordEntity staffrecord, SUserInfo u)
        {
            // The type comes from the entity itself, unlike the SaveTarget methods, which fix it.
            return SaveRecord(staffrecord, u, staffrecord.RecordType, FormMode.Add, staffrecord.OPTimeStamp);
        }

        public static HRResultEntity EditStaffRecord(StaffRecordEntity staffrecord, SUserInfo u)
        {
            return SaveRecord(staffrecord, u, staffrecord.RecordType, FormMode.Edit, staffrecord.OPTimeStamp);
        }

        public static HRResultEntity SaveTargetJobInfo(StaffRecordEntity staffRecordEntity, SUserInfo u, FormMode editStatus)
        {
            // Type 1: OldID takes JobsID, and approval writes TargetID into JobsID.
            return SaveRecord(staffRecordEntity, u, 1, editStatus, staffRecordEntity.OPTimeStamp);
        }

        public static HRResultEntity SaveTargetPostInfo(StaffRecordEntity staffRecordEntity, SUserInfo u, FormMode editStatus)
        {
            // Type 2: OldID takes PostID, and approval writes TargetID into PostID.
            return SaveRecord(staffRecordEntity, u, 2, editStatus, staffRecordEntity.OPTimeStamp);
        }

        public static HRResultEntity SaveTargetOrganizationInfo(StaffRecordEntity staffRecordEntity, SUserInfo u, FormMode editStatus)
        {
            // Type 3: OldID takes OrganizationID, and approval writes TargetID into
            // OrganizationID.
            return SaveRecord(staffRecordEntity, u, 3, editStatus, staffRecordEntity.OPTimeStamp);
        }

        public static HRResultEntity SaveStaffRecordDimission(int pUserId, DateTime pOPTimeStamp, StaffRecordEntity pStaffRecord, SUserInfo u, FormMode pStatus)
        {
            // Type 4; the stamp for an edit comes from pOPTimeStamp rather than from the entity.
            return SaveRecord(pStaffRecord, u, 4, pStatus, pOPTimeStamp);
        }

        /// <summary>
        /// 审批待审的异动（type 为 null 时不限类别）；通过时改员工的工种、岗位、部门或状态
        /// </summary>
        private static HRResultEntity Approve(int? type, int pUserId, DateTime pOPTimeStamp, StaffRecordEntity pStaffRecord, bool pState, string pMemo, SUserInfo u)
        {
            // The record update and the staff update run inside one DbHelper.InTransaction call.
            return DbHelper.InTransaction(() =>
            {
                // type is bound twice, so null skips the type check; the pending and timestamp
                // guards make a second approval of the same record update nothing.
                int n = DbHelper.ExecuteNonQuery("update TP_HR_StaffRecord set ApprovalState = ?, ApprovalUserID = ?, ApprovalMemo = ?, ApprovalTime = now(), OPTimeStamp = now(6) " +
                    "where StaffRecordID = ? and AccountID = ? and ApprovalState = 0 and OPTimeStamp = ? and (? is null or RecordType = ?)",
                    (int)(pState ? Constant.AuditStatus.Approved : Constant.AuditStatus.Rejected), pUserId, pMemo, pStaffRecord.StaffRecordID, u.AccountID, pOPTimeStamp, type, type);
                // The staff changes only after an approval that matched a row; the join applies
                // TargetID to the field that the record type names (1 jobs, 2 post, 3
                // organization), type 4 sets StaffStatus to 3, type 5 sets it to 2, and other
                // types change nothing.
                if (n > 0 && pState)
                    DbHelper.ExecuteNonQuery("update TP_HR_Staff s join TP_HR_StaffRecord r on r.StaffID = s.StaffID set s.JobsID = if(r.RecordType = 1, r.TargetID, s.JobsID), " +
                        "s.PostID = if(r.RecordType = 2, r.TargetID, s.PostID), s.OrganizationID = if(r.RecordType = 3, r.TargetID, s.OrganizationID), " +
                        "s.StaffStatus = case r.RecordType when 4 then 3 when 5 then 2 else s.StaffStatus end where r.StaffRecordID = ?", pStaffRecord.StaffRecordID);
                // Reports the record update's count; the staff update's count is not checked.
                return Done(n);
            });
        }

        public static HRResultEntity SaveHRStaffJobsApprovalInfo(int pUserId, DateTime pOPTimeStamp, StaffRecordEntity pStaffRecord, bool pState, string pMemo, SUserInfo u)
        {
            return Approve(1, pUserId, pOPTimeStamp, pStaffRecord, pState, pMemo, u);
        }

        public static HRResultEntity SaveHRStaffPostApprovalInfo(int pUserId, DateTime pOPTimeStamp, StaffRecordEntity pStaffRecord, bool pState, string pMemo, SUserInfo u)
        {
            return Approve(2, pUserId, pOPTimeStamp, pStaffRecord, pState, pMemo, u);
        }

        public static HRResultEntity SaveHRStaffOrganizationApprovalInfo(int pUserId, DateTime pOPTimeStamp, StaffRecordEntity pStaffRecord, bool pState, string pMemo, SUserInfo u)
        {
            return Approve(3, pUserId, pOPTimeStamp, pStaffRecord, pState, pMemo, u);
        }

        public static HRResultEntity SaveHRDimissionApprovalInfo(int pUserId, DateTime pOPTimeStamp, StaffRecordEntity pStaffRecord, bool pState, string pMemo, SUserInfo u)
        {
            return Approve(4, pUserId, pOPTimeStamp, pStaffRecord, pState, pMemo, u);
        }

        public static HRResultEntity SaveHrStaffPositiveApprovalInfo(int pUserId, DateTime pOPTimeStamp, StaffRecordEntity pStaffRecord, bool pState, string pMemo, SUserInfo u)
        {
            return Approve(5, pUserId, pOPTimeStamp, pStaffRecord, pState, pMemo, u);
        }

        public static HRResultEntity SaveHRStaffRecordApprovalInfo(int pUserId, DateTime pOPTimeStamp, StaffRecordEntity pStaffRecord, bool pState, string pMemo, SUserInfo u)
        {
            // A null type approves a record of any type, and the staff change then follows the
            // stored RecordType.
            return Approve(null, pUserId, pOPTimeStamp, pStaffRecord, pState, pMemo, u);
        }

        public static HRResultEntity SetStaffRecordValueFlag(int staffrecordid, SUserInfo u)
        {
            return Toggle("TP_HR_StaffRecord", "StaffRecordID", staffrecordid, u);
        }

        /// <summary>
        /// 保存考勤（StaffID, AttendanceDate, WorkHours, OvertimeHours, Remarks）：员工当天已有的覆盖
        /// </summary>
        public static HRResultEntity SaveStaffAttendanceInfo(DataTable pStaffAttendance, SUserInfo u)
        {
            // Each row inserts only when StaffID belongs to the account; on a duplicate key the
            // existing row's hours and remarks are overwritten. Missing WorkHours or OvertimeHours
            // columns save as 0, and a missing Remarks column saves null over any earlier remark.
            return Done(EachRow(pStaffAttendance, r => DbHelper.ExecuteNonQuery("insert into TP_HR_StaffAttendance (StaffID, AttendanceDate, WorkHours, OvertimeHours, Remarks) " +
                "select StaffID, ?, coalesce(?, 0), coalesce(?, 0), ? from TP_HR_Staff where AccountID = ? and StaffID = ? on duplicate key update " +
                "WorkHours = values(WorkHours), OvertimeHours = values(OvertimeHours), Remarks = values(Remarks)",
                r["AttendanceDate"], Cell(r, "WorkHours"), Cell(r, "OvertimeHours"), Cell(r, "Remarks"), u.AccountID, r["StaffID"])), "没有可保存的考勤");
        }

        /// <summary>
        /// 新增或编辑行政记录；编辑只改待审的、时间戳未变的
        /// </summary>
        public static HRResultEntity SaveStaffAdminRAPInfo(HRAdminRAPEntity e, SUserInfo u, FormMode pStatus)
        {
            if (pStatus == FormMode.Add)
            {
                // Selecting the staff row ties the record to this account and yields 0 for an
                // unknown StaffID; CreateUserID is the caller.
                int id = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_HR_StaffAdminRAP (AccountID, StaffID, RAPDate, RAPContent, Amount, CreateUserID) " +
                    "select AccountID, StaffID, ?, ?, ?, ? from TP_HR_Staff where AccountID = ? and StaffID = ?; select if(row_count() = 1, last_insert_id(), 0)",
                    e.RAPDate, e.RAPContent, e.Amount, u.UserID, u.AccountID, e.StaffID));
                return Done(id > 0 ? 1 : 0, "员工不存在", id);
            }
            // Same optimistic guard as staff change records: only a pending record whose stamp
            // still matches is changed.
            return Done(DbHelper.ExecuteNonQuery("update TP_HR_StaffAdminRAP set RAPDate = ?, RAPContent = ?, Amount = ?, OPTimeStamp = now(6) " +
                "where RAPID = ? and AccountID = ? and ApprovalState = 0 and OPTimeStamp = ?", e.RAPDate, e.RAPContent, e.Amount, e.RAPID, u.AccountID, e.OPTimeStamp));
        }

        public static HRResultEntity SaveStaffAdminRAPApprovalInfo(HRAdminRAPEntity e, bool pState, SUserInfo u)
        {
            // Approval also requires the pending state and the stamp the client read; the caller
            // becomes ApprovalUserID, and no other table changes.
            return Done(DbHelper.ExecuteNonQuery("update TP_HR_StaffAdminRAP set ApprovalState = ?, ApprovalUserID = ?, OPTimeStamp = now(6) " +
                "where RAPID = ? and AccountID = ? and ApprovalState = 0 and OPTimeStamp = ?", (int)(pState ? Constant.AuditStatus.Approved : Constant.AuditStatus.Rejected), u.UserID, e.RAPID, u.AccountID, e.OPTimeStamp));
        }

        public static HRResultEntity SetStaffAdminRAPValueFlag(int pRAPID, SUserInfo u)
        {
            return Toggle("TP_HR_StaffAdminRAP", "RAPID", pRAPID, u);
        }

        /// <summary>
        /// 保存每日餐（StaffID, MealDate, MealCount, MealAmount）：新增插入，编辑按 MealID 修改
        /// </summary>
        public static HRResultEntity SaveStaffDailyMealInfo(DataTable pStaff, FormMode pStatus, SUserInfo u)
        {
            // Add inserts through a select on the staff, so staff outside the account are skipped;
            // edit joins to the staff to keep the update inside the account.
            string sql = pStatus == FormMode.Add
                ? "insert into TP_HR_StaffDailyMeal (MealDate, MealCount, MealAmount, StaffID) select ?, ?, ?, StaffID from TP_HR_Staff where AccountID = ? and StaffID = ?"
                : "update TP_HR_StaffDailyMeal x join TP_HR_Staff s on s.StaffID = x.StaffID set x.MealDate = ?, x.MealCount = ?, x.MealAmount = ? " +
                  "where s.AccountID = ? and x.MealID = ?";
            // The last parameter is StaffID for add and MealID for edit; a row without MealDate,
            // MealCount, MealAmount or that key column throws.
            return Done(EachRow(pStaff, r => DbHelper.ExecuteNonQuery(sql, r["MealDate"], r["MealCount"], r["MealAmount"], u.AccountID,
                pStatus == FormMode.Add ? r["StaffID"] : r["MealID"])), "没有可保存的用餐");
        }

        /// <summary>
        /// 新增结算单：dsStaffSalary 为 GetSalaryData 的员工工资，dsBase 为其明细；返回结算单 ID
        /// </summary>
        public static int AddSalarySettlement(GetSalaryEntity salaryEntity, DataSet dsStaffSalary, DataSet dsBase, SUserInfo u)
        {
            // Writes the header, the staff salaries and their items inside one InTransaction call,
            // linking each item to its staff salary row.
            return DbHelper.InTransaction(() =>
            {
                // .Date drops the time of day, e.g. an end of 18:30 is stored as midnight of that
                // day.
                int main = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_HR_SalaryMain (AccountID, BeginDate, EndDate, Remarks, CreateUserID) values (?, ?, ?, ?, ?); " +
                    "select last_insert_id()", u.AccountID, salaryEntity.BeginDate.Date, salaryEntity.EndDate.Date, salaryEntity.Remarks, u.UserID));
                foreach (DataRow r in dsStaffSalary.Tables[0].Rows)
                {
                    // last_insert_id() after each insert gives the StaffSalaryID used as the
                    // parent of that staff's items.
                    object id = DbHelper.ExecuteScalar("insert into TP_HR_StaffSalary (MainId, StaffID, BasicSalary, WorkDays, MealAmount, RAPAmount) values (?, ?, ?, ?, ?, ?); " +
                        "select last_insert_id()", main, r["StaffID"], r["BasicSalary"], r["WorkDays"], r["MealAmount"], r["RAPAmount"]);
                    // The DataTable.Select filter is built from the integer StaffID, so only this
                    // staff's items are copied, and a staff with no items gets none.
                    foreach (DataRow b in dsBase.Tables[0].Select("StaffID = " + Convert.ToInt32(r["StaffID"])))
                        DbHelper.ExecuteNonQuery("insert into TP_HR_StaffSalaryItem (StaffSalaryID, ItemName, Amount) values (?, ?, ?)", id, b["ItemName"], b["Amount"]);
                }
                // Returns the header ID that the staff rows were linked to.
                return main;
            });
        }

        /// <summary>
        /// 修改结算单备注与未审核的员工工资；返回修改的员工行数
        /// </summary>
        public static int EditSalarySettlement(GetSalaryEntity salaryEntity, DataTable dtStaffSalary)
        {
            // The remark update runs before and outside the EachRow call, even when no salary row
            // changes.
            DbHelper.ExecuteNonQuery("update TP_HR_SalaryMain set Remarks = ? where MainId = ?", salaryEntity.Remarks, salaryEntity.MainId);
            // The AuditFlag = 0 guard skips audited rows, which are not counted; the row must also
            // belong to MainId.
            return EachRow(dtStaffSalary, r => DbHelper.ExecuteNonQuery("update TP_HR_StaffSalary set BasicSalary = ?, WorkDays = ?, MealAmount = ?, RAPAmount = ? " +
                "where StaffSalaryID = ? and MainId = ? and AuditFlag = 0", r["BasicSalary"], r["WorkDays"], r["MealAmount"], r["RAPAmount"], r["StaffSalaryID"], salaryEntity.MainId));
        }

        /// <summary>
        /// 审核员工工资；返回审核的行数
        /// </summary>
        public static int AuditSalarySettlement(DataTable dtStaffSalary, SUserInfo u)
        {
            // The join lets the account filter reach the salary row through its header; rows
            // already audited update nothing, so the count can be below the table's row count.
            return EachRow(dtStaffSalary, r => DbHelper.ExecuteNonQuery("update TP_HR_StaffSalary d join TP_HR_SalaryMain m on m.MainId = d.MainId " +
                "set d.AuditFlag = 1, d.AuditUserID = ? where d.StaffSalaryID = ? and m.AccountID = ? and d.AuditFlag = 0", u.UserID, r["StaffSalaryID"], u.AccountID));
        }

        private static object Property(ClientRequestEntity cre, string key)
        {
            object value;
            // A missing key gives null, which the query reads as no condition.
            return cre.Properties.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>
        /// 员工异动记录，Properties 可带 StaffCode、BeginDate、EndDate
        /// </summary>
        public static ServiceResultEntity StaffTurnover(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            object code = Property(cre, "StaffCode"), begin = Property(cre, "BeginDate"), end = Property(cre, "EndDate");
            // Each filter is bound twice so that (? is null or ...) skips it when absent; both
            // dates are inclusive, e.g. an EndDate equal to a RecordDate keeps that record.
            // Records supplies the select and joins, and this appends only the where and order by,
            // which use the aliases s and r.
            DataSet data = DbHelper.GetDataSet(HRModuleLogic.Records + "where s.AccountID = ? and (? is null or s.StaffCode = ?) and (? is null or r.RecordDate >= ?) " +
                "and (? is null or r.RecordDate <= ?) order by r.RecordDate, r.StaffRecordID", sUserInfo.AccountID, code, code, begin, begin, end, end);
            // Data is always set; Status is Success only when the first table has rows.
            return new ServiceResultEntity { Status = data.Tables[0].Rows.Count > 0 ? Constant.ServiceResultStatus.Success : Constant.ServiceResultStatus.NoResult, Data = data };
        }

        /// <summary>
        /// 导入异动（cre.Data 第一个表: StaffCode, RecordType, TargetID, RecordDate, Remarks），待审批
        /// </summary>
        public static ServiceResultEntity ImportStaffTurnover(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // Each row becomes a pending record matched by StaffCode, with OldID taken from the
            // staff's current value; unknown codes insert nothing and are listed in Message, and
            // the TargetID and Remarks columns are optional.
            return Import(cre.Data.Tables[0], r => InsertRecord(sUserInfo, r["RecordType"], null, r["StaffCode"], Cell(r, "TargetID"), r["RecordDate"], Cell(r, "Remarks")));
        }
    }
}
