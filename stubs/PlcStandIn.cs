// Stand-in for the conveyor PLC that the scanner's codes are sent to (PLCModuleLogic), which cannot be had here:
// a small TCP listener on 127.0.0.1 (a free port) that takes the text of each connection and keeps it. Tests start it.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Brisalin.IBOSS.PRD.Basics.Library
{
    public sealed class PlcStandIn : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly BlockingCollection<string> received = new BlockingCollection<string>();

        public PlcStandIn()
        {
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        /// <summary>
        /// 下一段收到的文本；timeout 内没有时 null
        /// </summary>
        public string Take(int timeout = 5000)
        {
            string text;
            return received.TryTake(out text, timeout) ? text : null;
        }

        private void Accept()
        {
            try
            {
                while (true)
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (StreamReader reader = new StreamReader(client.GetStream()))
                        received.Add(reader.ReadToEnd());
            }
            catch (Exception)
            {
                // 停止后结束
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
