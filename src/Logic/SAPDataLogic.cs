namespace Brisalin.IBOSS.PRD.Service.SAPLandetraDataService
{
    /// <summary>
    /// SAP 数据交换逻辑
    /// </summary>
    public static class SAPDataLogic
    {
    }
}
