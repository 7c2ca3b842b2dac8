using System;
using System.Data;
using System.IO;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;

namespace Brisalin.IBOSS.PRD.Service.SystemModuleLogic
{
    public partial class SystemModuleLogic
    {
        /// <summary>
        /// 功能权限清单：程序目录下的 FunctionRight.txt，首行为列名，列以 Tab 分隔（RightType 1 客户端功能，2 手持机功能）
        /// </summary>
        public static DataSet GetFunctionRight(SUserInfo sUserInfo)
        {
            string[] lines = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FunctionRight.txt"));
            DataTable table = new DataTable("FunctionRight");
            foreach (string column in lines[0].Split('\t'))
                table.Columns.Add(column);
            foreach (string line in lines.Skip(1).Where(l => l.Trim() != ""))
                table.Rows.Add(line.Split('\t'));
            DataSet ds = new DataSet();
            ds.Tables.Add(table);
            return ds;
        }

        /// <summary>
        /// 用户的一类（rightType）功能权限
        /// </summary>
        private static DataSet UserFunctionRights(int userID, int rightType, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select r.UserID, r.RightType, r.FunctionCode, r.LicenseType from TP_MST_UserFunctionRight r join TP_MST_User u on u.UserID = r.UserID " +
                "where r.UserID = ? and u.AccountID = ? and r.RightType = ? order by r.FunctionCode", userID, sUserInfo.AccountID, rightType);
        }

        /// <summary>
        /// 用户的客户端功能权限
        /// </summary>
        public static DataSet GetUserFunctionRightInfo(int userID, SUserInfo sUserInfo)
        {
            return UserFunctionRights(userID, 1, sUserInfo);
        }

        /// <summary>
        /// 用户的手持机功能权限
        /// </summary>
        public static DataSet GetUserFunctionRightTwoInfo(int userID, SUserInfo sUserInfo)
        {
            return UserFunctionRights(userID, 2, sUserInfo);
        }

        /// <summary>
        /// 账套内可授权（有效）的用户，Granted 标出已有功能 functionCode 的
        /// </summary>
        public static DataSet GetFunctionUsers(string functionCode, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select u.UserID, u.UserCode, u.UserName, r.LicenseType, r.UserID is not null as Granted from TP_MST_User u " +
                "left join TP_MST_UserFunctionRight r on r.UserID = u.UserID and r.FunctionCode = ? where u.AccountID = ? and u.ValueFlag = 1 order by u.UserCode",
                functionCode, sUserInfo.AccountID);
        }

        /// <summary>
        /// 账套内有效用户及其一类功能权限（无权限的用户一行，FunctionCode 为空）；SaveUserFunctionRightList 收同样的表
        /// </summary>
        private static DataSet FunctionUsers(int rightType, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select u.UserID, u.UserCode, u.UserName, ? as RightType, r.FunctionCode, r.LicenseType from TP_MST_User u " +
                "left join TP_MST_UserFunctionRight r on r.UserID = u.UserID and r.RightType = ? where u.AccountID = ? and u.ValueFlag = 1 order by u.UserCode, r.FunctionCode",
                rightType, rightType, sUserInfo.AccountID);
        }

        /// <summary>
        /// 可授权用户及其客户端功能权限
        /// </summary>
        public static DataSet GetFunctionUsersList(SUserInfo sUserInfo)
        {
            return FunctionUsers(1, sUserInfo);
        }

        /// <summary>
        /// 可授权用户及其手持机功能权限
        /// </summary>
        public static DataSet GetFunctionUsersTwoList(SUserInfo sUserInfo)
        {
            return FunctionUsers(2, sUserInfo);
        }

        /// <summary>
        /// 账套内有效用户及其数据权限（无权限的用户一行，PurviewID 为空）；SaveUserRightList 收同样的表
        /// </summary>
        public static DataSet GetFunctionUserPurviewList(SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select u.UserID, u.UserCode, u.UserName, p.PurviewType, p.PurviewID from TP_MST_User u " +
                "left join TP_MST_UserPurview p on p.UserID = u.UserID where u.AccountID = ? and u.ValueFlag = 1 order by u.UserCode, p.PurviewType, p.PurviewID",
                sUserInfo.AccountID);
        }

        /// <summary>
        /// 用户一类（PurviewType）的数据权限
        /// </summary>
        public static DataSet GetUserPurview(int PurviewType, int UserID)
        {
            return DbHelper.GetDataSet("select PurviewType, PurviewID from TP_MST_UserPurview where UserID = ? and PurviewType = ? order by PurviewID", UserID, PurviewType);
        }

        /// <summary>
        /// 用户的全部数据权限
        /// </summary>
        public static DataSet GetUserRightData(int userID, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select p.PurviewType, p.PurviewID from TP_MST_UserPurview p join TP_MST_User u on u.UserID = p.UserID " +
                "where p.UserID = ? and u.AccountID = ? order by p.PurviewType, p.PurviewID", userID, sUserInfo.AccountID);
        }
    }
}
