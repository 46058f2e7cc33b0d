using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Services
{
    /// <summary>
    /// The one place where the game's services are registered and looked up, by type.
    /// </summary>
    public class ServiceLocator
    {
        private static ServiceLocator _instance;

        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public static ServiceLocator Instance
        {
            get { return _instance ?? (_instance = new ServiceLocator()); }
        }

        public void RegisterService<T>(T service)
        {
            _services[typeof(T)] = service;
        }

        public T GetService<T>()
        {
            return (T) _services[typeof(T)];
        }
    }
}
