// Stand-in for the Ixtelin updater's module descriptions (Ixtelin.Updater), which can't be had here: plain data,
// the texts kept per language code and the icons per theme.
using System.Collections.Generic;

namespace Ixtelin.Updater
{
    public enum UpdateStatus
    {
        PendingRestart = 0,
    }

    public class InstalledModule
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
    }

    public class UpdateModule
    {
        public string Name { get; set; }
        public string DisplaySize { get; set; }
        public string MarketingUrl { get; set; }
        public UpdateStatus Status { get; set; }
        public Dictionary<string, string> DisplayNames { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> Descriptions { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> AdditionalDescriptions { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> PreConditions { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> IconCaches { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> IconSources { get; } = new Dictionary<string, string>();

        public string GetLocalizedDisplayName(string languageCode)
        {
            return Find(DisplayNames, languageCode);
        }

        public string GetDescription(string languageCode)
        {
            return Find(Descriptions, languageCode);
        }

        public string GetAdditionalDescription(string languageCode)
        {
            return Find(AdditionalDescriptions, languageCode);
        }

        public string GetPreCondition(string languageCode)
        {
            return Find(PreConditions, languageCode);
        }

        public string GetIconCache(string theme)
        {
            return Find(IconCaches, theme);
        }

        public string GetIconSource(string theme)
        {
            return Find(IconSources, theme);
        }

        private static string Find(Dictionary<string, string> values, string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : null;
        }
    }
}
