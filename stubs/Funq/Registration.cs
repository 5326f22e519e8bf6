// Stand-in for the Funq container: one registered factory, with its reuse scope and the instance it keeps.
using System;

namespace Funq
{
    internal class Registration<TService> : IRegistration<TService>
    {
        private readonly Func<Container, TService> _factory;
        private ReuseScope _scope = ReuseScope.Container;
        private bool _hasInstance;
        private TService _instance;

        public Registration(Func<Container, TService> factory)
        {
            _factory = factory;
        }

        public Registration(TService instance)
        {
            _instance = instance;
            _hasInstance = true;
        }

        public void ReusedWithin(ReuseScope scope)
        {
            _scope = scope;
            if (scope == ReuseScope.None && _factory != null)
            {
                _hasInstance = false;
                _instance = default(TService);
            }
        }

        /// <summary>
        /// ReuseScope.None runs the factory on every call; ReuseScope.Container runs it once and keeps the result.
        /// </summary>
        public TService GetInstance(Container container)
        {
            if (_hasInstance)
                return _instance;
            var instance = _factory(container);
            if (_scope == ReuseScope.Container)
            {
                _instance = instance;
                _hasInstance = true;
            }
            return instance;
        }
    }
}
