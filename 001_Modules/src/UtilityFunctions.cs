/*
 * Provides static helpers for a WPF desktop UI. It merges per-device and per-module localized
 * string dictionaries into the application resources and mirrors their entries into the shared
 * ApplicationSetting string tables. It raises app-wide static events, converts between effect,
 * device, colour and gradient forms, and walks the visual tree to find and restyle key and button
 * elements by name. Settings, navigation history and preset colours are kept under the per-user
 * folder from GetUISettingsPath, while module files are looked up relative to the application base
 * directory. Shared static state includes one BrushConverter, the last animated panel, the
 * navigation history instance and two lazily loaded preset colour lists; a preset list must be
 * loaded through GetBasicPresetColors or GetAdvancedPresetColors before the save and remove
 * methods touch it. Many UI methods search Application.Current.MainWindow, so they need the UI
 * thread and an already built visual tree.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Net.NetworkInformation;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Collections;
using Ixtelin.Synapse3.Logging;
using System.Linq;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.Configuration;
using System.Windows.Shapes;
using Contract.MacroLib;
using Contract.MappingsLib;
using System.Runtime.Serialization;


namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    /// Because the class is static, its fields are process-wide: the animated panel, the history
    /// instance and the colour caches below are shared by every caller.
    /// </summary>
    public static class UtilityFunctions
    {
        #region Enum For UI_Of_BA
        /// <summary>
        /// Every member gets an explicit hex value, so reordering members never changes a number.
        /// All 28 values are distinct, so converting a number back to a member is unambiguous.
        /// </summary>
        public enum DeviceID
        {
            BlackWidowChroma = 0x0203,
            BlackWidowChromaV2 = 0x0221,
            BlackWidowUltimate = 0x0214,
            BlackWidowXChroma = 0x0216,
            DeathAdderChroma = 0x0043,
            Mamba = 0x0044,
            MambaTE = 0x0046,
            NagaEpicChroma = 0x003E,
            Sophia = 0x0060,
            Jill = 0x0059,
            JillWireless = 0x005a,
            AtherisBLE = 0x0061,
            Atheris = 0x0062,
            Firefly = 0xC00,
            ChromaBox = 0x0f09,
            Gabbie = 0x0063,
            Diva = 0x006a,
            Natalie = 0x0F04,
            Lucy = 0x0F08,
            Piper = 0x0064,
            GunMetal = 0x0081,
            MercuryWhite = 0x0080,
            Nadia = 0x67,
            MiaWired = 0x0069,
            MatWithMiaWireless = 0x0068,
            AbyssusElite = 0x006B,
            ChloeRefresh = 0x006C,
            DA6400 = 0x006E
        }

        public enum MambaDeviceView
        {
            TOPVIEW = 0,
            SIDEVIEW = 1
        }

        /// <summary>
        /// Backward is 0 and Forward is 1, the same codes TraceAndUpdateUserNavigationHistory tests
        /// in its IsBackForward argument, where any negative value means ordinary navigation
        /// instead.
        /// </summary>
        public enum BackForward
        {
            Backward = 0,
            Forward
        }
        #endregion

        #region Languages Enumeration

        /// <summary>
        /// The integer values follow the same order as the switch in GetNatashaLanguageCode, so 4
        /// (Japanese) gives ja-JP there. Each Description text is what GetStringValue returns; for
        /// example, German.GetStringValue() gives Deutsch.
        /// </summary>
        public enum Languages
        {
            [Description("English")]
            English = 0,
            [Description("Deutsch")]
            German = 1,
            [Description("Español")]
            Spanish = 2,
            [Description("Français")]
            French = 3,
            [Description("日本語")]
            Japanese = 4,
            [Description("한국어")]
            Korean = 5,
            [Description("Português (Brasileiro)")]
            PortugueseBrazil = 6,
            [Description("Русский")]
            Russian = 7,
            [Description("中文(简体)")]
            ChineseSimplified = 8,
            [Description("中文(繁體)")]
            ChineseTraditional = 9
        }

        #endregion

        #region Enum LightingEffects

        /// <summary>
        /// Only Breathing is numbered explicitly and the rest count up from it, so Reactive is 1,
        /// Static is 3 and AudioMeter is 6. Inserting a member in the middle shifts every later
        /// value.
        /// </summary>
        public enum LightingEffects
        {
            Breathing = 0,
            Reactive,
            SpectrumCycling,
            Static,
            Wave,
            None,
            AudioMeter
        }

        #endregion

        #region Resource Functions

        /// <summary>
        /// One BrushConverter is shared by all colour methods below; each ConvertFromString call
        /// parses a hex string such as #e59400 into a new brush.
        /// </summary>
        static BrushConverter converter = new BrushConverter();
        /// <summary>
        /// Event will be raised when you call UtilityFunctions.RaiseDpiStagesEvent()
        /// </summary>
        public static event EventHandler runAnimationForDpiStages;

        /// <summary>
        /// Event will be raised when you call UtilityFunctions.RaiseDpiEvent()
        /// </summary>
        public static event EventHandler runAnimationForDpi;

        /// <summary>
        /// Like the events that follow, this is raised only through its matching Raise method,
        /// which passes a null sender or no sender at all.
        /// </summary>
        public static event EventHandler OpenResetWindow;

        public static event Action<SynapseUiTheme> ThemeChange;

        public static event Action AppClosing;

        public static event Action AppClosingUsingXButton;

        public static event Action LanguageChange;

        public static event Action MacroDataLoaded;

        /// <summary>
        /// Subscribers receive the value passed to ApplicationFocusChangedEvent, which is true when
        /// the application gained focus.
        /// </summary>
        public static event Action<bool> ApplicationFocusChange;

        /// <summary>
        /// Lowercases the whole string with the current culture and then uppercases only the first
        /// character, so hELLO becomes Hello. Null and empty input come back unchanged;
        /// UppercaseFirst further down keeps the rest of the string as it is instead.
        /// </summary>
        public static string FirstCharToUpper(string input)
        {
            if (!String.IsNullOrEmpty(input))
            {
                input = input.ToLower();
                return input.First().ToString().ToUpper() + input.Substring(1);
            }

            return input;
        }

        /// <summary>
        /// Undoes AddDeviceResources for the current culture. It loads the device's string
        /// dictionary again only to learn its keys, drops those keys from the matching localized
        /// table, then removes the merged dictionary whose Source equals that URI. Nothing happens
        /// when ResourceHelper finds no resource directory.
        /// </summary>
        public static void RemoveDeviceResources(Contract.Common.Device device )
        {
            string[] AssemblyFilePath = ResourceHelper.GetResourceDirectory(device);
            if (AssemblyFilePath.Any())
            {
                uint uiDeviceId;
                uint uiEditionId;
                ResourceHelper.GetDeviceDeatils(device, out uiDeviceId, out uiEditionId);

                string sAssemblyCulture = string.Empty;

                // The saved CurrentCulture wins; when it is null or empty, the UI culture name
                // such as en-US is used. The same rule is repeated in both Add methods, so all
                // three build the same URI for the same settings.
                if (string.IsNullOrEmpty(ApplicationSetting._instance.CurrentCulture))
                {
                    CultureInfo cultureInfo = CultureInfo.CurrentUICulture;
                    sAssemblyCulture = cultureInfo.Name;
                }
                else
                    sAssemblyCulture = ApplicationSetting._instance.CurrentCulture;

                // The assembly name carries the device and edition IDs and the file name carries
                // the culture. For example, IDs 5 and 2 with de-DE give an assembly ending
                // _5_2.Resources and a file StringResources.de-DE.xaml.
                string PackUriDeviceResources = string.Format("pack://application:,,,/Ixtelin.Synapse3_{0}_{1}.Resources;component/Strings/StringResources.{2}.xaml", uiDeviceId, uiEditionId, sAssemblyCulture);

                ResourceDictionary resNew = new ResourceDictionary();
                // Setting Source loads the XAML from the referenced assembly at once; if the
                // assembly or file cannot be found this throws, and this method has no catch.
                resNew.Source = new Uri(PackUriDeviceResources, UriKind.Absolute);
                // Every entry is flattened to its key text and its value's ToString text, so any
                // non-string resource arrives as its ToString output.
                var CommonResourceDict = resNew.Cast<DictionaryEntry>().ToDictionary(r => r.Key.ToString(), r => r.Value.ToString());
                foreach (KeyValuePair<string, string> keyValues in CommonResourceDict)
                {
                    string value;
                    // Only the exact name en-US goes to EnglishDictionary; every other culture
                    // name, including en-GB, goes to OthersDictionary.
                    if (sAssemblyCulture != "en-US")
                    {
                        ApplicationSetting.GetApplicationSettingInstance().OthersDictionary.TryRemove(keyValues.Key, out value);
                    }
                    else
                    {
                        ApplicationSetting.GetApplicationSettingInstance().EnglishDictionary.TryRemove(keyValues.Key, out value);
                    }
                }

                //Remove old device string resources
                ResourceDictionary oldRes = Application.Current.Resources.MergedDictionaries.FirstOrDefault(p => p.Source != null && p.Source.Equals(resNew.Source));
                // Only a merged dictionary with exactly this Source is removed, so one merged
                // earlier for another culture stays in place; AddDeviceResources matches by prefix
                // instead.
                if (oldRes != null)
                {
                    Application.Current.Resources.MergedDictionaries.Remove(oldRes);
                }
            
            }
        }

        /// <summary>
        /// This is used to load additional device specific resources to dictionary, by accessing different directory location
        /// </summary>
        public static void AddDeviceResources(Contract.Common.Device device )
        {
            // The returned paths serve only as a found or not-found test and for the log line; the
            // pack URI below is built from IDs and culture, not from this path.
            string[] AssemblyFilePath = ResourceHelper.GetResourceDirectory(device);
            if (AssemblyFilePath.Any())
            {
                uint deviceID;
                uint editionID;
                ResourceHelper.GetDeviceDeatils(device, out deviceID, out editionID);
                RzLogger.WriteLine(string.Format("AddDeviceResources: {0} device resources dll name: {1}", device.Name, AssemblyFilePath.FirstOrDefault()));

                string sAssemblyCulture = string.Empty;
                if (string.IsNullOrEmpty(ApplicationSetting._instance.CurrentCulture))
                {
                    CultureInfo cultureInfo = CultureInfo.CurrentUICulture;
                    sAssemblyCulture = cultureInfo.Name;
                }
                else
                    sAssemblyCulture = ApplicationSetting._instance.CurrentCulture;

                //Remove old device string resources
                string PackUriDeviceResources = string.Format("pack://application:,,,/Ixtelin.Synapse3_{0}_{1}.Resources;component/Strings/StringResources.{2}.xaml", deviceID, editionID, sAssemblyCulture);
                RzLogger.WriteLine(string.Format("{0} device resources file name: {1}", device.Name, PackUriDeviceResources));
                // Matching stops at the StringResources. prefix, so a dictionary for this device
                // and edition in any culture is found. Because of FirstOrDefault, only the first
                // such match is removed.
                var oldres = Application.Current.Resources.MergedDictionaries.Where(p => p.Source != null && p.Source.AbsoluteUri.Contains(string.Format("pack://application:,,,/Ixtelin.Synapse3_{0}_{1}.Resources;component/Strings/StringResources.",deviceID, editionID))).FirstOrDefault();
                if (oldres != null && Application.Current.Resources.MergedDictionaries.Contains(oldres))
                {
                    Application.Current.Resources.MergedDictionaries.Remove(oldres);
                }
              
                //Add new device string resources
                ResourceDictionary resNew = new ResourceDictionary();
                resNew.Source = new Uri(PackUriDeviceResources, UriKind.Absolute);
                var CommonResourceDict = resNew.Cast<DictionaryEntry>().ToDictionary(r => r.Key.ToString(), r => r.Value.ToString());
                foreach (KeyValuePair<string, string> keyValues in CommonResourceDict)
                {
                    string value;
                    if (sAssemblyCulture != "en-US")
                    {
                        // TryRemove before TryAdd turns this into an overwrite, because TryAdd
                        // does not replace an existing key; without the removal, a key already
                        // loaded for another device would keep its old text.
                        ApplicationSetting.GetApplicationSettingInstance().OthersDictionary.TryRemove(keyValues.Key, out value);
                        ApplicationSetting.GetApplicationSettingInstance().OthersDictionary.TryAdd(keyValues.Key, keyValues.Value);
                    }
                    else
                    {
                        ApplicationSetting.GetApplicationSettingInstance().EnglishDictionary.TryRemove(keyValues.Key, out value);
                        ApplicationSetting.GetApplicationSettingInstance().EnglishDictionary.TryAdd(keyValues.Key, keyValues.Value);
                    }
                        
                }
                // Appending puts the dictionary last among the merged dictionaries. WPF searches
                // merged dictionaries from the last one backwards, so these strings override
                // same-named keys merged earlier.
                if (!Application.Current.Resources.MergedDictionaries.Contains(resNew))
                {
                    Application.Current.Resources.MergedDictionaries.Add(resNew);
                }
            }
            else
            {
                // Reached when no resource directory was found; nothing is loaded or removed in
                // this case.
                RzLogger.WriteLine(string.Format("{0} device resources dll location not found at {1}", device.Name, AssemblyFilePath?.FirstOrDefault()));
            }
        }

        /// <summary>
        /// This is used to load additional device specific resources to dictionary, by accessing different directory location
        /// </summary>
        public static void AddModuleResources(Module module)
        {
            // Unlike the device version, every step sits inside one catch that only logs. A
            // missing directory, bad URI or load failure therefore leaves the merged dictionaries
            // in whatever state they reached.
            try
            {
                
                // Searches the folder two levels above the base directory and all its subfolders
                // for the module's resource DLL. For example, module Mouse needs a file ending
                // .Mouse.Resources.dll; only whether a match exists is used afterwards.
                string[] AssemblyFilePath = Directory.GetFiles(GetBaseDirectoryPath() + "..\\..\\", "Ixtelin.Synapse3." + module.Name + ".Resources.dll", SearchOption.AllDirectories);
                if (AssemblyFilePath.Any())
                {
                    string sAssemblyCulture = string.Empty;
                    if (string.IsNullOrEmpty(ApplicationSetting._instance.CurrentCulture))
                    {
                        CultureInfo cultureInfo = CultureInfo.CurrentUICulture;
                        sAssemblyCulture = cultureInfo.Name;
                    }
                    else
                        sAssemblyCulture = ApplicationSetting._instance.CurrentCulture;

                    //Remove old device string resources
                    string PackUriDeviceResources = "pack://application:,,,/Ixtelin.Synapse3." + module.Name + ".Resources;component/Strings/StringResources." + sAssemblyCulture + ".xaml";
                    // Uses the same any-culture prefix match as AddDeviceResources, here on the
                    // module's resource assembly name.
                    var oldres = Application.Current.Resources.MergedDictionaries.Where(p => p.Source != null && p.Source.AbsoluteUri.Contains("pack://application:,,,/Ixtelin.Synapse3." + module.Name + ".Resources;component/Strings/StringResources.")).FirstOrDefault();
                    if (oldres != null && Application.Current.Resources.MergedDictionaries.Contains(oldres))
                    {
                        Application.Current.Resources.MergedDictionaries.Remove(oldres);
                    }
                    
                    //Add new device string resources
                    ResourceDictionary resNew = new ResourceDictionary();
                    resNew.Source = new Uri(PackUriDeviceResources, UriKind.Absolute);
                    var CommonResourceDict = resNew.Cast<DictionaryEntry>().ToDictionary(r => r.Key.ToString(), r => r.Value.ToString());
                    foreach (KeyValuePair<string, string> keyValues in CommonResourceDict)
                    {
                        string value;
                        // Uses the same culture split and remove-then-add overwrite as in
                        // AddDeviceResources.
                        if (sAssemblyCulture != "en-US")
                        {
                            ApplicationSetting.GetApplicationSettingInstance().OthersDictionary.TryRemove(keyValues.Key, out value);
                            ApplicationSetting.GetApplicationSettingInstance().OthersDictionary.TryAdd(keyValues.Key, keyValues.Value);
                        }
                        else
                        {
                            ApplicationSetting.GetApplicationSettingInstance().EnglishDictionary.TryRemove(keyValues.Key, out value);
                            ApplicationSetting.GetApplicationSettingInstance().EnglishDictionary.TryAdd(keyValues.Key, keyValues.Value);
                        }
                    }
                    if (!Application.Current.Resources.MergedDictionaries.Contains(resNew))
                    {
                        Application.Current.Resources.MergedDictionaries.Add(resNew);
                    }
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("Error wile AddModuleResources:" + ex);
            }
        }

        /// <summary>
        /// The delegate is copied to a local before the null check, so a subscriber leaving between
        /// the check and the call cannot cause a null invoke. Every Raise method below follows the
        /// same pattern.
        /// </summary>
        public static void RaiseOpenResetWindowEvent()
        {
            EventHandler handler = OpenResetWindow;
            if (null != handler)
                handler(null, new EventArgs());
        }

        public static void RaiseDpiEvent()
        {
            EventHandler handler = runAnimationForDpi;
            if (null != handler)
                handler(null, new EventArgs());
        }

        public static void RaiseDpiStagesEvent()
        {
            EventHandler handler = runAnimationForDpiStages;
            if (null != handler)
                handler(null, new EventArgs());
        }

        public static void RaiseThemeChangedEvent(SynapseUiTheme t)
        {
            Action<SynapseUiTheme> handler = ThemeChange;
            if (null != handler)
                handler(t);
        }

        /// <summary>
        /// Used when an app close action is issued.
        /// </summary>
        public static void RaiseAppClosing()
        {
            Action handler = AppClosing;
            if (null != handler)
                handler();
        }

        /// <summary>
        /// Used when an app close action is issued.
        /// </summary>
        public static void RaiseAppClosingUsingXButton()
        {
            Action handler = AppClosingUsingXButton;
            if (null != handler)
                handler();
        }

        public static void RaiseLanguageChangedEvent()
        {
            Action handler = LanguageChange;
            if (null != handler)
                handler();
        }

        public static void RaiseMacroDataLoadedEvent()
        {
            var handler = MacroDataLoaded;
            if (null != handler)
                handler();
        }

        public static void ApplicationFocusChangedEvent(bool isFocused)
        {
            var handler = ApplicationFocusChange;
            if (null != handler)
                handler(isFocused);
        }


        /// <summary>
        /// Matching is case-sensitive: only the lower-case words short, medium and long match.
        /// Null, Medium or any other text falls through to Short. AssignEffectDurationtoBackend
        /// emits exactly these strings, so the two methods round-trip.
        /// </summary>
        public static EffectDuration AssignEffectDuration(string duration)
        {
            switch (duration)
            {
                case "short":
                    return EffectDuration.Short;
                case "medium":
                    return EffectDuration.Medium;
                case "long":
                    return EffectDuration.Long;
            }
            return EffectDuration.Short;
        }

        /// <summary>
        /// Only auto and onkeypress match; anything else, including null, becomes Auto.
        /// </summary>
        public static EffectPlaybackStart AssignPlaybackStartValue(string value)
        {
            switch (value)
            {
                case "auto":
                    return EffectPlaybackStart.Auto;
                case "onkeypress":
                    return EffectPlaybackStart.OnKeyPress;
            }
            return EffectPlaybackStart.Auto;
        }

        /// <summary>
        /// Button, Keyboard, Macro and System mappings pass outright. Mouse, Sensitivity and
        /// Multimedia mappings pass only for the listed sub-assignments, and any other group or
        /// sub-assignment ends at return false. Only the sub-group object that matches MappingGroup
        /// is read, so the other group objects are never dereferenced.
        /// </summary>
        public static bool IsValid(Contract.MappingsLib.Mapping mapping)
        {
            switch (mapping.MappingGroup)
            {
                case Contract.MappingsLib.MappingGroup.Button:
                case Contract.MappingsLib.MappingGroup.Keyboard:
                case Contract.MappingsLib.MappingGroup.Macro:
                case Contract.MappingsLib.MappingGroup.System:
                    return true;

                case Contract.MappingsLib.MappingGroup.Mouse:
                    switch (mapping.MouseGroup.MouseAssignment)
                    {
                        case Contract.MappingsLib.MouseAssignment.Mouse:
                        case Contract.MappingsLib.MouseAssignment.Disable:
                        case Contract.MappingsLib.MouseAssignment.ClickLock:
                        case Contract.MappingsLib.MouseAssignment.DisableClickLock:
                        case Contract.MappingsLib.MouseAssignment.Pointer_Speed:
                        case Contract.MappingsLib.MouseAssignment.Turbo:
                        case Contract.MappingsLib.MouseAssignment.Launch:
                            return true;

                        // SwitchProfile passes unless its TurboMode reports IsTurbo; for example,
                        // a SwitchProfile mapping with turbo on returns false.
                        case Contract.MappingsLib.MouseAssignment.SwitchProfile:
                            if (mapping.MouseGroup.TurboMode.IsTurbo)
                                return false;
                            else
                                return true;
                    }
                    // A mouse assignment that is not listed leaves the inner switch here and ends
                    // at return false.
                    break;

                case Contract.MappingsLib.MappingGroup.Sensitivity:
                    switch (mapping.SensitivityGroup.SensitivityAssignment)
                    {
                        case Contract.MappingsLib.SensitivityAssignment.Disable:
                        case Contract.MappingsLib.SensitivityAssignment.DisableClickLock:
                        case Contract.MappingsLib.SensitivityAssignment.Mouse:
                            return true;
                    }
                    break;

                case Contract.MappingsLib.MappingGroup.Multimedia:
                    switch (mapping.MultimediaGroup.MultimediaAssignment)
                    {
                        case Contract.MappingsLib.MultimediaAssignment.Media_Mute:
                        case Contract.MappingsLib.MultimediaAssignment.Disable:
                        case Contract.MappingsLib.MultimediaAssignment.Media_Next_Track:
                        case Contract.MappingsLib.MultimediaAssignment.Media_Play_Pause:
                        case Contract.MappingsLib.MultimediaAssignment.Media_Previous_Track:
                        case Contract.MappingsLib.MultimediaAssignment.Media_Stop:
                        case Contract.MappingsLib.MultimediaAssignment.Media_Volume_UpDown:
                        case Contract.MappingsLib.MultimediaAssignment.Application_Launch:
                            return true;
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// Walks every event and rejects the macro at the first event that is neither a key down, a
        /// key up, nor a mouse event whose first movement entry is CLICKED_DOWN. A macro with no
        /// events passes.
        /// </summary>
        public static bool IsValid(Contract.MacroLib.Macro macro)
        {
            foreach (MacroEvent me in macro.MacroEvents)
            {
                switch (me.Type)
                {
                    case (int)Contract.MacroLib.MacroEventType.KeyDown:
                    case (int)Contract.MacroLib.MacroEventType.KeyUp:
                        continue;

                    // mouse event
                    case (int)Contract.MacroLib.MacroEventType.Mouse:
                        // Only MouseMovement[0] is checked. A mouse event with an empty movement
                        // list, or one that starts with any other type, fails the whole macro.
                        if (me.MouseMovement.Count > 0 && me.MouseMovement[0].Type == (uint)Contract.MacroLib.MacroMouseEventType.CLICKED_DOWN)
                            continue;
                        return false;

                    // bad type
                    default:
                        return false;
                }
            }

            // all macro events fit the criteria above - good to go
            return true;
        }

        /// <summary>
        /// Text matching is exact and case-sensitive: Never is capitalised and after 1 cycle
        /// contains spaces. Anything else maps to Never, and AssignPlaybackEndValuetoBackend emits
        /// the same three strings.
        /// </summary>
        public static EffectPlaybackEnd AssignPlaybackEndValue(string value)
        {
            switch (value)
            {
                case "Never":
                    return EffectPlaybackEnd.Never;
                case "after 1 cycle":
                    return EffectPlaybackEnd.OneCycle;
                case "onkeypress":
                    return EffectPlaybackEnd.OnKeyPress;
            }
            return EffectPlaybackEnd.Never;
        }

        /// <summary>
        /// Inverse of AssignEffectDuration. The final return covers numbers outside the three named
        /// members, so (EffectDuration)7 gives short.
        /// </summary>
        public static string AssignEffectDurationtoBackend(EffectDuration duration)
        {
            switch (duration)
            {
                case EffectDuration.Short:
                    return "short";
                case EffectDuration.Medium:
                    return "medium";
                case EffectDuration.Long:
                    return "long";
            }
            return "short";
        }

        /// <summary>
        /// Inverse of AssignPlaybackStartValue; a value outside the two named members gives auto.
        /// </summary>
        public static string AssignPlaybackStartValuetoBackend(EffectPlaybackStart value)
        {
            switch (value)
            {
                case EffectPlaybackStart.Auto:
                    return "auto";
                case EffectPlaybackStart.OnKeyPress:
                    return "onkeypress";

            }

            return "auto";
        }

        /// <summary>
        /// Inverse of AssignPlaybackEndValue; a value outside the three named members gives Never.
        /// </summary>
        public static string AssignPlaybackEndValuetoBackend(EffectPlaybackEnd value)
        {
            switch (value)
            {
                case EffectPlaybackEnd.Never:
                    return "Never";
                case EffectPlaybackEnd.OneCycle:
                    return "after 1 cycle";
                case EffectPlaybackEnd.OnKeyPress:
                    return "onkeypress";
            }
            return "Never";
        }

        /// <summary>
        /// A lazy depth-first pre-order walk: each child is yielded before its own descendants, and
        /// nothing runs until the caller enumerates. A null root yields nothing, and the root
        /// itself is never yielded even when it is a T.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject rootObject) where T : DependencyObject
        {
            if (rootObject != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(rootObject); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(rootObject, i);

                    if (child != null && child is T)
                        yield return (T)child;

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                        yield return childOfChild;
                }
            }
        }


        #endregion


        /// <summary> 
        /// This method dynamically serializes an object for generic use. 
        /// </summary> 
        /// <typeparam name="T">The object type used for serialization.</typeparam> 
        /// <param name="value">The object to serialize.</param> 
        /// <returns>Returns an XML string representation of the object graph.</returns> 
        public static string DummySerialize<T>(this  T value)
        {
            // A null value gives an empty string rather than an empty XML element.
            if (value == null)
            {
                return string.Empty;
            }
            try
            {
                // The serializer is built for the static type T, not value.GetType(), so an
                // instance of a derived type the serializer does not know about may fail to
                // serialize.
                var xmlserializer = new XmlSerializer(typeof(T));
                var stringWriter = new StringWriter();
                using (var writer = XmlWriter.Create(stringWriter))
                {
                    xmlserializer.Serialize(writer, value);
                    // XmlWriter buffers its output, and flushing before reading the StringWriter
                    // puts the whole document in the string. Because the target is a StringWriter,
                    // the XML declaration names utf-16 as the encoding.
                    writer.Flush();
                    return stringWriter.ToString();
                }
            }
            catch (Exception ex)
            {
                // Any serializer error is rethrown as a plain Exception, with the real cause kept
                // only in InnerException.
                throw new Exception("An error occurred", ex);
            }
        }

        /// <summary>
        /// Returns true when the text contains at least one character other than a digit, dot or
        /// minus sign. So 12.5 and -3 give false, 12a gives true, and empty text gives false; null
        /// throws from Regex.IsMatch.
        /// </summary>
        public static bool onlyNumeric(String text)
        {
            Regex reg = new Regex("[^0-9.-]+");
            return reg.IsMatch(text);
        }

        /// <summary>
        /// Copies eleven identity fields from a DeviceInfo into a new Device. A null argument
        /// returns null.
        /// </summary>
        public static Contract.Common.Device ConvertDevice(DeviceInfo appDevice)
        {
            Contract.Common.Device sdkdevice = new Contract.Common.Device();
            if (appDevice == null)
            {
                return null;
            }

            sdkdevice.Edition_ID = appDevice.Edition_ID;
            sdkdevice.Firmware_Version = appDevice.Firmware_Version;
            sdkdevice.Handle = appDevice.Handle;
            sdkdevice.Layout = appDevice.Layout;
            sdkdevice.Name = appDevice.Name;
            sdkdevice.Product_ID = appDevice.Product_ID;
            sdkdevice.Serial_Number = appDevice.Serial_Number;
            sdkdevice.SKU_ID = appDevice.SKU_ID;
            sdkdevice.Type = appDevice.Type;
            sdkdevice.Vendor_ID = appDevice.Vendor_ID;
            sdkdevice.RegionId = appDevice.RegionId;

            return sdkdevice;

        }

        /// <summary>
        /// Reverse of the DeviceInfo overload: it copies the same eleven fields and adds a new
        /// empty LEDs list. There is no null check, so a null argument throws
        /// NullReferenceException.
        /// </summary>
        public static DeviceInfo ConvertToDeviceInfo(Contract.Common.Device appDevice)
        {
            DeviceInfo sdkdevice = new DeviceInfo();

            sdkdevice.Edition_ID = appDevice.Edition_ID;
            sdkdevice.Firmware_Version = appDevice.Firmware_Version;
            sdkdevice.Handle = appDevice.Handle;
            sdkdevice.Layout = appDevice.Layout;
            sdkdevice.Name = appDevice.Name;
            sdkdevice.Product_ID = appDevice.Product_ID;
            sdkdevice.Serial_Number = appDevice.Serial_Number;
            sdkdevice.SKU_ID = appDevice.SKU_ID;
            sdkdevice.Type = appDevice.Type;
            sdkdevice.Vendor_ID = appDevice.Vendor_ID;
            sdkdevice.RegionId = appDevice.RegionId;
            sdkdevice.LEDs = new List<DeviceLED>();

            return sdkdevice;
        }

        /// <summary>
        /// Looks up an application resource whose key is the enum member's name, so a member named
        /// Disable uses the key Disable. A missing key gives null from TryFindResource; a
        /// non-string resource fails the cast, which is logged and also gives null.
        /// </summary>
        public static string GetLocalizedValue(this System.Enum value)
        {
            try
            {
                return (string)Application.Current.TryFindResource(value.ToString());
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("GetLocalizedValue(): Key: " + value.ToString() + ", Exception: " + ex.ToString());
                return null;
            }

        }

        /// <summary>
        /// Copies ten fields into a new Device. Unlike the DeviceInfo overload, RegionId is not
        /// among them, so the copy keeps whatever a new Device starts with; a null argument throws.
        /// </summary>
        public static Contract.Common.Device ConvertDevice(Contract.Common.Device appDevice)
        {
            Contract.Common.Device sdkdevice = new Contract.Common.Device();

            sdkdevice.Edition_ID = appDevice.Edition_ID;
            sdkdevice.Firmware_Version = appDevice.Firmware_Version;
            sdkdevice.Handle = appDevice.Handle;
            sdkdevice.Layout = appDevice.Layout;
            sdkdevice.Name = appDevice.Name;
            sdkdevice.Product_ID = appDevice.Product_ID;
            sdkdevice.Serial_Number = appDevice.Serial_Number;
            sdkdevice.SKU_ID = appDevice.SKU_ID;
            sdkdevice.Type = appDevice.Type;
            sdkdevice.Vendor_ID = appDevice.Vendor_ID;

            return sdkdevice;
        }

        /// <summary>
        /// Patches chosen keys of the JSON settings file in place. Each key it handles is written
        /// only when its argument carries a value: not the empty string for strings, greater than
        /// -1 for the index, and non-null for the flags. A null string still passes the not-empty
        /// test and is written as null.
        /// </summary>
        [Obsolete]
        private static void UpdateSetting(string IsStartUp, string Type, string DeviceId, string PluginImagesUpdated, string WelcomeDismiss, string CurrentCulture, int CurrentCultureIndex,
            bool? SensitivityMode, bool? IsSophiaFirstLoad, bool? IsJillFirstLoad, bool? LinkDevicePopup, string chromaAppFilterValue, bool? showDisbaledApps,
            bool? showComptibleApps, string SystemStartUpLanguage,string CalibrationDismiss, string DashboardTutorialDismiss, bool? IsSophiaHybridStorageFirstLoad, 
            bool? IsSophiaIxtelinHypershiftFirstLoad, bool? IsJillHybridStorageFirstLoad, bool? IsJillIxtelinHypershiftFirstLoad, bool? IsGabbieIxtelinHypershiftFirstLoad, bool? IsMadisonIxtelinHypershiftFirstLoad,
            bool? IsPiperFirstLoad = null, bool? IsPiperHybridStorageFirstLoad = null, bool? IsPiperIxtelinHypershiftFirstLoad = null, bool? IsDivaIxtelinHyperShiftFirstLoad = null, bool? IsHybridStorageFirstLoad = null, bool? IsHypershiftFirstLoad = null,
            bool? IsFirstLoad = null)
        {
            string jsondata;
            try
            {
                // The settings live in ApplicationSetting.txt under the per-user folder from
                // GetUISettingsPath.
                string path = GetUISettingsPath() + "\\ApplicationSetting.txt";

                using (System.IO.StreamReader json = new System.IO.StreamReader(path))
                {
                    string temp = json.ReadToEnd();
                    // The file is parsed into a dynamic JSON object, so assigning JsonObj[name]
                    // replaces an existing key or adds a missing one.
                    dynamic JsonObj = JsonConvert.DeserializeObject(temp);

                    if (IsStartUp != "")
                        JsonObj["IsStartUp"] = IsStartUp;
                    if (Type != "")
                        JsonObj["Type"] = Type;
                    if (DeviceId != "")
                        JsonObj["DeviceId"] = DeviceId;
                    if (PluginImagesUpdated != "")
                        JsonObj["PluginImagesUpdated"] = PluginImagesUpdated;
                    if (WelcomeDismiss != "")
                        JsonObj["WelcomeDismiss"] = WelcomeDismiss;
                    if (CurrentCulture != "")
                        JsonObj["CurrentCulture"] = CurrentCulture;
                    if (CurrentCultureIndex > -1)
                        JsonObj["CurrentCultureIndex"] = CurrentCultureIndex;
                    if (SensitivityMode != null)
                        JsonObj["SensitivityMode"] = SensitivityMode;
                    if (IsSophiaFirstLoad != null)
                        JsonObj["IsSophiaFirstLoad"] = IsSophiaFirstLoad;
                    if (IsJillFirstLoad != null)
                        JsonObj["IsJillFirstLoad"] = IsJillFirstLoad;
                    if (IsPiperFirstLoad != null)
                        JsonObj["IsPiperFirstLoad"] = IsPiperFirstLoad;
                    if (LinkDevicePopup != null)
                        JsonObj["LinkDevicePopup"] = LinkDevicePopup;
                    if (chromaAppFilterValue != "")
                        JsonObj["ChromaAppsFilterValue"] = chromaAppFilterValue;
                    if (showDisbaledApps != null)
                        JsonObj["ShowDisabledApps"] = showDisbaledApps;
                    if (showComptibleApps != null)
                        JsonObj["ShowCompatibleApps"] = showComptibleApps;
                    if (SystemStartUpLanguage != "")
                        JsonObj["SystemStartUpLanguage"] = SystemStartUpLanguage;
                    if (CalibrationDismiss != "")
                        JsonObj["CalibrationDismiss"] = CalibrationDismiss;
                    if (DashboardTutorialDismiss != "")
                        JsonObj["DashboardTutorialDismiss"] = DashboardTutorialDismiss;                    
                    if (IsSophiaHybridStorageFirstLoad != null)
                        JsonObj["IsSophiaHybridStorageFirstLoad"] = IsSophiaHybridStorageFirstLoad;
                    if (IsPiperHybridStorageFirstLoad != null)
                        JsonObj["IsPiperHybridStorageFirstLoad"] = IsPiperHybridStorageFirstLoad;
                    if (IsPiperIxtelinHypershiftFirstLoad != null)
                        JsonObj["IsPiperIxtelinHypershiftFirstLoad"] = IsPiperIxtelinHypershiftFirstLoad;
                    if (IsSophiaIxtelinHypershiftFirstLoad != null)
                        JsonObj["IsSophiaIxtelinHypershiftFirstLoad"] = IsSophiaIxtelinHypershiftFirstLoad;
                    if (IsJillHybridStorageFirstLoad != null)
                        JsonObj["IsJillHybridStorageFirstLoad"] = IsJillHybridStorageFirstLoad;
                    if (IsJillIxtelinHypershiftFirstLoad != null)
                        JsonObj["IsJillIxtelinHypershiftFirstLoad"] = IsJillIxtelinHypershiftFirstLoad;                 
                    if (IsGabbieIxtelinHypershiftFirstLoad != null)
                        JsonObj["IsGabbieIxtelinHypershiftFirstLoad"] = IsGabbieIxtelinHypershiftFirstLoad;                    
                    if (IsMadisonIxtelinHypershiftFirstLoad != null)
                        JsonObj["IsMadisonIxtelinHypershiftFirstLoad"] = IsMadisonIxtelinHypershiftFirstLoad;


                    // The text is built while the reader is still open, but the write below comes
                    // after the using block has closed it; otherwise the open reader would block
                    // writing the same file.
                    jsondata = JsonConvert.SerializeObject(JsonObj, Newtonsoft.Json.Formatting.Indented);
                }

                // A null or empty result leaves the file untouched.
                if (!String.IsNullOrEmpty(jsondata))
                    File.WriteAllText(path, jsondata);
            }
            catch (Exception ex)
            {
                RzLogger.WriteLogs("Device Name: " + ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Name + Environment.NewLine + "Exception: " + Environment.NewLine + ex.ToString());
            }
        }

       

        /// <summary>
        /// Returns the ApplicationSetting singleton, or logs and returns null if getting it throws,
        /// so callers must handle null.
        /// </summary>
        public static ApplicationSetting GetSetting()
        {
            try
            {
                return ApplicationSetting.GetApplicationSettingInstance();
            }
            catch (Exception ex)
            {
                RzLogger.WriteLogs("Failed to get ApplicationSetting. " + ex);
                return null;
            }            
        }

        /// <summary>
        /// Writes the whole in-memory ApplicationSetting singleton as indented JSON over
        /// ApplicationSetting.txt, replacing every key. This differs from the obsolete overload,
        /// which patches chosen keys. Failures are logged, not thrown.
        /// </summary>
        public static void UpdateSetting()
        {
            string jsondata;
            try
            {
                string path = GetUISettingsPath() + "\\ApplicationSetting.txt";
                jsondata = JsonConvert.SerializeObject(ApplicationSetting.GetApplicationSettingInstance(), Newtonsoft.Json.Formatting.Indented);
                if (!String.IsNullOrEmpty(jsondata))
                    File.WriteAllText(path, jsondata);
            }
            catch (Exception ex)
            {
                RzLogger.WriteLogs("Device Name: " + ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Name + Environment.NewLine + "Exception: " + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// Holds the navigation history singleton between calls; both navigation methods reassign
        /// it from GetInstance on entry.
        /// </summary>
        private static UserNavigationHistory objUserNavigationHistory;
        /// <summary>
        /// Keeps the history bounded. When the list already holds MaxNode entries, the oldest at
        /// index 0 is removed before AddNode appends; for example, MaxNode 10 with 10 entries drops
        /// to 9 and then returns to 10.
        /// </summary>
        public static void UpdateUserNavigationHistory(UserNavigationModel objUserNavModel)
        {
            try
            {
                objUserNavigationHistory = UserNavigationHistory.GetInstance();

                if (objUserNavigationHistory.UserNavigation.Count >= objUserNavigationHistory.MaxNode)
                {
                    objUserNavigationHistory.UserNavigation.Remove(objUserNavigationHistory.UserNavigation.FirstOrDefault());
                    objUserNavigationHistory.AddNode(objUserNavModel);
                }
                else
                {
                    objUserNavigationHistory.AddNode(objUserNavModel);
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLogs("Device Name: " + ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Name + Environment.NewLine + "Exception: " + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// IsBackForward selects the mode: 0 steps back, 1 steps forward, and any negative value
        /// records ordinary navigation. Other positive values change nothing but the
        /// IsHistoryUpdate flag, and any exception is logged rather than thrown.
        /// </summary>
        public static void TraceAndUpdateUserNavigationHistory(UserNavigationModel objUserNavModel,int IsBackForward)
        {
            try
            {
                objUserNavigationHistory = UserNavigationHistory.GetInstance();
                // Handle Back / Forward navigation
                if (IsBackForward > -1)
                {
                    // this is to handle back navigation
                    if (IsBackForward == 0)
                    {
                        // FindIndex gives -1 when no node is flagged current. Index 0 or -1 means
                        // there is nothing behind, so the method returns without setting
                        // IsHistoryUpdate.
                        int selectedNodeIndex = objUserNavigationHistory.UserNavigation.FindIndex(p => p.IsCurrent.Equals(true));
                        if (selectedNodeIndex < 1)
                        {
                            return;
                        }

                        UserNavigationModel objNodeBack = objUserNavigationHistory.UserNavigation[selectedNodeIndex-1];

                        if (objNodeBack != null)
                        {
                            // The step back is taken only when the requested page equals the node
                            // just behind the current one; otherwise the history stays as it was.
                            if (objNodeBack.Equals(objUserNavModel))
                            {
                                // this will make other node IscurrentFalse
                                objUserNavigationHistory.MakeIsCurrentFalse();
                                objUserNavigationHistory.UserNavigation[selectedNodeIndex - 1].IsCurrent = true;
                                objUserNavigationHistory.UserNavigation[selectedNodeIndex].IsCurrent = false;

                            }
                        }
                    }
                    // this is to handle forward navigation
                    else if (IsBackForward == 1)
                    {
                        int selectedNodeIndex = objUserNavigationHistory.UserNavigation.FindIndex(p => p.IsCurrent.Equals(true));
                        // Returns when the current node is already last; for example, current
                        // index 2 of 3 entries gives 3 >= 3.
                        if (selectedNodeIndex + 1 >= objUserNavigationHistory.UserNavigation.Count)
                        {
                            return;
                        }

                        UserNavigationModel objNodeNext = objUserNavigationHistory.UserNavigation[selectedNodeIndex + 1];
                        if (objNodeNext != null)
                        {
                            // Same rule as stepping back: the flag moves only when the requested
                            // page equals the next node.
                            if (objNodeNext.Equals(objUserNavModel))
                            {
                                // this will make other node IscurrentFalse
                                objUserNavigationHistory.MakeIsCurrentFalse();
                                objUserNavigationHistory.UserNavigation[selectedNodeIndex + 1].IsCurrent = true;
                                objUserNavigationHistory.UserNavigation[selectedNodeIndex].IsCurrent = false;
                            }
                        }

                    }

                }
                else
                {
                    // For ordinary navigation, re-navigating to the current node changes nothing.
                    // A match needs both Equals and an equal SelectedGrid.
                    int selectedNodeindex = objUserNavigationHistory.UserNavigation.FindIndex(p => p.IsCurrent.Equals(true));
                    if (objUserNavigationHistory.UserNavigation.Any())
                    {
                        if (objUserNavigationHistory.UserNavigation[selectedNodeindex].Equals(objUserNavModel) && objUserNavigationHistory.UserNavigation[selectedNodeindex].SelectedGrid == objUserNavModel.SelectedGrid)
                        {
                            return;
                        }
                    }
                    // When a node after the current one equals the request, the current flag
                    // simply moves forward one and reuses the forward history: with A, B (current)
                    // and C, going to C makes C current. Any other request is appended through
                    // UpdateUserNavigationHistory, which leaves the nodes after the current one in
                    // the list.
                    if ((selectedNodeindex + 1) <= (objUserNavigationHistory.UserNavigation.Count - 1))
                    {
                        //CheckNextNode
                        UserNavigationModel objNodeToCheck = objUserNavigationHistory.UserNavigation[selectedNodeindex + 1];
                        if (objNodeToCheck.Equals(objUserNavModel))
                        {
                            // make IscurrentTrue
                            objUserNavigationHistory.UserNavigation[selectedNodeindex + 1].IsCurrent = true;
                            objUserNavigationHistory.UserNavigation[selectedNodeindex].IsCurrent = false;
                        }
                        else
                        {
                            UpdateUserNavigationHistory(objUserNavModel);
                        }

                    }
                    else
                    {
                        // The current node is the last one or the list is empty, so the request is
                        // appended.
                        UpdateUserNavigationHistory(objUserNavModel);
                    }
                }

                // Set on every path that reaches this point, including when a back or forward
                // request did not match and nothing moved; the early returns above skip it.
                objUserNavigationHistory.IsHistoryUpdate = true;
            }
            catch(Exception ex)
            {
                RzLogger.WriteLogs("Device Name: " + ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Name + Environment.NewLine + "Exception: " + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// These are shared mutable lists. Any caller can change their contents, and the changes
        /// are seen process-wide; onBoardMemSlotColors starts with five colour strings.
        /// </summary>
        public static List<string> onBoardMemSlotColors = new List<string>(){"#FF0000" ,"#00FF00" ,"#0041E6" ,"#00FFFF" ,"#FF7FFF" };
        public static List<string> profileNamesForErrorMsg = new List<string>();
        public static HashSet<int> OBMErrorsInfoList = new HashSet<int>();
        public static List<Guid> OBMProcessingProfilesIds = new List<Guid>();

        /// <summary>
        /// A depth-first search of descendants only; the start element itself is never tested. It
        /// looks for the first FrameworkElement that is a T and whose Name matches exactly, case
        /// included. Children that are not FrameworkElements are skipped along with everything
        /// below them, and any exception ends the search and returns what was found so far.
        /// </summary>
        public static T FindElementByName<T>(FrameworkElement element, string sChildName) where T : FrameworkElement
        {
            T childElement = null;

            try
            {
                int nChildCount = VisualTreeHelper.GetChildrenCount(element);

                for (int i = 0; i < nChildCount; i++)
                {
                    FrameworkElement child = VisualTreeHelper.GetChild(element, i) as FrameworkElement;

                    if (child == null)
                        continue;

                    if (child is T && child.Name.Equals(sChildName))
                    {
                        childElement = (T)child;
                        break;
                    }

                    // Searches this child's whole subtree before moving on to its siblings; a hit
                    // there stops the loop.
                    childElement = FindElementByName<T>(child, sChildName);

                    if (childElement != null)
                        break;
                }
                return childElement;
            }
            catch (Exception)
            {
                return childElement;
            }
        }

        /// <summary>
        /// Remembers the panel last passed to ShowHideButtonMapping, so ObjAnimation_Completed,
        /// which gets no panel argument, can collapse it.
        /// </summary>
        private static StackPanel buttonAssignmentStackPanel = null;

        /// <summary>
        /// Slides a panel open or shut by animating its Width over half a second. The panel named
        /// pnlButtonListing uses ButtonAssignmentPanelWidth (227 by default); any other panel uses
        /// 440 and also shows the placeholder rectangle. When no placeholder is passed it is looked
        /// up by name in the main window, and if none is found nothing happens, not even the
        /// product name update.
        /// </summary>
        public static void ShowHideButtonMapping(StackPanel objPanel, bool show, bool isButtonListVisible, bool isButtonAssignmentVisible, Rectangle dummyPlaceholder = null, double ButtonAssignmentPanelWidth = 227)
        {
            buttonAssignmentStackPanel = objPanel;

            if (dummyPlaceholder == null)
                dummyPlaceholder = FindElementByName<Rectangle>(Application.Current.MainWindow, "rectDummyButtonList");

            if (dummyPlaceholder != null)
            {
                DoubleAnimation objAnimation = new DoubleAnimation();
                objAnimation.BeginTime = TimeSpan.FromSeconds(0);
                objAnimation.Duration = TimeSpan.FromSeconds(0.5);
                objAnimation.AutoReverse = false;
                objAnimation.Completed += ObjAnimation_Completed;

                // Showing makes the panel visible before the animation starts, so the growth from
                // width 0 can be seen. Hiding leaves it visible until the completed handler
                // collapses it.
                if (show)
                {
                    buttonAssignmentStackPanel.Visibility = System.Windows.Visibility.Visible;
                    if (objPanel.Name == "pnlButtonListing")
                    {
                        objAnimation.From = 0;
                        objAnimation.To = ButtonAssignmentPanelWidth;
                    }
                    else
                    {
                        objAnimation.From = 0;
                        objAnimation.To = 440;
                        dummyPlaceholder.Visibility = System.Windows.Visibility.Visible;
                    }
                }
                else
                {
                    // On hide, the placeholder collapses at once, whichever panel is being
                    // animated.
                    dummyPlaceholder.Visibility = System.Windows.Visibility.Collapsed;
                    objAnimation.To = 0;
                    if (objPanel.Name == "pnlButtonListing")
                        objAnimation.From = ButtonAssignmentPanelWidth;
                    else
                        objAnimation.From = 440;
                }

                objAnimation.EasingFunction = new ElasticEase { EasingMode = EasingMode.EaseOut, Oscillations = 0, Springiness = 3 };
                // BeginAnimation replaces any animation already running on Width. With the default
                // HoldEnd fill, the end value stays as the effective Width, which
                // ObjAnimation_Completed reads.
                objPanel.BeginAnimation(FrameworkElement.WidthProperty, objAnimation);
                // The product name position follows the visibility flags the caller passes, not
                // the panel's actual state.
                UpdateProductNamePosition(isButtonListVisible, isButtonAssignmentVisible);
            }
        }

        /// <summary>
        /// Runs when a width animation ends. It collapses the remembered panel only if its
        /// effective width is 0, so after a show animation ending at 227 or 440 nothing changes.
        /// </summary>
        private static void ObjAnimation_Completed(object sender, EventArgs e)
        {
            if (buttonAssignmentStackPanel != null && buttonAssignmentStackPanel.Width == 0)
                buttonAssignmentStackPanel.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// The left margin starts at 1 and adds 227 for the button list and 440 for the assignment
        /// panel. Both visible gives 668, only the list gives 228, and neither gives 1. The 227 is
        /// fixed here even if ShowHideButtonMapping animated to another width.
        /// </summary>
        public static void UpdateProductNamePosition(bool isButtonListVisible, bool isButtonAssignmentVisible)
        {
            Grid bottomProductCover = FindElementByName<Grid>(Application.Current.MainWindow, "bottomProductCover");
            double leftMargin = 1;
            if (isButtonListVisible)
                leftMargin += 227;
            if (isButtonAssignmentVisible)
                leftMargin += 440;
            bottomProductCover.Margin = new Thickness(leftMargin, 0, 0, 0);
        }

        /// <summary>
        /// Dual mode gets a fixed hex colour from the shared converter. Otherwise the theme brush
        /// resource is looked up, which gives null if the key is missing or is not a Brush.
        /// </summary>
        public static Brush SetButtonAssignmentColor(bool IsDualMode)
        {
            if (IsDualMode)
                return converter.ConvertFromString("#FD8611") as Brush;
            else
                return Application.Current.TryFindResource("solidIxtelin") as Brush;
        }

        /// <summary>
        /// The rules apply in order: text equal to the localized Disable label wins over dual mode,
        /// then dual mode, then the theme brush. The comparison uses the label from the current
        /// language resources, so assignmentValue must be display text, not an enum name.
        /// </summary>
        public static Brush SetMouseButtonAssignmentColor(bool isDualMode, string assignmentValue)
        {
            if (assignmentValue == GetLocalizedValue(DisableAssignmentType.Disable))
                return converter.ConvertFromString("#C83200") as Brush;
            else if (isDualMode)
                return converter.ConvertFromString("#FD8611") as Brush;
            else
                return Application.Current.TryFindResource("solidIxtelin") as Brush;
        }

        /// <summary>
        /// Returns the first T in a depth-first pre-order walk below obj, excluding obj itself, or
        /// null when there is none. Unlike FindElementByName, it catches no exceptions and also
        /// searches below children that are not FrameworkElements.
        /// </summary>
        public static childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;

                childItem childOfChild = FindVisualChild<childItem>(child);
                if (childOfChild != null)
                    return childOfChild;
            }
            return null;
        }

        /// <summary>
        /// Unlike FindElementByName, this tests parent itself first. It also calls ApplyTemplate on
        /// each FrameworkElement before walking its children, so controls whose template has not
        /// been applied yet still expose their template parts. A null parent or an empty name gives
        /// null.
        /// </summary>
        public static DependencyObject FindChild(DependencyObject parent, string name)
        {
            if (parent == null || string.IsNullOrEmpty(name))
                return null;

            if (parent is FrameworkElement && (parent as FrameworkElement).Name == name)
                return parent;

            DependencyObject result = null;

            if (parent is FrameworkElement)
                (parent as FrameworkElement).ApplyTemplate();

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                result = FindChild(child, name);
                if (result != null)
                    break;
            }

            return result;
        }

        // List of Decvices with skyses
        public static Dictionary<string, int> pluginListDictionary = new Dictionary<string, int>()
        {
            {"SYNAPSE", (int)ProductType.SYNAPSE},
            {"MOUSE", (int)ProductType.MOUSE},
            {"KEYBOARD", (int)ProductType.KEYBOARD},
            {"AUDIO", (int)ProductType.AUDIO},
            {"KEYPAD", (int)ProductType.KEYPAD},
            {"MOUSEMAT", (int)ProductType.MOUSEMAT},
            {"SETTING", (int)ProductType.SETTING},
            {"CHROMA HDK", (int)ProductType.CHROMA_HDK},
            {"SYSTEM", (int)ProductType.SYSTEM},
            {"ACCESSORY", (int)ProductType.ACCESSORY},
            {"MODULE", (int)ProductType.MODULE},
            {"CUSTOM", (int)ProductType.CUSTOM},
            {"COMPATIBLE DEVICES", (int)ProductType.COMPATIBLE_DEVICES},
            {"PROFILES", (int)ProductType.PROFILES},
            {"MOUSE+MAT", (int)ProductType.MOUSEPLUSMAT},
            {"CAMERA", (int)ProductType.CAMERA},
            {"BLADE", (int)ProductType.BLADE}
        };

        /// <summary>
        /// Lists eleven of the product types named in pluginListDictionary; SYNAPSE, SETTING,
        /// MODULE, CUSTOM, COMPATIBLE_DEVICES and PROFILES are left out.
        /// </summary>
        public static List<ProductType> ProductCategories = new List<ProductType> { ProductType.MOUSE, ProductType.KEYBOARD, ProductType.CHROMA_HDK, ProductType.AUDIO, ProductType.KEYPAD, ProductType.MOUSEMAT, ProductType.SYSTEM, ProductType.ACCESSORY, ProductType.MOUSEPLUSMAT, ProductType.CAMERA, ProductType.BLADE };

        /// <summary>
        /// IMPORTANT! Function is to update mapping color for all keys
        /// param dualMode and assginedValueCount: to handle -The same mapping behavior across for BOTH keyboards
        /// If the mapping has secondary value mapped the keyboard will enter dual mode
        /// this dual mode behavior is handled by "switchkeyboard" event in DashBoard.xaml CS,
        /// while the mapping and secondary mapping colour is handled here, in this function
        /// </summary>
        /// <param name="KeyName"></param>
        /// <param name="dualMode"></param>
        /// <param name="mapped"></param>
        /// <param name="focused"></param>
        public static void UpdateMappedKeyStyle(string KeyName, bool dualMode, bool mapped, bool focused, bool disabled, bool disableAltF4, bool disableAltTab)
        {
            // The style depends on mapped and disabled, with dualMode choosing #e59400 and focused
            // changing only the border. Mapped and enabled gets #7F44D62C or the dual colour at
            // opacity 0.8. Mapped and disabled gets the #8E0E0E fill at 0.7. Unmapped and enabled
            // turns transparent and hides the _dual panel; unmapped and disabled gets the #8E0E0E
            // fill and border.
            var SecondaryKeyTemplateStack = default(StackPanel);

            // Each call runs two full searches of the main window: one for the key's Border by
            // name, then one for a StackPanel whose name adds _dual, so a key named K pairs with
            // K_dual.
            Border Btnkey = FindElementByName<Border>(Application.Current.MainWindow, KeyName);
            
            if (Btnkey != null)
            {
                SecondaryKeyTemplateStack = FindElementByName<StackPanel>(Application.Current.MainWindow, KeyName + "_dual");
               
                if (mapped)
                {
                    if (!disabled)
                    {
                        // Key_Window and Key_Function are never re-enabled here, while every other
                        // key is. The disabled branches never set IsEnabled, so a key keeps
                        // whatever IsEnabled it already had.
                        if (Btnkey.Name != "Key_Window" && Btnkey.Name != "Key_Function") Btnkey.IsEnabled = true;
                        Btnkey.Background = (Brush)converter.ConvertFromString("#7F44D62C");
                        Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#7F44D62C");
                        Btnkey.Opacity = 0.8;

                        // Dual mode overwrites both brushes after the mapped colour was set, so
                        // the dual colour wins.
                        if (dualMode)
                        {
                            Btnkey.Background = (Brush)converter.ConvertFromString("#e59400");
                            Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#e59400");
                        }

                        if (focused)
                            Btnkey.BorderBrush = dualMode ? (Brush)converter.ConvertFromString("#e59400") : (Brush)converter.ConvertFromString("#FF44D62C");

                    }
                    else
                    {
                        Btnkey.Background = (Brush)converter.ConvertFromString("#8E0E0E");

                        // When disabled, a focused key shows the dual or normal focus colour on
                        // its border; an unfocused key's border matches the disabled fill.
                        if (focused)
                        {
                            if (dualMode)
                                Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#e59400");
                            else
                                Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#44D62C");
                        }
                        else Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#8E0E0E");

                        Btnkey.Opacity = 0.7;
                    }
                }
                else
                {
                    if (!disabled)
                    {
                        if (Btnkey.Name != "Key_Window" && Btnkey.Name != "Key_Function") Btnkey.IsEnabled = true;
                        Btnkey.Background = (Brush)Brushes.Transparent;
                        Btnkey.BorderBrush = (Brush)Brushes.Transparent;
                        Btnkey.Opacity = 0.9;

                        // if current keyboard not mapped either then we need to hide the dual stack panel for second mapping
                        if (SecondaryKeyTemplateStack != null)
                            SecondaryKeyTemplateStack.Visibility = System.Windows.Visibility.Collapsed;

                        if (focused)
                        {
                            Btnkey.BorderBrush = dualMode ? (Brush)converter.ConvertFromString("#e59400") : (Brush)converter.ConvertFromString("#FF44D62C");
                            Btnkey.Opacity = 3;
                        }
                    }
                    else
                    {
                        Btnkey.Background = (Brush)converter.ConvertFromString("#8E0E0E");
                        Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#8E0E0E");
                        Btnkey.Opacity = 0.7;
                    }
                }
            }
        }


        public static void UpdateMappedKeyStyle(Border Btnkey, bool dualMode, bool mapped, bool focused, bool disabled, bool disableAltF4, bool disableAltTab)
        {
            // Same styling as the name-based overload, applied to a Border the caller already
            // holds; only the _dual panel is still looked up by name, through Btnkey.Name.
            var SecondaryKeyTemplateStack = default(StackPanel);

            if (Btnkey != null)
            {
                SecondaryKeyTemplateStack = FindElementByName<StackPanel>(Application.Current.MainWindow, Btnkey.Name + "_dual");

                if (mapped)
                {
                    if (!disabled)
                    {
                        if (Btnkey.Name != "Key_Window" && Btnkey.Name != "Key_Function") Btnkey.IsEnabled = true;
                        Btnkey.Background = (Brush)converter.ConvertFromString("#7F44D62C");
                        Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#7F44D62C");
                        Btnkey.Opacity = 0.8;

                        if (dualMode)
                        {
                            Btnkey.Background = (Brush)converter.ConvertFromString("#e59400");
                            Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#e59400");
                        }

                        if (focused)
                            Btnkey.BorderBrush = dualMode ? (Brush)converter.ConvertFromString("#e59400") : (Brush)converter.ConvertFromString("#FF44D62C");

                    }
                    else
                    {
                        Btnkey.Background = (Brush)converter.ConvertFromString("#8E0E0E");

                        if (focused)
                        {
                            if (dualMode)
                                Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#e59400");
                            else
                                Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#44D62C");
                        }
                        else Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#8E0E0E");

                        Btnkey.Opacity = 0.7;
                    }
                }
                else
                {
                    if (!disabled)
                    {
                        if (Btnkey.Name != "Key_Window" && Btnkey.Name != "Key_Function") Btnkey.IsEnabled = true;
                        Btnkey.Background = (Brush)Brushes.Transparent;
                        Btnkey.BorderBrush = (Brush)Brushes.Transparent;
                        Btnkey.Opacity = 0.9;

                        // if current keyboard not mapped either then we need to hide the dual stack panel for second mapping
                        if (SecondaryKeyTemplateStack != null)
                            SecondaryKeyTemplateStack.Visibility = System.Windows.Visibility.Collapsed;

                        if (focused)
                        {
                            Btnkey.BorderBrush = dualMode ? (Brush)converter.ConvertFromString("#e59400") : (Brush)converter.ConvertFromString("#FF44D62C");
                            Btnkey.Opacity = 3;
                        }
                    }
                    else
                    {
                        Btnkey.Background = (Brush)converter.ConvertFromString("#8E0E0E");
                        Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#8E0E0E");
                        Btnkey.Opacity = 0.7;
                    }
                }
            }
        }
        /// <summary>
        /// A system-tab variant of the name-based overload. It behaves the same except for two
        /// extra rules in the mapped, enabled state that can make Fn and arrow keys transparent.
        /// </summary>
        public static void UpdateMappedKeyStyleForSystem(string KeyName, bool dualMode, bool mapped, bool focused, bool disabled, bool disableAltF4, bool disableAltTab, bool isMultimediaMode, bool isFnKey, bool isArrowKey)
        {
            var SecondaryKeyTemplateStack = default(StackPanel);

            Border Btnkey = FindElementByName<Border>(Application.Current.MainWindow, KeyName);

            if (Btnkey != null)
            {
                SecondaryKeyTemplateStack = FindElementByName<StackPanel>(Application.Current.MainWindow, KeyName + "_dual");
                if (mapped)
                {
                    if (!disabled)
                    {
                        if (Btnkey.Name != "Key_Window" && Btnkey.Name != "Key_Function") Btnkey.IsEnabled = true;
                        Btnkey.Background = (Brush)converter.ConvertFromString("#7F44D62C");
                        Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#7F44D62C");
                        Btnkey.Opacity = 0.8;

                        if (dualMode)
                        {
                            Btnkey.Background = (Brush)converter.ConvertFromString("#e59400");
                            Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#e59400");
                        }

                        if (focused)
                            Btnkey.BorderBrush = dualMode ? (Brush)converter.ConvertFromString("#e59400") : (Brush)converter.ConvertFromString("#FF44D62C");

                        // To deal with the FN key specifically as its behavior is different.
                        // Multimedia active && FN key dual mode is deactivated(bcos, FN Key will be more transparent when deactivated for dual mode)
                        // First condition to achieve this
                        // FN Key in dual mode active && multimedia mode deactivated (required bcos, its opacity should be higher when it is active in dual mode)
                        // Second condition to achieve this
                        if (isFnKey && ((!dualMode && isMultimediaMode) || (dualMode && !isMultimediaMode)))
                        {
                            // The Fn key goes transparent when exactly one of dualMode and
                            // isMultimediaMode is true. With both true it keeps the dual colour,
                            // and with both false it keeps the mapped colour; opacity stays 0.8
                            // either way.
                            Btnkey.Background = (Brush)Brushes.Transparent;
                            Btnkey.BorderBrush = (Brush)Brushes.Transparent;
                        }

                        // Arrow keys in dual mode are cleared after the dual and focus colours
                        // were applied, so transparency wins even for a focused key.
                        if (isArrowKey && dualMode)
                        {
                            Btnkey.Background = (Brush)Brushes.Transparent;
                            Btnkey.BorderBrush = (Brush)Brushes.Transparent;
                        }
                    }
                    else
                    {
                        Btnkey.Background = (Brush)converter.ConvertFromString("#8E0E0E");

                        if (focused)
                        {
                            if (dualMode)
                                Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#e59400");
                            else
                                Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#44D62C");
                        }
                        else Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#8E0E0E");

                        Btnkey.Opacity = 0.7;
                    }
                }
                else
                {
                    if (!disabled)
                    {
                        if (Btnkey.Name != "Key_Window" && Btnkey.Name != "Key_Function") Btnkey.IsEnabled = true;
                        Btnkey.Background = (Brush)Brushes.Transparent;
                        Btnkey.BorderBrush = (Brush)Brushes.Transparent;
                        Btnkey.Opacity = 0.9;

                        // if current keyboard not mapped either then we need to hide the dual stack panel for second mapping
                        if (SecondaryKeyTemplateStack != null)
                            SecondaryKeyTemplateStack.Visibility = System.Windows.Visibility.Collapsed;

                        if (focused)
                        {
                            Btnkey.BorderBrush = dualMode ? (Brush)converter.ConvertFromString("#e59400") : (Brush)converter.ConvertFromString("#FF44D62C");
                            Btnkey.Opacity = 3;
                        }
                    }
                    else
                    {
                        Btnkey.Background = (Brush)converter.ConvertFromString("#8E0E0E");
                        Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#8E0E0E");
                        Btnkey.Opacity = 0.7;
                    }
                }
            }
        }

        /// <summary>
        /// Added to update mapping colour for system tab designed by Canvas{
        /// Changes needed for reseting the stackpanel after mapping is removed
        /// We will be using this function when mappings that have been saved are loaded
        /// If the mapping has secondary value mapped the keyboard will enter dual mode
        /// this dual mode behavior is handled by "switchkeyboard" event in DashBoard.xaml CS,
        /// while the mapping and secondary mapping colour is handled here, in this function
        /// </summary>
        /// <param name="Btnkey"></param>
        /// <param name="dualMode"></param>
        /// <param name="mapped"></param>
        /// <param name="focused"></param>
        public static void UpdateMappedKeyStyleForSystem(Border Btnkey, bool dualMode, bool mapped, bool focused, bool disabled, bool disableAltF4, bool disableAltTab, bool isMultimediaMode, bool isFnKey, bool isArrowKey)
        {
            // This takes the Border directly, so only the _dual panel is found by name; the Fn and
            // arrow rules match the name-based form.
            var SecondaryKeyTemplateStack = default(StackPanel);

            if (Btnkey != null)
            {
                SecondaryKeyTemplateStack = FindElementByName<StackPanel>(Application.Current.MainWindow, Btnkey.Name + "_dual");
                if (mapped)
                {
                    if (!disabled)
                    {
                        if (Btnkey.Name != "Key_Window" && Btnkey.Name != "Key_Function") Btnkey.IsEnabled = true;
                        Btnkey.Background = (Brush)converter.ConvertFromString("#7F44D62C");
                        Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#7F44D62C");
                        Btnkey.Opacity = 0.8;

                        if (dualMode)
                        {
                            Btnkey.Background = (Brush)converter.ConvertFromString("#e59400");
                            Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#e59400");
                        }

                        if (focused)
                            Btnkey.BorderBrush = dualMode ? (Brush)converter.ConvertFromString("#e59400") : (Brush)converter.ConvertFromString("#FF44D62C");

                        // To deal with the FN key specifically as its behavior is different.
                        // Multimedia active && FN key dual mode is deactivated(bcos, FN Key will be more transparent when deactivated for dual mode)
                        // First condition to achieve this
                        // FN Key in dual mode active && multimedia mode deactivated (required bcos, its opacity should be higher when it is active in dual mode)
                        // Second condition to achieve this
                        if (isFnKey && ((!dualMode && isMultimediaMode) || (dualMode && !isMultimediaMode)))
                        {
                            Btnkey.Background = (Brush)Brushes.Transparent;
                            Btnkey.BorderBrush = (Brush)Brushes.Transparent;
                        }
                        if (isArrowKey && dualMode)
                        {
                            Btnkey.Background = (Brush)Brushes.Transparent;
                            Btnkey.BorderBrush = (Brush)Brushes.Transparent;
                        }
                    }
                    else
                    {
                        Btnkey.Background = (Brush)converter.ConvertFromString("#8E0E0E");

                        if (focused)
                        {
                            if (dualMode)
                                Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#e59400");
                            else
                                Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#44D62C");
                        }
                        else Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#8E0E0E");

                        Btnkey.Opacity = 0.7;
                    }

                }
                else
                {
                    if (!disabled)
                    {
                        if (Btnkey.Name != "Key_Window" && Btnkey.Name != "Key_Function") Btnkey.IsEnabled = true;
                        Btnkey.Background = (Brush)Brushes.Transparent;
                        Btnkey.BorderBrush = (Brush)Brushes.Transparent;
                        Btnkey.Opacity = 0.9;

                        // if current keyboard not mapped either then we need to hide the dual stack panel for second mapping
                        if (SecondaryKeyTemplateStack != null)
                            SecondaryKeyTemplateStack.Visibility = System.Windows.Visibility.Collapsed;

                        if (focused)
                        {
                            Btnkey.BorderBrush = dualMode ? (Brush)converter.ConvertFromString("#e59400") : (Brush)converter.ConvertFromString("#FF44D62C");
                            Btnkey.Opacity = 3;
                        }
                    }
                    else
                    {
                        Btnkey.Background = (Brush)converter.ConvertFromString("#8E0E0E");
                        Btnkey.BorderBrush = (Brush)converter.ConvertFromString("#8E0E0E");
                        Btnkey.Opacity = 0.7;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same rules as UpdateMappedKeyStyle, but the key is a Path shape, so Fill and
        /// Stroke take the place of Background and BorderBrush.
        /// </summary>
        public static void UpdateMappedKeyStyleForEUEnterKey(string KeyName, bool dualMode, bool mapped, bool focused, bool disabled, bool disableAltF4, bool disableAltTab)
        {
            var SecondaryKeyTemplateStack = default(StackPanel);

            System.Windows.Shapes.Path Btnkey = FindElementByName<System.Windows.Shapes.Path>(Application.Current.MainWindow, KeyName);

            if (Btnkey != null)
            {
                SecondaryKeyTemplateStack = FindElementByName<StackPanel>(Application.Current.MainWindow, KeyName + "_dual");
                if (mapped)
                {
                    if (!disabled)
                    {
                        if (Btnkey.Name != "Key_Window" && Btnkey.Name != "Key_Function") Btnkey.IsEnabled = true;
                        Btnkey.Fill = (Brush)converter.ConvertFromString("#7F44D62C");
                        Btnkey.Stroke = (Brush)converter.ConvertFromString("#7F44D62C");
                        Btnkey.Opacity = 0.8;

                        if (dualMode)
                        {
                            Btnkey.Fill = (Brush)converter.ConvertFromString("#e59400");
                            Btnkey.Stroke = (Brush)converter.ConvertFromString("#e59400");
                        }

                        if (focused)
                            Btnkey.Stroke = dualMode ? (Brush)converter.ConvertFromString("#e59400") : (Brush)converter.ConvertFromString("#FF44D62C");

                    }
                    else
                    {
                        Btnkey.Fill = (Brush)converter.ConvertFromString("#8E0E0E");

                        if (focused)
                        {
                            if (dualMode)
                                Btnkey.Stroke = (Brush)converter.ConvertFromString("#e59400");
                            else
                                Btnkey.Stroke = (Brush)converter.ConvertFromString("#44D62C");
                        }
                        else Btnkey.Stroke = (Brush)converter.ConvertFromString("#8E0E0E");
                        Btnkey.Opacity = 0.7;
                    }
                }
                else
                {
                    if (!disabled)
                    {
                        if (Btnkey.Name != "Key_Window" && Btnkey.Name != "Key_Function") Btnkey.IsEnabled = true;
                        Btnkey.Fill = (Brush)Brushes.Transparent;
                        Btnkey.Stroke = (Brush)Brushes.Transparent;
                        Btnkey.Opacity = 0.9;

                        // if current keyboard not mapped either then we need to hide the dual stack panel for second mapping
                        if (SecondaryKeyTemplateStack != null)
                            SecondaryKeyTemplateStack.Visibility = System.Windows.Visibility.Collapsed;

                        if (focused)
                        {
                            Btnkey.Stroke = dualMode ? (Brush)converter.ConvertFromString("#e59400") : (Brush)converter.ConvertFromString("#FF44D62C");
                            Btnkey.Opacity = 3;
                        }
                    }
                    else
                    {
                        Btnkey.Fill = (Brush)converter.ConvertFromString("#8E0E0E");
                        Btnkey.Stroke = (Brush)converter.ConvertFromString("#8E0E0E");
                        Btnkey.Opacity = 0.7;
                    }
                }
            }
        }

        /// <summary>
        /// Added to update mapping colour for system tab designed by Canvas{
        /// Changes needed for reseting the stackpanel after mapping is removed
        /// We will be using this function when mappings that have been saved are loaded
        /// If the mapping has secondary value mapped the keyboard will enter dual mode
        /// this dual mode behavior is handled by "switchkeyboard" event in DashBoard.xaml CS,
        /// while the mapping and secondary mapping colour is handled here, in this function
        /// </summary>
        /// <param name="Btnkey"></param>
        /// <param name="dualMode"></param>
        /// <param name="mapped"></param>
        /// <param name="focused"></param>
        public static void UpdateMappedKeyStyleForEUEnterKey(System.Windows.Shapes.Path Btnkey, bool dualMode, bool mapped, bool focused, bool disabled, bool disableAltF4, bool disableAltTab)
        {
            // The Path counterpart that takes the shape directly; only the _dual panel is found by
            // name, through Btnkey.Name.
            var SecondaryKeyTemplateStack = default(StackPanel);

            if (Btnkey != null)
            {
                SecondaryKeyTemplateStack = FindElementByName<StackPanel>(Application.Current.MainWindow, Btnkey.Name + "_dual");
                if (mapped)
                {
                    if (!disabled)
                    {
                        if (Btnkey.Name != "Key_Window" && Btnkey.Name != "Key_Function") Btnkey.IsEnabled = true;
                        Btnkey.Fill = (Brush)converter.ConvertFromString("#7F44D62C");
                        Btnkey.Stroke = (Brush)converter.ConvertFromString("#7F44D62C");
                        Btnkey.Opacity = 0.8;

                        if (dualMode)
                        {
                            Btnkey.Fill = (Brush)converter.ConvertFromString("#e59400");
                            Btnkey.Stroke = (Brush)converter.ConvertFromString("#e59400");
                        }

                        if (focused)
                            Btnkey.Stroke = dualMode ? (Brush)converter.ConvertFromString("#e59400") : (Brush)converter.ConvertFromString("#FF44D62C");

                    }
                    else
                    {
                        Btnkey.Fill = (Brush)converter.ConvertFromString("#8E0E0E");

                        if (focused)
                        {
                            if (dualMode)
                                Btnkey.Stroke = (Brush)converter.ConvertFromString("#e59400");
                            else
                                Btnkey.Stroke = (Brush)converter.ConvertFromString("#44D62C");
                        }
                        else Btnkey.Stroke = (Brush)converter.ConvertFromString("#8E0E0E");
                        Btnkey.Opacity = 0.7;
                    }
                }
                else
                {
                    if (!disabled)
                    {
                        if (Btnkey.Name != "Key_Window" && Btnkey.Name != "Key_Function") Btnkey.IsEnabled = true;
                        Btnkey.Fill = (Brush)Brushes.Transparent;
                        Btnkey.Stroke = (Brush)Brushes.Transparent;
                        Btnkey.Opacity = 0.9;

                        // if current keyboard not mapped either then we need to hide the dual stack panel for second mapping
                        if (SecondaryKeyTemplateStack != null)
                            SecondaryKeyTemplateStack.Visibility = System.Windows.Visibility.Collapsed;

                        if (focused)
                        {
                            Btnkey.Stroke = dualMode ? (Brush)converter.ConvertFromString("#e59400") : (Brush)converter.ConvertFromString("#FF44D62C");
                            Btnkey.Opacity = 3;
                        }
                    }
                    else
                    {
                        Btnkey.Fill = (Brush)converter.ConvertFromString("#8E0E0E");
                        Btnkey.Stroke = (Brush)converter.ConvertFromString("#8E0E0E");
                        Btnkey.Opacity = 0.7;
                    }
                }
            }
        }

        /// <summary>
        /// IMPORTANT! Function is to update mapping color for all keys
        /// param dualMode and assginedValueCount: to handle -The same mapping behavior across for BOTH keyboards
        /// If the mapping has secondary value mapped the keyboard will enter dual mode
        /// this dual mode behavior is handled by "switchkeyboard" event in DashBoard.xaml CS,
        /// while the mapping and secondary mapping colour is handled here, in this function
        /// </summary>
        /// <param name="KeyName"></param>
        /// <param name="dualMode"></param>
        /// <param name="mapped"></param>
        /// <param name="focused"></param>
        public static void UpdateMappedKeyStyleForDeviceTypeMouse(string KeyName, bool dualMode, bool mapped, bool focused)
        {
            // Key names 0, - and = are renamed to 10, 11 and 12 before the element name is built,
            // so = looks up Polygon KEY_12 and 5 looks up KEY_5. This method has no disabled
            // state.
            string mapppingName = null;
            switch (KeyName)
            {
                case "0":
                    mapppingName = "10";
                    break;
                case "-":
                    mapppingName = "11";
                    break;
                case "=":
                    mapppingName = "12";
                    break;
                default:
                    mapppingName = KeyName;
                    break;
            }
            Polygon BtnKeyNormalTemplate = FindElementByName<Polygon>(Application.Current.MainWindow, "KEY_" + mapppingName);

            if (BtnKeyNormalTemplate != null)
            {
                if (mapped)
                {
                    // A mapped key uses the dual or the mapped colour for both fill and stroke at
                    // opacity 0.5. Focus then sets a fixed stroke whatever dualMode is.
                    BtnKeyNormalTemplate.Fill = dualMode ? (Brush)converter.ConvertFromString("#e59400") : (Brush)converter.ConvertFromString("#577A1C");
                    BtnKeyNormalTemplate.Stroke = dualMode ? (Brush)converter.ConvertFromString("#e59400") : (Brush)converter.ConvertFromString("#577A1C");
                    BtnKeyNormalTemplate.Opacity = 0.5;

                    if (focused)
                        BtnKeyNormalTemplate.Stroke = (Brush)converter.ConvertFromString("#44D62C");
                }
                else
                {
                    BtnKeyNormalTemplate.Fill = (Brush)Brushes.Transparent;
                    BtnKeyNormalTemplate.Stroke = (Brush)Brushes.Transparent;
                    BtnKeyNormalTemplate.Opacity = 0.9;

                    // Only for an unmapped, focused key does dualMode choose the focus stroke.
                    if (focused)
                    {
                        BtnKeyNormalTemplate.Stroke = dualMode ? (Brush)converter.ConvertFromString("#e59400") : (Brush)converter.ConvertFromString("#577A1C");
                        BtnKeyNormalTemplate.Opacity = 3;
                    }
                }
            }
        }

        /// <summary>
        /// Matches are copied to a list first, because removing from Coll while the Where query is
        /// still enumerating it would throw. Each listed item is then passed to Coll.Remove, so
        /// equal duplicates lose one occurrence per match.
        /// </summary>
        public static void RemoveWhere<T>(ICollection<T> Coll, Func<T, bool> Criteria)
        {
            var items = Coll.Where(Criteria).ToList();

            foreach (var item in items)
            {
                Coll.Remove(item);
            }
        }

        /// <summary>
        /// Reads InstalledModules.xml from the base directory and takes the first root child whose
        /// first child's text equals modulename. Within it, the text of the last child named child
        /// is returned; no matching module or child gives null.
        /// </summary>
        public static string GetModuleChildValues(string modulename, string child)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // Comments are skipped so that FirstChild is a real node rather than a comment placed
            // before it.
            settings.IgnoreComments = true;
            XmlDocument doc = new XmlDocument();
            string values = null;
            try
            {
                using (XmlReader reader = XmlReader.Create(GetBaseDirectoryPath() + "/InstalledModules.xml", settings))
                {
                    doc.Load(reader);
                    foreach (XmlNode item in doc.DocumentElement.ChildNodes)
                    {
                        if (item.FirstChild.InnerText == modulename)
                        {
                            foreach (XmlNode childNode in item)
                            {
                                if (childNode.Name == child)
                                {
                                    values = childNode.InnerText;
                                }
                            }
                            break;
                        }

                    }
                }
            }
            catch (System.IO.FileNotFoundException)
            {
                // Only a missing file is caught; other load or parse errors reach the caller.
                RzLogger.WriteLogs("Unable to Load Installed Modules File");
            }

            return values;
        }

        /// <summary>
        /// Accepts RRGGBB or AARRGGBB, with or without #. For example, #80FF0000 gives alpha 0x80,
        /// r 0xFF, g 0 and b 0, while FF0000 gives the same channels with alpha 255. Null or empty
        /// input gives Transparent.
        /// </summary>
        public static Color ConvertStringToColor(String hex)
        {
            if (string.IsNullOrEmpty(hex))
            {
                return Colors.Transparent;
            }

            byte a = 255;
            byte r = 255;
            byte g = 255;
            byte b = 255;
            try
            {
                hex = hex.Replace("#", "");
                int start = 0;
                // Only exactly 8 digits read an alpha byte. Any other length starts at 0 and reads
                // six digits, so a 7-character string ignores its last character.
                if (hex.Length == 8)
                {
                    a = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
                    start = 2;
                }

                r = byte.Parse(hex.Substring(start, 2), NumberStyles.HexNumber);
                g = byte.Parse(hex.Substring(start + 2, 2), NumberStyles.HexNumber);
                b = byte.Parse(hex.Substring(start + 4, 2), NumberStyles.HexNumber);

                return Color.FromArgb(a, r, g, b);
            }
            catch (Exception)
            {
                // Text that is not hex, or is shorter than six characters, lands here and is tried
                // as a System.Drawing colour name; Yellow, for instance, fails hex parsing at Ye
                // and then resolves by name. FromRgb always sets alpha to 255, so the named
                // colour's alpha is dropped.
                try
                {
                    System.Drawing.Color systemColor = System.Drawing.Color.FromName(hex);
                    return Color.FromRgb(systemColor.R, systemColor.G, systemColor.B);
                }
                catch (Exception)
                {
                    return Colors.Transparent;
                }
            }
        }

        /// <summary>
        /// Returns the Value of the EnumMemberAttribute on the given member. Single throws when the
        /// member has no such attribute, and a value not defined in T gives a null name, which
        /// GetField rejects by throwing.
        /// </summary>
        public static string ToEnumString<T>(T type)
        {
            var enumType = typeof(T);
            var name = Enum.GetName(enumType, type);
            var enumMemberAttribute = ((EnumMemberAttribute[])enumType.GetField(name).GetCustomAttributes(typeof(EnumMemberAttribute), true)).Single();
            return enumMemberAttribute.Value;
        }

        /// <summary>
        /// Gets the description attribute of an enumeration value. This description is assigned using the DescriptionAttribute
        /// class from System.ComponentModel. Very useful when an enum is bound to a combobox, and you want to set more user
        /// friendly values for each enum value.
        ///  </summary>
        public static string GetStringValue(this System.Enum value)
        {
            // For example, Languages.German gives Deutsch. A value with no field of its own, such
            // as an undefined number, gives null; a member without a Description attribute throws
            // inside the try, which logs it and returns null.
            try
            {
                System.Reflection.FieldInfo field = value.GetType().GetField(value.ToString());
                if (field == null)
                    return null;

                DescriptionAttribute attribute = (DescriptionAttribute)field.GetCustomAttribute(typeof(DescriptionAttribute));
                return attribute.Description;
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("GetStringValue(): Key: " + value.ToString() + ", Exception: " + ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Walks up the visual tree and returns the nearest ancestor that is a T, excluding child
        /// itself; reaching the root gives null. For a TextBlock in a Button in a Grid,
        /// FindParent&lt;Grid&gt; passes the Button and returns the Grid.
        /// </summary>
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);
            if (parentObject == null)
                return null;

            T parent = parentObject as T;
            if (parent != null)
                return parent;
            else
                return FindParent<T>(parentObject);
        }

        /// <summary>
        /// Returns obj itself when it is a T. Otherwise it checks all direct children before
        /// descending, so a T that is a direct child wins over a deeper T under an earlier sibling;
        /// deeper levels are then searched child by child.
        /// </summary>
        public static T FindDescendant<T>(DependencyObject obj) where T : DependencyObject
        {
            if (obj is T)
                return obj as T;

            int childrenCount = VisualTreeHelper.GetChildrenCount(obj);
            if (childrenCount < 1)
                return null;

            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child is T)
                    return child as T;
            }

            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = FindDescendant<T>(VisualTreeHelper.GetChild(obj, i));
                if (child != null && child is T)
                    return child as T;
            }

            return null;
        }

        /// <summary>
        /// Round-trips obj through DataContractSerializer in memory using its runtime type, so the
        /// copy has the same concrete type; that type must be serializable by
        /// DataContractSerializer.
        /// </summary>
        public static T XMLDeepCopy<T>(T obj)
        {
            using (var stream = new MemoryStream())
            {
                var serializer = new DataContractSerializer(obj != null ? obj.GetType() : typeof(T));
                serializer.WriteObject(stream, obj);
                // The stream must be rewound before ReadObject, which reads from the current
                // position, and that position sits at the end after WriteObject.
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        /// <summary>
        /// Round-trips through Json.NET with default settings into the static type T. Only what
        /// JSON serialization writes comes back, and members that exist only on a derived runtime
        /// type are lost.
        /// </summary>
        public static T DeepCopy<T>(this T source)
        {
            string serialized = JsonConvert.SerializeObject(source);
            return JsonConvert.DeserializeObject<T>(serialized);
        }

        public static string GetSerializedString<T>(this T source)
        {
            return JsonConvert.SerializeObject(source);
        }

        /// <summary>
        /// Uppercases only the first character and keeps the rest, so hELLO gives HELLO. Null and
        /// empty input give an empty string, not null.
        /// </summary>
        public static string UppercaseFirst(string s)
        {
            if (string.IsNullOrEmpty(s))
                return string.Empty;

            return char.ToUpper(s[0]) + s.Substring(1);
        }

        /// <summary>
        /// Maps CurrentCultureIndex to a culture code in the same order as the Languages enum, so 6
        /// (PortugueseBrazil) gives pt-BR. Any index outside 0 to 9 falls back to en-EN, the same
        /// result as index 0.
        /// </summary>
        public static string GetNatashaLanguageCode()
        {
            switch (ApplicationSetting.GetApplicationSettingInstance().CurrentCultureIndex)
            {
                case 0:
                    return "en-EN";
                case 1:
                    return "de-DE";
                case 2:
                    return "es-ES";
                case 3:
                    return "fr-FR";
                case 4:
                    return "ja-JP";
                case 5:
                    return "ko-KR";
                case 6:
                    return "pt-BR";
                case 7:
                    return "ru-RU";
                case 8:
                    return "zh-CN";
                case 9:
                    return "zh-CHT";
            }
            return "en-EN";
        }

        /// <summary>
        /// XORs together the hashes of every stop's colour and offset. Because XOR ignores order,
        /// the same stops in another order hash alike, and two identical stops cancel each other
        /// out. Gradients that ComapreGradients calls equal always get equal hashes.
        /// </summary>
        public static int getGradientHashCode(LinearGradientBrush aBrush1)
        {
            int iRtn = 0;
            for (int i = 0; i < aBrush1.GradientStops.Count; i++)
            {
                iRtn = iRtn ^ aBrush1.GradientStops[i].Color.GetHashCode() ^ aBrush1.GradientStops[i].Offset.GetHashCode();
            }
            return iRtn;
        }

        /// <summary>
        /// Two nulls are equal, and exactly one null is unequal. Otherwise interpolation mode,
        /// start and end points, mapping mode, opacity, spread method and stop count must match,
        /// followed by each stop's colour and offset at the same index. Stop order matters here,
        /// unlike in getGradientHashCode.
        /// </summary>
        public static bool ComapreGradients(LinearGradientBrush aBrush1, LinearGradientBrush aBrush2)
        {
            if (aBrush1 == null && aBrush2 == null)
            {
                return true;
            }
            else if (aBrush1 != null && aBrush2 != null)
            {
                bool blRtn = true;

                blRtn = aBrush1.ColorInterpolationMode == aBrush2.ColorInterpolationMode && blRtn;
                blRtn = aBrush1.EndPoint == aBrush2.EndPoint && blRtn;
                blRtn = aBrush1.MappingMode == aBrush2.MappingMode && blRtn;
                blRtn = aBrush1.Opacity == aBrush2.Opacity && blRtn;
                blRtn = aBrush1.StartPoint == aBrush2.StartPoint && blRtn;
                blRtn = aBrush1.SpreadMethod == aBrush2.SpreadMethod && blRtn;
                blRtn = aBrush1.GradientStops.Count == aBrush2.GradientStops.Count && blRtn;

                // Stops are compared only when everything above matched, and the first differing
                // stop returns false at once.
                if (blRtn && (aBrush1.GradientStops.Count == aBrush2.GradientStops.Count))
                {
                    for (int i = 0; i < aBrush1.GradientStops.Count; i++)
                    {
                        blRtn = aBrush1.GradientStops[i].Color == aBrush2.GradientStops[i].Color && blRtn;
                        blRtn = aBrush1.GradientStops[i].Offset == aBrush2.GradientStops[i].Offset && blRtn;

                        if (!blRtn)
                            return blRtn;
                    }
                }
                return blRtn;
            }
            else
                return false;
        }

        /// <summary>
        /// Lazily loaded caches, one per preset file, which stay null until their getter first
        /// runs. The save and remove methods below use them without loading, so a getter must have
        /// been called first.
        /// </summary>
        private static ObservableCollection<Color> userDefinedChromaStudioColors;
        private static ObservableCollection<Color> userDefinedBasicColors;

        /// <summary>
        /// Loads QuickPresetColors.xml on the first call only; later calls return the same
        /// collection, which the save and remove methods update in place. A failed load still
        /// leaves a non-null, possibly empty collection, so the load is not retried.
        /// </summary>
        public static ObservableCollection<Color> GetBasicPresetColors()
        {
            if (userDefinedBasicColors == null)
                LoadColorsFromFile(ref userDefinedBasicColors, "QuickPresetColors.xml");
            return userDefinedBasicColors;
        }

        public static ObservableCollection<Color> GetAdvancedPresetColors()
        {
            if (userDefinedChromaStudioColors == null)
                LoadColorsFromFile(ref userDefinedChromaStudioColors, "PresetColors.xml");
            return userDefinedChromaStudioColors;
        }

        /// <summary>
        /// The ref parameter aliases the static field that was passed in, so creating the
        /// collection here sets that field before AddtoColorCollection adds to it. That only lines
        /// up because the file name picks the target field: PresetColors.xml means the advanced
        /// list, and any other name means the basic list.
        /// </summary>
        private static void LoadColorsFromFile(ref ObservableCollection<Color> preColorsList, string filename)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                if (preColorsList == null)
                    preColorsList = new ObservableCollection<Color> { };

                using (XmlReader reader = XmlReader.Create(GetUISettingsPath() + "\\" + filename))
                {
                    doc.Load(reader);
                    foreach (XmlNode item in doc.DocumentElement.ChildNodes)
                    {
                        if (item.Name == "Color" && item.HasChildNodes && item.FirstChild.Value != string.Empty)
                        {
                            string ClrValue = item.FirstChild.Value;

                            // Accepts exactly six or exactly three hex digits with no # sign,
                            // which covers the six-digit format SaveColortoFile writes; any other
                            // text is skipped.
                            var regex = new System.Text.RegularExpressions.Regex("^(([0-9a-fA-F]{2}){3}|([0-9a-fA-F]){3})$");
                            var match = regex.Match(ClrValue);
                            if (match.Success)
                                AddtoColorCollection(ConvertStringToColor(ClrValue), filename == "PresetColors.xml" ? true : false);
                        }
                    }
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLogs("Device Name: " + ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Name + Environment.NewLine + "Exception: " + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// Adds the colour to the in-memory list first, then appends a Color element to the file.
        /// If the file step fails it is logged, and the list still holds the new colour.
        /// </summary>
        public static void SaveColortoFile(Color c, string filename)
        {
            AddtoColorCollection(c, filename == "PresetColors.xml" ? true : false);
            XmlDocument doc = new XmlDocument();
            try
            {
                using (XmlReader reader = XmlReader.Create(GetUISettingsPath() + "\\" + filename))
                {
                    doc.Load(reader);
                    // The reader is closed before Save so that the same file can be written.
                    reader.Close();

                    XmlNode root = doc.DocumentElement;
                    XmlNode element = doc.CreateElement("Color");
                    // Color.ToString gives #AARRGGBB, so Substring(3) drops the # and the alpha
                    // and stores RRGGBB; for example, #FF123456 is stored as 123456. Reloaded
                    // colours are therefore always fully opaque.
                    element.InnerText = c.ToString().Substring(3);
                    root.AppendChild(element);
                    doc.Save(GetUISettingsPath() + "\\" + filename);
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLogs("Device Name: " + ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Name + Environment.NewLine + "Exception: " + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// A Transparent previousColor means there is nothing to replace, so the colour is
        /// appended. Otherwise the first file entry equal to previousColor's RRGGBB text is
        /// rewritten, and the in-memory colour at the same position is swapped, which keeps the
        /// preset order.
        /// </summary>
        public static void SaveBasicColortoFile(Color c, Color previousColor)
        {
            if (previousColor == Colors.Transparent)
                SaveColortoFile(c, "QuickPresetColors.xml");
            else
            {
                XmlDocument doc = new XmlDocument();
                try
                {
                    using (XmlReader reader = XmlReader.Create(GetUISettingsPath() + "\\" + "QuickPresetColors.xml"))
                    {
                        doc.Load(reader);
                        reader.Close();

                        foreach (XmlNode item in doc.DocumentElement.ChildNodes)
                        {
                            if (item.Name == "Color" && item.HasChildNodes && item.FirstChild.Value != string.Empty)
                            {
                                if (item.FirstChild.Value == previousColor.ToString().Substring(3))
                                {
                                    item.FirstChild.Value = c.ToString().Substring(3);
                                    // Only the first matching entry is changed.
                                    break;
                                }
                            }
                        }

                        doc.Save(GetUISettingsPath() + "\\QuickPresetColors.xml");
                    }

                    Color RemoveClr = userDefinedBasicColors.Where(p => p == previousColor).FirstOrDefault();
                    int indx = userDefinedBasicColors.IndexOf(RemoveClr);
                    userDefinedBasicColors.RemoveAt(indx);
                    userDefinedBasicColors.Insert(indx, c);
                }
                catch (Exception ex)
                {
                    RzLogger.WriteLogs("Device Name: " + ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Name + Environment.NewLine + "Exception: " + Environment.NewLine + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Deletes the first entry matching the colour's RRGGBB text from PresetColors.xml, then
        /// removes the first equal colour from the in-memory advanced list.
        /// </summary>
        public static void RemoveAdvancedColorFromFile(Color color)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                using (XmlReader reader = XmlReader.Create(GetUISettingsPath() + "\\" + "PresetColors.xml"))
                {
                    doc.Load(reader);
                    reader.Close();

                    foreach (XmlNode item in doc.DocumentElement.ChildNodes)
                    {
                        if (item.Name == "Color" && item.HasChildNodes && item.FirstChild.Value != string.Empty)
                        {
                            if (item.FirstChild.Value == color.ToString().Substring(3))
                            {
                                doc.DocumentElement.RemoveChild(item);
                                // Stopping right after the removal avoids continuing over a node
                                // list that has just changed, and it means only one of several
                                // equal entries is removed.
                                break;
                            }
                        }
                    }

                    doc.Save(GetUISettingsPath() + "\\PresetColors.xml");
                }


                Color RemoveClr = userDefinedChromaStudioColors.Where(p => p == color).FirstOrDefault();
                int indx = userDefinedChromaStudioColors.IndexOf(RemoveClr);
                userDefinedChromaStudioColors.RemoveAt(indx);
            }

            catch (Exception ex)
            {
                RzLogger.WriteLogs("Device Name: " + ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Name + Environment.NewLine + "Exception: " + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// Works like RemoveAdvancedColorFromFile, but for QuickPresetColors.xml and the basic
        /// list.
        /// </summary>
        public static void RemoveColorFromFile(Color color)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                using (XmlReader reader = XmlReader.Create(GetUISettingsPath() + "\\" + "QuickPresetColors.xml"))
                {
                    doc.Load(reader);
                    reader.Close();

                    foreach (XmlNode item in doc.DocumentElement.ChildNodes)
                    {
                        if (item.Name == "Color" && item.HasChildNodes && item.FirstChild.Value != string.Empty)
                        {
                            if (item.FirstChild.Value == color.ToString().Substring(3))
                            {
                                doc.DocumentElement.RemoveChild(item);
                                break;
                            }
                        }
                    }

                    doc.Save(GetUISettingsPath() + "\\QuickPresetColors.xml");
                }

                Color RemoveClr = userDefinedBasicColors.Where(p => p == color).FirstOrDefault();

                int indx = userDefinedBasicColors.IndexOf(RemoveClr);
                userDefinedBasicColors.RemoveAt(indx);
            }

            catch (Exception ex)
            {
                RzLogger.WriteLogs("Device Name: " + ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Name + Environment.NewLine + "Exception: " + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// isadvance true targets the advanced list and false the basic one; the chosen list must
        /// already exist.
        /// </summary>
        private static void AddtoColorCollection(Color c, bool isadvance)
        {
            if (isadvance)
                userDefinedChromaStudioColors.Add(c);
            else
                userDefinedBasicColors.Add(c);
        }

        /// <summary>
        /// This function converts RzColor to Media.Color(NetCore Color)
        /// </summary>
        /// <param name="rzClr"></param>
        /// <returns></returns>
        public static Color RzColorToColor(Contract.Common.RzColor rzClr)
        {
            // A non-blank colour becomes fully opaque with its red, green and blue, whatever the
            // RzColor's own Alpha is, so 10, 20, 30 gives alpha 255 with those channels. A blank
            // colour becomes Transparent.
            var RGBClr = default(Color);

            if (!rzClr.IsBlank)
            {
                RGBClr.R = rzClr.Red;
                RGBClr.B = rzClr.Blue;
                RGBClr.G = rzClr.Green;
                RGBClr.A = byte.MaxValue;
            }
            else
                RGBClr = Colors.Transparent;
            return RGBClr;
        }

        /// <summary>
        /// This function uses appdomain to return the base directory path.
        /// </summary>
        /// <returns></returns>
        public static string GetBaseDirectoryPath()
        {
            // Callers append file names and relative parts directly onto this string, such as
            // ..\\..\\ in AddModuleResources.
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        public static string GetUISettingsPath()
        {
            // Joins the local application data folder with the folder name from the application's
            // AppSettings. No trailing separator is added, so callers insert a backslash before
            // file names; a missing setting makes Path.Combine throw.
            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ConfigurationManager.AppSettings["synapseui_settings"]);
        }

        /// <summary>
        /// returns the full gradient from the gradient stops of RzPatternItem.
        /// </summary>
        /// <param name="pattern"></param>
        /// <returns></returns>
        public static LinearGradientBrush ToGradient(RzPatternItem pattern)
        {
            // Builds a horizontal gradient from the middle of the left edge to the middle of the
            // right edge. Each stop keeps its Stop value as the offset; a blank colour becomes
            // Transparent and any other is made opaque from its RGB, so RzColor alpha is not
            // carried over. A pattern with no stops gives null rather than an empty brush.
            if (pattern == null)
            {
                return null;
            }
            var gradient = new LinearGradientBrush();
            gradient.StartPoint = new System.Windows.Point(0.0, 0.5);
            gradient.EndPoint = new System.Windows.Point(1.0, 0.5);
            foreach (var stop in pattern.Stops)
            {
                gradient.GradientStops.Add(new GradientStop(stop.Color.IsBlank ? Colors.Transparent : System.Windows.Media.Color.FromRgb(stop.Color.Red, stop.Color.Green, stop.Color.Blue), stop.Stop));
            }
            return gradient.GradientStops.Count > 0 ? gradient : null;
        }

        /// <summary>
        /// This function returns the full colors & offsets list from the gradient colors of LinearGradientBrush.
        /// </summary>
        /// <param name="colors"></param>
        /// <param name="offsets"></param>
        public static void GetColorsandOffsetsFromGradient(ref List<Contract.Common.RzColor> colors, ref List<uint> offsets, LinearGradientBrush brush)
        {
            // Both lists are replaced even when brush is null, so callers always get fresh lists
            // rather than their old contents.
            colors = new List<Contract.Common.RzColor>();
            offsets = new List<uint>();
            if (brush != null)
            {
                foreach (GradientStop stop in brush.GradientStops)
                {
                    // Only exactly Colors.Transparent counts as blank; any other fully transparent
                    // colour is recorded as RGB with Alpha 255. ToGradient writes
                    // Colors.Transparent for blank stops, so blanks survive a round trip.
                    if (stop.Color == System.Windows.Media.Colors.Transparent)
                        colors.Add(new Contract.Common.RzColor { IsBlank = true, Alpha = byte.MinValue });
                    else
                        colors.Add(new Contract.Common.RzColor { Red = stop.Color.R, Blue = stop.Color.B, Green = stop.Color.G, Alpha = byte.MaxValue });
                    // Offsets are scaled to whole percent and rounded by Convert.ToUInt16, so
                    // 0.257 gives 26. GetGradientColor divides by 100 again, so any precision
                    // finer than hundredths is lost; a negative offset throws OverflowException.
                    offsets.Add(Convert.ToUInt16(stop.Offset * 100));
                }
            }
        }

        /// <summary>
        /// Returns the first stop's colour, or the all-zero default Color when the brush is null or
        /// has no stops.
        /// </summary>
        public static System.Windows.Media.Color GetFirstColorFromGradient(LinearGradientBrush brush)
        {
            System.Windows.Media.Color FirstColor = new System.Windows.Media.Color();
            if (brush != null && brush.GradientStops.Count() > 0)
                FirstColor = brush.GradientStops[0].Color;
            return FirstColor;
        }

        /// <summary>
        /// Builds a gradient from the given colors and offsets.
        /// </summary>
        /// <param name="colors"></param>
        /// <param name="offsets"></param>
        /// <returns></returns>
        public static LinearGradientBrush GetGradientColor(List<Contract.Common.RzColor> colors, List<uint> offsets)
        {
            // Colours and offsets pair up by index, so unequal counts are logged and give null.
            // Each offset is a percentage, so 50 becomes stop 0.5. The result goes through
            // ToGradient, so two empty lists also give null.
            if (colors.Count != offsets.Count)
            {
                RzLogger.WriteLogs("Number of Colors and offsets not equal ");
                return null;
            }

            var rzStop = new RzPatternItem();
            for (int i = 0; i < colors.Count; i++)
                rzStop.Stops.Add(new RzPatternStop() { Color = new Contract.Common.RzColor { Red = colors[i].Red, Green = colors[i].Green, Blue = colors[i].Blue, Alpha = colors[i].Alpha, IsBlank = colors[i].IsBlank }, Stop = offsets[i] / 100.0 });
            return ToGradient(rzStop);
        }

        /// <summary>
        /// This fn copies the source directory content to the destination directory
        /// </summary>
        /// <param name="sourceDirName"></param>
        /// <param name="destDirName"></param>
        /// <param name="copySubDirs"></param>
        public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);

            // A missing source throws before anything is created at the destination.
            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            // Subdirectories are listed before the destination is created, so a destination inside
            // the source is not copied into itself at this level.
            DirectoryInfo[] dirs = dir.GetDirectories();
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = System.IO.Path.Combine(destDirName, file.Name);
                // With overwrite false, an existing file of the same name in the destination
                // throws IOException and stops the copy partway, leaving the files copied so far.
                file.CopyTo(temppath, false);
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = System.IO.Path.Combine(destDirName, subdir.Name);
                    // copySubDirs is passed along, so a true value copies the whole tree, one
                    // level per call.
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }

        /// <summary>
        /// This function check if windows keys or media keys are pressed.
        /// </summary>
        /// <param name="keyCode"></param>
        public static Boolean CheckSpecialKeyPress(System.Windows.Forms.Keys keyCode)
        {
            // Media, volume, Windows, Sleep, F16 and F17 keys give true, and so does Keys.None;
            // every other key gives false.
            switch (keyCode)
            {
                case System.Windows.Forms.Keys.MediaStop:
                case System.Windows.Forms.Keys.MediaPreviousTrack:
                case System.Windows.Forms.Keys.MediaPlayPause:
                case System.Windows.Forms.Keys.MediaNextTrack:
                case System.Windows.Forms.Keys.LWin:
                case System.Windows.Forms.Keys.RWin:
                case System.Windows.Forms.Keys.VolumeDown:
                case System.Windows.Forms.Keys.VolumeUp:
                case System.Windows.Forms.Keys.VolumeMute:
                case System.Windows.Forms.Keys.Sleep:
                case System.Windows.Forms.Keys.F16:
                case System.Windows.Forms.Keys.F17:
                    return true;
            }

            return keyCode == System.Windows.Forms.Keys.None;
        }



        public static System.Version GetInstalledIxtelinSynapseVersion()
        {
            System.Version version = new System.Version(0, 0, 0, 0);
            string versionKeyLocation = @"SOFTWARE\Ixtelin\Synapse3\IxtelinSynapse";
            string versionKeyVarName = @"ProductVersion";
            using (RegistryKey versionKey = Registry.LocalMachine.OpenSubKey(versionKeyLocation))
            {
                if (versionKey != null)
                {
                    if (versionKey.GetValue(versionKeyVarName) != null)
                    {
                        var version_string = versionKey.GetValue(versionKeyVarName) as string;

                        if (version_string != string.Empty)
                            version = new System.Version(version_string);
                    }
                }
            }

            return version;
        }
    }
}
