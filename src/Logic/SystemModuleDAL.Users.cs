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
        /// 先执行 delete，再对每行执行 insert（参数由 values 给出）；返回插入的行数。调用者负责事务
        /// </summary>
        private static int ReplaceRows(string delete, object[] deleteValues, IEnumerable<DataRow> rows, string insert, Func<DataRow, object[]> values)
        {
            DbHelper.ExecuteNonQuery(delete, deleteValues);
            return rows.Sum(row => DbHelper.ExecuteNonQuery(insert, values(row)));
        }

        /// <summary>
        /// 新增用户（当前账套），返回新的 UserID
        /// </summary>
        public static int AddUserInfo(SUserEntity requestEntity, SUserInfo sUserInfo)
        {
            return Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_MST_User (AccountID, UserCode, UserName, Password, WorkCode, OrganizationID, IsWorker, ValueFlag, Remarks) " +
                "values (?, ?, ?, ?, ?, ?, ?, ?, ?); select last_insert_id()", sUserInfo.AccountID, requestEntity.UserCode, requestEntity.UserName, requestEntity.Password,
                requestEntity.WorkCode, requestEntity.OrganizationID, requestEntity.IsWorker ?? 0, requestEntity.ValueFlag ?? 1, requestEntity.Remarks));
        }

        /// <summary>
        /// 修改用户（不改密码），返回修改的行数
        /// </summary>
        public static int EditUserInfo(SUserEntity requestEntity, SUserInfo sUserInfo)
        {
            return DbHelper.ExecuteNonQuery("update TP_MST_User set UserCode = ?, UserName = ?, WorkCode = ?, OrganizationID = ?, IsWorker = ?, ValueFlag = ?, Remarks = ? " +
                "where UserID = ? and AccountID = ?", requestEntity.UserCode, requestEntity.UserName, requestEntity.WorkCode, requestEntity.OrganizationID,
                requestEntity.IsWorker ?? 0, requestEntity.ValueFlag ?? 1, requestEntity.Remarks, requestEntity.UserID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 解锁用户，返回修改的行数
        /// </summary>
        public static int UnlockUserStatus(int UserID, SUserInfo sUserInfo)
        {
            return DbHelper.ExecuteNonQuery("update TP_MST_User set IsLocked = 0 where UserID = ? and AccountID = ?", UserID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 保存账套内编码和名称相符的用户的密码（与登录相同，存于 Password）；返回用户编码，无此用户时为 null
        /// </summary>
        public static string SaveUserPassWord(string userPassWord, string userCode, string userName, SUserInfo sUserInfo)
        {
            return DbHelper.ExecuteNonQuery("update TP_MST_User set Password = ? where AccountID = ? and UserCode = ? and UserName = ?",
                userPassWord, sUserInfo.AccountID, userCode, userName) > 0 ? userCode : null;
        }

        /// <summary>
        /// 以 StaffTable（StaffID）替换用户绑定的员工，只绑定同账套的员工；返回绑定的个数
        /// </summary>
        public static int AddUserStaff(int UserId, DataTable StaffTable, SUserInfo sUserInfo)
        {
            return DbHelper.InTransaction(() => ReplaceRows(
                "delete us from TP_MST_UserStaff us join TP_MST_User u on u.UserID = us.UserID where us.UserID = ? and u.AccountID = ?",
                new object[] { UserId, sUserInfo.AccountID }, StaffTable.Select(),
                "insert into TP_MST_UserStaff (UserID, StaffID) select u.UserID, s.StaffID from TP_MST_User u join TP_HR_Staff s on s.AccountID = u.AccountID " +
                "where s.StaffID = ? and u.UserID = ? and u.AccountID = ?",
                row => new[] { row["StaffID"], UserId, sUserInfo.AccountID }));
        }

        /// <summary>
        /// 以表中各行（UJobsID, StaffID, SJobsID；SJobsID 为空时取员工的职位）替换用户布署的员工；返回布署的行数
        /// </summary>
        public static int SaveDeploystaffData(int userID, DataTable dataDeploystaffData, SUserInfo sUserInfo)
        {
            return DbHelper.InTransaction(() => ReplaceRows(
                "delete d from TP_MST_UserDeployStaff d join TP_MST_User u on u.UserID = d.UserID where d.UserID = ? and u.AccountID = ?",
                new object[] { userID, sUserInfo.AccountID }, dataDeploystaffData.Select(),
                "insert into TP_MST_UserDeployStaff (UserID, UJobsID, StaffID, SJobsID) select u.UserID, ?, s.StaffID, coalesce(?, s.JobsID) " +
                "from TP_MST_User u join TP_HR_Staff s on s.AccountID = u.AccountID where s.StaffID = ? and u.UserID = ? and u.AccountID = ?",
                row => new[] { row["UJobsID"], row["SJobsID"], row["StaffID"], userID, sUserInfo.AccountID }));
        }
    }
}
