/*
 * Drives KPnRescu as a COM client would: Main checks for three arguments, points the object at the
 * server, logs in, then makes five more calls and prints each result. Every call goes through
 * Llamar, which prints the call's name with its value and turns a COMException into a printed
 * line, so one failing call does not stop the rest. Mostrar flattens nested object arrays into
 * braces for printing. The same output, owner and record-count variables are reused across the
 * calls.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using KPnRescuBD;

namespace KPnRescuExample
{
    /// <summary>
    /// Does what the COM client does: sets the application server, logs in, makes a few calls
    /// and prints what each returns. Arguments: host port user.
    /// </summary>
    public static class Program
    {
        private static string Mostrar(object valor)
        {
            var arreglo = valor as object[];
            // Recurses into nested arrays, so { "a", { 1, 2 } } prints as "{ a, { 1, 2 } }"; a
            // non-array, null included, goes through Convert.ToString, and null prints as an empty
            // string.
            return arreglo == null ? Convert.ToString(valor) : "{ " + String.Join(", ", arreglo.Select(Mostrar)) + " }";
        }

        private static void Llamar(string nombre, Func<string> llamada)
        {
            try
            {
                Console.WriteLine("{0}: {1}", nombre, llamada());
            }
            catch (COMException ex)
            {
                // Only COMException is caught here; any other exception from a call ends the
                // program.
                Console.WriteLine("{0}: COMException {1}", nombre, ex.Message);
            }
        }

        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.WriteLine("usage: KPnRescuExample.exe host port user");
                // Exit code 2 marks wrong usage; 0 is returned once the calls have run.
                return 2;
            }
            var server = new KPnRescu();
            server.Set_Appserver(args[0], args[1]);
            object salida;
            string error;
            object owner = null;
            int registros;
            Llamar("ProgramLogin", () => server.ProgramLogin(new object[] { args[2] }, out salida, out error) + " " + Mostrar(salida) + " " + error);
            Llamar("AS_ApplyUpdates", () => Mostrar(server.AS_ApplyUpdates("EMPLEADOS", new object[] { "1001", "Ana Pérez" }, 0, out registros, ref owner)) + " errors " + registros);
            object parametros = new object[] { "1001" };
            Llamar("AS_GetRecords", () => Mostrar(server.AS_GetRecords("EMPLEADOS", -1, out registros, 0, "SELECT * FROM EMPLEADOS WHERE COD_EMPL = :COD", ref parametros, ref owner)) + " records " + registros);
            Llamar("Generic", () => server.Generic(new object[] { "a", "b", "c" }, out salida) + " " + Mostrar(salida));
            Llamar("BuscarFechaServidor", () => server.BuscarFechaServidor().ToString("yyyy-MM-dd HH:mm:ss"));
            Llamar("EjecutarSQL", () => server.EjecutarSQL(new object[] { "UPDATE EMPLEADOS SET ACTIVO = 'S'" }, out salida, out error) + " " + Mostrar(salida) + " " + error);
            // Reached only if no exception other than COMException escaped the calls above.
            server.Dispose();
            return 0;
        }
    }
}
