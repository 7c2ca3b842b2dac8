/*
 * Builds a monthly production report for one account as two result sets from one call: output and
 * defect counts per procedure and goods, then daily output per procedure, both over valid
 * production records.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.PMModuleLogic
{
    public static class PMModuleLogicNew
    {
        /// <summary>
        /// 生产月报：期间内各工序、商品的产量（有效生产数据的件数）与其中有不良的件数（表 0），各工序每天的产量（表 1）
        /// </summary>
        public static DataSet GetFPM0101SData(FPM0101_SE se, SUserInfo sUserInfo)
        {
            List<object> args = new List<object>();
            // The same filter text goes into both statements; DbHelper.Where fills args with the
            // values for its placeholders.
            string where = " where pd.ValueFlag = 1" + DbHelper.Where(args, "pd.AccountID = ?", sUserInfo.AccountID, "pd.ProcedureID = ?", se.ProcedureID,
                "date(pd.CreateTime) >= ?", se.BeginDate, "date(pd.CreateTime) <= ?", se.EndDate);
            // Counting distinct IDs undoes the row multiplication of the defect left join: a
            // record with three defects adds 1 to OutputNum and 1 to DefectNum. args is passed
            // twice because each statement has its own copy of the placeholders.
            return DbHelper.GetDataSet("select pd.ProcedureID, p.ProcedureCode, p.ProcedureName, pd.GoodsID, g.GoodsCode, g.GoodsName, " +
                "count(distinct pd.ProductionDataID) OutputNum, count(distinct df.ProductionDataID) DefectNum from TP_PM_ProductionData pd " +
                "join TP_MST_Procedure p on p.ProcedureID = pd.ProcedureID join TP_MST_Goods g on g.GoodsID = pd.GoodsID " +
                "left join TP_PM_ProductionDefect df on df.ProductionDataID = pd.ProductionDataID" + where +
                " group by pd.ProcedureID, pd.GoodsID order by p.DisplayNo, p.ProcedureCode, g.GoodsCode; " +
                "select pd.ProcedureID, date(pd.CreateTime) ProductionDate, count(*) OutputNum from TP_PM_ProductionData pd" + where +
                " group by pd.ProcedureID, date(pd.CreateTime) order by pd.ProcedureID, ProductionDate", args.Concat(args).ToArray());
        }
    }
}
