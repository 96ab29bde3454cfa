// Stand-in for the Ixtelin account manager client (sign-in service), which can't be had here. Nobody is signed in:
// IsLoggedIn is false and there is no current user. The UI theme and language are kept in memory, and setting them
// raises UIThemeChanged and UILanguageChanged.
using System;
using Ixtelin.ActionService;

namespace Ixtelin.AccountManager
{
    public enum UiTheme
    {
        Dark = 0,
        Light = 1,
    }

    public enum SynapseLoginResult
    {
    }

    public enum SynapseLogoutReason
    {
    }

    public class UserInfo
    {
        public string Token { get; set; }
    }

    public class LoginEventArgs : EventArgs
    {
        public SynapseLoginResult Result { get; set; }
    }

    public class LogoutEventArgs : EventArgs
    {
        public SynapseLogoutReason Reason { get; set; }
    }

    public class UIThemeChangedEventArgs : EventArgs
    {
        public UiTheme NewTheme { get; set; }
    }

    public class UILanguageChangedEventArgs : EventArgs
    {
    }

    public class AccountManagerClient : IDisposable
    {
        private UiTheme theme = UiTheme.Dark;
        private LanguageInfo language = new LanguageInfo();

        public AccountManagerClient(string clientId, string clientSecret)
        {
        }

#pragma warning disable 67 // nobody signs in or out here, so these are never raised
        public event EventHandler<LoginEventArgs> LoginComplete;
        public event EventHandler<LogoutEventArgs> LogoutComplete;
#pragma warning restore 67
        public event EventHandler<UIThemeChangedEventArgs> UIThemeChanged;
        public event EventHandler<UILanguageChangedEventArgs> UILanguageChanged;

        public bool IsLoggedIn()
        {
            return false;
        }

        public UserInfo GetCurrentUser()
        {
            return null;
        }

        public UiTheme GetUITheme()
        {
            return theme;
        }

        public void SetUITheme(UiTheme newTheme)
        {
            theme = newTheme;
            UIThemeChanged?.Invoke(this, new UIThemeChangedEventArgs { NewTheme = newTheme });
        }

        public LanguageInfo GetUILanguage()
        {
            return language;
        }

        public void SetUILanguage(Languages newLanguage)
        {
            language = new LanguageInfo { Language = newLanguage };
            UILanguageChanged?.Invoke(this, new UILanguageChangedEventArgs());
        }

        public void Dispose()
        {
        }
    }
}
