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
            LedPowerSettings condition = null;

            try
            {
                var task = await _http.Get(string.Format("/devices/{0}/ledpowersettings", handle));
                if (task.IsSuccessStatusCode)
                {
                    var json = await task.Content.ReadAsStringAsync();
                    var obj = await _http.Deserialize<LedPowerSettings>(json);
                    condition = obj;
                }
            }
            catch (Exception ex)
            {
                SimpleLogger.Err(ex);
            }

            return condition;
        }
    }
}
