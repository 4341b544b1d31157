/*
 * Exposes to COM a client object that forwards every call, both for its own interface and for the
 * Midas IAppServer interface, to a WCF channel held in com. Set_Appserver must run first to create
 * that channel, and ProgramLogin keeps its input so that InicializaServer can later rebuild the
 * channel and log in again. COM variants are reshaped into object arrays before a call, with
 * DBNull standing for an empty value. Failures reach the COM caller as COMException. For some
 * operations a lost connection or timeout triggers one reconnect and a single repeat of the call,
 * while the others only report it.
 */
using System;
using System.ServiceModel;
using KactusDiscovery;
using System.Runtime.InteropServices;
using KPnRescuBD.ServiceReference;
namespace KPnRescuBD
{
    /// <summary>
    /// InterfazNomina -> Interfaz expuesta a COM.
    /// </summary>
    [Guid("F4A4E0B7-1A0D-44FF-966E-55B449EE5A0F"), ProgId("KPnRescuBD.KPnRescu"), ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class KPnRescu : IKPnRescu, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Fixed text used instead of the exception message when a connection fails or times out
        /// and the call is not repeated, e.g. "System.TimeoutException" followed by this text.
        /// </summary>
        String Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Channel that receives every forwarded call; it is null until Set_Appserver runs and is
        /// replaced on each reconnection.
        /// </summary>
        private IKPnRescuWCF com;

        /// <summary>
        /// Input of the last ProgramLogin call, which InicializaServer replays to log in again on a
        /// new channel.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// These two receive the outputs of that replayed login; g_Txterror becomes the
        /// COMException text when the replay returns 1, and neither is handed back to a caller.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Host and port from the last Set_Appserver call, reused by InicializaServer to build a
        /// fresh channel.
        /// </summary>
        private string g_host;
        private string g_port;


        public KPnRescu()
        {
        }

        /// <summary>
        /// Rebuilds the channel from the saved host and port and repeats the last login, so it
        /// depends on both Set_Appserver and ProgramLogin having run before.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_host, g_port);
            // A result of 1 means the login failed; its error text becomes the COM error
            // so the retry that follows is never attempted.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1) // 1 si hay Error
                throw new COMException(g_Txterror);
        }



        /// <summary>
        /// Forwards to the service and turns a null result into DBNull.Value, which COM interop
        /// hands to the caller as a null variant.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object data = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (data == null)
                    return System.DBNull.Value;
                else
                    return data;
            }
            catch (FaultException ex)
            {
                // FaultException derives from CommunicationException, so this clause has to stay
                // before the next one; a fault raised by the service is reported with its own
                // message and is not repeated as if the connection were lost.
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // A dropped connection or a timeout gets one reconnect and a single repeat of the
                // call. An exception from that repeat leaves the method as it is, because the
                // catch clauses below do not cover code inside this clause.
                InicializaServer();
                object data = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (data == null)
                    return System.DBNull.Value;
                else
                    return data;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object data = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (data == null)
                    return System.DBNull.Value;
                else
                    return data;
            }
            catch (Exception ex)
            {
                // Any other exception becomes a COMException whose text is the type name followed
                // directly by the message, with no separator.
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // A null command text is sent to the service as an empty string.
            if (CommandText == null)
                CommandText = "";

            // DBNull becomes an empty string and is then wrapped below, so the service receives a
            // one-element array holding "".
            if (Params is System.DBNull)
            {
                Params = "";
            }

            object[] matrixParams;

            // An object array is passed through as it is; any other value is wrapped, e.g. Params
            // = 5 gives matrixParams = {5}.
            if (Params is object[] && !(Params is System.DBNull))
            {
                matrixParams = (object[])Params;
            }
            else
            {
                matrixParams = new object[1];
                matrixParams[0] = Params;
            }

            try
            {
                object data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref matrixParams, ref OwnerData);
                // The caller's Params always comes back as an empty string, here and after both
                // repeats below; whatever the service writes into matrixParams is not copied back.
                Params = "";
                return data;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                object data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref matrixParams, ref OwnerData);
                Params = "";
                return data;
            }
            catch (TimeoutException)
            {
                InicializaServer();

                object data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref matrixParams, ref OwnerData);
                Params = "";
                return data;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }


        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] matrixData;

            // Data must be DBNull or an object array; the cast runs before the try, so a value of
            // another type throws InvalidCastException instead of a COMException.
            if (!(Data is System.DBNull))
            {
                matrixData = (object[])Data;
            }
            else
            {
                // DBNull is sent as a one-element array holding an empty string.
                matrixData = new object[1];
                matrixData[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, matrixData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Only a dropped connection gets the reconnect and repeat here; a timeout is
                // reported with the inactivity text.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, matrixData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Uses the same error handling as AS_DataRequest: one reconnect on a dropped connection,
        /// the inactivity text on a timeout.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// OwnerData travels by ref, so the value the service returns replaces the caller's,
        /// including after a repeat.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Row is forwarded unchanged; errors are handled as in AS_DataRequest.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// No reconnection at all: a dropped connection is reported with the exception's own
        /// message and a timeout with the inactivity text. Params and OwnerData pass by ref
        /// straight through, so the service's values reach the caller.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        
        /// <summary>
        /// Returns the service's result code, where 1 counts as a failed login for
        /// InicializaServer. The input is saved before the call, so a failed login still replaces
        /// what a later reconnection replays.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                g_data_in = p_data_in;

                // The input must be an object array; the cast is inside the try, so another type
                // is reported through the last clause as a COMException.
                object[] pBase = (object[])p_data_in;

                object[] pNomina;
                int query = com.ProgramLogin(pBase, out pNomina, out p_txtError);

                p_data_out = pNomina;
                return query;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // A dropped connection or timeout is reported as 1 with the exception text in
                // p_txtError, rather than thrown, so InicializaServer treats it as a failed login.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (Exception ex)
            {
                // Unlike most methods here, the COMException text is the message alone, without
                // the type name.
                throw new COMException(ex.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] pData;
            // DBNull is sent as a one-element array holding an empty string; any other value must
            // be an object array, and that cast runs before the try.
            if (pDataIN is System.DBNull)
            {
                pData = new object[1];
                pData[0] = "";
            }
            else
            {
                pData = (object[])pDataIN;
            }

            try
            {
                object[] data;
                int query = com.Generic(pData, out data);
                pDataOUT = data;
                return query;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // No reconnection here: a dropped connection and a timeout both give the type name
                // followed directly by the inactivity text.
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Returns the service's date and time. There is no reconnection; each error becomes
        /// COMException text made of the type name, two spaces, then the inactivity text or the
        /// message. ActualizarSalidas, BuscarPathProgramaArreglo, GenerarRMT and AsignaEmpresa
        /// follow the same pattern.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Sends the code to the service; nothing comes back to the caller.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // pArrPrograma must be an object array; the cast is inside the try, so another
                // type is reported as a COMException naming InvalidCastException.
                object[] pBase = (object[])pArrPrograma;

                object[] pBaseOut;

                com.BuscarPathProgramaArreglo(pBase, pStParams, pStTipUsua, pStCodUsua, out pBaseOut);
                // The service's output array becomes the COM out value.
                pDataOUT = pBaseOut;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // The service's integer result is returned unchanged; the input cast follows the
                // same rule as in BuscarPathProgramaArreglo.
                return com.GenerarRMT((object[])pDataIN);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                // The input must be an object array, as in GenerarRMT; nothing is returned.
                com.AsignaEmpresa((object[])pDataIN);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the service's result code, with output rows and error text in the out
        /// parameters. As in AS_ApplyUpdates, a dropped connection or a timeout gets one reconnect
        /// and a single repeat.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {

                object[] pBase = (object[])pDataIN;
                object[] pNomina;

                int query = com.EjecutarSQL(pBase, out pNomina, out pStError);
                pDataOUT = pNomina;
                return query;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();

                // The input is cast again because the variables declared in the try block are out
                // of scope in this clause.
                object[] pBase = (object[])pDataIN;
                object[] pNomina;

                int query = com.EjecutarSQL(pBase, out pNomina, out pStError);
                pDataOUT = pNomina;
                return query;
            }
            catch (TimeoutException)
            {
                InicializaServer();

                object[] pBase = (object[])pDataIN;
                object[] pNomina;

                int query = com.EjecutarSQL(pBase, out pNomina, out pStError);
                pDataOUT = pNomina;
                return query;
            }
            catch (Exception ex)
            {
                // Other exceptions give the type name, two spaces, then the message.
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        #region "Miembros de IAppServer"

        /// <summary>
        /// Every later call goes through the channel created here, so this must be called before
        /// any other member. The arguments are kept for reconnection, and the channel made before is
        /// aborted once the new one is there.
        /// </summary>
        public void Set_Appserver(string host, string port)
        {
            g_host = host;
            g_port = port;
            // Casting a null com yields null, so the first call has nothing to abort. If creating
            // the new channel throws, com still holds the old channel and it is not aborted.
            var anterior = (IClientChannel)com;
            com = new ServiceWrapper<IKPnRescuWCF>(host, port).Channel;
            if (anterior != null)
                anterior.Abort();
        }

        #endregion

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        #region IDisposable Members

        /// <summary>
        /// Close on a faulted channel throws, so a faulted channel is aborted instead; if
        /// Set_Appserver never ran, com is null and nothing is done.
        /// </summary>
        public void Dispose()
        {
            // Ensure the proper disposal of the ServiceWrapper when the application ends    
            if (com != null)
            {
                var channel = (IClientChannel)com;
                if (channel.State == CommunicationState.Faulted)
                    channel.Abort();
                else
                    channel.Close();
            }
        }

        #endregion IDisposable Members
    }
}
