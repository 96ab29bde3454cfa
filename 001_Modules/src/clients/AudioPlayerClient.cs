namespace Ixtelin.Synapse3.Common
{
    using Contract.Audio.ApplicationStreamsLib;
    using System;
    using System.Net.Http;
    using System.Runtime.Serialization.Json;

    /// <summary>
    /// Core Services Client for Audio Player.
    /// </summary>
    public class AudioPlayerClient : IDisposable
    {

        /// <summary>
        /// Http Connection Helper for Core Services.
        /// </summary>
        private HttpConnectionHelper _http = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public AudioPlayerClient()
        {
            _http = new HttpConnectionHelper();
        }

        /// <summary>
        /// Dispose all resources.
        /// </summary>
        public void Dispose()
        {
            if (_http != null)
            {
                _http.Dispose();
            }
        }
    }
}
