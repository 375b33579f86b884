/*
 * Tests drive the app as the phone would: build an App, navigate its root frame to a page, flush
 * the dispatcher where needed, then inspect the page. They cover the main page's chart bands, a
 * failed navigation, the loading page's overlay, and GlobalIndicator showing and hiding the system
 * tray progress indicator of whichever page is current. Open must run before App is built, so that
 * the proxy is in place for any feed request the app makes.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Shapes;
using Coding4Fun.Phone.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Xunit;

// The stand-in platform is process-wide (Application.Current, the one dispatcher), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace U.S.EmbassyPEData.Tests
{
    public class PhoneTests
    {
        /// <summary>
        /// Starts the app as the phone does and opens the page, with the feed's requests sent to
        /// the given address (by default a closed port).
        /// </summary>
        internal static App Open(string page, string feed = "http://127.0.0.1:9")
        {
            // Set before the App exists, so requests made afterwards without their own proxy go to
            // this address.
            WebRequest.DefaultWebProxy = new WebProxy(feed);
            var app = new App();
            app.RootFrame.Navigate(new Uri(page, UriKind.Relative));
            return app;
        }

        internal static void RunDispatcher()
        {
            // Called after steps whose effects are queued on the dispatcher, such as the
            // indicator's start and stop, so assertions see the result.
            Deployment.Current.Dispatcher.RunUntilIdle(TimeSpan.FromSeconds(1));
        }

        [Fact]
        public void LaunchShowsMainPageWithTheSixBands()
        {
            var app = Open("/MainPage.xaml");
            RunDispatcher();

            Assert.Same(app.RootFrame, app.RootVisual);
            var page = Assert.IsType<MainPage>(app.RootFrame.Content);
            var bands = ((Canvas)page.FindName("ChartCanvas")).Children.Cast<Rectangle>().ToList();
            // Each top plus its height gives 140 (0+140, 56+84, … 126+14), so all six bands share
            // one bottom edge and grow shorter upward.
            Assert.Equal(new double[] { 0, 56, 84, 98, 112, 126 }, bands.Select(r => r.Margin.Top));
            Assert.Equal(new double[] { 140, 84, 56, 42, 28, 14 }, bands.Select(r => r.Height));
            // The first, tallest band takes the last entry of colorlist, so colours are compared
            // in reverse.
            Assert.Equal(page.colorlist.AsEnumerable().Reverse(), bands.Select(r => ((SolidColorBrush)r.Fill).Color));
        }

        [Fact]
        public void MissingPageRaisesNavigationFailedOnly()
        {
            NavigationFailedEventArgs failed = null;
            // Built without Open, since this navigation never reaches a page that loads the feed.
            var app = new App();
            app.RootFrame.NavigationFailed += (s, e) => failed = e;

            app.RootFrame.Navigate(new Uri("/Missing.xaml", UriKind.Relative));

            Assert.Equal("/Missing.xaml", failed.Uri.OriginalString);
            // The frame becomes the root visual only after a successful navigation, as the first
            // test checks.
            Assert.Null(app.RootVisual);
            Assert.Null(app.RootFrame.Content);
        }

        [Fact]
        public void TestLoadingOpensWithItsOverlay()
        {
            var app = Open("/TestLoading.xaml");

            var page = Assert.IsType<TestLoading>(app.RootFrame.Content);
            // Checked without running the dispatcher, so the overlay is visible straight after
            // navigation.
            Assert.Equal(Visibility.Visible, ((ProgressOverlay)page.FindName("progressOverlay")).Visibility);
            Assert.Equal("加载", ((TextBlock)page.FindName("PageTitle")).Text);
        }

        [Fact]
        public void GlobalIndicatorShowsAndHidesTheTrayOfTheCurrentPage()
        {
            var app = Open("/TestLoading.xaml");
            var first = app.RootFrame.Content as PhoneApplicationPage;
            app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            var page = (PhoneApplicationPage)app.RootFrame.Content;
            var indicator = SystemTray.GetProgressIndicator(page);
            Assert.NotNull(indicator);
            // Both pages hold the same indicator instance, so one object serves every page.
            Assert.Same(indicator, SystemTray.GetProgressIndicator(first));
            Assert.False(SystemTray.GetIsVisible(first));
            Assert.False(SystemTray.GetIsVisible(page));

            GlobalIndicator.Instance.StartBusy("正在加载");
            RunDispatcher();
            Assert.True(SystemTray.GetIsVisible(page));
            // Busy mode shows the tray at 0.1 opacity.
            Assert.Equal(0.1, SystemTray.GetOpacity(page));
            Assert.Equal("正在加载", indicator.Text);
            Assert.True(indicator.IsIndeterminate);
            Assert.True(indicator.IsVisible);

            GlobalIndicator.Instance.StopBusy();
            RunDispatcher();
            Assert.False(SystemTray.GetIsVisible(page));
            // Stopping clears the text as well as hiding the tray and indicator.
            Assert.Equal("", indicator.Text);
            Assert.False(indicator.IsVisible);
        }
    }
}
