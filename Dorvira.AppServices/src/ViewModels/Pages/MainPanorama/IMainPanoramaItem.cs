/*
 * Panorama items expose an awaitable Update for refreshing their content.
 */
using System.Threading.Tasks;

namespace Dorvira.AppServices.ViewModels.Pages.MainPanorama
{
    public interface IMainPanoramaItem
    {
        Task Update();
    }
}
