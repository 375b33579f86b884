// Stand-in for Silverlight's System.Windows core types on Windows Phone 7.1: elements hold their
// values, nothing is laid out or rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Interop;
using System.Windows.Threading;

namespace System.Windows
{
    public class DependencyObject
    {
        static readonly Dispatcher uiDispatcher = new Dispatcher();

        /// <summary>
        /// The one UI dispatcher, the same for every element.
        /// </summary>
        public Dispatcher Dispatcher
        {
            get { return uiDispatcher; }
        }
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
    }

    public class FrameworkElement : UIElement
    {
        /// <summary>
        /// The x:Name scope of the XAML this element was loaded from as a component.
        /// </summary>
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        public string Name { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public Thickness Margin { get; set; }

        public object FindName(string name)
        {
            object found;
            return Names.TryGetValue(name, out found) ? found : null;
        }
    }

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public struct Point
    {
        public Point(double x, double y) : this()
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Thickness
    {
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public class Deployment : DependencyObject
    {
        static readonly Deployment current = new Deployment();

        public static Deployment Current
        {
            get { return current; }
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        public Application()
        {
            Current = this;
            Host = new SilverlightHost();
            ApplicationLifetimeObjects = new List<object>();
        }

        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }
        public SilverlightHost Host { get; private set; }
        public IList ApplicationLifetimeObjects { get; private set; }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        internal void OnUnhandledException(ApplicationUnhandledExceptionEventArgs e)
        {
            var handler = UnhandledException;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Builds the XAML that resourceLocator names ("/Assembly;component/File.xaml", embedded in
        /// that assembly under its file name) onto the component.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            var parts = resourceLocator.OriginalString.TrimStart('/').Split(new[] { ";component/" }, StringSplitOptions.None);
            var xaml = XamlLoader.Read(Assembly.Load(parts[0]), parts[1]);
            if (xaml == null)
                throw new InvalidOperationException("No XAML resource at " + resourceLocator);
            XamlLoader.Load(component, xaml);
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public SilverlightHost()
        {
            Settings = new Settings();
        }

        public Settings Settings { get; private set; }
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}

namespace System.Windows.Threading
{
    /// <summary>
    /// One queue for the one UI thread: BeginInvoke may be called from any thread, and whoever
    /// plays the phone (the start program or a test) runs the queue with RunUntilIdle.
    /// </summary>
    public class Dispatcher
    {
        readonly System.Collections.Concurrent.BlockingCollection<Action> queue = new System.Collections.Concurrent.BlockingCollection<Action>();

        internal Dispatcher()
        {
        }

        public void BeginInvoke(Action a)
        {
            queue.Add(a);
        }

        /// <summary>
        /// Runs queued actions until none has come for the given time. An action's exception raises
        /// Application.UnhandledException and, unless a handler marks it handled, ends the run.
        /// </summary>
        public void RunUntilIdle(TimeSpan idle)
        {
            Action action;
            while (queue.TryTake(out action, idle))
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    var args = new ApplicationUnhandledExceptionEventArgs(ex, false);
                    if (Application.Current != null)
                        Application.Current.OnUnhandledException(args);
                    if (!args.Handled)
                        throw;
                }
            }
        }
    }
}
