/*
 * Converts an imported tour from the SolviNia model into the haulier web service's request types,
 * sends it over HTTPS and files the source away based on the reply. Update builds a client for the
 * company's endpoint and copies each child collection (CIPs, drivers, vendors, routes, unloads)
 * into service objects. It then attaches decrypted credentials and makes a single call. The
 * reply's Result string picks the branch: success logs and moves the file, while anything else
 * merges service and local errors onto the tour, marks it failed, emails a report and moves the
 * file elsewhere. The client is released in every case, and exceptions propagate unchanged.
 */
using Microsoft.VisualBasic.FileIO;
using LanviTia.Generic.Business.Model;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.WebServices.HaulierData;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.ServiceModel;

namespace LanviTia.SolviNia.Business.WebServices
{
    /// <summary>
    /// Holds no instance state; its work is done by the static Update and the shared static logger.
    /// </summary>
    public class ProcessWebRequest
    {
        /// <summary>
        /// One logger shared by all calls, named after ProcessWebRequest through reflection on the
        /// current method's declaring type.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Maps the imported tour onto the service request, sends it with the company's stored
        /// credentials and files the source away. On success the file is moved to the "Success"
        /// subfolder of defaultImportPath with a .solvinia extension. Otherwise errors are recorded
        /// on _tr, a report is emailed and the file is moved to "Failed" as .csv. Returns false
        /// when the service rejects the request.
        /// </summary>
        public static bool Update(Company _c, Model.TourRequest _tr, List<Model.Error> _er, List<Depot> _d, string cSVFileName,
            string logoEmail, string processedFullFileName, string defaultImportPath)
        {
            bool _response = false;
            // Assigns a process-wide static callback, so it governs certificate checks for every
            // connection that consults ServicePointManager, not only this client, and each call to
            // Update reassigns it. It accepts a server certificate only when there are no SSL
            // policy errors.
            ServicePointManager.ServerCertificateValidationCallback = delegate (object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, SslPolicyErrors sslPolicyErrors) { return sslPolicyErrors == SslPolicyErrors.None; };

            // Declared outside the try so the finally block can see it; it stays null if
            // construction throws, which the finally checks for.
            MRMI00015_HaulierData_OBClient client = null;
            try
            {
                // Binding settings come from the endpoint configuration named "HTTPS_Port"; only
                // the address is taken from the company record, so each company can point at its
                // own URL.
                client = new
                  MRMI00015_HaulierData_OBClient(
                  // which endpoint configuration to use
                  "HTTPS_Port",
                  // the endpoint address, overriding the default in the configuration
                  new EndpointAddress(_c.WebAddress));

                #region Loading in the Request
                int _count = 0;
                // A null collection counts as zero items, so it is sent the same way as an empty
                // one.
                _count = _tr.Cips != null ? _tr.Cips.Count : 0;

                List<HaulierData.Cip> _cip = null;
                // Both branches leave _cip as a non-null list, so the request carries a list,
                // possibly empty, rather than null. The same pattern repeats for drivers, vendors,
                // routes and unloads.
                if (_count > 0)
                {
                    _cip = new List<HaulierData.Cip>();

                    foreach (Model.Cip _cp in _tr.Cips)
                    {
                        HaulierData.Cip _workObj = new HaulierData.Cip();

                        _workObj.CipFinishDate = _cp.CipFinishDate;
                        _workObj.CipLitres = _cp.CipLitres;
                        _workObj.CipStartDate = _cp.CipStartDate;
                        _workObj.MaximumTemp = _cp.MaximumTemp;
                        _workObj.CIPSiteNumber = _cp.CIPSiteNumber;
                        // The model's own key CipID travels as ExternalId, as each child type
                        // below does with its own ID.
                        _workObj.ExternalId = _cp.CipID;

                        _cip.Add(_workObj);
                    }
                }
                else
                {
                    _cip = new List<HaulierData.Cip>();
                }

                _count = _tr.Drivers != null ? _tr.Drivers.Count : 0;

                List<HaulierData.Driver> _driver = null;
                if (_count > 0)
                {
                    _driver = new List<HaulierData.Driver>();

                    foreach (Model.Driver _dr in _tr.Drivers)
                    {
                        HaulierData.Driver _workObj = new HaulierData.Driver();

                        _workObj.DrDriverId = _dr.DrDriverId;
                        _workObj.QualfDriver = _dr.QuaIfDriver;
                        _workObj.DrDriverName = _dr.DrDriverName;
                        _workObj.DrLoginDateTime = _dr.DrLoginDateTime;
                        _workObj.DrLogoutDateTime = _dr.DrLogoutDateTime;
                        _workObj.ExternalId = _dr.DriverID;

                        _driver.Add(_workObj);
                    }
                }
                else
                {
                    _driver = new List<HaulierData.Driver>();
                }

                _count = _tr.Vendors != null ? _tr.Vendors.Count : 0;

                List<HaulierData.Vendor> _vendor = null;
                if (_count > 0)
                {
                    _vendor = new List<HaulierData.Vendor>();

                    foreach (Model.Vendor _v in _tr.Vendors)
                    {
                        HaulierData.Vendor _workObj = new HaulierData.Vendor();

                        _workObj.LoadNumber = _v.LoadNumber;
                        _workObj.LoadStartDate = _v.LoadStartDate;
                        _workObj.PickupDateTime = _v.PickupDateTime;
                        _workObj.VendorNumber = _v.VendorNumber;
                        _workObj.CollectedLitres = _v.CollectedLitres;
                        _workObj.MeanTemp = _v.MeanTemp;
                        _workObj.ProductNo = _v.ProductNo;
                        _workObj.QualfProduct = _v.QualfProduct;
                        _workObj.Compartment = _v.Compartment;
                        // Every vendor gets the single flag 5 whatever the source vendor holds; no
                        // model value feeds PickupFlags.
                        _workObj.PickupFlags = new List<int> { 5 };
                        _workObj.ExternalId = _v.VendorID;
                        _workObj.SampleNo = _v.SampleNo;

                        _vendor.Add(_workObj);
                    }
                }
                else
                {
                    _vendor = new List<HaulierData.Vendor>();
                }

                _count = _tr.Routes != null ? _tr.Routes.Count : 0;

                List<HaulierData.Route> _route = null;
                if (_count > 0)
                {
                    _route = new List<HaulierData.Route>();

                    foreach (Model.Route _r in _tr.Routes)
                    {
                        HaulierData.Route _workObj = new HaulierData.Route();

                        _workObj.LoadNumber = _r.LoadNumber;
                        _workObj.LoadStartDate = _r.LoadStartDate;
                        _workObj.TripNo = _r.TripNo;
                        _workObj.QualfTrip = _r.QualfTrip;
                        _workObj.RouteNumber = _r.RouteNumber;
                        _workObj.QualfRoute = _r.QualfRoute;
                        _workObj.ProductNo = _r.ProductNo;
                        _workObj.QualfProduct = _r.QualfProduct;
                        _workObj.ExternalId = _r.RouteID;

                        _route.Add(_workObj);
                    }
                }
                else
                {
                    _route = new List<HaulierData.Route>();
                }

                _count = _tr.Unloads != null ? _tr.Unloads.Count : 0;

                List<HaulierData.Unload> _unload = null;
                if (_count > 0)
                {
                    _unload = new List<HaulierData.Unload>();

                    foreach (Model.Unload _u in _tr.Unloads)
                    {
                        HaulierData.Unload _workObj = new HaulierData.Unload();

                        _workObj.LoadNumber = _u.LoadNumber;
                        _workObj.LoadStartDate = _u.LoadStartDate;
                        _workObj.UnloadStartDate = _u.UnloadStartDate;
                        _workObj.UnloadFinishDate = _u.UnloadFinishDate;
                        _workObj.ReceiverIsExternal = _u.ReceiverIsExternal;
                        _workObj.RecievingCustNo = _u.RecievingCustNo;
                        _workObj.TransshipVesselId = _u.TransshipVesselId;
                        _workObj.QualfTransshipVesselId = _u.QualfTransshipVesselId;
                        _workObj.TransshipVesselRegNo = _u.TransshipVesselRegNo;
                        _workObj.TransshipSiteNo = _u.TransshipSiteNo;
                        _workObj.QualfTransShip = _u.QualfTransShip;
                        _workObj.UnloadTemp = _u.UnloadTemp;
                        _workObj.UnloadLitres = _u.UnloadLitres;
                        _workObj.PartOrFullUnload = _u.PartOrFullUnload;
                        _workObj.WeighbridgeLitres = _u.WeighbridgeLitres;
                        _workObj.ProductNo = _u.ProductNo;
                        _workObj.QualfProduct = _u.QualfProduct;
                        // Any value at or below -1 collapses to a one-item list holding -1; other
                        // values pass through as a one-item list. For example -3 becomes [-1], 0
                        // stays [0] and 2 stays [2].
                        _workObj.UnloadFlags = _u.UnloadFlags <= -1 ? new List<int> { -1 } : new List<int> { _u.UnloadFlags };
                        _workObj.UpdateRecord = _u.UpdateRecord;
                        _workObj.ExternalId = _u.UnloadID;

                        _unload.Add(_workObj);
                    }
                }
                else
                {
                    _unload = new List<HaulierData.Unload>();
                }


                // Header fields are copied as they are; the five lists built above become the
                // request's child collections.
                HaulierData.TourRequest tourRequest = new HaulierData.TourRequest();
                tourRequest.HaulierNumber = _tr.HaulierNumber;
                tourRequest.OrganisationNumber = _tr.OrganisationNumber;
                tourRequest.BillingDate = _tr.BillingDate;
                tourRequest.RegNumber = _tr.RegNumber;
                tourRequest.TankerIdNumber = _tr.TankerIdNumber;
                tourRequest.Vendors = _vendor;
                tourRequest.Cips = _cip;
                tourRequest.Drivers = _driver;
                tourRequest.Routes = _route;
                tourRequest.Unloads = _unload;
                #endregion

                #region Processing Request
                // The company stores the password encrypted; it is decrypted here on each call and
                // set, with the username, on the client before the request is sent.
                PasswordHelper passwordHelper = new PasswordHelper();
                passwordHelper.EncryptedPassword = _c.WebPassword;
                client.ClientCredentials.UserName.UserName = _c.WebUsername;
                client.ClientCredentials.UserName.Password = passwordHelper.DecryptWithByteArray();
                // The single service call; a transport or fault error throws from here, skipping
                // both file moves so the source file stays where it was.
                var response = client.MRMI00015_HaulierData_IB(tourRequest);

                // Exact, case-sensitive comparison: "success", a null Result or any other text
                // takes the failure branch.
                if (response.Result == @"Success")
                {
                    log.Info(_tr.CSVFilename + ".csv - Successfully transmitted.");
                    // The overwrite flag replaces an earlier file of the same name in Success. The
                    // log line names the file from _tr.CSVFilename, while the destination uses the
                    // cSVFileName parameter.
                    FileSystem.MoveFile(processedFullFileName, Path.Combine(defaultImportPath, "Success", cSVFileName + ".solvinia"), true);
                    _response = true;
                }
                else
                {
                    // Ensures a list to append to, and keeps any errors already on the tour ahead
                    // of the new ones.
                    if (_tr.Errors == null) _tr.Errors = new List<Model.Error>();

                    // Service errors are added first, then the locally collected _er; each copy is
                    // stamped with this tour's TourRequestID and nothing is de-duplicated, so an
                    // error reported by both sources appears twice.
                    if (response.Errors != null)
                        foreach (var e in response.Errors)
                        {
                            _tr.Errors.Add(new Model.Error { ErrorDescription = e.ErrorDescription, ErrorNumber = e.ErrorNumber, ErrorType = e.ErrorType, TourRequestID = _tr.TourRequestID, });
                        }

                    if (_er != null)
                        foreach (var e in _er)
                        {
                            _tr.Errors.Add(new Model.Error { ErrorDescription = e.ErrorDescription, ErrorNumber = e.ErrorNumber, ErrorType = e.ErrorType, TourRequestID = _tr.TourRequestID, });
                        }

                    // Only the in-memory status changes here; nothing in this method saves _tr.
                    _tr.ProcessStatus = (short)ProcessStatus.Failed;

                    ReportServices.EmailService emailService = new ReportServices.EmailService();
                    // int.Parse throws if HaulierNumber is not a whole number (for example "12A"
                    // or null), and then neither the email nor the move to Failed happens; the
                    // exception reaches the caller after the client is released.
                    emailService.SendReport(_c, _d, _tr.CSVFilename, int.Parse(_tr.HaulierNumber), response.Errors, _er, logoEmail);

                    // A failed file keeps a .csv extension in Failed, and an existing file of the
                    // same name there is overwritten.
                    FileSystem.MoveFile(processedFullFileName, Path.Combine(defaultImportPath, "Failed", cSVFileName + ".csv"), true);
                }
                #endregion
            }
            catch (Exception)
            {
                // Every failure, including a rejected connection, a failed email or a failed file
                // move, reaches callers as it was thrown, with its own type and stack trace.
                throw;
            }
            finally
            {
                // Runs on success and on failure, so the client is closed even when the call or a
                // file move throws; a faulted client cannot be closed and is aborted.
                if (client != null && client.State == CommunicationState.Faulted)
                    client.Abort();
                else if (client != null)
                    client.Close();
            }

            // True only when the Success branch ran; the failure branch leaves the false set at
            // the start.
            return _response;
        }
    }
}
