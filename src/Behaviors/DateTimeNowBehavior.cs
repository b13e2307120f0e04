/*
 * Keeps the attached DateTimePicker showing the current time by setting its SelectedDate every
 * second until the behavior detaches.
 */
using System;
using System.Windows.Threading;
using MahApps.Metro.Controls;
using System.Windows.Interactivity;

namespace ALMENEX.Behaviors
{
	public class DateTimeNowBehavior : Behavior<DateTimePicker>
	{
		DispatcherTimer _dispatcherTimer;

		protected override void OnAttached()
		{
			base.OnAttached();
			// This constructor overload starts the timer immediately, so no Start call is needed.
			_dispatcherTimer = new DispatcherTimer(TimeSpan.FromSeconds(1), DispatcherPriority.DataBind,
				(sender, args) => AssociatedObject.SelectedDate = DateTime.Now, Dispatcher.CurrentDispatcher);
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			_dispatcherTimer.Stop();
		}
	}
}
