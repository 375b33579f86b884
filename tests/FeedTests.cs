using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using AirFeed;
using Coding4Fun.Phone.Controls;
using Microsoft.AspNetCore.Builder;
using Xunit;
using static System.FormattableString;

namespace U.S.EmbassyPEData.Tests
{
    /// <summary>
    /// MainPage against the stand-in feed; the screen (toasts, the feed's request log) is the console.
    /// </summary>
    public class FeedTests : IDisposable
    {
        const string Toast = "[toast] 数据获取失败 / 请确保手机开启网络服务";
        /// <summary>
        /// The start of the current hour today: at 14:37 this is today at 14:00. A reading stamped
        /// with it is fresh to the page.
        /// </summary>
        static DateTime ThisHour
        {
            get { return DateTime.Today.AddHours(DateTime.Now.Hour); }
        }

        readonly string readingsFile = Path.GetTempFileName();
        readonly StringWriter screen = new StringWriter();
        /// <summary>
        /// Taken before the constructor swaps the console, so Dispose can put it back.
        /// </summary>
        readonly TextWriter console = Console.Out;
        WebApplication feed;

        public FeedTests()
        {
            Console.SetOut(screen);
        }

        public void Dispose()
        {
            Console.SetOut(console);
            if (feed != null)
                feed.StopAsync().Wait();
            File.Delete(readingsFile);
        }

        /// <summary>
        /// Hourly readings back from the newest, newest first, with these indexes.
        /// </summary>
        void WriteReadings(DateTime newest, params string[] apis)
        {
            // Reading i is stamped newest minus i hours and gets pmdata "i.5". For example, newest
            // 14:00 with indexes "120" and "80" gives 14:00/0.5/120, then 13:00/1.5/80. The
            // doubled braces are the JSON object's own braces.
            var entries = apis.Select((api, i) => Invariant($"{{\"date\":\"{newest.AddHours(-i):MM-dd-yyyy}\",\"time\":\"{newest.AddHours(-i):HH:mm}\",\"pmdata\":\"{i}.5\",\"api\":\"{api}\",\"evaluate\":\"\"}}"));
            // A running feed sees new contents only when a refresh request makes it read the file
            // again.
            File.WriteAllText(readingsFile, "[" + string.Join(",", entries) + "]");
        }

        MainPage OpenMainPage()
        {
            // A feed a test started earlier is reused, so it keeps the readings it loaded before
            // the file was rewritten.
            if (feed == null)
                feed = FeedServer.Start(readingsFile, 0);
            var app = PhoneTests.Open("/MainPage.xaml", feed.Urls.First());
            PhoneTests.RunDispatcher();
            return (MainPage)app.RootFrame.Content;
        }

        static string Text(MainPage page, string name)
        {
            return ((TextBlock)page.FindName(name)).Text;
        }

        static Color Fill(MainPage page)
        {
            return ((SolidColorBrush)((Rectangle)page.FindName("AQIRectangle")).Fill).Color;
        }

        static Visibility Shown(MainPage page, string name)
        {
            return ((UIElement)page.FindName(name)).Visibility;
        }

        int Requests(string query)
        {
            // Counts exact log lines, so the query must match as sent, with its parameter order. A
            // request with more parameters doesn't count for a shorter query.
            return screen.ToString().Split('\n').Count(l => l.Trim() == "[feed] GET /TwitterFeed/twitterdata.php?" + query);
        }

        [Fact]
        public void FreshReadingIsShownFromOneRequest()
        {
            WriteReadings(ThisHour, "120", "80", "160", "250", "30");

            var page = OpenMainPage();

            Assert.Equal(1, Requests("number=5"));
            Assert.DoesNotContain("simplepie", screen.ToString());
            Assert.Equal(ThisHour.ToString("HH:mm"), Text(page, "AirDateTime"));
            Assert.Equal("120", Text(page, "AQIText"));
            Assert.Equal("0.5", Text(page, "PMData"));
            Assert.Equal("对敏感群体有害", Text(page, "AQIEvaluate"));
            Assert.Equal(page.colorlist[2], Fill(page));
            Assert.Equal(Visibility.Visible, Shown(page, "updateTimesp"));
            Assert.Equal(Visibility.Collapsed, Shown(page, "progressOverlay"));
            var lines = ((Canvas)page.FindName("ChartCanvas")).Children.OfType<Line>().ToList();
            // Five readings give four segments with the newest on the right. x starts at 218 and
            // steps 54.5 (218 / 4) down to 0, and each line joins reading i to reading i + 1.
            Assert.Equal(new[] { 218, 163.5, 109, 54.5 }, lines.Select(l => l.X1));
            Assert.Equal(new[] { 163.5, 109, 54.5, 0 }, lines.Select(l => l.X2));
            // y is (500 - index) / 500 × 140, which puts 500 at the top. For example, index 120
            // gives 380 / 500 × 140 = 106.4.
            Assert.Equal(new[] { 380, 420, 340, 250 }.Select(v => v / 500.0 * 140), lines.Select(l => l.Y1));
            Assert.Equal(new[] { 420, 340, 250, 470 }.Select(v => v / 500.0 * 140), lines.Select(l => l.Y2));
            Assert.All(lines, l => Assert.Equal(Colors.Black, ((SolidColorBrush)l.Stroke).Color));
        }

        [Fact]
        public void StaleReadingIsReplacedByTheRefreshedOne()
        {
            WriteReadings(ThisHour.AddDays(-1), "40", "40", "40", "40", "40", "40");
            // Started before the rewrite below, so the first answer holds yesterday's stale
            // readings.
            feed = FeedServer.Start(readingsFile, 0);
            // Still a day old, but an hour newer. Only the refresh request makes the feed read
            // this file, and its 300 is what the page must end up showing.
            WriteReadings(ThisHour.AddDays(-1).AddHours(1), "300", "40", "40", "40", "40", "40");

            var page = OpenMainPage();

            Assert.Equal(1, Requests("number=5"));
            Assert.Equal(1, Requests("number=6&simplepie=refresh"));
            Assert.Equal("300", Text(page, "AQIText"));
            Assert.Equal("极不健康", Text(page, "AQIEvaluate"));
            // Four lines only: the first, stale answer was never bound.
            Assert.Equal(4, ((Canvas)page.FindName("ChartCanvas")).Children.OfType<Line>().Count());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void FeedDownOrErrorAnswerShowsTheToast(bool errorOnRefresh)
        {
            App app;
            if (errorOnRefresh)
            {
                WriteReadings(ThisHour.AddDays(-1), "40", "40", "40", "40", "40");
                feed = FeedServer.Start(readingsFile, 0);
                // The stale first answer makes the page ask for a refresh, and the feed then fails
                // to read this file.
                File.WriteAllText(readingsFile, "not readings");
                app = PhoneTests.Open("/MainPage.xaml", feed.Urls.First());
            }
            else
            {
                // No feed is started or passed in this case.
                app = PhoneTests.Open("/MainPage.xaml");
            }
            PhoneTests.RunDispatcher();

            var page = (MainPage)app.RootFrame.Content;
            Assert.Contains(Toast, screen.ToString());
            Assert.Equal(Visibility.Visible, Shown(page, "progressOverlay"));
            Assert.Equal(Visibility.Collapsed, Shown(page, "updateTimesp"));
        }

        [Theory]
        [InlineData("50", "良好", 0)]
        [InlineData("51", "中等", 1)]
        [InlineData("100", "中等", 1)]
        [InlineData("101", "对敏感群体有害", 2)]
        [InlineData("150", "对敏感群体有害", 2)]
        [InlineData("151", "不健康", 3)]
        [InlineData("200", "不健康", 3)]
        [InlineData("201", "极不健康", 4)]
        [InlineData("300", "极不健康", 4)]
        [InlineData("301", "有毒害", 5)]
        [InlineData("500", "有毒害", 5)]
        [InlineData("501", null, -1)]
        public void IndexFallsIntoItsBand(string api, string label, int band)
        {
            // The newest reading's index is the value under test; the four older readings are 0.
            WriteReadings(ThisHour, api, "0", "0", "0", "0");

            var page = OpenMainPage();

            Assert.Equal(label, Text(page, "AQIEvaluate"));
            // An index above 500 falls in no band: the label is null and the rectangle is gray.
            Assert.Equal(band < 0 ? Colors.Gray : page.colorlist[band], Fill(page));
        }

        [Theory]
        [InlineData(0)]
        [InlineData(3)]
        public void FewerThanFiveReadingsAreShownWithoutTheChartLine(int count)
        {
            // Zero readings write an empty array. In both cases the page finishes loading but
            // draws no line.
            WriteReadings(ThisHour, Enumerable.Repeat("40", count).ToArray());

            var page = OpenMainPage();

            Assert.Equal(Visibility.Collapsed, Shown(page, "progressOverlay"));
            Assert.Empty(((Canvas)page.FindName("ChartCanvas")).Children.OfType<Line>());
        }

        [Theory]
        [InlineData(0, 1)]
        [InlineData(1, 0)]
        public void ReadingCountsFromTheNextFullHour(int minute, int refreshes)
        {
            // From the last hour: hh:00 is stale after an hour; hh:01 counts from this hour, so is fresh.
            WriteReadings(ThisHour.AddHours(-1).AddMinutes(minute), "40", "40", "40", "40", "40");

            OpenMainPage();

            Assert.Equal(refreshes, Requests("number=6&simplepie=refresh"));
        }

        [Fact]
        public void IndexThatIsNoWholeNumberIsUnhandled()
        {
            WriteReadings(ThisHour, "12.5", "40", "40", "40", "40");
            feed = FeedServer.Start(readingsFile, 0);
            var app = PhoneTests.Open("/MainPage.xaml", feed.Urls.First());
            ApplicationUnhandledExceptionEventArgs unhandled = null;
            app.UnhandledException += (s, e) => unhandled = e;

            // Nothing marks the exception handled, so the FormatException comes out of the
            // dispatcher run after the handler has recorded it.
            Assert.Throws<FormatException>(() => PhoneTests.RunDispatcher());
            Assert.IsType<FormatException>(unhandled.ExceptionObject);
        }
    }
}
