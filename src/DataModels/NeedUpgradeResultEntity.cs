/*
 * Reports the server version, whether an upgrade is needed, and text about the upgrade.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 是否需要升级的结果
    /// </summary>
    public class NeedUpgradeResultEntity
    {
        public string ServerVersion { get; set; }
        public bool UpgradeState { get; set; }
        public string GradeInfo { get; set; }
    }
}
