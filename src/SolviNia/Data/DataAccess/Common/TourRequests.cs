/*
 * Maps tour request rows to TourRequest objects and a TourRequest back to SQL text. Populate adds
 * one object per row through GetData. Update has no change check, so every call appends a
 * statement: an INSERT followed by a key query when TourRequestID is 0, or an UPDATE keyed by
 * TourRequestID otherwise. DepotID is the same column that Depots.GetReloadDepots joins
 * TourRequests on.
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
    public class TourRequests : IDataOperator
    {
        public void Populate(IDataReader r, object value, DatabaseType databaseType)
        {
            // value must be an ObservableCollection of TourRequest, and new items follow any it
            // already holds.
            ObservableCollection<TourRequest> tourRequests = value as ObservableCollection<TourRequest>;

            while (r.Read())
            {
                tourRequests.Add(GetData(r, databaseType) as TourRequest);
            }
        }

        public object GetData(IDataReader r, DatabaseType databaseType)
        {
            TourRequest t;
            try
            {
                // ProcessStatus is parsed as a short, so values outside -32768..32767 throw
                // OverflowException. TourRequestID and DepotID are parsed as int and throw on
                // NULL. BillingDate is read with GetDateTime and must hold a date. The
                // number-named fields such as HaulierNumber and RegNumber are kept as strings and
                // written back quoted.
                t = new TourRequest
                {

                    TourRequestID = int.Parse(r["TourRequestID"].ToString()),
                    ProcessStatus = short.Parse(r["ProcessStatus"].ToString()),
                    CSVFilename = r["CSVFilename"].ToString(),
                    HaulierNumber = r["HaulierNumber"].ToString(),
                    QualfHaulier = r["QualfHaulier"].ToString(),
                    OrganisationNumber = r["OrganisationNumber"].ToString(),
                    QualfOrganisation = r["QualfOrganisation"].ToString(),
                    BillingDate = r.GetDateTime(r.GetOrdinal("BillingDate")),
                    RegNumber = r["RegNumber"].ToString(),
                    TankerIdNumber = r["TankerIdNumber"].ToString(),
                    DepotID = int.Parse(r["DepotID"].ToString())


                };
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }
            return t;
        }

        public void Update(StringBuilder sb, object value, DatabaseType databaseType)
        {
            TourRequest t = value as TourRequest;

            // A TourRequestID of 0 means a new row. The INSERT leaves the key out and appends
            // LAST_INSERT_ID for MySQL or SCOPE_IDENTITY cast to int otherwise, so reading the
            // batch's result gives the new ID.
            if (t.TourRequestID == 0)
            {
                // BillingDate is written as a quoted year-month-day literal with 24-hour time to
                // whole seconds, so fractions of a second are lost.
                sb.AppendLine("INSERT INTO TourRequests (ProcessStatus, CSVFilename, HaulierNumber, QualfHaulier, OrganisationNumber, QualfOrganisation, BillingDate, RegNumber, TankerIdNumber, DepotID) VALUES\r\n                                ( " +
                    t.ProcessStatus.ToString() + " ,'" +
                    Escape(t.CSVFilename, databaseType) + "','" +
                    Escape(t.HaulierNumber, databaseType) + "','" +
                    Escape(t.QualfHaulier, databaseType) + "','" +
                    Escape(t.OrganisationNumber, databaseType) + "','" +
                    Escape(t.QualfOrganisation, databaseType) + "','" +
                    t.BillingDate.ToString("yyyy-MM-dd HH:mm:ss") + "','" +
                    Escape(t.RegNumber, databaseType) + "','" +
                    Escape(t.TankerIdNumber, databaseType) + "'," +
                    t.DepotID.ToString() + ");" +
                    (databaseType == DatabaseType.MySQL ? "SELECT LAST_INSERT_ID();" : "SELECT CAST(SCOPE_IDENTITY() AS int);"));
            }
            else
            {
                // Every column is rewritten, and only the row whose TourRequestID matches is
                // touched.
                sb.AppendLine("UPDATE TourRequests " +
                    "SET " +
                    "ProcessStatus=" + t.ProcessStatus.ToString() + " ," +
                    "CSVFilename='" + Escape(t.CSVFilename, databaseType) + "'," +
                    "HaulierNumber='" + Escape(t.HaulierNumber, databaseType) + "'," +
                    "QualfHaulier='" + Escape(t.QualfHaulier, databaseType) + "'," +
                    "OrganisationNumber='" + Escape(t.OrganisationNumber, databaseType) + "'," +
                    "QualfOrganisation='" + Escape(t.QualfOrganisation, databaseType) + "'," +
                    "BillingDate='" + t.BillingDate.ToString("yyyy-MM-dd HH:mm:ss") + "'," +
                    "RegNumber='" + Escape(t.RegNumber, databaseType) + "'," +
                    "TankerIdNumber='" + Escape(t.TankerIdNumber, databaseType) + "'," +
                    "DepotID=" + t.DepotID.ToString() +
                     "  WHERE TourRequestID=" + t.TourRequestID.ToString() + ";");
            }
        }

        private static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// On MySQL, backslashes are doubled first, and then the one-argument overload doubles
        /// single quotes. Null is returned unchanged and becomes an empty literal once concatenated
        /// between quotes.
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
