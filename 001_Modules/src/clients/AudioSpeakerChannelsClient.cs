/*
 * Reads a device's speaker channel configuration from Core Services by handle. It works through a
 * connection helper that the client creates on construction and releases on Dispose.
 */
namespace Ixtelin.Synapse3.Common {
    using Contract.Audio.SpeakerChannelsLib;
    using System;
    using System.Net.Http;
    using System.Runtime.Serialization.Json;
    using System.Threading.Tasks;

    public class AudioSpeakerChannelsClient : IDisposable {

        private HttpConnectionHelper _http = null;

        public AudioSpeakerChannelsClient() {
            _http = new HttpConnectionHelper();
        }

        public void Dispose() {
            if (_http != null) {
                _http.Dispose();
            }
        }

        public async Task<Contract.Audio.SpeakerChannelsLib.SpeakerChannels> GetByDeviceHandle(long handle) {
            string endpoint = CoreServicesURLHelper.GetCoreServicesEndpoint(CoreServicesURLHelper.CoreServicesFeature.Audio_SpkChannels, CoreServicesURLHelper.Action.GetByDeviceHandle, args: handle);
            // Each call issues one GET, and the body is read only when the status indicates
            // success.
            HttpResponseMessage response = await _http.GetAsync(endpoint);
            if (response.IsSuccessStatusCode) {
                return await _http.ReadToObjectAsync<Contract.Audio.SpeakerChannelsLib.SpeakerChannels>(response);
            } else {
                // Any non-success response returns null, so callers cannot tell one failure status
                // from another.
                return null;
            }
        }
    }
}
