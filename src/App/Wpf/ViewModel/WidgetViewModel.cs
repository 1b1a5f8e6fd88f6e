/*
 * Shows a WidgetModel's orders and order counts in a WPF widget, along with a flag for whether the
 * widget is visible. The constructor does all the wiring. A DynamicData pipeline mirrors the
 * model's order list into OrderList, and WhenAnyValue/BindTo chains copy the model's counts into
 * reactive properties. Visibility is set both by RxWindowHelper.WidgetOpenStatus and by the button
 * command.
 */
using Autofac;
using CancelPlugin.App.Helpers;
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.Model;
using DynamicData;
using DynamicData.Binding;
using Plugin;
using Resto.Front.Api.UI;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;

namespace CancelPlugin.App.Wpf.ViewModel
{
    public class WidgetViewModel : ReactiveObject, IRoutableViewModel, IEnableLogger
    {
        /// <summary>
        /// Collects every subscription and the command so they can all be released together.
        /// </summary>
        private readonly CompositeDisposable _disposable;
        private readonly WidgetModel _model;

        private readonly ReactiveCommand<Unit, Unit> _widgetButtonCommand;
        public ICommand WidgetButtonCommand => _widgetButtonCommand;

        [Reactive]
        public bool WidgetIsVisibility { get; set; }

        [Reactive]
        public int CountOrder { get; set; }

        [Reactive]
        public int DeliveryOrderCount { get; set; }

        [Reactive]
        public int NewOrdersCount { get; set; }

        [Reactive]
        public int PendingOrdersCount { get; set; }

        [Reactive]
        public int OverdueOrdersCount { get; set; }

        [Reactive]
        public ObservableCollectionExtended<IOrderModel> OrderList { get; set; }

        public string UrlPathSegment => "ListOrders";
        public IScreen HostScreen { get; }

        /// <summary>
        /// HostScreen stays null when no screen is passed.
        /// </summary>
        public WidgetViewModel(IScreen screen = null)
        {
            _disposable = new CompositeDisposable();

            OrderList = new ObservableCollectionExtended<IOrderModel>();
            _model = new WidgetModel();

            HostScreen = screen;

            // Sorting ascending by CreateTimeOrder puts the oldest order first.
            // ObserveOnDispatcher comes before Bind so that OrderList, which the view binds to,
            // only changes on the UI thread. DisposeMany disposes items as they are removed from
            // the model list.
            _model.OrderList.Connect()
               .Sort(SortExpressionComparer<IOrderModel>.Ascending(t => t.CreateTimeOrder))
               .ObserveOnDispatcher()
               .Bind(OrderList)
               .DisposeMany()
               .Subscribe()
               .DisposeWith(_disposable);

            // Each chain pushes the current model value once and then pushes again on every
            // change.
            this.WhenAnyValue(x => x._model.CountOrder)
               .BindTo(this, x => x.CountOrder)
               .DisposeWith(_disposable);

            this.WhenAnyValue(x => x._model.CountOrder)
              .BindTo(this, x => x.DeliveryOrderCount)
              .DisposeWith(_disposable);

            this.WhenAnyValue(x => x._model.NewOrdersCount)
              .BindTo(this, x => x.NewOrdersCount)
              .DisposeWith(_disposable);

            this.WhenAnyValue(x => x._model.PendingOrdersCount)
               .BindTo(this, x => x.PendingOrdersCount)
               .DisposeWith(_disposable);

            this.WhenAnyValue(x => x._model.OverdueOrdersCount)
                .BindTo(this, x => x.OverdueOrdersCount)
                .DisposeWith(_disposable);

            // Whichever source writes last wins, so a new status value overrides a button toggle
            // and the reverse.
            RxWindowHelper.WidgetOpenStatus
               .Subscribe(s => WidgetIsVisibility = s)
               .DisposeWith(_disposable);

            // Flips the current flag, so false becomes true and true becomes false.
            _widgetButtonCommand = ReactiveCommand.Create(() =>
                                   {
                                       WidgetIsVisibility = !WidgetIsVisibility;
                                   }).DisposeWith(_disposable);
        }
    }
}
