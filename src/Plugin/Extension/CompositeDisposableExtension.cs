using System;
using System.Reactive.Disposables;
using Serilog;

namespace Plugin.Extension
{
    /// <summary>
    /// Расширение <see cref="CompositeDisposable"/>.
    /// </summary>
    public static class CompositeDisposableExtension
    {
        /// <summary>
        /// Создать операцию <typeparamref name="T"/> со своим <see cref="CompositeDisposable"/> и логгером и добавить её в композит.
        /// </summary>
        /// <param name="disposables">Композитный диспоузабл.</param>
        /// <param name="logger">Логгер.</param>
        public static void AddOperation<T>(this CompositeDisposable disposables, ILogger logger) where T : IDisposable
        {
            try
            {
                disposables.Add((T)Activator.CreateInstance(typeof(T), new CompositeDisposable(), logger));
            }
            catch (Exception e)
            {
                logger.Error(e, "Не удалось запустить операцию {Operation}: {ExMessage}", typeof(T).Name, e.Message);
            }
        }
    }
}
