namespace Ixtelin.Synapse3.Common {
    using System;
    using System.Net.Http;
    using System.Runtime.Serialization.Json;

    public class BasicLedControllerClient : IDisposable {

        /// <summary>
        /// Http Connection Helper for Core Services.
        /// </summary>
        private HttpConnectionHelper _http = null;

        public BasicLedControllerClient() {
            _http = new HttpConnectionHelper();
        }

        /// <summary>
        /// Dispose all resources.
        /// </summary>
        public void Dispose() {
            if (_http != null) {
                _http.Dispose();
            }
        }
    }
}
