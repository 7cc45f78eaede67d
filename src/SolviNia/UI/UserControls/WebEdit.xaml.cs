/*
 * Lets a user edit a company's two web-service settings groups (address, username and password)
 * and check each address by sending it one fixed request. Two routed commands, bound in the
 * constructor to the test buttons, run the async check methods. Each check needs a connected
 * machine, disables the control while awaiting, and sets the matching verified flag on the Company
 * in DataContext. Editing a group's text boxes clears that group's flag again, and Save_Helper
 * reports whether both groups are filled in and free of binding errors.
 */
using LanviTia.Generic.Infastructure;
using LanviTia.Generic.Infastructure.Forms;
using LanviTia.Generic.Business.Model;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Infastructure.Commands;
using LanviTia.SolviNia.UI.Forms;
using LanviTia.SolviNia.Business.WebServices.HaulierData;
using LanviTia.SolviNia.Business.WebServices.HauliersReload;
using LanviTia.Generic.Infastructure.UserControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Media;
using LanviTia.Generic.Infastructure.CustomClasses;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Description;
using TourRequest = LanviTia.SolviNia.Business.WebServices.HaulierData.TourRequest;
using OrgReloadInfo = LanviTia.SolviNia.Business.WebServices.HauliersReload.OrgReloadInfo;

namespace LanviTia.SolviNia.UI.UserControls
{
	/// <summary>
	/// Interaction logic for WebEdit.xaml
	/// </summary>
	public partial class WebEdit : UserControl
	{
		/// <summary>
		/// Win32 call that returns true when the machine reports an Internet connection; the flags
		/// it writes are not read anywhere here.
		/// </summary>
		[DllImport("wininet.dll")]
		private extern static bool InternetGetConnectedState(out int flags, int reserved);

		public WebEdit()
		{
			InitializeComponent();
			// The bindings live on this control, so the test buttons inside it reach these
			// handlers by command routing; both commands can always execute.
			CommandBinding cb = new CommandBinding(SolviNiaCommands.VerifyWebAddress);
			cb.Executed += new ExecutedRoutedEventHandler(cmdVerifyWebAddress_Executed);
			cb.CanExecute += new CanExecuteRoutedEventHandler(cmdVerifyWebAddress_CanExecute);
			this.CommandBindings.Add(cb);
			CommandBinding cb1 = new CommandBinding(SolviNiaCommands.VerifyReloadUpdateAddress);
			cb1.Executed += new ExecutedRoutedEventHandler(cmdVerifyReloadUpdateAddress_Executed);
			cb1.CanExecute += new CanExecuteRoutedEventHandler(cmdVerifyReloadUpdateAddress_CanExecute);
			this.CommandBindings.Add(cb1);

			btnWebAddressTest.Command = SolviNiaCommands.VerifyWebAddress;
			btnReloadUpdateTest.Command = SolviNiaCommands.VerifyReloadUpdateAddress;
		}

		private void cmdVerifyWebAddress_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		/// <summary>
		/// The handler starts the check without blocking the UI thread; the awaited method shows
		/// its own messages.
		/// </summary>
		private async void cmdVerifyWebAddress_Executed(object sender, ExecutedRoutedEventArgs e)
		{
				await verifyWebAddress();
		}

		private void cmdVerifyReloadUpdateAddress_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private async void cmdVerifyReloadUpdateAddress_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			await verifyReloadUpdateAddress();
		}

		private void cTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			cTextBox tb = sender as cTextBox;
			// Only user edits reset a flag: the box must be loaded and focused, so text that the
			// binding sets while the box is unfocused leaves the flag alone.
			if (tb.IsLoaded && DataContext != null && tb.IsFocused)
			{
				// The box name picks the group: "webAddress" and "webUsername" contain WEB once
				// upper-cased and clear WebAddressVerified, while "reloadUpdateAddress" does not
				// and clears ReloadUpdateAddressVerified.
				if (tb.Name.ToUpper().Contains("WEB"))
				{
                    ((Company)DataContext).WebAddressVerified = false;
				}
				else
				{
					((Company)DataContext).ReloadUpdateAddressVerified = false;
				}
			}
		}

		private void cTextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			cTextBox tb = sender as cTextBox;

			if (tb == null)
				return;

			// A cleared box pushes its empty text to the source when focus leaves, so the bound
			// property and its validation rules see the blank value.
			if (string.IsNullOrEmpty(tb.Text))
			{
				BindingExpression be = tb.GetBindingExpression(TextBox.TextProperty);
				be.UpdateSource();
			}
		}

		private async Task verifyWebAddress()
		{
			// Owner window for the message boxes, found by walking up the visual tree.
			MainLauncherForm mainWindow = VisualTreeHelpers.FindAncestor<MainLauncherForm>(this);
			int flags;
			if (InternetGetConnectedState(out flags, 0))
			{
				// The control and the password editor stay disabled, with the wait cursor shown,
				// until the finally block restores them. This stops the user from starting a
				// second check or editing the fields during the call.
				this.IsEnabled = false;
				passwordEdit.EditAddMode_Helper(false);
				// Sets a process-wide callback that accepts a server certificate only when SSL
				// validation reported no errors.
				ServicePointManager.ServerCertificateValidationCallback = (sender, nCert, nChain, nErrors) => nErrors == SslPolicyErrors.None;
				LanviTia.SolviNia.Business.WebServices.HaulierData.MRMI00015_HaulierData_OBClient client = null;
				try
				{
					Mouse.OverrideCursor = Cursors.Wait;
					// Endpoint settings come from the client configuration named "HTTPS_Port";
					// only the address comes from the text box.
					client = new LanviTia.SolviNia.Business.WebServices.HaulierData.MRMI00015_HaulierData_OBClient("HTTPS_Port", new EndpointAddress(webAddress.Text));
					// The request carries fixed values and empty lists; its purpose is to get a
					// reply from the service at the typed address.
					TourRequest req = new TourRequest();
					List<LanviTia.SolviNia.Business.WebServices.HaulierData.Cip> cips = new List<LanviTia.SolviNia.Business.WebServices.HaulierData.Cip>();
					List<LanviTia.SolviNia.Business.WebServices.HaulierData.Driver> drivers = new List<LanviTia.SolviNia.Business.WebServices.HaulierData.Driver>();
					List<LanviTia.SolviNia.Business.WebServices.HaulierData.Vendor> vendors = new List<LanviTia.SolviNia.Business.WebServices.HaulierData.Vendor>();
					List<LanviTia.SolviNia.Business.WebServices.HaulierData.Route> routes = new List<LanviTia.SolviNia.Business.WebServices.HaulierData.Route>();
					List<LanviTia.SolviNia.Business.WebServices.HaulierData.Unload> unloads = new List<LanviTia.SolviNia.Business.WebServices.HaulierData.Unload>();
					//Setup Request Test
					req.HaulierNumber = "1000";
					req.OrganisationNumber = "org123";
					req.BillingDate = DateTime.Now;
					req.RegNumber = "xyp473";
					req.TankerIdNumber = "1001";
					req.Vendors = vendors;
					req.Cips = cips;
					req.Drivers = drivers;
					req.Routes = routes;
					req.Unloads = unloads;
					client.ClientCredentials.UserName.UserName = webUsername.Text;
					PasswordHelper ph = new PasswordHelper();
					ph.EncryptedPassword = passwordEdit.Text;
					// The password is held encrypted in the editor's text and is decrypted only to
					// set the client credential.
					client.ClientCredentials.UserName.Password = ph.DecryptWithByteArray();
					StringBuilder sb = null;
					MRMI00015_HaulierData_IBResponse resp = await client.MRMI00015_HaulierData_IBAsync(req);
					// Any reply counts as verified. A result other than "Success" only adds the
					// server's numbered errors to the message, and the flag is still set to true
					// below. Only an exception, such as a connection or service fault, sets it to
					// false.
					if (resp.MaintainResult.Result == "Success")
					{
						//It Worked
					}
					else
					{
						sb = new StringBuilder();
						foreach (LanviTia.SolviNia.Business.WebServices.HaulierData.Error error in resp.MaintainResult.Errors)
						{
							sb.AppendLine(error.ErrorNumber.ToString() + ": "+ error.ErrorDescription);
						}
					}
					((Company)DataContext).WebAddressVerified = true;
					MessageBoxHelper.ShowOk(mainWindow, "Web Service Address Is Valid" + Environment.NewLine + Environment.NewLine + "Server Response: " + Environment.NewLine + (sb != null ? sb.ToString() : string.Empty), MessageBoxType.Information);
				}
				catch (Exception Ex)
				{
                    ((Company)DataContext).WebAddressVerified = false;
					MessageBoxHelper.ShowOk(mainWindow, "Web Service Error:" + Environment.NewLine + Environment.NewLine + Ex.Message, MessageBoxType.Information);
				}
				finally
				{
					// The client is null when its constructor throws, for example on a malformed
					// address; a faulted client cannot be closed and is aborted.
					if (client != null && client.State == CommunicationState.Faulted)
						client.Abort();
					else if (client != null)
						client.Close();

					this.IsEnabled = true;
					passwordEdit.EditAddMode_Helper(true);
					Mouse.OverrideCursor = null;
				}
			}
			else
			{
				// With no connection no call is made, and the verified flag keeps its current
				// value.
				MessageBoxHelper.ShowOk(mainWindow, "No Internet connection - " + Environment.NewLine + "Web Address not verified.", MessageBoxType.Information);
			}
		}

		private async Task verifyReloadUpdateAddress()
		{
			// Follows the same sequence as verifyWebAddress, but against the reload-update
			// service, using its own fields, password editor and flag.
			MainLauncherForm mainWindow = VisualTreeHelpers.FindAncestor<MainLauncherForm>(this);
			int flags;
			if (InternetGetConnectedState(out flags, 0))
			{
				this.IsEnabled = false;
				reloadUpdatePasswordEdit.EditAddMode_Helper(false);
				ServicePointManager.ServerCertificateValidationCallback = (sender, nCert, nChain, nErrors) => nErrors == SslPolicyErrors.None;
				LanviTia.SolviNia.Business.WebServices.HauliersReload.MRMI00015_HauliersReload_OBClient client = null;
				try
				{
					Mouse.OverrideCursor = Cursors.Wait;
					// Uses the "HTTPS_Port1" client configuration with the reload-update address
					// typed by the user.
					client = new LanviTia.SolviNia.Business.WebServices.HauliersReload.MRMI00015_HauliersReload_OBClient("HTTPS_Port1", new EndpointAddress(reloadUpdateAddress.Text));
					// A fixed request with a single OrgReloadInfo entry, sent only to get a reply.
					UnloadTransshipmentVehicle req = new UnloadTransshipmentVehicle();
					//Setup Request Test
					req.HaulierNumber = "1000";
					req.RecievingCustNo = 1;
					req.TransshipTankerRegNumber = "xyp473";
					req.TransshipTankerIdNumber = "1001";
					req.PartOrFullUnload = "X";
					req.WeighbridgeLitres = 1;
					req.AcceptedLiters = 1;
					req.UnloadTemp = 1;
					req.UnloadLitres = 1;
					req.ProductNo = "4";
					req.ExternalId = 1;
					List<OrgReloadInfo> orgReloadList = new List<OrgReloadInfo>();
					OrgReloadInfo orgReloadInfo = new OrgReloadInfo()
					{
						ReloadVehicleRegNumber = "sxv546",
						ReloadVehicleIdNumber = "9050",
						ReloadId = 1
					};
					orgReloadList.Add(orgReloadInfo);
					req.OrgReloadInfos = orgReloadList;
					client.ClientCredentials.UserName.UserName = reloadUpdateUsername.Text;
					PasswordHelper ph = new PasswordHelper();
					ph.EncryptedPassword = reloadUpdatePasswordEdit.Text;
					client.ClientCredentials.UserName.Password = ph.DecryptWithByteArray();
					StringBuilder sb = null;
					MRMI00015_HauliersReload_OBResponse resp = await client.MRMI00015_HauliersReload_OBAsync(req);
					if (resp.MaintainResult.Result == "Success")
					{
						//It Worked
					}
					else
					{
						sb = new StringBuilder();
						foreach (LanviTia.SolviNia.Business.WebServices.HauliersReload.Error error in resp.MaintainResult.Errors)
						{
							sb.AppendLine(error.ErrorNumber.ToString() + ": " + error.ErrorDescription);
						}
					}
					((Company)DataContext).ReloadUpdateAddressVerified = true;
					MessageBoxHelper.ShowOk(mainWindow, "Reload Update Web Service Address Is Valid" + Environment.NewLine + Environment.NewLine + "Server Response: " + Environment.NewLine + (sb != null ? sb.ToString() : string.Empty), MessageBoxType.Information);
				}
				catch (System.Net.WebException Ex1)
				{
					((Company)DataContext).ReloadUpdateAddressVerified = false;
					// A WebException is handled the same way as any other exception: the flag is
					// cleared and the error message is shown.
					MessageBoxHelper.ShowOk(mainWindow, "Reload Update Web Service Error:" + Environment.NewLine + Environment.NewLine + Ex1.Message, MessageBoxType.Information);
				}
				catch (Exception Ex)
				{
					((Company)DataContext).ReloadUpdateAddressVerified = false;
					MessageBoxHelper.ShowOk(mainWindow, "Reload Update Web Service Error:" + Environment.NewLine + Environment.NewLine + Ex.Message, MessageBoxType.Information);
				}
				finally
				{
					// The client is closed, or aborted if faulted, as in verifyWebAddress. The
					// enabled state and cursor are then restored on every path.
					if (client != null && client.State == CommunicationState.Faulted)
						client.Abort();
					else if (client != null)
						client.Close();

					this.IsEnabled = true;
					reloadUpdatePasswordEdit.EditAddMode_Helper(true);
					Mouse.OverrideCursor = null;
				}
			}
			else
			{
				MessageBoxHelper.ShowOk(mainWindow, "No Internet connection - " + Environment.NewLine + "Reload Update Web Address not verified.", MessageBoxType.Information);
			}
		}

		/// <summary>
		/// Returns true only when both groups are complete: each address, username and password is
		/// non-empty and none of their bindings holds a validation error. For example, an empty
		/// reloadUpdateUsername alone makes it return false.
		/// </summary>
		public bool Save_Helper()
		{
			// The password editor is checked through both its password box and its text box, and
			// both must be filled.
			bool blnError = webAddress.GetBindingExpression(TextBox.TextProperty).HasError 
								|| string.IsNullOrEmpty(webAddress.Text)
								|| webUsername.GetBindingExpression(TextBox.TextProperty).HasError
								|| string.IsNullOrEmpty(webUsername.Text)
								|| string.IsNullOrEmpty(passwordEdit.password.Password)
								|| passwordEdit.txtPassword.GetBindingExpression(TextBox.TextProperty).HasError
								|| string.IsNullOrEmpty(passwordEdit.txtPassword.Text);
			// Short-circuits: once the first group has failed, the second group's expressions are
			// not evaluated.
			blnError = blnError || (reloadUpdateAddress.GetBindingExpression(TextBox.TextProperty).HasError
								|| string.IsNullOrEmpty(reloadUpdateAddress.Text)
								|| reloadUpdateUsername.GetBindingExpression(TextBox.TextProperty).HasError
								|| string.IsNullOrEmpty(reloadUpdateUsername.Text)
								|| string.IsNullOrEmpty(reloadUpdatePasswordEdit.password.Password)
								|| reloadUpdatePasswordEdit.txtPassword.GetBindingExpression(TextBox.TextProperty).HasError
								|| string.IsNullOrEmpty(reloadUpdatePasswordEdit.txtPassword.Text));

			return !blnError;
		}

		private void cTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			cTextBox tb = sender as cTextBox;
			// Beeps on a key that would add text to a full box. For example, with MaxLength 10 and
			// ten characters typed, a letter beeps, while Back, Delete and the arrow keys stay
			// silent. The key is not marked handled, so the box's own MaxLength limit is what
			// stops the input.
			if (tb.Text.Length == tb.MaxLength && !(e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right))
				System.Media.SystemSounds.Beep.Play();
		}
	}
}
