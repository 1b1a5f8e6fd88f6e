/*
 * Lets the user type a comment for a chosen cancellation cause and then publish the cancellation.
 * InputComment fills CauseComment from the on-screen keyboard while the widget is hidden. The
 * cancel command is enabled only once the comment is non-empty, and it sends the cause, order,
 * comment, host screen and height through RxOrderHelper.CancelOrder.
 */
using CancelPlugin.App.Helpers;
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.Model;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using Splat;
using VirtualKeyboardControl;

namespace CancelPlugin.App.Wpf.ViewModel
{
    public class CauseCommentViewModel : ReactiveObject, IRoutableViewModel, IEnableLogger
    {
        private readonly IOrderModel _order;
        private readonly CompositeDisposable _disposable = new CompositeDisposable();

        private readonly DeliveryCancelCauseDto _cause;
        public ICommand NavigateBack => _navigateBack;
        public ICommand CancelOrderCommand => _cancelOrder;

        [Reactive]
        public int OrderNumber { get; set; }

        [Reactive]
        public double Height { get; set; }

        [Reactive]
        public string CauseComment { get; set; }

        private readonly ReactiveCommand<Unit, IRoutableViewModel> _navigateBack;
        private readonly ReactiveCommand<Unit, Unit> _cancelOrder;

        public CauseCommentViewModel(IScreen screen, IOrderModel order, DeliveryCancelCauseDto cause, double actualHeight)
        {
            this.HostScreen = screen;
            _order = order;
            _cause = cause;

            OrderNumber = order.OrderNumber;
            Height = actualHeight;
            UrlPathSegment = $"/CauseComment?{order.OrderId}";

            _navigateBack = ReactiveCommand
                .CreateFromObservable(
                    () => HostScreen.Router.NavigateBack.Execute(),
                    this.WhenAnyValue(x => x.HostScreen.Router.NavigationStack.Count).Select(c=>c > 0))
                .DisposeWith(_disposable);

            // For example, a null or "" CauseComment keeps the command disabled, and typing "late"
            // enables it.
            _cancelOrder = ReactiveCommand.Create(CancelOrder, this.WhenAnyValue(x=>x.CauseComment).Select(x=>!string.IsNullOrEmpty(x)))
                .DisposeWith(_disposable);
        }

        public void InputComment()
        {
            RxWindowHelper.WidgetOpenStatus.OnNext(false);
            // Invoke runs the keyboard on the UI thread and blocks until it returns, so the widget
            // is reopened only after the text comes back. The current comment is passed to
            // ShowKeyboard, and its return value replaces it.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var keyboard = GetKeyboardService.GetKeyboard();
                CauseComment = keyboard.ShowKeyboard(CauseComment);
            });
            RxWindowHelper.WidgetOpenStatus.OnNext(true);
        }

        /// <summary>
        /// Nothing here navigates; the host screen and height travel in the message so that its
        /// subscriber has them.
        /// </summary>
        private void CancelOrder()
            => RxOrderHelper.CancelOrder.OnNext(new CancelCauseSub
            {
                CauseId = _cause.Id,
                OrderId = _order.OrderId,
                Comment = CauseComment,
                Screen = HostScreen,
                HeightControl = Height
            });

        public string UrlPathSegment { get; }

        public IScreen HostScreen { get; }
    }
}
