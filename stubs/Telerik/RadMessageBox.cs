// Stand-in for Telerik's phone RadMessageBox: nothing is shown; the settable Responder picks the button
// (by default the first), every box shown is kept in Shown, and the closed handler gets the answer through
// the UI dispatcher, as after the user's tap.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Telerik.Windows.Controls
{
    public static class RadMessageBox
    {
        static RadMessageBox()
        {
            Shown = new List<string>();
            Responder = (buttons, title, message) => 0;
        }

        /// <summary>
        /// Answers a box from its buttons' content, title and message with a button index, or -1 to dismiss it; none answers with the first button.
        /// </summary>
        public static Func<IList<object>, string, string, int> Responder { get; set; }

        /// <summary>
        /// Messages of the boxes shown, oldest first.
        /// </summary>
        public static IList<string> Shown { get; private set; }

        public static void Show(IEnumerable buttonsContent, string title, string message, string checkBoxContent,
                                bool isCheckBoxChecked, bool vibrate, HorizontalAlignment horizontalAlignment,
                                VerticalAlignment verticalAlignment, Action<MessageBoxClosedEventArgs> closedHandler)
        {
            lock (Shown)
            {
                Shown.Add(message);
            }
            var buttonIndex = Responder == null ? 0 : Responder(buttonsContent.Cast<object>().ToList(), title, message);
            if (closedHandler != null)
                Deployment.Current.Dispatcher.BeginInvoke(() => closedHandler(new MessageBoxClosedEventArgs(buttonIndex)));
        }
    }
}
