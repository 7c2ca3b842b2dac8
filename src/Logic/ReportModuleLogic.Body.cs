using System;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.ReportModule;

namespace Brisalin.IBOSS.PRD.Service.ReportModuleLogic
{
    /// <summary>
    /// 前处理、坯体、干燥窑报表：统计报表工序的来源工序上的生产数据（或停在那里的在产品），
    /// 变体 S/Data 为汇总，I 为逐条码明细，U 按工号，D 按日，Pro 按工序
    /// </summary>
    public static partial class ReportModuleLogic
    {
        // 分组列（不含逗号的表达式各占一列）
        private const string BodyDay = "date(p.CreateTime) as RptDate";
        private const string BodyMonth = "extract(year_month from p.CreateTime) as RptMonth";
        private const string BodyGoods = "g.GoodsCode, g.GoodsName";
        private const string BodyProc = "pr.ProcedureCode, pr.ProcedureName";
        private const string BodyUser = "u.UserCode, u.UserName";
        private const string BodyKiln = "k.KilnCode, k.KilnName";
        // 明细：一行一条生产数据（在产品）
        private const string BodyItems = "p.BarCode, g.GoodsCode, g.GoodsName, pr.ProcedureCode, pr.ProcedureName, u.UserCode, u.UserName, k.KilnCode, p.CreateTime";
        // 在产品，停在最后完成的工序；时间、工号、窑取自其最后的生产数据
        private const string BodyWip = "(select w.AccountID, w.BarCode, w.GoodsID, w.ProcedureID, d.UserID, d.KilnID, ifnull(d.CreateTime, w.CreateTime) CreateTime, " +
            "0 ProductionType, 1 ValueFlag from TP_PM_InProduction w left join TP_PM_ProductionData d on d.ProductionDataID = w.ProductionDataID)";
        private const string BodySources = "(select ProcedureID from TP_MST_RptSourceProcedure where RptProcedureID = ?)";
        // 工序条件（两个参数都取 RptProcedureID）
        private const string BodyInSources = "(? is null or p.ProcedureID in " + BodySources + ")";

        /// <summary>
        /// 报表查询：source 中本账套有效行，按日期区间（含结束日）、产品编码前缀、filter 过滤，
        /// 按 cols 分组计数 ProductionNum；cols 为 BodyItems 时给明细
        /// </summary>
        private static ServiceResultEntity BodyQuery(SUserInfo user, RPTBodySearchEntity se, string cols,
            string source = "TP_PM_ProductionData", string filter = BodyInSources)
        {
            bool items = cols == BodyItems;
            string keys = string.Join(", ", Enumerable.Range(1, cols.Split(',').Length));
            string sql = "select " + cols + (items ? "" : ", count(*) as ProductionNum") + " from " + source + " p " +
                "join TP_MST_Goods g on g.GoodsID = p.GoodsID left join TP_MST_Procedure pr on pr.ProcedureID = p.ProcedureID " +
                "left join TP_MST_User u on u.UserID = p.UserID left join TP_MST_Kiln k on k.KilnID = p.KilnID " +
                "where p.AccountID = ? and p.ValueFlag = 1 and p.CreateTime >= ifnull(?, p.CreateTime) and p.CreateTime < ifnull(?, p.CreateTime + interval 1 day) " +
                "and g.GoodsCode like concat(ifnull(?, ''), '%') and " + filter +
                (items ? " order by p.CreateTime, p.BarCode" : " group by " + keys + " order by " + keys);
            return new ServiceResultEntity
            {
                Data = DbHelper.GetDataSet(sql, user.AccountID, se.BeginDate?.Date, se.EndDate?.Date.AddDays(1), se.GoodsCode,
                    se.RptProcedureID, se.RptProcedureID)
            };
        }

        /// <summary>
        /// DoRequest 的查询条件：Properties 的 BeginDate、EndDate、RptProcedureID、GoodsCode（缺或空为不限）
        /// </summary>
        private static RPTBodySearchEntity BodyFilter(ClientRequestEntity cre)
        {
            Func<string, object> get = key =>
            {
                object v;
                return cre.Properties.TryGetValue(key, out v) && v + "" != "" ? v : null;
            };
            return new RPTBodySearchEntity
            {
                BeginDate = get("BeginDate") == null ? (DateTime?)null : Convert.ToDateTime(get("BeginDate")),
                EndDate = get("EndDate") == null ? (DateTime?)null : Convert.ToDateTime(get("EndDate")),
                RptProcedureID = get("RptProcedureID") == null ? (int?)null : Convert.ToInt32(get("RptProcedureID")),
                GoodsCode = get("GoodsCode") as string
            };
        }

        #region 前处理 RPT0401

        /// <summary>
        /// 前处理工序执行明细表（日）：按日、工序、工号计数
        /// </summary>
        public static ServiceResultEntity GetRPT040101SData(SUserInfo sUserInfo, RPT040101_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + BodyProc + ", " + BodyUser);
        }

        /// <summary>
        /// 前处理原料完成情况明细表：按产品（原料）、工序计数
        /// </summary>
        public static ServiceResultEntity GetRPT040102SData(SUserInfo sUserInfo, RPT040102_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyGoods + ", " + BodyProc);
        }

        /// <summary>
        /// 前处理清洗工序月报：按月（yyyyMM）、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT040103SData(SUserInfo sUserInfo, RPT040103_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyMonth + ", " + BodyGoods);
        }

        /// <summary>
        /// 前处理磨料明细月报：按月、产品、工号计数
        /// </summary>
        public static ServiceResultEntity GetRPT040104SData(SUserInfo sUserInfo, RPT040104_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyMonth + ", " + BodyGoods + ", " + BodyUser);
        }

        /// <summary>
        /// 前处理明细产量日报：按日、产品、工号计数
        /// </summary>
        public static ServiceResultEntity GetRPT040105SData(SUserInfo sUserInfo, RPT040105_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + BodyGoods + ", " + BodyUser);
        }

        /// <summary>
        /// 前处理无生产日志原料统计日报：在产品中在报表工序的来源工序上没有生产数据的，按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT040106SData(SUserInfo sUserInfo, RPT040106_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + BodyGoods, BodyWip, "not exists (select 1 from TP_PM_ProductionData d " +
                "where d.AccountID = p.AccountID and d.BarCode = p.BarCode and d.ValueFlag = 1 and (? is null or d.ProcedureID in " + BodySources + "))");
        }

        /// <summary>
        /// 前处理日报（同 040105 一组）：按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT040107SData(SUserInfo sUserInfo, RPT040107_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + BodyGoods);
        }

        /// <summary>
        /// 转抛光组坯体退仓库日报表：按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT040108SData(SUserInfo sUserInfo, RPT040108_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + BodyGoods);
        }

        /// <summary>
        /// 转窑内报表：按日、窑、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT040109SData(SUserInfo sUserInfo, RPT040109_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + BodyKiln + ", " + BodyGoods);
        }

        /// <summary>
        /// 转精修报表：精修的生产数据（ProductionType = 4），按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT040110SData(SUserInfo sUserInfo, RPT040110_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + BodyGoods, filter: BodyInSources + " and p.ProductionType = 4");
        }

        #endregion

        #region 干燥窑 RPT0301

        /// <summary>
        /// 干燥窑前处理坯体统计日报表：按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT030101SData(SUserInfo sUserInfo, RPT030101_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + BodyGoods);
        }

        /// <summary>
        /// 干燥窑前处理坯体明细
        /// </summary>
        public static ServiceResultEntity GetRPT030101IData(SUserInfo sUserInfo, RPT030101_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyItems);
        }

        /// <summary>
        /// 干燥窑成型坯体日报表：按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT030102SData(SUserInfo sUserInfo, RPT030102_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + BodyGoods);
        }

        /// <summary>
        /// 干燥窑成型坯体明细
        /// </summary>
        public static ServiceResultEntity GetRPT030102IData(SUserInfo sUserInfo, RPT030102_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyItems);
        }

        /// <summary>
        /// 干燥窑转釉间坯体日报：按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT030103SData(SUserInfo sUserInfo, RPT030103_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + BodyGoods);
        }

        /// <summary>
        /// 干燥窑转釉间坯体明细
        /// </summary>
        public static ServiceResultEntity GetRPT030103IData(SUserInfo sUserInfo, RPT030103_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyItems);
        }

        /// <summary>
        /// 干燥窑转抛光组坯体日报表：按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT030104SData(SUserInfo sUserInfo, RPT030104_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + BodyGoods);
        }

        /// <summary>
        /// 干燥窑转抛光组坯体明细
        /// </summary>
        public static ServiceResultEntity GetRPT030104IData(SUserInfo sUserInfo, RPT030104_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyItems);
        }

        /// <summary>
        /// 干燥窑转抛光组坯体按日、工号计数
        /// </summary>
        public static ServiceResultEntity GetRPT030104UData(SUserInfo sUserInfo, RPT030104_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + BodyUser);
        }

        /// <summary>
        /// 坯体工序流转在库明细报表：停在来源工序上的在产品按工序、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT030107SData(SUserInfo sUserInfo, RPT030107_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyProc + ", " + BodyGoods, BodyWip);
        }

        /// <summary>
        /// 坯体在库明细：停在来源工序上的在产品逐条码
        /// </summary>
        public static ServiceResultEntity GetRPT030107IData(SUserInfo sUserInfo, RPT030107_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyItems, BodyWip);
        }

        /// <summary>
        /// 喷墨窑工序报表：按日、窑、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT030108SData(SUserInfo sUserInfo, RPT030108_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + BodyKiln + ", " + BodyGoods);
        }

        /// <summary>
        /// 干燥窑日报（同 0301 一组）：按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT030109SData(SUserInfo sUserInfo, RPT030109_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + BodyGoods);
        }

        /// <summary>
        /// 030109 的明细
        /// </summary>
        public static ServiceResultEntity GetRPT030109IData(SUserInfo sUserInfo, RPT030109_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyItems);
        }

        /// <summary>
        /// 干燥窑封口工序执行日报表：按日、工序、工号计数
        /// </summary>
        public static ServiceResultEntity GetRPT030111SData(SUserInfo sUserInfo, RPT030111_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + BodyProc + ", " + BodyUser);
        }

        /// <summary>
        /// 封口工序执行：当天本账套的生产数据明细（无查询条件）
        /// </summary>
        public static ServiceResultEntity GetRPT030111IData(SUserInfo sUserInfo)
        {
            return BodyQuery(sUserInfo, new RPTBodySearchEntity { BeginDate = DateTime.Today, EndDate = DateTime.Today }, BodyItems);
        }

        /// <summary>
        /// 干燥窑日报（同 0301 一组）：按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT030105Data(SUserInfo sUserInfo, RPT030105_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + BodyGoods);
        }

        /// <summary>
        /// 030105 的明细
        /// </summary>
        public static ServiceResultEntity GetRPT030105IData(SUserInfo sUserInfo, RPT030105_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyItems);
        }

        /// <summary>
        /// 030106 汇总：区间内按产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT030106Data(SUserInfo sUserInfo, RPT030106_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyGoods);
        }

        /// <summary>
        /// 030106 明细
        /// </summary>
        public static ServiceResultEntity GetRPT030106IData(SUserInfo sUserInfo, RPT030106_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyItems);
        }

        /// <summary>
        /// 030106 按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT030106DData(SUserInfo sUserInfo, RPT030106_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + BodyGoods);
        }

        /// <summary>
        /// 030106 按工序、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT030106ProData(SUserInfo sUserInfo, RPT030106_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyProc + ", " + BodyGoods);
        }

        #endregion

        #region 坯体表 R04（Properties 见 BodyFilter）

        /// <summary>
        /// 坯体日报：按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT040111Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return BodyQuery(sUserInfo, BodyFilter(cre), BodyDay + ", " + BodyGoods);
        }

        /// <summary>
        /// 坯体表：Tables[0] 按产品计数，Tables[1]（Input）为区间内 04011201 录入数按产品合计
        /// </summary>
        public static ServiceResultEntity GetRPT040112Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            RPTBodySearchEntity se = BodyFilter(cre);
            ServiceResultEntity result = BodyQuery(sUserInfo, se, BodyGoods);
            DataTable input = DbHelper.GetDataSet("select g.GoodsCode, g.GoodsName, sum(i.InputNum) as InputNum from TP_RPT_04011201 i " +
                "join TP_MST_Goods g on g.GoodsID = i.GoodsID where i.AccountID = ? and i.RptDate >= ifnull(?, i.RptDate) and i.RptDate <= ifnull(?, i.RptDate) " +
                "and g.GoodsCode like concat(ifnull(?, ''), '%') group by 1, 2 order by 1", sUserInfo.AccountID, se.BeginDate?.Date, se.EndDate?.Date, se.GoodsCode).Tables[0];
            input.DataSet.Tables.Remove(input);
            input.TableName = "Input";
            result.Data.Tables.Add(input);
            return result;
        }

        /// <summary>
        /// 04011201 读取：Properties["RptDate"] 那天的录入数
        /// </summary>
        public static ServiceResultEntity GetRPT04011201Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return new ServiceResultEntity
            {
                Data = DbHelper.GetDataSet("select i.RptDate, i.GoodsID, g.GoodsCode, g.GoodsName, i.InputNum, i.Remarks from TP_RPT_04011201 i " +
                    "join TP_MST_Goods g on g.GoodsID = i.GoodsID where i.AccountID = ? and i.RptDate = ? order by g.GoodsCode",
                    sUserInfo.AccountID, Convert.ToDateTime(cre.Properties["RptDate"]).Date)
            };
        }

        /// <summary>
        /// 04011201 保存：以 cre.Data.Tables[0]（GoodsID、InputNum、Remarks）替换 Properties["RptDate"] 那天的录入数；
        /// 非本账套的产品不存；Result 为存入的行数
        /// </summary>
        public static ServiceResultEntity SetRPT04011201Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            DateTime date = Convert.ToDateTime(cre.Properties["RptDate"]).Date;
            return new ServiceResultEntity
            {
                Result = DbHelper.InTransaction(() =>
                {
                    DbHelper.ExecuteNonQuery("delete from TP_RPT_04011201 where AccountID = ? and RptDate = ?", sUserInfo.AccountID, date);
                    return cre.Data.Tables[0].Rows.Cast<DataRow>().Sum(row => DbHelper.ExecuteNonQuery("insert into TP_RPT_04011201 " +
                        "(AccountID, RptDate, GoodsID, InputNum, Remarks, UpdateUserID) select AccountID, ?, GoodsID, ?, ?, ? from TP_MST_Goods " +
                        "where GoodsID = ? and AccountID = ?", date, row["InputNum"], row["Remarks"], sUserInfo.UserID, row["GoodsID"], sUserInfo.AccountID));
                })
            };
        }

        /// <summary>
        /// 坯体表：按工序、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT040113Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return BodyQuery(sUserInfo, BodyFilter(cre), BodyProc + ", " + BodyGoods);
        }

        /// <summary>
        /// 040113 的明细
        /// </summary>
        public static ServiceResultEntity GetRPT040113DData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return BodyQuery(sUserInfo, BodyFilter(cre), BodyItems);
        }

        /// <summary>
        /// 坯体表：按工号计数
        /// </summary>
        public static ServiceResultEntity GetRPT040114_1Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return BodyQuery(sUserInfo, BodyFilter(cre), BodyUser);
        }

        /// <summary>
        /// 坯体表：按日、工号计数
        /// </summary>
        public static ServiceResultEntity GetRPT040114_2Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return BodyQuery(sUserInfo, BodyFilter(cre), BodyDay + ", " + BodyUser);
        }

        #endregion
    }
}
