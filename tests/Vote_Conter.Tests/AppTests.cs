/*
 * Checks the app as a whole on the stub platform. It covers the tab titles in order, that the
 * first two pages load named controls from their XAML, that Counter's buttons carry typed names
 * into a second list, and that About's button asks the device to open the roles page.
 */
using System;
using System.IO;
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

        [Fact]
        public void CounterNextListsTheTypedNames()
        {
            var counter = (ContentPage)((TabbedPage)new App().MainPage).Children[1];
            var buttons = ((StackLayout)counter.Content).Children;
            var names = counter.FindByName<ListView>("lstView");

            ((Entry)((Grid)((ViewCell)names.TemplatedItems[0]).View).Children[0]).Text = "Ann";
            ((Button)buttons[1]).SendClicked();
            ((Entry)((Grid)((ViewCell)names.TemplatedItems[1]).View).Children[0]).Text = "Ben";
            ((Button)buttons[2]).SendClicked();

            // Ann was typed into row 0 before buttons[1] was tapped, and Ben into row 1 before
            // buttons[2]. The second list must give the names back in that order.
            var listed = counter.FindByName<ListView>("lstView2").TemplatedItems;
            Assert.Equal(new[] { "Ann", "Ben" }, listed.Select(cell => ((Label)((Grid)((ViewCell)cell).View).Children[0]).Text));
        }

        [Fact]
        public void AboutShowsTheClubAndItsButtonOpensTheRolesPage()
        {
            var about = (ContentPage)((TabbedPage)new App().MainPage).Children[2];
            // Fixed path into About: the Grid's second child is a ScrollView whose StackLayout has
            // the formatted label at 1 and the button at 3.
            var texts = ((StackLayout)((ScrollView)((Grid)about.Content).Children[1]).Content).Children;
            var output = new StringWriter();
            var standardOutput = Console.Out;

            // The stub OpenUri writes to standard output, so output is captured here and restored
            // in finally. That way later tests write to the console even if the tap throws.
            Console.SetOut(output);
            try
            {
                ((Button)texts[3]).SendClicked();
            }
            finally
            {
                Console.SetOut(standardOutput);
            }

            Assert.StartsWith("Toastmasters International", string.Concat(((Label)texts[1]).FormattedText.Spans.Select(span => span.Text)));
            Assert.Equal("Open URI: https://www.toastmasters.org/membership/club-meeting-roles" + Environment.NewLine, output.ToString());
        }
    }
}
