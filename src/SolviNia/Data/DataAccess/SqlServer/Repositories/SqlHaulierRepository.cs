/*
 * Reads and writes Haulier rows: an untracked list that can include soft-deleted hauliers, and a
 * single insert-or-update that returns the haulier's ID. Save disposes the context it holds, so it
 * must be the last call made on an instance.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data.Entity;
using LanviTia.SolviNia.Business.Model;

namespace LanviTia.SolviNia.Data.DataAccess.SqlServer.Repositories
{
    public class SqlHaulierRepository
    {
        private SolviNiaContext dc = null;

        public SqlHaulierRepository(SolviNiaContext solviNiaContext)
        {
            dc = solviNiaContext;
        }

        public SqlHaulierRepository()
        {
            dc = new SolviNiaContext();
        }

        public IQueryable<Haulier> GetHauliers(bool showAllRecords)
        {
            IQueryable<Haulier> hau;
            if (showAllRecords)
            {
                hau = dc.Hauliers.AsNoTracking().Select(h => h);
            }
            else
            {
                // Soft deletion uses HaulierIsDeleted here, where other entities use IsDeleted.
                hau = dc.Hauliers.AsNoTracking().Where(h => h.HaulierIsDeleted == false);
            }
            return hau;
        }

        public int Save(Haulier haulier)
        {
            using (dc)
            {
                try
                {
                    // ID 0 inserts a new haulier; any other ID loads the stored row and copies the
                    // passed values onto it.
                    if (haulier.HaulierID != 0)
                    {
                        Haulier entry = dc.Hauliers.Find(haulier.HaulierID);
                        dc.Entry(entry).CurrentValues.SetValues(haulier);
                    }
                    else
                    {
                        dc.Entry(haulier).State = System.Data.Entity.EntityState.Added;
                    }
                    dc.SaveChanges();
                    // After an insert this holds the database-assigned key.
                    return haulier.HaulierID;
                }
                catch (Exception exp)
                {
                    throw new NotImplementedException(exp.Message, exp.InnerException);
                }
            }
        }

    }
}
