/*
 * Hosts a navigation frame that opens on a start page and, depending on which radio button is
 * checked there, leads the user through a three-page reload/update wizard, a company details page
 * or a preferences page. Routed Previous, Next, Cancel and Finish commands drive that navigation,
 * and their CanExecute handlers read the live state of whichever page is loaded. The whole content
 * is scaled by a slider, and a debounced resize timer keeps the window at the 560 by 420 base
 * aspect ratio. On load, background workers fill a shared static server list and run licence
 * checks that hide the window when access is refused; a third worker reloads the company after the
 * server is changed. Closing and cancelling both go through closing_Helper, which offers to save
 * pending edits and persists settings, while F1 opens a help topic chosen from the active tab.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Sql;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using Microsoft.Win32;
using LanviTia.Generic.Business.Model;
using LanviTia.Generic.Data;
using LanviTia.Generic.Data.DataAccess;
using LanviTia.Generic.Infastructure;
using LanviTia.Generic.Infastructure.Commands;
using LanviTia.Generic.Infastructure.CustomClasses;
using LanviTia.Generic.Infastructure.Forms;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Services;
using LanviTia.SolviNia.UI.Forms.Pages;
using LanviTia.SolviNia.UI.Forms.Wizards;
using LanviTia.SolviNia.UI.Forms.Wizards.ReloadUpdate;
using Page = System.Windows.Controls.Page;
using ErrorEmail = LanviTia.Generic.Business.Services.ErrorEmail;

namespace LanviTia.SolviNia.UI.Forms
{
    /// <summary>
    /// Interaction logic for MainLauncherForm.xaml
    /// </summary>
    public partial class MainLauncherForm
    {
        #region " Members "

        /// <summary>
        /// Base unscaled window size. The window size is always derived as this base times the
        /// slider value, and the constructor sets it to 420 high by 560 wide.
        /// </summary>
        private static double minHeight;
        private static double minWidth;
        /// <summary>
        /// Dirty flag for application settings. Any settings change sets it, SavePropertyChanges
        /// clears it, and closing_Helper saves settings only while it is set.
        /// </summary>
        public static bool propertyChanged;

        /// <summary>
        /// Filled by the server-search worker through the dispatcher. It is public and static so
        /// other code can read the discovered names.
        /// </summary>
        public static ObservableCollection<string> serverList;

        /// <summary>
        /// Debounce timer for user resizing. Each SizeChanged restarts its 500 ms interval, so the
        /// aspect-ratio correction in resizeTimer_Tick runs once, after resizing has paused.
        /// </summary>
        private static System.Windows.Threading.DispatcherTimer resizeTimer;

        /// <summary>
        /// Set when the code itself changes the window size, so the resulting SizeChanged or slider
        /// ValueChanged does not start another correction. Whichever of those handlers sees it
        /// first clears it.
        /// </summary>
        private static bool inhibitSizeChange;
        /// <summary>
        /// True when the last SizeChanged changed the width by a larger fraction than the height.
        /// The tick then keeps the width and derives the height, and otherwise does the reverse.
        /// </summary>
        private static bool widthChanged;
        /// <summary>
        /// Size captured by the last SizeChanged. The tick reads it to compute the scale of a
        /// maximized window.
        /// </summary>
        private static Size newSize;

        /// <summary>
        /// The first worker searches the network for servers. The licence-check worker has no
        /// completion handler because VaildUserCheck catches its own errors.
        /// </summary>
        private static BackgroundWorker bw;
        private static BackgroundWorker bw_LicenceCheck;
        /// <summary>
        /// True while the window is maximized. On restore it triggers a one-off rescale, and while
        /// it is set the slider does not resize the window.
        /// </summary>
        private static bool hasGoneFullScreen;

        /// <summary>
        /// Reloads the company after the server name changes on the preferences page. Only
        /// cmdPreviousPage_Executed starts it.
        /// </summary>
        private readonly BackgroundWorker bw_LoadCompany;

        /// <summary>
        /// Starts true. The licence check sets it to false when the cloud data reports that the
        /// login user module was not purchased.
        /// </summary>
        public static bool EnableLoginUserModule { get; set; }

        public static int saveCount;
        /// <summary>
        /// A single start page instance that is reused for the window's lifetime. Its radio buttons
        /// choose the branch taken in every command handler.
        /// </summary>
        public StartPage startPage;
        /// <summary>
        /// Null until Next is pressed with preferences selected. It is set back to null whenever
        /// the start page loads again.
        /// </summary>
        private PreferencePage preferencePage = null;

        public HelpForm HelpForm;

        /// <summary>
        /// Registry values read by CheckForRegisteredUser and reused by addUserHelper to build the
        /// first user.
        /// </summary>
        private object checkExistsFirstName = null;
        private object checkExistsLastName = null;
        private object checkExistsEmail = null;
        private object checkExistsPassword = null;
        private object checkExistsPasswordHint = null;
        #endregion

        #region " Reload Update "

        /// <summary>
        /// The three wizard pages are created together on the first Next and released when the
        /// start page loads again. Pages 2 and 3 are public so other code can reach them.
        /// </summary>
        private RUPage1 ruPage1 = null;
        public RUPage2 RuPage2 = null;
        public RUPage3 RuPage3 = null;

        /// <summary>
        /// Wait window shown while the company reloads. FrmManifest_LoadCompleted closes it when
        /// the start page arrives.
        /// </summary>
        WaitForm wf = null;
        public CompanyPage CompanyPage = null;
        /// <summary>
        /// Set by the Cancel command before anything else runs, so closing_Helper skips the save
        /// prompt and reverts or cancels edits instead. closing_Helper resets it.
        /// </summary>
        public bool CancelButtonPressed = false;
        #endregion

        #region " Properties

        /// <summary>
        /// Win32 wininet call that reports whether the machine has an Internet connection. The
        /// licence check requires it to return true before trusting the cloud licence data.
        /// </summary>
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

        #endregion " Properties

        #region " Constructor "
        public MainLauncherForm()
        {
            // The remaining setup depends on the named XAML elements that InitializeComponent
            // creates, so it must run first.
            InitializeComponent();

            // Each wizard command is bound to an Executed and a CanExecute handler. WPF requeries
            // CanExecute as the UI changes, so the buttons enable and disable themselves from the
            // current page state.
            var cmdPrevious = new CommandBinding(GenericCommands.PreviousPage);
            cmdPrevious.Executed += cmdPreviousPage_Executed;
            cmdPrevious.CanExecute += cmdPreviousPage_CanExecute;
            CommandBindings.Add(cmdPrevious);

            var cmdNext = new CommandBinding(GenericCommands.NextPage);
            cmdNext.Executed += cmdNextPage_Executed;
            cmdNext.CanExecute += cmdNextPage_CanExecute;
            CommandBindings.Add(cmdNext);

            var cmdCancel = new CommandBinding(GenericCommands.CancelPage);
            cmdCancel.Executed += cmdCancelPage_Executed;
            cmdCancel.CanExecute += cmdCancelPage_CanExecute;
            CommandBindings.Add(cmdCancel);

            var cmdFinish = new CommandBinding(GenericCommands.FinishPage);
            cmdFinish.Executed += cmdFinishPage_Executed;
            cmdFinish.CanExecute += cmdFinishPage_CanExecute;
            CommandBindings.Add(cmdFinish);

            // The slider drives both the content scale and, when scaling is on, the window size. A
            // right click resets it to the default scale.
            resizeControl.uiScaleSlider.ValueChanged += uiScaleSlider_ValueChanged;
            resizeControl.uiScaleSlider.MouseRightButtonUp += uiScaleSlider_MouseRightButtonUp;

            // The base size of 560 by 420 gives the 0.75 height-to-width ratio that the resize
            // tick enforces.
            minHeight = 420.0;
            minWidth = 560.0;

            resizeControl.sCale.IsChecked = Properties.Settings.Default.ScaleWindowSizeChanges;

            // The minimum window size follows the lowest slider value. If that minimum were 0.8,
            // the window could not shrink below 448 by 336.
            MinHeight = minHeight*resizeControl.uiScaleSlider.Minimum;
            MinWidth = minWidth*resizeControl.uiScaleSlider.Minimum;

            // Any change to a setting marks the settings dirty so they are saved later.
            Properties.Settings.Default.PropertyChanged += Default_PropertyChanged;
            startPage = new StartPage();
            saveCount = 0;
            // With its own journal, the frame's back and forward history covers only the pages
            // shown in this frame. The commands rely on CanGoBack, CanGoForward, GoBack and
            // GoForward against that history.
            FrmManifest.JournalOwnership = JournalOwnership.OwnsJournal;
            FrmManifest.Navigate(startPage);

            // Hides the frame's built-in navigation bar, so pages change only through the wizard
            // commands.
            FrmManifest.NavigationUIVisibility = NavigationUIVisibility.Hidden;
            helpButtons.help.Click += help_Click;

            // The timer starts disabled. Window_SizeChanged starts it, and the tick stops it
            // again.
            resizeTimer = new System.Windows.Threading.DispatcherTimer
                              {
                                  Interval = new TimeSpan(0, 0, 0, 0, 500),
                                  IsEnabled = false,
                              };
            resizeTimer.Tick += resizeTimer_Tick;
            EnableLoginUserModule = true;
            // Search worker that lists servers into serverList. Window_Loaded starts it.
            bw = new BackgroundWorker();
            bw.DoWork += bw_DoWork;
            bw.RunWorkerCompleted += bw_RunWorkerCompleted;

            bw_LicenceCheck = new BackgroundWorker();
            bw_LicenceCheck.DoWork += bw_LicenceCheck_DoWork;

            serverList = new ObservableCollection<string>();
            HelpForm = null;

            var ver = Assembly.GetExecutingAssembly().GetName().Version;
            wizardButtons.version.Text = string.Format("v{0}.{1}.{2}.{3}", ver.Major, ver.Minor, ver.Build, ver.Revision);
            hasGoneFullScreen = false;

            bw_LoadCompany = new BackgroundWorker();
            bw_LoadCompany.DoWork += bw_LoadCompany_DoWork;
            bw_LoadCompany.RunWorkerCompleted += bw_LoadCompany_RunWorkerCompleted;
        }

        /// <summary>
        /// Runs on a worker thread and replaces the shared App.Company. Any exception it throws
        /// reaches the completion handler as e.Error.
        /// </summary>
        private void bw_LoadCompany_DoWork(object sender, DoWorkEventArgs e)
        {
            var companyService = new CompanyService(true);
            App.Company = companyService.GetCompany();
        }

        /// <summary>
        /// Runs on the UI thread. Even after a failure it re-enables the wizard buttons that were
        /// disabled before the load, and it returns to the start page, whose LoadCompleted closes
        /// the wait form.
        /// </summary>
        private void bw_LoadCompany_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                MessageBoxHelper.ShowOk(this, "The company could not be read." + Environment.NewLine + Environment.NewLine + e.Error.Message, MessageBoxType.Warning);
            wizardButtons.IsEnabled = true;
            FrmManifest.Navigate(startPage);

        }
        #endregion

        #region " Window Events "
        /// <summary>
        /// Restoring the saved scale fires the slider's ValueChanged, which applies the content
        /// scale and window size before the workers start.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            resizeControl.uiScaleSlider.Value = Properties.Settings.Default.WindowScale;
            bw_LicenceCheck.RunWorkerAsync();
            bw.RunWorkerAsync();

            showResetFormSize_Helper();
        }

        /// <summary>
        /// Records the new size, restarts the debounce timer for user resizes, tracks which
        /// dimension changed more, and handles entering and leaving the maximized state.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Enabling and then stopping resets the interval, so the restart below makes the tick
            // fire 500 ms after the last size change.
            resizeTimer.IsEnabled = true;
            resizeTimer.Stop();

            // On the first layout the previous size is zero, so the window is forced to the base
            // 560 by 420 size.
            if (e.PreviousSize.Width == 0 || e.PreviousSize.Height == 0)
            {
                newSize = new Size(560, 420);
                Width = 560;
                Height = 420;
            }
            else
            {
                newSize = e.NewSize;
            }
            // A size change made by the user starts the debounce. A change caused by the tick's
            // own correction only consumes the inhibit flag.
            if (!inhibitSizeChange)
            {
                resizeTimer.Start();
            }
            else
            {
                if (WindowState == WindowState.Maximized)
                {
                    // When maximized, the scale follows the height. A maximized height of 840
                    // gives 840 / 420 = 2.0.
                    resizeControl.uiScaleSlider.Value = newSize.Height / minHeight;
                }

                inhibitSizeChange = false;
            }
            // Relative change per dimension. Going from 560x420 to 700x430 gives 140/560 = 0.25
            // against 10/420 ≈ 0.024, so widthChanged becomes true. On the first call both
            // divisions are by zero, both values are infinite, and the comparison yields false.
            double relWidth = Math.Abs(e.NewSize.Width - e.PreviousSize.Width) / e.PreviousSize.Width;
            double relHeight = Math.Abs(e.NewSize.Height - e.PreviousSize.Height) / e.PreviousSize.Height;

            if (relWidth > relHeight)
            {
                widthChanged = true;
            }
            else
            {
                widthChanged = false;
            }

            // Going maximized sets the flag. The first size change after restoring rescales from
            // the restored height when scaling is enabled, and then clears the flag.
            if (WindowState == WindowState.Maximized)
            {
                hasGoneFullScreen = true;
            }
            else
            {
                if (hasGoneFullScreen)
                {
                    if (Properties.Settings.Default.ScaleWindowSizeChanges)
                        resizeControl.uiScaleSlider.Value = newSize.Height / minHeight;

                    hasGoneFullScreen = false;
                }
            }
        }
        #endregion

        #region " Timer "
        /// <summary>
        /// One-shot handler: the timer disables itself. When scaling is on it either follows the
        /// maximized height or snaps the window to the fixed aspect ratio.
        /// </summary>
        private void resizeTimer_Tick(object sender, EventArgs e)
        {
            resizeTimer.IsEnabled = false;
            if (resizeControl.sCale.IsChecked == true)
            {
                if (WindowState == WindowState.Maximized)
                {
                    resizeControl.uiScaleSlider.Value = newSize.Height / minHeight;
                }
                else
                {
                    // 420 / 560 = 0.75. If the user drags the width to 800, the height becomes 600
                    // and the slider becomes 600 / 420 ≈ 1.43.
                    double fixedAspectRatio = minHeight / minWidth;
                    if (Height / Width != fixedAspectRatio)
                    {
                        // Marks the next size change as self-caused, so Window_SizeChanged does
                        // not restart the timer and loop.
                        inhibitSizeChange = true;
                        if (widthChanged)
                        {
                            Height = Width * fixedAspectRatio;
                        }
                        else
                        {
                            Width = Height / fixedAspectRatio;
                        }
                        // Setting the slider also fires uiScaleSlider_ValueChanged, where the
                        // inhibit flag prevents a second resize.
                        resizeControl.uiScaleSlider.Value = Height / minHeight;
                    }
                }
            }
        }
        #endregion

        #region " Events "
        /// <summary>
        /// Always applies the slider value to the content scale. The window itself is resized only
        /// for a user-driven change while not maximized and with scaling checked. A value of 1.5,
        /// for example, gives 630 by 840.
        /// </summary>
        private void uiScaleSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            scaleTransform.ScaleX = resizeControl.uiScaleSlider.Value;
            scaleTransform.ScaleY = resizeControl.uiScaleSlider.Value;
            if (!inhibitSizeChange)
            {
                if (!hasGoneFullScreen)
                {
                    if (resizeControl.sCale.IsChecked == true)
                    {
                        Height = minHeight * resizeControl.uiScaleSlider.Value;
                        Width = minWidth * resizeControl.uiScaleSlider.Value;
                    }
                }
            }
            else
            {
                // A change caused by a resize correction only consumes the flag, so the window
                // size just set by the tick is kept.
                inhibitSizeChange = false;
            }

        }

        /// <summary>
        /// Shows the About form modally, owned by this window, and disables the help buttons until
        /// it closes so it cannot be opened twice.
        /// </summary>
        private void help_Click(object sender, RoutedEventArgs e)
        {
            var aboutForm = new AboutForm();
            aboutForm.Owner = this;
            helpButtons.IsEnabled = false;
            aboutForm.ShowDialog();
            helpButtons.IsEnabled = true;
        }
        /// <summary>
        /// Any settings property change marks the settings as needing a save.
        /// </summary>
        private void Default_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            propertyChanged = true;
        }

        /// <summary>
        /// A right click restores a maximized window, then, when scaling is on, resets the slider
        /// to the configured default scale and sizes the window from it.
        /// </summary>
        private void uiScaleSlider_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (WindowState == WindowState.Maximized)
            {
                WindowState = WindowState.Normal;
            }
            if (resizeControl.sCale.IsChecked == true)
            {
                resizeControl.uiScaleSlider.Value = Convert.ToDouble(Properties.Settings.Default.DefaultWindowScale);
                Height = minHeight * resizeControl.uiScaleSlider.Value;
                Width = minWidth * resizeControl.uiScaleSlider.Value;
            }
        }
        #endregion

        #region " Event Handlers "

        #region " Commands "

        #region " Cancel Page "
        /// <summary>
        /// CanExecute starts as false. Cancel is allowed on the start page and in the wizard. On
        /// the company page it is allowed only when the page does not exist yet or has changes, and
        /// on the preferences page only when the page does not exist yet or is in edit/add mode.
        /// </summary>
        private void cmdCancelPage_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (startPage.rbCompanyDetails.IsChecked.Value)
            {
                if (CompanyPage != null)
                {
                    if (CompanyPage.HasChanges_Helper())
                    {
                        e.CanExecute = true;
                    }
                }
                else
                {
                    e.CanExecute = true;
                }
            }
            else if (startPage.rbPreferences.IsChecked.Value)
            {
                if (preferencePage != null)
                {
                    if (preferencePage.IsEditAddMode)
                    {
                        e.CanExecute = true;
                    }
                }
                else
                {
                    e.CanExecute = true;
                }
            }
            else
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Sets the flag first so closing_Helper and Window_Closing both treat this as a cancel.
        /// When closing_Helper returns true, the current page stays (after a revert or an edit
        /// cancel); when it returns false, the user goes back to the start page.
        /// </summary>
        private void cmdCancelPage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CancelButtonPressed = true;

            if (Properties.Settings.Default.CancelExit)
            {
                // Close raises Window_Closing, which runs closing_Helper with the cancel flag
                // still set.
                Close();
            }
            else
            {
                if (startPage.IsLoaded)
                {
                    Close();
                }
                else
                {
                    if (!closing_Helper())
                        FrmManifest.Navigate(startPage);
                }
            }

        }
        #endregion

        #region " Finish Page "
        /// <summary>
        /// Besides enabling Finish, this decides whether the Finish button is shown and sets its
        /// caption to Save on the company and preferences pages. When no radio button is checked,
        /// CanExecute stays false.
        /// </summary>
        private void cmdFinishPage_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (startPage.rbReloadUpdateWizard.IsChecked.Value)
            {
                // Finish appears only on the third wizard page, and only while its edit control's
                // Save_Helper returns true, which is evaluated on every requery.
                if (RuPage3 != null && RuPage3.IsLoaded && RuPage3.reloadUpdateEdit.Save_Helper())
                {
                    wizardButtons.finish.Visibility = Visibility.Visible;
                    e.CanExecute = true;
                }
                else
                {
                    wizardButtons.finish.Visibility = Visibility.Collapsed;
                    e.CanExecute = false;
                }
            }
            else if (startPage.rbCompanyDetails.IsChecked.Value)
            {
                if (CompanyPage != null && CompanyPage.IsLoaded && CompanyPage.CanSave_Helper())
                {
                    wizardButtons.finish.Content = "Save";
                    wizardButtons.finish.Visibility = Visibility.Visible;
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                    wizardButtons.finish.Visibility = Visibility.Hidden;
                }
            }
            else if (startPage.rbPreferences.IsChecked.Value)
            {
                if (preferencePage != null && preferencePage.IsEditAddMode && preferencePage.CanSave_Helper())
                {
                    e.CanExecute = true;
                    wizardButtons.finish.Content = "Save";
                    wizardButtons.finish.Visibility = Visibility.Visible;
                }
                else
                {
                    e.CanExecute = false;
                    wizardButtons.finish.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// async void so the reload on the third wizard page can be awaited on the UI thread. On
        /// the preferences page Finish saves while in edit/add mode and otherwise returns to the
        /// start page.
        /// </summary>
        private async void cmdFinishPage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (startPage.rbReloadUpdateWizard.IsChecked.Value)
            {
                await RuPage3.ReloadUpdate();
            }
            else if (startPage.rbCompanyDetails.IsChecked.Value)
            {
                CompanyPage.Save_Helper();

            }
            else if (startPage.rbPreferences.IsChecked.Value)
            {
                if (preferencePage != null)
                {
                    if (preferencePage.IsEditAddMode)
                    {
                        preferencePage.Save_Helper();
                    }
                    else
                    {
                        FrmManifest.Navigate(startPage);
                    }
                }
            }
        }
        #endregion

        #region " Next Page "
        /// <summary>
        /// On the start page, Next is enabled once any of the three options is checked, and the
        /// Finish button is hidden there. In the wizard, the first page needs rows in the second
        /// page's grid and the second page needs at least one unload ticked; on the third page it
        /// stays disabled.
        /// </summary>
        private void cmdNextPage_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (startPage.IsLoaded)
            {
                if (startPage.rbReloadUpdateWizard.IsChecked.Value || startPage.rbCompanyDetails.IsChecked.Value || startPage.rbPreferences.IsChecked.Value)
                {
                    wizardButtons.finish.Visibility = Visibility.Hidden;
                    e.CanExecute = true;
                }
            }
            else if (startPage.rbReloadUpdateWizard.IsChecked.Value)
            {
                if (ruPage1 != null && ruPage1.IsLoaded && RuPage2 != null && RuPage2.reloadUpdateDataGridUC.reloadUpdateDataGrid.HasItems)
                {
                    e.CanExecute = true;
                }
                else if (RuPage2 != null && RuPage2.IsLoaded)
                {
                    // The grid's view wraps a collection of Unload rows. Next is allowed only if
                    // at least one has SelectVolume set.
                    var items = ((CollectionViewSource.GetDefaultView(RuPage2.reloadUpdateDataGridUC.reloadUpdateDataGrid.ItemsSource).SourceCollection as ICollection<Unload>));
                    e.CanExecute = items.Any(u => u.SelectVolume);
                }
            }
        }

        /// <summary>
        /// The first Next from the start page builds and wires all three wizard pages and shows
        /// page 1. Later presses hand the selection on to the next page, reusing the journal's
        /// forward entry after a Back and navigating fresh otherwise. Company and preferences pages
        /// are created anew on each Next from the start page.
        /// </summary>
        private void cmdNextPage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (startPage.rbReloadUpdateWizard.IsChecked.Value)
            {
                if (ruPage1 != null)
                {
                    if (FrmManifest.CanGoForward)
                    {
                        if (ruPage1.IsLoaded)
                        {
                            // Leaving page 1: the vessel picked there becomes the data context of
                            // page 2's vessel editor and page 3's reload editor, and page 2's grid
                            // starts with no row selected.
                            RuPage2.reloadUpdateDataGridUC.reloadUpdateDataGrid.SelectedIndex = -1;
                            RuPage2.vesselEdit.DataContext = ruPage1.vesselNumberDataGridUC.vesselNumberDataGrid.SelectedItem as Vessel;
                            RuPage3.reloadUpdateEdit.DataContext = ruPage1.vesselNumberDataGridUC.vesselNumberDataGrid.SelectedItem as Vessel;
                        }
                        else if (RuPage2.IsLoaded)
                        {
                            // Leaving page 2: page 3's 24-hour reload start is reset and its grid
                            // view is refreshed to show the current selections. A vessel with
                            // HaulierID 0 gets the first haulier preselected.
                            RuPage3.startDate24hrReload = null;
                            CollectionViewSource.GetDefaultView(RuPage3.reloadUpdateDataGridUC.reloadUpdateDataGrid.ItemsSource).Refresh();
                            var haulierID = (RuPage3.reloadUpdateEdit.DataContext as Vessel).HaulierID;
                            if (haulierID == 0)
                            {
                                RuPage3.reloadUpdateEdit.cboHauliers.SelectedIndex = 0;
                            }
                        }

                        // Reuses the page already in the journal, so pages kept after a Back keep
                        // their state.
                        FrmManifest.GoForward();
                    }
                    else
                    {
                        if (ruPage1.IsLoaded)
                        {
                            RuPage2.reloadUpdateDataGridUC.reloadUpdateDataGrid.SelectedIndex = -1;
                            RuPage2.vesselEdit.DataContext = ruPage1.vesselNumberDataGridUC.vesselNumberDataGrid.SelectedItem as Vessel;
                            RuPage3.reloadUpdateEdit.DataContext = ruPage1.vesselNumberDataGridUC.vesselNumberDataGrid.SelectedItem as Vessel;
                            FrmManifest.Navigate(RuPage2);
                        }
                        else if (RuPage2 != null && RuPage2.IsLoaded)
                        {
                            RuPage3.startDate24hrReload = null;
                            CollectionViewSource.GetDefaultView(RuPage3.reloadUpdateDataGridUC.reloadUpdateDataGrid.ItemsSource).Refresh();
                            var haulierID = (RuPage3.reloadUpdateEdit.DataContext as Vessel).HaulierID;
                            if (haulierID == 0)
                            {
                                RuPage3.reloadUpdateEdit.cboHauliers.SelectedIndex = 0;
                            }
                            FrmManifest.Navigate(RuPage3);
                        }
                    }
                }
                else
                {
                    // First Next into the wizard: the pages receive a back reference to this
                    // window so their controls can call WizardHelper_PreviewKeyDown and related
                    // members.
                    ruPage1 = new RUPage1
                                  {
                                      Mlf = this
                                  };
                    ruPage1.vesselNumberDataGridUC.Mlf = this;
                    ruPage1.vesselEdit.lblFilterVessels.Visibility = Visibility.Collapsed;
                    ruPage1.vesselEdit.stkpFilterVessels.Visibility = Visibility.Collapsed;
                    // Removes the grid's tooltip and turns off its own Enter and Tab handling,
                    // leaving key navigation to the wizard helper.
                    ruPage1.vesselNumberDataGridUC.vesselNumberDataGrid.ClearValue(ToolTipProperty);
                    ruPage1.vesselNumberDataGridUC.vesselNumberDataGrid.HandleEnter = false;
                    ruPage1.vesselNumberDataGridUC.vesselNumberDataGrid.HandleTabs = false;
                    // Cell style with no borders and white text on selected cells, applied to the
                    // vessel grid, which is then made editable.
                    var cellStyle = new Style(typeof(DataGridCell));
                    cellStyle.Setters.Add(new Setter(BorderThicknessProperty, new Thickness(0)));
                    var trigger = new Trigger
                                      {
                                          Property = DataGridCell.IsSelectedProperty,
                                          Value = true
                                      };
                    trigger.Setters.Add(new Setter(ForegroundProperty, Brushes.White));
                    cellStyle.Triggers.Add(trigger);
                    Generic.Infastructure.CustomClasses.cDataGrid myDataGrid = ruPage1.vesselNumberDataGridUC.vesselNumberDataGrid;
                    myDataGrid.CellStyle = cellStyle;
                    myDataGrid.HandleTabs = false;
                    myDataGrid.HandleEnter = false;
                    myDataGrid.IsReadOnly = false;

                    RuPage2 = new RUPage2();
                    RuPage2.reloadUpdateDataGridUC.Mlf = this;
                    RuPage2.vesselEdit.lblFilterVessels.Visibility = Visibility.Collapsed;
                    RuPage2.vesselEdit.stkpFilterVessels.Visibility = Visibility.Collapsed;
                    RuPage2.reloadUpdateDataGridUC.reloadUpdateDataGrid.SelectedIndex = -1;
                    RuPage3 = new RUPage3();
                    RuPage3.reloadUpdateDataGridUC.Mlf = this;
                    // Page 3's view source is pointed at page 2's source, so the SelectVolume
                    // ticks made on page 2 are the rows page 3 shows and that setMinCalendarDate
                    // reads.
                    var rup2ViewSource = RuPage2.Resources["UnloadCollectionViewSource"] as CollectionViewSource;
                    var rup3ViewSource = RuPage3.Resources["UnloadCollectionViewSource"] as CollectionViewSource;
                    rup3ViewSource.Source = rup2ViewSource.Source;
                    // Page 3's grid is display only.
                    RuPage3.reloadUpdateDataGridUC.IsEnabled = false;
                    // The reset-size control is hidden while a wizard is shown. LoadCompleted
                    // shows it again on the start page.
                    resetFormSize.Visibility = Visibility.Collapsed;
                    FrmManifest.Navigate(ruPage1);
                }
            }
            // This is a separate if, but only one radio button can apply, so a page is built only
            // for the selected option. Each Next from the start page creates a fresh page.
            if (startPage.rbCompanyDetails.IsChecked.Value)
            {
                CompanyPage = new CompanyPage();
                CompanyPage.Mlf = this;
                // Binds the page to the shared company object that bw_LoadCompany reloads.
                CompanyPage.DataContext = App.Company;
                CompanyPage.sMTPEdit.CompanyPage = CompanyPage;
                FrmManifest.Navigate(CompanyPage);
            }
            else if (startPage.rbPreferences.IsChecked.Value)
            {
                preferencePage = new PreferencePage();
                preferencePage.Mlf = this;
                // Child editors and grids get a reference back to the page that owns them.
                preferencePage.haulierEdit.Page = preferencePage;
                preferencePage.customerEdit.Page = preferencePage;
                preferencePage.customerDataGridUC.Page = preferencePage;
                preferencePage.haulierDataGridUC.Page = preferencePage;
                FrmManifest.Navigate(preferencePage);
            }
        }
        #endregion

        #region " Previous Page "
        /// <summary>
        /// Back needs a journal entry. On the company page it also needs no unsaved changes, and on
        /// the preferences page the page must not be in edit/add mode; the wizard allows Back
        /// freely.
        /// </summary>
        private void cmdPreviousPage_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (FrmManifest.CanGoBack)
            {
                if (startPage.rbCompanyDetails.IsChecked.Value)
                {
                    if (CompanyPage != null && !CompanyPage.HasChanges_Helper())
                    {
                        e.CanExecute = true;
                    }
                }
                else if (startPage.rbPreferences.IsChecked.Value)
                {
                    if (preferencePage != null && !preferencePage.IsEditAddMode)
                    {
                        e.CanExecute = true;
                    }
                }
                else
                {
                    e.CanExecute = true;
                }
            }
        }

        /// <summary>
        /// Leaving preferences may switch the database server. In that case the company is reloaded
        /// behind a wait form and the worker's completion returns to the start page, so GoBack is
        /// skipped. Otherwise the frame steps back one entry.
        /// </summary>
        private void cmdPreviousPage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var isWaitFormVisible = false;
            if (startPage.rbPreferences.IsChecked.Value)
            {
                if (preferencePage != null)
                {
                    if (preferencePage.serverFailed)
                    {
                        // After a failed server test, the combo binding is cleared so restoring
                        // the original name is not overwritten by the still-bound selection.
                        BindingOperations.ClearBinding(preferencePage.cboAvailableServers, Selector.SelectedValueProperty);
                        Properties.Settings.Default.ServerName = preferencePage.orginalServerName;
                        CustomConnectionFactory.ServerName = Properties.Settings.Default.ServerName;
                    }
                    // A changed server name points the connection factory at the new server and
                    // reloads the company from it, with the wizard buttons disabled until the
                    // worker finishes.
                    if (Properties.Settings.Default.ServerName != preferencePage.orginalServerName)
                    {
                        CustomConnectionFactory.ServerName = Properties.Settings.Default.ServerName;
                        wizardButtons.IsEnabled = false;

                        wf = new WaitForm();
                        wf.Owner = this;
                        wf.tblkTitle.Text = "Loading SolviNia™ Company Data - Please wait..";
                        wf.Show();
                        isWaitFormVisible = true;

                        bw_LoadCompany.RunWorkerAsync();
                    }
                }
                // Settings are saved on every Back from preferences, whether or not the server
                // changed.
                SavePropertyChanges();
            }
            else if (startPage.rbReloadUpdateWizard.IsChecked.Value)
            {
                // Backing out of page 2 unticks every selected unload and clears VesselID, so the
                // next vessel starts with no selection. Backing out of page 3 refreshes page 2's
                // view of the shared source.
                if (RuPage2 != null && RuPage2.IsLoaded)
                {
                    var items = ((CollectionViewSource.GetDefaultView(RuPage2.reloadUpdateDataGridUC.reloadUpdateDataGrid.ItemsSource).SourceCollection as ICollection<Unload>));
                    foreach (var unload in items.Where(u => u.SelectVolume).ToList())
                    {
                        unload.SelectVolume = false;
                    }
                    RuPage2.VesselID = 0;
                    CollectionViewSource.GetDefaultView(RuPage2.reloadUpdateDataGridUC.reloadUpdateDataGrid.ItemsSource).Refresh();
                }
                else if (RuPage3 != null && RuPage3.IsLoaded)
                {
                    CollectionViewSource.GetDefaultView(RuPage2.reloadUpdateDataGridUC.reloadUpdateDataGrid.ItemsSource).Refresh();
                }
            }
            else if (startPage.rbCompanyDetails.IsChecked.Value)
            {

            }

            // While the wait form is showing, navigation is left to
            // bw_LoadCompany_RunWorkerCompleted.
            if (!isWaitFormVisible && FrmManifest.CanGoBack)
                FrmManifest.GoBack();
        }
        #endregion

        #region " Window event "
        /// <summary>
        /// Each wheel event steps the scale up-down control by one, forward raising and backward
        /// lowering it. Only the sign of Delta is used.
        /// </summary>
        private void Window_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta > 0)
            {
                resizeControl.uiIntergerUpDown.Value = resizeControl.uiIntergerUpDown.Value + 1;
            }
            else
            {
                resizeControl.uiIntergerUpDown.Value = resizeControl.uiIntergerUpDown.Value - 1;
            }
        }

        /// <summary>
        /// closing_Helper returning true keeps the window open. Unless CancelExit is set, closing
        /// from any page other than the start page only returns to the start page. A hidden window,
        /// which the licence checks leave hidden, is always allowed to close.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {

            e.Cancel = closing_Helper();

            if (!e.Cancel && !Properties.Settings.Default.CancelExit)
            {
                if (!startPage.IsLoaded)
                {
                    e.Cancel = true;
                     FrmManifest.Navigate(startPage);
                }
            }

            if (!e.Cancel && HelpForm != null)
            {
                // An owned WPF window closes together with its owner, so the help window closes
                // with this one.
                HelpForm.Owner = this;
            }

            if (Visibility == Visibility.Hidden)
            {
                e.Cancel = false;
            }
        }
        #endregion

        #region " Frame events "
        /// <summary>
        /// Sets the title from the loaded page. Arriving on the start page clears the frame's back
        /// history, closes the wait form, resets the cursor and drops the page references so the
        /// next Next builds fresh pages. Pages are identified by their type name.
        /// </summary>
        private void FrmManifest_LoadCompleted(object sender, NavigationEventArgs e)
        {
            var page = (e.Content as Page);
            Title = "SolviNia™ - " + page.Title;
            if (page.GetType().Name == "StartPage")
            {
                Title = "SolviNia™ Launcher";
                imgSolviNia.Opacity = 0.25;
                resetFormSize.Visibility = Visibility.Visible;
                // Removing every back entry leaves CanGoBack false, so Previous cannot return into
                // a wizard or editor that has been left.
                while (FrmManifest.NavigationService.CanGoBack)
                {
                    FrmManifest.NavigationService.RemoveBackEntry();
                }
                wizardButtons.errorDetails.Text = string.Empty;

                if (wf != null) wf.Close();
                Mouse.OverrideCursor = null;

                // Releasing the pages here is what makes cmdNextPage_Executed take its
                // construction branch next time.
                if (ruPage1 != null)
                {
                    ruPage1 = null;
                    RuPage2 = null;
                    RuPage3 = null;
                }
                if (CompanyPage != null)
                {
                    Keyboard.ClearFocus();
                    CompanyPage = null;
                }
                if (preferencePage != null)
                {
                    Keyboard.ClearFocus();
                    preferencePage = null;
                }
                // Restores the caption that the company and preferences pages change to Save.
                wizardButtons.finish.Content = "Finish";
            }
            else
            {
                resetFormSize.Visibility = Visibility.Collapsed;
                imgSolviNia.Opacity = 0.15;
                // On a fresh arrival at page 2 (no forward entry), focus is moved off the wizard's
                // next, previous or cancel buttons and onto the grid cell in row 0, column 6.
                if (page.GetType().Name == "RUPage2")
                {
                    // First row, seventh column of the reload grid. It can be null, for example
                    // when the grid has no rows.
                    DataGridCell firstCell = DataGridHelper.GetCell(RuPage2.reloadUpdateDataGridUC.reloadUpdateDataGrid, 0, 6);
                    if (firstCell != null && !FrmManifest.CanGoForward)
                    {
                        // Each check moves focus on by one element only if it sits on the named
                        // button. The three are checked in turn because each move may land on the
                        // next button.
                        var focusElement = Keyboard.FocusedElement as FrameworkElement;
                        if (focusElement != null)
                        {
                            if (focusElement.Name == "next")
                            {
                                focusElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                            }
                        }
                        var focusElement2 = Keyboard.FocusedElement as FrameworkElement;
                        if (focusElement2 != null)
                        {
                            if (focusElement2.Name == "previous")
                            {
                                focusElement2.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                            }
                        }
                        var focusElement3 = Keyboard.FocusedElement as FrameworkElement;
                        if (focusElement3 != null)
                        {
                            if (focusElement3.Name == "cancel")
                            {
                                focusElement3.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                            }
                        }
                        Keyboard.Focus(firstCell);
                        firstCell.Focus();
                    }
                }
                else if (page.GetType().Name == "RUPage3")
                {
                    // On a fresh arrival at page 3, focus goes to the depot combo's editable text
                    // box. ApplyTemplate runs first so the template part exists for FindName.
                    if (!FrmManifest.CanGoForward)
                    {
                        RuPage3.reloadUpdateEdit.cboDepots.ApplyTemplate();
                        var combobox = RuPage3.reloadUpdateEdit.cboDepots.Template.FindName("PART_EditableTextBox", RuPage3.reloadUpdateEdit.cboDepots) as TextBox;
                        Keyboard.Focus(combobox);
                        combobox.Focus();
                    }
                    // Runs on every load of page 3. Deliveries cannot be set earlier than 30
                    // minutes after the latest finish of the selected unloads, and the time picker
                    // gets the same minimum.
                    RuPage3.reloadUpdateEdit.conDeliveryDate.DisplayDateStart = setMinCalendarDate();
                    RuPage3.reloadUpdateEdit.conDeliveryTime.Minimum = RuPage3.reloadUpdateEdit.conDeliveryDate.DisplayDateStart;
                }
            }
        }
        #endregion
        #endregion
        #endregion

        #region " Methods "

        /// <summary>
        /// Brings the scaling checkbox in line with the setting, persists all settings, clears the
        /// dirty flag and refreshes the reset-size tooltip.
        /// </summary>
        private void SavePropertyChanges()
        {
            resizeControl.sCale.IsChecked = Properties.Settings.Default.ScaleWindowSizeChanges;
            Properties.Settings.Default.Save();
            propertyChanged = false;
            showResetFormSize_Helper();
        }
        #endregion

        #region " Background Worker "
        /// <summary>
        /// Runs on a worker thread. serverList belongs to the UI thread, so each change goes
        /// through the synchronous Dispatcher.Invoke. A placeholder is shown while the network
        /// enumeration runs, then replaced by the matching server names followed by the two fixed
        /// entries.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            var instance = SqlDataSourceEnumerator.Instance;
            Dispatcher.Invoke(new Action(() =>
                                             {
                                                 serverList.Add("Searching...");
                                             }));

            // GetDataSources blocks while it polls the network for SQL Server instances, which is
            // why the placeholder is added first.
            var table = instance.GetDataSources();
            Dispatcher.Invoke(new Action(() =>
                                             {
                                                 serverList.Clear();
                                             }));

            // Keeps only rows whose instance name matches the filter. Column 0 of the enumerator's
            // table holds the server name.
            var foundRows = table.Select("InstanceName = 'SQLSolviNia'");
            for (var i = 0; i < foundRows.Length; i++)
            {
                // Invoke blocks until the UI thread has added the name, so the row index read
                // inside the lambda is the one for this pass.
                Dispatcher.Invoke(new Action(() =>
                                                 {
                                                     serverList.Add(foundRows[i][0].ToString());
                                                 }));

            }
            // The local database and cloud entries are always offered after any discovered
            // servers.
            Dispatcher.Invoke(new Action(() =>
                                             {
                                                 serverList.Add("(LocalDb)");
                                                 serverList.Add("Cloud");
                                             }));



        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A failed search still offers the local and cloud stores.
            if (e.Error != null)
            {
                // Clearing first removes the placeholder and any names added before the failure,
                // so the two fixed entries appear once.
                serverList.Clear();
                serverList.Add("(LocalDb)");
                serverList.Add("Cloud");
            }
        }

        /// <summary>
        /// Runs on a worker thread. The licence check is skipped entirely when the application
        /// excludes it.
        /// </summary>
        private void bw_LicenceCheck_DoWork(object sender, DoWorkEventArgs e)
        {
            if (!App.ExcludeLicenceCheck)
            {
                VaildUserCheck();
            }

        }

        /// <summary>
        /// Returns true when the caller should stay where it is rather than close or leave the
        /// page. On the company page it commits the focused field, offers to save changes unless
        /// Cancel was pressed, reverts on Cancel and otherwise rereads the company. On the
        /// preferences page it offers to save, or cancels edit/add mode. In every case it records
        /// the current scale and saves dirty settings.
        /// </summary>
        private bool closing_Helper()
        {
            var retVal = false;
            if (startPage.rbCompanyDetails.IsChecked.Value)
            {
                Company company = null;
                var save = false;
                if (CompanyPage != null)
                {
                    company = CompanyPage.DataContext as Company;
                    // Moves focus so that a pending edit in the focused field reaches the company
                    // before HasChanges_Helper is checked.
                    CompanyPage.TabFocus_helper();

                    if (company != null)
                    {
                        if (CompanyPage.HasChanges_Helper() && !CancelButtonPressed)
                        {
                            if (MessageBoxHelper.YesNo(this, "Do want to save changes?") == true)
                            {
                                save = CompanyPage.Save_Helper();
                                if (!save)
                                {
                                    MessageBoxHelper.ShowOk(this, "You are not able to save changes when the details are incomplete.", MessageBoxType.Information);
                                }
                            }
                        }
                    }

                    // Cancel discards edits and keeps the page. Any other exit reloads the
                    // company, so unsaved edits are not left in the shared object.
                    if (CancelButtonPressed)
                    {
                        retVal = true;
                        CancelButtonPressed = false;
                        CompanyPage.Revert();
                    }
                    else
                    {
                        retVal = false;
                        CompanyPage.GetCompany_Helper();
                    }

                }
            }
            else if (startPage.rbPreferences.IsChecked.Value)
            {

                if (preferencePage != null)
                {
                    if (preferencePage.HasChanges_Helper() && !CancelButtonPressed)
                    {
                        if (MessageBoxHelper.YesNo(this, "Do want to save changes?") == true)
                        {
                            if (preferencePage.CanSave_Helper())
                            {
                                preferencePage.Save_Helper();
                            }
                            else
                            {
                                MessageBoxHelper.ShowOk(this, "You are not able to save changes when the details are incomplete.", MessageBoxType.Warning);
                                retVal = false;
                            }
                        }
                    }
                    else if (preferencePage != null && preferencePage.IsEditAddMode)
                    {
                        preferencePage.Cancel_Helper();
                        retVal = true;
                    }
                    if (CancelButtonPressed)
                    {
                        CancelButtonPressed = false;
                    }
                }
            }


            // The current scale is written to settings on every call, so it is restored by
            // Window_Loaded at the next start.
            Properties.Settings.Default.WindowScale = resizeControl.uiScaleSlider.Value;
            if (propertyChanged)
            {
                SavePropertyChanges();
            }

            return retVal;
        }

        /// <summary>
        /// Picks the help topic for F1. Company page tabs 0, 1 and any other map to their own
        /// topics; preferences tabs 0, 1, 3, 4, 5 and 6 have topics, and other tab indexes keep the
        /// introduction topic. On the start page the checked option decides.
        /// </summary>
        public string NavigationHelper()
        {
            string navigationSite = "http://help.example/help/SolviNiaHelp.html?Introduction.html";
            if (CompanyPage != null)
            {
                if (CompanyPage.companyTabs.SelectedIndex == 0)
                {
                    navigationSite = "http://help.example/help/SolviNiaHelp.html?CompanyTab.html";
                }
                else if (CompanyPage.companyTabs.SelectedIndex == 1)
                {
                    navigationSite = "http://help.example/help/SolviNiaHelp.html?WebServiceTab.html";
                }
                else
                {
                    navigationSite = "http://help.example/help/SolviNiaHelp.html?SMTPEmailTab.html";
                }
            }
            else if (preferencePage != null)
            {
                if (preferencePage.preferenceTabs.SelectedIndex == 0)
                {
                    navigationSite = "http://help.example/help/SolviNiaHelp.html?General.html";
                }
                else if (preferencePage.preferenceTabs.SelectedIndex == 1)
                {
                    navigationSite = "http://help.example/help/SolviNiaHelp.html?Application.html";
                }
                else if (preferencePage.preferenceTabs.SelectedIndex == 3)
                {
                    navigationSite = "http://help.example/help/SolviNiaHelp.html?ErrorCodes.html";
                }
                else if (preferencePage.preferenceTabs.SelectedIndex == 4)
                {
                    navigationSite = "http://help.example/help/SolviNiaHelp.html?Trucks.html";
                }
                else if (preferencePage.preferenceTabs.SelectedIndex == 5)
                {
                    navigationSite = "http://help.example/help/SolviNiaHelp.html?Vessels.html";
                }
                else if (preferencePage.preferenceTabs.SelectedIndex == 6)
                {
                    navigationSite = "http://help.example/help/SolviNiaHelp.html?Users.html";
                }
            }
            else
            {
                if (startPage.rbCompanyDetails.IsChecked.Value)
                {
                    navigationSite = "http://help.example/help/SolviNiaHelp.html?Company.html";
                }
                else if (startPage.rbPreferences.IsChecked.Value)
                {
                    navigationSite = "http://help.example/help/SolviNiaHelp.html?Preferences.html";
                }
            }
            return navigationSite;
        }

        #region "Check User"
        /// <summary>
        /// Runs on the licence worker thread, so every message goes through Dispatcher.BeginInvoke
        /// and does not block. A refusal hides the window, which Window_Closing then lets close. A
        /// missing registered user, an expired or over-long trial, a missing trial licence, an
        /// unpurchased module that was selected in settings, or any exception counts as a refusal;
        /// no connection or a disabled check only informs.
        /// </summary>
        void VaildUserCheck()
        {
            try
            {
                if (String.IsNullOrEmpty(GetCloudData.RegUser))
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                                                          {
                                                              MessageBoxHelper.ShowOk(this,
                                                                                      "Not a registered user." + Environment.NewLine + Environment.NewLine + "Please contact sales on 01632 960000 to register your application.", MessageBoxType.Information);
                                                              Visibility = Visibility.Hidden;
                                                          }));
                }
                else
                {
                    // The connection-state flags written to Desc are not read; only the boolean
                    // result matters.
                    int Desc;
                    if (InternetGetConnectedState(out Desc, 0) && GetCloudData.LicenceCheckIsEnabled)
                    {
                        if (GetCloudData.PaidLicence)
                        {
                            // The user turned on the login module without buying it, so the
                            // setting is switched off and saved before the window is hidden.
                            if (!GetCloudData.LoginUserModule && Properties.Settings.Default.UserLoginModule)
                            {
                                Dispatcher.BeginInvoke(new Action(() =>
                                                                      {
                                                                          MessageBoxHelper.ShowOk(this,
                                                                                                  "You have selected the 'Login User Module' which has not been purchased." + Environment.NewLine + Environment.NewLine + "The 'Login User Module' will be reset." + Environment.NewLine + Environment.NewLine + "Please contact sales on 01632 960000 to register your module.", MessageBoxType.Information);
                                                                          Properties.Settings.Default.UserLoginModule = false;
                                                                          Properties.Settings.Default.Save();
                                                                          Visibility = Visibility.Hidden;
                                                                      }));
                            }
                            if (!GetCloudData.LoginUserModule)
                            {
                                EnableLoginUserModule = false;
                            }
                        }
                        else
                        {
                            // Called before the trial fields below are read.
                            GetCloudData.FTPwithinTrial();
                            if (GetCloudData.TrialLicenceFileFound)
                            {
                                // Trial days: below 0 the trial has expired and the window is
                                // hidden; 0 warns that it ends today; above 30 is refused and
                                // hidden; 1 to 30 shows the end date, for example 5 days from
                                // today.
                                if (GetCloudData.TrialDaysRemaining < 0)
                                {
                                    Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        MessageBoxHelper.ShowOk(this,
                                                                "30 day trial licence period expired. " +
                                                                Environment.NewLine + Environment.NewLine +
                                                                "Please contact sales on 01632 960000 to register your application.", MessageBoxType.Information);
                                        Visibility = Visibility.Hidden;
                                    }));
                                }
                                else
                                {
                                    if (GetCloudData.TrialDaysRemaining == 0)
                                    {
                                        Dispatcher.BeginInvoke(new Action(() =>
                                          MessageBoxHelper.ShowOk(this,
                                                                  "30 day trial licence will expire today" + Environment.NewLine + Environment.NewLine + "Please contact sales on 01632 960000 to register your application.", MessageBoxType.Information)));
                                    }
                                    else
                                    {
                                        if (GetCloudData.TrialDaysRemaining > 30)
                                        {
                                            Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                MessageBoxHelper.ShowOk(this,
                                                                        "You are only allowed a 30 day trial licence" +
                                                                        Environment.NewLine + Environment.NewLine +
                                                                        "Please contact sales on 01632 960000 to register your application.", MessageBoxType.Information);
                                                Visibility = Visibility.Hidden;
                                            }));
                                        }
                                        else
                                        {
                                            Dispatcher.BeginInvoke(new Action(() =>
                                              MessageBoxHelper.ShowOk(this,
                                                                      "30 day trial licence will expire in " +
                                                                      GetCloudData.TrialDaysRemaining +
                                                                      " days on the " +
                                                                      DateTime.Now.AddDays(
                                                                          GetCloudData.TrialDaysRemaining).
                                                                          ToShortDateString() + "." + Environment.NewLine + Environment.NewLine + "Please contact sales on 01632 960000 to register your application.", MessageBoxType.Information)));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    MessageBoxHelper.ShowOk(this,
                                                            "Licence not available for the current user." +
                                                            Environment.NewLine + Environment.NewLine +
                                                            "Please contact sales on 01632 960000 to register your application.", MessageBoxType.Information);
                                    Visibility = Visibility.Hidden;
                                }));
                            }
                        }
                    }
                    else
                    {
                        // A disabled check or no Internet connection only shows a message, and the
                        // window stays usable.
                        if (!GetCloudData.LicenceCheckIsEnabled)
                        {
                            Dispatcher.BeginInvoke(new Action(() => MessageBoxHelper.ShowOk(this, "Licence not available for User - " + GetCloudData.RegUser + Environment.NewLine + Environment.NewLine + "Licence cannot be verified.", MessageBoxType.Information)));
                        }
                        else
                        {
                            Dispatcher.BeginInvoke(new Action(() => MessageBoxHelper.ShowOk(this, "No Internet connection for user - " + GetCloudData.RegUser + Environment.NewLine + Environment.NewLine + "Licence cannot be verified.", MessageBoxType.Information)));
                        }

                    }
                }
            }
            catch
            {
                // Any exception during the check is reported as an invalid or expired licence and
                // hides the window.
                Dispatcher.BeginInvoke(new Action(() =>
                                                      {
                                                          MessageBoxHelper.ShowOk(this,
                                                                                  "Licence not valid or expired. " + Environment.NewLine + Environment.NewLine + "Please contact sales on 01632 960000 to register your application.", MessageBoxType.Information);
                                                          Visibility = Visibility.Hidden;
                                                      }));
            }
        }
        #endregion

        #region "KeyDown"
        /// <summary>
        /// F1 creates the help form once and reuses it after that. Each press navigates its browser
        /// to the topic from NavigationHelper, and the key is marked handled so it goes no further.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                e.Handled = true;
                if (HelpForm == null)
                {
                    HelpForm = new HelpForm();
                    HelpForm.solviNiaHelp.Navigate(NavigationHelper());
                }
                else
                {
                    HelpForm.solviNiaHelp.Navigate(NavigationHelper());
                }
            }
        }
        #endregion

        /// <summary>
        /// Loads the users, reads five registration values from the registry and, if they are
        /// present, adds a user built from them when no user exists or none that is not deleted has
        /// the same email. Errors are sent through ErrorEmail.SendError, and the list is returned
        /// in any case, with the new user added when saving succeeded.
        /// </summary>
        public ObservableCollection<User> CheckForRegisteredUser()
        {
            var userService = new UserService(true);
            var users = userService.GetUsers(true);
            var hkeyName = String.Empty;

            try
            {
                RegistryKey hkey;
                // 64-bit systems use the Wow6432Node path; CreateSubKey opens the key, creating it
                // when it is absent.
                if (OperatingSystemVersion.Is64Bit())
                {
                    hkey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Wow6432Node\SolviNia");
                }
                else
                {
                    hkey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\SolviNia");
                }

                if (hkey != null)
                {
                    hkeyName = hkey.Name;

                    // Registry.GetValue returns the given "Not Exist" default when the value name
                    // is missing and null when the key path is not found.
                    checkExistsFirstName = Microsoft.Win32.Registry.GetValue(hkeyName, "FirstName", "Not Exist");
                    checkExistsLastName = Microsoft.Win32.Registry.GetValue(hkeyName, "LastName", "Not Exist");
                    checkExistsEmail = Microsoft.Win32.Registry.GetValue(hkeyName, "Email", "Not Exist");
                    checkExistsPassword = Microsoft.Win32.Registry.GetValue(hkeyName, "Password", "Not Exist");
                    checkExistsPasswordHint = Microsoft.Win32.Registry.GetValue(hkeyName, "PasswordHint", "Not Exist");
                }
                if (checkExistsFirstName == null || checkExistsLastName == null || checkExistsEmail == null || checkExistsPassword == null || checkExistsPasswordHint == null)
                {

                    Dispatcher.BeginInvoke(new Action(() =>
                                                          {
                                                              MessageBoxHelper.ShowOk(this,
                                                                                      "Not a registered user." + Environment.NewLine + Environment.NewLine + "Please contact sales on 01632 960000 to register your application.", MessageBoxType.Information);
                                                              Visibility = Visibility.Hidden;
                                                          }));
                }
                else
                {
                    if (users.Count == 0)
                    {
                        addUserHelper(userService, users);
                    }
                    else
                    {
                        var userExists = false;

                        foreach (var u in users)
                        {
                            // Ordinal comparison, so the email must match exactly, including case.
                            // A deleted user with the same email does not count, and a new user is
                            // then added.
                            if (u.Email.Equals(checkExistsEmail.ToString(), StringComparison.Ordinal))
                            {
                                if (!u.IsDeleted)
                                {
                                    userExists = true;
                                    break;
                                }
                            }
                        }

                        if (!userExists)
                        {
                            addUserHelper(userService, users);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorEmail.SendError(ex);
            }
            return users;
        }

        /// <summary>
        /// The registry password is stored as it is, as an already encrypted value. Save returns
        /// the new ID, and the user is added to the returned list only when that ID is positive.
        /// </summary>
        private void addUserHelper(UserService userService, ObservableCollection<User> users)
        {
            var password = new PasswordHelper();
            password.EncryptedPassword = checkExistsPassword.ToString();

            var firstUser = new User()
            {
                FirstName = checkExistsFirstName.ToString(),
                LastName = checkExistsLastName.ToString(),
                Email = checkExistsEmail.ToString(),
                Password = password.EncryptedPassword,
                PasswordHint = checkExistsPasswordHint.ToString(),
            };
            firstUser.UserID = userService.Save(firstUser);
            if (firstUser.UserID > 0)
            {
                users.Add(firstUser);
            }
        }
        #region "Wizard Helper"
        /// <summary>
        /// Public key handler that pages call for their inputs, passing whether the page currently
        /// has errors. Only custom text boxes and combo boxes are handled, and controls flagged
        /// IsNavigation are skipped. Enter or Tab pushes the value to its source and moves to Next
        /// or Cancel, Up or Shift+Tab moves back one field, and Down moves on without pushing the
        /// value.
        /// </summary>
        public void WizardHelper_PreviewKeyDown(object sender, KeyEventArgs e, bool ucErrors)
        {
            var focusedElement = e.OriginalSource as FrameworkElement;
            BindingExpression be = null;

            cTextBox ctb = null;
            cComboBox cb = null;

            // The original source is recognised by its type name, while the control is taken from
            // sender. The source checks run before any key checks, so other elements return early.
            if (e.OriginalSource.GetType().Name == "cTextBox")
            {
                ctb = sender as cTextBox;
                if (ctb.IsNavigation) return;
                be = ctb.GetBindingExpression(TextBox.TextProperty);

            }
            else if (e.OriginalSource.GetType().Name == "cComboBox")
            {
                cb = sender as cComboBox;
                if (cb.IsNavigation) return;
                be = cb.GetBindingExpression(Selector.SelectedValueProperty);

            }
            else
            {
                return;
            }
            if (e.Key == Key.Return || (e.Key == Key.Tab && (!Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift))))
            {
                e.Handled = true;
                // Pushing the value to its source runs validation, so HasValidationError is up to
                // date before moveNextHelper reads it.
                be.UpdateSource();
                moveNextHelper(be, focusedElement, ucErrors);

            }
            else if (e.Key == Key.Up || (e.Key == Key.Tab && (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))))
            {
                e.Handled = true;
                focusedElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
            }
            else if (e.Key == Key.Down)
            {
                e.Handled = true;
                moveNextHelper(be, focusedElement, ucErrors);
            }
        }

        /// <summary>
        /// Sends focus to Cancel when the binding or the page has errors and to Next otherwise.
        /// Both focus calls are made so the element gets logical and keyboard focus.
        /// </summary>
        private void moveNextHelper(BindingExpression be, FrameworkElement ue, bool ucErrors)
        {
            if (be.HasValidationError | ucErrors)
            {
                wizardButtons.cancel.Focus();
                Keyboard.Focus(wizardButtons.cancel);
            }
            else
            {
                wizardButtons.next.Focus();
                Keyboard.Focus(wizardButtons.next);
            }
        }
        #endregion

        /// <summary>
        /// The reset-size control is enabled only when window scaling is on. Its tooltip shows the
        /// default scale as a percentage, so 1.25 displays as 125%.
        /// </summary>
        private void showResetFormSize_Helper()
        {
            if (Properties.Settings.Default.ScaleWindowSizeChanges)
            {
                resetFormSize.IsEnabled = true;
                resetFormSize.ToolTip =
                    String.Format(
                        "Use mouse right click to reset form size to the Default Window Scale {0:###}%.", (Properties.Settings.Default.DefaultWindowScale * 100));
            }
            else
            {
                resetFormSize.IsEnabled = false;
            }
        }

        /// <summary>
        /// Latest UnloadFinishDate among the selected unloads plus 30 minutes; finishes at 08:10
        /// and 09:40 give 10:10. Next into page 3 is enabled only when at least one unload is
        /// selected, so the set is not empty on that path.
        /// </summary>
        private DateTime? setMinCalendarDate()
        {
            var items = ((CollectionViewSource.GetDefaultView(RuPage3.reloadUpdateDataGridUC.reloadUpdateDataGrid.ItemsSource).SourceCollection as ICollection<Unload>));
            return items.Where(u => u.SelectVolume).Max(r => r.UnloadFinishDate).AddMinutes(30);
        }
        #endregion
    }
}
