using System;
using System.Windows.Controls;

namespace Dorvira.App.Interaction
{
    public static class SipHelper
    {
        /// <summary>
        /// Scrolls the viewer to each text box that takes focus inside it, so the box stays above
        /// the on-screen keyboard. Disposing the result stops it.
        /// </summary>
        public static IDisposable EnableCompensationFor(ScrollViewer scrollViewer)
        {
            return new SipCompensation(scrollViewer);
        }
    }
}
