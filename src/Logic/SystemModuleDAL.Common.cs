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
        // S1:193 CommonModuleService.DoRequest [MST05/SetGoodsToProcedure]
        public static ServiceResultEntity SetGoodsToProcedure(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
