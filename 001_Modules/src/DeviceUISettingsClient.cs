/*
 * Creates an HttpConnectionHelper when constructed and disposes it in Dispose; it defines no
 * request methods.
 */
using System;
using System.Net.Http;

namespace Ixtelin.Synapse3.Common
{
    public class DeviceUISettingsClient : IDisposable
    {
        private HttpConnectionHelper _http = null;
        public DeviceUISettingsClient()
        {
            _http = new HttpConnectionHelper();
        }

        public void Dispose()
        {
            if (_http != null)
            {
                _http.Dispose();
            }
        }
    }

}
