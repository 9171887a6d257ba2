// Stand-in for the Android launcher and the touch screen: starts the app, then plays the commands read from standard input.
namespace Launcher
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var host = new Host();
            host.Start(args);
            string line;
            while (host.Running && (line = System.Console.ReadLine()) != null) host.Execute(line);
            return host.ExitCode ?? 0;
        }
    }
}
