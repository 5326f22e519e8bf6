/*
 * Forwards photo taps from PhotosControl to the view model's SelectPhoto.
 */
using System.Windows.Controls;
using Dorvira.AppServices.ViewModels.Pages.AdDetails;
using Dorvira.DomainEntities;

namespace Dorvira.App.Views.Pages.AdDetails
{
    public partial class AdPhotosView : UserControl
    {
        public AdPhotosView()
        {
            InitializeComponent();
            PhotosControl.OnItemClick += PhotosControl_OnOnItemClick;
        }

        private AdPhotosViewModel ViewModel
        {
            // Read at click time, so a DataContext set after construction is used. A DataContext
            // of another type makes the cast throw.
            get { return (AdPhotosViewModel)DataContext; }
        }

        void PhotosControl_OnOnItemClick(ImagePack obj)
        {
            ViewModel.SelectPhoto(obj);
        }
    }
}
