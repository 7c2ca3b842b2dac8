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
        // SMS:1376 SystemModuleService.GetFunctionRight
        public static DataSet GetFunctionRight(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1446 SystemModuleService.GetFunctionUserPurviewList
        public static DataSet GetFunctionUserPurviewList(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1047 SystemModuleService.GetFunctionUsers
        public static DataSet GetFunctionUsers(string functionCode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1394 SystemModuleService.GetFunctionUsersList
        public static DataSet GetFunctionUsersList(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1408 SystemModuleService.GetFunctionUsersTwoList
        public static DataSet GetFunctionUsersTwoList(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1012 SystemModuleService.GetUserFunctionRightInfo
        public static DataSet GetUserFunctionRightInfo(int userID, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1027 SystemModuleService.GetUserFunctionRightTwoInfo
        public static DataSet GetUserFunctionRightTwoInfo(int userID, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1104 SystemModuleService.GetUserPurview
        public static DataSet GetUserPurview(int PurviewType, int UserID)
        {
            throw new NotImplementedException();
        }

        // SMS:973 SystemModuleService.GetUserRightData
        public static DataSet GetUserRightData(int userID, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
