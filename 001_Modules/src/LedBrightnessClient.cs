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
            LedBrightness condition = null;

            try
            {
                var task = await _http.Get(string.Format("/devices/{0}/ledbrightness", handle));
                if (task.IsSuccessStatusCode)
                {
                    var json = await task.Content.ReadAsStringAsync();
                    var obj = await _http.Deserialize<LedBrightness>(json);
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
