// Stand-in for the phone's Silverlight runtime (not the real one): the members of System.Windows and its
// namespaces that the app and its XAML use, with no layout or drawing. Application.LoadComponent reads
// the XAML that the app embeds; the screen and the taps are the console's (stubs/Phone).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Markup;
using System.Xml.Linq;

namespace System.Windows
{
    /// <summary>
    /// Imitates the Silverlight types that the app's pages use, as plain objects with no layout or
    /// drawing. LoadComponent passes the embedded XAML to Xaml. Xaml wires each attribute to the
    /// component as an event handler or sets it as a converted property, registers x:Name entries,
    /// and builds child elements by reflection into properties, lists or dictionaries.
    /// </summary>
    public enum Visibility { Visible, Collapsed }
    public enum FlowDirection { LeftToRight, RightToLeft }
    public enum MessageBoxButton { OK, OKCancel }
    public enum MessageBoxResult { None, OK, Cancel }

    public class RoutedEventArgs : EventArgs { }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public class ApplicationUnhandledExceptionEventArgs : EventArgs { }

    public class UIElement
    {
        public Visibility Visibility { get; set; }
        public event EventHandler<Input.GestureEventArgs> Tap;
        internal void OnTap() => Tap?.Invoke(this, new Input.GestureEventArgs());
    }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> names = new();
        public FlowDirection FlowDirection { get; set; }
        public XmlLanguage Language { get; set; }
        public event RoutedEventHandler Loaded;
        internal void OnLoaded() => Loaded?.Invoke(this, new RoutedEventArgs());
        public object FindName(string name) => names.GetValueOrDefault(name);
    }

    public class ResourceDictionary : Dictionary<object, object> { }

    public class Application
    {
        public Application() { Current = this; }
        public static Application Current { get; private set; }
        public ResourceDictionary Resources { get; } = new();
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
        public UIElement RootVisual { get; set; }
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public void Terminate()
        {
            Console.WriteLine("app ended");
            Environment.Exit(0);
        }

        public static void LoadComponent(object component, Uri resourceLocator) =>
            new Xaml(component).Fill(component, Xaml.Read(component.GetType().Assembly, resourceLocator.OriginalString.Split(";component/")[1]));
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText) => Show(messageBoxText, "", MessageBoxButton.OK);

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine("message: " + caption + "\n" + messageBoxText);
            // An OK box returns at once, and an OK/Cancel box takes the next console line, with
            // any text but OK counting as Cancel; the real box waits for a tap.
            if (button == MessageBoxButton.OK) return MessageBoxResult.OK;
            Console.WriteLine("OK or Cancel?");
            return string.Equals(Console.ReadLine(), "OK", StringComparison.OrdinalIgnoreCase) ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }
    }

    /// <summary>Creates what a XAML file describes under the component that it belongs to.</summary>
    internal class Xaml
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        readonly object component;

        internal Xaml(object component) { this.component = component; }

        internal static XElement Read(Assembly assembly, string name) =>
            XElement.Load(assembly.GetManifestResourceStream(name) ?? throw new InvalidOperationException("no XAML " + name));

        internal void Fill(object o, XElement e)
        {
            Type type = o.GetType();
            foreach (var a in e.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (a.Name == X + "Name") (component as FrameworkElement)?.names.Add(a.Value, o);
                if (a.Name.Namespace == X) continue;
                var handled = type.GetEvent(a.Name.LocalName);
                if (handled != null)
                    handled.AddEventHandler(o, Delegate.CreateDelegate(handled.EventHandlerType, component, a.Value));
                else
                {
                    var p = type.GetProperty(a.Name.LocalName);
                    p.SetValue(o, Value(a.Value, p.PropertyType));
                }
            }
            foreach (var c in e.Elements())
            {
                string[] parts = c.Name.LocalName.Split('.');
                var p = type.GetProperty(parts.Length > 1 ? parts[1] : type.GetCustomAttribute<ContentPropertyAttribute>().Name);
                foreach (var child in parts.Length > 1 ? c.Elements() : [c])
                    Put(o, p, child);
            }
        }

        void Put(object o, PropertyInfo p, XElement e)
        {
            object child = Create(e);
            switch (p.GetValue(o))
            {
                case IDictionary d: d.Add(e.Attribute(X + "Key").Value, child); break;
                case IList l: l.Add(child); break;
                default: p.SetValue(o, child); break;
            }
        }

        object Create(XElement e)
        {
            string ns = e.Name.NamespaceName.StartsWith("clr-namespace:") ? e.Name.NamespaceName.Split(';')[0]["clr-namespace:".Length..] : "System.Windows.Controls";
            string name = ns + "." + e.Name.LocalName;
            object o = Activator.CreateInstance(typeof(Xaml).Assembly.GetType(name) ?? component.GetType().Assembly.GetType(name, true));
            Fill(o, e);
            return o;
        }

        static object Value(string text, Type type)
        {
            var binding = Regex.Match(text, @"^\{Binding Path=([\w.]+), Source=\{StaticResource (\w+)\}\}$");
            if (binding.Success)
                return binding.Groups[1].Value.Split('.').Aggregate(Application.Current.Resources[binding.Groups[2].Value],
                    (source, property) => source.GetType().GetProperty(property).GetValue(source));
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(Uri)) return new Uri(text, UriKind.RelativeOrAbsolute);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}

namespace System.Windows.Markup
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute(string name) : Attribute
    {
        public string Name { get; } = name;
    }

    public class XmlLanguage
    {
        public string IetfLanguageTag { get; private init; }
        public static XmlLanguage GetLanguage(string ietfLanguageTag) => new() { IetfLanguageTag = ietfLanguageTag };
    }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs { }
}

namespace System.Windows.Controls
{
    [ContentProperty("Children")]
    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new();
    }

    public class Grid : Panel { }
    public class StackPanel : Panel { }

    [ContentProperty("Content")]
    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class Button : ContentControl { }
    public class ScrollViewer : ContentControl { }

    [ContentProperty("Content")]
    public class UserControl : FrameworkElement
    {
        public UIElement Content { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }
}

namespace System.Windows.Navigation
{
    public enum NavigationMode { New, Back, Forward, Refresh, Reset }

    public class NavigationEventArgs(NavigationMode navigationMode) : EventArgs
    {
        public NavigationMode NavigationMode { get; } = navigationMode;
    }

    public class NavigationFailedEventArgs : EventArgs { }

    public class JournalEntry
    {
        public Uri Source { get; init; }
    }

    public sealed class NavigationContext
    {
        /// <summary>The link's query split at &amp; and the first =, its values URL-decoded.</summary>
        internal NavigationContext(string query)
        {
            QueryString = query.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(pair => pair.Split('=', 2))
                .ToDictionary(pair => pair[0], pair => Uri.UnescapeDataString(pair.Length > 1 ? pair[1] : ""));
        }

        public IDictionary<string, string> QueryString { get; }
    }

    public sealed class NavigationService
    {
        readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;
        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame) { this.frame = frame; }
        public bool Navigate(Uri source) => frame.Navigate(source);
    }
}
