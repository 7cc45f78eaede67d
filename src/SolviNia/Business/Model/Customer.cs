/*
 * A customer record edited through ModelBase, keyed by the int CustomerID apart from the short
 * CustNumber.
 */
using LanviTia.Generic.Business.Model;

namespace LanviTia.SolviNia.Business.Model
{
    public class Customer : ModelBase
    {
        private int customerID;
        private short custNumber;
        private string custName;
        private bool custIsDeleted;

        public int CustomerID { get { return customerID; } set { SetProperty(ref customerID, value); } }

        public short CustNumber { get { return custNumber; } set { SetProperty(ref custNumber, value); } }

        public string CustName { get { return custName; } set { SetProperty(ref custName, value); } }

        /// <summary>
        /// DeletedChanged looks only for a property named IsDeleted, so it stays false here, and a
        /// change to this flag shows only through NoBeginChangesExist.
        /// </summary>
        public bool CustIsDeleted { get { return custIsDeleted; } set { SetProperty(ref custIsDeleted, value); } }
    }
}
