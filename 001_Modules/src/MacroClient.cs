/*
 * Holds one HttpConnectionHelper, created on construction and disposed by Dispose when present.
 * The class defines no requests.
 */
using Contract.MacroLib;
using System;
using System.Net.Http;

namespace Ixtelin.Synapse3.Common
{
    public class MacroClient : IDisposable
    {
        private HttpConnectionHelper _http = null;

        public MacroClient()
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
