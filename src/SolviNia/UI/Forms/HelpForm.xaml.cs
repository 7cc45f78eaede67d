using System.Windows;
using System.Windows.Navigation;

namespace LanviTia.SolviNia.UI.Forms
{
    /// <summary>
    /// Interaction logic for HelpForm.xaml
    /// </summary>
    public partial class HelpForm : Window
    {
        /// <summary>
        /// Set once the first navigation has shown the form
        /// </summary>
        private bool formShown;


        public HelpForm()
        {
            InitializeComponent();
            formShown = false;
        }

        /// <summary>
        /// Closes the form properly
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            this.Hide();
        }

        /// <summary>
        /// If a navigate is performed the form is closed without visibility
        /// </summary>
        private void solviNiaHelp_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            if (this.Visibility == Visibility.Visible)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Helper method to perform the first navigation
        /// </summary>
        private void solviNiaHelp_Navigated(object sender, NavigationEventArgs e)
        {
            if (this.WindowState == WindowState.Minimized)
            {
                this.WindowState = WindowState.Normal;
            }

            if (this.Visibility == Visibility.Hidden)
            {
                this.Visibility = Visibility.Visible;
            }

            if (!this.formShown)
            {
                this.Show();
                this.formShown = true;
            }
            else
            {
                this.Activate();
            }
        }
    }
}
