/*
 * Lets a storyboard run a bound command when an animation timeline ends. The timeline animates
 * nothing itself. Its constructor hooks Completed, and the handler reads Command and
 * CommandParameter at the moment the timeline completes. Both are dependency properties, so XAML
 * can bind them.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace CancelPlugin.App.Wpf.Helpers
{
    /// <summary>
    /// Хелпер вызова команды после анимации.
    /// </summary>
    public class CommandAfterAnimationHelper : AnimationTimeline
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        public CommandAfterAnimationHelper() 
        {
            // Subscribed in the constructor, so every instance, including copies produced through
            // CreateInstanceCore, carries its own handler.
            Completed += (_, _) =>
            {
                // A null Command, or one whose CanExecute returns false for the current parameter,
                // is skipped without error; the same parameter value is passed to both calls.
                if (Command != null && Command.CanExecute(CommandParameter))
                    Command.Execute(CommandParameter);
            };
        }

        /// <summary>
        /// Команда.
        /// </summary>
        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// Параметр команды.
        /// </summary>
        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        /// <inheritdoc />
        public override Type TargetPropertyType => typeof(object);

        /// <summary>
        /// Свойство "Команда" .
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(CommandAfterAnimationHelper),
                new PropertyMetadata(null));

        /// <summary>
        /// Свойство "Параметр команды".
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(CommandAfterAnimationHelper),
                new PropertyMetadata(null));

        /// <inheritdoc />
        protected override System.Windows.Freezable CreateInstanceCore() => new CommandAfterAnimationHelper();
    }
}
