// Stand-in for Silverlight's System.Windows.MessageBox (Windows Phone): nothing is shown; the settable
// Responder answers (by default: OK), and every box shown is kept in Shown.
using System.Collections.Generic;

namespace System.Windows
{
    public static class MessageBox
    {
        static MessageBox()
        {
            Shown = new List<string>();
            Responder = (text, caption, button) => MessageBoxResult.OK;
        }

        /// <summary>
        /// Answers a box from its text, caption and buttons.
        /// </summary>
        public static Func<string, string, MessageBoxButton, MessageBoxResult> Responder { get; set; }

        /// <summary>
        /// Texts of the boxes shown, oldest first.
        /// </summary>
        public static IList<string> Shown { get; private set; }

        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, string.Empty, MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            lock (Shown)
            {
                Shown.Add(messageBoxText);
            }
            return Responder(messageBoxText, caption, button);
        }
    }
}
