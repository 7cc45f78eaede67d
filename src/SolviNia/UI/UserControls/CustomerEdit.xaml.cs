/*
 * Loads customers on a background worker, hands them to the preference page's view source and grid
 * views, and validates the customer edit fields. Page must be assigned before the control loads,
 * or nothing is loaded. The Loaded handler disables the page's data tabs and shows a wait cursor.
 * DoWork then fills the shared customers field off the UI thread, and the completion handler gives
 * that field to the page, re-enables the tabs and restores the cursor. Save_Helper reports whether
 * the number and name fields are valid, and the name field's key handler passes that result to the
 * wizard.
 */
namespace LanviTia.SolviNia.UI.UserControls {
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using LanviTia.Generic.Infastructure.CustomClasses;
    using LanviTia.SolviNia.Business.Services;
    using LanviTia.Generic.Infastructure;
    using LanviTia.SolviNia.Business.Model;
    using LanviTia.SolviNia.UI.Forms.Pages;
    using System.Collections.ObjectModel;
    using Xceed.Wpf.Toolkit;

    /// <summary>
    /// Interaction logic for CustomerEdit.xaml
    /// </summary>
    public partial class CustomerEdit : UserControl {
        /// <summary>
        /// Host page, assigned from outside; the load and the radio-button handlers do nothing
        /// while it is null.
        /// </summary>
        public PreferencePage Page { get; set; }
        BackgroundWorker bw;
        /// <summary>
        /// Written by bw_DoWork on the worker thread and read in bw_RunWorkerCompleted once the
        /// work has finished; it stays null if the load throws.
        /// </summary>
        ObservableCollection<Customer> customers = null;

        /// <summary>
        /// Constructor to initialise UI.
        /// </summary>
        public CustomerEdit() {
            InitializeComponent();

            // The events are wired once here, so each Loaded run reuses the same worker; the
            // IsBusy check in UserControl_Loaded stops a second start while a load is still
            // running.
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
            // On failure e.Error is set and a warning is shown, but the page is still bound and
            // its tabs re-enabled, so it is not left locked.
            if(Page != null) {
                if(e.Error != null)
                    MessageBoxHelper.ShowOk(Page.Mlf, "Customers could not be loaded." + System.Environment.NewLine + System.Environment.NewLine + e.Error.Message, LanviTia.Generic.Infastructure.Forms.MessageBoxType.Warning);
                Page.CustomersViewSource = ((CollectionViewSource)(Page.Resources["CustomersViewSource"]));
                Page.CustomersViewSource.Source = customers;
                Page.CustomersView = CollectionViewSource.GetDefaultView(Page.customerDataGridUC.ItemsSource) as ListCollectionView;
                Page.customerDataGridUC.View = CollectionViewSource.GetDefaultView(Page.customerDataGridUC.customerDataGrid.ItemsSource) as ListCollectionView;
                Page.disableDataTabs(false);
            }
            // Cleared even when Page is null, undoing the wait cursor set in UserControl_Loaded.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Master thread method used to receive data from Database.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void bw_DoWork(object sender, DoWorkEventArgs e) {
            if(Page != null) {
                // Runs on a worker thread, so it touches no UI elements and hands its result over
                // only through the customers field.
                CustomerService service = new CustomerService(true);
                customers = service.GetCustomers(true);
            }
        }

        /// <summary>
        /// User Control has been loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            //Async thread to get customers
            if(Page != null && !bw.IsBusy) {
                // The tabs stay disabled until bw_RunWorkerCompleted re-enables them.
                Page.disableDataTabs(true);
                Mouse.OverrideCursor = Cursors.Wait;
                bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// The User has left the textbox.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cTextBox_LostFocus(object sender, RoutedEventArgs e) {
            cTextBox txtBox = sender as cTextBox;
            // UpdateSource pushes the empty text to the source, which runs the binding's
            // validation rules so that a blank entry is flagged when the user leaves the box.
            if(txtBox != null && string.IsNullOrEmpty(txtBox.Text)) {
                //Trigger validation rule from blank entry
                //Trigger validation to remove the error rule on the textbox.
                txtBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
        }

        /// <summary>
        /// Text has been entered into the textbox.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cTextBox_TextChanged(object sender, TextChangedEventArgs e) {
            cTextBox txtBox = sender as cTextBox;
            // ClearInvalid drops the current validation error as soon as any text is present; the
            // rules run again on the next source update.
            if(txtBox.Text.Length > 0) {
                //Trigger validation to remove the error rule on the textbox.
                System.Windows.Controls.Validation.ClearInvalid(txtBox.GetBindingExpression(TextBox.TextProperty));
            }
        }


        private void custName_PreviewKeyDown(object sender, KeyEventArgs e) {
            if(Page.Mlf != null) {
                // Save_Helper's result tells the wizard key handler whether the form is currently
                // valid.
                Page.Mlf.WizardHelper_PreviewKeyDown(sender, e, Save_Helper());
            }
        }

        public bool Save_Helper() {
            // True only when the number has no binding error and the name is non-empty and
            // error-free; an empty name gives false whatever the number holds.
            return !custNumber.GetBindingExpression(IntegerUpDown.ValueProperty).HasError
                                && !string.IsNullOrEmpty(custName.Text)
                                && !custName.GetBindingExpression(TextBox.TextProperty).HasError;
        }

        private void rbActiveCustomers_Checked(object sender, RoutedEventArgs e) {
            if(Page == null)
                return;

            // Checked can fire while the XAML is still being applied, before the button is loaded,
            // and IsLoaded skips the refresh then. Refresh re-runs the view's filter and sort,
            // then selectDataGridRowHelper reselects a grid row.
            if(Page.CustomersView != null && Page.customerEdit.rbActiveCustomers.IsLoaded) {
                Page.CustomersView.Refresh();
                Page.selectDataGridRowHelper(Page.customerDataGridUC.customerDataGrid);
            }
        }

        private void rbDeletedCustomers_Checked(object sender, RoutedEventArgs e) {
            if(Page == null)
                return;

            // Same steps as rbActiveCustomers_Checked, for the deleted-customers option.
            if(Page.CustomersView != null && Page.customerEdit.rbDeletedCustomers.IsLoaded) {
                Page.CustomersView.Refresh();
                Page.selectDataGridRowHelper(Page.customerDataGridUC.customerDataGrid);
            }
        }

        private void rbBothCustomers_Checked(object sender, RoutedEventArgs e) {
            if(Page == null)
                return;

            // Same steps as rbActiveCustomers_Checked, for the option showing both.
            if(Page.CustomersView != null && Page.customerEdit.rbBothCustomers.IsLoaded) {
                Page.CustomersView.Refresh();
                Page.selectDataGridRowHelper(Page.customerDataGridUC.customerDataGrid);
            }
        }
    }
}
