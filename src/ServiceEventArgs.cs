using System;

namespace Brisalin.IBOSS.PRD.WCF.Services
{
    /// <summary>
    /// 服务事件
    /// </summary>
    public class ServiceEventArgs : EventArgs
    {
        /// <summary>
        /// 服务名
        /// </summary>
        public string ServiceName { get; set; }

        /// <summary>
        /// 服务方法
        /// </summary>
        public string MethodName { get; set; }
 


        /// <summary>
        /// 异常
        /// </summary>
        public Exception Exception { get; set; }

        /// <summary>
        /// 实例
        /// </summary>
        public object Sender { get; set; }

        /// <summary>
        /// 附件参数
        /// </summary>
        public object Tag { get; set; }
    }
}
