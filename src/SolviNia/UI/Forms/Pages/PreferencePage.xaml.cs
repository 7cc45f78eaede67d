using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.Collections.ObjectModel;

using LanviTia.Generic.Business.Model;
using LanviTia.Generic.Business.Services;
using LanviTia.Generic.Data.DataAccess;

using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Services;

using LanviTia.Generic.Infastructure;
using LanviTia.Generic.Infastructure.Commands;
using LanviTia.Generic.Infastructure.CustomClasses;
using LanviTia.SolviNia.Data.DataAccess;

namespace LanviTia.SolviNia.UI.Forms.Pages
{
    public partial class PreferencePage : Page
    {
        #region Constructors
        /// <summary>
        /// The page hosts a general/settings/application area plus seven list tabs. Every command
        /// handler switches on preferenceTabs.SelectedIndex, and the case numbers follow the
        /// TabItem order in the XAML: 3 error codes, 4 trucks, 5 vessels, 6 depots, 7 customers, 8
        /// hauliers, 9 users. Inserting, removing or moving a TabItem shifts these numbers in every
        /// switch.
        /// </summary>
        public PreferencePage()
        {
            // InitializeComponent has to come first. It builds the named controls and page
            // resources that the rest of the constructor reads, including the UsersViewSource
            // resource and the logoEmailImg image.
            InitializeComponent();

            // Initialize commands
            UserService us = new UserService(true);

            // The users view source is taken from the page resources because the user grid binds
            // to it in XAML. Its Source is only set once the background load completes.
            usersViewSource = ((CollectionViewSource)(this.Resources["UsersViewSource"]));

            // Each generic command gets one binding on the page. The handlers route to the current
            // tab, so the shared wizard, save and navigation buttons work for every list.
            cmdAdd = new CommandBinding(GenericCommands.Add);
            // Only the Add binding is kept in a field; the others live in locals. Every binding
            // stays attached anyway, because the page's CommandBindings collection holds a
            // reference to each one.
            cmdAdd.Executed += cmdAdd_Executed;
            cmdAdd.CanExecute += cmdAdd_CanExecute;
            this.CommandBindings.Add(cmdAdd);

            // WPF re-evaluates CanExecute as focus and input change, so each CanExecute handler
            // runs often. The enabled state of the shared buttons therefore follows the selected
            // tab and the edit state without explicit refresh calls.
            CommandBinding cmdEdit = new CommandBinding(GenericCommands.Edit);
            cmdEdit.Executed += cmdEdit_Executed;
            cmdEdit.CanExecute += cmdEdit_CanExecute;
            this.CommandBindings.Add(cmdEdit);

            // Revert is enabled only while an add or edit is open on the selected tab.
            // cmdRevert_Executed hands all of its work to Cancel_Helper.
            CommandBinding cmdRevert = new CommandBinding(GenericCommands.Revert);
            cmdRevert.Executed += cmdRevert_Executed;
            cmdRevert.CanExecute += cmdRevert_CanExecute;
            this.CommandBindings.Add(cmdRevert);

            // Recover applies only to a selected soft-deleted row. Its handler opens an edit that
            // clears the delete flag, which Save then writes or Revert undoes.
            CommandBinding cmdRecover = new CommandBinding(GenericCommands.Recover);
            cmdRecover.Executed += cmdRecover_Executed;
            cmdRecover.CanExecute += cmdRecover_CanExecute;
            this.CommandBindings.Add(cmdRecover);

            // Save delegates to CanSave_Helper and Save_Helper. Both are internal, so other code
            // in the same assembly can use the same checks and the same save path.
            CommandBinding cmdSave = new CommandBinding(GenericCommands.Save);
            cmdSave.Executed += cmdSave_Executed;
            cmdSave.CanExecute += cmdSave_CanExecute;
            this.CommandBindings.Add(cmdSave);

            // Delete does not remove rows from the list directly. Like Recover, it opens an edit
            // on the current item and flips its delete flag, and the write is left to Save.
            CommandBinding cmdDelete = new CommandBinding(GenericCommands.Delete);
            cmdDelete.Executed += cmdDelete_Executed;
            cmdDelete.CanExecute += cmdDelete_CanExecute;
            this.CommandBindings.Add(cmdDelete);

            // Top, Next, Previous and Bottom move the current item of the selected tab's view
            // source and scroll the grid to it. All four stay disabled while an add or edit is
            // open.
            CommandBinding cmdTop = new CommandBinding(GenericCommands.Top);
            cmdTop.Executed += cmdTop_Executed;
            cmdTop.CanExecute += cmdTop_CanExecute;
            this.CommandBindings.Add(cmdTop);

            CommandBinding cmdNext = new CommandBinding(GenericCommands.Next);
            cmdNext.Executed += cmdNext_Executed;
            cmdNext.CanExecute += cmdNext_CanExecute;
            this.CommandBindings.Add(cmdNext);

            CommandBinding cmdPrevious = new CommandBinding(GenericCommands.Previous);
            cmdPrevious.Executed += cmdPrevious_Executed;
            cmdPrevious.CanExecute += cmdPrevious_CanExecute;
            this.CommandBindings.Add(cmdPrevious);

            CommandBinding cmdBottom = new CommandBinding(GenericCommands.Bottom);
            cmdBottom.Executed += cmdBottom_Executed;
            cmdBottom.CanExecute += cmdBottom_CanExecute;
            this.CommandBindings.Add(cmdBottom);

            // Environment.UserName is the Windows account running the process. Page_Loaded copies
            // this Title onto the launcher window, so the account name appears in the window
            // caption.
            Title = string.Format("Preferences - {0}", Environment.UserName);

            // The email logo is loaded at construction from the saved setting path. A bad path
            // goes through ImageSource_FromFile, which returns an empty image rather than
            // throwing.
            logoEmailImg.Source = ImageSource_FromFile(LanviTia.SolviNia.UI.Properties.Settings.Default.LogoEmail);

            // Users are loaded on a worker thread so the page can show before that query finishes.
            // Until RunWorkerCompleted runs, usersView is null, which is why the user-tab checks
            // test it.
            bw = new BackgroundWorker();
            // The worker is only wired here. Page_Loaded starts it, because bw_DoWork calls
            // through Mlf, which stays null until Page_Loaded has found the launcher window.
            bw.DoWork += bw_DoWork;
            bw.RunWorkerCompleted += bw_RunWorkerCompleted;
        }

        #region cmd Helpers
        /// <summary>
        /// RunWorkerCompleted runs on the UI thread, so the collection view source and the grid can
        /// be touched here.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {            
            // An exception thrown in bw_DoWork arrives here as e.Error instead of escaping the
            // worker thread. After the warning the method carries on, and users keeps whatever
            // value it had before the failed load, which is null on the first one.
            if (e.Error != null)
                MessageBoxHelper.ShowOk(Mlf, "Users could not be loaded." + Environment.NewLine + Environment.NewLine + e.Error.Message, LanviTia.Generic.Infastructure.Forms.MessageBoxType.Warning);
            // Assigning Source on the UI thread rebinds the user grid to the collection that
            // bw_DoWork stored.
            usersViewSource.Source = users;
            // usersView is the grid's default view over the same source. The user command checks
            // and the Save and Cancel paths act on this view.
            usersView = CollectionViewSource.GetDefaultView(userDataGridUC.ItemsSource) as ListCollectionView;

            // The login-module checkbox follows the launcher's flag only after the user list has
            // loaded.
            enableUserLoginModule.IsEnabled = MainLauncherForm.EnableLoginUserModule;
        }
        /// <summary>
        /// Shared between the two worker handlers: bw_DoWork writes it on the worker thread and
        /// bw_RunWorkerCompleted reads it on the UI thread. BackgroundWorker raises the completion
        /// event after DoWork returns, which orders the write before the read without a lock.
        /// </summary>
        private ObservableCollection<User> users = null;
        /// <summary>
        /// This runs off the UI thread. It only stores the returned collection and does not touch
        /// any control.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // This is the only work done off the UI thread. Mlf must already be set here, which
            // holds because the worker is only started from Page_Loaded after FindAncestor has
            // run.
            users = Mlf.CheckForRegisteredUser();
        }               
        #endregion
        #endregion

        #region Global Declarations
        /// <summary>
        /// True between entering and leaving add or edit mode. EditAddMode sets it.
        /// </summary>
        public bool IsEditAddMode { get; set; }

        /// <summary>
        /// The hosting launcher window, found in Page_Loaded by walking up the visual tree. Message
        /// boxes, the wizard, save and navigation button bars and the resize control are all
        /// reached through it, so it must be set before any of those are used.
        /// </summary>
        public MainLauncherForm Mlf { get; set; }

        /// <summary>
        /// One ListCollectionView per list tab. The handlers use these for the add and edit
        /// transaction (AddNewItem, EditItem, CommitNew, CommitEdit, CancelNew, CancelEdit) and for
        /// the IsAddingNew and IsEditingItem tests. They are public settable properties that start
        /// as null, and several checks test them for null before use.
        /// </summary>
        public ListCollectionView ErrorCodesView { get; set; }
        public ListCollectionView TrucksView { get; set; }
        public ListCollectionView VesselsView { get; set; }
        public ListCollectionView DepotsView { get; set; }
        public ListCollectionView HauliersView { get; set; }
        public ListCollectionView CustomersView { get; set; }

        /// <summary>
        /// The matching CollectionViewSource for each list. Navigation and the Add and Edit checks
        /// read CurrentItem and CurrentPosition through its View, while the transaction calls go
        /// through the ListCollectionView properties above, so both are expected to present the
        /// same rows.
        /// </summary>
        public CollectionViewSource ErrorCodesViewSource { get; set; }
        public CollectionViewSource TrucksViewSource { get; set; }
        public CollectionViewSource VesselsViewSource { get; set; }
        public CollectionViewSource DepotsViewSource { get; set; }
        public CollectionViewSource HauliersViewSource { get; set; }
        public CollectionViewSource CustomersViewSource { get; set; }

        /// <summary>
        /// Holds the server name read at load. It is compared with the combo selection to detect a
        /// server change.
        /// </summary>
        public string orginalServerName;

        public bool serverFailed;

        // Commands
        CommandBinding cmdAdd = null;

        /// <summary>
        /// The user list's view and source are private fields rather than public properties. The
        /// constructor takes the source from the page resources, and the view comes from the grid's
        /// ItemsSource once the background load completes.
        /// </summary>
        private ListCollectionView usersView;
        private CollectionViewSource usersViewSource;

        public Company company;
        /// <summary>
        /// One worker serves every load. Page_Loaded checks IsBusy before calling RunWorkerAsync,
        /// because BackgroundWorker throws InvalidOperationException when it is started while still
        /// running.
        /// </summary>
        private BackgroundWorker bw;
               
        #endregion

        #region Page Event Handlers

        /// <summary>
        /// Load wires the page into the launcher window: title, button bars, the user load and the
        /// tanker ID ranges.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Get Main Application Form
            Mlf = VisualTreeHelpers.FindAncestor<MainLauncherForm>(this);

            // This is read again on every Loaded event. After leaving the page and coming back,
            // the server-change test therefore compares against the setting as it stood at that
            // load.
            orginalServerName = LanviTia.SolviNia.UI.Properties.Settings.Default.ServerName;
            // MainLauncherForm.serverList is static, so every instance of this page offers the
            // same servers.
            cboAvailableServers.ItemsSource = MainLauncherForm.serverList;

            // This marks the wizard button area as a separate focus scope. Focus moves there
            // (Return in a grid, the final Tab) then do not take logical focus from the page's
            // edit fields.
            FocusManager.SetIsFocusScope(Mlf.wizardButtons.LayoutRoot, true);

            // Shows the launcher's save bar with its recover button, the help and navigation bars
            // and the resize control. This page uses these for its commands and for the default
            // window scale.
            if (Mlf != null)
            {
                Mlf.Title = Title;
                Mlf.saveButtons.recover.Visibility = Visibility.Visible;
                Mlf.saveButtons.Visibility = Visibility.Visible;
                Mlf.helpButtons.Visibility = Visibility.Visible;
                Mlf.navigationButtons.Visibility = Visibility.Visible;
                Mlf.resizeControl.Visibility = Visibility.Visible;
            }

            // The user load starts on each Loaded event, unless the page's own load is still
            // running.
            if (!bw.IsBusy)
                bw.RunWorkerAsync();

            // MilkHaulier selects the tanker ID band. Trucks take the lower part of a block and
            // vessels the part above it: for value 1, trucks 9001–9399 and vessels 9401–9500. With
            // no company, or a value outside 0–3, the 1–399 / 401–500 band is used.
            int milkHauler = 0;
            // App.Company can be null. milkHauler then stays 0, which picks the same band as the
            // default case.
            if (App.Company != null)
            {
                milkHauler = App.Company.MilkHaulier;
            }
            // The bands leave one number free between trucks and vessels. For value 2, truck IDs
            // end at 7399 and vessel IDs start at 7401, so 7400 is in neither range, and the same
            // holds for 400, 8400 and 9400. cmdAdd_Executed falls back to these Minimum values
            // when the service proposes zero.
            switch (milkHauler)
            {
                case 0:
                    truckEdit.tankerIdNumber.Minimum = 1;
                    truckEdit.tankerIdNumber.Maximum = 399;
                    vesselEdit.transshipTankerId.Minimum = 401;
                    vesselEdit.transshipTankerId.Maximum = 500;
                    break;
                case 1:
                    truckEdit.tankerIdNumber.Minimum = 9001;
                    truckEdit.tankerIdNumber.Maximum = 9399;
                    vesselEdit.transshipTankerId.Minimum = 9401;
                    vesselEdit.transshipTankerId.Maximum = 9500;
                    break;
                case 2:
                    truckEdit.tankerIdNumber.Minimum = 7001;
                    truckEdit.tankerIdNumber.Maximum = 7399;
                    vesselEdit.transshipTankerId.Minimum = 7401;
                    vesselEdit.transshipTankerId.Maximum = 7500;
                    break;
                case 3:
                    truckEdit.tankerIdNumber.Minimum = 8001;
                    truckEdit.tankerIdNumber.Maximum = 8399;
                    vesselEdit.transshipTankerId.Minimum = 8401;
                    vesselEdit.transshipTankerId.Maximum = 8500;
                    break;
                default:
                    truckEdit.tankerIdNumber.Minimum = 1;
                    truckEdit.tankerIdNumber.Maximum = 399;
                    vesselEdit.transshipTankerId.Minimum = 401;
                    vesselEdit.transshipTankerId.Maximum = 500;
                    break;
            }

            // The grid tooltips are set in code so that EditAddMode can swap each one between this
            // browse text and a discard text. The browse text set here has to match the text
            // EditAddMode restores on leaving edit mode, or the tooltip will change after the
            // first edit.
            this.errorCodeDataGridUC.errorCodeDataGrid.ToolTip = @"Left click to:
      Edit Selected Error Code DetailsRight click to:
      Add New Error Code
      Delete Selected Error Code Details
";
            this.truckDataGridUC.truckDataGrid.ToolTip = @"Left click to:
      Edit Selected Truck DetailsRight click to:
      Add New Truck
      Delete Selected Truck Details
";
            this.vesselDataGridUC.vesselDataGrid.ToolTip = @"Left click to:
      Edit Selected Vessel DetailsRight click to:
      Add New Vessel
      Delete Selected Vessel Details
";
            this.depotDataGridUC.depotDataGrid.ToolTip = @"Left click to:
      Edit Selected Depot DetailsRight click to:
      Add New Depot
      Delete Selected Depot
";
            // The user grid starts with only the add hint. EditAddMode adds a delete line when it
            // leaves edit mode with a row other than the first one selected.
            this.userDataGridUC.userDataGrid.ToolTip = @"Right click to:
      Add New User";

            this.customerDataGridUC.customerDataGrid.ToolTip = @"Left click to:
      Edit Selected Customer DetailsRight click to:
      Add New Customer
      Delete Selected Customer Details
";
            this.haulierDataGridUC.haulierDataGrid.ToolTip = @"Left click to:
      Edit Selected Haulier DetailsRight click to:
      Add New Haulier
      Delete Selected Haulier
";
            // Clears any wait cursor set by the caller before navigating here.
            Mouse.OverrideCursor = null;

            // Focus lands on the cancel button, then moves to the next element, so keyboard entry
            // starts just after the wizard buttons.
            Mlf.wizardButtons.cancel.Focus();
            // Focus() gives the cancel button logical focus within the wizard's own focus scope,
            // and Keyboard.Focus gives it keyboard focus. Both are set so that the traversal on
            // the next line starts from that button.
            Keyboard.Focus(Mlf.wizardButtons.cancel);
            this.Mlf.wizardButtons.cancel.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        #endregion

        #region Menu Event Handlers

        /// <summary>
        /// Recover is offered only for a selected row that is soft-deleted while no add or edit is
        /// open. Customers and hauliers use their own flag names.
        /// </summary>
        private void cmdRecover_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // In every case the && chain tests SelectedIndex != -1 before it casts SelectedItem,
            // so the cast only runs when a row is selected. A soft-deleted row can only be
            // selected when the tab's filter shows deleted rows or both.
            int tabindx = preferenceTabs.SelectedIndex;
            switch (tabindx)
            {
                case 3:
                    e.CanExecute = (errorCodeDataGridUC.errorCodeDataGrid.SelectedIndex != -1 && !ErrorCodesView.IsAddingNew && !errorCodeDataGridUC.IsEditingRow && ((ErrorCode)errorCodeDataGridUC.errorCodeDataGrid.SelectedItem).IsDeleted == true);
                    break;
                case 4:
                    e.CanExecute = (truckDataGridUC.truckDataGrid.SelectedIndex != -1 && !TrucksView.IsAddingNew && !truckDataGridUC.IsEditingRow && ((Truck)truckDataGridUC.truckDataGrid.SelectedItem).IsDeleted == true);
                    break;
                case 5:
                    e.CanExecute = (vesselDataGridUC.vesselDataGrid.SelectedIndex != -1 && !VesselsView.IsAddingNew && !vesselDataGridUC.IsEditingRow && ((Vessel)vesselDataGridUC.vesselDataGrid.SelectedItem).IsDeleted == true);
                    break;
                case 6:
                    e.CanExecute = (depotDataGridUC.depotDataGrid.SelectedIndex != -1 && !DepotsView.IsAddingNew && !depotDataGridUC.IsEditingRow && ((Depot)depotDataGridUC.depotDataGrid.SelectedItem).IsDeleted == true);
                    break;
                case 7:
                    e.CanExecute = (customerDataGridUC.customerDataGrid.SelectedIndex != -1 && !CustomersView.IsAddingNew && !customerDataGridUC.IsEditingRow && ((Customer)customerDataGridUC.customerDataGrid.SelectedItem).CustIsDeleted == true);
                    break;
                case 8:
                    e.CanExecute = (haulierDataGridUC.haulierDataGrid.SelectedIndex != -1 && !HauliersView.IsAddingNew && !haulierDataGridUC.IsEditingRow && ((Haulier)haulierDataGridUC.haulierDataGrid.SelectedItem).HaulierIsDeleted == true);
                    break;
                case 9:
                    // usersView has no null check here. The chain reaches it only after a row is
                    // selected, and the user grid has rows only after bw_RunWorkerCompleted, which
                    // sets usersView at the same time.
                    e.CanExecute = (userDataGridUC.userDataGrid.SelectedIndex != -1 && !usersView.IsAddingNew && !userDataGridUC.IsEditingRow && ((User)userDataGridUC.userDataGrid.SelectedItem).IsDeleted == true);
                    break;
                default:
                    // Any tab index outside 3–9, including the settings area, leaves Recover
                    // disabled.
                    e.CanExecute = false;
                    break;
            }
        }
        /// <summary>
        /// Recover opens an edit on the current item and clears its delete flag inside that edit.
        /// The change is only written on Save; Revert restores the flag.
        /// </summary>
        private void cmdRecover_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Each case asks first and names the record using the text currently in its edit
            // control's fields, so the prompt shows the row those fields display.
            int tabindx = preferenceTabs.SelectedIndex;
            switch (tabindx)
            {
                case 3:
                    bool? result = MessageBoxHelper.YesNo(Mlf, $"Do want to recover Error?{Environment.NewLine}{Environment.NewLine}{errorCodeEdit.errorCodeDescription.Text}");
                    // Only an explicit Yes (true) changes anything. A No, or a dialog closed
                    // without an answer (false or null), leaves the row, the view and the tab
                    // locks as they were.
                    if (result == true)
                    {
                        // includeEditFields is false, so the data fields stay locked and only the
                        // delete flag changes. The other tabs are disabled until Save or Revert.
                        EditAddMode(true, false);
                        this.errorCodeEdit.cboErrorNumber.Focus();
                        Keyboard.Focus(this.errorCodeEdit.cboErrorNumber);

                        // EditItem must come before the flag is set. CurrentEditItem is null until
                        // an edit is open, and the change must belong to that edit for CancelEdit
                        // to undo it.
                        ErrorCodesView.EditItem(ErrorCodesView.CurrentItem);
                        ((ErrorCode)ErrorCodesView.CurrentEditItem).IsDeleted = false;
                    }
                    break;
                case 4:
                    result = MessageBoxHelper.YesNo(Mlf, $"Do want to recover Truck?{Environment.NewLine}{Environment.NewLine}{truckEdit.regNumber.Text}");
                    if (result == true)
                    {
                        EditAddMode(true, false);
                        this.truckEdit.tankerIdNumber.Focus();
                        Keyboard.Focus(this.truckEdit.tankerIdNumber);

                        // CurrentItem here is the selected row that made Recover available.
                        // EditItem makes it CurrentEditItem, so Save_Helper later sees
                        // IsEditingItem and a changed delete flag, which for trucks skips the
                        // duplicate check.
                        TrucksView.EditItem(TrucksView.CurrentItem);
                        ((Truck)TrucksView.CurrentEditItem).IsDeleted = false;
                    }
                    break;
                case 5:
                    result = MessageBoxHelper.YesNo(Mlf, $"Do want to recover Vessel?{Environment.NewLine}{Environment.NewLine}{vesselEdit.vesselName.Text}");
                    if (result == true)
                    {
                        EditAddMode(true, false);
                        this.vesselEdit.transshipTankerId.Focus();
                        Keyboard.Focus(this.vesselEdit.transshipTankerId);

                        VesselsView.EditItem(VesselsView.CurrentItem);
                        ((Vessel)VesselsView.CurrentEditItem).IsDeleted = false;
                    }
                    break;
                case 6:
                    result = MessageBoxHelper.YesNo(Mlf, $"Do want to reactivate the Depot?{Environment.NewLine}{Environment.NewLine}{depotEdit.name.Text}");
                    if (result == true)
                    {
                        EditAddMode(true, false);
                        this.depotEdit.name.Focus();
                        Keyboard.Focus(this.depotEdit.name);

                        // Depots and hauliers use "reactivate" in the prompt, but underneath it is
                        // the same soft-delete flag that Save writes for every tab.
                        DepotsView.EditItem(this.DepotsView.CurrentItem);
                        ((Depot)DepotsView.CurrentEditItem).IsDeleted = false;
                    }
                    break;
                case 7:
                    result = MessageBoxHelper.YesNo(Mlf, $"Do want to recover Customer?{Environment.NewLine}{Environment.NewLine}{customerEdit.custName.Text}");
                    if (result == true)
                    {
                        EditAddMode(true, false);
                        this.customerEdit.custNumber.Focus();
                        Keyboard.Focus(this.customerEdit.custNumber);

                        // Customers keep their flag as CustIsDeleted, so the cast and property
                        // here differ from the IsDeleted used by error codes, trucks, vessels,
                        // depots and users.
                        CustomersView.EditItem(CustomersView.CurrentItem);
                        ((Customer)CustomersView.CurrentEditItem).CustIsDeleted = false;
                    }
                    break;
                case 8:
                    result = MessageBoxHelper.YesNo(Mlf, $"Do want to reactivate the Haulier?{Environment.NewLine}{Environment.NewLine}{haulierEdit.haulierName.Text}");
                    if (result == true)
                    {
                        EditAddMode(true, false);
                        this.haulierEdit.haulierName.Focus();
                        Keyboard.Focus(this.haulierEdit.haulierName);

                        this.HauliersView.EditItem(HauliersView.CurrentItem);
                        ((Haulier)HauliersView.CurrentEditItem).HaulierIsDeleted = false;
                    }
                    break;
                case 9:
                    // The null-conditional reads keep the prompt from throwing if a name part
                    // control is missing. A missing part shows as an empty string.
                    result = MessageBoxHelper.YesNo(Mlf, $"Do want to recover the User?{Environment.NewLine}{Environment.NewLine}{userEdit.userNameUC.email?.Text + " " + userEdit.userNameUC.firstName?.Text + " " + userEdit.userNameUC.lastName?.Text}");
                    if (result == true)
                    {
                        EditAddMode(true, false);
                        this.userEdit.userNameUC.firstName.Focus();
                        Keyboard.Focus(this.userEdit.userNameUC.firstName);

                        // For a user, Save_Helper tests IsDeleted on the edited item. With the
                        // flag now false, it calls the service's Save rather than Delete.
                        this.usersView.EditItem(usersView.CurrentItem);
                        ((User)this.usersView.CurrentEditItem).IsDeleted = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Add is offered only when the view exists, nothing is being added or edited, and either a
        /// row is current or the list is empty. An empty list still allows the first record.
        /// </summary>
        private void cmdAdd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Only this handler wraps its checks in try/catch. It rethrows with the tab index in
            // the message, so a failure names the tab it happened on, and the original exception's
            // text is carried in the message through ex.ToString(). There is no default case, so
            // on tabs outside 3–9 e.CanExecute keeps its initial false.
            int tabindx = preferenceTabs.SelectedIndex;
            try
            {
                switch (tabindx)
                {
                    case 3:
                        // The source, its View and the view property are tested for null before
                        // Count, CurrentItem and IsAddingNew are read. The view properties start
                        // as null, and CanExecute can be queried before they are set.
                        e.CanExecute = ((ErrorCodesViewSource != null) && (ErrorCodesViewSource.View != null) &&
                                    (ErrorCodesView != null) && ((ErrorCodesViewSource.View.CurrentItem != null) ||
                                    (ErrorCodesView.Count == 0)) && (ErrorCodesView.IsAddingNew == false) && errorCodeDataGridUC.IsEditingRow == false);
                        break;
                    case 4:
                        // Example: an empty truck list has Count 0 and no CurrentItem, so the
                        // second clause is true and Add stays enabled for the first truck. A
                        // non-empty list whose current position is before the first row has
                        // CurrentItem null and a Count above 0, so Add is disabled until a row is
                        // current.
                        e.CanExecute = ((TrucksViewSource != null) && (TrucksViewSource.View != null) &&
                                    (TrucksView != null) && ((TrucksViewSource.View.CurrentItem != null) ||
                                    (TrucksView.Count == 0)) && (TrucksView.IsAddingNew == false) && truckDataGridUC.IsEditingRow == false);
                        break;
                    case 5:
                        e.CanExecute = ((VesselsViewSource != null) && (VesselsViewSource.View != null) &&
                                    (VesselsView != null) && ((VesselsViewSource.View.CurrentItem != null) ||
                                    (VesselsView.Count == 0)) && (VesselsView.IsAddingNew == false) && vesselDataGridUC.IsEditingRow == false);
                        break;
                    case 6:
                        e.CanExecute = ((DepotsViewSource != null) && (DepotsViewSource.View != null) &&
                                      (DepotsView != null) && ((DepotsViewSource.View.CurrentItem != null) ||
                                      (DepotsView.Count == 0)) && (DepotsView.IsAddingNew == false) && depotDataGridUC.IsEditingRow == false);
                        break;
                    case 7:
                        e.CanExecute = ((CustomersViewSource != null) && (CustomersViewSource.View != null) &&
                                     (CustomersView != null) && ((CustomersViewSource.View.CurrentItem != null) ||
                                     (CustomersView.Count == 0)) && (CustomersView.IsAddingNew == false) && customerDataGridUC.IsEditingRow == false);
                        break;
                    case 8:
                        e.CanExecute = ((HauliersViewSource != null) && (HauliersViewSource.View != null) &&
                                     (HauliersView != null) && ((HauliersViewSource.View.CurrentItem != null) ||
                                     (HauliersView.Count == 0)) && (HauliersView.IsAddingNew == false) && haulierDataGridUC.IsEditingRow == false);
                        break;
                    case 9:
                        // usersView is null until bw_RunWorkerCompleted runs, so Add on the user
                        // tab stays disabled while the list is loading.
                        e.CanExecute = ((usersViewSource != null) && (usersViewSource.View != null) &&
                                    (usersView != null) && ((usersViewSource.View.CurrentItem != null) ||
                                    (usersView.Count == 0)) && (usersView.IsAddingNew == false) && userDataGridUC.IsEditingRow == false);
                        break;
                }

            }
            catch (Exception ex)
            {
                throw new Exception($"Error editing selected tabIndex '{tabindx}' in cmdAdd_CanExecute{Environment.NewLine}Error: {ex.ToString()} {Environment.NewLine}");
            }
        }
        /// <summary>
        /// Add puts the page into full edit mode, adds a new item with defaults to the view, makes
        /// it current and scrolls to it. The item only reaches the database through Save.
        /// </summary>
        private void cmdAdd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Each case first calls EditAddMode, which sets IsEditingRow, locks the other tabs and
            // turns off column sorting. It then builds the new item with its defaults before
            // handing it to AddNewItem.
            switch (this.preferenceTabs.SelectedIndex)
            {
                case 3:
                    EditAddMode(true, true);

                    ErrorCode ec = new ErrorCode();
                    // AddNewItem opens the view's add transaction. IsAddingNew stays true until
                    // Save_Helper calls CommitNew or Cancel_Helper calls CancelNew, and while it
                    // is true, Add, Edit, Delete, Recover and the navigation commands are
                    // disabled.
                    ErrorCodesView.AddNewItem(ec);
                    ErrorCodesViewSource.View.MoveCurrentTo(ec);
                    this.errorCodeDataGridUC.errorCodeDataGrid.ScrollIntoView(this.errorCodeDataGridUC.errorCodeDataGrid.Items.CurrentItem);
                    // The error-number drop-down opens at once, so choosing the number is the
                    // first step for a new code.
                    this.errorCodeEdit.cboErrorNumber.IsDropDownOpen = true;
                    break;
                case 4:
                    EditAddMode(true, true);

                    Truck tr = new Truck();
                    TruckService trucks = new TruckService(true);

                    // The service proposes the next free tanker ID. Zero means no proposal, and
                    // the up-down's Minimum is used instead: for MilkHaulier 2, the first truck
                    // gets 7001.
                    short tankerIdNumber = trucks.GetNextTankerIdNumber();

                    // The up-down's Minimum is an int?.
                    // Convert.ToInt16 then narrows it to the short ID; the largest configured
                    // minimum, 9401, fits.
                    if (tankerIdNumber == 0)
                        tr.TankerIdNumber = Convert.ToInt16(truckEdit.tankerIdNumber.Minimum);
                    else
                        tr.TankerIdNumber = tankerIdNumber;

                    // MoveCurrentTo makes the new truck the current row. cmdEdit_CanExecute,
                    // CanSave_Helper and Save_Helper all work from the view's current or add item
                    // afterwards.
                    TrucksView.AddNewItem(tr);
                    TrucksViewSource.View.MoveCurrentTo(tr);
                    this.truckDataGridUC.truckDataGrid.ScrollIntoView(this.truckDataGridUC.truckDataGrid.Items.CurrentItem);
                    break;
                case 5:
                    EditAddMode(true, true);

                    Vessel v = new Vessel();
                    VesselService vessels = new VesselService(true);

                    short transshipTankerId = vessels.GetNextTransshipTankerId();
                    // Same fallback as trucks: zero from the service gives the vessel band's
                    // Minimum, for example 401 for MilkHaulier 0.
                    if (transshipTankerId == 0)
                        v.TransshipTankerId = Convert.ToInt16(vesselEdit.transshipTankerId.Minimum);
                    else
                        v.TransshipTankerId = transshipTankerId;

                    VesselsView.AddNewItem(v);
                    VesselsViewSource.View.MoveCurrentTo(v);
                    this.vesselDataGridUC.vesselDataGrid.ScrollIntoView(this.vesselDataGridUC.vesselDataGrid.Items.CurrentItem);
                    break;
                case 6:
                    EditAddMode(true, true);

                    Depot d = new Depot();
                    DepotService depots = new DepotService(true);

                    // The depot number is taken from the service as is. There is no fallback for
                    // zero here.
                    d.Number = depots.GetNextNumber();

                    DepotsView.AddNewItem(d);
                    DepotsViewSource.View.MoveCurrentTo(d);
                    this.depotDataGridUC.depotDataGrid.ScrollIntoView(this.depotDataGridUC.depotDataGrid.Items.CurrentItem);
                    break;
                case 7:
                    EditAddMode(true, true);

                    Customer c = new Customer();
                    CustomerService customers = new CustomerService(true);

                    short custNumber = customers.GetNextNumber();
                    // A zero from the service gives the customer number up-down's Minimum.
                    if (custNumber == 0)
                        c.CustNumber = Convert.ToInt16(this.customerEdit.custNumber.Minimum);
                    else
                        c.CustNumber = custNumber;

                    CustomersView.AddNewItem(c);
                    CustomersViewSource.View.MoveCurrentTo(c);
                    this.customerDataGridUC.customerDataGrid.ScrollIntoView(this.customerDataGridUC.customerDataGrid.Items.CurrentItem);
                    break;
                case 8:
                    EditAddMode(true, true);

                    // A new haulier starts with default values. The service created here is not
                    // used for a number.
                    Haulier hc = new Haulier();
                    HaulierService hauliers = new HaulierService(true);

                    this.HauliersView.AddNewItem(hc);
                    HauliersViewSource.View.MoveCurrentTo(hc);
                    this.haulierDataGridUC.haulierDataGrid.ScrollIntoView(this.haulierDataGridUC.haulierDataGrid.Items.CurrentItem);
                    break;
                case 9:
                    EditAddMode(true, true);                    

                    User u = new User();
                    // AddNewItem is called on usersView without a null check, because
                    // cmdAdd_CanExecute only enables Add on this tab once usersView has been set.
                    this.usersView.AddNewItem(u);
                    // Validation errors on the password box are cleared after the new user is
                    // added. Errors left on the old row's binding would otherwise show on the
                    // blank form.
                    removePasswordError();
                    
                    usersViewSource.View.MoveCurrentTo(u);
                    this.userDataGridUC.userDataGrid.ScrollIntoView(this.userDataGridUC.userDataGrid.Items.CurrentItem);
                    // The new user starts with the password marked unchanged.
                    this.userEdit.PasswordChanged = false;
                    break;
            }

            // Focus moves into the edit form so typing starts in the first field.
            this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }
        
        /// <summary>
        /// Edit needs a current item that has been saved, i.e. ID &gt; 0. A new row that has not
        /// been committed yet cannot be edited.
        /// </summary>
        private void cmdEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // ID > 0 separates stored rows from rows made by Add. Save_Helper writes the ID
            // returned by the service onto the item, so a truck saved as ID 17 becomes editable,
            // while a row whose ID is still 0 or below does not.
            int tabindx = preferenceTabs.SelectedIndex;
            switch (tabindx)
            {
                // CurrentItem is tested for null before the cast in the same && chain, so a
                // position before the first row or past the last never reaches the cast.
                case 3:
                    e.CanExecute = (ErrorCodesViewSource != null) && (ErrorCodesViewSource.View != null) &&
                                    (ErrorCodesViewSource.View.CurrentItem != null) && (ErrorCodesView != null) &&
                                    (((ErrorCode)ErrorCodesViewSource.View.CurrentItem).ErrorCodeID > 0) &&
                                    (ErrorCodesView.IsAddingNew == false) && (errorCodeDataGridUC.IsEditingRow == false);
                    break;
                case 4:
                    e.CanExecute = (TrucksViewSource != null) && (TrucksViewSource.View != null) &&
                                    (TrucksViewSource.View.CurrentItem != null) && (TrucksView != null) &&
                                    (((Truck)TrucksViewSource.View.CurrentItem).TruckID > 0) &&
                                    (TrucksView.IsAddingNew == false) && (truckDataGridUC.IsEditingRow == false);
                    break;
                case 5:
                    e.CanExecute = (VesselsViewSource != null) && (VesselsViewSource.View != null) &&
                                    (VesselsViewSource.View.CurrentItem != null) && (VesselsView != null) &&
                                    (((Vessel)VesselsViewSource.View.CurrentItem).VesselID > 0) &&
                                    (VesselsView.IsAddingNew == false) && (vesselDataGridUC.IsEditingRow == false);
                    break;
                case 6:
                    e.CanExecute = (DepotsViewSource != null) && (DepotsViewSource.View != null) &&
                                    (DepotsViewSource.View.CurrentItem != null) && (DepotsView != null) &&
                                    (((Depot)DepotsViewSource.View.CurrentItem).DepotID > 0) &&
                                    (DepotsView.IsAddingNew == false) && (depotDataGridUC.IsEditingRow == false);
                    break;
                case 7:
                    e.CanExecute = (CustomersViewSource != null) && (CustomersViewSource.View != null) &&
                                    (CustomersViewSource.View.CurrentItem != null) && (CustomersView != null) &&
                                    (((Customer)CustomersViewSource.View.CurrentItem).CustomerID > 0) &&
                                    (CustomersView.IsAddingNew == false) && (customerDataGridUC.IsEditingRow == false);
                    break;
                case 8:
                    e.CanExecute = (HauliersViewSource != null) && (HauliersViewSource.View != null) &&
                                    (HauliersViewSource.View.CurrentItem != null) && (HauliersView != null) &&
                                    (((Haulier)HauliersViewSource.View.CurrentItem).HaulierID > 0) &&
                                    (HauliersView.IsAddingNew == false) && (haulierDataGridUC.IsEditingRow == false);
                    break;
                case 9:
                    // Users cannot be edited from this page. Only add, delete and recover apply to
                    // them.
                    e.CanExecute = false;
                    break;
            }
        }
        /// <summary>
        /// Edit passes includeEditFields true, which enables the data fields that Delete and
        /// Recover leave locked. The row's values stay as they are until the user types.
        /// </summary>
        private void cmdEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            int tabindx = preferenceTabs.SelectedIndex;
            switch (tabindx)
            {
                case 3:
                    EditAddMode(true, true);
                    this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    // EditItem snapshots the item for CancelEdit. EditAddMode unlocks the fields
                    // before it so the form can take input as soon as focus arrives.
                    ErrorCodesView.EditItem(ErrorCodesView.CurrentItem);
                    this.errorCodeEdit.cboErrorNumber.IsDropDownOpen = true;
                    break;
                case 4:
                    EditAddMode(true, true);
                    this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    TrucksView.EditItem(TrucksView.CurrentItem);
                    break;
                case 5:
                    EditAddMode(true, true);
                    this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    VesselsView.EditItem(VesselsView.CurrentItem);
                    break;
                case 6:
                    EditAddMode(true, true);
                    this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    DepotsView.EditItem(DepotsView.CurrentItem);
                    break;
                case 7:
                    EditAddMode(true, true);
                    this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    CustomersView.EditItem(CustomersView.CurrentItem);
                    break;
                case 8:
                    EditAddMode(true, true);
                    this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    HauliersView.EditItem(HauliersView.CurrentItem);
                    break;
                // Tab 9 does nothing, in line with cmdEdit_CanExecute, which never enables Edit
                // for users.
                case 9:
                    break;
            }
        }
        /// <summary>
        /// Revert is offered while a row is being added or edited.
        /// </summary>
        private void cmdRevert_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // IsAddingNew covers an open Add. IsEditingRow covers Edit, Delete and Recover, which
            // all call EditAddMode(true, ...) before EditItem. Save_Helper and Cancel_Helper clear
            // both, which disables Revert again. There is no default case, so Revert stays off
            // outside the list tabs.
            int tabindx = preferenceTabs.SelectedIndex;
            switch (tabindx)
            {
                case 3:
                    e.CanExecute = (ErrorCodesView != null) && (ErrorCodesView.IsAddingNew || errorCodeDataGridUC.IsEditingRow);
                    break;
                case 4:
                    e.CanExecute = (TrucksView != null) && (TrucksView.IsAddingNew || truckDataGridUC.IsEditingRow);
                    break;
                case 5:
                    e.CanExecute = (VesselsView != null) && (VesselsView.IsAddingNew || vesselDataGridUC.IsEditingRow);
                    break;
                case 6:
                    e.CanExecute = (DepotsView != null) && (DepotsView.IsAddingNew || depotDataGridUC.IsEditingRow);
                    break;
                case 7:
                    e.CanExecute = (CustomersView != null) && (CustomersView.IsAddingNew || customerDataGridUC.IsEditingRow);
                    break;
                case 8:
                    e.CanExecute = (HauliersView != null) && (HauliersView.IsAddingNew || haulierDataGridUC.IsEditingRow);
                    break;
                case 9:
                    e.CanExecute = (usersView != null) && (usersView.IsAddingNew || userDataGridUC.IsEditingRow);
                    break;
            }
        }
        /// <summary>
        /// Cancel_Helper reads the selected tab itself, so the command parameter is not used.
        /// </summary>
        private void cmdRevert_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Cancel_Helper();
        }
        /// <summary>
        /// Every requery runs CanSave_Helper, which in turn runs the edit control's validation for
        /// the current tab. Save is therefore enabled only while the record is both valid and
        /// changed.
        /// </summary>
        private void cmdSave_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanSave_Helper();
        }
        /// <summary>
        /// Save_Helper keeps the row open when validation fails or a duplicate is found, and
        /// otherwise commits and leaves edit mode. An unchanged edit is cancelled instead of
        /// written.
        /// </summary>
        private void cmdSave_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Save_Helper();
        }
        /// <summary>
        /// Delete needs a saved row (ID &gt; 0) that is not yet deleted and no open add or edit.
        /// For users the ID must be above 1, so the user with ID 1 can never be deleted here.
        /// </summary>
        private void cmdDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Example: a truck with TruckID 12 and IsDeleted false, selected while no add or edit
            // is open, enables Delete. After a saved delete the same truck has IsDeleted true, so
            // Delete is disabled and Recover becomes available instead.
            int tabindx = preferenceTabs.SelectedIndex;
            switch (tabindx)
            {
                case 3:
                    e.CanExecute = (ErrorCodesView != null) && (errorCodeDataGridUC.errorCodeDataGrid.SelectedIndex != -1 && !ErrorCodesView.IsAddingNew && !errorCodeDataGridUC.IsEditingRow && ((ErrorCode)errorCodeDataGridUC.errorCodeDataGrid.SelectedItem).ErrorCodeID > 0 && ((ErrorCode)errorCodeDataGridUC.errorCodeDataGrid.SelectedItem).IsDeleted == false);
                    break;
                case 4:
                    e.CanExecute = (TrucksView != null) && (truckDataGridUC.truckDataGrid.SelectedIndex != -1 && !TrucksView.IsAddingNew && !truckDataGridUC.IsEditingRow && ((Truck)truckDataGridUC.truckDataGrid.SelectedItem).TruckID > 0 && ((Truck)truckDataGridUC.truckDataGrid.SelectedItem).IsDeleted == false);
                    break;
                case 5:
                    e.CanExecute = (VesselsView != null) && (vesselDataGridUC.vesselDataGrid.SelectedIndex != -1 && !VesselsView.IsAddingNew && !vesselDataGridUC.IsEditingRow && ((Vessel)vesselDataGridUC.vesselDataGrid.SelectedItem).VesselID > 0 && ((Vessel)vesselDataGridUC.vesselDataGrid.SelectedItem).IsDeleted == false);
                    break;
                case 6:
                    e.CanExecute = (DepotsView != null) && (depotDataGridUC.depotDataGrid.SelectedIndex != -1 && !DepotsView.IsAddingNew && !depotDataGridUC.IsEditingRow && ((Depot)depotDataGridUC.depotDataGrid.SelectedItem).DepotID > 0 && ((Depot)depotDataGridUC.depotDataGrid.SelectedItem).IsDeleted == false);
                    break;
                case 7:
                    e.CanExecute = (CustomersView != null) && (customerDataGridUC.customerDataGrid.SelectedIndex != -1 && !CustomersView.IsAddingNew && !customerDataGridUC.IsEditingRow && ((Customer)customerDataGridUC.customerDataGrid.SelectedItem).CustomerID > 0 && ((Customer)customerDataGridUC.customerDataGrid.SelectedItem).CustIsDeleted == false);
                    break;
                case 8:
                    e.CanExecute = (HauliersView != null) && (haulierDataGridUC.haulierDataGrid.SelectedIndex != -1 && !HauliersView.IsAddingNew && !haulierDataGridUC.IsEditingRow && ((Haulier)haulierDataGridUC.haulierDataGrid.SelectedItem).HaulierID > 0 && ((Haulier)haulierDataGridUC.haulierDataGrid.SelectedItem).HaulierIsDeleted == false);
                    break;
                case 9:
                    // This ID rule is separate from the user tooltip in EditAddMode, which tests
                    // the grid position (SelectedIndex 0) rather than the ID.
                    e.CanExecute = (usersView != null) && (userDataGridUC.userDataGrid.SelectedIndex != -1 && !usersView.IsAddingNew && !userDataGridUC.IsEditingRow && ((User)userDataGridUC.userDataGrid.SelectedItem).UserID > 1 && ((User)userDataGridUC.userDataGrid.SelectedItem).IsDeleted == false);
                    break;
                default:
                    e.CanExecute = false;
                    break;
            }
        }
        /// <summary>
        /// Delete is soft: it opens an edit and sets the delete flag. Save writes it, except for
        /// users, where Save calls the service's Delete.
        /// </summary>
        private void cmdDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            int tabindx = preferenceTabs.SelectedIndex;
            switch (tabindx)
            {
                case 3:
                    // The error number is read by casting the combo's selected item to
                    // ErrorDescription. The number and its Description() text are shown next to
                    // the stored description.
                    bool? result = MessageBoxHelper.YesNo(Mlf, $"Do want to delete the Error Number ({((int)(ErrorDescription)this.errorCodeEdit.cboErrorNumber.SelectedItem).ToString()})?{Environment.NewLine}{Environment.NewLine}{this.errorCodeEdit.errorCodeDescription.Text} = {((ErrorDescription)this.errorCodeEdit.cboErrorNumber.SelectedItem).Description()}");
                    if (result == true)
                    {
                        // includeEditFields false keeps the data fields locked, so the delete flag
                        // is the only value this edit changes. At Save, DeletedChanged reports
                        // that flip, and the duplicate check is skipped for trucks, vessels,
                        // depots and customers.
                        EditAddMode(true, false);
                        ErrorCodesView.EditItem(ErrorCodesView.CurrentItem);
                        ((ErrorCode)ErrorCodesView.CurrentEditItem).IsDeleted = true;
                    }
                    break;
                case 4:
                    result = MessageBoxHelper.YesNo(Mlf, $"Do want to delete the Truck?{Environment.NewLine}{Environment.NewLine}{truckEdit.regNumber.Text}");
                    if (result == true)
                    {
                        EditAddMode(true, false);
                        TrucksView.EditItem(TrucksView.CurrentItem);
                        ((Truck)TrucksView.CurrentEditItem).IsDeleted = true;
                    }
                    break;
                case 5:
                    result = MessageBoxHelper.YesNo(Mlf, $"Do want to delete the Vessel?{Environment.NewLine}{Environment.NewLine}{vesselEdit.vesselName.Text}");
                    if (result == true)
                    {
                        EditAddMode(true, false);
                        VesselsView.EditItem(VesselsView.CurrentItem);
                        ((Vessel)VesselsView.CurrentEditItem).IsDeleted = true;
                    }
                    break;
                case 6:
                    result = MessageBoxHelper.YesNo(Mlf, $"Do want to deactivate the Depot?{Environment.NewLine}{Environment.NewLine}{depotEdit.name.Text}");
                    if (result == true)
                    {
                        EditAddMode(true, false);
                        DepotsView.EditItem(DepotsView.CurrentItem);
                        ((Depot)DepotsView.CurrentEditItem).IsDeleted = true;
                    }
                    break;
                case 7:
                    result = MessageBoxHelper.YesNo(Mlf, $"Do want to delete the Customer?{Environment.NewLine}{Environment.NewLine}{customerEdit.custName.Text}");
                    if (result == true)
                    {
                        EditAddMode(true, false);
                        // The row stays in the grid while the edit is open. The filter is applied
                        // to it when Save_Helper refreshes the view, so with "active only" chosen
                        // it drops out at that point.
                        CustomersView.EditItem(CustomersView.CurrentItem);
                        ((Customer)CustomersView.CurrentEditItem).CustIsDeleted = true;
                    }
                    break;
                case 8:
                    result = MessageBoxHelper.YesNo(Mlf, $"Do want to deactivate the Haulier?{Environment.NewLine}{Environment.NewLine}{haulierEdit.haulierName.Text}");
                    if (result == true)
                    {
                        EditAddMode(true, false);
                        HauliersView.EditItem(HauliersView.CurrentItem);
                        ((Haulier)HauliersView.CurrentEditItem).HaulierIsDeleted = true;
                    }
                    break;
                case 9:
                    result = MessageBoxHelper.YesNo(Mlf, $"Do want to delete the User?{Environment.NewLine}{Environment.NewLine}{userEdit.userNameUC.email.Text + " " + userEdit.userNameUC.firstName.Text + " " + userEdit.userNameUC.lastName.Text}");
                    if (result == true)
                    {
                        // For users, the flag set here makes Save_Helper call the service's Delete
                        // instead of Save. Revert restores the flag through CancelEdit.
                        EditAddMode(true, false);
                        this.usersView.EditItem(usersView.CurrentItem);
                        ((User)this.usersView.CurrentEditItem).IsDeleted = true;
                    }
                    break;
            }
        }
        /// <summary>
        /// Bottom is enabled unless the current row is already the last. For an empty view, the
        /// position and Count - 1 are both -1, so it is disabled.
        /// </summary>
        private void cmdBottom_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Example: with 5 rows and the current position at 4, 4 equals 5 − 1, so Bottom is
            // disabled; at position 2 it is enabled. A non-empty view positioned before the first
            // row (−1) also enables it.
            int tabindx = preferenceTabs.SelectedIndex;
            switch (tabindx)
            {
                case 3:
                    if ((ErrorCodesViewSource != null) && (ErrorCodesViewSource.View != null) &&
                        (ErrorCodesView.IsAddingNew == false) && errorCodeDataGridUC.IsEditingRow == false)
                    {
                        // The position comes from the view source's view and the count from the
                        // grid's items. Both are assumed to be the same filtered list.
                        e.CanExecute = (ErrorCodesViewSource.View.CurrentPosition != this.errorCodeDataGridUC.errorCodeDataGrid.Items.Count - 1);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 4:
                    if ((TrucksViewSource != null) && (TrucksViewSource.View != null) &&
                        (TrucksView.IsAddingNew == false) && truckDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (TrucksViewSource.View.CurrentPosition != this.truckDataGridUC.truckDataGrid.Items.Count - 1);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 5:
                    if ((VesselsViewSource != null) && (VesselsViewSource.View != null) &&
                        (VesselsView.IsAddingNew == false) && vesselDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (VesselsViewSource.View.CurrentPosition != this.vesselDataGridUC.vesselDataGrid.Items.Count - 1);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 6:
                    if ((DepotsViewSource != null) && (DepotsViewSource.View != null) &&
                        (DepotsView.IsAddingNew == false) && depotDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (DepotsViewSource.View.CurrentPosition != this.depotDataGridUC.depotDataGrid.Items.Count - 1);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 7:
                    if ((CustomersViewSource != null) && (CustomersViewSource.View != null) &&
                        (CustomersView.IsAddingNew == false) && customerDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (CustomersViewSource.View.CurrentPosition != this.customerDataGridUC.customerDataGrid.Items.Count - 1);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 8:
                    if ((HauliersViewSource != null) && (HauliersViewSource.View != null) &&
                        (HauliersView.IsAddingNew == false) && haulierDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (HauliersViewSource.View.CurrentPosition != this.haulierDataGridUC.haulierDataGrid.Items.Count - 1);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 9:
                    if ((usersViewSource != null) && (usersViewSource.View != null) &&
                        (usersView.IsAddingNew == false) && userDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (usersViewSource.View.CurrentPosition != this.userDataGridUC.userDataGrid.Items.Count - 1);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
            }
        }
        /// <summary>
        /// Bottom only runs when CanExecute found that the current row was not the last, so after
        /// MoveCurrentToLast there is a last row to scroll to.
        /// </summary>
        private void cmdBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            int tabindx = preferenceTabs.SelectedIndex;
            switch (tabindx)
            {
                case 3:
                    this.errorCodeDataGridUC.errorCodeDataGrid.Focus();
                    ErrorCodesViewSource.View.MoveCurrentToLast();
                    this.errorCodeDataGridUC.errorCodeDataGrid.ScrollIntoView(this.errorCodeDataGridUC.errorCodeDataGrid.Items.CurrentItem);
                    break;
                case 4:
                    this.truckDataGridUC.truckDataGrid.Focus();
                    TrucksViewSource.View.MoveCurrentToLast();
                    this.truckDataGridUC.truckDataGrid.ScrollIntoView(this.truckDataGridUC.truckDataGrid.Items.CurrentItem);
                    break;
                case 5:
                    this.vesselDataGridUC.vesselDataGrid.Focus();
                    VesselsViewSource.View.MoveCurrentToLast();
                    this.vesselDataGridUC.vesselDataGrid.ScrollIntoView(this.vesselDataGridUC.vesselDataGrid.Items.CurrentItem);
                    break;
                case 6:
                    this.depotDataGridUC.depotDataGrid.Focus();
                    DepotsViewSource.View.MoveCurrentToLast();
                    this.depotDataGridUC.depotDataGrid.ScrollIntoView(depotDataGridUC.depotDataGrid.Items.CurrentItem);
                    break;
                case 7:
                    this.customerDataGridUC.customerDataGrid.Focus();
                    CustomersViewSource.View.MoveCurrentToLast();
                    this.customerDataGridUC.customerDataGrid.ScrollIntoView(this.customerDataGridUC.customerDataGrid.Items.CurrentItem);
                    break;
                case 8:
                    this.haulierDataGridUC.haulierDataGrid.Focus();
                    HauliersViewSource.View.MoveCurrentToLast();
                    this.haulierDataGridUC.haulierDataGrid.ScrollIntoView(this.haulierDataGridUC.haulierDataGrid.Items.CurrentItem);
                    break;
                case 9:
                    userDataGridUC.userDataGrid.Focus();
                    usersViewSource.View.MoveCurrentToLast();
                    userDataGridUC.userDataGrid.ScrollIntoView(this.userDataGridUC.userDataGrid.Items.CurrentItem);
                    break;
            }
        }
        /// <summary>
        /// Next is enabled only while the position is below the last index. In an empty view, -1 is
        /// not below -1.
        /// </summary>
        private void cmdNext_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Next uses < where Bottom uses !=. Example: on a 3-row list, position −1 gives −1 <
            // 2, so Next is enabled and moves to row 0; at position 2, 2 < 2 fails and Next is
            // disabled.
            int tabindx = preferenceTabs.SelectedIndex;
            switch (tabindx)
            {
                case 3:
                    if ((ErrorCodesViewSource != null) && (ErrorCodesViewSource.View != null) &&
                        (ErrorCodesView.IsAddingNew == false) && errorCodeDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (ErrorCodesViewSource.View.CurrentPosition < this.errorCodeDataGridUC.errorCodeDataGrid.Items.Count - 1);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 4:
                    if ((TrucksViewSource != null) && (TrucksViewSource.View != null) &&
                        (TrucksView.IsAddingNew == false) && truckDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (TrucksViewSource.View.CurrentPosition < this.truckDataGridUC.truckDataGrid.Items.Count - 1);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 5:
                    if ((VesselsViewSource != null) && (VesselsViewSource.View != null) &&
                        (VesselsView.IsAddingNew == false) && vesselDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (VesselsViewSource.View.CurrentPosition < this.vesselDataGridUC.vesselDataGrid.Items.Count - 1);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 6:
                    if ((DepotsViewSource != null) && (DepotsViewSource.View != null) &&
                        (DepotsView.IsAddingNew == false) && depotDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (DepotsViewSource.View.CurrentPosition < this.depotDataGridUC.depotDataGrid.Items.Count - 1);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 7:
                    if ((CustomersViewSource != null) && (CustomersViewSource.View != null) &&
                        (CustomersView.IsAddingNew == false) && customerDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (CustomersViewSource.View.CurrentPosition < this.customerDataGridUC.customerDataGrid.Items.Count - 1);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 8:
                    if ((HauliersViewSource != null) && (HauliersViewSource.View != null) &&
                        (HauliersView.IsAddingNew == false) && haulierDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (HauliersViewSource.View.CurrentPosition < this.haulierDataGridUC.haulierDataGrid.Items.Count - 1);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 9:
                    if ((usersViewSource != null) && (usersViewSource.View != null) &&
                        (usersView.IsAddingNew == false) && userDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (usersViewSource.View.CurrentPosition < this.userDataGridUC.userDataGrid.Items.Count - 1);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
            }
        }
        /// <summary>
        /// The grid receives focus before the move, so the new current row shows as focused. The
        /// error-code, truck, vessel and customer cases also call Keyboard.Focus; the depot,
        /// haulier and user cases call Focus() only.
        /// </summary>
        private void cmdNext_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            int tabindx = preferenceTabs.SelectedIndex;
            switch (tabindx)
            {
                case 3:
                    this.errorCodeDataGridUC.errorCodeDataGrid.Focus();
                    Keyboard.Focus(this.errorCodeDataGridUC.errorCodeDataGrid);
                    ErrorCodesViewSource.View.MoveCurrentToNext();
                    // MoveCurrentToNext can pass the end and leave CurrentItem null.
                    // ScrollIntoView is skipped in that case.
                    if (this.errorCodeDataGridUC.errorCodeDataGrid.Items.CurrentItem != null)
                    {
                        this.errorCodeDataGridUC.errorCodeDataGrid.ScrollIntoView(this.errorCodeDataGridUC.errorCodeDataGrid.Items.CurrentItem);
                    }
                    break;
                case 4:
                    this.truckDataGridUC.truckDataGrid.Focus();
                    Keyboard.Focus(this.truckDataGridUC.truckDataGrid);
                    TrucksViewSource.View.MoveCurrentToNext();
                    if (this.truckDataGridUC.truckDataGrid.Items.CurrentItem != null)
                    {
                        this.truckDataGridUC.truckDataGrid.ScrollIntoView(this.truckDataGridUC.truckDataGrid.Items.CurrentItem);
                    }
                    break;
                case 5:
                    this.vesselDataGridUC.vesselDataGrid.Focus();
                    Keyboard.Focus(this.vesselDataGridUC.vesselDataGrid);
                    VesselsViewSource.View.MoveCurrentToNext();
                    if (this.vesselDataGridUC.vesselDataGrid.Items.CurrentItem != null)
                    {
                        this.vesselDataGridUC.vesselDataGrid.ScrollIntoView(this.vesselDataGridUC.vesselDataGrid.Items.CurrentItem);
                    }
                    break;
                case 6:
                    this.depotDataGridUC.depotDataGrid.Focus();
                    DepotsViewSource.View.MoveCurrentToNext();
                    if (this.depotDataGridUC.depotDataGrid.Items.CurrentItem != null)
                    {
                        this.depotDataGridUC.depotDataGrid.ScrollIntoView(this.depotDataGridUC.depotDataGrid.Items.CurrentItem);
                    }
                    break;
                case 7:
                    this.customerDataGridUC.customerDataGrid.Focus();
                    Keyboard.Focus(this.customerDataGridUC.customerDataGrid);
                    CustomersViewSource.View.MoveCurrentToNext();
                    if (this.customerDataGridUC.customerDataGrid.Items.CurrentItem != null)
                    {
                        this.customerDataGridUC.customerDataGrid.ScrollIntoView(this.customerDataGridUC.customerDataGrid.Items.CurrentItem);
                    }
                    break;
                case 8:
                    this.haulierDataGridUC.haulierDataGrid.Focus();
                    HauliersViewSource.View.MoveCurrentToNext();
                    if (this.haulierDataGridUC.haulierDataGrid.Items.CurrentItem != null)
                    {
                        this.haulierDataGridUC.haulierDataGrid.ScrollIntoView(this.haulierDataGridUC.haulierDataGrid.Items.CurrentItem);
                    }
                    break;
                case 9:
                    userDataGridUC.userDataGrid.Focus();
                    usersViewSource.View.MoveCurrentToNext();

                    if (this.userDataGridUC.userDataGrid.Items.CurrentItem != null)
                    {
                        userDataGridUC.userDataGrid.ScrollIntoView(userDataGridUC.userDataGrid.Items.CurrentItem);
                    }
                    break;
            }
        }
        /// <summary>
        /// Previous and Top are disabled at position 0 and on an empty view. Both are also disabled
        /// while a row is being added or edited.
        /// </summary>
        private void cmdPrevious_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Example: at position 3 the view is not empty and 3 ≠ 0, so Previous is enabled. At
            // position 0, or on an empty view, it is disabled.
            int tabindx = preferenceTabs.SelectedIndex;
            switch (tabindx)
            {
                case 3:
                    // Only the error-code case checks ErrorCodesView itself for null. The other
                    // tabs read IsAddingNew on their view directly.
                    if ((ErrorCodesView != null) && (ErrorCodesViewSource != null) && (ErrorCodesViewSource.View != null)
                        && (ErrorCodesView.IsAddingNew == false) && errorCodeDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (ErrorCodesViewSource.View.CurrentPosition != 0) &&
                                        (!ErrorCodesViewSource.View.IsEmpty);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 4:
                    if ((TrucksViewSource != null) && (TrucksViewSource.View != null)
                        && (TrucksView.IsAddingNew == false) && truckDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (TrucksViewSource.View.CurrentPosition != 0) &&
                                        (!TrucksViewSource.View.IsEmpty);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 5:
                    if ((VesselsViewSource != null) && (VesselsViewSource.View != null)
                        && (VesselsView.IsAddingNew == false) && vesselDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (VesselsViewSource.View.CurrentPosition != 0) &&
                                        (!VesselsViewSource.View.IsEmpty);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 6:
                    if ((DepotsViewSource != null) && (DepotsViewSource.View != null)
                        && (DepotsView.IsAddingNew == false) && depotDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (DepotsViewSource.View.CurrentPosition != 0) &&
                                        (!DepotsViewSource.View.IsEmpty);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 7:
                    if ((CustomersViewSource != null) && (CustomersViewSource.View != null)
                        && (CustomersView.IsAddingNew == false) && customerDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (CustomersViewSource.View.CurrentPosition != 0) &&
                                        (!CustomersViewSource.View.IsEmpty);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 8:
                    if ((HauliersViewSource != null) && (HauliersViewSource.View != null)
                        && (HauliersView.IsAddingNew == false) && haulierDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (HauliersViewSource.View.CurrentPosition != 0) &&
                                        (!HauliersViewSource.View.IsEmpty);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 9:
                    if ((usersViewSource != null) && (usersViewSource.View != null)
                        && (usersView.IsAddingNew == false) && userDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (usersViewSource.View.CurrentPosition != 0) &&
                                        (!usersViewSource.View.IsEmpty);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
            }
        }
        /// <summary>
        /// Previous only runs when the current position is not 0, so the move normally lands on an
        /// earlier row. The null check before ScrollIntoView covers a move that finds no row.
        /// </summary>
        private void cmdPrevious_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            int tabindx = preferenceTabs.SelectedIndex;
            switch (tabindx)
            {
                case 3:
                    this.errorCodeDataGridUC.errorCodeDataGrid.Focus();
                    Keyboard.Focus(this.errorCodeDataGridUC.errorCodeDataGrid);
                    ErrorCodesViewSource.View.MoveCurrentToPrevious();
                    if (this.errorCodeDataGridUC.errorCodeDataGrid.Items.CurrentItem != null)
                    {
                        this.errorCodeDataGridUC.errorCodeDataGrid.ScrollIntoView(this.errorCodeDataGridUC.errorCodeDataGrid.Items.CurrentItem);
                    }
                    break;
                case 4:
                    this.truckDataGridUC.truckDataGrid.Focus();
                    Keyboard.Focus(this.truckDataGridUC.truckDataGrid);
                    TrucksViewSource.View.MoveCurrentToPrevious();
                    if (this.truckDataGridUC.truckDataGrid.Items.CurrentItem != null)
                    {
                        this.truckDataGridUC.truckDataGrid.ScrollIntoView(this.truckDataGridUC.truckDataGrid.Items.CurrentItem);
                    }
                    break;
                case 5:
                    this.vesselDataGridUC.vesselDataGrid.Focus();
                    Keyboard.Focus(this.vesselDataGridUC.vesselDataGrid);
                    VesselsViewSource.View.MoveCurrentToPrevious();
                    if (this.vesselDataGridUC.vesselDataGrid.Items.CurrentItem != null)
                    {
                        this.vesselDataGridUC.vesselDataGrid.ScrollIntoView(this.vesselDataGridUC.vesselDataGrid.Items.CurrentItem);
                    }
                    break;
                case 6:
                    this.depotDataGridUC.depotDataGrid.Focus();
                    DepotsViewSource.View.MoveCurrentToPrevious();
                    if (this.depotDataGridUC.depotDataGrid.Items.CurrentItem != null)
                    {
                        this.depotDataGridUC.depotDataGrid.ScrollIntoView(this.depotDataGridUC.depotDataGrid.Items.CurrentItem);
                    }
                    break;
                case 7:
                    this.customerDataGridUC.customerDataGrid.Focus();
                    Keyboard.Focus(this.customerDataGridUC.customerDataGrid);
                    CustomersViewSource.View.MoveCurrentToPrevious();
                    if (this.customerDataGridUC.customerDataGrid.Items.CurrentItem != null)
                    {
                        this.customerDataGridUC.customerDataGrid.ScrollIntoView(this.customerDataGridUC.customerDataGrid.Items.CurrentItem);
                    }
                    break;
                case 8:
                    this.haulierDataGridUC.haulierDataGrid.Focus();
                    HauliersViewSource.View.MoveCurrentToPrevious();
                    if (this.haulierDataGridUC.haulierDataGrid.Items.CurrentItem != null)
                    {
                        this.haulierDataGridUC.haulierDataGrid.ScrollIntoView(this.haulierDataGridUC.haulierDataGrid.Items.CurrentItem);
                    }
                    break;
                case 9:
                    this.userDataGridUC.userDataGrid.Focus();
                    usersViewSource.View.MoveCurrentToPrevious();

                    if (this.userDataGridUC.userDataGrid.Items.CurrentItem != null)
                    {
                        userDataGridUC.userDataGrid.ScrollIntoView(this.userDataGridUC.userDataGrid.Items.CurrentItem);
                    }
                    break;
            }
        }
        /// <summary>
        /// Top uses the same test as Previous, since both only need the current row not to be the
        /// first. Example: on a 1-row list at position 0, Top and Previous are disabled, and so are
        /// Next and Bottom, because 0 is also the last index.
        /// </summary>
        private void cmdTop_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            int tabindx = preferenceTabs.SelectedIndex;
            switch (tabindx)
            {
                case 3:
                    if ((ErrorCodesViewSource != null) && (ErrorCodesViewSource.View != null) &&
                        (ErrorCodesView.IsAddingNew == false) && errorCodeDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (ErrorCodesViewSource.View.CurrentPosition != 0) && (!ErrorCodesViewSource.View.IsEmpty);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 4:
                    if ((TrucksViewSource != null) && (TrucksViewSource.View != null) &&
                        (TrucksView.IsAddingNew == false) && truckDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (TrucksViewSource.View.CurrentPosition != 0) && (!TrucksViewSource.View.IsEmpty);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 5:
                    if ((VesselsViewSource != null) && (VesselsViewSource.View != null) &&
                        (VesselsView.IsAddingNew == false) && vesselDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (VesselsViewSource.View.CurrentPosition != 0) && (!VesselsViewSource.View.IsEmpty);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 6:
                    if ((DepotsViewSource != null) && (DepotsViewSource.View != null) &&
                        (DepotsView.IsAddingNew == false) && depotDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (DepotsViewSource.View.CurrentPosition != 0) && (!DepotsViewSource.View.IsEmpty);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 7:
                    if ((CustomersViewSource != null) && (CustomersViewSource.View != null) &&
                        (CustomersView.IsAddingNew == false) && customerDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (CustomersViewSource.View.CurrentPosition != 0) && (!CustomersViewSource.View.IsEmpty);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 8:
                    if ((HauliersViewSource != null) && (HauliersViewSource.View != null) &&
                        (HauliersView.IsAddingNew == false) && haulierDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (HauliersViewSource.View.CurrentPosition != 0) && (!HauliersViewSource.View.IsEmpty);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
                case 9:
                    if ((usersViewSource != null) && (usersViewSource.View != null) &&
                        (usersView.IsAddingNew == false) && userDataGridUC.IsEditingRow == false)
                    {
                        e.CanExecute = (usersViewSource.View.CurrentPosition != 0) && (!usersViewSource.View.IsEmpty);
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                    break;
            }
        }
        /// <summary>
        /// Top moves the grid's current item to the first row and scrolls to it. Focus goes to the
        /// grid first so the row highlight shows.
        /// </summary>
        private void cmdTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            int tabindx = preferenceTabs.SelectedIndex;
            switch (tabindx)
            {
                case 3:
                    this.errorCodeDataGridUC.errorCodeDataGrid.Focus();
                    Keyboard.Focus(this.errorCodeDataGridUC.errorCodeDataGrid);
                    ErrorCodesViewSource.View.MoveCurrentToFirst();
                    if (this.errorCodeDataGridUC.errorCodeDataGrid.Items.CurrentItem != null)
                    {
                        this.errorCodeDataGridUC.errorCodeDataGrid.ScrollIntoView(this.errorCodeDataGridUC.errorCodeDataGrid.Items.CurrentItem);
                    }
                    break;
                case 4:
                    this.truckDataGridUC.truckDataGrid.Focus();
                    Keyboard.Focus(this.truckDataGridUC.truckDataGrid);
                    TrucksViewSource.View.MoveCurrentToFirst();
                    if (this.truckDataGridUC.truckDataGrid.Items.CurrentItem != null)
                    {
                        this.truckDataGridUC.truckDataGrid.ScrollIntoView(this.truckDataGridUC.truckDataGrid.Items.CurrentItem);
                    }
                    break;
                case 5:
                    this.vesselDataGridUC.vesselDataGrid.Focus();
                    Keyboard.Focus(this.vesselDataGridUC.vesselDataGrid);
                    VesselsViewSource.View.MoveCurrentToFirst();
                    if (this.vesselDataGridUC.vesselDataGrid.Items.CurrentItem != null)
                    {
                        this.vesselDataGridUC.vesselDataGrid.ScrollIntoView(this.vesselDataGridUC.vesselDataGrid.Items.CurrentItem);
                    }
                    break;
                case 6:
                    this.depotDataGridUC.depotDataGrid.Focus();
                    DepotsViewSource.View.MoveCurrentToFirst();
                    if (this.depotDataGridUC.depotDataGrid.Items.CurrentItem != null)
                    {
                        this.depotDataGridUC.depotDataGrid.ScrollIntoView(this.depotDataGridUC.depotDataGrid.Items.CurrentItem);
                    }
                    break;
                case 7:
                    this.customerDataGridUC.customerDataGrid.Focus();
                    Keyboard.Focus(this.customerDataGridUC.customerDataGrid);
                    CustomersViewSource.View.MoveCurrentToFirst();
                    if (this.customerDataGridUC.customerDataGrid.Items.CurrentItem != null)
                    {
                        this.customerDataGridUC.customerDataGrid.ScrollIntoView(this.customerDataGridUC.customerDataGrid.Items.CurrentItem);
                    }
                    break;
                case 8:
                    this.haulierDataGridUC.haulierDataGrid.Focus();
                    HauliersViewSource.View.MoveCurrentToFirst();
                    if (this.haulierDataGridUC.haulierDataGrid.Items.CurrentItem != null)
                    {
                        this.haulierDataGridUC.haulierDataGrid.ScrollIntoView(this.haulierDataGridUC.haulierDataGrid.Items.CurrentItem);
                    }
                    break;
                case 9:
                    this.userDataGridUC.userDataGrid.Focus();
                    usersViewSource.View.MoveCurrentToFirst();

                    if (this.userDataGridUC.userDataGrid.Items.CurrentItem != null)
                    {
                        userDataGridUC.userDataGrid.ScrollIntoView(this.userDataGridUC.userDataGrid.Items.CurrentItem);
                    }
                    break;
            }
        }
        /// <summary>
        /// Opens a file dialog for the email logo. The chosen path is stored in the settings and
        /// shown at once.
        /// </summary>
        private void btnlogoEmail_Click(object sender, RoutedEventArgs e)
        {
            // This is the WinForms OpenFileDialog. ShowDialog therefore returns a
            // System.Windows.Forms.DialogResult, which is compared with OK, rather than the bool?
            // returned by the WPF dialog.
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();

            // The starting folder is the saved logo's folder if it exists. Otherwise the path
            // falls back to the common application data "SolviNia\Images", then to an "Images"
            // folder beside the executable.
            string userLogoFolder = new FileInfo(LanviTia.SolviNia.UI.Properties.Settings.Default.LogoEmail).Directory.ToString();

            // FileInfo only parses the saved path and does not require the file to exist, so this
            // Directory.Exists test decides whether the saved folder is used.
            if (Directory.Exists(userLogoFolder))
            {
                ofd.InitialDirectory = userLogoFolder;
            }
            else
            {
                userLogoFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"SolviNia\Images");
            }

            // This second test runs after either branch above, so it also catches an absent common
            // application data folder. The Images folder next to the executable is the last
            // fallback and is used without a further check.
            if (!Directory.Exists(userLogoFolder))
            {
                string location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                userLogoFolder = Path.Combine(location, "Images");
            }
            // When the saved folder exists, this repeats the first assignment with the same path.
            // Otherwise it applies whichever fallback was chosen.
            ofd.InitialDirectory = userLogoFolder;

            System.Windows.Forms.DialogResult result;

            // FilterIndex is 1-based, so 1 selects the jpg entry. "All files" remains available as
            // the second choice.
            ofd.Filter = "jpg files (*.jpg)|*.jpg|All files (*.*)|*.*";
            ofd.FilterIndex = 1;
            // RestoreDirectory makes the dialog put the process's current directory back when it
            // closes, so browsing does not change how relative paths resolve elsewhere.
            ofd.RestoreDirectory = true;
            ofd.Multiselect = false;
            ofd.Title = "Select Document Logo";
            // ShowDialog blocks until the dialog closes. No owner window is passed to it.
            result = ofd.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // Only the in-memory setting changes here. Nothing in this method calls Save on
                // the settings.
                LanviTia.SolviNia.UI.Properties.Settings.Default.LogoEmail = ofd.FileName;
                // The preview is rebuilt from the new path through ImageSource_FromFile. An
                // exception while building it is caught and reported there instead of reaching
                // this click handler.
                this.logoEmailImg.Source = ImageSource_FromFile(LanviTia.SolviNia.UI.Properties.Settings.Default.LogoEmail);
            }
        }
        /// <summary>
        /// IsLoaded skips the selection change raised while the combo first binds its items. The
        /// message and tab lock apply only to a choice made by the user.
        /// </summary>
        private void cboAvailableServers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.cboAvailableServers.IsLoaded)
            {
                // An empty msg means the selection equals the server read at load; otherwise msg
                // carries the new name. Example: picking "Cloud" after loading with another server
                // gives "SolviNia™ server name changed to Cloud."
                string msg = (orginalServerName != cboAvailableServers.SelectedValue.ToString() ? string.Format("SolviNia™ server name changed to {0}.", cboAvailableServers.SelectedValue.ToString()) : string.Empty);

                if (!string.IsNullOrEmpty(msg))
                {
                    // The message and the tab lock repeat on every change away from the loaded
                    // server, including a move from one new server to another. Picking the loaded
                    // server again shows nothing and does not re-enable the tabs.
                    // disableDataTabs(false) re-enables them, and so does leaving an edit through
                    // EditAddMode.
                    MessageBoxHelper.ShowOk(Mlf, msg, LanviTia.Generic.Infastructure.Forms.MessageBoxType.Information);

                    // After a server change, the error code, truck, vessel, depot and user tabs
                    // are disabled. Their loaded data came from the previously selected server.
                    // Customers and hauliers are not included.
                    this.errorsTab.IsEnabled = this.trucksTab.IsEnabled = vesselsTab.IsEnabled = depotsTab.IsEnabled = usersTab.IsEnabled = false;
                }
                if (cboAvailableServers.SelectedValue.ToString() == "Cloud")
                {
                    // For "Cloud", an empty configured database name is shown as "solvinia". Any
                    // other server always shows "SolviNia".
                    databaseName.Text = string.Format(" - Using '{0}' database", string.IsNullOrEmpty(LanviTia.Generic.Data.DataAccess.GetCloudData.DatabaseName) ? "solvinia" : LanviTia.Generic.Data.DataAccess.GetCloudData.DatabaseName);
                }
                else
                {
                    databaseName.Text = string.Format(" - Using '{0}' database", "SolviNia");
                }
            }
        }
        /// <summary>
        /// Return and Tab in a grid are handled here instead of by the grid. Return jumps to the
        /// wizard's previous button. Shift+Tab goes to the first edit field while a row is being
        /// edited, or to the "both" filter radio button otherwise. Plain Tab goes to the wizard's
        /// previous button.
        /// </summary>
        private void dataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // As a Preview handler, this runs before the DataGrid's own key handling, which would
            // otherwise use Return to move to the next row and Tab to move between cells.
            if (Key.Return == e.Key)
            {
                e.Handled = true;
                this.Mlf.wizardButtons.previous.Focus();
                Keyboard.Focus(this.Mlf.wizardButtons.previous);
            }
            else if (Key.Tab == e.Key)
            {
                // Handled is set before a target is chosen, so the grid never acts on Tab,
                // whichever branch runs.
                e.Handled = true;

                // Either Shift key counts. The state is read from Keyboard when the key event is
                // handled, not from the event's modifiers.
                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                {
                int tabindx = preferenceTabs.SelectedIndex;
                switch (tabindx)
                {
                    case 3:
                            if (this.errorCodeDataGridUC.IsEditingRow)
                            {
                                errorCodeEdit.cboErrorNumber.Focus();
                                Keyboard.Focus(errorCodeEdit.cboErrorNumber);
                        }
                        else
                        {
                            this.errorCodeEdit.rbBothErrorCodes.Focus();
                            Keyboard.Focus(this.errorCodeEdit.rbBothErrorCodes);
                        }
                        break;
                        case 4:
                            if (this.truckDataGridUC.IsEditingRow)
                            {
                                this.truckEdit.tankerIdNumber.Focus();
                                Keyboard.Focus(this.truckEdit.tankerIdNumber);
                            }
                            else
                            {
                                this.truckEdit.rbBothTrucks.Focus();
                                Keyboard.Focus(this.truckEdit.rbBothTrucks);
                            }
                            break;
                        case 5:
                            if (this.vesselDataGridUC.IsEditingRow)
                            {
                                this.vesselEdit.transshipTankerId.Focus();
                                Keyboard.Focus(this.vesselEdit.transshipTankerId);
                            }
                            else
                            {
                                this.vesselEdit.rbBothVessels.Focus();
                                Keyboard.Focus(this.vesselEdit.rbBothVessels);
                            }
                            break;
                        case 6:
                            if (this.depotDataGridUC.IsEditingRow)
                            {
                                this.depotEdit.name.Focus();
                                Keyboard.Focus(this.depotEdit.name);
                            }
                            else
                            {
                                this.depotEdit.rbBothDepots.Focus();
                                Keyboard.Focus(this.depotEdit.rbBothDepots);
                            }
                            break;
                        case 7:
                            if (this.customerDataGridUC.IsEditingRow)
                            {
                                this.customerEdit.custNumber.Focus();
                                Keyboard.Focus(this.customerEdit.custNumber);
                            }
                            else
                            {
                                this.customerEdit.rbBothCustomers.Focus();
                                Keyboard.Focus(this.customerEdit.rbBothCustomers);
                            }
                            break;
                        case 8:
                            if (this.haulierDataGridUC.IsEditingRow)
                            {
                                this.haulierEdit.haulierName.Focus();
                                Keyboard.Focus(this.haulierEdit.haulierName);
                            }
                            else
                            {
                                this.haulierEdit.rbBothHauliers.Focus();
                                Keyboard.Focus(this.haulierEdit.rbBothHauliers);
                            }
                            break;
                        case 9:
                            if (this.userDataGridUC.IsEditingRow)
                            {
                                // On the user tab Shift+Tab goes to the password hint while
                                // editing. Outside editing it goes to the wizard buttons, because
                                // this tab has no filter radio button.
                                userEdit.passwordHint.Focus();
                                Keyboard.Focus(this.userEdit.passwordHint);
                            }
                            else
                            {
                                this.Mlf.wizardButtons.previous.Focus();
                                Keyboard.Focus(this.Mlf.wizardButtons.previous);
                            }
                            break;
                    }
                }
                else
                {
                    // Plain Tab lands on the same button as Return, so either key moves focus from
                    // the grid to the wizard bar.
                    this.Mlf.wizardButtons.previous.Focus();
                    Keyboard.Focus(this.Mlf.wizardButtons.previous);
                }
            }
            else
            {
                // Other keys keep the grid's own handling.
                e.Handled = false;
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Locks the page around one record edit. All other tabs are disabled so SelectedIndex
        /// cannot change while an edit is open, which every switch in this class depends on. Column
        /// sorting is off so the edited row stays current. The filter panel is locked, and the
        /// tooltip is changed to show that right-click discards. With includeEditFields false only
        /// the lock changes and the data fields keep their state (used by delete and recover).
        /// </summary>
        public void EditAddMode(bool isEnabled, bool includeEditFields)
        {
            // Each case disables every tab except its own, so the current tab stays usable while
            // the others are locked. With isEnabled false, the same lines re-enable all those
            // tabs, including any that cboAvailableServers_SelectionChanged disabled after a
            // server change. An index outside 3–9 changes no control.
            int tabindx = preferenceTabs.SelectedIndex;
            switch (tabindx)
            {
                case 3:
                    // The grid control's IsEditingRow is the edit flag that the CanExecute
                    // handlers, Cancel_Helper and dataGrid_PreviewKeyDown read. It is set for Add
                    // as well as for Edit, Delete and Recover.
                    errorCodeDataGridUC.IsEditingRow = isEnabled;
                    foreach (DataGridColumn column in errorCodeDataGridUC.errorCodeDataGrid.Columns)
                    {
                        // Sorting while an add is open would reorder the view and move CurrentItem
                        // away from the row being edited.
                        column.CanUserSort = !isEnabled;
                    }

                    generalTab.IsEnabled = !isEnabled;
                    applicationTab.IsEnabled = !isEnabled;
                    trucksTab.IsEnabled = !isEnabled;
                    vesselsTab.IsEnabled = !isEnabled;
                    depotsTab.IsEnabled = !isEnabled;
                    usersTab.IsEnabled = !isEnabled;
                    customersTab.IsEnabled = !isEnabled;
                    hauliersTab.IsEnabled = !isEnabled;

                    // The active/deleted/both filter is locked during an edit. Changing it would
                    // refresh the view and could hide the row being edited.
                    errorCodeEdit.stkpFilterErrorCodes.IsEnabled = !isEnabled;
                    // Save_Helper and Cancel_Helper pass true when leaving edit mode. The fields
                    // therefore end up disabled even when the edit came from Delete or Recover,
                    // which never enabled them.
                    if (includeEditFields)
                    {
                        errorCodeEdit.cboErrorNumber.IsEnabled = isEnabled;
                        errorCodeEdit.errorCodeDescription.IsEnabled = isEnabled;
                    }

                    if (isEnabled == false)
                    {
                        this.errorCodeDataGridUC.errorCodeDataGrid.ToolTip = @"Left click to:
      Edit Selected Error Code DetailsRight click to:
      Add New Error Code
      Delete Selected Error Code Details
";
                    }
                    else
                    {
                        // While editing, the tooltip names right-click as the way to discard
                        // changes. Leaving edit mode restores the browse text set in Page_Loaded.
                        this.errorCodeDataGridUC.errorCodeDataGrid.ToolTip = @"Right click to:
      Discard Error Code Changes - Cancel Edit";
                    }
                    break;
                case 4:
                    truckDataGridUC.IsEditingRow = isEnabled;
                    foreach (DataGridColumn column in truckDataGridUC.truckDataGrid.Columns)
                    {
                        column.CanUserSort = !isEnabled;
                    }

                    generalTab.IsEnabled = !isEnabled;
                    applicationTab.IsEnabled = !isEnabled;
                    errorsTab.IsEnabled = !isEnabled;
                    vesselsTab.IsEnabled = !isEnabled;
                    depotsTab.IsEnabled = !isEnabled;
                    usersTab.IsEnabled = !isEnabled;
                    customersTab.IsEnabled = !isEnabled;
                    hauliersTab.IsEnabled = !isEnabled;

                    truckEdit.stkpFilterTrucks.IsEnabled = !isEnabled;
                    if (includeEditFields)
                    {
                        // Two truck fields are unlocked, tanker ID and registration. These are the
                        // same two bindings Cancel_Helper reloads for trucks.
                        truckEdit.tankerIdNumber.IsEnabled = isEnabled;
                        truckEdit.regNumber.IsEnabled = isEnabled;
                    }

                    if (isEnabled == false)
                    {
                        this.truckDataGridUC.truckDataGrid.ToolTip = @"Left click to:
      Edit Selected Truck DetailsRight click to:
      Add New Truck
      Delete Selected Truck Details
";
                    }
                    else
                    {
                        this.truckDataGridUC.truckDataGrid.ToolTip = @"Right click to:
      Discard Truck Changes - Cancel Edit";
                    }
                    break;
                case 5:
                    vesselDataGridUC.IsEditingRow = isEnabled;
                    foreach (DataGridColumn column in vesselDataGridUC.vesselDataGrid.Columns)
                    {
                        column.CanUserSort = !isEnabled;
                    }

                    generalTab.IsEnabled = !isEnabled;
                    applicationTab.IsEnabled = !isEnabled;
                    errorsTab.IsEnabled = !isEnabled;
                    trucksTab.IsEnabled = !isEnabled;
                    usersTab.IsEnabled = !isEnabled;
                    depotsTab.IsEnabled = !isEnabled;
                    customersTab.IsEnabled = !isEnabled;
                    hauliersTab.IsEnabled = !isEnabled;

                    vesselEdit.stkpFilterVessels.IsEnabled = !isEnabled;
                    if (includeEditFields)
                    {
                        // Vessels unlock three fields: capacity as well as tanker ID and name.
                        vesselEdit.transshipTankerId.IsEnabled = isEnabled;
                        vesselEdit.vesselName.IsEnabled = isEnabled;
                        vesselEdit.vesselCapacity.IsEnabled = isEnabled;
                    }

                    if (isEnabled == false)
                    {
                        this.vesselDataGridUC.vesselDataGrid.ToolTip = @"Left click to:
      Edit Selected Vessel DetailsRight click to:
      Add New Vessel
      Delete Selected Vessel Details
";
                    }
                    else
                    {
                        this.vesselDataGridUC.vesselDataGrid.ToolTip = @"Right click to:
      Discard Vessel Changes - Cancel Edit";
                    }
                    break;
                case 6:
                    depotDataGridUC.IsEditingRow = isEnabled;
                    foreach (DataGridColumn column in depotDataGridUC.depotDataGrid.Columns)
                    {
                        column.CanUserSort = !isEnabled;
                    }

                    generalTab.IsEnabled = !isEnabled;
                    applicationTab.IsEnabled = !isEnabled;
                    errorsTab.IsEnabled = !isEnabled;
                    trucksTab.IsEnabled = !isEnabled;
                    vesselsTab.IsEnabled = !isEnabled;
                    usersTab.IsEnabled = !isEnabled;
                    customersTab.IsEnabled = !isEnabled;
                    hauliersTab.IsEnabled = !isEnabled;

                    depotEdit.stkpFilterDepots.IsEnabled = !isEnabled;
                    if (includeEditFields)
                    {
                        // Depots unlock name, number and email, which are the three bindings
                        // Cancel_Helper reloads for depots.
                        depotEdit.name.IsEnabled = isEnabled;
                        depotEdit.number.IsEnabled = isEnabled;
                        depotEdit.email.IsEnabled = isEnabled;
                    }

                    if (isEnabled == false)
                    {
                        this.depotDataGridUC.depotDataGrid.ToolTip = @"Left click to:
      Edit Selected Depot DetailsRight click to:
      Add New Depot
      Delete Selected Depot
";
                    }
                    else
                    {
                        this.depotDataGridUC.depotDataGrid.ToolTip = @"Right click to:
      Discard Depot Changes - Cancel Edit";
                    }
                    break;
                case 7:
                    customerDataGridUC.IsEditingRow = isEnabled;
                    foreach (DataGridColumn column in customerDataGridUC.customerDataGrid.Columns)
                    {
                        column.CanUserSort = !isEnabled;
                    }

                    generalTab.IsEnabled = !isEnabled;
                    applicationTab.IsEnabled = !isEnabled;
                    errorsTab.IsEnabled = !isEnabled;
                    trucksTab.IsEnabled = !isEnabled;
                    vesselsTab.IsEnabled = !isEnabled;
                    usersTab.IsEnabled = !isEnabled;
                    depotsTab.IsEnabled = !isEnabled;
                    hauliersTab.IsEnabled = !isEnabled;

                    customerEdit.stkpFilterCustomers.IsEnabled = !isEnabled;
                    if (includeEditFields)
                    {
                        // Customers unlock two fields, name and number.
                        customerEdit.custName.IsEnabled = isEnabled;
                        customerEdit.custNumber.IsEnabled = isEnabled;
                    }

                    if (isEnabled == false)
                    {
                        this.customerDataGridUC.customerDataGrid.ToolTip = @"Left click to:
      Edit Selected Customer DetailsRight click to:
      Add New Customer
      Delete Selected Customer Details
";
                    }
                    else
                    {
                        this.customerDataGridUC.customerDataGrid.ToolTip = @"Right click to:
      Discard Customer Changes - Cancel Edit";
                    }
                    break;
                case 8:
                    haulierDataGridUC.IsEditingRow = isEnabled;
                    foreach (DataGridColumn column in haulierDataGridUC.haulierDataGrid.Columns)
                    {
                        column.CanUserSort = !isEnabled;
                    }

                    generalTab.IsEnabled = !isEnabled;
                    applicationTab.IsEnabled = !isEnabled;
                    errorsTab.IsEnabled = !isEnabled;
                    trucksTab.IsEnabled = !isEnabled;
                    vesselsTab.IsEnabled = !isEnabled;
                    usersTab.IsEnabled = !isEnabled;
                    depotsTab.IsEnabled = !isEnabled;
                    customersTab.IsEnabled = !isEnabled;

                    haulierEdit.stkpFilterHauliers.IsEnabled = !isEnabled;
                    if (includeEditFields)
                    {
                        // Hauliers have a single editable field, the name.
                        haulierEdit.haulierName.IsEnabled = isEnabled;
                    }

                    if (isEnabled == false)
                    {
                        this.haulierDataGridUC.haulierDataGrid.ToolTip = @"Left click to:
      Edit Selected Haulier DetailsRight click to:
      Add New Haulier
      Delete Selected Haulier
";
                    }
                    else
                    {
                        this.haulierDataGridUC.haulierDataGrid.ToolTip = @"Right click to:
      Discard Haulier Changes - Cancel Edit";
                    }
                    break;
                case 9:
                    userDataGridUC.IsEditingRow = isEnabled;

                    foreach (DataGridColumn column in userDataGridUC.userDataGrid.Columns)
                    {
                        column.CanUserSort = !isEnabled;
                    }

                    generalTab.IsEnabled = !isEnabled;
                    applicationTab.IsEnabled = !isEnabled;
                    errorsTab.IsEnabled = !isEnabled;
                    trucksTab.IsEnabled = !isEnabled;
                    vesselsTab.IsEnabled = !isEnabled;
                    depotsTab.IsEnabled = !isEnabled;
                    customersTab.IsEnabled = !isEnabled;
                    hauliersTab.IsEnabled = !isEnabled;

                    // On the user tab, the login-module checkbox is locked along with the other
                    // tabs during an edit and unlocked again when the edit ends.
                    this.enableUserLoginModule.IsEnabled = !isEnabled;
                    if (includeEditFields)
                    {
                        this.userEdit.userNameUC.firstName.IsEnabled = isEnabled;
                        userEdit.userNameUC.lastName.IsEnabled = isEnabled;
                        userEdit.userNameUC.email.IsEnabled = isEnabled;
                        userEdit.password.IsEnabled = isEnabled;
                        userEdit.confirmPassword.IsEnabled = isEnabled;
                        userEdit.passwordHint.IsEnabled = isEnabled;
                    }

                    if (isEnabled == false)
                    {
                        // Outside edit mode, the user grid's tooltip mentions delete only when the
                        // selected row is not the first one.
                        if (userDataGridUC.userDataGrid.SelectedIndex != 0)
                        {
                            this.userDataGridUC.userDataGrid.ToolTip = @"Right click to:
      Add New User
      Delete Selected User Details";
                        }
                        else
                        {
                            this.userDataGridUC.userDataGrid.ToolTip = @"Right click to:
      Add New User";
                        }
                    }
                    else
                    {
                        this.userDataGridUC.userDataGrid.ToolTip = @"Right click to:
      Discard User Changes - Cancel Edit";
                    }
                    break;
            }
            // IsEditAddMode is set after the switch, so it changes even when the tab index matched
            // no case.
            this.IsEditAddMode = isEnabled;
        }
        /// <summary>
        /// Revert undoes the current add or edit on the active tab. CancelEdit restores the item's
        /// values first. UpdateTarget then reloads the edit controls, whose bindings may hold typed
        /// text the item never received. CancelNew removes an unsaved new row. Refresh re-applies
        /// the filter, and focus returns to the grid.
        /// </summary>
        public void Cancel_Helper()
        {
            // A ListCollectionView has at most one add or edit open at a time, so at most one of
            // CancelEdit and CancelNew acts. The UpdateTarget block still runs for an add, because
            // EditAddMode sets IsEditingRow for Add too.
            int tabindx = preferenceTabs.SelectedIndex;
            switch (tabindx)
            {
                case 3:
                    if (ErrorCodesView.IsEditingItem)
                    {
                        ErrorCodesView.CancelEdit();
                    }
                    if (errorCodeDataGridUC.IsEditingRow)
                    {
                        // The combo binds SelectedValue, so reloading that binding restores the
                        // stored number in the selection. The description reloads through its Text
                        // binding.
                        errorCodeEdit.cboErrorNumber.GetBindingExpression(ComboBox.SelectedValueProperty).UpdateTarget();
                        errorCodeEdit.errorCodeDescription.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                    }
                    if (ErrorCodesView.IsAddingNew)
                    {
                        ErrorCodesView.CancelNew();
                    }
                    // EditAddMode also switches on SelectedIndex. That works here because the
                    // other tabs are still locked, so the index is still the tab the edit was
                    // opened on.
                    EditAddMode(false, true);
                    // Refresh re-applies the view's filter and sort. A row whose delete or recover
                    // was cancelled is therefore placed wherever the filter puts its restored
                    // flag.
                    ErrorCodesView.Refresh();
                    this.errorCodeDataGridUC.errorCodeDataGrid.Focus();
                    Keyboard.Focus(this.errorCodeDataGridUC.errorCodeDataGrid);
                    break;
                case 4:
                    if (TrucksView.IsEditingItem)
                    {
                        TrucksView.CancelEdit();
                    }
                    if (truckDataGridUC.IsEditingRow)
                    {
                        // UpdateTarget on the up-down's Value binding resets a number that was
                        // typed but not yet committed.
                        this.truckEdit.tankerIdNumber.GetBindingExpression(Xceed.Wpf.Toolkit.IntegerUpDown.ValueProperty).UpdateTarget();
                        this.truckEdit.regNumber.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                    }
                    if (TrucksView.IsAddingNew)
                    {
                        TrucksView.CancelNew();
                    }
                    EditAddMode(false, true);
                    TrucksView.Refresh();
                    this.truckDataGridUC.truckDataGrid.Focus();
                    break;
                case 5:
                    if (VesselsView.IsEditingItem)
                    {
                        VesselsView.CancelEdit();
                    }
                    if (vesselDataGridUC.IsEditingRow)
                    {
                        this.vesselEdit.transshipTankerId.GetBindingExpression(Xceed.Wpf.Toolkit.IntegerUpDown.ValueProperty).UpdateTarget();
                        this.vesselEdit.vesselName.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                    }
                    if (VesselsView.IsAddingNew)
                    {
                        VesselsView.CancelNew();
                    }
                    EditAddMode(false, true);
                    VesselsView.Refresh();
                    this.vesselDataGridUC.vesselDataGrid.Focus();
                    Keyboard.Focus(this.vesselDataGridUC.vesselDataGrid);
                    break;
                case 6:
                    if (DepotsView.IsEditingItem)
                    {
                        DepotsView.CancelEdit();
                    }
                    if (depotDataGridUC.IsEditingRow)
                    {
                        this.depotEdit.name.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                        this.depotEdit.number.GetBindingExpression(Xceed.Wpf.Toolkit.IntegerUpDown.ValueProperty).UpdateTarget();
                        this.depotEdit.email.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                    }
                    if (DepotsView.IsAddingNew)
                    {
                        DepotsView.CancelNew();
                    }
                    EditAddMode(false, true);
                    DepotsView.Refresh();
                    this.depotDataGridUC.depotDataGrid.Focus();
                    Keyboard.Focus(this.depotDataGridUC.depotDataGrid);
                    break;
                case 7:
                    if (CustomersView.IsEditingItem)
                    {
                        CustomersView.CancelEdit();
                    }
                    if (customerDataGridUC.IsEditingRow)
                    {
                        this.customerEdit.custName.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                        this.customerEdit.custNumber.GetBindingExpression(Xceed.Wpf.Toolkit.IntegerUpDown.ValueProperty).UpdateTarget();
                    }
                    if (CustomersView.IsAddingNew)
                    {
                        CustomersView.CancelNew();
                    }
                    EditAddMode(false, true);
                    CustomersView.Refresh();
                    this.customerDataGridUC.customerDataGrid.Focus();
                    Keyboard.Focus(this.customerDataGridUC.customerDataGrid);
                    break;
                case 8:
                    if (HauliersView.IsEditingItem)
                    {
                        HauliersView.CancelEdit();
                    }
                    if (haulierDataGridUC.IsEditingRow)
                    {
                        this.haulierEdit.haulierName.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                    }
                    if (HauliersView.IsAddingNew)
                    {
                        HauliersView.CancelNew();
                    }
                    EditAddMode(false, true);
                    HauliersView.Refresh();
                    haulierDataGridUC.haulierDataGrid.Focus();
                    Keyboard.Focus(this.haulierDataGridUC.haulierDataGrid);
                    break;
                case 9:
                    // usersView is used without a null check, because Revert is only enabled on
                    // this tab after usersView has been set.
                    if (usersView.IsEditingItem)
                    {
                        usersView.CancelEdit();
                    }
                    if (userDataGridUC.IsEditingRow)
                    {
                        userEdit.userNameUC.email.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                        // The password boxes bind through PasswordBoxAssistant.BoundPassword, so
                        // that property is the one refreshed from the item.
                        userEdit.password.GetBindingExpression(PasswordBoxAssistant.BoundPassword).UpdateTarget();
                        userEdit.confirmPassword.GetBindingExpression(PasswordBoxAssistant.BoundPassword).UpdateTarget();
                        userEdit.userNameUC.firstName.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                        userEdit.userNameUC.lastName.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                        userEdit.passwordHint.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                    }
                    if (usersView.IsAddingNew)
                    {
                        usersView.CancelNew();
                    }
                    EditAddMode(false, true);
                    usersView.Refresh();
                    userDataGridUC.userDataGrid.Focus();
                    Keyboard.Focus(this.userDataGridUC.userDataGrid);
                    // Clears any leftover validation error on the confirm box, so the next row
                    // does not open with it flagged.
                    removeConfirmPasswordError();
                    break;
            }
        }
        /// <summary>
        /// Mirrors the default scale into the launcher's resize control. IsLoaded skips the value
        /// set during initial binding.
        /// </summary>
        private void defaultWindowScaleUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            Xceed.Wpf.Toolkit.IntegerUpDown iud = sender as Xceed.Wpf.Toolkit.IntegerUpDown;
            if (iud.IsLoaded)
                Mlf.resizeControl.uiIntergerUpDown.Value = iud.Value;
        }

        //Force the selected datagrid row to obtain focus
        public void selectDataGridRowHelper(DataGrid dataGrid)
        {
            // With no selection, the first row is selected. That keeps the GetRow call below
            // inside the list.
            if (dataGrid.SelectedIndex < 0)
            {
                dataGrid.SelectedIndex = 0;
            }

            DataGridRow dataGridRow = DataGridHelper.GetRow(dataGrid, dataGrid.SelectedIndex);
            // GetRow can return null when the row has not been generated yet, for example when it
            // is scrolled out of a virtualised grid. Focus is then left unchanged.
            if (dataGridRow != null)
            {
                // Focusing the row container gives that row keyboard focus, so arrow keys continue
                // from it.
                dataGridRow.Focus();
            }
        }
        private void removePasswordError()
        {
            // GetBindingExpression returns null if the box has no BoundPassword binding. HasError
            // below assumes the binding is present.
            BindingExpression exp = this.userEdit.password.GetBindingExpression(LanviTia.Generic.Infastructure.PasswordBoxAssistant.BoundPassword);
            if (exp.HasError)
            {
                // ClearInvalid removes the binding's validation errors without touching the bound
                // value. The error display on the password box stays clear until the binding
                // validates again.
                System.Windows.Controls.Validation.ClearInvalid(exp);
            }
        }
        private void removeConfirmPasswordError()
        {
            BindingExpression exp = this.userEdit.confirmPassword.GetBindingExpression(LanviTia.Generic.Infastructure.PasswordBoxAssistant.BoundPassword);
            // Same steps as removePasswordError, applied to the confirm box. Cancel_Helper calls
            // it after a user add or edit is reverted.
            if (exp.HasError)
            {
                System.Windows.Controls.Validation.ClearInvalid(exp);
            }
        }
        /// <summary>
        /// True disables the listed tabs and false enables them. Customers and
        /// hauliers are not affected.
        /// </summary>
        public void disableDataTabs(bool disable)
        {
            errorsTab.IsEnabled = !disable;
            trucksTab.IsEnabled = !disable;
            vesselsTab.IsEnabled = !disable;
            depotsTab.IsEnabled = !disable;
            usersTab.IsEnabled = !disable;
        }

        public System.Windows.Media.ImageSource ImageSource_FromFile(string strFullyQualifiedFilename)
        {
            // The BitmapImage is built between BeginInit and EndInit. Any exception, whether from
            // a null path, a malformed URI or EndInit, is sent through ErrorEmail.SendError and
            // the image is still returned, so callers always get a non-null ImageSource.
            System.Windows.Media.Imaging.BitmapImage img = new System.Windows.Media.Imaging.BitmapImage();
            try
            {
                img.BeginInit();
                img.UriSource = new Uri("file:///" + strFullyQualifiedFilename.Replace(@"\", "/"));
                img.EndInit();
            }
            catch (Exception ex)
            {
                LanviTia.Generic.Business.Services.ErrorEmail.SendError(ex);
            }
            return img;
        }
        #endregion

        #region View Source Filters
        /// <summary>
        /// The filters read the radio buttons on the edit control. "Both" shows every row, "active"
        /// only rows not deleted, and any other choice only deleted rows. Items of the wrong type
        /// are never shown. The radio buttons only take effect when the view is refreshed.
        /// </summary>
        private void ErrorCodesViewSource_Filter(object sender, FilterEventArgs e)
        {
            // Example: with "active" checked, an ErrorCode with IsDeleted true is rejected; with
            // neither "both" nor "active" checked, the same row is accepted. e.Accepted is set in
            // every branch, so the result never depends on its incoming value.
            var ec = e.Item as ErrorCode;
            if (ec != null)
            {
                // IsChecked is a bool?, so == true treats an indeterminate null like unchecked,
                // which falls through to the next test.
                if (this.errorCodeEdit.rbBothErrorCodes.IsChecked == true)
                {
                    e.Accepted = true;
                }
                else if (this.errorCodeEdit.rbActiveErrorCodes.IsChecked == true)
                {
                    if (ec.IsDeleted == false)
                    {
                        e.Accepted = true;
                    }
                    else
                    {
                        e.Accepted = false;
                    }
                }
                else
                {
                    if (ec.IsDeleted == true)
                    {
                        e.Accepted = true;
                    }
                    else
                    {
                        e.Accepted = false;
                    }
                }
            }
            else
            {
                e.Accepted = false;
            }
        }
        private void TrucksViewSource_Filter(object sender, FilterEventArgs e)
        {
            // Applies the same three-way rule as the error-code filter, read from the truck radio
            // buttons.
            var t = e.Item as Truck;
            if (t != null)
            {
                if (this.truckEdit.rbBothTrucks.IsChecked == true)
                {
                    e.Accepted = true;
                }
                else if (this.truckEdit.rbActiveTrucks.IsChecked == true)
                {
                    if (t.IsDeleted == false)
                    {
                        e.Accepted = true;
                    }
                    else
                    {
                        e.Accepted = false;
                    }
                }
                else
                {
                    if (t.IsDeleted == true)
                    {
                        e.Accepted = true;
                    }
                    else
                    {
                        e.Accepted = false;
                    }
                }
            }
            else
            {
                e.Accepted = false;
            }
        }
        private void VesselsViewSource_Filter(object sender, FilterEventArgs e)
        {
            // Applies the same three-way rule, read from the vessel radio buttons.
            var v = e.Item as Vessel;
            if (v != null)
            {
                if (this.vesselEdit.rbBothVessels.IsChecked == true)
                {
                    e.Accepted = true;
                }
                else if (this.vesselEdit.rbActiveVessels.IsChecked == true)
                {
                    if (v.IsDeleted == false)
                    {
                        e.Accepted = true;
                    }
                    else
                    {
                        e.Accepted = false;
                    }
                }
                else
                {
                    if (v.IsDeleted == true)
                    {
                        e.Accepted = true;
                    }
                    else
                    {
                        e.Accepted = false;
                    }
                }
            }
            else
            {
                e.Accepted = false;
            }
        }
        private void DepotsViewSource_Filter(object sender, FilterEventArgs e)
        {
            // Applies the same three-way rule, read from the depot radio buttons.
            var d = e.Item as Depot;
            if (d != null)
            {
                if (this.depotEdit.rbBothDepots.IsChecked == true)
                {
                    e.Accepted = true;
                }
                else if (this.depotEdit.rbActiveDepots.IsChecked == true)
                {
                    if (d.IsDeleted == false)
                    {
                        e.Accepted = true;
                    }
                    else
                    {
                        e.Accepted = false;
                    }
                }
                else
                {
                    if (d.IsDeleted == true)
                    {
                        e.Accepted = true;
                    }
                    else
                    {
                        e.Accepted = false;
                    }
                }
            }
            else
            {
                e.Accepted = false;
            }
        }
        /// <summary>
        /// Users have no filter choice: deleted users are always hidden from the grid.
        /// </summary>
        private void UsersViewSource_Filter(object sender, FilterEventArgs e)
        {
            var u = e.Item as User;

            // No radio button is read here, so the result depends only on the user's IsDeleted
            // flag. A user deleted through Save drops out at the next Refresh.
            if (u != null)
            {
                if (u.IsDeleted == false)
                {
                    e.Accepted = true;
                }
                else
                {
                    e.Accepted = false;
                }
            }
            else
            {
                e.Accepted = false;
            }
        }
        private void CustomersViewSource_Filter(object sender, FilterEventArgs e)
        {
            // Applies the same three-way rule using CustIsDeleted and the customer radio buttons.
            var c = e.Item as Customer;
            if (c != null)
            {
                if (this.customerEdit.rbBothCustomers.IsChecked == true)
                {
                    e.Accepted = true;
                }
                else if (this.customerEdit.rbActiveCustomers.IsChecked == true)
                {
                    if (c.CustIsDeleted == false)
                    {
                        e.Accepted = true;
                    }
                    else
                    {
                        e.Accepted = false;
                    }
                }
                else
                {
                    if (c.CustIsDeleted == true)
                    {
                        e.Accepted = true;
                    }
                    else
                    {
                        e.Accepted = false;
                    }
                }
            }
            else
            {
                e.Accepted = false;
            }
        }
        private void HauliersViewSource_Filter(object sender, FilterEventArgs e)
        {
            // Applies the same three-way rule using HaulierIsDeleted and the haulier radio
            // buttons.
            var hc = e.Item as Haulier;
            if (hc != null)
            {
                if (this.haulierEdit.rbBothHauliers.IsChecked == true)
                {
                    e.Accepted = true;
                }
                else if (this.haulierEdit.rbActiveHauliers.IsChecked == true)
                {
                    if (hc.HaulierIsDeleted == false)
                    {
                        e.Accepted = true;
                    }
                    else
                    {
                        e.Accepted = false;
                    }
                }
                else
                {
                    if (hc.HaulierIsDeleted == true)
                    {
                        e.Accepted = true;
                    }
                    else
                    {
                        e.Accepted = false;
                    }
                }
            }
            else
            {
                e.Accepted = false;
            }
        }
        #endregion

        /// <summary>
        /// After the server list closes, focus moves on to the next control so keyboard entry
        /// continues without an extra Tab.
        /// </summary>
        private void cboAvailableServers_DropDownClosed(object sender, EventArgs e)
        {
            cComboBox cb = sender as cComboBox;
            cb.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        internal void Save_Helper()
        {
            // The wait cursor is cleared at the end of the method. Each early "break" only leaves
            // the switch, so the cursor is still reset whichever path is taken.
            Mouse.OverrideCursor = Cursors.Wait;
            // The switch picks the tab being saved. While an add or edit is open the other tabs
            // are locked, so the index is the tab the edit was opened on.
            int tabindx = preferenceTabs.SelectedIndex;
            switch (tabindx)
            {
                case 3:
                    // The grid takes focus before validation, so any edit field whose binding uses
                    // the default LostFocus trigger writes its pending text to the item first.
                    this.errorCodeDataGridUC.errorCodeDataGrid.Focus();
                    Keyboard.Focus(this.errorCodeDataGridUC.errorCodeDataGrid);

                    // Save runs in a fixed order: the edit control validates first. If nothing
                    // changed, the edit is cancelled instead of saved. Otherwise the record is
                    // written through the service, the ID it returns goes back onto the item, the
                    // view commits, and edit mode ends. Every tab case below follows this order,
                    // so a change in one case should be matched in the others.
                    if (this.errorCodeEdit.Save_Helper())
                    {
                        // A new service instance is created for each save.
                        ErrorCodeService ecs = new ErrorCodeService(true);

                        // An edit with no changes since BeginEdit goes through Cancel_Helper
                        // rather than a save. This avoids a database write for an unchanged row
                        // and still leaves edit mode.
                        if (ErrorCodesView.IsEditingItem && ((ErrorCode)ErrorCodesView.CurrentEditItem).NoBeginChangesExist())
                        {
                            Cancel_Helper();
                            break;
                        }
                        else
                        {
                            // Error codes have no duplicate check. The edit control's validation
                            // is the only test before the write.
                            if (ErrorCodesView.IsAddingNew)
                            {
                                ((ErrorCode)ErrorCodesView.CurrentAddItem).ErrorCodeID = ecs.Save((ErrorCode)ErrorCodesView.CurrentAddItem);
                                // CommitNew ends the add transaction and clears IsAddingNew, which
                                // re-enables Add and the navigation commands.
                                ErrorCodesView.CommitNew();
                            }
                            else if (ErrorCodesView.IsEditingItem)
                            {
                                ((ErrorCode)ErrorCodesView.CurrentEditItem).ErrorCodeID = ecs.Save((ErrorCode)ErrorCodesView.CurrentEditItem);
                                // CommitEdit ends the edit transaction that Edit, Delete or
                                // Recover opened and keeps the values just written.
                                ErrorCodesView.CommitEdit();
                            }

                            // EditAddMode runs only after the commit, so if the service's Save
                            // throws, the row stays in add or edit mode.
                            EditAddMode(false, true);
                            ErrorCodesView.Refresh();
                            if (this.errorCodeDataGridUC.errorCodeDataGrid.Items.CurrentItem != null)
                            {
                                this.errorCodeDataGridUC.errorCodeDataGrid.ScrollIntoView(this.errorCodeDataGridUC.errorCodeDataGrid.Items.CurrentItem);
                            }
                        }
                    }
                    break;
                case 4:
                    this.truckDataGridUC.truckDataGrid.Focus();
                    Keyboard.Focus(this.truckDataGridUC.truckDataGrid);
                    if (this.truckEdit.Save_Helper())
                    {
                        TruckService ts = new TruckService(true);

                        if (TrucksView.IsEditingItem && ((Truck)TrucksView.CurrentEditItem).NoBeginChangesExist())
                        {
                            Cancel_Helper();
                            break;
                        }
                        else
                        {
                            // DeletedChanged is true when this edit only flipped the soft-delete
                            // flag. That happens through Delete or Recover, which both open an
                            // edit before setting the flag.
                            bool deleted = false;
                            if (TrucksView.IsEditingItem)
                            {
                                deleted = ((Truck)TrucksView.CurrentEditItem).DeletedChanged();
                            }

                            bool foundDup = false;

                            // The duplicate check is skipped when the delete flag changed. A truck
                            // can then be soft-deleted or recovered even if another row shares its
                            // registration or tanker ID.
                            if (!deleted)
                            {
                                if (TrucksView.IsEditingItem)
                                {
                                    // CheckForDuplicates receives the edited truck object itself,
                                    // not the text in the controls.
                                    foundDup = ts.CheckForDuplicates((Truck)TrucksView.CurrentEditItem);
                                }
                                else if (TrucksView.IsAddingNew)
                                {
                                    foundDup = ts.CheckForDuplicates((Truck)TrucksView.CurrentAddItem);
                                }
                            }

                            // On a duplicate the row stays in add or edit mode. The user can
                            // correct the values or use Revert.
                            if (foundDup)
                            {
                                // The message quotes the edit controls' text, so it shows what the
                                // user entered.
                                MessageBoxHelper.ShowOk(Mlf, $"Truck '{this.truckEdit.regNumber.Text}' OR TankerIdNumber '{this.truckEdit.tankerIdNumber.Text}' Already Exists.{Environment.NewLine}{Environment.NewLine}Changes cannot be saved.", LanviTia.Generic.Infastructure.Forms.MessageBoxType.Warning);
                                break;
                            }

                            // The ID returned by Save is written back before CommitNew. That makes
                            // it positive, so the Edit and Delete checks, which require ID > 0,
                            // accept the new row.
                            if (TrucksView.IsAddingNew)
                            {
                                ((Truck)TrucksView.CurrentAddItem).TruckID = ts.Save((Truck)TrucksView.CurrentAddItem);
                                TrucksView.CommitNew();
                            }
                            else if (TrucksView.IsEditingItem)
                            {
                                ((Truck)TrucksView.CurrentEditItem).TruckID = ts.Save((Truck)TrucksView.CurrentEditItem);
                                TrucksView.CommitEdit();
                            }

                            EditAddMode(false, true);
                            // Refresh re-runs the filter. A row that has just been soft-deleted
                            // drops out of the view when "active only" is selected.
                            TrucksView.Refresh();
                            if (this.truckDataGridUC.truckDataGrid.Items.CurrentItem != null)
                            {
                                this.truckDataGridUC.truckDataGrid.ScrollIntoView(this.truckDataGridUC.truckDataGrid.Items.CurrentItem);
                            }
                        }
                    }
                    break;
                case 5:
                    this.vesselDataGridUC.vesselDataGrid.Focus();
                    Keyboard.Focus(this.vesselDataGridUC.vesselDataGrid);
                    if (this.vesselEdit.Save_Helper())
                    {
                        // Vessel saves follow the truck steps, with VesselService and VesselID in
                        // place of the truck types.
                        VesselService vs = new VesselService(true);

                        if (VesselsView.IsEditingItem && ((Vessel)VesselsView.CurrentEditItem).NoBeginChangesExist())
                        {
                            Cancel_Helper();
                            break;
                        }
                        else
                        {
                            bool deleted = false;
                            if (VesselsView.IsEditingItem)
                            {
                                deleted = ((Vessel)VesselsView.CurrentEditItem).DeletedChanged();
                            }

                            bool foundDup = false;

                            // Same rule as trucks: a delete-flag change skips the duplicate check
                            // on vessel name and transship tanker ID.
                            if (!deleted)
                            {
                                if (VesselsView.IsEditingItem)
                                {
                                    foundDup = vs.CheckForDuplicates((Vessel)VesselsView.CurrentEditItem);
                                }
                                else if (VesselsView.IsAddingNew)
                                {
                                    foundDup = vs.CheckForDuplicates((Vessel)VesselsView.CurrentAddItem);
                                }
                            }

                            if (foundDup)
                            {
                                // As for trucks, a duplicate leaves the vessel row open for
                                // correction or Revert.
                                MessageBoxHelper.ShowOk(Mlf, $"Vessel '{this.vesselEdit.vesselName.Text}' OR TransshipTankerId '{this.vesselEdit.transshipTankerId.Text}' Already Exists.{Environment.NewLine}{Environment.NewLine}Changes cannot be saved.", LanviTia.Generic.Infastructure.Forms.MessageBoxType.Warning);
                                break;
                            }

                            if (VesselsView.IsAddingNew)
                            {
                                ((Vessel)VesselsView.CurrentAddItem).VesselID = vs.Save((Vessel)VesselsView.CurrentAddItem);
                                VesselsView.CommitNew();
                            }
                            else if (VesselsView.IsEditingItem)
                            {
                                ((Vessel)VesselsView.CurrentEditItem).VesselID = vs.Save((Vessel)VesselsView.CurrentEditItem);
                                VesselsView.CommitEdit();
                            }

                            EditAddMode(false, true);
                            VesselsView.Refresh();
                            if (this.vesselDataGridUC.vesselDataGrid.Items.CurrentItem != null)
                            {
                                this.vesselDataGridUC.vesselDataGrid.ScrollIntoView(this.vesselDataGridUC.vesselDataGrid.Items.CurrentItem);
                            }
                        }
                    }
                    break;
                case 6:
                    this.depotDataGridUC.depotDataGrid.Focus();
                    Keyboard.Focus(this.depotDataGridUC.depotDataGrid);
                    // The depot edit control validates with true here. CanSave_Helper passes false
                    // for the same check.
                    if (this.depotEdit.Save_Helper(true))
                    {
                        DepotService ds = new DepotService(true);

                        if (DepotsView.IsEditingItem && ((Depot)DepotsView.CurrentEditItem).NoBeginChangesExist())
                        {
                            Cancel_Helper();
                            break;
                        }
                        else
                        {
                            bool deleted = false;
                            if (DepotsView.IsEditingItem)
                            {
                                deleted = ((Depot)DepotsView.CurrentEditItem).DeletedChanged();
                            }

                            bool foundDup = false;

                            // Same rule as trucks: a delete-flag change skips the duplicate check
                            // on depot number.
                            if (!deleted)
                            {
                                if (DepotsView.IsEditingItem)
                                {
                                    foundDup = ds.CheckForDuplicates((Depot)DepotsView.CurrentEditItem);
                                }
                                else if (DepotsView.IsAddingNew)
                                {
                                    foundDup = ds.CheckForDuplicates((Depot)DepotsView.CurrentAddItem);
                                }
                            }

                            if (foundDup)
                            {
                                // The depot warning quotes only the number field.
                                MessageBoxHelper.ShowOk(Mlf, $"Depot Number '{this.depotEdit.number.Text}' Already Exists.{Environment.NewLine}{Environment.NewLine}Changes cannot be saved.", LanviTia.Generic.Infastructure.Forms.MessageBoxType.Warning);
                                break;
                            }

                            if (DepotsView.IsAddingNew)
                            {
                                ((Depot)DepotsView.CurrentAddItem).DepotID = ds.Save((Depot)DepotsView.CurrentAddItem);
                                DepotsView.CommitNew();
                            }
                            else if (DepotsView.IsEditingItem)
                            {
                                ((Depot)DepotsView.CurrentEditItem).DepotID = ds.Save((Depot)DepotsView.CurrentEditItem);
                                DepotsView.CommitEdit();
                            }

                            EditAddMode(false, true);
                            DepotsView.Refresh();
                            if (this.depotDataGridUC.depotDataGrid.Items.CurrentItem != null)
                            {
                                this.depotDataGridUC.depotDataGrid.ScrollIntoView(this.depotDataGridUC.depotDataGrid.Items.CurrentItem);
                            }
                        }
                    }
                    break;
                case 7:
                    this.customerDataGridUC.customerDataGrid.Focus();
                    Keyboard.Focus(this.customerDataGridUC.customerDataGrid);

                    if (this.customerEdit.Save_Helper())
                    {
                        // Customer saves follow the truck steps, with CustomerService and
                        // CustomerID.
                        CustomerService cs = new CustomerService(true);

                        if (CustomersView.IsEditingItem && ((Customer)CustomersView.CurrentEditItem).NoBeginChangesExist())
                        {
                            Cancel_Helper();
                            break;
                        }
                        else
                        {
                            bool deleted = false;
                            if (CustomersView.IsEditingItem)
                            {
                                deleted = ((Customer)CustomersView.CurrentEditItem).DeletedChanged();
                            }

                            bool foundDup = false;

                            // Same rule as trucks: a delete-flag change skips the duplicate check
                            // on customer number.
                            if (!deleted)
                            {
                                if (CustomersView.IsEditingItem)
                                {
                                    foundDup = cs.CheckForDuplicates((Customer)CustomersView.CurrentEditItem);
                                }
                                else if (CustomersView.IsAddingNew)
                                {
                                    foundDup = cs.CheckForDuplicates((Customer)CustomersView.CurrentAddItem);
                                }
                            }

                            if (foundDup)
                            {
                                MessageBoxHelper.ShowOk(Mlf, $"Customer Number '{this.customerEdit.custNumber.Text}' Already Exists.{Environment.NewLine}{Environment.NewLine}Changes cannot be saved.", LanviTia.Generic.Infastructure.Forms.MessageBoxType.Warning);
                                break;
                            }

                            if (CustomersView.IsAddingNew)
                            {
                                ((Customer)CustomersView.CurrentAddItem).CustomerID = cs.Save((Customer)CustomersView.CurrentAddItem);
                                CustomersView.CommitNew();
                            }
                            else if (CustomersView.IsEditingItem)
                            {
                                ((Customer)CustomersView.CurrentEditItem).CustomerID = cs.Save((Customer)CustomersView.CurrentEditItem);
                                CustomersView.CommitEdit();
                            }

                            EditAddMode(false, true);
                            CustomersView.Refresh();
                            if (this.customerDataGridUC.customerDataGrid.Items.CurrentItem != null)
                            {
                                this.customerDataGridUC.customerDataGrid.ScrollIntoView(this.customerDataGridUC.customerDataGrid.Items.CurrentItem);
                            }
                        }
                    }
                    break;
                case 8:
                    this.haulierDataGridUC.haulierDataGrid.Focus();
                    Keyboard.Focus(this.haulierDataGridUC.haulierDataGrid);
                    // The haulier tab goes straight from validation to Save. There is no
                    // CheckForDuplicates call on this tab.
                    if (this.haulierEdit.Save_Helper(false))
                    {
                        HaulierService hs = new HaulierService(true);

                        if (HauliersView.IsEditingItem && ((Haulier)HauliersView.CurrentEditItem).NoBeginChangesExist())
                        {
                            Cancel_Helper();
                            break;
                        }
                        else
                        {
                            // The haulier delete flag is read here, but nothing below depends on
                            // it.
                            bool deleted = false;
                            if (HauliersView.IsEditingItem)
                            {
                                deleted = ((Haulier)HauliersView.CurrentEditItem).DeletedChanged();
                            }

                            // With no duplicate check on this tab, a haulier add or edit that
                            // passes validation and has changes is written directly.
                            if (HauliersView.IsAddingNew)
                            {
                                ((Haulier)HauliersView.CurrentAddItem).HaulierID = hs.Save((Haulier)HauliersView.CurrentAddItem);
                                HauliersView.CommitNew();
                            }
                            else if (HauliersView.IsEditingItem)
                            {
                                ((Haulier)HauliersView.CurrentEditItem).HaulierID = hs.Save((Haulier)HauliersView.CurrentEditItem);
                                HauliersView.CommitEdit();
                            }

                            EditAddMode(false, true);
                            HauliersView.Refresh();
                            if (this.haulierDataGridUC.haulierDataGrid.Items.CurrentItem != null)
                            {
                                this.haulierDataGridUC.haulierDataGrid.ScrollIntoView(this.haulierDataGridUC.haulierDataGrid.Items.CurrentItem);
                            }
                        }
                    }
                    break;
                case 9:
                    userDataGridUC.userDataGrid.Focus();
                    Keyboard.Focus(this.userDataGridUC.userDataGrid);
                    if (this.userEdit.Save_Helper())
                    {
                        // User saves use UserService and differ from the other tabs in three ways.
                        // A duplicate leaves the row open without a break, a deleted user goes to
                        // Delete, and PasswordChanged is reset at the end.
                        UserService us = new UserService(true);

                        if (usersView.IsEditingItem && ((User)usersView.CurrentEditItem).NoBeginChangesExist())
                        {
                            Cancel_Helper();
                            break;
                        }
                        else
                        {
                            bool deleted = false;
                            if (usersView.IsEditingItem)
                            {
                                deleted = ((User)usersView.CurrentEditItem).DeletedChanged();
                            }

                            bool foundDup = false;

                            // Both checks can run for users. If the view is adding, the second
                            // result replaces the first.
                            if (!deleted)
                            {
                                if (usersView.IsEditingItem)
                                {
                                    foundDup = us.CheckForDuplicates((User)usersView.CurrentEditItem);
                                }

                                if (usersView.IsAddingNew)
                                {
                                    foundDup = us.CheckForDuplicates((User)usersView.CurrentAddItem);
                                }
                            }

                            if (foundDup)
                            {
                                // This warning passes 5000 as an extra argument to ShowOk. Only
                                // the user tab does this.
                                MessageBoxHelper.ShowOk(Mlf, $"Duplicate User email?{Environment.NewLine}{Environment.NewLine}{this.userEdit.userNameUC.email.Text + " " + userEdit.fullName.Text}{Environment.NewLine}Changes cannot be saved. ", LanviTia.Generic.Infastructure.Forms.MessageBoxType.Warning, 5000);
                            }
                            else
                            {
                                // User saves run only when no duplicate email was found. Otherwise
                                // the row stays open for correction.
                                if (usersView.IsAddingNew)
                                {
                                    ((User)usersView.CurrentAddItem).UserID = us.Save((User)usersView.CurrentAddItem);
                                    // The new user's ID from Save is stored before CommitNew, so
                                    // the ID test in cmdDelete_CanExecute sees the stored value.
                                    usersView.CommitNew();
                                }
                                else if (usersView.IsEditingItem)
                                {
                                    // A user marked deleted is passed to Delete instead of Save.
                                    // On this tab, unlike the others, the ID returned by an edit
                                    // save is not stored back.
                                    if (((User)usersView.CurrentEditItem).IsDeleted)
                                    {
                                        us.Delete((User)usersView.CurrentEditItem);
                                    }
                                    else
                                    {
                                        us.Save((User)usersView.CurrentEditItem);
                                    }
                                    // CommitEdit also runs after Delete and keeps IsDeleted true
                                    // on the item. The Refresh below then removes the user from
                                    // the grid, because the user filter hides deleted users.
                                    usersView.CommitEdit();
                                }

                                EditAddMode(false, true);
                                usersView.Refresh();
                                if (this.userDataGridUC.userDataGrid.Items.CurrentItem != null)
                                {
                                    this.userDataGridUC.userDataGrid.ScrollIntoView(this.userDataGridUC.userDataGrid.Items.CurrentItem);
                                }
                            }
                            // The password-changed flag is reset after every save attempt,
                            // including one refused as a duplicate.
                            this.userEdit.PasswordChanged = false;
                        }
                    }
                    break;
            }
            Mouse.OverrideCursor = null;
        }

        internal bool CanSave_Helper()
        {
            // Starts false and stays false on any tab outside 3–9, when no row is selected, or
            // when validation fails, which keeps Save disabled in each of those cases.
            bool hasChanged = false;

            int tabindx = preferenceTabs.SelectedIndex;
            switch (tabindx)
            {
                case 3:
                    // Save is enabled only with a selected row, a valid edit control and real
                    // changes. A new, untouched row therefore cannot be saved until a field is
                    // changed.
                    if ((this.errorCodeDataGridUC.errorCodeDataGrid.SelectedIndex != -1) && this.errorCodeEdit.Save_Helper())
                    {
                        // Force update of bindings
                        this.errorCodeEdit.errorCodeDescription.GetBindingExpression(TextBox.TextProperty).UpdateSource();

                        // HasChanges is read after UpdateSource, so the description typed so far
                        // counts. Without it, a description typed for a new code would not enable
                        // Save until focus left the box.
                        hasChanged = ((ErrorCode)ErrorCodesView.CurrentItem).HasChanges;
                    }
                    break;
                case 4:
                    if ((this.truckDataGridUC.truckDataGrid.SelectedIndex != -1) && this.truckEdit.Save_Helper())
                    {
                        // For trucks no UpdateSource is forced, so a typed value only counts once
                        // its binding has written it to the item.
                        hasChanged = ((Truck)TrucksView.CurrentItem).HasChanges;
                    }
                    break;
                case 5:
                    if ((this.vesselDataGridUC.vesselDataGrid.SelectedIndex != -1) && this.vesselEdit.Save_Helper())
                    {
                        hasChanged = ((Vessel)VesselsView.CurrentItem).HasChanges;
                    }
                    break;
                case 6:
                    // Depots validate with false here. Save_Helper passes true for the same tab.
                    if ((this.depotDataGridUC.depotDataGrid.SelectedIndex != -1) && this.depotEdit.Save_Helper(false))
                    {
                        hasChanged = ((Depot)DepotsView.CurrentItem).HasChanges;
                    }
                    else
                    {
                        hasChanged = false;
                    }
                    break;
                case 7:
                    if ((this.customerDataGridUC.customerDataGrid.SelectedIndex != -1) && this.customerEdit.Save_Helper())
                    {
                        hasChanged = ((Customer)CustomersView.CurrentItem).HasChanges;
                    }
                    break;
                case 8:
                    if ((this.haulierDataGridUC.haulierDataGrid.SelectedIndex != -1) && this.haulierEdit.Save_Helper(false))
                    {
                        // Hauliers are validated with false both here and in Save_Helper.
                        hasChanged = ((Haulier)HauliersView.CurrentItem).HasChanges;
                    }
                    break;
                case 9:
                    if ((this.userDataGridUC.userDataGrid.SelectedIndex != -1) && this.userEdit.Save_Helper())
                    {
                        // usersView is read only after a row is selected, which cannot happen
                        // before the list has loaded and usersView has been set.
                        hasChanged = ((User)usersView.CurrentItem).HasChanges;
                    }
                    break;
            }
            return hasChanged;
        }
        /// <summary>
        /// Same selection and HasChanges test as CanSave_Helper, but without running the edit
        /// control's validation. It reports unsaved edits even when they are invalid.
        /// </summary>
        internal bool HasChanges_Helper()
        {
            // Nothing here validates or forces UpdateSource, so a value still being typed counts
            // only once its binding has written it to the item. Tabs outside 3–9 return false.
            bool hasChanged = false;

            int tabindx = preferenceTabs.SelectedIndex;
            switch (tabindx)
            {
                case 3:
                    // SelectedIndex -1 means no row is selected. The CurrentItem cast below is
                    // then never attempted.
                    if ((this.errorCodeDataGridUC.errorCodeDataGrid.SelectedIndex != -1))
                    {
                        hasChanged = ((ErrorCode)ErrorCodesView.CurrentItem).HasChanges;
                    }
                    break;
                case 4:
                    if ((this.truckDataGridUC.truckDataGrid.SelectedIndex != -1))
                    {
                        // Example: a truck changed but not yet saved returns true here even if its
                        // values fail the edit control's validation, while CanSave_Helper returns
                        // false for the same row.
                        hasChanged = ((Truck)TrucksView.CurrentItem).HasChanges;
                    }
                    break;
                case 5:
                    if ((this.vesselDataGridUC.vesselDataGrid.SelectedIndex != -1))
                    {
                        hasChanged = ((Vessel)VesselsView.CurrentItem).HasChanges;
                    }
                    break;
                case 6:
                    if ((this.depotDataGridUC.depotDataGrid.SelectedIndex != -1))
                    {
                        hasChanged = ((Depot)DepotsView.CurrentItem).HasChanges;
                    }
                    break;
                case 7:
                    if ((this.customerDataGridUC.customerDataGrid.SelectedIndex != -1))
                    {
                        hasChanged = ((Customer)CustomersView.CurrentItem).HasChanges;
                    }
                    break;
                case 8:
                    if ((this.haulierDataGridUC.haulierDataGrid.SelectedIndex != -1))
                    {
                        hasChanged = ((Haulier)HauliersView.CurrentItem).HasChanges;
                    }
                    break;
                case 9:
                    if ((this.userDataGridUC.userDataGrid.SelectedIndex != -1))
                    {
                        hasChanged = ((User)usersView.CurrentItem).HasChanges;
                    }
                    break;
            }
            return hasChanged;
        }
    }
}
