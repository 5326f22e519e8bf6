/*
 * Holds fixed Russian error titles and bodies as static string properties and lets callers fetch
 * one by its exact property name through reflection. Each lookup result, including a miss, is
 * cached in a private static dictionary. An unknown name yields null, which LocalizationManager
 * replaces with the unknown-error title or body.
 */
namespace Dorvira.Localization
{
    using System.Collections.Generic;

    public class MessageStrings
    {
        /// <summary>
        /// The key must be non-null, since Dictionary.TryGetValue throws on a null key; names match
        /// case-sensitively, so Generic_ServerBusyBody is found but generic_serverbusybody returns
        /// null.
        /// </summary>
        public static string GetString(string key)
        {
            string cachedString;
            if (!_cachedKeys.TryGetValue(key, out cachedString))
            {
                var prop = typeof(MessageStrings).GetProperty(key);
                if (prop != null)
                {
                    // Reflection runs once per key; GetValue with a null target works because
                    // every property in this class is static, and the string cast matches their
                    // declared type.
                    _cachedKeys[key] = cachedString = (string)prop.GetValue(null, null);
                }
                else
                {
                    // Caching null means a repeated miss is answered by TryGetValue, which then
                    // returns true with a null value, without reflecting again.
                    _cachedKeys[key] = null;
                }
            }

            return cachedString;
        }
        /// <summary>
        /// Grows by one entry per distinct key asked for; nothing in this class removes entries.
        /// </summary>
        private static readonly Dictionary<string, string> _cachedKeys = new Dictionary<string, string>();
        public static string Generic_BadServerResponseBody
        {
            get
            {
                return @"Не удалось подключиться к серверу. Пожалуйста, проверьте интернет-соединение и повторите попытку.";
            }
        }
        
        public static string Generic_BadServerResponseTitle
        {
            get
            {
                return @"Ошибка";
            }
        }
        
        public static string Generic_ForbidenErrorBody
        {
            get
            {
                return @"Возможно email заблокирован. Пожалуйста проверьте свой аккаунт на сайте www.classifieds.example";
            }
        }
        
        public static string Generic_ForbidenErrorTitle
        {
            get
            {
                return @"Ошибка доступа";
            }
        }
        
        public static string Generic_InternalServerErrorBody
        {
            get
            {
                return @"На сервере произошла ошибка. Попробуйте повторить попытку позже.";
            }
        }
        
        public static string Generic_InternalServerErrorTitle
        {
            get
            {
                return @"Ошибка";
            }
        }
        
        public static string Generic_ServerBusyBody
        {
            get
            {
                return @"Сервер перегружен";
            }
        }
        
        public static string Generic_ServerBusyTitle
        {
            get
            {
                return @"Ошибка";
            }
        }
        
        public static string Generic_UnknownServerErrorBody
        {
            get
            {
                return @"Неизвестная ошибка";
            }
        }
        
        public static string Generic_UnknownServerErrorTitle
        {
            get
            {
                return @"Ошибка";
            }
        }
    }
}
