/*
 * Starts the WCF service hosts and keeps them running until Ctrl+C. Start reads IP and Port from
 * Setting.ini and lets ServiceHostCollection build its hosts in Init. It then rebinds every
 * WebHttpBinding endpoint to a CustomBinding whose encoder is PDAEncodingBindingElement wrapping
 * the original web encoder. Only after that does it open the hosts, because an opened host no
 * longer reads its endpoint bindings. Main prints each host's first base address and blocks on an
 * event that the Ctrl+C handler sets.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Threading;
using Brisalin.IBOSS.PRD.Basics.Library;
using Brisalin.IBOSS.PRD.WCF.Services;

namespace Brisalin.IBOSS.PRD.WCF.Host
{
    /// <summary>
    /// 开启 App.config 中列出的服务，地址为 http://IP:Port/NormeTec/服务类名（IP、Port 取自 Setting.ini [WCFSetting]）
    /// </summary>
    public class Program
    {
        public static ServiceHostCollection Start()
        {
            // Mono 上每个服务的接收各占一个线程池线程；池按需慢慢加线程，请求便要等上半分钟
            ThreadPool.SetMinThreads(64, 64);
            ServiceHostCollection hosts = new ServiceHostCollection
            {
                IP = INIUtility.Instance().ReadIniData("WCFSetting", "IP"),
                Port = INIUtility.Instance().ReadIniData("WCFSetting", "Port")
            };
            hosts.Init();
            // 手持终端的 Web 端点换用 PDAEncodingBindingElement（空正文的 POST 不再使主机退出）
            foreach (ServiceEndpoint endpoint in hosts.SelectMany(h => h.Description.Endpoints).Where(e => e.Binding is WebHttpBinding))
            {
                BindingElementCollection elements = endpoint.Binding.CreateBindingElements();
                // Remove<T> returns the removed web encoder, which the new element is given.
                // Inserting at index 0 keeps the transport element last, as CustomBinding
                // requires.
                elements.Insert(0, new PDAEncodingBindingElement(elements.Remove<WebMessageEncodingBindingElement>()));
                endpoint.Binding = new CustomBinding(elements);
            }
            hosts.Open();
            return hosts;
        }

        public static void Main()
        {
            using (ServiceHostCollection hosts = Start())
            {
                foreach (ServiceHost host in hosts)
                    Console.WriteLine(host.BaseAddresses[0]);
                ManualResetEvent stop = new ManualResetEvent(false);
                // Setting Cancel to true stops Ctrl+C from ending the process at once, so control
                // leaves through the using block and the hosts are disposed.
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
        }
    }
}
