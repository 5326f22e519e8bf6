/*
 * Drives the ad-password login page: ad creation is enabled only by a password of at least five
 * characters, and password recovery is sent to the email held in the submission data. Recovery
 * raises the shared global busy indicator, awaits the data provider, shows a confirmation message
 * box, and lowers the indicator in a finally block, so it is cleared whether the call succeeds or
 * throws.
 */
using Dorvira.DomainLogic;
using Caliburn.Micro;
using Dorvira.AppServices.Controllers;
using Dorvira.AppServices.Tombstoning.DTO;
using Dorvira.PhoneServices;
using System.Windows;


namespace Dorvira.AppServices.ViewModels.Pages
{
    public class AdPasswordLoginPageViewModel : AdPasswordPageViewModelBase
    {
        private readonly IDorviraDataProvider _dorviraDataProvider;
        private readonly IGlobalBusyIndicatorManager _busyIndicatorManager;

        public AdPasswordLoginPageViewModel(
            IDorviraDataProvider dataProvider,
            OverlayBusyIndicator busyIndicator,
            INavigationService navigationService,
            IGenericStorage<Ad> myAds,
            IAnalytics analytics,
            ParameterController parameterController,
            IGlobalBusyIndicatorManager busyIndicatorManager)
            : base(dataProvider, busyIndicator, navigationService, myAds, analytics, parameterController)
        {
            _dorviraDataProvider = dataProvider;
            _busyIndicatorManager = busyIndicatorManager;
        }

        public override bool CanCreateAd
        {
            // Whitespace-only input fails the first test; "abcd" (length 4) fails the second and
            // "abcde" (length 5) passes.
            get { return !string.IsNullOrWhiteSpace(Password) && Password.Length >= 5; }
        }

        /// <summary>
        /// Being async void, it hands callers no task, so an exception from the provider surfaces
        /// on the synchronization context instead of reaching the caller.
        /// </summary>
        public async void RecoverPassword()
        {
            _busyIndicatorManager.IsBusy = true;

            try
            {
                await _dorviraDataProvider.RecoverPassword(SubmissionData.PersonalInformation.Email);

                // Reached only when the await completes without throwing.
                MessageBox.Show("На email была отправлена информация для восстановления пароля", "Внимание", MessageBoxButton.OK);
            }
            finally
            {
                _busyIndicatorManager.IsBusy = false;
            }
        }
    }
}
