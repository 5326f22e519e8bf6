/*
 * Bubble control that shows a text Note. It collapses itself when the note is null or empty;
 * otherwise it becomes visible and copies the text into its Message element.
 */
namespace Dorvira.App.Views.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class NoteBubble
    {
        public NoteBubble()
        {
            this.InitializeComponent();
        }

        public string Note
        {
            get { return (string) this.GetValue(NoteProperty); }
            set { this.SetValue(NoteProperty, value); }
        }

        public static readonly DependencyProperty NoteProperty =
            DependencyProperty.Register("Note", typeof (string), typeof (NoteBubble), new PropertyMetadata(default(string), PropertyChangedCallback));

        /// <summary>
        /// Runs only when Note changes, so a bubble whose Note is never set keeps the visibility
        /// its XAML gives it. An empty value returns before touching Message, so the previous text
        /// stays there while the bubble is collapsed.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var bubble = ((NoteBubble) dependencyObject);
            var str = (string) dependencyPropertyChangedEventArgs.NewValue;
            if (string.IsNullOrEmpty(str))
            {
                bubble.Visibility = Visibility.Collapsed;
                return;
            }
            bubble.Visibility = Visibility.Visible;
            bubble.Message.Text = str;
        }
    }
}
