using System.ComponentModel;
using System.Windows;
using LanviTia.Generic.Business.Services;
using LanviTia.Generic.Data.DataAccess;
using LanviTia.Generic.Data.DataAccess.MsSQL;
using LanviTia.Generic.Data.DataAccess.MySQL;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Services;
using LanviTia.SolviNia.Data.DataAccess;
using LanviTia.SolviNia.UI.Forms;
using LanviTia.SolviNia.UI.Properties;

namespace LanviTia.SolviNia.UI
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private const string AppName = "SolviNia";

        /// <summary>
        /// The company record the pages show and edit; loaded at start and again by the launcher
        /// when the server changes.
        /// </summary>
        public static Company Company { get; set; }

        /// <summary>
        /// Always false: the launcher checks the licence on every start.
        /// </summary>
        public static readonly bool ExcludeLicenceCheck = false;

        private SplashForm splashForm;

        /// <summary>
        /// Takes the settings over from an earlier version, sets the names and store the data
        /// layer reads, then reads the licence and the company behind the splash and opens the
        /// launcher (behind the login form when the User Login Module is on).
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            if (Settings.Default.UpgradeRequired)
            {
                Settings.Default.Upgrade();
                Settings.Default.UpgradeRequired = false;
                Settings.Default.Save();
            }

            if (Settings.Default.ShowSplashScreen)
            {
                splashForm = new SplashForm();
                splashForm.splashMessage.Text = "Loading SolviNia™ Company Data - Please wait..";
                splashForm.Show();
            }

            GetCloudData.AppName = AppName;
            MySQLConnection.AppName = AppName;
            MsSQLConnection.AppName = AppName;
            ErrorEmail.AppName = AppName;
            CustomConnectionFactory.ServerName = Settings.Default.ServerName;
            SolviNiaContextBase.EntityFrameWork = Settings.Default.EntityFrameWork;

            var bw = new BackgroundWorker();
            bw.DoWork += bw_DoWork;
            bw.RunWorkerCompleted += bw_RunWorkerCompleted;
            bw.RunWorkerAsync();
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            GetCloudData.ReadUserModules(AppName);
            var companyService = new CompanyService(true);
            Company = companyService.GetCompany();
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var mainLauncherForm = new MainLauncherForm();
            MainWindow = mainLauncherForm;
            if (Settings.Default.UserLoginModule)
            {
                // Hidden (not the never-shown Collapsed) lets the login's Cancel close the launcher.
                mainLauncherForm.Visibility = Visibility.Hidden;
                new LoginForm(mainLauncherForm).Show();
            }
            else
            {
                mainLauncherForm.Show();
            }

            if (splashForm != null)
                splashForm.Close();
        }
    }
}
