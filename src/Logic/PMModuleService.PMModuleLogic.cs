using System;
using System.Collections.Generic;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;

namespace Brisalin.IBOSS.PRD.Service.PMModuleService
{
    public static class PMModuleLogic
    {
        // GetFPM0101IData (40)
        public static ServiceResultEntity GetFPM0101IData(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetFPM0101SData (44)
        public static ServiceResultEntity GetFPM0101SData(SUserInfo sUserInfo, FPM0101_SE se)
        {
            throw new NotImplementedException();
        }

        // GetFPM0101NSData (50)
        public static ServiceResultEntity GetFPM0101SData(SUserInfo sUserInfo, string ids)
        {
            throw new NotImplementedException();
        }

        // GetFPM0102_GroutingLine (58)
        public static ServiceResultEntity GetFPM0102_GroutingLine(SUserInfo sUserInfo, DateTime? groutingDate, string groutingIDs)
        {
            throw new NotImplementedException();
        }

        // GetFPM0102IData (62)
        public static ServiceResultEntity GetFPM0102IData(SUserInfo sUserInfo, int groutingDailyID)
        {
            throw new NotImplementedException();
        }

        // GetFPM0104SData (66)
        public static ServiceResultEntity GetFPM0104SData(SUserInfo sUserInfo, FPM0104_SE se)
        {
            throw new NotImplementedException();
        }

        // SetFPM0102Data (70)
        public static ServiceResultEntity SetFPM0102Data(SUserInfo sUserInfo, DateTime? groutingDate, DataSet groutingInfo)
        {
            throw new NotImplementedException();
        }

        // GetFPM0105SData (74)
        public static ServiceResultEntity GetFPM0105SData(SUserInfo sUserInfo, FPM0104_SE se)
        {
            throw new NotImplementedException();
        }

        // GetFPM0103Data (78)
        public static ServiceResultEntity GetFPM0103Data(SUserInfo sUserInfo, int groutingDailyID)
        {
            throw new NotImplementedException();
        }

        // SetFPM0103Data (82)
        public static ServiceResultEntity SetFPM0103Data(SUserInfo sUserInfo, DataSet groutingInfo)
        {
            throw new NotImplementedException();
        }

        // GetFPM0202SData (90)
        public static ServiceResultEntity GetFPM0202SData(SUserInfo sUserInfo, FPM0202_SE se)
        {
            throw new NotImplementedException();
        }

        // GetFPM0203NSData (96)
        public static ServiceResultEntity GetFPM0203SData(SUserInfo sUserInfo, string barcode)
        {
            throw new NotImplementedException();
        }

        // GetFPM0203SData (100)
        public static ServiceResultEntity GetFPM0203SData(SUserInfo sUserInfo, FPM0203_SE se)
        {
            throw new NotImplementedException();
        }

        // SetFPM0201Data (104)
        public static ServiceResultEntity SetFPM0201Data(SUserInfo sUserInfo, string barcode, string newBarcode, string remarks, string groutingUserCode, string goodsCode)
        {
            throw new NotImplementedException();
        }

        // HandleRequest ProductionData/GetProductionData_8 (127)
        public static ServiceResultEntity GetProductionData8(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            throw new NotImplementedException();
        }

        // GBChecked/seachbox_GetList (135)
        public static ServiceResultEntity GetGBCheckedList(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            throw new NotImplementedException();
        }

        // GBChecked/UpdateGBChecked (137)
        public static ServiceResultEntity UpdateGBChecked(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            throw new NotImplementedException();
        }

        // GBChecked/GetGBCheckedInfoForUpdate (139)
        public static ServiceResultEntity GetGBCheckedInfoForUpdate(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            throw new NotImplementedException();
        }

        // GBChecked/SaveGBChecked (141)
        public static ServiceResultEntity SaveGBChecked(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            throw new NotImplementedException();
        }

        // GBChecked/DisableGBChecked (143)
        public static ServiceResultEntity DisableGBChecked(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            throw new NotImplementedException();
        }

        // GBChecked/GetAllGBCheckList (145)
        public static ServiceResultEntity GetAllGBCheckList(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            throw new NotImplementedException();
        }

        // GBChecked/GetAllGBCheckDetail (147)
        public static ServiceResultEntity GetAllGBCheckDetail(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            throw new NotImplementedException();
        }

        // GBChecked/SaveClearGBChecked (149)
        public static ServiceResultEntity SaveClearGBChecked(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            throw new NotImplementedException();
        }

        // GBChecked/GBCheckBarcodes (151)
        public static ServiceResultEntity GBCheckBarcodes(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            throw new NotImplementedException();
        }

        // InChecked/CheckBarcodes (161)
        public static ServiceResultEntity CheckBarcodes(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            throw new NotImplementedException();
        }

        // FinishedLoadingCar/GetSetting (169)
        public static ServiceResultEntity GetFinishedLoadingCarSetting(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            throw new NotImplementedException();
        }

        // GroutingScrapProduct/GetGroutingDailyDetail (183)
        public static ServiceResultEntity GetGroutingDailyDetail(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GroutingScrapProduct/GetGroutingScrapProduct (186)
        public static ServiceResultEntity GetGroutingScrapProduct(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GroutingScrapProduct/SaveGroutingScrapProduct (188)
        public static ServiceResultEntity SaveGroutingScrapProduct(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GroutingScrapProduct/AuditGroutingScrapProduct (190)
        public static ServiceResultEntity AuditGroutingScrapProduct(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GroutingScrapProduct/ReverseGroutingScrapProduct (192)
        public static ServiceResultEntity ReverseGroutingScrapProduct(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GroutingScrapProduct/SaveScrapKm (194)
        public static ServiceResultEntity SaveScrapKm(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // ProductSuspend/GetAllSuspendProduct (204)
        public static ServiceResultEntity GetAllSuspendProduct(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            throw new NotImplementedException();
        }

        // F_PM_3002/GetSuspendProcedure (213)
        public static ServiceResultEntity GetSuspendProcedure(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // F_PM_3002/CheckSuspendBarcode (217)
        public static ServiceResultEntity CheckSuspendBarcode(SUserInfo sUserInfo, string barcode)
        {
            throw new NotImplementedException();
        }

        // F_PM_3002/GetSuspendProduct (219)
        public static ServiceResultEntity GetSuspendProduct(SUserInfo sUserInfo, string barcode)
        {
            throw new NotImplementedException();
        }

        // F_PM_3002/SaveSuspendProduct (242)
        public static ServiceResultEntity SaveSuspendProduct(SUserInfo sUserInfo, int[] procedureIDs, int[] groutingDailyDetailIDs, string remarks)
        {
            throw new NotImplementedException();
        }

        // F_PM_3002/DeleteSuspendProduct (253)
        public static ServiceResultEntity DeleteSuspendProduct(SUserInfo sUserInfo, int[] procedureIDs, int[] groutingDailyDetailIDs)
        {
            throw new NotImplementedException();
        }

        // QASpotCheck/GetAllQASpotCheck (262)
        public static ServiceResultEntity GetAllQASpotCheckForPC(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            throw new NotImplementedException();
        }

        // QASpotCheck/CheckQASpotCheck (266)
        public static ServiceResultEntity CheckQASpotCheck(SUserInfo sUserInfo, string p1)
        {
            throw new NotImplementedException();
        }

        // QASpotCheck/SaveQASpotCheck (270)
        public static ServiceResultEntity SaveQASpotCheck(SUserInfo sUserInfo, Dictionary<string, object> properties)
        {
            throw new NotImplementedException();
        }
    }
}
