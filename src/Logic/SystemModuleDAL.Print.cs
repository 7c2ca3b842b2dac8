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
        // SMS:2029 SystemModuleService.DoBarCodePrint [MST_ScrapReason/SaveScrapReasonData]
        public static ServiceResultEntity SaveScrapReasonData(DataTable p0, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
