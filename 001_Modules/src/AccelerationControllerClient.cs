/*
 * Fetches one device's acceleration setting over HTTP for the profile in SelectedProfileID, which
 * callers set before the request. A failure anywhere yields null, not an exception.
 */
using Contract.AccelerationLib;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixtelin.Synapse3.Common
{
    public class AccelerationControllerClient : IDisposable
    {
        public Guid SelectedProfileID { get; set; }

        HttpConnectionHelper _http = null;
        public AccelerationControllerClient()
        {
            _http = new HttpConnectionHelper();
        }

        public async Task<Contract.AccelerationLib.Acceleration> GetByDeviceHandle(long handle)
        {
            try
            {
                // The body is read before the status check. A non-success status, a JSON body that
                // deserializes to null, or any exception from the request or parsing all become
                // null, so callers cannot tell these cases apart.
                HttpResponseMessage msg = await _http.Client.GetAsync("api/acceleration/GetByDeviceHandle?handle=" + handle.ToString() + "&profileID=" + SelectedProfileID);
                string json = await msg.Content.ReadAsStringAsync();
                if (!msg.IsSuccessStatusCode) return null;

                AccelerationDTO dto = JsonConvert.DeserializeObject<AccelerationDTO>(json);
                if (dto == null) return null;
                return dto.Acceleration;
            }
            catch
            {
                return null;
            }
        }

        public void Dispose()
        {
            if (_http != null)
            {
                _http.Dispose();
            }
        }
    }
}
