/*
 * Loads error codes into the surrounding preference page and edits a single error code, or
 * forwards key presses to the wizard when the control sits in a MainLauncherForm instead. Loaded
 * looks up the ancestor PreferencePage, locks its data tabs, sets a wait cursor and starts a
 * BackgroundWorker. The worker only fetches the list, and the completed handler binds it into the
 * page's view source and unlocks the tabs. The radio buttons re-run the page's view, and the text
 * boxes clear validation while typing and trim on leaving.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using LanviTia.Generic.Infastructure;
using LanviTia.Generic.Infastructure.CustomClasses;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Services;
using LanviTia.SolviNia.UI.Forms;
using LanviTia.SolviNia.UI.Forms.Pages;

namespace LanviTia.SolviNia.UI.UserControls
{
    /// <summary>
    /// Interaction logic for ErrorCodeEdit.xaml
    /// </summary>
    public partial class ErrorCodeEdit : UserControl
    {
        /// <summary>
        /// Found in Loaded; null means no PreferencePage host, and every handler then skips its
        /// page work.
        /// </summary>
        private PreferencePage page = null;
        /// <summary>
        /// Set only when no PreferencePage ancestor exists; it enables the wizard key forwarding.
        /// </summary>
        private MainLauncherForm mlf = null;
        /// <summary>
        /// Written on the worker thread and read in the completed handler; stays null if the
        /// service call throws.
        /// </summary>
        private ObservableCollection<ErrorCode> errorCodes = null;
        BackgroundWorker bw;
        public ErrorCodeEdit()
        {
            InitializeComponent();
            // The error numbers are listed as ints so the selection matches the record's int
            // ErrorNumber; the page casts the selection back to ErrorDescription.
            cboErrorNumber.ItemsSource = Enum.GetValues(typeof(ErrorDescription)).Cast<int>().ToList();

            bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        }

        /// <summary>
        /// Runs even when loading failed, so the list is still bound (possibly null) and the tabs
        /// disabled in Loaded are released rather than left locked.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (page != null)
            {
                if (e.Error != null)
                    MessageBoxHelper.ShowOk(page.Mlf, "Error codes could not be loaded." + Environment.NewLine + Environment.NewLine + e.Error.Message, LanviTia.Generic.Infastructure.Forms.MessageBoxType.Warning);
                page.ErrorCodesViewSource = (CollectionViewSource)page.Resources["ErrorCodesViewSource"];
                page.ErrorCodesViewSource.Source = errorCodes;

                // Read after the source is replaced; ErrorCodesView is the view the radio handlers
                // later refresh.
                page.ErrorCodesView = CollectionViewSource.GetDefaultView(page.errorCodeDataGridUC.ItemsSource) as ListCollectionView;
                page.errorCodeDataGridUC.View = CollectionViewSource.GetDefaultView(page.errorCodeDataGridUC.errorCodeDataGrid.ItemsSource) as ListCollectionView;

                page.disableDataTabs(false);
            }
            // Outside the page check, but Loaded sets the wait cursor only when a page was found.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Runs off the UI thread. It only fills errorCodes and leaves all control access to the
        /// completed handler.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            if (page != null)
            {
                // An exception here reaches bw_RunWorkerCompleted as e.Error instead of crashing
                // the UI thread.
                ErrorCodeService ecs = new ErrorCodeService(true);
                errorCodes = ecs.GetErrorCodes(true);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            page = VisualTreeHelpers.FindAncestor<PreferencePage>(this);
            if (page != null)
            {
                page.disableDataTabs(true);
                Mouse.OverrideCursor = Cursors.Wait;
                // A load still running when Loaded fires again is left to finish.
                if (!bw.IsBusy)
                    bw.RunWorkerAsync();
            }
            else
            {
                // Wizard case: no load runs, and only the key forwarding below uses this.
                mlf = VisualTreeHelpers.FindAncestor<MainLauncherForm>(this);
            }
        }

        /// <summary>
        /// True only if both bindings are free of validation errors, a number other than NoError is
        /// chosen and the description is non-empty. The selected boxed int unboxes to
        /// ErrorDescription because the list was built from the enum's int values.
        /// </summary>
        public bool Save_Helper()
        {
            return (!cboErrorNumber.GetBindingExpression(Selector.SelectedValueProperty).HasError && (ErrorDescription)cboErrorNumber.SelectedValue != ErrorDescription.NoError
                         && !errorCodeDescription.GetBindingExpression(TextBox.TextProperty).HasError && !string.IsNullOrEmpty(errorCodeDescription.Text));
        }

        /// <summary>
        /// Refresh re-applies the view's filter; the IsLoaded check skips Checked events raised
        /// while the XAML is still loading, before the view exists. The three radio handlers differ
        /// only in which button they check.
        /// </summary>
        private void rbActiveErrorCodes_Checked(object sender, RoutedEventArgs e)
        {
            if (page != null)
            {
                if (page.ErrorCodesView != null && page.errorCodeEdit.rbActiveErrorCodes.IsLoaded)
                {
                    page.ErrorCodesView.Refresh();
                    page.selectDataGridRowHelper(page.errorCodeDataGridUC.errorCodeDataGrid);
                }
            }
        }

        private void rbDeletedErrorCodes_Checked(object sender, RoutedEventArgs e)
        {
            if (page != null)
            {
                if (page.ErrorCodesView != null && page.errorCodeEdit.rbDeletedErrorCodes.IsLoaded)
                {
                    page.ErrorCodesView.Refresh();
                    page.selectDataGridRowHelper(page.errorCodeDataGridUC.errorCodeDataGrid);
                }
            }
        }

        private void rbBothErrorCodes_Checked(object sender, RoutedEventArgs e)
        {
            if (page != null)
            {
                if (page.ErrorCodesView != null && page.errorCodeEdit.rbBothErrorCodes.IsLoaded)
                {
                    page.ErrorCodesView.Refresh();
                    page.selectDataGridRowHelper(page.errorCodeDataGridUC.errorCodeDataGrid);
                }
            }
        }

        /// <summary>
        /// Only in the wizard host; the current Save_Helper result tells the wizard whether the
        /// entry is complete.
        /// </summary>
        private void errorCodeDescription_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (mlf != null)
                mlf.WizardHelper_PreviewKeyDown(sender, e, Save_Helper());
        }

        /// <summary>
        /// Moves focus on to the next control once a choice is made from the list.
        /// </summary>
        private void cboErrorNumber_DropDownClosed(object sender, EventArgs e)
        {
            cComboBox ccb = sender as cComboBox;
            ccb.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        /// <summary>
        /// Clears a shown validation error as soon as any text is typed; emptying the box leaves
        /// the error in place.
        /// </summary>
        private void cTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            cTextBox ctb = sender as cTextBox;
            if (ctb.Text.Length > 0)
                System.Windows.Controls.Validation.ClearInvalid(ctb.GetBindingExpression(TextBox.TextProperty));
        }

        private void cTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            cTextBox ctb = sender as cTextBox;
            if (ctb == null)
                return;

            // Pushing the empty text lets the binding's validation mark the box as invalid.
            if (string.IsNullOrEmpty(ctb.Text))
            {
                ctb.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                return;
            }

            // Only padded text is rewritten; for example " Late " becomes "Late" and is pushed to
            // the source.
            if (ctb.Text.Length != ctb.Text.Trim().Length)
            {
                ctb.Text = ctb.Text.Trim();
                ctb.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
        }
    }
}
