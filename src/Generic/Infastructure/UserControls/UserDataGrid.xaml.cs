using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace LanviTia.Generic.Infastructure.UserControls
{
    /// <summary>
    /// Interaction logic for UserDataGrid.xaml
    /// </summary>
    public partial class UserDataGrid : UserControl
    {
        /// <summary>
        /// The users shown in userDataGrid, which follows this property and keeps its selection
        /// as the view's current item.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(UserDataGrid));

        /// <summary>
        /// Set by the hosting page while a user is added or edited; the page reads it back to
        /// decide which commands apply.
        /// </summary>
        public bool IsEditingRow { get; set; }

        public UserDataGrid()
        {
            InitializeComponent();
        }
    }
}
