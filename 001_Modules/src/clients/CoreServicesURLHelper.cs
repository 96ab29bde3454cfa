namespace Ixtelin.Synapse3.Common {
    /// <summary>
    /// Builds the relative endpoints of the Core Services.
    /// </summary>
    public static class CoreServicesURLHelper {

        public enum CoreServicesFeature {
            Audio_BassBoost,
            Audio_MicVocalClarity,
            Audio_MicVolume,
            Audio_MicVolumeNormalization,
            Audio_SndNormalization,
            Audio_SpkChannels,
            Audio_SpkVoiceClarity,
            Basic_Acceleration,
        }

        public enum Action {
            GetByDeviceHandle,
        }

        /// <summary>
        /// The endpoint /{feature}/{action}, followed by each argument as a path segment.
        /// </summary>
        public static string GetCoreServicesEndpoint(CoreServicesFeature feature, Action action, params object[] args) {
            string endpoint = $"/{feature}/{action}";
            foreach (object arg in args) {
                endpoint += "/" + arg;
            }
            return endpoint;
        }
    }
}
