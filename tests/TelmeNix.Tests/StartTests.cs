using System.Collections.Generic;
using System.IO;
using Android.Views;
using Android.Widget;
using SvgLib;
using SvgLib.Elements;
using SvgLib.Framework;
using SvgLib.Framework.Enum;
using TelmeNix.Manager;
using Xunit;

namespace TelmeNix.Tests
{
    /// <summary>
    /// xUnit never runs tests of one collection side by side, so these tests can share the one
    /// started app and the ScreenManager and SvgManager singletons.
    /// </summary>
    [Collection("App")]
    public class StartTests
    {
        readonly AppFixture app;

        public StartTests(AppFixture app) { this.app = app; }

        /// <summary>
        /// The page label reads "current/total", so "1/2" is the first of two pages.
        /// </summary>
        static string PageNumber(Android.App.Activity a) => a.FindViewById<TextView>(Resource.Id.pageNum).Text;

        [Fact]
        public void WithoutExtrasTheWhiteboardStartsOnOnePageAsLargeAsTheScreen()
        {
            var main = app.Start().Main;
            Assert.IsType<MainActivity>(main);
            Assert.Equal("1/1", PageNumber(main));
            var surface = main.FindViewById(Resource.Id.content);
            Assert.Equal(WindowManagerImpl.ScreenWidth, surface.Width);
            Assert.Equal(WindowManagerImpl.ScreenHeight, surface.Height);
        }

        [Fact]
        public void TheScreenStackFinishesAndLetsGoOfTheActivityItPops()
        {
            var main = app.Start().Main;
            var screens = ScreenManager.Instance;
            // Starting the app does not put the activity on this stack; only the push below does,
            // so the pop has something to finish.
            Assert.False(screens.isExistActivity(main));
            screens.pushActivity(main);
            screens.popActivity();
            Assert.True(main.IsFinishing);
            Assert.False(screens.isExistActivity(main));
            // The stack is a singleton, so it is emptied here for the next test in the collection.
            screens.popAllActivity();
        }

        [Fact]
        public void AnExceptionOnTheMainThreadIsLoggedBeforeItEndsTheApp()
        {
            app.Start();
            // The throw runs only when RunPending drains the looper, and it still escapes there;
            // the log file must be written before that.
            new Android.OS.Handler().Post(() => throw new System.InvalidOperationException("stroke lost"));
            Assert.Throws<System.InvalidOperationException>(() => Android.OS.Looper.RunPending());
            Assert.Contains(Directory.GetFiles(MainView.LogPath, "*.log"), f => File.ReadAllText(f).Contains("stroke lost"));
        }

        [Fact]
        public void ResourceStartOpensTheDocumentAndHidesTheCloseButton()
        {
            // A manager of its own, so the check below can tell that the start replaced it.
            var m = SvgManager.Instance = SvgManager.GetNewInstance();
            SvgManagerTests.DrawStroke(m, 100, 100, 200, 150, 300, 120);
            m.CreatePolylineElement();
            // The page inserted with -1 becomes current, so the rectangle lands on page 2.
            m.OnInsertPage(-1, null);
            SvgManagerTests.DrawShape(m, OperationState.STATE_RECT, 100, 100, 300, 200);
            string file = Path.Combine(app.Storage, "lesson.tbk");
            m.Save(file);
            var saved = m.GuidListOfDocuments;

            // Opening is not waited for by Start, so the test polls the page label until both
            // pages show.
            var main = app.Start("--extra", "TB_IntentType=3", "--extra", "TB_IntentResource_Document=" + file).Main;
            Assert.True(AppFixture.WaitFor(() => PageNumber(main) == "1/2"));
            Assert.NotSame(m, SvgManager.Instance);
            // Equal page GUIDs show that the file saved above is the document that was opened.
            Assert.Equal(saved, SvgManager.Instance.GuidListOfDocuments);
            Assert.IsType<SvgPolyline>(Assert.Single(AppFixture.Elements(0)));
            Assert.IsType<SvgRect>(Assert.Single(AppFixture.Elements(1)));
            Assert.Equal(ViewStates.Invisible, main.FindViewById(Resource.Id.leftbtnquit).Visibility);
        }
    }
}
