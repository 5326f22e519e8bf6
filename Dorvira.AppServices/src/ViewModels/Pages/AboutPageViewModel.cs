/*
 * Backs an about screen. It shows the running assembly's version and, once the view has loaded,
 * fetches an ad count from the data provider. The counter is revealed only after that fetch
 * succeeds. It also launches the phone's email compose and marketplace review tasks, discarding
 * any exception those tasks throw.
 */
using System;
using System.Reflection;
using Dorvira.AppServices.Exceptions;
using Dorvira.DomainLogic;
using Microsoft.Phone.Tasks;

namespace Dorvira.AppServices.ViewModels.Pages
{
    public class AboutPageViewModel : Caliburn.Micro.Screen
    {
        private readonly IDorviraDataProvider _dataProvider;

        private int _adsCount;
        private bool _isCounterVisible;

        public AboutPageViewModel(IDorviraDataProvider dataProvider)
        {
            _dataProvider = dataProvider;
        }

        /// <summary>
        /// Recomputed on each read from the executing assembly; no field caches it.
        /// </summary>
        public string Version { get { return Assembly.GetExecutingAssembly().GetVersion(); } }

        public int AdsCount
        {
            get { return _adsCount; }
            set
            {
                _adsCount = value;
                NotifyOfPropertyChange(() => AdsCount);
            }
        }

        public bool IsCounterVisible
        {
            get { return _isCounterVisible; }
            set
            {
                _isCounterVisible = value;
                NotifyOfPropertyChange(() => IsCounterVisible);
            }
        }

        public void SendEmail()
        {
            var task = new EmailComposeTask { To = "Команда DORVIRA.ru <feedback@mail.example>", Subject = "Отзыв о приложении DORVIRA для Windows Phone" };
            // Show can throw when the task can't be shown here; the empty catch discards any
            // exception so the screen stays up.
            try
            {
                task.Show();
            }
            catch
            {
            }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Started without awaiting, so view loading is not held up; results arrive later
            // through the notifying setters.
            LoadDataAsync();
        }

        private async void LoadDataAsync()
        {
            try
            {
                AdsCount = await _dataProvider.GetAdsCount();
                // Set only after the count arrives, so a NotFoundException leaves the counter
                // hidden rather than showing a zero.
                IsCounterVisible = true;
            }
            catch (NotFoundException)
            {
                // fail silently 
            }
        }

        public void RateApp()
        {
            var task = new MarketplaceReviewTask();
            try
            {
                task.Show();
            }
            catch
            {
                // if market place not configured
            }
        }
    }
}
