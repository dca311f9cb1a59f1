using System.Linq;
using Xamarin.Forms;
using Xunit;

// The tests share Application.Current and standard output.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Vote_Conter.Tests
{
    public class AppTests
    {
        [Fact]
        public void AppOpensOnThreeTabsWithTheirPagesLoaded()
        {
            var tabs = (TabbedPage)new App().MainPage;

            Assert.Equal(new[] { "Vote Counter", "Counter", "About" }, tabs.Children.Select(page => page.Title));
            Assert.Equal("Proceed to Vote Count", tabs.Children[0].FindByName<Button>("Proceed").Text);
            Assert.NotNull(tabs.Children[1].FindByName<ListView>("lstView").ItemTemplate);
        }
    }
}
