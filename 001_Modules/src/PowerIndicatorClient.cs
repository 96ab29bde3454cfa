/*
 * Reads the power-indicator record for one device handle from the backend's PowerIndicator read
 * endpoint, through an HttpConnectionHelper that the constructor creates and Dispose releases. The
 * response body is decoded with the protobuf formatter. A failed status or a body that cannot be
 * decoded both come back as null.
 */
using System;
using Ixtelin.Synapse3.Logging;
using System.Reflection;
using System.Net.Http;
using System.Threading.Tasks;
using WebApiContrib.Formatting;

namespace Ixtelin.Synapse3.Common
{
    public class PowerIndicatorClient : IDisposable
    {
        private HttpConnectionHelper _http = null;

        public PowerIndicatorClient()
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
        /// A non-success status returns null without reading a body. On success, a deserialization
        /// error is logged and swallowed, so the task still completes with null instead of
        /// faulting. A failure of the first request is not caught and faults the task.
        /// </summary>
        public async Task<Contract.DedicatedMatPowerIndicatorLib.DedicatedMatPowerIndicator> GetByDeviceHandle(long handle)
        {
            var path = string.Format("api/PowerIndicator/read/?handle={0}", handle);

            using (HttpResponseMessage response = _http.Client.GetAsync(path).Result)
            {
                RzLogger.WriteLine(string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name) + " Backend response: " + Environment.NewLine + response.ToString());

                if (response.IsSuccessStatusCode)
                {
                    var proto = new ProtoBufFormatter();

                    Contract.DedicatedMatPowerIndicatorLib.DedicatedMatPowerIndicator item = null;
                    try
                    {
                        item = await _http.Client.GetAsync(path).Result.Content.ReadAsAsync<Contract.DedicatedMatPowerIndicatorLib.DedicatedMatPowerIndicator>(new[] { proto });
                    }
                    catch (Exception ex)
                    {
                        RzLogger.WriteLine("PowerIndicator GetByDeviceHandle. ReadAsAsync failed there. Exception=" + ex.Message + Environment.NewLine + ex.Source + Environment.NewLine + ex.StackTrace);
                    }
                    
                    RzLogger.WriteLine("PowerIndicator GetByDeviceHandle Success: True");
                    
                    return item;
                }
            }

            return null;
        }
    }
}
