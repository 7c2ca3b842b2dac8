using System;
using System.Collections.Generic;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;

namespace Brisalin.IBOSS.PRD.Service.PMModuleLogic
{
    public static partial class PMModuleLogic
    {
        // GetGroutingDaily (PMModuleService.cs:60)
        public static DataSet GetGroutingDaily(GroutingDailyEntity groutingDailyEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetGroutingDailyDetailByMainId (PMModuleService.cs:74)
        public static DataSet GetGroutingDailyDetailByMainId(int DailyMainId, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetGroutingProductByDetailId (PMModuleService.cs:117)
        public static string GetGroutingProductByDetailId(int DailyDetailId, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetCanManyTimes (PMModuleService.cs:149)
        public static int GetCanManyTimes(int GroutingLineID, DateTime GroutingDate)
        {
            throw new NotImplementedException();
        }

        // GetGDailyDetailLeftBarCode (PMModuleService.cs:166)
        public static DataSet GetGDailyDetailLeftBarCode(string GroutingLineIds, DateTime? GroutingDateStart, DateTime? GroutingDateEnd, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetBarCode (PMModuleService.cs:239)
        public static DataSet GetBarCode(GetBarCodeEntity gbEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetCelsiusRecord (PMModuleService.cs:575)
        public static DataSet GetCelsiusRecord(CelsiusRecordEntity celsiusRecordEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetCelsiusRecordView (PMModuleService.cs:588)
        public static DataSet GetCelsiusRecordView(CelsiusRecordEntity celsiusRecordEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetGroutingCountByUser (PMModuleService.cs:644)
        public static DataSet GetGroutingCountByUser(GroutingCountByUserEntity gcEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetMissedStaffByUserID (PMModuleService.cs:1059)
        public static DataSet GetMissedStaffByUserID(int userid, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetBarCodeInGroutingDailyDetail (PMModuleService.cs:1142)
        public static DataSet GetBarCodeInGroutingDailyDetail(string barcode)
        {
            throw new NotImplementedException();
        }
    }
}
