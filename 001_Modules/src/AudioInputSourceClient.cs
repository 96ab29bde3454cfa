using System;
using Ixtelin.Synapse3.Logging;
using System.Net.Http;
using System.Threading.Tasks;
using Contract.Audio.InputSourceLib;


namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    ///     This class provides access to the audio input source (Microphone in/out) service.
    ///     All crud operations are accessible from this class.
    /// </summary>
    public partial class AudioInputSourceClient : IDisposable
    {
        HttpConnectionHelper _http = null;
        public AudioInputSourceClient()
        {
            _http = new HttpConnectionHelper();
        }
        public void Dispose()
        {
            if (_http != null)
                _http.Dispose();
        }

        /// <summary>
        ///     This asynchronous method gets the audio input source details by HID device handle.
        ///     Parameter (long) is the HID device handle to be searched.
        ///     Return type <see cref="InputSource"/> - The audio input source details by HID device handle.
        /// </summary>
        /// <param name="handle">The HID device handle to be searched.</param>
        /// <returns><see cref="InputSource"/> - The audio input source details by HID device handle.</returns>
        public async Task<InputSource> GetByDeviceHandle(long handle)
        {
            // Null unless a success response yields an item; errors are swallowed after logging.
            InputSource source = null;
            try
            {
                // Handle 3 requests "inputsources/3" in the audio module.
                await _http.Get<AudioInputSourceClient>(Global.ModuleIdentifier.AUDIO, (response) =>
                {
                    if (response.IsSuccessStatusCode())
                    {
                        source = response.ToSingle<InputSource>();

                        if (source != null)
                        {
                            // Set before UpdateDatabase, which files the item under DeviceHandle;
                            // otherwise the key would be whatever the body held.
                            source.DeviceHandle = handle;
                            UpdateDatabase(source);
                        }
                    }
                }, $"{Constants.AudioInputSources.SERVICE}/{handle}");

            }
            catch (Exception ex)
            {
                RzLogger.Fatal<Exception>(ex, $"Error GetByDeviceHandle {handle}");
            }
            // A null result does not say whether the request failed or the device had no data.
            return source;
        }
    }
}
