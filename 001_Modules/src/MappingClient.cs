/*
 * Fetches the active mappings from the runtime service through an HttpConnectionHelper. The
 * request goes through ConnectSynapse3Runtime. On an exception, the URL, the exception, the handle
 * and a ConnectLocalService2 connection go to DummyServer, and DummyServer's response is
 * deserialized when present. Null is returned when there is no response or no fallback reply.
 */
using Contract.Common;
using Contract.MappingsLib;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Contract.GameManager;
using Logging;

namespace Ixtelin.Synapse3.Common
{
    public class MappingClient : IDisposable
    {
        private HttpConnectionHelper _http = null;

        public MappingClient()
        {
            _http = new HttpConnectionHelper();
        }

        public void Dispose()
        {
            if(_http != null)
            {
                _http.Dispose();
            }
        }

        /// <summary>
        /// handle is not part of the URL; it only appears in the key object for DummyServer. The
        /// same active-mappings endpoint is queried for every handle.
        /// </summary>
        public async Task<Mappings> GetByDeviceHandleAsync(long handle)
        {
            HttpResponseMessage response = null;
            HttpResponseMessage response2 = null;

            var uri = "/Ixtelin/Synapse3/WebService/MappingsRuntime/GetActiveMappings";

            try
            {
                response = await _http.ConnectSynapse3Runtime().GetAsync(uri);
                if (response == null)
                {
                    Logger.Error("GetByDeviceHandleAsync, response is null");
                    return null;
                }

                Logger.Info("GetByDeviceHandleAsync, response: {0}", response.Content.ReadAsStringAsync().Result);

                var mappings = await response.Content.ReadAsAsync<Mappings>();

                Logger.Debug("GetByDeviceHandleAsync, Res: {0}", mappings.ToString());
                return mappings;
            }
            catch (Exception ex)
            {
                var keyParam = new
                {
                    handle = handle,
                };

                response2 = _http.DummyServer(uri, ex, keyParam, _http.ConnectLocalService2(), response);

                if (response2 == null)
                {
                    Logger.Error("GetByDeviceHandleAsync, ex: {0}", ex);
                    return null;
                }
                // This read sits outside any try block, so a deserialization failure here reaches
                // the caller instead of being logged.
                return await response2.Content.ReadAsAsync<Mappings>();
            }
        }
    }
}
