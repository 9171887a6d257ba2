// Stand-in for the Android platform API (Mono.Android): Java.Lang.Throwable and the exception types the project catches.
namespace Java.Lang
{
    public class Throwable : System.Exception
    {
        public Throwable() { }

        public Throwable(string message) : base(message) { }

        public Throwable(Throwable cause) : base(cause?.ToString(), cause) { }

        public Throwable Cause => InnerException as Throwable;

        public virtual void PrintStackTrace() => System.Console.Error.WriteLine(this);

        /// <summary>
        /// Prints .NET's ToString, whose trace lines differ from Java's format.
        /// </summary>
        public virtual void PrintStackTrace(Java.IO.PrintWriter s) => s.Println(ToString());
    }

    public class Exception : Throwable
    {
        public Exception() { }

        public Exception(string message) : base(message) { }

        public Exception(Throwable cause) : base(cause) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }

        public RuntimeException(string message) : base(message) { }

        public RuntimeException(Throwable cause) : base(cause) { }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message) { }
    }

    public class NumberFormatException : IllegalArgumentException
    {
        public NumberFormatException(string message) : base(message) { }
    }

    public class IllegalStateException : RuntimeException { }

    public class ClassCastException : RuntimeException { }

    public class Error : Throwable { }

    public class VirtualMachineError : Error { }

    public class OutOfMemoryError : VirtualMachineError { }
}
