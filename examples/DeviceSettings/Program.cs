/*
 * A console example that reads battery and DPI for one handle, sets the DPI, reads it back, then
 * subscribes to DPI change events. The exit code is 0 if an event arrives within a minute and 1 if
 * none does.
 */
using Contract.BatteryLib;
using Contract.DPILib;
using Ixtelin.Synapse3.Common;
using System;
using System.Threading;

namespace DeviceSettings
{
    /// <summary>
    /// Reads a device's battery and DPI from the local Synapse service, sets its DPI, then prints the next DPI change
    /// the service reports. Usage: DeviceSettings.exe [handle] [dpi]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The defaults are handle 5 and DPI 1600. A non-numeric argument makes Parse throw
            // FormatException.
            long handle = args.Length > 0 ? long.Parse(args[0]) : 5;
            uint dpi = args.Length > 1 ? uint.Parse(args[1]) : 1600;

            using (BatteryClient battery = new BatteryClient())
            using (DPIControllerClient dpiClient = new DPIControllerClient())
            {
                // Result blocks until each call finishes and wraps any failure in an
                // AggregateException.
                Battery level = battery.GetByDeviceHandle(handle).Result;
                DPI current = dpiClient.GetByDeviceHandle(handle).Result;
                Console.WriteLine($"Device {handle}: battery {level.Level}%, DPI {current.X}x{current.Y}");

                // The same value goes to X and Y, so the argument 800 asks for 800x800. The read
                // that follows shows what the device reports afterwards.
                bool set = dpiClient.SetAsync(new DPI { DeviceHandle = handle, X = dpi, Y = dpi }).Result;
                current = dpiClient.GetByDeviceHandle(handle).Result;
                Console.WriteLine($"Set DPI to {dpi}: {(set ? "done" : "failed")}, now {current.X}x{current.Y}");
            }

            // The handler sets this event, and the wait at the end returns true once it has been
            // set.
            ManualResetEvent changed = new ManualResetEvent(false);
            DeviceEventsClient events = DeviceEventsClient.getInstance();
            events.OnDPIChanged += (device, x, y) =>
            {
                Console.WriteLine($"Event OnDPIChanged: device {device.Handle}, DPI {x}x{y}");
                changed.Set();
            };
            events.Start();
            Console.WriteLine("Waiting up to a minute for a DPI change event...");
            return changed.WaitOne(TimeSpan.FromMinutes(1)) ? 0 : 1;
        }
    }
}
