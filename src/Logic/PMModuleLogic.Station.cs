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
        // GetInProductionByBarcode (PMModuleService.cs:389)
        public static DataSet GetInProductionByBarcode(string barcode)
        {
            throw new NotImplementedException();
        }

        // GetProcedureDataEntityByID (PMModuleService.cs:444)
        public static ProcedureEntity GetProcedureDataEntityByID(int procedureID, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // DecideUserInProcedure (PMModuleService.cs:458)
        public static DataSet DecideUserInProcedure(int procedureId, int userID)
        {
            throw new NotImplementedException();
        }

        // CheckBarcode (PMModuleService.cs:474)
        public static DataSet CheckBarcode(int procedureID, string barcode, SUserInfo sUserInfo, bool p3)
        {
            throw new NotImplementedException();
        }

        // CheckProcedureUser (PMModuleService.cs:488)
        public static CheckProcedureUserResult CheckProcedureUser(int procedureID, string UserCode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // CheckKilnCar (PMModuleService.cs:536)
        public static CheckKilnCarResultEntity CheckKilnCar(int pProcedureId, string kilnCarCode, int pModelType, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetKilnCarByBarCode (PMModuleService.cs:658)
        public static DataSet GetKilnCarByBarCode(string barcode)
        {
            throw new NotImplementedException();
        }

        // GetProductionDefectByProductionDataID (PMModuleService.cs:671)
        public static DataSet GetProductionDefectByProductionDataID(int ProductionDataID)
        {
            throw new NotImplementedException();
        }

        // GetReworkProcedureByProcedureID (PMModuleService.cs:680)
        public static DataSet GetReworkProcedureByProcedureID(int procedureID)
        {
            throw new NotImplementedException();
        }

        // GetCompleteProcedureID (PMModuleService.cs:749)
        public static int GetCompleteProcedureID(string barcode)
        {
            throw new NotImplementedException();
        }

        // GetDefectByProcedure (PMModuleService.cs:768)
        public static DataSet GetDefectByProcedure(int procedureID)
        {
            throw new NotImplementedException();
        }

        // GetDefectLocaionByGoodsID (PMModuleService.cs:777)
        public static DataSet GetDefectLocaion(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetDutyProcedureByBarCode (PMModuleService.cs:785)
        public static DataSet GetDutyProcedureByBarCode(string barcode, int defectid, int p2)
        {
            throw new NotImplementedException();
        }

        // GetDutyProcedureCodeByProductionDataID (PMModuleService.cs:799)
        public static DataSet GetDutyProcedureCodeByProductionDataID(int ProductionDataID)
        {
            throw new NotImplementedException();
        }

        // GetDutyProcedureCodeByBarCode (PMModuleService.cs:814)
        public static DataSet GetDutyProcedureCodeByBarCode(string barcode, int dutyProcedureID)
        {
            throw new NotImplementedException();
        }

        // GetDutyJobsCodeByUser (PMModuleService.cs:829)
        public static DataSet GetDutyJobsCodeByUser(int userID, int productionDataID)
        {
            throw new NotImplementedException();
        }

        // GetDutyStaffByUserIDAndJobs (PMModuleService.cs:844)
        public static DataSet GetDutyStaffByUserIDAndJobs(int productionDataID, int userID, int jobs)
        {
            throw new NotImplementedException();
        }

        // GetProductionByBarcode (PMModuleService.cs:918)
        public static DataSet GetProductionByBarcode(int procedureID, string barcode)
        {
            throw new NotImplementedException();
        }

        // GetReworkProcedureByBarcode (PMModuleService.cs:927)
        public static DataSet GetReworkProcedureByBarcode(int procedureID, string barcode)
        {
            throw new NotImplementedException();
        }

        // GetCompleteProductionDataID (PMModuleService.cs:936)
        public static int GetCompleteProductionDataID(string barcode)
        {
            throw new NotImplementedException();
        }

        // GetDutyStaffByUserJobsID (PMModuleService.cs:1007)
        public static DataSet GetDutyStaffByUserJobsID(int jobs, SUserInfo sUserInfo, int userID)
        {
            throw new NotImplementedException();
        }

        // GetSubstandardInfo (PMModuleService.cs:1026)
        public static DataSet GetSubstandardInfo(string barcode)
        {
            throw new NotImplementedException();
        }

        // GetReFine (PMModuleService.cs:1035)
        public static DataSet GetReFine(string barcode)
        {
            throw new NotImplementedException();
        }

        // GetDutyStaffByUserID (PMModuleService.cs:1044)
        public static DataSet GetDutyStaffByUserID(int jobs, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // CheckDryRepairBarcode (PMModuleService.cs:1087)
        public static DataSet CheckDryRepairBarcode(int procedureID, string barcode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetKilnCarGoodsByKilnCarID (PMModuleService.cs:1128)
        public static DataSet GetKilnCarGoodsByKilnCarID(int KilnCarID)
        {
            throw new NotImplementedException();
        }

        // CheckBarcodeDeliverMud (PMModuleService.cs:1428)
        public static DataSet CheckBarcodeDeliverMud(int procedureID, string barcode, SUserInfo sUserInfo, bool p3)
        {
            throw new NotImplementedException();
        }

        // GetCompleteProcedureIDPDA (PMModuleService.cs:1600)
        public static DataSet GetCompleteProcedureIDPDA(string barcode)
        {
            throw new NotImplementedException();
        }

        // CheckRecydingFlagBarcode (PMModuleService.cs:1863)
        public static DataSet CheckRecydingFlagBarcode(int procedureID, string barcode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetRecyclingflagByBarcode (PMModuleService.cs:1870)
        public static int GetRecyclingflagByBarcode(string barcode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
