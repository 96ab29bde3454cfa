/*
 * Sends DELETE requests for four fixed paths under /modules: macro, hue, chromacustom and
 * chromabroadcast. Each method uses the helper created in the constructor. None of them reads the
 * response or reports the status, and exceptions are logged with SimpleLogger.Err. Each returned
 * Task completes normally whether or not the delete succeeded.
 */
namespace Ixtelin.Synapse3.Common
{
    using System;
    using System.Threading.Tasks;
    using System.Net.Http;

    public class ModulesClient : IDisposable
    {
        private HttpConnectionHelper _http = null;

        public ModulesClient()
        {
            _http = new HttpConnectionHelper();
        }

        public void Dispose()
        {
            if (_http != null)
                _http.Dispose();
        }

        public async Task DeleteAllMacros()
        {
            try
            {
                // The path takes no id or parameter.
                string url = @"/modules/macro";
                var response = await _http.Delete(url);
                // The status changes nothing. A failure status is neither logged nor thrown, so
                // callers cannot tell whether the delete happened.
                if (response.IsSuccessStatusCode)
                {
                    // No content to do
                }
            }
            catch (Exception ex)
            {
                SimpleLogger.Err(ex);
            }
        }

        public async Task DeleteAllHue()
        {
            try
            {
                // The $@ prefix has no placeholders here, so the path is used exactly as written.
                string url = $@"/modules/hue";
                var response = await _http.Delete(url);
                if (response.IsSuccessStatusCode)
                {
                    // no content to do.
                }
            }
            catch (Exception e)
            {
                SimpleLogger.Err(e);
            }
        }

        public async Task DeleteAllChromaEffects()
        {
            try
            {
                // Same pattern as the other deletes: an exception is logged and not rethrown.
                string url = $@"/modules/chromacustom";
                var response = await _http.Delete(url);
                if (response.IsSuccessStatusCode)
                {
                    // No content to do
                }
            }
            catch (Exception e)
            {
                SimpleLogger.Err(e);
            }
        }

        public async Task DeleteAllChromaBroadcast()
        {
            try
            {
                // A failure status is not logged either; only exceptions reach SimpleLogger.Err.
                string url = $@"/modules/chromabroadcast";
                var response = await _http.Delete(url);
                if (response.IsSuccessStatusCode)
                {
                    // no content to do
                }
            }
            catch (Exception e)
            {
                SimpleLogger.Err(e);
            }
        }
    }
}
