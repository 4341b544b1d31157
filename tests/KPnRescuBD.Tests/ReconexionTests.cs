using KPnRescuBD;
using Xunit;

namespace KPnRescuBD.Tests
{
    public class ReconexionTests : PruebaConServidor
    {
        public ReconexionTests() : base(18602)
        {
        }

        /// <summary>
        /// The new host knows no session, so it answers AS_GetRecords only after KPnRescu has
        /// logged in again with the remembered login input.
        /// </summary>
        [Fact]
        public void Tras_perder_la_sesion_ingresa_de_nuevo_y_repite_la_llamada()
        {
            KPnRescu server = Ingresar("ana");
            object owner = null;
            int cuenta;
            server.AS_ApplyUpdates("RECONEXION", new object[] { "1001" }, 0, out cuenta, ref owner);

            host.Close();
            host = KPnRescuServer.Program.Iniciar(puerto);

            object parametros = new object[] { "p" };
            object registros = server.AS_GetRecords("RECONEXION", 1, out cuenta, 0, "SELECT", ref parametros, ref owner);
            Assert.Equal(new object[] { new object[] { "1001" }, "SELECT", new object[] { "p" } }, registros);
        }
    }
}
