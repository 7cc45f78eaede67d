// Stand-in for the Xceed.Wpf.Toolkit package (Extended WPF Toolkit), which no registry here serves:
// only the controls and members SolviNia's XAML and code use, as plain WPF controls (a text box that
// holds a value kept between Minimum and Maximum). No spin buttons, formats or themes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using Xceed.Wpf.Toolkit.Primitives;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit.Primitives")]

namespace Xceed.Wpf.Toolkit.Primitives
{
    /// <summary>
    /// A value of T shown as Text in a text box; typing sets Value, Value is kept between Minimum and
    /// Maximum (a null bound is no bound) and each change raises ValueChanged.
    /// </summary>
    public abstract class UpDownBase<T> : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(T), typeof(UpDownBase<T>),
            new FrameworkPropertyMetadata(default(T), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, OnCoerceValue));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(T), typeof(UpDownBase<T>),
            new PropertyMetadata(default(T), OnBoundChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(T), typeof(UpDownBase<T>),
            new PropertyMetadata(default(T), OnBoundChanged));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(UpDownBase<T>),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<object>), typeof(UpDownBase<T>));

        private bool syncing;

        static UpDownBase()
        {
            // The template is only a TextBox bound two-way to Text, so in this stub the Up and
            // Down arrow keys and the mouse wheel leave Value unchanged, and TimePicker opens no
            // drop-down list of times, unlike the Xceed controls, which step the value from the
            // keyboard and wheel and give TimePicker a drop-down of times.
            var box = new FrameworkElementFactory(typeof(TextBox));
            box.SetBinding(TextBox.TextProperty, new Binding("Text") { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay });
            TemplateProperty.OverrideMetadata(typeof(UpDownBase<T>), new FrameworkPropertyMetadata(new ControlTemplate(typeof(UpDownBase<T>)) { VisualTree = box }));
        }

        public T Value
        {
            get { return (T)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public T Minimum
        {
            get { return (T)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public T Maximum
        {
            get { return (T)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        protected abstract T ConvertTextToValue(string text);

        protected abstract string ConvertValueToText(T value);

        private static object OnCoerceValue(DependencyObject d, object value)
        {
            var c = (UpDownBase<T>)d;
            if (value == null)
                return value;
            if (c.Minimum != null && Comparer<T>.Default.Compare((T)value, c.Minimum) < 0)
                return c.Minimum;
            if (c.Maximum != null && Comparer<T>.Default.Compare((T)value, c.Maximum) > 0)
                return c.Maximum;
            return value;
        }

        private static void OnBoundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = (UpDownBase<T>)d;
            c.Sync(() => c.Text = c.ConvertValueToText((T)e.NewValue));
            c.RaiseEvent(new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue, ValueChangedEvent));
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = (UpDownBase<T>)d;
            c.Sync(() => c.Value = c.ConvertTextToValue((string)e.NewValue));
        }

        private void Sync(Action action)
        {
            if (syncing)
                return;
            syncing = true;
            try
            {
                action();
            }
            finally
            {
                syncing = false;
            }
        }
    }
}

namespace Xceed.Wpf.Toolkit
{
    /// <summary>A whole number; an empty or unreadable text is no value.</summary>
    public class IntegerUpDown : UpDownBase<int?>
    {
        protected override int? ConvertTextToValue(string text)
        {
            int value;
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value) ? value : (int?)null;
        }

        protected override string ConvertValueToText(int? value)
        {
            return value.HasValue ? value.Value.ToString(CultureInfo.CurrentCulture) : string.Empty;
        }
    }

    /// <summary>A time of day on the date of its current value (today when it has none).</summary>
    public class TimePicker : UpDownBase<DateTime?>
    {
        protected override DateTime? ConvertTextToValue(string text)
        {
            DateTime time;
            if (!DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out time))
                return null;
            return (Value ?? DateTime.Today).Date + time.TimeOfDay;
        }

        protected override string ConvertValueToText(DateTime? value)
        {
            return value.HasValue ? value.Value.ToString("t", CultureInfo.CurrentCulture) : string.Empty;
        }
    }
}
