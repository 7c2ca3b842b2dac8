/*
 * Returns whether a barcode's loading can be cancelled, with the reason and the kiln car that
 * holds the barcode.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    /// <summary>
    /// 取消装车检查结果：Result 0 可取消，负数为不可取消的原因（Message）；KilnCarCode 为条码所在窑车
    /// </summary>
    public class CheckCancelLoadCar
    {
        public int Result { get; set; }
        public string Message { get; set; }
        public string KilnCarCode { get; set; }
    }
}
