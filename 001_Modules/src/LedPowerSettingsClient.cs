/*
 * Reads one device's LED power settings over HTTP. GetByDeviceHandle builds the path from the
 * handle, sends a GET through the helper, and deserializes the JSON only when the status is a
 * success. A failure status returns null. Any exception is logged with SimpleLogger.Err and
 * returns null.
 */
using Contract.LedPowerSettingsLib;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixtelin.Synapse3.Common
{
    public class LedPowerSettingsClient : IDisposable
    {
        private HttpConnectionHelper _http = null;

        public LedPowerSettingsClient()
        {
            _http = new HttpConnectionHelper();
        }

        public void Dispose()
        {
            if (_http != null)
                _http.Dispose();
        }

        public async Task<LedPowerSettings> GetByDeviceHandle(long handle)
        {
            LedPowerSettings ledPowerSettings = null;

            try
            {
                // For example, handle 7 gives the path /devices/7/ledpowersettings.
                var response = await _http.Get(string.Format("/devices/{0}/ledpowersettings", handle));
                if (response.IsSuccessStatusCode)
                {
                    var json = await response.Content.ReadAsStringAsync();
                    ledPowerSettings = await _http.Deserialize<LedPowerSettings>(json);
                }
            }
            catch (Exception ex)
            {
                SimpleLogger.Err(ex);
            }

            return ledPowerSettings;
        }
    }
}
