/*
 * Maps route rows to Route objects and a Route back to SQL text. Populate adds one Route per row
 * through GetData. Update has no change check, so every call appends a statement: an INSERT plus a
 * key query for RouteID 0, or an UPDATE keyed by RouteID otherwise. TourRequestID is read as an
 * int and written unquoted like the other numbers.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Text;
using LanviTia.Generic.Business.Model;
using LanviTia.SolviNia.Business.Model;
using LanviTia.Generic.Data.DataAccess.Interfaces;
using LanviTia.Generic.Data.DataAccess;


namespace LanviTia.SolviNia.Data.DataAccess.Common
{
    public class Routes : IDataOperator
    {
        public void Populate(IDataReader r, object value, DatabaseType databaseType)
        {
            // value must be an ObservableCollection of Route, and rows are added in reader order.
            ObservableCollection<Route> routes = value as ObservableCollection<Route>;

            while (r.Read())
            {
                routes.Add(GetData(r, databaseType) as Route);
            }
        }

        public object GetData(IDataReader r, DatabaseType databaseType)
        {
            Route ro;
            try
            {
                // LoadStartDate is read with GetDateTime, so the column must hold a date. The int
                // fields are parsed from text and throw on NULL, while NULL text fields become
                // empty strings.
                ro = new Route
                {

                    RouteID = int.Parse(r["RouteID"].ToString()),
                    LoadNumber = int.Parse(r["LoadNumber"].ToString()),
                    LoadStartDate = r.GetDateTime(r.GetOrdinal("LoadStartDate")),
                    TripNo = int.Parse(r["TripNo"].ToString()),
                    QualfTrip = r["QualfTrip"].ToString(),
                    RouteNumber = int.Parse(r["RouteNumber"].ToString()),
                    QualfRoute = r["QualfRoute"].ToString(),
                    ProductNo = r["ProductNo"].ToString(),
                    QualfProduct = r["QualfProduct"].ToString(),
                    TourRequestID = int.Parse(r["TourRequestID"].ToString())
                    


                };
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }
            return ro;
        }

        public void Update(StringBuilder sb, object value, DatabaseType databaseType)
        {
            Route ro = value as Route;

            // A RouteID of 0 means a new row. The INSERT leaves the key out and is followed by
            // LAST_INSERT_ID on MySQL or SCOPE_IDENTITY cast to int otherwise.
            if (ro.RouteID == 0)
            {
                sb.AppendLine("INSERT INTO Routes (LoadNumber, LoadStartDate, TripNo, QualfTrip, RouteNumber, QualfRoute, ProductNo, QualfProduct, TourRequestID ) VALUES\r\n                                ( " +
                    ro.LoadNumber.ToString() + " ,'" +
                    ro.LoadStartDate.ToString("yyyy-MM-dd HH:mm:ss") + "', " +
                    ro.TripNo.ToString() + " ,'" +
                    Escape(ro.QualfTrip, databaseType) + "', " +
                    ro.RouteNumber.ToString() + " ,'" +
                    Escape(ro.QualfRoute, databaseType) + "','" +
                    Escape(ro.ProductNo, databaseType) + "','" +
                    Escape(ro.QualfProduct, databaseType) + "'," +
                    ro.TourRequestID.ToString() + ");" +
                    (databaseType == DatabaseType.MySQL ? "SELECT LAST_INSERT_ID();" : "SELECT CAST(SCOPE_IDENTITY() AS int);"));
            }
            else
            {
                sb.AppendLine("UPDATE Routes " +
                    "SET " +
                    "LoadNumber=" + ro.LoadNumber.ToString() + " ," +
                    "LoadStartDate='" + ro.LoadStartDate.ToString("yyyy-MM-dd HH:mm:ss") + "'," +
                    "TripNo=" + ro.TripNo.ToString() + " ," +
                    "QualfTrip='" + Escape(ro.QualfTrip, databaseType) + "'," +
                    "RouteNumber=" + ro.RouteNumber.ToString() + " ," +
                    "QualfRoute='" + Escape(ro.QualfRoute, databaseType) + "'," +
                    "ProductNo='" + Escape(ro.ProductNo, databaseType) + "'," +
                    "QualfProduct='" + Escape(ro.QualfProduct, databaseType) + "'," +
                    "TourRequestID=" + ro.TourRequestID.ToString() +
                     "  WHERE RouteID=" + ro.RouteID.ToString() + ";");
            }
        }

        /// <summary>
        /// Doubles single quotes only. The overload below calls this after its MySQL step, so quote
        /// doubling lives in one place.
        /// </summary>
        private static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// On MySQL, backslashes are doubled before the quotes are handled. The null check keeps
        /// Replace from being called on null, and null then passes straight through. For example,
        /// a\b'c becomes a\\b''c on MySQL and a\b''c otherwise.
        /// </summary>
        private static string Escape(string value, DatabaseType databaseType)
        {
            if (value != null && databaseType == DatabaseType.MySQL)
            {
                value = value.Replace("\\", "\\\\");
            }
            return Escape(value);
        }
    }
}
