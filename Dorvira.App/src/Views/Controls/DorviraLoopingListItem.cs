/*
 * Looping list item whose default style is looked up by its own type, not the base item's.
 */
namespace Dorvira.App.Views.Controls
{
    using Telerik.Windows.Controls.LoopingList;

    public class DorviraLoopingListItem : LoopingListItem
    {
        public DorviraLoopingListItem()
        {
            this.DefaultStyleKey = typeof(DorviraLoopingListItem);
        }
    }
}
