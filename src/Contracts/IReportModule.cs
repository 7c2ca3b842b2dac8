/*
 * Declares the WCF contract for report queries. Most report operations take a search entity
 * specific to that report and return ServiceResultEntity. Related codes come in variants marked S,
 * I, U, D, Pro or Detail that often share one search entity type, so a field added to that type
 * reaches all of them. Lookup calls for procedures, production lines, kilns and dictionary data
 * take simple keys or nothing, and DoRequest is a generic entry that takes a ClientRequestEntity.
 * Two operations break the pattern by returning a DataSet or a DataTable directly.
 */
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;
using Brisalin.IBOSS.PRD.WCF.DataModels.ReportModule;
using System;
using System.Data;
using System.ServiceModel;

namespace Brisalin.IBOSS.PRD.WCF.Contracts
{
    /// <summary>
    /// ReportModuleService 的服务契约
    /// </summary>
    [ServiceContract]
    public interface IReportModule
    {
        /// <summary>
        /// Returns a raw DataSet instead of ServiceResultEntity, so no separate status object
        /// travels with the result.
        /// </summary>
        [OperationContract]
        DataSet GetSearchGoodsFollowingDetailModule(SearchGoodsFollowingEntity searchGoodsFollowingEntity);

        /// <summary>
        /// 生产接收日报
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT020101SData(RPT020101_SE se);

        /// <summary>
        /// 压机明细生产日报
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT010101SData(RPT010101_SE se);

        /// <summary>
        /// 压机开机时间月报
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT010102SData(RPT010102_SE se);

        /// <summary>
        /// 半成品存放明细日报
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT010103SData(RPT010103_SE se);

        /// <summary>
        /// 压机生产产量日报
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT010105SData(RPT010105_SE se);

        [OperationContract]
        ServiceResultEntity GetRPT010106SData(RPT010106_SE se);

        /// <summary>
        /// 成型明细生产日报
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT010201SData(RPT010201_SE se);

        /// <summary>
        /// 施釉工序明细生产日报报表
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT010301SData(RPT010301_SE se);

        /// <summary>
        /// 数码工序日报
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT010401SData(RPT010401_SE se);

        /// <summary>
        /// 数码打印工序月报
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT010402SData(RPT010402_SE se);

        /// <summary>
        /// 彩带明细日报
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT010403SData(RPT010403_SE se);

        /// <summary>
        /// 数码工序半成品日报
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT010302SData(RPT010302_SE se);

        /// <summary>
        /// 前处理工序执行明细表（日）
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT040101SData(RPT040101_SE se);

        /// <summary>
        /// 前处理原料完成情况明细表
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT040102SData(RPT040102_SE se);

        /// <summary>
        /// 前处理清洗工序月报
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT040103SData(RPT040103_SE se);

        /// <summary>
        /// 前处理磨料明细月报
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT040104SData(RPT040104_SE se);

        /// <summary>
        /// 前处理明细产量日报
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT040105SData(RPT040105_SE se);

        /// <summary>
        /// 前处理无生产日志原料统计日报表
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT040106SData(RPT040106_SE se);

        [OperationContract]
        ServiceResultEntity GetRPT040107SData(RPT040107_SE se);

        /// <summary>
        /// 转抛光组坯体退仓库日报表
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT040108SData(RPT040108_SE se);

        /// <summary>
        ///转窑内报表
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT040109SData(RPT040109_SE se);

        /// <summary>
        /// 转精修报表
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT040110SData(RPT040110_SE se);

        /// <summary>
        /// 干燥窑前处理坯体统计日报表
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT030101SData(RPT030101_SE se);

        [OperationContract]
        ServiceResultEntity GetRPT030101IData(RPT030101_SE se);

        /// <summary>
        /// 干燥窑成型坯体日报表
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT030102SData(RPT030102_SE se);

        [OperationContract]
        ServiceResultEntity GetRPT030102IData(RPT030102_SE se);

        /// <summary>
        /// 干燥窑转釉间坯体日报
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT030103SData(RPT030103_SE se);

        [OperationContract]
        ServiceResultEntity GetRPT030103IData(RPT030103_SE se);

        /// <summary>
        /// 干燥窑转抛光组坯体日报表
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT030104SData(RPT030104_SE se);

        [OperationContract]
        ServiceResultEntity GetRPT030104IData(RPT030104_SE se);

        [OperationContract]
        ServiceResultEntity GetRPT030104UData(RPT030104_SE se);

        /// <summary>
        /// 坯体工序流转在库明细报表
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT030107SData(RPT030107_SE se);

        [OperationContract]
        ServiceResultEntity GetRPT030107IData(RPT030107_SE se);

        /// <summary>
        /// 喷墨窑工序报表
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT030108SData(RPT030108_SE se);

        [OperationContract]
        ServiceResultEntity GetRPT030109SData(RPT030109_SE se);

        [OperationContract]
        ServiceResultEntity GetRPT030109IData(RPT030109_SE se);

        /// <summary>
        /// 干燥窑封口工序执行日报表
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT030111SData(RPT030111_SE se);

        [OperationContract]
        ServiceResultEntity GetRPT030111IData();

        /// <summary>
        /// Has the same name as an operation in IPublicModule but no account argument. The two live
        /// in separate contracts, so the names do not clash. The procedure ID is nullable, so null
        /// is an accepted value here.
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRptSourceProcedureModule(int? RptProcedureID);

        [OperationContract]
        ServiceResultEntity GetRptProcedureModule();

        /// <summary>
        /// pValue is a byte, so only values from 0 to 255 can be sent.
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetKilnData(byte pValue);

        [OperationContract]
        ServiceResultEntity GetAllKilnCarInfo();

        [OperationContract]
        ServiceResultEntity GetRptProductionLineProcedures(int? RptProductionLineID);

        /// <summary>
        /// Pvalue differs from GetKilnData's pValue only in case. Parameters bind by name in the
        /// message, so the exact spelling is part of the contract.
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRptDictionaryData(byte Pvalue,string dictionaryType);

        /// <summary>
        /// Takes a GroutingLineEntity rather than an RPT010104_SE, unlike the other RPT0101
        /// reports.
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT010104SData(GroutingLineEntity groutingLineEntity);

        [OperationContract]
        ServiceResultEntity GetRPT030105Data(RPT030105_SE se);

        [OperationContract]
        ServiceResultEntity GetRPT030105IData(RPT030105_SE se);

        /// <summary>
        /// RPT030106 has four variants (plain, I, D and Pro), all sharing RPT030106_SE.
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT030106Data(RPT030106_SE se);

        [OperationContract]
        ServiceResultEntity GetRPT030106IData(RPT030106_SE se);

        [OperationContract]
        ServiceResultEntity GetRPT030106DData(RPT030106_SE se);

        [OperationContract]
        ServiceResultEntity GetRPT030106ProData(RPT030106_SE se);

        /// <summary>
        /// Both codes are strings. The detail operation below looks up a kiln car by kilnCarCode
        /// alone.
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetKilnCarStatusByCode(string kilnCode, string kilnCarCode);

        [OperationContract]
        ServiceResultEntity GetKilnCarStatusDetailByCode(string kilnCarCode);

        /// <summary>
        /// Reuses RPT010201_SE, the entity GetRPT010201SData takes, so a field change there affects
        /// both reports.
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT080101SData(RPT010201_SE se);

        /// <summary>
        /// 压机生产汇总表
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT080102SData(RPT080102_SE se);

        [OperationContract]
        ServiceResultEntity GetRPT080103SData(RPT080103_SE se);

        /// <summary>
        /// Takes RPT080103_SE, the same entity as GetRPT080103SData above.
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT080104SData(RPT080103_SE se);

        /// <summary>
        /// Returns a DataTable directly, outside the ServiceResultEntity wrapper. A DataTable
        /// without a TableName cannot be serialized, so the returned table needs a name to reach
        /// the client.
        /// </summary>
        [OperationContract]
        DataTable GetProductionData(SearchProductionDataEntity searchEntity);

        [OperationContract]
        ServiceResultEntity GetRPT080106IData(CelsiusRecordEntity se);

        /// <summary>
        /// SemiCheckEntity is shared by GetRPT030110Data, GetRPT080107IData and GetRPT080108IData.
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT030110Data(SemiCheckEntity se);

        [OperationContract]
        ServiceResultEntity GetRPT080107IData(SemiCheckEntity se);

        [OperationContract]
        ServiceResultEntity GetRPT080108IData(SemiCheckEntity se);

        /// <summary>
        /// The summary and detail operations take the same SearchFinishedProductEntity. Their codes
        /// carry one more digit than the other RPT names, and because the method name is the
        /// operation name, clients must use them exactly as spelled.
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetRPT0030112SData(SearchFinishedProductEntity se);

        [OperationContract]
        ServiceResultEntity GetRPT0030112DetailSData(SearchFinishedProductEntity se);

        /// <summary>
        /// 报表服务类型接口
        /// </summary>
        [OperationContract]
        ServiceResultEntity DoRequest(ClientRequestEntity cre);
    }
}
