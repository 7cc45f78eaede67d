using System.Windows.Controls;

namespace LanviTia.SolviNia.UI.ToolBars
{
    /// <summary>
    /// Interaction logic for SaveButtons.xaml
    /// </summary>
    public partial class SaveButtons : UserControl
    {
        public SaveButtons()
        {
            InitializeComponent();
        }
    }
}
