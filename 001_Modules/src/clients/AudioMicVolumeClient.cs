/*
 * Reads a device's microphone volume from Core Services. The endpoint is built from the volume
 * feature, the get-by-handle action and the handle, then fetched with a connection helper owned by
 * this instance.
 */
namespace Ixtelin.Synapse3.Common {
    using Contract.Audio.MicrophoneVolumeLib;
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;

    public class AudioMicVolumeClient : IDisposable {

        private HttpConnectionHelper _http = null;

        public AudioMicVolumeClient() {
            _http = new HttpConnectionHelper();
        }

        public void Dispose() {
            if (_http != null) {
                _http.Dispose();
            }
        }

        public async Task<Contract.Audio.MicrophoneVolumeLib.MicrophoneVolume> GetByDeviceHandle(long handle) {
            string endpoint = CoreServicesURLHelper.GetCoreServicesEndpoint(CoreServicesURLHelper.CoreServicesFeature.Audio_MicVolume, CoreServicesURLHelper.Action.GetByDeviceHandle, args: handle);
            // Exceptions from the request or from deserialization are not caught here and reach
            // the caller.
            HttpResponseMessage response = await _http.GetAsync(endpoint);
            if (response.IsSuccessStatusCode) {
                return await _http.ReadToObjectAsync<Contract.Audio.MicrophoneVolumeLib.MicrophoneVolume>(response);
            } else {
                // A failed status returns null, not an exception.
                return null;
            }
        }
    }
}
