using System.Windows;
using System.Windows.Controls;
using LanviTia.Generic.Infastructure;

namespace LanviTia.SolviNia.UI.Forms.Pages
{
    /// <summary>
    /// Interaction logic for StartPage.xaml. The launcher reads which of the three radio buttons
    /// is checked to choose the page its Next command opens.
    /// </summary>
    public partial class StartPage : Page
    {
        public StartPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The save and navigation bars, and the save bar's recover button, only serve the Company
        /// and Preferences pages, which show them again when they load.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            MainLauncherForm mlf = VisualTreeHelpers.FindAncestor<MainLauncherForm>(this);
            if (mlf != null)
            {
                mlf.saveButtons.Visibility = Visibility.Collapsed;
                mlf.saveButtons.recover.Visibility = Visibility.Collapsed;
                mlf.navigationButtons.Visibility = Visibility.Collapsed;
            }
        }
    }
}
