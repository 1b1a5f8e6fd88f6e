/*
 * Shows the visible cancellation causes for an order and routes the chosen one to its detail
 * screen. The order service feeds the list live into DeliveryCancelCauses. NavigateToCause
 * searches that list by name and opens either the no-dish screen or the comment screen. The height
 * received from the previous screen is passed on unchanged.
 */
using CancelPlugin.App.Wpf.Model;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using Splat;
using DynamicData;
using DynamicData.Binding;
using CancelPlugin.App.Wpf.Interface;

namespace CancelPlugin.App.Wpf.ViewModel
{
    public class CauseCancelViewModel : ReactiveObject, IRoutableViewModel, IEnableLogger
    {
        private readonly CompositeDisposable _disposable;

        private readonly IOrderModel _order;

        [Reactive]
        public int OrderNumber { get; set; }

        [Reactive]
        public ObservableCollectionExtended<DeliveryCancelCauseDto> DeliveryCancelCauses { get; set; }

        [Reactive]
        public double Height { get; set; }

        public ICommand NavigateBackCommand => _navigateBack;

        public ICommand NavigateToCauseCommand => _navigateToCause;

        private readonly ReactiveCommand<Unit, IRoutableViewModel> _navigateBack;
        private readonly ReactiveCommand<string, IRoutableViewModel> _navigateToCause;

        public CauseCancelViewModel(IScreen screen, IOrderModel order, double actualHeight)
        {

            this.DeliveryCancelCauses = new ObservableCollectionExtended<DeliveryCancelCauseDto>();

            _disposable = new CompositeDisposable();
            _order = order;

            this.UrlPathSegment = $"/Cause?{order.OrderId}";

            this.HostScreen = screen;
            Height = actualHeight;

            this.WhenAnyValue(x => x.OrderNumber)
                    .Where(q => q != default(int))
                    .Subscribe(q =>
                    {
                        OrderNumber = q;
                    }).DisposeWith(_disposable);

            // Back is enabled only while the host router's stack holds at least one entry, and
            // this is re-checked whenever the stack count changes.
            var canNavigateBack = this.WhenAnyValue(x => x.HostScreen.Router.NavigationStack.Count)
                .Select(c => c > 0);

            _navigateBack = ReactiveCommand.CreateFromObservable(
                () => HostScreen.Router.NavigateBack.Execute(),
                canNavigateBack).DisposeWith(_disposable);

            _navigateToCause = ReactiveCommand.CreateFromObservable<string, IRoutableViewModel>(NavigateToCause).DisposeWith(_disposable);

            // Only causes with IsVisible set reach the bound collection. Because the reset
            // threshold is 25, a change set larger than that replaces the collection in one reset
            // instead of item by item. DisposeMany disposes items as they leave the source.
            PluginContext.OrderService.CauseListConnect()
                .Filter(q => q.IsVisible)
                .Bind(DeliveryCancelCauses, 25)
                .DisposeMany()
                .Subscribe().DisposeWith(_disposable);
        }

        private IObservable<IRoutableViewModel> NavigateToCause(string CauseName)
        {
            try
            {

                // Matching is by substring and the first match wins, so a partial CauseName picks
                // the first cause whose name contains it. No match throws, and a null CauseName or
                // a cause with a null Name also throws inside Contains.
                var cause = DeliveryCancelCauses.FirstOrDefault(q => q.Name.Contains(CauseName)) 
                    ?? throw new ArgumentException("Не удалось получить причину отмены из списка доступных", "cause");

                // Only a cause name containing "Блюда нет" leads to CauseNoDishViewModel; every
                // other match goes to CauseCommentViewModel.
                return cause.Name.Contains("Блюда нет")
                    ? HostScreen.Router.Navigate.Execute(new CauseNoDishViewModel(HostScreen, _order, cause, Height))
                    : HostScreen.Router.Navigate.Execute(new CauseCommentViewModel(HostScreen, _order, cause, Height));
            }
            catch (Exception e)
            {
                PluginContext.Logger.Warning(e, "При попытке перехода к делаям причины отказа, произошел сбой: {ExMessage}", e.Message);
                // Any failure is logged and answered with an empty observable, so the command
                // completes without navigating.
                return Observable.Empty<IRoutableViewModel>();
            }
        }

        public string UrlPathSegment { get; }

        public IScreen HostScreen { get; }
    }
}
