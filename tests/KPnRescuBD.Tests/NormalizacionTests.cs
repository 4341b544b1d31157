using System;
using System.Runtime.InteropServices;
using KPnRescuBD;
using Xunit;

namespace KPnRescuBD.Tests
{
    /// <summary>
    /// How KPnRescu turns COM variants into the contract's arrays, and the errors before or
    /// around a login.
    /// </summary>
    public class NormalizacionTests : PruebaConServidor
    {
        /// <summary>
        /// 18603 differs from the ports of the other test classes, so each class hosts its own
        /// server.
        /// </summary>
        public NormalizacionTests() : base(18603)
        {
        }

        [Fact]
        public void AS_GetRecords_envuelve_Params_y_cambia_CommandText_nulo_por_vacio()
        {
            KPnRescu server = Ingresar("ana");
            object owner = null;
            int cuenta;
            // Stores "d" under NORMALIZA, so each AS_GetRecords below returns it as the first
            // element, ahead of the CommandText and Params the server received.
            server.AS_ApplyUpdates("NORMALIZA", "d", 0, out cuenta, ref owner);

            object parametros = DBNull.Value;
            // DBNull as Params is expected to arrive as { "" } and a null CommandText as "";
            // below, a scalar 7 arrives wrapped as { 7 } and an array passes through unchanged.
            Assert.Equal(new object[] { "d", "", new object[] { "" } }, server.AS_GetRecords("NORMALIZA", 1, out cuenta, 0, null, ref parametros, ref owner));
            parametros = 7;
            Assert.Equal(new object[] { "d", "Q", new object[] { 7 } }, server.AS_GetRecords("NORMALIZA", 1, out cuenta, 0, "Q", ref parametros, ref owner));
            parametros = new object[] { 7, "x" };
            Assert.Equal(new object[] { "d", "Q", new object[] { 7, "x" } }, server.AS_GetRecords("NORMALIZA", 1, out cuenta, 0, "Q", ref parametros, ref owner));
        }

        [Fact]
        public void AS_DataRequest_y_Generic_envian_DBNull_como_arreglo_con_cadena_vacia()
        {
            KPnRescu server = Ingresar("ana");
            object salida;

            Assert.Equal(new object[] { "" }, server.AS_DataRequest("NORMALIZA", DBNull.Value));
            Assert.Equal(1, server.Generic(DBNull.Value, out salida));
            Assert.Equal(new object[] { "" }, salida);
        }

        [Fact]
        public void ProgramLogin_con_entrada_que_no_es_arreglo_da_COMException()
        {
            KPnRescu server = Conectar();
            object salida;
            string error;

            // A bare string where an object array is expected is refused with COMException.
            Assert.Throws<COMException>(() => server.ProgramLogin("ana", out salida, out error));
        }

        [Fact]
        public void Llamada_antes_del_login_da_COMException_con_el_texto_del_servidor()
        {
            KPnRescu server = Conectar();

            var ex = Assert.Throws<COMException>(() => server.BuscarFechaServidor());
            // The server's fault text is expected to reach the COM caller unchanged as the
            // exception message.
            Assert.Equal("No session is open: call ProgramLogin first", ex.Message);
        }
    }
}
