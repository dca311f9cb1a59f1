/*
 * Carries a single name, one row in the counter page's lists.
 */
namespace Vote_Conter.ViewModels
{
    public class EntryViewModel
    {
        public string Name { get; set; }
    }
}
