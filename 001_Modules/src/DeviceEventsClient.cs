using System;
using System.Threading;
using Microsoft.AspNet.SignalR.Client;
using Ixtelin.Synapse3.Logging;
using Contract.Audio.InputSourceLib;
using Contract.Common;
using Contract.SensorCalibrationLib;
using Contract.MacroLib;
using Contract.MappingsLib;
using global::Common.PowerSettingsHandlerLib;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    /// Event client
    /// work with Backend -> UI updates
    /// </summary>
    public class DeviceEventsClient : IHubClient
    {
        #region Event Definitions

        public delegate void OnCalibrationStatusChangeEvent(CalibrationStatus status);

        /// <summary>
        /// Notifies every time the active DPI stage has changed
        /// </summary>
        /// <param name="device">The mouse that the event concerns</param>
        /// <param name="activeStageNumber">The new active stage</param>
        public delegate void OnDPIStageChangeEvent(Device device, int activeStageNumber);

        /// <summary>
        /// Notifies every time the mouse DPI has changed
        /// </summary>
        /// <param name="currentDevice">The mouse that the event concerns</param>
        /// <param name="x">The new DPI x setting</param>
        /// <param name="y">The new DPI y setting</param>
        public delegate void OnDPIChangeEvent(Device currentDevice, uint x, uint y);

        /// <summary>
        /// Notifies every time the DPI clutch is pressed or released
        /// </summary>
        /// <param name="currentDevice">The device that the event concerns</param>
        /// <param name="x">The DPI x setting</param>
        /// <param name="y">The DPI y setting</param>
        /// <param name="isKeyDown">True indicates the clutch key is pressed</param>
        public delegate void OnDPIClutchEvent(Device currentDevice, uint x, uint y, bool isKeyDown);

        /// <summary>
        /// Notifies every time the master speaker volume has been muted,unmuted
        /// </summary>
        /// <param name="currentDevice">The device that the event concerns</param>
        /// <param name="isMuted">The mute state</param>
        public delegate void OnSpeakerVolumeMutedEvent(Device currentDevice, bool isMuted);

        /// <summary>
        /// Notifies every time the master speaker volume has changed
        /// </summary>
        /// <param name="currentDevice">The device that the event concerns</param>
        /// <param name="volume">The volume level</param>
        public delegate void OnSpeakerVolumeChangedEvent(Device currentDevice, int volume);

        /// <summary>
        /// Notifies every time the speaker chat volume has been muted,unmuted
        /// </summary>
        /// <param name="currentDevice">The device that the event concerns</param>
        /// <param name="isMuted">The mute state</param>
        public delegate void OnSpeakerVolumeMutedChatEvent(Device currentDevice, bool isMuted);

        /// <summary>
        /// Notifies every time the speaker chat volume has changed
        /// </summary>
        /// <param name="currentDevice">The device that the event concerns</param>
        /// <param name="volume">The volume level</param>
        public delegate void OnSpeakerVolumeChatChangedEvent(Device currentDevice, int volume);

        /// <summary>
        /// Notifies every time the speaker game volume has been muted,unmuted
        /// </summary>
        /// <param name="currentDevice">The device that the event concerns</param>
        /// <param name="isMuted">The mute state</param>
        public delegate void OnSpeakerVolumeMutedGameEvent(Device currentDevice, bool isMuted);

        /// <summary>
        /// Notifies every time the speaker game volume has changed
        /// </summary>
        /// <param name="currentDevice">The device that the event concerns</param>
        /// <param name="volume">The volume level</param>
        public delegate void OnSpeakerVolumeGameChangedEvent(Device currentDevice, int volume);

        /// <summary>
        /// Notifies every time the master microphone volume has been muted,unmuted
        /// </summary>
        /// <param name="currentDevice">The device that the event concerns</param>
        /// <param name="isMuted">The mute state</param>
        public delegate void OnMicVolumeMutedEvent(Device currentDevice, bool isMuted);

        /// <summary>
        /// Notifies every time the master microphone volume has changed
        /// </summary>
        /// <param name="currentDevice">The device that the event concerns</param>
        /// <param name="volume">The volume level</param>
        public delegate void OnMicVolumeChangedEvent(Device currentDevice, int volume);

        /// <summary>
        /// Notifies every time when the InputSource ChangedEvent has been raised
        /// </summary>
        /// <param name="currentDevice"></param>
        /// <param name="mode"></param>
        public delegate void OnAudioInputSourceChangedEvent(Device currentDevice, InputSourceMode mode);

        /// <summary>
        /// Notifies every time the speaker channel volume has changed
        /// </summary>
        /// <param name="currentDevice"></param>
        /// <param name="id"></param>
        /// <param name="volume"></param>
        public delegate void OnSpeakerChannelVolumeChangedEvent(Device currentDevice, String id, int volume);

        /// <summary>
        /// Notifies every time the dolby state has changed
        /// </summary>
        /// <param name="currentDevice"></param>
        /// <param name="state"></param>
        public delegate void OnDolbyStateChangedEvent(Device currentDevice, bool state);

        /// <summary>
        /// Notifies every time the audio equalizer has changed
        /// </summary>
        /// <param name="currentDevice">The device that the event concerns</param>
        public delegate void OnAudioEqualizerChangedEvent(Device currentDevice);

        /// <summary>
        /// Notifies every time the audio application streams have changed
        /// </summary>
        /// <param name="device">The device that the event concerns</param>
        public delegate void OnAudioApplicationStreamsChangedEvent(Device device);

        /// <summary>
        /// Notifies every time the profile has changed
        /// </summary>
        /// <param name="currentDevice">The mouse that the event concerns</param>
        /// <param name="guid">The new profile id</param>
        public delegate void OnProfileSwitch(Device currentDevice, Guid guid);

        /// <summary>
        /// Notifies every time the keymap has changed
        /// </summary>
        /// <param name="currentDevice">The mouse that the event concerns</param>
        /// <param name="guid">The new keymap id</param>
        public delegate void OnKeymapSwitch(Device currentDevice, Guid guid);


        /// <summary>
        /// Notifies every time the brightness value has changed
        /// </summary>
        /// <param name="device">The device whose brightness was changed</param>
        /// <param name="value">The brightness setting</param>
        public delegate void OnBrightnessChangedEvent(Device device, int value);

        /// <summary>
        /// Notifies every time an module resets it's onboard memory
        /// </summary>
        public delegate void OnEventResetOnboardMem(Device device, bool success);

        /// <summary>
        /// Notifies every changing the profile
        /// </summary>
        public delegate void OnEventSetProfile(Device device, Guid guid, bool success);

        /// <summary>
        /// Notifies every renaming of a profile
        /// </summary>
        public delegate void OnEventRenameProfile(Device device, Guid guid, bool success);

        /// <summary>
        /// Notifies every adding of a profile
        /// </summary>
        public delegate void OnEventAddProfile(Device device, int index, Guid guid, bool success);

        /// <summary>
        /// Notifies every deleting of a profile
        /// </summary>
        public delegate void OnEventDeleteProfile(Device device, int index, Guid guid, bool success);

        /// <summary>
        /// Notifies every changing the dpi stages
        /// </summary>
        public delegate void OnEventSetDpiStages(Device device, int index, Guid guid, bool success);

        /// <summary>
        /// Notifies every changing the dpi settings
        /// </summary>
        public delegate void OnEventSetDpi(Device device, int index, Guid guid, bool success);


        /// <summary>
        /// Notifies every changing the mapping setting
        /// </summary>
        public delegate void OnEventSetMappings(Device device, int index, Guid guid, Mappings mappings, bool success);


        /// <summary>
        /// Notifies every adding a macro
        /// </summary>
        public delegate void OnEventAddMacro(Device device, Guid guid, bool success);

        /// <summary>
        /// Notifies every removing a macro
        /// </summary>
        public delegate void OnEventRemoveMacro(Device device, Guid guid, bool success);

        /// <summary>
        /// Notifies every time a loading to the onboard memory of a module has completed
        /// </summary>
        public delegate void OnEventLoadingOnboardMemCompletedEvent(Device device);

        /// <summary>
        /// Notifies every hardware module has changes
        /// </summary>
        public delegate void OnEventHardwareModuleEvent(Device device, int module);

        /// <summary>
        /// Notifies every time the power state of a device has changed
        /// </summary>
        /// <param name="device">The device whose power state was changed</param>
        /// <param name="value">The new power state</param>
        public delegate void OnDevicePowerStateChangeEvent(Device device, bool value);

        /// <summary>
        /// Notifies every time when GameModeState changed
        /// </summary>
        /// <param name="device"></param>
        /// <param name="value"></param>
        public delegate void OnGameModeStateChangedEvent(Device device, bool value);

        /// <summary>
        /// Notifies if mappings has changed
        /// </summary>
        public delegate void OnMappingChangedEvent(Mappings mappings);

        /// <summary>
        /// Notifies any changes in the POWER Switch State
        /// </summary>
        public delegate void OnEventPowerSwitchEvent(Device device,bool state);

        /// <summary>
        /// Notifies every time there was a change with the Power Mode
        /// </summary>
        public delegate void OnPowerStatusChangedEvent(PowerStatusEnum powerStatus);

        /// <summary>
        /// Notifies every time the forced mode in the Fan has changed
        /// </summary>
        public delegate void OnFanForcedAutoChangedEvent(Device device, bool isForced);

        /// <summary>
        /// Notifies every time there was a change with the display
        /// </summary>
        public delegate void OnDisplayChangedEvent(long handle, uint setting, uint width,uint height);

        #endregion

        #region private variables
        /// <summary>
        /// Single shared instance, created on the first getInstance call. Nothing here resets it.
        /// </summary>
        private static DeviceEventsClient instance;
        #endregion

        #region Events
        public event OnCalibrationStatusChangeEvent OnCalibrationStatusChanged;
        public event OnDPIStageChangeEvent OnDPIStageChanged;
        public event OnDPIChangeEvent OnDPIChanged;
        public event OnDPIClutchEvent OnDPIClutch;
        public event OnSpeakerVolumeMutedEvent OnSpeakerVolumeMuted;
        public event OnSpeakerVolumeChangedEvent OnSpeakerVolumeChanged;
        public event OnSpeakerVolumeMutedChatEvent OnSpeakerVolumeMutedChat;
        public event OnSpeakerVolumeChatChangedEvent OnSpeakerVolumeChatChanged;
        public event OnSpeakerVolumeMutedGameEvent OnSpeakerVolumeMutedGame;
        public event OnSpeakerVolumeGameChangedEvent OnSpeakerVolumeGameChanged;
        public event OnMicVolumeMutedEvent OnMicVolumeMuted;
        public event OnMicVolumeChangedEvent OnMicVolumeChanged;
        public event OnAudioInputSourceChangedEvent OnAudioInputSourceChanged;
        public event OnSpeakerChannelVolumeChangedEvent OnSpeakerChannelVolumeChanged;
        public event OnDolbyStateChangedEvent OnDolbyStateChanged;
        public event OnAudioEqualizerChangedEvent OnAudioEqualizerChanged;
        public event OnAudioApplicationStreamsChangedEvent OnAudioApplicationStreamsChanged;
        public event OnProfileSwitch OnProfileChanged;
        /// <summary>
        /// A settable delegate rather than an event, so assigning it replaces any earlier handler.
        /// </summary>
        public Action<Guid> OnLightPacSwitched { get; set; }
        public event OnBrightnessChangedEvent OnBrightnessChanged;
        public event OnKeymapSwitch OnKeymapChanged;
        public event OnEventResetOnboardMem OnEventResetOnboardMemChanged;
        public event OnEventLoadingOnboardMemCompletedEvent OnEventLoadingOnboardMemCompleted;
        public event OnEventRemoveMacro OnEventRemoveMacroChanged;
        public event OnEventAddMacro OnEventAddMacroChanged;
        public event OnEventSetMappings OnEventSetMappingsChanged;
        public event OnEventSetDpi OnEventSetDpiChanged;
        public event OnEventSetDpiStages OnEventSetDpiStagesChanged;
        public event OnEventDeleteProfile OnEventDeleteProfileChanged;
        public event OnEventAddProfile OnEventAddProfileChanged;
        public event OnEventRenameProfile OnEventRenameProfileChanged;
        public event OnEventSetProfile OnEventSetProfileChanged;
        public event OnDevicePowerStateChangeEvent OnDevicePowerStateChanged;
        public event OnGameModeStateChangedEvent OnGameModeStateChanged;
        public event OnEventHardwareModuleEvent OnEventHardwareModuleChanged;
        public event OnMappingChangedEvent OnMappingsChanged;
        public event OnEventPowerSwitchEvent OnEventPowerSwitchStateChanged;
        public event Action<Device, bool> OnEventPowerSourceStateChanged;
        public event OnPowerStatusChangedEvent OnPowerStatusChanged;
        public event OnFanForcedAutoChangedEvent OnFanForcedAutoChanged;
        public event OnDisplayChangedEvent OnDisplayChanged;
        #endregion

        /// <summary>
        /// Creates the client on the first call and returns that same object afterwards, so every
        /// caller shares one hub connection and one set of subscriber events. The connection is
        /// built but not started, so callers still have to call Start.
        /// </summary>
        public static DeviceEventsClient getInstance()
        {
            if (instance == null)
            {
                instance = new DeviceEventsClient();
            }

            return instance;
        }

        /// <summary>
        /// Replaced on each reconnect, together with _hubProx, by InitConnection.
        /// </summary>
        private HubConnectionHelper _hub = null;

        private IHubProxy _hubProx = null;

        /// <summary>
        /// Set by Stop so the Closed event from a deliberate stop does not trigger a reconnect.
        /// Start clears it again.
        /// </summary>
        private bool _stopRequested = false;

        /// <summary>
        /// Private, so the only instance comes from getInstance.
        /// </summary>
        private DeviceEventsClient()
        {
            InitConnection();
        }

        /// <summary>
        /// Initialize Connection to SignalR Host
        /// </summary>
        private void InitConnection()
        {
            // Builds a fresh connection and proxy on each call, which Connection_Closed relies on
            // when reconnecting. Subscriber events live on the singleton, so they survive the
            // swap.
            _hub = new HubConnectionHelper();

            // CreateHubProxy has to run before the connection starts, because the SignalR client
            // refuses new proxies on a started connection. The hub name and every method name
            // below must match the server side exactly, or the handler is never called.
            _hubProx = _hub.Connection.CreateHubProxy("DeviceEventsHub");

            // Register ID handlers

            // add in calibration status handler
            _hubProx.On<Device, CalibrationStatus>("OnCalibrationStatusChange", (device, status) => this._OnCalibrationStatusChange(device, status));

            // add in dpi switch
            _hubProx.On<Device, uint, uint>("OnDPIChange", (device, x, y) => this._OnDPIChange(device, x, y));

            // add in dpi stage switch
            _hubProx.On<Device, int,uint,uint>("OnDPIStageSwitch", (device, index, x, y) => this._OnDPIStageSwitch(device, index,x,y));

            // add in DPI Clutch
            _hubProx.On<Device, uint, uint, bool>("OnDPIClutch", (device, x, y,isKeyDown) => this._OnDPIClutch(device, x,y, isKeyDown));

            // add Volume Mute
            _hubProx.On<Device, bool>("OnSpeakerVolumeMute", (device, isMuted) => this._OnSpeakerVolumeMuted(device, isMuted));

            // add Volume Level
            _hubProx.On<Device, int>("OnSpeakerVolume", (device, volume) => this._OnSpeakerVolumeChanged(device, volume));

            // add Volume Mute Chat
            _hubProx.On<Device, bool>("OnSpeakerVolumeMuteChat", (device, isMuted) => this._OnSpeakerVolumeMutedChat(device, isMuted));

            // add Volume Level Chat
            _hubProx.On<Device, int>("OnSpeakerVolumeChat", (device, volume) => this._OnSpeakerVolumeChatChanged(device, volume));

            // add Volume Mute Game
            _hubProx.On<Device, bool>("OnSpeakerVolumeMuteGame", (device, isMuted) => this._OnSpeakerVolumeMutedGame(device, isMuted));

            // add Volume Level Game
            _hubProx.On<Device, int>("OnSpeakerVolumeGame", (device, volume) => this._OnSpeakerVolumeGameChanged(device, volume));

            // add Audio Input Source ChangedEvent
            _hubProx.On<Device, InputSourceMode>("OnAudioInputSourceChanged", (device, mode) => this._OnAudioInputSourceChanged(device, mode));

            // speaker channel volume changed
            _hubProx.On<Device, string, int>("OnSpeakerChannelVolume", (device, id, volume) => this._OnSpeakerChannelVolume(device, id, volume));

            // dolby state changed
            _hubProx.On<Device, bool>("OnDolbyStateChanged", (device, state) => this._OnDolbyStateChanged(device, state));

            // audio equalizer code handler
            _hubProx.On<Device>("OnAudioEqualizerChanged", (device) => this._OnEqualizerChanged(device));

            // profile code handler
            _hubProx.On<Device, Guid>("OnProfileSwitch", (device, guid) => this._OnProfileSwitch(device, guid));

            // lighting pac code handler
            _hubProx.On<Guid>("OnLightPacSwitch", lightPac => this._OnLightPacSwitch(lightPac));

            // keymap code handler
            _hubProx.On<Device, Guid>("OnKeymapSwitch", (device, guid) => this._OnKeymapSwitch(device, guid));

            //Gamemode / Ultra Gaming Code Handler
            _hubProx.On<Device, bool>("OnGameModeStateChanged", (device, bOn) => this._OnGameModeStateChanged(device, bOn));

            // Closed is attached to each new connection, so reconnecting keeps working after an
            // earlier reconnect.
            _hub.Connection.Closed += Connection_Closed;

            // Device Power Handler
            _hubProx.On<Device, bool>("OnDevicePowerStateChanged", (device, state) => this._OnDevicePowerStateChanged(device, state));

            // add backlight handler
            _hubProx.On<Device, int>("OnBrightnessChanged", (device, value) => this._OnBrightnessChanged(device, value));

            // Onboard memory, profile, dpi, mapping and macro handlers
            _hubProx.On<Device>("OnEventLoadingOnboardMemCompleted", (device) => this._OnEventLoadingOnboardMemCompleted(device));
            _hubProx.On<Device, bool>("OnEventResetOnboardMem", (device, success) => this._OnEventResetOnboardMem(device, success));
            _hubProx.On<Device, Guid, bool>("OnEventSetProfile", (device,guid, success) => this._OnEventSetProfile(device, guid, success));
            _hubProx.On<Device, Guid, bool>("OnEventRenameProfile", (device, guid, success) => this._OnEventRenameProfile(device, guid, success));
            _hubProx.On<Device, int, Guid, bool>("OnEventAddProfile", (device, index, guid, success) => this._OnEventAddProfile(device, index, guid, success));
            _hubProx.On<Device, int, Guid, bool>("OnEventDeleteProfile", (device, index, guid, success) => this._OnEventDeleteProfile(device, index, guid, success));
            _hubProx.On<Device, int, Guid, bool>("OnEventSetDpiStages", (device, index, guid, success) => this._OnEventSetDpiStages(device, index, guid, success));
            _hubProx.On<Device, int, Guid, bool>("OnEventSetDpi", (device, index, guid, success) => this._OnEventSetDpi(device, index, guid, success));
            _hubProx.On<Device, int, Guid, Mappings,bool>("OnEventSetMappings", (device, index, guid, mappings,success) => this._OnEventSetMappings(device, index, guid, mappings, success));
            _hubProx.On<Device, Guid, bool>("OnEventAddMacro", (device, guid, success) => this._OnEventAddMacro(device, guid, success));
            _hubProx.On<Device, Guid, bool>("OnEventRemoveMacro", (device, guid, success) => this._OnEventRemoveMacro(device, guid, success));
            _hubProx.On<Device, int>("OnEventHardwareModuleChanged", (device,module) => this._OnEventHardwareModuleChanged(device,module));

            _hubProx.On<Mappings>("OnEventMappingsChanged", mappings => this._OnEventMappingsChanged(mappings));

            _hubProx.On<Device,bool>("OnDevicePowerSwitchStateChanged",(device,state)=> this._OnDevicePowerSwitchStateChanged(device,state));
            _hubProx.On<Device, bool>("OnDevicePowerSourceStateChanged", (device, state) => this._OnDevicePowerSourceStateChanged(device, state));
            _hubProx.On<PowerStatusEnum>("OnPowerStatusChanged", (powerStatus) => this._OnPowerStatusChanged(powerStatus));
            _hubProx.On<Device, bool>("OnFanForcedAutoChanged", (device, isForced) => this._OnFanForcedAutoChanged(device, isForced));

            // Display
            _hubProx.On<long,uint,uint,uint>("OnDisplayChanged", (handle, setting, width, height) => this._OnDisplayChanged(handle, setting,width,height));

            // Microphone Volume Mute Event
            _hubProx.On<Device, bool>("OnMicrophoneMute", (device, isMuted) => this._OnMicrophoneVolumeMute(device, isMuted));

            // Microphone Volume Change Event
            _hubProx.On<Device, int>("OnMicrohoneVolume", (device, volume) => this._OnMicrophoneVolume(device, volume));


            _hubProx.On<Device>("OnAudioApplicationStreamsChanged", (device) => this._OnAudioApplicationStreamsChanged(device));

            
            _hubProx.On<Device, string, string>("OnDefaultChanged", (device, defaultDeviceName, routedDeviceName) => this._OnDefaultChanged(device, defaultDeviceName,routedDeviceName));
            
        }

        public delegate void OnDefaultChangedEvent(Device device,string defaultDeviceName, string routedDeviceName);
        public event OnDefaultChangedEvent OnDefaultChanged;
        private void _OnDefaultChanged(Device device,string defaultDeviceName,string routedDeviceName)
        {
            // The device is formatted through its ToString, so a null device still logs.
            // Subscribers get the values unchanged.
            RzLogger.WriteLine(String.Format("_OnDefaultChanged: Device {0} defaultDevice {1} routedDevice{2}",device,defaultDeviceName,routedDeviceName));
            OnDefaultChanged?.Invoke(device, defaultDeviceName, routedDeviceName);
        }

        private void _OnAudioApplicationStreamsChanged(Device device)
        {
            // Reads device.Name for the log, so a null device throws here before any subscriber
            // runs.
            RzLogger.WriteLine(String.Format("_OnAudioApplicationStreamsChanged: Device {0} ", device.Name));
            OnAudioApplicationStreamsChanged?.Invoke(device);

        }

        private void _OnMicrophoneVolumeMute(Device device, bool isMuted)
        {
            // Reads device.Name for the log, so a null device throws before subscribers are
            // called.
            RzLogger.WriteLine(String.Format("_OnMicrophoneVolumeMute: Device {0} isMuted {1}", device.Name,isMuted));
            OnMicVolumeMuted?.Invoke(device, isMuted);
        }

        private void _OnMicrophoneVolume(Device device, int volume)
        {
            // Reads device.Name for the log, so a null device throws before subscribers are
            // called.
            RzLogger.WriteLine(String.Format("_OnMicrophoneVolume: Device {0} volume {1}", device.Name, volume));
            OnMicVolumeChanged?.Invoke(device, volume);
        }

        private void _OnEventMappingsChanged(Mappings mappings)
        {
            // Like the forwarders below, this runs inside the hub callback. ?.Invoke reads the
            // delegate once, so an unsubscribe between the check and the call cannot cause a null
            // dereference.
            OnMappingsChanged?.Invoke(mappings);
        }

        private void _OnBrightnessChanged(Device device, int value)
        {
            OnBrightnessChanged?.Invoke(device,value);
        }

        /// <summary>
        /// Public, unlike most handlers, so other code can raise this event directly with the same
        /// effect as a hub message.
        /// </summary>
        public void _OnEventLoadingOnboardMemCompleted(Device device)
        {
            OnEventLoadingOnboardMemCompleted?.Invoke(device);
        }

        /// <summary>
        /// Public as well, and raising it directly has the same effect as the hub message.
        /// </summary>
        public void _OnEventResetOnboardMem(Device device, bool success)
        {
            OnEventResetOnboardMemChanged?.Invoke(device, success);
        }

        private void _OnEventSetProfile(Device device, Guid guid, bool success)
        {
            OnEventSetProfileChanged?.Invoke(device, guid,success);
        }

        private void _OnEventRenameProfile(Device device, Guid guid, bool success)
        {
            OnEventRenameProfileChanged?.Invoke(device, guid, success);
        }
    
        private void _OnEventAddProfile(Device device, int index, Guid guid, bool success)
        {
            OnEventAddProfileChanged?.Invoke(device, index, guid, success);
        }

        private void _OnEventDeleteProfile(Device device, int index, Guid guid, bool success)
        {
            OnEventDeleteProfileChanged?.Invoke(device, index, guid, success);
        }

        private void _OnEventSetDpiStages(Device device, int index, Guid guid, bool success)
        {
            OnEventSetDpiStagesChanged?.Invoke(device, index, guid, success);
        }

        private void _OnEventSetDpi(Device device, int index, Guid guid, bool success)
        {
            OnEventSetDpiChanged?.Invoke(device, index, guid, success);
        }

        private void _OnEventSetMappings(Device device, int index, Guid guid, Mappings mappings, bool success)
        {
            OnEventSetMappingsChanged?.Invoke(device, index, guid, mappings, success);
        }

        private void _OnEventAddMacro(Device device, Guid guid, bool success)
        {
            OnEventAddMacroChanged?.Invoke(device, guid, success);
        }

        private void _OnEventRemoveMacro(Device device, Guid guid, bool success)
        {
            OnEventRemoveMacroChanged?.Invoke(device, guid, success);
        }

        private void _OnEventHardwareModuleChanged(Device device, int module)
        {
            OnEventHardwareModuleChanged?.Invoke(device, module);
        }

        private void _OnDevicePowerSwitchStateChanged(Device device, bool state)
        {
            // Logs before forwarding, so the state change is recorded even if a subscriber throws.
            RzLogger.WriteLine(String.Format("_OnDevicePowerSwitchStateChanged: {0} state: {1}", device, state)); 
            OnEventPowerSwitchStateChanged?.Invoke(device, state);
        }

        private void _OnDevicePowerSourceStateChanged(Device device, bool state)
        {
            OnEventPowerSourceStateChanged?.Invoke(device,state);
        }

        private void _OnPowerStatusChanged(PowerStatusEnum powerStatus)
        {
            OnPowerStatusChanged?.Invoke(powerStatus);
        }

        private void _OnFanForcedAutoChanged(Device device, bool isForced)
        {
            OnFanForcedAutoChanged?.Invoke(device, isForced);
        }

        private void _OnDisplayChanged(long handle, uint setting, uint width, uint height)
        {
            OnDisplayChanged?.Invoke(handle, setting,width,height);
        }

        /// <summary>
        /// Runs when the connection drops. A deliberate Stop sets _stopRequested first, so only
        /// unexpected drops get past the first check.
        /// </summary>
        private void Connection_Closed()
        {
            if (_stopRequested)
                return;

            try
            {
                // The old helper is disposed first, because InitConnection overwrites the only
                // reference to it.
                _hub?.Dispose();
                RzLogger.WriteLine("DeviceEventsClient Connection_Closed: Disconnected, retrying to reconnect...");

                // Wait a little
                Thread.Sleep(5);

                // Restart
                InitConnection();
                // Start blocks on the connection's start task, so it runs on the thread pool and
                // this Closed handler returns without waiting. A failed restart only makes Start
                // return false.
                System.Threading.Tasks.Task.Run(() => Start());
            }
            catch (Exception e)
            {
                // Any failure while rebuilding is logged and dropped, and no further retry is
                // scheduled from here.
                RzLogger.WriteLine(String.Format("DeviceEventsClient Connection_Closed: {0}", e.Message));
            }
        }

        /// <summary>
        /// PROCESS_STARTED is not forwarded, and every other status is sent to the hub.
        /// </summary>
        public void TestSensorCalibrationCallBack(long handle, CalibrationStatus status)
        {
            if (status == CalibrationStatus.PROCESS_STARTED)
                return;

            // Invoke returns a task that is not awaited, so a failed send is not reported to the
            // caller. The same holds for the test calls below.
            _hubProx.Invoke("TestSensorCalibrationCallBack", handle, status);
        }

        public void TestOTFMacro(int action, Device device)
        {
            _hubProx.Invoke("TestOTFMacro", action, device);
        }

        public void TestMacroEvent(MacroEvent me)
        {
            _hubProx.Invoke("TestMacroEvent", me);
        }

        public void TestDPIStageSwitch(Int64 handle, int index, UInt32 x, UInt32 y)
        {
            // The hub method name differs from this method's name, and only the server-side name
            // has to match.
            _hubProx.Invoke("TestDPIStageSwitchCallback", handle, index, x, y);
        }

        /// <summary>
        /// Start the notification loop 
        /// For the subscriber to listen to device events, this needs to be called
        /// This will fail silently if not yet connected
        /// </summary>
        public bool Start()
        {
            bool result = false;

            try
            {
                // Cleared before connecting, so a drop after a successful start leads to a
                // reconnect in Connection_Closed.
                _stopRequested = false;
                // Wait rethrows start failures wrapped in an AggregateException. The empty catch
                // below turns them into a false result.
                _hub.Connection.Start().Wait();
                result = true;
            }
            catch (Exception)
            {
                // The service could not be reached. 
            }

            return result;
        }

        /// <summary>
        /// Stops the notification loop
        /// After calling this, subscribers should no longer be listening to events
        /// This will fail silently if not yet connected
        /// </summary>
        public bool Stop()
        {
            bool result = false;

            try
            {
                // Set before stopping, because stopping raises Closed and Connection_Closed must
                // see the flag to skip reconnecting.
                _stopRequested = true;
                _hub.Connection.Stop();
                result = true;
            }
            catch (Exception)
            {
                // Should not have an exception during end. 
            }

            return result;
        }

        private void _OnCalibrationStatusChange(Device device, CalibrationStatus status)
        {
            // Only the status is forwarded; the delegate has no device parameter.
            OnCalibrationStatusChanged?.Invoke(status);
        }

        private void _OnDPIChange(Device device, uint x, uint y)
        {
            OnDPIChanged?.Invoke(device, x, y);
        }

        private void _OnDPIClutch(Device device, uint x, uint y, bool isKeyDown)
        {
            OnDPIClutch?.Invoke(device, x, y,isKeyDown);
        }

        private void _OnDPIStageSwitch(Device device, int index,uint x,uint y)
        {
            // Subscribers receive only the stage index, and the x and y values sent with it are
            // not passed on.
            OnDPIStageChanged?.Invoke(device, index);
        }

        private void _OnSpeakerVolumeMuted(Device device, bool isMuted)
        {
            OnSpeakerVolumeMuted?.Invoke(device, isMuted);
        }

        private void _OnSpeakerVolumeChanged(Device device, int volume)
        {
            OnSpeakerVolumeChanged?.Invoke(device, volume);
        }

        private void _OnSpeakerVolumeMutedChat(Device device, bool isMuted)
        {
            OnSpeakerVolumeMutedChat?.Invoke(device, isMuted);
        }

        private void _OnSpeakerVolumeChatChanged(Device device, int volume)
        {
            OnSpeakerVolumeChatChanged?.Invoke(device, volume);
        }

        private void _OnSpeakerVolumeMutedGame(Device device, bool isMuted)
        {
            OnSpeakerVolumeMutedGame?.Invoke(device, isMuted);
        }


        private void _OnSpeakerVolumeGameChanged(Device device, int volume)
        {
            OnSpeakerVolumeGameChanged?.Invoke(device, volume);
        }

        private void _OnAudioInputSourceChanged(Device device, InputSourceMode mode)
        {
            OnAudioInputSourceChanged?.Invoke(device, mode);
        }

        private void _OnEqualizerChanged(Device device)
        {
            OnAudioEqualizerChanged?.Invoke(device);
        }

        private void _OnDolbyStateChanged(Device device, bool state)
        {
            OnDolbyStateChanged?.Invoke(device, state);
        }

        private void _OnSpeakerChannelVolume(Device device, string id, int volume)
        {
            OnSpeakerChannelVolumeChanged?.Invoke(device, id, volume);
        }

        private void _OnProfileSwitch(Device device, Guid guid)
        {
            // Subscribers are notified first. The device is then registered again on this same
            // thread, so an exception from a subscriber skips the registration.
            OnProfileChanged?.Invoke(device, guid);
            IxtelinCentralClientUI.Instance().RegisterDevice(device);
        }

        /// <summary>
        /// _LightPac switch event
        /// </summary>
        /// <param name="guid"></param>
        public void _OnLightPacSwitch(Guid guid)
        {
            RzLogger.WriteLine(String.Format("_OnLightPacSwitch: _LightPac switch event : new lightpac guid {0}", guid));

            // Handler exceptions are caught and logged so they do not propagate back into the hub
            // callback.
            try
            {
                if (OnLightPacSwitched != null)
                {
                    OnLightPacSwitched(guid);
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - ApplicationEventsClient: Exception in _OnLightPacSwitch" + Environment.NewLine + ex.ToString());
            }
        }

        private void _OnKeymapSwitch(Device device,Guid guid)
        {
            OnKeymapChanged?.Invoke(device, guid);
        }

        private void _OnGameModeStateChanged(Device device,bool bOn)
        {
            OnGameModeStateChanged?.Invoke(device, bOn);
        }

        private void _OnDevicePowerStateChanged(Device device, bool value)
        {
            OnDevicePowerStateChanged?.Invoke(device, value);
        }

        public bool StopAccountHub()
        {
            return true;
        }

        /// <summary>
        /// Handler when there is profile switch, used to notify UI for OTF
        /// </summary>
        /// <param name="device"></param>
        /// <param name="guid"></param>
        public void NotifyUIOnProfileSwitch(Device device, Guid guid)
        {
            // Raises the same event as a hub profile switch, but without the RegisterDevice call
            // that _OnProfileSwitch makes.
            OnProfileChanged?.Invoke(device, guid);
        }
    }
}
