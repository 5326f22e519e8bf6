/*
 * View model for the page where a user composes a new ad: contact details, category and
 * subcategory, city, photos, price and category-specific parameters. On initialization it loads
 * the category list. Picking a subcategory cancels any earlier parameter load and fetches that
 * subcategory's parameters and new-ad properties, which then set the photo limit, title
 * editability and price display. Contact fields are restored from settings at construction and
 * written back on submission. ProceedWithAdSubmission validates the fields, builds a
 * NewAdSubmissionInfo, stores it in TransientStorage, and navigates to
 * AdPasswordLoginPageViewModel or AdPasswordPageViewModel depending on whether the email is
 * already registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Dorvira.DomainLogic;
using Dorvira.AppServices.Controllers;
using Dorvira.PhoneServices;
using Dorvira.DomainEntities;
using Dorvira.DomainEntities.Parameters;
using Dorvira.AppServices.DataModels;
using Dorvira.AppServices.Exceptions;
using Dorvira.AppServices.DataModels.Parameters;
using System.Threading;
using Dorvira.DomainEntities.AdProperties;
using Dorvira.Domain.DTO.DorviraProperties;
using NewAdProperties = Dorvira.DomainEntities.AdProperties.NewAdProperties;

namespace Dorvira.AppServices.ViewModels.Pages
{
	/// <summary>
	/// Implements IInitRequired through IsInitializedAndLoaded and the Initialized event, both
	/// driven by parameter loading rather than by screen activation.
	/// </summary>
	public class NewAdPageViewModel : Screen, IInitRequired
	{
		private readonly IGlobalBusyIndicatorManager _busyIndicator;
		private readonly INavigationService _navigationService;
		private readonly ParameterCollectionFactory _parameterCollectionFactory;
		private readonly ILocationController _locationController;
		private readonly ISettings _settings;
		private readonly CategoryController _categoryController;
		private readonly ParameterController _parameterController;
		private readonly IDorviraDataProvider _dataProvider;
		/// <summary>
		/// Replaced on every subcategory selection after the previous source is cancelled, so only
		/// the newest parameter load may publish its results.
		/// </summary>
		private CancellationTokenSource _paramLoadingOperationCancelToken = new CancellationTokenSource();

		private string _adTitle;
		private CategoryInfoDataModel _categoryInfo;
		private CityInfoDataModel _cityInfo;
		private string _description;
		private bool _dontShowEmail;
		private string _email;
		private bool _isTitleEditable;
		private string _name;
		private ParameterCollection _parameters;
		private string _phone;
		private string _price;
		private string _pricePostfix;
		private string _priceTitle;
		/// <summary>
		/// New-ad properties of the selected subcategory; null until the first parameter load
		/// finishes, and ApplyProperties does nothing while it is null.
		/// </summary>
		private NewAdProperties _properties;
		private bool _isLoaded;
		private bool _showPrice;
		private PhotoDataModel _photoDataModel;
		/// <summary>
		/// Stays null until a subcategory's properties set it, and ClearProperties puts it back to
		/// null.
		/// </summary>
		private int? _maxNumberOfPhotos;

		public NewAdPageViewModel(
			IDorviraDataProvider dataProvider,
			IGlobalBusyIndicatorManager busyIndicator,
			INavigationService navigationService,
			ParameterCollectionFactory parameterCollectionFactory,
			ILocationController locationController,
			ISettings settings,
			CategoryController categoryController,
			CityInfoDataModelFactory cityInfoDataModelFactory,
			ParameterController parameterController)
		{
			_dataProvider = dataProvider;
			_busyIndicator = busyIndicator;
			_navigationService = navigationService;
			_parameterCollectionFactory = parameterCollectionFactory;
			_locationController = locationController;
			_settings = settings;
			_categoryController = categoryController;
			_parameterController = parameterController;

			// These defaults hold until a subcategory is loaded; ApplyProperties then overrides
			// them.
			IsTitleEditable = true;
			ShowPrice = true;
			PriceTitle = "Цена";
			PricePostfix = string.Empty;

			PhotoDataModel = new PhotoDataModel(_dataProvider);
			// Busy changes of the photo model are re-raised as CanProceedWithAdSubmission so the
			// submit guard refreshes.
			PhotoDataModel.BusyChanged += PhotoDataModelOnBusyChanged;

			// A new ad needs a real place, so neither "all Russia" nor an empty city is offered;
			// metro is loaded for the submission, and the known current location is preselected below.
			CityInfo = cityInfoDataModelFactory.Create(
				allowNoSelectionOfRegion: false,
				allowNoSelectionOfCity: false,
				loadMetro: true);

			// Region and city are preselected independently, so a known region with a null city
			// still fills the region.
			if (_locationController.IsCityKnown)
			{
				if (_locationController.Region != null)
				{
					CityInfo.SelectedRegion = new ListItemDataModel<CityOrRegion>(
						locationController.Region, locationController.Region.Name);
				}

				if (_locationController.City != null)
				{
					CityInfo.SelectedCity = new ListItemDataModel<CityOrRegion>(
						locationController.City, locationController.City.Name);
				}
			}

			CategoryInfo = new CategoryInfoDataModel();
			// This subscription is the only trigger for loading category parameters.
			CategoryInfo.SubcategorySelected += SubcategorySelected;

			// An empty collection lets ValidateFields and CreateSubmissionInfo enumerate
			// Parameters before any subcategory is chosen.
			Parameters = _parameterCollectionFactory.CreateEmpty();

			LoadPreferences();
		}

		private void LoadPreferences()
		{
			Name = _settings.LastEnteredName;
			Phone = _settings.LastEnteredPhone;
			Email = _settings.LastEnteredEmail;
			DontShowEmail = _settings.LastDontAcceptEmail;
		}

		/// <summary>
		/// Called only after validation succeeds, so rejected input is not remembered for the next
		/// ad.
		/// </summary>
		private void SavePreferences()
		{
			_settings.LastEnteredEmail = Email;
			_settings.LastEnteredName = Name;
			_settings.LastEnteredPhone = Phone;
			_settings.LastDontAcceptEmail = DontShowEmail;
		}

		public bool IsLoaded
		{
			get { return _isLoaded; }
			set
			{
				_isLoaded = value;
				NotifyOfPropertyChange(() => IsLoaded);
			}
		}

		public int? MaxNumberOfPhotos
		{
			get { return _maxNumberOfPhotos; }
			set
			{
				_maxNumberOfPhotos = value;
				NotifyOfPropertyChange(()=>MaxNumberOfPhotos);
			}
		}

		public bool IsTitleEditable
		{
			get { return _isTitleEditable; }
			set
			{
				_isTitleEditable = value;
				NotifyOfPropertyChange(() => IsTitleEditable);
			}
		}

		public string AdTitle
		{
			get { return _adTitle; }
			set
			{
				_adTitle = value;
				NotifyOfPropertyChange(() => AdTitle);
			}
		}

		public string Description
		{
			get { return _description; }
			set
			{
				_description = value;
				NotifyOfPropertyChange(() => Description);
			}
		}

		public CategoryInfoDataModel CategoryInfo
		{
			get { return _categoryInfo; }
			set
			{
				_categoryInfo = value;
				NotifyOfPropertyChange(() => CategoryInfo);
			}
		}

		public CityInfoDataModel CityInfo
		{
			get { return _cityInfo; }
			set
			{
				_cityInfo = value;
				NotifyOfPropertyChange(() => CityInfo);
			}
		}

		public ParameterCollection Parameters
		{
			get { return _parameters; }
			set
			{
				_parameters = value;
				NotifyOfPropertyChange(() => Parameters);
			}
		}

		public string Email
		{
			get { return _email; }
			set
			{
				_email = value;
				NotifyOfPropertyChange(() => Email);
			}
		}

		public string Phone
		{
			get { return _phone; }
			set
			{
				_phone = value;
				NotifyOfPropertyChange(() => Phone);
			}
		}

		public bool DontShowEmail
		{
			get { return _dontShowEmail; }
			set
			{
				_dontShowEmail = value;
				NotifyOfPropertyChange(() => DontShowEmail);
			}
		}

		public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
				NotifyOfPropertyChange(() => Name);
			}
		}

		public string Price
		{
			get { return _price; }
			set
			{
				_price = value;
				NotifyOfPropertyChange(() => Price);
			}
		}

		public string PricePostfix
		{
			get { return _pricePostfix; }
			set
			{
				_pricePostfix = value;
				NotifyOfPropertyChange(() => PricePostfix);
			}
		}

		public string PriceTitle
		{
			get { return _priceTitle; }
			set
			{
				_priceTitle = value;
				NotifyOfPropertyChange(() => PriceTitle);
			}
		}

		/// <summary>
		/// Caliburn.Micro guard for ProceedWithAdSubmission: true when no image reports busy, which
		/// includes an empty image list.
		/// </summary>
		public bool CanProceedWithAdSubmission
		{
			get { return PhotoDataModel.Images.All(i => !i.IsBusy); }
		}

		public PhotoDataModel PhotoDataModel
		{
			get { return _photoDataModel; }
			set
			{
				_photoDataModel = value;
				NotifyOfPropertyChange(() => PhotoDataModel);
			}
		}

		private void PhotoDataModelOnBusyChanged()
		{
			NotifyOfPropertyChange(() => CanProceedWithAdSubmission);
		}

		/// <summary>
		/// Validation failure has already shown its message box, so the method simply returns;
		/// otherwise the submission info travels to the next page as a TransientStorage key.
		/// </summary>
		public async Task ProceedWithAdSubmission()
		{
			if (!ValidateFields())
			{
				return;
			}

			SavePreferences();
			var submissionInfo = CreateSubmissionInfo();

			var isRegistered = await IsEmailRegistered();
			if (isRegistered)
			{
				_navigationService.UriFor<AdPasswordLoginPageViewModel>()
					.WithParam(vm => vm.SubmissionDataTransientStorageKey, TransientStorage.Put(submissionInfo))
					.Navigate();
			}
			else
			{
				_navigationService.UriFor<AdPasswordPageViewModel>()
					.WithParam(vm => vm.SubmissionDataTransientStorageKey, TransientStorage.Put(submissionInfo))
					.Navigate();
			}
		}

		/// <summary>
		/// CheckEmailAvailability returns true for an unused email, so the result is negated; the
		/// finally block clears the busy indicator even when the call throws, and the exception
		/// reaches the caller.
		/// </summary>
		private async Task<bool> IsEmailRegistered()
		{
			try
			{
				_busyIndicator.IsBusy = true;

				var isNewEmail = await _dataProvider.CheckEmailAvailability(Email);

				return !isNewEmail;
			}
			finally
			{
				_busyIndicator.IsBusy = false;
			}
		}

		/// <summary>
		/// Collects every problem instead of stopping at the first. For example, with an empty name
		/// and phone the message is the header line, then "* " plus the name error, then "* " plus
		/// the phone error, each on its own line.
		/// </summary>
		private bool ValidateFields()
		{
			var errors = new List<string>();

			if (string.IsNullOrWhiteSpace(Name))
			{
				errors.Add("Необходимо указать имя");
			}

			if (string.IsNullOrWhiteSpace(Email) || !Validation.IsEmailValid(Email))
			{
				errors.Add("Необходимо ввести правильный Email");
			}

			// A null Data means no subcategory is chosen, whether or not a top-level category is.
			if (CategoryInfo.SubCategory.Data == null)
			{
				errors.Add("Выберите категорию и подкатегорию");
			}

			if (string.IsNullOrWhiteSpace(Phone))
			{
				errors.Add("Необходимо указать номер телефона");
			}

			// The title is required only while the category allows editing it.
			if (IsTitleEditable && string.IsNullOrWhiteSpace(AdTitle))
			{
				errors.Add("Придумайте название для Вашего объявления");
			}

			if (!CityInfo.IsCitySet)
			{
				errors.Add("Укажите ваш город");
			}

			// Any non-empty message from the photo model blocks submission and is shown as-is.
			if (!string.IsNullOrEmpty(PhotoDataModel.Message))
			{
				errors.Add(PhotoDataModel.Message);
			}

			foreach (var parameter in Parameters)
			{
				if (parameter.IsRequired == true && parameter.IsEmpty())
				{
					errors.Add("Укажите \"" + parameter.Title + "\"");
				}
			}

			if (errors.Any())
			{
				var msg = string.Format("{0}\n* {1}", "Для продолжения необходимо выполнить следующие действия:", string.Join("\n* ", errors));
				MessageBox.Show(msg, "Внимание", MessageBoxButton.OK);

				return false;
			}

			return true;
		}

		/// <summary>
		/// LoadDataAsync is async void, so initialization returns before the categories arrive.
		/// </summary>
		protected override void OnInitialize()
		{
			base.OnInitialize();

			LoadDataAsync();
		}

		/// <summary>
		/// Runs fire-and-forget per subcategory selection. A result that arrives after a newer
		/// selection is dropped; a return inside the try still passes through the finally. Only a
		/// load that is not cancelled applies properties, sets IsInitializedAndLoaded and raises
		/// Initialized, and it raises Initialized on each such load, not just the first.
		/// </summary>
		private async void LoadParametersAsync(CancellationToken cancellationToken)
		{
			if (CategoryInfo.IsSubcategorySet())
			{
				try
				{
					// The callback fires at Cancel(), so when a newer selection cancels this load,
					// the indicator is cleared before the new load sets it again.
					cancellationToken.Register(() => _busyIndicator.IsBusy = false);
					_busyIndicator.IsBusy = true;
					try
					{
						var parameters = await _dataProvider.GetAddParameters(CategoryInfo.SubCategory.Data.Id);

						if (cancellationToken.IsCancellationRequested)
						{
							return;
						}

						Parameters = _parameterCollectionFactory.CreateForParameters(parameters);
						// ApplyProperties reruns on each value change so the price title and
						// postfix follow the current parameter choices.
						Parameters.ParameterValueChanged += ApplyProperties;
					}
					catch (NotFoundException)
					{
						// A not-found that arrives after a newer selection is discarded too.
						if (cancellationToken.IsCancellationRequested)
						{
							return;
						}

						Parameters = _parameterCollectionFactory.CreateEmpty();
					}

					// The subcategory's new-ad properties are taken even when the parameter list
					// was not found.
					_properties = CategoryInfo.SubCategory.Data.Category.Properties.NewAdProperties;
					
					ApplyProperties();
					IsInitializedAndLoaded = true;
					Initialized();
				}
				finally
				{
					// A cancelled load was cleared by the registration above, and the newer load
					// now owns the indicator.
					if (!cancellationToken.IsCancellationRequested)
					{
						_busyIndicator.IsBusy = false;
					}
				}
			}
			else
			{
				// With no subcategory, the photo limit is lifted, while the title and price
				// settings keep their last values.
				Parameters = _parameterCollectionFactory.CreateEmpty();
				ClearProperties();
			}
		}

		/// <summary>
		/// Called after each load and on each parameter change. When the controller finds no price
		/// value for the current parameters, the default's title and postfix are used; a null
		/// postfix in either branch becomes an empty string.
		/// </summary>
		private void ApplyProperties()
		{
			if (_properties == null)
			{
				return;
			}

			MaxNumberOfPhotos = _properties.MaxNumberOfPhotos;
			IsTitleEditable = _properties.IsTitleEditable;

			// The photo model enforces the limit, so it is copied there as well as exposed for
			// binding.
			PhotoDataModel.MaxPhotos = MaxNumberOfPhotos;

			// A missing default price means the category has no price, so the field is hidden and
			// the price is then left out of the submission; otherwise it is shown again.
			if (_properties.Price.GetDefault() == null)
			{
				ShowPrice = false;
			}
			else
			{
				ShowPrice = true;
				var priceProperty = _parameterController
					.GetPropertyValueForCurrentParameters(Parameters, _properties.Price);

				if (priceProperty != null)
				{
					PricePostfix = priceProperty.Value.Postfix ?? string.Empty;
					PriceTitle = priceProperty.Value.Title;
				}
				else
				{
					PricePostfix = _properties.Price.GetDefault().Value.Postfix ?? string.Empty;
					PriceTitle = _properties.Price.GetDefault().Value.Title;
				}
			}
		}

		private void ClearProperties()
		{
			MaxNumberOfPhotos = null;
			PhotoDataModel.MaxPhotos = null;
		}

		public bool ShowPrice
		{
			get { return _showPrice; }
			set
			{
				_showPrice = value;
				NotifyOfPropertyChange(() => ShowPrice);
			}
		}

		/// <summary>
		/// IsLoaded becomes true only if the category fetch completes; the finally block clears the
		/// busy indicator in either case.
		/// </summary>
		private async void LoadDataAsync()
		{
			try
			{
				_busyIndicator.IsBusy = true;

				await LoadCategoriesAsync();

				IsLoaded = true;
			}
			finally
			{
				_busyIndicator.IsBusy = false;
			}
		}

		private async Task LoadCategoriesAsync()
		{
			// Asks the provider for categories with its cache turned off.
			var cats = await _dataProvider.GetCategories(useCache: false);
			CategoryInfo.AllCategories = cats
				.Select(c => new ListItemDataModel<CategoryDataModel>(_categoryController.CreateListDataModel(c), c.Title))
				.ToList();
		}

		private void SubcategorySelected()
		{
			// The earlier load is cancelled before its source is replaced, so it sees
			// IsCancellationRequested after its await.
			_paramLoadingOperationCancelToken.Cancel();
			_paramLoadingOperationCancelToken = new CancellationTokenSource();

			LoadParametersAsync(_paramLoadingOperationCancelToken.Token);
		}

		/// <summary>
		/// The location is the region when CityInfo treats the region as a city, and the price is
		/// null whenever the price field is hidden. Photo ids follow the image order.
		/// </summary>
		private NewAdSubmissionInfo CreateSubmissionInfo()
		{
			var info = new NewAdSubmissionInfo
			{
				Title = AdTitle,
				Description = Description,
				Subcategory = CategoryInfo.SubCategory.Data != null ? CategoryInfo.SubCategory.Data.Category : null,
				PhoneNumber = Phone,
				Location = CityInfo.IsRegionAsCity ? (CityOrRegion) CityInfo.SelectedRegion : CityInfo.SelectedCity,
				Price = ShowPrice ? Price : null,
				Metro = CityInfo.SelectedMetro,
				HideEmail = DontShowEmail,
				PersonalInformation = new AdPersonalInformation
				{
					Email = Email,
					Name = Name
				},
				PhotoIds = PhotoDataModel.Images.Select(i => i.Id).ToList()
			};

			// Each parameter may yield several value infos (a range gives its two ends), so they
			// are keyed by the id each value info names.
			info.Parameters = Parameters
				.SelectMany(parameter => parameter.GetValueInfos(),
							(parameter, parameterInfo) => new { Id = parameterInfo.ParameterId, Info = parameterInfo })
				.ToDictionary(x => x.Id, x => x.Info);

			return info;
		}

		/// <summary>
		/// Becomes true after the first parameter load that is not cancelled and stays true
		/// afterwards.
		/// </summary>
		public bool IsInitializedAndLoaded { get; private set; }

		/// <summary>
		/// Starts as an empty delegate, so LoadParametersAsync can invoke it without a null check
		/// when nothing is subscribed.
		/// </summary>
		public event Action Initialized = () => { };
	}
}
