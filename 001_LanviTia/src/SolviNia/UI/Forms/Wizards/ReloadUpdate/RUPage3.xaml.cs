using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using LanviTia.SolviNia.Business.Model;

namespace LanviTia.SolviNia.UI.Forms.Wizards.ReloadUpdate
{
    /// <summary>
    /// Interaction logic for RUPage3.xaml: the last Reload Update page, with the unloads ticked on
    /// the second page and the depot, haulier and delivery time of the reload.
    /// </summary>
    public partial class RUPage3 : Page
    {
        /// <summary>
        /// Cleared by the launcher each time the page is entered from the unloads page.
        /// </summary>
        public DateTime? startDate24hrReload;

        public RUPage3()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows only the unloads ticked on the second page.
        /// </summary>
        private void UnloadCollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            Unload unload = e.Item as Unload;
            e.Accepted = unload != null && unload.SelectVolume;
        }

        /// <summary>
        /// The launcher's Finish: sends the reload of the ticked unloads. Not written yet, so
        /// nothing is sent and false is returned.
        /// </summary>
        public async Task<bool> ReloadUpdate()
        {
            return false;
        }
    }
}
