// Заглушка Microsoft.Xaml.Behaviors.Wpf (пакет не раздаётся): поведения, которые присоединяются к элементу
// через Interaction.Behaviors и получают его DataContext для своих привязок.
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// Поведение элемента.
    /// </summary>
    public abstract class Behavior : Freezable
    {
        internal abstract void Attach(DependencyObject element);

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    /// <summary>
    /// Поведение элемента типа <typeparamref name="T"/>.
    /// </summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        internal override void Attach(DependencyObject element)
        {
            AssociatedObject = (T)element;
            OnAttached();
        }

        protected virtual void OnAttached()
        {
        }
    }

    /// <summary>
    /// Поведения одного элемента.
    /// </summary>
    public class BehaviorCollection : FreezableCollection<Behavior>
    {
        /// <summary>
        /// Removed behaviors are not detached here, and Behavior has no OnDetaching. The library,
        /// by contrast, detaches each behavior removed from the collection and calls its
        /// OnDetaching.
        /// </summary>
        public BehaviorCollection(DependencyObject element)
        {
            ((INotifyCollectionChanged)this).CollectionChanged += (_, e) =>
            {
                foreach (Behavior behavior in e.NewItems ?? Array.Empty<Behavior>())
                    behavior.Attach(element);
            };
        }
    }

    /// <summary>
    /// Присоединённое свойство Interaction.Behaviors.
    /// </summary>
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject element)
        {
            if (element.GetValue(BehaviorsProperty) is not BehaviorCollection behaviors)
            {
                behaviors = new BehaviorCollection(element);
                element.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }
}
