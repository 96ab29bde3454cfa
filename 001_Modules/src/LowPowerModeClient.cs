/*
 * Creates an HttpConnectionHelper in its constructor and disposes it in Dispose, and declares no
 * other members.
 */
using System;
using System.Net.Http;

namespace Ixtelin.Synapse3.Common
{
    public class LowPowerModeClient : IDisposable
    {
        private HttpConnectionHelper _http = null;

        public LowPowerModeClient()
        {
            _http = new HttpConnectionHelper();
        }

        public void Dispose()
        {
            if (_http != null)
                _http.Dispose();
        }
    }
}
