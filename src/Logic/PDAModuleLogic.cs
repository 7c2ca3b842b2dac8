namespace Brisalin.IBOSS.PRD.Service.PDAModuleLogic
{
    /// <summary>
    /// 手持终端逻辑
    /// </summary>
    public static partial class PDAModuleLogic
    {
    }
}
