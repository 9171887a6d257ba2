/*
 * Reacts to broadcast intents by showing or hiding the screen-lock view of the static
 * MainActivity.Instance. Any other action only produces the toast.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace TelmeNix
{
    [BroadcastReceiver]
    public class ScreenLockReceiver : BroadcastReceiver 
    {
        public override void OnReceive(Context context, Intent intent)
        {
            Toast.MakeText(context, "Received intent!", ToastLength.Short).Show();
            if (intent.Action == MainActivity.ACTION_SCREEN_LOCKED)
            {
                MainActivity.Instance.ScreenLock.Visibility = ViewStates.Visible;
            }
            else if(intent.Action == MainActivity.ACTION_SCREEN_UNLOCKED)
            {
                // Gone removes the overlay from layout rather than just hiding it.
                MainActivity.Instance.ScreenLock.Visibility = ViewStates.Gone;
            }
        }
    }
}
