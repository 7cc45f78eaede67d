/*
 * One Cip record tied to a tour request by TourRequestID, holding start and finish times, litres,
 * maximum temperature and site number. Each setter goes through SetProperty, so an edit marks
 * HasChanges.
 */
using LanviTia.Generic.Business.Model;
using System;

namespace LanviTia.SolviNia.Business.Model
{
    public class Cip : ModelBase
    {
        private int cipID;
        private DateTime cipStartDate;
        private DateTime cipFinishDate;
        private decimal cipLitres;
        private decimal maximumTemp;
        private int cIPSiteNumber;
        private int tourRequestID;

        public int CipID { get { return cipID; } set { SetProperty(ref cipID, value); } }

        /// <summary>
        /// Non-nullable, so a new record holds DateTime.MinValue until set, and setting an equal
        /// value leaves HasChanges untouched.
        /// </summary>
        public DateTime CipStartDate { get { return cipStartDate; } set { SetProperty(ref cipStartDate, value); } }

        public DateTime CipFinishDate { get { return cipFinishDate; } set { SetProperty(ref cipFinishDate, value); } }

        public decimal CipLitres { get { return cipLitres; } set { SetProperty(ref cipLitres, value); } }

        public decimal MaximumTemp { get { return maximumTemp; } set { SetProperty(ref maximumTemp, value); } }

        public int CIPSiteNumber { get { return cIPSiteNumber; } set { SetProperty(ref cIPSiteNumber, value); } }

        public int TourRequestID { get { return tourRequestID; } set { SetProperty(ref tourRequestID, value); } }
    }
}
