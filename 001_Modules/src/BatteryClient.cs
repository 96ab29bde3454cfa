/*
 * Fetches a device's battery state over HTTP through one HttpConnectionHelper that the client
 * creates in its constructor and releases in Dispose.
 */
using Contract.BatteryLib;
using Logging;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixtelin.Synapse3.Common
{
    public class BatteryClient : IDisposable
    {
        private HttpConnectionHelper _http = null;

        public BatteryClient()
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
        /// Errors are swallowed here: a failed status returns the default Battery, and an exception
        /// is logged and also returns it.
        /// </summary>
        public async Task<Battery> GetByDeviceHandle(long handle)
        {
            Battery battery = new Battery();
            string relativePath = string.Empty;
            try
            {
                // For handle 7 the route is /{RZSYNAPSEMODULECONTROLLER}/7/{RZBATTERYCONTROLLER},
                // with both outer segments taken from constants on Battery.
                relativePath = $"/{Battery.RZSYNAPSEMODULECONTROLLER}/{handle}/{Battery.RZBATTERYCONTROLLER}";

                using (HttpResponseMessage response = await _http.HttpGetAsync(relativePath))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        battery = await _http.Deserialize<Battery>(response.Content);
                    }

                    return battery;
                }

            }
            catch (System.Exception ex)
            {
                Logger.Error($"Error: {ex}");
            }

            return battery;
        }

    }
}
