using System.Windows;

namespace Ixtelin.RipsawHDSystemOptimizationTool
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: shows the loaded ApplicationSettings and saves each change
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = ApplicationSettings.GetApplicationSettingInstance();
        }

        private void Setting_Click(object sender, RoutedEventArgs e)
        {
            ApplicationSettingsLoader.UpdateSetting();
        }
    }
}
