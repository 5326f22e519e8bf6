/*
 * Popup selector fixed to category data models, with no members of its own.
 */
using Dorvira.App.Controls.Selectors;
using Dorvira.AppServices.DataModels;

namespace Dorvira.App.Views.Controls
{
    public class SubcategoryPopupSelector : OnePagePopupSelector<CategoryDataModel>
    {

    }
}
