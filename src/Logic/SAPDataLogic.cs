/*
 * Builds the records an SAP side reads: daily work data per material and finished-product counts,
 * each transfer tied to a log row, plus queries that read those logs back. Every write goes
 * through Transfer, which in one transaction inserts a TP_SAP_DataLog row for the user's account,
 * has a callback write detail rows under that LogID, and removes the log again when the callback
 * wrote no rows. WorkSelect is shared SQL: GetWorkData60 runs it over all accounts as a preview,
 * and SetWorkData10_50 nests it as the insert source, limited to one account. Reads go through
 * Query, whose Status reflects only whether the first result table has rows.
 */
using System;
using System.Data;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.SAPLandetraDataService
{
    /// <summary>
    /// SAP 数据交换逻辑：生成 ERP 读取的工作数据、成品数据 (TP_SAP_*)，每次传送记一条日志
    /// </summary>
    public static class SAPDataLogic
    {
        // 数据代码所对应工序当日的有效生产数据，按 SAP 物料汇总（参数：代码, 起, 止, 账套, 账套；账套为 null 时不分账套）
        private const string WorkSelect = "select g.MaterialCode, m.MaterialName, count(*) as Quantity from TP_PM_ProductionData p " +
            "join TP_SAP_DataProcedure d on d.AccountID = p.AccountID and d.ProcedureID = p.ProcedureID " +
            "join TP_MST_Goods g on g.GoodsID = p.GoodsID join TP_MST_SAPMaterial m on m.AccountID = p.AccountID and m.MaterialCode = g.MaterialCode " +
            "where d.DataCode = ? and p.ValueFlag = 1 and p.CreateTime >= ? and p.CreateTime < ? and (? is null or p.AccountID = ?) " +
            "group by g.MaterialCode, m.MaterialName order by g.MaterialCode";

        private static ServiceResultEntity Query(string sql, params object[] values)
        {
            // Data carries the whole DataSet; Status checks only the first table, so an empty
            // table gives NoResult.
            DataSet data = DbHelper.GetDataSet(sql, values);
            return new ServiceResultEntity
            {
                Data = data,
                Status = data.Tables[0].Rows.Count > 0 ? Constant.ServiceResultStatus.Success : Constant.ServiceResultStatus.NoResult
            };
        }

        private static object Prop(ClientRequestEntity cre, string key)
        {
            object value;
            // A missing key yields null, which the "? is null or ..." clauses in the queries below
            // treat as no filter.
            return cre.Properties.TryGetValue(key, out value) ? value : null;
        }

        // 记一条传送日志，fill(LogID, 账套) 写入明细并返回行数；没有明细时不留日志
        private static ServiceResultEntity Transfer(string dataCode, DateTime date, int userId, Func<int, int, int> fill)
        {
            return DbHelper.InTransaction(() =>
            {
                // The log and every detail filter use the account of the requesting user, not one
                // supplied by the caller.
                int account = Convert.ToInt32(DbHelper.ExecuteScalar("select AccountID from TP_MST_User where UserID = ?", userId));
                // The insert and last_insert_id() run as one command inside the transaction, so
                // the scalar is the LogID of this new row; date.Date drops the time part.
                int logId = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_SAP_DataLog (AccountID, DataCode, DataDate, UserID) " +
                    "values (?, ?, ?, ?); select last_insert_id()", account, dataCode, date.Date, userId));
                // The callback receives the new LogID for its detail rows and the user's account
                // for filtering, and its return value is the number of detail rows written.
                int rows = fill(logId, account);
                if (rows == 0)
                {
                    // Deleting the empty log keeps GetLastDateByCode and GetDataLog from showing a
                    // transfer that sent nothing.
                    DbHelper.ExecuteNonQuery("delete from TP_SAP_DataLog where LogID = ?", logId);
                    return new ServiceResultEntity { Status = Constant.ServiceResultStatus.NoResult, Message = "没有可传送的数据" };
                }
                // On success Result holds the LogID and OtherStatus the detail row count.
                return new ServiceResultEntity { Result = logId, OtherStatus = rows };
            });
        }

        // 一条日志的明细，带物料名称
        private static ServiceResultEntity LogRows(string table, string columns, int logid)
        {
            // The material master is left-joined through the log's account, so detail rows without
            // a matching material still appear, with a null name.
            return Query("select t.MaterialCode, m.MaterialName, " + columns + " from " + table + " t join TP_SAP_DataLog l on l.LogID = t.LogID " +
                "left join TP_MST_SAPMaterial m on m.AccountID = l.AccountID and m.MaterialCode = t.MaterialCode where t.LogID = ? order by t.MaterialCode", logid);
        }

        // 成品按 SAP 物料汇总：dateColumn 为当日的时间列，orderNo 为订单号列（或 null）
        private static ServiceResultEntity FinishedTransfer(string dataCode, DateTime date, int userId, string dateColumn, string orderNo)
        {
            // orderNo is spliced into both the select and the group by: "null" gives one row per
            // material, "o.OrderNo" one row per material and order pair. The date filter covers
            // the half-open range from midnight of the date to midnight of the next day, and the
            // inner join to TP_MST_SAPMaterial leaves out goods with no SAP material in that
            // account.
            return Transfer(dataCode, date, userId, (logId, account) => DbHelper.ExecuteNonQuery(
                "insert into TP_SAP_FinishedProduct (LogID, MaterialCode, OrderNo, Quantity) select ?, g.MaterialCode, " + orderNo + ", count(*) " +
                "from TP_PM_FinishedProduct f join TP_MST_Goods g on g.GoodsID = f.GoodsID " +
                "join TP_MST_SAPMaterial m on m.AccountID = f.AccountID and m.MaterialCode = g.MaterialCode left join TP_PM_Order o on o.OrderID = f.OrderID " +
                "where f.AccountID = ? and f." + dateColumn + " >= ? and f." + dateColumn + " < ? group by g.MaterialCode, " + orderNo,
                logId, account, date.Date, date.Date.AddDays(1)));
        }

        /// <summary>
        /// 数据代码最后传送的日期（Result；从未传送时 NoResult）
        /// </summary>
        public static ServiceResultEntity GetLastDateByCode(string dataCode)
        {
            // The maximum covers every account's logs for this code.
            object last = DbHelper.ExecuteScalar("select max(DataDate) from TP_SAP_DataLog where DataCode = ?", dataCode);
            return new ServiceResultEntity { Result = last, Status = last == null ? Constant.ServiceResultStatus.NoResult : Constant.ServiceResultStatus.Success };
        }

        /// <summary>
        /// 当日的工作数据 60（供编辑后 SetWorkData60 传送）
        /// </summary>
        public static ServiceResultEntity GetWorkData60(DateTime date)
        {
            // Passing null for both account placeholders makes "? is null" true, so all accounts
            // are counted together.
            return Query(WorkSelect, "60", date.Date, date.Date.AddDays(1), null, null);
        }

        /// <summary>
        /// 传送编辑后的工作数据 60（列 MaterialCode, Quantity）
        /// </summary>
        public static ServiceResultEntity SetWorkData60(DateTime date, DataTable data, int userId)
        {
            return Transfer("60", date, userId, (logId, account) =>
            {
                // Each row is inserted inside Transfer's transaction; the row count returned is
                // the table's, so an empty table removes the log.
                foreach (DataRow row in data.Rows)
                    DbHelper.ExecuteNonQuery("insert into TP_SAP_WorkData (LogID, MaterialCode, Quantity) values (?, ?, ?)",
                        logId, row["MaterialCode"], row["Quantity"]);
                return data.Rows.Count;
            });
        }

        /// <summary>
        /// 传送日志；Properties 中可选 DataCode, BeginDate, EndDate
        /// </summary>
        public static ServiceResultEntity GetDataLog(ClientRequestEntity cre)
        {
            // Each optional value is passed twice because placeholders are positional: once for
            // the null test and once for the comparison.
            object code = Prop(cre, "DataCode"), begin = Prop(cre, "BeginDate"), end = Prop(cre, "EndDate");
            return Query("select l.LogID, l.DataCode, l.DataDate, l.UserID, u.UserCode, u.UserName, l.CreateTime from TP_SAP_DataLog l " +
                "left join TP_MST_User u on u.UserID = l.UserID where (? is null or l.DataCode = ?) and (? is null or l.DataDate >= ?) " +
                "and (? is null or l.DataDate <= ?) order by l.LogID desc", code, code, begin, begin, end, end);
        }

        /// <summary>
        /// 一条日志传送的工作数据
        /// </summary>
        public static ServiceResultEntity GetWorkDataByDataLog(int logid)
        {
            return LogRows("TP_SAP_WorkData", "t.Quantity", logid);
        }

        /// <summary>
        /// 已传送工作数据按日期、数据代码的数量合计；Properties 中可选 BeginDate, EndDate
        /// </summary>
        public static ServiceResultEntity GetWorkDataSPSumByDate(ClientRequestEntity cre)
        {
            object begin = Prop(cre, "BeginDate"), end = Prop(cre, "EndDate");
            // The inner join leaves out logs that have no work data, such as the finished-product
            // transfers.
            return Query("select l.DataDate, l.DataCode, sum(w.Quantity) as Quantity from TP_SAP_WorkData w join TP_SAP_DataLog l on l.LogID = w.LogID " +
                "where (? is null or l.DataDate >= ?) and (? is null or l.DataDate <= ?) group by l.DataDate, l.DataCode order by l.DataDate, l.DataCode",
                begin, begin, end, end);
        }

        /// <summary>
        /// 一条日志传送的成品数据
        /// </summary>
        public static ServiceResultEntity GetFinishedProductByDataLog(int logid)
        {
            return LogRows("TP_SAP_FinishedProduct", "t.OrderNo, t.Quantity", logid);
        }

        /// <summary>
        /// 生成并传送当日的工作数据 10-50（数据代码所对应工序的生产数据，按用户的账套）
        /// </summary>
        public static ServiceResultEntity SetWorkData10_50(DateTime date, string datacode, int userId)
        {
            // The placeholders bind in order: logId for the outer select, then WorkSelect's code,
            // start, end and the user's account twice, so only that account's production is
            // written.
            return Transfer(datacode, date, userId, (logId, account) => DbHelper.ExecuteNonQuery(
                "insert into TP_SAP_WorkData (LogID, MaterialCode, Quantity) select ?, w.MaterialCode, w.Quantity from (" + WorkSelect + ") w",
                logId, datacode, date.Date, date.Date.AddDays(1), account, account));
        }

        /// <summary>
        /// 生成并传送成品数据 FP6001：当日入库的成品
        /// </summary>
        public static ServiceResultEntity SetFP6001(DateTime date, int userId)
        {
            // The "null" order column groups the products counted by CreateTime on that date by
            // material alone.
            return FinishedTransfer("FP6001", date, userId, "CreateTime", "null");
        }

        /// <summary>
        /// 生成并传送成品数据 FP6002：当日交接到订单的成品
        /// </summary>
        public static ServiceResultEntity SetFP6002(DateTime date, int userId)
        {
            // The products counted by HandoverTime are grouped per material and order number;
            // products without an order still count, with a null order number.
            return FinishedTransfer("FP6002", date, userId, "HandoverTime", "o.OrderNo");
        }
    }
}
