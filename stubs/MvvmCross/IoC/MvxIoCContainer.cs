// Stand-in for the MvvmCross package, which is not served here: only the members ZenleFen calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.IoC
{
    // Registrations map a type to a factory; singletons keep the first object their factory builds.
    public class MvxIoCContainer : IMvxIoCProvider
    {
        private readonly Dictionary<Type, Func<object>> _factories = new Dictionary<Type, Func<object>>();
        private readonly object _lock = new object();

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            Func<object> factory;
            lock (_lock)
            {
                if (!_factories.TryGetValue(type, out factory))
                    throw new InvalidOperationException($"No registration for {type.FullName}");
            }
            return factory();
        }

        public bool CanResolve<T>() where T : class
        {
            lock (_lock)
                return _factories.ContainsKey(typeof(T));
        }

        public T IoCConstruct<T>() where T : class => (T)IoCConstruct(typeof(T));

        // Builds the type with its public constructor that takes the most parameters, each resolved from the container.
        public object IoCConstruct(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
            return constructor.Invoke(arguments);
        }

        public void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
        {
            Register(typeof(TInterface), () => instance);
        }

        public void RegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class
        {
            Register(typeof(TInterface), Once(() => constructor()));
        }

        public void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            Register(typeof(TInterface), Once(() => IoCConstruct(typeof(TType))));
        }

        private void Register(Type type, Func<object> factory)
        {
            lock (_lock)
                _factories[type] = factory;
        }

        private static Func<object> Once(Func<object> build)
        {
            var lazy = new Lazy<object>(build);
            return () => lazy.Value;
        }
    }
}
