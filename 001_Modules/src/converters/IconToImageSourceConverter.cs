namespace Ixtelin.Synapse3.Common
{
    using Ixtelin.Synapse3.Logging;
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// A wpf value converter for converting string path to image source,
    /// </summary>
    public class IconToImageSourceConverter : IValueConverter
    {
        /// <summary>
        /// Converts the application path to image source.
        /// If image source could not derived, this would return the default image source.
        /// </summary>
        /// <param name="value">The application path like - "EPIC Games Launcher.exe".</param>
        /// <param name="targetType">The image source type, this is unused c# 7.0 parameter.</param>
        /// <param name="parameter">The optional paramenter, this is unused c# 7.0 parameter.</param>
        /// <param name="culture">The applicaiton culture, this is unused c# 7.0 parameter.</param>
        /// <returns>Returns image source.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return GetImageSource(System.Convert.ToString(value));
        }

        /// <summary>
        /// Convers back the image source to application path.
        /// This method is not implemented yet.
        /// </summary>
        /// <param name="value">The image source, this is unused c# 7.0 parameter.</param>
        /// <param name="targetType">The image source type, this is unused c# 7.0 parameter.</param>
        /// <param name="parameter">The optional paramenter, this is unused c# 7.0 parameter.</param>
        /// <param name="culture">The applicaiton culture, this is unused c# 7.0 parameter.</param>
        /// <returns>Returns null for now</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Always returns null, so this converter only supports one-way bindings.
            return null;
        }

        /// <summary>
        /// Converts the appPath to image source.
        /// </summary>
        /// <param name="appPath">The application path.</param>
        /// <returns>Returns the image source if found, Else returns default image source.</returns>
        private ImageSource GetImageSource(string appPath)
        {
            ImageSource imgSource = null;
            try
            {
                // Extracts the icon associated with the appPath
                if (appPath != null && File.Exists(appPath))
                {
                    using (Icon appIcon = Icon.ExtractAssociatedIcon(appPath))
                    {
                        
                        // A generic icon, matching the stock application or Windows logo icon by
                        // equality or by handle, is shown as the bundled default instead.
                        if (appIcon.Equals(SystemIcons.Application) ||
                            appIcon.Handle == SystemIcons.Application.Handle ||
                            appIcon.Equals(SystemIcons.WinLogo) ||
                            appIcon.Handle == SystemIcons.WinLogo.Handle)
                        {
                            imgSource = AppDefaultIcon;
                        }
                        else
                        {
                            // This must stay inside the using block, because the icon handle is
                            // only valid until the icon is disposed.
                            imgSource = Imaging.CreateBitmapSourceFromHIcon(appIcon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, such as an unreadable file, is only logged. The method then falls
                // back to the default, so the binding never gets null.
                RzLogger.WriteLine(string.Format("Exception in IconToImageSourceConverter: {0}", e.Message));
            }
            return (imgSource == null) ? AppDefaultIcon : imgSource;
        }

        /// <summary>
        /// Gets the default image source.
        /// </summary>
        private ImageSource AppDefaultIcon
        {
            get
            {
                // A new BitmapImage is built on every access, so each fallback gets its own
                // instance.
                return new BitmapImage(new Uri("pack://application:,,,/Ixtelin.Synapse3.CommonResources;component/Images/AppsAudio/AppDefaultIcon.png"));
            }
        }
    }
}
