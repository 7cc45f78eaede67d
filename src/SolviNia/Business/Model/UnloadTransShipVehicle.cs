/*
 * The stored record of an unload moved onto a transshipment tanker, tied to its Unload by UnloadID
 * and the virtual Unload navigation. Its fields follow the HauliersReload contract's
 * UnloadTransshipmentVehicle, which has no UnloadID and carries ExternalId and OrgReloadInfos
 * instead.
 */
using LanviTia.Generic.Business.Model;

namespace LanviTia.SolviNia.Business.Model
{
    public class UnloadTransShipVehicle : ModelBase
    {
        private int unloadTransShipVehicleID;
        private string haulierNumber;
        private int recievingCustNo;
        private string transshipTankerRegNumber;
        /// <summary>
        /// A string here, while Vessel.TransshipTankerId is a short; copying one into the other
        /// needs a parse or a format.
        /// </summary>
        private string transshipTankerIdNumber;
        /// <summary>
        /// PartOrFullUnLoad and, below, AcceptedLitres are spelled differently from the contract's
        /// PartOrFullUnload and AcceptedLiters, so copying by matching property names would miss
        /// both.
        /// </summary>
        private string partOrFullUnLoad;
        private decimal weighbridgeLitres;
        private decimal acceptedLitres;
        private decimal unloadTemp;
        private decimal unloadLitres;
        private string productNo;
        private int unloadID;
        private Unload unload;

        public int UnloadTransShipVehicleID { get { return unloadTransShipVehicleID; } set { SetProperty(ref unloadTransShipVehicleID, value); } }

        public string HaulierNumber { get { return haulierNumber; } set { SetProperty(ref haulierNumber, value); } }

        public int RecievingCustNo { get { return recievingCustNo; } set { SetProperty(ref recievingCustNo, value); } }

        public string TransshipTankerRegNumber { get { return transshipTankerRegNumber; } set { SetProperty(ref transshipTankerRegNumber, value); } }

        public string TransshipTankerIdNumber { get { return transshipTankerIdNumber; } set { SetProperty(ref transshipTankerIdNumber, value); } }

        public string PartOrFullUnLoad { get { return partOrFullUnLoad; } set { SetProperty(ref partOrFullUnLoad, value); } }

        public decimal WeighbridgeLitres { get { return weighbridgeLitres; } set { SetProperty(ref weighbridgeLitres, value); } }

        public decimal AcceptedLitres { get { return acceptedLitres; } set { SetProperty(ref acceptedLitres, value); } }

        public decimal UnloadTemp { get { return unloadTemp; } set { SetProperty(ref unloadTemp, value); } }

        public decimal UnloadLitres { get { return unloadLitres; } set { SetProperty(ref unloadLitres, value); } }

        public string ProductNo { get { return productNo; } set { SetProperty(ref productNo, value); } }

        /// <summary>
        /// Plain int key to the Unload row; the Unload navigation below resolves it.
        /// </summary>
        public int UnloadID { get { return unloadID; } set { SetProperty(ref unloadID, value); } }

        public virtual Unload Unload { get { return unload; } set { SetProperty(ref unload, value); } }
    }
}
