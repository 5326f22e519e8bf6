namespace Dorvira.PhoneServices
{
    /// <summary>
    /// Note the argument order: ShowDialog takes the message first, ShowInfoPopup the title.
    /// </summary>
    public interface INotificationService
    {
        void ShowDialog(string message, string title);

        void ShowInfoPopup(string title, string message);
    }
}
