using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LanviTia.SolviNia.UI.Forms;

namespace LanviTia.SolviNia.UI.UserControls
{
    /// <summary>
    /// Interaction logic for ReloadUpdateDataGrid.xaml
    /// </summary>
    public partial class ReloadUpdateDataGrid : UserControl
    {
        /// <summary>
        /// The unloads shown in reloadUpdateDataGrid, which follows this property.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ReloadUpdateDataGrid));

        /// <summary>
        /// The launcher hosting the Reload Update wizard, set by the launcher.
        /// </summary>
        public MainLauncherForm Mlf { get; set; }

        public ReloadUpdateDataGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A tick is written to the unload at once; the row edit it opened on the view is committed
        /// once the click or key is handled, so the wizard can refresh the view.
        /// </summary>
        private void reloadUpdateDataGrid_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            Dispatcher.BeginInvoke((System.Action)(() => reloadUpdateDataGrid.CommitEdit(DataGridEditingUnit.Row, true)));
        }
    }
}
