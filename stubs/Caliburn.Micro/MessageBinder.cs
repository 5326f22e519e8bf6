// Stand-in for Caliburn.Micro 1.x MessageBinder: the converters, by parameter type, that turn the values of the
// action messages in the views into an action's parameters. The views (Dorvira.App) are not run here, so none is used.
using System;
using System.Collections.Generic;

namespace Caliburn.Micro
{
    public static class MessageBinder
    {
        public static readonly Dictionary<Type, Func<object, object, object>> CustomConverters = new Dictionary<Type, Func<object, object, object>>();
    }
}
