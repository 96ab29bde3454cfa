/*
 * Holds the UI's shared state and the model for optional modules. ApplicationSetting is one
 * process-wide instance, reached through GetApplicationSettingInstance. It mixes plain settings
 * properties with NonSerialized runtime fields such as plugged devices, translation dictionaries
 * and module lists. Module is a bindable item built from either an updater UpdateModule or an
 * InstalledModule; the latter reads the shared instance's culture and dictionaries to choose its
 * display name. ModuleComparer orders modules by display name, ignoring case.
 */
using Contract.Common;
using Contract.GameManager;
using Contract.UISettingsLib;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ixtelin.Updater;
using Contract.Basic.Acceleration;
using System.Collections;
using System.Windows;
using System.Resources;
using Contract.LightingEffectsLib;

namespace Ixtelin.Synapse3.Common
{
    public class ApplicationSetting : ObservableObjectModel
    {
        [NonSerialized]
        public Contract.Common.Profile ActiveProfile;
        [NonSerialized]
        public DeviceInfo GetSetDeviceInfo;
        [NonSerialized]
        public DeviceInfo MacroSelectedDevice;
        [NonSerialized]
        public object MacroCustomizeViewDataContext;
        [NonSerialized]
        public string ButtonAction;
        /// <summary>
        /// Public so that Module(InstalledModule) can read it directly. That constructor
        /// dereferences it without a null check, so GetApplicationSettingInstance must have been
        /// called before any installed module is built.
        /// </summary>
        public static ApplicationSetting _instance;
        [NonSerialized]
        public GameSignatureInfo ObjGameSignatureInfo;

        public string Type { get; set; }
        public string DeviceId { get; set; }
        public int MinimumWidth { get; set; }

        public string IsStartUp { get; set; } = "1";
        public string PluginImagesUpdated { get; set; } = "0";
        public string WelcomeDismiss { get; set; } = "0";
        public string FeedBackURL { get; set; } = "http://support.example/contact-us";
        public double MinimumAppWidth { get; set; } = 1356;
        public double MinimumAppHeight { get; set; } = 763;
        /// <summary>
        /// Empty by default. An empty value makes MultiLanguageConverter keep its current
        /// dictionary source. Module(InstalledModule) treats anything other than "en-US", including
        /// empty, as non-English and uses OthersDictionary.
        /// </summary>
        public string CurrentCulture { get; set; } = "";
        public int CurrentCultureIndex { get; set; } = -1;
        public bool AddNewLightpac { get; set; } = false;
        public string CoverArtDefaultColor { get; set; } = "44D62C";

        public bool ShowDisabledApps { get; set; } = true;
        public bool ShowCompatibleApps { get; set; } = true;

        /// <summary>
        /// [NonSerialized] can only mark fields, so these runtime collections are declared as
        /// fields; the auto-properties carry no such marker.
        /// </summary>
        [NonSerialized]
        public ThreadSafeObservableCollection<Device> PlugedDevices = new ThreadSafeObservableCollection<Device>();
        [NonSerialized]
        public ThreadSafeObservableCollection<Device> PlugedModuleDevices = new ThreadSafeObservableCollection<Device>();
        /// <summary>
        /// Only upper-case keys can match the lookups in Module(InstalledModule), which compares
        /// against the module name converted to upper case.
        /// </summary>
        [NonSerialized]
        public ConcurrentDictionary<string, string> EnglishDictionary = new ConcurrentDictionary<string, string>();
        [NonSerialized]
        public ConcurrentDictionary<string, string> OthersDictionary = new ConcurrentDictionary<string, string>();
        [NonSerialized]
        public List<Module> OptionalAvailableModules = new List<Module>();
        [NonSerialized]
        public List<Module> OptionalInstalledModules = new List<Module>();
        public uint IsBrightnessEnables { get; set; }

        public string CalibrationDismiss { get; set; } = "0";
        public string DashboardTutorialDismiss { get; set; } = "0";

        public double LastSetAppWidth { get; set; } = 1356;
        public double LastSetAppHeight { get; set; } = 765;
        public bool IsLastMaximized { get; set; } = false;
        public bool IsBasicMode { get; set; }
        public bool IsHybridStorageFirstLoad { get; set; }  = true;
        public bool IsHypershiftFirstLoad { get; set; } = true;
        public bool IsAdvanceLightingTutorial { get; set; } = true;
        public bool IsFirstLoad { get; set; } = true;
        public bool IsCameraFirstLoad { get; set; } = true;
        public bool IsSpatialAudioFirstLoad { get; set; } = true;
        public bool IsWristRestFirstLoad { get; set; } = true;
        public bool IsFromDashboard { get; set; }

        public bool WindowsHighContrastTheme { get; set; } = false;

        public object MacroDataContext { get; set; }

        public string MacroName { get; set; }

        public Guid MacroID { get; set; }

        public Guid SelectedLightingPac { get; set; }

        [Obsolete("SensitivityMode property is deprecated. Sensitivity mode value will be storing in server side (backend)")]
        public bool SensitivityMode { get; set; } = true;
        public bool IsLightingAdvance { get; set; } = true;

        [NonSerialized]
        public ConcurrentDictionary<string, Assembly> Assemblies = new ConcurrentDictionary<string, Assembly>();

        public bool IsChromaStudioInstalled { get; set; } = true;

        [NonSerialized]
        public DeviceInfo CurrentDevice = null;
        public bool IsUninstalled { get; set; } 
        public bool LinkDevicePopup { get; set; }
        public string ChromaAppsFilterValue { get; set; }
        public bool ShowChromaStudioTools { get; set; } = true;
        public string SystemStartUpLanguage { get; set; }

        /// <summary>
        /// Creates the instance on the first call and returns the same one afterwards. The
        /// collections already come from field initializers; they are replaced here with new empty
        /// ones before the instance is handed out.
        /// </summary>
        public static ApplicationSetting GetApplicationSettingInstance()
        {
            if (_instance == null)
            {
                _instance = new ApplicationSetting();
                _instance.PlugedDevices = new ThreadSafeObservableCollection<Device>();
                _instance.PlugedModuleDevices = new ThreadSafeObservableCollection<Device>();
                _instance.EnglishDictionary = new ConcurrentDictionary<string, string>();
                _instance.OthersDictionary = new ConcurrentDictionary<string, string>();
            }
            return _instance;
        }
    }

    public class Module : ObservableObjectModel
    {
        private string _name;
        private string _displayName;
        private string _description;
        private string _urlLink;
        private string _size;
        private string _imageUrl;
        private bool _isProcessing;
        private int _progress;
        private string _bytesReceived;
        private string _additionalDescription;
        private string _preCondition;
        private bool _isDownloaded;
        /// <summary>
        /// Fetched once per Module through AccountsClient.Instance(). Only the UpdateModule
        /// constructor uses it, to pick icons for the current UI theme.
        /// </summary>
        private AccountsClient _client = AccountsClient.Instance();

        /// <summary>
        /// Starts every text field empty except _bytesReceived, which is "0", and leaves
        /// _displayName null. Both other constructors run this first.
        /// </summary>
        public Module()
        {
            _name = String.Empty;
            _description = String.Empty;
            _urlLink = String.Empty;
            _size = String.Empty;
            _isProcessing = false;
            _imageUrl = String.Empty;
            _description = String.Empty;
            _progress = 0;
            _bytesReceived = "0";
            _additionalDescription = String.Empty;
            _preCondition = String.Empty;
        }

        /// <summary>
        /// Builds a module from updater data, with texts localized for the language code from
        /// UtilityFunctions.GetNatashaLanguageCode. An empty marketing URL and an empty
        /// precondition are replaced by fixed defaults.
        /// </summary>
        public Module(UpdateModule module) : this()
        {
            _name = module.Name;
            _displayName = module.GetLocalizedDisplayName(UtilityFunctions.GetNatashaLanguageCode());
            _description = module.GetDescription(UtilityFunctions.GetNatashaLanguageCode());
            _urlLink = module.MarketingUrl;
            _size = module.DisplaySize;
            _isProcessing = false;
            // Prefers the cached icon for the theme and falls back to the icon source when the
            // cache path is empty or the file is missing. For example, a cache path that points at
            // a deleted file makes ImageUrl the source path.
            var path = module.GetIconCache(_client.GetUITheme().ToString());
            if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
            {
                path = module.GetIconSource(_client.GetUITheme().ToString());
            }
            _imageUrl = path;
            // Only a PendingRestart status counts as downloaded; every other status leaves the
            // flag false.
            _isDownloaded = module.Status == UpdateStatus.PendingRestart;
            _additionalDescription = module.GetAdditionalDescription(UtilityFunctions.GetNatashaLanguageCode());
            _preCondition = module.GetPreCondition(UtilityFunctions.GetNatashaLanguageCode());

            if (string.IsNullOrEmpty(_urlLink))
            {
                _urlLink = "https://www.vendor.example/sg-en";
            }
            if (string.IsNullOrEmpty(_preCondition))
            {
                _preCondition = "Please specify the precondition to install this module in manifest file and upload to server";
            }
        }

        /// <summary>
        /// Builds a module for an installed entry, using the translation dictionaries on the shared
        /// settings instance. Example: the name "camera" is looked up as key "CAMERA", and an entry
        /// "Camera" gives the display name "CAMERA". With no entry, FirstOrDefault yields a default
        /// pair whose Value is null. The null-conditional calls then give null, and
        /// module.DisplayName is used unchanged.
        /// </summary>
        public Module(InstalledModule module) : this()
        {
            _name = module.Name;

            if (ApplicationSetting._instance.CurrentCulture != "en-US")
            {
                _displayName = ApplicationSetting._instance.OthersDictionary.FirstOrDefault(x => x.Key == _name.ToUpper()).Value?.ToString()?.ToUpper();
            }
            else
            {
                _displayName = ApplicationSetting._instance.EnglishDictionary.FirstOrDefault(x => x.Key == _name.ToUpper()).Value?.ToString()?.ToUpper();
            }

            if (string.IsNullOrEmpty(_displayName))
            {
                _displayName = module.DisplayName;
            }

            _description = String.Empty;
            _urlLink = String.Empty;
            _size = String.Empty;
            _isProcessing = false;
            // The other fields keep the values this() gave them, but _imageUrl ends null rather
            // than empty, so installed modules carry no image path.
            _imageUrl = null;
            _description = String.Empty;
        }

        /// <summary>
        /// Like every setter here, raises PropertyChanged on each assignment, even when the value
        /// is unchanged.
        /// </summary>
        public bool IsDownloaded
        {
            get
            {
                return _isDownloaded;
            }
            set
            {
                _isDownloaded = value;
                OnPropertyChanged("IsDownloaded");
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        public int Progress
        {
            get
            {
                return _progress;
            }
            set
            {
                _progress = value;
                OnPropertyChanged("Progress");
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        public string AdditionalDescription
        {
            get
            {
                return _additionalDescription;
            }
            set
            {
                _additionalDescription = value;
                OnPropertyChanged("AdditionalDescription");
            }
        }

        public string PreCondition
        {
            get
            {
                return _preCondition;
            }
            set
            {
                _preCondition = value;
                OnPropertyChanged("PreCondition");
            }
        }

        public string URLLink
        {
            get
            {
                return _urlLink;
            }
            set
            {
                _urlLink = value;
                OnPropertyChanged("URLLink");
            }
        }

        public string ImageUrl
        {
            get
            {
                return _imageUrl;
            }
            set
            {
                _imageUrl = value;
                OnPropertyChanged("ImageUrl");
            }
        }

        public string Size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
                OnPropertyChanged("Size");
            }
        }

        /// <summary>
        /// Also raises IsDownloaded, so bindings on that flag re-read it whenever the received
        /// bytes change, although the flag itself is not modified here.
        /// </summary>
        public string BytesReceived
        {
            get
            {
                return _bytesReceived;
            }
            set
            {
                _bytesReceived = value;
                OnPropertyChanged("BytesReceived");
                OnPropertyChanged("IsDownloaded");
            }
        }

        public bool IsProcessing
        {
            get
            {
                return _isProcessing;
            }
            set
            {
                _isProcessing = value;
                OnPropertyChanged("IsProcessing");
            }
        }

        /// <summary>
        /// Produces two labelled lines, each ending in Environment.NewLine; a null DisplayName
        /// prints as empty.
        /// </summary>
        public override string ToString()
        {
            return "Name: " + Name + Environment.NewLine +
                   "DisplayName: " + DisplayName + Environment.NewLine;
        }
    }

    /// <summary>
    /// Orders modules by DisplayName, ignoring case, under the current culture. For example,
    /// "audio" vs "Audio" gives 0, and "Camera" vs "audio" gives a positive value. A null
    /// DisplayName sorts first. The comparison runs on DeepCopy results, and -1 is returned when
    /// either copy is null.
    /// </summary>
    public class ModuleComparer : IComparer<Module>
    {
        public int Compare(Module module1, Module module2)
        {
            Module m1 = module1.DeepCopy<Module>();
            Module m2 = module2.DeepCopy<Module>();
            if (m1 == null || m2 == null) return -1;
            return String.Compare(m1.DisplayName, m2.DisplayName, true);
        }
    }
}
