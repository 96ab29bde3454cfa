/*
 * Holds one HttpConnectionHelper, created when the client is constructed and released by Dispose.
 * The class issues no requests of its own, so that helper is its only state.
 */
namespace Ixtelin.Synapse3.Common {
    using System;
    using System.Net.Http;
    using System.Runtime.Serialization.Json;

    public class BasicLedPowerSettingsClient : IDisposable {

        /// <summary>
        /// Http Connection Helper for Core Services.
        /// </summary>
        private HttpConnectionHelper _http = null;

        public BasicLedPowerSettingsClient() {
            _http = new HttpConnectionHelper();
        }

        public void Dispose() {
            if (_http != null) {
                _http.Dispose();
            }
        }
    }
}
