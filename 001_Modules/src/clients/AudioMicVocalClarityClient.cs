/*
 * Fetches the microphone vocal clarity settings for one device from Core Services over HTTP. The
 * constructor creates one connection helper, every call reuses it, and Dispose releases it.
 */
namespace Ixtelin.Synapse3.Common {
    using Contract.Audio.MicrophoneVocalClarityLib;
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;

    public class AudioMicVocalClarityClient : IDisposable {

        private HttpConnectionHelper _http = null;

        public AudioMicVocalClarityClient() {
            _http = new HttpConnectionHelper();
        }

        public void Dispose() {
            if (_http != null) {
                _http.Dispose();
            }
        }

        /// <summary>
        /// The handle is passed as the endpoint argument, so each device handle maps to its own
        /// URL.
        /// </summary>
        public async Task<Contract.Audio.MicrophoneVocalClarityLib.MicrophoneVocalClarity> GetByDeviceHandle(long handle) {
            string endpoint = CoreServicesURLHelper.GetCoreServicesEndpoint(CoreServicesURLHelper.CoreServicesFeature.Audio_MicVocalClarity, CoreServicesURLHelper.Action.GetByDeviceHandle, args: handle);
            HttpResponseMessage response = await _http.GetAsync(endpoint);
            if (response.IsSuccessStatusCode) {
                return await _http.ReadToObjectAsync<Contract.Audio.MicrophoneVocalClarityLib.MicrophoneVocalClarity>(response);
            } else {
                // Any non-success status, whatever its code, yields null instead of throwing, so
                // callers must check for null.
                return null;
            }
        }
    }
}
