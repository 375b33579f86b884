// Stand-in for the phone: does the phone's part in starting the app (creates App, navigates its
// root frame, runs the UI dispatcher), then prints what the screen shows, one element a line.
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using U.S.EmbassyPEData;
using static System.FormattableString;

namespace PhoneHost
{
    public static class Program
    {
        /// <summary>
        /// The one argument is the page to open, by default /MainPage.xaml, the page the phone opens first.
        /// </summary>
        public static int Main(string[] args)
        {
            try
            {
                var app = new App();
                app.RootFrame.Navigate(new Uri(args.Length > 0 ? args[0] : "/MainPage.xaml", UriKind.Relative));
                // The phone keeps running the UI dispatcher for as long as the app runs. Here the
                // run ends once nothing has been queued for two seconds, so work the page queues
                // after that never runs and is never printed.
                Deployment.Current.Dispatcher.RunUntilIdle(TimeSpan.FromSeconds(2));
                if (Application.Current.RootVisual == null)
                    Console.WriteLine("Nothing is shown.");
                else
                    Print(Application.Current.RootVisual, "");
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("Unhandled exception: " + e);
                return 1;
            }
        }

        static void Print(object element, string indent)
        {
            var line = new StringBuilder(indent + element.GetType().Name);
            var framework = element as FrameworkElement;
            if (framework != null && !string.IsNullOrEmpty(framework.Name))
                line.Append(" " + framework.Name);
            if (element is TextBlock)
                line.Append(" \"" + ((TextBlock)element).Text + "\"");
            var shape = element as Shape;
            if (shape != null && shape.Fill != null)
                line.Append(" fill " + ((SolidColorBrush)shape.Fill).Color);
            if (shape != null && shape.Stroke != null)
                line.Append(" stroke " + ((SolidColorBrush)shape.Stroke).Color);
            var rectangle = element as Rectangle;
            if (rectangle != null)
                line.Append(Invariant($" margin {rectangle.Margin.Left},{rectangle.Margin.Top},{rectangle.Margin.Right},{rectangle.Margin.Bottom} size {rectangle.Width}x{rectangle.Height}"));
            var l = element as Line;
            if (l != null)
                line.Append(Invariant($" ({l.X1},{l.Y1})-({l.X2},{l.Y2})"));
            if (((UIElement)element).Visibility == Visibility.Collapsed)
                line.Append(" (collapsed)");
            var page = element as PhoneApplicationPage;
            if (page != null)
            {
                var indicator = SystemTray.GetProgressIndicator(page);
                line.Append(Invariant($" [tray {(SystemTray.GetIsVisible(page) ? "visible" : "hidden")}, opacity {SystemTray.GetOpacity(page)}, "));
                line.Append(indicator == null ? "no indicator]" : "indicator \"" + indicator.Text + "\"]");
            }
            Console.WriteLine(line);

            if (element is Panel)
            {
                foreach (var child in ((Panel)element).Children)
                    Print(child, indent + "  ");
            }
            else if (element is ContentControl && ((ContentControl)element).Content != null)
            {
                Print(((ContentControl)element).Content, indent + "  ");
            }
        }
    }
}
