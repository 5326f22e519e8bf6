/*
 * User control with ErrorTitle and ErrorText dependency properties, both defaulting to null, which
 * its XAML displays.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorvira.App.Controls
{
	public partial class ErrorInfoUserControl : UserControl
	{
		public static readonly DependencyProperty ErrorTitleProperty = DependencyProperty.Register("ErrorTitle",
																								   typeof (string),
																								   typeof (ErrorInfoUserControl),
																								   new PropertyMetadata
																									   (null));

		public static readonly DependencyProperty ErrorTextProperty = DependencyProperty.Register("ErrorText",
																								  typeof (string),
																								  typeof (ErrorInfoUserControl),
																								  new PropertyMetadata(
																									  null));

		public string ErrorTitle
		{
			get { return (string) GetValue(ErrorTitleProperty); }
			set { SetValue(ErrorTitleProperty, value); }
		}

		public string ErrorText
		{
			get { return (string) GetValue(ErrorTextProperty); }
			set { SetValue(ErrorTextProperty, value); }
		}

		public ErrorInfoUserControl()
		{
			InitializeComponent();
			// Only the inner root gets the control as its DataContext. Inner bindings read
			// ErrorTitle and ErrorText, while the control itself keeps the inherited DataContext,
			// so a page can still bind those properties to its own view model.
			LayoutRoot.DataContext = this;
		}
	}
}
