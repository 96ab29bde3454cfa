/*
 * Fetches a device's default mappings over HTTP, using one HttpConnectionHelper that the
 * constructor creates and Dispose releases.
 */
using Contract.DefaultMappingsLib;
using Logging;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixtelin.Synapse3.Common
{
    public class DefaultMappingClient : IDisposable
    {
        private HttpConnectionHelper _http = null;

        public DefaultMappingClient()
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
        /// Never throws. A non-success status returns the newly constructed DefaultMappings, and an
        /// exception is logged and then returns that same default, so an empty mapping set and a
        /// failed request look alike.
        /// </summary>
        public async Task<DefaultMappings> GetByDeviceHandle(long handle)
        {
            DefaultMappings defaultMappings = new DefaultMappings();
            string relativePath = string.Empty;
            try
            {
                // For handle 3 the route is
                // /{RZSYNAPSEMODULECONTROLLER}/3/{RZDEFAULTMAPPINGSCONTROLLER}, with both outer
                // segments taken from DefaultMappings constants.
                relativePath = $"/{DefaultMappings.RZSYNAPSEMODULECONTROLLER}/{handle}/{DefaultMappings.RZDEFAULTMAPPINGSCONTROLLER}";

                using (HttpResponseMessage response = await _http.HttpGetAsync(relativePath))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        defaultMappings = await _http.Deserialize<DefaultMappings>(response.Content);
                    }

                    return defaultMappings;
                }

            }
            catch (System.Exception ex)
            {
                Logger.Error($"Error: {ex}");
            }

            return defaultMappings;
        }

    }
}
