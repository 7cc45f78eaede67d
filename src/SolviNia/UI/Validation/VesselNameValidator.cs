/*
 * Requires a non-empty vessel name during WPF binding validation. Null, empty or non-string values
 * fail silently. A name over 20 characters plays the system beep but still passes, so the beep
 * never blocks the binding.
 */
using LanviTia.Generic.Infastructure.Validation;
using System.Globalization;
using System.Media;
using System.Windows.Controls;

namespace LanviTia.SolviNia.UI.Validation
{
    public class VesselNameValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                // A non-string bound value becomes null through as and fails as empty.
                string vesselName = BindingHelper.GetBoundValue(value) as string;

                if (string.IsNullOrEmpty(vesselName))
                {
                    return new ValidationResult(false, "Vessel name required.");
                }
                // Example: a 25-character name beeps and returns valid, while 20 characters is
                // valid silently.
                if (vesselName.Length > 20)
                {
                    SystemSounds.Beep.Play();
                    return new ValidationResult(true, null);
                }
                return new ValidationResult(true, null);
            }
            return new ValidationResult(false,"Vessel name required.");
        }
    }
}
