/*
 * Drives a contact form for messaging about an ad. The Name, Mail and Message setters announce
 * their own change and CanSend, so sending is enabled only while all three hold non-whitespace
 * text. Send checks the address format first and shows a popup if it fails; otherwise SendAsync
 * posts through the data provider while the busy overlay runs. On success it sets SendSuccess and
 * goes back; bad-request errors are joined into a popup, and not-found errors raise a message box.
 */
using System;
using System.Windows;
using Dorvira.AppServices.Exceptions;
using Dorvira.DomainLogic;
using Dorvira.Localization;
using Dorvira.PhoneServices;

namespace Dorvira.AppServices.ViewModels.Pages
{
    public class MessagePageViewModel : Caliburn.Micro.Screen
    {
        private readonly INotificationService _notificationService;
        private readonly IDorviraDataProvider _dataProvider;
        private readonly OverlayBusyIndicator _indicatorManager;
        private readonly NavigationFixService _navigationService;

        private string _name;
        private string _mail;
        private string _message;
        private bool _sendSuccess;

        public MessagePageViewModel(INotificationService notificationService, IDorviraDataProvider dataProvider, OverlayBusyIndicator indicatorManager, NavigationFixService navigationService)
        {
            _notificationService = notificationService;
            _dataProvider = dataProvider;
            _indicatorManager = indicatorManager;
            _navigationService = navigationService;
            SendSuccess = false;
        }

        public string AdId { get; set; }
        /// <summary>
        /// By Caliburn.Micro's naming convention this guards the Send action; for example, a Name
        /// of "  " keeps it false.
        /// </summary>
        public bool CanSend { get { return !string.IsNullOrWhiteSpace(Name) && !string.IsNullOrWhiteSpace(Mail) && !string.IsNullOrWhiteSpace(Message); } }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                NotifyOfPropertyChange(() => Name);
                NotifyOfPropertyChange(() => CanSend);
            }
        }

        public string Mail
        {
            get { return _mail; }
            set
            {
                _mail = value;
                NotifyOfPropertyChange(() => Mail);
                NotifyOfPropertyChange(() => CanSend);
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                // Truncates to MaxMessageLength: a 1,200-character paste is stored as its first
                // 1,000 characters, and the change notification makes the view show the trimmed
                // text.
                _message = value.Substring(0, Math.Min(MaxMessageLength, value.Length));
                NotifyOfPropertyChange(() => Message);
                NotifyOfPropertyChange(() => CanSend);
                // MessageLength is derived from Message, so it has to be re-announced after each
                // change for a length counter to refresh.
                NotifyAboutLengthChange();
            }
        }

        public bool Copy { get; set; }

        public bool SendSuccess
        {
            get { return _sendSuccess; }
            set
            {
                _sendSuccess = value;
                NotifyOfPropertyChange(() => SendSuccess);
            }
        }

        #region MessageLength

        private const int MaxMessageLength = 1000;
        public int MessageLength
        {
            get
            {
                // Before anything is typed the backing field is null, so the length reads 0
                // instead of throwing.
                if (Message == null)
                {
                    return 0;
                }
                return Message.Length;
            }
        }

        #endregion

        public void Send()
        {
            // Checked here rather than in CanSend, so a malformed address still lets the button be
            // pressed and gets an explanatory popup.
            if (!Validation.IsEmailValid(Mail))
            {
                _notificationService.ShowInfoPopup(UIStrings.MessagePage_Error, UIStrings.MessagePage_InvalidEmailMessage);
                return;
            }
            SendAsync();
        }

        private async void SendAsync()
        {
            try
            {
                _indicatorManager.StartWork();

                // A false result sets nothing and does not navigate, leaving the form filled in
                // for another try.
                var success = await _dataProvider.SendMessage(AdId, Name, Mail, Message, Copy);

                if (success)
                {
                    SendSuccess = true;
                    _indicatorManager.StopWork();
                    _navigationService.SafeGoBack();
                }
            }
            catch (BadRequestException ex)
            {
                // Each server-side message goes on its own line of the popup.
                _notificationService.ShowInfoPopup(UIStrings.MessagePage_Error, string.Join("\n", ex.Error.GetMessages()));
            }
            catch (NotFoundException)
            {
                MessageBox.Show("Не удалось отправить сообщение. Возможно данное объявление удалено или заблокировано", "Внимание", MessageBoxButton.OK);
            }
            finally
            {
                // Runs on every path, including exceptions not caught here, so the overlay is
                // stopped even when sending fails.
                _indicatorManager.StopWork();
            }
        }


        #region NotificationPropertyChangedMembers

        private void NotifyAboutLengthChange()
        {
            NotifyOfPropertyChange(() => MessageLength);
        }

        #endregion
    }
}
