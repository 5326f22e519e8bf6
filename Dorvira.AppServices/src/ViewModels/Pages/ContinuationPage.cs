/*
 * Enumerates two pages, List and Map.
 */
using System.Collections.Generic;


namespace Dorvira.AppServices.ViewModels.Pages
{
    public enum ContinuationPage
    {
        List, Map
    }
}
