/*
 * WCF client for the hauliers reload service, which offers a single Task-based operation: the
 * caller passes an UnloadTransshipmentVehicle, the client wraps it in
 * MRMI00015_HauliersReload_OBRequest and sends it over the channel, and the returned task yields
 * the response holding MaintainResult. Its MaintainResult and Error are separate classes from the
 * HaulierData ones of the same names, and this Error has no ErrorType. Data members carry no
 * Order, so they go on the wire alphabetically by property name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading.Tasks;

namespace LanviTia.SolviNia.Business.WebServices.HauliersReload
{
    /// <summary>
    /// Client contract of the hauliers reload web service: one unload moved onto a transshipment
    /// vehicle in, a result and its errors out.
    /// </summary>
    [ServiceContract(Namespace = "urn:LanviTia:SolviNia:HauliersReload", ConfigurationName = "HauliersReload.MRMI00015_HauliersReload_OB")]
    public interface MRMI00015_HauliersReload_OB
    {
        /// <summary>
        /// Only a Task form is declared, so callers await the reply or block on the task; there is
        /// no synchronous method.
        /// </summary>
        [OperationContract(Action = "urn:LanviTia:SolviNia:HauliersReload/MRMI00015_HauliersReload_OB", ReplyAction = "urn:LanviTia:SolviNia:HauliersReload/MRMI00015_HauliersReload_OBResponse")]
        Task<MRMI00015_HauliersReload_OBResponse> MRMI00015_HauliersReload_OBAsync(MRMI00015_HauliersReload_OBRequest request);
    }

    /// <summary>
    /// The body is wrapped in an element named MRMI00015_HauliersReload_OB in the reload namespace.
    /// </summary>
    [MessageContract(WrapperName = "MRMI00015_HauliersReload_OB", WrapperNamespace = "urn:LanviTia:SolviNia:HauliersReload", IsWrapped = true)]
    public class MRMI00015_HauliersReload_OBRequest
    {
        [MessageBodyMember(Namespace = "urn:LanviTia:SolviNia:HauliersReload", Order = 0)]
        public UnloadTransshipmentVehicle UnloadTransshipmentVehicle;

        public MRMI00015_HauliersReload_OBRequest()
        {
        }

        public MRMI00015_HauliersReload_OBRequest(UnloadTransshipmentVehicle UnloadTransshipmentVehicle)
        {
            this.UnloadTransshipmentVehicle = UnloadTransshipmentVehicle;
        }
    }

    [MessageContract(WrapperName = "MRMI00015_HauliersReload_OBResponse", WrapperNamespace = "urn:LanviTia:SolviNia:HauliersReload", IsWrapped = true)]
    public class MRMI00015_HauliersReload_OBResponse
    {
        [MessageBodyMember(Namespace = "urn:LanviTia:SolviNia:HauliersReload", Order = 0)]
        public MaintainResult MaintainResult;

        public MRMI00015_HauliersReload_OBResponse()
        {
        }

        public MRMI00015_HauliersReload_OBResponse(MaintainResult MaintainResult)
        {
            this.MaintainResult = MaintainResult;
        }
    }

    [DataContract(Namespace = "urn:LanviTia:SolviNia:HauliersReload")]
    public class UnloadTransshipmentVehicle
    {
        [DataMember]
        public string HaulierNumber { get; set; }

        [DataMember]
        public int RecievingCustNo { get; set; }

        [DataMember]
        public string TransshipTankerRegNumber { get; set; }

        [DataMember]
        public string TransshipTankerIdNumber { get; set; }

        [DataMember]
        public string PartOrFullUnload { get; set; }

        [DataMember]
        public decimal WeighbridgeLitres { get; set; }

        /// <summary>
        /// Spelled Liters here, while the stored UnloadTransShipVehicle uses AcceptedLitres; the
        /// property name is also the XML element name.
        /// </summary>
        [DataMember]
        public decimal AcceptedLiters { get; set; }

        [DataMember]
        public decimal UnloadTemp { get; set; }

        [DataMember]
        public decimal UnloadLitres { get; set; }

        [DataMember]
        public string ProductNo { get; set; }

        /// <summary>
        /// There is no property of this name on the stored UnloadTransShipVehicle.
        /// </summary>
        [DataMember]
        public int ExternalId { get; set; }

        /// <summary>
        /// Each OrgReloadInfo names one vehicle by registration and id number with a ReloadId; a
        /// null list goes out as a nil element.
        /// </summary>
        [DataMember]
        public List<OrgReloadInfo> OrgReloadInfos { get; set; }
    }

    [DataContract(Namespace = "urn:LanviTia:SolviNia:HauliersReload")]
    public class OrgReloadInfo
    {
        [DataMember]
        public string ReloadVehicleRegNumber { get; set; }

        [DataMember]
        public string ReloadVehicleIdNumber { get; set; }

        [DataMember]
        public int ReloadId { get; set; }
    }

    /// <summary>
    /// The service's answer: Result is "Success" when the reload was accepted, otherwise Errors
    /// says why.
    /// </summary>
    [DataContract(Namespace = "urn:LanviTia:SolviNia:HauliersReload")]
    public class MaintainResult
    {
        [DataMember]
        public string Result { get; set; }

        [DataMember]
        public List<Error> Errors { get; set; }
    }

    [DataContract(Namespace = "urn:LanviTia:SolviNia:HauliersReload")]
    public class Error
    {
        [DataMember]
        public int ErrorNumber { get; set; }

        [DataMember]
        public string ErrorDescription { get; set; }
    }

    /// <summary>
    /// The public overload wraps the vehicle in a request message and reaches the explicit
    /// interface member through a cast, which forwards it to base.Channel.
    /// </summary>
    public class MRMI00015_HauliersReload_OBClient : ClientBase<MRMI00015_HauliersReload_OB>, MRMI00015_HauliersReload_OB
    {
        /// <summary>
        /// The named endpoint section must use contract HauliersReload.MRMI00015_HauliersReload_OB;
        /// remoteAddress replaces its address.
        /// </summary>
        public MRMI00015_HauliersReload_OBClient(string endpointConfigurationName, EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        Task<MRMI00015_HauliersReload_OBResponse> MRMI00015_HauliersReload_OB.MRMI00015_HauliersReload_OBAsync(MRMI00015_HauliersReload_OBRequest request)
        {
            return base.Channel.MRMI00015_HauliersReload_OBAsync(request);
        }

        /// <summary>
        /// Returns the whole response; the caller reads MaintainResult from it once the task
        /// completes, and a fault or transport failure faults the task instead.
        /// </summary>
        public Task<MRMI00015_HauliersReload_OBResponse> MRMI00015_HauliersReload_OBAsync(UnloadTransshipmentVehicle UnloadTransshipmentVehicle)
        {
            MRMI00015_HauliersReload_OBRequest inValue = new MRMI00015_HauliersReload_OBRequest(UnloadTransshipmentVehicle);
            return ((MRMI00015_HauliersReload_OB)(this)).MRMI00015_HauliersReload_OBAsync(inValue);
        }
    }
}
