/*
 * Keeps, for each audio setting type, the last item each client stored per device handle, in
 * memory for the whole process. Each client's private UpdateDatabase writes its item into
 * AudioDatabase<T>.Items, where T is that client's item type. The ten item types therefore keep
 * ten separate maps, and every instance of one client shares the same map. A write replaces any
 * earlier item for the same handle.
 */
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
using System.Collections.Concurrent;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    /// The local database of the audio clients: the last item read or written for each device handle.
    /// </summary>
    internal static class AudioDatabase<T>
    {
        /// <summary>
        /// Static fields of a generic class exist once per type argument, so
        /// AudioDatabase&lt;Calibration&gt;.Items and AudioDatabase&lt;InputSource&gt;.Items are
        /// different dictionaries; ConcurrentDictionary lets several client threads write without
        /// extra locking.
        /// </summary>
        internal static readonly ConcurrentDictionary<long, T> Items = new ConcurrentDictionary<long, T>();
    }

    public partial class AudioActiveMicNoiseCancellationClient
    {
        private void UpdateDatabase(ActiveMicNoiseCancellation item)
        {
            // The indexer adds or overwrites, so a second item for the same handle replaces the
            // first; a null item throws NullReferenceException on DeviceHandle before anything is
            // stored. The same holds for every UpdateDatabase below.
            AudioDatabase<ActiveMicNoiseCancellation>.Items[item.DeviceHandle] = item;
        }
    }

    public partial class AudioApplicationStreamClient
    {
        private void UpdateDatabase(ApplicationStreams item)
        {
            AudioDatabase<ApplicationStreams>.Items[item.DeviceHandle] = item;
        }
    }

    public partial class AudioCalibrationClient
    {
        private void UpdateDatabase(Calibration item)
        {
            AudioDatabase<Calibration>.Items[item.DeviceHandle] = item;
        }
    }

    public partial class AudioDefaultDeviceClient
    {
        private void UpdateDatabase(DefaultAudioDevice item)
        {
            AudioDatabase<DefaultAudioDevice>.Items[item.DeviceHandle] = item;
        }
    }

    public partial class AudioDolbySpeakerClient
    {
        private void UpdateDatabase(DolbySpeaker item)
        {
            AudioDatabase<DolbySpeaker>.Items[item.DeviceHandle] = item;
        }
    }

    public partial class AudioHapticIntensityClient
    {
        private void UpdateDatabase(HapticIntensity item)
        {
            AudioDatabase<HapticIntensity>.Items[item.DeviceHandle] = item;
        }
    }

    public partial class AudioInputSourceClient
    {
        private void UpdateDatabase(InputSource item)
        {
            AudioDatabase<InputSource>.Items[item.DeviceHandle] = item;
        }
    }

    public partial class AudioMicAmbientNoiseReductionClient
    {
        private void UpdateDatabase(MicrophoneAmbientNoiseReduction item)
        {
            AudioDatabase<MicrophoneAmbientNoiseReduction>.Items[item.DeviceHandle] = item;
        }
    }

    public partial class AudioMicSensitivityClient
    {
        private void UpdateDatabase(MicrophoneSensitivity item)
        {
            AudioDatabase<MicrophoneSensitivity>.Items[item.DeviceHandle] = item;
        }
    }

    public partial class AudioMicSidetoneClient
    {
        private void UpdateDatabase(MicrophoneSidetone item)
        {
            AudioDatabase<MicrophoneSidetone>.Items[item.DeviceHandle] = item;
        }
    }
}
