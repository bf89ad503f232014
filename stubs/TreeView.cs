// Replacement of the tree control library that MainPage uses: the tree, its items, their template and
// the routed event arguments, written from MainPage's calls. No renderer: stubs/Host.cs prints the tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Telerik.Windows
{
    public class RadRoutedEventArgs : EventArgs
    {
        public RadRoutedEventArgs(object originalSource) => OriginalSource = originalSource;

        public object OriginalSource { get; }
    }
}

namespace Telerik.Windows.Controls
{
    /// <summary>The tree and each of its items: one RadTreeViewItem per data item of ItemsSource, kept in step with it.</summary>
    public abstract class TreeItemsControl : FrameworkElement
    {
        IEnumerable itemsSource;

        public List<RadTreeViewItem> Containers { get; private set; } = new List<RadTreeViewItem>();
        internal abstract RadTreeView Tree { get; }

        /// <summary>Setting it builds the containers anew.</summary>
        public IEnumerable ItemsSource
        {
            get => itemsSource;
            set
            {
                if (itemsSource is INotifyCollectionChanged old)
                {
                    old.CollectionChanged -= Follow;
                }
                itemsSource = value;
                Containers = new List<RadTreeViewItem>();
                if (value is INotifyCollectionChanged changing)
                {
                    changing.CollectionChanged += Follow;
                }
                Follow(null, null);
            }
        }

        /// <summary>Data items that stay keep their container and its state; added ones get one, removed ones lose theirs.</summary>
        void Follow(object sender, NotifyCollectionChangedEventArgs e)
        {
            Containers = (itemsSource ?? new object[0]).Cast<object>()
                .Select(data => Containers.FirstOrDefault(c => c.DataContext == data) ?? new RadTreeViewItem(this, data))
                .ToList();
        }
    }

    public class RadTreeView : TreeItemsControl
    {
        HierarchicalDataTemplate itemTemplate;
        internal RadTreeViewItem Selected;

        internal override RadTreeView Tree => this;

        /// <summary>The template of the items at every level; setting it builds them anew.</summary>
        public HierarchicalDataTemplate ItemTemplate
        {
            get => itemTemplate;
            set
            {
                itemTemplate = value;
                ItemsSource = ItemsSource;
            }
        }

        /// <summary>Matches each segment, level by level, with a data item's ToString(); null where none does.</summary>
        public RadTreeViewItem GetItemByPath(string path, string separator)
        {
            TreeItemsControl level = this;
            foreach (string segment in path.Split(separator))
            {
                level = level?.Containers.FirstOrDefault(c => c.DataContext.ToString() == segment);
            }
            return level as RadTreeViewItem;
        }
    }

    public class RadTreeViewItem : TreeItemsControl
    {
        public static readonly RoutedEvent ExpandedEvent = new RoutedEvent();
        public static readonly RoutedEvent SelectedEvent = new RoutedEvent();

        readonly RadTreeView tree;
        bool isExpanded;
        bool isSelected;

        /// <summary>Its header and children come from the tree's ItemTemplate.</summary>
        internal RadTreeViewItem(TreeItemsControl parent, object data)
        {
            Parent = parent;
            tree = parent.Tree;
            DataContext = data;
            if (tree.ItemTemplate != null)
            {
                Header = tree.ItemTemplate.LoadContent();
                Header.DataContext = data;
                ItemsSource = tree.ItemTemplate.ItemsSource?.GetValue(data) as IEnumerable;
            }
        }

        public FrameworkElement Header { get; }
        internal override RadTreeView Tree => tree;

        /// <summary>Turning true raises ExpandedEvent.</summary>
        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                if (value && !isExpanded)
                {
                    isExpanded = true;
                    RaiseEvent(ExpandedEvent, new RadRoutedEventArgs(this));
                }
                isExpanded = value;
            }
        }

        /// <summary>Turning true unselects the item selected before, then raises SelectedEvent.</summary>
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (value && !isSelected)
                {
                    if (tree.Selected != null)
                    {
                        tree.Selected.IsSelected = false;
                    }
                    isSelected = true;
                    tree.Selected = this;
                    RaiseEvent(SelectedEvent, new RadRoutedEventArgs(this));
                }
                isSelected = value;
            }
        }
    }

    /// <summary>A template whose ItemsSource binding, evaluated on a data item, gives its children.</summary>
    public class HierarchicalDataTemplate : DataTemplate
    {
        public Binding ItemsSource { get; set; }
    }
}
