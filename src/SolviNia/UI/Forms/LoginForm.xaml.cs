using LanviTia.Generic.Business.Model;
using LanviTia.Generic.Infastructure;
using LanviTia.Generic.Infastructure.CustomClasses;
using LanviTia.Generic.Infastructure.Forms;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;

namespace LanviTia.SolviNia.UI.Forms
{
    /// <summary>
    /// Interaction logic for LoginForm.xaml
    /// </summary>
    public partial class LoginForm : Window
    {
        /// <summary>
        /// The inhibit text change
        /// </summary>
        private bool inhibitTextChange;

        /// <summary>
        /// The CVS
        /// </summary>
        private CollectionViewSource cvs;

        /// <summary>
        /// The maximum view count
        /// </summary>
        private int maxViewCount;

        /// <summary>
        /// The main launcher form
        /// </summary>
        private MainLauncherForm mainLauncherForm;

        /// <summary>
        /// The window system command message
        /// </summary>
        private const int WM_SYSCOMMAND = 0x0112;

        /// <summary>
        /// The sc move
        /// </summary>
        private const int SC_MOVE = 0xF010;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LoginForm"/> class.
        /// </summary>
        /// <param name="_mainLauncherForm">The _main launcher form.</param>
        public LoginForm(MainLauncherForm _mainLauncherForm)
        {
            InitializeComponent();
            this.mainLauncherForm = _mainLauncherForm;
            this.SourceInitialized += LoginForm_SourceInitialized;
            this.dgEmailAutoComplete.Visibility = Visibility.Collapsed;
            this.inhibitTextChange = false;
            this.cvs = this.Resources["dataViewSource"] as CollectionViewSource;
            this.cvs.Source = this.mainLauncherForm.CheckForRegisteredUser();
            this.maxViewCount = 0;
        }
        #endregion

        #region Form Events

        /// <summary>
        /// Handles the Loaded event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Set focus to the email text box
            this.email.Focus();
            Keyboard.Focus(this.email);
        }

        #region Dragging Events

        /// <summary>
        /// Handles the SourceInitialized event of the LoginForm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void LoginForm_SourceInitialized(object sender, EventArgs e)
        {
            WindowInteropHelper wih = new WindowInteropHelper(this);
            HwndSource src = HwndSource.FromHwnd(wih.Handle);
            src.AddHook(WndProc);
        }

        #endregion

        #region Login and Cancel Button Event

        /// <summary>
        /// Win Proc
        /// </summary>
        /// <param name="hwnd">The HWND.</param>
        /// <param name="msg">The MSG.</param>
        /// <param name="wParam">The w param.</param>
        /// <param name="lParam">The l param.</param>
        /// <param name="handled">if set to <c>true</c> [handled].</param>
        /// <returns></returns>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_SYSCOMMAND:
                    int command = wParam.ToInt32() & 0xfff0;
                    if (command == SC_MOVE)
                    {
                        handled = true;
                    }

                    break;
            }

            return IntPtr.Zero;
        }


        /// <summary>
        /// Handles the PreviewKeyDown event of the Login event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void btnLogin_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Start login if enter is pressed
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                this.loginHelper();
            }
        }

        /// <summary>
        /// Handles the Click event of the Login event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            this.loginHelper();
        }

        /// <summary>
        /// Handles the Click event of the btnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Dispatcher.BeginInvoke((System.Action)(() =>
            {
                MessageBoxHelper.ShowOk(this, "Login Cancelled.", MessageBoxType.Information);
                this.Visibility = Visibility.Hidden;
                this.mainLauncherForm.Close();
            }));
        }

        /// <summary>
        /// Handles the Closing event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (this.mainLauncherForm != null)
            {
                if (this.mainLauncherForm.Visibility == Visibility.Visible)
                {
                    e.Cancel = true;
                }
                else
                {
                    Dispatcher.BeginInvoke((System.Action)(() =>
                    {
                        MessageBoxHelper.ShowOk(null, "Login Cancelled.", MessageBoxType.Information);
                        this.mainLauncherForm.Close();
                    }));
                }
            }
        }
        #endregion

        #endregion

        #region Data Grid Autocomplete Events

        /// <summary>
        /// Handles the Filter event of the CollectionViewSource control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="FilterEventArgs"/> instance containing the event data.</param>
        private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            User user = e.Item as User;

            if (!string.IsNullOrEmpty(this.email.Text) && user.Email.StartsWith(this.email.Text, StringComparison.InvariantCultureIgnoreCase) 
                && this.maxViewCount < 10 && !(this.email.Text.Length < this.email.Threshold))
            {
                this.maxViewCount++;
                e.Accepted = true;
            }
            else
            {
                e.Accepted = false;
            }
        }

        /// <summary>
        /// Handles the PreviewMouseLeftButtonUp event of the dgEmailAutoComplete control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void dgEmailAutoComplete_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DataGridCell cell = DataGridHelper.CellClicked(sender, e);
            if (cell != null)
            {
                DataGridRow row = VisualTreeHelpers.FindAncestor<DataGridRow>(cell);
                this.dgEmailAutoComplete.SelectedIndex = this.dgEmailAutoComplete.Items.IndexOf(row.Item);
                this.inhibitTextChange = true;
                this.email.Text = ((User)this.dgEmailAutoComplete.SelectedItem).Email;
                this.dgEmailAutoComplete.Visibility = Visibility.Collapsed;
                this.dgEmailAutoComplete.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        /// <summary>
        /// Handle the events for Email textbox
        /// </summary>
        /// <param name="sender">Sender who generates the event</param>
        /// <param name="e">Event Arguments which generated</param>
        private void email_TextChanged(object sender, TextChangedEventArgs e)
        {
            cTextBox email = sender as cTextBox;
            if (!this.inhibitTextChange)
            {
                this.maxViewCount = 0;
                this.cvs.View.Refresh();

                if (((ListCollectionView)this.cvs.View).Count > 0 && !string.IsNullOrEmpty(email.Text))
                {
                    this.dgEmailAutoComplete.Visibility = Visibility.Visible;
                }
                else
                {
                    this.dgEmailAutoComplete.Visibility = Visibility.Collapsed;
                }

                this.dgEmailAutoComplete.SelectedIndex = -1;
                email.TypedText = email.Text;
            }
            else
            {
                this.inhibitTextChange = false;
            }
        }

        /// <summary>
        /// Handle Email textbox preview events
        /// </summary>
        /// <param name="sender">Sender who generates the event</param>
        /// <param name="e">Event Arguments which generated</param>
        private void email_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bool autoCompleteOpen = this.dgEmailAutoComplete.Visibility == Visibility.Visible;

            if ((e.Key == Key.Down || e.Key == Key.Up) & autoCompleteOpen)
            {
                if (e.Key == Key.Down)
                {
                    if (this.dgEmailAutoComplete.Items.Count == this.dgEmailAutoComplete.SelectedIndex + 1)
                    {
                        this.dgEmailAutoComplete.SelectedIndex = 0;
                    }
                    else
                    {
                        this.dgEmailAutoComplete.SelectedIndex++;
                    }
                }
                else
                {
                    if (this.dgEmailAutoComplete.SelectedIndex == -1)
                    {
                        this.dgEmailAutoComplete.SelectedIndex = this.dgEmailAutoComplete.Items.Count - 1;
                    }
                    else
                    {
                        this.dgEmailAutoComplete.SelectedIndex--;
                    }
                }

                if (this.dgEmailAutoComplete.SelectedIndex != -1)
                {
                    this.inhibitTextChange = true;
                    this.email.Text = ((User)this.dgEmailAutoComplete.SelectedItem).Email;
                    this.email.Select(this.email.Text.Length, 0);
                }

                e.Handled = true;
            }
            else if (e.Key == Key.Return)
            {
                e.Handled = true;

                if (autoCompleteOpen)
                    this.dgEmailAutoComplete.Visibility = Visibility.Collapsed;

                this.email.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
            else if (e.Key == Key.Tab)
            {
                e.Handled = true;

                if (autoCompleteOpen)
                    this.dgEmailAutoComplete.Visibility = Visibility.Collapsed;

                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                {
                    // Shift-Tab backwards
                    this.email.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                }
                else
                {
                    // Tab forward
                    this.email.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
            else if (Key.Up == e.Key || Key.Down == e.Key)
            {
                e.Handled = true;

                if (Key.Up == e.Key)
                {

                    this.email.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                }
                else
                {
                    this.email.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
        }

        private void loginHelper()
        {
            ListCollectionView result = CollectionViewSource.GetDefaultView(this.dgEmailAutoComplete.ItemsSource) as ListCollectionView;
            bool isLoginSuccessful = false;
            PasswordHelper passwordHelper = new PasswordHelper();
            foreach (User user in result)
            {
                passwordHelper.EncryptedPassword = user.Password;
                if (user.Email.Equals(this.email.Text, StringComparison.Ordinal)
                    && passwordHelper.DecryptWithByteArray().Equals(this.password.Password, StringComparison.Ordinal)
                    && !user.IsDeleted)
                {
                    isLoginSuccessful = true;
                    break;
                }
            }

            if (isLoginSuccessful)
            {
                this.Hide();
                this.mainLauncherForm.Visibility = Visibility.Visible;
                this.mainLauncherForm.Show();
                this.Owner = this.mainLauncherForm;
            }
            else
            {
                Dispatcher.BeginInvoke((System.Action)(() =>
                {
                    MessageBoxHelper.ShowOk(this, "Login failed.", MessageBoxType.Information);
                }));
            }

            if (isLoginSuccessful)
            {
                this.btnCancel.Focus();
            }
            else
            {
                if (string.IsNullOrEmpty(email.Text))
                {
                    this.email.Focus();
                }
                else
                {
                    this.password.Focus();
                }
            }
        }
        #endregion     
    }
}
