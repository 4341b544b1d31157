// Stand-in for the WCF application server: starts KPnRescuService on net.tcp so that
// KPnRescu and its callers have a server to talk to on this machine.
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using KactusDiscovery;
using KPnRescuBD.ServiceReference;

namespace KPnRescuServer
{
    public static class Program
    {
        /// <summary>
        /// Opens a host for KPnRescuService at net.tcp://localhost:{puerto}/IKPnRescuWCF, the
        /// address that ServiceWrapper builds. The caller closes it.
        /// </summary>
        public static ServiceHost Iniciar(int puerto)
        {
            var host = new ServiceHost(typeof(KPnRescuService));
            ServiceEndpoint endpoint = host.AddServiceEndpoint(typeof(IKPnRescuWCF), new NetTcpBinding(SecurityMode.None),
                String.Format("net.tcp://localhost:{0}/{1}", puerto, typeof(IKPnRescuWCF).Name));
            KnownTypesSerializerBehavior.Apply(endpoint.Contract);
            host.Open();
            return host;
        }

        /// <summary>
        /// Takes the port as its argument (8523 when none is given) and serves until stopped.
        /// </summary>
        public static void Main(string[] args)
        {
            int puerto = args.Length > 0 ? Int32.Parse(args[0]) : 8523;
            Iniciar(puerto);
            Console.WriteLine("KPnRescuServer listening at net.tcp://localhost:{0}/IKPnRescuWCF", puerto);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
