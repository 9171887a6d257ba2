using TelmeNix.Utils;

namespace TelmeNix
{
	/// <summary>
	/// Swipe on the page-number bar: to the left goes to the next page, to the right to the
	/// previous one, as the page_next and page_pre taps do.
	/// </summary>
	public class MyGestureListener : GestureListener
	{
		private MainActivity activity;

		public MyGestureListener(MainActivity activity)
			: base(activity)
		{
			this.activity = activity;
		}

		public override bool left()
		{
			activity.OnClick(activity.FindViewById(Resource.Id.page_next));
			return true;
		}

		public override bool right()
		{
			activity.OnClick(activity.FindViewById(Resource.Id.page_pre));
			return true;
		}
	}
}
