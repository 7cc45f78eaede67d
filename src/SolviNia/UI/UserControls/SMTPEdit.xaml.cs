/*
 * Verifies a company's SMTP settings by sending a real test email from a background worker, and
 * clears the company's email-verified flag when the user edits a setting in a focused field. The
 * VerifySMTP command is enabled only while Save_Helper passes, and also the company editor's
 * Save_Helper when a CompanyPage is set. Executing the command shows a wait message and starts the
 * worker. DoWork reads the fields through the dispatcher, probes the server over raw TCP, then
 * connects, authenticates and sends with MailKit, setting valid only on success.
 * RunWorkerCompleted then copies valid into Company.EmailVerified and returns focus to the address
 * box.
 */
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;
using LanviTia.Generic.Infastructure;
using LanviTia.Generic.Infastructure.CustomClasses;
using LanviTia.Generic.Infastructure.Forms;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Infastructure.Commands;
using LanviTia.SolviNia.UI.Forms;
using LanviTia.SolviNia.UI.Forms.Pages;
using LanviTia.SolviNia.UI.Properties;
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanviTia.SolviNia.UI.UserControls
{
    /// <summary>
    /// Interaction logic for SMTPEdit.xaml
    /// </summary>
    public partial class SMTPEdit : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Each SMTPEdit has its own worker, bound to its own handlers.
        /// </summary>
        public BackgroundWorker bw;
        /// <summary>
        /// When set, its companyEdit supplies the recipient address, display name and disclaimer
        /// for the test email, and its Save_Helper also gates the command; when null, those values
        /// stay empty.
        /// </summary>
        public CompanyPage CompanyPage = null;
        /// <summary>
        /// Written on the worker thread and read in RunWorkerCompleted, which runs after DoWork
        /// ends. It is reset before each run, so any failure leaves it false.
        /// </summary>
        private bool valid = false;

        public SMTPEdit()
        {
            InitializeComponent();

            bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

            // Binding the command here makes the button's enabled state follow
            // cmdSMTPTest_CanExecute as WPF requeries it.
            CommandBinding VerifySMTPBinding = new CommandBinding(SolviNiaCommands.VerifySMTP);
            VerifySMTPBinding.CanExecute += cmdSMTPTest_CanExecute;
            VerifySMTPBinding.Executed += cmdSMTPTest_Executed;
            CommandBindings.Add(VerifySMTPBinding);

            btnSMTPTest.Command = SolviNiaCommands.VerifySMTP;
        }

        #region Verify SMTP
        /// <summary>
        /// With no CompanyPage, only this control's fields are checked, so a test can run with an
        /// empty recipient.
        /// </summary>
        private void cmdSMTPTest_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.CompanyPage != null)
                e.CanExecute = this.Save_Helper() && CompanyPage.companyEdit.Save_Helper();
            else
                e.CanExecute = this.Save_Helper();
        }
        private void cmdSMTPTest_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A test still running is left to finish; RunWorkerAsync is refused while it runs.
            if (bw.IsBusy)
                return;
            valid = false;
            // mainWindow and company are static, so every SMTPEdit shares them and the last one to
            // start a test sets them; the worker and completion handler show their messages
            // through this window.
            mainWindow = VisualTreeHelpers.FindAncestor<MainLauncherForm>(this);
            company = DataContext as Company;
            MessageBoxHelper.ShowOk(mainWindow, "Please wait while the SMTP information is verified.", MessageBoxType.Wait, 2000);
            bw.RunWorkerAsync();
        }
        #endregion
        #region smtp
        /// <summary>
        /// The worker is created on the UI thread, so this runs back on that thread and can touch
        /// controls and the DataContext directly.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // With no CompanyPage these stay empty, so the success message shows a blank To line
            // and subject name.
            string email = string.Empty;
            string name = string.Empty;

            if (valid)
            {
                if (this.CompanyPage != null)
                {
                    email = CompanyPage.companyEdit.email.Text;
                    name = CompanyPage.companyEdit.name.Text;
                }
                MessageBoxHelper.ShowOk(mainWindow, sMTPAddress.Text + System.Environment.NewLine + System.Environment.NewLine +
                                    "SMTP address verified." + System.Environment.NewLine + System.Environment.NewLine +
                                    "Test email sent." + System.Environment.NewLine + System.Environment.NewLine +
                                    "To: " + email + System.Environment.NewLine +
                                    "Subject: Test Email: " + name, MessageBoxType.Information, 4000);
                ((Company)this.DataContext).EmailVerified = true;
            }
            else
            {
                ((Company)this.DataContext).EmailVerified = false;
            }

            sMTPAddress.Focus();
            Keyboard.Focus(sMTPAddress);
            Mouse.OverrideCursor = null;
        }
        /// <summary>
        /// Runs on a pool thread, so every control read and cursor change is marshalled through the
        /// Dispatcher.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Mouse.OverrideCursor = Cursors.Wait;
            }));

            string address = string.Empty;
            int port = 0;
            string email = string.Empty;
            string name = string.Empty;
            string disclaimer = string.Empty;
            string username = string.Empty;
            string password = string.Empty;
            bool ssl = false;

            try
            {
                // Invoke blocks until the UI thread has filled the locals, so the values below are
                // set before the connection starts.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    address = sMTPAddress.Text;
                    // Non-numeric or empty port text throws a FormatException, which the catch
                    // turns into the failure message.
                    port = Convert.ToInt32(sMTPPort.Text);
                    username = sMTPUsername.Text;
                    password = passwordEdit.password.Password;
                    ssl = sMTPSsl.IsChecked.Value;
                    if (this.CompanyPage != null)
                    {
                        disclaimer = CompanyPage.companyEdit.emailDisclaimer.Text;
                        email = CompanyPage.companyEdit.email.Text;
                        name = CompanyPage.companyEdit.name.Text;
                    }
                }));

                // A plain TCP probe first checks that the server answers with an SMTP greeting
                // before MailKit is used; a refused or unreachable host throws to the catch. With
                // SSL checked the greeting only comes after the TLS handshake, so it is not read
                // here and MailKit checks it.
                using (TcpClient tcpClient = new TcpClient())
                {
                    tcpClient.Connect(address, port);
                    if (tcpClient.Connected)
                    {
                        using (NetworkStream networkStream = tcpClient.GetStream())
                        {
                            using (StreamReader reader = new StreamReader(networkStream))
                            {
                                // With SSL the greeting is assumed; without it, the first line the
                                // server sends must contain "220" (for example "220 mail ready").
                                // Any other reply skips the send without an error, so valid stays
                                // false and no failure message appears.
                                string response = ssl ? "220" : reader.ReadLine();
                                if (response.Contains("220"))
                                {
                                    MimeMessage message = new MimeMessage();
                                    // The SMTP username doubles as the sender address and the
                                    // company email is the recipient; both mailboxes carry the
                                    // company name.
                                    message.From.Add(new MailboxAddress(name, username));
                                    message.To.Add(new MailboxAddress(name, email));
                                    message.Subject = "Test Email: " + name;
                                    BodyBuilder body = new BodyBuilder();
                                    body.TextBody = disclaimer;
                                    message.Body = body.ToMessageBody();

                                    using (SmtpClient client = new SmtpClient())
                                    {
                                        // Only a certificate with no policy errors is accepted, so
                                        // a self-signed or mismatched certificate makes Connect
                                        // throw.
                                        client.ServerCertificateValidationCallback = (s, c, h, f) => f == SslPolicyErrors.None;
                                        // Checked means implicit TLS from the first byte;
                                        // unchecked must upgrade with STARTTLS, and a server
                                        // that does not offer it fails the test.
                                        if (ssl)
                                            client.Connect(address, port, SecureSocketOptions.SslOnConnect);
                                        else
                                            client.Connect(address, port, SecureSocketOptions.StartTls);
                                        // The password can be empty here when the SolviNiaMailer
                                        // setting lets Save_Helper pass without one.
                                        client.Authenticate(new NetworkCredential(username, password));
                                        client.Send(message);
                                        // Reached only after Send returns without throwing.
                                        valid = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    MessageBoxHelper.ShowOk(mainWindow, sMTPAddress.Text + Environment.NewLine + Environment.NewLine +
                                                       ex.Message + Environment.NewLine + Environment.NewLine +
                                                       "SMTP address failure.", MessageBoxType.Warning, 0);
                }));
            }
            finally
            {
                // The cursor is cleared here on every path, including a failure.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    Mouse.OverrideCursor = null;
                }));
            }
        }
        #endregion
        #region TextBox
        /// <summary>
        /// Only an edit in the focused box clears the flag, so text set by data binding while the
        /// control loads keeps the current verification.
        /// </summary>
        private void sMTPAddress_TextChanged(object sender, TextChangedEventArgs e)
        {
            cTextBox cTextBox = sender as cTextBox;
            if ((cTextBox.IsLoaded) && (this.DataContext != null))
            {
                if (cTextBox.IsFocused)
                    ((Company)this.DataContext).EmailVerified = false;
            }
        }
        /// <summary>
        /// Beeps on any key other than editing or arrow keys once the box is full; the key itself
        /// is not handled here.
        /// </summary>
        private void cTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            cTextBox cTextBox = sender as cTextBox;
            if (cTextBox.Text.Length == cTextBox.MaxLength)
            {
                if ((e.Key != Key.Back) && (e.Key != Key.Delete) && (e.Key != Key.Left) && (e.Key != Key.Right))
                    System.Media.SystemSounds.Beep.Play();
            }
        }
        private void sMTPUsername_TextChanged(object sender, TextChangedEventArgs e)
        {
            cTextBox cTextBox = sender as cTextBox;
            if ((cTextBox.IsLoaded) && (this.DataContext != null))
            {
                if (cTextBox.IsFocused)
                    ((Company)this.DataContext).EmailVerified = false;
            }
        }
        #endregion
        #region CheckBox
        /// <summary>
        /// Same focus rule as the text boxes: toggling the box while it is focused invalidates the
        /// earlier verification.
        /// </summary>
        private void sMTPSsl_Checked(object sender, RoutedEventArgs e)
        {
            cCheckBox cCheckBox = sender as cCheckBox;
            if ((cCheckBox.IsLoaded) && (this.DataContext != null))
            {
                if (cCheckBox.IsFocused)
                    ((Company)this.DataContext).EmailVerified = false;
            }
        }
        private void sMTPSsl_Unchecked(object sender, RoutedEventArgs e)
        {
            cCheckBox cCheckBox = sender as cCheckBox;
            if ((cCheckBox.IsLoaded) && (this.DataContext != null))
            {
                if (cCheckBox.IsFocused)
                    ((Company)this.DataContext).EmailVerified = false;
            }
        }
        #endregion
        #region IntegerUpDown
        /// <summary>
        /// Same focus rule for the port; spinning to a new value in the focused control clears the
        /// flag.
        /// </summary>
        private void sMTPPort_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            Xceed.Wpf.Toolkit.IntegerUpDown iUD = sender as Xceed.Wpf.Toolkit.IntegerUpDown;
            if ((iUD.IsLoaded) && (this.DataContext != null))
            {
                if (iUD.IsFocused)
                    ((Company)this.DataContext).EmailVerified = false;
            }
        }
        #endregion
        #region Helper
        /// <summary>
        /// The password may be empty only when the SolviNiaMailer setting is on, but the visible
        /// password text must still be non-empty and error free.
        /// </summary>
        internal bool Save_Helper()
        {
            // All conditions must hold. For example, address "mail.example.org", a username, an
            // empty password with SolviNiaMailer on, non-empty password text and port 25 gives
            // true. A null port makes the lifted comparison false.
            return !sMTPAddress.GetBindingExpression(TextBox.TextProperty).HasError &&
                   !string.IsNullOrEmpty(sMTPAddress.Text) &&
                   !sMTPUsername.GetBindingExpression(TextBox.TextProperty).HasError &&
                   !string.IsNullOrEmpty(sMTPUsername.Text) && 
                   (!string.IsNullOrEmpty(passwordEdit.password.Password) ||
                   Settings.Default.SolviNiaMailer) &&
                   !passwordEdit.txtPassword.GetBindingExpression(TextBox.TextProperty).HasError &&
                   !string.IsNullOrEmpty(passwordEdit.txtPassword.Text) &&
                   (sMTPPort.Value > 0);
        }
        #endregion
        #region Windows
        /// <summary>
        /// Static fields set in cmdSMTPTest_Executed and shared by all instances.
        /// </summary>
        private static MainLauncherForm mainWindow;
        private static Company company;
        #endregion
    }
}
