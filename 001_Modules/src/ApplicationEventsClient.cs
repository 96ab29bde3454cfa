/*
 * Keeps a SignalR connection to "ApplicationEventsHub" open and turns the server's
 * "OnChromaSDKAppUpdated" message into the OnChromSDKAppUpdated event. The constructor builds and
 * starts the connection. When it closes without a Stop request, it is disposed and rebuilt after
 * half a second. Start and Stop report success as a bool, and _stopRequested tells the reconnect
 * handler whether a close was asked for.
 */
using System.Diagnostics;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Client;
using System;
using Ixtelin.Synapse3.Logging;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    /// This class Handles all the application events.
    /// </summary>
    public class ApplicationEventsClient : IHubClient
    {
        /// <summary>
        /// Replaced on each reconnect, so the proxy and message handler are rebuilt along with it.
        /// </summary>
        HubConnectionHelper _hub = null;
        IHubProxy _hubProx = null;
        bool _stopRequested = false;
        public delegate Task ChromSDKAppUpdated();

        public event ChromSDKAppUpdated OnChromSDKAppUpdated;

        public ApplicationEventsClient()
        {
            InitConnection();
        }

        private void InitConnection()
        {
            try
            {
                _hub = new HubConnectionHelper();
                _hubProx = _hub.Connection.CreateHubProxy("ApplicationEventsHub");
                _hubProx.On("OnChromaSDKAppUpdated", _OnChromaSDKAppUpdate);
                // This start is not awaited and its outcome is not checked; callers can await the
                // public Start instead.
                _hub.Connection.Start();
                _hub.Connection.Closed += Connection_Closed;
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - ApplicationEventsClient: Exception in InitConnection" + System.Environment.NewLine + ex.ToString());
            }
        }

        private void Connection_Closed()
        {
            // A close caused by Stop ends here, so no reconnect is attempted.
            if (_stopRequested)
                return;

            try
            {
                _hub?.Dispose();
                RzLogger.WriteLine("ApplicationEventsClient Connection_Closed: Disconnected, retrying to reconnect...");
                // Blocks the thread raising Closed for 500 ms before InitConnection builds a new
                // helper, proxy and subscription.
                System.Threading.Thread.Sleep(500);
                InitConnection();
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine($"ApplicationEventsClient Connection_Closed: {ex.Message}");
            }
        }

        /// <summary>
        /// Starts the Application Events Hub.
        /// </summary>
        public async Task<bool> Start()
        {
            bool started = false;

            try
            {
                // Cleared before starting, so a later unexpected close triggers reconnection
                // again.
                _stopRequested = false;
                await _hub.Connection.Start();
                started = true;
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
                RzLogger.WriteLine("BACKEND - ApplicationEventsClient: Exception in Start" + System.Environment.NewLine + ex.ToString());
            }
            return started;
        }

        bool IHubClient.Start()
        {
            // Runs the async Start on the thread pool and blocks for its result.
            return Task.Run(() => Start()).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Stops the Application Events Hub.
        /// </summary>
        public bool Stop()
        {
            bool stopped = false;

            try
            {
                // Set before stopping, so the Closed event that Stop raises does not reconnect.
                _stopRequested = true;
                _hub.Connection.Stop();
                stopped = true;
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
                RzLogger.WriteLine("BACKEND - ApplicationEventsClient: Exception in Stop" + System.Environment.NewLine + ex.ToString());
            }
            return stopped;
        }

        private void _OnChromaSDKAppUpdate()
        {
            try
            {
                // The handler's Task is not awaited, so only exceptions thrown before its first
                // await reach this catch.
                OnChromSDKAppUpdated?.Invoke();
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - ApplicationEventsClient: Exception in _OnChromaSDKAppUpdate" + System.Environment.NewLine + ex.ToString());
            }
        }
    }
}
