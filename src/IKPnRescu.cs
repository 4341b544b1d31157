/*
 * Declares the COM-visible contract, with a fixed interface GUID, through which COM clients set
 * the server address, log in and call the remaining operations; KPnRescu implements it by
 * forwarding each call to a WCF service channel.
 */
using System;
using System.Runtime.InteropServices;

namespace KPnRescuBD
{
    [Guid("D1D7DAEF-6ED3-4A90-8BE6-02EA6575C099"), ComVisible(true)]
    public interface IKPnRescu
    {
        void Set_Appserver(string host, string port);
        int ProgramLogin(Object p_data_in, out Object p_data_out, out string p_txtError);
        int Generic(Object pDataIN, out Object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(Object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out Object pDataOUT);
        int GenerarRMT(Object pDataIN);
        void AsignaEmpresa(Object pDataIN);
        int EjecutarSQL(Object pDataIN, out Object pDataOUT, out string pStError);
    }
}
