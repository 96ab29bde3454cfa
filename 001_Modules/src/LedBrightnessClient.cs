/*
 * Reads one device's LED brightness over HTTP. GetByDeviceHandle builds the path from the handle,
 * sends a GET through the helper, and deserializes the body only when the status is a success. A
 * failure status returns null. Any exception is logged with SimpleLogger.Err and also returns
 * null.
 */
using Contract.LedBrightnessLib;
using System;
using System.Net.Http;
using System.Threading.Tasks;
namespace Ixtelin.Synapse3.Common
{
    public class LedBrightnessClient : IDisposable
    {
        private HttpConnectionHelper _http = null;

        public LedBrightnessClient()
        {
            _http = new HttpConnectionHelper();
        }

        public void Dispose()
        {
            if (_http != null)
                _http.Dispose();
        }

        public async Task<LedBrightness> GetByDeviceHandle(long handle)
        {
            LedBrightness ledBrightness = null;

            try
            {
                // For example, handle 42 gives the path /devices/42/ledbrightness.
                var response = await _http.Get(string.Format("/devices/{0}/ledbrightness", handle));
                if (response.IsSuccessStatusCode)
                {
                    var json = await response.Content.ReadAsStringAsync();
                    ledBrightness = await _http.Deserialize<LedBrightness>(json);
                }
            }
            catch (Exception ex)
            {
                SimpleLogger.Err(ex);
            }

            return ledBrightness;
        }
    }
}
