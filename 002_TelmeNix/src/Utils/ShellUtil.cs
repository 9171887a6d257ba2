using System;
using Java.Lang;
using System.Text;
using System.Collections.Generic;
using Java.IO;
using System.IO;

namespace TelmeNix.Utils
{
	/// <summary>
	/// C#版Shell工具类
	/// </summary>
	public class ShellUtil
	{
		private Process process = null;
		private DataOutputStream dos = null;
		/// <summary>
		/// A single shared instance, so one su process and one filter are shared by all callers.
		/// </summary>
		private static ShellUtil instance = new ShellUtil();
		/// <summary>
		/// When set, the filter applies to every later execCommand call until resetFilter() is
		/// called.
		/// </summary>
		private IStdoutFilter<string> mIStdoutFilter = null;
		
		/// <summary>
		/// 获取单例对象
		/// </summary>
		/// <returns></returns>
		public static ShellUtil getInstance() { return instance; }

		/// <summary>
		/// 设置标准输出过滤对象
		/// </summary>
		public void setFilter(IStdoutFilter<string> filter) { this.mIStdoutFilter = filter; }

		/// <summary>
		/// 重置过滤对象
		/// </summary>
		public void resetFilter() { this.mIStdoutFilter = null; }

		/// <summary>
		/// 获取root权限，进入root模式
		/// </summary>
		/// <returns></returns>
		public bool root()
		{
			try
			{
				this.process = Runtime.GetRuntime().Exec("su");
				byte[] buff = new byte[1024];
				// A granted su runs the echo and answers on stdout; a refused su exits, so stdout
				// closes with nothing read (or the write fails), which is a failed root attempt.
				process.OutputStream.Write(Encoding.UTF8.GetBytes("echo root\n"));
				process.OutputStream.Flush();
				int read_size = process.InputStream.Read(buff, 0, 1024);
				//出现超级用户提示
				if (read_size <= 0)
				{
					return false;
				}
				// The command stream is set only after a successful su start; rootCommand returns
				// false until then.
				this.dos = new DataOutputStream(process.OutputStream);
			}
			catch (System.Exception e) { return false; } //进入root模式失败
			return true;
		}

		/// <summary>
		/// 只能切换到root模式下才能执行命令，此操作将产生输出阻塞，建议单独起线程执行
		/// </summary>
		/// <param name="cmd">需执行的命令</param>
		/// <returns></returns>
		public bool rootCommand(string cmd)
		{
			if (this.dos != null)
			{
				try
				{
					// Each command is ended with a newline so the su shell runs it at once.
					this.dos.WriteBytes(cmd + "\n");
					this.dos.Flush();
				}
				catch (Java.IO.IOException e) { return false; }
				return true;
			}
			return false;
		}

		/// <summary>
		/// 退出 root模式
		/// </summary>
		/// <returns></returns>
		public bool rootRelease()
		{
			try
			{
				// Calling this before a successful root() throws on the null stream and returns
				// false.
				this.dos.WriteBytes("exit\n");
				this.dos.Flush();
				// Waits for the shell to exit after the "exit" command, so commands already sent
				// finish first.
				this.process.WaitFor();
			}
			catch (System.Exception e) { return false; }
			finally
			{
				try
				{
					// The process and stream are always destroyed, so root() has to be called
					// again before more root commands.
					if (this.process != null)
						this.process.Destroy();
					if (this.dos != null)
						this.dos.Close();
				}
				catch (System.Exception) { }
			}
			return true;
		}

		/// <summary>
		/// 执行cmd命令
		/// </summary>
		/// <param name="cmd">命令</param>
		/// <param name="workDir">工作路径（null表示当前路径）</param>
		/// <param name="isStdout">是否需要返回标准输出流</param>
		/// <returns>标准输出流</returns>
		public List<string> execCommand(string[] cmd, string workDir, bool isStdout)
		{
			List<string> lineArray = null;
			Process process = null;
			try
			{
				ProcessBuilder processBuilder = new ProcessBuilder(cmd);
				if (workDir != null)
					processBuilder.Directory(new Java.IO.File(workDir));
				// stderr is merged into stdout, so errors appear in the returned lines.
				processBuilder.RedirectErrorStream(true);
				process = processBuilder.Start();
				if (isStdout)
				{
					lineArray = new List<string>();
					handleStdout(lineArray, process);
				}
				else
					this.inputStream2Str(process.InputStream);
				process.WaitFor();
			}
			catch (System.Exception e)
			{
				lineArray = null;
				LogUtil.Log2File("ShellUtil execCommand\r\n" + e.Message + "\r\n" + e.StackTrace);
				if (process != null)
					process.Destroy();
			}
			// Null when isStdout is false or the command could not start or be read; the output is
			// read to its end and the process waited for.
			return lineArray;
		}

		/// <summary>
		/// 处置流
		/// </summary>
		/// <param name="lineArray">输出的标准流集合</param>
		/// <param name="process">使用exec调用产生的进程对象</param>
		private void handleStdout(List<string> lineArray, Process process)
		{
			System.IO.Stream inputStream = process.InputStream;
			if (this.mIStdoutFilter != null)
			{
				// Only line filters get per-line handling; any other filter gets the whole output
				// as one string.
				if (this.mIStdoutFilter is AbstractLineFilter)//如果是行字符处理器
				{
					BufferedReader br = new BufferedReader(new InputStreamReader(inputStream));
					string line = null;
					while ((line = br.ReadLine()) != null)
						if (!this.mIStdoutFilter.filter(line))
							lineArray.Add(this.mIStdoutFilter.handle());
					if (br != null)
						br.Close();
				}
				else//如果是缓冲字符处理器
					lineArray.Add(this.inputStream2Str(inputStream));
			}
			else
				lineArray.Add(this.inputStream2Str(inputStream));
			if (inputStream != null)
				inputStream.Close();
		}

		/// <summary>
		/// 从输入流中读取字符流到线程安全字符串缓冲区缓冲区中
		/// </summary>
		/// <param name="input"></param>
		/// <returns></returns>
		public string inputStream2Str(System.IO.Stream input)
		{
			StringBuffer sb = new StringBuffer();
			byte[] buf = new byte[4096];
			// One decoder for the whole stream keeps a character split between two reads whole.
			Decoder decoder = Encoding.UTF8.GetDecoder();
			char[] chars = new char[Encoding.UTF8.GetMaxCharCount(4096)];
			int len;
			// Reading stops at end of stream, so this blocks until the process closes its output.
			while ((len = input.Read(buf, 0, 4096)) > 0)
				sb.Append(new string(chars, 0, decoder.GetChars(buf, 0, len, chars, 0)));
			return sb.ToString();
		}
	}
}
