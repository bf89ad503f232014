// What Silverlight's build generates from App.xaml (x:Class SilverlightApplication1.App); nothing
// generates it here, so it is written by hand.
using System;
using System.Windows;

namespace SilverlightApplication1
{
    public partial class App : Application
    {
        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/SilverlightApplication1;component/App.xaml", UriKind.Relative));
        }
    }
}
