using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    /// Value converter that looks up a localized string for the current culture
    /// </summary>
    public class MultiLanguageConverter : IValueConverter
    {
        private ResourceDictionary dict = new ResourceDictionary();

        /// <summary>
        /// Method to convert the value to its localized string resource
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string culturePath = ApplicationSetting.GetApplicationSettingInstance().CurrentCulture;

            // With no culture set, the previously loaded dictionary stays in use; before any load
            // it is empty.
            if (!string.IsNullOrEmpty(culturePath))
            {
                string str = @"pack://application:,,,/Ixtelin.Synapse3.CommonControls;component/Strings/StringResources." + culturePath + ".xaml";
                dict.Source = new Uri(str, UriKind.Absolute);
            }

            // Keys are matched with spaces removed and lowercased, so "Save File" looks up
            // "savefile"; a null value throws.
            return dict[value.ToString().Replace(" ", string.Empty).ToLower()];
        }

        /// <summary>
        /// Converting back is not supported
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
