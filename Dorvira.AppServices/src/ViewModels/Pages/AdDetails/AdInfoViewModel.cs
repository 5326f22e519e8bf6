/*
 * Fills the read-only details of one ad from an AdDetails: title, seller, location, view counts,
 * age, address, price, first image and parameters. The plain properties do not notify on their
 * own. LoadDataAsync sets them all and then raises a single change notification for every property
 * at the end. When the ad has parameters but no ready-made summary, the parameter definitions for
 * its category are fetched and the ad's values are applied to them, producing title/value pairs
 * for the Parameters list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvira.AppServices.Controllers;
using Dorvira.AppServices.DataModels.Parameters;
using Dorvira.AppServices.Exceptions;
using Dorvira.DomainEntities;
using Dorvira.DomainEntities.Parameters;
using Dorvira.DomainLogic;
using Dorvira.DomainLogic.Converters;
using Dorvira.Localization;
using Caliburn.Micro;

namespace Dorvira.AppServices.ViewModels.Pages.AdDetails
{
    public class AdInfoViewModel : Screen
    {
        private readonly IDorviraDataProvider _dataProvider;
        private readonly IImageController _imageController;
        private List<ParameterDataModel> _parameters;

        public AdInfoViewModel(IDorviraDataProvider dataProvider, IImageController imageController)
        {
            _dataProvider = dataProvider;
            _imageController = imageController;

            DisplayName = UIStrings.AdInfoView_Title;
        }

        public bool HasPrice { get; set; }
        public string Id { get; set; }
        public string BigImageUri { get; set; }
        public string PreloadedImageUri { get; set; }
        public ImagePack Image { get; set; }
        public string Location { get; set; }
        public string Price { get; set; }
        public string PriceName { get; set; }
        public string PriceMetric { get; set; }
        public string Seller { get; set; }
        public string SellerTitle { get; set; }
        public string SellerPostfix { get; set; }
        public string Title { get; set; }
        public bool ShowTitle { get; set; }
        public string ParamsSummary { get; set; }
        public string ViewsCount { get; set; }
        public string CreateTimestamp { get; set; }
        public string Address { get; set; }

        public List<ParameterDataModel> Parameters
        {
            get
            {
                return _parameters;
            }
            set
            {
                _parameters = value;
                NotifyOfPropertyChange(() => Parameters);
            }
        }

        /// <summary>
        /// Callers cannot await this method, so the view only sees the values once the final
        /// notification runs, after any parameter fetch has finished.
        /// </summary>
        public async void LoadDataAsync(Dorvira.DomainEntities.AdDetails adDetails, string imageUrl)
        {
            Title = adDetails.Title;
            // A generated title is kept in Title but hidden in the view.
            ShowTitle = !adDetails.IsTitleGenerated;
            SellerTitle = adDetails.Seller.Title;
            SellerPostfix = adDetails.Seller.Postfix;
            Seller = adDetails.Seller.Name;

            Id = adDetails.Id;
            Location = adDetails.Location.Name;
            // With 120 views in total and 4 today, this yields "120 (" + UIStrings.Today + " 4)".
            ViewsCount = String.Format("{0} ({1} {2})", adDetails.Stats.Total, UIStrings.Today, adDetails.Stats.Today);
            CreateTimestamp = AdAgeConverter.ToCreatedDateTimeHumanString(adDetails.CreateDate);
            HasPrice = adDetails.Price != null;
            // The address is built from an optional metro prefix and an optional street part. With
            // metro "X" and address " Y ", it becomes "м. X, Y". With only the address, it becomes
            // "Y". With neither, it is empty.
            if (adDetails.Metro != null)
            {
                Address = "м. " + adDetails.Metro.Name;
            }
            else
            {
                Address = String.Empty;
            }
            
            if (!String.IsNullOrWhiteSpace(adDetails.Address))
            {
                // A separator is added only when a metro part is already present.
                if (!String.IsNullOrEmpty(Address))
                {
                    Address += ", ";
                }

                Address += adDetails.Address.Trim();
            }

            // Without a price, the price fields keep their earlier values; HasPrice tells the view
            // whether to show them.
            if (adDetails.Price != null)
            {
                Price = adDetails.Price.Value;
                PriceName = adDetails.Price.Title;
                PriceMetric = adDetails.Price.Metric;
            }

            // Only the first image is shown here. BigImageUri stays unset when the ad has no
            // images.
            if (adDetails.Images != null && adDetails.Images.Any())
            {
                Image = adDetails.Images.First();
                BigImageUri = _imageController.GetBigImageUri(Image);
            }

            // An image URL passed in by the caller takes precedence, so the page can show an image
            // that is already loaded. Otherwise it falls back to the big image, which may be null.
            if (!string.IsNullOrEmpty(imageUrl))
            {
                PreloadedImageUri = imageUrl;
            }
            else
            {
                PreloadedImageUri = BigImageUri;
            }

            if (adDetails.Params != null)
            {
                // A summary supplied with the ad is used directly, after passing through
                // HtmlTagRemover, and no fetch is made.
                if (adDetails.Params.Summary != null)
                {
                    ParamsSummary = HtmlTagRemover.RemoveTagsWithoutContent(adDetails.Params.Summary);
                }
                else
                {
                    // A NotFoundException from the fetch or the conversion is swallowed, which
                    // leaves Parameters as it was and ParamsSummary unset.
                    try
                    {
                        var parameters = await _dataProvider.GetAddParameters(adDetails.CategoryId);
                        // The collection combines the category's parameter definitions with the
                        // ParameterController resolved from IoC. ApplyValueInfos then fills in
                        // this ad's values from its Params.Map.
                        var collection = new ParameterCollection(IoC.Get<ParameterController>(), parameters);
                        collection.ApplyValueInfos(adDetails.Params.Map);

                        // Add parameters are never ranges: a select shows its chosen value, a text
                        // or number parameter its text.
                        var parameterDataModels = collection.Cast<ParameterEditDataModel>().Select(p => new ParameterDataModel() { Title = p.Title, Value = p.Values != null ? p.SelectedValue.LabelOnPicker : p.TextValue });
                        Parameters = parameterDataModels.ToList();
                    }
                    catch (NotFoundException)
                    {
                    }
                }
            }

            // An empty property name notifies the view that every property changed, covering all
            // the non-notifying properties set above.
            NotifyOfPropertyChange(String.Empty);
        }
    }
}
