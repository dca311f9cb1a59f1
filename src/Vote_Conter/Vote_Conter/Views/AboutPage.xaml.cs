/*
 * Xamarin.Forms page whose layout is built from its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Vote_Conter
{
	public partial class AboutPage : ContentPage
	{
		public AboutPage ()
		{
			// Builds the XAML-declared content; named elements are unset before this call.
			InitializeComponent ();
		}
	}
}
