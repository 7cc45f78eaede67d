/*
 * Declares untyped lookups for a maximum value and an existence check.
 */
namespace LanviTia.Generic.Data.DataAccess.Interfaces
{
    public interface IDataValidator
    {
        object GetMax();
        object Exists(object value);
    }
}
