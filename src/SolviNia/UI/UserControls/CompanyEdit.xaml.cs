using System.Windows.Controls;

namespace LanviTia.SolviNia.UI.UserControls
{
    /// <summary>
    /// Interaction logic for CompanyEdit.xaml: the company's name, email and email disclaimer.
    /// </summary>
    public partial class CompanyEdit : UserControl
    {
        public CompanyEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The company details may be saved when name and email are filled in and no box reports a
        /// validation error.
        /// </summary>
        public bool Save_Helper()
        {
            return !name.GetBindingExpression(TextBox.TextProperty).HasError
                && !string.IsNullOrEmpty(name.Text)
                && !email.GetBindingExpression(TextBox.TextProperty).HasError
                && !string.IsNullOrEmpty(email.Text)
                && !emailDisclaimer.GetBindingExpression(TextBox.TextProperty).HasError;
        }
    }
}
