// In the shape the phone's build generates from App.xaml.
namespace U.S.EmbassyPEData
{
    public partial class App : System.Windows.Application
    {
        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/U.S.EmbassyPEData;component/App.xaml", System.UriKind.Relative));
        }
    }
}
