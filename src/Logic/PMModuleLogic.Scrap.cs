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
        // GetScrapProduct (PMModuleService.cs:252)
        public static DataSet GetScrapProduct(ScrapProductEntity selectProEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetInProductionAndProductionData (PMModuleService.cs:265)
        public static DataSet GetInProductionAndProductionData(string BarCode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetScrapResponsibleByResponProcedureID (PMModuleService.cs:295)
        public static DataSet GetScrapResponsibleByResponProcedureID(int ResponProcedureId)
        {
            throw new NotImplementedException();
        }

        // GetScrapResponsibleBySPId (PMModuleService.cs:308)
        public static DataSet GetScrapResponsibleBySPId(int SPId)
        {
            throw new NotImplementedException();
        }

        // GetResponProcedureBySPId (PMModuleService.cs:339)
        public static DataSet GetResponProcedureBySPId(int SPId)
        {
            throw new NotImplementedException();
        }

        // ScrapProductChack (PMModuleService.cs:353)
        public static string ScrapProductChack(string BarCode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // CheckCancelLoadCar (PMModuleService.cs:718)
        public static CheckCancelLoadCar CheckCancelLoadCar(int procedureID, string barcode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetSpecialRepairflagByBarcode (PMModuleService.cs:1115)
        public static int GetSpecialRepairflagByBarcode(string barcode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // CheckScrapProduct (PMModuleService.cs:1170)
        public static int CheckScrapProduct(string barcode)
        {
            throw new NotImplementedException();
        }

        // GetScrapProductUserCodeByProductionDataID (PMModuleService.cs:1331)
        public static DataSet GetScrapProductUserCodeByProductionDataID(int ProductionDataID)
        {
            throw new NotImplementedException();
        }

        // GetPM2108Data (PMModuleService.cs:1441)
        public static ServiceResultEntity GetPM2108Data(SUserInfo sUserInfo, RPT010401_SE se)
        {
            throw new NotImplementedException();
        }

        // GetPM2110Data (PMModuleService.cs:1480)
        public static ServiceResultEntity GetPM2110Data(SUserInfo sUserInfo, FPM2110_SE se)
        {
            throw new NotImplementedException();
        }

        // GetPM2112Data (PMModuleService.cs:1518)
        public static ServiceResultEntity GetPM2112Data(SUserInfo sUserInfo, FPM2112_SE se)
        {
            throw new NotImplementedException();
        }

        // CheckWasteScrapProduct (PMModuleService.cs:1693)
        public static int CheckWasteScrapProduct(string barcode)
        {
            throw new NotImplementedException();
        }

        // BarcodeAllowCancel (PMModuleService.cs:1784)
        public static ServiceResultEntity BarcodeAllowCancel(DateTime orgTime, int days, string settingCode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
