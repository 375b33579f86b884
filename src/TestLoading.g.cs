// In the shape the phone's build generates from TestLoading.xaml.
namespace U.S.EmbassyPEData
{
    public partial class TestLoading : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.StackPanel TitlePanel;
        internal System.Windows.Controls.TextBlock ApplicationTitle;
        internal System.Windows.Controls.TextBlock PageTitle;
        internal System.Windows.Controls.Grid ContentPanel;
        internal Coding4Fun.Phone.Controls.ProgressOverlay progressOverlay;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/U.S.EmbassyPEData;component/TestLoading.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.TitlePanel = ((System.Windows.Controls.StackPanel)(this.FindName("TitlePanel")));
            this.ApplicationTitle = ((System.Windows.Controls.TextBlock)(this.FindName("ApplicationTitle")));
            this.PageTitle = ((System.Windows.Controls.TextBlock)(this.FindName("PageTitle")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.progressOverlay = ((Coding4Fun.Phone.Controls.ProgressOverlay)(this.FindName("progressOverlay")));
        }
    }
}
