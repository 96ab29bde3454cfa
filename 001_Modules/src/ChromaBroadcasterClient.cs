/*
 * Queries and clears broadcasting state over HTTP through a single HttpConnectionHelper that the
 * constructor creates and Dispose releases.
 */
using System;
using System.Net.Http;
using System.Web;
using System.Threading.Tasks;

namespace Ixtelin.Synapse3.Common
{
    public class ChromaBroadcasterClient : IDisposable
    {
        
        private HttpConnectionHelper http = null;
        
        public ChromaBroadcasterClient()
        {
            this.http = new HttpConnectionHelper();
        }
        
        /// <summary>
        /// Sends a GET to the delete route and ignores the response body. The status is not acted
        /// on, and exceptions from the request propagate to the caller.
        /// </summary>
        public async Task DeleteAll()
        {
            string relativePath = "/deleteAllBroadcasting";

            using (HttpResponseMessage response = await this.http.HttpGetAsync(relativePath))
            {
                if (response.IsSuccessStatusCode)
                {
                    // do nothing
                }
            }
        }
        
        /// <summary>
        /// appName is inserted as given, so for appName "game" the route is
        /// /getAppBroadcastingState/game. A non-success status gives false, while exceptions
        /// propagate to the caller.
        /// </summary>
        public async Task<bool> GetBroadcastingStatus(string appName)
        {
            string relativePath = string.Format("/getAppBroadcastingState/{0}", appName);
            
            using (HttpResponseMessage response = await this.http.HttpGetAsync(relativePath))
            {
                if (response.IsSuccessStatusCode)
                {
                    return await this.http.Deserialize<bool>(response.Content);
                }
                else
                {
                    return false;
                }
            }
        }

        
        public void Dispose()
        {
            if (this.http != null)
            {
                this.http.Dispose();
            }
        }
    }
}
