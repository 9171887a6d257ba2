/*
 * Fetches images and text over HTTP with WebRequest, logging failures instead of throwing them.
 */
using System;
using Java.Lang.Ref;
using System.IO;
using Android.Graphics;
using System.Net;

namespace TelmeNix.Utils
{
	/// <summary>
	/// 文件读取工具类
	/// </summary>
	class ReadFileHelper
	{
		/// <summary>
		/// 读取网络资源图片
		/// </summary>
		/// <param name="url">网址</param>
		/// <returns>图片Bitmap</returns>
		public static Bitmap GetHttpBitmap(string url)
		{
			Bitmap HttpBitmap = null;
			try
			{
				var httpRequest = WebRequest.Create(url);
				using (var httpResponse = httpRequest.GetResponse().GetResponseStream())
				{
					using (var buffer = new BufferedStream(httpResponse))
					{
						Android.Graphics.BitmapFactory.Options options = new Android.Graphics.BitmapFactory.Options();
						// Decodes at one eighth of each side, one sixty-fourth of the pixels, so a
						// 1600 by 1200 image comes back as 200 by 150.
						options.InSampleSize = 8;
						HttpBitmap = (Bitmap)new SoftReference(Android.Graphics.BitmapFactory.DecodeStream(buffer, null, options)).Get();
						buffer.Flush();
						httpResponse.Flush();
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log2File(String.Format("参数：{0}", url));
				LogUtil.Log2File(ex.Message + "\r\n" + ex.StackTrace);
			}
			// Null when the request or decode fails; the URL and the error are logged.
			return HttpBitmap;
		}

		/// <summary>
		/// 读取网络资源文本
		/// </summary>
		/// <param name="FileUri">网址</param>
		/// <returns>文本字符串</returns>
		public static string GetNetFileContext(string FileUri)
		{
			string context = "";
			LogUtil.Log2File(String.Format("下载文件：{0}", FileUri));
			// Makes up to three attempts, stopping at the first non-empty body. An empty body or
			// an exception moves on to the next try, and the empty string comes back if all three
			// fail.
			for (int i = 0; i < 3; i++)
			{
				try
				{
					var httpRequest = WebRequest.Create(FileUri);
					// A null proxy sends the request directly instead of through the system proxy.
					httpRequest.Proxy = null;
					using (var httpResponse = httpRequest.GetResponse().GetResponseStream())
					{
						using (var buffer = new BufferedStream(httpResponse))
						{
							using (var reader = new StreamReader(buffer))
							{
								context = reader.ReadToEnd();
								buffer.Flush();
								httpResponse.Flush();
							}
						}
					}
					if (!string.IsNullOrEmpty(context))
						break;
					else
						LogUtil.Log2File(String.Format("下载内容：{0}", context));
				}
				catch (Exception ex)
				{
					LogUtil.Log2File(ex.Message + "\r\n" + ex.StackTrace);
				}
			}
			return context;
		}
	}
}
