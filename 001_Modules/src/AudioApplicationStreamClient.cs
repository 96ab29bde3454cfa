using System;
using Ixtelin.Synapse3.Logging;
using System.Net.Http;
using System.Threading.Tasks;
using Contract.Audio.ApplicationStreamsLib;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    ///     This class provides access to the audio application streams service.
    ///     All crud operations are accessible from this class.
    /// </summary>
    public partial class AudioApplicationStreamClient : IDisposable
    {
        HttpConnectionHelper _http = null;
        public AudioApplicationStreamClient()
        {
            _http = new HttpConnectionHelper();
        }
        public void Dispose()
        {
            if (_http != null)
                _http.Dispose();
        }

        /// <summary>
        ///     This asynchronous method gets the audio application streams details by HID device handle.
        ///     Parameter (long) is the HID device handle to be searched.
        ///     Return type <see cref="ApplicationStreams"/> - The audio application streams details by HID device handle.
        /// </summary>
        /// <param name="handle">The HID device handle to be searched.</param>
        /// <returns><see cref="ApplicationStreams"/> - The audio application streams details by HID device handle.</returns>
        public async Task<ApplicationStreams> Get(long handle)
        {
            ApplicationStreams application = null;
            try
            {
                await _http.Get<AudioApplicationStreamClient>(Global.ModuleIdentifier.AUDIO, (response) =>
                {
                    if (response.IsSuccessStatusCode())
                    {
                        application = response.ToSingle<ApplicationStreams>();
                        if (application != null)
                        {
                            application.DeviceHandle = handle;
                            UpdateDatabase(application);
                        }
                    }
                        
                }, $"{Constants.AudioApplicationStreams.SERVICE}/{handle}");

            }
            catch (Exception ex)
            {
                RzLogger.Fatal<Exception>(ex, $"Error Get {handle}");
            }
            return application;
        }
    }
}
