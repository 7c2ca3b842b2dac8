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
        // SMS:706 SystemModuleService.SaveDefectData
        public static int SaveDefectData(DataTable dataDefectData, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1592 SystemModuleService.SaveDefectDeduction
        public static int SaveDefectDeduction(DataTable dataDefectDeduction, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1555 SystemModuleService.SaveDefectFineData
        public static int SaveDefectFineData(DataTable dataDefectFineData, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:822 SystemModuleService.SaveDefectPositionsData
        public static int SaveDefectPositionsData(DataTable dataDefectPositionData, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1648 SystemModuleService.SaveDefectRelation
        public static int SaveDefectRelation(DataTable dataDefectFineRelation, DataTable dataDefectDeductionRelation, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1347 SystemModuleService.SaveDefectTypeData
        public static int SaveDefectTypeData(DataTable dataDefectData, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1722 SystemModuleService.SaveScdefectPosition
        public static int SaveScdefectPosition(DataTable dataDefectPositionData, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1703 SystemModuleService.SaveSemicheckDefect
        public static int SaveSemicheckDefect(DataTable dataDefectData, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
