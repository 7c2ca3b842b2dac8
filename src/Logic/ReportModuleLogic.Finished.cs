using System;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;
using Brisalin.IBOSS.PRD.WCF.DataModels.ReportModule;

namespace Brisalin.IBOSS.PRD.Service.ReportModuleLogic
{
    public static partial class ReportModuleLogic
    {
        public static DataSet GetSearchGoodsFollowingDetailModule(SearchGoodsFollowingEntity searchGoodsFollowingEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRptSourceProcedureModule(SUserInfo sUserInfo, int? RptProcedureID)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRptProcedureModule(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetKilnData(SUserInfo sUserInfo, byte pValue)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetAllKilnCarInfo(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRptProductionLineProcedures(SUserInfo sUserInfo, int? RptProductionLineID)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRptDictionaryData(byte Pvalue, string dictionaryType, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetKilnCarStatusByCode(string kilnCode, string kilnCarCode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetKilnCarStatusDetailByCode(string kilnCarCode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT080103SData(SUserInfo sUserInfo, RPT080103_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT080104SData(SUserInfo sUserInfo, RPT080103_SE se)
        {
            throw new NotImplementedException();
        }

        public static DataTable GetProductionData(SearchProductionDataEntity searchEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT080106IData(SUserInfo sUserInfo, CelsiusRecordEntity se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030110Data(SUserInfo sUserInfo, SemiCheckEntity se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT080107IData(SUserInfo sUserInfo, SemiCheckEntity se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT080108IData(SUserInfo sUserInfo, SemiCheckEntity se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT0030112SData(SUserInfo sUserInfo, SearchFinishedProductEntity se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT0030112DetailSData(SUserInfo sUserInfo, SearchFinishedProductEntity se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT0030112SumData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT0030112NData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT0030112GNData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030113Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030114Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030115Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030115DData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030115SData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030116GoodsData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030116UserData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030116DData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030118Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030119Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetF_RPT_030117SearchTotalData(SearchFinishedProductEntity orderEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetF_RPT_030117SearchDetailSData(SearchFinishedProductEntity _orderEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT0030112NPDAData(DateTime date, string p1, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
