/*
 * Checks the fallback values REST clients return when the service has nothing for a handle or
 * cannot be reached at all. The first test relies on ServiceStandIn holding no response for handle
 * 199. The second builds a separate AppDomain whose config points the clients at a loopback port
 * expected to refuse connections and points the logger at a temp file. It runs the calls there,
 * then reads that log for the errors the clients wrote.
 */
using Contract.BatteryLib;
using Ixtelin.Synapse3.Common;
using System;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace Ixtelin.Tests
{
    public class RestClientBranchTests
    {
        [Fact]
        public async Task NothingKeptGivesEachClientsFallback()
        {
            ServiceStandIn.Start();
            // No response is seeded for 199, so these assertions pin each client's own fallback: a
            // zero-level object for battery and basic acceleration, null for most readers, and
            // false for the broadcast status and the memory reset.
            Assert.Equal(0, (await new BatteryClient().GetByDeviceHandle(199)).Level);
            Assert.Equal(0u, (await new BasicAccelerationControllerClient().GetByDeviceHandle(199)).Level);
            Assert.Null(await new PollingRateControllerClient().GetByDeviceHandle(199));
            Assert.Null(await new LedBrightnessClient().GetByDeviceHandle(199));
            Assert.Null(await new AudioCalibrationClient().GetByDeviceHandle(199));
            Assert.Null(await new AudioMicVolumeClient().GetByDeviceHandle(199));
            Assert.Null(await new SpeakerVolumeClient().GetByDeviceHandle(199));
            Assert.Null(await new SensorCalibrationClient().GetByDeviceHandle(199));
            Assert.Null(await new ProfileControllerClient().GetActiveProfileByDeviceHandleAsync(199));
            Assert.False(await new ChromaBroadcasterClient().GetBroadcastingStatus("Nothing"));
            Assert.False(new OnBoardMemClient().ResetOnboardMem(199));
        }

        [Fact]
        public void UnreachableServiceIsCaughtAndLogged()
        {
            string folder = Path.Combine(Path.GetTempPath(), "unreachable-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            string log = Path.Combine(folder, "Synapse3.log");
            string config = Path.Combine(folder, "unreachable.config");
            File.WriteAllText(config, "<configuration><appSettings><add key=\"log_filepath\" value=\"" + log + "\" />" +
                "<add key=\"synapse_service_url\" value=\"http://127.0.0.1:1/\" /></appSettings></configuration>");

            // ConfigurationManager reads the config file of the current AppDomain, so a new domain
            // is how the clients get a different service URL and log path for this test only.
            AppDomain domain = AppDomain.CreateDomain("unreachable", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                domain.DoCallBack(CallClientsOfUnreachableService);
                // Results cross back as one string: battery level 0, four nulls, then False from
                // DeviceDetectionClient.Start.
                Assert.Equal("0 null null null null False", domain.GetData("results"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }

            string text = File.ReadAllText(log);
            Assert.Contains("ERROR: Error: System.Net.Http.HttpRequestException", text);
            Assert.Contains("ERROR: System.Net.Http.HttpRequestException", text);
            Assert.Contains("FATAL: Error GetByDeviceHandle 7", text);
            Assert.Contains("LightingEffects/Strips { handle = 7 } failed", text);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Runs inside the new domain, so it blocks on each task with Result or Wait and passes its
        /// answers out through SetData. Wait rethrows a faulted task's exception, so reaching the
        /// next line means the client handled the connection failure itself.
        /// </summary>
        private static void CallClientsOfUnreachableService()
        {
            Battery battery = new BatteryClient().GetByDeviceHandle(7).Result;
            new ModulesClient().DeleteAllMacros().Wait();
            // as after a wake-up, the closed connection is left to the hub coming back
            DeviceDetectionClient.AfterWakeUp = true;
            AppDomain.CurrentDomain.SetData("results", string.Join(" ", battery.Level,
                new LedBrightnessClient().GetByDeviceHandle(7).Result?.ToString() ?? "null",
                new AudioCalibrationClient().GetByDeviceHandle(7).Result?.ToString() ?? "null",
                new SensorCalibrationClient().GetByDeviceHandle(7).Result?.ToString() ?? "null",
                new LightingEffectsClient().GetStrips(7).Result?.ToString() ?? "null",
                new DeviceDetectionClient(new ThreadSafeObservableCollection<ClientDevice>()).Start()));
        }
    }
}
