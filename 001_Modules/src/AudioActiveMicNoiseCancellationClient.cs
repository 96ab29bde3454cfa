using System;
using Ixtelin.Synapse3.Logging;
using System.Net.Http;
using System.Threading.Tasks;
using Contract.Audio.ActiveMicNoiseCancellationLib;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    ///     This class provides access to the audio active microphone noise cancellation (active mic noise removal) service.
    ///     All crud operations are accessible from this class.
    /// </summary>
    public partial class AudioActiveMicNoiseCancellationClient : IAudioActiveMicNoiseCancellationClient, IDisposable
    {
        /// <summary>
        /// Owned by this instance and released in Dispose.
        /// </summary>
        HttpConnectionHelper _http = null;
        public AudioActiveMicNoiseCancellationClient()
        {
            _http = new HttpConnectionHelper();
        }
        public void Dispose()
        {
            if (_http != null)
                _http.Dispose();
        }

        /// <summary>
        ///     This method gets all the audio active microphone noise cancellation details.
        /// </summary>
        public async void GetAllActiveAsync()
        {
            try
            {
                await _http.Get<AudioActiveMicNoiseCancellationClient>(Global.ModuleIdentifier.AUDIO, (response) =>
                {
                    if (response.IsSuccessStatusCode())
                    {
                        var list = response.ToMultiple<ActiveMicNoiseCancellation>();
                        foreach (var entity in list)
                            UpdateDatabase(entity);
                    }

                }, $"{Constants.AudioMicrophoneActiveMicNoiseCancellations.SERVICE}/active");
            }
            catch (Exception ex)
            {
                RzLogger.Fatal<Exception>(ex, $"Error GetAllActiveAsync");
            }
        }

        /// <summary>
        ///     This asynchronous method gets the audio active microphone noise cancellation details by HID device handle.
        ///     Parameter (long) is the HID device handle to be searched.
        ///     Return type <see cref="ActiveMicNoiseCancellation"/> - The audio active microphone noise cancellation details by HID device handle.
        /// </summary>
        /// <param name="handle">The HID device handle to be searched.</param>
        /// <returns><see cref="ActiveMicNoiseCancellation"/> - The audio active microphone noise cancellation details by HID device handle.</returns>
        public async Task<ActiveMicNoiseCancellation> GetByDeviceHandleAsync(long handle)
        {
            ActiveMicNoiseCancellation item = null;
            try
            {
                await _http.Get<AudioActiveMicNoiseCancellationClient>(Global.ModuleIdentifier.AECR, (response) =>
                {
                    if (response.IsSuccessStatusCode())
                    {
                        item = response.ToSingle<ActiveMicNoiseCancellation>();
                        if (item != null)
                            item.DeviceHandle = handle;
                    }

                }, $"{Constants.AudioMicrophoneActiveMicNoiseCancellations.SERVICE}/active/{handle}");

            }
            catch (Exception ex)
            {
                RzLogger.Fatal<Exception>(ex, $"Error GetByDeviceHandleAsync {handle}");
            }
            return item;
        }


        /// <summary>
        ///     This asynchronous method save the audio active microphone noise cancellation details.
        ///     Parameter (ActiveMicNoiseCancellationLib.ActiveMicNoiseCancellation) is the audio active microphone noise cancellation item to be saved.
        /// </summary>
        /// <param name="item">The audio active microphone noise cancellation item to be saved.</param>
        public async void SetAsync(ActiveMicNoiseCancellation item)
        {
            try
            {
                await _http.Put<AudioActiveMicNoiseCancellationClient>($"{Constants.AudioMicrophoneActiveMicNoiseCancellations.SERVICE}/active/{item.DeviceHandle}", Global.ModuleIdentifier.AECR, item, (response) =>
                {
                    if (response.IsSuccessStatusCode()) //Update local database
                        UpdateDatabase(item);
                });
            }
            catch(Exception ex)
            {
                RzLogger.Fatal<Exception>(ex, $"Error SetAsync");
            }
        }
    }
}
