/*
 * Shows the latest air reading and a five-point trend over coloured AQI bands. The constructor
 * paints the bands, then GetEntry requests five entries; its callback deserializes the JSON into
 * result and, on the UI thread, TestData checks how old the newest entry is. If it is stale,
 * updateForRefresh is set and GetLastData requests six entries, and that callback does the binding
 * instead; otherwise the first response is bound. BindUIElement fills the text and colour and
 * calls DrawChart, which reads the shared result field. Any failure caught in either callback
 * shows a toast.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Phone.Controls;
using System.Runtime.Serialization.Json;
using Coding4Fun.Phone.Controls;
using System.IO.IsolatedStorage;

namespace U.S.EmbassyPEData
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Format string whose {0} takes the number of entries requested.
        /// </summary>
        private string CnblogsUrl = "http://www.airfeed.example/TwitterFeed/twitterdata.php?number={0}";
        /// <summary>
        /// Set by TestData when the newest entry is stale; it decides which of the two callbacks
        /// binds the UI.
        /// </summary>
        private bool updateForRefresh = false;
        /// <summary>
        /// Chart size in pixels; AQI 0–500 maps onto the 140-pixel height.
        /// </summary>
        private double canvasHeight = 140;
        private double canvasWidth = 218;

        /// <summary>
        /// Band colours in AQIType order, so (int)AQIType indexes them.
        /// </summary>
        public List<Color> colorlist;
        /// <summary>
        /// The latest deserialized entries, with entry 0 treated as newest; each response replaces
        /// the list, and DrawChart reads it.
        /// </summary>
        public List<TwitterRssEntity> result { get; set; }

        public MainPage()
        {
            colorlist = new List<Color>()  
            {
                Color.FromArgb(255,0,228,0),
                Color.FromArgb(255,213,213,4),
                Color.FromArgb(255,255,126,0),
                Color.FromArgb(255,255,0,0),
                Color.FromArgb(255,175,3,88),
                Color.FromArgb(255,126,0,35)
            };
            InitializeComponent();
            // Each band spans from its AQI upper limit down to zero and is drawn over the previous
            // one, so only the strip between two limits stays visible; e.g. VUnhealthy starts at y
            // = 200/500*140 = 56 (AQI 300) with height 84, which leaves Toxic showing for AQI
            // 300–500.
            DrawRectangleInCanvas(new Point(0, Convert.ToDouble(0) / 500 * canvasHeight), canvasWidth, Convert.ToDouble(500) / 500 * canvasHeight, colorlist[(int)AQIType.Toxic]);
            DrawRectangleInCanvas(new Point(0, Convert.ToDouble(200) / 500 * canvasHeight), canvasWidth, Convert.ToDouble(300) / 500 * canvasHeight, colorlist[(int)AQIType.VUnhealthy]);
            DrawRectangleInCanvas(new Point(0, Convert.ToDouble(300) / 500 * canvasHeight), canvasWidth, Convert.ToDouble(200) / 500 * canvasHeight, colorlist[(int)AQIType.Unhealthy]);
            DrawRectangleInCanvas(new Point(0, Convert.ToDouble(350) / 500 * canvasHeight), canvasWidth, Convert.ToDouble(150) / 500 * canvasHeight, colorlist[(int)AQIType.Sensitive]);
            DrawRectangleInCanvas(new Point(0, Convert.ToDouble(400) / 500 * canvasHeight), canvasWidth, Convert.ToDouble(100) / 500 * canvasHeight, colorlist[(int)AQIType.Medium]);
            DrawRectangleInCanvas(new Point(0, Convert.ToDouble(450) / 500 * canvasHeight), canvasWidth, Convert.ToDouble(50) / 500 * canvasHeight, colorlist[(int)AQIType.Good]);

            // Starts the first asynchronous download; the UI is filled only when its callback
            // runs.
            GetEntry(5);
        }

        private void GetEntry(int count)
        {

            string url = String.Format(CnblogsUrl, count);
            var req = WebRequest.CreateHttp(url);
            // The request object travels as the async state so the callback can end it.
            req.BeginGetResponse(GetEntryCompleted, req);
        }

        private void GetEntryCompleted(IAsyncResult ar)
        {
            var req = ar.AsyncState as HttpWebRequest;

            try
            {

                if (req != null)
                {

                    // EndGetResponse rethrows any network or HTTP failure, which the catch below
                    // turns into a toast.
                    using (var resp = req.EndGetResponse(ar))
                    using (var stream = new StreamReader(resp.GetResponseStream()))
                    {
                        var json = stream.ReadToEnd();
                        var m = new MemoryStream(Encoding.UTF8.GetBytes(json));
                        var js = new DataContractJsonSerializer(typeof(List<TwitterRssEntity>));
                        result = (List<TwitterRssEntity>)js.ReadObject(m);

                        // Results arrive on a background thread, so the UI work is marshalled to
                        // the dispatcher.
                        Dispatcher.BeginInvoke(() =>
                        {
                            var model = result.FirstOrDefault();
                            if (model != null)
                            {
                                // TestData runs first because it may set updateForRefresh, which
                                // the check below reads in the same call.
                                TestData(model);
                            }
                            if (!updateForRefresh)
                            {
                                BindUIElement(result);
                            }
                        });
                    }

                }
            }
            catch (Exception)
            {
                Dispatcher.BeginInvoke(() =>
                {
                    ToastPrompt toast = new ToastPrompt { Title = "数据获取失败", Message = "请确保手机开启网络服务" };
                    toast.Show();
                });
            }
        }

        private void BindUIElement( List<TwitterRssEntity> result)
        {
            var model = result.FirstOrDefault();
            if (model != null)
            {
                AirDateTime.Text = model.Time;
                AQIText.Text = model.AQI;
                PMData.Text = model.PMData;
                // The branches follow the AQI breakpoints 50, 100, 150, 200, 300 and 500; a value
                // above 500 or below zero matches no branch and leaves the previous label and
                // colour.
                var dAQI = Convert.ToInt32(model.AQI);

                if (dAQI <= 50)
                {
                    AQIEvaluate.Text = "良好";
                    AQIRectangle.Fill = new SolidColorBrush(colorlist[(int)AQIType.Good]);
                }

                if (51 <= dAQI && dAQI <= 100)
                {
                    AQIEvaluate.Text = "中等";
                    AQIRectangle.Fill = new SolidColorBrush(colorlist[(int)AQIType.Medium]);
                }
                if (101 <= dAQI && dAQI <= 150)
                {
                    AQIEvaluate.Text = "对敏感群体有害";
                    AQIRectangle.Fill = new SolidColorBrush(colorlist[(int)AQIType.Sensitive]);
                }
                if (151 <= dAQI && dAQI <= 200)
                {
                    AQIEvaluate.Text = "不健康";
                    AQIRectangle.Fill = new SolidColorBrush(colorlist[(int)AQIType.Unhealthy]);
                }

                if (201 <= dAQI && dAQI <= 300)
                {
                    AQIEvaluate.Text = "极不健康";
                    AQIRectangle.Fill = new SolidColorBrush(colorlist[(int)AQIType.VUnhealthy]);
                }

                if (301 <= dAQI && dAQI <= 500)
                {
                    AQIEvaluate.Text = "有毒害";
                    AQIRectangle.Fill = new SolidColorBrush(colorlist[(int)AQIType.Toxic]);
                }
            }
            // These are shown, and the overlay hidden, only after binding, so the overlay covers
            // the page until data arrives.
            updateTimesp.Visibility = Visibility.Visible;
            progressOverlay.Hide();
            // Draws from the result field, not the parameter; in both calls here they are the same
            // list.
            DrawChart();
        }

        /// <summary>
        /// Plots the newest five readings from right to left. Points 0–4 are indexed directly, so
        /// with fewer than five entries no line is drawn.
        /// </summary>
        private void DrawChart()
        {
            var chartPointList = new List<Point>();
            double origin = 0.0;
            var data = result.Take(5);
            foreach (var item in data)
            {
                // x steps 54.5 pixels leftward per entry (218, 163.5, 109, 54.5, 0); y inverts
                // AQI, e.g. AQI 100 gives (500-100)/500*140 = 112.
                var loadPoint = new Point(canvasWidth - origin * (canvasWidth / 4), Convert.ToDouble(500 - Convert.ToInt32(item.AQI)) / 500 * canvasHeight);
                chartPointList.Add(loadPoint);
                origin++;
            }
            if (chartPointList.Count < 5)
            {
                return;
            }
            DrawLineInCanvas(chartPointList[0], chartPointList[1], Colors.Black, 3, false);
            DrawLineInCanvas(chartPointList[1], chartPointList[2], Colors.Black, 3, false);
            DrawLineInCanvas(chartPointList[2], chartPointList[3], Colors.Black, 3, false);
            DrawLineInCanvas(chartPointList[3], chartPointList[4], Colors.Black, 3, false);
        }

        private void DrawLineInCanvas(Point point, Point point2, Color color, int strokeThickness, bool isDash)
        {
            Line l = new Line();
            l.X1 = point.X; l.X2 = point2.X;
            l.Y1 = point.Y; l.Y2 = point2.Y;
            l.StrokeThickness = strokeThickness;
            l.Stroke = new SolidColorBrush(color);
            // The dash pattern is 4 units on and 2 off, measured in multiples of the stroke
            // thickness.
            if (isDash)
            {
                var doubleCollection = new DoubleCollection();
                doubleCollection.Add(4);
                doubleCollection.Add(2);
                l.StrokeDashArray = doubleCollection;
            }

            ChartCanvas.Children.Add(l);
        }

        private void DrawRectangleInCanvas(Point point, double width, double height, Color color)
        {
            // Positioned through Margin, offsetting from the canvas's top-left corner.
            var rect = new Rectangle
            {
                Width = width,
                Height = height,
                Margin = new Thickness { Top = point.Y, Left = point.X, Bottom = 0, Right = 0 },
                Fill = new SolidColorBrush(color)
            };

            ChartCanvas.Children.Add(rect);
        }

        private void TestData(TwitterRssEntity beijingAir)
        {
            var now = DateTime.Now;
            // Date is split on '-' and read as month-day-year; time is read as hours:minutes.
            // Non-numeric parts make Convert throw.
            var strDate = beijingAir.Date.Split('-');
            var date = strDate.Select(a => Convert.ToInt32(a)).ToArray();

            var strTime = beijingAir.Time.Split(':');
            var time = strTime.Select(a => Convert.ToInt32(a)).ToArray();

            DateTime modelTime = new DateTime(date[2], date[0], date[1], time[0], time[1], 0);

            // Rounds up to the next whole hour, e.g. 14:30 becomes 15:00, while 15:00 stays.
            if (modelTime.Minute > 0)
            {
                modelTime = modelTime.AddMinutes(-modelTime.Minute);
                modelTime = modelTime.AddHours(1);
            }

            // Stale when more than an hour has passed since that rounded time, e.g. 15:00 is stale
            // after 16:00.
            if (modelTime.AddHours(1) < now)
            {
                updateForRefresh = true;
                // Asks for six entries on the refresh query; that request's callback, not this
                // one's, then binds the UI.
                GetLastData(6);
            }

        }

        private void GetLastData(int count)
        {
            // Same feed as CnblogsUrl, with one extra query parameter.
            string url = "http://www.airfeed.example/TwitterFeed/twitterdata.php?number={0}&simplepie=refresh";
            var lastDataUrl = String.Format(url, count);
            var req = WebRequest.CreateHttp(lastDataUrl);
            req.BeginGetResponse(GetLastDataCompleted, req);
        }

        private void GetLastDataCompleted(IAsyncResult ar)
        {
            var req = ar.AsyncState as HttpWebRequest;
            try
            {
                if (req != null)
                {
                    using (var resp = req.EndGetResponse(ar))
                    using (var stream = new StreamReader(resp.GetResponseStream()))
                    {
                        var json = stream.ReadToEnd();
                        var m = new MemoryStream(Encoding.UTF8.GetBytes(json));
                        var js = new DataContractJsonSerializer(typeof(List<TwitterRssEntity>));
                        result = (List<TwitterRssEntity>)js.ReadObject(m);

                        Dispatcher.BeginInvoke(() =>
                        {
                            // Binds only when TestData flagged the refresh; in that case the first
                            // callback skipped binding.
                            if (updateForRefresh)
                            {
                                BindUIElement(result);
                            }
                        });
                    }
                }
            }
            catch (Exception)
            {
                Dispatcher.BeginInvoke(() =>
                {
                    ToastPrompt toast = new ToastPrompt { Title = "数据获取失败", Message = "请确保手机开启网络服务" };
                    toast.Show();
                });
            }
        }

    }   
}
