/*
 * Looks up speaker sound normalization settings for a device handle. One HttpConnectionHelper per
 * client instance carries every request, and disposing the client disposes it.
 */
namespace Ixtelin.Synapse3.Common {
    using Contract.Audio.SpeakerSoundNormalizationLib;
    using System;
    using System.Net.Http;
    using System.Runtime.Serialization.Json;
    using System.Threading.Tasks;

    public class AudioSpeakSoundNormalizationClient : IDisposable {

        private HttpConnectionHelper _http = null;

        public AudioSpeakSoundNormalizationClient() {
            _http = new HttpConnectionHelper();
        }

        public void Dispose() {
            if (_http != null) {
                _http.Dispose();
            }
        }

        public async Task<Contract.Audio.SpeakerSoundNormalizationLib.SpeakerSoundNormalization> GetByDeviceHandle(long handle) {
            // Builds the URL from the sound normalization feature and the get-by-handle action,
            // with the handle as its argument, then awaits the GET.
            string endpoint = CoreServicesURLHelper.GetCoreServicesEndpoint(CoreServicesURLHelper.CoreServicesFeature.Audio_SndNormalization, CoreServicesURLHelper.Action.GetByDeviceHandle, args: handle);
            HttpResponseMessage response = await _http.GetAsync(endpoint);
            if (response.IsSuccessStatusCode) {
                return await _http.ReadToObjectAsync<Contract.Audio.SpeakerSoundNormalizationLib.SpeakerSoundNormalization>(response);
            } else {
                // All non-success status codes collapse to the same null result.
                return null;
            }
        }
    }
}
