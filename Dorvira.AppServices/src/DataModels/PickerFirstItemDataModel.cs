/*
 * Plain holder of two strings, a title and a hint title, with no behaviour.
 */
namespace Dorvira.AppServices.DataModels
{
    public class PickerFirstItemDataModel 
    {
        public string Title { get; set; }

        public string HintTitle { get; set; }
    }
}
