/*
 * Reads the LED brightness of one region of a device over HTTP. Both the handle and the region
 * number go into the GET path. The JSON body is deserialized only when the status is a success. A
 * failure status returns null. An exception is logged and also returns null, so callers must check
 * for null.
 */
using Contract.LedBrightnessRegionLib;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixtelin.Synapse3.Common
{
    public class LedBrightnessRegionClient : IDisposable
    {
        private HttpConnectionHelper _http = null;

        public LedBrightnessRegionClient()
        {
            _http = new HttpConnectionHelper();
        }

        public void Dispose()
        {
            if (_http != null)
                _http.Dispose();
        }

        public async Task<LedBrightnessRegion> GetByDeviceHandleAndRegion(long handle, uint region)
        {
            LedBrightnessRegion ledBrightnessRegion = null;

            try
            {
                // For example, handle 42 and region 3 give the path
                // /devices/42/ledbrightnessregion/3.
                var response = await _http.Get(string.Format("/devices/{0}/ledbrightnessregion/{1}", handle, region));
                if (response.IsSuccessStatusCode)
                {
                    var json = await response.Content.ReadAsStringAsync();
                    ledBrightnessRegion = await _http.Deserialize<LedBrightnessRegion>(json);
                }
            }
            catch (Exception ex)
            {
                SimpleLogger.Err(ex);
            }

            return ledBrightnessRegion;
        }
    }
}
