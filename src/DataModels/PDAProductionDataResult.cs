/*
 * Shapes the handheld terminal's kiln exit result as a tree. A container's PDAProductionData list
 * holds production rows, each row holds its defects, and each defect holds its responsible staff,
 * missed-inspection staff and images. The child lists on rows and defects start empty, so callers
 * can append without a null check. The container's own list starts null and must be created before
 * use. Most IDs are nullable because a looked-up row may lack them.
 */
using System;
using System.Collections.Generic;

namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 手持终端的出炉信息：容器只用 PDAProductionData，每行一条生产数据及其缺陷
    /// </summary>
    public class PDAProductionDataResult
    {
        public string BarCode { get; set; }
        public int? GoodsID { get; set; }
        public string GoodsCode { get; set; }
        public string GoodsName { get; set; }
        public int? DefectFlagID { get; set; }
        public int? ReworkProcedureID { get; set; }
        public string Remarks { get; set; }
        public int? UserID { get; set; }
        public int? GoodsLevelTypeID { get; set; }
        public string UserCode { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Plain ints, so both flags read 0 when unset.
        /// </summary>
        public int SpecialRepairflag { get; set; }
        public int IsReFire { get; set; }
        public string KilnCarCode { get; set; }
        public string KilnCode { get; set; }
        public int? LogoID { get; set; }
        public string LogoCode { get; set; }
        public string LogoName { get; set; }
        /// <summary>
        /// CreateTime is required and CheckTime is optional on the row, while each defect carries a
        /// non-nullable CheckTime of its own.
        /// </summary>
        public DateTime CreateTime { get; set; }
        public DateTime? CheckTime { get; set; }
        /// <summary>
        /// A row with no defects keeps this empty list rather than null.
        /// </summary>
        public List<PDADefectResult> PDADefects { get; set; } = new List<PDADefectResult>();
        /// <summary>
        /// Starts null. Only the container fills it, so row objects leave it unset.
        /// </summary>
        public List<PDAProductionDataResult> PDAProductionData { get; set; }
    }

    /// <summary>
    /// 出炉信息的一条缺陷，含责任人、漏检责任人与图片
    /// </summary>
    public class PDADefectResult
    {
        public string SpecialDefect { get; set; }
        /// <summary>
        /// Decimal, so a deduction can be fractional.
        /// </summary>
        public decimal DefectDeductionNum { get; set; }
        public int? ProductionDefectID { get; set; }
        public string BarCode { get; set; }
        public int? DefectID { get; set; }
        public string DefectName { get; set; }
        public string DefectCode { get; set; }
        public int? DefectPositionID { get; set; }
        public string DefectPositionName { get; set; }
        public string DefectPositionCode { get; set; }
        public int? DefectProcedureID { get; set; }
        public string DefectProcedureName { get; set; }
        public string DefectProcedureCode { get; set; }
        public int? DefectUserID { get; set; }
        public string DefectUserName { get; set; }
        public string DefectUserCode { get; set; }
        /// <summary>
        /// Job as an optional ID together with its display text.
        /// </summary>
        public int? Jobs { get; set; }
        public string JobsText { get; set; }
        /// <summary>
        /// Who missed the defect at inspection, as ID, code and name.
        /// </summary>
        public int? MissedUserID { get; set; }
        public string MissedUserCode { get; set; }
        public string MissedUserName { get; set; }
        public string DefectRemarks { get; set; }
        /// <summary>
        /// Two separate production data links, both optional.
        /// </summary>
        public int? ProductionDataID { get; set; }
        public int? DefectProductionDataID { get; set; }
        public int? DefectFineID { get; set; }
        /// <summary>
        /// The fine value is held as text rather than as a number.
        /// </summary>
        public string DefectFineValue { get; set; }
        public DateTime CheckTime { get; set; }
        /// <summary>
        /// All three lists start empty, so a defect with no responsible staff or images reads as
        /// empty lists rather than null.
        /// </summary>
        public List<PDADefectResponsibleResult> PDADefectResponsibles { get; set; } = new List<PDADefectResponsibleResult>();
        public List<PDADefectMissedResponsibleResult> PDADefectMissedResponsibles { get; set; } = new List<PDADefectMissedResponsibleResult>();
        public List<PDADefectImageResult> PDADefectImageResults { get; set; } = new List<PDADefectImageResult>();
    }

    /// <summary>
    /// 缺陷责任人（员工及用户、员工的职位）
    /// </summary>
    public class PDADefectResponsibleResult
    {
        public int? ProductionDefectID { get; set; }
        public int? StaffID { get; set; }
        public string StaffCode { get; set; }
        public string StaffName { get; set; }
        public int? StaffStatus { get; set; }
        /// <summary>
        /// Two separate optional job IDs for the same person.
        /// </summary>
        public int? UJobsID { get; set; }
        public int? SJobsID { get; set; }
    }

    /// <summary>
    /// 漏检责任人（同缺陷责任人）
    /// </summary>
    public class PDADefectMissedResponsibleResult : PDADefectResponsibleResult
    {
    }

    /// <summary>
    /// 缺陷图片路径
    /// </summary>
    public class PDADefectImageResult
    {
        /// <summary>
        /// Links the image to its defect.
        /// </summary>
        public int? ProductionDefectID { get; set; }
        /// <summary>
        /// Thumbnail path and full image path.
        /// </summary>
        public string Thumbnailpath { get; set; }
        public string Imagepath { get; set; }
    }
}
