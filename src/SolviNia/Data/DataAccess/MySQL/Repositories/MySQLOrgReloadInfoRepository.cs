/*
 * Inserts one OrgReloadInfos row and reads back the ID that MySQL assigned to it. The insert and
 * the SELECT LAST_INSERT_ID() run as one command on the same connection. LAST_INSERT_ID is kept
 * per connection, so the value returned is the one generated by this insert.
 */
using System;
using MySql.Data.MySqlClient;
using LanviTia.Generic.Data.DataAccess.MySQL;
using LanviTia.Generic.Business.Model;
using LanviTia.SolviNia.Data.DataAccess.Common;
using LanviTia.SolviNia.Business.Model;

namespace LanviTia.SolviNia.Data.DataAccess.MySQL.Repositories
{
    public class MySQLOrgReloadInfoRepository
    {
        #region OrgReloadInfo

        public static int Insert( OrgReloadInfo o )
        {
            try
            {
                using ( MySqlConnection con = new MySqlConnection( MySQLConnection.Connect().ConnectionString ) )
                {
                    con.Open();
                    MySqlCommand cmd = con.CreateCommand();
                    cmd.CommandText = "INSERT INTO OrgReloadInfos (ReloadVehicleRegNumber, ReloadVehicleIdNumber, ReloadId) VALUES (@ReloadVehicleRegNumber,@ReloadVehicleIdNumber,@ReloadId);SELECT LAST_INSERT_ID();";
                    // A null vehicle registration number or vehicle ID number is stored as an
                    // empty string rather than NULL.
                    cmd.Parameters.AddWithValue( "@ReloadVehicleRegNumber", ( object )o.ReloadVehicleRegNumber ?? string.Empty );
                    cmd.Parameters.AddWithValue( "@ReloadVehicleIdNumber", ( object )o.ReloadVehicleIdNumber ?? string.Empty );
                    cmd.Parameters.AddWithValue( "@ReloadId", o.ReloadId );
                    using ( MySqlDataReader reader = cmd.ExecuteReader() )
                    {
                        if ( reader.HasRows )
                        {
                            foreach ( var f in reader )
                            {
                                // The first column of the first row is the new ID, and it is
                                // written back onto the object. If no row is returned,
                                // OrgReloadInfoID keeps its previous value.
                                o.OrgReloadInfoID = Int32.Parse( reader[0].ToString() );
                                break;
                            }
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                throw new Exception( ex.Message, ex.InnerException );
            }

            return o.OrgReloadInfoID;
        }

        #endregion
    }
}
