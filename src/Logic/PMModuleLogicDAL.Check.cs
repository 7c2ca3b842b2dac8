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
        // SaveInChecked (PMModuleService.cs:1240)
        public static int SaveInChecked(InProductionEntity[] inProductionEntity, string remarks, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // UpdateInChecked (PMModuleService.cs:1279)
        public static int UpdateInChecked(int InCheckedID, string BarCode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // DisableInChecked (PMModuleService.cs:1291)
        public static int DisableInChecked(int inCheckedID, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SaveClearInChecked (PMModuleService.cs:1626)
        public static int SaveClearInChecked(int inCheckedID, string barcodes, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SaveClearInCheckedAll (PMModuleService.cs:1639)
        public static int SaveClearInCheckedAll(int inCheckedID, string procedureIDs, string goodsCodes, DateTime? startDateTime, DateTime? endDateTime, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SaveBarCodeLogo (PMModuleService.cs:1667)
        public static int SaveBarCodeLogo(string barcode, int logoid, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // AddSemiCheck (PMModuleService.cs:1760)
        public static ServiceResultEntity AddSemiCheck(SemiCheckEntity[] entityobj, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SaveOrder (PMModuleService.cs:1792)
        public static ServiceResultEntity SaveOrder(OrderEntity order, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // ChangeOrderFlag (PMModuleService.cs:1800)
        public static ServiceResultEntity ChangeOrderFlag(OrderEntity order, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SaveFinishedHandover (PMModuleService.cs:1832)
        public static ServiceResultEntity SaveFinishedHandover(int orderid, DataTable dtData, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SaveCancelFinishedHandoverByBarcode (PMModuleService.cs:1847)
        public static ServiceResultEntity SaveCancelFinishedHandoverByBarcode(string barcode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SaveChangeFinishedHandoverByBarcode (PMModuleService.cs:1855)
        public static ServiceResultEntity SaveChangeFinishedHandoverByBarcode(string barcode, int orderid, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // HandleRequest F_PM_2405/SetFinishedLogo (PMModuleServiceNew.cs:294)
        public static int SetFinishedLogo(string[] barcodes, int logoID, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // HandleRequest F_PM_2406/SetHandoveredOrder (PMModuleServiceNew.cs:316)
        public static int SetHandoveredOrder(string[] barcodes, int orderID, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
