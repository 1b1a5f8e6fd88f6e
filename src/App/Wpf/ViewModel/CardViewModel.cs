/*
 * Acts as the routing host for an order card: setting a non-null order navigates to that order's
 * screen, and announcing a different order id resets the stack to its first screen. It also
 * registers itself as the IScreen and maps each routed view model to its view in the shared Splat
 * resolver.
 */
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive.Linq;
using System;
using Splat;
using System.Reactive.Disposables;

using CancelPlugin.App.Helpers;
using CancelPlugin.App.Wpf.View;
using CancelPlugin.App.Wpf.Interface;

namespace CancelPlugin.App.Wpf.ViewModel
{
    public class CardViewModel : ReactiveObject, IScreen
    {
        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        public RoutingState Router { get; }

        [Reactive]
        public IOrderModel Order { get;  set; }

        public CardViewModel()
        {
            RegisterParts(Locator.CurrentMutable);
            Router = new RoutingState();

            // Every non-null assignment pushes a new OrderViewModel; setting Order to null leaves
            // the stack as it is.
            this.WhenAnyValue(x => x.Order)
                .Where(q => q != null)
                .Subscribe(order => 
                {
                    Router.Navigate.Execute(new OrderViewModel(this, order));
                });                          

            RxOrderHelper.NavigateOrder
                .Where(q => q != Order?.OrderId)
                .Subscribe(id => {
                    PluginContext.Logger.Information("Execute navigate to {Id}", id);
                    // For example, a stack of OrderViewModel, CauseCancelViewModel and
                    // CauseCommentViewModel is cut back to just the OrderViewModel by
                    // NavigateAndReset with entry 0. An empty stack is skipped because index 0
                    // would not exist.
                    if (Router.NavigationStack.Count > 0)
                        Router.NavigateAndReset.Execute(Router.NavigationStack[0]);
                })
                .DisposeWith(_disposables);

            
        }

        private void RegisterParts(IMutableDependencyResolver dependencyResolver)
        {
            dependencyResolver.RegisterConstant(this, typeof(IScreen));

            // These are factories, so each resolve of a view builds a new instance.
            dependencyResolver.Register(() => new OrderView(), typeof(IViewFor<OrderViewModel>));
            dependencyResolver.Register(() => new CauseCancelView(), typeof(IViewFor<CauseCancelViewModel>));
            dependencyResolver.Register(() => new CauseCommentView(), typeof(IViewFor<CauseCommentViewModel>));
            dependencyResolver.Register(() => new CauseNoDishView(), typeof(IViewFor<CauseNoDishViewModel>));
            dependencyResolver.Register(() => new CancelAnimationView(), typeof(IViewFor<CancelAnimationViewModel>));
        }
    }
}
