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
        // SMS:300 SystemModuleService.SaveGoodsLevelData
        public static int SaveGoodsLevelData(DataTable datatGoodsLevelData, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:934 SystemModuleService.SaveGoodsTypeData
        public static int SaveGoodsTypeData(DataTable dataGoodsTypeData, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:769 SystemModuleService.SavetGMouldTypeData
        public static int SavetGMouldTypeData(DataTable datatGMouldTypeData, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
