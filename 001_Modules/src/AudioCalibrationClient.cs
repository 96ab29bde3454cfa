using System;
using Ixtelin.Synapse3.Logging;
using Contract.Audio.CalibrationLib;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    ///     This class provides access to the audio calibration (hardware calibration) service.
    ///     All crud operations are accessible from this class.
    /// </summary>
    public partial class AudioCalibrationClient : IDisposable
    {
        /// <summary>
        /// Owned by this client: created in the constructor and released in Dispose.
        /// </summary>
        HttpConnectionHelper _http = null;
        public AudioCalibrationClient()
        {
            _http = new HttpConnectionHelper();
        }
        public void Dispose()
        {
            if (_http != null)
                _http.Dispose();
        }

        /// <summary>
        ///     This asynchronous method gets the audio calibration details by HID device handle.
        ///     Parameter (long) is the HID device handle to be searched.
        ///     Return type <see cref="Calibration"/> - The audio calibration details by HID device handle.
        /// </summary>
        /// <param name="handle">The HID device handle to be searched.</param>
        /// <returns><see cref="Calibration"/> - The audio calibration details by HID device handle.</returns>
        public async Task<Calibration> GetByDeviceHandle(long handle)
        {
            // Stays null on a non-success status, an empty result or any exception, so callers
            // cannot tell these cases apart.
            Calibration calibration = null;
            try
            {
                await _http.Get<AudioCalibrationClient>(Global.ModuleIdentifier.AUDIO, (response) =>
                {
                    if (response.IsSuccessStatusCode())
                    {
                        calibration = response.ToSingle<Calibration>();
                        if (calibration != null)
                        {
                            // The requested handle replaces whatever the response carried, so the
                            // cache key always matches the handle asked for.
                            calibration.DeviceHandle = handle;
                            UpdateDatabase(calibration);
                        }
                    }
                        
                }, $"{Constants.AudioMicrophoneCalibrations.SERVICE}/{handle}");

            }catch(Exception ex)
            {
                // Errors are logged and swallowed; the method then returns null instead of
                // throwing.
                RzLogger.Fatal<Exception>(ex, $"Error GetByDeviceHandle {handle}");
            }
            return calibration;
        }
    }
}
