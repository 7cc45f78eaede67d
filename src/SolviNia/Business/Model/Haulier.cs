/*
 * A haulier record with a name and a soft-delete flag, edited through ModelBase.
 */
using LanviTia.Generic.Business.Model;

namespace LanviTia.SolviNia.Business.Model
{
    public class Haulier : ModelBase
    {
        private int haulierID;
        private string haulierName;
        private bool haulierIsDeleted;

        public int HaulierID { get { return haulierID; } set { SetProperty(ref haulierID, value); } }

        public string HaulierName { get { return haulierName; } set { SetProperty(ref haulierName, value); } }

        /// <summary>
        /// Not named IsDeleted, so DeletedChanged stays false for hauliers.
        /// </summary>
        public bool HaulierIsDeleted { get { return haulierIsDeleted; } set { SetProperty(ref haulierIsDeleted, value); } }
    }
}
