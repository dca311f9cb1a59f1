/*
 * Code-behind for a page where the user fills in rows of names and then copies them into a second
 * list. Entry_Name starts with one blank row and feeds lstView; AddClick appends blank rows, and
 * NextClick copies each row's Name into Label_Name, which feeds lstView2.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Vote_Conter.ViewModels;
using System.Collections.ObjectModel;

namespace Vote_Conter.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CounterPage : ContentPage
    {
        public ObservableCollection<EntryViewModel> Entry_Name { get; set; }
        public ObservableCollection<EntryViewModel> Label_Name { get; set; }

        public CounterPage()
        {
            InitializeComponent();
            this.Entry_Name = new ObservableCollection<EntryViewModel>();
            Entry_Name.Add(new EntryViewModel
                {
            });
            lstView.ItemsSource = this.Entry_Name;

            this.Label_Name = new ObservableCollection<EntryViewModel>();
        }



        void AddClick(object sender, EventArgs e)
        {
            Entry_Name.Add(new EntryViewModel
            {
            });
            lstView.ItemsSource = this.Entry_Name;

            // Grows the list to fit its rows at 43 units each; three rows give 129.
            lstView.HeightRequest = Entry_Name.Count * 43;

        }

        void NextClick(object sender, EventArgs e)
        {
            // Label_Name is not cleared first, so each press of Next appends the names again.
            foreach (var x in Entry_Name)
            {
                Label_Name.Add(new EntryViewModel
                {
                    Name = x.Name,
                });
            }
            lstView2.ItemsSource = this.Label_Name;
        }
    }
}
