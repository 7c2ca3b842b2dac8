using System;
using System.Collections.Generic;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.CommonModuleLogic
{
    public static class CommonModuleLogic
    {
        // S1:117 CommonModuleService.DownloadFile
        public static byte[] DownloadFile(string filePath)
        {
            throw new NotImplementedException();
        }

        // S1:62 CommonModuleService.GetAccountDate
        public static DateTime GetAccountDate(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // S1:72 CommonModuleService.GetMSTPostInfo
        public static DataSet GetMSTPostInfo(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // S1:51 CommonModuleService.GetSysSettingBySettingType
        public static DataSet GetSysSettingBySettingType(string pSettingType, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // S1:94 CommonModuleService.GetTempletFileContentByUrl
        public static TempletFileEntity GetTempletFileContentByUrl(string pFileName)
        {
            throw new NotImplementedException();
        }

        // S1:107 CommonModuleService.UpLoadFile
        public static string UpLoadFile(string module, DateTime dateTime, string fileType, byte[] fileByte)
        {
            throw new NotImplementedException();
        }

        // SMS:236 SystemModuleService.GetDataDictionaryByType; S1:84 CommonModuleService.GetDataDictionaryByType
        public static DataTable GetDataDictionaryByType(SUserInfo sUserInfo, string dicType)
        {
            throw new NotImplementedException();
        }
    }
}
