using Microsoft.AspNet.SignalR.Client;
using System;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    /// SignalR connection to the hubs of the local Synapse service (appSetting synapse_service_url).
    /// </summary>
    public class HubConnectionHelper : IDisposable
    {
        public HubConnectionHelper()
        {
            // Same address and fallback as HttpConnectionHelper. The connection is only built
            // here, not started.
            Connection = new HubConnection(HttpConnectionHelper.ServiceAddress(HttpConnectionHelper.SERVICE_URL_SETTING).ToString());
        }

        public HubConnection Connection { get; private set; }

        public void Dispose()
        {
            Connection?.Dispose();
        }
    }
}
