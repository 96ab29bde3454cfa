/*
 * A process-wide settings object, holding two UI flags, that ApplicationSettingsLoader fills from
 * JSON and writes back to disk.
 */
namespace Ixtelin.RipsawHDSystemOptimizationTool
{
    internal class ApplicationSettings
    {
        /// <summary>
        /// This field is public because the loader assigns the deserialized object straight into
        /// it, without taking syncRoot.
        /// </summary>
        public  static ApplicationSettings _instance;

        static object syncRoot = new object();
        /// <summary>
        /// This returns the loaded instance. If none is set, for example when loading failed, it
        /// creates one with default values under the lock.
        /// </summary>
        public static ApplicationSettings GetApplicationSettingInstance()
        {
            lock (syncRoot)
            {
                if (_instance == null)
                {
                    _instance = new ApplicationSettings();
                }
                return _instance;
            }
        }
        public ApplicationSettings()
        {
           
        }
        public bool CPUBoosterChecked { get; set; }

        /// <summary>
        /// When the JSON lacks this property, Newtonsoft leaves this initializer's true value in
        /// place.
        /// </summary>
        public bool RestoreSettingChecked { get; set; } = true;

    }
}
