/*
 * Code-behind for the categories panorama view, which only initializes its markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Dorvira.App.Views.Pages.MainPanorama
{
	[ExcludeFromCodeCoverage]
	public partial class CategoriesView : UserControl
	{
		public CategoriesView()
		{
			InitializeComponent();
		}
	}
}
