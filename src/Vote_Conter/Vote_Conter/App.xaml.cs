/*
 * Sets the main page to three tabs, in this order: an AddPage titled Vote Counter, a CounterPage
 * titled Counter and an AboutPage, once InitializeComponent has run.
 */
using Vote_Conter.Views;
using Xamarin.Forms;

namespace Vote_Conter
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage = new TabbedPage
            {
                Children =
                {
                    new AddPage { Title = "Vote Counter" },
                    new CounterPage { Title = "Counter" },
                    new AboutPage(),
                },
            };
        }
    }
}
