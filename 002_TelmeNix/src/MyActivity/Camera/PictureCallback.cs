/*
 * Adapts a C# delegate to Android's picture callback by forwarding each JPEG byte array and camera
 * to it.
 */
using System;
using Android.Hardware;

namespace TelmeNix.MyActivity.Camera
{
	public class PictureCallback:Java.Lang.Object, Android.Hardware.Camera.IPictureCallback
	{
		private OnPictureTakenDelegate _delegate;

		public delegate void OnPictureTakenDelegate (byte[] data, Android.Hardware.Camera camera); 

		public PictureCallback(OnPictureTakenDelegate proc) { 
			_delegate = proc; 
		}
		public void OnPictureTaken (byte[] data, global::Android.Hardware.Camera camera)
		{
			_delegate(data,camera);
		}
	}
}
