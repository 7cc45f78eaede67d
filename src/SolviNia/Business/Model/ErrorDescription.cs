using System.ComponentModel;
using System.Reflection;

namespace LanviTia.SolviNia.Business.Model
{
    /// <summary>
    /// The error numbers an error code may be given, each with the text Description() shows.
    /// NoError is nothing chosen; -20 is the error SendErrorHelper.Send reports for a file that
    /// failed processing; 1 to 4 are the errors the haulier web services answer with, as their
    /// stand-in stubs/HaulierService/haulier_service.py defines them (keep the two in step).
    /// </summary>
    public enum ErrorDescription
    {
        [Description("No Error")]
        NoError = 0,
        [Description("The file could not be processed")]
        FileProcessingFailed = -20,
        [Description("The tanker id is not a known tanker")]
        UnknownTankerId = 1,
        [Description("The registration is not the tanker's registration")]
        WrongTankerRegistration = 2,
        [Description("An unload has no unload litres")]
        NoUnloadLitres = 3,
        [Description("The accepted litres are more than the unload litres")]
        AcceptedLitresAboveUnloadLitres = 4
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
