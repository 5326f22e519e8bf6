/*
 * Code-behind for the ad gallery page; it only loads its markup.
 */
using System.Windows.Controls;
using Dorvira.DomainEntities;
using Caliburn.Micro;
using Microsoft.Phone.Controls;

namespace Dorvira.App.Views.Pages.AdDetails
{
    public partial class AdGalleryPage : PhoneApplicationPage
    {
        public AdGalleryPage()
        {
            InitializeComponent();
        }
    }
}
