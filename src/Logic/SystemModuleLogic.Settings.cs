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
        /// <summary>
        /// 账套内 table 的全部列，按主键排序；valueFlag 为 null 时不论有效性
        /// </summary>
        private static DataSet RowsOfAccount(string table, SUserInfo sUserInfo, int? valueFlag)
        {
            return DbHelper.GetDataSet("select * from " + table + " where AccountID = ? and (? is null or ValueFlag = ?) order by 1",
                sUserInfo.AccountID, valueFlag, valueFlag);
        }

        /// <summary>
        /// 账套（账号类型）：pValue 为 true 取有效的，false 取停用的
        /// </summary>
        public static DataSet GetAccountInfo(bool pValue)
        {
            return DbHelper.GetDataSet("select AccountID, AccountCode, AccountName, ValueFlag from TP_MST_Account where ValueFlag = ? order by AccountID", pValue ? 1 : 0);
        }

        /// <summary>
        /// 全部账套
        /// </summary>
        public static DataSet GetAllAccountInfo()
        {
            return DbHelper.GetDataSet("select AccountID, AccountCode, AccountName, ValueFlag from TP_MST_Account order by AccountID");
        }

        /// <summary>
        /// 账套内全部数据字典
        /// </summary>
        public static DataSet GetAllDataDictionaryInfo(SUserInfo sUserInfo)
        {
            return RowsOfAccount("TP_MST_DataDictionary", sUserInfo, null);
        }

        /// <summary>
        /// 账套内全部公司标识（含停用的）
        /// </summary>
        public static DataSet GetAllLogoInfo(SUserInfo sUserInfo)
        {
            return RowsOfAccount("TP_MST_Logo", sUserInfo, null);
        }

        /// <summary>
        /// 数据字典树的节点：已有的字典类型及其条数
        /// </summary>
        public static DataSet GetDataDictionaryTreeData()
        {
            return DbHelper.GetDataSet("select DictionaryType, count(*) DictionaryCount from TP_MST_DataDictionary group by DictionaryType order by DictionaryType");
        }

        /// <summary>
        /// 某字典类型中有效性为 Pvalue 的字典数据，按显示顺序
        /// </summary>
        public static DataSet GetDictionaryData(byte Pvalue, string dictionaryType, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select DictionaryID, DictionaryType, DictionaryValue, DisplayNo, ValueFlag, Remarks from TP_MST_DataDictionary " +
                "where AccountID = ? and DictionaryType = ? and ValueFlag = ? order by DisplayNo, DictionaryID", sUserInfo.AccountID, dictionaryType, Pvalue);
        }

        /// <summary>
        /// 账套内有效的公司标识
        /// </summary>
        public static DataSet GetLogoInfo(SUserInfo sUserInfo)
        {
            return RowsOfAccount("TP_MST_Logo", sUserInfo, 1);
        }

        /// <summary>
        /// 报表信息：表0 报表定义，表1 其来源工序
        /// </summary>
        public static DataSet GetRptProcedureIdByProcedureInfo(int rptProcedureId)
        {
            return DbHelper.GetDataSet("select RptProcedureID, RptProcedureCode, RptProcedureName, ValueFlag from TP_MST_RptProcedure where RptProcedureID = ?;" +
                "select s.RptProcedureID, p.ProcedureID, p.ProcedureCode, p.ProcedureName from TP_MST_RptSourceProcedure s " +
                "join TP_MST_Procedure p on p.ProcedureID = s.ProcedureID where s.RptProcedureID = ? order by p.ProcedureID", rptProcedureId, rptProcedureId);
        }

        /// <summary>
        /// 账套内的报表定义：编码、名称包含条件中的，有效性等于条件中的（空的不作条件）
        /// </summary>
        public static DataSet GetRptProcedureModule(RptProcedureEntity rptProcedureEntity, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select RptProcedureID, RptProcedureCode, RptProcedureName, ValueFlag from TP_MST_RptProcedure where AccountID = ? " +
                "and RptProcedureCode like concat('%', ifnull(?, ''), '%') and RptProcedureName like concat('%', ifnull(?, ''), '%') " +
                "and (? is null or ValueFlag = ?) order by RptProcedureID", sUserInfo.AccountID, rptProcedureEntity.RptProcedureCode,
                rptProcedureEntity.RptProcedureName, rptProcedureEntity.ValueFlag, rptProcedureEntity.ValueFlag);
        }

        /// <summary>
        /// 账套内全部系统参数
        /// </summary>
        public static DataSet GetSystemData(SUserInfo sUserInfo)
        {
            return GetSystemSettingDataByCode(null, sUserInfo);
        }

        /// <summary>
        /// 账套内编码为 settingcode 的系统参数（settingcode 为 null 时全部）
        /// </summary>
        public static DataSet GetSystemSettingDataByCode(string settingcode, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select SettingCode, SettingType, SettingName, SettingValue from TP_MST_SystemSetting " +
                "where AccountID = ? and (? is null or SettingCode = ?) order by SettingType, SettingCode", sUserInfo.AccountID, settingcode, settingcode);
        }
    }
}
