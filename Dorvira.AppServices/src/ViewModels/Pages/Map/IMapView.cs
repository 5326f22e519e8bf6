/*
 * Exposes the map view's target rectangle, using the phone maps library type.
 */
using Microsoft.Phone.Controls.Maps;

namespace Dorvira.AppServices.ViewModels.Pages.Map
{
    public interface IMapView
    {
        LocationRect TargetRectangle { get; }
    }
}
