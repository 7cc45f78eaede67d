/*
 * Converts between Vessels rows and Vessel objects. Populate adds one Vessel per reader row, built
 * by GetData, to the caller's collection. Update appends an INSERT or an UPDATE to a shared
 * StringBuilder, but only for vessels whose HasChanges flag is set. GetReloadVessels returns the
 * query for vessels that still have unloads with no receiving customer.
 */
using MySql.Data.MySqlClient;
using LanviTia.Generic.Business.Model;
using LanviTia.Generic.Data.DataAccess;
using LanviTia.Generic.Data.DataAccess.Interfaces;
using LanviTia.SolviNia.Business.Model;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Text;

namespace LanviTia.SolviNia.Data.DataAccess.Common
{
    public class Vessels : IDataOperator, IDataValidator
    {
        public void Populate(IDataReader r, Object value, DatabaseType databaseType)
        {
            var collection = value as ObservableCollection<Vessel>;
            while (r.Read())
            {
                collection.Add(GetData(r, databaseType) as Vessel);
            }
        }

        public Object GetData(IDataReader r, DatabaseType databaseType)
        {
            try
            {
                // TransshipTankerId and VesselCapacity are parsed as short, so values outside
                // -32768 to 32767 throw OverflowException, and NULL columns throw FormatException.
                return new Vessel
                {
                    VesselID = int.Parse(r["VesselID"].ToString()),
                    TransshipTankerId = short.Parse(r["TransshipTankerId"].ToString()),
                    VesselName = r["VesselName"].ToString(),
                    VesselCapacity = short.Parse(r["VesselCapacity"].ToString()),
                    IsDeleted = r.GetBoolean(r.GetOrdinal("IsDeleted"))
                };
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }
        }

        public void Update(StringBuilder sb, Object value, DatabaseType databaseType)
        {
            Vessel vessel = value as Vessel;
            // The name goes in as the @VesselName parameter, which the caller adds.
            if (vessel.HasChanges)
            {
                // A VesselID of 0 means a new vessel. The appended identity query returns its
                // generated VesselID, LAST_INSERT_ID on MySQL and SCOPE_IDENTITY otherwise.
                if (vessel.VesselID == 0)
                {
                    sb.AppendLine("INSERT INTO Vessels (TransshipTankerId, VesselName,VesselCapacity,IsDeleted) \r\n             VALUES\r\n             (" + vessel.TransshipTankerId.ToString() + " , @VesselName, " + vessel.VesselCapacity.ToString() + " , " + GetCloudData.ParseBool(vessel.IsDeleted, databaseType) + ");" + (databaseType == DatabaseType.MySQL ? "SELECT LAST_INSERT_ID();" : "SELECT CAST(SCOPE_IDENTITY() AS int);"));
                }
                else
                {
                    sb.AppendLine("UPDATE Vessels SET TransshipTankerId = " + vessel.TransshipTankerId.ToString() + " ,VesselName=@VesselName,VesselCapacity=" + vessel.VesselCapacity.ToString() + " ,IsDeleted=" + GetCloudData.ParseBool(vessel.IsDeleted, databaseType) + " WHERE VesselID=" + vessel.VesselID.ToString() + ";");
                }
            }
        }

        public string GetReloadVessels()
        {
            // The join keeps only vessels with at least one unload whose RecievingCustNo is 0.
            // Grouping by VesselID keeps a vessel with several such unloads to a single row.
            return "SELECT v.* FROM Vessels v " +
                " JOIN Unloads u ON v.VesselID = u.VesselID AND u.RecievingCustNo = 0 " +
                " GROUP BY v.VesselID " +
                " ORDER BY v.VesselID;";
        }


        public object GetMax()
        {
            throw new NotImplementedException();
        }

        public object Exists(object value)
        {
            throw new NotImplementedException();
        }
    }
}
