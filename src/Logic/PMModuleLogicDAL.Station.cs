using System;
using System.Collections.Generic;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;

namespace Brisalin.IBOSS.PRD.Service.PMModuleLogic
{
    /// <summary>
    /// 工位过账（生产数据与在产品）与窑车进车检查
    /// </summary>
    public static partial class PMModuleLogicDAL
    {
        /// <summary>
        /// 过账被拒：回滚整批，消息给调用方
        /// </summary>
        private class StationRefused : Exception
        {
            public StationRefused(string message) : base(message) { }
        }

        /// <summary>
        /// 条码在工序上过账（须在事务中）：检查（含操作人）通过后记一行生产数据（ProductionType = type），
        /// 移动在产品（注浆明细记为已交坯）：窑车取给出的或原来的，卸窑车工序放下窑车，成品工序转入成品。返回检查行，加 ProductionDataID
        /// </summary>
        private static DataRow StationBook(int procedureID, string barcode, SUserInfo user, int type, int? goodsLevelID, int? kilnCarID, int? logoID, string remarks)
        {
            DataRow r = PMModuleLogic.StationCheck(procedureID, barcode, user, type, true);
            r.Table.Columns.Add("ProductionDataID", typeof(int));
            int model = r["ModelType"] == DBNull.Value ? 0 : Convert.ToInt32(r["ModelType"]);
            int? car = kilnCarID ?? r["KilnCarID"] as int?;
            if (r["out_errMsg"] + "" == "" && model == 1 && car == null)
                r["out_errMsg"] = "装窑车工序需要窑车";
            if (r["out_errMsg"] + "" != "")
                return r;
            int id = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_PM_ProductionData (AccountID, BarCode, GoodsID, ProcedureID, UserID, GroutingDailyDetailID, " +
                "GoodsLevelID, KilnID, KilnCarID, LogoID, ProductionType, Remarks) values (?, ?, ?, ?, ?, ?, ?, (select KilnID from TP_MST_KilnCar where KilnCarID = ?), ?, ?, ?, ?); " +
                "select last_insert_id()", user.AccountID, barcode, r["GoodsID"], procedureID, user.UserID, r["GroutingDailyDetailID"], goodsLevelID, car, car, logoID,
                Math.Max(type, 0), remarks));
            r["ProductionDataID"] = id;
            List<object> values = new List<object> { user.AccountID, barcode, r["GoodsID"], r["GroutingDailyDetailID"], procedureID, id, goodsLevelID,
                model == 2 ? null : car, logoID, type == PMModuleLogic.StationRecycling, r["GroutingDailyDetailID"] };
            string sql = "insert into TP_PM_InProduction (AccountID, BarCode, GoodsID, GroutingDailyDetailID, ProcedureID, ProductionDataID, GoodsLevelID, KilnCarID, LogoID) " +
                "values (?, ?, ?, ?, ?, ?, ?, ?, ?) on duplicate key update ProcedureID = values(ProcedureID), ProductionDataID = values(ProductionDataID), " +
                "GoodsLevelID = coalesce(values(GoodsLevelID), GoodsLevelID), KilnCarID = values(KilnCarID), LogoID = coalesce(values(LogoID), LogoID), " +
                "RecyclingFlag = if(?, 0, RecyclingFlag); update TP_PM_GroutingDailyDetail set DeliverFlag = '1' where GroutingDailyDetailID = ?";
            if (model == 3)
            {
                sql += "; insert into TP_PM_FinishedProduct (AccountID, BarCode, GoodsID, GoodsLevelID, ProductionDataID, LogoID) select AccountID, BarCode, GoodsID, " +
                    "GoodsLevelID, ProductionDataID, LogoID from TP_PM_InProduction where AccountID = ? and BarCode = ?; " +
                    "delete from TP_PM_InProduction where AccountID = ? and BarCode = ?";
                values.AddRange(new object[] { user.AccountID, barcode, user.AccountID, barcode });
            }
            DbHelper.ExecuteNonQuery(sql, values.ToArray());
            return r;
        }

        /// <summary>
        /// 表中一列的整数值，无此列或空为 null
        /// </summary>
        private static int? StationInt(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) && row[column] + "" != "" ? Convert.ToInt32(row[column]) : (int?)null;
        }

        /// <summary>
        /// 进车检查：窑车上满足条件的在产品数，窑车不存在为 -1
        /// </summary>
        private static int StationCarCount(string kilncarcode, SUserInfo user, string where, int procedureid)
        {
            return Convert.ToInt32(DbHelper.ExecuteScalar("select (select count(*) from TP_PM_InProduction i where i.KilnCarID = c.KilnCarID and " + where + ") " +
                "from TP_MST_KilnCar c where c.AccountID = ? and c.KilnCarCode = ? and c.ValueFlag = 1", procedureid, user.AccountID, kilncarcode) ?? -1);
        }

        /// <summary>
        /// 保存一条生产数据（过账）；返回空串，被拒时为原因
        /// </summary>
        public static string SaveProductionData(ProductionDataEntity productionData, SUserInfo sUserInfo)
        {
            ProductionDataEntity p = productionData;
            return DbHelper.InTransaction(() => StationBook(p.ProcedureID, p.BarCode, sUserInfo, p.ProductionType, p.GoodsLevelID, p.KilnCarID, p.LogoID, p.Remarks))["out_errMsg"] + "";
        }

        /// <summary>
        /// 添加工件：表中每个条码（可带 LogoID、Remarks、KilnCarID、GoodsLevelID、ProductionType 列）各自过账；
        /// 返回每条码一行，out_errMsg 为空即成功。procedureInfo 给出工序实体
        /// </summary>
        public static DataTable AddWorkPiece(int procedureID, DataTable barcodeTable, SUserInfo sUserInfo, ref ProcedureEntity procedureInfo)
        {
            procedureInfo = PMModuleLogic.GetProcedureDataEntityByID(procedureID, sUserInfo);
            DataTable result = new DataTable("Table");
            foreach (DataRow row in barcodeTable.Rows)
            {
                DataRow r = DbHelper.InTransaction(() => StationBook(procedureID, row["BarCode"] + "", sUserInfo, StationInt(row, "ProductionType") ?? 0,
                    StationInt(row, "GoodsLevelID"), StationInt(row, "KilnCarID"), StationInt(row, "LogoID"),
                    row.Table.Columns.Contains("Remarks") ? row["Remarks"] as string : null));
                if (result.Columns.Count == 0)
                    result = r.Table.Clone();
                result.ImportRow(r);
            }
            return result;
        }

        /// <summary>
        /// 添加在途品：一批条码一起在工序上过账，有一件被拒则全不过；返回空串或被拒的原因
        /// </summary>
        public static string AddCheckBarcode(int procedureID, ProductionDataEntity[] productionDataEntitys, SUserInfo sUserInfo)
        {
            try
            {
                return DbHelper.InTransaction(() =>
                {
                    foreach (ProductionDataEntity p in productionDataEntitys)
                    {
                        string err = StationBook(procedureID, p.BarCode, sUserInfo, p.ProductionType, p.GoodsLevelID, p.KilnCarID, p.LogoID, p.Remarks)["out_errMsg"] + "";
                        if (err != "")
                            throw new StationRefused(err);
                    }
                    return "";
                });
            }
            catch (StationRefused ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// 进车：窑车上已在该工序装的产品数；窑车不存在为 -1
        /// </summary>
        public static int CheckKilnCarByIntoCar(string kilncarcode, int procedureid, SUserInfo sUserInfo)
        {
            return StationCarCount(kilncarcode, sUserInfo, "i.ProcedureID = ?", procedureid);
        }

        /// <summary>
        /// 进车：窑车上不能过该工序的产品数（0 即整车可进）；窑车不存在为 -1
        /// </summary>
        public static int CheckKilnCarByIntoCar2(string kilncarcode, int procedureid, SUserInfo sUserInfo)
        {
            return StationCarCount(kilncarcode, sUserInfo,
                "not exists (select 1 from TP_MST_GoodsProcedure gp where gp.ProcedureID = ? and gp.GoodsID = i.GoodsID)", procedureid);
        }

        /// <summary>
        /// 坯下产品：已注浆的新件（未报废、未投产）记入在产品，尚无工序；返回加入的件数
        /// </summary>
        public static int AddPublicBodyProduct(string barcode, SUserInfo sUserInfo)
        {
            return DbHelper.ExecuteNonQuery("insert into TP_PM_InProduction (AccountID, BarCode, GoodsID, GroutingDailyDetailID) " +
                "select gd.AccountID, d.BarCode, d.GoodsID, d.GroutingDailyDetailID from TP_PM_GroutingDailyDetail d " +
                "join TP_PM_GroutingDaily gd on gd.GroutingDailyID = d.GroutingDailyID where gd.AccountID = ? and d.BarCode = ? and d.ScrapFlag = '0' " +
                "and d.GoodsID is not null and not exists (select 1 from TP_PM_InProduction i where i.AccountID = gd.AccountID and i.BarCode = d.BarCode) " +
                "and not exists (select 1 from TP_PM_ProductionData x where x.AccountID = gd.AccountID and x.BarCode = d.BarCode) limit 1",
                sUserInfo.AccountID, barcode);
        }
    }
}
