using System.Data;

namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 服务结果
    /// </summary>
    public class ServiceResultEntity
    {
        public DataSet Data { get; set; }
    }
}
