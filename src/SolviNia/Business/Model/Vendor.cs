/*
 * A stored vendor collection of a tour request: the load, pickup time, vendor number, litres, mean
 * temperature, product, compartment and sample number. It follows the HaulierData contract's
 * Vendor apart from PickupFlags and ExternalId, which it doesn't carry, and VendorID and
 * TourRequestID, which the contract doesn't carry. Unlike Unload it has no TourRequest navigation,
 * only the TourRequestID key.
 */
using LanviTia.Generic.Business.Model;
using System;

namespace LanviTia.SolviNia.Business.Model
{
    public class Vendor : ModelBase
    {
        private int vendorID;
        private int loadNumber;
        private DateTime loadStartDate;
        private DateTime pickupDateTime;
        private int vendorNumber;
        /// <summary>
        /// CollectedLitres and MeanTemp are decimal, as in the contract, so their fractional digits
        /// are kept exactly with no binary rounding.
        /// </summary>
        private decimal collectedLitres;
        private decimal meanTemp;
        private string productNo;
        private string qualfProduct;
        private int compartment;
        private string sampleNo;
        private int tourRequestID;

        public int VendorID { get { return vendorID; } set { SetProperty(ref vendorID, value); } }

        public int LoadNumber { get { return loadNumber; } set { SetProperty(ref loadNumber, value); } }

        public DateTime LoadStartDate { get { return loadStartDate; } set { SetProperty(ref loadStartDate, value); } }

        public DateTime PickupDateTime { get { return pickupDateTime; } set { SetProperty(ref pickupDateTime, value); } }

        public int VendorNumber { get { return vendorNumber; } set { SetProperty(ref vendorNumber, value); } }

        public decimal CollectedLitres { get { return collectedLitres; } set { SetProperty(ref collectedLitres, value); } }

        public decimal MeanTemp { get { return meanTemp; } set { SetProperty(ref meanTemp, value); } }

        public string ProductNo { get { return productNo; } set { SetProperty(ref productNo, value); } }

        public string QualfProduct { get { return qualfProduct; } set { SetProperty(ref qualfProduct, value); } }

        public int Compartment { get { return compartment; } set { SetProperty(ref compartment, value); } }

        public string SampleNo { get { return sampleNo; } set { SetProperty(ref sampleNo, value); } }

        public int TourRequestID { get { return tourRequestID; } set { SetProperty(ref tourRequestID, value); } }
    }
}
