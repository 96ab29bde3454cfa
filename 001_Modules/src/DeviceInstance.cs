using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    /// Describes one device's capabilities and UI switches. Every member has an initial value, so
    /// an instance with only some members filled still holds defined values for the rest.
    /// </summary>
    public class DeviceInstance
    {
        public uint ParentId { get; set; } = 0;

        public bool CanReset { get; set; } = false;

        public string ProductShortEnglishName { get; set; } = string.Empty;

        /// <summary>
        /// Starts true, as do IsChromaEnabled, HasButtons, SupportsCustomCalibration,
        /// CanShowProfilesInSysTray, CanLinkGames and PlaceRegionBasedVertically. A device must set
        /// these false explicitly to opt out.
        /// </summary>
        public bool IsPixerSensor { get; set; } = true;

        public bool IsModule { get; set; } = false;

        public bool IsOBMSupported { get; set; } = false; // Is this device supports on board memory? Currently needed for BWU2015.

        /// <summary>
        /// Used as 10 whenever a device does not supply its own value.
        /// </summary>
        public int MinBatteryValue { get; set; } = 10;

        /// <summary>
        /// Starts as an empty list rather than null, so callers can enumerate or add without a null
        /// check. PollingRateList follows the same rule.
        /// </summary>
        public List<string> SupportedEffects { get; set; } = new List<string>();

        /// <summary>
        /// A device that states no direction gets LeftToRight.
        /// </summary>
        public WaveDirection WaveDirection { get; set; } = WaveDirection.LeftToRight;

        // Note: DeviceInstance object will not be created from server side.
        // We use JSON files to create DeviceInstance object in Chroma SDK
        public bool IsChromaEnabled { get; set; } = true;

        public string OMG { get; set; } = string.Empty;
        public bool HasKeymappings { get; set; } = false;
        
        /// <summary>
        /// XYVisible is use to know whether LED preview has XY cordinate
        /// </summary>
        [Obsolete("XYVisible property is deprecated. XYVisible value will be storing in server side (backend) and it is device specific")]
        public bool XYVisible { get; set; } = true;

        /// <summary>
        /// UI will refer this property to decide to show/not show gamemode panel
        /// </summary>
        public bool IsRegionBased { get; set; } = false;

        /// <summary>
        /// UI will refer this property to decide to show/not show Buttons panel
        /// </summary>
        public bool HasButtons { get; set; } = true;

        /// <summary>
        /// Defines DaStyle calibration should call or Normal Calibration call
        /// </summary>
        public bool DAStyleCalibration { get; set; } = false;

        /// <summary>
        /// Defines if the device can show the main control undependent from the Left Side Button Setup
        /// </summary>
        public bool ShowMainControl { get; set; } = false;

        /// <summary>
        /// Defines device belongs to RemapCategory i.e mouse pad / mouse wheel / mouse
        /// </summary>
        public bool IsRemapCategory { get; set; } = false;

        /// <summary>
        /// Defines if device has customer calibration pop up
        /// </summary>
        public bool SupportsCustomCalibration { get; set; } = true;

        /// <summary>
        /// Default value -1, since RemapCategoryType.Pad value is 0, if this value remains 0, then only if we see this it enable padwheel features for product (Ex: Basilisk)
        /// </summary>
        public int RemapCategoryType { get; set; } = -1; // Default value -1, since RemapCategoryType.Pad value is 0, if this value remains 0, then only if we see this it enable padwheel features for product (Ex: Basilisk)


        public bool PlaceRegionBasedVertically { get; set; } = true;

        public TypesForChromaStudio ChromoStudioType { get; set; } = TypesForChromaStudio.NONE; // default will be none 

        /// <summary>
        /// Use to get the product image in SysTray context menu, and we requires to change this as per device categoryor product type
        /// </summary>
        public string SysTrayImage { get; set; } = string.Empty;

        /// <summary>
        /// Defines if CanShowProfilesInSysTray var can false for devices what UI team dont want to show them in systary context menu
        /// </summary>
        public bool CanShowProfilesInSysTray { get; set; } = true;

        /// <summary>
        /// Define the list of polling rates that device supports
        /// </summary>
        public List<uint> PollingRateList { get; set; } = new List<uint>();

        /// <summary>
        /// Define the categroy type for device, like mouse or mouse-pad or mouse-wheel etc.
        /// </summary>
        public DeviceCategoryEnum CategoryType { get; set; } = DeviceCategoryEnum.Invalid;

        /// <summary>
        /// Define nonChormaRGB string value
        /// </summary>
        public string NonChromaRGB { get; set; } = "0,0,0";

        /// <summary>
        /// Define canLinkGames, if device can link games or not. True means can link Games, False means Can Not link.
        /// </summary>
        public bool CanLinkGames { get; set; } = true;

        /// <summary>
        /// Define canUseBaseDevice, if device can use base device zones or not. True means use base device zones, False means cannot use 
        /// </summary>
        public bool CanUseBaseDevice { get; set; } = false;

        /// <summary>
        /// Defines Waveleft and wave right
        /// They are set to null as default
        /// </summary>
        private uint? _chromaWaveAngle = null;
        
        /// <summary>
        /// Defines if ChromaWaveSplit enabled or disabled
        /// They are set to null as default
        /// </summary>
        private bool? _chromaWaveSplit = null;

        /// <summary>
        /// Defines wavangle
        /// </summary>
        public uint? ChromaWaveAngle
        {
            // Null means no angle was set, which is distinct from an angle of zero.
            get { return _chromaWaveAngle; }
            set { _chromaWaveAngle = value; }
        }

        
        /// <summary>
        /// Defines chromaWave
        /// </summary>
        public bool? ChromaWaveSplit
        {
            // Null means unset, which is distinct from an explicit false.
            get { return _chromaWaveSplit; }
            set { _chromaWaveSplit = value; }
        }
    }
}
