/*
 * Starts the WPF tool as one instance per user session, loads saved settings, applies the dark
 * theme and shows the main window. When an earlier instance is already running, startup pokes it
 * through a named pipe and exits, so that instance comes to the front instead. The surviving
 * instance keeps a background loop on the same pipe and raises its window each time a later start
 * connects. Theme setup rebuilds the application's merged resource dictionaries on the UI thread;
 * only the string-resource dictionaries are kept across the rebuild.
 */
using Newtonsoft.Json;
using Ixtelin.AccountManager;
using Ixtelin.Synapse3.Common;
using Ixtelin.Synapse3.Logging;
using System;
using System.Globalization;
using System.IO.Pipes;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Linq;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Collections.Generic;

#pragma warning disable 649

namespace Ixtelin.RipsawHDSystemOptimizationTool
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Loaded once, when the class is first used; because of the `as` cast, the field is null
        /// if the component is not a ResourceDictionary.
        /// </summary>
        private static ResourceDictionary darkTheme = Application.LoadComponent(new Uri("/Ixtelin.Synapse3.CommonResources;component/Resources/ResourceStyles/Styles/RZR_Resource_Common_Dark.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
        private MainWindow mainWindow;
        /// <summary>
        /// The pipe listener in ListenForOtherInstances keeps accepting connections for as long as
        /// this stays false.
        /// </summary>
        public static bool IsClosing = false;
        /// <summary>
        /// The same name is used by this server loop and by SingleInstance.CheckIsRunning on the
        /// client side, so the two must match.
        /// </summary>
        public const string PipeName = "RipsawHDSystemOptimizationTool";

        public App()
        {

        }

        /// <summary>
        /// Startup runs in this order: the single-instance check, then settings, because they must
        /// be read before any window exists, then theme and XAML resources, window creation, and
        /// finally the pipe listener. Any exception from the later steps is logged, not rethrown,
        /// so the application is not torn down here.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.ControlAppDomain)]
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                try
                {
                    // Start returns false when the per-user mutex already exists. If
                    // CheckIsRunning then reaches the other instance, this process exits. If it
                    // does not, the other processes are killed inside CheckIsRunning, and startup
                    // carries on here.
                    if (!SingleInstance.Instance.Start())
                    {
                        RzLogger.WriteLine("Already RipsawHDSystemOptimizationTool instance is running, Close this instance and show other one");
                        if (SingleInstance.Instance.CheckIsRunning())
                        {
                            // An exit code of -1 ends the process at once, before any window or
                            // listener has been created.
                            Environment.Exit(-1);
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    RzLogger.WriteLine("closing error" + ex);
                }

                // This fills ApplicationSettings._instance from disk, or from defaults, before the
                // UI reads it.
                ApplicationSettingsLoader.GetApplicationSettings();
                SetTheme();
                InitializeComponent();
                LaunchUI();
                ListenForOtherInstances();
            }
            catch (Exception excep)
            {
                RzLogger.WriteLine("Stack Trace: " + Environment.NewLine + excep.Message);
            }
            RzLogger.WriteLine("demo app ended");
        }
        /// <summary>
        /// lauch UI
        /// </summary>
        private void LaunchUI()
        {
            RzLogger.WriteLine("Launching RipsawHDSystemOptimizationTool UI");
            // Dispatcher.Invoke runs the window creation on the UI thread, and failures are only
            // logged.
            this.Dispatcher.Invoke(() =>
            {
                try
                {
                    mainWindow = new MainWindow();
                    Application.Current.MainWindow = mainWindow;
                    mainWindow.Show();
                    mainWindow.Activate();
                    // Setting Topmost to true and then back to false forces the window in front of
                    // others without leaving it always on top.
                    mainWindow.Topmost = true;
                    mainWindow.Focus();
                    mainWindow.Topmost = false;
                }
                catch (Exception e)
                {
                    RzLogger.WriteLine("Error in LaunchUI RipsawHDSystemOptimizationTool" + e);
                }
            });
        }
        /// <summary>
        /// A second start connects to PipeName (SingleInstance.CheckIsRunning): bring the main window to the front
        /// </summary>
        private void ListenForOtherInstances()
        {
            // The loop runs on a thread-pool thread because WaitForConnection blocks until another
            // start connects.
            Task.Run(() =>
            {
                while (!IsClosing)
                {
                    // A new server stream is made for each connection and disposed of after it. It
                    // waits for one client and reads the single byte that CheckIsRunning writes,
                    // and then this instance reacts.
                    using (NamedPipeServerStream pipe = new NamedPipeServerStream(PipeName, PipeDirection.InOut))
                    {
                        pipe.WaitForConnection();
                        pipe.ReadByte();
                    }
                    RzLogger.WriteLine("Another RipsawHDSystemOptimizationTool start, showing this instance");
                    // The window is touched only on the UI thread. If no window has been created
                    // yet, the request is ignored.
                    this.Dispatcher.Invoke(() =>
                    {
                        if (mainWindow == null)
                            return;
                        mainWindow.Show();
                        mainWindow.Activate();
                        mainWindow.Topmost = true;
                        mainWindow.Focus();
                        mainWindow.Topmost = false;
                    });
                }
            });
        }

        public void SetTheme()
        {
            try
            {
                // The startup theme is fixed to Dark; no setting is consulted.
                UiTheme themeOnStartup = UiTheme.Dark;
                ChangeTheme(themeOnStartup);

                RzLogger.WriteLine(String.Format("Theme is set to {0}.", themeOnStartup));
            }
            catch (Exception exc)
            {
                RzLogger.WriteLine("Failed to set theme on startup" + exc);
            }
        }
        private void ChangeTheme(UiTheme theme)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The string-resource dictionaries, found by a case-insensitive match on their
                // source URI, are saved before Clear so that the translations survive the rebuild.
                var translations = Application.Current.Resources.MergedDictionaries.Where(x => x.Source != null && x.Source.AbsoluteUri != null && x.Source.AbsoluteUri.ToLower(CultureInfo.InvariantCulture).Contains("stringresources")).ToList();
                Application.Current.Resources.MergedDictionaries.Where(x => x != null && ((System.Windows.Markup.IUriContext)x).BaseUri != null && ((System.Windows.Markup.IUriContext)x).BaseUri.ToString().Contains("M__")).ToList();
                Application.Current.Resources.MergedDictionaries.Clear();
                // Order matters, because in WPF a later merged dictionary wins a key lookup. The
                // dark theme goes first, then the translations, then the shared styles, so the
                // shared styles override both.
                Application.Current.Resources.MergedDictionaries.Add(darkTheme);
                translations?.ForEach(translation =>
                {
                    Application.Current.Resources.MergedDictionaries.Add(translation);
                });

                // Fonts.
                Application.Current.Resources.MergedDictionaries.Add(Application.LoadComponent(new Uri("/Ixtelin.Synapse3.CommonResources;component/Resources/ResourceStyles/Styles/RzCommon.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary);
                Application.Current.Resources.MergedDictionaries.Add(Application.LoadComponent(new Uri("/Ixtelin.Synapse3.CommonResources;component/Resources/ResourceStyles/Shared/RzText.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary);
                // Button
                Application.Current.Resources.MergedDictionaries.Add(Application.LoadComponent(new Uri("/Ixtelin.Synapse3.CommonResources;component/Resources/ResourceStyles/Shared/RzButtons.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary);
                // Checkbox
                Application.Current.Resources.MergedDictionaries.Add(Application.LoadComponent(new Uri("/Ixtelin.Synapse3.CommonResources;component/Resources/ResourceStyles/Shared/RzCheckbox.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary);
                // toggle
                Application.Current.Resources.MergedDictionaries.Add(Application.LoadComponent(new Uri("/Ixtelin.Synapse3.CommonResources;component/Resources/ResourceStyles/Shared/RzToggle.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary);
                // Common.
                Application.Current.Resources.MergedDictionaries.Add(Application.LoadComponent(new Uri("/Ixtelin.Synapse3.CommonResources;component/Resources/ResourceStyles/Styles/RzWindowControls.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary);
                Application.Current.Resources.MergedDictionaries.Add(Application.LoadComponent(new Uri("/Ixtelin.Synapse3.CommonResources;component/Resources/ResourceStyles/Styles/RzSynapseText.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary);
            });
        }
    }
}
