/*
 * Looks up an active user (ValueFlag 1) by account code, user code and password in one joined
 * query, and returns that row only when exactly one matches.
 */
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;

namespace Brisalin.IBOSS.PRD.Service.SmartDeviceService
{
    /// <summary>
    /// 智能设备：报工用户
    /// </summary>
    public static class SmartDeviceLogic
    {
        /// <summary>
        /// 账套编码、用户编码与密码对应的有效用户（一行：AccountID, UserID, UserCode, UserName），找不到为 null
        /// </summary>
        public static DataTable CheckUserCode(string accountCode, string userCode, string userPassword)
        {
            DataTable t = DbHelper.GetDataSet("select a.AccountID, u.UserID, u.UserCode, u.UserName from TP_MST_User u " +
                "join TP_MST_Account a on a.AccountID = u.AccountID where a.AccountCode = ? and u.UserCode = ? and u.Password = ? and u.ValueFlag = 1",
                accountCode, userCode, userPassword).Tables[0];
            // No match and several matches both give null, so a caller never gets an ambiguous
            // user.
            return t.Rows.Count == 1 ? t : null;
        }
    }
}
