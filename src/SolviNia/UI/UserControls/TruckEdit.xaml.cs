/*
 * Edits a single truck and, when hosted in a PreferencePage, loads the truck list on a background
 * worker and hands it to that page's grid. Loaded finds the page, disables its data tabs and
 * starts the worker. The completion handler then builds the page's views over the loaded
 * collection and re-enables the tabs. Outside a PreferencePage, it keeps the MainLauncherForm so
 * key presses in the registration number feed the wizard. The other handlers limit the
 * registration number to letters and digits and refresh the page's view when the active, deleted
 * or both choice changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.Primitives;
using LanviTia.Generic.Infastructure;
using LanviTia.Generic.Infastructure.CustomClasses;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Services;
using LanviTia.SolviNia.UI.Forms;
using LanviTia.SolviNia.UI.Forms.Pages;
using LanviTia.SolviNia.UI.Properties;

namespace LanviTia.SolviNia.UI.UserControls
{
    /// <summary>
    /// Interaction logic for TruckEdit.xaml
    /// </summary>
    public partial class TruckEdit : System.Windows.Controls.UserControl
    {
        #region Background Worker
        private BackgroundWorker bw;
        /// <summary>
        /// Runs on the UI thread after DoWork. On error it warns, yet still wires the views to
        /// trucks, which keeps its earlier value (null on first load), and re-enables the tabs.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (page != null)
            {
                if (e.Error != null)
                    MessageBoxHelper.ShowOk(page.Mlf, "Trucks could not be loaded." + Environment.NewLine + Environment.NewLine + e.Error.Message, LanviTia.Generic.Infastructure.Forms.MessageBoxType.Warning);
                // The page's resources must contain a CollectionViewSource keyed
                // "TrucksViewSource", or the cast throws.
                page.TrucksViewSource = ((CollectionViewSource)(page.Resources["TrucksViewSource"]));
                page.TrucksViewSource.Source = trucks;
                page.TrucksView = CollectionViewSource.GetDefaultView(page.truckDataGridUC.ItemsSource) as ListCollectionView;
                page.truckDataGridUC.View = CollectionViewSource.GetDefaultView(page.truckDataGridUC.truckDataGrid.ItemsSource) as ListCollectionView;
                page.disableDataTabs(false);
            }
            // Cleared even when no page was found.
            Mouse.OverrideCursor = null;
        }
        /// <summary>
        /// Fetches trucks off the UI thread; the list is read only in the completion handler, after this
        /// has finished.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            if (page != null)
            {
                TruckService truckService = new TruckService(true);
                trucks = truckService.GetTrucks(true);
            }
        }
        #endregion
        #region Page
        /// <summary>
        /// Set in UserControl_Loaded; when non-null, the worker loads trucks for it and the radio
        /// handlers refresh its view.
        /// </summary>
        private PreferencePage page = null;
        /// <summary>
        /// Set only when there is no PreferencePage ancestor, which is what sends regNumber keys to
        /// the wizard.
        /// </summary>
        private MainLauncherForm mlf = null;
        /// <summary>
        /// Filled in DoWork and only read in RunWorkerCompleted.
        /// </summary>
        private ObservableCollection<Truck> trucks = null;
        public TruckEdit()
        {
            InitializeComponent();
            bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Looked up again on every Loaded, so re-hosting the control picks up its new page.
            page = VisualTreeHelpers.FindAncestor<PreferencePage>(this);
            if (page != null)
            {
                // Tabs stay disabled until RunWorkerCompleted re-enables them.
                page.disableDataTabs(true);
                Mouse.OverrideCursor = Cursors.Wait;
                // A load still running when Loaded fires again is left to finish.
                if (!bw.IsBusy)
                    bw.RunWorkerAsync();
            }
            else
                mlf = VisualTreeHelpers.FindAncestor<MainLauncherForm>(this);
        }
        #endregion
        #region Helper
        /// <summary>
        /// Valid when the tanker id has no binding error and the registration number is non-empty
        /// and free of binding errors.
        /// </summary>
        public bool Save_Helper()
        {
            return !tankerIdNumber.GetBindingExpression(IntegerUpDown.ValueProperty).HasError &&
                         !String.IsNullOrEmpty(regNumber.Text) &&
                         !regNumber.GetBindingExpression(TextBox.TextProperty).HasError;
        }
        #endregion
        #region RadioButtons
        #region rbTruck_Checked
        /// <summary>
        /// IsLoaded skips the Checked event raised while the XAML sets the initial choice. Refresh
        /// re-runs the view's filter and sort, and a row is then reselected in the grid.
        /// </summary>
        private void rbActiveTrucks_Checked(object sender, RoutedEventArgs e)
        {
            if (page == null)
                return;

            if (page.TrucksView != null && page.truckEdit.rbActiveTrucks.IsLoaded)
            {
                page.TrucksView.Refresh();
                page.selectDataGridRowHelper(page.truckDataGridUC.truckDataGrid);
            }
        }
        private void rbDeletedTrucks_Checked(object sender, RoutedEventArgs e)
        {
            if (page == null)
                return;

            if (page.TrucksView != null && page.truckEdit.rbDeletedTrucks.IsLoaded)
            {
                page.TrucksView.Refresh();
                page.selectDataGridRowHelper(page.truckDataGridUC.truckDataGrid);
            }
        }
        private void rbBothTrucks_Checked(object sender, RoutedEventArgs e)
        {
            if (page == null)
                return;

            if (page.TrucksView != null && page.truckEdit.rbBothTrucks.IsLoaded)
            {
                page.TrucksView.Refresh();
                page.selectDataGridRowHelper(page.truckDataGridUC.truckDataGrid);
            }
        }
        #endregion
        #endregion
        #region regNumber
        /// <summary>
        /// A space is beeped and blocked when the box is not full. At MaxLength, any key except
        /// Back, Delete and the arrows only beeps, because MaxLength already stops the insertion.
        /// In wizard use, the form then gets the key along with the current Save_Helper result.
        /// </summary>
        private void regNumber_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            cTextBox cTextBox = sender as cTextBox;
            if (cTextBox.Text.Length == cTextBox.MaxLength)
            {
                if ((e.Key != Key.Back) && (e.Key != Key.Delete) && (e.Key != Key.Left) && (e.Key != Key.Right))
                    System.Media.SystemSounds.Beep.Play();
            }
            else if (e.Key == Key.Space)
            {
                System.Media.SystemSounds.Beep.Play();
                e.Handled = true;
            }
            if (mlf != null)
                mlf.WizardHelper_PreviewKeyDown(sender, e, Save_Helper());
        }
        private void regNumber_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Anything but ASCII letters and digits is refused; an empty input string matches.
            Regex regex = new Regex("^[a-zA-Z0-9]*$");
            if (!regex.IsMatch(e.Text))
            {
                System.Media.SystemSounds.Beep.Play();
                e.Handled = true;
            }
        }
        private void regNumber_PreviewDrop(object sender, DragEventArgs e)
        {
            object text = e.Data.GetData(DataFormats.Text);
            Regex regex = new Regex("^[a-zA-Z0-9]*$");
            // Non-text data converts to an empty string, which matches, so the box ignores such drops.
            if ((!regex.IsMatch(Convert.ToString(text))) || (Convert.ToString(text).Contains(" ")))
            {
                System.Media.SystemSounds.Beep.Play();
                e.Handled = true;
            }
        }
        /// <summary>
        /// An empty box is pushed to its source explicitly so the binding's validation runs on the
        /// empty value even if the user never typed.
        /// </summary>
        private void cTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            cTextBox cTextBox = sender as cTextBox;
            if ((cTextBox != null) && (string.IsNullOrEmpty(cTextBox.Text)))
                cTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }
        private void cTextBox_TextChanged (object sender, TextChangedEventArgs e)
        {
            cTextBox cTextBox = sender as cTextBox;
            if (cTextBox.Text.Length > 0)
            {
                // Any non-empty text clears the errors on the binding, and the next source update
                // validates again.
                System.Windows.Controls.Validation.ClearInvalid(cTextBox.GetBindingExpression(TextBox.TextProperty));
            }
        }
        #endregion
    }
}
