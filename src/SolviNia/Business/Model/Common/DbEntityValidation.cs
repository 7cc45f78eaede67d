using System;
using System.Data.Entity.Validation;
using System.Linq;

namespace LanviTia.SolviNia.Business.Model.Common
{
    public static class DbEntityValidation
    {
        /// <summary>
        /// Turns Entity Framework's validation failure into one exception whose message names each
        /// failing entity, property and error, so the e-mailed report shows what was refused.
        /// </summary>
        public static Exception Exception(DbEntityValidationException dbe)
        {
            var messages = dbe.EntityValidationErrors.SelectMany(e => e.ValidationErrors.Select(v =>
                e.Entry.Entity.GetType().Name + "." + v.PropertyName + ": " + v.ErrorMessage));
            return new Exception(string.Join(Environment.NewLine, messages), dbe);
        }
    }
}
