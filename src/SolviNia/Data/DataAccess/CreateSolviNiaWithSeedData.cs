/*
 * Database initializer for SolviNiaContext that creates the database only when it is absent, then
 * defers Seed to the base class.
 */
using System.Data.Common;
using System.Data.Entity;
using LanviTia.SolviNia.Business.Model;

namespace LanviTia.SolviNia.Data.DataAccess
{
    public class CreateSolviNiaWithSeedData : CreateDatabaseIfNotExists<SolviNiaContext>
    {
        protected override void Seed(SolviNiaContext context)
        {
            base.Seed(context);
        }
    }
}
