/*
 * Uses value.ToString() as a key into the application resources to show enum-like values as
 * resource strings. It maps a localized string back to the enum value whose key resolves to it.
 */
using Contract.MacroLib;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Ixtelin.Synapse3.Common
{
    public class LocalizationConvereter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            if (value == null)
                return null;

            return (string)System.Windows.Application.Current.TryFindResource(value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string localized = (string)value;
            // Linear search over targetType's values. The first match wins, and null is returned
            // when none matches.
            foreach (object val in Enum.GetValues(targetType))
            {
                if (localized == (string)System.Windows.Application.Current.TryFindResource(val.ToString()))
                    return val;
            }
            return null;
        }
    }
}
