/*
 * Extension helpers: an error dialog chosen by exception type, the version text of an assembly,
 * the messages held in an Error, uppercasing of percent-escapes in a URL string and a portrait
 * test for page orientation. The only state they share is one compiled regex.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;
using Dorvira.Core.Exceptions;
using Dorvira.DomainEntities;
using Dorvira.Localization;
using Dorvira.PhoneServices;
using Microsoft.Phone.Controls;

namespace Dorvira.AppServices
{
    public static class Extensions
    {
        /// <summary>
        /// Matches a percent sign followed by exactly two hex digits in either case; it is compiled
        /// once and reused by ToUpperUrlEncodedChars.
        /// </summary>
        private static readonly Regex EncodedCharRegex = new Regex(@"(%[\da-f]{2})", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        public static void ShowErrorPopup(this INotificationService notificationService, System.Exception exception)
        {
            if (exception is ServerCommunicationException)
            {
                // HttpsRequestFailedException is tested only inside this branch, so it gets the
                // busy-server text only when it is also a ServerCommunicationException.
                if (exception is HttpsRequestFailedException)
                {
                    notificationService.ShowDialog(
                        MessageStrings.Generic_ServerBusyBody,
                        MessageStrings.Generic_BadServerResponseTitle);
                }
                else
                {
                    notificationService.ShowDialog(
                        MessageStrings.Generic_BadServerResponseBody,
                        MessageStrings.Generic_BadServerResponseTitle);
                }
            }
            else
            {
                notificationService.ShowDialog(
                    MessageStrings.Generic_UnknownServerErrorBody,
                    MessageStrings.Generic_UnknownServerErrorTitle);
            }

            // Stops in the debugger only when one is attached; otherwise it has no effect.
            if (Debugger.IsAttached)
                Debugger.Break();
        }

        //Узнать версию сборки
        public static string GetVersion( this Assembly assembly )
        {
            string fullName = assembly.FullName.Split( '=' )[ 1 ];
            return fullName.Split( ',' )[ 0 ];
        }

        public static IEnumerable<string> GetMessages( this Error error )
        {
            // Lazy sequence: the top-level Message comes first when present, then every message in
            // each entry's Value collection, in enumeration order.
            if ( error.Message != null )
                yield return error.Message;

            foreach ( var item in error.Messages )
            {
                foreach ( var message in item.Value )
                {
                    yield return message.Message;
                }
            }
        }

        public static string ToUpperUrlEncodedChars(this string encodedString)
        {
            // Only the matched escape is uppercased, so "a%2fb" becomes "a%2Fb".
            return EncodedCharRegex.Replace(encodedString, match => match.Groups[1].Value.ToUpperInvariant());
        }

        public static bool IsPortrait(this PageOrientation orientation)
        {
            switch (orientation)
            {
                case PageOrientation.Portrait:
                case PageOrientation.PortraitDown:
                case PageOrientation.PortraitUp:
                    return true;    
                default:
                    return false;
            }
        }
    }

}
