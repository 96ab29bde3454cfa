/*
 * Mirrors the connected devices and their profiles into the system tray tree and feedback page of
 * an external central client, through one shared instance. RegisterUI has to run first: it creates
 * the central client, sends the feedback template and builds the tray root that device items are
 * later attached to. RegisterDevice and UnRegisterDevice keep two maps in step under one lock. One
 * map links each tray item Id to its Device, and the other links each Device to the profiles shown
 * under it. The click handlers read these maps to switch profiles or raise ShowPlugin. A theme
 * change recolours the profile sub-items and swaps the device icons, and an exit request from the
 * central client clears the feedback devices and raises OnAppExit.
 */
using Contract.Central;
using Contract.Common;
using Microsoft.Win32;
using Ixtelin.AccountManager;
using Ixtelin.ActionService;
using Ixtelin.Synapse3.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    /// Single shared instance, reached through Instance, that owns the central client connection,
    /// the tray root and the device and profile maps behind them.
    /// </summary>
    public class IxtelinCentralClientUI
    {
        /// <summary>
        /// Created on the first Instance call and reset to null by Dispose, so the next Instance
        /// call builds a new object and subscribes to theme changes again.
        /// </summary>
        private static IxtelinCentralClientUI _instance = null;
        /// <summary>
        /// Supplies the current UI theme in RegisterDevice and raises UIThemeChanged; the
        /// constructor subscribes to it and Dispose unsubscribes.
        /// </summary>
        private AccountsClient _accounts;
        /// <summary>
        /// Static lock shared by RegisterDevice, UnRegisterDevice, AddSysTrayItem and
        /// RemoveSysTrayItem. Monitor locks are reentrant, so AddSysTrayItem can take it again
        /// while RegisterDevice already holds it without blocking itself.
        /// </summary>
        private static readonly object _syncObject = new object();


        /// <summary>
        /// Stays null until RegisterUI runs, and becomes null again after Dispose or an exit
        /// request, so every use goes through a null check or the ?. operator.
        /// </summary>
        private IxtelinCentralClient _ixtelinCentralClient = null;

        /// <summary>
        /// Holds the TrayItem Information
        /// </summary>
        private SystemTrayRoot m_root = null;

        /// <summary>
        /// Holds the System tray items
        /// </summary>
        private readonly ConcurrentDictionary<string, Device> _sysTrayItems = null;

        /// <summary>
        /// Holds the profiles available for all devices. Key is the device, Value is the list of all profile associated with the device
        /// </summary>
        private readonly ConcurrentDictionary<Device, List<Profile>> _profiles = null;

        #region Delegates
        /// <summary>
        /// Raised on the WPF dispatcher with the device whose top-level tray item was clicked.
        /// </summary>
        public Action<Device> ShowPlugin = null;
        /// <summary>
        /// Receives true when the central client asks the app to exit; CloseUI passes on its
        /// caller's flag instead.
        /// </summary>
        public Action<bool> OnAppExit = null;

        #endregion

        /// <summary>
        /// Returns the shared instance, creating it on the first call. Later calls return the same
        /// object until Dispose clears it.
        /// </summary>
        public static IxtelinCentralClientUI Instance()
        {
            if (_instance == null)
                _instance = new IxtelinCentralClientUI();
            return _instance;
        }

        /// <summary>
        /// Private so that instances come only from Instance. Both maps are created here and are
        /// readonly, so they are never null later.
        /// </summary>
        private IxtelinCentralClientUI()
        {
            _sysTrayItems = new ConcurrentDictionary<string, Device>();
            _profiles = new ConcurrentDictionary<Device, List<Profile>>();

            _accounts = AccountsClient.Instance();
            // From here on, theme changes recolour whatever tray items exist; before RegisterUI
            // builds the root, the handler returns at once.
            _accounts.UIThemeChanged += _accounts_UIThemeChanged;
        }

        /// <summary>
        /// Unsubscribes before disposing the accounts client, then releases the central client and
        /// clears the shared instance.
        /// </summary>
        public void Dispose()
        {
            if (_accounts != null)
                _accounts.UIThemeChanged -= _accounts_UIThemeChanged;
            _accounts?.Dispose();
            _accounts = null;
            _ixtelinCentralClient?.Dispose();
            _ixtelinCentralClient = null;
            _instance = null;
        }
        
        /// <summary>
        /// Swaps only the two default text colours of the profile sub-items and leaves any other
        /// colour alone. This keeps the green highlight on the active profile through a theme
        /// change. Each parent icon is then reloaded for the new theme.
        /// </summary>
        private void _accounts_UIThemeChanged(object sender, UIThemeChangedEventArgs e)
        {
            bool isDarkTheme = e.NewTheme == UiTheme.Dark;

            // The root exists only after RegisterUI, so before then there is nothing to recolour.
            if (m_root == null)
            {
                return;
            }

            foreach (var parent in m_root.GetItems())
            {
                foreach (var subItem in parent.ListSubItems())
                {
                    //Change dark to light
                    if (isDarkTheme)
                    {
                        // Dark theme: the light-theme text colour (33,33,33) becomes
                        // (204,204,204), so text stays readable on a dark background.
                        if (subItem.Color == Color.FromArgb(33, 33, 33))
                        {
                            subItem.Color = Color.FromArgb(204, 204, 204);
                        }
                        else
                            subItem.Color = subItem.Color;
                    }
                    else //Change light to dark
                    {
                        // Light theme: the reverse swap, (204,204,204) back to (33,33,33).
                        if (subItem.Color == Color.FromArgb(204, 204, 204))
                        {
                            subItem.Color = Color.FromArgb(33, 33, 33);
                        }
                        else
                            subItem.Color = subItem.Color;
                    }
                }
                // Looks up the parent's Device by its Id. That key was stored when AddSysTrayItem
                // added the parent.
                SetImagesForSystrayItem(_sysTrayItems[parent.Id], parent, isDarkTheme);
            }
        }

        /// <summary>
        /// Show the profile name on the systray item
        /// </summary>
        /// <param name="obj"></param>
        public void OnRenameProfile(Profile obj)
        {
            // Changes only the parent's subtitle text. The profile sub-items under it keep their
            // old names until the device is registered again.
            try
            {
                if (m_root == null)
                {
                    return;
                }

                // The parent is found by the profile's device Product_ID, not by the exact Device
                // instance.
                SystemTrayItem parent = GetParentSysTrayItem(obj.Device);

                if (parent == null)
                    return;

                // The subtitle under a device's tray entry shows the name of its active profile.
                parent.SubText = obj.Name;
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine($"BACKEND - {nameof(IxtelinCentralClientUI)}: Exception in {nameof(OnRenameProfile)}{Environment.NewLine}{ex.ToString()}");
            }
        }

        #region Ixtelin Client methods
        // ReSharper disable once InconsistentNaming
        private SystemTrayItem GetParentSysTrayItem(Device obj)
        {
            try
            {
                //Here we are trying to find the proper key with associated Value not matching the required condition.
                // Because, the Value (device) stored may not have proper Edition ID stored and would fail the condition.
                // So, we are just trying to find the proper device and save it in KeyValuePair, and later use it!
                KeyValuePair<string, Device> keyValuePair = _sysTrayItems.FirstOrDefault(x => x.Value.Product_ID.Equals(obj.Product_ID));
                // When nothing matches, FirstOrDefault returns a default KeyValuePair, whose Key
                // is null.
                string parentId = keyValuePair.Key;

                if (parentId == null)
                {
                    RzLogger.WriteLine($"{nameof(GetParentSysTrayItem)}: Could not find parent ID");
                    return null;
                }

                //  Use the Key to find get the parent information
                return m_root?.GetItems()?.FirstOrDefault(x => x.Id.Equals(parentId));
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine($"BACKEND - {nameof(IxtelinCentralClientUI)}: Exception in {nameof(GetParentSysTrayItem)}{Environment.NewLine}{ex.ToString()}");
            }

            return null;
        }

        /// <summary>
        /// The cast converts between the two enums by their numeric values, so matching members in
        /// both enums must keep the same numbers.
        /// </summary>
        public void ShowFeedback(IxtelinAppsEnum ixtelinApp)
        {
            try
            {
                // Each failure is logged and swallowed, so callers never see an exception from
                // this request.
                if (_ixtelinCentralClient != null)
                    _ixtelinCentralClient?.ShowFeedbackPage((IxtelinApps)ixtelinApp);
                else
                    RzLogger.WriteLine("ShowFeedback: IxtelinCentralClient is null.");
            }
            catch (TimeoutException ex)
            {
                // A TimeoutException means the central service did not answer in time.
                RzLogger.WriteLine($"{System.Reflection.MethodBase.GetCurrentMethod().Name}: Timeout waiting for response from the service, Show Feedback failed");
            }
            catch (IOException ex)
            {
                // An IOException means the connection to the central service failed.
                RzLogger.WriteLine($"{System.Reflection.MethodBase.GetCurrentMethod().Name}: Failed to communicate with the service: {ex.Message}, Show Feedback failed");
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine($"{System.Reflection.MethodBase.GetCurrentMethod().Name} Show Feedback failed - {ex.Message}");
            }
        }

        /// <summary>
        /// Asks the central client to open the given page. The enum cast and the error handling
        /// work the same way as in ShowFeedback.
        /// </summary>
        public void ShowPage(IxtelinCentralPagesEnum page)
        {
            try
            {
                if (_ixtelinCentralClient != null)
                    _ixtelinCentralClient?.ShowPage((IxtelinCentralPages)page);
                else
                    RzLogger.WriteLine("ShowPage: IxtelinClientClient is null.");
            }
            catch (TimeoutException ex)
            {
                RzLogger.WriteLine($"{System.Reflection.MethodBase.GetCurrentMethod().Name}: Timeout waiting for response from the service, Show Page failed");
            }
            catch (IOException ex)
            {
                RzLogger.WriteLine($"{System.Reflection.MethodBase.GetCurrentMethod().Name}: Failed to communicate with the service: {ex.Message}, Show Page failed");
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine($"{System.Reflection.MethodBase.GetCurrentMethod().Name} Show Page failed - {ex.Message}");
            }
        }

        /// <summary>
        /// This method retrieves the IxtelinSynapse Version from windows register
        /// </summary>
        /// <returns></returns>
        private Version GetInstalledIxtelinSynapseVersion()
        {
            // Starts at 0.0.0.0. That value is returned when the key, the value or a non-empty
            // string is missing.
            Version version = new Version(0, 0, 0, 0);

            string regPath = "SOFTWARE\\Ixtelin\\Synapse3\\IxtelinSynapse";
            string regName = "ProductVersion";

            // OpenSubKey returns null when the key does not exist. The using block disposes the
            // key once it has been read.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(regPath))
            {
                if (key != null)
                {
                    if (key.GetValue(regName) != null)
                    {
                        // The as cast gives null for a value that is not a string. Version parsing
                        // throws on a malformed string, and with no catch here the exception
                        // reaches RegisterUI's handler.
                        string Value = key.GetValue(regName) as string;
                        if (Value != string.Empty)
                            version = new Version(Value);
                    }
                }
            }

            return version;
        }
        /// <summary>
        /// Create a new registry entry for ixtelin central
        /// </summary>
        public void RegisterUI()
        {
            // The order of the steps matters here. The client must exist before the feedback
            // template is set and the exit event is subscribed, and InitializeSysRoot needs the
            // client in order to register the tray root.
            RzLogger.WriteLine($"InitializeSystemTray - Enter.");

            try
            {
                // Initialize the ixtelin central clieint
                string sid = Environment.UserName;
                RzLogger.WriteLine($"Initializing {nameof(IxtelinCentralClient)} {sid}");
                // A new client is created each time this runs, including when AddSysTrayItem calls
                // it again because the root is missing.
                _ixtelinCentralClient = new IxtelinCentralClient(sid);

                // Feedback reports will include the service log directory and, as an extra entry,
                // the UI log directory.
                FeedbackData feedbackData = new FeedbackData();
                feedbackData.IncludeLogs = true;
                feedbackData.LogDirectory = Constants.IXTELIN_SERVICE_LOG;
                feedbackData.SupplementalLogs.Add(new FeedbackData.SupplementalItem(Constants.IXTELIN_UI_LOG, "Synapse 3 UI Logs"));
                feedbackData.SupplementalData = GetInstalledIxtelinSynapseVersion()?.ToString();
                _ixtelinCentralClient.SetFeedbackTemplate(IxtelinApps.Synapse, feedbackData);

                // Once subscribed, an exit request from the central client runs the cleanup in
                // _ixtelinCentralClient_ExitApp.
                _ixtelinCentralClient.ExitApp += _ixtelinCentralClient_ExitApp;
                // Initialize the systray root for Synapse
                RzLogger.WriteLine($"Initializing {nameof(SystemTrayRoot)}");

                // Builds the tray root and sends it to the central client, which is why the client
                // creation above has to come first.
                InitializeSysRoot();
            }
            catch (Exception ex)
            {
                // If any step fails, the error is logged and the steps after it are skipped. This
                // can leave the client created but the root still unset.
                RzLogger.WriteLine($"BACKEND - {nameof(IxtelinCentralClientUI)}: Exception in {nameof(RegisterUI)}{Environment.NewLine}{ex.ToString()}");
            }

            RzLogger.WriteLine($"InitializeSystemTray - Done.");
        }

        /// <summary>
        /// Initialize the system root
        /// </summary>
        private void InitializeSysRoot()
        {

            // Initialize the systray root for Synapse
            m_root = new SystemTrayRoot(IxtelinApps.Synapse);
            if (m_root != null)
            {
                // Launch path read from the registry or the fallback path. It is null when the
                // registry read throws.
                m_root.LaunchPath = GetUIPath();
                RzLogger.WriteLine($"Calling IxtelinCentralClient.{nameof(IxtelinCentralClient.SetSystemTray)}");
                // The root is sent while it is still empty; devices are added to it later through
                // AddSysTrayItem.
                _ixtelinCentralClient?.SetSystemTray(m_root);
            }
            else
            {
                RzLogger.WriteLine($"Failed to initialize  {nameof(SystemTrayRoot)}.");
            }
        }

        /// <summary>
        /// Get the exe path of Synapse UI
        /// </summary>
        /// <returns></returns>
        public string GetUIPath()
        {
            // Fallback used unless the registry holds a non-empty UIExePath string.
            string uiPath = @"C:\Program Files (x86)\Razer\Synapse3\UI\Ixtelin Synapse 3.exe"; // Default path

            try
            {
                string regPath = "SOFTWARE\\Ixtelin\\Synapse3\\IxtelinSynapse";
                string regName = "UIExePath";

                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(regPath))
                {
                    if (key != null)
                    {
                        if (key.GetValue(regName) != null)
                        {
                            string Value = key.GetValue(regName) as string;
                            if (Value != string.Empty)
                                uiPath = Value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine($"BACKEND - {nameof(IxtelinCentralClientUI)}: Exception in {nameof(GetUIPath)}{Environment.NewLine}{ex.ToString()}");
                // On a registry error the method returns null rather than the fallback path.
                return null;
            }

            RzLogger.WriteLine("exe location set to ixtelin central is:" + uiPath);
            return uiPath;
        }

        /// <summary>
        /// Re-resolves the display text of every top-level tray item from the application
        /// resources. This picks up names for the current language. Each item has its own try, so
        /// one failure does not stop the rest.
        /// </summary>
        public void SetDeviceBasedOnCulture()
        {
            foreach (var sysTrayItem in m_root.GetItems())
            {
                try
                {                    
                    // The dictionary indexer throws KeyNotFoundException for an Id that is not
                    // stored. That error is logged, and the next item is processed.
                    var dev = _sysTrayItems[sysTrayItem.Id];
                    if (dev != null)
                        sysTrayItem.Text = GetDeviceClientName(new Device { Product_ID = dev.Product_ID, Edition_ID = dev.Edition_ID });
                }
                catch (Exception ex)
                {
                    RzLogger.WriteLine($"BACKEND - {nameof(IxtelinCentralClientUI)}: Exception in {nameof(SetDeviceBasedOnCulture)}{Environment.NewLine}{ex.ToString()}");
                }
            }
        }

        /// <summary>
        ///     Add the device to the ixtelin central feedback page after currently used name
        /// </summary>
        /// <param name="device"></param>
        public void AddDeviceToFeedback(Device device)
        {
            try
            {
                Dictionary<Languages, string> localizedDeviceNames = new Dictionary<Languages, string>();
                IEnumerable<Languages> supportedLanguages = Enum.GetValues(typeof(Languages)).Cast<Languages>();

                foreach (Languages language in supportedLanguages)
                {
                    string deviceName = device.Name;

                    if (language == Languages.zh_CHS)
                    {
                        // Reads the translated name from the device's own resource assembly,
                        // falling back to device.Name when the key is absent.
                        deviceName = GetLocalizedDeviceName(device);

                        if (string.IsNullOrEmpty(deviceName))
                            throw new ArgumentException("Translation Exceptions occurred");

                        TextInfo textInfo = new CultureInfo("zh-CHS").TextInfo;
                        // The name is lowercased before title-casing because ToTitleCase leaves
                        // words that are all upper case unchanged.
                        deviceName = textInfo.ToTitleCase(deviceName.ToLower());
                    }
                    // Dictionary.Add throws on a duplicate key. Each Languages value is added once
                    // per loop.
                    localizedDeviceNames.Add(language, FilterDeviceName(deviceName));
                }

                // Edition_ID is narrowed to a byte for the IxtelinDevice constructor, and the
                // default name is filtered the same way as the localized ones.
                _ixtelinCentralClient?.AddFeedbackDevice(new IxtelinDevice(device.Product_ID, (byte)device.Edition_ID, device.Vendor_ID, FilterDeviceName(device.Name), localizedDeviceNames));
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine($"BACKEND - {nameof(IxtelinCentralClientUI)}: Exception in {nameof(AddDeviceToFeedback)}{Environment.NewLine}{ex.ToString()}");
            }
        }

        /// <summary>
        ///     Get the localized device name
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        private string GetLocalizedDeviceName(Device device)
        {
            string name = string.Empty;
            uint PID;
            uint EditionValue;

            ResourceHelper.GetDeviceDeatils(device, out PID, out EditionValue);

            string path = $"pack://application:,,,/Ixtelin.Synapse3_{PID}_{EditionValue}.Resources;component/Strings/StringResources.zh-CHS.xaml";
            ResourceDictionary rd = new ResourceDictionary();
            rd.Source = new Uri(path, UriKind.Absolute);

            // Copies every entry of the resource dictionary into a string-to-string map,
            // converting each key and value with ToString.
            Dictionary<string, string> strings = rd.Cast<System.Collections.DictionaryEntry>().ToDictionary<System.Collections.DictionaryEntry, string, string>(r => r.Key.ToString(), r => r.Value.ToString());

            // The lookup key uses device.Edition_ID, not the EditionValue returned by
            // ResourceHelper.
            if (!(strings.TryGetValue($"{PID}_{device.Edition_ID}", out name)))
                name = device.Name;

            return name;
        }

        /// <summary>
        ///     Remove the device from the ixtelin central feedback page
        /// </summary>
        /// <param name="device"></param>
        public void RemoveDeviceFromFeedback(Device device)
        {
            try
            {
                _ixtelinCentralClient?.RemoveFeedbackDevice(new IxtelinDevice(device.Product_ID, (byte)device.Edition_ID, device.Vendor_ID, FilterDeviceName(device.Name), null));
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine($"BACKEND - {nameof(IxtelinCentralClientUI)}: Exception in {nameof(RemoveDeviceFromFeedback)}{Environment.NewLine}{ex.ToString()}");
            }
        }

        /// <summary>
        /// Filtering the device name if it contains Dock OR Dongle
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private string FilterDeviceName(string name)
        {
            try
            {
                if (string.IsNullOrEmpty(name))
                    return string.Empty;

                if (name.Contains("Dock"))
                    name = name.Replace("Dock", "");

                if (name.Contains("Dongle"))
                    name = name.Replace("Dongle", "");
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine($"BACKEND - {nameof(IxtelinCentralClientUI)}: Exception in {nameof(FilterDeviceName)}{Environment.NewLine}{ex.ToString()}");
            }
            return name;
        }

        /// <summary>
        /// Add a device to systray
        /// </summary>
        /// <param name="device">Device</param>
        public void RegisterDevice(Device device)
        {
            try
            {
                lock (_syncObject)
                {
                    //  Get all the supported profiles for the device
                    ProfileControllerClient profileControllerClient = new ProfileControllerClient();
                    // .Result blocks until the task finishes. Any failure arrives wrapped in an
                    // AggregateException and is logged by the outer catch.
                    List<Profile> profiles = profileControllerClient.GetProfilesByDeviceHandleAsync(device.Handle).Result;
                    Profile activeProfile = profileControllerClient.GetActiveProfileByDeviceHandleAsync(device.Handle).Result;

                    // A device whose active profile has an empty Guid is skipped and gets no tray
                    // item.
                    if (activeProfile.ProfileId == Guid.Empty)
                    {
                        RzLogger.WriteLine($"Active profile is empty for device:{device}");

                        return;
                    }

                    DeviceInstance deviceInstance = DeviceHelper.GetDeviceInstance(device);

                    bool isDarkTheme = _accounts.GetUITheme().Equals(UiTheme.Dark);

                    // Check if parent exist in the systray
                    // Parent can have any of the profile name, so we have to check for all profiles and not just for active profile name.
                    SystemTrayItem parent = GetParentSysTrayItem(activeProfile.Device);

                    List<Profile> feedbackProfiles = new List<Profile>();

                    if (parent != null)
                    {
                        // Parent exist - Update the parent name
                        // Update the subtext
                        parent.SubText = activeProfile.Name;

                        // Remove the parent
                        List<SystemTrayItem> subItems = parent.ListSubItems().ToList();
                        foreach (var item in subItems)
                        {
                            parent.RemoveSubItem(item.Id);
                        }
                        // Clears the stored list in place. It stays empty if the device does not
                        // show profiles in the tray.
                        if (_profiles.ContainsKey(device))
                            _profiles[device].Clear();

                        // Only the first profile whose name matches the active profile's name is
                        // highlighted, even if several profiles share that name.
                        bool isActiveProfileNameChecked = false;

                        // When CanShowProfilesInSysTray is false, the parent keeps no sub-items
                        // after the removal above.
                        if (deviceInstance.CanShowProfilesInSysTray)
                        {
                            // Add child
                            foreach (Profile profile in profiles.OrderBy(x => x.Name))
                            {
                                SystemTrayItem item = new SystemTrayItem($"{profile.Name}", "");
                                item.Clicked += SubItem_Clicked;

                                // Default text colour for the current theme; the theme handler
                                // swaps it later.
                                item.Color = isDarkTheme ? Color.FromArgb(204, 204, 204) : Color.FromArgb(33, 33, 33);
                                if (!isActiveProfileNameChecked && activeProfile.Name.Equals(profile.Name))
                                {
                                    // Green marks the active profile. The theme handler never
                                    // changes it because it is neither default colour.
                                    item.Color = Color.FromArgb(68, 214, 44);
                                    isActiveProfileNameChecked = true;
                                }
                                parent.AddSubItem(item);
                                feedbackProfiles.Add(profile);
                            }
                            //this is done because profiles returned from profile controller do not have name of devicestate profiles,
                            //Adding active profile is done to make sure, that device state is sent to UI in RegisterDevice call
                            feedbackProfiles.Add(activeProfile);

                            //Add list of profiles supported by device to feedback for QA purpose
                            if (_profiles.ContainsKey(device))
                                _profiles[device] = feedbackProfiles;
                            else
                                _profiles.TryAdd(device, feedbackProfiles);
                        }
                    }
                    else
                    {
                        // Parent does not exist - Add parent then child
                        SystemTrayItem sysTrayItem = new SystemTrayItem(GetDeviceClientName(device), activeProfile.Name);
                        SetImagesForSystrayItem(device, sysTrayItem, isDarkTheme);

                        sysTrayItem.Clicked += Parent_Clicked;
                        RzLogger.WriteLine("hitting addsystrayItem");

                        // Stores the Id-to-Device link and adds the parent to the root before its
                        // children exist. The sub-items below are attached to that same object
                        // afterwards.
                        AddSysTrayItem(device, sysTrayItem);

                        // Add child
                        bool isActiveNameChecked = false;

                        if (deviceInstance.CanShowProfilesInSysTray)
                        {
                            foreach (Profile profile in profiles.OrderBy(x => x.Name))
                            {
                                SystemTrayItem item = new SystemTrayItem($"{profile.Name}", "");
                                item.Clicked += SubItem_Clicked;

                                item.Color = isDarkTheme ? Color.FromArgb(204, 204, 204) : Color.FromArgb(33, 33, 33);
                                if (!isActiveNameChecked && activeProfile.Name.Equals(profile.Name))
                                {
                                    item.Color = Color.FromArgb(68, 214, 44);
                                    isActiveNameChecked = true;
                                }
                                sysTrayItem.AddSubItem(item);
                                feedbackProfiles.Add(profile);
                            }
                            //this is done because profiles returned from profile controller do not have name of devicestate profiles,
                            //Adding active profile is done to make sure, that device state is sent to UI in RegisterDevice call
                            feedbackProfiles.Add(activeProfile);
                            // TryAdd leaves any list already stored for an equal Device key in
                            // place.
                            _profiles.TryAdd(device, feedbackProfiles);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine($"BACKEND - {nameof(IxtelinCentralClientUI)}: Exception in {nameof(RegisterDevice)}{Environment.NewLine}{ex.ToString()}");
            }
        }

        /// <summary>
        /// Reads the system tray icon images and assigns to respective system tray items
        /// </summary>
        /// <param name="device"></param>
        /// <param name="parent"></param>
        private void SetImagesForSystrayItem(Device device, SystemTrayItem parent, bool isDarkTheme = false)
        {
            try
            {
                // The icon folder is resolved relative to the directory that holds the
                // application's base directory.
                string systrayImagesDirectory = Path.Combine(Path.GetDirectoryName(UtilityFunctions.GetBaseDirectoryPath()), @"..\\Ixtelin.Synapse3.Common\Device Tray Icons");
                RzLogger.WriteLine("Directory for systray images is:" + systrayImagesDirectory);
                RzLogger.WriteLine("theme is dark:" + isDarkTheme.ToString());
                string imageName = string.Empty;

                switch (device.Type)
                {
                    case (byte)DeviceTypeEnum.MOUSE:
                        imageName = isDarkTheme ? "mouse_dark.png" : "mouse_light.png";
                        break;

                    case (byte)DeviceTypeEnum.KEYBOARD:
                        imageName = isDarkTheme ? "keyboard_dark.png" : "keyboard_light.png";
                        break;

                    case (byte)DeviceTypeEnum.HEADSET:
                        imageName = isDarkTheme ? "speakers_dark.png" : "speakers_light.png";
                        break;

                    case (byte)DeviceTypeEnum.KEYPAD:
                        imageName = isDarkTheme ? "keypad_dark.png" : "keypad_light.png";
                        break;

                    case (byte)DeviceTypeEnum.MOUSE_MAT:
                        imageName = isDarkTheme ? "mousemat_dark.png" : "mousemat_light.png";
                        break;

                    case (byte)DeviceTypeEnum.CONTROLLER:
                        imageName = isDarkTheme ? "controller_dark.png" : "controller_light.png";
                        break;

                    case (byte)DeviceTypeEnum.CHROMA:
                        imageName = isDarkTheme ? "chroma_dark.png" : "chroma_light.png";
                        break;

                    case (byte)DeviceTypeEnum.DESKTOP:
                        imageName = isDarkTheme ? "desktop_dark.png" : "desktop_light.png";
                        break;

                    case (byte)DeviceTypeEnum.ACCESSORY:
                        imageName = isDarkTheme ? "accessories_dark.png" : "accessories_light.png";
                        break;

                    case (byte)DeviceTypeEnum.MOUSE_AND_MAT:
                        imageName = isDarkTheme ? "mouseandmat_dark.png" : "mouseandmat_light.png";
                        break;

                    case (byte)DeviceTypeEnum.CAMERA:
                        imageName = isDarkTheme ? "camera_dark.png" : "camera_light.png";
                        break;

                    case (byte)DeviceTypeEnum.SYNAPSE:
                        imageName = isDarkTheme ? "system_dark.png" : "system_light.png";
                        break;
                }

                DeviceInstance deviceInstance = DeviceHelper.GetDeviceInstance(device);
                if (deviceInstance.CategoryType != DeviceCategoryEnum.Invalid)
                {
                    switch (deviceInstance.CategoryType)
                    {
                        case DeviceCategoryEnum.HeadSet:
                            imageName = isDarkTheme ? "audio_dark.png" : "audio_light.png";
                            break;

                        case DeviceCategoryEnum.Speaker:
                            break;
                    }
                }

                //set Display image
                using (Bitmap bitmap = new Bitmap(Path.Combine(systrayImagesDirectory, imageName)))
                {
                    // Instead of casting, create new instance
                    parent.DisplayImage = new Bitmap(bitmap);
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine($"{nameof(IxtelinCentralClientUI)}: Exception in {nameof(SetImagesForSystrayItem)}{Environment.NewLine}{ex.ToString()}");
            }
        }


        /// <summary>
        /// When a subitem is clicked, set that profile as the active profile
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void SubItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                SystemTrayItem item = sender as SystemTrayItem;
                if (item == null)
                {
                    return;
                }

                SystemTrayItem parent = null;

                // The parent is found by comparing each top-level Id with the sub-item's ParentId.
                foreach (var parentItem in m_root.GetItems())
                {
                    if (parentItem.Id.Equals(item.ParentId))
                    {
                        parent = parentItem;
                        break;
                    }
                }

                if (parent == null)
                {
                    RzLogger.WriteLine("Profile Set from systray: cannot find parent item from systray");
                    return;
                }

                //  Find the device for the systray item
                Device device = _sysTrayItems[parent.Id];
                if (device == null)
                {
                    RzLogger.WriteLine("Profile Set from systray: device is null");
                    return;
                }

                //  Find the profile
                Profile profile = null;
                // Scans for the first stored key equal to the device and uses that key's profile
                // list.
                foreach (var profileDevice in _profiles.Keys)
                {
                    if (profileDevice.Equals(device))
                    {
                        // The match is on the sub-item's text, so when two profiles share a name
                        // the first one in the stored list is used.
                        profile = _profiles[profileDevice].FirstOrDefault(x => x.Name.Equals(item.Text));
                        break;
                    }
                }

                if (profile == null)
                {
                    RzLogger.WriteLine("Profile Set from systray: Profile is null");
                    return;
                }

                bool res = await new ProfileControllerClient().SetAsync(profile);
                RzLogger.WriteLine("Profile Set from systray: " + res.ToString());

                //Notify UI, if profile switch is successful
                if (res)
                {
                    // The UI is notified only after the service confirms the switch.
                    DeviceEventsClient.getInstance().NotifyUIOnProfileSwitch(profile.Device, profile.ProfileId);
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine($"BACKEND - {nameof(IxtelinCentralClientUI)}: Exception in {nameof(SubItem_Clicked)}{Environment.NewLine}{ex.ToString()}");
            }
        }

        /// <summary>
        /// When the parent is clicked, bring the device page to front
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Parent_Clicked(object sender, EventArgs e)
        {
            try
            {
                SystemTrayItem item = sender as SystemTrayItem;
                if (item == null)
                {
                    RzLogger.WriteLine("Load device from systray: parent item is null");
                    return;
                }

                //  Find the device for the systray item
                Device device = _sysTrayItems[item.Id];

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ShowPlugin?.Invoke(device);
                }));
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine($"BACKEND - {nameof(IxtelinCentralClientUI)}: Exception in {nameof(Parent_Clicked)}{Environment.NewLine}{ex.ToString()}");
            }
        }

        /// <summary>
        /// Removes the device's top-level tray item and its profile entry under the shared lock.
        /// Does nothing if no parent matches the device's Product_ID.
        /// </summary>
        public void UnRegisterDevice(Device device)
        {
            try
            {
                lock (_syncObject)
                {
                    SystemTrayItem item = GetParentSysTrayItem(device);

                    if (item == null)
                    {
                        return;
                    }

                    RemoveSysTrayItem(device, item);
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine($"BACKEND - {nameof(IxtelinCentralClientUI)}: Exception in {nameof(UnRegisterDevice)}{Environment.NewLine}{ex.ToString()}");
            }
        }

        /// <summary>
        /// The steps run in this order: feedback devices are cleared while the client is still
        /// usable, listeners are told the exit came from the central client (true), and then the
        /// client is released. Later calls see a null client and do nothing.
        /// </summary>
        private void _ixtelinCentralClient_ExitApp(object sender, AppExitEventArgs e)
        {
            try
            {
                _ixtelinCentralClient?.ClearFeedbackDevices();
                OnAppExit?.Invoke(true);
                _ixtelinCentralClient?.Dispose();
                _ixtelinCentralClient = null;
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine($"BACKEND - {nameof(IxtelinCentralClientUI)}: Exception in {nameof(_ixtelinCentralClient_ExitApp)}{Environment.NewLine}{ex.ToString()}");
            }
        }

        /// <summary>
        /// Raises OnAppExit with the caller's flag and touches no tray or client state.
        /// </summary>
        public void CloseUI(bool iscallFromExitSynapse)
        {
            OnAppExit?.Invoke(iscallFromExitSynapse);
        }


        #endregion

        /// <summary>
        /// Add a system tray item
        /// </summary>
        /// <param name="device">Associated <see cref="Device"/></param>
        /// <param name="item">The <see cref="SystemTrayItem"/></param>
        private void AddSysTrayItem(Device device, SystemTrayItem item)
        {
            try
            {
                RzLogger.WriteLine($"AddSysTrayItem: hit");

                lock (_syncObject)
                {
                    if (m_root == null)
                    {
                        RzLogger.WriteLine($"AddSysTrayItem: root is null");
                        RegisterUI();
                    }
                    if (_sysTrayItems == null)
                    {
                        RzLogger.WriteLine($"AddSysTrayItem: _sysTrayItems is null");
                    }

                    // TryAdd ignores an Id that is already stored, but the item is still added to
                    // the root.
                    _sysTrayItems.TryAdd(item.Id, device);
                    m_root.AddItem(item);
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine($"BACKEND1211 - {nameof(IxtelinCentralClientUI)}: Exception in {nameof(AddSysTrayItem)} {_syncObject} dsf {m_root}" + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// Remove a system tray item
        /// </summary>
        /// <param name="device">Associated <see cref="Device"/></param>
        /// <param name="item">The <see cref="SystemTrayItem"/></param>
        private void RemoveSysTrayItem(Device device, SystemTrayItem item)
        {
            try
            {
                lock (_syncObject)
                {

                    // The out argument replaces the device parameter with the stored instance, so
                    // the profile removal below uses the stored device as its key.
                    _sysTrayItems.TryRemove(item.Id, out device);
                    m_root.RemoveItem(item.Id);

                    _profiles.TryRemove(device, out List<Profile> removedProfiles);
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine($"BACKEND - {nameof(IxtelinCentralClientUI)}: Exception in {nameof(RemoveSysTrayItem)}{Environment.NewLine}{ex.ToString()}");
            }
        }

        /// <summary>
        /// Looks up the display name by the resource key "{Product_ID}_{Edition_ID}".
        /// TryFindResource returns null for a missing key. Calling ToString on that null throws,
        /// and the catch falls back to device.Name.
        /// </summary>
        private string GetDeviceClientName(Device device)
        {
            string name = string.Empty;
            try
            {
                name = Application.Current.TryFindResource(device.Product_ID + "_" + device.Edition_ID).ToString();
            }
            catch (Exception ex)
            {
                name = device.Name;
                RzLogger.WriteLine($"BACKEND - {nameof(IxtelinCentralClientUI)}: Exception in {nameof(GetDeviceClientName)}{Environment.NewLine}{ex.ToString()}");
            }
            return name;
        }
        /// <summary>
        /// Works on a snapshot of the plugged devices and registers each one that is not a module.
        /// RegisterDevice catches its own errors, so one failing device does not stop the rest.
        /// </summary>
        internal void OnSyncComplete()
        {
            try
            {
                var plugedDevices = ApplicationSetting._instance.PlugedDevices.ToList();

                foreach (var item in plugedDevices)
                {
                    var deviceInstance = DeviceHelper.GetDeviceInstance(item);
                    //Any module acting as seperate device will not be registered with central, its features will be
                    //added to being managed device
                    if (!deviceInstance.IsModule)
                    {
                        RegisterDevice(item);
                    }
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine($"BACKEND - {nameof(IxtelinCentralClientUI)}: Exception in {nameof(OnSyncComplete)}{Environment.NewLine}{ex.ToString()}");
            }
        }
    }
}
