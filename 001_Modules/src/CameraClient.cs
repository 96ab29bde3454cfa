/*
 * Only creates and keeps an HttpConnectionHelper; it exposes no operations.
 */
using System.Net.Http;

namespace Ixtelin.Synapse3.Common
{
    public class CameraClient
    {
		private HttpConnectionHelper _http = null;

        public CameraClient()
        {
            _http = new HttpConnectionHelper();
        }
    }
}
