/*
 * General required-value rule. It beeps and fails with ErrorText when the value is null, or when
 * the unwrapped value is an empty string or not a string at all. Any non-empty string passes
 * silently.
 */
using System;
using System.Windows.Controls;
using System.Media;

namespace LanviTia.Generic.Infastructure.Validation
{
    class RequiredPropertyValidator : ValidationRule
    {
        public string ErrorText { get; set; }

        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            if (value != null)
            {
                String valueAsString = BindingHelper.GetBoundValue(value) as String;
                if (String.IsNullOrEmpty(valueAsString))
                {
                    SystemSounds.Beep.Play();
                    return new ValidationResult(false, ErrorText);
                }
                else
                {
                    return new ValidationResult(true, null);
                }
            }
            // Reached only for a null value, which fails the same way, with a beep.
            SystemSounds.Beep.Play();
            return new ValidationResult(false, ErrorText);
        }
    }
}
