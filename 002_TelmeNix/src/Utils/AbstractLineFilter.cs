using System;

namespace TelmeNix.Utils
{
	public abstract class AbstractLineFilter : IStdoutFilter<String>
	{
		/// <summary>
		/// 读取一次流产生一个行字符串
		/// </summary>
		protected String line;

		/// <summary>
		/// 行字符串过滤
		/// </summary>
		/// <param name="line"></param>
		/// <returns></returns>
		protected abstract bool lineFilter(String line);

		/// <summary>
		/// 过滤上一次读取的字符流
		/// </summary>
		/// <param name="stdout">输入过滤对象</param>
		/// <returns></returns>
		public bool filter(String stdout)
		{
			// The raw line is stored before filtering so that handle() returns exactly the line
			// last passed to filter().
			this.line = stdout;
			// Subclasses return false to keep a line; ShellUtil adds a line to its output only
			// when this returns false.
			return this.lineFilter(stdout);
		}

		/// <summary>
		/// 处理过滤拿到的字符串
		/// </summary>
		/// <returns></returns>
		public String handle()
		{
			return this.line;
		}
	}
}
