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
        // SMS:1270 SystemModuleService.AddRptProcedure
        public static int AddRptProcedure(RptProcedureEntity rptProcedureEntity, DataSet dsSourse, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1167 SystemModuleService.SaveAccountData
        public static int SaveAccountData(DataTable accountData, string defaultPassword, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:378 SystemModuleService.SaveDictionaryData
        public static int SaveDictionaryData(SUserInfo sUserInfo, DataTable dataDictionaryData)
        {
            throw new NotImplementedException();
        }

        // SMS:1519 SystemModuleService.SaveLogoData
        public static int SaveLogoData(DataTable datatLogoData, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:436 SystemModuleService.SaveSystemData
        public static int SaveSystemData(DataTable datatSystemData, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1293 SystemModuleService.StopRptProcedure
        public static int StopRptProcedure(RptProcedureEntity rptProcedureEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1282 SystemModuleService.UpdateRptProcedure
        public static int UpdateRptProcedure(RptProcedureEntity rptProcedureEntity, DataSet dsSourse, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
