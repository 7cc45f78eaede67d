using System;
using System.Windows.Controls;
using LanviTia.Generic.Business.Model;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.UI.Properties;
using System.Windows;

namespace LanviTia.SolviNia.UI.ToolBars
{
	/// <summary>
	/// Interaction logic for ResizeControl.xaml
	/// </summary>
	public partial class ResizeControl : UserControl
	{
		public ResizeControl()
		{
			InitializeComponent();
			// Hooked once both boxes exist: a XAML handler would run while the up-down is still null.
			uiScaleSlider.ValueChanged += uiScaleSlider_ValueChanged;
			// The default scale is stored as a fraction, so 1.5 shows as 150%; the format "###"
			// drops any decimals.
			uiScaleSlider.ToolTip = String.Format("Screen scale factor 67% - 300%. Right click mouse to reset to {0:###}%.", Properties.Settings.Default.DefaultWindowScale * 100);
		}

		/// <summary>
		/// The up-down box shows the slider's scale as a whole percentage; each follows the other.
		/// </summary>
		private void uiScaleSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			uiIntergerUpDown.Value = (int)Math.Round(e.NewValue * 100);
		}

		private void uiIntergerUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			if (uiIntergerUpDown.Value.HasValue)
				uiScaleSlider.Value = uiIntergerUpDown.Value.Value / 100.0;
		}
	}
}
