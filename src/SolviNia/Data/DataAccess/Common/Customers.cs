/*
 * Reads customer rows into Customer objects and writes a Customer back as an INSERT or UPDATE
 * statement appended to a StringBuilder. Populate adds one Customer per row by calling GetData,
 * and Update picks the statement by whether CustomerID is 0.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Text;
using LanviTia.Generic.Business.Model;
using LanviTia.SolviNia.Business.Model;
using LanviTia.Generic.Data.DataAccess;
using LanviTia.Generic.Data.DataAccess.Interfaces;


namespace LanviTia.SolviNia.Data.DataAccess.Common
{
    public class Customers : IDataOperator
    {
        /// <summary>
        /// value must be an ObservableCollection of Customer. New items go after any it already
        /// holds, in reader order.
        /// </summary>
        public void Populate(IDataReader r, object value, DatabaseType databaseType)
        {
            ObservableCollection<Customer> customers = value as ObservableCollection<Customer>;

            while (r.Read())
            {
                customers.Add(GetData(r, databaseType) as Customer);
            }
        }

        public object GetData(IDataReader r, DatabaseType databaseType)
        {
            Customer c;
            try
            {
                // CustomerID and CustNumber are parsed from column text, so NULL or non-numeric
                // values throw. A CustNumber outside -32768..32767 throws OverflowException.
                c = new Customer
                {

                    CustomerID = int.Parse(r["CustomerID"].ToString()),
                    CustNumber = Int16.Parse(r["CustNumber"].ToString()),
                    CustName = r["CustName"].ToString(),
                    CustIsDeleted = r.GetBoolean(r.GetOrdinal("CustIsDeleted")),


                };
            }
            catch (Exception ex)
            {
                // Rethrows a base Exception that carries the caught message and the caught
                // exception's own InnerException, so callers see the base type whatever failed.
                throw new Exception(ex.Message, ex.InnerException);
            }
            return c;
        }

        /// <summary>
        /// Unlike Depots and ErrorCodes, this method has no HasChanges check, so every call appends
        /// a statement. A CustomerID of 0 gives an INSERT followed by a query for the generated
        /// key.
        /// </summary>
        public void Update(StringBuilder sb, object value, DatabaseType databaseType)
        {
            Customer c = value as Customer;

            string custName = Escape(c.CustName, databaseType);

            if (c.CustomerID == 0)
            {
                sb.AppendLine("INSERT INTO Customers ( CustNumber, CustName, CustIsDeleted)\r\n                                VALUES\r\n                                ( " +
                    c.CustNumber.ToString() + " ,'" +
                    custName + "', " +
                    GetCloudData.ParseBool(c.CustIsDeleted, databaseType) + ");" +
                    (databaseType == DatabaseType.MySQL ? "SELECT LAST_INSERT_ID();" : "SELECT CAST(SCOPE_IDENTITY() AS int);"));
            }
            else
            {
                sb.AppendLine("UPDATE Customers " +
                    "SET " +
                    "CustNumber=" + c.CustNumber.ToString() + " ," +
                    "CustName='" + custName + "'," +
                    "CustIsDeleted=" + GetCloudData.ParseBool(c.CustIsDeleted, databaseType) + 
                     " WHERE CustomerID=" + c.CustomerID.ToString() + ";");
            }
        }

        private static string Escape(string value, DatabaseType databaseType)
        {
            if (value == null)
            {
                return null;
            }
            if (databaseType == DatabaseType.MySQL)
            {
                value = value.Replace("\\", "\\\\");
            }
            return value.Replace("'", "''");
        }
    }
}
