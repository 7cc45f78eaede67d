using System.Windows.Controls;

namespace LanviTia.SolviNia.UI.ToolBars
{
    /// <summary>
    /// Interaction logic for NavigationButtons.xaml
    /// </summary>
    public partial class NavigationButtons : UserControl
    {
        public NavigationButtons()
        {
            InitializeComponent();
        }
    }
}
