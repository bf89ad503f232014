// Host example: plays the browser plug-in on the console. Each line of standard input is a click; the
// screen is printed as text after each click and each timer tick; end of input closes the application.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

/// <summary>
/// A background thread only posts to the dispatcher, so clicks and the closed flag change on the
/// main thread, each inside one Run turn between two prints; after end of input the loop ends
/// without printing again.
/// </summary>
static class Host
{
    static void Main()
    {
        Application app = new SilverlightApplication1.App();
        app.Start();
        Grid screen = (Grid)((UserControl)app.RootVisual).Content;
        RadTreeView tree = screen.Children.OfType<RadTreeView>().First();
        var dispatcher = Deployment.Current.Dispatcher;
        bool closed = false;
        new Thread(() =>
        {
            for (string line; (line = Console.ReadLine()) != null;)
            {
                string click = line;
                dispatcher.BeginInvoke(() => Click(tree, click));
            }
            dispatcher.BeginInvoke(() => closed = true);
        }) { IsBackground = true }.Start();
        while (!closed)
        {
            Console.WriteLine("---- Log");
            screen.Children.OfType<ListBox>().SelectMany(log => log.Items).ToList().ForEach(Console.WriteLine);
            Console.WriteLine("---- Tree");
            Print(tree.Containers, "");
            Console.WriteLine();
            dispatcher.Run(true);
        }
        app.Close();
    }

    static void Click(RadTreeView tree, string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        RadTreeViewItem item = tree.GetItemByPath(words.Last(), "|");
        Console.WriteLine("> " + line);
        if (item == null || !new[] { "expand", "collapse", "select" }.Contains(words[0]))
        {
            Console.WriteLine("Nothing done: give expand, collapse or select, then a path such as Simpsons|Bart.");
        }
        else if (words[0] == "select")
        {
            item.IsSelected = true;
        }
        else
        {
            item.IsExpanded = words[0] == "expand";
        }
    }

    static void Print(List<RadTreeViewItem> items, string indent)
    {
        foreach (RadTreeViewItem item in items)
        {
            string mark = item.Containers.Count == 0 ? "   " : item.IsExpanded ? "[-]" : "[+]";
            Console.WriteLine(indent + mark + " " + ((TextBlock)item.Header).Text + (item.IsSelected ? "   <selected>" : ""));
            if (item.IsExpanded)
            {
                Print(item.Containers, indent + "    ");
            }
        }
    }
}
