/*
 * The stored form of one tour request: the haulier, organisation, billing date and vehicle that
 * head it, the depot it belongs to, and the collections of cips, drivers, vendors, routes,
 * unloads, errors and CSV records under it. Scalar and navigation properties alike go through
 * ModelBase.SetProperty, and the virtual Depot navigation sits beside its DepotID key. Several
 * fields have a same-named member in the HaulierData contract's TourRequest, which is a separate
 * class with the same simple name.
 */
using LanviTia.Generic.Business.Model;
using System;
using System.Collections.Generic;

namespace LanviTia.SolviNia.Business.Model
{
    public class TourRequest : ModelBase
    {
        private int tourRequestID;
        /// <summary>
        /// Held as a short so it can carry a ProcessStatus value (0 Processed, 1 Failed); the
        /// property is typed short rather than the enum, so code assigning a ProcessStatus has to
        /// cast it.
        /// </summary>
        private short processStatus;
        private string cSVFilename;
        private string haulierNumber;
        private string qualfHaulier;
        private string organisationNumber;
        private string qualfOrganisation;
        private DateTime billingDate;
        private string regNumber;
        /// <summary>
        /// RegNumber and TankerIdNumber are strings here, while Truck keeps TankerIdNumber as a
        /// short.
        /// </summary>
        private string tankerIdNumber;
        private int depotID;
        private Depot depot;
        /// <summary>
        /// Each collection starts null because the class has no constructor, so code adding to one
        /// on a newly created instance must assign a collection first.
        /// </summary>
        private ICollection<Cip> cips;
        private ICollection<Driver> drivers;
        private ICollection<Vendor> vendors;
        private ICollection<Route> routes;
        private ICollection<Unload> unloads;
        private ICollection<Error> errors;
        private ICollection<SolviNiaCSV> solviNiaCSVs;

        public int TourRequestID { get { return tourRequestID; } set { SetProperty(ref tourRequestID, value); } }

        public short ProcessStatus { get { return processStatus; } set { SetProperty(ref processStatus, value); } }

        public string CSVFilename { get { return cSVFilename; } set { SetProperty(ref cSVFilename, value); } }

        public string HaulierNumber { get { return haulierNumber; } set { SetProperty(ref haulierNumber, value); } }

        public string QualfHaulier { get { return qualfHaulier; } set { SetProperty(ref qualfHaulier, value); } }

        public string OrganisationNumber { get { return organisationNumber; } set { SetProperty(ref organisationNumber, value); } }

        public string QualfOrganisation { get { return qualfOrganisation; } set { SetProperty(ref qualfOrganisation, value); } }

        public DateTime BillingDate { get { return billingDate; } set { SetProperty(ref billingDate, value); } }

        public string RegNumber { get { return regNumber; } set { SetProperty(ref regNumber, value); } }

        public string TankerIdNumber { get { return tankerIdNumber; } set { SetProperty(ref tankerIdNumber, value); } }

        public int DepotID { get { return depotID; } set { SetProperty(ref depotID, value); } }

        public virtual Depot Depot { get { return depot; } set { SetProperty(ref depot, value); } }

        public virtual ICollection<Cip> Cips { get { return cips; } set { SetProperty(ref cips, value); } }

        public virtual ICollection<Driver> Drivers { get { return drivers; } set { SetProperty(ref drivers, value); } }

        public virtual ICollection<Vendor> Vendors { get { return vendors; } set { SetProperty(ref vendors, value); } }

        public virtual ICollection<Route> Routes { get { return routes; } set { SetProperty(ref routes, value); } }

        public virtual ICollection<Unload> Unloads { get { return unloads; } set { SetProperty(ref unloads, value); } }

        public virtual ICollection<Error> Errors { get { return errors; } set { SetProperty(ref errors, value); } }

        public virtual ICollection<SolviNiaCSV> SolviNiaCSVs { get { return solviNiaCSVs; } set { SetProperty(ref solviNiaCSVs, value); } }
    }
}
