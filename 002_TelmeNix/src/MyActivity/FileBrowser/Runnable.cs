/*
 * Adapts a parameterless C# delegate to Java's Runnable, for use with `Java.Lang.Thread`.
 */
namespace TelmeNix.MyActivity.FileBrowser
{
	public class Runnable:Java.Lang.Object, Java.Lang.IRunnable
	{
		private RunDelegate _delegate;

		public delegate void RunDelegate ();

		public Runnable(RunDelegate proc) { 
			_delegate = proc; 
		}

		public void Run ()
		{
			_delegate();
		}
	}
}
