/*
 * Runs the small shared lookups that other modules use: a user and that user's production data for
 * one day, the valid report procedures of an account, and the source procedures behind report
 * procedures. Each method fills positional ? placeholders in order with its arguments. It returns
 * the DataSet from DbHelper.GetDataSet inside a ServiceResultEntity, and leaves other status
 * fields as the entity sets them.
 */
using System;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.PublicModuleService
{
    /// <summary>
    /// 公共模块
    /// </summary>
    public class PublicModuleLogic
    {
        private static ServiceResultEntity Query(string sql, params object[] values)
        {
            // Every method here goes through this helper, so a value must be given for each ? in
            // sql, in order.
            return new ServiceResultEntity { Data = DbHelper.GetDataSet(sql, values) };
        }

        /// <summary>
        /// 成品入库录入单初始化数据：工号对应的用户，和他当天录入的生产数据
        /// </summary>
        public static ServiceResultEntity GetFP00002Data(int accountID, string usercode, DateTime date)
        {
            // The two statements come back as two tables: Tables[0] is the user and Tables[1] is
            // the production rows. The time window runs from date at midnight up to, but not
            // including, midnight of the next day, so any time of day in date selects that whole
            // day.
            return Query("select UserID, UserCode, UserName from TP_MST_User where AccountID = ? and UserCode = ?;" +
                "select p.ProductionDataID, p.BarCode, g.GoodsCode, g.GoodsName, p.ProcedureID, p.CreateTime from TP_PM_ProductionData p " +
                "join TP_MST_User u on u.UserID = p.UserID left join TP_MST_Goods g on g.GoodsID = p.GoodsID " +
                "where p.AccountID = ? and u.UserCode = ? and p.CreateTime >= ? and p.CreateTime < ? order by p.ProductionDataID",
                accountID, usercode, accountID, usercode, date.Date, date.Date.AddDays(1));
        }

        /// <summary>
        /// 账套中有效的报表工序
        /// </summary>
        public static ServiceResultEntity GetRptProcedureModule(int accountID)
        {
            return Query("select RptProcedureID, RptProcedureCode, RptProcedureName from TP_MST_RptProcedure " +
                "where AccountID = ? and ValueFlag = 1 order by RptProcedureID", accountID);
        }

        /// <summary>
        /// 报表工序的来源工序；RptProcedureID 为 null 时取账套中所有报表工序的
        /// </summary>
        public static ServiceResultEntity GetRptSourceProcedureModule(int accountid, int? RptProcedureID)
        {
            // Passing RptProcedureID twice lets "? is null" switch the filter off. When it is
            // null, the rows for every report procedure of the account come back.
            return Query("select s.RptProcedureID, p.ProcedureID, p.ProcedureCode, p.ProcedureName from TP_MST_RptSourceProcedure s " +
                "join TP_MST_RptProcedure r on r.RptProcedureID = s.RptProcedureID join TP_MST_Procedure p on p.ProcedureID = s.ProcedureID " +
                "where r.AccountID = ? and (? is null or s.RptProcedureID = ?) order by s.RptProcedureID, p.ProcedureID",
                accountid, RptProcedureID, RptProcedureID);
        }
    }
}
