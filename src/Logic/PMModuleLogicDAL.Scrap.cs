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
        // AddScrapProduct (PMModuleService.cs:282)
        public static int AddScrapProduct(ScrapProductEntity SProductEntity, ResponProcedureEntity RProcedureEntity, List<ScrapResponsibleEntity> SResponsibleList, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // UpdateScrapProduct (PMModuleService.cs:326)
        public static int UpdateScrapProduct(ScrapProductEntity UpdateSProductEntity, ResponProcedureEntity UpdateRProcedureEntity, List<ScrapResponsibleEntity> UpdateSResponsibleList, List<ScrapResponsibleEntity> YSResponsibleList, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // AuditScrapProduct (PMModuleService.cs:366)
        public static int AuditScrapProduct(ScrapProductEntity spEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // AddCancelLoadCar (PMModuleService.cs:727)
        public static string AddCancelLoadCar(int procedureID, string barcode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // AddChancelFinishedproduct (PMModuleService.cs:1357)
        public static ServiceResultEntity AddChancelFinishedproduct(string barcode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // AddCancelScrapProduction (PMModuleService.cs:1371)
        public static ServiceResultEntity AddCancelScrapProduction(string barcode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SaveClearInproduction (PMModuleService.cs:1454)
        public static int SaveClearInproduction(string barcodes, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SaveClearAllInproduction (PMModuleService.cs:1467)
        public static int SaveClearAllInproduction(SUserInfo sUserInfo, RPT010401_SE se)
        {
            throw new NotImplementedException();
        }

        // SaveClearInproductionTrash (PMModuleService.cs:1492)
        public static int SaveClearInproductionTrash(string barcodes, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SaveClearAllInproductionTrash (PMModuleService.cs:1504)
        public static int SaveClearAllInproductionTrash(SUserInfo sUserInfo, FPM2110_SE se)
        {
            throw new NotImplementedException();
        }

        // SaveClearInproductionTmp (PMModuleService.cs:1531)
        public static int SaveClearInproductionTmp(string barcodes)
        {
            throw new NotImplementedException();
        }

        // SaveClearAllInproductionTmp (PMModuleService.cs:1544)
        public static int SaveClearAllInproductionTmp(SUserInfo sUserInfo, FPM2112_SE se)
        {
            throw new NotImplementedException();
        }

        // ResetBarCode (PMModuleService.cs:1558)
        public static int ResetBarCode(string barcode)
        {
            throw new NotImplementedException();
        }

        // ResetSelectedBarCode (PMModuleService.cs:1572)
        public static int ResetSelectedBarCode(string barcodes)
        {
            throw new NotImplementedException();
        }

        // AddChancelBarCode (PMModuleService.cs:1586)
        public static ServiceResultEntity AddChancelBarCode(string barcode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // AddChancelDeliverMudBarCode (PMModuleService.cs:1614)
        public static ServiceResultEntity AddChancelDeliverMudBarCode(string barcode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
