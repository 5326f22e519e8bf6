/*
 * A Button that adds a Text dependency property, which defaults to null.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorvira.App.Controls
{
	public class TextBlockButton : Button
	{
		public static readonly DependencyProperty TextProperty =
			DependencyProperty.Register("Text", typeof (string), typeof (TextBlockButton), new PropertyMetadata(null));

		public TextBlockButton()
		{
			// Setting DefaultStyleKey to its own type makes the control use the style keyed for
			// TextBlockButton instead of Button's.
			DefaultStyleKey = typeof (TextBlockButton);
		}

		public string Text
		{
			get { return (string) GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}
	}
}
