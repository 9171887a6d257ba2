// Stand-in for the Android platform API (Mono.Android): Java.IO writers, readers and data streams over System.IO.
using System.IO;
using System.Text;

namespace Java.IO
{
    public abstract class Writer : Java.Lang.Object
    {
        public abstract void Write(string str);

        public virtual void Flush() { }

        public abstract void Close();
    }

    public class StringWriter : Writer
    {
        readonly StringBuilder m_text = new StringBuilder();

        public override void Write(string str) => m_text.Append(str);

        public override void Close() { }

        public override string ToString() => m_text.ToString();
    }

    public class PrintWriter : Writer
    {
        readonly Writer m_out;

        public PrintWriter(Writer wr) { m_out = wr; }

        public override void Write(string str) => m_out.Write(str);

        public void Println(string s) => m_out.Write(s + "\n");

        public override void Flush() => m_out.Flush();

        public override void Close() => m_out.Close();
    }

    public class OutputStreamWriter : Writer
    {
        readonly StreamWriter m_writer;

        public OutputStreamWriter(Stream @out, string charsetName)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            // An unknown charset name throws ArgumentException here, where Java throws
            // UnsupportedEncodingException.
            m_writer = new StreamWriter(@out, Encoding.GetEncoding(charsetName));
        }

        public override void Write(string str) => m_writer.Write(str);

        public override void Flush() => m_writer.Flush();

        public override void Close() => m_writer.Close();
    }

    public abstract class Reader : Java.Lang.Object
    {
        internal TextReader m_reader;

        public virtual void Close() => m_reader.Close();
    }

    public class InputStreamReader : Reader
    {
        public InputStreamReader(Stream @in) { m_reader = new StreamReader(@in); }
    }

    public class BufferedReader : Reader
    {
        public BufferedReader(Reader @in) { m_reader = @in.m_reader; }

        public virtual string ReadLine() => m_reader.ReadLine();
    }

    public class DataOutputStream : Java.Lang.Object
    {
        readonly Stream m_out;

        public DataOutputStream(Stream @out) { m_out = @out; }

        public void WriteBytes(string str)
        {
            foreach (char c in str) m_out.WriteByte((byte)c);
        }

        public virtual void Flush() => m_out.Flush();

        public virtual void Close() => m_out.Close();
    }

    public class DataInputStream : Java.Lang.Object
    {
        readonly Stream m_in;

        public DataInputStream(Stream @in) { m_in = @in; }

        public void ReadFully(byte[] dst)
        {
            // At end of stream this throws a plain IOException, where Java throws EOFException.
            try { m_in.ReadExactly(dst, 0, dst.Length); }
            catch (EndOfStreamException) { throw new IOException("EOF"); }
        }
    }

    public class IOException : Java.Lang.Exception
    {
        public IOException() { }

        public IOException(string message) : base(message) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }
}
