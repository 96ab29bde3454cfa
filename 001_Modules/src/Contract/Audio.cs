/*
 * Audio setting records, each class in its own namespace. The microphone, calibration, input and
 * default-device records pair a long DeviceHandle with one value (a flag, a level, a name, a mode
 * or a list of application names). The later microphone and speaker records hold only the value.
 * Master, chat and game speaker volumes share one SpeakerVolumeDTO shape. Each of their Json
 * classes carries that DTO under Value, and each FromDTO copies Volume and IsMuted into the
 * matching settings object.
 */
using System.Collections.Generic;

namespace Contract.Audio.ActiveMicNoiseCancellationLib
{
    public class ActiveMicNoiseCancellation
    {
        public long DeviceHandle { get; set; }
        public bool IsEnabled { get; set; }
    }
}

namespace Contract.Audio.ApplicationStreamsLib
{
    public class ApplicationStreams
    {
        public long DeviceHandle { get; set; }
        /// <summary>
        /// There is no initializer, so a new ApplicationStreams holds null here until the list is
        /// set.
        /// </summary>
        public List<string> Applications { get; set; }
    }
}

namespace Contract.Audio.CalibrationLib
{
    public class Calibration
    {
        public long DeviceHandle { get; set; }
        public bool IsCalibrated { get; set; }
    }
}

namespace Contract.Audio.DefaultAudioDeviceLib
{
    public class DefaultAudioDevice
    {
        public long DeviceHandle { get; set; }
        public string Name { get; set; }
    }
}

namespace Contract.Audio.DolbySpeakerLib
{
    public class DolbySpeaker
    {
        public long DeviceHandle { get; set; }
        public bool IsEnabled { get; set; }
    }
}

namespace Contract.Audio.HapticIntensityLib
{
    public class HapticIntensity
    {
        public long DeviceHandle { get; set; }
        /// <summary>
        /// Because this is a uint, it cannot hold a negative intensity, but nothing here caps the
        /// upper end.
        /// </summary>
        public uint Intensity { get; set; }
    }
}

namespace Contract.Audio.InputSourceLib
{
    public enum InputSourceMode
    {
    }

    public class InputSource
    {
        public long DeviceHandle { get; set; }
        public InputSourceMode Mode { get; set; }
    }
}

namespace Contract.Audio.MicrophoneAmbientNoiseReductionLib
{
    public class MicrophoneAmbientNoiseReduction
    {
        public long DeviceHandle { get; set; }
        public bool IsEnabled { get; set; }
    }
}

namespace Contract.Audio.MicrophoneSensitivityLib
{
    public class MicrophoneSensitivity
    {
        public long DeviceHandle { get; set; }
        public uint Level { get; set; }
    }
}

namespace Contract.Audio.MicrophoneSidetoneLib
{
    public class MicrophoneSidetone
    {
        public long DeviceHandle { get; set; }
        public uint Level { get; set; }
    }
}

namespace Contract.Audio.MicrophoneVocalClarityLib
{
    public class MicrophoneVocalClarity
    {
        /// <summary>
        /// This has no DeviceHandle, unlike the microphone records above, so the object alone does
        /// not say which device it applies to.
        /// </summary>
        public uint Level { get; set; }
    }
}

namespace Contract.Audio.MicrophoneVolumeLib
{
    public class MicrophoneVolume
    {
        public uint Volume { get; set; }
    }
}

namespace Contract.Audio.MicrophoneVolumeNormalizationLib
{
    public class MicrophoneVolumeNormalization
    {
        public bool IsEnabled { get; set; }
    }
}

namespace Contract.Audio.SpeakerBassBoostLib
{
    public class SpeakerBassBoost
    {
        public uint Level { get; set; }
    }
}

namespace Contract.Audio.SpeakerChannelsLib
{
    public class SpeakerChannels
    {
        public uint Channels { get; set; }
    }
}

namespace Contract.Audio.SpeakerSoundNormalizationLib
{
    public class SpeakerSoundNormalization
    {
        public bool IsEnabled { get; set; }
    }
}

namespace Contract.Audio.SpeakerVoiceClarityLib
{
    public class SpeakerVoiceClarity
    {
        public uint Level { get; set; }
    }
}

namespace Contract.Audio.SpeakerVolumeLib
{
    /// <summary>
    /// The service's form of a speaker volume (master, chat or game)
    /// </summary>
    public class SpeakerVolumeDTO
    {
        /// <summary>
        /// This is a signed int, unlike the uint levels elsewhere in this file, so a negative value
        /// passes through every FromDTO unchanged.
        /// </summary>
        public int Volume { get; set; }
        public bool IsMuted { get; set; }
    }

    /// <summary>
    /// This is an envelope whose Value can be handed straight to SpeakerVolume.FromDTO.
    /// </summary>
    public class SpeakerVolumeJson
    {
        public SpeakerVolumeDTO Value { get; set; }
    }

    public class SpeakerVolume
    {
        public int Volume { get; set; }
        public bool IsMuted { get; set; }

        /// <summary>
        /// It builds a new object from both fields, so later changes to dto do not reach the
        /// result. For example, {Volume 40, IsMuted true} gives Volume 40 and IsMuted true. A null
        /// dto throws NullReferenceException when dto.Volume is read.
        /// </summary>
        public static SpeakerVolume FromDTO(SpeakerVolumeDTO dto)
        {
            return new SpeakerVolume { Volume = dto.Volume, IsMuted = dto.IsMuted };
        }
    }
}

namespace Contract.Audio.SpeakerVolumeChatLib
{
    public class SpeakerVolumeChatJson
    {
        /// <summary>
        /// This reuses the master volume DTO, so the master, chat and game envelopes all carry the
        /// same shape.
        /// </summary>
        public SpeakerVolumeLib.SpeakerVolumeDTO Value { get; set; }
    }

    public class SpeakerVolumeChat
    {
        public int Volume { get; set; }
        public bool IsMuted { get; set; }

        /// <summary>
        /// It makes the same copy as SpeakerVolume.FromDTO, but into the chat type, and it also
        /// throws on a null dto.
        /// </summary>
        public static SpeakerVolumeChat FromDTO(SpeakerVolumeLib.SpeakerVolumeDTO dto)
        {
            return new SpeakerVolumeChat { Volume = dto.Volume, IsMuted = dto.IsMuted };
        }
    }
}

namespace Contract.Audio.SpeakerVolumeGameLib
{
    public class SpeakerVolumeGameJson
    {
        /// <summary>
        /// This is the game volume envelope, with the same shared DTO under Value.
        /// </summary>
        public SpeakerVolumeLib.SpeakerVolumeDTO Value { get; set; }
    }

    public class SpeakerVolumeGame
    {
        public int Volume { get; set; }
        public bool IsMuted { get; set; }

        /// <summary>
        /// It makes the same field copy into the game type, and a null dto throws here too.
        /// </summary>
        public static SpeakerVolumeGame FromDTO(SpeakerVolumeLib.SpeakerVolumeDTO dto)
        {
            return new SpeakerVolumeGame { Volume = dto.Volume, IsMuted = dto.IsMuted };
        }
    }
}
