/*
 * Reads the Chroma SDK list and toggles its global state over HTTP, both through one
 * HttpConnectionHelper that the constructor creates and Dispose releases. Both methods log and
 * swallow exceptions.
 */
using Contract.ChromaSDKLib;
using Logging;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixtelin.Synapse3.Common
{
    public class ChromaSDKClient : IDisposable
    {
        private HttpConnectionHelper _http = null;
        public ChromaSDKClient()
        {
            _http = new HttpConnectionHelper();
        }
        public void Dispose()
        {
            if (_http != null)
            {
                _http.Dispose();
            }
        }

        /// <summary>
        /// Returns the deserialized ChromaSDK on success. A failed status or an exception leaves
        /// the newly constructed default in place.
        /// </summary>
        public async Task<ChromaSDK> GetList()
        {

            ChromaSDK chromaSDK = new ChromaSDK();
            string relativePath = string.Empty;
            try
            {
                relativePath = $"/{ChromaSDK.CHROMASDK_CONTROLLER}/{ChromaSDK.GETLIST}";

                using (HttpResponseMessage response = await _http.HttpGetAsync(relativePath))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        chromaSDK = await _http.Deserialize<ChromaSDK>(response.Content);
                    }

                    return chromaSDK;
                }

            }
            catch (Exception ex)
            {
                Logger.Error($"Error: {ex}");
            }

            return chromaSDK;

        }

        public async Task SetGlobalState(bool state)
        {

            string relativePath = string.Empty;
            try
            {
                // bool.ToString gives "True" or "False", so true becomes
                // /{CHROMASDK_CONTROLLER}/{SETGLOBALSTATE}/True. The state travels as a GET route
                // segment, not as a body.
                relativePath = $"/{ChromaSDK.CHROMASDK_CONTROLLER}/{ChromaSDK.SETGLOBALSTATE}/{state.ToString()}";

                using (HttpResponseMessage response = await _http.HttpGetAsync(relativePath))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        // The boolean reply is read and discarded, so the caller can't learn
                        // whether the service accepted the change. Only exceptions are logged.
                        _ = await _http.Deserialize<bool>(response.Content);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"Error: {ex}");
            }
        }
    }

}
