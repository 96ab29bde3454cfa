/*
 * Holds shared read-only values: the vendor ID, machine-wide folders under CommonApplicationData,
 * a per-user UI log path, module display names and audio service route segments. Every property is
 * recomputed on each get, so folder paths follow the current environment rather than being cached.
 */
using System;
using System.Configuration;
using System.IO;

namespace Ixtelin.Synapse3.Common
{
    public static class Constants
    {
        /// <summary>
        /// This is a property with a getter, so unlike the nested const strings it is not a
        /// compile-time constant and can't be used in switch cases or attribute arguments.
        /// </summary>
        public static uint IXTELIN_VID
        {
            get
            {
                return 0x1532;
            }
        }
        /// <summary>
        /// The staging, device staging, binary and library folders all sit under
        /// CommonApplicationData\Ixtelin\Synapse3\Service. They are built by string concatenation
        /// with backslashes, so they assume a Windows path separator.
        /// </summary>
        public static string IXTELIN_BINARY_STAGING
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Ixtelin\\Synapse3\\Service\\Staging\\Bin";
            }
        }
        public static string IXTELIN_DEVICE_STAGING
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Ixtelin\\Synapse3\\Service\\Staging\\Device";
            }
        }
        public static string IXTELIN_BIN
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Ixtelin\\Synapse3\\Service\\Bin";
            }
        }
        public static string IXTELIN_LIB
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Ixtelin\\Synapse3\\Service\\Lib";
            }
        }

        /// <summary>
        /// Service logs sit beside Service rather than inside it, at
        /// CommonApplicationData\Ixtelin\Synapse3\Log.
        /// </summary>
        public static string IXTELIN_SERVICE_LOG
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Ixtelin\\Synapse3\\Log";
            }
        }

        /// <summary>
        /// This is a per-user path: LocalApplicationData combined with the log_filepath app
        /// setting. If that key is missing, AppSettings returns null and Path.Combine throws
        /// ArgumentNullException. If the setting holds an absolute path, Path.Combine returns it
        /// unchanged.
        /// </summary>
        public static string IXTELIN_UI_LOG
        {
            get
            {
                return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ConfigurationManager.AppSettings["log_filepath"]);
            }
        }

        /// <summary>
        /// Uses Path.Combine instead of concatenation, but yields the same Synapse3 root that the
        /// other folder properties extend.
        /// </summary>
        public static string UpdatePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Ixtelin", "Synapse3");
            }
        }

        /// <summary>
        /// The Devices folder is nested inside the IXTELIN_BIN path.
        /// </summary>
        public static string IXTELIN_DEVICE
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Ixtelin\\Synapse3\\Service\\Bin\\Devices";
            }
        }
        /// <summary>
        /// Module display names are fixed strings, so code matching them must use the same case and
        /// spacing.
        /// </summary>
        public static string IXTELIN_CHROMA_MODULE
        {
            get
            {
                return "IXTELIN CHROMA STUDIO";
            }

        }
        public static string IXTELIN_MACRO_MODULE
        {
            get
            {
                return "IXTELIN MACRO";
            }
        }
        public static string IXTELIN_CHROMABROADCASTER_MODULE
        {
            get
            {
                return "CHROMABROADCASTER";
            }
        }

        // Routes of the audio services, within their module (Global.ModuleIdentifier)
        public static class AudioApplicationStreams
        {
            /// <summary>
            /// Each SERVICE value is a route segment. The microphone and speaker values contain a
            /// slash, so they span two path levels when appended to a route.
            /// </summary>
            public const string SERVICE = "applicationstreams";
        }
        public static class AudioDefaultDevices
        {
            public const string SERVICE = "defaultdevices";
        }
        public static class AudioHapticIntensities
        {
            public const string SERVICE = "hapticintensities";
        }
        public static class AudioInputSources
        {
            public const string SERVICE = "inputsources";
        }
        public static class AudioMicrophoneActiveMicNoiseCancellations
        {
            public const string SERVICE = "microphone/activemicnoisecancellations";
        }
        public static class AudioMicrophoneAmbientNoiseReductions
        {
            public const string SERVICE = "microphone/ambientnoisereductions";
        }
        public static class AudioMicrophoneCalibrations
        {
            public const string SERVICE = "microphone/calibrations";
        }
        public static class AudioMicrophoneSensitivities
        {
            public const string SERVICE = "microphone/sensitivities";
        }
        public static class AudioMicrophoneSidetones
        {
            public const string SERVICE = "microphone/sidetones";
        }
        public static class AudioSpeakerDolbyOns
        {
            public const string SERVICE = "speaker/dolbyons";
        }
    }
}
