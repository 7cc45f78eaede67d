/*
 * A depot record edited through ModelBase, where each setter marks HasChanges only when the value
 * really differs.
 */
using LanviTia.Generic.Business.Model;

namespace LanviTia.SolviNia.Business.Model
{
    public class Depot : ModelBase
    {
        private int depotID;
        private string name;
        private int number;
        private string email;
        private bool isDeleted;

        public int DepotID { get { return depotID; } set { SetProperty(ref depotID, value); } }

        public string Name { get { return name; } set { SetProperty(ref name, value); } }

        public int Number { get { return number; } set { SetProperty(ref number, value); } }

        public string Email { get { return email; } set { SetProperty(ref email, value); } }

        /// <summary>
        /// Named IsDeleted, so ModelBase.DeletedChanged can report a delete or restore made since
        /// BeginEdit.
        /// </summary>
        public bool IsDeleted { get { return isDeleted; } set { SetProperty(ref isDeleted, value); } }
    }
}
