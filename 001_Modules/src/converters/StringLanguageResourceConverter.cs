namespace Ixtelin.Synapse3.Common
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Converter for matching localization with string or returning default(value) if not found.
    /// </summary>
    public class StringLanguageResourceConverter : IValueConverter
    {
        /// <summary>
        /// Matching localization with string or returning default(value) if not found.
        /// </summary>
        /// <param name="value">Default witch replace</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // If value is numeric or empty(numeric for binding converters hooks up)
            if (string.IsNullOrEmpty(System.Convert.ToString(value)) ||
                decimal.TryParse(System.Convert.ToString(value), NumberStyles.Currency, CultureInfo.InvariantCulture, out _))
                return value;

            var newval = System.Convert.ToString(Application.Current.TryFindResource(System.Convert.ToString(value).Replace(" ", "")));

            if (string.IsNullOrEmpty(newval))
                return value;
            else
                return newval;

        }

        /// <summary>
        /// Convert back string from localization
        /// </summary>
        /// <param name="obj">Localization</param>
        public object ConvertBack(object obj, Type targetType, object parameter, CultureInfo culture)
        {
            var value = System.Convert.ToString(obj);
            if (string.IsNullOrEmpty(value))
                return obj;
            if (ApplicationSetting.GetApplicationSettingInstance().CurrentCulture != "en-US")
            {
                var  engvalue = ApplicationSetting.GetApplicationSettingInstance().OthersDictionary.FirstOrDefault(x => x.Value == value);
                if (engvalue.Key != null)
                {
                  return  ApplicationSetting.GetApplicationSettingInstance().EnglishDictionary.FirstOrDefault(x => x.Key == engvalue.Key).Value;
                }
            }


            return obj;
        }
    }
}
