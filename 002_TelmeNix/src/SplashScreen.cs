/*
 * Shows the SparkView layout briefly, then starts MainActivity for a result with this activity's
 * intent extras forwarded. It finishes with MainActivity's result code and data, so the splash's
 * caller receives them directly.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using TelmeNix;
using SvgLib;
using Android.Widget;
using Newtonsoft.Json;
using TraceBook.Entity;
using Android.Content;

namespace TelmeNix
{
    [Activity(Theme = "@style/Theme.Splash", MainLauncher = false, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class SplashScreen : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.SparkView);

            // The 800 ms delay keeps the splash visible before MainActivity starts.
            new Handler().PostDelayed(() =>
            {
                var intent = new Intent(this, typeof(MainActivity));
                intent.PutExtras(this.Intent);

                StartActivityForResult(intent,1000);
            }, 800);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // Reports the editor's result code and data.
            this.SetResult(resultCode, data);
            // Request code 1000 is never checked here; any result is relayed.
            base.OnActivityResult(requestCode, resultCode, data);
            this.Finish();
        }
    }
}
