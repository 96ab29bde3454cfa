namespace Ixtelin.Synapse3.Common
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Converter for matching localization with string list or returning default(value) if not found.
    /// </summary>
    public class ListLanguageResourceConverter : IValueConverter
    {

        /// <summary>
        /// Matching localization with string list or returning default(value) if not found.
        /// </summary>
        /// <param name="value">List witch replace</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return value;

            ObservableCollection<string> oricollection = (ObservableCollection<string>)value;
            var newcollection = new ObservableCollection<string>(oricollection);

            for (var i = 0; i < newcollection.Count; i++)
            {
                var newval = System.Convert.ToString(Application.Current.TryFindResource(newcollection[i].Replace(" ", "")));
                if (!string.IsNullOrEmpty(newval))
                {
                    newcollection[i] = newval;
                }
            }
            return newcollection;
        }

        /// <summary>
        /// Convert back list from localization
        /// </summary>
        /// <param name="value">Localization</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;

        }

    }
}
