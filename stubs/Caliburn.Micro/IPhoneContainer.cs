// Stand-in for Caliburn.Micro 1.x (phone) IPhoneContainer: the app's container as the phone services see it.
using System;

namespace Caliburn.Micro
{
    public interface IPhoneContainer
    {
        event Action<object> Activated;

        void RegisterWithPhoneService(Type service, string phoneStateKey, Type implementation);

        void RegisterWithAppSettings(Type service, string appSettingsKey, Type implementation);
    }
}
