// Stand-in for the WCF application server: answers each IKPnRescuWCF call from its arguments
// and from its state, and prints one line per call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using KPnRescuBD.ServiceReference;

namespace KPnRescuServer
{
    /// <summary>
    /// One instance per session holds the logged-in user and the company. What each provider
    /// holds is shared by all sessions of the process, so it outlives a session.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KPnRescuService : IKPnRescuWCF
    {
        private static readonly Dictionary<string, object> proveedores = new Dictionary<string, object>();

        private string usuario;
        private object empresa;

        /// <summary>
        /// Prints the call and refuses it while no ProgramLogin has succeeded on this session.
        /// </summary>
        private void Registrar(string operacion, params object[] argumentos)
        {
            Console.WriteLine("{0}({1}) user={2}", operacion, String.Join(", ", argumentos), usuario);
            if (usuario == null)
                throw new FaultException("No session is open: call ProgramLogin first");
        }

        private static object Proveedor(string ProviderName)
        {
            lock (proveedores)
            {
                object data;
                proveedores.TryGetValue(ProviderName ?? "", out data);
                return data;
            }
        }

        private static void Guardar(string ProviderName, object data)
        {
            lock (proveedores)
                proveedores[ProviderName ?? ""] = data;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string user = pDataIN != null && pDataIN.Length > 0 ? Convert.ToString(pDataIN[0]) : null;
            Console.WriteLine("ProgramLogin({0})", user);
            pDataOUT = null;
            pStError = null;
            if (String.IsNullOrEmpty(user))
            {
                pStError = "Login refused: no user given";
                return 1;
            }
            usuario = user;
            pDataOUT = new object[] { user };
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Registrar("AS_ApplyUpdates", ProviderName, MaxErrors);
            Guardar(ProviderName, Delta);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Registrar("AS_GetRecords", ProviderName, Count, CommandText);
            RecsOut = Count;
            return new object[] { Proveedor(ProviderName), CommandText, Params };
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Registrar("AS_DataRequest", ProviderName);
            return Data;
        }

        public object AS_GetProviderNames()
        {
            Registrar("AS_GetProviderNames");
            lock (proveedores)
                return String.Join(",", proveedores.Where(p => p.Value != null).Select(p => p.Key));
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Registrar("AS_GetParams", ProviderName);
            return Proveedor(ProviderName);
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Registrar("AS_RowRequest", ProviderName, RequestType);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Registrar("AS_Execute", ProviderName, CommandText);
            if (String.IsNullOrEmpty(CommandText))
                throw new FaultException("AS_Execute: CommandText is empty");
            Guardar(ProviderName, Params);
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Registrar("Generic", pDataIN.Length);
            pDataOUT = pDataIN.Reverse().ToArray();
            return pDataOUT.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Registrar("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Registrar("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Registrar("BuscarPathProgramaArreglo", pArrPrograma.Length, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma.Select(codigo => (object)Path.Combine(pStParams, Convert.ToString(codigo))).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Registrar("GenerarRMT", pDataIN.Length);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Registrar("AsignaEmpresa", pDataIN[0]);
            empresa = pDataIN[0];
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string sentencia = Convert.ToString(pDataIN[0]);
            Registrar("EjecutarSQL", sentencia);
            pDataOUT = null;
            pStError = null;
            if (String.IsNullOrEmpty(sentencia))
            {
                pStError = "EjecutarSQL: the statement is empty";
                return 1;
            }
            pDataOUT = new object[] { empresa, sentencia };
            return 0;
        }
    }
}
