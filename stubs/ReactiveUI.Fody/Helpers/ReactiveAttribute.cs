// Заглушка ReactiveUI.Fody (пакет не раздаётся): атрибут, по которому ткач ReactiveUI.Fody делает свойство реактивным.
using System;

namespace ReactiveUI.Fody.Helpers
{
    /// <summary>
    /// Автосвойство <c>ReactiveObject</c>, сеттер которого ткач заменяет на <c>RaiseAndSetIfChanged</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ReactiveAttribute : Attribute
    {
    }
}
