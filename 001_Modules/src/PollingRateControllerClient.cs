/*
 * Fetches the polling-rate record for one device handle from the backend's PollingRate read
 * endpoint, through an HttpConnectionHelper owned by the instance and released in Dispose. The
 * record is deserialized from protobuf. A failed status or an unreadable body both give null.
 */
using Ixtelin.Synapse3.Logging;
using System;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using WebApiContrib.Formatting;

namespace Ixtelin.Synapse3.Common
{
    public class PollingRateControllerClient : IDisposable
    {
        private HttpConnectionHelper _http = null;

        public PollingRateControllerClient()
        {
            this._http = new HttpConnectionHelper();
        }

        public void Dispose()
        {
            if (this._http != null)
            {
                this._http.Dispose();
            }
        }

        /// <summary>
        /// Blocks on the first GET to check its status, and returns null at once on failure. On
        /// success it deserializes a PollingRate; if that throws, the exception is logged and null
        /// is returned. Exceptions from the status request itself are not caught.
        /// </summary>
        public async Task<Contract.PollingRateLib.PollingRate> GetByDeviceHandle(long handle)
        {
            var apiEndpoint = string.Format("api/PollingRate/read/?handle={0}", handle);

            using (HttpResponseMessage response = _http.Client.GetAsync(apiEndpoint).Result)
            {
                RzLogger.WriteLine(string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name) + " Backend response: " + Environment.NewLine + response.ToString());

                if (response.IsSuccessStatusCode)
                {
                    var proto = new ProtoBufFormatter();

                    Contract.PollingRateLib.PollingRate item = null;
                    try
                    {
                        item = await _http.Client.GetAsync(apiEndpoint).Result.Content.ReadAsAsync<Contract.PollingRateLib.PollingRate>(new[] { proto });
                    }
                    catch (Exception ex)
                    {
                        RzLogger.WriteLine("PollingRate GetByDeviceHandle. ReadAsAsync failed there. Exception=" + ex.Message + Environment.NewLine + ex.Source + Environment.NewLine + ex.StackTrace);
                    }

                    RzLogger.WriteLine("PollingRate GetByDeviceHandle Success: True");

                    return item;
                }
            }

            return null;
        }
    }
}
