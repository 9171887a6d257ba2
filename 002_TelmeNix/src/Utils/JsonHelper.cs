using Newtonsoft.Json;

namespace TelmeNix.Utils
{
	/// <summary>
	/// Json工具
	/// </summary>
	class JsonHelper
	{
		/// <summary>
		/// Json 转换成 Object
		/// </summary>
		/// <typeparam name="T">待转换类型</typeparam>
		/// <param name="Json">Json字符串</param>
		/// <returns>对象</returns>
		public static T Json2Obj<T>(string Json)
		{
			// An empty or malformed string makes Newtonsoft throw; nothing is caught here.
			return JsonConvert.DeserializeObject<T>(Json);
		}

		/// <summary>
		/// Object 转换成 Json
		/// </summary>
		/// <typeparam name="T">待转换类型</typeparam>
		/// <param name="obj">对象</param>
		/// <returns>Json字符串</returns>
		public static string Obj2Json<T>(T obj)
		{
			return JsonConvert.SerializeObject(obj);
		}
	}
}
