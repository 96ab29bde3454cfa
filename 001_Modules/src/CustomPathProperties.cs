/*
 * Defines two WPF attached boolean properties, IsLED and IsSelected, that any DependencyObject can
 * carry. Each defaults to false and is read or written through the static Get/Set pair that WPF
 * and XAML expect.
 */
using System.Windows;

namespace Ixtelin.Synapse3.Common
{
    public class CustomPathProperties : DependencyObject
    {
        #region Attached Properties
        /// <summary>
        /// The registered name "IsLED" and the GetIsLED/SetIsLED method names must match for XAML
        /// to resolve the attached property, so renaming only one of them breaks its use in markup.
        /// </summary>
        public static readonly DependencyProperty IsLEDProperty =
            DependencyProperty.RegisterAttached("IsLED", typeof(bool), typeof(CustomPathProperties), new PropertyMetadata(false));

        public static bool GetIsLED(DependencyObject d)
        {
            return (bool)d.GetValue(IsLEDProperty);
        }

        public static void SetIsLED(DependencyObject d, bool value)
        {
            d.SetValue(IsLEDProperty, value);
        }

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.RegisterAttached("IsSelected", typeof(bool), typeof(CustomPathProperties), new PropertyMetadata(false));

        public static bool GetIsSelected(DependencyObject d)
        {
            return (bool)d.GetValue(IsSelectedProperty);
        }

        public static void SetIsSelected(DependencyObject d, bool value)
        {
            d.SetValue(IsSelectedProperty, value);
        }
        #endregion


    }
}
