/*
 * Exposes a COM-visible object, registered under a ProgId, that passes each call on to a
 * session-based WCF service channel and reports service errors to the COM caller as COMException.
 * Set_Appserver builds the channel, and ProgramLogin logs in while keeping its input so that
 * InicializaServer can later rebuild the channel and send the same login again. On a
 * CommunicationException or TimeoutException, some methods call InicializaServer and repeat the
 * request once on the new channel; the others report a session-expired text instead. Incoming
 * variants are reshaped into object[] before sending, and DBNull becomes a one-element array
 * holding an empty string. Dispose closes or aborts the channel.
 */
using System;
using System.Runtime.InteropServices;
using KGeRecarBD.ServiceReference;
using KactusDiscovery;
using System.ServiceModel;


namespace KGeRecarBD
{
    /// <summary>
    /// COM contract for the service calls the class adds besides Midas.IAppServer. Array arguments
    /// arrive as plain object values, and the class casts them to object[] before sending.
    /// </summary>
    [GuidAttribute("7A8093C6-CF17-44E3-AAE4-9F85357FC5DC")]
    [ComVisible(true)]
    public interface IKGeRecar
    {
        void Set_Appserver(string host, string port);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);

        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT,out string pStError);

    }

    /// <summary>
    /// AutoDual makes the public members of this class callable by COM clients through both early
    /// and late binding. The channel in com stays null until Set_Appserver runs, so that call has
    /// to come first.
    /// </summary>
    [GuidAttribute("5A6D2220-DA6F-469C-9E2B-ED87DDF7FED8")]
    [ComVisible(true)]
    [ProgId("KGeRecarBD.KGeRecar")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class KGeRecar : IKGeRecar, Midas.IAppServer,IDisposable
    {
        /// <summary>
        /// Typed channel proxy, replaced on every Set_Appserver call, including the one made inside
        /// InicializaServer.
        /// </summary>
        private IKGeRecarWCF com;
     

        /// <summary>
        /// Spanish session-expired text. It is appended after the exception type name when a
        /// communication error or timeout is reported instead of retried.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// Last login input, saved by ProgramLogin so InicializaServer can send the same login
        /// again after a reconnect.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Output and error text of the repeated login. Only InicializaServer writes these, through
        /// ProgramLogin's out parameters.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;

        /// <summary>
        /// Endpoint from the last Set_Appserver call, reused by InicializaServer to reach the same
        /// server.
        /// </summary>
        private string g_host;
        private string g_port;

        public KGeRecar()
        {
            
        }

        /// <summary>
        /// Rebuilds the channel from the stored endpoint and repeats the stored login. A login
        /// result of 1 becomes a COMException carrying the server's error text. ProgramLogin
        /// returns 0 on a communication error or timeout, so a login that fails that way does not
        /// throw here, and the caller goes on to retry its request. Relies on Set_Appserver and
        /// ProgramLogin having run earlier.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_host, g_port);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }

        /// <summary>
        /// Host and port are stored before the channel is built, so a later reconnect reaches the
        /// same endpoint. ServiceWrapper hands back the typed proxy through its Channel property.
        /// </summary>
        public void Set_Appserver(string host, string port)
        {
            g_host = host;
            g_port = port;

            com = new ServiceWrapper<IKGeRecarWCF>(host, port).Channel;

        }

        /// <summary>
        /// Forwards an update batch and returns a null result as DBNull.Value. FaultException
        /// derives from CommunicationException, so its catch has to come before the
        /// CommunicationException one. Otherwise service-side faults would be handled as connection
        /// losses.
        /// </summary>
        public Object AS_ApplyUpdates(string ProviderName, Object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                var result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result == null)
                {
                    return DBNull.Value;
                }
                return result;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Reconnects and repeats the call once. This repeated call sits outside any try,
                // so a second failure reaches the caller as the raw exception rather than as a
                // COMException.
                InicializaServer();
                var result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result == null)
                {
                    return DBNull.Value;
                }
                return result;

            }
            catch (TimeoutException)
            {
                InicializaServer();
                var result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result == null)
                {
                    return DBNull.Value;
                }
                return result;
            }
            catch (Exception ex)
            {
                // Any other exception has its type name put in front of its message. This includes
                // the NullReferenceException thrown when Set_Appserver has not run.
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }

        /// <summary>
        /// The service takes the parameters as object[], so they are normalized first. A null
        /// CommandText becomes "" and DBNull becomes "", and any non-array value is wrapped. For
        /// example, Params = 5 is sent as {5} and DBNull as {""}.
        /// </summary>
        public Object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {

            if (CommandText == null) { CommandText = ""; }
            if (Params is System.DBNull) { Params = ""; }
            Object[] ArrParams;

            if (Params is Object[])
            {
                ArrParams = (Object[])Params;
            }
            else
            {
                ArrParams = new object[1];
                ArrParams[0] = Params;
            }

            try
            {
                var result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref ArrParams, ref OwnerData);
                // On every successful path, Params is reset to "" for the caller, so values the
                // service writes into ArrParams are not handed back.
                Params = "";
                return result;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                var result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref ArrParams, ref OwnerData);
                Params = "";
                return result;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                var result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref ArrParams, ref OwnerData);
                Params = "";
                return result;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }

        /// <summary>
        /// DBNull is sent as {""}, and anything else must already be object[]. The cast runs before
        /// the try, so its failure reaches the caller as an InvalidCastException, not a
        /// COMException.
        /// </summary>
        public Object AS_DataRequest(string ProviderName, object Data)
        {
            object[] _Data;
            if (!(Data is System.DBNull))
                _Data = (object[])Data;
            else
            {
                _Data = new object[1];
                _Data[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, _Data );
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Here only communication errors lead to a reconnect and a retry. A timeout is
                // reported with the session-expired text.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, _Data );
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
        /// Same handling as AS_DataRequest: communication errors reconnect and retry once, and
        /// timeouts give the session-expired text.
        /// </summary>
        public Object AS_GetProviderNames()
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
        /// Forwards OwnerData by reference in both directions, with the same
        /// reconnect-on-communication-error rule as AS_DataRequest.
        /// </summary>
        public Object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams( ProviderName, ref OwnerData);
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

        public Object AS_RowRequest(string ProviderName, Object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                
                return com.AS_RowRequest( ProviderName, Row, RequestType, ref OwnerData);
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
                throw new COMException(ex.GetType().FullName +  ex.Message);
            }
        }

        /// <summary>
        /// Has no reconnect path: a communication error is passed on with its own message, and a
        /// timeout with the session-expired text.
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
        /// The input is saved before the cast, so InicializaServer can repeat the login. A
        /// non-array input fails the cast and is reported by the last catch as a COMException. The
        /// return code comes from the service, and InicializaServer treats 1 as a failed login.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                g_data_in = p_data_in;
                Object[] _m_data_in = (Object[])p_data_in;
                Object[] _result;

                int  _resultOut = com.ProgramLogin( _m_data_in, out _result, out p_txtError);
                p_data_out = _result;
    
                return _resultOut;
            }

            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Communication errors and timeouts do not throw. In both cases p_data_out is set
                // to 0, the error text is the exception message, and the method returns 0.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }

        /// <summary>
        /// DBNull becomes {""}, and other input is cast before the try, as in AS_DataRequest.
        /// Communication errors and timeouts both give the session-expired text, with no retry.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            Object[] _pDataIN;
            if (pDataIN is System.DBNull)
            {
                _pDataIN = new object[1];
                _pDataIN[0] = "";
            }
            else
            {
                _pDataIN = (Object[])pDataIN;
            }

            try
            {
                Object[] _result;
                int _resultOut = com.Generic( _pDataIN, out _result );
                pDataOUT =  _result ;

                return _resultOut;

            }

            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }

            catch (CommunicationException ex)
            {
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
        /// No retry. Connection errors and timeouts are reported as the type name, two spaces and
        /// the session-expired text.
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
        /// Same error mapping as BuscarFechaServidor, for a call with no result.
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

        /// <summary>
        /// The cast is inside the try, so a non-array pArrPrograma is reported as a COMException.
        /// The service's output array is returned through pDataOUT.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                Object[] _pArrPrograma = (Object[])pArrPrograma;
                Object[] _otData;
                com.BuscarPathProgramaArreglo(_pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out _otData );
                pDataOUT = _otData;
            }

            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }

            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " +Message);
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
        /// Casts the input inside the try and returns the service's integer result unchanged. There
        /// is no retry on communication errors or timeouts.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {

            try
            {
                Object[] _pDataIN = (Object[])pDataIN;
                return com.GenerarRMT(_pDataIN);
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
        /// Same cast and error mapping as GenerarRMT, for a call with no result.
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                Object[] _pDataIN = (Object[])pDataIN;
                com.AsignaEmpresa(_pDataIN);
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
        /// Returns the service's result code, with its output array in pDataOUT and its error text
        /// in pStError.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT,out string pStError)
        {

            try
            {
                Object[] _pDataIN = (Object[])pDataIN;
                Object[] _pDataOUT;
                int _result = com.EjecutarSQL(_pDataIN,out _pDataOUT,out pStError);
                pDataOUT = _pDataOUT;

                return _result;
            }

            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }

            catch (CommunicationException)
            {
                // Reconnects, then repeats the cast and the call once. As in AS_ApplyUpdates, a
                // failure at this point escapes without being turned into a COMException.
                InicializaServer();
                Object[] _pDataIN = (Object[])pDataIN;
                Object[] _pDataOUT;
                int _result = com.EjecutarSQL( _pDataIN,out _pDataOUT,out pStError);
                pDataOUT = _pDataOUT;

                return _result;
            }

            catch (TimeoutException)
            {
                InicializaServer();
                Object[] _pDataIN = (Object[])pDataIN;
                Object[] _pDataOUT;
                int _result = com.EjecutarSQL( _pDataIN,out _pDataOUT,out pStError);
                pDataOUT = _pDataOUT;

                return _result;
            }
            

            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The proxy is treated as an IClientChannel. A faulted channel is aborted, because Close
        /// on a faulted channel throws; otherwise it is closed. Nothing happens if Set_Appserver
        /// never ran.
        /// </summary>
        public void Dispose()
        {
           if(com!=null)
           {
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                }
                else
                {
                    ((IClientChannel)com).Close();
                }            
           }
         }

    }

    


}
