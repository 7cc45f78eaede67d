/*
 * Subclasses standard WPF controls to give them default looks and behaviour. Several add plain CLR
 * properties, which XAML can set to literal values but cannot bind or style, unlike the cToolTip
 * dependency properties. cDatePicker accepts no typing or clipboard use, so its date changes only
 * through the calendar or a right-click clear.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LanviTia.Generic.Infastructure.CustomClasses
{
    public class cButton : Button
    {
        public cButton()
        {
            // Set in the constructor, the weight is a local value, so it takes precedence over any
            // style setter for FontWeight.
            this.FontWeight = FontWeights.DemiBold;

            // Buttons, combo boxes and text boxes all start with IsNavigation set to true.
            IsNavigation = true;
        }

        public bool IsNavigation { get; set; }
    }

    public class cCheckBox : CheckBox
    {
        public cCheckBox()
        {
            this.FontWeight = FontWeights.DemiBold;
        }
    }

    public class cComboBox : ComboBox
    {
        public cComboBox()
        {
            IsNavigation = true;

            // Editable and read-only together show the selection in a text area where it can be
            // selected, but typing cannot change it; the value still comes from the list.
            IsEditable = true;

            IsReadOnly = true;
        }

        public bool IsNavigation { get; set; }

        public string cToolTip
        {
            get { return (string)GetValue(cToolTipProperty); }
            set { SetValue(cToolTipProperty, value); }
        }

        /// <summary>
        /// The registration is keyed by name and owner type, so cTextBox can register the same
        /// name. The default is an empty string.
        /// </summary>
        public static readonly DependencyProperty cToolTipProperty =
            DependencyProperty.Register("cToolTip", typeof(string), typeof(cComboBox),
                new FrameworkPropertyMetadata(string.Empty));
    }

    public class cDataGrid : DataGrid
    {
        public bool HandleEnter { get; set; }

        public bool HandleTabs { get; set; }
    }

    public class cDataGridTextColumn : DataGridTextColumn
    {
    }

    public class cDataGridRow : DataGridRow
    {
    }

    public class cDatePicker : DatePicker
    {
        public cDatePicker()
        {
            this.Background = Brushes.White;

            // The handler runs before the inner text box's own handlers.
            CommandManager.AddPreviewCanExecuteHandler(this, OnPreviewCanExecute);

            this.ToolTip = "Left click on calendar icon to set date." + System.Environment.NewLine +
                            "Right click to clear time and date.";
        }

        void OnPreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Marking these handled leaves CanExecute false, so copy, cut and paste are disabled
            // in the picker.
            if (e.Command == ApplicationCommands.Copy ||
                e.Command == ApplicationCommands.Cut ||
                e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }

        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            // Only Tab and Return get through, so focus can move on. Every other key is marked
            // handled in the preview, so typing, deleting and arrow keys never reach the text
            // part.
            if (e.Key == System.Windows.Input.Key.Tab || e.Key == System.Windows.Input.Key.Return)
                e.Handled = false;
            else
                e.Handled = true;
        }

        protected override void OnPreviewMouseRightButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnPreviewMouseRightButtonUp(e);

            // The date is cleared first, and UpdateSource then pushes the null to the bound source
            // at once, whatever the binding's update trigger. With no binding, the push is
            // skipped.
            this.SelectedDate = null;

            var bindingExpression = this.GetBindingExpression(SelectedDateProperty);

            if (bindingExpression != null) bindingExpression.UpdateSource();

            // Handling the event keeps any later handler from acting on the same right click.
            e.Handled = true;
        }
    }

    public class cLabel : Label
    {
        public cLabel()
        {
            this.FontWeight = FontWeights.DemiBold;
        }
    }

    public class cTabControl : TabControl
    {
    }

    public class cTabItem : TabItem
    {
    }

    public class cTextBlock : TextBlock
    {
    }

    public class cTextBox : TextBox
    {
        public cTextBox()
        {
            IsNavigation = true;
        }

        public bool IsNavigation { get; set; }

        public int Threshold { get; set; }

        public bool CharRemoved { get; set; }

        public object TypedText { get; set; }

        public string cToolTip
        {
            get { return (string)GetValue(cToolTipProperty); }
            set { SetValue(cToolTipProperty, value); }
        }

        /// <summary>
        /// Registered with the same name as on cComboBox; the owner type keeps the two apart.
        /// </summary>
        public static readonly DependencyProperty cToolTipProperty =
            DependencyProperty.Register("cToolTip", typeof(string), typeof(cTextBox),
                new FrameworkPropertyMetadata(string.Empty));
    }

    public class cTreeView : TreeView
    {
    }

    public class cUserControl : UserControl
    {
    }
}
