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
        // SMS:326 SystemModuleService.GetAllKilnCarInfo
        public static DataSet GetAllKilnCarInfo(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:260 SystemModuleService.GetAllKilntInfo
        public static DataSet GetAllKilntInfo(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:314 SystemModuleService.GetKilnCarData
        public static DataSet GetKilnCarData(SUserInfo sUserInfo, byte pValue, string kilnID)
        {
            throw new NotImplementedException();
        }

        // SMS:248 SystemModuleService.GetKilnData
        public static DataSet GetKilnData(SUserInfo sUserInfo, byte Pvalue)
        {
            throw new NotImplementedException();
        }

        // SMS:838 SystemModuleService.GetThermometer
        public static DataSet GetThermometer(ThermometerEntity thermometerEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
