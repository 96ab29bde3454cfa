/*
 * Holds an HttpConnectionHelper for its lifetime, created on construction and released by Dispose;
 * it exposes no requests.
 */
using Ixtelin.Synapse3.Logging;
using System;
using System.Net.Http;
using WebApiContrib.Formatting;

namespace Ixtelin.Synapse3.Common
{
    public class PowerSwitchClient : IDisposable
    {
        private HttpConnectionHelper _http = null;

        public PowerSwitchClient()
        {
            this._http = new HttpConnectionHelper();
        }

        public void Dispose()
        {
            if (this._http != null)
            {
                this._http.Dispose();
            }
        }
    }
}
