/*
 * Holds reload vehicle details, a registration and an id number, tied to a reload by ReloadId and
 * kept in the OrgReloadInfos table named by the attribute.
 */
using LanviTia.Generic.Business.Model;
using System.ComponentModel.DataAnnotations.Schema;

namespace LanviTia.SolviNia.Business.Model
{
    [Table("OrgReloadInfos")]
    public class OrgReloadInfo : ModelBase
    {
        private int orgReloadInfoID;
        private string reloadVehicleRegNumber;
        private string reloadVehicleIdNumber;
        private int reloadId;

        public int OrgReloadInfoID { get { return orgReloadInfoID; } set { SetProperty(ref orgReloadInfoID, value); } }

        public string ReloadVehicleRegNumber { get { return reloadVehicleRegNumber; } set { SetProperty(ref reloadVehicleRegNumber, value); } }

        /// <summary>
        /// A string, unlike the int ReloadId, so an id number keeps any letters or leading zeros.
        /// </summary>
        public string ReloadVehicleIdNumber { get { return reloadVehicleIdNumber; } set { SetProperty(ref reloadVehicleIdNumber, value); } }

        public int ReloadId { get { return reloadId; } set { SetProperty(ref reloadId, value); } }
    }
}
