/*
 * Reads and writes a device's DPI settings over HTTP through one HttpConnectionHelper created in
 * the constructor and released in Dispose. Both calls build the same route from the device handle,
 * and both catch and log exceptions from the request.
 */
using Contract.DPILib;
using Logging;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixtelin.Synapse3.Common
{
    public class DPIControllerClient : IDisposable
    {
        private HttpConnectionHelper _http = null;

        public DPIControllerClient()
        {
            _http = new HttpConnectionHelper();
        }

        public void Dispose()
        {
            if (_http != null)
            {
                _http.Dispose();
            }
        }
        /// <summary>
        /// On a failed status or an exception, this returns the newly constructed DPI.
        /// </summary>
        public async Task<DPI> GetByDeviceHandle(long handle)
        {
            DPI dpi = new DPI();
            string relativePath = string.Empty;
            try
            {
                relativePath = $"/{DPI.RZSYNAPSEMODULECONTROLLER}/{handle}/{DPI.RZDPICONTROLLER}";

                using (HttpResponseMessage response = await _http.HttpGetAsync(relativePath))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        dpi = await _http.Deserialize<DPI>(response.Content);
                    }

                    return dpi;
                }

            }
            catch (System.Exception ex)
            {
                Logger.Error($"Error: {ex}");
            }

            return dpi;
        }

        public async Task<bool> SetAsync(DPI dpi)
        {
            bool success = false;
            // The route is built before the try, so a null dpi throws NullReferenceException to
            // the caller rather than being logged.
            string relativePath = $"/{DPI.RZSYNAPSEMODULECONTROLLER}/{dpi.DeviceHandle}/{DPI.RZDPICONTROLLER}";

            try
            {
                using (HttpResponseMessage response = await _http.HttpPostAsync<DPI>(relativePath, dpi))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        // The echoed DPI is read but discarded. Success means the status was
                        // successful and the body deserialized without throwing.
                        await _http.Deserialize<DPI>(response.Content);
                        success = true;
                    }
                }

                return success;
            }
            catch (Exception ex)
            {
                Logger.Error($"Error: {ex}");
            }
            return success;
        }



    }
}
