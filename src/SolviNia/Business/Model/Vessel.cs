/*
 * A stored transshipment vessel: its tanker id and capacity, both shorts, its name, an IsDeleted
 * flag, and a HaulierID that the NotMapped attribute keeps only in memory.
 */
using LanviTia.Generic.Business.Model;
using System.ComponentModel.DataAnnotations.Schema;

namespace LanviTia.SolviNia.Business.Model
{
    public class Vessel : ModelBase
    {
        private int vesselID;
        /// <summary>
        /// A short, so tanker ids above 32767 don't fit; UnloadTransShipVehicle holds its tanker id
        /// number as a string.
        /// </summary>
        private short transshipTankerId;
        private string vesselName;
        /// <summary>
        /// Also a short, so capacity tops out at 32767.
        /// </summary>
        private short vesselCapacity;
        private bool isDeleted;
        private int haulierID;

        public int VesselID { get { return vesselID; } set { SetProperty(ref vesselID, value); } }

        public short TransshipTankerId { get { return transshipTankerId; } set { SetProperty(ref transshipTankerId, value); } }

        public string VesselName { get { return vesselName; } set { SetProperty(ref vesselName, value); } }

        public short VesselCapacity { get { return vesselCapacity; } set { SetProperty(ref vesselCapacity, value); } }

        public bool IsDeleted { get { return isDeleted; } set { SetProperty(ref isDeleted, value); } }

        /// <summary>
        /// The haulier chosen for the vessel's reload in the Reload Update wizard (0: none yet);
        /// not stored.
        /// </summary>
        [NotMapped]
        public int HaulierID { get { return haulierID; } set { SetProperty(ref haulierID, value); } }
    }
}
