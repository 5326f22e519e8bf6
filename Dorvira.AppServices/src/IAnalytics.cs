/*
 * Declares the analytics calls that view models make after an action completes; the stored-queries
 * page, for example, reports NavigateFromStoredQueriesToAds only after it has started navigating
 * to the ads list.
 */
using System;

namespace Dorvira.AppServices
{
    /// <summary>
    /// Usage events sent to analytics; each method records one user action.
    /// </summary>
    public interface IAnalytics
    {
        void StartSession();
        void EndSession();

        void LogError(Exception exception);

        void SearchButtonPressed();

        void NavigateToAdsList(string categoryName);

        /// <summary>
        /// Overload with no category name, alongside the one above that takes one.
        /// </summary>
        void NavigateToAdsList();

        void FilterButtonPressed();

        void NavigateToGallery(bool fromAdInfo);

        void CreateNewAd(bool withPhoto);

        void NavigatedToMap();

        void Call();

        /// <summary>
        /// The two flags report separately whether the saved search carried a filter and whether it
        /// carried a text query.
        /// </summary>
        void SaveSearchQuery(bool withFilter, bool withQuery);

        void NavigateFromStoredQueriesToAds();

        void NavigateFromFavoritesToAdDetails();

        void AdsPagesLoaded(int count);

        void SearchEmptyResult(string query);

        void AddToFavorites();
    }
}
