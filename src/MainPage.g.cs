// What Silverlight's build generates from MainPage.xaml (x:Class SilverlightApplication1.MainPage);
// nothing generates it here, so it is written by hand.
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace SilverlightApplication1
{
    public partial class MainPage : UserControl
    {
        internal RadTreeView treeView1;
        internal ListBox Log;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/SilverlightApplication1;component/MainPage.xaml", UriKind.Relative));
            this.treeView1 = ((RadTreeView)(this.FindName("treeView1")));
            this.Log = ((ListBox)(this.FindName("Log")));
        }
    }
}
