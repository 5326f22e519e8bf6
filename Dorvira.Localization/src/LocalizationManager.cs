/*
 * Resolves a server error code to title and body text by building a property name from the code
 * and looking it up through MessageStrings.GetString, falling back to the generic unknown-error
 * pair when no property has that name.
 */
namespace Dorvira.Localization
{
    public class LocalizationManager : ILocalizationManager
    {
        public LocalizationManager()
        {
            UI = new UIStrings();
            Messages = new MessageStrings();
        }

        public UIStrings UI { get; set; }

        public MessageStrings Messages { get; set; }

        public string GetErrorMessageTitle(int errorCode)
        {
            // For code 404 the key is ServerError_404_Title; a negative code puts a hyphen in the
            // key, which no property name can contain, so the lookup returns null and the fallback
            // applies.
            var key = string.Format("ServerError_{0}_Title", errorCode);
            var messageTitle = MessageStrings.GetString(key);

            return messageTitle ?? MessageStrings.Generic_UnknownServerErrorTitle;
        }

        public string GetErrorMessageBody(int errorCode)
        {
            var key = string.Format("ServerError_{0}_Body", errorCode);
            var messageBody = MessageStrings.GetString(key);

            return messageBody ?? MessageStrings.Generic_UnknownServerErrorBody;
        }
    }
}
