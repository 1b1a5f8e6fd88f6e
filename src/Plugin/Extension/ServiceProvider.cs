using Autofac;

namespace Plugin.Extension
{
    /// <summary>
    /// Контейнер зависимостей плагина.
    /// </summary>
    public static class ServiceProvider
    {
        /// <summary>
        /// Регистрации, из которых при первом обращении строится контейнер.
        /// </summary>
        private static readonly ContainerBuilder Builder = new ContainerBuilder();

        private static IContainer _container;

        /// <summary>
        /// Контейнер; строится при первом обращении из сделанных до него регистраций.
        /// </summary>
        public static IContainer Container => _container ??= Builder.Build();

        /// <summary>
        /// Зарегистрировать единственный экземпляр <typeparamref name="TImplementation"/> как <typeparamref name="TInterface"/>.
        /// </summary>
        public static void AddSingleton<TInterface, TImplementation>() where TImplementation : TInterface
            => Builder.RegisterType<TImplementation>().As<TInterface>().SingleInstance();

        /// <summary>
        /// Зарегистрировать готовый экземпляр как <typeparamref name="TInterface"/>.
        /// </summary>
        public static void AddSingleton<TInterface>(TInterface instance) where TInterface : class
            => Builder.RegisterInstance(instance).As<TInterface>();
    }
}
