using System.Collections;
using System.Windows;
using System.Windows.Controls;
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
    }
}
