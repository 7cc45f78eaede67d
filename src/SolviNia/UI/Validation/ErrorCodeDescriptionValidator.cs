/*
 * Requires a non-empty error code description during WPF binding validation. A description over 60
 * characters plays the system beep but is still reported valid, so length never blocks the
 * binding.
 */
using LanviTia.Generic.Infastructure.Validation;
using System.Globalization;
using System.Media;
using System.Windows.Controls;

namespace LanviTia.SolviNia.UI.Validation
{
    /// <summary>
    /// With no access modifier, the class is internal to its assembly.
    /// </summary>
    class ErrorCodeDescriptionValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                string errorDescription = BindingHelper.GetBoundValue(value) as string;
                if (string.IsNullOrEmpty(errorDescription))
                {
                    return new ValidationResult(false,"Error Code description required.");
                }
                // Example: 61 characters beeps and returns valid, while 60 returns valid silently.
                if (errorDescription.Length > 60)
                {
                    SystemSounds.Beep.Play();
                    return new ValidationResult(true, null);
                }
                return new ValidationResult(true, null);
            }
            return new ValidationResult(false, "Error Code description required.");
        }
    }
}
