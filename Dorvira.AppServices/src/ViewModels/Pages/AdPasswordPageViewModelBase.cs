/*
 * Submits a new ad with a password. OnInitialize loads the submission data from TransientStorage
 * under a key that has to be set first. CreateAd copies the password into that data and sends it.
 * It then records the new ad's id in local storage, opens its details page and logs analytics.
 * Bad-request errors are collected into one message box, with per-parameter errors labelled by
 * parameter title. Authorization and other request errors get their own message boxes, and any
 * other exception is rethrown after the busy indicator is stopped.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Dorvira.AppServices.Controllers;
using Dorvira.AppServices.DataModels.Parameters;
using Dorvira.AppServices.Exceptions;
using Dorvira.AppServices.Tombstoning.DTO;
using Dorvira.AppServices.ViewModels.Pages.AdDetails;
using Dorvira.DomainLogic;
using Dorvira.DomainEntities;
using Dorvira.DomainEntities.Parameters;

using Caliburn.Micro;
using System;
using Ad = Dorvira.AppServices.Tombstoning.DTO.Ad;
using NewAdSubmissionInfo = Dorvira.DomainEntities.NewAdSubmissionInfo;

namespace Dorvira.AppServices.ViewModels.Pages
{
    public abstract class AdPasswordPageViewModelBase : Screen
    {
        private string _password;
        private readonly IDorviraDataProvider _dataProvider;
        private readonly INavigationService _navigationService;
        private readonly IGenericStorage<Ad> _myAds;
        private readonly IAnalytics _analytics;
        private readonly ParameterController _parameterController;
        private readonly OverlayBusyIndicator _busyIndicator;
        protected AdPasswordPageViewModelBase(IDorviraDataProvider dataProvider, OverlayBusyIndicator busyIndicator, INavigationService navigationService,
            IGenericStorage<Ad> myAds, IAnalytics analytics, ParameterController parameterController)
        {
            _dataProvider = dataProvider;
            _navigationService = navigationService;
            _myAds = myAds;
            _analytics = analytics;
            _parameterController = parameterController;
            _busyIndicator = busyIndicator;
        }

        /// <summary>
        /// This must be set before OnInitialize runs; if the storage holds no entry under it,
        /// SubmissionData keeps its current value.
        /// </summary>
        public string SubmissionDataTransientStorageKey { get; set; }

        public NewAdSubmissionInfo SubmissionData { get; set; }

        /// <summary>
        /// Derived classes define the rule, and the Password setter notifies it on each change.
        /// </summary>
        public abstract bool CanCreateAd { get; }

        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                NotifyOfPropertyChange(() => Password);
                NotifyOfPropertyChange(() => CanCreateAd);
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            if (TransientStorage.Contains(SubmissionDataTransientStorageKey))
            {
                SubmissionData = TransientStorage.Get<NewAdSubmissionInfo>(SubmissionDataTransientStorageKey);
            }
        }

        /// <summary>
        /// This is async void, so an exception rethrown from the last catch goes to the
        /// synchronization context, not to the caller. Each path that leaves the try stops the busy
        /// indicator, either here or in HandleSubmissionError.
        /// </summary>
        public async void CreateAd()
        {
            // This runs outside the try, so a null SubmissionData or PersonalInformation throws
            // before the busy indicator starts.
            SubmissionData.PersonalInformation.Password = Password;

            try
            {
                _busyIndicator.StartWork();
                var result = await _dataProvider.CreateNewAd(SubmissionData);

                // The id is stored locally before navigating, so the ad is recorded even if a
                // later step throws.
                _myAds.Add(new Ad { Id = result.Id });
                _navigationService.UriFor<AdDetailsPivotViewModel>().WithParam(vm => vm.Id, result.Id).Navigate();

                // The flag is true only when there is at least one photo id.
                _analytics.CreateNewAd(SubmissionData.PhotoIds != null && SubmissionData.PhotoIds.Any());
                _busyIndicator.StopWork();
            }
            catch (BadRequestException ex)
            {
                // HandleSubmissionError is async void and is not awaited; it stops the busy
                // indicator itself after its own request finishes.
                HandleSubmissionError(ex);
            }
            catch (ForbidenException)
            {
                _busyIndicator.StopWork();
                MessageBox.Show(
                    "Произошла ошибка авторизации. Пожалуйста проверьте email и пароль. В случае если пароль и email верны - попробуй войти через сайт www.dorvira.ru",
                    "Внимание", MessageBoxButton.OK);
            }
            catch (DorviraRequestException ex)
            {
                _busyIndicator.StopWork();
                _analytics.LogError(ex);
                MessageBox.Show("Произошла непредвиденная ошибка при создании объявления. Попробуйте повторить позже.",
                                "Внимание", MessageBoxButton.OK);
            }
            catch (Exception)
            {
                _busyIndicator.StopWork();
                throw;
            }
        }

        /// <summary>
        /// Parameter errors are listed first, then the remaining messages, all in one message box.
        /// </summary>
        private async void HandleSubmissionError(BadRequestException ex)
        {
            List<string> errorStrings = new List<string>();
            ErrorMessageCollection parameterErrors;

            // Under "params", the errors are keyed by parameter id, which is why the parameter
            // definitions are needed to turn ids into titles.
            if (ex.Error.Messages.TryGetValue("params", out parameterErrors))
            {

                List<CategoryParameter> categoryParameters;
                try
                {
                    // The subcategory's parameter definitions are fetched to build data models
                    // that carry each parameter's title.
                    categoryParameters = await _dataProvider.GetAddParameters(SubmissionData.Subcategory.Id);
                }
                catch (Exception)
                {
                    // The request failed: the busy indicator started in CreateAd is stopped before
                    // the error goes on to the app's handler.
                    _busyIndicator.StopWork();
                    throw;
                }
                var paramModels = _parameterController.CreateDataModelsForValues(SubmissionData.Parameters.Values, categoryParameters);

                // This is an inner join, so an error whose key matches no model id is dropped. For
                // example, a model with Id "5" and Title "Year" plus the error "5" → "required"
                // gives the line "Year" - required.
                var errors = paramModels.Join(parameterErrors, x => x.Id, x => x.Key, (x, y) => new { ParamName = x.Title, Message = y.Message });

                foreach (var error in errors)
                {
                    errorStrings.Add(string.Format("\"{0}\" - {1}", error.ParamName, error.Message));
                }

                // The entry is removed from the dictionary before GetMessages reads the remaining
                // messages.
                ex.Error.Messages.Remove("params");
            }

            foreach (var message in ex.Error.GetMessages())
            {
                errorStrings.Add(message);
            }

            // The indicator is stopped here, once the asynchronous parameter fetch is done, before
            // the message box is shown.
            this._busyIndicator.StopWork();
            MessageBox.Show("При добавлении объявления возникли следующие ошибки:\n\n" + string.Join("\n", errorStrings),
                            "Внимание", MessageBoxButton.OK);
        }
    }
}
