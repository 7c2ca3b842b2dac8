/*
 * Reply envelope: callers set Status plus the payload that fits, such as a row count in Result or
 * a DataSet in Data.
 */
using System.Data;
using Brisalin.IBOSS.PRD.Basics.BaseResources;

namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 服务结果
    /// </summary>
    public class ServiceResultEntity
    {
        public Constant.ServiceResultStatus Status { get; set; }

        public string Message { get; set; }

        public object Result { get; set; }

        public int OtherStatus { get; set; }

        public DataSet Data { get; set; }
    }
}
