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
        /// 以 rows 替换用户（须属当前账套）的数据权限；PurviewID 为空的行不写
        /// </summary>
        private static int ReplacePurview(int userID, IEnumerable<DataRow> rows, SUserInfo sUserInfo)
        {
            return ReplaceRows("delete p from TP_MST_UserPurview p join TP_MST_User u on u.UserID = p.UserID where p.UserID = ? and u.AccountID = ?",
                new object[] { userID, sUserInfo.AccountID }, rows.Where(row => row["PurviewID"] != DBNull.Value),
                "insert into TP_MST_UserPurview (UserID, PurviewType, PurviewID) select UserID, ?, ? from TP_MST_User where UserID = ? and AccountID = ?",
                row => new[] { row["PurviewType"], row["PurviewID"], userID, sUserInfo.AccountID });
        }

        /// <summary>
        /// 以 rows 替换用户（须属当前账套）一类（rightType）的功能权限；许可类型照客户端所给保存，licenseType 为 null 时取行中的 LicenseType。
        /// FunctionCode 为空的行不写
        /// </summary>
        private static int ReplaceFunctionRight(int userID, int rightType, object licenseType, IEnumerable<DataRow> rows, SUserInfo sUserInfo)
        {
            return ReplaceRows("delete r from TP_MST_UserFunctionRight r join TP_MST_User u on u.UserID = r.UserID where r.UserID = ? and u.AccountID = ? and r.RightType = ?",
                new object[] { userID, sUserInfo.AccountID, rightType }, rows.Where(row => row["FunctionCode"] != DBNull.Value),
                "insert into TP_MST_UserFunctionRight (UserID, RightType, FunctionCode, LicenseType) select UserID, ?, ?, ? from TP_MST_User where UserID = ? and AccountID = ?",
                row => new[] { rightType, row["FunctionCode"], licenseType ?? row["LicenseType"], userID, sUserInfo.AccountID });
        }

        /// <summary>
        /// 保存用户的数据权限：各表的行（PurviewType, PurviewID）替换原有的；返回写入行数
        /// </summary>
        public static int SaveUserRight(DataSet userRightData, int userID, SUserInfo sUserInfo)
        {
            return DbHelper.InTransaction(() => ReplacePurview(userID, userRightData.Tables.Cast<DataTable>().SelectMany(table => table.Select()), sUserInfo));
        }

        /// <summary>
        /// 保存多个用户的数据权限（GetFunctionUserPurviewList 的表）：表中各用户的权限换为其行；返回写入行数
        /// </summary>
        public static int SaveUserRightList(DataTable userRightData, SUserInfo sUserInfo)
        {
            return DbHelper.InTransaction(() => userRightData.Select().GroupBy(row => Convert.ToInt32(row["UserID"]))
                .Sum(user => ReplacePurview(user.Key, user, sUserInfo)));
        }

        /// <summary>
        /// 保存用户的客户端功能权限（首表的 FunctionCode），带许可类型
        /// </summary>
        public static FunRightResultEntity SaveUserFunctionRight(DataSet userRightData, int userID, int licenseType, SUserInfo sUserInfo)
        {
            return new FunRightResultEntity { Result = DbHelper.InTransaction(() => ReplaceFunctionRight(userID, 1, licenseType, userRightData.Tables[0].Select(), sUserInfo)) };
        }

        /// <summary>
        /// 保存用户的客户端与手持机功能权限（各取首表），带许可类型
        /// </summary>
        public static FunRightResultEntity SaveUserFunctionTwoRight(DataSet userRightData, int userID, int licenseType, SUserInfo sUserInfo, DataSet userRightTwoData)
        {
            return new FunRightResultEntity
            {
                Result = DbHelper.InTransaction(() => ReplaceFunctionRight(userID, 1, licenseType, userRightData.Tables[0].Select(), sUserInfo)
                    + ReplaceFunctionRight(userID, 2, licenseType, userRightTwoData.Tables[0].Select(), sUserInfo))
            };
        }

        /// <summary>
        /// 保存多个用户的功能权限（GetFunctionUsersList/TwoList 的表）：表中各用户各类的权限换为其行
        /// </summary>
        public static FunRightResultEntity SaveUserFunctionRightList(DataTable userRightData, SUserInfo sUserInfo)
        {
            return new FunRightResultEntity
            {
                Result = DbHelper.InTransaction(() => userRightData.Select()
                    .GroupBy(row => new { UserID = Convert.ToInt32(row["UserID"]), RightType = Convert.ToInt32(row["RightType"]) })
                    .Sum(user => ReplaceFunctionRight(user.Key.UserID, user.Key.RightType, null, user, sUserInfo)))
            };
        }
    }
}
