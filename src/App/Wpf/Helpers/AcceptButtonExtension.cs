/*
 * Renders an order action button whose colours follow the order status and whose text and time
 * caption follow a time shift. Dependency property callbacks react to each change while the
 * element is alive, and a Loaded handler repeats the full layout once the element is in the tree.
 * The first ExpectedTime seen at load is kept in _dateTime as a fixed base, so each TimeTransfer
 * change recomputes ExpectedTime as base plus shift instead of adding to the last result. Setting
 * ExpectedTime in turn refreshes the HH:mm caption in AlterContent.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CancelPlugin.App.Wpf.Helpers
{
    public class AcceptButtonExtension : Button
    {
        /// <summary>
        /// Text shown, upper-cased, while TimeTransfer is zero; a null value leaves Content null.
        /// </summary>
        public static readonly DependencyProperty MainButtonTextProperty
            = DependencyProperty.Register
            (
                nameof(MainButtonText),
                typeof(string),
                typeof(AcceptButtonExtension),
                new PropertyMetadata
                (
                 null,
                 new PropertyChangedCallback(OnMainButtonTextChanged)
                )
            );

        /// <summary>
        /// Text shown, upper-cased, whenever TimeTransfer is non-zero.
        /// </summary>
        public static readonly DependencyProperty AlterButtonTextProperty
            = DependencyProperty.Register
            (
                nameof(AlterButtonText),
                typeof(string),
                typeof(AcceptButtonExtension),
                new PropertyMetadata
                (
                 null,
                 new PropertyChangedCallback(OnAlterButtonTextChanged)
                )
            );

        /// <summary>
        /// Its change callback rewrites AlterContent, so any assignment, including the one
        /// SourcePropertyChanged makes, updates the caption.
        /// </summary>
        public static readonly DependencyProperty ExpectedTimeProperty
            = DependencyProperty.Register
            (
                nameof(ExpectedTime),
                typeof(DateTime),
                typeof(AcceptButtonExtension),
                new PropertyMetadata
                (
                    default(DateTime),
                    new PropertyChangedCallback(OnExpectedTimeChanged)
                )
            );

        /// <summary>
        /// Shift added to the base time; zero selects the main text and any other value the
        /// alternate text.
        /// </summary>
        public static readonly DependencyProperty TimeTransferProperty
            = DependencyProperty.Register
            (
                nameof(TimeTransfer),
                typeof(TimeSpan),
                typeof(AcceptButtonExtension),
                new PropertyMetadata
                (
                    default(TimeSpan),
                    new PropertyChangedCallback(SourcePropertyChanged)
                )
            );

        /// <summary>
        /// Base time captured from ExpectedTime on the first Loaded where it is still
        /// default(DateTime); SourcePropertyChanged only recomputes ExpectedTime once it is set, so
        /// shifts applied before loading are handled by the Loaded handler instead.
        /// </summary>
        private DateTime _dateTime;

        /// <summary>
        /// Defaults to New, so a button with no binding starts green with black text.
        /// </summary>
        public static readonly DependencyProperty OrderStatusProperty
            = DependencyProperty.Register
            (
                nameof(OrderStatus),
                typeof(DeliveryOrderStatus),
                typeof(AcceptButtonExtension),
                new PropertyMetadata(DeliveryOrderStatus.New, new PropertyChangedCallback(OnSourceOrderChanged))
            );

        /// <summary>
        /// Has no change callback; it only stores the caption written by the Loaded handler and
        /// OnExpectedTimeChanged.
        /// </summary>
        public static readonly DependencyProperty AlterContentProperty
            = DependencyProperty.Register("AlterContent", typeof(object), typeof(AcceptButtonExtension),
                new PropertyMetadata(null));


        public string MainButtonText
        {
            get => (string)GetValue(MainButtonTextProperty);

            set => SetValue(MainButtonTextProperty, value);
        }

        public string AlterButtonText
        {
            get => (string)GetValue(AlterButtonTextProperty);

            set => SetValue(AlterButtonTextProperty, value);
        }

        public DateTime ExpectedTime
        {
            get => (DateTime)GetValue(ExpectedTimeProperty);

            set => SetValue(ExpectedTimeProperty, value);
        }

        public TimeSpan TimeTransfer
        {
            get => (TimeSpan)GetValue(TimeTransferProperty);

            set => SetValue(TimeTransferProperty, value);
        }

        public DeliveryOrderStatus OrderStatus
        {
            get => (DeliveryOrderStatus)GetValue(OrderStatusProperty);

            set => SetValue(OrderStatusProperty, value);
        }

        public object AlterContent
        {
            get => GetValue(AlterContentProperty);

            set => SetValue(AlterContentProperty, value);
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Loaded can fire again when the element re-enters the visual tree, so the handler
            // reapplies colours and text each time, while the guard below keeps the first base
            // time.
            Loaded += (_, _) =>
            {
                if (_dateTime == default)
                    _dateTime = ExpectedTime;

                // Change callbacks don't run for the registered default value, so a button left at
                // New gets its colours only here.
                switch (OrderStatus)
                {
                    case DeliveryOrderStatus.New:
                        Background = ColorBrush.Green;
                        BorderBrush = ColorBrush.Green;
                        Foreground = ColorBrush.Black;
                        break;
                    case DeliveryOrderStatus.Pending:
                        Background = ColorBrush.Orange;
                        BorderBrush = ColorBrush.White;
                        Foreground = ColorBrush.White;
                        break;
                    case DeliveryOrderStatus.Overdue:
                        Background = ColorBrush.Red;
                        BorderBrush = ColorBrush.White;
                        Foreground = ColorBrush.White;
                        break;
                    default:
                        // An enum value outside the three cases throws from inside the Loaded
                        // event.
                        throw new ArgumentOutOfRangeException($"Send unknown order status: {OrderStatus}");
                }

                Content = TimeTransfer == TimeSpan.Zero 
                    ? MainButtonText?.ToUpper()
                    : AlterButtonText?.ToUpper();

                // Example: base 14:00 and a 45-minute shift give the caption 14:45; the date part
                // is dropped.
                AlterContent = _dateTime.Add(TimeTransfer).ToString("HH:mm");
            };
        }

        private static void OnMainButtonTextChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            if (o is AcceptButtonExtension btn)
            {
                btn.MainButtonText = args.NewValue?.ToString();
            }
        }

        private static void OnAlterButtonTextChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            if (o is AcceptButtonExtension btn)
            {
                btn.AlterButtonText = args.NewValue?.ToString();
            }
        }

        private static void OnExpectedTimeChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            if (o is AcceptButtonExtension btn)
            {
                btn.ExpectedTime = (DateTime)args.NewValue;
                // Formats on a 24-hour clock, e.g. 09:30 or 21:05.
                btn.AlterContent = btn.ExpectedTime.ToString("HH:mm");
            }
        }

        /// <summary>
        /// Applies the status colours as soon as the bound status changes; for New this resets any
        /// orange set for a non-zero shift back to green.
        /// </summary>
        private static void OnSourceOrderChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            if (o is AcceptButtonExtension btn)
            {
                var status = (DeliveryOrderStatus)args.NewValue;

                switch (status)
                {
                    case DeliveryOrderStatus.New:
                        btn.Background = ColorBrush.Green;
                        btn.BorderBrush = ColorBrush.Green;
                        btn.Foreground = ColorBrush.Black;
                        break;
                    case DeliveryOrderStatus.Pending:
                        btn.Background = ColorBrush.Orange;
                        btn.BorderBrush = ColorBrush.White;
                        btn.Foreground = ColorBrush.White;
                        break;
                    case DeliveryOrderStatus.Overdue:
                        btn.Background = ColorBrush.Red;
                        btn.BorderBrush = ColorBrush.White;
                        btn.Foreground = ColorBrush.White;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException($"Send unknown order status: {status}");
                }

                btn.OrderStatus = (DeliveryOrderStatus)args.NewValue;
            }
        }

        /// <summary>
        /// Recomputes ExpectedTime, Content and, for New orders only, the colours whenever the
        /// shift changes. Example: base 12:00 and shift 00:20 give ExpectedTime 12:20 and the
        /// alternate text; setting the shift back to zero gives 12:00 again, since the shift always
        /// adds to the fixed base.
        /// </summary>
        private static void SourcePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            if (!(o is AcceptButtonExtension btn))
                return;

            btn.TimeTransfer = (TimeSpan)args.NewValue;

            // Skipped before the first Loaded, while the base is still default; the Loaded handler
            // then applies the shift itself.
            if (btn._dateTime != default)
                btn.ExpectedTime = btn._dateTime.Add(btn.TimeTransfer);

            if ((TimeSpan)args.NewValue == TimeSpan.Zero)
            {
                btn.Content = btn.MainButtonText?.ToUpper();

                // Pending and Overdue colours come from the status alone and are left as they are.
                if (btn.OrderStatus == DeliveryOrderStatus.New)
                {
                    btn.Background = ColorBrush.Green;
                    btn.BorderBrush = ColorBrush.Green;
                }
            }
            else
            {
                btn.Content = btn.AlterButtonText?.ToUpper();

                if (btn.OrderStatus == DeliveryOrderStatus.New)
                {
                    btn.Background = ColorBrush.Orange;
                    btn.BorderBrush = ColorBrush.Orange;
                }
            }
        }
    }
}
