// Stand-in for Microsoft.Xna.Framework.GamerServices.Guide (XNA on Windows Phone): nothing is shown; the
// settable Responder picks the button (index, or null for a dismissed box; by default the first button),
// and the callback runs off the UI thread, as on the phone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        static Guide()
        {
            Responder = (title, text, buttons) => 0;
        }

        /// <summary>
        /// Answers a box from its title, text and button captions.
        /// </summary>
        public static Func<string, string, IList<string>, int?> Responder { get; set; }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            var result = new TaskAsyncResult(Task.FromResult(Responder(title, text, buttons.ToList())), state);
            if (callback != null)
            {
                Task.Run(() => callback(result));
            }
            return result;
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return ((TaskAsyncResult)result).Task.Result;
        }
    }
}
