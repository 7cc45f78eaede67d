/*
 * Loads depots on a background worker into the enclosing preference page and validates the depot
 * edit fields. On load the control looks up its ancestor. Inside a PreferencePage it disables the
 * data tabs, shows a wait cursor and starts the worker, whose completion handler binds the shared
 * depots field to the page's view source and grid views. Otherwise it keeps the MainLauncherForm
 * ancestor, so the e-mail key handler can pass validation results to the wizard. Save_Helper
 * checks name, number and e-mail in order and can move focus to the first invalid field.
 */
namespace LanviTia.SolviNia.UI.UserControls {
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using LanviTia.Generic.Infastructure.CustomClasses;
    using LanviTia.SolviNia.Business.Services;
    using LanviTia.SolviNia.Business.Model;
    using LanviTia.SolviNia.UI.Forms.Pages;
    using LanviTia.SolviNia.UI.Forms;
    using System.Text.RegularExpressions;
    using LanviTia.Generic.Infastructure;
    using Xceed.Wpf.Toolkit;

    /// <summary>
    /// Interaction logic for DepotEdit.xaml
    /// </summary>
    public partial class DepotEdit : UserControl {
        /// <summary>
        /// Set by UserControl_Loaded from the visual tree; null when the control is not inside a
        /// PreferencePage.
        /// </summary>
        PreferencePage page = null;
        /// <summary>
        /// Looked up only when no PreferencePage ancestor is found, so it stays null on the
        /// preference page and email_PreviewKeyDown does nothing there.
        /// </summary>
        MainLauncherForm mlf = null;

        BackgroundWorker bw;
        /// <summary>
        /// Filled by bw_DoWork off the UI thread and read in bw_RunWorkerCompleted after the work
        /// is done; it stays null when the load throws.
        /// </summary>
        ObservableCollection<Depot> depots = null;

        public DepotEdit() {
            InitializeComponent();

            bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        }

        /// <summary>
        /// Background worker has been completed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            if(page != null) {
                // The error is shown, but the page is still bound and its tabs re-enabled, so a
                // failed load does not leave the page locked.
                if(e.Error != null)
                    MessageBoxHelper.ShowOk(page.Mlf, "Depots could not be loaded." + System.Environment.NewLine + System.Environment.NewLine + e.Error.Message, LanviTia.Generic.Infastructure.Forms.MessageBoxType.Warning);
                page.DepotsViewSource = ((CollectionViewSource)(page.Resources["DepotsViewSource"]));
                page.DepotsViewSource.Source = depots;

                page.DepotsView = CollectionViewSource.GetDefaultView(page.depotDataGridUC.ItemsSource) as ListCollectionView;
                page.depotDataGridUC.View = CollectionViewSource.GetDefaultView(page.depotDataGridUC.depotDataGrid.ItemsSource) as ListCollectionView;
                page.disableDataTabs(false);
            }
            // Restores the cursor set in UserControl_Loaded, even when page is null.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Master thread method used to receive data from Database.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void bw_DoWork(object sender, DoWorkEventArgs e) {
            if(page != null) {
                // Runs on a worker thread, so only the depots field is written here; all UI
                // updates wait for the completion handler.
                DepotService service = new DepotService(true);
                depots = service.GetDepots(true);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            // Looked up on each load, because the ancestor is known only once the control sits in
            // the visual tree.
            page = VisualTreeHelpers.FindAncestor<PreferencePage>(this);
            if(page != null) {

                page.disableDataTabs(true);
                Mouse.OverrideCursor = Cursors.Wait;
                // A load still running when the control is loaded again is left to finish.
                if(!bw.IsBusy)
                    bw.RunWorkerAsync();

            } else {
                // Reached only without a PreferencePage ancestor; no depot data is loaded in that
                // case.
                mlf = VisualTreeHelpers.FindAncestor<MainLauncherForm>(this);
            }
        }

        private void email_PreviewKeyDown(object sender, KeyEventArgs e) {
            if(mlf != null) {
                // Passes false so the check does not move focus during key handling; the result
                // tells the wizard whether the form is valid.
                mlf.WizardHelper_PreviewKeyDown(sender, e, Save_Helper(false));
            }
        }

        private void rbActiveDepots_Checked(object sender, RoutedEventArgs e) {
            if(page == null)
                return;

            // IsLoaded skips the refresh when Checked fires while the XAML is being applied.
            // Refresh re-runs the view's filter and sort, then a grid row is reselected.
            if(page.DepotsView != null && page.depotEdit.rbActiveDepots.IsLoaded) {
                page.DepotsView.Refresh();
                page.selectDataGridRowHelper(page.depotDataGridUC.depotDataGrid);
            }
        }

        private void rbDeletedDepots_Checked(object sender, RoutedEventArgs e) {
            if(page == null)
                return;
            // Same steps as rbActiveDepots_Checked, for the deleted-depots option.
            if(page.DepotsView != null && page.depotEdit.rbDeletedDepots.IsLoaded) {
                page.DepotsView.Refresh();
                page.selectDataGridRowHelper(page.depotDataGridUC.depotDataGrid);
            }
        }

        private void rbBothDepots_Checked(object sender, RoutedEventArgs e) {
            if(page == null)
                return;
            // Same steps as rbActiveDepots_Checked, for the option showing both.
            if(page.DepotsView != null && page.depotEdit.rbBothDepots.IsLoaded) {
                page.DepotsView.Refresh();
                page.selectDataGridRowHelper(page.depotDataGridUC.depotDataGrid);
            }
        }

        internal bool Save_Helper(bool focusToError) {

            bool success = true;

            if(this.name.GetBindingExpression(TextBox.TextProperty).HasError) {
                success = false;
                if(focusToError) {
                    name.Focus();
                    // Places the caret at the end of the text without selecting any of it.
                    name.Select(name.Text.Length, 0);
                    Keyboard.Focus(name);
                }
            } else if(string.IsNullOrEmpty(name.Text)) {
                //Text box costume has not only errors but also NULL values.
                if(focusToError) {
                    name.Focus();
                    Keyboard.Focus(name);
                }
                success = false;
            } else if(number.GetBindingExpression(IntegerUpDown.ValueProperty).HasError) {
                if(focusToError) {
                    number.Focus();
                    Keyboard.Focus(number);
                }
                success = false;
            } else if(string.IsNullOrEmpty(number.Text)) {
                //Text box costume has not only errors but also NULL values.
                if(focusToError) {
                    number.Focus();
                    Keyboard.Focus(number);
                }
                success = false;
            } else if(Regex.IsMatch(email.Text, @"^([\w-\.'!#$%&*/=+?^{|}~]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$")) {
                //Trigger color fade to erase red.
                email.GetBindingExpression(TextBox.TextProperty).UpdateSource();

            } else if(!Regex.IsMatch(email.Text, @"^([\w-\.'!#$%&*/=+?^{|}~]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$")) {
                // Reached when the e-mail fails the pattern; focus and caret handling match the
                // name field.
                if(focusToError) {
                    email.Focus();
                    email.Select(email.Text.Length, 0);
                    Keyboard.Focus(email);
                }
                success = false;
            }

            return success;
        }

        #region TextBox Events
        private void cTextBox_TextChanged(object sender, TextChangedEventArgs e) {
            cTextBox txtBox = sender as cTextBox;
            // ClearInvalid removes the error once any text is present; the rules run again on the
            // next source update.
            if(txtBox.Text.Length > 0) {
                //Trigger validation to remove the error rule on the textbox.
                System.Windows.Controls.Validation.ClearInvalid(txtBox.GetBindingExpression(TextBox.TextProperty));
            }
        }

        /// <summary>
        /// The User has left the textbox.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cTextBox_LostFocus(object sender, RoutedEventArgs e) {
            cTextBox txtBox = sender as cTextBox;
            if(txtBox == null)
                return;

            // Pushing empty text to the source runs the binding's rules, so a blank field is
            // flagged when it loses focus.
            if(string.IsNullOrEmpty(txtBox.Text)) {
                //Trigger validation rule from blank entry
                //Trigger validation to remove the error rule on the textbox.
                txtBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            } else if(txtBox.Text.Length != txtBox.Text.Trim().Length) {
                // Trims surrounding whitespace: " Depot " (7 characters, 5 after trimming) becomes
                // "Depot", and that value is then pushed so the source and validation see it.
                // Setting Text also raises cTextBox_TextChanged, which clears any error while text
                // remains.
                txtBox.Text = txtBox.Text.Trim();
                txtBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
        }
        #endregion
    }
}
