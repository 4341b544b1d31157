// Stand-in for the IAppServer interface of Delphi's MIDAS type library, whose interop
// assembly the COM client's side provides and no package registry serves. It holds only the
// seven members that KPnRescu implements, with KPnRescu's signatures.
using System;

namespace Midas
{
    /// <summary>
    /// The MIDAS application server calls that a Delphi client dataset provider makes.
    /// </summary>
    public interface IAppServer
    {
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData);
        object AS_DataRequest(string ProviderName, object Data);
        object AS_GetProviderNames();
        object AS_GetParams(string ProviderName, ref object OwnerData);
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
    }
}
