/*
 * A persisted route line of a tour request: the trip and route numbers with their qualifiers, the
 * product, and the load it belongs to, linked to its TourRequest only through TourRequestID. Every
 * setter passes its backing field by reference to ModelBase.SetProperty rather than assigning it
 * directly.
 */
using LanviTia.Generic.Business.Model;
using System;

namespace LanviTia.SolviNia.Business.Model
{
    /// <summary>
    /// Matches the HaulierData contract Route field for field, except that it has RouteID and
    /// TourRequestID where the contract has ExternalId.
    /// </summary>
    public class Route : ModelBase
    {
        private int routeID;
        private int loadNumber;
        private DateTime loadStartDate;
        private int tripNo;
        private string qualfTrip;
        private int routeNumber;
        private string qualfRoute;
        private string productNo;
        private string qualfProduct;
        private int tourRequestID;

        public int RouteID { get { return routeID; } set { SetProperty(ref routeID, value); } }

        public int LoadNumber { get { return loadNumber; } set { SetProperty(ref loadNumber, value); } }

        public DateTime LoadStartDate { get { return loadStartDate; } set { SetProperty(ref loadStartDate, value); } }

        public int TripNo { get { return tripNo; } set { SetProperty(ref tripNo, value); } }

        public string QualfTrip { get { return qualfTrip; } set { SetProperty(ref qualfTrip, value); } }

        public int RouteNumber { get { return routeNumber; } set { SetProperty(ref routeNumber, value); } }

        public string QualfRoute { get { return qualfRoute; } set { SetProperty(ref qualfRoute, value); } }

        public string ProductNo { get { return productNo; } set { SetProperty(ref productNo, value); } }

        public string QualfProduct { get { return qualfProduct; } set { SetProperty(ref qualfProduct, value); } }

        public int TourRequestID { get { return tourRequestID; } set { SetProperty(ref tourRequestID, value); } }
    }
}
