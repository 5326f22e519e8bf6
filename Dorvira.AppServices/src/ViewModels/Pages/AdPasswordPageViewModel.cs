/*
 * Password page that asks for the password twice and enables ad creation only when both entries
 * match and the password is valid.
 */
using Dorvira.DomainLogic;

using Caliburn.Micro;

namespace Dorvira.AppServices.ViewModels.Pages
{
    public class AdPasswordPageViewModel : AdPasswordPageViewModelBase
    {
        private string _passwordAgain;

        public AdPasswordPageViewModel(IDorviraDataProvider dataProvider, OverlayBusyIndicator busyIndicator, INavigationService navigationService,
                                        IGenericStorage<Tombstoning.DTO.Ad> myAds, IAnalytics analytics, Controllers.ParameterController parameterController)
            : base(dataProvider, busyIndicator, navigationService, myAds, analytics, parameterController)
        {
        }

        public string PasswordAgain
        {
            get { return _passwordAgain; }
            set
            {
                _passwordAgain = value;
                NotifyOfPropertyChange(() => PasswordAgain);
                // CanCreateAd reads both fields, so this setter and the base Password setter both
                // notify it.
                NotifyOfPropertyChange(() => CanCreateAd);
            }
        }

        public override bool CanCreateAd
        {
            // For example, "abc12" entered twice gives true, while "abcd" entered twice gives
            // false because its length is 4; the length check runs only after the whitespace check
            // has passed.
            get { return Password == PasswordAgain && !string.IsNullOrWhiteSpace(Password) && !(Password.Length < 5); }
        }
    }
}
