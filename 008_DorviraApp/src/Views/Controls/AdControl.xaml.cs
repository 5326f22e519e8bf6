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
        /// Runs on every change of Ad. UpdateUI reads Ad without a null check, so setting Ad to
        /// null throws.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var adControl = (AdControl) dependencyObject;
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
                // Removing an element is one-way. If a later Ad sets this marker or these labels
                // again, they stay off screen, because UpdateUI only sets Visibility or Text and
                // never re-adds them.
                ImageGrid.Children.Remove(PremiumMarker);
            }

            TitleText.Text = Ad.Title;

            if (Ad.HasPrice)
            {
                // The formatted amount and the price unit are joined with a single space.
                PriceText.Text = MoneyConverter.GetMoneyString(Ad.Price) + " " + Ad.PriceMetric;
            }
            else
            {
                LabelsPanel.Children.Remove(PriceText);
            }

            if (!string.IsNullOrWhiteSpace(Ad.Address))
            {
                AddressText.Text = Ad.Address;
            }
            else
            {
                LabelsPanel.Children.Remove(AddressText);
            }

            TimestampText.Text = Ad.CreateDate.ToString();

            if (!string.IsNullOrWhiteSpace(Ad.Location))
            {
                LocationText.Text = Ad.Location;
            }
            else
            {
                LabelsPanel.Children.Remove(LocationText);
            }

            RootGrid.Opacity = StatusToOpacityConverter.Convert(Ad.Status);
        }
    }
}
