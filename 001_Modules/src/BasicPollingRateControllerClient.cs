/*
 * Reads a device's basic polling-rate settings over HTTP. The constructor creates one
 * HttpConnectionHelper that every call shares, GetByDeviceHandle builds a route from the device
 * handle and deserializes the reply, and Dispose releases the helper, so calls belong before
 * Dispose.
 */
using Contract.Basic.PollingRate;
using Logging;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixtelin.Synapse3.Common
{
    public class BasicPollingRateControllerClient : IDisposable
    {
        private HttpConnectionHelper _http = null;

        public BasicPollingRateControllerClient()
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
        /// Never throws to the caller. A non-success status or any exception yields the freshly
        /// constructed BasicPollingRate, so callers can't tell a failed request from default
        /// values.
        /// </summary>
        public async Task<BasicPollingRate> GetByDeviceHandle(long handle)
        {
            BasicPollingRate basicPollingRate = new BasicPollingRate();
            string relativePath = string.Empty;
            try
            {
                relativePath = $"/{BasicPollingRate.RZSYNAPSEMODULECONTROLLER}/{handle}/{BasicPollingRate.RZBASICPOLLINGRATECONTROLLER}";

                using (HttpResponseMessage response = await _http.HttpGetAsync(relativePath))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        basicPollingRate = await _http.Deserialize<BasicPollingRate>(response.Content);
                    }

                    return basicPollingRate;
                }

            }
            catch (System.Exception ex)
            {
                Logger.Error($"Error: {ex}");
            }

            return basicPollingRate;
        }

    }
}
