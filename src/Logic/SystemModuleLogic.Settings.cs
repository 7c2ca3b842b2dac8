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
        // SMS:1155 SystemModuleService.GetAccountInfo
        public static DataSet GetAccountInfo(bool pValue)
        {
            throw new NotImplementedException();
        }

        // SMS:1208 SystemModuleService.GetAllAccountInfo
        public static DataSet GetAllAccountInfo()
        {
            throw new NotImplementedException();
        }

        // SMS:366 SystemModuleService.GetAllDataDictionaryInfo
        public static DataSet GetAllDataDictionaryInfo(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1484 SystemModuleService.GetAllLogoInfo
        public static DataSet GetAllLogoInfo(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:393 SystemModuleService.GetDataDictionaryTreeData
        public static DataSet GetDataDictionaryTreeData()
        {
            throw new NotImplementedException();
        }

        // SMS:354 SystemModuleService.GetDictionaryData
        public static DataSet GetDictionaryData(byte Pvalue, string dictionaryType, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1501 SystemModuleService.GetLogoInfo
        public static DataSet GetLogoInfo(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1314 SystemModuleService.GetRptProcedureIdByProcedureInfo
        public static DataSet GetRptProcedureIdByProcedureInfo(int rptProcedureId)
        {
            throw new NotImplementedException();
        }

        // SMS:1304 SystemModuleService.GetRptProcedureModule
        public static DataSet GetRptProcedureModule(RptProcedureEntity rptProcedureEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:406 SystemModuleService.GetSystemData
        public static DataSet GetSystemData(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:421 SystemModuleService.GetSystemSettingDataByCode
        public static DataSet GetSystemSettingDataByCode(string settingcode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
