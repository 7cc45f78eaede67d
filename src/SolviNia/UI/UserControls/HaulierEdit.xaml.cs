/*
 * Loads hauliers into a preference page and edits one haulier, following the same load pattern as
 * the error-code editor. The host has to assign Page; nothing walks the visual tree for it. Loaded
 * locks the page's data tabs and starts a BackgroundWorker that fetches the list, and the
 * completed handler binds the list into the page's view source and unlocks the tabs. The radio
 * buttons refresh the page's view, and Save_Helper checks the name box, optionally moving focus to
 * it.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using LanviTia.Generic.Infastructure;
using LanviTia.Generic.Infastructure.CustomClasses;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Services;

namespace LanviTia.SolviNia.UI.UserControls
{
    /// <summary>
    /// Interaction logic for HaulierEdit.xaml
    /// </summary>
    public partial class HaulierEdit : UserControl
    {
        /// <summary>
        /// Must be set before Loaded fires; while null, no load starts and every handler does
        /// nothing.
        /// </summary>
        public UI.Forms.Pages.PreferencePage Page { get; set; }
        /// <summary>
        /// Filled on the worker thread, read in the completed handler; null if the service call
        /// failed.
        /// </summary>
        private ObservableCollection<Haulier> hauliers = null;
        BackgroundWorker bw;

        public HaulierEdit()
        {
            InitializeComponent();
            bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        }

        /// <summary>
        /// Also runs after a failed load so the tabs are re-enabled and the cursor reset.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (Page != null)
            {
                if (e.Error != null)
                    MessageBoxHelper.ShowOk(Page.Mlf, "Hauliers could not be loaded." + Environment.NewLine + Environment.NewLine + e.Error.Message, LanviTia.Generic.Infastructure.Forms.MessageBoxType.Warning);
                Page.HauliersViewSource = (CollectionViewSource)Page.Resources["HauliersViewSource"];
                Page.HauliersViewSource.Source = hauliers;

                // Taken after Source is set; HauliersView is what the radio handlers refresh.
                Page.HauliersView = CollectionViewSource.GetDefaultView(Page.haulierDataGridUC.ItemsSource) as ListCollectionView;
                Page.haulierDataGridUC.View = CollectionViewSource.GetDefaultView(Page.haulierDataGridUC.haulierDataGrid.ItemsSource) as ListCollectionView;

                Page.disableDataTabs(false);
            }
            Mouse.OverrideCursor = null;
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            if (Page != null)
            {
                HaulierService hs = new HaulierService(true);
                // Exceptions surface as e.Error in bw_RunWorkerCompleted.
                hauliers = hs.GetHauliers(true);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The busy check covers the whole block, so a repeated Loaded during a running load
            // neither locks tabs nor sets the cursor again.
            if (Page != null && !bw.IsBusy)
            {
                Page.disableDataTabs(true);
                Mouse.OverrideCursor = Cursors.Wait;
                bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// IsLoaded skips Checked events raised during initial load, before HauliersView exists;
        /// all three handlers share this body.
        /// </summary>
        private void rbActiveHauliers_Checked(object sender, RoutedEventArgs e)
        {
            if (Page != null)
            {
                if (Page.HauliersView != null && Page.haulierEdit.rbActiveHauliers.IsLoaded)
                {
                    Page.HauliersView.Refresh();
                    Page.selectDataGridRowHelper(Page.haulierDataGridUC.haulierDataGrid);
                }
            }
        }

        private void rbDeletedHauliers_Checked(object sender, RoutedEventArgs e)
        {
            if (Page != null)
            {
                if (Page.HauliersView != null && Page.haulierEdit.rbDeletedHauliers.IsLoaded)
                {
                    Page.HauliersView.Refresh();
                    Page.selectDataGridRowHelper(Page.haulierDataGridUC.haulierDataGrid);
                }
            }
        }

        private void rbBothHauliers_Checked(object sender, RoutedEventArgs e)
        {
            if (Page != null)
            {
                if (Page.HauliersView != null && Page.haulierEdit.rbBothHauliers.IsLoaded)
                {
                    Page.HauliersView.Refresh();
                    Page.selectDataGridRowHelper(Page.haulierDataGridUC.haulierDataGrid);
                }
            }
        }

        /// <summary>
        /// Returns false when the name binding has a validation error or the name is empty. With
        /// focusToError, keyboard focus moves to the name box, and for a binding error the caret is
        /// placed after the existing text.
        /// </summary>
        internal bool Save_Helper(bool focusToError)
        {
            bool result = true;
            if (haulierName.GetBindingExpression(TextBox.TextProperty).HasError)
            {
                result = false;
                if (focusToError)
                {
                    haulierName.Focus();
                    haulierName.Select(haulierName.Text.Length, 0);
                    Keyboard.Focus(haulierName);
                }
            }
            else if (string.IsNullOrEmpty(haulierName.Text))
            {
                if (focusToError)
                {
                    haulierName.Focus();
                    Keyboard.Focus(haulierName);
                }
                result = false;
            }
            return result;
        }

        /// <summary>
        /// A typed character clears the red validation state; an empty box keeps it.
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

            // Updating with empty text triggers the binding's validation, marking the required
            // name as missing.
            if (string.IsNullOrEmpty(ctb.Text))
            {
                ctb.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                return;
            }

            // Surrounding spaces are trimmed before saving, e.g. "  Acme " becomes "Acme";
            // unpadded text is not pushed here.
            if (ctb.Text.Length != ctb.Text.Trim().Length)
            {
                ctb.Text = ctb.Text.Trim();
                ctb.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
        }
    }
}
