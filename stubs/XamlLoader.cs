// Stand-in of the Silverlight runtime's XAML reader: builds a component from its embedded .xaml file,
// reading only what App.xaml and MainPage.xaml hold.
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Xml.Linq;

namespace System.Windows
{
    /// <summary>
    /// Load splits the locator into an assembly and a resource name and fills the component from
    /// that resource's root; Create builds each nested element by type name, records its x:Name in
    /// the component's Names, then fills it. Children go to a property element's collection, to
    /// Content or to Children; a DataTemplate keeps its child unbuilt.
    /// </summary>
    static class XamlLoader
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        // The presentation namespace and the tree library's.
        static readonly string[] Namespaces = { "System.Windows", "System.Windows.Controls", "Telerik.Windows.Controls" };

        /// <summary>The root element is the component itself; "/Assembly;component/File.xaml" names the resource.</summary>
        public static void Load(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            using (var stream = Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]))
            {
                Fill(component, XElement.Load(stream), component);
            }
        }

        public static object Create(XElement element, object component)
        {
            object created = Activator.CreateInstance(TypeOf(element.Name, component));
            if (element.Attribute(X + "Name") is XAttribute name)
            {
                ((FrameworkElement)component).Names[name.Value] = created;
            }
            Fill(created, element, component);
            return created;
        }

        static Type TypeOf(XName name, object component)
        {
            string xmlns = name.NamespaceName;
            var spaces = xmlns.StartsWith("clr-namespace:") ? new[] { xmlns.Substring(14) } : Namespaces;
            return spaces.Select(space => component.GetType().Assembly.GetType(space + "." + name.LocalName)).First(type => type != null);
        }

        static void Fill(object target, XElement element, object component)
        {
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.Namespace != X))
            {
                string[] name = attribute.Name.LocalName.Split('.');
                if (name.Length == 2)
                {
                    // An attached property such as Grid.Column is set through its owner's static Set method.
                    MethodInfo set = TypeOf(element.GetDefaultNamespace() + name[0], component).GetMethod("Set" + name[1]);
                    set.Invoke(null, new[] { target, Value(attribute.Value, set.GetParameters()[1].ParameterType, component) });
                    continue;
                }
                PropertyInfo property = target.GetType().GetProperty(name[0]);
                object value = Value(attribute.Value, property.PropertyType, component);
                if (value is Binding binding && !property.PropertyType.IsInstanceOfType(binding))
                {
                    ((FrameworkElement)target).Bindings[property] = binding;
                }
                else
                {
                    property.SetValue(target, value);
                }
            }
            foreach (XElement child in element.Elements())
            {
                string[] name = child.Name.LocalName.Split('.');
                if (target is DataTemplate template)
                {
                    template.Content = child;
                    template.Component = component;
                }
                else if (name.Length == 2)
                {
                    foreach (XElement item in child.Elements())
                    {
                        Add(target, name[1], item, component);
                    }
                }
                else
                {
                    Add(target, target.GetType().GetProperty("Content") != null ? "Content" : "Children", child, component);
                }
            }
        }

        /// <summary>Sets the property to the new element, or adds it where the property holds a collection.</summary>
        static void Add(object target, string propertyName, XElement element, object component)
        {
            PropertyInfo property = target.GetType().GetProperty(propertyName);
            object value = Create(element, component);
            if (value is FrameworkElement child)
            {
                child.Parent = target as FrameworkElement;
            }
            switch (property.GetValue(target))
            {
                case IDictionary dictionary:
                    dictionary.Add(element.Attribute(X + "Key").Value, value);
                    break;
                case IList list:
                    list.Add(value);
                    break;
                default:
                    property.SetValue(target, value);
                    break;
            }
        }

        static object Value(string text, Type type, object component)
        {
            if (text.StartsWith("{StaticResource "))
            {
                string key = text.Substring(16).TrimEnd('}');
                return component is FrameworkElement owner && owner.Resources.TryGetValue(key, out object found) ? found : Application.Current.Resources[key];
            }
            if (text.StartsWith("{Binding "))
            {
                // All text after "{Binding " is taken as the path, so only the short form works,
                // unlike Silverlight, which also reads Path= and other settings.
                return new Binding(text.Substring(9).TrimEnd('}'));
            }
            return Convert.ChangeType(text, type);
        }
    }
}
