/*
 * Contract for per-table mappers: Populate fills a collection, GetData maps one row, and Update
 * appends save SQL.
 */
using System.Data;
using LanviTia.Generic.Business.Model;

namespace LanviTia.Generic.Data.DataAccess.Interfaces
{
    public interface IDataOperator
    {
        void Populate(IDataReader r, object value,DatabaseType databaseType);
        object GetData(IDataReader r,DatabaseType databaseType);
        void Update(System.Text.StringBuilder sb, object value,DatabaseType databaseType);
    }
}
