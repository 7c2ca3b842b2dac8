/*
 * Exposes the report module as a WCF service in which every public operation wraps a call to a
 * ReportModuleLogic method in ServiceInvoker.Invoke, passing this instance and a lambda. The
 * lambdas also pass SUserInfo, a member inherited through ServicesBase, so the logic layer
 * receives both the caller's arguments and that value. Most operations are typed, with one
 * endpoint and one search entity type per report. DoRequest instead dispatches on a namespace and
 * name pair carried in a ClientRequestEntity, and returns null for pairs it does not recognise.
 * With PerCall instancing, each call gets a new instance, so no instance state carries over
 * between requests.
 */
using Brisalin.IBOSS.PRD.WCF.Contracts;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;
using System;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Brisalin.IBOSS.PRD.Basics.Library;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.Service.ReportModuleLogic;
using Brisalin.IBOSS.PRD.WCF.DataModels.ReportModule;
using System.Data;


namespace Brisalin.IBOSS.PRD.WCF.Services
{
    //实现IReportModule定义的服务协议
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(ConfigurationName = "ReportModuleService", InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class ReportModuleService : ServicesBase, IReportModule
    {
        /// <summary>
        /// Unlike most operations here, this one returns a raw DataSet rather than a
        /// ServiceResultEntity, so the type argument of ServiceInvoker.Invoke is inferred as
        /// DataSet from the lambda's return type.
        /// </summary>
        public DataSet GetSearchGoodsFollowingDetailModule(SearchGoodsFollowingEntity searchGoodsFollowingEntity)
        {
            // The argument order is entity first and SUserInfo second, while most calls in this
            // class put SUserInfo first; keep each order matched to its logic method's signature
            // when editing.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetSearchGoodsFollowingDetailModule(searchGoodsFollowingEntity,SUserInfo));
        }

        #region 来源报表

        /// <summary>
        /// 生产接收日报
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT020101SData(RPT020101_SE se)
        {
            // SUserInfo is read inside the lambda, so its value is taken when the delegate runs,
            // not when the lambda is created; se is handed over unchanged, null included.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT020101SData(SUserInfo, se));
        }
        #endregion
        #region 压机报表
        /// <summary>
        /// 压机明细生产日报
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT010101SData(RPT010101_SE se)
        {
            // No field of se is checked at this layer; any checking of RPT010101_SE is left to the
            // logic method.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT010101SData(SUserInfo, se));
        }
        /// <summary>
        /// 压机开机时间月报
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT010102SData(RPT010102_SE se)
        {
            // Adds no wrapping of its own: the ServiceResultEntity returned is exactly what
            // ServiceInvoker.Invoke yields for the delegate.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT010102SData(SUserInfo, se));
        }
        /// <summary>
        /// 半成品存放明细日报
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT010103SData(RPT010103_SE se)
        {
            // Each report endpoint pairs its own search entity type with a logic method of
            // matching name. For a new report to be reachable through WCF, it also needs an
            // operation declared on the service contract that this class implements.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT010103SData(SUserInfo, se));
        }
        /// <summary>
        /// 压机生产产量日报
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT010105SData(RPT010105_SE se)
        {
            // Follows the same delegation pattern with RPT010105_SE, with SUserInfo placed before
            // se.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT010105SData(SUserInfo, se));
        }
        /// <summary>
        /// Has no summary but follows the same pattern, passing RPT010106_SE to the logic method of
        /// the same name.
        /// </summary>
        public ServiceResultEntity GetRPT010106SData(RPT010106_SE se) {
            return ServiceInvoker.Invoke(this, ()=>ReportModuleLogic.GetRPT010106SData(SUserInfo,se));
        }
        #endregion

        #region 成型报表
        /// <summary>
        /// 成型明细生产日报
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT010201SData(RPT010201_SE se)
        {
            // This is the only endpoint in the forming region; it forwards RPT010201_SE after
            // SUserInfo.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT010201SData(SUserInfo, se));
        }
        #endregion

        #region 施釉报表
        /// <summary>
        /// 施釉工序明细生产日报报表
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT010301SData(RPT010301_SE se)
        {
            // The glazing region likewise holds a single typed endpoint that passes RPT010301_SE
            // through.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT010301SData(SUserInfo, se));
        }
        #endregion

        #region 数码报表
        /// <summary>
        /// 数码工序日报
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT010401SData(RPT010401_SE se)
        {
            // The first of the digital-process endpoints; like the rest, it does no work beyond
            // forwarding.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT010401SData(SUserInfo, se));
        }

        /// <summary>
        /// 数码打印工序月报
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT010402SData(RPT010402_SE se)
        {
            // Forwards RPT010402_SE and returns the logic layer's result entity as is.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT010402SData(SUserInfo, se));
        }

        /// <summary>
        /// 彩带明细日报
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT010403SData(RPT010403_SE se)
        {
            // Forwards RPT010403_SE in the usual order: SUserInfo, then se.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT010403SData(SUserInfo, se));
        }
        /// <summary>
        /// 数码工序半成品日报
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT010302SData(RPT010302_SE se)
        {
            // Although it sits in the digital region, it calls GetRPT010302SData; region grouping
            // in this file does not decide which logic method is reached.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT010302SData(SUserInfo, se));
        }
        #endregion

        #region 前处理RPT
        /// <summary>
        /// 前处理工序执行明细表（日）
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT040101SData(RPT040101_SE se)
        {
            // The pre-processing group starts here; each endpoint in it takes its own RPT0401xx_SE
            // type.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT040101SData(SUserInfo, se));
        }
        /// <summary>
        /// 前处理原料完成情况明细表
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT040102SData(RPT040102_SE se)
        {
            // A pass-through of RPT040102_SE with no checks or defaults applied here.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT040102SData(SUserInfo, se));
        }
        /// <summary>
        /// 前处理清洗工序月报
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT040103SData(RPT040103_SE se)
        {
            // Same shape as its neighbours: the search entity is not touched before delegation.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT040103SData(SUserInfo, se));
        }
        /// <summary>
        /// 前处理磨料明细月报
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT040104SData(RPT040104_SE se)
        {
            // Forwards RPT040104_SE; any error surfaces from the logic layer or from
            // ServiceInvoker.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT040104SData(SUserInfo, se));
        }
        /// <summary>
        /// 前处理明细产量日报
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT040105SData(RPT040105_SE se)
        {
            // Passes RPT040105_SE straight through to the logic method of the same name.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT040105SData(SUserInfo, se));
        }
        /// <summary>
        /// 前处理无生产日志原料统计日报表
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT040106SData(RPT040106_SE se)
        {
            // Forwards RPT040106_SE after SUserInfo.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT040106SData(SUserInfo, se));
        }
        /// <summary>
        /// Has no summary but forwards RPT040107_SE in the same way as the other pre-processing
        /// reports.
        /// </summary>
        public ServiceResultEntity GetRPT040107SData(RPT040107_SE se)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT040107SData(SUserInfo, se));
        }
        #endregion
        #region 转抛光组报表
        /// <summary>
        /// 转抛光组坯体退仓库日报表
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT040108SData(RPT040108_SE se) {
            // The polishing-group transfer reports begin here, each pairing an RPT0401xx_SE type
            // with its logic method.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT040108SData(SUserInfo, se));
        }
        /// <summary>
        ///转窑内报表
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT040109SData(RPT040109_SE se)
        {
            // Forwards RPT040109_SE to GetRPT040109SData without changes.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT040109SData(SUserInfo, se));
        }
        /// <summary>
        /// 转精修报表
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT040110SData(RPT040110_SE se)
        {
            // Forwards RPT040110_SE to GetRPT040110SData without changes.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT040110SData(SUserInfo, se));
        }

        #endregion
        #region 干燥窑工序报表
        /// <summary>
        /// 干燥窑前处理坯体统计日报表
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT030101SData(RPT030101_SE se)
        {
            // The first of several drying-kiln pairs in which the S-suffixed and I-suffixed
            // methods accept the same search entity type.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT030101SData(SUserInfo, se));
        }
        /// <summary>
        /// Takes the same RPT030101_SE as GetRPT030101SData; the two differ only in which logic
        /// method runs, here GetRPT030101IData.
        /// </summary>
        public ServiceResultEntity GetRPT030101IData(RPT030101_SE se)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT030101IData(SUserInfo, se));
        }
        /// <summary>
        /// 干燥窑成型坯体日报表
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT030102SData(RPT030102_SE se) {
            // Forwards RPT030102_SE; the I-suffixed sibling below receives the same type.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT030102SData(SUserInfo, se));
        }
        /// <summary>
        /// The I-suffixed counterpart of GetRPT030102SData, using an identical parameter type.
        /// </summary>
        public ServiceResultEntity GetRPT030102IData(RPT030102_SE se)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT030102IData(SUserInfo, se));
        }
        /// <summary>
        /// 干燥窑转釉间坯体日报
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT030103SData(RPT030103_SE se) {
            // Forwards RPT030103_SE to the S-suffixed logic method.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT030103SData(SUserInfo, se));
        }
        /// <summary>
        /// Shares RPT030103_SE with GetRPT030103SData and calls GetRPT030103IData instead.
        /// </summary>
        public ServiceResultEntity GetRPT030103IData(RPT030103_SE se)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT030103IData(SUserInfo, se));
        }
        /// <summary>
        /// 干燥窑转抛光组坯体日报表
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT030104SData(RPT030104_SE se)
        {
            // The first of three endpoints that all accept RPT030104_SE.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT030104SData(SUserInfo, se));
        }
        /// <summary>
        /// Same input as GetRPT030104SData, routed to GetRPT030104IData.
        /// </summary>
        public ServiceResultEntity GetRPT030104IData(RPT030104_SE se)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT030104IData(SUserInfo, se));
        }
        /// <summary>
        /// The third RPT030104_SE endpoint, routed to GetRPT030104UData; the three differ only in
        /// the logic method called.
        /// </summary>
        public ServiceResultEntity GetRPT030104UData(RPT030104_SE se)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT030104UData(SUserInfo, se));
        }
        /// <summary>
        /// 坯体工序流转在库明细报表
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT030107SData(RPT030107_SE se)
        {
            // Forwards RPT030107_SE; the I-suffixed variant below takes the same type.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT030107SData(SUserInfo, se));
        }
        /// <summary>
        /// Sibling of GetRPT030107SData that calls GetRPT030107IData with the same entity.
        /// </summary>
        public ServiceResultEntity GetRPT030107IData(RPT030107_SE se)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT030107IData(SUserInfo, se));
        }
        /// <summary>
        /// 喷墨窑工序报表
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT030108SData(RPT030108_SE se)
        {
            // Unlike most reports in this region, 030108 has only the S-suffixed endpoint.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT030108SData(SUserInfo, se));
        }
        /// <summary>
        /// Forwards RPT030109_SE; GetRPT030109IData below accepts the same type.
        /// </summary>
        public ServiceResultEntity GetRPT030109SData(RPT030109_SE se)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT030109SData(SUserInfo, se));
        }
        /// <summary>
        /// Routes the same RPT030109_SE to the I-suffixed logic method.
        /// </summary>
        public ServiceResultEntity GetRPT030109IData(RPT030109_SE se)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT030109IData(SUserInfo, se));
        }
        /// <summary>
        /// 干燥窑封口工序执行日报表
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT030111SData(RPT030111_SE se)
        {
            // Forwards RPT030111_SE to the S-suffixed logic method.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT030111SData(SUserInfo, se));
        }
        /// <summary>
        /// Takes no parameters, so no value from the operation call reaches GetRPT030111IData; only
        /// SUserInfo is passed.
        /// </summary>
        public ServiceResultEntity GetRPT030111IData()
        {
            return ServiceInvoker.Invoke(this, ()=>ReportModuleLogic.GetRPT030111IData(SUserInfo));
        }
        #endregion
        #region 报表模板管理
        /// <summary>
        /// RptProcedureID is nullable and is passed through as is; how a null is treated is decided
        /// by GetRptSourceProcedureModule.
        /// </summary>
        public ServiceResultEntity GetRptSourceProcedureModule(int? RptProcedureID)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRptSourceProcedureModule(SUserInfo, RptProcedureID));
        }

        /// <summary>
        /// Passes only SUserInfo; the logic method receives no filter from the caller.
        /// </summary>
        public ServiceResultEntity GetRptProcedureModule()
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRptProcedureModule(SUserInfo));
        }

        /// <summary>
        /// pValue is a byte, so a client can send only 0 to 255; it is forwarded after SUserInfo.
        /// </summary>
        public ServiceResultEntity GetKilnData(byte pValue)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetKilnData(SUserInfo,pValue));
        }

        /// <summary>
        /// Like GetRptProcedureModule, this passes only SUserInfo.
        /// </summary>
        public ServiceResultEntity GetAllKilnCarInfo()
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetAllKilnCarInfo(SUserInfo));
        }

        /// <summary>
        /// The nullable RptProductionLineID is forwarded without a default being substituted for
        /// null.
        /// </summary>
        public ServiceResultEntity GetRptProductionLineProcedures(int? RptProductionLineID)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRptProductionLineProcedures(SUserInfo, RptProductionLineID));
        }
        /// <summary>
        /// Here SUserInfo goes last, after Pvalue and dictionaryType; the order must match the
        /// logic method's signature, because the argument types differ.
        /// </summary>
        public ServiceResultEntity GetRptDictionaryData(byte Pvalue,string dictionaryType) {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRptDictionaryData(Pvalue,dictionaryType,SUserInfo));
        }
        #endregion

        #region  报表公共接口
        /// <summary>
        /// The operation named GetRPT010104SData is served by ReportModuleLogic.GetGroutingCount
        /// with a GroutingLineEntity, so search for that logic name when tracing this report.
        /// </summary>
        public ServiceResultEntity GetRPT010104SData(GroutingLineEntity groutingLineEntity)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetGroutingCount(groutingLineEntity,SUserInfo));
        }
        #endregion

        /// <summary>
        /// Takes RPT030105_SE; GetRPT030105IData below accepts the same type.
        /// </summary>
        public ServiceResultEntity GetRPT030105Data(RPT030105_SE se)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT030105Data(SUserInfo, se));
        }
        /// <summary>
        /// The I-suffixed counterpart of GetRPT030105Data, using identical input.
        /// </summary>
        public ServiceResultEntity GetRPT030105IData(RPT030105_SE se) {
            return ServiceInvoker.Invoke(this, ()=> ReportModuleLogic.GetRPT030105IData(SUserInfo, se));
        }

        /// <summary>
        /// The first of four endpoints that take RPT030106_SE; they differ only in the logic method
        /// called.
        /// </summary>
        public ServiceResultEntity GetRPT030106Data(RPT030106_SE se)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT030106Data(SUserInfo, se));
        }
        /// <summary>
        /// Routes RPT030106_SE to GetRPT030106IData.
        /// </summary>
        public ServiceResultEntity GetRPT030106IData(RPT030106_SE se) {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT030106IData(SUserInfo, se));
        }
        /// <summary>
        /// Routes RPT030106_SE to GetRPT030106DData.
        /// </summary>
        public ServiceResultEntity GetRPT030106DData(RPT030106_SE se) {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT030106DData(SUserInfo, se));
        }
        /// <summary>
        /// Routes RPT030106_SE to GetRPT030106ProData.
        /// </summary>
        public ServiceResultEntity GetRPT030106ProData(RPT030106_SE se) {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT030106ProData(SUserInfo, se));
        }

        /// <summary>
        /// Both codes are strings and are forwarded as kilnCode, then kilnCarCode, then SUserInfo.
        /// Swapping the first two would still compile, so keep the order aligned with the logic
        /// method.
        /// </summary>
        public ServiceResultEntity GetKilnCarStatusByCode(string kilnCode, string kilnCarCode)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetKilnCarStatusByCode(kilnCode,kilnCarCode, SUserInfo));
        }

        /// <summary>
        /// Only kilnCarCode is needed here, and it is forwarded before SUserInfo.
        /// </summary>
        public ServiceResultEntity GetKilnCarStatusDetailByCode(string kilnCarCode)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetKilnCarStatusDetailByCode(kilnCarCode, SUserInfo));
        }

        /// <summary>
        /// Delegates to GetRPT080101SData with SUserInfo first.
        /// </summary>
        public ServiceResultEntity GetRPT080101SData(RPT010201_SE se)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT080101SData(SUserInfo, se));
        }
        /// <summary>
        /// 压机生产汇总表
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetRPT080102SData(RPT080102_SE se) {
            // Forwards RPT080102_SE to the logic method of the same name.
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT080102SData(SUserInfo, se));
        }
        /// <summary>
        /// Forwards RPT080103_SE to GetRPT080103SData.
        /// </summary>
        public ServiceResultEntity GetRPT080103SData(RPT080103_SE se)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT080103SData(SUserInfo, se));
        }

        /// <summary>
        /// Delegates to GetRPT080104SData with SUserInfo first.
        /// </summary>
        public ServiceResultEntity GetRPT080104SData(RPT080103_SE se)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT080104SData(SUserInfo, se));
        }

        /// <summary>
        /// Like GetSearchGoodsFollowingDetailModule, this returns a raw type, here a DataTable, and
        /// passes the entity before SUserInfo.
        /// </summary>
        public DataTable GetProductionData(SearchProductionDataEntity searchEntity)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetProductionData(searchEntity,SUserInfo));
        }

        /// <summary>
        /// Passes a CelsiusRecordEntity instead of an RPT-numbered search entity.
        /// </summary>
        public ServiceResultEntity GetRPT080106IData(CelsiusRecordEntity se) {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT080106IData(SUserInfo, se));
        }

        /// <summary>
        /// The first of three endpoints that take SemiCheckEntity, each routed to a different logic
        /// method.
        /// </summary>
        public ServiceResultEntity GetRPT030110Data(SemiCheckEntity se)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT030110Data(SUserInfo, se));
        }

        /// <summary>
        /// Takes the same SemiCheckEntity input and calls GetRPT080107IData.
        /// </summary>
        public ServiceResultEntity GetRPT080107IData(SemiCheckEntity se)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT080107IData(SUserInfo, se));
        }

        /// <summary>
        /// Takes the same SemiCheckEntity input and calls GetRPT080108IData.
        /// </summary>
        public ServiceResultEntity GetRPT080108IData(SemiCheckEntity se)
        {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT080108IData(SUserInfo, se));
        }

        /// <summary>
        /// SearchFinishedProductEntity is also the type that DoRequest parses from JSON for the
        /// F_RPT_030117 namespace.
        /// </summary>
        public ServiceResultEntity GetRPT0030112SData(SearchFinishedProductEntity se) {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT0030112SData(SUserInfo, se));
        }

        /// <summary>
        /// Takes the same entity as GetRPT0030112SData but calls the detail logic method.
        /// </summary>
        public ServiceResultEntity GetRPT0030112DetailSData(SearchFinishedProductEntity se) {
            return ServiceInvoker.Invoke(this, () => ReportModuleLogic.GetRPT0030112DetailSData(SUserInfo, se));
        }
    

        /// <summary>
        /// 报表服务类型接口
        /// </summary>
        /// <param name="cre"></param>
        /// <returns></returns>
        public ServiceResultEntity DoRequest(ClientRequestEntity cre)
        {
            // The whole dispatch sits inside a single try block, so an exception from any branch,
            // including JSON parsing, reaches the catch below.
            try
            {
                // Dispatch has two levels: cre.NameSpace picks a report group, then cre.Name picks
                // the logic method. String cases compare ordinally and case-sensitively, so "r01"
                // matches nothing and falls to the final default. A null NameSpace also reaches
                // that default and returns null, but a null cre throws at this line.
                switch (cre.NameSpace)
                { 
                    #region 前处理
                    // For example, NameSpace "R02" with Name "R020105" reaches GetRPT020105Data;
                    // any other name in this group returns null rather than raising an error.
                    case "R02":
                        switch (cre.Name)
                        {
                            case "R020105":
                                // In the R-group branches, the whole ClientRequestEntity goes to
                                // the logic method with SUserInfo second, and reading cre.Request
                                // is left to that method.
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT020105Data(cre,SUserInfo));
                            default: return null;
                        }
                    #endregion
                    #region 压机
                    // The R01 group maps four Name values to four logic methods.
                    case "R01":
                        switch (cre.Name)
                        { 
                            case "R010404":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT010404Data(cre, SUserInfo));
                            case "R010405":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT010405Data(cre, SUserInfo));
                            // R01040501Get and R01040501Set differ only in their suffix, which
                            // alone decides whether GetRPT01040501Data or SetRPT01040501Data runs.
                            // A Name matching neither returns null, and neither method runs.
                            case "R01040501Get":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT01040501Data(cre, SUserInfo));
                            case "R01040501Set":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.SetRPT01040501Data(cre, SUserInfo));
                            default: return null;
                        }
                    #endregion
                    #region 施釉
                    // R03 handles the names listed below; R030117 is not among them, and its calls
                    // go through the F_RPT_030117 namespace instead.
                    case "R03":
                        switch (cre.Name)
                        {
                            // Case strings here do not equal the logic method names (for example,
                            // R030112Num reaches GetRPT0030112NData), so trace a client call by
                            // the case string.
                            case "R030112Sum":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT0030112SumData(cre, SUserInfo));
                            case "R030112Num":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT0030112NData(cre, SUserInfo));
                            case "R030112GoodsNum":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT0030112GNData(cre, SUserInfo));
                            case "R030113":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT030113Data(cre, SUserInfo));
                            case "R030114":
                                    return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT030114Data(cre, SUserInfo));
                            case "R030115":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT030115Data(cre, SUserInfo));
                            // R030115, R030115D and R030115S are separate exact matches; the bare
                            // code does not act as a prefix for the other two.
                            case "R030115D":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT030115DData(cre, SUserInfo));
                            case "R030115S":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT030115SData(cre, SUserInfo));
                            case "R030116Goods":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT030116GoodsData(cre, SUserInfo));
                            case "R030116User":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT030116UserData(cre, SUserInfo));
                            case "R030116D":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT030116DData(cre, SUserInfo));
                            case "R030118Data":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT030118Data(cre, SUserInfo));
                            case "R030119Data":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT030119Data(cre, SUserInfo));
                            default:
                                return null;
                        }
                    // Here NameSpace holds a report code rather than an R-group, and Name chooses
                    // between total and detail search.
                    case "F_RPT_030117":
                        switch (cre.Name)
                        {
                            case "GetSearchTotalData":
                                // Concatenating with "" turns whatever Request holds into a
                                // string, and null becomes the empty string. Parsing happens
                                // outside the Invoke lambda, so a parse failure is thrown before
                                // ServiceInvoker is called and goes straight to the catch.
                                var totalSearch = JsonHelper.FromJson<SearchFinishedProductEntity>(cre.Request + "");
                                // In this branch the parsed entity, not cre, is what reaches the
                                // logic method.
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, ()
                                    => ReportModuleLogic.GetF_RPT_030117SearchTotalData(totalSearch, SUserInfo));
                            case "GetSearchDetailData":
                                // Detail search parses the same SearchFinishedProductEntity shape
                                // as total search; only the target logic method differs.
                                var detailSearch = JsonHelper.FromJson<SearchFinishedProductEntity>(cre.Request + "");
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, ()
                                    => ReportModuleLogic.GetF_RPT_030117SearchDetailSData(detailSearch, SUserInfo));
                            default:
                                return null;
                        }
                    #endregion
                    #region 坯体表
                    // The R04 group maps its Name values one to one onto logic methods, passing
                    // cre through.
                    case "R04":
                        switch (cre.Name)
                        {
                            case "R040111":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT040111Data(cre, SUserInfo));
                            case "R040112":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT040112Data(cre, SUserInfo));
                            // R04011201Load and R04011201Save form a pair like the R01 Get/Set
                            // cases, selecting GetRPT04011201Data or SetRPT04011201Data.
                            case "R04011201Load":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT04011201Data(cre, SUserInfo));
                            case "R04011201Save":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.SetRPT04011201Data(cre, SUserInfo));
                            case "R040113":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT040113Data(cre, SUserInfo));
                            case  "R040113D":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT040113DData(cre, SUserInfo));
                            // The _1 and _2 suffixes map directly onto GetRPT040114_1Data and
                            // GetRPT040114_2Data.
                            case "R040114_1":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT040114_1Data(cre, SUserInfo));
                            case "R040114_2":
                                return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => ReportModuleLogic.GetRPT040114_2Data(cre, SUserInfo));
                            default:
                                return null;
                        }
                    #endregion
                    #region 半成品报表
                    // R08 has only a default case, so any Name in this namespace returns null.
                    case "R08":
                        switch (cre.Name){
                            default:
                                return null;
                        }
                    #endregion
                    // An unmatched namespace returns null too, so across DoRequest a null
                    // ServiceResultEntity is how an unrecognised pair reaches the client.
                    default: return null;
                }
            }
            catch (Exception ex)
            {
                // The same exception object is rethrown to the WCF pipeline; nothing is logged or
                // translated in this method.
                throw ex;
            }
        }
    }
}
