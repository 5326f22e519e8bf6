/*
 * Code-behind for the ads panorama view, which only loads its markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Dorvira.App.Views.Pages.MainPanorama
{
	[ExcludeFromCodeCoverage]
	public partial class AdsView : UserControl
	{
		public AdsView()
		{
			InitializeComponent();
		}
	}
}
