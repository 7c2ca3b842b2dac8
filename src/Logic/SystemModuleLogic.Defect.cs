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
        // SMS:1573 SystemModuleService.GetAllDefectDeduction
        public static DataSet GetAllDefectDeduction(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1627 SystemModuleService.GetAllDefectDeductionRelation
        public static DataSet GetAllDefectDeductionRelation(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1537 SystemModuleService.GetAllDefectFine
        public static DataSet GetAllDefectFine(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1610 SystemModuleService.GetAllDefectFineRelation
        public static DataSet GetAllDefectFineRelation(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:719 SystemModuleService.GetAllDefectInfo
        public static DataSet GetAllDefectInfo(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:808 SystemModuleService.GetAllDefectPositionInfo
        public static DataSet GetAllDefectPositionInfo(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1334 SystemModuleService.GetAllDefectTypeInfo
        public static DataSet GetAllDefectTypeInfo(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1684 SystemModuleService.GetAllScdefectPosition
        public static DataSet GetAllScdefectPosition(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1667 SystemModuleService.GetAllSemicheckDefect
        public static DataSet GetAllSemicheckDefect(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:634 SystemModuleService.GetDefect
        public static DataSet GetDefect(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:692 SystemModuleService.GetDefectData
        public static DataSet GetDefectData(byte Pvalue, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:796 SystemModuleService.GetDefectPositionData
        public static DataSet GetDefectPositionData(byte pValue, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1740 SystemModuleService.GetSemiCheckType
        public static DataSet GetSemiCheckType()
        {
            throw new NotImplementedException();
        }
    }
}
