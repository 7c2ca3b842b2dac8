using System;
using System.Collections.Generic;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;

namespace Brisalin.IBOSS.PRD.Service.PMModuleLogic
{
    public static class PMModuleLogicNew
    {
        // GetFPM0101SData (PMModuleService.cs:47)
        public static DataSet GetFPM0101SData(FPM0101_SE se, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
