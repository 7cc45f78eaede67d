/*
 * Code-behind for a wizard button bar that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanviTia.Generic.Infastructure.UserControls
{
    /// <summary>
    /// Interaction logic for WizardButtons.xaml
    /// </summary>
    public partial class WizardButtons : UserControl
    {
        public WizardButtons()
        {
            InitializeComponent();
        }
    }
}
