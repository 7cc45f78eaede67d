using System.Windows;
using System.Windows.Controls;

namespace LanviTia.Generic.Infastructure.Forms
{
    /// <summary>
    /// Interaction logic for WaitForm.xaml
    /// </summary>
    public partial class WaitForm : Window
    {
        /// <summary>
        /// Shows only a title text block; the window has no behaviour in code.
        /// </summary>
        public WaitForm()
        {
            InitializeComponent();
        }
    }
}
