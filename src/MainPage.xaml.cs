/*
 * Runs a demo that changes a RadTreeView's data every five seconds while keeping which nodes are
 * selected and expanded. Selection and expansion events record each node's pipe-separated path. A
 * timer then steps through four refreshes (add a family, remove one, rename members, rebind fresh
 * data), looks the saved paths up again after each one, and reselects or re-expands the nodes it
 * finds. The handlers and the timer share the tick counter and the two path lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Telerik.Windows;
using Telerik.Windows.Controls;

namespace SilverlightApplication1
{
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Which refresh the next tick performs, cycling from 1 to 4.
        /// </summary>
        int currentRefresh = 1;
        ObservableCollection<string> selectedItems = new ObservableCollection<string>();
        ObservableCollection<string> expandedItems = new ObservableCollection<string>();
        
        public MainPage()
        {
            InitializeComponent();
            // Passing true means these handlers also run for events the tree has already marked
            // handled.
            this.AddHandler(RadTreeViewItem.ExpandedEvent, new EventHandler<RadRoutedEventArgs>(Item_Expanded), true);
            this.AddHandler(RadTreeViewItem.SelectedEvent, new EventHandler<RadRoutedEventArgs>(Item_Selected), true); 
            DispatcherTimer timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(5);
            timer.Tick += new EventHandler(Timer_Tick);
            timer.Start();

        }

        private void Item_Expanded(object sender, RadRoutedEventArgs e)
        {
            RadTreeViewItem item = e.OriginalSource as RadTreeViewItem;
            if (item != null)
            {
                // Stores the node's path, such as "Simpsons|Bart", rather than the item itself, so
                // it still matches after the data is rebound to new objects with the same names.
                expandedItems.Add((item.DataContext as IPath).GetFullPath()); 
            }
        }

        private void Item_Selected(object sender, RadRoutedEventArgs e)
        {
            RadTreeViewItem item = e.OriginalSource as RadTreeViewItem;
            if (item != null)
            {
                selectedItems.Add((item.DataContext as IPath).GetFullPath()); 
            }
        }

        void Timer_Tick(object sender, EventArgs e)
        {
            string logMessage = string.Format("[{0}] Refreshing...", DateTime.Now.ToLongTimeString());
            Log.Items.Add(logMessage);

            // The first three refreshes change this bound collection in place; the fourth replaces
            // it.
            ObservableCollection<Family> families = treeView1.ItemsSource as ObservableCollection<Family>;
            if(currentRefresh == 1)
            { 
                // First refresh - add new data
                Refresh1(families);
                currentRefresh++;
            }
            else if (currentRefresh == 2)
            {
                // Second refresh - remove family with that name
                Refresh2(families);
                currentRefresh++;
            }
            else if (currentRefresh == 3)
            {
                // third refresh - change child names
                Refresh3(families);
                currentRefresh++;
            }
            else
            {
                // 4rd fresh - rebind data
                selectedItems.Clear(); 
                // Saved paths are cleared before rebinding, so no state is restored into the fresh
                // data.
                expandedItems.Clear();
                treeView1.ItemsSource = new Families();
                currentRefresh = 1;
            }

            //restora item states
            foreach (string item in selectedItems.ToList())
            {
                // Paths that no longer resolve, such as members renamed by the third refresh,
                // return null and are skipped.
                if (treeView1.GetItemByPath(item, "|")!= null)
                {
                    treeView1.GetItemByPath(item, "|").IsSelected = true;
                }
            }
            // Both loops run over copies because setting IsSelected or IsExpanded can raise the
            // events whose handlers append to these lists.
            foreach (string item in expandedItems.ToList())
            {
                if (treeView1.GetItemByPath(item, "|") != null)
                {
                    treeView1.GetItemByPath(item, "|").IsExpanded = true;
                }
            }
        }

        private void Refresh3(ObservableCollection<Family> families)
        {
            // rename children
            foreach (Family f in families)
            {
                // Only the first family named Simpsons has its members renamed, so Homer becomes
                // "Homer modified"; break ends the search.
                if (f.Name == "Simpsons")
                {
                    foreach (Member m in f.Members)
                    {
                        m.Name = m.Name + " modified";
                    }
                    break;
                }
            }
        }

        private void Refresh2(ObservableCollection<Family> families)
        {
            // remove family
            foreach(Family f in families)
            {
                if (f.Name == "Flanders")
                {
                    // Breaking right after Remove stops the foreach from continuing over the
                    // changed collection, which would throw.
                    families.Remove(f);
                    break;
                }
            }
        }

        private void Refresh1(ObservableCollection<Family> families)
        {
            // add family
            Family f = new Family() { Name = "Wiggum" };
            Member m1 = new Member() { Name = "Clancy" };
            Member m2 = new Member() { Name = "Sarah" };
            Member m3 = new Member() { Name = "Ralph" };

            f.Members.Add(m1);
            f.Members.Add(m2);
            f.Members.Add(m3);
            families.Add(f);
        }
    }
}
