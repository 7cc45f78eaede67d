using System.Reflection;
using System.Windows;

namespace LanviTia.SolviNia.UI.Forms
{
    /// <summary>
    /// Interaction logic for AboutForm.xaml. Shown as a dialog by the launcher's help button; OK
    /// (or Escape) closes it.
    /// </summary>
    public partial class AboutForm : Window
    {
        public AboutForm()
        {
            InitializeComponent();

            var ver = Assembly.GetExecutingAssembly().GetName().Version;
            versionMessage.Text = string.Format("Version: v{0}.{1}.{2}.{3}", ver.Major, ver.Minor, ver.Build, ver.Revision);
        }
    }
}
