/*
 * The stored form of one unload of a tour request, with the times, litres, temperature, receiver
 * and transshipment details of the delivery. It holds the HaulierData contract's Unload fields
 * plus stored extras: its TourRequest, an optional Vessel, optional haulier and customer ids,
 * AcceptedLitres, Delivery and a Route number. Every setter goes through ModelBase.SetProperty,
 * and SelectVolume alone is left out of the database mapping.
 */
using LanviTia.Generic.Business.Model;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LanviTia.SolviNia.Business.Model
{
    public class Unload : ModelBase
    {
        private int unloadID;
        private int loadNumber;
        private DateTime loadStartDate;
        private DateTime unloadStartDate;
        /// <summary>
        /// UnloadStartDate and UnloadFinishDate are non-nullable DateTime, so an unset one reads as
        /// DateTime.MinValue.
        /// </summary>
        private DateTime unloadFinishDate;
        private bool receiverIsExternal;
        private int recievingCustNo;
        private string transshipVesselId;
        private string qualfTransshipVesselId;
        private string transshipVesselRegNo;
        private int transshipSiteNo;
        private string qualfTransShip;
        private decimal unloadTemp;
        private decimal unloadLitres;
        private string partOrFullUnload;
        private decimal weighbridgeLitres;
        private string productNo;
        private string qualfProduct;
        /// <summary>
        /// A single short here, while the HaulierData contract sends UnloadFlags as a list of ints,
        /// so the two forms don't copy across by plain assignment.
        /// </summary>
        private short unloadFlags;
        private bool updateRecord;
        /// <summary>
        /// A plain int, not a navigation to the Route class; nothing in this class ties it to a
        /// Route row by key.
        /// </summary>
        private int route;
        private DateTime delivery;
        /// <summary>
        /// Has no counterpart in the HaulierData contract's Unload; the HauliersReload contract's
        /// UnloadTransshipmentVehicle carries the same idea as AcceptedLiters.
        /// </summary>
        private decimal acceptedLitres;
        private int tourRequestID;
        private TourRequest tourRequest;
        /// <summary>
        /// Nullable: null means no vessel is linked; by the VesselID/Vessel naming it pairs with
        /// the Vessel navigation property below.
        /// </summary>
        private int? vesselID;
        private Vessel vessel;
        /// <summary>
        /// HaulierID and CustomerID are nullable like VesselID but have no navigation property
        /// beside them here.
        /// </summary>
        private int? haulierID;
        private int? customerID;
        private bool selectVolume;

        public int UnloadID { get { return unloadID; } set { SetProperty(ref unloadID, value); } }

        public int LoadNumber { get { return loadNumber; } set { SetProperty(ref loadNumber, value); } }

        public DateTime LoadStartDate { get { return loadStartDate; } set { SetProperty(ref loadStartDate, value); } }

        public DateTime UnloadStartDate { get { return unloadStartDate; } set { SetProperty(ref unloadStartDate, value); } }

        public DateTime UnloadFinishDate { get { return unloadFinishDate; } set { SetProperty(ref unloadFinishDate, value); } }

        public bool ReceiverIsExternal { get { return receiverIsExternal; } set { SetProperty(ref receiverIsExternal, value); } }

        public int RecievingCustNo { get { return recievingCustNo; } set { SetProperty(ref recievingCustNo, value); } }

        public string TransshipVesselId { get { return transshipVesselId; } set { SetProperty(ref transshipVesselId, value); } }

        public string QualfTransshipVesselId { get { return qualfTransshipVesselId; } set { SetProperty(ref qualfTransshipVesselId, value); } }

        public string TransshipVesselRegNo { get { return transshipVesselRegNo; } set { SetProperty(ref transshipVesselRegNo, value); } }

        public int TransshipSiteNo { get { return transshipSiteNo; } set { SetProperty(ref transshipSiteNo, value); } }

        public string QualfTransShip { get { return qualfTransShip; } set { SetProperty(ref qualfTransShip, value); } }

        public decimal UnloadTemp { get { return unloadTemp; } set { SetProperty(ref unloadTemp, value); } }

        public decimal UnloadLitres { get { return unloadLitres; } set { SetProperty(ref unloadLitres, value); } }

        public string PartOrFullUnload { get { return partOrFullUnload; } set { SetProperty(ref partOrFullUnload, value); } }

        public decimal WeighbridgeLitres { get { return weighbridgeLitres; } set { SetProperty(ref weighbridgeLitres, value); } }

        public string ProductNo { get { return productNo; } set { SetProperty(ref productNo, value); } }

        public string QualfProduct { get { return qualfProduct; } set { SetProperty(ref qualfProduct, value); } }

        public short UnloadFlags { get { return unloadFlags; } set { SetProperty(ref unloadFlags, value); } }

        public bool UpdateRecord { get { return updateRecord; } set { SetProperty(ref updateRecord, value); } }

        public int Route { get { return route; } set { SetProperty(ref route, value); } }

        public DateTime Delivery { get { return delivery; } set { SetProperty(ref delivery, value); } }

        public decimal AcceptedLitres { get { return acceptedLitres; } set { SetProperty(ref acceptedLitres, value); } }

        public int TourRequestID { get { return tourRequestID; } set { SetProperty(ref tourRequestID, value); } }

        /// <summary>
        /// Virtual navigation to the owning tour request, keyed by TourRequestID.
        /// </summary>
        public virtual TourRequest TourRequest { get { return tourRequest; } set { SetProperty(ref tourRequest, value); } }

        public int? VesselID { get { return vesselID; } set { SetProperty(ref vesselID, value); } }

        public virtual Vessel Vessel { get { return vessel; } set { SetProperty(ref vessel, value); } }

        public int? HaulierID { get { return haulierID; } set { SetProperty(ref haulierID, value); } }

        public int? CustomerID { get { return customerID; } set { SetProperty(ref customerID, value); } }

        /// <summary>
        /// NotMapped keeps SelectVolume out of the database, so it lives only in memory and reads
        /// as false on an unload loaded from storage.
        /// </summary>
        [NotMapped]
        public bool SelectVolume { get { return selectVolume; } set { SetProperty(ref selectVolume, value); } }
    }
}
