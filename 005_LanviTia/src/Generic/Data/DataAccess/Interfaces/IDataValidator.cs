namespace LanviTia.Generic.Data.DataAccess.Interfaces
{
    interface IDataValidator
    {
        object GetMax();
        object Exists(object value);
    }
}
