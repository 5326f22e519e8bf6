/*
 * Maps a numeric server error code to display title and body text.
 */
namespace Dorvira.Localization
{
    public interface ILocalizationManager
    {
        string GetErrorMessageTitle(int errorCode);
        string GetErrorMessageBody(int errorCode);
    }
}
