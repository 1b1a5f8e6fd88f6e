/*
 * Code-behind for a ReactiveUI view. While it is activated, it mirrors ViewModel into DataContext
 * and two-way binds the view model's order number and height to the OrderNumber text and the
 * CancelCard height. All of these bindings are disposed on deactivation.
 */
using System.Reactive.Disposables;
using System.Windows.Controls;
using CancelPlugin.App.Wpf.ViewModel;
using ReactiveUI;

namespace CancelPlugin.App.Wpf.View
{
	public partial class CancelAnimationView : UserControl, IViewFor<CancelAnimationViewModel>
	{
		public CancelAnimationView()
		{
			InitializeComponent();
			this.WhenActivated(d =>
			{
				this.WhenAnyValue(vm => vm.ViewModel)
					.BindTo(this, v => v.DataContext)
					.DisposeWith(d);
				this.Bind(ViewModel, vm => vm.OrderNumber,
						v => v.OrderNumber.Text)
					.DisposeWith(d);
				this.Bind(ViewModel, vm => vm.Height,
						v => v.CancelCard.Height)
					.DisposeWith(d);
			});
		}

		public CancelAnimationViewModel ViewModel { get; set; }

		object IViewFor.ViewModel
		{
			get => ViewModel;
			// ReactiveUI assigns the view model through this untyped member, so any non-null value
			// of another type throws InvalidCastException.
			set => ViewModel = (CancelAnimationViewModel)value;
		}
	}
}
