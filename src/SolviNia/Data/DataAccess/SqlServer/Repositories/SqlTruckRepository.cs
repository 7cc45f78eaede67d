/*
 * Queries and saves Truck rows through one SolviNiaContext, either passed in or created by the
 * parameterless constructor. GetTrucks and DuplicatesExist read without change tracking and their
 * queries are deferred. Save disposes the context, so any query from GetTrucks must be enumerated
 * before it, and no call works on the instance afterwards.
 */
using LanviTia.Generic.Business.Model;
using LanviTia.SolviNia.Business.Model;
using System;
using System.Data.Entity;
using System.Linq;

namespace LanviTia.SolviNia.Data.DataAccess.SqlServer.Repositories
{
    public class SqlTruckRepository
    {
        // Use only one instance of Entity Framework
        // for speed and to prevent memory leaks
        private SolviNiaContext dc = null;

        public SqlTruckRepository(SolviNiaContext solviNiaContext)
        {
            this.dc = solviNiaContext;
        }

        public SqlTruckRepository()
        {
            this.dc = new SolviNiaContext();
        }

        public IQueryable<Truck> GetTrucks(bool showAllRecords)
        {
            IQueryable<Truck> trucks;

            // True also returns soft-deleted trucks; false keeps only rows whose IsDeleted is
            // false.
            if (showAllRecords)
            {
                trucks = dc.Trucks.AsNoTracking()
                    .Select(s => s);

            }
            else
            {
                trucks = dc.Trucks.AsNoTracking()
                    .Where(s => !s.IsDeleted);
            }

            return trucks;

        }

        public bool DuplicatesExist(Truck _t)
        {
            // A truck's own row is skipped by ID, so editing truck 5 without changing its numbers
            // gives false. Any other truck, deleted or not, that shares its TankerIdNumber or
            // RegNumber gives true.
            return dc.Trucks.AsNoTracking()
            .Select(t => t)
            .Any(t => t.TruckID != _t.TruckID && (t.TankerIdNumber == _t.TankerIdNumber
            || t.RegNumber == _t.RegNumber));
        }

        public int Save(Truck truck)
        {
            using (dc)
            {
                try
                {
                    if (truck.TruckID != 0)
                    {
                        // Find returns a tracked row, and SetValues copies the passed truck's
                        // values onto it so SaveChanges writes the properties that differ. If no
                        // row has that ID, Find returns null and the Entry call fails into the
                        // catch.
                        var existing = dc.Trucks.Find(truck.TruckID);
                        dc.Entry(existing).CurrentValues.SetValues(truck);
                    }
                    else
                        dc.Entry(truck).State = EntityState.Added;

                    dc.SaveChanges();

                    return truck.TruckID;

                }
                catch (Exception ex)
                {
                    // Every failure is rethrown as NotImplementedException carrying the caught
                    // message and inner exception.
                    throw new NotImplementedException(ex.Message, ex.InnerException);
                }
            }
        }


    }
}
