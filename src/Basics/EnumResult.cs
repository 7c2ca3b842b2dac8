/*
 * Result codes for handheld replies: SUCCESS is 0 and ERROR is -999.
 */
namespace Brisalin.IBOSS.PRD.Basics.BaseResources
{
    /// <summary>
    /// 手持终端应答的状态
    /// </summary>
    public class EnumResult
    {
        public enum EnumResultType
        {
            SUCCESS = 0,
            ERROR = -999,
        }
    }
}
