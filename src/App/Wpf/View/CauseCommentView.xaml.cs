/*
 * Code-behind for the comment step of an order cancellation. While it is activated, it binds the
 * back and cancel-order buttons to view model commands and keeps the order number and comment text
 * in two-way sync. It also calls InputComment on the view model whenever the comment field is
 * clicked. ViewModel is a dependency property, so it can also be supplied through a XAML binding.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CancelPlugin.App.Wpf.Model;
using CancelPlugin.App.Wpf.ViewModel;
using MahApps.Metro.Controls;
using ReactiveUI;

namespace CancelPlugin.App.Wpf.View
{
	public partial class CauseCommentView : UserControl, IViewFor<CauseCommentViewModel>
	{
		private void InputEvent(object sender, MouseButtonEventArgs e)
		{
			ViewModel.InputComment();
		}

		public CauseCommentView()
		{
			InitializeComponent();
			this.WhenActivated(d =>
			{
				this.WhenAnyValue(vm => vm.ViewModel)
					.BindTo(this, v => v.DataContext)
					.DisposeWith(d);
				this.BindCommand(ViewModel, vm => vm.NavigateBack,
						v => v.ButtonBackNavigate)
					.DisposeWith(d);
				this.BindCommand(ViewModel, vm => vm.CancelOrderCommand,
						v => v.ButtonCancelOrder)
					.DisposeWith(d);
				this.Bind(ViewModel, vm => vm.OrderNumber,
						v => v.OrderNumber.Text)
					.DisposeWith(d);
				this.Bind(ViewModel, vm => vm.CauseComment,
						v => v.CauseComment.Text)
					.DisposeWith(d);
				// handledEventsToo is true, so InputEvent still runs when the comment control has
				// already marked the mouse-down as handled.
				CauseComment.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(InputEvent), true);
			});
		}

		public static readonly DependencyProperty ViewModelProperty =
			DependencyProperty.Register(nameof(ViewModel), typeof(CauseCommentViewModel), typeof(CauseCommentView),
				new PropertyMetadata(null));

		public CauseCommentViewModel ViewModel
		{
			get => (CauseCommentViewModel)GetValue(ViewModelProperty);
			set => SetValue(ViewModelProperty, value);
		}


		object IViewFor.ViewModel
		{
			get => ViewModel;
			set => ViewModel = (CauseCommentViewModel)value;
		}
	}
}
