/*
 * Fetches the current game volume for a device handle from a REST endpoint through
 * HttpConnectionHelper's client, which the class creates and disposes. The JSON body is
 * deserialized into SpeakerVolumeGameJson on a separate task and its Value converted through
 * FromDTO. A non-success status yields null, while network or parsing exceptions reach the caller.
 */
using Contract.Audio.SpeakerVolumeGameLib;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    /// A lightweight REST client
    /// </summary>
    public class SpeakerVolumeGameClient : IDisposable
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public SpeakerVolumeGameClient()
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


        public async Task<SpeakerVolumeGame> GetByDeviceHandle(long handle)
        {
            SpeakerVolumeGame volumeGame = null;

            string request = $"api/speakervolumegame/currentvolumegame/?handle={handle}";

            using (HttpResponseMessage response = await _http.Client.GetAsync(request))
            {
                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync();
                    // Parsing runs as its own task and is awaited, so the calling thread is not
                    // held while the JSON is read.
                    var formatedsetting = await Task.Factory.StartNew(() => JsonConvert.DeserializeObject<SpeakerVolumeGameJson>(content));
                    volumeGame = SpeakerVolumeGame.FromDTO(formatedsetting.Value);
                }
            }

            return volumeGame;
        }
    }
}
