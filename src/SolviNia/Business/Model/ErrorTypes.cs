/*
 * Grades a recorded error as Error (0, the default) or Warning (1).
 */
namespace LanviTia.SolviNia.Business.Model
{
    public enum ErrorTypes
    {
        Error,
        Warning
    }
}
