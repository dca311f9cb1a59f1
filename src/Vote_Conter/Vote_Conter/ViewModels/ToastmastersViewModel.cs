/*
 * Plain data record pairing a name and id with a count and a winner flag.
 */
namespace Vote_Conter.ViewModels
{
    public class ToastmastersViewModel
    {
        public string Name { get; set; }
        public int Count { get; set; }
        public int Id { get; set; }
        public bool Winner { get; set; }
    }
}
