using System;
using System.Collections.Generic;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.HRModuleLogic
{
    public static class HRModuleDAL
    {
        // S1:234 CommonModuleService.DoRequest [HR001/ImportStaffTurnover]
        public static ServiceResultEntity ImportStaffTurnover(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // S1:230 CommonModuleService.DoRequest [HR001/StaffTurnover]
        public static ServiceResultEntity StaffTurnover(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
