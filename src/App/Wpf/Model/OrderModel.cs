using System;
using System.Collections.ObjectModel;
using System.Windows.Media;
using CancelPlugin.App.Wpf.Helpers;
using CancelPlugin.App.Wpf.Interface;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace CancelPlugin.App.Wpf.Model
{
    /// <inheritdoc cref="IOrderModel" />
    public class OrderModel : ReactiveObject, IOrderModel
    {
        /// <inheritdoc />
        [Reactive] public DeliveryOrderStatus Status { get; set; }

        /// <inheritdoc />
        [Reactive] public decimal OrderSum { get; set; }

        /// <inheritdoc />
        [Reactive] public string PaymentStatus { get; set; }

        /// <inheritdoc />
        [Reactive] public string DeliveryType { get; set; }

        /// <inheritdoc />
        [Reactive] public string DeliverySource { get; set; }

        /// <inheritdoc />
        [Reactive] public DateTime CreateTimeOrder { get; set; }

        /// <inheritdoc />
        [Reactive] public string DeliveryZone { get; set; }

        /// <inheritdoc />
        [Reactive] public string Comment { get; set; }

        /// <inheritdoc />
        [Reactive] public int OrderNumber { get; set; }

        /// <inheritdoc />
        [Reactive] public TimeSpan Duration { get; set; }

        /// <inheritdoc />
        [Reactive] public int StepTimeTransfer { get; set; }

        /// <inheritdoc />
        [Reactive] public Guid OrderId { get; set; }

        /// <inheritdoc />
        [Reactive] public ObservableCollection<OrderDishDto> DishList { get; set; } = new ObservableCollection<OrderDishDto>();

        /// <inheritdoc />
        [Reactive] public TimeSpan TimeTransfer { get; set; }

        /// <inheritdoc />
        [Reactive] public DateTime ExpectedDeliverTime { get; set; }

        /// <inheritdoc />
        [Reactive] public Brush CommentBackgroundBrush { get; set; }
    }
}
