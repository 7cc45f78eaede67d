/*
 * A driver's login session on a tour request, linked by TourRequestID, with every setter routed
 * through SetProperty so edits mark HasChanges.
 */
using LanviTia.Generic.Business.Model;
using System;

namespace LanviTia.SolviNia.Business.Model
{
    public class Driver : ModelBase
    {
        private int driverID;
        private string drDriverId;
        private string quaIfDriver;
        private string drDriverName;
        private DateTime drLoginDateTime;
        private DateTime drLogoutDateTime;
        private int tourRequestID;

        public int DriverID { get { return driverID; } set { SetProperty(ref driverID, value); } }

        /// <summary>
        /// A string identifier, separate from the int key DriverID.
        /// </summary>
        public string DrDriverId { get { return drDriverId; } set { SetProperty(ref drDriverId, value); } }

        public string QuaIfDriver { get { return quaIfDriver; } set { SetProperty(ref quaIfDriver, value); } }

        public string DrDriverName { get { return drDriverName; } set { SetProperty(ref drDriverName, value); } }

        /// <summary>
        /// Non-nullable, so an unset login or logout time holds DateTime.MinValue.
        /// </summary>
        public DateTime DrLoginDateTime { get { return drLoginDateTime; } set { SetProperty(ref drLoginDateTime, value); } }

        public DateTime DrLogoutDateTime { get { return drLogoutDateTime; } set { SetProperty(ref drLogoutDateTime, value); } }

        public int TourRequestID { get { return tourRequestID; } set { SetProperty(ref tourRequestID, value); } }
    }
}
