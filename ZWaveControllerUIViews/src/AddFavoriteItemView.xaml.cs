/*
 * Backs a WPF user control whose visual layout is defined in its companion XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.IO.Ports;
using ZWave;
using ZWave.BasicApplication.Enums;
using System.Xml.Serialization;
namespace ZWaveControllerUI.Views {
	/// <summary>
	/// AddFavoriteItemView.xaml 的交互逻辑
	/// </summary>
	public partial class AddFavoriteItemView : UserControl {
		public AddFavoriteItemView() {
			// Must run first, so the elements named in XAML exist before any code uses them.
			InitializeComponent();
		}
	}
}
