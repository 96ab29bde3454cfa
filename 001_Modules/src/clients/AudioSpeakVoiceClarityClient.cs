/*
 * Fetches speaker voice clarity settings for one device from Core Services. A successful HTTP
 * response becomes the contract object and any other status becomes null.
 */
namespace Ixtelin.Synapse3.Common {
    using Contract.Audio.SpeakerVoiceClarityLib;
    using System;
    using System.Net.Http;
    using System.Runtime.Serialization.Json;
    using System.Threading.Tasks;

    public class AudioSpeakVoiceClarityClient : IDisposable {

        private HttpConnectionHelper _http = null;

        public AudioSpeakVoiceClarityClient() {
            _http = new HttpConnectionHelper();
        }

        public void Dispose() {
            if (_http != null) {
                _http.Dispose();
            }
        }

        public async Task<Contract.Audio.SpeakerVoiceClarityLib.SpeakerVoiceClarity> GetByDeviceHandle(long handle) {
            // Nothing is cached, so each call builds the endpoint and sends a fresh request.
            string endpoint = CoreServicesURLHelper.GetCoreServicesEndpoint(CoreServicesURLHelper.CoreServicesFeature.Audio_SpkVoiceClarity, CoreServicesURLHelper.Action.GetByDeviceHandle, args: handle);
            // Exceptions from the GET or from reading the body are not handled here and propagate
            // to the awaiting caller.
            HttpResponseMessage response = await _http.GetAsync(endpoint);
            if (response.IsSuccessStatusCode) {
                return await _http.ReadToObjectAsync<Contract.Audio.SpeakerVoiceClarityLib.SpeakerVoiceClarity>(response);
            } else {
                // Null signals a non-success status.
                return null;
            }
        }
    }
}
