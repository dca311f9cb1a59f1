/*
 * Runs a vote tally screen with four parallel candidate lists, Entry_PS, Entry_TT, Entry_BE and
 * Entry_ST, each a collection of ToastmastersViewModel rows that starts with one row of Id 1. The
 * page moves through three panels: AddNames, where the AddClick_ handlers append rows with the
 * next Id; VoteCounts, shown by Proceed_Clicked, which binds the four collections to lstView
 * through lstView4; and ResultPage, shown by Result_Click. Each vote button passes its row's Id
 * through CommandParameter, and the matching handler changes that row's Count. SetWinner then
 * recomputes the Winner flags for that list. SetWinner and the vote handlers share the maxCount
 * field and assume each row's Id equals its position plus one.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Vote_Conter.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Vote_Conter.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPage : ContentPage
    {
        private int maxCountUserId;

        /// <summary>
        /// Candidate rows for one category; the same instance is bound to lstView_PS on the entry
        /// panel and, after Proceed, to lstView on the vote panel.
        /// </summary>
        public ObservableCollection<ToastmastersViewModel> Entry_PS { get; set; }
        public ObservableCollection<ToastmastersViewModel> Entry_TT { get; set; }
        public ObservableCollection<ToastmastersViewModel> Entry_BE { get; set; }
        public ObservableCollection<ToastmastersViewModel> Entry_ST { get; set; }

        /// <summary>
        /// Shows the result panel and hides the entry and vote panels.
        /// </summary>
        private void Result_Click(object sender, EventArgs e)
        {
            AddNames.IsVisible = false;
            VoteCounts.IsVisible = false;
            ResultPage.IsVisible = true;
        }

        /// <summary>
        /// Highest Count in the list last passed to SetWinner; it stays at -1 until the first vote.
        /// </summary>
        int maxCount = -1;
        public AddPage()
        {
            InitializeComponent();

            // Only AddNames is left visible at start; the other panels wait for Proceed and
            // Result.
            VoteCounts.IsVisible = false;

            ResultPage.IsVisible = false;

            lstView.ItemsSource = Entry_PS;
            lstView2.ItemsSource = Entry_TT;
            lstView3.ItemsSource = Entry_BE;
            lstView4.ItemsSource = Entry_ST;


            // Each category starts with a single row of Id 1, which satisfies the
            // Id-equals-index-plus-one rule SetWinner writes back by.
            Entry_PS = new ObservableCollection<ToastmastersViewModel>();
            Entry_PS.Add(new ToastmastersViewModel
            {
                Id = 1,
            });
            lstView_PS.ItemsSource = Entry_PS;

            Entry_TT = new ObservableCollection<ToastmastersViewModel>();
            Entry_TT.Add(new ToastmastersViewModel
            {
                Id = 1,
            });
            lstView_TT.ItemsSource = Entry_TT;

            Entry_BE = new ObservableCollection<ToastmastersViewModel>();
            Entry_BE.Add(new ToastmastersViewModel
            {
                Id = 1,
            });
            lstView_BE.ItemsSource = Entry_BE;

            Entry_ST = new ObservableCollection<ToastmastersViewModel>();
            Entry_ST.Add(new ToastmastersViewModel
            {
                Id = 1,
            });
            lstView_ST.ItemsSource = Entry_ST;

            Proceed.Clicked += Proceed_Clicked;


        }

        /// <summary>
        /// Rebinds all four collections, so rows added on the entry panel appear. Each list is
        /// sized at 50 units per row, so 3 rows give a HeightRequest of 150.
        /// </summary>
        private void Proceed_Clicked(object sender, EventArgs e)
        {
            AddNames.IsVisible = false;
            VoteCounts.IsVisible = true;
            ResultPage.IsVisible = false;
            lstView.ItemsSource = Entry_PS;
            lstView.HeightRequest = Entry_PS.Count * 50;
            lstView2.ItemsSource = Entry_TT;
            lstView2.HeightRequest = Entry_TT.Count * 50;

            lstView3.ItemsSource = Entry_BE;
            lstView3.HeightRequest = Entry_BE.Count * 50;

            lstView4.ItemsSource = Entry_ST;
            lstView4.HeightRequest = Entry_ST.Count * 50;
        }

        public void AddClickedPS(object sender, EventArgs e)
        {
            // CommandParameter must hold the row's Id as a boxed int for this cast. An Id not
            // found in Entry_PS leaves objVote null.
            var id = (int)((Button)sender).CommandParameter;
            var objVote = Entry_PS.FirstOrDefault(x => x.Id == id);
            objVote.Count++;
            SetWinner(objVote, Entry_PS);

        }
        public void RemoveClickedPS(object sender, EventArgs e)
        {



            var id = (int)((Button)sender).CommandParameter;
            var objVote = Entry_PS.FirstOrDefault(x => x.Id == id);
            // Counts stop at zero, but SetWinner still runs so the row is written back and
            // redrawn.
            if (objVote.Count > 0)
            {
                objVote.Count--;
                
                
            }
             SetWinner(objVote, Entry_PS);

        }

        /// <summary>
        /// Marks a sole top row as Winner, clears Winner on every row of a tie, and writes each
        /// touched row back at index Id - 1 so the bound list redraws it.
        /// </summary>
        void SetWinner(ToastmastersViewModel changedObj, ObservableCollection<ToastmastersViewModel> TM_List)
        {

            var processed = false;

            // TM_List holds at least changedObj, so Max always has an element to read.
            maxCount = TM_List.Max(X => X.Count);
            // Example: counts 2, 4, 3 give maxCount 4 and one row, Id 2. Counts 2, 3, 3 give two
            // tied rows, Ids 2 and 3.
            var maxList = TM_List.Where(x => x.Count == maxCount).ToList();
            if (maxList.Any() && maxList.Count() == 1)
            {
                maxList[0].Winner = true;
                // Setting the item back through the indexer raises a Replace change on the
                // ObservableCollection, which refreshes that row. An Id that does not match its
                // position would overwrite another row or fall out of range.
                TM_List[maxList[0].Id - 1] = maxList[0];
                if (maxList[0].Id == changedObj.Id)
                {
                    processed = true;
                }

            }
            else if (maxList.Any() && maxList.Count() > 1)
            {
                // A tie leaves no winner among the tied rows; each is cleared and written back.
                foreach (var maxListItem in maxList)
                {
                    maxListItem.Winner = false;
                    TM_List[maxListItem.Id - 1] = maxListItem;
                    if (maxListItem.Id == changedObj.Id)
                    {
                        processed = true;
                    }
                }
            }

            // If the changed row was not among the top rows, it is written back here so its new
            // Count is still redrawn.
            if (!processed)
            {
                TM_List[changedObj.Id - 1] = changedObj;


            }
        }

        /// <summary>
        /// Same pattern as RemoveClickedPS, applied to Entry_TT.
        /// </summary>
        private void RemoveClickedTT(object sender, EventArgs e)
        {
            var id = (int)((Button)sender).CommandParameter;
            var objVote = Entry_TT.FirstOrDefault(x => x.Id == id);
            if (objVote.Count > 0)
            {
                objVote.Count--;
            }
            SetWinner(objVote, Entry_TT);
        }

        /// <summary>
        /// Same pattern as AddClickedPS, applied to Entry_TT.
        /// </summary>
        private void AddClickedTT(object sender, EventArgs e)
        {


            var id = (int)((Button)sender).CommandParameter;
            var objVote = Entry_TT.FirstOrDefault(x => x.Id == id);
            objVote.Count++;
            SetWinner(objVote, Entry_TT);
        }

        /// <summary>
        /// Same pattern as RemoveClickedPS, applied to Entry_BE.
        /// </summary>
        private void RemoveClickedBE(object sender, EventArgs e)
        {
            var id = (int)((Button)sender).CommandParameter;
            var objVote = Entry_BE.FirstOrDefault(x => x.Id == id);
            if (objVote.Count > 0)
            {
                objVote.Count--;
            }
            SetWinner(objVote, Entry_BE);
        }

        /// <summary>
        /// Same pattern as AddClickedPS, applied to Entry_BE.
        /// </summary>
        private void AddClickedBE(object sender, EventArgs e)
        {

            var id = (int)((Button)sender).CommandParameter;
            var objVote = Entry_BE.FirstOrDefault(x => x.Id == id);
            objVote.Count++;
            SetWinner(objVote, Entry_BE);
        }

        /// <summary>
        /// Same pattern as RemoveClickedPS, applied to Entry_ST.
        /// </summary>
        private void RemoveClickedST(object sender, EventArgs e)
        {
            var id = (int)((Button)sender).CommandParameter;
            var objVote = Entry_ST.FirstOrDefault(x => x.Id == id);
            if (objVote.Count > 0)
            {
                objVote.Count--;
            }
            SetWinner(objVote, Entry_ST);
        }

        /// <summary>
        /// Same pattern as AddClickedPS, applied to Entry_ST.
        /// </summary>
        private void AddClickedST(object sender, EventArgs e)
        {
            var id = (int)((Button)sender).CommandParameter;
            var objVote = Entry_ST.FirstOrDefault(x => x.Id == id);
            objVote.Count++;
            SetWinner(objVote, Entry_ST);
        }

        private void AddClick_PS(object sender, EventArgs e)
        {
            // New rows take one more than the largest Id, so rows with Ids 1, 2, 3 yield Id 4 at
            // index 3. The empty branch restarts at Id 1.
            if (Entry_PS.Count > 0)
            {
                Entry_PS.Add(new ToastmastersViewModel
                {
                    Id = Entry_PS.Max(x => x.Id) + 1,
                });
            }
            else
            {
                Entry_PS.Add(new ToastmastersViewModel
                {
                    Id = 1,
                });
            }

            lstView_PS.ItemsSource = Entry_PS;
            // Entry rows are sized at 45 units each, against 50 on the vote panel; 4 rows give
            // 180.
            lstView_PS.HeightRequest = Entry_PS.Count * 45;
        }
        /// <summary>
        /// Same steps as AddClick_PS, applied to Entry_BE and lstView_BE.
        /// </summary>
        private void AddClick_BE(object sender, EventArgs e)
        {
            if (Entry_BE.Count > 0)
            {
                Entry_BE.Add(new ToastmastersViewModel
                {
                    Id = Entry_BE.Max(x => x.Id) + 1,
                });
            }
            else
            {
                Entry_BE.Add(new ToastmastersViewModel
                {
                    Id = 1,
                });
            }

            lstView_BE.ItemsSource = Entry_BE;
            lstView_BE.HeightRequest = Entry_BE.Count * 45;
        }
        /// <summary>
        /// Same steps as AddClick_PS, applied to Entry_TT and lstView_TT.
        /// </summary>
        private void AddClick_TT(object sender, EventArgs e)
        {
            if (Entry_TT.Count > 0)
            {
                Entry_TT.Add(new ToastmastersViewModel
                {
                    Id = Entry_TT.Max(x => x.Id) + 1,
                });
            }
            else
            {
                Entry_TT.Add(new ToastmastersViewModel
                {
                    Id = 1,
                });
            }

            lstView_TT.ItemsSource = Entry_TT;
            lstView_TT.HeightRequest = Entry_TT.Count * 45;
        }
        /// <summary>
        /// Same steps as AddClick_PS, applied to Entry_ST and lstView_ST.
        /// </summary>
        private void AddClick_ST(object sender, EventArgs e)
        {
            if (Entry_ST.Count > 0)
            {
                Entry_ST.Add(new ToastmastersViewModel
                {
                    Id = Entry_ST.Max(x => x.Id) + 1,
                });
            }
            else
            {
                Entry_ST.Add(new ToastmastersViewModel
                {
                    Id = 1,
                });
            }

            lstView_ST.ItemsSource = Entry_ST;
            lstView_ST.HeightRequest = Entry_ST.Count * 45;
        }
    }
}
