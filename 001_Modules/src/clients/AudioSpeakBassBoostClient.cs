/*
 * Requests a speaker's bass boost settings by device handle from Core Services. It returns them
 * deserialized, or null on a failed status.
 */
namespace Ixtelin.Synapse3.Common {
    using Contract.Audio.SpeakerBassBoostLib;
    using System;
    using System.Net.Http;
    using System.Runtime.Serialization.Json;
    using System.Threading.Tasks;

    public class AudioSpeakBassBoostClient : IDisposable {

        private HttpConnectionHelper _http = null;

        public AudioSpeakBassBoostClient() {
            _http = new HttpConnectionHelper();
        }

        public void Dispose() {
            if (_http != null) {
                _http.Dispose();
            }
        }

        public async Task<Contract.Audio.SpeakerBassBoostLib.SpeakerBassBoost> GetByDeviceHandle(long handle) {
            string endpoint = CoreServicesURLHelper.GetCoreServicesEndpoint(CoreServicesURLHelper.CoreServicesFeature.Audio_BassBoost, CoreServicesURLHelper.Action.GetByDeviceHandle, args: handle);
            // Awaiting the GET first lets the status be checked before any body is read.
            // Exceptions from the request are not caught, so they propagate.
            HttpResponseMessage response = await _http.GetAsync(endpoint);
            if (response.IsSuccessStatusCode) {
                return await _http.ReadToObjectAsync<Contract.Audio.SpeakerBassBoostLib.SpeakerBassBoost>(response);
            } else {
                // Null here means the service answered with a non-success status.
                return null;
            }
        }
    }
}
