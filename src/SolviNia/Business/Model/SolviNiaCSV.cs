/*
 * Links a stored CSV record to its tour request by TourRequestID; it holds no data beyond that and
 * its own key.
 */
using LanviTia.Generic.Business.Model;

namespace LanviTia.SolviNia.Business.Model
{
    public class SolviNiaCSV : ModelBase
    {
        private int solviNiaCSVID;
        private int tourRequestID;

        public int SolviNiaCSVID { get { return solviNiaCSVID; } set { SetProperty(ref solviNiaCSVID, value); } }

        public int TourRequestID { get { return tourRequestID; } set { SetProperty(ref tourRequestID, value); } }
    }
}
