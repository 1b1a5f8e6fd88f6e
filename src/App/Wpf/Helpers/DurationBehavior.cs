/*
 * Shows in the attached TextBlock how far away a point in time lies, given as a Duration from now.
 * The text is recomputed when the block loads and whenever any dependency property of the behavior
 * changes after attachment. The choice of text rests on comparing calendar dates.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace CancelPlugin.App.Wpf.Helpers
{
    /// <summary>
    /// Поведение для элемента управления <see cref="TextBlock"/>.
    /// </summary>
    public class DurationBehavior : Behavior<TextBlock>
    {
        /// <summary>
        /// Продолжительность.
        /// </summary>
        public static readonly DependencyProperty DurationProperty =
            DependencyProperty.Register("Duration", typeof(TimeSpan), typeof(DurationBehavior),
                new PropertyMetadata(TimeSpan.Zero));

        /// <summary>
        /// Продолжительность.
        /// </summary>
        public TimeSpan Duration
        {
            get => (TimeSpan)GetValue(DurationProperty);
            set => SetValue(DurationProperty, value);
        }

        /// <inheritdoc />
        protected override void OnAttached()
        {
            base.OnAttached();
            // Covers values set before the block was attached or loaded, since OnPropertyChanged
            // does nothing while AssociatedObject is null.
            AssociatedObject.Loaded += (e, a) => UpdateControl();
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (AssociatedObject != null) UpdateControl();
        }

        /// <summary>
        /// Обновить элемент управления.
        /// </summary>
        private void UpdateControl()
        {
            // Dates come from the local clock; if the target falls on a date earlier than today,
            // none of the branches below matches and the text and font size keep their previous
            // values.
            var timeNow = DateTime.Now;
            var expected = timeNow.Add(Duration);
            // The same-day case shows Duration itself, not the target time: at 10:00 with 3h30m
            // the target is 13:30 today, giving "03:30" in the larger font.
            if (expected.Date == timeNow.Date)
            {
                AssociatedObject.Text = $"{Duration.Hours:00}:{Duration.Minutes:00}".ToUpper();
                AssociatedObject.FontSize = 28;
            }

            if (expected.Date == timeNow.Add(TimeSpan.FromDays(1)).Date)
            {
                AssociatedObject.Text = "завтра".ToUpper();
                AssociatedObject.FontSize = 22;
            }

            if (expected.Date == timeNow.Add(TimeSpan.FromDays(2)).Date)
            {
                AssociatedObject.Text = "послезавтра".ToUpper();
                AssociatedObject.FontSize = 22;
            }

            if (expected.Date > timeNow.Add(TimeSpan.FromDays(2)).Date)
            {
                // The day and month name here are formatted with the current culture before
                // upper-casing.
                AssociatedObject.Text = expected.Date.ToString("dd MMMM").ToUpper();
                AssociatedObject.FontSize = 22;
            }
        }
    }
}
