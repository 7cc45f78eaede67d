using LanviTia.Generic.Business.Model;

namespace LanviTia.SolviNia.Business.Model
{
    public class Vessel : ModelBase
    {
        private int vesselID;
        private short transshipTankerId;
        private string vesselName;
        private short vesselCapacity;
        private bool isDeleted;

        public int VesselID { get { return vesselID; } set { SetProperty(ref vesselID, value); } }

        public short TransshipTankerId { get { return transshipTankerId; } set { SetProperty(ref transshipTankerId, value); } }

        public string VesselName { get { return vesselName; } set { SetProperty(ref vesselName, value); } }

        public short VesselCapacity { get { return vesselCapacity; } set { SetProperty(ref vesselCapacity, value); } }

        public bool IsDeleted { get { return isDeleted; } set { SetProperty(ref isDeleted, value); } }
    }
}
