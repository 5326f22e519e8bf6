// Stand-in for Microsoft.Phone.Info.UserExtendedProperties (Windows Phone): the user's properties as the
// host puts them in Values; the stand-in phone has none (no ANID).
using System.Collections.Generic;

namespace Microsoft.Phone.Info
{
    public static class UserExtendedProperties
    {
        static UserExtendedProperties()
        {
            Values = new Dictionary<string, object>();
        }

        public static IDictionary<string, object> Values { get; private set; }

        public static bool TryGetValue(string propertyName, out object propertyValue)
        {
            return Values.TryGetValue(propertyName, out propertyValue);
        }
    }
}
