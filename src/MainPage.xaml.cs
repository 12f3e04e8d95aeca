/*
 * Code-behind for a XAML content page; its constructor only loads the layout.
 */
using Xamarin.Forms;

namespace TelviRa
{
	public partial class MainPage : ContentPage
	{
		public MainPage()
		{
			InitializeComponent();
		}
	}
}
