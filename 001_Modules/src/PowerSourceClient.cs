/*
 * Only owns an HttpConnectionHelper: it is created in the constructor and disposed in Dispose; no
 * endpoint is called here.
 */
using Ixtelin.Synapse3.Logging;
using System;
using System.Net.Http;
using WebApiContrib.Formatting;

namespace Ixtelin.Synapse3.Common
{
    public class PowerSourceClient : IDisposable
    {
        private HttpConnectionHelper _http = null;

        public PowerSourceClient()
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
