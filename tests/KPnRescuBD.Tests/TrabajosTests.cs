using System;
using System.Runtime.InteropServices;
using KPnRescuBD;
using Xunit;

namespace KPnRescuBD.Tests
{
    /// <summary>
    /// One test a job of KPnRescu, through the stand-in server.
    /// </summary>
    public class TrabajosTests : PruebaConServidor
    {
        public TrabajosTests() : base(18601)
        {
        }

        [Fact]
        public void ProgramLogin_devuelve_la_respuesta_del_servidor()
        {
            KPnRescu server = Conectar();
            object salida;
            string error;

            Assert.Equal(0, server.ProgramLogin(new object[] { "ana" }, out salida, out error));
            Assert.Equal(new object[] { "ana" }, salida);

            // An empty user is refused by the server with return code 1 and its text in error, not
            // with an exception.
            Assert.Equal(1, server.ProgramLogin(new object[] { "" }, out salida, out error));
            Assert.Equal("Login refused: no user given", error);

            host.Close();
            // With the host closed, the call is expected to return 1 and put a non-empty error
            // text, in place of throwing.
            Assert.Equal(1, server.ProgramLogin(new object[] { "ana" }, out salida, out error));
            Assert.NotEmpty(error);
        }

        [Fact]
        public void IAppServer_ve_lo_guardado_y_devuelve_lo_enviado()
        {
            // Typed as Midas.IAppServer so the calls go through that interface, where Params is a
            // ref object.
            Midas.IAppServer server = Ingresar("ana");
            object owner = null;
            int cuenta;
            object delta = new object[] { "1001", new object[] { "Ana", 2500 } };

            // The server returns null here; through KPnRescu it is expected to arrive as DBNull.
            Assert.Equal(DBNull.Value, server.AS_ApplyUpdates("EMPLEADOS", delta, 0, out cuenta, ref owner));
            Assert.Equal(0, cuenta);

            object parametros = new object[] { "1001" };
            object registros = server.AS_GetRecords("EMPLEADOS", 5, out cuenta, 0, "SELECT", ref parametros, ref owner);
            Assert.Equal(new object[] { delta, "SELECT", new object[] { "1001" } }, registros);
            Assert.Equal(5, cuenta);
            // After the call, the Params variable is expected to hold an empty string, not the
            // array that was sent.
            Assert.Equal("", parametros);

            Assert.Equal(delta, server.AS_GetParams("EMPLEADOS", ref owner));
            // The names come back comma-joined; Contains is used because earlier tests in the same
            // process may have stored other providers in the server's shared table.
            Assert.Contains("EMPLEADOS", ((string)server.AS_GetProviderNames()).Split(','));
            Assert.Equal(new object[] { "x", 1 }, server.AS_DataRequest("EMPLEADOS", new object[] { "x", 1 }));
            Assert.Equal(new object[] { "fila" }, server.AS_RowRequest("EMPLEADOS", new object[] { "fila" }, 0, ref owner));
        }

        [Fact]
        public void Llamadas_de_nomina_dan_lo_que_calculo_el_servidor()
        {
            KPnRescu server = Ingresar("ana");
            object salida;
            string error;

            Assert.Equal(3, server.Generic(new object[] { "a", "b", "c" }, out salida));
            Assert.Equal(new object[] { "c", "b", "a" }, salida);
            // A one-minute window on either side allows for the time between the server reading
            // its clock and the test reading its own.
            Assert.InRange(server.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            server.ActualizarSalidas("NM001");
            server.BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "bin", "A", "ana", out salida);
            // Path.Combine builds the expectation, so the separator matches the platform the
            // server runs on.
            Assert.Equal(new object[] { System.IO.Path.Combine("bin", "NM001"), System.IO.Path.Combine("bin", "NM002") }, salida);
            Assert.Equal(2, server.GenerarRMT(new object[] { 1, 2 }));
            server.AsignaEmpresa(new object[] { "EMP01" });
            // The company set by AsignaEmpresa is kept for the session, so EjecutarSQL returns it
            // ahead of the statement.
            Assert.Equal(0, server.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error));
            Assert.Equal(new object[] { "EMP01", "SELECT 1" }, salida);
        }

        [Fact]
        public void Falla_del_servidor_llega_como_COMException_con_su_texto()
        {
            KPnRescu server = Ingresar("ana");
            object parametros = null;
            object owner = null;

            var ex = Assert.Throws<COMException>(() => server.AS_Execute("EMPLEADOS", "", ref parametros, ref owner));
            Assert.Equal("AS_Execute: CommandText is empty", ex.Message);
        }

        [Fact]
        public void Dispose_cierra_el_canal()
        {
            KPnRescu server = Ingresar("ana");

            server.Dispose();

            var ex = Assert.Throws<COMException>(() => server.BuscarFechaServidor());
            // The message is expected to begin with the full name of ObjectDisposedException,
            // which shows that the closed channel's error is carried into the COMException.
            Assert.StartsWith(typeof(ObjectDisposedException).FullName, ex.Message);
        }
    }
}
