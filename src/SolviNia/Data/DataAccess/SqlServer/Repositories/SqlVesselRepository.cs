/*
 * Queries and saves Vessel rows through one SolviNiaContext in the same pattern as the truck
 * repository: untracked deferred reads, an update by copying values onto the found row, or an
 * insert. Save disposes the context, so it must come after every query on the instance has been
 * enumerated.
 */
using LanviTia.SolviNia.Business.Model;
using System;
using System.Linq;

namespace LanviTia.SolviNia.Data.DataAccess.SqlServer.Repositories
{
    public class SqlVesselRepository
    {
        // Use only one instance of Entity Framework
        // for speed and to prevent memory leaks
        private SolviNiaContext dc = null;

        public SqlVesselRepository(SolviNiaContext solviNiaContext)
        {
            this.dc = solviNiaContext;
        }

        public SqlVesselRepository()
        {
            this.dc = new SolviNiaContext();
        }

        public System.Linq.IQueryable<Vessel> GetVessels(bool showAllRecords)
        {
            System.Linq.IQueryable<Vessel> vessels;

            if (showAllRecords)
            {
                vessels = dc.Vessels.AsNoTracking()
                    .Select(s => s);

            }
            else
            {
                vessels = dc.Vessels.AsNoTracking()
                    .Where(s => !s.IsDeleted);
            }

            return vessels;

        }

        public bool DuplicatesExist(Vessel _v)
        {
            // Another vessel, deleted or not, with the same TransshipTankerId or VesselName gives
            // true. The vessel's own VesselID is excluded, so a new vessel with ID 0 is compared
            // against every row whose ID isn't 0.
            return dc.Vessels.AsNoTracking()
            .Select(v => v)
            .Any(v => v.VesselID != _v.VesselID && (v.TransshipTankerId == _v.TransshipTankerId
            || v.VesselName == _v.VesselName));
        }

        public int Save(Vessel vessel)
        {
            using (dc)
            {
                try
                {
                    if (vessel.VesselID != 0)
                    {
                        var existing = dc.Vessels.Find(vessel.VesselID);
                        dc.Entry(existing).CurrentValues.SetValues(vessel);
                    }
                    else
                        dc.Entry(vessel).State = System.Data.Entity.EntityState.Added;

                    dc.SaveChanges();

                    return vessel.VesselID;

                }
                catch (Exception ex)
                {
                    // Any failure, including a missing row for a nonzero VesselID, is rethrown as
                    // NotImplementedException with the caught message and inner exception.
                    throw new System.NotImplementedException(ex.Message, ex.InnerException);
                }
            }
        }
    }
}
