using Contract.Common;
using Contract.MacroLib;
using Contract.SensorCalibrationLib;
using Ixtelin.AccountManager;
using Ixtelin.ActionService;
using Ixtelin.Synapse3.Common;
using Ixtelin.Synapse3.Common.UIDeviceComm;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;

namespace Ixtelin.Tests
{
    [Collection("Shared clients")]
    public class HubClientTests
    {
        /// <summary>
        /// The device JSON sent with device events. Record prints a Device by its Handle, so this
        /// device shows as 5 in expected lines.
        /// </summary>
        private const string Device = "{\"Handle\":5,\"Name\":\"Mouse\"}";
        /// <summary>
        /// This field is named Guid, so it hides System.Guid inside the class, which is why the
        /// type is written out in full where it is meant. It is quoted in the pushed JSON and bare
        /// in expected lines.
        /// </summary>
        private static readonly string Guid = "7d5b1c3e-2f4a-4b6c-8d9e-0a1b2c3d4e5f";

        public HubClientTests()
        {
            ServiceStandIn.Start();
        }

        [Fact]
        public async Task DeviceEventsReachTheirEventsAndTestCallsReachTheHub()
        {
            DeviceEventsClient events = DeviceEventsClient.getInstance();
            ConcurrentQueue<string> seen = RecordEvents(events);
            // OnLightPacSwitched is assigned with "=", so it is a delegate member rather than an
            // event. GetEvents does not list it, so it is recorded here by hand.
            events.OnLightPacSwitched = guid => seen.Enqueue("OnLightPacSwitched " + guid);
            ConcurrentQueue<string> calls = RecordHubCalls();
            Assert.True(events.Start());

            // Each row holds the hub method, the JSON argument array and the expected recorded
            // line, split by "|", with $D for the device and $G for the Guid. The service's method
            // name often differs from the client's event name, and OnDisplayChanged takes a bare
            // handle 5 instead of the device object.
            string[] raised =
            {
                "OnDPIChange|[$D,800,900]|OnDPIChanged 5 800 900",
                "OnCalibrationStatusChange|[$D,1]|OnCalibrationStatusChanged 1",
                "OnDPIStageSwitch|[$D,2,800,900]|OnDPIStageChanged 5 2",
                "OnDPIClutch|[$D,400,400,true]|OnDPIClutch 5 400 400 True",
                "OnSpeakerVolumeMute|[$D,true]|OnSpeakerVolumeMuted 5 True",
                "OnSpeakerVolume|[$D,30]|OnSpeakerVolumeChanged 5 30",
                "OnSpeakerVolumeMuteChat|[$D,true]|OnSpeakerVolumeMutedChat 5 True",
                "OnSpeakerVolumeChat|[$D,31]|OnSpeakerVolumeChatChanged 5 31",
                "OnSpeakerVolumeMuteGame|[$D,true]|OnSpeakerVolumeMutedGame 5 True",
                "OnSpeakerVolumeGame|[$D,32]|OnSpeakerVolumeGameChanged 5 32",
                "OnAudioInputSourceChanged|[$D,1]|OnAudioInputSourceChanged 5 1",
                "OnSpeakerChannelVolume|[$D,\"FL\",40]|OnSpeakerChannelVolumeChanged 5 FL 40",
                "OnDolbyStateChanged|[$D,true]|OnDolbyStateChanged 5 True",
                "OnAudioEqualizerChanged|[$D]|OnAudioEqualizerChanged 5",
                "OnProfileSwitch|[$D,$G]|OnProfileChanged 5 $G",
                "OnLightPacSwitch|[$G]|OnLightPacSwitched $G",
                "OnKeymapSwitch|[$D,$G]|OnKeymapChanged 5 $G",
                "OnGameModeStateChanged|[$D,true]|OnGameModeStateChanged 5 True",
                "OnDevicePowerStateChanged|[$D,true]|OnDevicePowerStateChanged 5 True",
                "OnBrightnessChanged|[$D,70]|OnBrightnessChanged 5 70",
                "OnEventLoadingOnboardMemCompleted|[$D]|OnEventLoadingOnboardMemCompleted 5",
                "OnEventResetOnboardMem|[$D,true]|OnEventResetOnboardMemChanged 5 True",
                "OnEventSetProfile|[$D,$G,true]|OnEventSetProfileChanged 5 $G True",
                "OnEventRenameProfile|[$D,$G,true]|OnEventRenameProfileChanged 5 $G True",
                "OnEventAddProfile|[$D,1,$G,true]|OnEventAddProfileChanged 5 1 $G True",
                "OnEventDeleteProfile|[$D,1,$G,true]|OnEventDeleteProfileChanged 5 1 $G True",
                "OnEventSetDpiStages|[$D,1,$G,true]|OnEventSetDpiStagesChanged 5 1 $G True",
                "OnEventSetDpi|[$D,1,$G,true]|OnEventSetDpiChanged 5 1 $G True",
                "OnEventSetMappings|[$D,1,$G,{\"Items\":[]},true]|OnEventSetMappingsChanged 5 1 $G {\"Items\":[]} True",
                "OnEventAddMacro|[$D,$G,true]|OnEventAddMacroChanged 5 $G True",
                "OnEventRemoveMacro|[$D,$G,true]|OnEventRemoveMacroChanged 5 $G True",
                "OnEventHardwareModuleChanged|[$D,3]|OnEventHardwareModuleChanged 5 3",
                "OnEventMappingsChanged|[{\"Items\":[]}]|OnMappingsChanged {\"Items\":[]}",
                "OnDevicePowerSwitchStateChanged|[$D,true]|OnEventPowerSwitchStateChanged 5 True",
                "OnDevicePowerSourceStateChanged|[$D,true]|OnEventPowerSourceStateChanged 5 True",
                "OnPowerStatusChanged|[2]|OnPowerStatusChanged 2",
                "OnFanForcedAutoChanged|[$D,true]|OnFanForcedAutoChanged 5 True",
                "OnDisplayChanged|[5,1,1920,1080]|OnDisplayChanged 5 1 1920 1080",
                "OnMicrophoneMute|[$D,true]|OnMicVolumeMuted 5 True",
                "OnMicrohoneVolume|[$D,60]|OnMicVolumeChanged 5 60",
                "OnAudioApplicationStreamsChanged|[$D]|OnAudioApplicationStreamsChanged 5",
                "OnDefaultChanged|[$D,\"Headset\",\"Speakers\"]|OnDefaultChanged 5 Headset Speakers",
            };
            foreach (string[] row in raised.Select(r => r.Split('|')))
            {
                // $D and $G are replaced in the arguments, but only $G in the expected line. The
                // expected line is passed as the assertion message, so a failure names its row.
                row[1] = row[1].Replace("$D", Device).Replace("$G", "\"" + Guid + "\"");
                row[2] = row[2].Replace("$G", Guid);
                Assert.True(await ServiceStandIn.Eventually(() => { ServiceStandIn.Raise("DeviceEventsHub", row[0], row[1]); return seen.Contains(row[2]); }), row[2]);
            }

            // These calls go back to the hub. Only the calibration callback with status 1 is
            // expected there, and no call with status 0 may appear.
            events.TestSensorCalibrationCallBack(5, CalibrationStatus.PROCESS_STARTED);
            events.TestSensorCalibrationCallBack(5, (CalibrationStatus)1);
            events.TestOTFMacro(1, new Device { Handle = 5 });
            events.TestMacroEvent(new MacroEvent { Type = 2 });
            events.TestDPIStageSwitch(5, 2, 800, 900);
            Assert.True(await ServiceStandIn.Eventually(() => calls.Contains("DeviceEventsHub.TestDPIStageSwitchCallback [5,2,800,900]")));
            Assert.True(await ServiceStandIn.Eventually(() => calls.Contains("DeviceEventsHub.TestSensorCalibrationCallBack [5,1]")));
            Assert.DoesNotContain("DeviceEventsHub.TestSensorCalibrationCallBack [5,0]", calls);
            // The macro calls are matched by prefix, because the rest of their serialized objects
            // is not set by the test.
            Assert.True(await ServiceStandIn.Eventually(() => calls.Any(c => c.StartsWith("DeviceEventsHub.TestOTFMacro [1,{\"Handle\":5"))));
            Assert.True(await ServiceStandIn.Eventually(() => calls.Any(c => c.StartsWith("DeviceEventsHub.TestMacroEvent [{\"Type\":2"))));

            // This is asserted at once, without polling, so OnProfileChanged must already have
            // been raised when the call returns.
            events.NotifyUIOnProfileSwitch(new Device { Handle = 6 }, System.Guid.Empty);
            Assert.Contains("OnProfileChanged 6 " + System.Guid.Empty, seen);
        }

        [Fact]
        public async Task DeviceDetectionKeepsTheDeviceListAndCountsDevices()
        {
            ThreadSafeObservableCollection<ClientDevice> devices = new ThreadSafeObservableCollection<ClientDevice>();
            DeviceDetectionClient detection = new DeviceDetectionClient(devices);
            ConcurrentQueue<string> seen = RecordEvents(detection);
            Assert.True(detection.Start());
            // The argument list of one pushed message: a single keyboard with handle 21.
            string keyboard = "[{\"Handle\":21,\"Name\":\"Keyboard\",\"Product_ID\":515}]";

            // A new device is kept, then its resources are loaded through WPF, which stops the handler under Mono.
            Assert.True(await ServiceStandIn.Eventually(() => { ServiceStandIn.Raise("DeviceDetectionHub", "OnDeviceLoading", keyboard); return devices.Count == 1; }));
            // The device is expected to be added as it loads. OnDeviceLoaded must keep exactly one
            // entry for the same handle, and OnDeviceRemoved must empty the list.
            Assert.True(await ServiceStandIn.Eventually(() => seen.Contains("OnDeviceLoading 21")));
            ServiceStandIn.Raise("DeviceDetectionHub", "OnDeviceLoaded", keyboard);
            Assert.True(await ServiceStandIn.Eventually(() => seen.Contains("OnDeviceLoaded 21")));
            Assert.Single(devices);
            ServiceStandIn.Raise("DeviceDetectionHub", "OnDeviceRemoved", keyboard);
            Assert.True(await ServiceStandIn.Eventually(() => seen.Contains("OnDeviceRemoved 21")));
            Assert.Empty(devices);

            ServiceStandIn.PutJson("/hubs/DeviceDetectionHub/DeviceCount", 3);
            Assert.Equal(3, await detection.DeviceCountAsync());
        }

        [Fact]
        public async Task ApplicationAndBroadcasterEventsAreRaised()
        {
            ApplicationEventsClient application = new ApplicationEventsClient();
            int updates = 0;
            // The client's event is named OnChromSDKAppUpdated while the pushed method is
            // OnChromaSDKAppUpdated. The handler must return a Task, and one delivery is enough to
            // end the poll.
            application.OnChromSDKAppUpdated += () => { updates++; return Task.CompletedTask; };
            Assert.True(await application.Start());
            Assert.True(await ServiceStandIn.Eventually(() => { ServiceStandIn.Raise("ApplicationEventsHub", "OnChromaSDKAppUpdated", "[]"); return updates > 0; }));

            ChromaBroadcasterHubClient broadcaster = ChromaBroadcasterHubClient.Instance();
            string app = null;
            // app stays null until a status arrives, so a non-null value ends the poll, and the
            // next assert checks both parsed fields.
            broadcaster.OnChromaBroadcasterStatusChanged += status => app = status.AppName + " " + status.IsBroadcasting;
            Assert.True(await broadcaster.Start());
            Assert.True(await ServiceStandIn.Eventually(() => { ServiceStandIn.Raise("ChromaBroadcasterHub", "OnChromaBroadcasterStatusChanged", "[{\"AppName\":\"Game\",\"IsBroadcasting\":true}]"); return app != null; }));
            Assert.Equal("Game True", app);
        }

        [Fact]
        public async Task AccountCallsAreAnsweredAndAccountEventsRaised()
        {
            // Answers for every AccountsHub method used below are kept before the hub is started.
            // Each answer text is parsed first, so it is passed on as a JSON value and not as a
            // string.
            string[] answers = { "Login|true", "Logout|true", "IsOnGoingSync|true", "IsInitialSyncOn|true", "InitialSyncContinued|true",
                "GetLastSync|\"2026-12-01T10:00:00\"", "GetIxtelinUser|{\"LoginId\":\"someone@example.com\"}", "GetSettingList|[{\"Path\":\"a\"}]",
                "DeleteFolder|0", "ShowLogin|true", "IsLoggedInUser|true", "IsIxtelinCentralLoggedIn|true", "GetUserProfileAvatar|\"AQID\"", "ExitSynapse|true" };
            foreach (string[] answer in answers.Select(a => a.Split('|')))
                ServiceStandIn.PutJson("/hubs/AccountsHub/" + answer[0], JsonConvert.DeserializeObject(answer[1]));
            AccountsClient accounts = AccountsClient.Instance();
            ConcurrentQueue<string> seen = RecordEvents(accounts);
            ConcurrentQueue<string> calls = RecordHubCalls();

            Assert.True(accounts.StartAccountHub());
            Assert.True(accounts.IsConnected);
            // The sync and async forms of one method share a single kept answer, so each form must
            // return true.
            Assert.True(accounts.Login() && accounts.Logout() && accounts.IsOnGoingSync() && await accounts.IsInitialSyncOn() && accounts.IsInitialSyncOnSync());
            Assert.True(accounts.InitialSyncContinued() && await accounts.InitialSyncContinuedAsync());
            Assert.Equal(new DateTime(2026, 12, 1, 10, 0, 0), await accounts.GetLastSyncDate());
            Assert.Equal("someone@example.com", await accounts.GetIxtelinUserLoginId());
            Assert.Equal("a", (await accounts.GetSettingList("a", (Contract.Central.SettingSourceEnum)0))[0].Path);
            Assert.Equal(0u, accounts.DeleteFolder("a"));
            Assert.True(await accounts.ShowLoginUI() && await accounts.IsLoggedInUser() && await accounts.IsIxtelinCentralLoggedIn() && await accounts.ExitSynapse());
            Assert.Equal(new byte[] { 1, 2, 3 }, await accounts.GetUserAvatar());
            // StartSync returns nothing to check. Its arrival is seen only in the recorded hub
            // calls.
            accounts.StartSync("a");
            Assert.True(await ServiceStandIn.Eventually(() => calls.Contains("AccountsHub.StartSync [\"a\"]")));
            // The service asking back inside a message leaves the later messages flowing.
            ServiceStandIn.Raise("AccountsHub", "IsOnGoingSync", "[]");
            // Pushing InitialSyncContinued sends the client another message that calls back into
            // the service, like the one just before it.
            ServiceStandIn.Raise("AccountsHub", "InitialSyncContinued", "[]");

            // Same row form as the device table. An event without arguments records its name plus
            // a trailing space, because Record joins an empty list.
            string[] raised = { "OnLoginComplete|[1]|OnLoginComplete 1", "OnSyncProgress|[{\"CompleteItems\":4}]|OnSyncProgress {\"CompleteItems\":4}",
                "OnSyncComplete|[2]|OnSyncComplete 2", "OnAppExit|[]|OnAppShutDown ", "OnUserProfileLoaded|[]|ReloadProfilePic ",
                "OnInitialSyncEvalComplete|[true]|InitialSyncNeeded True", "OnPostFirstSyncComplete|[]|OnPostFirstSyncComplete " };
            foreach (string[] row in raised.Select(r => r.Split('|')))
            {
                Assert.True(await ServiceStandIn.Eventually(() => { ServiceStandIn.Raise("AccountsHub", row[0], row[1]); return seen.Contains(row[2]); }), row[2]);
            }
            // No row pushes OnSuccessfulSync by that name, so it must follow from one of the
            // messages above.
            Assert.Contains("OnSuccessfulSync ", seen);
            ServiceStandIn.Raise("AccountsHub", "IsInitialSyncOn", "[]");
            // Together with the direct calls made earlier, the pushed IsInitialSyncOn message must
            // bring the IsInitialSyncOn hub calls to at least three.
            Assert.True(await ServiceStandIn.Eventually(() => calls.Count(c => c == "AccountsHub.IsInitialSyncOn []") >= 3));

            // a tray client whose UI is not registered yet takes the theme changes too
            Activator.CreateInstance(typeof(IxtelinCentralClientUI), true);
            // CreateInstance with nonPublic true builds a tray client through a non-public
            // constructor, outside Instance(). RegisterUI is then called on the instance that
            // Instance() returns.
            IxtelinCentralClientUI.Instance().RegisterUI();
            UiTheme? theme = null;
            bool languageChanged = false;
            accounts.UIThemeChanged += (sender, e) => theme = e.NewTheme;
            accounts.UILanguageChanged += (sender, e) => languageChanged = true;
            // The theme is expected to start as Dark. SetUITheme raises UIThemeChanged with the
            // new theme, and setting Dark again restores the starting theme for later tests.
            Assert.Equal(UiTheme.Dark, accounts.GetUITheme());
            accounts.SetUITheme(UiTheme.Light);
            Assert.Equal(UiTheme.Light, theme);
            Assert.Equal(UiTheme.Light, accounts.GetUITheme());
            accounts.SetUITheme(UiTheme.Dark);
            accounts.SetUILanguage(Languages.zh_CHS);
            Assert.True(languageChanged);
            Assert.Equal(Languages.zh_CHS, accounts.GetUILanguage().Language);
            Assert.False(accounts.IsLoggedIn());
        }

        [Fact]
        public async Task HubCallWithNothingKeptGivesTheDefault()
        {
            ServiceStandIn.Delete("/hubs/AccountsHub/IsIxtelinCentralLoggedIn");
            ServiceStandIn.Delete("/hubs/AccountsHub/GetLastSync");
            AccountsClient accounts = AccountsClient.Instance();
            Assert.True(accounts.StartAccountHub());

            Assert.False(await accounts.IsIxtelinCentralLoggedIn());
            Assert.Null(await accounts.GetLastSyncDate());
        }

        [Fact]
        public async Task HubErrorIsCaughtAndLogged()
        {
            // The kept answer is an object where the avatar is read. GetUserAvatar is expected to
            // catch the failure, return null and log it.
            ServiceStandIn.PutJson("/hubs/AccountsHub/GetUserProfileAvatar", new { NotAnAvatar = 1 });
            AccountsClient accounts = AccountsClient.Instance();
            Assert.True(accounts.StartAccountHub());
            // The log length is taken before the call, so only lines written afterwards are
            // searched.
            long logged = new FileInfo(RzLoggerTests.LogPath).Length;

            Assert.Null(await accounts.GetUserAvatar());
            Assert.Contains("BACKEND - AccountsClient: Exception in GetUserAvatar", LogSince(logged));
        }

        [Fact]
        public async Task StoppedClientsStartAgain()
        {
            DeviceEventsClient events = DeviceEventsClient.getInstance();
            ConcurrentQueue<string> seen = RecordEvents(events);
            Assert.True(events.Start());
            // Each client is first shown working: an event arrives, a hub call gets its answer, or
            // Start returns true.
            Assert.True(await ServiceStandIn.Eventually(() => { ServiceStandIn.Raise("DeviceEventsHub", "OnBrightnessChanged", "[" + Device + ",11]"); return seen.Contains("OnBrightnessChanged 5 11"); }));

            AccountsClient accounts = AccountsClient.Instance();
            ServiceStandIn.PutJson("/hubs/AccountsHub/IsLoggedInUser", true);
            Assert.True(accounts.StartAccountHub());
            ApplicationEventsClient application = new ApplicationEventsClient();
            int updates = 0;
            application.OnChromSDKAppUpdated += () => { updates++; return Task.CompletedTask; };
            Assert.True(await application.Start());
            ThreadSafeObservableCollection<ClientDevice> devices = new ThreadSafeObservableCollection<ClientDevice>();
            DeviceDetectionClient detection = new DeviceDetectionClient(devices);
            Assert.True(detection.Start());
            string keyboard = "[{\"Handle\":21,\"Name\":\"Keyboard\"}]";

            // Stopped, they stay stopped: nothing raised reaches them.
            Assert.True(events.Stop() && accounts.Stop() && application.Stop() && detection.Stop());
            // The two-second wait lets the stops take effect before anything is pushed. The half
            // second after the pushes gives any delivery time to show.
            await Task.Delay(2000);
            ServiceStandIn.Raise("DeviceEventsHub", "OnBrightnessChanged", "[" + Device + ",13]");
            ServiceStandIn.Raise("ApplicationEventsHub", "OnChromaSDKAppUpdated", "[]");
            ServiceStandIn.Raise("DeviceDetectionHub", "OnDeviceLoading", keyboard);
            await Task.Delay(500);
            Assert.False(accounts.IsConnected);
            Assert.DoesNotContain("OnBrightnessChanged 5 13", seen);
            Assert.Equal(0, updates);
            Assert.Empty(devices);

            // Each client must start again after Stop. The accounts client is restarted with Start
            // rather than StartAccountHub and must again get the kept IsLoggedInUser answer.
            Assert.True(events.Start());
            Assert.True(await ServiceStandIn.Eventually(() => { ServiceStandIn.Raise("DeviceEventsHub", "OnBrightnessChanged", "[" + Device + ",12]"); return seen.Contains("OnBrightnessChanged 5 12"); }));
            Assert.True(await accounts.Start());
            Assert.True(await accounts.IsLoggedInUser());
            Assert.True(await application.Start());
            Assert.True(await ServiceStandIn.Eventually(() => { ServiceStandIn.Raise("ApplicationEventsHub", "OnChromaSDKAppUpdated", "[]"); return updates > 0; }));
            Assert.True(detection.Start());
            Assert.True(await ServiceStandIn.Eventually(() => { ServiceStandIn.Raise("DeviceDetectionHub", "OnDeviceLoading", keyboard); return devices.Count == 1; }));
        }

        private static string LogSince(long offset)
        {
            // FileShare.ReadWrite lets the log be read while the logger may still hold it open for
            // writing. Seeking to the offset returns only the text written since then.
            using (FileStream log = new FileStream(RzLoggerTests.LogPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                log.Seek(offset, SeekOrigin.Begin);
                return new StreamReader(log).ReadToEnd();
            }
        }

        /// <summary>
        /// Every hub method call the service receives, as "Hub.Method [arguments]".
        /// </summary>
        private static ConcurrentQueue<string> RecordHubCalls()
        {
            ConcurrentQueue<string> calls = new ConcurrentQueue<string>();
            // The handler stays subscribed after the test returns. Checks therefore look for calls
            // with Contains or counts, not exact lists.
            ServiceStandIn.Start().HubMethodCalled += (hub, method, args) => calls.Enqueue(hub + "." + method + " " + args);
            return calls;
        }

        /// <summary>
        /// Every event the source raises, as "Event arguments": a device by its handle, data as JSON.
        /// </summary>
        private static ConcurrentQueue<string> RecordEvents(object source)
        {
            ConcurrentQueue<string> seen = new ConcurrentQueue<string>();
            MethodInfo record = typeof(HubClientTests).GetMethod(nameof(Record), BindingFlags.NonPublic | BindingFlags.Static);
            // For each public event of the source's type, this compiles a lambda of that event's
            // delegate type. The lambda boxes every argument into an object array and calls Record
            // with the queue and the event's name.
            foreach (EventInfo e in source.GetType().GetEvents())
            {
                MethodInfo invoke = e.EventHandlerType.GetMethod("Invoke");
                ParameterExpression[] args = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
                Expression body = Expression.Call(record, Expression.Constant(seen), Expression.Constant(e.Name), Expression.NewArrayInit(typeof(object), args.Select(a => Expression.Convert(a, typeof(object)))));
                // A handler whose delegate returns Task ends its block with a completed Task, so
                // the compiled lambda matches that return type.
                if (invoke.ReturnType == typeof(Task))
                    body = Expression.Block(body, Expression.Constant(Task.CompletedTask));
                e.AddEventHandler(source, Expression.Lambda(e.EventHandlerType, body, args).Compile());
            }
            return seen;
        }

        private static void Record(ConcurrentQueue<string> seen, string name, object[] args)
        {
            // A Device prints as its Handle. Strings, primitives, enums, Guids and null go through
            // Convert.ToString, so null gives an empty string and booleans print as True or False.
            // Any other object is written as JSON.
            seen.Enqueue(name + " " + string.Join(" ", args.Select(a => a is Device ? ((Device)a).Handle.ToString()
                : a == null || a is string || a.GetType().IsPrimitive || a.GetType().IsEnum || a is Guid ? Convert.ToString(a) : JsonConvert.SerializeObject(a))));
        }
    }
}
