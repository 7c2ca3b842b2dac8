using System;
using System.Collections.Generic;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;

namespace Brisalin.IBOSS.PRD.Service.PMModuleLogic
{
    public static partial class PMModuleLogicDAL
    {
        // AddGroutingDaily (PMModuleService.cs:91)
        public static int AddGroutingDaily(List<GroutingDailyEntity> groutingDailyEntityList, List<GroutingDailyDetailEntity> dailyDetailEntityList, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // UpdateGroutingDaily (PMModuleService.cs:104)
        public static int UpdateGroutingDaily(List<GroutingDailyDetailEntity> dailyDetailList, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // UpdateBarCode (PMModuleService.cs:133)
        public static int UpdateBarCode(string barCode, string barCodeUpdate, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // AddBarCode (PMModuleService.cs:181)
        public static int AddBarCode(List<GroutingDailyDetailEntity> dailyDetailList, string ScrapIds, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // BarCodesIsRepeat (PMModuleService.cs:196)
        public static string BarCodesIsRepeat(string BarCodes)
        {
            throw new NotImplementedException();
        }

        // GetMaxGroutingCountByMouldCode (PMModuleService.cs:211)
        public static int GetMaxGroutingCountByMouldCode(string MouldCode, DateTime inTime)
        {
            throw new NotImplementedException();
        }

        // GetMouldCodeFromHistoryByTime (PMModuleService.cs:226)
        public static string GetMouldCodeFromHistoryByTime(int GroutingLineDetailID, DateTime inTime)
        {
            throw new NotImplementedException();
        }

        // AddCelsiusRecord (PMModuleService.cs:549)
        public static int AddCelsiusRecord(CelsiusRecordEntity crEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // UpdateCelsiusRecord (PMModuleService.cs:562)
        public static int UpdateCelsiusRecord(CelsiusRecordEntity crEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // EditCelsiusRecord (PMModuleService.cs:603)
        public static int EditCelsiusRecord(DateTime RecordTime, DataTable dtCelsius, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // DeleteCelsiusRecord (PMModuleService.cs:616)
        public static int DeleteCelsiusRecord(int recordID, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // UpdateGroutingUserCodeByMissingID (PMModuleService.cs:1199)
        public static int UpdateGroutingUserCodeByMissingID(string groutingUserCode, int missingID, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
