// Stand-in for the Windows Phone System.Windows.Navigation.JournalEntry: one back stack entry.
namespace System.Windows.Navigation
{
    public sealed class JournalEntry : DependencyObject
    {
        public JournalEntry(Uri source)
        {
            Source = source;
        }

        public Uri Source { get; private set; }
    }
}
