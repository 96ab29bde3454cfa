using System;
using Ixtelin.Synapse3.Logging;
using Contract.Audio.MicrophoneAmbientNoiseReductionLib;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    ///     This class provides access to the microphone ambient noise cancellation service.
    ///     All crud operations are accessible from this class.
    /// </summary>
    public partial class AudioMicAmbientNoiseReductionClient : IDisposable
    {
        HttpConnectionHelper _http = null;
        public AudioMicAmbientNoiseReductionClient()
        {
            _http = new HttpConnectionHelper();
        }
        public void Dispose()
        {
            if (_http != null)
                _http.Dispose();
        }

        /// <summary>
        ///     This asynchronous method gets the microphone ambient noise cancellation details by HID device handle.
        ///     Parameter (long) is the HID device handle to be searched.
        ///     Return type <see cref="MicrophoneAmbientNoiseReduction"/> - The microphone ambient noise cancellation details by HID device handle.
        /// </summary>
        /// <param name="handle">The HID device handle to be searched.</param>
        /// <returns><see cref="MicrophoneAmbientNoiseReduction"/> - The microphone ambient noise cancellation details by HID device handle.</returns>
        public async Task<MicrophoneAmbientNoiseReduction> GetByDeviceHandle(long handle)
        {
            // Stays null for a non-success status, an empty body or a logged exception.
            MicrophoneAmbientNoiseReduction noiseReduction = null;
            try
            {
                // The route for handle 12 is "microphone/ambientnoisereductions/12", relative to
                // the audio module.
                await _http.Get<AudioMicAmbientNoiseReductionClient>(Global.ModuleIdentifier.AUDIO, (response) =>
                {
                    if (response.IsSuccessStatusCode())
                    {
                        noiseReduction = response.ToSingle<MicrophoneAmbientNoiseReduction>();
                        // A success response with no item leaves the cache untouched.
                        if (noiseReduction != null)
                        {
                            // The requested handle overrides the body's value so the cache is
                            // keyed by what was asked for.
                            noiseReduction.DeviceHandle = handle;
                            UpdateDatabase(noiseReduction);
                        }
                    }
                        
                }, $"{Constants.AudioMicrophoneAmbientNoiseReductions.SERVICE}/{handle}");

            }
            catch(Exception ex)
            {
                // Exceptions reaching this point are logged and not rethrown.
                RzLogger.Fatal<Exception>(ex, $"Error GetByDeviceHandle {handle}");
            }
            return noiseReduction;
        }
    }
}
