/*
 * Writes the payroll documents and their detail rows, with each change running inside
 * DbHelper.InTransaction. Add inserts a header and lets a callback write the first details under
 * the new ID. Every later change goes through Change, which locks the header row in the caller's
 * account, checks its status against an allowed set, runs the work, then stamps the updater.
 * Update, SetStatus and the detail edits supply that work, and detail writes go through Replace,
 * which deletes the rows under the parent keys and reinserts the given ones. Levels adds a pruning
 * step for the second level of three-level documents.
 */
using System;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.TATModuleLogic
{
    /// <summary>
    /// 工资类单据的写入。单据新建后可修改、编辑明细、审核；新建或已审核的可终止。明细整体替换
    /// </summary>
    public static class TATModuleLogicDAL
    {
        // 允许的单据状态：新建；新建或已审核
        private const string New = "0", Open = "01";

        /// <summary>
        /// Only the first table counts. A null DataSet or one without tables gives null, which
        /// Replace treats as no rows, so every detail row under the keys is deleted and none are
        /// inserted.
        /// </summary>
        private static DataTable Rows(DataSet ds)
        {
            return ds == null || ds.Tables.Count == 0 ? null : ds.Tables[0];
        }

        // 新建单据表头，再由 details 写明细；Result 为新单据 ID
        private static ServiceResultEntity Add(string kind, TATDocumentEntity e, SUserInfo user, Action<int> details = null)
        {
            // Result is the callback's return value, the new header ID.
            return new ServiceResultEntity
            {
                Result = DbHelper.InTransaction(() =>
                {
                    // The insert and select last_insert_id() share one call, so the scalar is the
                    // ID just generated; the caller is stored as both creator and updater.
                    int id = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_TAT_" + kind + " (AccountID, DocumentCode, DocumentDate, Remarks, " +
                        "CreateUserID, UpdateUserID) values (?, ?, ?, ?, ?, ?); select last_insert_id()",
                        user.AccountID, e.DocumentCode, e.DocumentDate, e.Remarks, user.UserID, user.UserID));
                    // details runs in the same transaction with the new ID, so the first-level
                    // rows key on the header just inserted; without a callback only the header is
                    // written.
                    details?.Invoke(id);
                    return id;
                })
            };
        }

        // 在事务中锁定本账套的单据：状态在 states 中才执行 work（Result 为其返回值）并记下修改人；
        // 单据不存在为 Unexist，状态不符为 NoResult
        private static ServiceResultEntity Change(string kind, int id, SUserInfo user, string states, Func<int> work)
        {
            // Both the ID and the caller's account are in the where, so another account's document
            // reads as missing and its updater is never stamped.
            string table = "TP_TAT_" + kind, where = " where " + kind + "ID = ? and AccountID = ?";
            return DbHelper.InTransaction(() =>
            {
                // for update locks the header row until the transaction ends, so concurrent edits
                // of one document run in turn and the status cannot change between this check and
                // the work.
                object state = DbHelper.ExecuteScalar("select DocumentStatus from " + table + where + " for update", id, user.AccountID);
                if (state == null)
                    return new ServiceResultEntity { Status = Constant.ServiceResultStatus.Unexist, Message = "单据不存在" };
                // states is a string of allowed status digits matched with Contains: New ("0")
                // admits status 0 and Open ("01") admits 0 or 1. An audited document can therefore
                // be stopped but not edited or audited again, and a stopped one (2) matches
                // neither.
                if (!states.Contains(state.ToString()))
                    return new ServiceResultEntity { Status = Constant.ServiceResultStatus.NoResult, Message = "单据已审核或已终止" };
                // The work runs only after both checks pass, and its return value becomes Result.
                int result = work();
                // Every change that passes, status changes included, stamps the caller as updater
                // with the current time.
                DbHelper.ExecuteNonQuery("update " + table + " set UpdateUserID = ?, UpdateTime = now()" + where, user.UserID, id, user.AccountID);
                return new ServiceResultEntity { Result = result };
            });
        }

        // 修改新建单据的表头，再由 details 改明细
        private static ServiceResultEntity Update(string kind, int id, TATDocumentEntity e, SUserInfo user, Action details = null)
        {
            return Change(kind, id, user, New, () =>
            {
                // Details are rewritten before the header, and Result is the header update's
                // affected-row count, not the detail count.
                details?.Invoke();
                // Keys on ID alone, because Change has already found and locked this ID within the
                // caller's account.
                return DbHelper.ExecuteNonQuery("update TP_TAT_" + kind + " set DocumentCode = ?, DocumentDate = ?, Remarks = ? where " + kind + "ID = ?",
                    e.DocumentCode, e.DocumentDate, e.Remarks, id);
            });
        }

        // 审核（新建 → 1）、终止（新建或已审核 → 2）
        private static ServiceResultEntity SetStatus(string kind, int id, SUserInfo user, string states, int status)
        {
            // Change later reads the stored status back as a string, so 1 becomes "1", which only
            // Open admits.
            return Change(kind, id, user, states, () =>
                DbHelper.ExecuteNonQuery("update TP_TAT_" + kind + " set DocumentStatus = ? where " + kind + "ID = ?", status, id));
        }

        // 删去明细表 TP_TAT_{detail} 中上级键 keys = ids 的行，再插入 rows 中现有的行（keys 之外只写 rows 中有的列）；返回插入行数
        private static int Replace(string detail, DataTable rows, string[] keys, params object[] ids)
        {
            // Writes only the columns that are listed for the table in TATModuleLogic.Columns, are
            // not keys, and are present in rows. For example, Managers under key ManagerSalaryID,
            // from a table without a ManagersID column, writes StaffID, BonusAmount and Remarks
            // only. Null rows give no columns and no values.
            string[] cols = rows == null ? new string[0] : TATModuleLogic.Columns[detail].Except(keys).Where(c => rows.Columns.Contains(c)).ToArray();
            // ids pair with keys by position, and each row's values follow cols;
            // DataTable.Select() with no filter returns the current rows and leaves out rows
            // marked deleted.
            return DbHelper.ReplaceRows("TP_TAT_" + detail, keys, ids, cols,
                rows == null ? new object[0][] : rows.Select().Select(row => cols.Select(c => row[c]).ToArray()));
        }

        // 新建单据的一级明细
        private static ServiceResultEntity EditDetail(string kind, int id, DataSet ds, SUserInfo user)
        {
            // The table {kind}Detail keyed by {kind}ID fits the five two-level kinds; Result is
            // Replace's count.
            return Change(kind, id, user, New, () => Replace(kind + "Detail", Rows(ds), new[] { kind + "ID" }, id));
        }

        // 替换一级明细 detail，并删去其中已没有的 sub 下的二级明细 child
        private static int Levels(string kind, int id, DataSet ds, string detail, string child, string sub)
        {
            string key = kind + "ID";
            // Example: AttFinesRules held jobs A and B, and the new rows hold only A. After the
            // replace, the delete below removes this document's AttendanceDetail rows for B and
            // keeps those for A.
            int count = Replace(detail, Rows(ds), new[] { key }, id);
            // The child table must carry the {kind}ID column as well as sub, as AttendanceDetail,
            // WagesGoodsDetail and Members do in the keys used in this class. Child rows are kept
            // whenever any first-level row still has their sub value.
            DbHelper.ExecuteNonQuery("delete from TP_TAT_" + child + " where " + key + " = ? and " + sub + " not in (select " + sub +
                " from TP_TAT_" + detail + " where " + key + " = ?)", id, id);
            // Only first-level inserts are counted; pruned child rows are not.
            return count;
        }

        /// <summary>
        /// The two-level kinds create the header only; their details come later through the
        /// matching Edit…Detail call, while the document is still new.
        /// </summary>
        public static ServiceResultEntity AddDefectFine(DefectFineEntity dfEntity, SUserInfo sUserInfo)
        {
            return Add("DefectFine", dfEntity, sUserInfo);
        }

        public static ServiceResultEntity UpdateDefectFine(DefectFineEntity dfEntity, SUserInfo sUserInfo)
        {
            return Update("DefectFine", dfEntity.DefectFineID, dfEntity, sUserInfo);
        }

        public static ServiceResultEntity AuditDefectFine(DefectFineEntity dfEntity, SUserInfo sUserInfo)
        {
            // Auditing admits status 0 only and writes 1, so a second audit of the same document
            // returns NoResult.
            return SetStatus("DefectFine", dfEntity.DefectFineID, sUserInfo, New, 1);
        }

        public static ServiceResultEntity StopDefectFine(DefectFineEntity dfEntity, SUserInfo sUserInfo)
        {
            return SetStatus("DefectFine", dfEntity.DefectFineID, sUserInfo, Open, 2);
        }

        public static ServiceResultEntity EditDefectFineDetail(int DefectFineID, DataSet dsSourse, SUserInfo sUserInfo)
        {
            return EditDetail("DefectFine", DefectFineID, dsSourse, sUserInfo);
        }

        public static ServiceResultEntity AddBasicSalary(BasicSalaryEntity dfEntity, SUserInfo sUserInfo)
        {
            return Add("BasicSalary", dfEntity, sUserInfo);
        }

        public static ServiceResultEntity UpdateBasicSalary(BasicSalaryEntity dfEntity, SUserInfo sUserInfo)
        {
            return Update("BasicSalary", dfEntity.BasicSalaryID, dfEntity, sUserInfo);
        }

        public static ServiceResultEntity AuditBasicSalary(BasicSalaryEntity dfEntity, SUserInfo sUserInfo)
        {
            return SetStatus("BasicSalary", dfEntity.BasicSalaryID, sUserInfo, New, 1);
        }

        public static ServiceResultEntity StopBasicSalary(BasicSalaryEntity dfEntity, SUserInfo sUserInfo)
        {
            return SetStatus("BasicSalary", dfEntity.BasicSalaryID, sUserInfo, Open, 2);
        }

        public static ServiceResultEntity EditBasicSalaryDetail(int BasicSalaryID, DataSet dsDetail, SUserInfo sUserInfo)
        {
            return EditDetail("BasicSalary", BasicSalaryID, dsDetail, sUserInfo);
        }

        /// <summary>
        /// 新建生产考勤；dsDetail 为各工种的罚款规则
        /// </summary>
        public static ServiceResultEntity AddAttendance(AttendanceEntity dfEntity, DataSet dsDetail, SUserInfo sUserInfo)
        {
            // A null dsDetail leaves the new document without fine rules, because Replace then
            // receives no rows.
            return Add("Attendance", dfEntity, sUserInfo, id => Levels("Attendance", id, dsDetail, "AttFinesRules", "AttendanceDetail", "JobsID"));
        }

        /// <summary>
        /// 修改生产考勤及各工种的罚款规则；去掉的工种的考勤详情一并删去
        /// </summary>
        public static ServiceResultEntity UpdateAttendance(AttendanceEntity dfEntity, DataSet dsDetail, SUserInfo sUserInfo)
        {
            int id = dfEntity.AttendanceID;
            return Update("Attendance", id, dfEntity, sUserInfo, () => Levels("Attendance", id, dsDetail, "AttFinesRules", "AttendanceDetail", "JobsID"));
        }

        public static ServiceResultEntity StopAttendance(AttendanceEntity dfEntity, SUserInfo sUserInfo)
        {
            return SetStatus("Attendance", dfEntity.AttendanceID, sUserInfo, Open, 2);
        }

        public static ServiceResultEntity AuditAttendance(AttendanceEntity dfEntity, SUserInfo sUserInfo)
        {
            return SetStatus("Attendance", dfEntity.AttendanceID, sUserInfo, New, 1);
        }

        /// <summary>
        /// 替换一个考勤、一个工种下的员工考勤详情
        /// </summary>
        public static ServiceResultEntity EditAttendanceDetail(AttendanceDetailEntity attendanceDetailEntity, DataSet dsDetail, SUserInfo sUserInfo)
        {
            // A null AttendanceID is looked up as ID 0.
            int id = attendanceDetailEntity.AttendanceID ?? 0;
            // Status is checked on the Attendance header; the keys AttendanceID and JobsID confine
            // the replace to one job's staff rows and leave other jobs untouched.
            return Change("Attendance", id, sUserInfo, New, () =>
                Replace("AttendanceDetail", Rows(dsDetail), new[] { "AttendanceID", "JobsID" }, id, attendanceDetailEntity.JobsID));
        }

        /// <summary>
        /// 新建计件工资；dsDetail 为工序类别
        /// </summary>
        public static ServiceResultEntity AddWages(WagesEntity wagesEntity, DataSet dsDetail, SUserInfo sUserInfo)
        {
            return Add("Wages", wagesEntity, sUserInfo, id => Levels("Wages", id, dsDetail, "WagesDetail", "WagesGoodsDetail", "JobsID"));
        }

        public static ServiceResultEntity EditWages(WagesEntity wagesEntity, DataSet dsDetail, SUserInfo sUserInfo)
        {
            int id = wagesEntity.WagesID;
            // Pruning goes by JobsID, not ProcedureID, so a job's goods prices survive as long as
            // any of its procedure rows remains.
            return Update("Wages", id, wagesEntity, sUserInfo, () => Levels("Wages", id, dsDetail, "WagesDetail", "WagesGoodsDetail", "JobsID"));
        }

        public static ServiceResultEntity AuditWages(WagesEntity wagesEntity, SUserInfo sUserInfo)
        {
            return SetStatus("Wages", wagesEntity.WagesID, sUserInfo, New, 1);
        }

        public static ServiceResultEntity StopWages(WagesEntity wagesEntity, SUserInfo sUserInfo)
        {
            return SetStatus("Wages", wagesEntity.WagesID, sUserInfo, Open, 2);
        }

        /// <summary>
        /// 替换工序类别；去掉的类别的货品一并删去
        /// </summary>
        public static ServiceResultEntity EditWagesDetail(int WagesID, DataSet dsDetail, SUserInfo sUserInfo)
        {
            // Unlike EditWages, this leaves the header fields unchanged, but it still requires a
            // new document.
            return Change("Wages", WagesID, sUserInfo, New, () => Levels("Wages", WagesID, dsDetail, "WagesDetail", "WagesGoodsDetail", "JobsID"));
        }

        public static ServiceResultEntity EditWagesGoodsDetail(int WagesID, int JobsID, DataSet dsDetail, SUserInfo sUserInfo)
        {
            // The keys WagesID and JobsID replace one job's goods prices and leave other jobs'
            // rows alone.
            return Change("Wages", WagesID, sUserInfo, New, () => Replace("WagesGoodsDetail", Rows(dsDetail), new[] { "WagesID", "JobsID" }, WagesID, JobsID));
        }

        public static ServiceResultEntity AddQuality(QualityEntity dfEntity, SUserInfo sUserInfo)
        {
            return Add("Quality", dfEntity, sUserInfo);
        }

        public static ServiceResultEntity UpdateQuality(QualityEntity dfEntity, SUserInfo sUserInfo)
        {
            return Update("Quality", dfEntity.QualityID, dfEntity, sUserInfo);
        }

        public static ServiceResultEntity AuditQuality(QualityEntity dfEntity, SUserInfo sUserInfo)
        {
            return SetStatus("Quality", dfEntity.QualityID, sUserInfo, New, 1);
        }

        public static ServiceResultEntity StopQuality(QualityEntity dfEntity, SUserInfo sUserInfo)
        {
            return SetStatus("Quality", dfEntity.QualityID, sUserInfo, Open, 2);
        }

        public static ServiceResultEntity EditQualityDetail(int QualityID, DataSet dsSourse, SUserInfo sUserInfo)
        {
            return EditDetail("Quality", QualityID, dsSourse, sUserInfo);
        }

        public static ServiceResultEntity AddProgress(ProgressEntity dfEntity, SUserInfo sUserInfo)
        {
            return Add("Progress", dfEntity, sUserInfo);
        }

        public static ServiceResultEntity UpdateProgress(ProgressEntity dfEntity, SUserInfo sUserInfo)
        {
            return Update("Progress", dfEntity.ProgressID, dfEntity, sUserInfo);
        }

        public static ServiceResultEntity AuditProgress(ProgressEntity dfEntity, SUserInfo sUserInfo)
        {
            return SetStatus("Progress", dfEntity.ProgressID, sUserInfo, New, 1);
        }

        public static ServiceResultEntity StopProgress(ProgressEntity dfEntity, SUserInfo sUserInfo)
        {
            return SetStatus("Progress", dfEntity.ProgressID, sUserInfo, Open, 2);
        }

        public static ServiceResultEntity EditProgressDetail(int ProgressID, DataSet dsSourse, SUserInfo sUserInfo)
        {
            return EditDetail("Progress", ProgressID, dsSourse, sUserInfo);
        }

        public static ServiceResultEntity AddAdministration(AdministrationEntity dfEntity, SUserInfo sUserInfo)
        {
            return Add("Administration", dfEntity, sUserInfo);
        }

        public static ServiceResultEntity UpdateAdministration(AdministrationEntity dfEntity, SUserInfo sUserInfo)
        {
            return Update("Administration", dfEntity.AdministrationID, dfEntity, sUserInfo);
        }

        public static ServiceResultEntity AuditAdministration(AdministrationEntity dfEntity, SUserInfo sUserInfo)
        {
            return SetStatus("Administration", dfEntity.AdministrationID, sUserInfo, New, 1);
        }

        public static ServiceResultEntity StopAdministration(AdministrationEntity dfEntity, SUserInfo sUserInfo)
        {
            return SetStatus("Administration", dfEntity.AdministrationID, sUserInfo, Open, 2);
        }

        public static ServiceResultEntity EditAdminDetail(int AdministrationID, DataSet dsSourse, SUserInfo sUserInfo)
        {
            return EditDetail("Administration", AdministrationID, dsSourse, sUserInfo);
        }

        /// <summary>
        /// 新建经理奖金；dsDetail 为管理人
        /// </summary>
        public static ServiceResultEntity AddManagerSalary(ManagerSalaryEntity msEntity, DataSet dsDetail, SUserInfo sUserInfo)
        {
            // Only managers are written here; members go in through EditMembers, which needs a
            // ManagersID.
            return Add("ManagerSalary", msEntity, sUserInfo, id => Levels("ManagerSalary", id, dsDetail, "Managers", "Members", "ManagersID"));
        }

        /// <summary>
        /// 修改经理奖金及管理人（带 ManagersID 的行保留其组成员，去掉的管理人的组成员一并删去）
        /// </summary>
        public static ServiceResultEntity EditManagerSalary(ManagerSalaryEntity msEntity, DataSet dsDetail, SUserInfo sUserInfo)
        {
            int id = msEntity.ManagerSalaryID;
            return Update("ManagerSalary", id, msEntity, sUserInfo, () => Levels("ManagerSalary", id, dsDetail, "Managers", "Members", "ManagersID"));
        }

        public static ServiceResultEntity AuditManagerSalary(ManagerSalaryEntity msEntity, SUserInfo sUserInfo)
        {
            return SetStatus("ManagerSalary", msEntity.ManagerSalaryID, sUserInfo, New, 1);
        }

        public static ServiceResultEntity StopManagerSalary(ManagerSalaryEntity msEntity, SUserInfo sUserInfo)
        {
            return SetStatus("ManagerSalary", msEntity.ManagerSalaryID, sUserInfo, Open, 2);
        }

        /// <summary>
        /// 替换一个管理人的组成员
        /// </summary>
        public static ServiceResultEntity EditMembers(int ManagerSalaryID, int ManagersID, DataSet dsDetail, SUserInfo sUserInfo)
        {
            // The ManagerSalary header is the one checked and locked; the keys ManagerSalaryID and
            // ManagersID confine the replace to one manager's members.
            return Change("ManagerSalary", ManagerSalaryID, sUserInfo, New, () =>
                Replace("Members", Rows(dsDetail), new[] { "ManagerSalaryID", "ManagersID" }, ManagerSalaryID, ManagersID));
        }
    }
}
