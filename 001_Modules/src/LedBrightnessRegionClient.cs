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
            LedBrightnessRegion condition = null;

            try
            {
                var task = await _http.Get(string.Format("/devices/{0}/ledbrightnessregion/{1}", handle, region));
                if (task.IsSuccessStatusCode)
                {
                    var json = await task.Content.ReadAsStringAsync();
                    var obj = await _http.Deserialize<LedBrightnessRegion>(json);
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
