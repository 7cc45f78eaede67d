/*
 * WCF client for the haulier data service: the service contract, the wrapped request and response
 * messages, the data contracts that make up a tour request and its result, and the client class. A
 * caller builds a contract TourRequest and hands it to MRMI00015_HaulierData_OBClient, which wraps
 * it in an MRMI00015_HaulierData_IBRequest, sends it over the channel and unwraps the
 * MaintainResult from the response. The data contracts share simple names with Business.Model
 * types (TourRequest, Vendor, Route, Unload, Error), so code importing both namespaces must
 * qualify them. Each data member is serialized under its property name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading.Tasks;

namespace LanviTia.SolviNia.Business.WebServices.HaulierData
{
    /// <summary>
    /// Client contract of the haulier data web service: one tour request in, a result and its
    /// errors out.
    /// </summary>
    [ServiceContract(Namespace = "urn:LanviTia:SolviNia:HaulierData", ConfigurationName = "HaulierData.MRMI00015_HaulierData_OB")]
    public interface MRMI00015_HaulierData_OB
    {
        /// <summary>
        /// The blocking form; it shares its Action and ReplyAction with the Task form below, which
        /// WCF treats as two ways of calling one operation.
        /// </summary>
        [OperationContract(Action = "urn:LanviTia:SolviNia:HaulierData/MRMI00015_HaulierData_IB", ReplyAction = "urn:LanviTia:SolviNia:HaulierData/MRMI00015_HaulierData_IBResponse")]
        MRMI00015_HaulierData_IBResponse MRMI00015_HaulierData_IB(MRMI00015_HaulierData_IBRequest request);

        [OperationContract(Action = "urn:LanviTia:SolviNia:HaulierData/MRMI00015_HaulierData_IB", ReplyAction = "urn:LanviTia:SolviNia:HaulierData/MRMI00015_HaulierData_IBResponse")]
        Task<MRMI00015_HaulierData_IBResponse> MRMI00015_HaulierData_IBAsync(MRMI00015_HaulierData_IBRequest request);
    }

    /// <summary>
    /// IsWrapped puts the body inside an element named MRMI00015_HaulierData_IB in the service
    /// namespace, with TourRequest as its only child.
    /// </summary>
    [MessageContract(WrapperName = "MRMI00015_HaulierData_IB", WrapperNamespace = "urn:LanviTia:SolviNia:HaulierData", IsWrapped = true)]
    public class MRMI00015_HaulierData_IBRequest
    {
        /// <summary>
        /// Order 0 of a single body member; the element is named TourRequest in the service
        /// namespace.
        /// </summary>
        [MessageBodyMember(Namespace = "urn:LanviTia:SolviNia:HaulierData", Order = 0)]
        public TourRequest TourRequest;

        public MRMI00015_HaulierData_IBRequest()
        {
        }

        public MRMI00015_HaulierData_IBRequest(TourRequest TourRequest)
        {
            this.TourRequest = TourRequest;
        }
    }

    /// <summary>
    /// The reply is wrapped the same way, its one body member being MaintainResult.
    /// </summary>
    [MessageContract(WrapperName = "MRMI00015_HaulierData_IBResponse", WrapperNamespace = "urn:LanviTia:SolviNia:HaulierData", IsWrapped = true)]
    public class MRMI00015_HaulierData_IBResponse
    {
        [MessageBodyMember(Namespace = "urn:LanviTia:SolviNia:HaulierData", Order = 0)]
        public MaintainResult MaintainResult;

        public MRMI00015_HaulierData_IBResponse()
        {
        }

        public MRMI00015_HaulierData_IBResponse(MaintainResult MaintainResult)
        {
            this.MaintainResult = MaintainResult;
        }
    }

    /// <summary>
    /// With no Order on any DataMember, DataContractSerializer writes and expects the members
    /// alphabetically (BillingDate, Cips, Drivers, HaulierNumber, and so on), not in declared
    /// order.
    /// </summary>
    [DataContract(Namespace = "urn:LanviTia:SolviNia:HaulierData")]
    public class TourRequest
    {
        /// <summary>
        /// Carries fewer fields than Model.TourRequest: no qualifiers, ids, depot, CSV filename or
        /// status.
        /// </summary>
        [DataMember]
        public string HaulierNumber { get; set; }

        [DataMember]
        public string OrganisationNumber { get; set; }

        /// <summary>
        /// A non-nullable DateTime, so it is always sent; an unset one goes out as
        /// DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime BillingDate { get; set; }

        [DataMember]
        public string RegNumber { get; set; }

        [DataMember]
        public string TankerIdNumber { get; set; }

        /// <summary>
        /// A list left null is sent as a nil element rather than as an empty one.
        /// </summary>
        [DataMember]
        public List<Vendor> Vendors { get; set; }

        [DataMember]
        public List<Cip> Cips { get; set; }

        [DataMember]
        public List<Driver> Drivers { get; set; }

        [DataMember]
        public List<Route> Routes { get; set; }

        [DataMember]
        public List<Unload> Unloads { get; set; }
    }

    /// <summary>
    /// CipLitres and MaximumTemp are decimals and both dates non-nullable, so each Cip always sends
    /// every member.
    /// </summary>
    [DataContract(Namespace = "urn:LanviTia:SolviNia:HaulierData")]
    public class Cip
    {
        [DataMember]
        public DateTime CipStartDate { get; set; }

        [DataMember]
        public DateTime CipFinishDate { get; set; }

        [DataMember]
        public decimal CipLitres { get; set; }

        [DataMember]
        public decimal MaximumTemp { get; set; }

        [DataMember]
        public int CIPSiteNumber { get; set; }

        /// <summary>
        /// ExternalId appears on each item type sent in a tour request (Cip, Driver, Vendor, Route,
        /// Unload) but not on TourRequest itself.
        /// </summary>
        [DataMember]
        public int ExternalId { get; set; }
    }

    [DataContract(Namespace = "urn:LanviTia:SolviNia:HaulierData")]
    public class Driver
    {
        [DataMember]
        public string DrDriverId { get; set; }

        [DataMember]
        public string QualfDriver { get; set; }

        [DataMember]
        public string DrDriverName { get; set; }

        [DataMember]
        public DateTime DrLoginDateTime { get; set; }

        [DataMember]
        public DateTime DrLogoutDateTime { get; set; }

        [DataMember]
        public int ExternalId { get; set; }
    }

    [DataContract(Namespace = "urn:LanviTia:SolviNia:HaulierData")]
    public class Vendor
    {
        [DataMember]
        public int LoadNumber { get; set; }

        [DataMember]
        public DateTime LoadStartDate { get; set; }

        [DataMember]
        public DateTime PickupDateTime { get; set; }

        [DataMember]
        public int VendorNumber { get; set; }

        [DataMember]
        public decimal CollectedLitres { get; set; }

        [DataMember]
        public decimal MeanTemp { get; set; }

        [DataMember]
        public string ProductNo { get; set; }

        [DataMember]
        public string QualfProduct { get; set; }

        [DataMember]
        public int Compartment { get; set; }

        /// <summary>
        /// A list of ints, while Model.Vendor has no pickup flags at all.
        /// </summary>
        [DataMember]
        public List<int> PickupFlags { get; set; }

        [DataMember]
        public int ExternalId { get; set; }

        [DataMember]
        public string SampleNo { get; set; }
    }

    [DataContract(Namespace = "urn:LanviTia:SolviNia:HaulierData")]
    public class Route
    {
        [DataMember]
        public int LoadNumber { get; set; }

        [DataMember]
        public DateTime LoadStartDate { get; set; }

        [DataMember]
        public int TripNo { get; set; }

        [DataMember]
        public string QualfTrip { get; set; }

        [DataMember]
        public int RouteNumber { get; set; }

        [DataMember]
        public string QualfRoute { get; set; }

        [DataMember]
        public string ProductNo { get; set; }

        [DataMember]
        public string QualfProduct { get; set; }

        [DataMember]
        public int ExternalId { get; set; }
    }

    [DataContract(Namespace = "urn:LanviTia:SolviNia:HaulierData")]
    public class Unload
    {
        [DataMember]
        public int LoadNumber { get; set; }

        [DataMember]
        public DateTime LoadStartDate { get; set; }

        [DataMember]
        public DateTime UnloadStartDate { get; set; }

        [DataMember]
        public DateTime UnloadFinishDate { get; set; }

        [DataMember]
        public bool ReceiverIsExternal { get; set; }

        /// <summary>
        /// Renaming this property renames its XML element, since no DataMember Name is given.
        /// </summary>
        [DataMember]
        public int RecievingCustNo { get; set; }

        [DataMember]
        public string TransshipVesselId { get; set; }

        [DataMember]
        public string QualfTransshipVesselId { get; set; }

        [DataMember]
        public string TransshipVesselRegNo { get; set; }

        [DataMember]
        public int TransshipSiteNo { get; set; }

        [DataMember]
        public string QualfTransShip { get; set; }

        [DataMember]
        public decimal UnloadTemp { get; set; }

        [DataMember]
        public decimal UnloadLitres { get; set; }

        [DataMember]
        public string PartOrFullUnload { get; set; }

        [DataMember]
        public decimal WeighbridgeLitres { get; set; }

        [DataMember]
        public string ProductNo { get; set; }

        [DataMember]
        public string QualfProduct { get; set; }

        /// <summary>
        /// Sent as a list of ints; Model.Unload keeps a single short UnloadFlags.
        /// </summary>
        [DataMember]
        public List<int> UnloadFlags { get; set; }

        [DataMember]
        public bool UpdateRecord { get; set; }

        [DataMember]
        public int ExternalId { get; set; }
    }

    /// <summary>
    /// The service's answer: Result is "Success" when the tour was accepted, otherwise Errors says
    /// why.
    /// </summary>
    [DataContract(Namespace = "urn:LanviTia:SolviNia:HaulierData")]
    public class MaintainResult
    {
        [DataMember]
        public string Result { get; set; }

        [DataMember]
        public List<Error> Errors { get; set; }
    }

    /// <summary>
    /// ErrorType reuses the model's ErrorTypes, so a service error copies straight onto a
    /// Model.Error.
    /// </summary>
    [DataContract(Namespace = "urn:LanviTia:SolviNia:HaulierData")]
    public class Error
    {
        [DataMember]
        public int ErrorNumber { get; set; }

        [DataMember]
        public string ErrorDescription { get; set; }

        [DataMember]
        public LanviTia.SolviNia.Business.Model.ErrorTypes ErrorType { get; set; }
    }

    /// <summary>
    /// Each call goes out over base.Channel; the public overloads take the bare TourRequest and
    /// reach the explicit interface members through a cast to MRMI00015_HaulierData_OB, since those
    /// members can't be called by name on the class.
    /// </summary>
    public class MRMI00015_HaulierData_OBClient : ClientBase<MRMI00015_HaulierData_OB>, MRMI00015_HaulierData_OB
    {
        /// <summary>
        /// endpointConfigurationName picks the client endpoint section in configuration, whose
        /// contract must be HaulierData.MRMI00015_HaulierData_OB, and remoteAddress overrides the
        /// address given there.
        /// </summary>
        public MRMI00015_HaulierData_OBClient(string endpointConfigurationName, EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        MRMI00015_HaulierData_IBResponse MRMI00015_HaulierData_OB.MRMI00015_HaulierData_IB(MRMI00015_HaulierData_IBRequest request)
        {
            return base.Channel.MRMI00015_HaulierData_IB(request);
        }

        /// <summary>
        /// Blocks until the reply arrives and returns only MaintainResult; a fault or transport
        /// failure comes back as an exception, not in Errors.
        /// </summary>
        public MaintainResult MRMI00015_HaulierData_IB(TourRequest TourRequest)
        {
            MRMI00015_HaulierData_IBRequest inValue = new MRMI00015_HaulierData_IBRequest(TourRequest);
            MRMI00015_HaulierData_IBResponse retVal = ((MRMI00015_HaulierData_OB)(this)).MRMI00015_HaulierData_IB(inValue);
            return retVal.MaintainResult;
        }

        Task<MRMI00015_HaulierData_IBResponse> MRMI00015_HaulierData_OB.MRMI00015_HaulierData_IBAsync(MRMI00015_HaulierData_IBRequest request)
        {
            return base.Channel.MRMI00015_HaulierData_IBAsync(request);
        }

        /// <summary>
        /// Unlike the blocking overload, this returns the whole response message, so the caller
        /// reads MaintainResult from the completed task's result.
        /// </summary>
        public Task<MRMI00015_HaulierData_IBResponse> MRMI00015_HaulierData_IBAsync(TourRequest TourRequest)
        {
            MRMI00015_HaulierData_IBRequest inValue = new MRMI00015_HaulierData_IBRequest(TourRequest);
            return ((MRMI00015_HaulierData_OB)(this)).MRMI00015_HaulierData_IBAsync(inValue);
        }
    }
}
