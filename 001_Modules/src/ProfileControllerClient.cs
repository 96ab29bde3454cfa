/*
 * Reads and writes device profiles through the backend's Profile endpoints, using an
 * HttpConnectionHelper owned by the instance until Dispose. The two read methods decode protobuf
 * bodies and return null when the status fails or decoding throws. SetAsync posts a profile and,
 * when that profile has macros using replacement characters, registers the device again on the UI
 * thread. Unlike the read methods, SetAsync awaits its request instead of blocking on Result.
 */
using Ixtelin.Synapse3.Logging;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using WebApiContrib.Formatting;

namespace Ixtelin.Synapse3.Common
{
    public class ProfileControllerClient : IDisposable
    {
        private HttpConnectionHelper _http = null;

        public ProfileControllerClient()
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
        /// Logs the handle, then asks for the device's active profile. A non-success status gives
        /// null; on success a decoding failure is logged and also gives null. Exceptions from the
        /// status request are not caught.
        /// </summary>
        public async Task<Contract.Common.Profile> GetActiveProfileByDeviceHandleAsync(long handle)
        {
            RzLogger.WriteLine(string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name) + " Parameters:" + Environment.NewLine + "Handle: " + handle.ToString());
            var apiEndpoint = string.Format("api/Profile/getactivedevicehandle?handle={0}", handle);
            
            using (HttpResponseMessage response = _http.Client.GetAsync(apiEndpoint).Result)
            {
                RzLogger.WriteLine(string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name) + " Backend response: " + Environment.NewLine + response.ToString());

                if (response.IsSuccessStatusCode)
                {
                    var proto = new ProtoBufFormatter();

                    Contract.Common.Profile item = null;
                    try
                    {
                        item = await _http.Client.GetAsync(apiEndpoint).Result.Content.ReadAsAsync<Contract.Common.Profile>(new[] { proto });
                    }
                    catch (Exception ex)
                    {
                        RzLogger.WriteLine("Profile GetActiveProfileByDeviceHandleAsync. ReadAsAsync failed there. Exception=" + ex.Message + Environment.NewLine + ex.Source + Environment.NewLine + ex.StackTrace);
                    }

                    RzLogger.WriteLine("Profile GetActiveProfileByDeviceHandleAsync Success: True");

                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns every profile stored for the handle, decoded from the body of the response whose
        /// status was checked. Null stands for a failed status or an undecodable body, never for
        /// "no profiles".
        /// </summary>
        public async Task<List<Contract.Common.Profile>> GetProfilesByDeviceHandleAsync(long handle)
        {
            RzLogger.WriteLine(string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name) + " Parameters:" + Environment.NewLine + "Handle: " + handle.ToString());
            var apiEndpoint = string.Format("api/Profile/getprofilesbydevicehandle?handle={0}", handle);
            
            using (HttpResponseMessage response = _http.Client.GetAsync(apiEndpoint).Result)
            {
                RzLogger.WriteLine(string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name) + " Backend response: " + Environment.NewLine + response.ToString());

                if (response.IsSuccessStatusCode)
                {
                    var proto = new ProtoBufFormatter();

                    List<Contract.Common.Profile> items = null;
                    try
                    {
                        items = await response.Content.ReadAsAsync<List<Contract.Common.Profile>>(new[] { proto });
                    }
                    catch (Exception ex)
                    {
                        RzLogger.WriteLine("Profile GetByDeviceHandle. ReadAsAsync failed there. Exception=" + ex.Message + Environment.NewLine + ex.Source + Environment.NewLine + ex.StackTrace);
                    }

                    RzLogger.WriteLine("Profile GetProfilesByDeviceHandleAsync Success: True");

                    return items;
                }
            }

            return null;
        }

        /// <summary>
        /// Posts the profile, protobuf-encoded, to the handle of item.Device, and returns true only
        /// for a success status. Exceptions, such as a null Device or a failed connection, are not
        /// caught and fault the task.
        /// </summary>
        public async Task<bool> SetAsync(Contract.Common.Profile item)
        {
            RzLogger.ParameterizedLogger(MethodBase.GetCurrentMethod(), item.Device.Name, item.Device.Handle.ToString(), item.DeviceProfileId, item.ProfileId, item.ProfileName);
            var apiEndpoint = string.Format("api/Profile/postdeviceprofile?handle={0}", item.Device.Handle);

            // ConfigureAwait(false) lets the rest of the method run off the UI thread, which is
            // why RegisterDevice below is marshalled through the dispatcher.
            using (HttpResponseMessage response = await _http.Client.PostAsync(apiEndpoint, item, new ProtoBufFormatter()).ConfigureAwait(false))
            {
                RzLogger.WriteLine(string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name) + " Backend response: " + Environment.NewLine + response.ToString());

                if (response.IsSuccessStatusCode)
                {
                    var reregister = false;
                    // Re-registration is only considered when the profile has a pointer that is
                    // not an onboard-memory profile. Otherwise it stays false, and the device is
                    // not re-registered.
                    if (item.ProfilePointer.HasValue)
                    {
                        if (item.ProfilePointer.Value.isOnboardMemoryProfile == false)
                        {
                            var client = new PluginClientUI();
                            var charlist = client.GetMacrosWithReplacementCharacters(item.Device.Handle, item.ProfileId);
                            reregister = charlist != null && charlist.Count > 0;
                        }
                    }

                    // Invoke waits until the UI thread has finished RegisterDevice before SetAsync
                    // logs and returns true.
                    if (reregister)
                        System.Windows.Application.Current.Dispatcher.Invoke(() => IxtelinCentralClientUI.Instance().RegisterDevice(item.Device));
                    
                    RzLogger.WriteLine("Profile SetAsync registration success: True ReRegister: " + reregister);

                    return true;
                }
            }

            return false;

        }

    }

}
