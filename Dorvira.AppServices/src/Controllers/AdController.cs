/*
 * Maps domain ads into view models for lists, the map and tiles. FillDataModel copies the fields
 * that list and map models share: id, age text, title, coordinates, status, small image, highlight
 * flag, price and trimmed address. The list and map builders then each decide which place text to
 * show. Tile models come from either a detailed ad or a list ad, and differ in image source, view
 * count and status. Image URIs come from the injected image controller.
 */
using Dorvira.AppServices.DataModels;
using Dorvira.DomainEntities;
using Dorvira.DomainLogic.Converters;
using System;
using System.Linq;

namespace Dorvira.AppServices.Controllers
{
    public class AdController
    {
        private readonly ILocationController _locationController;
        private readonly IImageController _imageController;

        /// <summary>
        /// An ad is flagged as highlighted when its Services list contains this id.
        /// </summary>
        private const int HightlighingServiceId = 2;

        public AdController(ILocationController locationController, IImageController imageController)
        {
            _locationController = locationController;
            _imageController = imageController;
        }

        /// <summary>
        /// Заполняет модель для записи в списке
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public AdDataModel CreateDataModel(Ad model, CityOrRegion location = null)
        {
            var dataModel = new AdDataModel();
            FillDataModel(dataModel, model);
            dataModel.Title = dataModel.Title.ToUpper();

            // Defaults to the user's selected city, which LocationController replaces with
            // AllRussia when nothing is stored.
            var listLocation = location ?? _locationController.GetUserSelectedCity();

            // A location with children, such as a region or AllRussia, spans several cities. There
            // the ad's own location name is shown and the street address is blanked. Within a
            // single city the metro station, when known, is shown as "м. name"; otherwise Location
            // is not set here.
            if (listLocation.HasChildren)
            {
                dataModel.Location = model.Location.Name;

                dataModel.Address = string.Empty;
            }
            else if (model.Metro != null)
            {
                dataModel.Location = string.Format("м. {0}", model.Metro.Name); 
            }

            return dataModel;
        }

        /// <summary>
        /// Заполняет модель для отображения объявления на карте
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public AdMapDataModel CreateMapDataModel(Ad model)
        {
            var dataModel = new AdMapDataModel();
            FillDataModel(dataModel, model);

            // Map pins always get a place: the metro station when known, else the ad's location
            // name.
            if (model.Metro != null)
            {
                dataModel.Location = "м. " + model.Metro.Name;
            }
            else
            {
                dataModel.Location = model.Location.Name;
            }

            return dataModel;
        }

        /// <summary>
        /// Возвращает dataModel для главного меню (a.k.a. плитка)
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public AdDetailTileDataModel CreateTileDataModel(AdDetails model)
        {
            var dataModel = new AdDetailTileDataModel();
            dataModel.Id = model.Id;
            dataModel.Title = model.Title;
            dataModel.HasPrice = model.Price != null;
            
            if (model.Price != null)
            {
                dataModel.Price = model.Price.Value;
                dataModel.PriceMetric = model.Price.Metric;
            }

            if (model.Images != null && model.Images.Any())
            {
                // Only the first image pack of the detailed ad feeds the tile.
                var imagePack = model.Images.First();
                dataModel.ImageUri = _imageController.GetNormalImageUri(imagePack);
            }

            dataModel.ViewsCount = Convert.ToString(model.Stats.Total);

            // The detailed model's own status is not read, so tiles built from AdDetails always
            // show Active.
            dataModel.Status = AdStatus.Active;

            return dataModel;
        }

        public AdDetailTileDataModel CreateTileDataModel(Ad model)
        {
            var dataModel = new AdDetailTileDataModel();
            dataModel.Id = model.Id;
            dataModel.Title = model.Title;
            dataModel.HasPrice = model.Price != null;

            if (model.Price != null)
            {
                dataModel.Price = model.Price.Value;
                dataModel.PriceMetric = model.Price.Metric;
            }

            if (model.Images != null && model.Images.MainPack != null)
            {
                dataModel.ImageUri = _imageController.GetNormalImageUri(model.Images.MainPack);
            }

            // ViewsCount нет в моделе объвления, только в детальной модели (AdDetails)
            dataModel.ViewsCount = "0";

            dataModel.Status = model.Status;

            return dataModel;
        }

        private void FillDataModel<T>(T dataModel, Ad model) where T : AdDataModel
        {
            dataModel.Id = model.Id;
            dataModel.CreateDate = AdAgeConverter.ToHumanAgeString(model.CreateDate);
            dataModel.Title = model.Title;
            dataModel.Coordinates = model.Coordinates;
            dataModel.Status = model.Status;

            if (model.Images != null)
            {
                 dataModel.SmallImageUri = _imageController.GetSmallImageUri(model.Images.MainPack);
            }

            if (model.Services != null)
            {
                dataModel.IsHighlighted = model.Services.Contains(HightlighingServiceId);
            }
            
            if (model.Price != null)
            {
                dataModel.HasPrice = true;
                dataModel.Price = model.Price.Value;
                dataModel.PriceMetric = model.Price.Metric;
            }

            // The address is copied, trimmed, only when non-empty. CreateDataModel later blanks it
            // for multi-city lists.
            if (!string.IsNullOrEmpty(model.Address))
            {
                dataModel.Address = model.Address.Trim();
            }
        }
    }
}
