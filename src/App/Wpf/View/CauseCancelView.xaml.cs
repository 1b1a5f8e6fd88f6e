/*
 * Code-behind for the cancel-cause step. While it is activated, it mirrors the ViewModel
 * dependency property into DataContext and wires ButtonBackNavigate to the view model's
 * NavigateBackCommand. Both bindings are disposed on deactivation.
 */
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using CancelPlugin.App.Wpf.ViewModel;
using ReactiveUI;

namespace CancelPlugin.App.Wpf.View
{
	public partial class CauseCancelView : UserControl, IViewFor<CauseCancelViewModel>
	{
		public CauseCancelViewModel ViewModel
		{
			get => (CauseCancelViewModel)GetValue(ViewModelProperty);
			set => SetValue(ViewModelProperty, value);
		}

		public static readonly DependencyProperty ViewModelProperty =
			DependencyProperty.Register(nameof(ViewModel), typeof(CauseCancelViewModel), typeof(CauseCancelView),
				new PropertyMetadata(null));

		/// <summary>
		/// ReactiveUI sets the view model through this untyped member; any non-null object that is
		/// not a CauseCancelViewModel throws InvalidCastException.
		/// </summary>
		object IViewFor.ViewModel
		{
			get => ViewModel;
			set => ViewModel = (CauseCancelViewModel)value;
		}

		public CauseCancelView()
		{
			InitializeComponent();
			this.WhenActivated(d =>
			{
				this.WhenAnyValue(x => x.ViewModel)
					.BindTo(this, v => v.DataContext)
					.DisposeWith(d);
				this.BindCommand(ViewModel, vm => vm.NavigateBackCommand,
						v => v.ButtonBackNavigate)
					.DisposeWith(d);
			});
		}
	}
}
