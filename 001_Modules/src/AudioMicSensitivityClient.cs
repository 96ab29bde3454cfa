using System;
using Ixtelin.Synapse3.Logging;
using Contract.Audio.MicrophoneSensitivityLib;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    ///     This class provides access to the microphone sensitivity service.
    ///     All crud operations are accessible from this class.
    /// </summary>
    public partial class AudioMicSensitivityClient : IDisposable
    {
        HttpConnectionHelper _http = null;
        public AudioMicSensitivityClient()
        {
            _http = new HttpConnectionHelper();
        }
        public void Dispose()
        {
            if (_http != null)
                _http.Dispose();
        }

        /// <summary>
        ///     This asynchronous method gets the microphone sensitivity vocal details by HID device handle.
        ///     Parameter (long) is the HID device handle to be searched.
        ///     Return type <see cref="MicrophoneSensitivity"/> - The microphone sensitivity vocal details by HID device handle.
        /// </summary>
        /// <param name="handle">The HID device handle to be searched.</param>
        /// <returns><see cref="MicrophoneSensitivity"/> - The microphone sensitivity vocal details by HID device handle.</returns>
        public async Task<MicrophoneSensitivity> GetByDeviceHandle(long handle)
        {
            // Null is the result for any failure as well as for an empty response.
            MicrophoneSensitivity sensitivity = null;
            try
            {
                // For handle 8 this requests "microphone/sensitivities/8"; the callback fills the
                // result before it is returned.
                await _http.Get<AudioMicSensitivityClient>(Global.ModuleIdentifier.AUDIO, (response) =>
                {
                    if (response.IsSuccessStatusCode())
                    {
                        sensitivity = response.ToSingle<MicrophoneSensitivity>();
                        // Only a non-null item is stamped and cached, so an empty success response
                        // changes nothing.
                        if (sensitivity != null)
                        {
                            // Overwrite the body's handle so the cache entry matches the handle
                            // requested.
                            sensitivity.DeviceHandle = handle;
                            UpdateDatabase(sensitivity);
                        }
                    }
                        
                }, $"{Constants.AudioMicrophoneSensitivities.SERVICE}/{handle}");

            }
            catch(Exception ex)
            {
                // The error is logged and swallowed; null is returned.
                RzLogger.Fatal<Exception>(ex, $"Error GetByDeviceHandle {handle}");
            }
            return sensitivity;
        }
    }
}
