using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LanviTia.SolviNia.UI.UserControls
{
    /// <summary>
    /// Interaction logic for DepotDataGrid.xaml
    /// </summary>
    public partial class DepotDataGrid : UserControl
    {
        /// <summary>
        /// The depots shown in depotDataGrid, which follows this property and keeps its selection as
        /// the view's current item.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(DepotDataGrid));

        /// <summary>
        /// The view over depotDataGrid's items, set by the edit control once the list has loaded.
        /// </summary>
        public ListCollectionView View { get; set; }

        /// <summary>
        /// Set by the hosting page while a row is added or edited; the page reads it back to
        /// decide which commands apply.
        /// </summary>
        public bool IsEditingRow { get; set; }

        public DepotDataGrid()
        {
            InitializeComponent();
        }
    }
}
