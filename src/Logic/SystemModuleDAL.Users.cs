using System;
using System.Collections.Generic;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.SystemModuleLogic
{
    public static partial class SystemModuleDAL
    {
        // SMS:612 SystemModuleService.AddUserInfo
        public static int AddUserInfo(SUserEntity requestEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1199 SystemModuleService.AddUserStaff
        public static int AddUserStaff(int UserId, DataTable StaffTable, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:599 SystemModuleService.EditUserInfo
        public static int EditUserInfo(SUserEntity requestEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:514 SystemModuleService.SaveDeploystaffData
        public static int SaveDeploystaffData(int userID, DataTable dataDeploystaffData, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1143 SystemModuleService.SaveUserPassWord
        public static string SaveUserPassWord(string userPassWord, string userCode, string userName, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1124 SystemModuleService.UnlockUserStatus
        public static int UnlockUserStatus(int UserID, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
