/*
 * Connects the app to an accounts service over two channels. A SignalR hub proxy handles login,
 * sync, settings and account queries. An AccountManagerClient handles UI language, theme, login
 * state and the user token. A single lazily built instance wires the hub's server messages and the
 * manager's events to private handlers, which mostly log and re-raise them as public events. The
 * hub connection only opens after Start or StartAccountHub. _stopRequested decides whether a
 * closed connection is rebuilt: the start methods clear it, while Stop, StopAccountHub and Dispose
 * set it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Client;
using System.Management;
using Ixtelin.AccountManager;
using Ixtelin.Synapse3.Logging;
using Contract.Central;

namespace Ixtelin.Synapse3.Common
{
    public class AccountsClient: IHubClient
    {
        private static AccountsClient _instance = null;
        /// <summary>
        /// The first call builds the hub and manager clients but does not connect; a caller still
        /// has to start the hub.
        /// </summary>
        public static AccountsClient Instance()
        {
            if (_instance == null) _instance = new AccountsClient();
            return _instance;
        }
        public delegate void OnLoginStateChangedEvent(SynapseLoginResult result);
        public delegate void OnLogoutStateChangedEvent(SynapseLogoutReason reason);
        public delegate void OnPostFirstSyncCompleteEvent();
        public delegate void OnSyncCompleteEvent(SyncStatusEnum reason);
        public delegate void OnSyncProgressEvent(SyncProgressEventArgsInfo args);

        public event   OnLoginStateChangedEvent          OnLoginComplete;
        public event   OnSyncProgressEvent               OnSyncProgress;
        public event   OnSyncCompleteEvent               OnSyncComplete;
        public event   OnLogoutStateChangedEvent         OnLogoutComplete;
        public event   OnPostFirstSyncCompleteEvent      OnPostFirstSyncComplete;

        public event Action OnSuccessfulSync;
        public event Action OnAppShutDown;
        public event Action ReloadProfilePic;
        public event Action<bool> InitialSyncNeeded;
        public bool IsConnected
        {
            get
            {
                // True only when a hub helper exists, it has a connection, and that connection
                // reports Connected. The value is false before Start and while a rebuild after a
                // drop is in progress.
                return _hub != null && _hub.Connection != null && _hub.Connection.State == Microsoft.AspNet.SignalR.Client.ConnectionState.Connected;
            }
        }

        public event Action<object, UILanguageChangedEventArgs> UILanguageChanged;
        public event Action<object, UIThemeChangedEventArgs> UIThemeChanged;

        /// <summary>
        /// Rebuilt by InitConnection on every reconnect, so handlers registered here are lost when
        /// the old helper is disposed.
        /// </summary>
        HubConnectionHelper _hub = null;
        /// <summary>
        /// Left null if hub setup throws. Most hub calls check it and return their default value
        /// instead of invoking.
        /// </summary>
        IHubProxy _hubProx = null;
        /// <summary>
        /// Caches the last non-empty user token. Login and logout clear it, so the next
        /// GetIxtelinUserLoginToken asks the manager again.
        /// </summary>
        String _token = string.Empty;
        AccountManagerClient _accounts = null;
        /// <summary>
        /// Set by Stop, StopAccountHub and Dispose so that Connection_Closed does not rebuild a
        /// connection that was closed on purpose.
        /// </summary>
        bool _stopRequested = false;

        /// <summary>
        /// Private so that instances come only from Instance().
        /// </summary>
        AccountsClient()
        {
            InitConnection();
        }

        private void _accounts_UILanguageChanged(object sender, UILanguageChangedEventArgs e)
        {
            UILanguageChanged?.Invoke(sender, e);
            
        }

        /// <summary>
        /// Also called from Connection_Closed to rebuild everything after a drop. Handlers are
        /// registered before the connection is started, so no server message arrives without a
        /// handler. If any hub step throws, the rest of the try block is skipped. The manager
        /// client is still created because it sits outside the try.
        /// </summary>
        private void InitConnection()
        {
            try
            {
                _hub = new HubConnectionHelper();
                _hubProx = _hub.Connection.CreateHubProxy("AccountsHub");
                _hubProx.On<SynapseLoginResult>("OnLoginComplete", (args) => _OnLoginComplete(args));
                _hubProx.On<SynapseLogoutReason>("OnLogoutComplete", (args) => _OnLogoutComplete(args));
                _hubProx.On("OnPostFirstSyncComplete", () => _OnPostFirstSyncComplete());
                _hubProx.On("OnUserProfileLoaded", () => OnUserProfileLoaded());
                _hubProx.On("OnAppExit", () => _OnAppExit());
                // When the server sends this message, the client calls the hub method of the same
                // name; the returned task is not awaited.
                _hubProx.On("IsInitialSyncOn", () => IsInitialSyncOn());
                // These two handlers call the blocking wrappers on a pool thread through Task.Run,
                // so their .Result waits do not run on the thread that delivered the message.
                _hubProx.On("InitialSyncContinued", () => Task.Run(() => InitialSyncContinued()));
                _hubProx.On("IsOnGoingSync", () => Task.Run(() => IsOnGoingSync()));
                _hubProx.On<SyncProgressEventArgsInfo>("OnSyncProgress", (args) => _OnSyncProgress(args));
                _hubProx.On<SyncStatusEnum>("OnSyncComplete", (status) => _OnSyncComplete(status));

                _hubProx.On<bool>("OnInitialSyncEvalComplete", (syncNeeded) => OnInitialSyncEvalComplete(syncNeeded));

                _hub.Connection.Closed += Connection_Closed;

                _hub.Connection.Reconnected += Connection_Reconnected;
            }
            catch(Exception ex)
            {
                RzLogger.WriteLine("Exception while initialing accounts hub" + Environment.NewLine + ex.ToString());
            }

            // A fresh manager client is created and subscribed on each call. Connection_Closed
            // disposes the old one first, so its events are not delivered twice.
            _accounts = new AccountManagerClient(String.Empty, String.Empty);
            _accounts.UILanguageChanged += new EventHandler<UILanguageChangedEventArgs>(_accounts_UILanguageChanged);
            _accounts.UIThemeChanged += new EventHandler<UIThemeChangedEventArgs>(_accounts_UIThemeChanged);
            _accounts.LoginComplete += new EventHandler<LoginEventArgs>(_accounts_LoginComplete);
            _accounts.LogoutComplete += new EventHandler<LogoutEventArgs>(_accounts_LogoutComplete);
        }

        /// <summary>
        /// Unlike the hub's _OnLogoutComplete, this path both clears the cached token and raises
        /// OnLogoutComplete.
        /// </summary>
        private void _accounts_LogoutComplete(object sender, LogoutEventArgs e)
        {
            _token = String.Empty;
            OnLogoutComplete?.Invoke(e.Reason);
        }

        public event Action OnReconnectHub;
        private void Connection_Reconnected()
        {
            RzLogger.WriteLine("AccountsClient is reconnected successfully");
            OnReconnectHub?.Invoke();
        }

        /// <summary>
        /// Returns false when the proxy is missing or the call throws; only the exception message
        /// is logged.
        /// </summary>
        public async Task<bool> ExitSynapse()
        {
            bool bResult = false;
            try
            {
                if (_hubProx != null)
                {
                    bResult = await _hubProx.Invoke<bool>("ExitSynapse");
                    RzLogger.WriteLine(string.Format("Exit Synapse returned {0}", bResult));
                }
            }
            catch (Exception e)
            {
                RzLogger.WriteLine(e.Message);
            }
            return bResult;
        }

        /// <summary>
        /// Routes manager-side logins through the same handler as hub-side ones, so both clear the
        /// cached token and raise OnLoginComplete.
        /// </summary>
        private void _accounts_LoginComplete(object sender, LoginEventArgs e)
        {
            _OnLoginComplete(e.Result);
        }

        /// <summary>
        /// The flag is set before disposal, so a Closed event raised during teardown returns early
        /// instead of reconnecting. The manager reference is nulled, so later UI getters fall back
        /// to their defaults.
        /// </summary>
        public void Dispose()
        {
            _stopRequested = true;
            _hub?.Dispose();
            _accounts?.Dispose();
            _accounts = null;
        }
        private void _accounts_UIThemeChanged(object sender, UIThemeChangedEventArgs e)
        {
            UIThemeChanged?.Invoke(sender, e);
        }

        public UiTheme GetUITheme()
        {
            // Falls back to Dark when the manager client is gone, for example after Dispose.
            return _accounts?.GetUITheme() ?? UiTheme.Dark;
        }

        public bool IsLoggedIn()
        {
            return _accounts?.IsLoggedIn() ?? false;
        }

        public ActionService.LanguageInfo GetUILanguage()
        {
            return _accounts?.GetUILanguage();
        }

        public void SetUILanguage(ActionService.Languages newLanguage)
        {
            _accounts?.SetUILanguage(newLanguage);
        }

        public void SetUITheme(UiTheme newTheme)
        {
            _accounts?.SetUITheme(newTheme);
        }

        /// <summary>
        /// Blocks on the hub call. A fault surfaces through .Result, is caught, and the method
        /// returns false.
        /// </summary>
        public bool IsOnGoingSync()
        {
            bool result = false;
            try
            {
                if (_hubProx != null)
                {
                    result = _hubProx.Invoke<bool>("IsOnGoingSync").Result;
                    RzLogger.WriteLine("IsOnGoingSync: " + result);
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in IsOnGoingSync" + Environment.NewLine + ex.ToString());
            }
            return result;
        }
        
        private void OnInitialSyncEvalComplete(bool syncNeeded)
        {
            InitialSyncNeeded?.Invoke(syncNeeded);
        }

        /// <summary>
        /// Awaiting version of the query. IsInitialSyncOnSync below sends the same hub call but
        /// blocks the caller until it finishes.
        /// </summary>
        public async Task<bool> IsInitialSyncOn()
        {
            bool result = false;
            try
            {
                if (_hubProx != null)
                {
                    result = await _hubProx.Invoke<bool>("IsInitialSyncOn");
                    RzLogger.WriteLine("IsInitialSyncOn: " + result);
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in IsInitialSyncOn" + Environment.NewLine + ex.ToString());
            }
            return result;
        }
        public bool IsInitialSyncOnSync()
        {
            bool result = false;
            try
            {
                if (_hubProx != null)
                {
                    result = _hubProx.Invoke<bool>("IsInitialSyncOn").Result;
                    RzLogger.WriteLine("IsInitialSyncOn: " + result);
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in IsInitialSyncOn" + Environment.NewLine + ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Blocking counterpart of InitialSyncContinuedAsync; both return false when there is no
        /// proxy or the call fails.
        /// </summary>
        public bool InitialSyncContinued()
        {
            bool result = false;
            try
            {
                if (_hubProx != null)
                {
                    result = _hubProx.Invoke<bool>("InitialSyncContinued").Result;
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in InitialSyncContinued" + Environment.NewLine + ex.ToString());
            }
            return result;
        }

        public async Task<bool> InitialSyncContinuedAsync()
        {
            bool result = false;
            try
            {
                if (_hubProx != null)
                {
                    result = await _hubProx.Invoke<bool>("InitialSyncContinued");
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in InitialSyncContinued" + Environment.NewLine + ex.ToString());
            }
            return result;
        }

        private void _OnSyncProgress(SyncProgressEventArgsInfo args)
        {
            RzLogger.WriteLine("_OnSyncProgress " + args.CompleteItems);
            OnSyncProgress?.Invoke(args);
        }

        private void _OnSyncComplete(SyncStatusEnum status)
        {
            RzLogger.WriteLine("OnSyncComplete " + status);
            OnSyncComplete?.Invoke(status);
        }

        private void OnUserProfileLoaded()
        {
            ReloadProfilePic?.Invoke();
        }

        /// <summary>
        /// An async void handler has no caller to observe its exceptions, so every step sits inside
        /// the catch. The old hub and manager are disposed, InitConnection rebuilds both with fresh
        /// subscriptions, and Start reopens the connection. A failed Start is only logged inside
        /// Start itself.
        /// </summary>
        private async void Connection_Closed()
        {
            if (_stopRequested)
                return;

            try
            {
                _hub?.Dispose();

                // Also dispose any old Accounts client before starting a new one
                _accounts?.Dispose();
                _accounts = null;

                RzLogger.WriteLine("AccountsClient Connection_Closed: Disconnected, retrying to reconnect...");

                // Pauses the handler thread for 5 milliseconds before rebuilding.
                System.Threading.Thread.Sleep(5);
                InitConnection();
                await Start();
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in Connection_Closed" + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// The three notifications run in this order: subscribers to OnSuccessfulSync, then the
        /// central UI, then OnPostFirstSyncComplete. Because one try block covers them all, an
        /// exception in an earlier step skips the later ones.
        /// </summary>
        private void _OnPostFirstSyncComplete()
        {
            try
            {
                RzLogger.WriteLine("OnPostFirstSyncComplete is completed");
                OnSuccessfulSync?.Invoke();
                IxtelinCentralClientUI.Instance().OnSyncComplete();
                OnPostFirstSyncComplete?.Invoke();
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in OnPostFirstSyncComplete" + Environment.NewLine + ex.ToString());
            }
        }

        private void _OnAppExit()
        {
            try
            {
                OnAppShutDown?.Invoke();
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in _OnAppExit" + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// Only clears the cached token here; OnLogoutComplete is raised by the manager's logout
        /// handler, not by this hub message.
        /// </summary>
        private void _OnLogoutComplete(SynapseLogoutReason args)
        {
            try
            {
                _token = string.Empty;
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in _OnLogoutComplete" + Environment.NewLine + ex.ToString());
            }

        }

        /// <summary>
        /// The token is cleared before subscribers run, so any GetIxtelinUserLoginToken call they
        /// make fetches the new user's token.
        /// </summary>
        private void _OnLoginComplete(SynapseLoginResult args)
        {
            try
            {
                _token = string.Empty;

                OnLoginComplete?.Invoke(args);
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in _OnLoginComplete" + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// Clears _stopRequested first so that a later drop triggers a rebuild. If the hub helper
        /// is null, the resulting exception is logged and false is returned.
        /// </summary>
        public async Task<bool> Start()
        {
            bool started = false;
            try
            {
                _stopRequested = false;
                await _hub.Connection.Start();
                started = true;
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in Start" + Environment.NewLine + ex.ToString());
            }
            return started;
        }

        /// <summary>
        /// The flag is set before stopping, so the Closed event this produces does not start a
        /// reconnect.
        /// </summary>
        public bool Stop()
        {
            bool result = false;
            try
            {
                _stopRequested = true;
                _hub.Connection.Stop();
                result = true;
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in Stop" + Environment.NewLine + ex.ToString());
            }
            return result;
        }

        public bool Login()
        {
            bool result = false;
            try
            {
                if (_hubProx != null)
                {
                    // Blocks until the hub replies; the same pattern is used by Logout,
                    // DeleteFolder and the other synchronous wrappers.
                    result = _hubProx.Invoke<bool>("Login").Result;
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in Login" + Environment.NewLine + ex.ToString());
            }
            return result;
        }
        
        public async Task<string> GetIxtelinUserLoginId()
        {
            try
            {
                if (_hubProx != null)
                {
                    var result = await _hubProx.Invoke<Contract.Central.IxtelinUserInfo>("GetIxtelinUser");
                    // A null user from the hub throws here, is caught, and the method returns an
                    // empty string.
                    return result.LoginId;
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in GetIxtelinUserLoginId" + Environment.NewLine + ex.ToString());
            }
            return "";
        }
      
        /// <summary>
        /// The cached token is returned first. Otherwise the manager is asked only while the hub is
        /// connected. An empty token is returned but not cached, so the next call asks again. If
        /// the manager client is gone, the exception is logged and the result is empty.
        /// </summary>
        public string GetIxtelinUserLoginToken()
        {
            try
            {
                if (!string.IsNullOrEmpty(_token))
                    return _token;

                if (_hubProx != null &&
                    _hub != null && 
                    _hub.Connection.State == Microsoft.AspNet.SignalR.Client.ConnectionState.Connected)
                {
                    var token = _accounts.GetCurrentUser().Token;
                    if (!string.IsNullOrEmpty(token))
                        _token = token;

                    return token;
                }
            }
            catch(Exception e)
            {
                RzLogger.WriteLine(e.Message);
            }
            return string.Empty;
        }

        public bool Logout()
        {
            bool result = false;
            try
            {
                if (_hubProx != null)
                {
                    result = _hubProx.Invoke<bool>("Logout").Result;
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in Logout" + Environment.NewLine + ex.ToString());
            }
            return result;
        }

        public async Task<IList<SettingDefinitionInfo>> GetSettingList(string path, SettingSourceEnum settingSource)
        {
            IList<SettingDefinitionInfo> result = null;
            try
            {
                if (_hubProx != null)
                {
                    result = await _hubProx.Invoke<IList<SettingDefinitionInfo>>("GetSettingList", path, settingSource);
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in GetSettingList" + Environment.NewLine + ex.ToString());
            }
            return result;
        }

        public uint DeleteFolder(string path)
        {
            // Defaults to the internal-failure status cast to uint, so a missing proxy or a failed
            // call reads as a failure code rather than as success.
            UInt32 result = (UInt32)StatusEnum.INTERNAL_FAILURE;
            try
            {
                if (_hubProx != null)
                {
                    result = _hubProx.Invoke<uint>("DeleteFolder", path).Result;
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in DeleteFolder" + Environment.NewLine + ex.ToString());
            }
            return result;
        }

        public void StartSync(string path)
        {
            try
            {
                if (_hubProx != null)
                {
                    // The returned task is not awaited, so the catch only sees exceptions thrown
                    // while the call is being started, not errors from the server.
                    _hubProx.Invoke("StartSync", path);
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in StartSync" + Environment.NewLine + ex.ToString());
            }
        }

        public async Task<DateTime?> GetLastSyncDate()
        {
            DateTime? syncDate = null;
            try
            {
                if (_hubProx != null)
                {
                    // Null means no proxy, a failed call, or a hub that has no sync date to
                    // report.
                    syncDate = await _hubProx.Invoke<DateTime?>("GetLastSync");
                }
            }
            catch(Exception e)
            {
                RzLogger.WriteLine(e.Message);
            }
            return syncDate;
        }

        public void ShowFeedback()
        {
            try
            {
                IxtelinCentralClientUI.Instance().ShowFeedback(IxtelinAppsEnum.SYNAPSE3);
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in ShowFeedback" + Environment.NewLine + ex.ToString());
            }
        }

        public void ShowPage(IxtelinCentralPagesEnum page)
        {
            try
            {
                IxtelinCentralClientUI.Instance().ShowPage(page);
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in ShowPage" + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// The success path returns inside the try; false after the catch covers a failed call.
        /// </summary>
        public async Task<bool> ShowLoginUI()
        {
            bool result = false;
            try
            {
                if (_hubProx != null)
                {
                    result = await _hubProx.Invoke<bool>("ShowLogin");
                }
                return result;
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in ShowLoginUI" + Environment.NewLine + ex.ToString());
            }
            return false;
        }
        
        public string LoggedInUser()
        {
            string username = null;
            try
            {
                ManagementScope scope = new ManagementScope(@"\\.\root\cimv2");

                scope.Connect();

                ObjectQuery query = new ObjectQuery("SELECT * FROM Win32_ComputerSystem");

                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
                using (ManagementObjectCollection computerSystems = searcher.Get())
                {
                    foreach (ManagementObject computerSystem in computerSystems)
                    {
                        using (computerSystem)
                        {
                            username = computerSystem["UserName"].ToString();
                        }
                    }
                }
                string[] splitUsername = username.Split('\\');
                username = splitUsername[splitUsername.Length - 1];
            }
            catch (Exception)
            {
                username = "SYSTEM";
            }
            return username;
        }

        public async Task<bool> IsLoggedInUser()
        {
            RzLogger.WriteLine("IsLoggedInUser enter");

            bool result = false;
            try
            {
                if (_hubProx != null)
                {
                    RzLogger.WriteLine("IsLoggedInUser before send");
                    result = await _hubProx.Invoke<bool>("IsLoggedInUser");
                    RzLogger.WriteLine("IsLoggedInUser after:"+result);
                }
                return result;
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in IsLoggedInUser" + Environment.NewLine + ex.ToString());
            }
            return false;
        }

        public async Task<bool> IsIxtelinCentralLoggedIn()
        {
            bool result = false;
            try
            {
                if (_hubProx != null)
                {
                    result = await _hubProx.Invoke<bool>("IsIxtelinCentralLoggedIn");
                }
                return result;
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in IsIxtelinCentralLoggedIn" + Environment.NewLine + ex.ToString());
            }
            return false;
        }

        public async Task<byte[]> GetUserAvatar()
        {
            byte[] result = null;
            try
            {
                if (_hubProx != null)
                {
                    result = await _hubProx.Invoke<byte[]>("GetUserProfileAvatar");
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in GetUserAvatar" + Environment.NewLine + ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// The interface's Start is the blocking StartAccountHub, not the public async Start above.
        /// </summary>
        bool IHubClient.Start()
        {
            return StartAccountHub();
        }

        public bool StartAccountHub()
        {
            bool started = false;
            try
            {
                _stopRequested = false;
                // Blocks until the connection opens. Failures arrive wrapped by Wait, are logged,
                // and the method returns false.
                _hub.Connection.Start().Wait();
                started = true;
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in StartAccountHub" + Environment.NewLine + ex.ToString());
            }
            return started;
        }

        /// <summary>
        /// Same as Stop: it marks the close as intended before stopping, so Connection_Closed does
        /// not reconnect.
        /// </summary>
        public bool StopAccountHub()
        {
            bool result = false;
            try
            {
                _stopRequested = true;
                _hub.Connection.Stop();
                result = true;
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("BACKEND - AccountsClient: Exception in StopAccountHub" + Environment.NewLine + ex.ToString());
            }
            return result;
        }
    }
}
