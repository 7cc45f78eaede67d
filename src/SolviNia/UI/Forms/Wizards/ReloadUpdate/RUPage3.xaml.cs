using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using LanviTia.Generic.Business.Model;
using LanviTia.Generic.Infastructure;
using LanviTia.Generic.Infastructure.Forms;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Services;
using LanviTia.SolviNia.Business.WebServices.HauliersReload;
using OrgReloadInfo = LanviTia.SolviNia.Business.Model.OrgReloadInfo;

namespace LanviTia.SolviNia.UI.Forms.Wizards.ReloadUpdate
{
    /// <summary>
    /// Interaction logic for RUPage3.xaml: the last Reload Update page, with the unloads ticked on
    /// the second page and the depot, haulier and delivery time of the reload.
    /// </summary>
    public partial class RUPage3 : Page
    {
        /// <summary>
        /// Cleared by the launcher each time the page is entered from the unloads page.
        /// </summary>
        public DateTime? startDate24hrReload;

        public RUPage3()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows only the unloads ticked on the second page.
        /// </summary>
        private void UnloadCollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            Unload unload = e.Item as Unload;
            e.Accepted = unload != null && unload.SelectVolume;
        }

        /// <summary>
        /// The launcher's Finish: sends each ticked unload to the reload update service with the
        /// company's reload credentials, as the vessel's unload to the chosen depot. Only when every
        /// one is accepted are the unloads stored as reloaded, with one OrgReloadInfo each (the
        /// tour's tanker), and the wizard returns to the start page. A refusal or a failed call is
        /// shown and nothing is stored; unloads sent before it stay sent.
        /// </summary>
        public async Task<bool> ReloadUpdate()
        {
            bool response = false;
            MainLauncherForm mlf = reloadUpdateDataGridUC.Mlf;
            Vessel vessel = reloadUpdateEdit.DataContext as Vessel;
            Depot depot = reloadUpdateEdit.cboDepots.SelectedItem as Depot;
            Haulier haulier = reloadUpdateEdit.cboHauliers.SelectedItem as Haulier;
            Customer customer = reloadUpdateEdit.cboCustomers.SelectedItem as Customer;
            DateTime delivery = reloadUpdateEdit.conDeliveryDate.SelectedDate.Value.Date + reloadUpdateEdit.conDeliveryTime.Value.Value.TimeOfDay;
            ICollection<Unload> unloads = CollectionViewSource.GetDefaultView(reloadUpdateDataGridUC.reloadUpdateDataGrid.ItemsSource).SourceCollection as ICollection<Unload>;
            List<Unload> selected = unloads.Where(u => u.SelectVolume).ToList();

            ServicePointManager.ServerCertificateValidationCallback = (sender, nCert, nChain, nErrors) => nErrors == SslPolicyErrors.None;
            MRMI00015_HauliersReload_OBClient client = null;
            StringBuilder sb = null;
            try
            {
                // Finish stays off while the calls are pending, so the reload cannot be sent twice.
                Mouse.OverrideCursor = Cursors.Wait;
                this.IsEnabled = false;
                mlf.wizardButtons.IsEnabled = false;
                client = new MRMI00015_HauliersReload_OBClient("HTTPS_Port1", new EndpointAddress(App.Company.ReloadUpdateAddress));
                client.ClientCredentials.UserName.UserName = App.Company.ReloadUpdateUsername;
                PasswordHelper ph = new PasswordHelper();
                ph.EncryptedPassword = App.Company.ReloadUpdatePassword;
                client.ClientCredentials.UserName.Password = ph.DecryptWithByteArray();
                foreach (Unload unload in selected)
                {
                    UnloadTransshipmentVehicle req = new UnloadTransshipmentVehicle();
                    req.HaulierNumber = unload.TourRequest.HaulierNumber;
                    req.RecievingCustNo = depot.Number;
                    req.TransshipTankerRegNumber = vessel.VesselName;
                    req.TransshipTankerIdNumber = vessel.TransshipTankerId.ToString();
                    req.PartOrFullUnload = unload.PartOrFullUnload;
                    req.WeighbridgeLitres = unload.WeighbridgeLitres;
                    req.AcceptedLiters = unload.UnloadLitres;
                    req.UnloadTemp = unload.UnloadTemp;
                    req.UnloadLitres = unload.UnloadLitres;
                    req.ProductNo = unload.ProductNo;
                    req.ExternalId = unload.UnloadID;
                    req.OrgReloadInfos = new List<LanviTia.SolviNia.Business.WebServices.HauliersReload.OrgReloadInfo>
                    {
                        new LanviTia.SolviNia.Business.WebServices.HauliersReload.OrgReloadInfo
                        {
                            ReloadVehicleRegNumber = unload.TourRequest.RegNumber,
                            ReloadVehicleIdNumber = unload.TourRequest.TankerIdNumber,
                            ReloadId = unload.UnloadID
                        }
                    };
                    MRMI00015_HauliersReload_OBResponse resp = await client.MRMI00015_HauliersReload_OBAsync(req);
                    if (resp.MaintainResult.Result != "Success")
                    {
                        sb = new StringBuilder();
                        foreach (LanviTia.SolviNia.Business.WebServices.HauliersReload.Error error in resp.MaintainResult.Errors)
                        {
                            sb.AppendLine(error.ErrorNumber.ToString() + ": " + error.ErrorDescription);
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                sb = new StringBuilder(ex.Message);
            }
            finally
            {
                if (client != null && client.State == CommunicationState.Faulted)
                    client.Abort();
                else if (client != null)
                    client.Close();

                this.IsEnabled = true;
                mlf.wizardButtons.IsEnabled = true;
                Mouse.OverrideCursor = null;
            }

            if (sb != null)
            {
                MessageBoxHelper.ShowOk(mlf, "Reload Update Web Service Error:" + Environment.NewLine + Environment.NewLine + sb.ToString(), MessageBoxType.Information);
                return response;
            }

            foreach (Unload unload in selected)
            {
                unload.RecievingCustNo = depot.Number;
                unload.Delivery = delivery;
                unload.AcceptedLitres = unload.UnloadLitres;
                unload.VesselID = vessel.VesselID;
                unload.HaulierID = haulier.HaulierID;
                unload.CustomerID = customer.CustomerID;
            }
            response = new UnloadService(true).ReloadUpdate(unloads);
            if (response)
            {
                OrgReloadInfoService orgReloadInfoService = new OrgReloadInfoService();
                foreach (Unload unload in selected)
                {
                    orgReloadInfoService.Insert(new OrgReloadInfo
                    {
                        ReloadVehicleRegNumber = unload.TourRequest.RegNumber,
                        ReloadVehicleIdNumber = unload.TourRequest.TankerIdNumber,
                        ReloadId = unload.UnloadID
                    });
                }
                mlf.FrmManifest.Navigate(mlf.startPage);
            }

            return response;
        }
    }
}
