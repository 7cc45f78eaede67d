using System.Windows.Controls;

namespace LanviTia.SolviNia.UI.ToolBars
{
    /// <summary>
    /// Interaction logic for HelpButtons.xaml
    /// </summary>
    public partial class HelpButtons : UserControl
    {
        public HelpButtons()
        {
            InitializeComponent();
        }
    }
}
