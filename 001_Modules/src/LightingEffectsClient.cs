/*
 * Wraps the local lighting web service in async methods. They send one GET or POST each through a
 * shared HttpConnectionHelper and turn the reply into LED strips, the Chroma Studio flag, light
 * pacs or a success flag. Each method sends its request over ConnectLocalService2 and logs and
 * returns a neutral value when the response is null. On an exception it passes the URL, the
 * exception, an anonymous key object, a connection and whatever response exists to DummyServer,
 * and reads its answer from DummyServer's response when one comes back. Reported failures end as
 * null, false or an empty list rather than as exceptions. SetPreviewForActivePac calls
 * GetActiveLightPac before it posts.
 */
using Ixtelin.Synapse3.Common;
using Contract.Common;
using Contract.LedBoxLib;
using Contract.LightingEffectsLib;
using Contract.UISettingsLib;
using Logging;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixtelin.Synapse3.Common
{
    public class LightingEffectsClient : IDisposable
    {
        /// <summary>
        /// Created in the constructor and used by every request method. Dispose releases it, after
        /// which the methods would run against a disposed helper.
        /// </summary>
        private HttpConnectionHelper _http = null;

        public LightingEffectsClient()
        {
            _http = new HttpConnectionHelper();
        }

        /// <summary>
        /// Skips the call when the helper was never created. The field is not cleared, so it still
        /// refers to the disposed helper afterwards.
        /// </summary>
        public void Dispose()
        {
            if(_http != null)
            {
                _http.Dispose();
            }
        }

        /// <summary>
        /// Fetches the LED strip list. handle is not sent with the request; it only travels in the
        /// key object given to DummyServer. Returns null when there is no response or no usable
        /// reply.
        /// </summary>
        public async Task<List<LedStrip>> GetStrips(long handle)
        {
            HttpResponseMessage response = null;
            HttpResponseMessage response2 = null;

            var url = "/Ixtelin/Synapse3/WebService/LightingEffects/Strips";

            try
            {
                response = await _http.ConnectLocalService2().GetAsync(url);

                if (response == null)
                {
                    Logger.Error("GetStrips, Response is null");
                    return null;
                }

                // The body is read twice: first as text for the warning log, then deserialized
                // into the list.
                Logger.Warn("GetStrips response: {0}", response.Content.ReadAsStringAsync().Result);
                var strips = response.Content.ReadAsAsync<List<LedStrip>>().Result;

                return strips;
            }
            catch (Exception ex)
            {
                var keyParam = new
                {
                    handle = handle,
                };

                // Reached when the GET or the deserialization throws. response is null in the
                // first case and holds the reply in the second. When DummyServer yields a
                // response, its body is deserialized instead; otherwise the original exception is
                // logged and null is returned.
                response2 = _http.DummyServer(url, ex, keyParam, _http.ConnectLocalService2(), response);
                if (response2 != null)
                {
                    try
                    {
                        var strips = response2.Content.ReadAsAsync<List<LedStrip>>().Result;
                        return strips;
                    }
                    catch (Exception e)
                    {
                        Logger.Error("GetStrips" + e.ToString());
                        return null;
                    }
                }
                Logger.Error("GetStrips" + ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Returns false in every failure case: no response, a null body, or an exception with no
        /// usable DummyServer reply. A false result therefore cannot be told apart from a disabled
        /// setting.
        /// </summary>
        public async Task<bool> GetChromaStudioSetting()
        {
            HttpResponseMessage response = null;
            HttpResponseMessage response2 = null;

            var url = "/Ixtelin/Synapse3/WebService/LightingEffects/ChromaStudioSetting";

            try
            {
                response = await _http.ConnectLocalService2().GetAsync(url);

                if (response == null)
                {
                    Logger.Error("GetChromaStudioSetting, Response is null");
                    return false;
                }

                Logger.Warn("GetChromaStudioSetting response: {0}", response.Content.ReadAsStringAsync().Result);
                // The body is read as GlobalAppSettings, and only its IsChromaStudioEnabled flag
                // is passed back.
                var value = response.Content.ReadAsAsync<GlobalAppSettings>().Result;
                if (value == null)
                {
                    Logger.Error("value is null");
                    return false;
                }

                return value.IsChromaStudioEnabled;
            }
            catch (Exception ex)
            {
                response2 = _http.DummyServer(url, ex, null, _http.ConnectLocalService2(), response);
                if(response2 != null)
                {
                    try
                    {
                        var value = response2.Content.ReadAsAsync<GlobalAppSettings>().Result;
                        if (value == null)
                        {
                            Logger.Error("value is null");
                            return false;
                        }

                        return value.IsChromaStudioEnabled;
                    }
                    catch (Exception e)
                    {
                        Logger.Error("GetChromaStudioSetting" + e.ToString());
                        return false;
                    }
                }
                else
                {
                    Logger.Error("GetChromaStudioSetting" + ex.ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// Posts the flag as a JSON body to the same URL the getter reads. The reply's status is
        /// not examined and nothing is returned, so callers learn of failures only through the log.
        /// </summary>
        public async Task SetEnableChromaStudio(bool value)
        {
            HttpResponseMessage response = null;
            HttpResponseMessage response2 = null;

            var url = "/Ixtelin/Synapse3/WebService/LightingEffects/ChromaStudioSetting";

            try
            {
                response = await _http.ConnectLocalService2().PostAsJsonAsync<bool>(url, value);

                if (response == null)
                {
                    Logger.Error("SetEnableChromaStudio, Response is null");
                    return;
                }
            }
            catch (Exception ex)
            {
                var keyParam = new
                {
                    value = value,
                };

                response2 = _http.DummyServer(url, ex, keyParam, _http.ConnectLocalService2(), response);

                // A non-null DummyServer result ends the method silently; the exception is logged
                // only when DummyServer returns null.
                if (response2 == null)
                {
                    Logger.Error("SetEnableChromaStudio" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// The result is the HTTP success flag of the reply, or false when there is no response.
        /// </summary>
        public async Task<bool> SetLastEffect(bool isApplyLightPac)
        {
            HttpResponseMessage response = null;
            HttpResponseMessage response2 = null;

            var url = "/Ixtelin/Synapse3/WebService/LightingEffects/SetLastEffect";

            try
            {
                // The bool goes into the query string through its ToString. For example, true
                // gives ".../SetLastEffect?applyLightPac=True".
                response = await _http.ConnectLocalService2().GetAsync(url + "?applyLightPac=" + isApplyLightPac);
                if (response == null)
                {
                    Logger.Error("SetLastEffect, Response is null");
                    return false;
                }

                return response.IsSuccessStatusCode;
            }
            catch (Exception ex)
            {
                var keyParam = new
                {
                    isApplyLightPac = isApplyLightPac,
                };

                response2 = _http.DummyServer(url, ex, keyParam, _http.ConnectLocalService2(), response);

                if (response2 == null)
                {
                    Logger.Error("SetLastEffect" + ex.ToString());
                    return false;
                }
                return response2.IsSuccessStatusCode;
            }
        }

        /// <summary>
        /// Posts the currently active light pac to the preview endpoint. GetActiveLightPac must
        /// succeed first: a null result (no response or a failed request) or a pac flagged
        /// IsDefault stops the method before any POST.
        /// </summary>
        public async Task SetPreviewForActivePac()
        {
            HttpResponseMessage response = null;
            HttpResponseMessage response2 = null;

            var url = "/Ixtelin/Synapse3/WebService/LightingEffects/SetPreviewForActiveLightPac";

            try
            {
                LightingEffects currentPac = await GetActiveLightPac();
                if (currentPac == null || currentPac.IsDefault)
                {
                    Logger.Error("SetPreviewForActivePac,currentPac is null or default");
                    return;
                }

                response = await _http.ConnectLocalService2().PostAsJsonAsync<LightingEffects>(url, currentPac);

                if (response == null)
                {
                    Logger.Error("SetPreviewForActivePac, Response is null");
                    return;
                }
            }
            catch (Exception ex)
            {
                var keyParam = new
                {
                };

                response2 = _http.DummyServer(url, ex, keyParam, _http.ConnectLocalService2(), response);

                if (response2 == null)
                {
                    Logger.Error("SetPreviewForActivePac" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Posts the pac as JSON and reports IsSuccessStatusCode. false also covers a null
        /// response, or an exception with no DummyServer reply.
        /// </summary>
        public async Task<bool> SetAsync(LightingEffects item)
        {
            HttpResponseMessage response = null;
            HttpResponseMessage response2 = null;

            var url = "/Ixtelin/Synapse3/WebService/LightingEffects/Set";

            try
            {
                response = await _http.ConnectLocalService2().PostAsJsonAsync(url, item);

                if (response == null)
                {
                    Logger.Error("SetAsync, Response is null");
                    return false;
                }

                return response.IsSuccessStatusCode;
            }
            catch (Exception ex)
            {
                var keyParam = new
                {
                };

                response2 = _http.DummyServer(url, ex, keyParam, _http.ConnectLocalService2(), response);

                if (response2 == null)
                {
                    Logger.Error("SetAsync" + ex.ToString());
                    return false;
                }
                return response2.IsSuccessStatusCode;
            }
        }

        /// <summary>
        /// The returned list is never null. Each failure path, and a body that deserializes to
        /// null, yields a new empty list, so callers can enumerate the result directly.
        /// </summary>
        public async Task<List<LightingEffects>> LoadLightPacs()
        {
            HttpResponseMessage response = null;
            HttpResponseMessage response2 = null;

            var url = "/Ixtelin/Synapse3/WebService/LightingEffects/LoadLightPacs";

            try
            {
                response = await _http.ConnectLocalService2().GetAsync(url);

                if (response == null)
                {
                    Logger.Error("LoadLightPacs, Response is null");
                    return new List<LightingEffects>();
                }

                var value = await response.Content.ReadAsAsync<List<LightingEffects>>();
                return value == null ? new List<LightingEffects>() : value;
            }
            catch (Exception ex)
            {
                var keyParam = new
                {
                };
                response2 = _http.DummyServer(url, ex, keyParam, _http.ConnectLocalService2(), response);
                if (response2 == null)
                {
                    Logger.Error("LoadLightPacs" + ex.ToString());
                    return new List<LightingEffects>();
                }
                // The fallback body is read in its own try block. A second deserialization failure
                // is therefore logged separately as Error2 and still produces an empty list.
                try
                {
                    var value = await response2.Content.ReadAsAsync<List<LightingEffects>>();
                    return value == null ? new List<LightingEffects>() : value;
                }
                catch(Exception ex2)
                {
                    Logger.Error("LoadLightPacs (Error2):" + ex2.ToString());
                    return new List<LightingEffects>();
                }
            }
        }

        /// <summary>
        /// Tells two empty outcomes apart. It returns null when there was no response or the
        /// request failed. It returns a new LightingEffects when the service answered with a body
        /// that deserializes to null.
        /// </summary>
        public async Task<LightingEffects> GetActiveLightPac()
        {
            HttpResponseMessage response = null;
            HttpResponseMessage response2 = null;

            var url = "/Ixtelin/Synapse3/WebService/LightingEffects/GetActive";

            try
            {
                response = await _http.ConnectLocalService2().GetAsync(url);

                if (response == null)
                {
                    Logger.Error("GetActiveLightPac, Response is null");
                    return null;
                }

                var value = await response.Content.ReadAsAsync<LightingEffects>();
                return value == null ? new LightingEffects() : value;
            }
            catch (Exception ex)
            {
                var keyParam = new
                {
                };
                response2 = _http.DummyServer(url, ex, keyParam, _http.ConnectLocalService2(), response);
                if (response2 == null)
                {
                    Logger.Error("GetActiveLightPac" + ex.ToString());
                    return null;
                }
                try
                {
                    var value = await response2.Content.ReadAsAsync<LightingEffects>();
                    return value == null ? new LightingEffects() : value;
                }
                catch(Exception ex2)
                {
                    Logger.Error("GetActiveLightPac: (Error2)" + ex2.ToString());
                    return null;
                }
            }
        }
    }
}
