/*
 * Builds and manages a set of WCF hosts, one per service type, each listening on an HTTP address
 * built from IP, Port, a fixed service name and the type's name. Set IP and Port first. Then fill
 * the set with Init, which uses the types in the configuration section, or with AddServiceHosts.
 * Call Open to start them and Dispose to shut them all down and empty the list.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using Brisalin.IBOSS.PRD.WCF.Services.ConfigSetting;

namespace Brisalin.IBOSS.PRD.WCF.Services
{
    /// <summary>
    /// ServiceHost主机集合类
    /// </summary>
    public class ServiceHostCollection:Collection<ServiceHost>,IDisposable
    {
        /// <summary>
        /// ServiceHost名称
        /// </summary>
        public string ServiceName
        {
            get { return "NormeTec"; }
        }

        /// <summary>
        /// 主机IP
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// 端口号
        /// </summary>
        public string Port { get; set; }

        /// <summary>
        /// 初始化ServiceHost集合
        /// </summary>
        public void Init()
        {
            //加载配置文件中的服务类型
            BatchingHostingSettings settings = BatchingHostingSettings.GetSection();
            foreach (ServiceTypeElement ste in settings.ServiceTypes)
            {
                AddServiceHost(ste.ServiceType);
            }
        }

        public void AddServiceHosts(params Type[] serviceTypes)
        {
            if (serviceTypes != null)
            {
                Array.ForEach(serviceTypes, serviceType => AddServiceHost(serviceType));
            }
        }


        /// <summary>
        /// 增加ServiceHost主机集合中的一个主机
        /// </summary>
        /// <param name="serviceType">服务类</param>
        public void AddServiceHost(Type serviceType)
        {
            Uri uri =new Uri(string.Format("http://{0}:{1}/{2}/{3}", IP, Port, ServiceName, serviceType.Name));
            ServiceHost host = new ServiceHost(serviceType, new Uri[] { uri });
            this.Add(host);
        }


        /// <summary>
        /// 开启ServiceHost主机集合
        /// </summary>
        public void Open()
        {
            // Hosts open in insertion order; if one throws, those before it stay open and the rest
            // are not opened.
            foreach (ServiceHost item in this)
            {
                item.Open();
            }
        }


        /// <summary>
        /// 关闭ServiceHost主机集合
        /// </summary>
        public void Dispose()
        {
            // Disposing a ServiceHost closes it; Clear then empties the list so the collection can
            // be filled again.
            foreach (IDisposable item in this)
            {
                item.Dispose();
            }
            this.Clear();
        }
    }
}
