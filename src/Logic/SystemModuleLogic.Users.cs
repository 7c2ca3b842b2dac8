using System;
using System.Collections.Generic;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.SystemModuleLogic
{
    public partial class SystemModuleLogic
    {
        // SMS:41 SystemModuleService.DoLoginRefresh
        public static DataSet DoLoginRefresh(LoginRequestEntity requestEntity, string loginType)
        {
            throw new NotImplementedException();
        }

        // SMS:1250 SystemModuleService.GetAllJobsByUserID
        public static DataSet GetAllJobsByUserID(int UserID, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:499 SystemModuleService.GetDeploystaffData
        public static DataSet GetDeploystaffData(int userID, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1193 SystemModuleService.GetJobByUserId
        public static DataSet GetJobByUserId(int UserId)
        {
            throw new NotImplementedException();
        }

        // SMS:1188 SystemModuleService.GetStaffByUserId
        public static DataSet GetStaffByUserId(int UserId)
        {
            throw new NotImplementedException();
        }

        // SMS:559 SystemModuleService.GetUserIsWorker
        public static DataSet GetUserIsWorker(SUserEntity requestEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:625 SystemModuleService.GetUserRowData
        public static DataSet GetUserRowData(int UserID)
        {
            throw new NotImplementedException();
        }

        // SMS:1203 SystemModuleService.GetUserStaffByUserId
        public static DataSet GetUserStaffByUserId(int UserId)
        {
            throw new NotImplementedException();
        }

        // SMS:573 SystemModuleService.IsExistsUserCode
        public static DataSet IsExistsUserCode(string usercode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:586 SystemModuleService.IsExistWorkCode
        public static DataSet IsExistWorkCode(string workcode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:548 SystemModuleService.SearchUserData
        public static DataSet SearchUserData(SUserEntity requestEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
