/*
 * Chooses an image size for an ImagePack from the current connection speed and device speed, then
 * asks the pack for the matching URI. Each public method has its own static matrix built from one
 * shared layout. GetImageSize reads both speeds afresh on every call, so the choice follows live
 * conditions.
 */
using Dorvira.DomainEntities;
using Dorvira.PhoneServices;

namespace Dorvira.AppServices.Controllers
{
    public class ImageController : IImageController
    {
        private static class QualityMatrix
        {
            /// <summary>
            /// Rows are indexed by connection speed and columns by device speed (see GetImageSize),
            /// so both enums must stay within 4 and 3 values.
            /// </summary>
            public static T[,] Create<T>(T low, T normal, T high)
            {
                // Column 0 and row 3 always give high. Row 1 gives low at device indexes 1 and 2,
                // so for the small matrix connection 1 with device 2 yields Preview.
                return new[,]
                    {
                        {high, normal, normal},
                        {high, low, low},
                        {high, normal, normal},
                        {high, high, high},
                    };
            }
        }
        private readonly ConnectionSpeedManager _connectionSpeedManager;

        public ImageController(ConnectionSpeedManager connectionSpeedManager)
        {
            _connectionSpeedManager = connectionSpeedManager;
        }

        /// <summary>
        /// The quality values are cast to sizes and passed as low, normal and high. The big matrix
        /// passes grid for both normal and high, so it yields only two distinct sizes.
        /// </summary>
        private static readonly DorviraImageSize[,] SmallImagesMatrix = QualityMatrix.Create((DorviraImageSize)DorviraImageQuality.Preview, (DorviraImageSize)DorviraImageQuality.list, (DorviraImageSize)DorviraImageQuality.m);
        private static readonly DorviraImageSize[,] BigImagesMatrix = QualityMatrix.Create((DorviraImageSize)DorviraImageQuality.big, (DorviraImageSize)DorviraImageQuality.grid, (DorviraImageSize)DorviraImageQuality.grid);
        private static readonly DorviraImageSize[,] NormalImagesMatrix = QualityMatrix.Create((DorviraImageSize)DorviraImageQuality.list, (DorviraImageSize)DorviraImageQuality.m, (DorviraImageSize)DorviraImageQuality.m);
        
        public string GetSmallImageUri(ImagePack imagePack)
        {
            var imageSize = GetImageSize(SmallImagesMatrix);

            return imagePack.MakeImageUri(imageSize);
        }

        public string GetNormalImageUri(ImagePack imagePack)
        {
            var imageSize = GetImageSize(NormalImagesMatrix);

            return imagePack.MakeImageUri(imageSize);
        }

        public string GetBigImageUri(ImagePack imagePack)
        {
            var imageSize = GetImageSize(BigImagesMatrix);
            
            return imagePack.MakeImageUri(imageSize);
        }

        /// <summary>
        /// The connection speed picks the row and the device speed picks the column.
        /// </summary>
        private DorviraImageSize GetImageSize(DorviraImageSize[,] matrix)
        {
            var deviceSpeed = DeviceInfoManager.DeviceSpeed;
            var connectionSpeed = _connectionSpeedManager.ConnectionSpeed;

            // The enum values are used directly as array indexes; a value outside the matrix
            // throws IndexOutOfRangeException.
            var matrixSpeedX = (int)connectionSpeed;
            var matrixSpeedY = (int)deviceSpeed;

            return matrix[matrixSpeedX, matrixSpeedY];
        }
    }
}
