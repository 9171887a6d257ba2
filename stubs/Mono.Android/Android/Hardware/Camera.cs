// Stand-in for the Android platform API (Mono.Android): Android.Hardware.Camera, a device stand-in with one back camera that delivers blank pictures.
using System.Collections.Generic;
using System.IO;
using Android.Graphics;
using Android.OS;
using Android.Views;
using SkiaSharp;

namespace Android.Hardware
{
    public enum CameraFacing
    {
        Back = 0,
    }

    public class Camera : Java.Lang.Object
    {
        public interface IShutterCallback : Runtime.IJavaObject
        {
            void OnShutter();
        }

        public interface IPictureCallback : Runtime.IJavaObject
        {
            void OnPictureTaken(byte[] data, Camera camera);
        }

        public interface IAutoFocusCallback : Runtime.IJavaObject
        {
            void OnAutoFocus(bool success, Camera camera);
        }

        public class CameraInfo : Java.Lang.Object
        {
            public CameraFacing Facing;
        }

        public class Size : Java.Lang.Object
        {
            public int Width;
            public int Height;

            internal Size(int width, int height) { Width = width; Height = height; }
        }

        public class Area : Java.Lang.Object
        {
            /// <summary>
            /// The rectangle and weight are dropped here; Android keeps them in the area's public
            /// fields.
            /// </summary>
            public Area(Rect rect, int weight) { }
        }

        public class Parameters : Java.Lang.Object
        {
            internal int PictureWidth = 640, PictureHeight = 480;
            readonly Dictionary<string, int> m_values = new Dictionary<string, int>();

            public virtual IList<Size> SupportedPictureSizes => new List<Size> { new Size(640, 480) };

            public virtual IList<string> SupportedFocusModes => new List<string> { "auto" };

            public virtual void SetPictureSize(int width, int height)
            {
                PictureWidth = width;
                PictureHeight = height;
            }

            public virtual ImageFormatType PictureFormat { get; set; } = ImageFormatType.Jpeg;

            public virtual string FocusMode { get; set; } = "auto";

            public virtual IList<Area> FocusAreas { get; set; }

            public virtual void Set(string key, int value) => m_values[key] = value;

            internal int Get(string key, int defValue) => m_values.TryGetValue(key, out int v) ? v : defValue;

            internal Parameters Copy()
            {
                var p = (Parameters)MemberwiseClone();
                foreach (var kv in m_values) p.m_values[kv.Key] = kv.Value;
                return p;
            }
        }

        static Camera s_open;

        Parameters m_parameters = new Parameters();
        bool m_previewing;

        Camera() { }

        public static int NumberOfCameras => 1;

        public static void GetCameraInfo(int cameraId, CameraInfo cameraInfo)
        {
            if (cameraId != 0) throw new Java.Lang.RuntimeException("Unknown camera ID");
            cameraInfo.Facing = CameraFacing.Back;
        }

        public static Camera Open()
        {
            lock (typeof(Camera))
            {
                if (s_open != null) throw new Java.Lang.RuntimeException("Fail to connect to camera service");
                return s_open = new Camera();
            }
        }

        public static Camera Open(int cameraId)
        {
            if (cameraId != 0) throw new Java.Lang.RuntimeException("Unknown camera ID");
            return Open();
        }

        public void Release()
        {
            // Later calls on a released camera still work here, while Android throws a
            // RuntimeException for them.
            lock (typeof(Camera)) if (s_open == this) s_open = null;
            m_previewing = false;
        }

        public virtual Parameters GetParameters() => m_parameters.Copy();

        /// <summary>
        /// Any size or mode is accepted; Android throws a RuntimeException from SetParameters for
        /// values the device rejects.
        /// </summary>
        public virtual void SetParameters(Parameters @params) => m_parameters = @params.Copy();

        public void SetPreviewDisplay(ISurfaceHolder holder) { }

        public void SetDisplayOrientation(int degrees) { }

        public void StartPreview() => m_previewing = true;

        public void StopPreview() => m_previewing = false;

        public void AutoFocus(IAutoFocusCallback cb)
        {
            if (!m_previewing) throw new Java.Lang.RuntimeException("autoFocus failed");
            new Handler().Post(() => cb.OnAutoFocus(true, this));
        }

        // As on a device: the preview stops, then shutter, raw and jpeg callbacks arrive in that order on the main looper.
        public void TakePicture(IShutterCallback shutter, IPictureCallback raw, IPictureCallback jpeg)
        {
            if (!m_previewing) throw new Java.Lang.RuntimeException("takePicture failed");
            m_previewing = false;
            int w = m_parameters.PictureWidth, h = m_parameters.PictureHeight, quality = m_parameters.Get("jpeg-quality", 90);
            new Handler().Post(() =>
            {
                shutter?.OnShutter();
                raw?.OnPictureTaken(null, this);
                if (jpeg == null) return;
                using (var frame = new SKBitmap(w, h))
                using (var ms = new MemoryStream())
                {
                    frame.Erase(SKColors.Black);
                    frame.Encode(ms, SKEncodedImageFormat.Jpeg, quality);
                    jpeg.OnPictureTaken(ms.ToArray(), this);
                }
            });
        }
    }
}
