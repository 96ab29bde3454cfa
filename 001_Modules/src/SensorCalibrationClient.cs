/*
 * Talks to a REST backend through HttpConnectionHelper's client about surface calibration for a
 * device handle, exchanging payloads in protocol buffer format via ProtoBufFormatter. Reading a
 * calibration is asynchronous, while start, stop, rename and delete block on Result. Every method
 * except StopCalibration logs exceptions and reports failure as null or false; StopCalibration
 * lets them reach the caller.
 */
using Contract.SensorCalibrationLib;
using System;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using WebApiContrib.Formatting;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    /// A lightweight REST client
    /// </summary>
    public class SensorCalibrationClient : IDisposable
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public SensorCalibrationClient()
        {
            _http = new HttpConnectionHelper();
        }

        /// <summary>
        /// Created in the constructor and released by Dispose; every request passes a relative path
        /// to its Client, so the base address comes from the helper.
        /// </summary>
        HttpConnectionHelper _http = null;

        #region IDisposable

        /// <summary>
        /// IDisposable implementation
        /// </summary>
        public void Dispose()
        {
            if (_http != null)
            {
                _http.Dispose();
            }
        }
        #endregion IDisposable

        public async Task<SensorCalibration> GetByDeviceHandle(long handle)
        {
            SensorCalibration calibration = null;
            try
            {
                string request = $"api/SensorCalibration/calibration/?handle={handle}";
            
                using (HttpResponseMessage response = await _http.Client.GetAsync(request))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        // The body is decoded only with the protobuf formatter; a non-success
                        // status or any exception yields null.
                        calibration = await response.Content.ReadAsAsync<SensorCalibration>(new MediaTypeFormatter[] { new ProtoBufFormatter() });
                    }
                }
            }
            catch (Exception ex)
            {
                Ixtelin.Synapse3.Logging.RzLogger.WriteLine("BACKEND - SensorCalibrationClient: Exception in GetByDeviceHandle" + Environment.NewLine + ex.ToString());
            }
            return calibration;
        }

        public bool StartCalibration(long handle, Surface surface)
        {
            try
            {
                string request = $"api/SensorCalibration/startcalibration/?handle={handle}";
                // Sends the surface protobuf-encoded and waits synchronously for the reply, whose
                // status line and headers are logged before the success flag is returned.
                using (HttpResponseMessage response = _http.Client.PostAsync<Surface>(request, surface, new ProtoBufFormatter()).Result)
                {
                    Ixtelin.Synapse3.Logging.RzLogger.WriteLine($"{System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName}.{System.Reflection.MethodBase.GetCurrentMethod().Name}" + " Backend response: " + Environment.NewLine + response.ToString());
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception ex)
            {
                Ixtelin.Synapse3.Logging.RzLogger.WriteLine("BACKEND - SensorCalibrationClient: Exception in StartCalibration" + Environment.NewLine + ex.ToString());
            }
            return false;
        }

        public void StopCalibration(long handle)
        {
            string request = $"api/SensorCalibration/stopcalibration/?handle={handle}";
            // Posts with no body and blocks for the reply; success is logged, and other statuses
            // pass without a message.
            HttpResponseMessage response = _http.Client.PostAsync(request, null).Result;

            if (response.IsSuccessStatusCode)
            {
                Ixtelin.Synapse3.Logging.RzLogger.WriteLine("Stop sensor calibration success.");
            }
            response.Dispose();
        }

        public bool Rename(long handle, Surface surface)
        {
            try
            {
                string request = $"api/SensorCalibration/renamesurface/?handle={handle}";
                // Same protobuf post as StartCalibration but to the rename endpoint; only a
                // success status returns true.
                using (HttpResponseMessage response = _http.Client.PostAsync<Surface>(request, surface, new ProtoBufFormatter()).Result)
                {
                    Ixtelin.Synapse3.Logging.RzLogger.WriteLine($"{System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName}.{System.Reflection.MethodBase.GetCurrentMethod().Name}" + " Backend response: " + Environment.NewLine + response.ToString());
                    if (response.IsSuccessStatusCode)
                    {
                        Ixtelin.Synapse3.Logging.RzLogger.WriteLine("Success");
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Ixtelin.Synapse3.Logging.RzLogger.WriteLine("BACKEND - SensorCalibrationClient: Exception in Rename" + Environment.NewLine + ex.ToString());
            }
            return false;
        }

        public bool Delete(long handle, Guid guid)
        {
            try
            {
                // The guid is written in its default hyphenated form; an empty body is posted and
                // only a success status returns true.
                string request = $"api/SensorCalibration/deletesurface/?handle={handle}&guid={guid}";
                using (HttpResponseMessage response = _http.Client.PostAsync(request, null).Result)
                {
                    Ixtelin.Synapse3.Logging.RzLogger.WriteLine($"{System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName}.{System.Reflection.MethodBase.GetCurrentMethod().Name}" + " Backend response: " + Environment.NewLine + response.ToString());
                    if (response.IsSuccessStatusCode)
                    {
                        Ixtelin.Synapse3.Logging.RzLogger.WriteLine("Success");
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Ixtelin.Synapse3.Logging.RzLogger.WriteLine("BACKEND - SensorCalibrationClient: Exception in Delete" + Environment.NewLine + ex.ToString());
            }
            return false;
        }
    }
}
