// Stand-in for the Kactus application server's host: serves KGeRecarService at net.tcp://localhost:PORT/KGeRecarWCF until stopped.
using System;
using System.ServiceModel;
using KactusDiscovery;
using KGeRecarBD.ServiceReference;

namespace KGeRecarServer
{
    public static class Program
    {
        public static ServiceHost CreateHost(string port)
        {
            var host = new ServiceHost(typeof(KGeRecarService));
            var endpoint = host.AddServiceEndpoint(typeof(IKGeRecarWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + port + "/KGeRecarWCF");
            KnownTypesSerializerBehavior.Apply(endpoint);
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            var host = CreateHost(args[0]);
            Console.WriteLine("Escuchando en " + host.Description.Endpoints[0].Address);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
