namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    /// <summary>
    /// 取消装车检查的结果：可否取消、不可时的原因、所在窑车
    /// </summary>
    public class CheckCancelLoadCar
    {
        public bool CanCancel { get; set; }
        public string Message { get; set; }
        public string KilnCarCode { get; set; }
    }
}
