// Stand-in for Telerik's phone controls: the answer to a RadMessageBox.
using System;

namespace Telerik.Windows.Controls
{
    public class MessageBoxClosedEventArgs : EventArgs
    {
        public MessageBoxClosedEventArgs(int buttonIndex)
        {
            ButtonIndex = buttonIndex;
            Result = buttonIndex == 0 ? DialogResult.OK : DialogResult.Cancel;
        }

        /// <summary>
        /// The button pressed, from 0; -1 when the box was dismissed without a button.
        /// </summary>
        public int ButtonIndex { get; private set; }

        /// <summary>
        /// OK for the first button, Cancel for any other answer.
        /// </summary>
        public DialogResult Result { get; private set; }
    }
}
