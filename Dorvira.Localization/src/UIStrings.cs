/*
 * Supplies the app's fixed Russian interface text as static string properties, plus one formatting
 * method, and a GetString lookup that finds a property by its exact name through reflection.
 * GetString caches each result, null for unknown names, in a private static dictionary, so each
 * distinct name is reflected on only once. Values are returned exactly as written; casing and
 * leading or trailing spaces are part of the text and matter when callers join them with other
 * values.
 */
namespace Dorvira.Localization
{
    using System.Collections.Generic;

    /// <summary>
    /// All members are static, so an instance such as the one LocalizationManager creates carries
    /// no state, and the properties can be read only through the type name.
    /// </summary>
    public class UIStrings
    {
        /// <summary>
        /// Returns null, not an exception, for a name with no matching property, and also for
        /// LocationDetectionPage_CityMessage, since GetProperty does not find methods; a null key
        /// makes the dictionary throw.
        /// </summary>
        public static string GetString(string key)
        {
            string cachedString;
            if (!_cachedKeys.TryGetValue(key, out cachedString))
            {
                // GetProperty with no binding flags matches public properties by exact,
                // case-sensitive name, so GetString("SettingsPage_Title") finds one while
                // "settingspage_title" does not.
                var prop = typeof(UIStrings).GetProperty(key);
                if (prop != null)
                {
                    // The chained assignment stores the value both in the cache and in the local
                    // that is returned; a second call for the same key skips this branch entirely.
                    _cachedKeys[key] = cachedString = (string)prop.GetValue(null, null);
                }
                else
                {
                    // A miss is cached as null, so later lookups of that key return null straight
                    // from TryGetValue.
                    _cachedKeys[key] = null;
                }
            }

            return cachedString;
        }
        /// <summary>
        /// Shared by all callers and never cleared; it grows by one entry per distinct key asked
        /// for, found or not.
        /// </summary>
        private static readonly Dictionary<string, string> _cachedKeys = new Dictionary<string, string>();
        public static string AboutPage_AboutText
        {
            get
            {
                // The verbatim literal spans two source lines, so the value contains the source
                // file's line break between its two sentences.
                return @"Объявления частных лиц и компаний о продаже товаров и услуг.
Автомобили, недвижимость, одежда, электроника, техника, мебель, работа, животные и многое другое.";
            }
        }
        
        public static string AboutPage_Ads
        {
            get
            {
                // Starts with a space so that appending it to a number reads correctly: 5 followed
                // by this value gives "5 объявлений.". The noun form is fixed here, unlike
                // Pluralizer, which picks a form per number.
                return @" объявлений.";
            }
        }
        
        public static string AboutPage_DevelopedBy
        {
            get
            {
                return @"Developed by:";
            }
        }
        
        public static string AboutPage_MoreThan
        {
            get
            {
                // Ends with a space, so a number can follow directly: this value, then 100, then
                // AboutPage_Ads yields "Более 100 объявлений.".
                return @"Более ";
            }
        }
        
        public static string AboutPage_Title
        {
            get
            {
                return @"О ПРОГРАММЕ";
            }
        }
        
        public static string AboutPage_Version
        {
            get
            {
                // The trailing colon and space are part of the value, so a version string appended
                // directly is separated from the label.
                return @"Версия: ";
            }
        }
        
        public static string AdDescriptionView_Title
        {
            get
            {
                return @"описание";
            }
        }
        
        public static string AdDetailsPivot_Title
        {
            get
            {
                return @"ОБЪЯВЛЕНИЕ";
            }
        }
        
        public static string AdInfoView_Created
        {
            get
            {
                // Ends with a space, so text appended to it, for example the Today value, gives
                // "Размещено сегодня".
                return @"Размещено ";
            }
        }
        
        public static string AdInfoView_Title
        {
            get
            {
                return @"информация";
            }
        }
        
        public static string AdPhotos_Title
        {
            get
            {
                return @"фотогалерея";
            }
        }
        
        /// <summary>
        /// Section names such as this one are lowercase, while page titles like
        /// AdsListPage_AllAdsTitle are stored in capitals; GetString applies no case change.
        /// </summary>
        public static string Ads
        {
            get
            {
                return @"объявления";
            }
        }
        
        public static string AdsListPage_AdsSearchTitle
        {
            get
            {
                return @"ПОИСК ОБЪЯВЛЕНИЙ";
            }
        }
        
        public static string AdsListPage_AllAdsTitle
        {
            get
            {
                return @"ОБЪЯВЛЕНИЯ";
            }
        }
        
        public static string AdsListPage_NoDataToDisplay
        {
            get
            {
                return @"По Вашему запросу ничего не найдено. Попробуйте изменить параметры поиска.";
            }
        }
        
        public static string AllAds
        {
            get
            {
                return @"все объявления";
            }
        }
        
        public static string AllMyAds
        {
            get
            {
                return @"все мои объявления";
            }
        }
        
        /// <summary>
        /// The value equals the property name, so GetString("Dorvira") returns the same text.
        /// </summary>
        public static string Dorvira
        {
            get
            {
                return @"Dorvira";
            }
        }
        
        public static string Categories
        {
            get
            {
                return @"категории";
            }
        }
        
        public static string CategoriesPage_AllSubcategories
        {
            get
            {
                return @"Все подкатегории";
            }
        }
        
        public static string CityInfo_GpsError
        {
            get
            {
                return @"Не удалось определить ваше текущее местоположение.";
            }
        }
        
        public static string Dashboard
        {
            get
            {
                return @"мой кабинет";
            }
        }
        
        public static string EmptySearch
        {
            get
            {
                // The angle brackets are literal characters of the value.
                return @"<пустой поиск>";
            }
        }
        
        public static string Favorites
        {
            get
            {
                return @"избранное";
            }
        }
        
        public static string FavoritesAdsPage_Title
        {
            get
            {
                return @"ИЗБРАННЫЕ ОБЪЯВЛЕНИЯ";
            }
        }
        
        public static string Filter_ResultNotSet
        {
            get
            {
                return @"Не важно";
            }
        }
        
        public static string In
        {
            get
            {
                // Holds no surrounding spaces, unlike AboutPage_MoreThan, so any space needed when
                // joining it to other text must come from elsewhere.
                return @"в";
            }
        }
        
        public static string LocationDetectionPage_Accept
        {
            get
            {
                return @"Разрешить";
            }
        }
        
        /// <summary>
        /// A method, not a property, so GetString cannot return it; string.Format calls ToString on
        /// city, and a null city gives "Ваш город ?".
        /// </summary>
        public static string LocationDetectionPage_CityMessage(object city)
        {
            return string.Format("Ваш город {0}?", city);
        }
        
        public static string LocationDetectionPage_Decline
        {
            get
            {
                return @"Запретить";
            }
        }
        
        public static string LocationDetectionPage_GpsErrorMessage
        {
            get
            {
                return @"Не удалось определить ваше текущее местоположение. Хотите выбрать город вручную?";
            }
        }
        
        public static string LocationDetectionPage_LocationTitle
        {
            get
            {
                return @"Местоположение";
            }
        }
        
        public static string LocationDetectionPage_Message
        {
            get
            {
                return @"Для автоматического определения города необходима информация о Вашем местоположении. Разрешить Авито использовать ваше текущее местоположение?";
            }
        }
        
        public static string LocationDetectionPage_No
        {
            get
            {
                // Same text as SettingsPage_No but a separate member; changing one leaves the
                // other as it is.
                return @"Нет";
            }
        }
        
        public static string LocationDetectionPage_UseBaseLocationAlert
        {
            get
            {
                // The base location named in this text is fixed in the string literal, not read
                // from any setting.
                return @"Будут загружены данные базового местоположения (Москва). Для просмотра близлежащих предложений разрешите использование Вашего местоположения в настройках приложения.";
            }
        }
        
        public static string LocationDetectionPage_Yes
        {
            get
            {
                // Same text as SettingsPage_Yes, kept independent in the same way.
                return @"Да";
            }
        }
        
        public static string MessagePage_Email
        {
            get
            {
                return @"Ваш e-mail";
            }
        }
        
        public static string MessagePage_Error
        {
            get
            {
                return @"ОШИБКА";
            }
        }
        
        public static string MessagePage_InvalidEmailMessage
        {
            get
            {
                return @"Адрес введён с ошибкой";
            }
        }
        
        public static string MessagePage_Message
        {
            get
            {
                return @"Сообщение";
            }
        }
        
        public static string MessagePage_Name
        {
            get
            {
                return @"Ваше имя";
            }
        }
        
        public static string MessagePage_SendMeCopy
        {
            get
            {
                return @"Отправить мне копию письма";
            }
        }
        
        public static string MessagePage_Success
        {
            get
            {
                return @"Сообщение успешно отправлено.";
            }
        }
        
        public static string MessagePage_Title
        {
            get
            {
                return @"НАПИСАТЬ ПРОДАВЦУ";
            }
        }
        
        public static string MyAdsPage_Title
        {
            get
            {
                return @"МОИ ОБЪЯВЛЕНИЯ";
            }
        }

        public static string SettingsPage_ConfirmText
        {
            get
            {
                return @"Разрешить использовать сведения о местоположении?";
            }
        }

        public static string SettingsPage_GpsLocation
        {
            get
            {
                return @"GPS локация";
            }
        }

        public static string SettingsPage_No
        {
            get
            {
                // Duplicates LocationDetectionPage_No; the two are looked up under different keys.
                return @"Нет";
            }
        }

        public static string SettingsPage_SelectCity
        {
            get
            {
                return @"Выберите регион и населенный пункт";
            }
        }

        public static string SettingsPage_Text
        {
            get
            {
                // The product name is written into this text directly rather than taken from the
                // Dorvira property, so changing that property does not change this one.
                return @"Dorvira использует сведения о вашем местоположении для автоматического определения города. Dorvira не сохраняет и не распространяет ваши данные.";
            }
        }

        public static string SettingsPage_Title
        {
            get
            {
                return @"НАСТРОЙКИ";
            }
        }

        public static string SettingsPage_Yes
        {
            get
            {
                return @"Да";
            }
        }
        
        public static string StoredQueries
        {
            get
            {
                return @"сохраненные поиски";
            }
        }
        
        public static string StoredQueriesPage_Title
        {
            get
            {
                // Capitalised page title for the section named by StoredQueries.
                return @"СОХРАНЕННЫЕ ПОИСКИ";
            }
        }
        
        public static string Today
        {
            get
            {
                // Lowercase day word; Today and Yesterday contain no surrounding spaces.
                return @"сегодня";
            }
        }
        
        public static string Yesterday
        {
            get
            {
                // GetString("Yesterday") returns "вчера" and caches it for later calls.
                return @"вчера";
            }
        }
    }
}
