using System;

namespace TelmeNix
{
	/// <summary>
	/// Timer task that runs the given action on each tick of its Java.Util.Timer.
	/// </summary>
	public class TimerScreenShotWorker : Java.Util.TimerTask
	{
		private Action action;

		public TimerScreenShotWorker(Action action)
		{
			this.action = action;
		}

		public override void Run()
		{
			action();
		}
	}
}
