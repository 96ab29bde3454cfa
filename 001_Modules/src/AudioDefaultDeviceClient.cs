using System;
using Ixtelin.Synapse3.Logging;
using Contract.Audio.DefaultAudioDeviceLib;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    ///     This class provides access to the default audio device service.
    ///     All crud operations are accessible from this class.
    /// </summary>
    public partial class AudioDefaultDeviceClient
    {
        HttpConnectionHelper _http = null;
        public AudioDefaultDeviceClient()
        {
            _http = new HttpConnectionHelper();
        }

        /// <summary>
        ///     This asynchronous method gets the default audio device details by HID device handle.
        ///     Parameter (long) is the HID device handle to be searched
        ///     Return type <see cref="DefaultAudioDevice"/> - The default audio device details by HID device handle.
        /// </summary>
        /// <param name="handle">The HID device handle to be searched.</param>
        /// <returns><see cref="DefaultAudioDevice"/> - The default audio device details by HID device handle.</returns>
        public async Task<DefaultAudioDevice> GetByDeviceHandle(long handle)
        {
            // Null is returned for a non-success status, an empty result or a logged exception.
            DefaultAudioDevice device = null;
            try
            {
                await _http.Get<AudioDefaultDeviceClient>(Global.ModuleIdentifier.AUDIO, (response) =>
                {
                    if (response.IsSuccessStatusCode())
                    {
                        device = response.ToSingle<DefaultAudioDevice>();
                        if (device != null)
                        {
                            // Overwrite with the requested handle so the cache entry is keyed by
                            // it.
                            device.DeviceHandle = handle;
                            UpdateDatabase(device);
                        }
                    }
                        
                }, $"{Constants.AudioDefaultDevices.SERVICE}/{handle}");

            }
            catch(Exception ex)
            {
                RzLogger.Fatal<Exception>(ex, $"Error GetByDeviceHandle {handle}");

            }
            return device;
        }

        /// <summary>
        ///     This asynchronous method save the default audio device details.
        ///     Parameter (DefaultAudioDevice) is the default audio device item to be saved.
        /// </summary>
        /// <param name="item">The default audio device item to be saved.</param>
        public async Task<bool> Set(DefaultAudioDevice item)
        {
            // Only a success response sets this; failures and exceptions leave it false.
            bool isSuccess = false;
            try
            {
                // The route is built inside the try, so a null item throws here, is logged, and
                // false is returned. For handle 42 the route is "defaultdevices/42".
                await _http.Put<AudioDefaultDeviceClient>($"{Constants.AudioDefaultDevices.SERVICE}/{item.DeviceHandle}", Global.ModuleIdentifier.AUDIO, item, (response) =>
                {
                    if (response.IsSuccessStatusCode()) //Update local database
                    {
                        // The cache is updated only after the service accepts the write, and it
                        // stores the caller's own object.
                        UpdateDatabase(item);
                        isSuccess = true;
                    }
                });
            }
            catch(Exception ex)
            {
                RzLogger.Fatal<Exception>(ex, "Error Set");
            }
            return isSuccess;

        }
    }
}
