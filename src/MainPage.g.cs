// In the shape the phone's build generates from MainPage.xaml.
namespace U.S.EmbassyPEData
{
    public partial class MainPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.StackPanel TitlePanel;
        internal System.Windows.Controls.TextBlock PageTitle;
        internal System.Windows.Controls.Grid ContentPanel;
        internal System.Windows.Controls.StackPanel updateTimesp;
        internal System.Windows.Controls.TextBlock LabelDate;
        internal System.Windows.Controls.TextBlock AirDateTime;
        internal System.Windows.Shapes.Rectangle AQIRectangle;
        internal System.Windows.Controls.TextBlock AQIText;
        internal System.Windows.Controls.TextBlock AQIEvaluate;
        internal System.Windows.Controls.TextBlock PMData;
        internal System.Windows.Controls.Canvas ChartCanvas;
        internal Coding4Fun.Phone.Controls.ProgressOverlay progressOverlay;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/U.S.EmbassyPEData;component/MainPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.TitlePanel = ((System.Windows.Controls.StackPanel)(this.FindName("TitlePanel")));
            this.PageTitle = ((System.Windows.Controls.TextBlock)(this.FindName("PageTitle")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.updateTimesp = ((System.Windows.Controls.StackPanel)(this.FindName("updateTimesp")));
            this.LabelDate = ((System.Windows.Controls.TextBlock)(this.FindName("LabelDate")));
            this.AirDateTime = ((System.Windows.Controls.TextBlock)(this.FindName("AirDateTime")));
            this.AQIRectangle = ((System.Windows.Shapes.Rectangle)(this.FindName("AQIRectangle")));
            this.AQIText = ((System.Windows.Controls.TextBlock)(this.FindName("AQIText")));
            this.AQIEvaluate = ((System.Windows.Controls.TextBlock)(this.FindName("AQIEvaluate")));
            this.PMData = ((System.Windows.Controls.TextBlock)(this.FindName("PMData")));
            this.ChartCanvas = ((System.Windows.Controls.Canvas)(this.FindName("ChartCanvas")));
            this.progressOverlay = ((Coding4Fun.Phone.Controls.ProgressOverlay)(this.FindName("progressOverlay")));
        }
    }
}
