/*
 * A stored truck: its registration, its tanker id number held as a short (so within -32768 to
 * 32767), and an IsDeleted flag kept on the row with the rest.
 */
using LanviTia.Generic.Business.Model;

namespace LanviTia.SolviNia.Business.Model
{
    public class Truck : ModelBase
    {
        private int truckID;
        private short tankerIdNumber;
        private string regNumber;
        private bool isDeleted;

        public int TruckID { get { return truckID; } set { SetProperty(ref truckID, value); } }

        public short TankerIdNumber { get { return tankerIdNumber; } set { SetProperty(ref tankerIdNumber, value); } }

        public string RegNumber { get { return regNumber; } set { SetProperty(ref regNumber, value); } }

        public bool IsDeleted { get { return isDeleted; } set { SetProperty(ref isDeleted, value); } }
    }
}
