using System;
using System.Collections.Generic;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.SystemModuleLogic
{
    public partial class SystemModuleLogic
    {
        // S1:140 CommonModuleService.DoRequest [MST0412/GetAllBarcodePrinter]
        public static ServiceResultEntity GetAllBarcodePrinter(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // S1:178 CommonModuleService.DoRequest [MST0414/GetAllMouldMaterialSuppliers or GetAllMoldMaterialSuppliers]
        public static ServiceResultEntity GetAllMouldMaterialSuppliers(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // S1:159 CommonModuleService.DoRequest [MST0413/GetAllPLC]
        public static ServiceResultEntity GetAllPLC(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // S1:136 CommonModuleService.DoRequest [MST0412/GetBarcodePrinter]
        public static ServiceResultEntity GetBarcodePrinter(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // S1:294 CommonModuleService.DoRequest [F_GMouldType/GetGMouldType]
        public static ServiceResultEntity GetGMouldType(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // S1:246 CommonModuleService.DoRequest [F_Goods/GetGoods]
        public static ServiceResultEntity GetGoods(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // S1:258 CommonModuleService.DoRequest [F_GoodsType/GetGoodsType]
        public static ServiceResultEntity GetGoodsType(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // S1:306 CommonModuleService.DoRequest [F_GroutingLine/GetGroutingLine]
        public static ServiceResultEntity GetGroutingLine(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // S1:174 CommonModuleService.DoRequest [MST0414/GetMouldMaterialSuppliers or GetMoldMaterialSuppliers]
        public static ServiceResultEntity GetMouldMaterialSuppliers(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // S1:204 CommonModuleService.DoRequest [MST040101/GetData]
        public static ServiceResultEntity GetMST040101(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // S1:270 CommonModuleService.DoRequest [F_Organization/GetOrganization]
        public static ServiceResultEntity GetOrganization(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // S1:155 CommonModuleService.DoRequest [MST0413/GetPLC]
        public static ServiceResultEntity GetPLC(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // S1:219 CommonModuleService.DoRequest [SYS02/GetSYS0211]
        public static ServiceResultEntity GetSYS0211(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // S1:282 CommonModuleService.DoRequest [F_User/GetUser]
        public static ServiceResultEntity GetUser(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // S1:144 CommonModuleService.DoRequest [MST0412/SetBarcodePrinter]
        public static ServiceResultEntity SaveBarcodePrinter(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // S1:182 CommonModuleService.DoRequest [MST0414/SaveMouldMaterialSuppliers or SaveMoldMaterialSuppliers]
        public static ServiceResultEntity SaveMouldMaterialSuppliers(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // S1:163 CommonModuleService.DoRequest [MST0413/SetPLC]
        public static ServiceResultEntity SavePLC(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // S1:208 CommonModuleService.DoRequest [MST040101/SetData]
        public static ServiceResultEntity SetMST040101(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
