using System;
using System.ServiceModel;
using KPnRescuBD;
using Xunit;

// Mono's System.Configuration fails when two threads read WCF's sections for the first time at
// once, so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KPnRescuBD.Tests
{
    /// <summary>
    /// Starts the stand-in server on a port of the test class's own, and connects KPnRescu to it
    /// as the COM client does.
    /// </summary>
    public abstract class PruebaConServidor : IDisposable
    {
        protected readonly int puerto;
        protected ServiceHost host;

        protected PruebaConServidor(int puerto)
        {
            this.puerto = puerto;
            host = KPnRescuServer.Program.Iniciar(puerto);
        }

        protected KPnRescu Conectar()
        {
            var server = new KPnRescu();
            server.Set_Appserver("localhost", puerto.ToString());
            return server;
        }

        protected KPnRescu Ingresar(string usuario)
        {
            KPnRescu server = Conectar();
            object salida;
            string error;
            Assert.Equal(0, server.ProgramLogin(new object[] { usuario }, out salida, out error));
            return server;
        }

        public void Dispose()
        {
            host.Abort();
        }
    }
}
