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
        // SMS:853 SystemModuleService.AddThermometerEntity
        public static int AddThermometerEntity(ThermometerEntity thermometerEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:339 SystemModuleService.SaveKilnCarData
        public static int SaveKilnCarData(SUserInfo sUserInfo, DataTable datatKilnCarData)
        {
            throw new NotImplementedException();
        }

        // SMS:274 SystemModuleService.SaveKilnData
        public static int SaveKilnData(SUserInfo sUserInfo, DataTable datatKilnData)
        {
            throw new NotImplementedException();
        }

        // SMS:873 SystemModuleService.UpdateThermometerEntity
        public static int UpdateThermometerEntity(ThermometerEntity thermometerEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
