/*
 * A WPF user control for editing vessels. When it sits inside a PreferencePage, it loads the
 * vessel list on a background worker and hands the result to that page's view source and grid
 * views. Otherwise it only records the nearest MainLauncherForm ancestor. The Loaded handler
 * disables the page's data tabs, shows a wait cursor and starts the worker. The completion handler
 * binds the loaded list, re-enables the tabs and clears the cursor. The radio buttons refresh the
 * page's vessel view, and the text box handlers drive binding validation for required fields.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Services;
using LanviTia.SolviNia.UI.Forms;
using LanviTia.SolviNia.UI.Forms.Pages;
using LanviTia.Generic.Infastructure;
using LanviTia.Generic.Infastructure.CustomClasses;
using Vessel = LanviTia.SolviNia.Business.Model.Vessel;
using VesselService = LanviTia.SolviNia.Business.Services.VesselService;

namespace LanviTia.SolviNia.UI.UserControls
{
    /// <summary>
    /// Interaction logic for VesselEdit.xaml
    /// </summary>
    public partial class VesselEdit : UserControl
    {

        /// <summary>
        /// Host page found in UserControl_Loaded; while it is null, the load and radio button
        /// handlers do nothing.
        /// </summary>
        PreferencePage page;

        public VesselEdit()
        {
            InitializeComponent();
            // The worker is created and wired once here and reused on every Loaded, so its
            // handlers are never attached twice.
            bw = new BackgroundWorker();
            bw.DoWork += bw_DoWork;
            bw.RunWorkerCompleted += bw_RunWorkerCompleted;
        }

        MainLauncherForm mlf = null;
        /// <summary>
        /// Written by bw_DoWork on the worker thread and read by bw_RunWorkerCompleted after the
        /// work ends; if GetVessels throws, it keeps its earlier value, which is null on the first
        /// load.
        /// </summary>
        ObservableCollection<Vessel> vessels = null;
        BackgroundWorker bw;

        /// <summary>
        /// Runs on the UI thread after bw_DoWork ends; on error it shows a warning and still binds
        /// whatever vessels holds.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (this.page != null)
            {
                if (e.Error != null)
                    MessageBoxHelper.ShowOk(page.Mlf, "Vessels could not be loaded." + System.Environment.NewLine + System.Environment.NewLine + e.Error.Message, LanviTia.Generic.Infastructure.Forms.MessageBoxType.Warning);
                this.page.VesselsViewSource = (CollectionViewSource)page.Resources["VesselsViewSource"];
                this.page.VesselsViewSource.Source = vessels;

                // The page's VesselsView comes from the grid control's ItemsSource, while the grid
                // control's own View comes from its inner DataGrid's ItemsSource.
                page.VesselsView = CollectionViewSource.GetDefaultView(page.vesselDataGridUC.ItemsSource) as ListCollectionView;
                page.vesselDataGridUC.View = CollectionViewSource.GetDefaultView(page.vesselDataGridUC.vesselDataGrid.ItemsSource) as ListCollectionView;
                // Re-enables the tabs disabled in UserControl_Loaded.
                this.page.disableDataTabs(false);
            }

            // Cleared outside the page check, so the wait cursor set in Loaded is reset on every
            // completion.
            Mouse.OverrideCursor = null;
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Only loads for a PreferencePage host; the result is left in the field vessels and
            // published in bw_RunWorkerCompleted.
            if (this.page != null)
            {
                VesselService vesselService = new VesselService(true);
                vessels = vesselService.GetVessels(true);
            }

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            page = VisualTreeHelpers.FindAncestor<PreferencePage>(this);

            if (page != null)
            {
                this.page.disableDataTabs(true);
                Mouse.OverrideCursor = Cursors.Wait;
                // A load still running when Loaded fires again is left to finish.
                if (!bw.IsBusy)
                    bw.RunWorkerAsync();
            }
            else
            {
                mlf = VisualTreeHelpers.FindAncestor<MainLauncherForm>(this);
            }
        }

        /// <summary>
        /// True only when both the tanker id and the vessel name have no binding error and
        /// non-empty text; for example, an empty name gives false.
        /// </summary>
        public bool Save_Helper()
        {
            return !transshipTankerId.GetBindingExpression(Xceed.Wpf.Toolkit.IntegerUpDown.ValueProperty).HasError &&
                                   !string.IsNullOrEmpty(transshipTankerId.Text) &&
                                   !vesselName.GetBindingExpression(cTextBox.TextProperty).HasError && 
                                    !string.IsNullOrEmpty(vesselName.Text) ;
        }

        private void rbActiveVessels_Checked(object sender, RoutedEventArgs e)
        {
            if (this.page != null)
            {
                // The IsLoaded check skips Checked events raised while the control is still being
                // built, before any view exists to refresh.
                if (this.page.VesselsView != null && this.page.vesselEdit.rbActiveVessels.IsLoaded)
                {
                    this.page.VesselsView.Refresh();
                    // After Refresh re-applies the view's filter and sort, a row is selected again
                    // through the page helper.
                    this.page.selectDataGridRowHelper(this.page.vesselDataGridUC.vesselDataGrid);
                }
            }
        }

        private void rbDeletedVessels_Checked(object sender, RoutedEventArgs e)
        {
            if (this.page != null)
            {

                if (this.page.VesselsView != null && this.page.vesselEdit.rbDeletedVessels.IsLoaded)
                {
                    this.page.VesselsView.Refresh();
                    this.page.selectDataGridRowHelper(this.page.vesselDataGridUC.vesselDataGrid);
                }
            }
        }

        private void rbBothVessels_Checked(object sender, RoutedEventArgs e)
        {
            if (this.page != null)
            {
                if (this.page.VesselsView != null && this.page.vesselEdit.rbBothVessels.IsLoaded)
                {
                    this.page.VesselsView.Refresh();
                    this.page.selectDataGridRowHelper(this.page.vesselDataGridUC.vesselDataGrid);
                }
            }
        }

        private void vesselName_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }

        private void cTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            cTextBox tb = sender as cTextBox;
            // An empty box is pushed to its bound source so the binding's validation runs for a
            // field left blank.
            if (tb != null && (string.IsNullOrEmpty(tb.Text)))
                tb.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        private void cTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as cTextBox;
            // Once any text is typed, the error left by an earlier empty update is cleared at once
            // instead of waiting for the next source update.
            if (textBox.Text.Length > 0)
            {
                System.Windows.Controls.Validation.ClearInvalid(textBox.GetBindingExpression(TextBox.TextProperty));
            }

        }


    }
}
