/*
 * Shows an ad's description as plain text: LoadData strips HTML tags from the details' description
 * and stores it, and the screen title comes from localized strings.
 */
using Dorvira.DomainEntities;
using Dorvira.DomainLogic.Converters;
using Dorvira.Localization;

namespace Dorvira.AppServices.ViewModels.Pages.AdDetails
{
    public class AdDescriptionViewModel : Caliburn.Micro.Screen
    {
        public AdDescriptionViewModel()
        {
            DisplayName = UIStrings.AdDescriptionView_Title;
        }

        public void LoadData(Dorvira.DomainEntities.AdDetails adDetails)
        {
            Description = HtmlTagRemover.RemoveTags(adDetails.Description);
        }

        public string Description { get; set; }
    }
}
