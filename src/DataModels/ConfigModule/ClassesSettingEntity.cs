/*
 * Holds a shift setting header and its search conditions. The search type keeps the code, name and
 * flag but drops the ID and remarks.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels.ConfigModule
{
    /// <summary>
    /// 班次设定（表头）
    /// </summary>
    public class ClassesSettingEntity
    {
        public int ClassesSettingID { get; set; }
        public string ClassesSettingCode { get; set; }
        public string ClassesSettingName { get; set; }
        /// <summary>
        /// Nullable here as in the search type, unlike the integer ID, which defaults to 0.
        /// </summary>
        public int? ValueFlag { get; set; }
        public string Remarks { get; set; }
    }

    /// <summary>
    /// 班次设定查询条件（为 null 的不用）
    /// </summary>
    public class SearchClassesSettingEntity
    {
        public string ClassesSettingCode { get; set; }
        public string ClassesSettingName { get; set; }
        public int? ValueFlag { get; set; }
    }
}
