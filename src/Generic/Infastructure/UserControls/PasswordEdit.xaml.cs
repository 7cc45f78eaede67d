using System.Windows;
using System.Windows.Controls;

namespace LanviTia.Generic.Infastructure.UserControls
{
    /// <summary>
    /// Interaction logic for PasswordEdit.xaml
    /// </summary>
    public partial class PasswordEdit : UserControl
    {
        /// <summary>
        /// The stored (encrypted) password. txtPassword shows it in clear text through
        /// PasswordBoxConverter, and the password box mirrors txtPassword, so typing in either
        /// box stores the new password encrypted here.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(PasswordEdit),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public PasswordEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Enables the boxes for add and edit mode; leaving it unticks chkPassword so the clear
        /// text is hidden again.
        /// </summary>
        public void EditAddMode_Helper(bool isEnabled)
        {
            password.IsEnabled = isEnabled;
            txtPassword.IsEnabled = isEnabled;
            chkPassword.IsEnabled = isEnabled;
            if (!isEnabled)
                chkPassword.IsChecked = false;
        }
    }
}
