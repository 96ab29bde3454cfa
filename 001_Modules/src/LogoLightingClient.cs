/*
 * Reads a device's logo lighting effect over HTTP. The handle is formatted into the GET path, and
 * the JSON body is deserialized only when the status is a success. A failure status returns null.
 * Any exception is logged with SimpleLogger.Err and returns null.
 */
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
            LogoLightingEffect logoLightingEffect = null;

            try
            {
                // For example, handle 42 gives the path /devices/42/logo.
                var response = await _http.Get(string.Format("/devices/{0}/logo", handle));
                if (response.IsSuccessStatusCode)
                {
                    var json = await response.Content.ReadAsStringAsync();
                    logoLightingEffect = await _http.Deserialize<LogoLightingEffect>(json);
                }
            }
            catch (Exception ex)
            {
                SimpleLogger.Err(ex);
            }

            return logoLightingEffect;
        }
    }
}
