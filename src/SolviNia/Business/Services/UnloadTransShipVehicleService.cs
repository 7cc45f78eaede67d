/*
 * Turns transshipment unloads for a depot into UnloadTransShipVehicle models and saves them back
 * through a SQL repository. Each constructor picks the context the repository uses: the base
 * class's SolviNiaBaseContext, one supplied by the caller, or none. GetUnloads reads through the
 * repository, and Save writes through it only when the inherited EntityFrameWork flag is set.
 */
using LanviTia.Generic.Business.Services;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Model.Common;
using LanviTia.SolviNia.Data.DataAccess;
using LanviTia.SolviNia.Data.DataAccess.MsSQL.Repositories;
using System;
using System.Collections.ObjectModel;
using System.Linq;

using LanviTia.SolviNia.Data.DataAccess.SqlServer.Repositories;

namespace LanviTia.SolviNia.Business.Services
{
    public class UnloadTransShipVehicleService : SolviNiaContextBase
    {
        /// <summary>
        /// Every constructor assigns this field, so both public methods can call it without a null
        /// check.
        /// </summary>
        private SqlUnloadTransShipVehicleRepository _repository = null;

        public UnloadTransShipVehicleService()
        {
            // Uses SolviNiaBaseContext from the base class rather than a context passed in.
            _repository = new SqlUnloadTransShipVehicleRepository(SolviNiaBaseContext);
        }

        /// <summary>
        /// Creates the repository through its parameterless constructor, so no context from this
        /// service is handed to it.
        /// </summary>
        public UnloadTransShipVehicleService(bool unitOfWork)
        {
            _repository = new SqlUnloadTransShipVehicleRepository();
        }

        /// <summary>
        /// The service class constructor which requires an instance of the SolviNiaContext to
        /// be passed to it.
        /// </summary>
        /// <param name="solviNiaContext">The SolviNiaContext instance.</param>
        public UnloadTransShipVehicleService(SolviNiaContext solviNiaContext)
        {
            _repository = new SqlUnloadTransShipVehicleRepository(solviNiaContext);
        }

        public ObservableCollection<UnloadTransShipVehicle> GetUnloads(int depotID)
        {
            IQueryable<Unload> unloads = _repository.GetTransShipUnloads(depotID);

            ObservableCollection<UnloadTransShipVehicle> unloadModels = new ObservableCollection<UnloadTransShipVehicle>();

            // A null or empty query gives back an empty collection, not null, so callers can
            // iterate or bind the result directly.
            if (unloads != null && unloads.Count() > 0)
            {
                foreach (var item in unloads)
                {
                    // The haulier number, tanker registration and tanker ID come from the unload's
                    // TourRequest and its Depot, so each unload needs those loaded. AcceptedLitres
                    // starts at 0 on every row, and the source Unload entity is kept on the model
                    // along with its ID.
                    unloadModels.Add(new UnloadTransShipVehicle
                    {
                        HaulierNumber = item.TourRequest.Depot.Number.ToString(),
                        RecievingCustNo = item.RecievingCustNo,

                        TransshipTankerRegNumber = item.TourRequest.RegNumber,
                        TransshipTankerIdNumber = item.TourRequest.TankerIdNumber,
                        PartOrFullUnLoad = item.PartOrFullUnload,
                        WeighbridgeLitres = item.WeighbridgeLitres,
                        AcceptedLitres = 0,
                        UnloadTemp = item.UnloadTemp,
                        UnloadLitres = item.UnloadLitres,
                        ProductNo = item.ProductNo,

                        Unload = item,
                        UnloadID = item.UnloadID
                    });



                }
            }


            return unloadModels;
        }

        public int Save(UnloadTransShipVehicle unloadTransShipmentVehicle)
        {
            int i = 0;

            try
            {
                // When EntityFrameWork is false, nothing is written and 0 is returned.
                if (EntityFrameWork)
                {
                    i = _repository.Save(unloadTransShipmentVehicle);
                }
                
            }
            catch (Exception ex)
            {
                // The error is emailed and not rethrown, so a failed save also returns 0 to the
                // caller.
                ErrorEmail.SendError(ex);

            }

            return i;
        }
    }
}
