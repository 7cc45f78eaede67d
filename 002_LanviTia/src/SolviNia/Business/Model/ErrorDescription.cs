using System.ComponentModel;
using System.Reflection;

namespace LanviTia.SolviNia.Business.Model
{
    /// <summary>
    /// The error numbers an error code may be given, each with the text Description() shows.
    /// Only NoError (nothing chosen) is known so far.
    /// </summary>
    public enum ErrorDescription
    {
        [Description("No Error")]
        NoError = 0
    }

    public static class ErrorDescriptionExtensions
    {
        /// <summary>
        /// The value's Description attribute text, or its name when it has none.
        /// </summary>
        public static string Description(this ErrorDescription value)
        {
            FieldInfo field = typeof(ErrorDescription).GetField(value.ToString());
            DescriptionAttribute attribute = field == null ? null : field.GetCustomAttribute<DescriptionAttribute>();
            return attribute == null ? value.ToString() : attribute.Description;
        }
    }
}
