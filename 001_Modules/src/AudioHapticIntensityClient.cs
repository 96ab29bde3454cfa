using System;
using Ixtelin.Synapse3.Logging;
using Contract.Audio.HapticIntensityLib;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    ///     This class provides access to the audio haptic intensity service.
    ///     All crud operations are accessible from this class.
    /// </summary>
    public partial class AudioHapticIntensityClient : IDisposable
    {
        HttpConnectionHelper _http = null;
        public AudioHapticIntensityClient()
        {
            _http = new HttpConnectionHelper();
        }
        public void Dispose()
        {
            if (_http != null)
                _http.Dispose();
        }

        /// <summary>
        ///     This asynchronous method gets the audio haptic intensity details by HID device handle.
        ///     Parameter (long) is the HID device handle to be searched.
        ///     Return type <see cref="HapticIntensity"/> - The audio haptic intensity details by HID device handle.
        /// </summary>
        /// <param name="handle">The HID device handle to be searched.</param>
        /// <returns><see cref="HapticIntensity"/> - The audio haptic intensity details by HID device handle.</returns>
        public async Task<HapticIntensity> GetByDeviceHandle(long handle)
        {
            // Set inside the response callback; it stays null on non-success, an empty body or an
            // exception.
            HapticIntensity intensity = null;
            try
            {
                // The result is read after this await, so it holds whatever the callback assigned
                // by then. The route for handle 5 is "hapticintensities/5".
                await _http.Get<AudioHapticIntensityClient>(Global.ModuleIdentifier.AUDIO, (response) =>
                {
                    if (response.IsSuccessStatusCode())
                    {
                        intensity = response.ToSingle<HapticIntensity>();

                        if (intensity != null)
                        {
                            // Stamp the requested handle before caching, since UpdateDatabase keys
                            // on DeviceHandle.
                            intensity.DeviceHandle = handle;
                            UpdateDatabase(intensity);
                        }
                    }
                        
                }, $"{Constants.AudioHapticIntensities.SERVICE}/{handle}");

            }
            catch (Exception ex)
            {
                // Logged at fatal level but not rethrown; the caller just sees null.
                RzLogger.Fatal<Exception>(ex, $"Error GetByDeviceHandle {handle}");
            }
            return intensity;
        }
    }
}
