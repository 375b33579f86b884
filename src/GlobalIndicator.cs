/*
 * Keeps one system-tray progress indicator shared by every page. App's constructor passes its root
 * frame to Initialize, which hooks navigation: each completed navigation attaches the indicator to
 * the new page and hides the tray, and each starting navigation resets a visible indicator.
 * StartBusy and StopBusy queue their work on the UI dispatcher, so any thread may call them, and
 * they act on the page reached last.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;


namespace U.S.EmbassyPEData
{
    public class GlobalIndicator
    {
        /// <summary>
        /// Created by Initialize or, lazily, by StartBusy; the same instance is attached to each
        /// page.
        /// </summary>
        ProgressIndicator _mangoIndicator;
        /// <summary>
        /// The last page reached by navigation; it is null until the first one arrives, or when the
        /// content isn't a phone page.
        /// </summary>
        PhoneApplicationPage CurrentPage;
       
        private GlobalIndicator()
        {
                
        }
        static GlobalIndicator _instance;
        public static GlobalIndicator Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance= new GlobalIndicator();
                }
                return _instance;
            }

        }

        public void Initialize(PhoneApplicationFrame frame)
        {
            _mangoIndicator = new ProgressIndicator();
            frame.Navigating += frame_Navigating;
            frame.Navigated += OnRootFrameNavigated;
        }

        void frame_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            // Only a visible indicator is reset; IsVisible itself stays set until StopBusy.
            if (_mangoIndicator!=null&&_mangoIndicator.IsVisible)
            {
                _mangoIndicator.Text = "";
                _mangoIndicator.IsIndeterminate = false;
               
            }
        }

        void OnRootFrameNavigated(object sender, NavigationEventArgs e)
        {
            var page = e.Content as PhoneApplicationPage;
            CurrentPage = page;
            if (page != null)
            {
                SystemTray.SetProgressIndicator(page, _mangoIndicator);
                SystemTray.SetIsVisible(page, false);
            }
        }


        public void StartBusy(string message="",bool isIndeterminate=true)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                if (_mangoIndicator==null)
                {
                    _mangoIndicator = new ProgressIndicator(); 
                }
                _mangoIndicator.Text = message;
                _mangoIndicator.IsIndeterminate = isIndeterminate;
                _mangoIndicator.IsVisible = true; 
                if (CurrentPage != null)
                {
                    SystemTray.SetIsVisible(CurrentPage, true);
                    // A near-transparent tray background lets the page show through beneath the
                    // indicator.
                    SystemTray.SetOpacity(CurrentPage, 0.1);
                }
            });

        }
        public void StopBusy()
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                _mangoIndicator.Text = "";
                _mangoIndicator.IsIndeterminate = false;
                _mangoIndicator.IsVisible = false; 
                if (CurrentPage != null)
                {
                    SystemTray.SetIsVisible(CurrentPage, false);
                    
                }
            });
        }

    }
}
