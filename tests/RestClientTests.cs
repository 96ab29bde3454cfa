/*
 * Checks that each REST client reads from, and writes to, the path and encoding the service uses
 * for it. ServiceStandIn is seeded with a JSON or protobuf body at a path before a client reads
 * it, and after a write the test reads back what the client sent there. Distinct device handles
 * per test keep seeded paths apart, and distinct values per client show each one read its own path
 * rather than a neighbour's.
 */
using Contract.AccelerationLib;
using Contract.Audio.ActiveMicNoiseCancellationLib;
using Contract.Audio.ApplicationStreamsLib;
using Contract.Audio.CalibrationLib;
using Contract.Audio.DefaultAudioDeviceLib;
using Contract.Audio.DolbySpeakerLib;
using Contract.Audio.HapticIntensityLib;
using Contract.Audio.InputSourceLib;
using Contract.Audio.MicrophoneAmbientNoiseReductionLib;
using Contract.Audio.MicrophoneSensitivityLib;
using Contract.Audio.MicrophoneSidetoneLib;
using Contract.Audio.MicrophoneVocalClarityLib;
using Contract.Audio.MicrophoneVolumeLib;
using Contract.Audio.MicrophoneVolumeNormalizationLib;
using Contract.Audio.SpeakerBassBoostLib;
using Contract.Audio.SpeakerChannelsLib;
using Contract.Audio.SpeakerSoundNormalizationLib;
using Contract.Audio.SpeakerVoiceClarityLib;
using Contract.Audio.SpeakerVolumeChatLib;
using Contract.Audio.SpeakerVolumeGameLib;
using Contract.Audio.SpeakerVolumeLib;
using Contract.Basic.Acceleration;
using Contract.Basic.PollingRate;
using Contract.BatteryLib;
using Contract.ChromaSDKLib;
using Contract.Common;
using Contract.DefaultMappingsLib;
using Contract.DedicatedMatPowerIndicatorLib;
using Contract.DPILib;
using Contract.LedBoxLib;
using Contract.LedBrightnessLib;
using Contract.LedBrightnessRegionLib;
using Contract.LedPowerSettingsLib;
using Contract.LightingEffectsLib;
using Contract.LogoLightingEffectLib;
using Contract.MappingsLib;
using Contract.OnBoardMemLib;
using Contract.PollingRateLib;
using Contract.PowerManagementLib;
using Contract.SensorCalibrationLib;
using Contract.UISettingsLib;
using Ixtelin.Synapse3.Common;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace Ixtelin.Tests
{
    public class RestClientTests
    {
        [Fact]
        public async Task MouseSettingsComeFromTheServiceAndDpiIsWrittenBack()
        {
            // Nothing is seeded for 101's DPI, so the read only passes if the write went to the
            // same path and encoding the read uses.
            Assert.True(await new DPIControllerClient().SetAsync(new DPI { DeviceHandle = 101, X = 800, Y = 1600 }));
            Assert.Equal(1600u, (await new DPIControllerClient().GetByDeviceHandle(101)).Y);

            // The two polling-rate clients differ in both path and format, protobuf under /api and
            // JSON under RzSynapseModule; giving them 1000 and 500 shows neither picks up the
            // other's body.
            ServiceStandIn.PutProtobuf("/api/PollingRate/read/?handle=101", new PollingRate { Rate = 1000 });
            ServiceStandIn.PutJson("/RzSynapseModule/101/RzBasicPollingRate", new BasicPollingRate { Rate = 500 });
            Guid profile = Guid.NewGuid();
            // The profile ID is part of the query, so the acceleration client below only hits this
            // path because its SelectedProfileID is set to the same Guid.
            ServiceStandIn.PutJson("/api/acceleration/GetByDeviceHandle?handle=101&profileID=" + profile, new AccelerationDTO { Acceleration = new Acceleration { Level = 3 } });
            ServiceStandIn.PutJson("/Basic_Acceleration/GetByDeviceHandle/101", new BasicAcceleration { Level = 4 });
            Assert.Equal(1000u, (await new PollingRateControllerClient().GetByDeviceHandle(101)).Rate);
            Assert.Equal(500u, (await new BasicPollingRateControllerClient().GetByDeviceHandle(101)).Rate);
            Assert.Equal(3u, (await new AccelerationControllerClient { SelectedProfileID = profile }.GetByDeviceHandle(101)).Level);
            Assert.Equal(4u, (await new BasicAccelerationControllerClient().GetByDeviceHandle(101)).Level);

            Surface surface = new Surface { Id = Guid.NewGuid(), Name = "Cloth" };
            // Surfaces are protobuf both ways: the list is read from the calibration path, and
            // each later call writes to its own path, where the test reads back the body or, for
            // stop, only checks that something arrived.
            ServiceStandIn.PutProtobuf("/api/SensorCalibration/calibration/?handle=101", new SensorCalibration { Surfaces = new List<Surface> { surface } });
            SensorCalibrationClient calibration = new SensorCalibrationClient();
            Assert.Equal("Cloth", (await calibration.GetByDeviceHandle(101)).Surfaces[0].Name);
            calibration.StartCalibration(101, surface);
            Assert.Equal(surface.Id, ServiceStandIn.ReadProtobuf<Surface>("/api/SensorCalibration/startcalibration/?handle=101").Id);
            calibration.StopCalibration(101);
            Assert.NotNull(ServiceStandIn.Read("/api/SensorCalibration/stopcalibration/?handle=101"));
            // Rename sends the whole surface, so the read-back Name is the new value rather than
            // the seeded Cloth.
            Assert.True(calibration.Rename(101, new Surface { Id = surface.Id, Name = "Glass" }));
            Assert.Equal("Glass", ServiceStandIn.ReadProtobuf<Surface>("/api/SensorCalibration/renamesurface/?handle=101").Name);
            // Delete carries the surface Guid in the query rather than in a body, so the check is
            // only that this exact path was written.
            Assert.True(calibration.Delete(101, surface.Id));
            Assert.NotNull(ServiceStandIn.Read("/api/SensorCalibration/deletesurface/?handle=101&guid=" + surface.Id));
        }

        [Fact]
        public async Task PowerAndBatteryComeFromTheService()
        {
            // Battery is JSON under the RzSynapseModule path while power management and the power
            // indicator are protobuf under /api, each seeded with a non-zero or true value so a
            // default could not pass.
            ServiceStandIn.PutJson("/RzSynapseModule/102/RzBattery", new Battery { Level = 42 });
            ServiceStandIn.PutProtobuf("/api/PowerManagement/read/?handle=102", new PowerManagement { IdleTime = 300 });
            ServiceStandIn.PutProtobuf("/api/PowerIndicator/read/?handle=102", new DedicatedMatPowerIndicator { IsOn = true });

            Assert.Equal(42, (await new BatteryClient().GetByDeviceHandle(102)).Level);
            Assert.Equal(300u, (await new PowerManagementClient().GetByDeviceHandleAsync(102)).IdleTime);
            Assert.True((await new PowerIndicatorClient().GetByDeviceHandle(102)).IsOn);
        }

        [Fact]
        public async Task LightingComesFromTheServiceAndWritesReachIt()
        {
            // Every lighting-effects call shares this prefix and differs only in the trailing
            // action name.
            const string effects = "/Ixtelin/Synapse3/WebService/LightingEffects/";
            ServiceStandIn.PutJson(effects + "Strips", new List<LedStrip> { new LedStrip { LedCount = 16 } });
            ServiceStandIn.PutJson(effects + "ChromaStudioSetting", new GlobalAppSettings { IsChromaStudioEnabled = true });
            // The flag goes into the query as True, the form bool.ToString gives, so
            // SetLastEffect(true) lands on this seeded path.
            ServiceStandIn.PutJson(effects + "SetLastEffect?applyLightPac=True", true);
            ServiceStandIn.PutJson(effects + "GetActive", new LightingEffects { Name = "Aurora" });
            ServiceStandIn.PutJson(effects + "LoadLightPacs", new List<LightingEffects> { new LightingEffects { Name = "Aurora" }, new LightingEffects { Name = "Ember" } });
            LightingEffectsClient lighting = new LightingEffectsClient();

            Assert.Equal(16u, (await lighting.GetStrips(103))[0].LedCount);
            Assert.True(await lighting.GetChromaStudioSetting());
            // The setter writes to the same ChromaStudioSetting path the getter read, so the
            // stored body changes from the seeded true to the JSON text false.
            await lighting.SetEnableChromaStudio(false);
            Assert.Equal("false", await ServiceStandIn.Read(effects + "ChromaStudioSetting").ReadAsStringAsync());
            Assert.True(await lighting.SetLastEffect(true));
            Assert.Equal("Aurora", (await lighting.GetActiveLightPac()).Name);
            // No argument is passed, yet the body expected at SetPreviewForActiveLightPac is the
            // Aurora pac seeded under GetActive, so the test expects the client to send the active
            // pac it reads.
            await lighting.SetPreviewForActivePac();
            Assert.Equal("Aurora", (await ServiceStandIn.Read(effects + "SetPreviewForActiveLightPac").ReadAsAsync<LightingEffects>()).Name);
            await lighting.SetAsync(new LightingEffects { Name = "Ember" });
            Assert.Equal("Ember", (await ServiceStandIn.Read(effects + "Set").ReadAsAsync<LightingEffects>()).Name);
            Assert.Equal(2, (await lighting.LoadLightPacs()).Count);

            // These per-device paths carry the handle in the path, and the region client also puts
            // the region number there, so region 2 is read from its own path.
            ServiceStandIn.PutJson("/devices/103/ledbrightness", new LedBrightness { Brightness = 70 });
            ServiceStandIn.PutJson("/devices/103/ledbrightnessregion/2", new LedBrightnessRegion { Region = 2, Brightness = 35 });
            ServiceStandIn.PutJson("/devices/103/ledpowersettings", new LedPowerSettings { IdleTime = 120 });
            ServiceStandIn.PutJson("/devices/103/logo", new LogoLightingEffect { Effect = "Breathing" });
            Assert.Equal(70u, (await new LedBrightnessClient().GetByDeviceHandle(103)).Brightness);
            Assert.Equal(35u, (await new LedBrightnessRegionClient().GetByDeviceHandleAndRegion(103, 2)).Brightness);
            Assert.Equal(120u, (await new LedPowerSettingsClient().GetByDeviceHandle(103)).IdleTime);
            Assert.Equal("Breathing", (await new LogoLightingClient().GetByDeviceHandle(103)).Effect);

            // The Chroma SDK and broadcaster paths take their argument in the path: True for the
            // global state and the app name for the broadcast status.
            ServiceStandIn.PutJson("/ChromaSDK/GetList", new ChromaSDK { Applications = new List<string> { "Game.exe" } });
            ServiceStandIn.PutJson("/ChromaSDK/SetGlobalState/True", true);
            ServiceStandIn.PutJson("/getAppBroadcastingState/Game", true);
            ServiceStandIn.PutJson("/deleteAllBroadcasting", true);
            Assert.Equal("Game.exe", (await new ChromaSDKClient().GetList()).Applications[0]);
            // SetGlobalState and DeleteAll have no assertion of their own; the test only needs
            // them to complete, with their responses seeded above.
            await new ChromaSDKClient().SetGlobalState(true);
            Assert.True(await new ChromaBroadcasterClient().GetBroadcastingStatus("Game"));
            await new ChromaBroadcasterClient().DeleteAll();
        }

        [Fact]
        public async Task AudioComesFromTheServiceAndWritesReachIt()
        {
            // These audio settings live under /audio keyed by handle 104, with active mic noise
            // cancellation under /aecr instead.
            ServiceStandIn.PutJson("/audio/applicationstreams/104", new ApplicationStreams { Applications = new List<string> { "Game.exe" } });
            ServiceStandIn.PutJson("/audio/microphone/calibrations/104", new Calibration { IsCalibrated = true });
            ServiceStandIn.PutJson("/audio/defaultdevices/104", new DefaultAudioDevice { Name = "Headset" });
            ServiceStandIn.PutJson("/audio/speaker/dolbyons/104", new DolbySpeaker { IsEnabled = true });
            ServiceStandIn.PutJson("/audio/hapticintensities/104", new HapticIntensity { Intensity = 2 });
            ServiceStandIn.PutJson("/audio/inputsources/104", new InputSource { Mode = (InputSourceMode)1 });
            ServiceStandIn.PutJson("/audio/microphone/ambientnoisereductions/104", new MicrophoneAmbientNoiseReduction { IsEnabled = true });
            ServiceStandIn.PutJson("/audio/microphone/sensitivities/104", new MicrophoneSensitivity { Level = 5 });
            ServiceStandIn.PutJson("/audio/microphone/sidetones/104", new MicrophoneSidetone { Level = 6 });
            ServiceStandIn.PutJson("/aecr/microphone/activemicnoisecancellations/active/104", new ActiveMicNoiseCancellation { IsEnabled = true });

            Assert.Equal("Game.exe", (await new AudioApplicationStreamClient().Get(104)).Applications[0]);
            Assert.True((await new AudioCalibrationClient().GetByDeviceHandle(104)).IsCalibrated);
            Assert.Equal("Headset", (await new AudioDefaultDeviceClient().GetByDeviceHandle(104)).Name);
            Assert.True((await new AudioDolbySpeakerClient().GetByDeviceHandle(104)).IsEnabled);
            Assert.Equal(2u, (await new AudioHapticIntensityClient().GetByDeviceHandle(104)).Intensity);
            Assert.Equal((InputSourceMode)1, (await new AudioInputSourceClient().GetByDeviceHandle(104)).Mode);
            Assert.True((await new AudioMicAmbientNoiseReductionClient().GetByDeviceHandle(104)).IsEnabled);
            Assert.Equal(5u, (await new AudioMicSensitivityClient().GetByDeviceHandle(104)).Level);
            Assert.Equal(6u, (await new AudioMicSidetoneClient().GetByDeviceHandle(104)).Level);
            ActiveMicNoiseCancellation active = await new AudioActiveMicNoiseCancellationClient().GetByDeviceHandleAsync(104);
            Assert.True(active.IsEnabled);
            // The seeded object had no DeviceHandle, so 104 here shows the client fills it in from
            // the handle it was asked for.
            Assert.Equal(104, active.DeviceHandle);

            // Writing Speakers to the path seeded with Headset and reading it back shows set and
            // get share one path.
            Assert.True(await new AudioDefaultDeviceClient().Set(new DefaultAudioDevice { DeviceHandle = 104, Name = "Speakers" }));
            Assert.Equal("Speakers", (await new AudioDefaultDeviceClient().GetByDeviceHandle(104)).Name);
            // This call is not awaited, so the test polls with Eventually until the body shows up;
            // handle 114 has nothing seeded, so a non-null read can only come from this write.
            new AudioActiveMicNoiseCancellationClient().SetAsync(new ActiveMicNoiseCancellation { DeviceHandle = 114, IsEnabled = true });
            Assert.True(await ServiceStandIn.Eventually(() => ServiceStandIn.Read("/aecr/microphone/activemicnoisecancellations/active/114") != null));

            // The other audio settings use a controller-style path: the Audio_ name, then
            // GetByDeviceHandle, then the handle.
            ServiceStandIn.PutJson("/Audio_MicVocalClarity/GetByDeviceHandle/104", new MicrophoneVocalClarity { Level = 1 });
            ServiceStandIn.PutJson("/Audio_MicVolume/GetByDeviceHandle/104", new MicrophoneVolume { Volume = 80 });
            ServiceStandIn.PutJson("/Audio_MicVolumeNormalization/GetByDeviceHandle/104", new MicrophoneVolumeNormalization { IsEnabled = true });
            ServiceStandIn.PutJson("/Audio_BassBoost/GetByDeviceHandle/104", new SpeakerBassBoost { Level = 3 });
            ServiceStandIn.PutJson("/Audio_SndNormalization/GetByDeviceHandle/104", new SpeakerSoundNormalization { IsEnabled = true });
            ServiceStandIn.PutJson("/Audio_SpkVoiceClarity/GetByDeviceHandle/104", new SpeakerVoiceClarity { Level = 4 });
            ServiceStandIn.PutJson("/Audio_SpkChannels/GetByDeviceHandle/104", new SpeakerChannels { Channels = 7 });
            Assert.Equal(1u, (await new AudioMicVocalClarityClient().GetByDeviceHandle(104)).Level);
            Assert.Equal(80u, (await new AudioMicVolumeClient().GetByDeviceHandle(104)).Volume);
            Assert.True((await new AudioMicVolumeNormalizationClient().GetByDeviceHandle(104)).IsEnabled);
            Assert.Equal(3u, (await new AudioSpeakBassBoostClient().GetByDeviceHandle(104)).Level);
            Assert.True((await new AudioSpeakSoundNormalizationClient().GetByDeviceHandle(104)).IsEnabled);
            Assert.Equal(4u, (await new AudioSpeakVoiceClarityClient().GetByDeviceHandle(104)).Level);
            Assert.Equal(7u, (await new AudioSpeakerChannelsClient().GetByDeviceHandle(104)).Channels);

            // Speaker volumes come wrapped in a Value envelope, yet the assertions read Volume and
            // IsMuted straight off each client's result.
            ServiceStandIn.PutJson("/api/SpeakerVolume/getcurrentvolume/?handle=104", new SpeakerVolumeJson { Value = new SpeakerVolumeDTO { Volume = 30 } });
            ServiceStandIn.PutJson("/api/speakervolumechat/currentvolumechat/?handle=104", new SpeakerVolumeChatJson { Value = new SpeakerVolumeDTO { IsMuted = true } });
            ServiceStandIn.PutJson("/api/speakervolumegame/currentvolumegame/?handle=104", new SpeakerVolumeGameJson { Value = new SpeakerVolumeDTO { Volume = 60 } });
            Assert.Equal(30, (await new SpeakerVolumeClient().GetByDeviceHandle(104)).Volume);
            Assert.True((await new SpeakerVolumeChatClient().GetByDeviceHandle(104)).IsMuted);
            Assert.Equal(60, (await new SpeakerVolumeGameClient().GetByDeviceHandle(104)).Volume);
        }

        [Fact]
        public async Task ProfilesMemoryAndMappingsComeFromTheService()
        {
            // The profile is protobuf with a nested Device and ProfilePointer, so the read-back
            // checks that nested fields survive, including the nullable pointer's flag.
            Device device = new Device { Handle = 105, Name = "Mouse" };
            Profile active = new Profile { ProfileId = Guid.NewGuid(), Name = "Work", Device = device, ProfilePointer = new ProfilePointer { isOnboardMemoryProfile = true } };
            ServiceStandIn.PutProtobuf("/api/Profile/getactivedevicehandle?handle=105", active);
            // List order is kept, so index 1 is the Game profile.
            ServiceStandIn.PutProtobuf("/api/Profile/getprofilesbydevicehandle?handle=105", new List<Profile> { active, new Profile { ProfileId = Guid.NewGuid(), Name = "Game", Device = device } });
            ProfileControllerClient profiles = new ProfileControllerClient();
            Profile read = await profiles.GetActiveProfileByDeviceHandleAsync(105);
            Assert.Equal(active.ProfileId, read.ProfileId);
            Assert.True(read.ProfilePointer.Value.isOnboardMemoryProfile);
            Assert.Equal("Mouse", read.Device.Name);
            Assert.Equal("Game", (await profiles.GetProfilesByDeviceHandleAsync(105))[1].Name);

            ServiceStandIn.PutProtobuf("/api/OnBoardMem/read/?handle=105", new OnBoardMem { Profiles = new List<Guid> { active.ProfileId } });
            ServiceStandIn.PutJson("/api/OnBoardMem/reset/?handle=105", true);
            // The razerid query value is empty on both the macro read and the delete-profile
            // write, and the paths must match it exactly.
            ServiceStandIn.PutProtobuf("/api/OnBoardMemProfile/read/?handle=105&razerid=", new List<OnBoardMacro> { new OnBoardMacro { Name = "Reload" } });
            OnBoardMemClient memory = new OnBoardMemClient();
            Assert.Equal(active.ProfileId, (await memory.GetByDeviceHandleAsync(105)).Profiles[0]);
            // Reset passes here with a seeded JSON true, while the same call gave false for handle
            // 199 with nothing seeded.
            Assert.True(memory.ResetOnboardMem(105));
            // DeleteProfile has nothing seeded and still returns true; the test then checks the
            // request reached the path with index 2.
            Assert.True(memory.DeleteProfile(105, 2));
            Assert.NotNull(ServiceStandIn.Read("/api/OnBoardMem/deleteprofile/?handle=105&index=2&razerid="));
            Assert.Equal("Reload", (await memory.GetOnBoardMacroProfileListAsync(device))[0].Name);
            // ValidateMappings sends the whole profile, so its Name comes back from the
            // validatemappings path.
            Assert.True(memory.ValidateMappings(active));
            Assert.Equal("Work", ServiceStandIn.ReadProtobuf<Profile>("/api/OnBoardMem/validatemappings/?handle=105").Name);

            // Active mappings come from a MappingsRuntime path with no handle in it, while default
            // mappings sit under the device's RzSynapseModule path.
            Mapping mapping = new Mapping { InputType = InputType.Key, KeyInput = new KeyInput { HID_Page = 7, HID_Id = 4 } };
            ServiceStandIn.PutJson("/Ixtelin/Synapse3/WebService/MappingsRuntime/GetActiveMappings", new Mappings { Items = new List<Mapping> { mapping } });
            ServiceStandIn.PutJson("/RzSynapseModule/105/RzDefaultMappings", new DefaultMappings { Mappings = new List<Mapping> { mapping } });
            Assert.Equal(4, (await new MappingClient().GetByDeviceHandleAsync(105)).Items[0].KeyInput.HID_Id);
            Assert.Equal(InputType.Key, (await new DefaultMappingClient().GetByDeviceHandle(105)).Mappings[0].InputType);

            // Each module is seeded under /modules/name/1; after the four DeleteAll calls every
            // one of those paths must read back null, which is how the deletes are seen.
            string[] modules = { "macro", "hue", "chromacustom", "chromabroadcast" };
            foreach (string module in modules)
                ServiceStandIn.PutJson("/modules/" + module + "/1", true);
            ModulesClient modulesClient = new ModulesClient();
            await modulesClient.DeleteAllMacros();
            await modulesClient.DeleteAllHue();
            await modulesClient.DeleteAllChromaEffects();
            await modulesClient.DeleteAllChromaBroadcast();
            foreach (string module in modules)
                Assert.Null(ServiceStandIn.Read("/modules/" + module + "/1"));
        }
    }
}
