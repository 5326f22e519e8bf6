// Stand-in for the Funq dependency-injection container: factories registered per service type and
// optional name, resolved on demand; a later registration of the same type and name replaces the earlier.
using System;
using System.Collections.Generic;

namespace Funq
{
    public class Container
    {
        private readonly Dictionary<Tuple<Type, string>, object> _registrations = new Dictionary<Tuple<Type, string>, object>();

        public IRegistration<TService> Register<TService>(Func<Container, TService> factory)
        {
            return Register(null, factory);
        }

        public IRegistration<TService> Register<TService>(string name, Func<Container, TService> factory)
        {
            return Add(name, new Registration<TService>(factory));
        }

        /// <summary>
        /// Registers a ready instance; every Resolve returns it.
        /// </summary>
        public void Register<TService>(TService instance)
        {
            Add(null, new Registration<TService>(instance));
        }

        /// <summary>
        /// Throws InvalidOperationException when the type is not registered.
        /// </summary>
        public TService Resolve<TService>()
        {
            return ResolveNamed<TService>(null);
        }

        public TService ResolveNamed<TService>(string name)
        {
            var registration = Find<TService>(name);
            if (registration == null)
                throw new InvalidOperationException(string.Format("Required dependency of type {0}{1} could not be resolved.",
                                                                  typeof(TService).FullName, name == null ? "" : " named " + name));
            return registration.GetInstance(this);
        }

        /// <summary>
        /// Returns default(TService) when the type is not registered.
        /// </summary>
        public TService TryResolve<TService>()
        {
            var registration = Find<TService>(null);
            return registration == null ? default(TService) : registration.GetInstance(this);
        }

        private Registration<TService> Add<TService>(string name, Registration<TService> registration)
        {
            lock (_registrations)
            {
                _registrations[Tuple.Create(typeof(TService), name)] = registration;
            }
            return registration;
        }

        private Registration<TService> Find<TService>(string name)
        {
            object registration;
            lock (_registrations)
            {
                _registrations.TryGetValue(Tuple.Create(typeof(TService), name), out registration);
            }
            return (Registration<TService>) registration;
        }
    }
}
