/*
 * Holds the About page's fixed title and a command that, when executed, asks the device to open
 * the club meeting roles web page.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Vote_Conter
{
    public class AboutViewModel
    {
        public AboutViewModel()
        {
            OpenWebCommand = new Command(() => Device.OpenUri(new Uri("https://www.toastmasters.org/membership/club-meeting-roles")));
        }

        public string Title { get; } = "About";

        public ICommand OpenWebCommand { get; }
    }
}
