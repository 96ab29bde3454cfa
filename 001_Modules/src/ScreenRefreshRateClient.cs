using System;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    /// A lightweight REST client
    /// </summary>
    public class ScreenRefreshRateClient : IDisposable
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public ScreenRefreshRateClient()
        {
            // The constructor always assigns this helper, and this client owns it until Dispose
            // releases it.
            _http = new HttpConnectionHelper();
        }
        HttpConnectionHelper _http = null;
        #region IDisposable

        /// <summary>
        /// IDisposable implementation
        /// </summary>
        public void Dispose()
        {
            if (_http != null)
            {
                // The field is left set after disposal, so a repeat Dispose reaches the helper
                // again.
                _http.Dispose();
            }
        }
        #endregion IDisposable

    }
}
