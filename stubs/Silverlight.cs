// Stand-in of the Silverlight runtime (the browser plug-in): only the members that the application's
// files call or its XAML names. No renderer, no browser: stubs/Host.cs prints the screen as text.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Data;
using System.Windows.Threading;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
            // Each application that the host starts gets a deployment, and so a dispatcher, of its own.
            Deployment.Current = new Deployment();
        }

        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public Dictionary<object, object> Resources { get; } = new Dictionary<object, object>();
        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator) => XamlLoader.Load(component, resourceLocator);

        // Stand-in only: what the plug-in does when the page starts the application and when it closes.
        public void Start() => Startup?.Invoke(this, new StartupEventArgs());
        public void Close() => Exit?.Invoke(this, EventArgs.Empty);

        internal bool Handle(Exception exception)
        {
            var args = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = exception };
            UnhandledException?.Invoke(this, args);
            return args.Handled;
        }
    }

    public class StartupEventArgs : EventArgs { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public class Deployment
    {
        public static Deployment Current { get; internal set; }
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public class RoutedEvent { }

    public class UIElement
    {
        readonly List<(RoutedEvent Event, Delegate Handler)> handlers = new List<(RoutedEvent, Delegate)>();

        // Nothing here marks an event handled, so every handler is called whatever handledEventsToo says.
        public void AddHandler(RoutedEvent routedEvent, Delegate handler, bool handledEventsToo) => handlers.Add((routedEvent, handler));

        /// <summary>Calls the handlers of this element, then those of each parent up to the root.</summary>
        internal void RaiseEvent(RoutedEvent routedEvent, EventArgs args)
        {
            for (UIElement element = this; element != null; element = (element as FrameworkElement)?.Parent)
            {
                foreach (var h in element.handlers.Where(h => h.Event == routedEvent).ToList())
                {
                    h.Handler.Method.Invoke(h.Handler.Target, BindingFlags.DoNotWrapExceptions, null, new object[] { element, args }, null);
                }
            }
        }
    }

    public class FrameworkElement : UIElement
    {
        object dataContext;
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();
        internal readonly Dictionary<PropertyInfo, Binding> Bindings = new Dictionary<PropertyInfo, Binding>();

        public Dictionary<object, object> Resources { get; } = new Dictionary<object, object>();
        public FrameworkElement Parent { get; internal set; }

        /// <summary>Sets each bound property from the data item, and again when the item changes.</summary>
        public object DataContext
        {
            get => dataContext;
            set
            {
                dataContext = value;
                if (value is INotifyPropertyChanged changing)
                {
                    changing.PropertyChanged += (sender, e) => UpdateBindings();
                }
                UpdateBindings();
            }
        }

        void UpdateBindings()
        {
            foreach (var binding in Bindings)
            {
                binding.Key.SetValue(this, binding.Value.GetValue(dataContext));
            }
        }

        public object FindName(string name) => Names.TryGetValue(name, out object found) ? found : null;
    }

    /// <summary>Keeps its XAML content unbuilt; LoadContent builds a new copy each time.</summary>
    public class DataTemplate
    {
        internal XElement Content;
        internal object Component;

        public FrameworkElement LoadContent() => (FrameworkElement)XamlLoader.Create(Content, Component);
    }
}

namespace System.Windows.Controls
{
    public class UserControl : FrameworkElement
    {
        public UIElement Content { get; set; }
    }

    public class Grid : FrameworkElement
    {
        static readonly Dictionary<UIElement, int> columns = new Dictionary<UIElement, int>();

        public string Background { get; set; }
        public List<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();
        public List<UIElement> Children { get; } = new List<UIElement>();

        public static void SetColumn(UIElement element, int value) => columns[element] = value;
    }

    public class ColumnDefinition { }

    public class ListBox : FrameworkElement
    {
        public List<object> Items { get; } = new List<object>();
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }
}

namespace System.Windows.Threading
{
    /// <summary>Runs posted work and started timers on the thread that calls Run.</summary>
    public class Dispatcher
    {
        readonly Queue<Action> posted = new Queue<Action>();
        internal readonly List<DispatcherTimer> Timers = new List<DispatcherTimer>();

        public void BeginInvoke(Action work)
        {
            lock (posted)
            {
                posted.Enqueue(work);
                Monitor.Pulse(posted);
            }
        }

        /// <summary>
        /// Stand-in only, one turn of the host's loop: runs the work posted first, or else the timer due
        /// first. With wait, it waits until work is posted or that timer is due; without, it fires the
        /// timer at once, so that a test need not wait for it.
        /// </summary>
        public void Run(bool wait)
        {
            DispatcherTimer next = Timers.OrderBy(t => t.Due).FirstOrDefault();
            Action work = null;
            lock (posted)
            {
                while (wait && posted.Count == 0 && (next == null || next.Due > DateTime.Now))
                {
                    Monitor.Wait(posted, next == null ? Timeout.Infinite : Math.Max(1, (int)(next.Due - DateTime.Now).TotalMilliseconds));
                }
                if (posted.Count > 0)
                {
                    work = posted.Dequeue();
                }
            }
            if (work == null && next != null)
            {
                next.Due = DateTime.Now + next.Interval;
                work = next.Fire;
            }
            try
            {
                work?.Invoke();
            }
            catch (Exception e) when (Application.Current.Handle(e))
            {
                // What escapes a callback goes to Application.UnhandledException; unhandled, it goes on.
            }
        }
    }

    public class DispatcherTimer
    {
        internal DateTime Due;

        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;

        public void Start()
        {
            Due = DateTime.Now + Interval;
            Deployment.Current.Dispatcher.Timers.Add(this);
        }

        internal void Fire() => Tick?.Invoke(this, EventArgs.Empty);
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    /// <summary>The page's window; with no browser, the page's console is standard error.</summary>
    public class HtmlWindow
    {
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);
    }

    public class Binding
    {
        public Binding(string path) => Path = path;

        public string Path { get; }

        /// <summary>The value of the property that Path names, or null where source has none.</summary>
        internal object GetValue(object source) => source?.GetType().GetProperty(Path)?.GetValue(source);
    }
}

namespace System.Windows.Automation
{
    public enum ToggleState { Off, On, Indeterminate }
}

// Imported by the application's files; nothing in them is used.
namespace System.Windows.Ink { }
namespace System.Windows.Media.Animation { }
