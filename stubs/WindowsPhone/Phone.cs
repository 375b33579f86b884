// Stand-in for Microsoft.Phone (the page frame, pages, the system tray and the application
// service) and Silverlight's navigation types on Windows Phone 7.1.
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(object content, Uri uri)
        {
            Content = content;
            Uri = uri;
        }

        public object Content { get; private set; }
        public Uri Uri { get; private set; }
    }

    /// <summary>
    /// Unlike the phone's, these args have no Cancel, so a Navigating handler can't stop the
    /// navigation.
    /// </summary>
    public class NavigatingCancelEventArgs : EventArgs
    {
        public NavigatingCancelEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; private set; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public NavigationFailedEventArgs(Uri uri, Exception exception)
        {
            Uri = uri;
            Exception = exception;
        }

        public Uri Uri { get; private set; }
        public Exception Exception { get; private set; }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : ContentControl
    {
    }

    public class PhoneApplicationFrame : ContentControl
    {
        public event EventHandler<NavigatingCancelEventArgs> Navigating;
        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        /// <summary>
        /// Creates the page (the x:Class) of the application's XAML that source names, such as
        /// "/MainPage.xaml", and shows it. With no such XAML only NavigationFailed is raised.
        /// </summary>
        public bool Navigate(Uri source)
        {
            var assembly = Application.Current.GetType().Assembly;
            var xaml = XamlLoader.Read(assembly, source.OriginalString.TrimStart('/'));
            if (xaml == null)
            {
                if (NavigationFailed != null)
                    NavigationFailed(this, new NavigationFailedEventArgs(source, new InvalidOperationException("No page at " + source)));
                return false;
            }
            if (Navigating != null)
                Navigating(this, new NavigatingCancelEventArgs(source));
            // Here the page is built and Navigated raised before Navigate returns, and no
            // OnNavigatedTo is called on the page. The phone navigates asynchronously and does
            // call OnNavigatedTo.
            Content = Activator.CreateInstance(assembly.GetType((string)xaml.Attribute(XamlLoader.X + "Class"), true));
            if (Navigated != null)
                Navigated(this, new NavigationEventArgs(Content, source));
            return true;
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public class ProgressIndicator
    {
        public string Text { get; set; }
        public bool IsIndeterminate { get; set; }
        public bool IsVisible { get; set; }
    }

    /// <summary>
    /// The tray's values are kept per page; a page's tray starts visible and opaque.
    /// </summary>
    public static class SystemTray
    {
        class Tray
        {
            public bool IsVisible = true;
            public double Opacity = 1;
            public ProgressIndicator ProgressIndicator;
        }

        static readonly ConditionalWeakTable<DependencyObject, Tray> trays = new ConditionalWeakTable<DependencyObject, Tray>();

        public static bool GetIsVisible(DependencyObject element)
        {
            return trays.GetOrCreateValue(element).IsVisible;
        }

        public static void SetIsVisible(DependencyObject element, bool isVisible)
        {
            trays.GetOrCreateValue(element).IsVisible = isVisible;
        }

        public static double GetOpacity(DependencyObject element)
        {
            return trays.GetOrCreateValue(element).Opacity;
        }

        public static void SetOpacity(DependencyObject element, double opacity)
        {
            trays.GetOrCreateValue(element).Opacity = opacity;
        }

        public static ProgressIndicator GetProgressIndicator(DependencyObject element)
        {
            return trays.GetOrCreateValue(element).ProgressIndicator;
        }

        public static void SetProgressIndicator(DependencyObject element, ProgressIndicator progressIndicator)
        {
            trays.GetOrCreateValue(element).ProgressIndicator = progressIndicator;
        }
    }

    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Created by App.xaml. The phone raises its four events; this stand-in phone raises none.
    /// </summary>
    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        public IdleDetectionMode UserIdleDetectionMode { get; set; }

#pragma warning disable CS0067
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;
#pragma warning restore CS0067
    }
}
