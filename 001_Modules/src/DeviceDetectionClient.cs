/*
 * Keeps a caller-supplied collection of attached devices in step with a SignalR hub named
 * DeviceDetectionHub, whose "OnDeviceLoading", "OnDeviceLoaded" and "OnDeviceRemoved" messages
 * arrive as ClientDevice objects. The constructor clears the collection and builds the connection
 * through InitConnection, but nothing arrives until Start opens it. Each hub message adds or
 * removes the device, starts resource or feedback work for it, then raises the matching public
 * event. A shared _stopRequested flag lets Connection_Closed tell a deliberate shutdown by Stop,
 * Dispose or DeviceCountAsync from a dropped link, which it answers by disposing, rebuilding and
 * restarting the connection.
 */
using Contract.Common;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.Win32;
using Newtonsoft.Json;
using Ixtelin.Synapse3.Logging;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    /// Device subtype used as the target when hub payloads are deserialized; it adds only a
    /// multi-line text form used in log output.
    /// </summary>
    public class ClientDevice : Device
    {
        public override string ToString()
        {
            // Numeric identifiers are printed in decimal and hex, so a Product_ID of 26 appears as
            // "26 (0x1A)"; the serial number, firmware version, type and SKU are printed as they
            // are.
            return
                "Name: " + this.Name + Environment.NewLine +
                "Product_ID: " + this.Product_ID + $" (0x{this.Product_ID:X})" + Environment.NewLine +
                "Edition_ID: " + this.Edition_ID + $" (0x{this.Edition_ID:X})" + Environment.NewLine + 
                "Vendor_ID: " + this.Vendor_ID + $" (0x{this.Vendor_ID:X})" + Environment.NewLine +
                "Serial_Number: " + this.Serial_Number + Environment.NewLine +
                "Firmware_Version: " + this.Firmware_Version + Environment.NewLine +
                "Handle: " + this.Handle + $" (0x{this.Handle:X})" + Environment.NewLine +
                "Type: " + this.Type + Environment.NewLine +
                "SKU_ID: " + this.SKU_ID;
        }
    }

    /// <summary>
    /// Device Client Converter
    /// </summary>
    public class DeviceConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {            
                // Matches only the exact Device type, not subclasses, so the ClientDevice
                // deserialization inside ReadJson does not come back into this converter.
                return (objectType == typeof(Device));               
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Any JSON read for a Device-typed value is materialized as a ClientDevice, so callers
            // receive the subtype.
            return serializer.Deserialize<ClientDevice>(reader);            
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
             // Writing is handed to the serializer unchanged.
             serializer.Serialize(writer, value);                    
        }     
    }

    /// <summary>
    /// Device plug in / out detection client
    /// </summary>
    public class DeviceDetectionClient : IHubClient, IDisposable
    {
        /// <summary>
        /// Static, so one flag covers every instance; while it is true a closed connection is only
        /// logged and is not rebuilt by Connection_Closed.
        /// </summary>
        public static bool AfterWakeUp = false;

        /// <summary>
        /// The events are raised synchronously on the thread that delivers the hub message, after
        /// the device collection has been updated.
        /// </summary>
        public delegate void OnDeviceEvent(ClientDevice device);
        public event OnDeviceEvent OnDeviceLoading;
        public event OnDeviceEvent OnDeviceLoaded;
        public event OnDeviceEvent OnDeviceRemoved;

        private Dictionary <uint, string> deviceNames;

        #region Members

        HubConnectionHelper _hub = null;
        IHubProxy _hubProx = null;
        readonly ThreadSafeObservableCollection<ClientDevice> _devices = null;
        /// <summary>
        /// Set by Stop, Dispose and the closing step of DeviceCountAsync, cleared by Start;
        /// Connection_Closed reconnects only while it is false.
        /// </summary>
        bool _stopRequested = false;
        #endregion

        #region Initialization
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="devices"></param>
        public DeviceDetectionClient(ThreadSafeObservableCollection<ClientDevice> devices)
        {
            deviceNames = new Dictionary<uint, string>();

            _devices = devices;
            // The shared collection is emptied so it holds only devices reported over this
            // connection.
            devices.Clear();

            InitConnection();
        }

        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            RzLogger.WriteLine($"DeviceDetectionClient SystemEvents_PowerModeChanged {e.Mode}");

            // On resume the connection is stopped, given one second and started again; Stop also
            // clears the device list, which is then refilled only by later hub messages.
            if (e.Mode == PowerModes.Resume)
            {
                this.Stop();
                Thread.Sleep(1000);
                this.Start();
            }
        }

        /// <summary>
        /// Init connection for Signalr client initlaizing
        /// </summary>
        public void InitConnection()
        {
            _hub = new HubConnectionHelper();
            // A new proxy is created on every call because the helper, and with it the connection,
            // is replaced; handlers must be registered before Start opens the connection.
            _hubProx = _hub.Connection.CreateHubProxy("DeviceDetectionHub");

            _hubProx.On<ClientDevice>("OnDeviceLoading", device => _OnDeviceLoading(device));
            _hubProx.On<ClientDevice>("OnDeviceLoaded", device => _OnDeviceLoaded(device));
            _hubProx.On<ClientDevice>("OnDeviceRemoved", device => _OnDeviceRemoved(device));

            // Without this subscription a dropped connection would stay closed.
            _hub.Connection.Closed += Connection_Closed;
        }

        /// <summary>
        /// If connection is closed, try to re-connect
        /// </summary>
        private void Connection_Closed()
        {
            // Stop, Dispose and DeviceCountAsync set this flag before closing, so the Closed
            // notifications they cause end here.
            if (_stopRequested)
                return;

            if (AfterWakeUp)
            {
                RzLogger.WriteLine("DeviceDetectionClient Connection_Closed: waiting for hub to connect");
            }
            else
            {
                try
                {
                    RzLogger.WriteLine("DeviceDetectionClient Connection_Closed: Disconnected, retrying to reconnect...");

                    // Dispose sets _stopRequested, so any Closed notification raised while the old
                    // connection is torn down returns early instead of starting a second rebuild.
                    this.Dispose();
                    RzLogger.WriteLine("DeviceDetectionClient Dispose");

                    // One-second pause before a fresh helper and proxy are created.
                    Thread.Sleep(1000);
                    RzLogger.WriteLine("DeviceDetectionClient InitConnection");

                    this.InitConnection();
                    RzLogger.WriteLine("DeviceDetectionClient Starting");

                    // Start blocks until the connection opens, so it runs on a pool thread rather
                    // than inside the Closed callback, and its result is not observed; it also
                    // clears _stopRequested, so a later drop reconnects again.
                    Task.Run(() => this.Start());
                }
                catch (Exception ex)
                {
                    // A failure while rebuilding is only logged; no further retry is scheduled
                    // from here.
                    RzLogger.WriteLine($"DeviceDetectionClient Connection_Closed: {ex.Message}");
                }
            }
       }
        #endregion

        #region Helper Functions
        /// <summary>
        /// Starts detecting of device connect/disconnect
        /// </summary>
        /// <returns></returns>
        public bool Start()
        {
            bool success = false;
            try
            {
                // Cleared before opening so that a later drop of this connection triggers a
                // reconnect.
                _stopRequested = false;
                // Blocks the caller until the connection is open; a failure surfaces as an
                // exception from Wait, is logged and gives false. After Dispose _hub is null, so
                // InitConnection must run before this.
                _hub.Connection.Start().Wait();
                success = true;

                RzLogger.WriteLine("DeviceDetectionClient Started");
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine(ex.Message);
            }
            return success;
        }

        /// <summary>
        /// Stop detecting of device connect/disconnect
        /// </summary>
        /// <returns></returns>
        public bool Stop()
        {
            bool success=false;
            try
            {
                // The flag is set before stopping so the resulting Closed notification does not
                // reconnect.
                _stopRequested = true;
                _hub.Connection.Stop();
                success = true;
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine(ex.Message);
            }
            finally
            {
                // The devices are cleared even when stopping throws.
                _devices.Clear();
            }
            return success;
        }

        void _OnDeviceLoading(ClientDevice device)
        {
            RzLogger.WriteLine("_OnDeviceLoading:" + device);

            // The device is added and its resources created only if the collection does not
            // already contain it, so a Loading message followed by a Loaded message for an equal
            // device adds it once.
            if (!_devices.Contains(device))
            {                
                _devices.Add(device);

                RzLogger.WriteLine($"Adding device resources for {device.Name} device in OnDeviceLoading event");
                UtilityFunctions.AddDeviceResources(device);
            }
            // The public event is raised whether or not the device was new.
            if (OnDeviceLoading != null) OnDeviceLoading(device);
        }

        void _OnDeviceLoaded(ClientDevice device)
        {
            RzLogger.WriteLine("_OnDeviceLoaded:" + device);

            if (!_devices.Contains(device))
            {
                _devices.Add(device);

                RzLogger.WriteLine($"Adding device resources for {device.Name} device in OnDeviceLoaded event");
                UtilityFunctions.AddDeviceResources(device);
            }

            // Feedback and registration are skipped for module devices; the two calls run as
            // separate fire-and-forget tasks, so their order and outcome are not awaited here.
            if (!DeviceHelper.GetDeviceInstance(device).IsModule)
            {
                System.Threading.Tasks.Task.Factory.StartNew(() => IxtelinCentralClientUI.Instance().AddDeviceToFeedback(device));
                System.Threading.Tasks.Task.Factory.StartNew(() => IxtelinCentralClientUI.Instance().RegisterDevice(device));
            }
            
            if (OnDeviceLoaded != null) OnDeviceLoaded(device);
        }

        void _OnDeviceRemoved(ClientDevice device)
        {
            RzLogger.WriteLine("_OnDeviceRemoved:" + device);

                // Removal is attempted whether or not the device is in the collection.
                _devices.Remove(device);

            // Mirrors the Loaded handler: non-module devices are removed from feedback and
            // unregistered on background tasks.
            if (!DeviceHelper.GetDeviceInstance(device).IsModule)
            {
                System.Threading.Tasks.Task.Factory.StartNew(() => IxtelinCentralClientUI.Instance().RemoveDeviceFromFeedback(device));
                System.Threading.Tasks.Task.Factory.StartNew(() => IxtelinCentralClientUI.Instance().UnRegisterDevice(device));
            }

            if (OnDeviceRemoved != null) OnDeviceRemoved(device);
        }

        /// <summary>
        /// Returns the number of devices attached.
        /// </summary>
        /// <returns></returns>
        public async Task<int> DeviceCountAsync()
        {
            // If the connection was closed it is opened only for this call and closed again
            // afterwards, with _stopRequested set so that close does not trigger a reconnect;
            // otherwise it is not stopped afterwards.
            bool wasStopped = _hub.Connection.State == ConnectionState.Disconnected;
            await _hub.Connection.Start();
            int count = await _hubProx.Invoke<int>("DeviceCount");
            if (wasStopped)
            {
                _stopRequested = true;
                _hub.Connection.Stop();
            }

            return count;
        }
        /// <summary>
        /// Stops device detection for account logged out
        /// </summary>
        /// <returns></returns>
        public bool StopAccountHub()
        {
            return true;
        }
        #endregion Helper Functions

        #region IDisposable
        /// <summary>
        /// Sets _stopRequested first so closing the connection does not reconnect; afterwards _hub
        /// is null and InitConnection must be called again before Start or DeviceCountAsync can
        /// work.
        /// </summary>
        public void Dispose()
        {
            _stopRequested = true;
            _hub?.Connection?.Dispose();
            _hub?.Dispose();
            _hub = null;
        }
        #endregion IDisposable
    }
}
