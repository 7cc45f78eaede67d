/*
 * A WPF page for viewing, adding, editing and saving the company record kept in App.Company. The
 * constructor binds the Add, Edit and Save routed commands to handlers. Page_Loaded sets up the
 * host form, then either switches the editors on for the existing App.Company or starts a new
 * Company as DataContext, and clears its change flag. Saving first validates the three child
 * editors (companyEdit, webEdit, sMTPEdit) and then passes the Company to CompanyService. On
 * success the Company is stored back into App.Company. The CanExecute handlers read IsEditMode and
 * DataContext to decide which commands are available.
 */
#pragma warning disable 1591

using System;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Services;
using LanviTia.Generic.Data.DataAccess;
using LanviTia.Generic.Infastructure.Commands;
using LanviTia.SolviNia.UI.UserControls;
using LanviTia.SolviNia.UI.Properties;


namespace LanviTia.SolviNia.UI.Forms.Pages
{
	/// <summary>
	/// Interaction logic for CompanyPage.xaml
	/// </summary>
	public partial class CompanyPage : Page
	{
		/// <summary>
		/// Host launcher form; when null, Page_Loaded skips all host-form setup.
		/// </summary>
		public MainLauncherForm Mlf { get; set; }
		/// <summary>
		/// Once true, the Edit command stays disabled; both Page_Loaded and cmdEdit_Executed set
		/// it.
		/// </summary>
		public bool IsEditMode { get; set; }

		public CompanyPage()
		{
			InitializeComponent( );
		
			// Bindings are added on the page itself, so these commands raised from controls inside
			// the page route to the handlers below.
			CommandBinding cmdAdd = new CommandBinding( GenericCommands.Add );
			cmdAdd.Executed += cmdAdd_Executed;
			cmdAdd.CanExecute += cmdAdd_CanExecute;
			this.CommandBindings.Add( cmdAdd );

			CommandBinding cmdEdit = new CommandBinding( GenericCommands.Edit );
			cmdEdit.Executed += cmdEdit_Executed;
			cmdEdit.CanExecute += cmdEdit_CanExecute;
			this.CommandBindings.Add( cmdEdit );

			CommandBinding cmdSave = new CommandBinding( GenericCommands.Save );
			cmdSave.Executed += cmdSave_Executed;
			cmdSave.CanExecute += cmdSave_CanExecute;
			this.CommandBindings.Add( cmdSave );

		}

		private void Page_Loaded( object sender, System.Windows.RoutedEventArgs e )
		{
			if ( Mlf != null )
			{
				FocusManager.SetIsFocusScope( Mlf.wizardButtons.LayoutRoot, true );
				Mlf.Title = this.Title;
				Mlf.saveButtons.Visibility = Visibility.Visible;
				Mlf.helpButtons.Visibility = Visibility.Visible;
				Mlf.resizeControl.Visibility = Visibility.Visible;
			}

			if(App.Company != null)
			{		
                AddEditMode(true);
                this.IsEditMode = true;
			}
			else
			{
				Add_Helper();
			}
			// Clears HasChanges so that loading or creating the record does not count as an
			// unsaved edit.
			SetDataUnchanged_Helper();
            
			// The SMTP tab is hidden when the SolviNiaMailer setting is on.
			if ( Settings.Default.SolviNiaMailer )
			{
				sMTPEditPageTab.Visibility = Visibility.Collapsed;
			}
			else
			{
				sMTPEditPageTab.Visibility = Visibility.Visible;
			}

            // The show-password checkbox for SMTP is shown only with a paid licence.
            if (GetCloudData.PaidLicence)
            {
                sMTPEdit.passwordEdit.chkPassword.Visibility = Visibility.Visible;
            }
            else
            {
                sMTPEdit.passwordEdit.chkPassword.Visibility = Visibility.Collapsed;
            }


			Mouse.OverrideCursor = null;
		}

		#region CommandBinding commands

		
		private void cmdEdit_CanExecute( object sender, System.Windows.Input.CanExecuteRoutedEventArgs e )
		{
			// Edit is allowed only outside edit mode and for a Company with a nonzero CompanyID;
			// the cast throws if DataContext holds another type.
			e.CanExecute = !IsEditMode && 
				this.DataContext != null &&
                ( ( ( Company ) this.DataContext ).CompanyID !=0 );	
		}

		private void cmdEdit_Executed( object sender, System.Windows.Input.ExecutedRoutedEventArgs e )
		{
			AddEditMode( true );
			this.IsEditMode = true;
		}

		private void cmdSave_CanExecute( object sender, System.Windows.Input.CanExecuteRoutedEventArgs e )
		{
			if ( this.DataContext != null )
			{
                // Validation runs on every CanExecute query. If any editor fails, the && stops
                // early and e.CanExecute keeps its default of false. Otherwise the text boxes are
                // pushed into the bound Company so that HasChanges reflects typed but uncommitted
                // edits.
                if (this.companyEdit.Save_Helper() && this.webEdit.Save_Helper() && this.sMTPEdit.Save_Helper())
                {
                    this.companyEdit.name.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                    this.companyEdit.email.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                    this.companyEdit.emailDisclaimer.GetBindingExpression(TextBox.TextProperty).UpdateSource();

                    this.webEdit.webAddress.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                    this.webEdit.webUsername.GetBindingExpression(TextBox.TextProperty).UpdateSource();

                    this.sMTPEdit.sMTPAddress.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                    this.sMTPEdit.sMTPUsername.GetBindingExpression(TextBox.TextProperty).UpdateSource();

                    e.CanExecute = ((Company)this.DataContext).HasChanges;
                }					
			}
			else
			{
				e.CanExecute = false;
			}
		}

		private void cmdSave_Executed( object sender, System.Windows.Input.ExecutedRoutedEventArgs e )
		{
			Save_Helper(); 
		}

		private void cmdAdd_CanExecute( object sender, System.Windows.Input.CanExecuteRoutedEventArgs e )
		{
			// Add is offered only while no record is bound.
			if ( this.DataContext == null )
			{ 
				e.CanExecute = true;		
			}
			else
			{
				e.CanExecute = false;
			}
		}

		private void cmdAdd_Executed( object sender, System.Windows.Input.ExecutedRoutedEventArgs e )
		{
			Add_Helper();
		}
		#endregion

		#region public methods
		
		
		/// <summary>
		/// Returns true only when all three editors validate and CompanyService.Save returns 0 or
		/// more. Any other outcome beeps and returns false. The wait cursor is cleared in finally
		/// on every path.
		/// </summary>
		public bool Save_Helper()
		{
			bool success = false;
			Mouse.OverrideCursor = Cursors.Wait;
			try
			{
				// Moving focus to the tab header takes it away from any text box. A TextBox.Text
				// binding updates its source on lost focus by default, so this commits the last
				// edit before validation.
				TabFocus_helper();

                if (companyEdit.Save_Helper() && webEdit.Save_Helper() && sMTPEdit.Save_Helper())
				{
					CompanyService companyService = new CompanyService( true );
					int success_flag = companyService.Save( this.DataContext as Company );
                    // The raw result code is shown in companyEdit.saved, whether it signals
                    // success or not.
                    companyEdit.saved.Text = success_flag.ToString();

					// A negative code means failure; 0 and above are treated as success.
					if(success_flag > -1)
					{
						((Company)this.DataContext).HasChanges = false;
						App.Company = this.DataContext as Company;
						success = true;
					}
					else
					{
						SystemSounds.Beep.Play();
					}
				}
				else
				{
					SystemSounds.Beep.Play();
				}
			}
			catch ( Exception ex )
			{
				throw new Exception( ex.Message, ex.InnerException );
			}
			finally
			{
				Mouse.OverrideCursor = null;
			}

			return success;
		}

		/// <summary>
		/// Replaces App.Company with whatever CompanyService.GetCompany returns, which may be null.
		/// </summary>
		public void GetCompany_Helper()
		{
			Mouse.OverrideCursor = Cursors.Wait;

			CompanyService companyService = new CompanyService( true );
			App.Company = companyService.GetCompany();

			Mouse.OverrideCursor = null;
		}


		/// <summary>
		/// Discards edits by committing focus, reloading from the service and rebinding. When
		/// nothing is loaded, each child editor's DataContext is cleared explicitly.
		/// </summary>
		public void Revert()
		{
			TabFocus_helper();
			GetCompany_Helper();
			this.DataContext = App.Company;

			if(this.DataContext == null)
			{
                companyEdit.DataContext = null;
                webEdit.DataContext = null;
                sMTPEdit.DataContext = null;
			}
			// Copies the visible password text into the PasswordBox so both show the reloaded
			// value.
			sMTPEdit.passwordEdit.password.Password = sMTPEdit.passwordEdit.txtPassword.Text;
			SetDataUnchanged_Helper();
		}

		#endregion

		#region Private methods
		/// <summary>
		/// Turns the three editors on or off. When on, focus goes to the first field of the
		/// selected tab; when off, it goes to that tab's header. Any index other than 1 or 2 falls
		/// back to the company tab.
		/// </summary>
		private void AddEditMode( bool isEnabled )
		{
            companyEdit.IsEnabled = isEnabled;
            sMTPEdit.IsEnabled = isEnabled;
            webEdit.IsEnabled = isEnabled;

            webEdit.passwordEdit.EditAddMode_Helper(isEnabled);
            sMTPEdit.passwordEdit.EditAddMode_Helper(isEnabled);
			if ( isEnabled )
			{
				if ( this.companyTabs.SelectedIndex == 0 )
				{
					this.companyEdit.name.Focus();
					Keyboard.Focus( this.companyEdit.name );
				}
				else if ( this.companyTabs.SelectedIndex == 1 )
				{
					this.webEdit.webAddress.Focus();
					Keyboard.Focus( this.webEdit.webAddress );
				}
				else
					if ( this.companyTabs.SelectedIndex == 2 )
					{
						this.sMTPEdit.sMTPAddress.Focus();
						Keyboard.Focus( this.sMTPEdit.sMTPAddress );
					}
					else
					{
						this.companyEdit.name.Focus();
						Keyboard.Focus( this.companyEdit.name );
					}
			}
			else
			{
				if( this.companyTabs.SelectedIndex == 0)
				{
					this.companyEditPageTab.Focus();
					Keyboard.Focus(this.companyEditPageTab);
				}
				else if( this.companyTabs.SelectedIndex == 1)
				{
					this.webEditPageTab.Focus();
					Keyboard.Focus( this.webEditPageTab );
				}
				else
					if( this.companyTabs.SelectedIndex == 2)
					{
						this.sMTPEditPageTab.Focus();
						Keyboard.Focus( this.sMTPEditPageTab );
					}
					else
					{
						this.companyEditPageTab.Focus();
						Keyboard.Focus( this.companyEditPageTab );
					}
			}
		}
		/// <summary>
		/// Puts keyboard focus on the header of the selected tab, defaulting to the company tab;
		/// the save and revert paths rely on this to commit pending text box edits.
		/// </summary>
		public void TabFocus_helper()
		{
			switch ( this.companyTabs.SelectedIndex )
			{
			case 0:
				Keyboard.Focus( this.companyEditPageTab );
				this.companyEditPageTab.Focus();
				break;
			case 1:
				Keyboard.Focus( this.webEditPageTab );
				this.webEditPageTab.Focus();
				break;
			case 2:
				Keyboard.Focus( this.sMTPEditPageTab );
				this.sMTPEditPageTab.Focus();
				break;
			default:
				Keyboard.Focus( this.companyEditPageTab );
				this.companyEditPageTab.Focus();
				break;
			}
		}
		/// <summary>
		/// A fresh Company becomes the DataContext and the editors are switched on, but IsEditMode
		/// is left unchanged here.
		/// </summary>
		private void Add_Helper()
		{
			this.DataContext = new Company();
			AddEditMode( true );
		}

		
		/// <summary>
		/// Does nothing when DataContext is null or not a Company.
		/// </summary>
		private void SetDataUnchanged_Helper()
		{
			Company c = this.DataContext as Company ;
			if ( this.DataContext != null && c != null )
			{
				c.HasChanges = false;
			}
		}

		/// <summary>
		/// HasChanges_Helper is checked first, so editor validation is skipped when nothing has
		/// changed.
		/// </summary>
		public bool CanSave_Helper()
		{
			return ( HasChanges_Helper()
                && this.companyEdit.Save_Helper() 
                && this.webEdit.Save_Helper()
                && this.sMTPEdit.Save_Helper());
		}

		/// <summary>
		/// Returns false when DataContext is null or not a Company.
		/// </summary>
		public bool HasChanges_Helper()
		{
			Company c = this.DataContext as Company ;
			if ( this.DataContext != null && c != null )
			{
				return c.HasChanges;
			}
			else
			{
				return false;
			}
		}
		#endregion 
	}
}
