/*
 * Code-behind for the ad description view; it only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;
using Dorvira.App.Controls;
using Dorvira.App.Views.Controls;
using Caliburn.Micro;
using Telerik.Windows.Controls;

namespace Dorvira.App.Views.Pages.AdDetails
{
    public partial class AdDescriptionView : UserControl
    {
        public AdDescriptionView()
        {
            InitializeComponent();
        }

    }
}
