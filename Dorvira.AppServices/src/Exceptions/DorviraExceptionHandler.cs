/*
 * Turns an exception into a user-facing reaction and reports whether it was handled. Each of the
 * three server error types shows its own message box and returns true. A
 * ServerCommunicationException wipes both caches and returns false, and anything else just returns
 * false. Types are tested in order and the first match wins.
 */
using System.Windows;
using Dorvira.AppServices.Tombstoning;
using Dorvira.Core.Exceptions;
using Dorvira.Core.Utils;
using Dorvira.Localization;
using Caliburn.Micro;

namespace Dorvira.AppServices.Exceptions
{
    public class DorviraExceptionHandler
    {
        private readonly ICacheProvider _cacheProvider;

        public DorviraExceptionHandler(ICacheProvider cacheProvider)
        {
            _cacheProvider = cacheProvider;
        }

        public bool Handle( System.Exception ex )
        {
            //Проверить тип серверных ошибок
            if (ex is NoInternetException)
            {
                // Execute.OnUIThread puts the MessageBox on the UI thread, whatever thread calls
                // Handle.
                Execute.OnUIThread(() => MessageBox.Show(MessageStrings.Generic_BadServerResponseBody,
                    MessageStrings.Generic_BadServerResponseTitle, MessageBoxButton.OK));

                return true;
            }
            else if (ex is ForbidenException)
            {
                Execute.OnUIThread(() => MessageBox.Show(MessageStrings.Generic_ForbidenErrorBody,
                    MessageStrings.Generic_ForbidenErrorTitle, MessageBoxButton.OK));

                return true;
            }
            else if (ex is InternalServerException)
            {
                Execute.OnUIThread(() => MessageBox.Show(MessageStrings.Generic_InternalServerErrorBody,
                    MessageStrings.Generic_InternalServerErrorTitle, MessageBoxButton.OK));

                return true;
            }
            //Обработка ошибок связи с сервером с зачищением кэша
            else if (ex is ServerCommunicationException)
            {
                // The cache provider and the stored cache are both cleared, yet false is returned,
                // so the caller still treats the error as unhandled.
                _cacheProvider.EmergencyClear();
                var cacheStorageHandler = new CacheStorageHandler();
                cacheStorageHandler.Clean();
                return false;
            }
            else return false;
        }
    }
}
