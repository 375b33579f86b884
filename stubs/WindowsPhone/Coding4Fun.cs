// Stand-in for the Coding4Fun phone toolkit's ProgressOverlay and ToastPrompt.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Coding4Fun.Phone.Controls
{
    public class ProgressOverlay : ContentControl
    {
        public void Hide()
        {
            Visibility = Visibility.Collapsed;
        }
    }

    /// <summary>
    /// Show puts the toast on the screen at once, which here is the console.
    /// </summary>
    public class ToastPrompt
    {
        public string Title { get; set; }
        public string Message { get; set; }

        public void Show()
        {
            Console.WriteLine("[toast] " + Title + " / " + Message);
        }
    }
}
