namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 手持终端的应答：Status 0 成功，999 业务失败（Message 为原因），-999 异常；Result 多为 JSON 文本
    /// </summary>
    public class ActionResult
    {
        public int Status { get; set; }

        public object Result { get; set; }

        public string Message { get; set; }
    }
}
