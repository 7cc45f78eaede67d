/*
 * Reads and writes Depot rows: it lists depots with or without soft-deleted ones, lists depots
 * that still have unloads to reload, checks for duplicate depot numbers, and inserts or updates a
 * single depot. All queries are untracked and deferred until the caller enumerates them. Save
 * disposes the context it holds.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data.Entity;
using LanviTia.SolviNia.Business.Model;

namespace LanviTia.SolviNia.Data.DataAccess.SqlServer.Repositories
{
    public class SqlDepotRepository
    {
        private SolviNiaContext dc = null;

        public SqlDepotRepository(SolviNiaContext solviNiaContext)
        {
            dc = solviNiaContext;
        }

        public SqlDepotRepository()
        {
            dc = new SolviNiaContext();
        }

        public IQueryable<Depot> GetDepots(bool showAllRecords)
        {
            IQueryable<Depot> dep;
            if (showAllRecords)
            {
                dep = dc.Depots.AsNoTracking().Select(d => d);
            }
            else
            {
                // Depots are soft-deleted through IsDeleted; showAllRecords true also includes
                // deleted ones.
                dep = dc.Depots.AsNoTracking().Where(d => d.IsDeleted == false);
            }
            return dep;
        }

        /// <summary>
        /// Depots with a tour request that still has an unload to reload (RecievingCustNo 0), as
        /// Depots.GetReloadDepots selects them for the raw stores.
        /// </summary>
        public IQueryable<Depot> GetReloadDepots()
        {
            // The nested Any calls become EXISTS subqueries, so the whole filter runs as one SQL
            // statement.
            return dc.Depots.AsNoTracking().Where(d => dc.TourRequests.Any(t => t.DepotID == d.DepotID
                && dc.Unloads.Any(u => u.TourRequestID == t.TourRequestID && u.RecievingCustNo == 0)));
        }

        public bool DuplicatesExist(Depot _d)
        {
            // Leaves out the depot's own row by ID, so re-saving an existing depot with its own
            // number is not a duplicate. Example: depot 5 with number 12 and depot 7 with number
            // 12 gives true; for a new depot with ID 0, any depot numbered 12 matches.
            return dc.Depots.AsNoTracking().Select(d => d).Any(d => ((d.DepotID != _d.DepotID) && (d.Number == _d.Number)));
        }

        public int Save(Depot depot)
        {
            using (dc)
            {
                try
                {
                    if (depot.DepotID != 0)
                    {
                        Depot entry = dc.Depots.Find(depot.DepotID);
                        dc.Entry(entry).CurrentValues.SetValues(depot);
                    }
                    else
                    {
                        dc.Entry(depot).State = System.Data.Entity.EntityState.Added;
                    }
                    dc.SaveChanges();
                    // After SaveChanges an inserted depot holds the key the database assigned, so
                    // both branches return the saved depot's ID.
                    return depot.DepotID;
                }
                catch (Exception exp)
                {
                    throw new NotImplementedException(exp.Message, exp.InnerException);
                }
            }
        }

    }
}
