/*
 * Sends app analytics to the Flurry SDK through its static Api class. StartSession must run first:
 * it sets the app version and a user id before opening the session, and EndSession closes it. Each
 * public event method maps to a fixed Russian event name, optionally with string parameters,
 * through one of three private LogEvent overloads. LogError sends the exception message with its
 * stack trace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FlurryWP7SDK;
using System.Windows;
using FlurryWP7SDK.Models;
using Microsoft.Phone.Info;

namespace Dorvira.AppServices.Impl
{
    public class FlurryAnalytics : IAnalytics
    {
        private const string FLURRY_KEY = "YOUR_FLURRY_API_KEY";

        public void StartSession()
        {
            // Version and user id are set before Api.StartSession so the session is opened with
            // them.
            Api.SetVersion(Extensions.GetVersion(Assembly.GetExecutingAssembly()));
            Api.SetUserId(GetUniqueId());

            Api.StartSession(FLURRY_KEY);
        }

        private string GetUniqueId()
        {
            object val;
            // The ANID extended property is used only when it holds at least 34 characters.
            // Substring(2, 32) then drops the first two characters and keeps the next 32, so a
            // 34-character value yields its last 32.
            if (UserExtendedProperties.TryGetValue("ANID", out val) && (val != null) && (val.ToString().Length >= 34))
            {
                return val.ToString().Substring(2, 32);
            }
            // Every device without a usable value reports this same id.
            return "UNKNOWN USER";
        }

        public void EndSession()
        {
            Api.EndSession();
        }

        public void LogError(Exception exception)
        {
            // The text is the message, a newline and the stack trace, then cut to its first 250
            // characters; 400 characters of text are sent as the first 250, and shorter text is
            // sent whole.
            var message = exception.Message;
            message += "\n";
            message += exception.StackTrace;

            // Compliance Item: OSS0017
            message = message.Substring(0, Math.Min(250, message.Length));

            Api.LogError(message, exception);
        }

        public void SearchButtonPressed()
        {
            // Event names and parameter keys are literal strings sent as they stand, so editing
            // one changes what is recorded for that event.
            LogEvent("нажатие на кнопку \"Найти\" в текстовом поиске");
        }

        public void NavigateToAdsList(string categoryName)
        {
            LogEvent("переход к странице объявления через категорию", "категрия", categoryName);
        }

        public void NavigateToAdsList()
        {
            LogEvent("переход к странице объявления");
        }

        public void FilterButtonPressed()
        {
            LogEvent("нажатие на кнопку \"Уточнить\"");
        }

        public void NavigateToGallery(bool fromAdInfo)
        {
            LogEvent("переход в полноэкранный просмотр фотографий", "источник", fromAdInfo ? "страница деталей" : "страница альбома");
        }

        public void CreateNewAd(bool withPhoto)
        {
            LogEvent("размещение объявления", "с фото", withPhoto ? "да" : "нет");
        }

        public void NavigatedToMap()
        {
            LogEvent("пришли на карту со списка");
        }

        public void AddToFavorites()
        {
            LogEvent("добавление объявления в избранное");
        }

        public void Call()
        {
            LogEvent("звонок продавцу");
        }

        public void SaveSearchQuery(bool withFilter, bool withQuery)
        {
            // Convert.ToString turns the flags into "True" or "False", unlike CreateNewAd, which
            // sends "да" or "нет".
            LogEvent("сохранение поискового запроса", new Dictionary<string, string>{
					{"с фильтром", Convert.ToString(withFilter)},
					{"с запросом", Convert.ToString(withQuery)},
				});
        }

        public void NavigateFromStoredQueriesToAds()
        {
            LogEvent("переход к списку объявлений из сохраненного запроса");
        }

        public void NavigateFromFavoritesToAdDetails()
        {
            LogEvent("переход к объявлению из избранного");
        }

        public void AdsPagesLoaded(int count)
        {
            // The page count is sent as its decimal text, since parameters are strings.
            LogEvent("подгрузка списка объявлений", "количество страниц", Convert.ToString(count));
        }

        public void SearchEmptyResult(string query)
        {
            LogEvent("ничего не найдено", "запрос", query);
        }

        /// <summary>
        /// Each dictionary pair becomes one Parameter, in the dictionary's enumeration order.
        /// </summary>
        private static void LogEvent(string eventName, IDictionary<string, string> parameters)
        {
            // Compliance Item: OSS0020
            Api.LogEvent(eventName, parameters.Select(t=>new Parameter(t.Key, t.Value)).ToList());
        }

        private static void LogEvent(string eventName, string parameter, string value)
        {
            // Compliance Item: OSS0020
            Api.LogEvent(eventName, new List<Parameter> { new Parameter(parameter, value) });
        }

        private static void LogEvent(string eventName)
        {
            // Compliance Item: OSS0020
            Api.LogEvent(eventName);
        }
    }
}
