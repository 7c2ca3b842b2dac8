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
        // SMS:50 SystemModuleService.SaveOrganizationData
        public static int SaveOrganization(OrganizationEntity requestEntity)
        {
            throw new NotImplementedException();
        }

        // SMS:674 SystemModuleService.SavePostData
        public static int SavePostData(DataTable datatPostData, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1771 SystemModuleService.SaveTecDepData
        public static int SaveTecDepData(SUserInfo sUserInfo, DataTable datatData)
        {
            throw new NotImplementedException();
        }

        // SMS:482 SystemModuleService.SavetJobsData
        public static int SavetJobsData(DataTable datatJobsData, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1785 SystemModuleService.SaveTransfer
        public static int SaveTransfer(TecDepEntity tecDepEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
