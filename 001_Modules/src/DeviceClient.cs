/*
 * Creates an HttpConnectionHelper at construction and disposes it in Dispose; the class exposes no
 * other members.
 */
using System;
using System.Net.Http;
using Logging;
using Contract.Common;

namespace Ixtelin.Synapse3.Common
{
    public class DeviceClient : IDisposable
    {
        private HttpConnectionHelper _http;
        
        public DeviceClient()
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
