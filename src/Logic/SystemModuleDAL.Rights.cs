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
        // SMS:1069 SystemModuleService.SaveUserFunctionRightData
        public static FunRightResultEntity SaveUserFunctionRight(DataSet userRightData, int userID, int licenseType, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1428 SystemModuleService.SaveUserFunctionRightList
        public static FunRightResultEntity SaveUserFunctionRightList(DataTable userRightData, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1084 SystemModuleService.SaveUserFunctionTwoRightData
        public static FunRightResultEntity SaveUserFunctionTwoRight(DataSet userRightData, int userID, int licenseType, SUserInfo sUserInfo, DataSet userRightTwoData)
        {
            throw new NotImplementedException();
        }

        // SMS:993 SystemModuleService.SaveUserRight
        public static int SaveUserRight(DataSet userRightData, int userID, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1465 SystemModuleService.SaveUserRightList
        public static int SaveUserRightList(DataTable userRightData, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
