/*
 * Wraps one process-wide Android camera. `init` creates the single instance with a Context, and
 * `get` hands it out. Callers open the driver on a surface through `OpenDriver`, then start the
 * preview with the screen rotation. After that they ask for a still through `RequestPreviewFrame`,
 * which takes a JPEG, rebuilds it as a bitmap 720 pixels wide turned by the preview's rotation,
 * and posts it to the caller's Handler. The `degree` chosen in `StartPreview` is shared state
 * reused for that rotation, and `previewHandler` is kept only until one picture is delivered or
 * the preview stops.
 */
using System;
using Android.OS;
using Android.Content;
using Android.Hardware;
using Android.Views;
using Android.Graphics;
using Android.App;
using Java.Lang;

namespace TelmeNix.MyActivity.Camera
{
    public class CameraManager : Java.Lang.Object, Android.Hardware.Camera.IAutoFocusCallback
    {
        /// <summary>
        /// The single instance: it stays null until `init` runs, so `get` returns null before then.
        /// </summary>
        private static CameraManager cameraManager;
        private Android.Hardware.Camera camera;
        private Context context;
        /// <summary>
        /// Guards the preview calls: `StartPreview` runs only while this is false, and
        /// `StopPreview` and `RequestPreviewFrame` run only while it is true.
        /// </summary>
        private bool previewing;
        private Handler previewHandler;
        private int previewMessage;
        private Bitmap bitmap;
        private Bitmap resizedBitmap;
        private ProgressDialog alertDialog;
        /// <summary>
        /// Set by `StartPreview` and used both for the display orientation and for rotating each
        /// captured bitmap; an unmatched orientation keeps the previous value.
        /// </summary>
        private float degree;

        /// <summary>
        /// Only the first call creates the instance; later calls ignore the Context they pass.
        /// </summary>
        public static void init(Context context)
        {
            if (cameraManager == null)
            {
                cameraManager = new CameraManager(context);
            }
        }

        public static CameraManager get()
        {
            return cameraManager;
        }
        PictureCallback rawCallback = new PictureCallback((data, camera) =>
        {
            return;
        });

        public CameraManager()
        {
        }

        private CameraManager(Context context)
        {
            this.context = context;
            camera = null;
            previewing = false;
        }

        /// <summary>
        /// Returns null when the camera opened and was set up, and also when a camera is already
        /// held, in which case nothing is reopened. Otherwise it returns an error message.
        /// </summary>
        public string OpenDriver(ISurfaceHolder holder)
        {
            string errorMessage = null;
            if (camera == null)
            {
                // Open fails when the camera is in use and returns null when there is no back
                // camera; either way the cameras are searched.
                try { camera = Android.Hardware.Camera.Open(); }
                catch (Java.Lang.RuntimeException e) { errorMessage = e.Message; }
                if (camera == null)
                {
                    var cameraCount = 0;
                    var cameraInfo = new Android.Hardware.Camera.CameraInfo();
                    cameraCount = Android.Hardware.Camera.NumberOfCameras;
                    // Every back-facing index found is opened in turn and given a picture size.
                    for (var camIdx = 0; camIdx < cameraCount; camIdx++)
                    {
                        Android.Hardware.Camera.GetCameraInfo(camIdx, cameraInfo);
                        if (cameraInfo.Facing == CameraFacing.Back)
                        {
                            try
                            {
                                // The back camera found is opened by its index.
                                camera = Android.Hardware.Camera.Open(camIdx);
                                var parameters = camera.GetParameters();
                                // The first supported size is used when the list has more than one
                                // entry; otherwise 1280x768 is requested. `InitCamera` repeats the
                                // same rule.
                                if (parameters.SupportedPictureSizes != null
                                    && parameters.SupportedPictureSizes.Count > 1)
                                {
                                    var idx = 0;
                                    var size = parameters.SupportedPictureSizes[idx];
                                    parameters.SetPictureSize(size.Width, size.Height);
                                }
                                else
                                {
                                    parameters.SetPictureSize(1280, 768);
                                }
                                camera.SetParameters(parameters);
                            }
                            catch (Java.Lang.RuntimeException e)
                            {
                                // The failure is only printed, and `camera` may stay null, which
                                // sends control into the catch below.
                                e.PrintStackTrace();
                            }
                        }
                    }
                }

                // A setup failure, or no camera at all, releases the camera and returns the error
                // (the open's, if it failed); null means the camera is open.
                try
                {
					camera.SetPreviewDisplay(holder);
                    InitCamera();
                }
                catch (System.Exception ioe)
                {
                    CloseDriver();
                    return errorMessage ?? ioe.Message;
                }
            }
            return null;

        }

        /// <summary>
        /// Applies the same picture-size rule as `OpenDriver`, then JPEG output at quality 99
        /// through the raw "jpeg-quality" key. A throw from `SetParameters` here is caught by
        /// `OpenDriver`'s handler.
        /// </summary>
        private void InitCamera()
        {
            var parameters = camera.GetParameters();
            if (parameters.SupportedPictureSizes != null
                && parameters.SupportedPictureSizes.Count > 1)
            {
                var idx = 0;
                var size = parameters.SupportedPictureSizes[idx];
                parameters.SetPictureSize(size.Width, size.Height);
            }
            else
            {
                parameters.SetPictureSize(1280, 768);
            }
            parameters.PictureFormat = ImageFormatType.Jpeg;
			parameters.Set("jpeg-quality", 99);
            camera.SetParameters(parameters);
        }

        public void CloseDriver()
        {
            // Setting the field back to null after `Release` lets a later `OpenDriver` open the
            // camera again.
            if (camera != null)
            {
                camera.Release();
                camera = null;
            }
        }

        public void StartPreview(Android.Views.SurfaceOrientation ori)
        {
            if (camera != null && !previewing)
            {
                // Rotation0 and Rotation270 give 0 and Rotation90 and Rotation180 give 180, except
                // on two device strings that force 180. For example, Rotation90 sets 180, which
                // `RequestPreviewFrame` also applies to the picture.
                switch (ori)
                {
                    case SurfaceOrientation.Rotation0:
                        // The match is on the lowercased manufacturer plus model containing the
                        // lowercased device string.
                        if ((Build.Manufacturer + Build.Model).ToLower().Contains("intelTP-A33".ToLower()))
                        {
                            degree = 180.0f;
                        }
                        else
                        {
                            degree = 0f;
                        }
                        break;
                    case SurfaceOrientation.Rotation90:
                        degree = 180.0f;
                        break;
                    case SurfaceOrientation.Rotation180:
                        degree = 180;
                        break;
                    case SurfaceOrientation.Rotation270:
                        if ((Build.Manufacturer + Build.Model).ToLower().Contains("intelSP1089".ToLower()))
                        {
                            degree = 180.0f;
                            break;
                        }
                        degree = 0f;
                        break;
                    // Any other value leaves `degree` as it was from the last preview.
                    default:
                        break;
                }
                LogUtil.Log2File(string.Format("SurfaceOrientation {0} degree{1} \r\n", ori, degree));
                camera.StartPreview();
                // The orientation is applied after the preview has started, using the whole-number
                // degree.
                camera.SetDisplayOrientation((int)degree);
                previewing = true;
            }
        }

        public void StopPreview()
        {
            if (camera != null && previewing)
            {
                camera.StopPreview();
                // Clearing the handler makes a picture that arrives after the stop be dropped,
                // since the callback checks for it.
                previewHandler = null;
                previewing = false;
            }
        }

        /// <summary>
        /// Captures a full still with `TakePicture`, passing only a JPEG callback, and stores the
        /// target so the asynchronous result can be posted to it.
        /// </summary>
        public void RequestPreviewFrame(Handler handler, int message)
        {
            if (camera != null && previewing)
            {
                previewHandler = handler;
                previewMessage = message;
                LogUtil.Log2File("CameraManager RequestPreviewFrame \r\n" + message);
                camera.TakePicture(null, null, new PictureCallback((data, c) =>
                {
                    if (previewHandler != null)
                    {
                        try
                        {
                            BitmapFactory.Options option = new BitmapFactory.Options();
                            // With `InJustDecodeBounds` set, this first decode reads only the
                            // dimensions into `option`; the flag is then cleared for the real
                            // decode.
                            option.InJustDecodeBounds = true;
                            BitmapFactory.DecodeByteArray(data, 0, data.Length, option);
                            option.InJustDecodeBounds = false;
                            // The JPEG byte count is sent to the receiver as `Arg1`.
                            int len = data.Length;
                            option.InPreferredConfig = Bitmap.Config.Argb8888;
                            option.InPurgeable = true;
                            option.InInputShareable = true;
                            bitmap = BitmapFactory.DecodeByteArray(data, 0, data.Length, option);

                            // Scales to a width of 720 whatever the source size: a 2560x1920
                            // picture gives a scale of 0.28125 and becomes 720x540. A 180-degree
                            // rotation keeps that size.
                            float scale = 720f / bitmap.Width;
                            Matrix matrix = new Matrix();
                            matrix.PostScale(scale, scale);
                            matrix.PostRotate(degree);
                            var scaledBitmap = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
                            // The full-size decode is recycled once the scaled copy exists; the
                            // receiver of the message owns `scaledBitmap`.
                            bitmap.Recycle();
                            bitmap.Dispose();
                            option.Dispose();
                            matrix.Dispose();
                            // The message carries `previewMessage` as its What and the bitmap as
                            // its Obj.
                            var msg = previewHandler.ObtainMessage(previewMessage, scaledBitmap);
                            msg.Arg1 = len;
                            msg.SendToTarget();

                            // Clearing the handler makes one request yield at most one message.
                            previewHandler = null;
                            Java.Lang.JavaSystem.Gc();
                        }
                        catch (OutOfMemoryError oe)
                        {
                            // On either failure no message is sent and `previewHandler` is left
                            // set, so the caller receives nothing for this request.
                            Java.Lang.JavaSystem.Gc();
                            LogUtil.Log2File("CameraManager PictureCallback((data, c)\r\n" + oe.Message + "\r\n" + oe.StackTrace);
                            oe.PrintStackTrace();
                        }
                        catch (System.Exception e)
                        {
                            LogUtil.Log2File("CameraManager PictureCallback((data, c)\r\n" + e.Message + "\r\n" + e.StackTrace);
                        }
                    }
                }));

            }
        }


        /// <summary>
        /// Needs an open camera. It returns without doing anything when "auto" is not among the
        /// supported focus modes.
        /// </summary>
        public void RequestAutoFocus(Point pt)
        {
            if ((Build.Manufacturer + Build.Model).ToLower().Contains("YuanDao TP-A32")) //这款机型暂时处理不支持自动对焦的问题
            {
                return;
            }
            Android.Hardware.Camera.Parameters p = camera.GetParameters();
            if (!p.SupportedFocusModes.Contains("auto"))
            {
                return;
            }
            p.FocusMode = "auto";
            var areas = new System.Collections.Generic.List<Android.Hardware.Camera.Area>(1);
            // The focus rectangle spans from a quarter to three quarters of the display; a
            // 1280x800 display gives Rect(320, 200, 960, 600), with weight 1000.
            var width = MainActivity.Instance.MainView.windowManager.DefaultDisplay.Width / 4;
            var hegiht = MainActivity.Instance.MainView.windowManager.DefaultDisplay.Height / 4;
            if (width < 0)
            {
                width = 0;
            }
            if (hegiht < 0)
            {
                hegiht = 0;
            }
            areas.Add(new Android.Hardware.Camera.Area(new Android.Graphics.Rect(width, hegiht, 3 * width, 3 * hegiht), 1000));
            p.FocusAreas = areas;
            // A failure to apply the focus parameters is only logged, and autofocus is still
            // attempted.
            try
            {
                camera.SetParameters(p);
            }
            catch (System.Exception ex)
            {
                LogUtil.Log2File(ex.Message + "\r\n" + ex.StackTrace);
            }
            try
            {
                // Completion goes to `Fock`, whose handler does nothing, not to this class's
                // logging `OnAutoFocus`.
                camera.AutoFocus(new Fock());
            }
            catch (System.Exception ex)
            {
                LogUtil.Log2File(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Recycles whichever bitmaps are still held and not yet recycled; a second call finds them
        /// recycled and does nothing.
        /// </summary>
        public void DistoryBitmap()
        {
            if (bitmap != null && !bitmap.IsRecycled)
            {
                bitmap.Recycle();
            }
            if (resizedBitmap != null && !resizedBitmap.IsRecycled)
            {
                resizedBitmap.Recycle();
            }
        }

        public void OnAutoFocus(bool success, Android.Hardware.Camera camera)
        {
            LogUtil.Log2File("CameraManager  OnAutoFocus Callback((data, c)\r\n" + success);
        }

        private class Fock : Java.Lang.Object, Android.Hardware.Camera.IAutoFocusCallback
        {
            public void OnAutoFocus(bool success, Android.Hardware.Camera camera)
            {
            }
        }
    }
}
