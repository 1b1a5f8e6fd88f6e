namespace CancelPlugin.App.Wpf.Helpers
{
	/// <summary>
	/// Класс статусов заказа.
	/// </summary>
	public enum DeliveryOrderStatus
	{
		/// <summary>
		/// Новый.
		/// </summary>
		New,
		
		/// <summary>
		/// На предупреждении.
		/// </summary>
		Pending,
		
		/// <summary>
		/// Просрочен.
		/// </summary>
		Overdue
	}
}
