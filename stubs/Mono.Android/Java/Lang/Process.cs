// Stand-in for the Android platform API (Mono.Android): Java.Lang Runtime, ProcessBuilder and Process over System.Diagnostics.Process.
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Java.Lang
{
    public abstract class Process : Object
    {
        public abstract Stream ErrorStream { get; }
        public abstract Stream InputStream { get; }
        public abstract Stream OutputStream { get; }

        public abstract int WaitFor();

        public abstract void Destroy();
    }

    sealed class OsProcess : Process
    {
        readonly System.Diagnostics.Process m_process;

        internal OsProcess(string[] command, string directory, bool mergeError)
        {
            var info = new ProcessStartInfo(mergeError ? "/bin/sh" : command[0])
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            if (directory != null) info.WorkingDirectory = directory;
            if (mergeError) foreach (string a in new[] { "-c", "exec \"$0\" \"$@\" 2>&1" }) info.ArgumentList.Add(a);
            foreach (string a in mergeError ? command : command.Skip(1)) info.ArgumentList.Add(a);
            try { m_process = System.Diagnostics.Process.Start(info); }
            catch (System.ComponentModel.Win32Exception e) { throw new Java.IO.IOException(e.Message); }
        }

        public override Stream ErrorStream => m_process.StandardError.BaseStream;
        public override Stream InputStream => m_process.StandardOutput.BaseStream;
        public override Stream OutputStream => m_process.StandardInput.BaseStream;

        public override int WaitFor()
        {
            m_process.WaitForExit();
            return m_process.ExitCode;
        }

        public override void Destroy()
        {
            if (!m_process.HasExited) m_process.Kill();
        }
    }

    public sealed class ProcessBuilder : Object
    {
        readonly string[] m_command;
        string m_directory;
        bool m_mergeError;

        public ProcessBuilder(params string[] command) { m_command = command; }

        public ProcessBuilder Directory(Java.IO.File directory)
        {
            m_directory = directory?.Path;
            return this;
        }

        public ProcessBuilder RedirectErrorStream(bool redirectErrorStream)
        {
            m_mergeError = redirectErrorStream;
            return this;
        }

        public Process Start() => new OsProcess(m_command, m_directory, m_mergeError);
    }

    public class Runtime : Object
    {
        static readonly Runtime s_runtime = new Runtime();

        public static Runtime GetRuntime() => s_runtime;

        /// <summary>
        /// Only spaces split the command here; Java's exec splits at any whitespace, tabs and
        /// newlines too.
        /// </summary>
        public virtual Process Exec(string prog) => new OsProcess(prog.Split(' ', System.StringSplitOptions.RemoveEmptyEntries), null, false);
    }
}
