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
        // SearchProductionData (PMModuleService.cs:403)
        public static DataTable SearchProductionData(SearchProductionDataEntity searchEntity)
        {
            throw new NotImplementedException();
        }

        // GetProductionData (PMModuleService.cs:416)
        public static DataTable GetProductionData(SearchProductionDataEntity searchEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetProductionDataPDA (PMModuleService.cs:431)
        public static DataTable GetProductionDataPDA(SearchProductionDataEntity searchEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetInProductionData (PMModuleService.cs:691)
        public static DataSet GetInProductionData(SearchInProductionEntity searchInProductionEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetFinishedProductionData (PMModuleService.cs:700)
        public static DataSet GetFinishedProductionData(SearchFinishedProductEntity searchFinishedProductionEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetSearchSemiTestListModule (PMModuleService.cs:708)
        public static DataSet GetSearchSemiTestListModule(SemiTestDetailEntity semiTestDetailEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetProductionDataByID (PMModuleService.cs:736)
        public static DataSet GetProductionDataByID(int productionDataID)
        {
            throw new NotImplementedException();
        }

        // DeleteProductionDataByID (PMModuleService.cs:759)
        public static int DeleteProductionDataByID(int productionDataID)
        {
            throw new NotImplementedException();
        }

        // SearcStaffAdminRAPInfo (PMModuleService.cs:859)
        public static DataSet SearcStaffAdminRAPInfo(SearchProgressRAPEntity searchProgressRAPEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetSemiTestByID (PMModuleService.cs:945)
        public static DataSet GetSemiTestByID(int semiTestID)
        {
            throw new NotImplementedException();
        }

        // SearchSemiTestList (PMModuleService.cs:982)
        public static DataSet SearchSemiTestList(SemiTestEntity semiTestEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SearchSemiTestInfo (PMModuleService.cs:991)
        public static DataSet SearchSemiTestInfo(int semitestID, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SearchSemiTestDetailInfo (PMModuleService.cs:1017)
        public static DataSet SearchSemiTestDetailInfo(int semitestDetailID, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetGroutingProducttByBarCode (PMModuleService.cs:1101)
        public static DataSet GetGroutingProducttByBarCode(string barcode)
        {
            throw new NotImplementedException();
        }

        // GetInProductionDataList (PMModuleService.cs:1156)
        public static DataSet GetInProductionDataList(string barcode)
        {
            throw new NotImplementedException();
        }

        // GetGoodsInfoBybarcode (PMModuleService.cs:1184)
        public static DataSet GetGoodsInfoBybarcode(string barcode)
        {
            throw new NotImplementedException();
        }

        // GetGroutingInfoBybarcode (PMModuleService.cs:1385)
        public static DataSet GetGroutingInfoBybarcode(string barcode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // GetFinishedProductGroutingInfoBybarcode (PMModuleService.cs:1399)
        public static DataSet GetFinishedProductGroutingInfoBybarcode(string barcode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
