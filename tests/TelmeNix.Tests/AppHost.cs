using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Views;
using Launcher;
using SvgLib;
using SvgLib.Framework;
using Xunit;
using Color = System.Drawing.Color;

// The app and its platform keep static state (SvgManager.Instance, the activities, the windows): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelmeNix.Tests
{
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture> { }

    // Storage in a temporary folder, set before the app's classes load; each start goes through the launcher's Host after what is left of the last one is closed.
    public class AppFixture : IDisposable
    {
        public readonly string Storage = Directory.CreateTempSubdirectory("telmenix").FullName;

        public AppFixture() { System.Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", Storage); }

        // args as on the launcher's command line, e.g. "--extra", "TB_IntentType=3".
        public Host Start(params string[] args)
        {
            Close();
            var host = new Host();
            host.Start(args);
            return host;
        }

        // Runs the looper until the condition holds, for at most ms milliseconds.
        public static bool WaitFor(Func<bool> condition, int ms = 5000)
        {
            for (int i = 0; i < ms / 50 && !condition(); i++) Looper.RunFor(50);
            return condition();
        }

        // Launcher commands, and "dr x0 y0 x1 y1 [id]": a drag from one point to the other, on the page or on the named view.
        public static void Run(Host host, params string[] lines)
        {
            foreach (var line in lines)
            {
                var w = line.Split(' ');
                if (w[0] != "dr") { host.Execute(line); continue; }
                string on = w.Length > 5 ? " " + w[5] : "";
                host.Execute($"down {w[1]} {w[2]}{on}");
                host.Execute($"move {(int.Parse(w[1]) + int.Parse(w[3])) / 2} {(int.Parse(w[2]) + int.Parse(w[4])) / 2}");
                host.Execute("wait 20");
                host.Execute($"move {w[3]} {w[4]}");
                host.Execute($"up {w[3]} {w[4]}");
            }
        }

        // The screen's pixel as last drawn.
        public static Color Pixel(int x, int y) => Color.FromArgb(WindowManagerImpl.DrawScreen().GetPixel(x, y));

        public static bool Dark(Color c) => c.R + c.G + c.B < 200;

        // Serves the texts by path on 127.0.0.1 until disposed.
        public static HttpListener Serve(Dictionary<string, string> texts, out string root)
        {
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            root = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            var server = new HttpListener();
            server.Prefixes.Add(root);
            server.Start();
            Task.Run(async () =>
            {
                while (server.IsListening)
                {
                    var c = await server.GetContextAsync();
                    c.Response.OutputStream.Write(Encoding.UTF8.GetBytes(texts[c.Request.Url.AbsolutePath]));
                    c.Response.Close();
                }
            });
            return server;
        }

        // The elements of the page's top layer: the current page, or the page of that index.
        public static List<SvgElement> Elements(int page = -1) => Elements(page < 0 ? SvgManager.Instance.CurrentSvgDocument : SvgManager.Instance.GetPageSvgDoc(page));

        public static List<SvgElement> Elements(SvgDoc doc)
        {
            var list = new List<SvgElement>();
            for (SvgElement e = doc.GetSvgTopGroup().Child; e != null; e = e.Next) list.Add(e);
            return list;
        }

        // Dismisses the dialogs, finishes the activities and removes the windows still open.
        public static void Close()
        {
            while (Dialog.Current != null) Dialog.Current.Dismiss();
            foreach (var a in Activity.Running.Reverse().ToList()) a.Finish();
            foreach (var v in WindowManagerImpl.Windows) WindowManagerImpl.Instance.RemoveView(v);
            Looper.RunPending();
        }

        public void Dispose()
        {
            Close();
            Directory.Delete(Storage, true);
        }
    }
}
