using Contract.LogoLightingEffectLib;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixtelin.Synapse3.Common
{
    public class LogoLightingClient : IDisposable
    {
        private HttpConnectionHelper _http = null;

        public LogoLightingClient()
        {
            _http = new HttpConnectionHelper();
        }

        public void Dispose()
        {
            if (_http != null)
                _http.Dispose();
        }

        public async Task<LogoLightingEffect> GetByDeviceHandle(long handle)
        {
            LogoLightingEffect condition = null;

            try
            {
                var task = await _http.Get(string.Format("/devices/{0}/logo", handle));
                if (task.IsSuccessStatusCode)
                {
                    var json = await task.Content.ReadAsStringAsync();
                    var obj = await _http.Deserialize<LogoLightingEffect>(json);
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
