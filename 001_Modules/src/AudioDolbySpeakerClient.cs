using System;
using Ixtelin.Synapse3.Logging;
using Contract.Audio.DolbySpeakerLib;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    ///     This class provides access to the audio dolby speaker service.
    ///     All crud operations are accessible from this class.
    /// </summary>
    public partial class AudioDolbySpeakerClient : IDisposable
    {
        HttpConnectionHelper _http = null;
        public AudioDolbySpeakerClient()
        {
            _http = new HttpConnectionHelper();
        }
        /// <summary>
        /// Guarded so Dispose does nothing if the helper was never created.
        /// </summary>
        public void Dispose()
        {
            if (_http != null)
                _http.Dispose();
        }

        /// <summary>
        ///     This asynchronous method gets the audio dolby speakers details by HID device handle.
        ///     Parameter (long) is the HID device handle to be searched.
        ///     Return type <see cref="DolbySpeaker"/> - The audio dolby speakers details by HID device handle.
        /// </summary>
        /// <param name="handle">The HID device handle to be searched.</param>
        /// <returns><see cref="DolbySpeaker"/> - The audio dolby speakers details by HID device handle.</returns>
        public async Task<DolbySpeaker> GetByDeviceHandle(long handle)
        {
            // Remains null unless the service answers with success and a non-null body; exceptions
            // are logged and also yield null.
            DolbySpeaker speaker = null;
            try
            {
                // For handle 42 the route within the audio module is "speaker/dolbyons/42".
                await _http.Get<AudioDolbySpeakerClient>(Global.ModuleIdentifier.AUDIO, (response) =>
                {
                    if (response.IsSuccessStatusCode())
                    {
                        speaker = response.ToSingle<DolbySpeaker>();
                        if(speaker != null)
                        {
                            // The handle from the request wins over any in the body, keeping the
                            // cache key consistent.
                            speaker.DeviceHandle = handle;
                            UpdateDatabase(speaker);
                        }
                    }
                        
                }, $"{Constants.AudioSpeakerDolbyOns.SERVICE}/{handle}");

            }
            catch(Exception ex)
            {
                RzLogger.Fatal<Exception>(ex, $"Error GetByDeviceHandle {handle}");
            }
            return speaker;
        }
    }
}
