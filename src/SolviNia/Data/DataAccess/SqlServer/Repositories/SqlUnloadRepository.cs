/*
 * Provides read-only Unload queries over a SolviNiaContext that is passed in or created here; the
 * queries are deferred and run when enumerated.
 */
using LanviTia.SolviNia.Business.Model;
using System.Data.Entity;
using System.Linq;

namespace LanviTia.SolviNia.Data.DataAccess.SqlServer.Repositories
{
    public class SqlUnloadRepository
    {
        // Use only one instance of Entity Framework
        // for speed and to prevent memory leaks
        private SolviNiaContext dc = null;

        public SqlUnloadRepository(SolviNiaContext solviNiaContext)
        {
            this.dc = solviNiaContext;
        }

        public SqlUnloadRepository()
        {
            this.dc = new SolviNiaContext();
        }


        public IQueryable<Unload> GetUnloads()
        {
            // Returns every unload, with no IsDeleted or depot filter.
            var unloads = dc.Unloads
                .AsNoTracking()
                .Select(u => u);

            return unloads;
        }

        public IQueryable<Unload> GetUnloads(int depotID)
        {
            // Inner join: an unload without a matching tour request is left out. For depot 3, the
            // result holds unloads whose tour request has DepotID 3 and whose RecievingCustNo is
            // 0, earliest LoadStartDate first.
            IQueryable<Unload> unloads = from u in dc.Unloads.AsNoTracking()
                                         join t in dc.TourRequests
                                             on u.TourRequestID equals t.TourRequestID
                                         where t.DepotID == depotID
                                             && u.RecievingCustNo == 0
                                         orderby u.LoadStartDate
                                         select u;
            return unloads;
        }



    }
}
