using System;
using Java.Lang;

namespace TelmeNix
{
	/// <summary>
	/// 导学信息
	/// </summary>
	public class GuideInfo:Java.Lang.Object
	{
		/// <summary>
		/// 导学ID
		/// </summary>
		public string guidanceid;
		/// <summary>
		/// 学生ID
		/// </summary>
		public string userid;
		/// <summary>
		/// 网络地址
		/// </summary>
		public string url;
	}
}
