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
        // GetInCheckedDetail (PMModuleService.cs:1226)
        public static DataSet GetInCheckedDetail(string ProcedureIDS, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetInCheckedList (PMModuleService.cs:1253)
        public static DataSet GetInCheckedList(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetInCheckedUserList (PMModuleService.cs:1266)
        public static DataSet GetInCheckedUserList(int InCheckedID, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetAllInChecked (PMModuleService.cs:1304)
        public static DataSet GetAllInChecked(InCheckedEntity entity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetAllInCheckedDetail (PMModuleService.cs:1318)
        public static DataSet GetAllInCheckedDetail(int inCheckedID)
        {
            throw new NotImplementedException();
        }

        // GetLogoID (PMModuleService.cs:1653)
        public static int GetLogoID(int ProcedureID, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetBarCodeLogoID (PMModuleService.cs:1680)
        public static DataSet GetBarCodeLogoID(string barcode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetSemiCheck (PMModuleService.cs:1702)
        public static DataSet GetSemiCheck(SemiCheckEntity entity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetSemiCheckDefect (PMModuleService.cs:1711)
        public static DataSet GetSemiCheckDefect(int semiCheckID)
        {
            throw new NotImplementedException();
        }

        // GetSemiCheckStatusFuntion (PMModuleService.cs:1720)
        public static int GetSemiCheckStatusFuntion(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SemiCheckBarcode (PMModuleService.cs:1729)
        public static ServiceResultEntity SemiCheckBarcode(string barcode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetSemiCheckByID (PMModuleService.cs:1737)
        public static DataSet GetSemiCheckByID(int semiCheckID)
        {
            throw new NotImplementedException();
        }

        // GetSemiCheckPassProcedure (PMModuleService.cs:1744)
        public static DataSet GetSemiCheckPassProcedure(string barcode)
        {
            throw new NotImplementedException();
        }

        // GetSemiCheckDefectStaffByUserID (PMModuleService.cs:1752)
        public static DataSet GetSemiCheckDefectStaffByUserID(SUserInfo sUserInfo, int userid)
        {
            throw new NotImplementedException();
        }

        // ReSemiCheckBarcode (PMModuleService.cs:1768)
        public static ServiceResultEntity ReSemiCheckBarcode(string barcode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // CancelSemiCheckBarcode (PMModuleService.cs:1776)
        public static ServiceResultEntity CancelSemiCheckBarcode(string barcode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetOrderList (PMModuleService.cs:1808)
        public static DataSet GetOrderList(OrderEntity order, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetFinishedHandover (PMModuleService.cs:1815)
        public static DataSet GetFinishedHandover(SearchFinishedProductEntity entity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // FinishedHandoverBarcode (PMModuleService.cs:1824, flag literal 0); HandleRequest F_PM_2405/FinishedHandoverBarcode (PMModuleServiceNew.cs:285) and F_PM_2406/FinishedHandoverBarcode (PMModuleServiceNew.cs:309), flag = `Convert.ToInt32(cre.Properties["HandoverFlag"] + "")`
        public static ServiceResultEntity FinishedHandoverBarcode(string barcode, SUserInfo sUserInfo, int handoverFlag)
        {
            throw new NotImplementedException();
        }

        // CancelFinishedHandoverBarcode (PMModuleService.cs:1840)
        public static ServiceResultEntity CancelFinishedHandoverBarcode(string barcode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
