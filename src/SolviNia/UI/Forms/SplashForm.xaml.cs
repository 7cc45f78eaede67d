/*
 * Shows a splash window with an indeterminate progress bar and, once the window has loaded, the
 * version of the assembly that contains this code.
 */
using System.Reflection;
using System.Windows;

namespace LanviTia.SolviNia.UI.Forms
{
    /// <summary>
    /// Interaction logic for SplashForm.xaml
    /// </summary>
    public partial class SplashForm : Window
    {
        private static System.Version myVersion;

        public SplashForm()
        {
            InitializeComponent();

            progressBar.IsIndeterminate = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            myVersion = Assembly.GetExecutingAssembly().GetName().Version;
            versionMessage.Text = string.Format("Version: v{0}.{1}.{2}.{3}", myVersion.Major, myVersion.Minor, myVersion.Build, myVersion.Revision);
        }
    }
}
