/*
 * Drives the first tab's page through the stub controls by typing names, tapping a role's Add
 * button and Proceed, then tapping the minus and plus on vote rows. It checks the counts, the
 * trophies and which sections show. Rows are reached by position through each ListView's templated
 * cells, so the helpers rely on a fixed layout: a name row is a Grid whose first child is the
 * Entry, and a vote row is a Grid whose second child holds the buttons and count.
 */
using System.Collections.Generic;
using System.Linq;
using Vote_Conter.Views;
using Xamarin.Forms;
using Xunit;

namespace Vote_Conter.Tests
{
    public class AddPageTests
    {
        /// <summary>
        /// One vote list per role; the theory's data pairs each role's names list with one of
        /// these.
        /// </summary>
        static readonly string[] VoteLists = { "lstView", "lstView2", "lstView3", "lstView4" };

        static AddPage Start()
        {
            return (AddPage)((TabbedPage)new App().MainPage).Children[0];
        }

        static View Row(Page page, string list, int row)
        {
            // Fetched anew on every call, since the stub ListView rebuilds all its cells whenever
            // its source changes, so a kept cell can go stale.
            return ((ViewCell)page.FindByName<ListView>(list).TemplatedItems[row]).View;
        }

        static Entry NameEntry(Page page, string list, int row)
        {
            return (Entry)((Grid)Row(page, list, row)).Children[0];
        }

        // A vote row's trophy, -, count and +.
        static IList<View> VoteRow(Page page, string list, int row)
        {
            return ((StackLayout)((Grid)Row(page, list, row)).Children[1]).Children;
        }

        static void Tap(View button)
        {
            ((Button)button).SendClicked();
        }

        // The role's Add button stands right after its list of names.
        static void TapAdd(Page page, string namesList)
        {
            var names = page.FindByName<StackLayout>("AddNames").Children;
            Tap(names[names.IndexOf(page.FindByName<ListView>(namesList)) + 1]);
        }

        /// <summary>
        /// Shared start: Alice and Bob as the first role's two speakers, then Proceed to their vote
        /// rows.
        /// </summary>
        static AddPage VoteOnAliceAndBob()
        {
            var page = Start();
            NameEntry(page, "lstView_PS", 0).Text = "Alice";
            TapAdd(page, "lstView_PS");
            NameEntry(page, "lstView_PS", 1).Text = "Bob";
            Tap(page.FindByName<Button>("Proceed"));
            return page;
        }

        [Fact]
        public void TypedNamesAreKeptWhenAddAddsARow()
        {
            var page = Start();

            NameEntry(page, "lstView_PS", 0).Text = "Alice";
            TapAdd(page, "lstView_PS");
            NameEntry(page, "lstView_PS", 1).Text = "Bob";

            // Typing writes back to Entry_PS through the Text binding; this line checks that
            // adding a row kept the first name.
            Assert.Equal("Alice", NameEntry(page, "lstView_PS", 0).Text);
            Assert.Equal(new[] { "Alice", "Bob" }, page.Entry_PS.Select(speaker => speaker.Name));
        }

        [Fact]
        public void ProceedHidesTheNamesAndListsThemForVoting()
        {
            var page = VoteOnAliceAndBob();

            Assert.False(page.FindByName<StackLayout>("AddNames").IsVisible);
            Assert.True(page.FindByName<StackLayout>("VoteCounts").IsVisible);
            Assert.Equal("Alice", ((Label)((Grid)Row(page, "lstView", 0)).Children[0]).Text);
            Assert.Equal("Bob", ((Label)((Grid)Row(page, "lstView", 1)).Children[0]).Text);
        }

        [Fact]
        public void PlusAndMinusChangeTheCountShownBesideTheName()
        {
            var page = VoteOnAliceAndBob();

            // Two taps of + on Bob and then one of − give 2 − 1 = 1, which is checked on the label
            // and on the model.
            Tap(VoteRow(page, "lstView", 1)[3]);
            Tap(VoteRow(page, "lstView", 1)[3]);
            Tap(VoteRow(page, "lstView", 1)[1]);

            Assert.Equal("1", ((Label)VoteRow(page, "lstView", 1)[2]).Text);
            Assert.Equal(1, page.Entry_PS[1].Count);
        }

        [Fact]
        public void CountStaysAtZeroOnMinus()
        {
            var page = VoteOnAliceAndBob();

            // Alice is at 0, so − must not take her count below zero.
            Tap(VoteRow(page, "lstView", 0)[1]);

            Assert.Equal("0", ((Label)VoteRow(page, "lstView", 0)[2]).Text);
        }

        [Fact]
        public void TrophyShowsOnASingleLeaderAndOnNobodyInATie()
        {
            var page = VoteOnAliceAndBob();

            // One vote each is a 1–1 tie, so no trophy shows; Bob's second vote makes him the sole
            // leader at 2–1.
            Tap(VoteRow(page, "lstView", 0)[3]);
            Tap(VoteRow(page, "lstView", 1)[3]);
            Assert.False(VoteRow(page, "lstView", 0)[0].IsVisible);
            Assert.False(VoteRow(page, "lstView", 1)[0].IsVisible);

            Tap(VoteRow(page, "lstView", 1)[3]);
            Assert.False(VoteRow(page, "lstView", 0)[0].IsVisible);
            Assert.True(VoteRow(page, "lstView", 1)[0].IsVisible);
        }

        [Theory]
        [InlineData("lstView_PS", "lstView")]
        [InlineData("lstView_TT", "lstView2")]
        [InlineData("lstView_BE", "lstView3")]
        [InlineData("lstView_ST", "lstView4")]
        public void EachRolesButtonsChangeOnlyItsOwnList(string namesList, string votesList)
        {
            var page = Start();

            // Each list starts with one row; Add gives the chosen role two, and + on its row 1
            // must leave the other lists at one row counting 0.
            TapAdd(page, namesList);
            Tap(page.FindByName<Button>("Proceed"));
            Tap(VoteRow(page, votesList, 1)[3]);

            foreach (var list in VoteLists)
            {
                var rows = page.FindByName<ListView>(list).TemplatedItems.Count;
                Assert.Equal(list == votesList ? 2 : 1, rows);
                Assert.Equal(list == votesList ? "1" : "0", ((Label)VoteRow(page, list, rows - 1)[2]).Text);
            }
        }
    }
}
