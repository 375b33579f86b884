// Stand-in for the air feed's server (www.airfeed.example/TwitterFeed/twitterdata.php): answers
// with the newest readings of a readings file, listening on 127.0.0.1 only. The app reaches it as
// its HTTP proxy, so the requests keep the feed's own URL.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace AirFeed
{
    /// <summary>
    /// One reading, under the feed's keys: date (MM-dd-yyyy), time (HH:mm), pmdata, api, evaluate.
    /// </summary>
    public class Reading
    {
        public string Date { get; set; }
        public string Time { get; set; }
        public string Pmdata { get; set; }
        public string Api { get; set; }
        public string Evaluate { get; set; }
    }

    public static class FeedServer
    {
        /// <summary>
        /// Reads the readings file and serves it on the port (0 takes a free one). Every request is
        /// printed.
        /// </summary>
        public static WebApplication Start(string readingsFile, int port)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            var app = builder.Build();
            var readings = Read(readingsFile);

            app.Use((context, next) =>
            {
                Console.WriteLine("[feed] GET " + context.Request.Path + context.Request.QueryString);
                return next(context);
            });
            // The newest number readings, newest first; simplepie=refresh reads the file again first.
            app.MapGet("/TwitterFeed/twitterdata.php", (int number, string simplepie = null) =>
            {
                if (simplepie == "refresh")
                    readings = Read(readingsFile);
                return readings.Take(number);
            });
            app.Start();
            return app;
        }

        static List<Reading> Read(string readingsFile)
        {
            return JsonSerializer.Deserialize<List<Reading>>(File.ReadAllText(readingsFile), JsonSerializerOptions.Web)
                .OrderByDescending(r => DateTime.ParseExact(r.Date + " " + r.Time, "MM-dd-yyyy HH:mm", CultureInfo.InvariantCulture))
                .ToList();
        }

        /// <summary>
        /// AirFeed READINGS.json PORT
        /// </summary>
        public static void Main(string[] args)
        {
            var app = Start(args[0], int.Parse(args[1]));
            Console.WriteLine("[feed] serving " + args[0] + " at " + app.Urls.First());
            app.WaitForShutdown();
        }
    }
}
