/*
 * Shared constants: the site base URL, -1 for all subcategories, and a null all-Russia id.
 */
namespace Dorvira.AppServices
{
    public static class Globals
    {
        public const string DORVIRA_URL = "http://dorvira.example/";
        public const int ALL_SUBCATEGORIES = -1;
        public const string ALL_RUSSIA_ID = null;
    }
}
