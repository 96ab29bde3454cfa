/*
 * Shared device and profile records. Device and Profile are DataContract types whose members carry
 * fixed Order numbers. Device equality and hashing use only Handle, Product_ID and Edition_ID, so
 * two reports differing only in name, serial, firmware or region count as one device in hash sets
 * and dictionary keys.
 */
using System;
using System.Runtime.Serialization;

namespace Contract.Common
{
    public enum DeviceTypeEnum
    {
        SYNAPSE = 0,
        MOUSE = 1,
        KEYBOARD = 2,
        HEADSET = 3,
        KEYPAD = 4,
        MOUSE_MAT = 5,
        CONTROLLER = 6,
        CHROMA = 7,
        DESKTOP = 8,
        ACCESSORY = 9,
        /// <summary>
        /// No member has the value 10, so a cast from 10 gives an unnamed value.
        /// </summary>
        MOUSE_AND_MAT = 11,
        CAMERA = 12,
    }

    /// <summary>
    /// A device as the service reports it. Two reports of the same device (handle, product and edition) are equal.
    /// </summary>
    [DataContract]
    public class Device
    {
        /// <summary>
        /// Order sets the member sequence for DataContractSerializer, and protobuf-net also takes
        /// it as the field number. Renumbering a member therefore changes the wire format that
        /// existing readers expect.
        /// </summary>
        [DataMember(Order = 1)]
        public long Handle { get; set; }

        [DataMember(Order = 2)]
        public string Name { get; set; }

        [DataMember(Order = 3)]
        public uint Product_ID { get; set; }

        [DataMember(Order = 4)]
        public uint Edition_ID { get; set; }

        [DataMember(Order = 5)]
        public uint Vendor_ID { get; set; }

        [DataMember(Order = 6)]
        public uint Layout { get; set; }

        [DataMember(Order = 7)]
        public string Serial_Number { get; set; }

        [DataMember(Order = 8)]
        public string Firmware_Version { get; set; }

        [DataMember(Order = 9)]
        public byte Type { get; set; }

        [DataMember(Order = 10)]
        public string SKU_ID { get; set; }

        [DataMember(Order = 11)]
        public uint RegionId { get; set; }

        public override bool Equals(object obj)
        {
            Device other = obj as Device;
            // The as cast turns null or any non-Device object into false. A subclass of Device
            // still passes the cast.
            return other != null && Handle == other.Handle && Product_ID == other.Product_ID && Edition_ID == other.Edition_ID;
        }

        public override int GetHashCode()
        {
            // This mixes the same three fields that Equals compares, so equal devices hash alike.
            // Shifting Edition_ID by 16 keeps it clear of Product_ID values under 0x10000, and
            // bits shifted past 32 are dropped. Example: handle 5, product 0x84, edition 1 gives 5
            // ^ 0x84 ^ 0x10000 = 0x10081.
            return Handle.GetHashCode() ^ (int)Product_ID ^ (int)(Edition_ID << 16);
        }
    }

    [DataContract]
    public struct ProfilePointer
    {
        [DataMember(Order = 1)]
        public bool isOnboardMemoryProfile;
    }

    [DataContract]
    public class Profile
    {
        [DataMember(Order = 1)]
        public Guid ProfileId { get; set; }

        [DataMember(Order = 2)]
        public string Name { get; set; }

        [DataMember(Order = 3)]
        public Device Device { get; set; }

        /// <summary>
        /// This is nullable, and null means no pointer is set for this profile.
        /// </summary>
        [DataMember(Order = 4)]
        public ProfilePointer? ProfilePointer { get; set; }

        [DataMember(Order = 5)]
        public uint DeviceProfileId { get; set; }

        [DataMember(Order = 6)]
        public string ProfileName { get; set; }
    }

    public class RzColor
    {
        public byte Red { get; set; }
        public byte Green { get; set; }
        public byte Blue { get; set; }
        public byte Alpha { get; set; }
        public bool IsBlank { get; set; }
    }
}
