/*
 * Fetches the current speaker volume for a device handle from a REST endpoint through
 * HttpConnectionHelper's client, which the class creates and disposes. The JSON body is
 * deserialized into SpeakerVolumeJson on a separate task and its Value converted through FromDTO.
 * A non-success status yields null, while network or parsing exceptions reach the caller.
 */
using Contract.Audio.SpeakerVolumeLib;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    /// A lightweight REST client
    /// </summary>
    public class SpeakerVolumeClient : IDisposable
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public SpeakerVolumeClient()
        {
            _http = new HttpConnectionHelper();
        }
        HttpConnectionHelper _http = null;
        #region IDisposable

        /// <summary>
        /// IDisposable implementation
        /// </summary>
        public void Dispose()
        {
            if (_http != null)
            {
                _http.Dispose();
            }
        }
        #endregion IDisposable

        public async Task<SpeakerVolume> GetByDeviceHandle(long handle)
        {
            SpeakerVolume volume = null;

            string request = $"api/SpeakerVolume/getcurrentvolume/?handle={handle}";

            using (HttpResponseMessage response = await _http.Client.GetAsync(request))
            {
                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync();
                    // Parsing runs as its own task and is awaited, so the calling thread is not
                    // held while the JSON is read.
                    var formatedsetting = await Task.Factory.StartNew(() => JsonConvert.DeserializeObject<SpeakerVolumeJson>(content));
                    volume = SpeakerVolume.FromDTO(formatedsetting.Value);
                }
            }
            return volume;
        }
    }
}
