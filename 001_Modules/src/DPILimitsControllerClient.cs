/*
 * Creates and owns an HttpConnectionHelper, releasing it in Dispose; it defines no request
 * methods.
 */
using System;
using System.Net.Http;

namespace Ixtelin.Synapse3.Common
{
    public class DPILimitsControllerClient : IDisposable
    {
        private HttpConnectionHelper _http = null;

        public DPILimitsControllerClient()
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
