/*
 * Shows a wait window while the page's data provider loads, then restores the page and checks that
 * an import folder can be found. The constructor builds the wait window, and Page_Loaded shows it
 * owned by Mlf, which a caller assigns after construction. When the provider reports new data, the
 * wait window is closed and released once. The import folder is then looked for in the local
 * common application data folder and then in three network shares, in that order. Picking a vessel
 * passes its ID to the launcher's second page and re-queries that page's unload list.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Data.Entity;
using LanviTia.Generic.Infastructure.CustomClasses;
using LanviTia.Generic.Infastructure.Forms;
using LanviTia.SolviNia.UI.Forms;
using LanviTia.SolviNia.Business.Services;
using System.Windows.Forms;
using LanviTia.SolviNia.Business.Model;

namespace LanviTia.SolviNia.UI.Forms.Wizards.ReloadUpdate
{
    /// <summary>
    /// Interaction logic for RUPage1.xaml
    /// </summary>
    public partial class RUPage1 : Page
    {
        public MainLauncherForm Mlf { get; set; }
      
        /// <summary>
        /// Set to null once closed, so later loads or data changes neither show nor close it again.
        /// </summary>
        WaitForm wf = null;

        public RUPage1()
        {
            InitializeComponent();

            wf = new WaitForm();
            wf.tblkTitle.Text = "Loading SolviNia™ Data - Please wait...";
        }
        internal bool Save_Helper()
          {
            return true;
          }
       
         private void Page_Loaded(object sender, RoutedEventArgs e)
         {
              if (wf != null)
              {
                  // Owner is assigned here because Mlf is still unset while the constructor runs.
                  wf.Owner = Mlf;
                  wf.Show();
              }
         }

        /// <summary>
        /// Loads the unloads of the chosen vessel into the second page, whose list must have items
        /// before the launcher offers Next. The vessels arrive late: if the wizard was left before
        /// then, the launcher has dropped the second page.
        /// </summary>
        private void vesselNumberDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Vessel vessel = vesselNumberDataGridUC.vesselNumberDataGrid.SelectedItem as Vessel;
            if (vessel != null && Mlf.RuPage2 != null)
            {
                Mlf.RuPage2.VesselID = vessel.VesselID;
                ObjectDataProvider unloads = Mlf.RuPage2.Resources["unloadObjectDataProvider"] as ObjectDataProvider;
                // Changing this parameter makes the WPF provider re-run its method for the new
                // vessel; VesselID is set just before so the second page's filter uses the same
                // ID.
                unloads.MethodParameters[0] = vessel.VesselID;
            }
        }

        private void ObjectDataProvider_DataChanged(object sender, EventArgs e)
        {
            if (wf != null)
            {
                wf.Close();
                wf = null;
            }

            this.IsEnabled = true;
            Mouse.OverrideCursor = null; ////Restore the regular WPF mouse cursor.

            string myImportDir = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"SolviNia", "Import", "melvodor");
            if (!System.IO.Directory.Exists(myImportDir))
            {
                myImportDir = Path.Combine(@"\\", @"fileserver.example", "melvodor");
                if (!System.IO.Directory.Exists(myImportDir))
                {
                    myImportDir = Path.Combine(@"\\", @"fileserver-t.example", "melvodor");
                    if (!System.IO.Directory.Exists(myImportDir))
                    {
                        myImportDir = Path.Combine(@"\\", @"fileserver-test.example", "melvodor");
                        if (!System.IO.Directory.Exists(myImportDir))
                        {
                            // Reached only when all four folders are missing, and the message
                            // names the last share tried.
                            string message = "Cannot read: " + myImportDir + "!";
                            string caption = "SolviNia™";

                            System.Windows.MessageBox.Show(message, caption);
                        }
                    }
                }

            }

        }
    }
}
