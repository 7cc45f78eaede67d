using System.Windows;
using System.Windows.Controls;

namespace LanviTia.Generic.Infastructure
{
    /// <summary>
    /// PasswordBox.Password is not a dependency property, so it cannot be bound. BoundPassword is
    /// an attached property that can be: a new value is written into the box, and typing in the
    /// box writes the box's password back into it, from where its binding carries it to the source.
    /// </summary>
    public static class PasswordBoxAssistant
    {
        /// <summary>
        /// Defaults to null so the first bound value, even an empty string, is a change and hooks
        /// the box's PasswordChanged.
        /// </summary>
        public static readonly DependencyProperty BoundPassword =
            DependencyProperty.RegisterAttached("BoundPassword", typeof(string), typeof(PasswordBoxAssistant),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnBoundPasswordChanged));

        public static string GetBoundPassword(DependencyObject d)
        {
            return (string)d.GetValue(BoundPassword);
        }

        public static void SetBoundPassword(DependencyObject d, string value)
        {
            d.SetValue(BoundPassword, value);
        }

        private static void OnBoundPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox box = d as PasswordBox;
            if (box == null)
                return;

            // Unhooked while the box is set, so this write does not come back as typing.
            box.PasswordChanged -= PasswordBox_PasswordChanged;
            string password = (string)e.NewValue ?? string.Empty;
            if (box.Password != password)
                box.Password = password;
            box.PasswordChanged += PasswordBox_PasswordChanged;
        }

        private static void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox box = (PasswordBox)sender;
            SetBoundPassword(box, box.Password);
        }
    }
}
