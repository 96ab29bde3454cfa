/*
 * Fetches, over a fresh HTTP connection, the macros in a device profile that use replacement
 * characters.
 */
using Contract.MacroLib;
using Ixtelin.Synapse3.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Ixtelin.Synapse3.Common
{
    public class PluginClientUI
    {
        /// <summary>
        /// The macros of a device's profile that hold replacement characters, as the service lists them; null when it can't be read.
        /// </summary>
        public List<Macro> GetMacrosWithReplacementCharacters(long deviceHandle, Guid profileId)
        {
            try
            {
                // Each call builds and disposes its own helper, and blocks on .Result until the
                // response and then its body have arrived.
                using (HttpConnectionHelper http = new HttpConnectionHelper())
                using (HttpResponseMessage response = http.Client.GetAsync($"api/Macro/getmacroswithreplacementcharacters?handle={deviceHandle}&profileId={profileId}").Result)
                {
                    if (response.IsSuccessStatusCode)
                    {
                        return JsonConvert.DeserializeObject<List<Macro>>(response.Content.ReadAsStringAsync().Result);
                    }
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("PluginClientUI GetMacrosWithReplacementCharacters failed: " + ex.Message);
            }
            // Reached on a non-success status or on any logged exception, so null doesn't say
            // which; a JSON body of null also gives null.
            return null;
        }
    }
}
