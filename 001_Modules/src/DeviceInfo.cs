/*
 * Extends the contract Device with an LED strip number, an LED list and a position. It offers
 * defaulted, copying and cloning constructors, and CloneObject deep-copies the LEDs and position
 * so edits to a clone don't reach the source.
 */
using Contract.Common;
using Contract.LightingEffectsLib;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ixtelin.Synapse3.Common
{
    [DataContract]
    public class DeviceInfo : Device
    {
        public DeviceInfo()
        {
            base.Name = "";
            base.Product_ID = 0;
            base.Edition_ID = 0;
            base.Vendor_ID = 0;
            base.Layout = 0;
            base.Serial_Number = "";
            base.Firmware_Version = "0.0.0.0";
            base.Handle = 0;
            base.Type = 0;
            base.SKU_ID = "";
            this.StripNumber = 0;
            this.DevicePosition = new DevPos();
        }

        /// <summary>
        /// Copies only the base Device fields. LEDs stay null and StripNumber and the position are
        /// reset, so passing a DeviceInfo here does not give a full copy. A null device throws
        /// NullReferenceException.
        /// </summary>
        public DeviceInfo(Device device)
        {
            base.Name = device.Name;
            base.Product_ID = device.Product_ID;
            base.Edition_ID = device.Edition_ID;
            base.Vendor_ID = device.Vendor_ID;
            base.Layout = device.Layout;
            base.Serial_Number = device.Serial_Number;
            base.Firmware_Version = device.Firmware_Version;
            base.Handle = device.Handle;
            base.Type = device.Type;
            base.SKU_ID = device.SKU_ID;
            this.StripNumber = 0;
            this.DevicePosition = new DevPos();
        }

        [DataMember]
        public UInt32 StripNumber { get; set; }

        private List<DeviceLED> leds;
        [DataMember]
        public List<DeviceLED> LEDs { get { return leds; } set { leds = value; } }
        /// <summary>
        /// Not marked DataMember, so DataContract serialization leaves the position out.
        /// </summary>
        public DevPos DevicePosition { get; set; }

        public DeviceInfo CloneObject()
        {
            DeviceInfo deviceInfo = new DeviceInfo();
            deviceInfo.Product_ID = base.Product_ID;
            deviceInfo.Name = base.Name;
            deviceInfo.Edition_ID = base.Edition_ID;
            deviceInfo.Layout = base.Layout;
            deviceInfo.Serial_Number = base.Serial_Number;
            deviceInfo.Firmware_Version = base.Firmware_Version;
            deviceInfo.SKU_ID = base.SKU_ID;
            deviceInfo.StripNumber = this.StripNumber;
            deviceInfo.Handle = base.Handle;
            deviceInfo.Type = base.Type;
            deviceInfo.Vendor_ID = base.Vendor_ID;
            deviceInfo.LEDs = new List<DeviceLED>();
            // A null LEDs list becomes an empty list in the clone; each LED is copied through
            // DeviceLED.DeepCopy.
            foreach(var led in this.LEDs ?? new List<DeviceLED>())
                deviceInfo.LEDs.Add(led.DeepCopy());
            deviceInfo.DevicePosition = DevicePosition.DeepCopy();
                            
            return deviceInfo;
        }
    }
}
