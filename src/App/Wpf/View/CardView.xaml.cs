/*
 * Code-behind for an order card that passes an Order dependency property into a CardViewModel the
 * view creates itself. The property can be set through XAML bindings. While the view is activated,
 * ViewModel is mirrored into DataContext, non-null orders are copied into ViewModel.Order, and the
 * view model's Router drives the OrderNavigate host.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using CancelPlugin.App.Wpf.Model;
using CancelPlugin.App.Wpf.ViewModel;
using ReactiveUI;

namespace CancelPlugin.App.Wpf.View
{
	public partial class CardView : UserControl, IViewFor<CardViewModel>
	{
		public CardView()
		{
			InitializeComponent();
			// The view model is created before activation, so the first WhenAnyValue emission
			// already has a view model to put into DataContext and to receive the order.
			ViewModel = new CardViewModel();
			this.WhenActivated(d =>
			{
				this.WhenAnyValue(vm => vm.ViewModel)
					.BindTo(this, v => v.DataContext)
					.DisposeWith(d);
				// Null orders are filtered out, so clearing Order leaves the view model with the
				// last order it was given.
				this.WhenAnyValue(vm => vm.Order).Where(q => q != null).Subscribe(o => ViewModel.Order = o).DisposeWith(d);
				this.OneWayBind(ViewModel, vm => vm.Router,
						v => v.OrderNavigate.Router)
					.DisposeWith(d);
			});
		}

		public static readonly DependencyProperty ViewModelProperty =
			DependencyProperty.Register(nameof(ViewModel), typeof(CardViewModel), typeof(CardView),
				new PropertyMetadata(null));

		public static readonly DependencyProperty OrderProperty =
			DependencyProperty.Register(nameof(Order), typeof(OrderModel), typeof(CardView),
				new PropertyMetadata(null, OrderPropertyChange));

		public CardViewModel ViewModel
		{
			get => (CardViewModel)GetValue(ViewModelProperty);
			set => SetValue(ViewModelProperty, value);
		}

		object IViewFor.ViewModel
		{
			get => ViewModel;
			set => ViewModel = (CardViewModel)value;
		}

		public OrderModel Order
		{
			get => (OrderModel)GetValue(OrderProperty);
			set => SetValue(OrderProperty, value);
		}

		/// <summary>
		/// This is the change callback registered in OrderProperty's metadata. It logs every new
		/// value, using Serilog's @ operator to destructure the order object.
		/// </summary>
		private static void OrderPropertyChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is CardView c)
			{
				c.Order = (OrderModel)e.NewValue;
				PluginContext.Logger.Information("Set value: {@Value}", e.NewValue);
			}
		}
	}
}
