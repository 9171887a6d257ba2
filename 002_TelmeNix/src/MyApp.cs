/*
 * Keeps the application context in a static field and in the AppDomain data slot "context", and
 * from OnCreate until Dispose writes each unhandled exception raised through AndroidEnvironment to
 * a timestamped file under MainView.LogPath.
 */
using System;
using System.IO;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Content;

using TraceBook.Entity;
using Android.Util;

namespace TelmeNix
{
	[Application(Name="telmeNix.TelmeNix", LargeHeap=true)]
	public class MyApp : Application
	{
		private static Context context;
		
		public MyApp(IntPtr javaReference, JniHandleOwnership transfer)
          	: base(javaReference, transfer)
        {
			// This runs at construction, before OnCreate.
			context = this.ApplicationContext;
			AppDomain.CurrentDomain.SetData("context", context);
        }
		
		public override void OnCreate ()
		{
			this.GetSystemService(Context.ActivityService);
			base.OnCreate ();
			AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;
		}

		private void AndroidEnvironment_UnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
		{
			// Colons in the long time become hyphens for the file name, and exceptions within the
			// same second are appended to one file; unlike CrashHandler, this does not create the
			// folder.
			StreamWriter sw = File.AppendText(MainView.LogPath + Java.IO.File.Separator + DateTime.Now.ToLongDateString() + DateTime.Now.ToLongTimeString().Replace(':','-') + ".log");
				sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
				sw.WriteLine(e.Exception.Message);
				sw.WriteLine(e.Exception.StackTrace);
				sw.WriteLine(e.Exception.Source);
				sw.Close();
		}
	
		protected override void Dispose (bool disposing)
		{
			// Unsubscribing stops the static event from referencing this instance after disposal.
			AndroidEnvironment.UnhandledExceptionRaiser -= AndroidEnvironment_UnhandledExceptionRaiser;
			base.Dispose (disposing);
		}
	}
}
