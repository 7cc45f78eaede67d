using System.Windows.Controls;

namespace LanviTia.SolviNia.UI.UserControls
{
    /// <summary>
    /// Interaction logic for ReloadUpdateEdit.xaml: the depot, haulier and delivery date and time
    /// of a reload, on the last page of the Reload Update wizard.
    /// </summary>
    public partial class ReloadUpdateEdit : UserControl
    {
        public ReloadUpdateEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The reload may be sent once a depot, a haulier, a customer and the delivery date and time
        /// are chosen.
        /// </summary>
        public bool Save_Helper()
        {
            return cboDepots.SelectedItem != null
                && cboHauliers.SelectedItem != null
                && cboCustomers.SelectedItem != null
                && conDeliveryDate.SelectedDate.HasValue
                && conDeliveryTime.Value.HasValue;
        }
    }
}
