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
        // SaveProductionData (PMModuleService.cs:501)
        public static string SaveProductionData(ProductionDataEntity productionData, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // AddWorkPiece (PMModuleService.cs:519)
        public static DataTable AddWorkPiece(int procedureID, DataTable barcodeTable, SUserInfo sUserInfo, ref ProcedureEntity procedureInfo)
        {
            throw new NotImplementedException();
        }

        // AddCheckBarcode (PMModuleService.cs:631)
        public static string AddCheckBarcode(int procedureID, ProductionDataEntity[] productionDataEntitys, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // CheckKilnCarByIntoCar (PMModuleService.cs:1213)
        public static int CheckKilnCarByIntoCar(string kilncarcode, int procedureid, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // CheckKilnCarByIntoCar2 (PMModuleService.cs:1344)
        public static int CheckKilnCarByIntoCar2(string kilncarcode, int procedureid, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // AddPublicBodyProduct (PMModuleService.cs:1413)
        public static int AddPublicBodyProduct(string barcode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
