/*
 * Owns an HttpConnectionHelper for its lifetime: created in the constructor and disposed in
 * Dispose if set. No requests are defined.
 */
using Contract.Common;
using System;
using System.Net.Http;

namespace Ixtelin.Synapse3.Common
{
    public class MappingStateClient : IDisposable
    {
        private HttpConnectionHelper _http = null;

        public MappingStateClient()
        {
            _http = new HttpConnectionHelper();
        }
        public void Dispose()
        {
            if(_http != null)
            {
                _http.Dispose();
            }
        }
    }
}
