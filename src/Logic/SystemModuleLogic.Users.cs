using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.SystemModuleLogic
{
    public partial class SystemModuleLogic
    {
        private const string UserSelect = "select u.UserID, u.UserCode, u.UserName, u.WorkCode, u.OrganizationID, o.OrganizationName, " +
            "u.IsWorker, u.IsLocked, u.ValueFlag, u.Remarks from TP_MST_User u left join TP_MST_Organization o on o.OrganizationID = u.OrganizationID ";

        /// <summary>
        /// 用户（不含密码），where 为条件
        /// </summary>
        private static DataSet SelectUsers(string where, params object[] values)
        {
            return DbHelper.GetDataSet(UserSelect + where + " order by u.UserCode", values);
        }

        /// <summary>
        /// 重新取登录数据：验证并记录（LANVIVEXLogic，会话不变），返回用户、其功能权限、数据权限三张表
        /// </summary>
        public static DataSet DoLoginRefresh(LoginRequestEntity requestEntity, string loginType)
        {
            int userID = LANVIVEXLogic.LANVIVEXLogic.DoLoginRefresh(requestEntity, loginType).CurrentUserEntity.UserID;
            return DbHelper.GetDataSet(UserSelect + "where u.UserID = ?;" +
                "select RightType, FunctionCode, LicenseType from TP_MST_UserFunctionRight where UserID = ? order by RightType, FunctionCode;" +
                "select PurviewType, PurviewID from TP_MST_UserPurview where UserID = ? order by PurviewType, PurviewID", userID, userID, userID);
        }

        /// <summary>
        /// 查询用户：账套内按实体中的条件，isWorker 为是否人员
        /// </summary>
        private static DataSet SearchUsers(SUserEntity requestEntity, int? isWorker, SUserInfo sUserInfo)
        {
            return SelectUsers("where u.AccountID = ? and u.UserCode like concat('%', ?, '%') and u.UserName like concat('%', ?, '%') " +
                "and (? is null or u.OrganizationID = ?) and (? is null or u.IsWorker = ?) and (? is null or u.ValueFlag = ?)",
                sUserInfo.AccountID, requestEntity.UserCode ?? "", requestEntity.UserName ?? "", requestEntity.OrganizationID, requestEntity.OrganizationID,
                isWorker, isWorker, requestEntity.ValueFlag, requestEntity.ValueFlag);
        }

        /// <summary>
        /// 查询用户
        /// </summary>
        public static DataSet SearchUserData(SUserEntity requestEntity, SUserInfo sUserInfo)
        {
            return SearchUsers(requestEntity, requestEntity.IsWorker, sUserInfo);
        }

        /// <summary>
        /// 查询是人员的用户
        /// </summary>
        public static DataSet GetUserIsWorker(SUserEntity requestEntity, SUserInfo sUserInfo)
        {
            return SearchUsers(requestEntity, 1, sUserInfo);
        }

        /// <summary>
        /// 账套内用户编码为 usercode 的用户（无行即不存在）
        /// </summary>
        public static DataSet IsExistsUserCode(string usercode, SUserInfo sUserInfo)
        {
            return SelectUsers("where u.AccountID = ? and u.UserCode = ?", sUserInfo.AccountID, usercode);
        }

        /// <summary>
        /// 账套内工号为 workcode 的用户（无行即不重复）
        /// </summary>
        public static DataSet IsExistWorkCode(string workcode, SUserInfo sUserInfo)
        {
            return SelectUsers("where u.AccountID = ? and u.WorkCode = ?", sUserInfo.AccountID, workcode);
        }

        /// <summary>
        /// 按用户ID取用户
        /// </summary>
        public static DataSet GetUserRowData(int UserID)
        {
            return SelectUsers("where u.UserID = ?", UserID);
        }

        /// <summary>
        /// 用户所在账套的有效员工及其职位；boundOnly 时只取绑定到该用户的，否则 Selected 标出已绑定的
        /// </summary>
        private static DataSet StaffOfUser(int userID, bool boundOnly)
        {
            return DbHelper.GetDataSet("select s.StaffID, s.StaffCode, s.StaffName, s.OrganizationID, s.JobsID, j.JobsName, us.UserID is not null as Selected " +
                "from TP_MST_User u join TP_HR_Staff s on s.AccountID = u.AccountID left join TP_MST_Jobs j on j.JobsID = s.JobsID " +
                "left join TP_MST_UserStaff us on us.UserID = u.UserID and us.StaffID = s.StaffID " +
                "where u.UserID = ? and s.ValueFlag = 1 and (? = 0 or us.UserID is not null) order by s.StaffCode", userID, boundOnly);
        }

        /// <summary>
        /// 可绑定到用户的员工（Selected 为已绑定）
        /// </summary>
        public static DataSet GetStaffByUserId(int UserId)
        {
            return StaffOfUser(UserId, false);
        }

        /// <summary>
        /// 绑定到用户的员工
        /// </summary>
        public static DataSet GetUserStaffByUserId(int UserId)
        {
            return StaffOfUser(UserId, true);
        }

        /// <summary>
        /// 绑定到用户的员工的职位
        /// </summary>
        public static DataSet GetJobByUserId(int UserId)
        {
            return DbHelper.GetDataSet("select distinct j.JobsID, j.JobsCode, j.JobsName from TP_MST_UserStaff us " +
                "join TP_HR_Staff s on s.StaffID = us.StaffID join TP_MST_Jobs j on j.JobsID = s.JobsID where us.UserID = ? order by j.JobsCode", UserId);
        }

        /// <summary>
        /// 用户布署了员工的职位（UJobsID）
        /// </summary>
        public static DataSet GetAllJobsByUserID(int UserID, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select distinct j.JobsID, j.JobsCode, j.JobsName from TP_MST_UserDeployStaff d " +
                "join TP_MST_Jobs j on j.JobsID = d.UJobsID where d.UserID = ? and j.AccountID = ? order by j.JobsCode", UserID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 用户布署的员工：用户职位 UJobsID 下的员工及其职位 SJobsID
        /// </summary>
        public static DataSet GetDeploystaffData(int userID, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select d.UserID, d.UJobsID, uj.JobsName as UJobsName, d.StaffID, s.StaffCode, s.StaffName, d.SJobsID, sj.JobsName as SJobsName " +
                "from TP_MST_UserDeployStaff d join TP_HR_Staff s on s.StaffID = d.StaffID left join TP_MST_Jobs uj on uj.JobsID = d.UJobsID " +
                "left join TP_MST_Jobs sj on sj.JobsID = d.SJobsID where d.UserID = ? and s.AccountID = ? order by d.UJobsID, s.StaffCode", userID, sUserInfo.AccountID);
        }
    }
}
