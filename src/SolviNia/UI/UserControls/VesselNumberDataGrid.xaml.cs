using System.Collections;
using System.Windows;
using System.Windows.Controls;
using LanviTia.SolviNia.UI.Forms;

namespace LanviTia.SolviNia.UI.UserControls
{
    /// <summary>
    /// Interaction logic for VesselNumberDataGrid.xaml
    /// </summary>
    public partial class VesselNumberDataGrid : UserControl
    {
        /// <summary>
        /// The vessels shown in vesselNumberDataGrid, which follows this property.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(VesselNumberDataGrid));

        /// <summary>
        /// The launcher hosting the Reload Update wizard, set by the launcher.
        /// </summary>
        public MainLauncherForm Mlf { get; set; }

        public VesselNumberDataGrid()
        {
            InitializeComponent();
        }
    }
}
