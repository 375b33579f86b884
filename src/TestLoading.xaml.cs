/*
 * A page with no behaviour of its own; the constructor only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.Runtime.Serialization.Json;
using Coding4Fun.Phone.Controls;


namespace U.S.EmbassyPEData
{
    public partial class TestLoading : PhoneApplicationPage
    {
        public TestLoading()
        {
            InitializeComponent();
        }
    }
}
