using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Dorvira.App.Converters;
using Dorvira.AppServices.DataModels;
using Dorvira.DomainEntities;

namespace Dorvira.App.Views.Controls
{
    public partial class AdControl
    {
        public static readonly DependencyProperty AdProperty;

        static AdControl()
        {
            AdProperty = DependencyProperty.Register("Ad", typeof(AdDataModel), typeof(AdControl), new PropertyMetadata(default(AdDataModel), PropertyChangedCallback));
        }

        public AdControl()
        {
            InitializeComponent();
        }

        public AdDataModel Ad
        {
            get { return (AdDataModel) GetValue(AdProperty); }
            set { SetValue(AdProperty, value); }
        }
        
        /// <summary>
        /// Runs on every change of Ad. UpdateUI reads Ad without a null check, so it runs only for
        /// an Ad; one set back to null, as when a recycled row is unbound, leaves the control as it was.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var adControl = (AdControl) dependencyObject;
            if (adControl.Ad != null)
                adControl.UpdateUI();
        }

        private void UpdateUI()
        {
            if (!string.IsNullOrEmpty(Ad.SmallImageUri))
            {
                // RelativeOrAbsolute accepts both app-relative paths and full URIs. DelayCreation
                // defers decoding until the image is needed.
                PlaceholderImage.ImageSource = new BitmapImage(new Uri(Ad.SmallImageUri, UriKind.RelativeOrAbsolute))
                {
                    CreateOptions = BitmapCreateOptions.IgnoreColorProfile |
                                    BitmapCreateOptions.DelayCreation
                };
            }
            else
            {
                PlaceholderImage.ImageSource = null;
            }

            if (Ad.IsHighlighted)
            {
                PremiumMarker.Visibility = Visibility.Visible;
            }
            else
            {
                // Collapsed rather than removed, so a recycled control shows this marker or these
                // labels again for a later Ad that has them.
                PremiumMarker.Visibility = Visibility.Collapsed;
            }

            TitleText.Text = Ad.Title;

            if (Ad.HasPrice)
            {
                // The formatted amount and the price unit are joined with a single space.
                PriceText.Text = MoneyConverter.GetMoneyString(Ad.Price) + " " + Ad.PriceMetric;
                PriceText.Visibility = Visibility.Visible;
            }
            else
            {
                PriceText.Visibility = Visibility.Collapsed;
            }

            if (!string.IsNullOrWhiteSpace(Ad.Address))
            {
                AddressText.Text = Ad.Address;
                AddressText.Visibility = Visibility.Visible;
            }
            else
            {
                AddressText.Visibility = Visibility.Collapsed;
            }

            TimestampText.Text = Ad.CreateDate.ToString();

            if (!string.IsNullOrWhiteSpace(Ad.Location))
            {
                LocationText.Text = Ad.Location;
                LocationText.Visibility = Visibility.Visible;
            }
            else
            {
                LocationText.Visibility = Visibility.Collapsed;
            }

            RootGrid.Opacity = StatusToOpacityConverter.Convert(Ad.Status);
        }
    }
}
