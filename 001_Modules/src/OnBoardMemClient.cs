/*
 * Wraps the backend's OnBoardMem and OnBoardMemProfile HTTP endpoints, one device handle per call.
 * Every request goes through the HttpClient of a single HttpConnectionHelper, which the
 * constructor creates and Dispose releases. Each method builds a relative query URL, blocks on the
 * request's Result, and logs the raw response before it checks the status. The bool methods report
 * only whether the status code was a success. The read methods deserialize a protobuf body and
 * return null when the status fails or the body cannot be read.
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
    public class OnBoardMemClient : IDisposable
    {
        /// <summary>
        /// The one connection helper used by every request of this instance; it is created once per
        /// client and released only in Dispose, so an instance is not meant to be used after
        /// Dispose.
        /// </summary>
        private HttpConnectionHelper _http = null;

        public OnBoardMemClient()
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
        /// Sends a GET to the reset endpoint and returns true only for a success status, false for
        /// any other status. Exceptions from the request are not caught here, so they reach the
        /// caller; DeleteProfile and ValidateMappings handle them differently.
        /// </summary>
        public bool ResetOnboardMem(long handle)
        {
            var apiEndpoint = string.Format("api/OnBoardMem/reset/?handle={0}", handle);

            using (HttpResponseMessage response = _http.Client.GetAsync(apiEndpoint).Result)
            {
                // Logs the whole response, with status line and headers, before the status check,
                // so a failed call still leaves a trace.
                RzLogger.WriteLine(string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name) + " Backend response: " + Environment.NewLine + response.ToString());

                if (response.IsSuccessStatusCode)
                {
                    RzLogger.WriteLine("OnBoardMem GetByDeviceHandle Success: True");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the device's onboard memory record. A non-success status yields null without
        /// reading any body. A success status yields the deserialized object, or null if
        /// deserialization throws, because the catch below only logs.
        /// </summary>
        public async Task<Contract.OnBoardMemLib.OnBoardMem> GetByDeviceHandleAsync(long handle)
        {
            var apiEndpoint = string.Format("api/OnBoardMem/read/?handle={0}", handle);

            using (HttpResponseMessage response = _http.Client.GetAsync(apiEndpoint).Result)
            {
                RzLogger.WriteLine(string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name) + " Backend response: " + Environment.NewLine + response.ToString());

                if (response.IsSuccessStatusCode)
                {
                    // The body is read only with the protobuf formatter, so a body in any other
                    // media type cannot be matched and ends in the catch below.
                    var proto = new ProtoBufFormatter();

                    Contract.OnBoardMemLib.OnBoardMem item = null;
                    try
                    {
                        item = await _http.Client.GetAsync(apiEndpoint).Result.Content.ReadAsAsync<Contract.OnBoardMemLib.OnBoardMem>(new[] { proto });
                    }
                    catch (Exception ex)
                    {
                        RzLogger.WriteLine("OnBoardMem GetByDeviceHandle. ReadAsAsync failed there. Exception=" + ex.Message + Environment.NewLine + ex.Source + Environment.NewLine + ex.StackTrace);
                    }

                    RzLogger.WriteLine("OnBoardMem GetByDeviceHandle Success: True");

                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Asks the backend to clear one profile slot on the device; for example, handle 42 and
        /// slot 2 post to api/OnBoardMem/deleteprofile/?handle=42&amp;index=2, with the last query
        /// parameter left empty. Any exception, including a failed connection, is logged and turned
        /// into false.
        /// </summary>
        public bool DeleteProfile(long handle, int slotIndex)
        {
            try
            {
                RzLogger.WriteLine("OnBoardMem DeleteProfile Called: Handle=" + handle + " slot=" + slotIndex);

                var apiEndpoint = string.Format("api/OnBoardMem/deleteprofile/?handle={0}&index={1}&razerid=", handle, slotIndex);
                // Null content posts an empty body, because every input travels in the query
                // string.
                using (HttpResponseMessage response = _http.Client.PostAsync(apiEndpoint, null).Result)
                {
                    RzLogger.WriteLine(string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name) + " Backend response: " + Environment.NewLine + response.ToString());

                    if (response.IsSuccessStatusCode)
                    {
                        RzLogger.WriteLine("OnBoardMem DeleteProfile Success: True ");
                        return true;
                    }
                    else
                    {
                        RzLogger.WriteLine("OnBoardMem DeleteProfile Success: False ");
                    }
                }
            }
            catch (Exception e)
            {
                RzLogger.WriteLine("OnBoardMem DeleteProfile Exception occured. Message=" + e.Message);
            }

            return false;
        }

        /// <summary>
        /// Lists the onboard-memory macro profiles for the device's handle, reading the body of the
        /// same response whose status was checked. A null device throws before any request; that
        /// exception is not caught and faults the returned task.
        /// </summary>
        public async Task<List<Contract.OnBoardMemLib.OnBoardMacro>> GetOnBoardMacroProfileListAsync(Contract.Common.Device device)
        {
            var apiEndpoint = string.Format("api/OnBoardMemProfile/read/?handle={0}&razerid=", device.Handle);
            using (HttpResponseMessage response = _http.Client.GetAsync(apiEndpoint).Result)
            {
                RzLogger.WriteLine(string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name) + " Backend response: " + Environment.NewLine + response.ToString());

                if (response.IsSuccessStatusCode)
                {
                    var proto = new ProtoBufFormatter();

                    // Stays null when deserialization throws, so a null result can mean either a
                    // failed status or an unreadable body.
                    List<Contract.OnBoardMemLib.OnBoardMacro> items = null;
                    try
                    {
                        items = await response.Content.ReadAsAsync<List<Contract.OnBoardMemLib.OnBoardMacro>>(new[] { proto });
                    }
                    catch (Exception ex)
                    {
                        RzLogger.WriteLine("OnBoardMem GetOnBoardMacroProfileListAsync. ReadAsAsync failed there. Exception=" + ex.Message + Environment.NewLine + ex.Source + Environment.NewLine + ex.StackTrace);
                    }

                    RzLogger.WriteLine("OnBoardMem GetOnBoardMacroProfileListAsync Success: True");

                    return items;
                }
            }

            return null;
        }

        /// <summary>
        /// Posts the whole profile, protobuf-encoded, to the validatemappings endpoint for the
        /// handle of profile.Device. The outcome is read only from the status code; no response
        /// body is parsed. A null profile or Device throws inside the try and comes back as false.
        /// </summary>
        public bool ValidateMappings(Contract.Common.Profile profile)
        {
            try
            {
                RzLogger.WriteLine("OnBoardMem ValidateMappings Called: Profile ID =" + profile.ProfileId);

                var apiEndpoint = string.Format("api/OnBoardMem/validatemappings/?handle={0}", profile.Device.Handle);
                using (HttpResponseMessage response = _http.Client.PostAsync(apiEndpoint, profile, new ProtoBufFormatter()).Result)
                {
                    RzLogger.WriteLine(string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name) + " Backend response: " + Environment.NewLine + response.ToString());

                    if (response.IsSuccessStatusCode)
                    {
                        RzLogger.WriteLine("OnBoardMem ValidateMappings Success: True ");
                        return true;
                    }
                    else
                    {
                        RzLogger.WriteLine("OnBoardMem ValidateMappings Success: False ");
                    }
                }
            }
            catch (Exception e)
            {
                RzLogger.WriteLine("OnBoardMem ValidateMappings Exception occured. Message=" + e.Message);
            }

            return false;
        }

    }

}
