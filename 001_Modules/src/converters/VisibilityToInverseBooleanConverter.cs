namespace Ixtelin.Synapse3.Common
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// WPF Custom Value Converter from Visibility To its Inverse Boolean Value.
    /// </summary>
    public class VisibilityToInverseBooleanConverter : IValueConverter
    {

        /// <summary>
        /// Converter.
        /// </summary>
        /// <param name="value">Object.</param>
        /// <param name="targetType">Type.</param>
        /// <param name="parameter">Object.</param>
        /// <param name="culture">CultureInfo.</param>
        /// <returns>Boolean value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing throws if value is neither a Visibility nor null.
            Visibility? v = ((Visibility?)value);
            // Null maps to false, the same result as Visible.
            if (null == v)
                return false;

            // Visible gives false, while Hidden and Collapsed both give true.
            bool result = ((v == Visibility.Visible) ? true : false);

            return !result;
        }

        /// <summary>
        /// Converter back.
        /// </summary>
        /// <param name="value">Object.</param>
        /// <param name="targetType">Type.</param>
        /// <param name="parameter">Object.</param>
        /// <param name="culture">CultureInfo.</param>
        /// <returns>Object.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws here. True maps to Collapsed, never Hidden, so Hidden does not
            // round-trip.
            bool v = (bool)value;
            return v ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
