/*
 * Retrieves a device's microphone volume normalization settings from Core Services as a contract
 * object. It uses a request-then-deserialize flow through a helper that this instance creates and
 * releases.
 */
namespace Ixtelin.Synapse3.Common {
    using Contract.Audio.MicrophoneVolumeNormalizationLib;
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;

    public class AudioMicVolumeNormalizationClient : IDisposable {

        private HttpConnectionHelper _http = null;

        public AudioMicVolumeNormalizationClient() {
            _http = new HttpConnectionHelper();
        }

        /// <summary>
        /// _http is private, so this is the only place in the class that releases the helper the
        /// constructor created.
        /// </summary>
        public void Dispose() {
            if (_http != null) {
                _http.Dispose();
            }
        }

        public async Task<Contract.Audio.MicrophoneVolumeNormalizationLib.MicrophoneVolumeNormalization> GetByDeviceHandle(long handle) {
            string endpoint = CoreServicesURLHelper.GetCoreServicesEndpoint(CoreServicesURLHelper.CoreServicesFeature.Audio_MicVolumeNormalization, CoreServicesURLHelper.Action.GetByDeviceHandle, args: handle);
            HttpResponseMessage response = await _http.GetAsync(endpoint);
            // Only a success status is deserialized into the contract type; the body of a failed
            // response is never read.
            if (response.IsSuccessStatusCode) {
                return await _http.ReadToObjectAsync<Contract.Audio.MicrophoneVolumeNormalizationLib.MicrophoneVolumeNormalization>(response);
            } else {
                return null;
            }
        }
    }
}
