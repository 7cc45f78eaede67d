/*
 * Reads Unloads rows, together with the joined tour request and vessel columns, into Unload
 * objects, and writes SQL that saves them back. Populate fills a caller's collection with full
 * rows through GetData. PopulateTourRequestUnload fills it with light rows that hold only the
 * unload ID, the tour request ID and the unload start. Update writes a full INSERT or UPDATE for
 * one unload into a shared StringBuilder, while ReloadUpdate rewrites only the receiving and
 * delivery fields. GetUnloads returns the query text that lists one vessel's unloads that have no
 * receiving customer and no accepted litres yet.
 */
using MySql.Data.MySqlClient;
using LanviTia.Generic.Business.Model;
using LanviTia.Generic.Data.DataAccess;
using LanviTia.Generic.Data.DataAccess.Interfaces;
using LanviTia.SolviNia.Business.Model;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Text;

namespace LanviTia.SolviNia.Data.DataAccess.Common
{
    public class Unloads : IDataOperator
    {
        public void Populate(IDataReader r, Object value, DatabaseType databaseType)
        {
            // The caller must pass an ObservableCollection<Unload>. Otherwise the cast gives null
            // and the first row throws.
            var collection = value as ObservableCollection<Unload>;
            while (r.Read())
            {
                collection.Add(GetData(r, databaseType) as Unload);
            }
        }

        /// <summary>
        /// Meant for result sets that carry only UnloadID, TourRequestID and UnloadStartDate.
        /// GetData would fail on such rows because it also reads every other Unload, TourRequest
        /// and Vessel column.
        /// </summary>
        public void PopulateTourRequestUnload(IDataReader r, Object value, DatabaseType databaseType)
        {
            ObservableCollection<Unload> collection = value as ObservableCollection<Unload>;
            while (r.Read())
            {
                collection.Add(GetTourRequestUnloadData(r, databaseType));
            }
        }

        private Unload GetTourRequestUnloadData(IDataReader r, DatabaseType databaseType)
        {
            try
            {
                // Every other Unload property keeps its default value, so these objects are
                // unsuitable for Update, which writes every column.
                return new Unload
                {
                    UnloadID = int.Parse(r["UnloadID"].ToString()),
                    TourRequestID = int.Parse(r["TourRequestID"].ToString()),
                    UnloadStartDate = r.GetDateTime(r.GetOrdinal("UnloadStartDate")),
                };
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception with the same message and the original's inner
                // exception.
                throw new Exception(ex.Message, ex.InnerException);
            }
        }

        public Object GetData(IDataReader r, DatabaseType databaseType)
        {
            try
            {
                // The three foreign keys stay null unless GetCloudData.IsReadable accepts their
                // column, so rows without a vessel, haulier or customer can still be read.
                int? haulierID = null;
                int? customerID = null;
                int? vesselID = null;
                if (GetCloudData.IsReadable(r, "VesselID", databaseType))
                {
                    vesselID = int.Parse(r["VesselID"].ToString());
                }
                if (GetCloudData.IsReadable(r, "HaulierID", databaseType))
                {
                    haulierID = int.Parse(r["HaulierID"].ToString());
                }
                if (GetCloudData.IsReadable(r, "CustomerID", databaseType))
                {
                    customerID = int.Parse(r["CustomerID"].ToString());
                }

                // The same reader row also feeds TourRequests.GetData and Vessels.GetData, so the
                // query must join both tables, as GetUnloads does. A NULL in any parsed numeric
                // column throws FormatException, and UnloadFlags outside the short range throws
                // OverflowException.
                return new Unload
                {
                    UnloadID = int.Parse(r["UnloadID"].ToString()),
                    LoadNumber = int.Parse(r["LoadNumber"].ToString()),
                    LoadStartDate = r.GetDateTime(r.GetOrdinal("LoadStartDate")),
                    UnloadStartDate = r.GetDateTime(r.GetOrdinal("UnloadStartDate")),
                    UnloadFinishDate = r.GetDateTime(r.GetOrdinal("UnloadFinishDate")),
                    ReceiverIsExternal = r.GetBoolean(r.GetOrdinal("ReceiverIsExternal")),
                    RecievingCustNo = int.Parse(r["RecievingCustNo"].ToString()),
                    TransshipVesselId = r["TransshipVesselId"].ToString(),
                    QualfTransshipVesselId = r["QualfTransshipVesselId"].ToString(),
                    TransshipVesselRegNo = r["TransshipVesselRegNo"].ToString(),
                    TransshipSiteNo = int.Parse(r["TransshipSiteNo"].ToString()),
                    QualfTransShip = r["QualfTransShip"].ToString(),
                    UnloadTemp = decimal.Parse(r["UnloadTemp"].ToString()),
                    UnloadLitres = decimal.Parse(r["UnloadLitres"].ToString()),
                    PartOrFullUnload = r["PartOrFullUnload"].ToString(),
                    WeighbridgeLitres = decimal.Parse(r["WeighbridgeLitres"].ToString()),
                    ProductNo = r["ProductNo"].ToString(),
                    QualfProduct = r["QualfProduct"].ToString(),
                    UnloadFlags = short.Parse(r["UnloadFlags"].ToString()),
                    UpdateRecord = r.GetBoolean(r.GetOrdinal("UpdateRecord")),
                    Route = int.Parse(r["Route"].ToString()),
                    Delivery = r.GetDateTime(r.GetOrdinal("Delivery")),
                    AcceptedLitres = decimal.Parse(r["AcceptedLitres"].ToString()),
                    TourRequest = new TourRequests().GetData(r, databaseType) as TourRequest,
                    TourRequestID = int.Parse(r["TourRequestID"].ToString()),
                    VesselID = vesselID,
                    Vessel = new Vessels().GetData(r, databaseType) as Vessel,
                    HaulierID = haulierID,
                    CustomerID = customerID
                };
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// Unlike Trucks and Vessels, this writes a statement for every unload, with no HasChanges
        /// check. An UnloadID of 0 selects the INSERT path, and any other value selects an UPDATE
        /// of that row.
        /// </summary>
        public void Update(StringBuilder sb, Object value, DatabaseType databaseType)
        {
            Unload unload = value as Unload;
            // The text fields go in as parameters named after them (@ProductNo and so on), which
            // the caller adds; decimals are written with a point whatever the culture.

            if (unload.UnloadID == 0)
            {
                // Dates are written as quoted text in the yyyy-MM-dd HH:mm:ss pattern, so
                // fractions of a second are dropped. The three nullable IDs are formatted by
                // GetCloudData.ParseInt32 for the target database. The trailing identity query
                // returns the new UnloadID.
                sb.AppendLine("INSERT INTO Unloads (LoadNumber, LoadStartDate, UnloadStartDate, UnloadFinishDate, ReceiverIsExternal, RecievingCustNo, TransshipVesselId, QualfTransshipVesselId, TransshipVesselRegNo, \r\n                                             TransshipSiteNo, QualfTransShip, UnloadTemp, UnloadLitres, PartOrFullUnload, WeighbridgeLitres, ProductNo, QualfProduct, UnloadFlags, UpdateRecord, Route, Delivery, \r\n                                             AcceptedLitres, TourRequestID, VesselID, HaulierID, CustomerID) VALUES\r\n                                ( " + unload.LoadNumber.ToString() + " ,'" + unload.LoadStartDate.ToString("yyyy-MM-dd HH:mm:ss") + "','" + unload.UnloadStartDate.ToString("yyyy-MM-dd HH:mm:ss") + "','" + unload.UnloadFinishDate.ToString("yyyy-MM-dd HH:mm:ss") + "', " + GetCloudData.ParseBool(unload.ReceiverIsExternal, databaseType) + " , " + unload.RecievingCustNo.ToString() + " ,@TransshipVesselId,@QualfTransshipVesselId,@TransshipVesselRegNo, " + unload.TransshipSiteNo.ToString() + " ,@QualfTransShip, " + unload.UnloadTemp.ToString(CultureInfo.InvariantCulture) + " , " + unload.UnloadLitres.ToString(CultureInfo.InvariantCulture) + " ,@PartOrFullUnload, " + unload.WeighbridgeLitres.ToString(CultureInfo.InvariantCulture) + " ,@ProductNo,@QualfProduct, " + unload.UnloadFlags.ToString() + " , " + GetCloudData.ParseBool(unload.UpdateRecord, databaseType) + " , " + unload.Route.ToString() + " ,'" + unload.Delivery.ToString("yyyy-MM-dd HH:mm:ss") + "', " + unload.AcceptedLitres.ToString(CultureInfo.InvariantCulture) + " , " + unload.TourRequestID.ToString() + " , " + GetCloudData.ParseInt32(unload.VesselID, databaseType) + " , " + GetCloudData.ParseInt32(unload.HaulierID, databaseType) + " , " + GetCloudData.ParseInt32(unload.CustomerID, databaseType) + ");" + (databaseType == DatabaseType.MySQL ? "SELECT LAST_INSERT_ID();" : "SELECT CAST(SCOPE_IDENTITY() AS int);"));
            }
            else
            {
                // Writes every column, including the ones that ReloadUpdate leaves alone, so the
                // whole object must be loaded through GetData first.
                sb.AppendLine("UPDATE Unloads SET LoadNumber=" + unload.LoadNumber.ToString() + " ,LoadStartDate='" + unload.LoadStartDate.ToString("yyyy-MM-dd HH:mm:ss") + "',UnloadStartDate='" + unload.UnloadStartDate.ToString("yyyy-MM-dd HH:mm:ss") + "',UnloadFinishDate='" + unload.UnloadFinishDate.ToString("yyyy-MM-dd HH:mm:ss") + "',ReceiverIsExternal= " + GetCloudData.ParseBool(unload.ReceiverIsExternal, databaseType) + " ,RecievingCustNo=" + unload.RecievingCustNo.ToString() + " ,TransshipVesselId=@TransshipVesselId,QualfTransshipVesselId=@QualfTransshipVesselId,TransshipVesselRegNo=@TransshipVesselRegNo,TransshipSiteNo=" + unload.TransshipSiteNo.ToString() + " ,QualfTransShip=@QualfTransShip,UnloadTemp=" + unload.UnloadTemp.ToString(CultureInfo.InvariantCulture) + " ,UnloadLitres=" + unload.UnloadLitres.ToString(CultureInfo.InvariantCulture) + " ,PartOrFullUnload=@PartOrFullUnload,WeighbridgeLitres=" + unload.WeighbridgeLitres.ToString(CultureInfo.InvariantCulture) + " ,ProductNo=@ProductNo,QualfProduct=@QualfProduct,UnloadFlags=" + unload.UnloadFlags.ToString() + " ,UpdateRecord=" + GetCloudData.ParseBool(unload.UpdateRecord, databaseType) + " ,Route=" + unload.Route.ToString() + " ,Delivery='" + unload.Delivery.ToString("yyyy-MM-dd HH:mm:ss") + "',AcceptedLitres=" + unload.AcceptedLitres.ToString(CultureInfo.InvariantCulture) + " ,TourRequestID=" + unload.TourRequestID.ToString() + " ,VesselID=" + GetCloudData.ParseInt32(unload.VesselID, databaseType) + " ,HaulierID=" + GetCloudData.ParseInt32(unload.HaulierID, databaseType) + " ,CustomerID=" + GetCloudData.ParseInt32(unload.CustomerID, databaseType) + "  WHERE UnloadID=" + unload.UnloadID.ToString() + ";");
            }

           
        }

        /// <summary>
        /// Touches only the receiving customer, delivery time, accepted litres and the vessel,
        /// haulier and customer IDs of an existing row, matched by UnloadID. This suits objects
        /// that carry only those values plus their ID.
        /// </summary>
        public void ReloadUpdate(StringBuilder sb, Object value, DatabaseType databaseType)
        {
            Unload unl = value as Unload;
            {
                sb.AppendLine("UPDATE Unloads SET RecievingCustNo=" + unl.RecievingCustNo.ToString() + " ,Delivery='" + unl.Delivery.ToString("yyyy-MM-dd HH:mm:ss") + "',AcceptedLitres=" + unl.AcceptedLitres.ToString(CultureInfo.InvariantCulture) + " ,VesselID=" + GetCloudData.ParseInt32(unl.VesselID, databaseType) + " ,HaulierID=" + GetCloudData.ParseInt32(unl.HaulierID, databaseType) + " ,CustomerID=" + GetCloudData.ParseInt32(unl.CustomerID, databaseType) + "  WHERE UnloadID=" + unl.UnloadID.ToString() + ";");
            }
        }

        /// <summary>
        /// Inner joins drop any unload that has no matching tour request or vessel row. Only
        /// unloads with RecievingCustNo 0 and AcceptedLitres 0 are listed, oldest LoadStartDate
        /// first. The ID is an int, so only its digits enter the text.
        /// </summary>
        public string GetUnloads(int vesselID)
        {
            return "SELECT * FROM Unloads u " +
          " JOIN TourRequests t ON u.TourRequestID = t.TourRequestID " +
          " JOIN Vessels v ON u.VesselID = v.VesselID " +
          " WHERE u.VesselID = " + vesselID.ToString() + " AND u.RecievingCustNo = 0 " +
          " AND u.AcceptedLitres = 0 " +
          " ORDER BY u.LoadStartDate;";
        }
    }
}
