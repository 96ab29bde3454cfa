/*
 * Reads the power-management settings of one device handle from the backend's PowerManagement read
 * endpoint, using an HttpConnectionHelper that the instance owns until Dispose. The body is
 * decoded from protobuf. Callers get null both when the status is not a success and when decoding
 * fails.
 */
using System;
using System.Net.Http;
using System.Reflection;
using Ixtelin.Synapse3.Logging;
using System.Threading.Tasks;
using WebApiContrib.Formatting;

namespace Ixtelin.Synapse3.Common
{
    public class PowerManagementClient : IDisposable
    {
        private HttpConnectionHelper _http = null;

        public PowerManagementClient()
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
        /// Blocks on the status request, then on success deserializes a PowerManagement object. A
        /// decoding exception is logged with its message, source and stack trace, and null is
        /// returned. Exceptions from the status request itself reach the caller through the task.
        /// </summary>
        public async Task<Contract.PowerManagementLib.PowerManagement> GetByDeviceHandleAsync(long handle)
        {
            var apiEndpoint = string.Format("api/PowerManagement/read/?handle={0}", handle);

            using (HttpResponseMessage response = _http.Client.GetAsync(apiEndpoint).Result)
            {
                RzLogger.WriteLine(string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name) + " Backend response: " + Environment.NewLine + response.ToString());

                if (response.IsSuccessStatusCode)
                {
                    var proto = new ProtoBufFormatter();

                    Contract.PowerManagementLib.PowerManagement item = null;
                    try
                    {
                        item = await _http.Client.GetAsync(apiEndpoint).Result.Content.ReadAsAsync<Contract.PowerManagementLib.PowerManagement>(new[] { proto });
                    }
                    catch (Exception ex)
                    {
                        RzLogger.WriteLine("PowerManagement GetByDeviceHandleAsync. ReadAsAsync failed there. Exception=" + ex.Message + Environment.NewLine + ex.Source + Environment.NewLine + ex.StackTrace);
                    }
                    
                    RzLogger.WriteLine("PowerManagement GetByDeviceHandleAsync Success: True");
                    
                    return item;
                }
            }

            return null;
        }
    }
}
