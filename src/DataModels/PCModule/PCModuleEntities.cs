/*
 * Groups the production control types: production lines with their procedure list, mould positions
 * on a forming line, line operators, mould position action records, mould fitting history, and the
 * request for a line's work orders at a production time. Most lookup fields are nullable so a
 * query can omit them. The identifying integers default to 0.
 */
using System;
using System.Collections.Generic;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.PCModule
{
    /// <summary>
    /// 生产线（主表；子表为其工序 ProcedureIDs，null 时不改）；查询时为 null 的条件不用
    /// </summary>
    public class ProductionLineEntity
    {
        public int ProductionLineID { get; set; }
        public string ProductionLineCode { get; set; }
        public string ProductionLineName { get; set; }
        public int? ValueFlag { get; set; }
        /// <summary>
        /// 0 投产 1 停产
        /// </summary>
        public int? ProductionFlag { get; set; }
        /// <summary>
        /// 1 准备生产
        /// </summary>
        public int? ReadyFlag { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// Procedure IDs of the line, kept in list order.
        /// </summary>
        public List<int> ProcedureIDs { get; set; }
    }

    /// <summary>
    /// 模位（生产工段详细）
    /// </summary>
    public class GroutingLineDetailEntity
    {
        public int GroutingLineDetailID { get; set; }
        /// <summary>
        /// Non-nullable, so every mould position names one forming line.
        /// </summary>
        public int GroutingLineID { get; set; }
        public string GroutingMouldCode { get; set; }
        public int? MouldID { get; set; }
        public string MouldCode { get; set; }
        public int? GoodsID { get; set; }
        public int? MouldOutputNo { get; set; }
        /// <summary>
        /// The standard and actual grouting counts sit side by side, and both are optional.
        /// </summary>
        public int? StandardGroutingCount { get; set; }
        public int? GroutingCount { get; set; }
        public DateTime? OPTimeStamp { get; set; }
        public string Remarks { get; set; }
    }

    /// <summary>
    /// 生产工段操作人
    /// </summary>
    public class GroutingLineUserEntity
    {
        /// <summary>
        /// The only field, so an operator is sent by ID alone.
        /// </summary>
        public int GroutingUserID { get; set; }
    }

    /// <summary>
    /// 模位动作记录（停产、告修、换模等）；查询时为 null 的条件不用
    /// </summary>
    public class GMouldRecordEntity
    {
        public int GMouldRecordID { get; set; }
        public int? GroutingLineID { get; set; }
        public int? GroutingLineDetailID { get; set; }
        /// <summary>
        /// The record kind as a plain optional integer.
        /// </summary>
        public int? GMouldRecordType { get; set; }
        /// <summary>
        /// Optional start and end times of the action.
        /// </summary>
        public DateTime? BeginTime { get; set; }
        public DateTime? EndTime { get; set; }
        public string Rreason { get; set; }
        public string Remarks { get; set; }
    }

    /// <summary>
    /// 配模历史
    /// </summary>
    public class GMouldHistoryEntity
    {
        public int GMouldHistoryID { get; set; }
        /// <summary>
        /// Optional end time of the history entry.
        /// </summary>
        public DateTime? EndTime { get; set; }
        public string Remarks { get; set; }
    }

    /// <summary>
    /// 取线在投产时间生效的工单与下一工单
    /// </summary>
    public class GetLineChangeEntity
    {
        public int GroutingLineID { get; set; }
        /// <summary>
        /// Non-nullable, so a request always names a time.
        /// </summary>
        public DateTime ProductionTime { get; set; }
    }
}
