namespace Brisalin.IBOSS.PRD.Service.ReportModuleLogic
{
    /// <summary>
    /// 报表逻辑
    /// </summary>
    public static class ReportModuleLogic
    {
    }
}
