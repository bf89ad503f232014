/*
 * Starts a new App, with its own deployment and dispatcher, for each test, since xUnit builds a
 * new AppTests per test. Run performs one dispatcher turn without waiting: with nothing posted,
 * the timer due first fires at once, so each call in the tick tests is one refresh tick. Shown
 * reads the header texts one level below a tree path, which the tests compare with the families
 * and members expected after each tick.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using SilverlightApplication1;
using Telerik.Windows.Controls;
using Xunit;

// One application and one dispatcher at a time, as under the plug-in.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AppTests
{
    readonly RadTreeView tree;
    readonly ListBox log;

    // Starts the program as the host does: App, then Startup, which shows MainPage.
    public AppTests()
    {
        App app = new App();
        app.Start();
        // FindName reads the names that XamlLoader recorded from x:Name in MainPage.xaml, and
        // gives null for an unknown name.
        tree = (RadTreeView)((MainPage)app.RootVisual).FindName("treeView1");
        log = (ListBox)((MainPage)app.RootVisual).FindName("Log");
    }

    static void Run() => Deployment.Current.Dispatcher.Run(false);

    /// <summary>
    /// An empty path means the top level; a path that GetItemByPath cannot resolve gives null, and
    /// then this throws.
    /// </summary>
    string[] Shown(string path) =>
        (path == "" ? tree : (TreeItemsControl)tree.GetItemByPath(path, "|")).Containers.Select(item => ((TextBlock)item.Header).Text).ToArray();

    [Fact]
    public void StartShowsBothFamiliesWithTheirMembersAndAnEmptyLog()
    {
        Assert.Equal(new[] { "Simpsons", "Flanders" }, Shown(""));
        Assert.Equal(new[] { "Homer", "Marge", "Bart", "Lisa", "Maggie" }, Shown("Simpsons"));
        Assert.Equal(new[] { "Ned", "Maude", "Todd", "Rod" }, Shown("Flanders"));
        Assert.Empty(log.Items);
    }

    [Fact]
    public void FourTicksRunTheRefreshCycleAndLogEachOne()
    {
        Run();
        Assert.Matches(@"^\[.+\] Refreshing\.\.\.$", (string)Assert.Single(log.Items));
        Assert.Equal(new[] { "Simpsons", "Flanders", "Wiggum" }, Shown(""));
        Assert.Equal(new[] { "Clancy", "Sarah", "Ralph" }, Shown("Wiggum"));
        Run();
        Assert.Equal(new[] { "Simpsons", "Wiggum" }, Shown(""));
        Run();
        Assert.Equal(new[] { "Homer modified", "Marge modified", "Bart modified", "Lisa modified", "Maggie modified" }, Shown("Simpsons"));
        // Wiggum is expanded before the fourth tick, which must still bring back the two starting
        // families with no top item expanded or selected.
        tree.GetItemByPath("Wiggum", "|").IsExpanded = true;
        Run();
        Assert.Equal(4, log.Items.Count);
        Assert.Equal(new[] { "Simpsons", "Flanders" }, Shown(""));
        Assert.Equal(new[] { "Homer", "Marge", "Bart", "Lisa", "Maggie" }, Shown("Simpsons"));
        Assert.DoesNotContain(tree.Containers, item => item.IsExpanded || item.IsSelected);
    }

    [Fact]
    public void ExpandedAndSelectedItemsAreRestoredAfterATick()
    {
        RadTreeViewItem simpsons = tree.GetItemByPath("Simpsons", "|");
        RadTreeViewItem bart = tree.GetItemByPath("Simpsons|Bart", "|");
        simpsons.IsExpanded = true;
        bart.IsSelected = true;
        // Only turning true raises ExpandedEvent and SelectedEvent, so clearing them raises
        // nothing; the tick is still expected to set both again.
        simpsons.IsExpanded = false;
        bart.IsSelected = false;
        tree.GetItemByPath("Flanders", "|").IsExpanded = true;
        Run();
        // These are the same container objects as before the tick, because Follow keeps a
        // container while its data item stays in the collection.
        Assert.True(simpsons.IsExpanded);
        Assert.True(bart.IsSelected);
        // The second tick removes Flanders: its recorded path no longer resolves and is skipped.
        Run();
        Assert.Null(tree.GetItemByPath("Flanders", "|"));
        Assert.Equal(2, log.Items.Count);
    }

    [Fact]
    public void AnExceptionOnTheDispatcherIsHandledAndReportedToThePage()
    {
        var page = new StringWriter();
        TextWriter error = Console.Error;
        Console.SetError(page);
        // The app's UnhandledException handler must mark this handled, or the exception filter in
        // Dispatcher.Run lets it escape the test.
        Deployment.Current.Dispatcher.BeginInvoke(() => throw new InvalidOperationException("Boom \"quoted\""));
        Run();
        Run();
        Console.SetError(error);
        // HtmlWindow.Eval writes to standard error; the message's double quotes come out as single
        // ones inside the script's string.
        Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application Boom 'quoted'", page.ToString());
    }

    [Fact]
    public void CheckStateConverterConvertsBothWays()
    {
        var converter = new CheckStateConverter();
        Assert.Equal(ToggleState.On, converter.Convert(true, null, null, null));
        Assert.Equal(ToggleState.Off, converter.Convert(false, null, null, null));
        Assert.Equal(true, converter.ConvertBack(ToggleState.On, null, null, null));
        Assert.Equal(false, converter.ConvertBack(ToggleState.Off, null, null, null));
        // Indeterminate converts back to false, the same as Off.
        Assert.Equal(false, converter.ConvertBack(ToggleState.Indeterminate, null, null, null));
    }

    [Fact]
    public void AFamilyIsTheParentOfEachAddedMemberInItsFullPath()
    {
        var family = new Family() { Name = "Wiggum" };
        var member = new Member() { Name = "Ralph" };
        family.Members.Add(member);
        Assert.Same(family, member.Parent);
        // The full path joins names with |, the separator that GetItemByPath splits on.
        Assert.Equal("Wiggum|Ralph", member.GetFullPath());
    }
}
