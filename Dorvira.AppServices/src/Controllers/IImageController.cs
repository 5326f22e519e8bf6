/*
 * Declares a contract that turns an image pack into a URI at small, normal or big size.
 */
using Dorvira.DomainEntities;

namespace Dorvira.AppServices.Controllers
{
    public interface IImageController
    {
        string GetSmallImageUri(ImagePack imagePack);
        string GetNormalImageUri(ImagePack imagePack);
        string GetBigImageUri(ImagePack imagePack);
    }
}
