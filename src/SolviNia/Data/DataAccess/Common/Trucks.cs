/*
 * Converts between Trucks rows and Truck objects. Populate walks a data reader and adds one Truck
 * per row, built by GetData, to a collection the caller passes in. Update appends an INSERT or an
 * UPDATE for one truck to a shared StringBuilder, so the caller can batch several statements and
 * run them together.
 */
using LanviTia.Generic.Data.DataAccess;
using LanviTia.Generic.Data.DataAccess.Interfaces;
using LanviTia.Generic.Business.Model;
using LanviTia.SolviNia.Business.Model;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Text;

namespace LanviTia.SolviNia.Data.DataAccess.Common
{
    public class Trucks : IDataOperator
    {
        public void Populate(IDataReader r, Object value, DatabaseType databaseType)
        {
            // The caller must pass an ObservableCollection<Truck>; with any other object the cast
            // yields null, and the first row read throws NullReferenceException.
            ObservableCollection<Truck> collection = value as ObservableCollection<Truck>;
            while (r.Read())
            {
                collection.Add(GetData(r, databaseType) as Truck);
            }
        }

        public Object GetData(IDataReader r, DatabaseType databaseType)
        {
            try
            {
                // Numeric columns go through ToString and then Parse, so a NULL column becomes an
                // empty string and throws FormatException, and a TankerIdNumber outside the short
                // range throws OverflowException.
                return new Truck
                {
                    TruckID = int.Parse(r["TruckID"].ToString()),
                    TankerIdNumber = short.Parse(r["TankerIdNumber"].ToString()),
                    RegNumber = r["RegNumber"].ToString(),
                    IsDeleted = r.GetBoolean(r.GetOrdinal("IsDeleted"))
                };
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception that keeps the message and the original's inner
                // exception.
                throw new Exception(ex.Message, ex.InnerException);
            }
        }

        public void Update(StringBuilder sb, Object value, DatabaseType databaseType)
        {
            Truck truck = value as Truck;
            // The registration goes in as the @RegNumber parameter, which the caller adds.
            if (truck.HasChanges)
            {
                // A TruckID of 0 means the truck has not been stored yet. The INSERT is followed
                // by a query for the new identity (LAST_INSERT_ID on MySQL, SCOPE_IDENTITY cast to
                // int otherwise), so the caller can read back the generated ID.
                if (truck.TruckID == 0)
                {
                    sb.AppendLine("INSERT INTO Trucks (TankerIdNumber, RegNumber, IsDeleted) \r\n             VALUES\r\n             (" + truck.TankerIdNumber.ToString() + " , @RegNumber, " + GetCloudData.ParseBool(truck.IsDeleted, databaseType) + ");" + (databaseType == DatabaseType.MySQL ? "SELECT LAST_INSERT_ID();" : "SELECT CAST(SCOPE_IDENTITY() AS int);"));
                }
                else
                {
                    sb.AppendLine("UPDATE Trucks SET TankerIdNumber= " + truck.TankerIdNumber.ToString() + " ,RegNumber=@RegNumber,IsDeleted=" + GetCloudData.ParseBool(truck.IsDeleted, databaseType) + " WHERE TruckID=" + truck.TruckID.ToString() + ";");
                }
            }
        }
    }
}
