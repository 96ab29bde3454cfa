using Contract.Central;
using Contract.Common;
using Ixtelin.ActionService;
using Ixtelin.Synapse3.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Ixtelin.Tests
{
    /// <summary>
    /// The calls of IxtelinCentralClientUI that run under Mono; adding a device's tray item stops at WPF
    /// (GetDeviceClientName reads Application.Current), so the tray gets no device items here.
    /// </summary>
    [Collection("Shared clients")]
    public class CentralTrayTests
    {
        /// <summary>
        /// xUnit constructs this class once per test, so Instance() is called again before every
        /// test.
        /// </summary>
        private readonly IxtelinCentralClientUI tray = IxtelinCentralClientUI.Instance();
        private readonly IxtelinCentralClient central;

        public CentralTrayTests()
        {
            ServiceStandIn.Start();
            tray.RegisterUI();
            central = IxtelinCentralClient.Connected;
        }

        [Fact]
        public void RegisterUIHandsTheTrayRootAndFeedbackTemplateToCentral()
        {
            // RegisterUI is expected to give central the tray's own UI path and a Synapse feedback
            // template that includes logs, with the service log as its directory and the UI log as
            // its only supplemental log.
            Assert.Equal(tray.GetUIPath(), central.SystemTray.LaunchPath);
            Assert.Equal(IxtelinApps.Synapse, central.SystemTray.App);
            FeedbackData feedback = central.FeedbackTemplates[IxtelinApps.Synapse];
            Assert.True(feedback.IncludeLogs);
            Assert.Equal(Constants.IXTELIN_SERVICE_LOG, feedback.LogDirectory);
            Assert.Equal(Constants.IXTELIN_UI_LOG, feedback.SupplementalLogs.Single().Path);
        }

        [Fact]
        public void FeedbackAndPagesAreShownByCentral()
        {
            // The tray's enum types must arrive as central's types. SYNAPSE3 must become
            // IxtelinApps.Synapse, and the page value 2 is cast on both sides, so only its number
            // passing through unchanged is checked.
            tray.ShowFeedback(IxtelinAppsEnum.SYNAPSE3);
            tray.ShowPage((IxtelinCentralPagesEnum)2);

            Assert.Equal(IxtelinApps.Synapse, central.FeedbackPagesShown.Single());
            Assert.Equal((IxtelinCentralPages)2, central.PagesShown.Single());
        }

        [Fact]
        public void RemovedDeviceLeavesCentralsFeedbackDevices()
        {
            // The two entries differ in their first two numbers. The removed Device below has a
            // different name ("Mouse Dock"), so it can only match the "Mouse" entry through the
            // IDs they share.
            central.FeedbackDevices.Add(new IxtelinDevice(77, 1, 0x1532, "Mouse", null));
            central.FeedbackDevices.Add(new IxtelinDevice(78, 0, 0x1532, "Keyboard", null));

            tray.RemoveDeviceFromFeedback(new Device { Product_ID = 77, Edition_ID = 1, Vendor_ID = 0x1532, Name = "Mouse Dock" });

            Assert.Equal("Keyboard", central.FeedbackDevices.Single().Name);
        }

        [Fact]
        public void ExitFromCentralClearsFeedbackDevicesAndClosesTheApp()
        {
            List<bool> exits = new List<bool>();
            // Each call of OnAppExit appends its bool, so the list keeps the order and argument of
            // every exit.
            tray.OnAppExit = exits.Add;
            central.FeedbackDevices.Add(new IxtelinDevice(77, 1, 0x1532, "Mouse", null));

            // CloseUI(false) reports false. Central's exit event must then report true, empty the
            // feedback devices and dispose central.
            tray.CloseUI(false);
            central.RaiseExitApp();

            Assert.Equal(new[] { false, true }, exits);
            Assert.Empty(central.FeedbackDevices);
            Assert.True(central.IsDisposed);
        }

        [Fact]
        public void DeviceWithoutActiveProfileIsNotRegistered()
        {
            Device device = new Device { Handle = 302, Name = "Mouse", Product_ID = 78 };
            // The stored keys include the query string, so these answers serve only handle 302.
            // The active profile answered has ProfileId Guid.Empty even though a named profile
            // exists for the device, and RegisterDevice must add no tray item.
            ServiceStandIn.PutProtobuf("/api/Profile/getactivedevicehandle?handle=302", new Profile { ProfileId = Guid.Empty, Device = device });
            ServiceStandIn.PutProtobuf("/api/Profile/getprofilesbydevicehandle?handle=302", new List<Profile> { new Profile { ProfileId = Guid.NewGuid(), Name = "Game", Device = device } });

            tray.RegisterDevice(device);

            Assert.Empty(central.SystemTray.GetItems());
        }

        [Fact]
        public void UnknownDeviceRenameOrRemovalChangesNothing()
        {
            // An item that belongs to no device is added first. Renaming a profile of an unknown
            // handle and unregistering that device must leave it as the only item, with its
            // SubText untouched.
            SystemTrayItem other = new SystemTrayItem("Other", "Default");
            central.SystemTray.AddItem(other);
            Device unknown = new Device { Handle = 303, Product_ID = 79 };

            tray.OnRenameProfile(new Profile { Name = "Renamed", Device = unknown });
            tray.UnRegisterDevice(unknown);

            Assert.Same(other, central.SystemTray.GetItems().Single());
            Assert.Equal("Default", other.SubText);
        }
    }
}
