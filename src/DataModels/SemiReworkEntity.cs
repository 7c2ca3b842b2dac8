/*
 * Three-level tree: a rework holds a list of defects, and each defect holds a list of responsible
 * staff. Child rows repeat their parent keys (SemiReworkID on defects, both SemiReworkID and
 * SemiReworkDefectID on staff), so each level can be stored as its own table row. Codes and names
 * sit beside the IDs so a list can be shown without further lookups.
 */
using System.Collections.Generic;

namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 半检返修（TP_PM_SemiRework）及其缺陷
    /// </summary>
    public class SemiReworkEntity
    {
        public int SemiReworkID { get; set; }
        public string BarCode { get; set; }
        public int ReworkProcedureID { get; set; }
        public string Remarks { get; set; }
        public List<SemiReworkDefectEntity> SemiReworkDefects { get; set; }
    }

    /// <summary>
    /// 半检返修的缺陷（TP_PM_SemiReworkDefect）及其责任员工
    /// </summary>
    public class SemiReworkDefectEntity
    {
        public int SemiReworkDefectID { get; set; }
        public int SemiReworkID { get; set; }
        public int DefectID { get; set; }
        public string DefectCode { get; set; }
        public string DefectName { get; set; }
        public int DefectPositionID { get; set; }
        public string DefectPositionCode { get; set; }
        public string DefectPositionName { get; set; }
        public string ScrapResponFlag { get; set; }
        /// <summary>
        /// Nullable, as is DefectProcedureID, so a defect may be recorded without a production data
        /// row or procedure.
        /// </summary>
        public int? DefectProductionDataID { get; set; }
        public int? DefectProcedureID { get; set; }
        public string DefectProcedureCode { get; set; }
        public string DefectProcedureName { get; set; }
        public string Remarks { get; set; }
        public int DefectUserID { get; set; }
        public string DefectUserCode { get; set; }
        public string DefectUserName { get; set; }
        public List<SemiReworkRPSEntity> DefectResponsibles { get; set; }
        public int ValueFlag { get; set; }
    }

    /// <summary>
    /// 缺陷的责任员工（TP_PM_SemiReworkRPS）
    /// </summary>
    public class SemiReworkRPSEntity
    {
        /// <summary>
        /// Both parent keys are kept on each staff row, so it can be linked to its defect and
        /// rework without walking up the tree.
        /// </summary>
        public int SemiReworkDefectID { get; set; }
        public int SemiReworkID { get; set; }
        public int StaffID { get; set; }
        public string StaffCode { get; set; }
        public string StaffName { get; set; }
        public int UserID { get; set; }
        public string UserCode { get; set; }
        /// <summary>
        /// Unlike ScrapResponsibleEntity, both job IDs here are plain ints, so an absent job reads
        /// as 0.
        /// </summary>
        public int UJobsID { get; set; }
        public int SJobsID { get; set; }
    }
}
