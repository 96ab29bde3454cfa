/*
 * Device feature records (acceleration, polling rate, battery, DPI, lighting, on-board memory,
 * power and sensor calibration), each in its own namespace. Several classes carry const string
 * pairs: a shared "RzSynapseModule" plus one string per feature, and ChromaSDK also holds
 * "GetList" and "SetGlobalState". Classes marked DataContract fix their member order for
 * serialization. The rest are plain property bags whose list and object properties start as null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Contract.AccelerationLib
{
    public class Acceleration
    {
        public uint Level { get; set; }
    }

    /// <summary>
    /// This wraps one Acceleration under a property of the same name, and it is null until set.
    /// </summary>
    public class AccelerationDTO
    {
        public Acceleration Acceleration { get; set; }
    }
}

namespace Contract.Basic.Acceleration
{
    /// <summary>
    /// It has the same shape as AccelerationLib.Acceleration but is a distinct type, so neither can
    /// be passed where the other is expected.
    /// </summary>
    public class BasicAcceleration
    {
        public uint Level { get; set; }
    }
}

namespace Contract.Basic.PollingRate
{
    public class BasicPollingRate
    {
        /// <summary>
        /// These are const, so their values are compiled into each caller, and changing one means
        /// rebuilding those callers.
        /// </summary>
        public const string RZSYNAPSEMODULECONTROLLER = "RzSynapseModule";
        public const string RZBASICPOLLINGRATECONTROLLER = "RzBasicPollingRate";

        public uint Rate { get; set; }
    }
}

namespace Contract.BatteryLib
{
    public class Battery
    {
        public const string RZSYNAPSEMODULECONTROLLER = "RzSynapseModule";
        public const string RZBATTERYCONTROLLER = "RzBattery";

        /// <summary>
        /// This is a signed int with no 0 to 100 bound. Program prints it followed by a percent
        /// sign.
        /// </summary>
        public int Level { get; set; }
    }
}

namespace Contract.ChromaBroadcasterLib
{
    public class ChromaBroadcasterStatus
    {
        public string AppName { get; set; }
        public bool IsBroadcasting { get; set; }
    }
}

namespace Contract.ChromaSDKLib
{
    public class ChromaSDK
    {
        public const string CHROMASDK_CONTROLLER = "ChromaSDK";
        public const string GETLIST = "GetList";
        public const string SETGLOBALSTATE = "SetGlobalState";

        public List<string> Applications { get; set; }
    }
}

namespace Contract.DPILib
{
    public class DPI
    {
        public const string RZSYNAPSEMODULECONTROLLER = "RzSynapseModule";
        public const string RZDPICONTROLLER = "RzDPI";

        /// <summary>
        /// X and Y are set separately. Program writes the same value into both.
        /// </summary>
        public long DeviceHandle { get; set; }
        public uint X { get; set; }
        public uint Y { get; set; }
    }
}

namespace Contract.DedicatedMatPowerIndicatorLib
{
    [DataContract]
    public class DedicatedMatPowerIndicator
    {
        [DataMember(Order = 1)]
        public bool IsOn { get; set; }
    }
}

namespace Contract.DefaultMappingsLib
{
    public class DefaultMappings
    {
        public const string RZSYNAPSEMODULECONTROLLER = "RzSynapseModule";
        public const string RZDEFAULTMAPPINGSCONTROLLER = "RzDefaultMappings";

        /// <summary>
        /// This reuses MappingsLib.Mapping, so default mappings have the same shape as user
        /// mappings, and the list is null until assigned.
        /// </summary>
        public List<Contract.MappingsLib.Mapping> Mappings { get; set; }
    }
}

namespace Contract.GameManager
{
    public class GameSignatureInfo
    {
    }
}

namespace Contract.LedBoxLib
{
    public class LedStrip
    {
        public uint LedCount { get; set; }
    }
}

namespace Contract.LedBrightnessLib
{
    public class LedBrightness
    {
        public uint Brightness { get; set; }
    }
}

namespace Contract.LedBrightnessRegionLib
{
    public class LedBrightnessRegion
    {
        public uint Region { get; set; }
        public uint Brightness { get; set; }
    }
}

namespace Contract.LedPowerSettingsLib
{
    public class LedPowerSettings
    {
        public uint IdleTime { get; set; }
    }
}

namespace Contract.LightingEffectsLib
{
    public class DevPos
    {
    }

    public class LightingEffects
    {
        public string Name { get; set; }
        public bool IsDefault { get; set; }
    }
}

namespace Contract.LogoLightingEffectLib
{
    public class LogoLightingEffect
    {
        public string Effect { get; set; }
    }
}

namespace Contract.OnBoardMemLib
{
    [DataContract]
    public class OnBoardMem
    {
        /// <summary>
        /// The list is null until set, and duplicate Guids are not prevented.
        /// </summary>
        [DataMember(Order = 1)]
        public List<Guid> Profiles { get; set; }
    }

    [DataContract]
    public class OnBoardMacro
    {
        [DataMember(Order = 1)]
        public Guid MacroId { get; set; }

        [DataMember(Order = 2)]
        public string Name { get; set; }
    }
}

namespace Contract.PollingRateLib
{
    [DataContract]
    public class PollingRate
    {
        [DataMember(Order = 1)]
        public uint Rate { get; set; }
    }
}

namespace Contract.PowerManagementLib
{
    [DataContract]
    public class PowerManagement
    {
        [DataMember(Order = 1)]
        public uint IdleTime { get; set; }
    }
}

namespace Contract.SensorCalibrationLib
{
    public enum CalibrationStatus
    {
        /// <summary>
        /// PROCESS_STARTED is 0, so an unset CalibrationStatus reads as started.
        /// </summary>
        PROCESS_STARTED = 0,
    }

    [DataContract]
    public class Surface
    {
        [DataMember(Order = 1)]
        public Guid Id { get; set; }

        [DataMember(Order = 2)]
        public string Name { get; set; }
    }

    [DataContract]
    public class SensorCalibration
    {
        [DataMember(Order = 1)]
        public List<Surface> Surfaces { get; set; }
    }
}

namespace Contract.UISettingsLib
{
    public class GlobalAppSettings
    {
        public bool IsChromaStudioEnabled { get; set; }
    }
}

namespace Common.PowerSettingsHandlerLib
{
    /// <summary>
    /// This sits in Common.PowerSettingsHandlerLib rather than a Contract namespace, though it is
    /// declared in this file.
    /// </summary>
    public enum PowerStatusEnum
    {
    }
}
