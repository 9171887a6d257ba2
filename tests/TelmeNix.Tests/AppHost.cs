using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Launcher;
using SvgLib;
using SvgLib.Framework;
using Xunit;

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
