/*
 * Fetches a device's basic acceleration data from Core Services over HTTP. One
 * HttpConnectionHelper is created in the constructor and released by Dispose. GetByDeviceHandle
 * builds the endpoint from the feature, the action and the handle, issues a GET, and parses the
 * body into the result.
 */
namespace Ixtelin.Synapse3.Common {
    using Contract.Basic.Acceleration;
    using System;
    using System.Net.Http;
    using System.Runtime.Serialization.Json;
    using System.Threading.Tasks;

    /// <summary>
    /// Core Services Client for Acceleration Controller
    /// </summary>
    public class BasicAccelerationControllerClient : IDisposable {

        /// <summary>
        /// Http Connection Helper for Core Services.
        /// </summary>
        private HttpConnectionHelper _http = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public BasicAccelerationControllerClient() {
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

        public async Task<BasicAcceleration> GetByDeviceHandle(long handle) {
            // Starts with a new default instance, so callers get a non-null object even when the
            // request fails or returns a non-success status.
            BasicAcceleration accel = new BasicAcceleration();
            try {
                string endpoint = CoreServicesURLHelper.GetCoreServicesEndpoint(CoreServicesURLHelper.CoreServicesFeature.Basic_Acceleration, CoreServicesURLHelper.Action.GetByDeviceHandle, args: handle);
                HttpResponseMessage response = await _http.GetAsync(endpoint);
                if (response.IsSuccessStatusCode) {
                    accel = await _http.ReadToObjectAsync<BasicAcceleration>(response);
                }
            } catch(Exception e) {
                // Any failure, including building the URL or parsing the body, is logged here
                // instead of thrown, and the default instance is returned.
                Ixtelin.Synapse3.Logging.RzLogger.WriteLine(e.ToString());
            }
            return accel;
        }
    }
}
