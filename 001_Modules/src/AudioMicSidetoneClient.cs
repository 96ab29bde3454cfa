using System;
using Ixtelin.Synapse3.Logging;
using Contract.Audio.MicrophoneSidetoneLib;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    ///     This class provides access to the microphone sidetone service.
    ///     All crud operations are accessible from this class.
    /// </summary>
    public partial class AudioMicSidetoneClient : IDisposable
    {
        HttpConnectionHelper _http = null;
        public AudioMicSidetoneClient()
        {
            _http = new HttpConnectionHelper();
        }
        public void Dispose()
        {
            if (_http != null)
                _http.Dispose();
        }

        /// <summary>
        ///     This asynchronous method gets the microphone sidetone vocal details by HID device handle.
        ///     Parameter (long) is the HID device handle to be searched.
        ///     Return type <see cref="MicrophoneSidetone"/> - The microphone sidetone vocal details by HID device handle.
        /// </summary>
        /// <param name="handle">The HID device handle to be searched.</param>
        /// <returns><see cref="MicrophoneSidetone"/> - The microphone sidetone vocal details by HID device handle.</returns>
        public async Task<MicrophoneSidetone> GetByDeviceHandle(long handle)
        {
            // Remains null on non-success, on an empty body and after a logged exception.
            MicrophoneSidetone sidetone = null;
            try
            {
                // Handle 8 gives the route "microphone/sidetones/8" within the audio module.
                await _http.Get<AudioMicSidetoneClient>(Global.ModuleIdentifier.AUDIO, (response) =>
                {
                    if (response.IsSuccessStatusCode())
                    {
                        sidetone = response.ToSingle<MicrophoneSidetone>();
                        if (sidetone != null)
                        {
                            // Stamp the requested handle so UpdateDatabase stores the item under
                            // it rather than under any value in the body.
                            sidetone.DeviceHandle = handle;
                            UpdateDatabase(sidetone);
                        }
                    }
                        
                }, $"{Constants.AudioMicrophoneSidetones.SERVICE}/{handle}");

            }
            catch(Exception ex)
            {
                // Logged and not rethrown, so callers must treat null as a possible failure.
                RzLogger.Fatal<Exception>(ex, $"Error GetByDeviceHandle {handle}");
            }
            return sidetone;
        }
    }
}
