// Stand-in for Xamarin.Forms, which no registry here serves: only the types and members that the app,
// its tests and stubs/Phone use, under Xamarin.Forms' public names. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms
{
    public class Element
    {
        object bindingContext;
        internal readonly Dictionary<string, string> Bindings = new Dictionary<string, string>();
        internal readonly List<Element> LogicalChildren = new List<Element>();
        internal Dictionary<string, object> NameScope;

        public Element Parent { get; set; }

        public object BindingContext
        {
            get { return bindingContext ?? Parent?.BindingContext; }
            set
            {
                bindingContext = value;
                ApplyBindings();
            }
        }

        /// <summary>
        /// Each binding is read only once: when a binding context is set here or on an ancestor,
        /// since this recurses through the logical children, or when a loader calls it. Nothing
        /// listens for PropertyChanged, unlike Xamarin.Forms, where a source raising it updates its
        /// targets. A binding names a single property of the context, and the dotted paths that
        /// Xamarin.Forms follows fail here.
        /// </summary>
        internal void ApplyBindings()
        {
            var context = BindingContext;
            if (context != null)
            {
                foreach (var binding in Bindings)
                {
                    var property = GetType().GetProperty(binding.Key);
                    property.SetValue(this, XamlLoader.Convert(context.GetType().GetProperty(binding.Value).GetValue(context), property.PropertyType));
                }
            }
            LogicalChildren.ForEach(child => child.ApplyBindings());
        }

        // Two-way: a bound property that the user changes is written back to its source.
        internal void WriteBack(string propertyName, object value)
        {
            var context = BindingContext;
            if (context != null && Bindings.TryGetValue(propertyName, out var path))
            {
                var source = context.GetType().GetProperty(path);
                source.SetValue(context, XamlLoader.Convert(value, source.PropertyType));
            }
        }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name)
        {
            return element.NameScope.TryGetValue(name, out var found) ? (T)found : default(T);
        }
    }

    public class Application : Element
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; set; }

        public Page MainPage { get; set; }

        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();
    }

    public class ResourceDictionary : Dictionary<string, object>
    {
    }

    public class VisualElement : Element
    {
        public bool IsVisible { get; set; } = true;

        public double HeightRequest { get; set; } = -1;
    }

    public class Page : VisualElement
    {
        public string Title { get; set; }
    }

    public class ContentPage : Page
    {
        public View Content { get; set; }
    }

    public class TabbedPage : Page
    {
        Page currentPage;

        public IList<Page> Children { get; } = new List<Page>();

        public Page CurrentPage
        {
            get { return currentPage ?? Children.FirstOrDefault(); }
            set { currentPage = value; }
        }
    }

    public class View : VisualElement
    {
    }

    public class Layout<T> : View where T : View
    {
        public IList<T> Children { get; } = new List<T>();
    }

    public class StackLayout : Layout<View>
    {
    }

    public class Grid : Layout<View>
    {
    }

    public class ScrollView : View
    {
        public View Content { get; set; }
    }

    public class ContentView : View
    {
        public View Content { get; set; }
    }

    public class Label : View
    {
        public string Text { get; set; }

        public FormattedString FormattedText { get; set; }
    }

    public class FormattedString
    {
        public IList<Span> Spans { get; } = new List<Span>();
    }

    public class Span
    {
        public string Text { get; set; }
    }

    public class Entry : View
    {
        string text;

        public string Placeholder { get; set; }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                WriteBack(nameof(Text), value);
            }
        }
    }

    public class Button : View
    {
        public string Text { get; set; }

        public FileImageSource Image { get; set; }

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }

        public event EventHandler Clicked;

        public void SendClicked()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
            Command?.Execute(CommandParameter);
        }
    }

    public class FileImageSource
    {
        public string File { get; set; }

        public static implicit operator FileImageSource(string file)
        {
            return new FileImageSource { File = file };
        }
    }

    public class Image : View
    {
    }

    public class BoxView : View
    {
    }

    public class Cell : Element
    {
    }

    public class ViewCell : Cell
    {
        public View View { get; set; }
    }

    public class DataTemplate
    {
        readonly XElement content;
        readonly object page;

        internal DataTemplate(XElement content, object page)
        {
            this.content = content;
            this.page = page;
        }

        public object CreateContent()
        {
            return new XamlLoader(page).Load(content);
        }
    }

    public class ListView : View
    {
        IEnumerable itemsSource;

        public DataTemplate ItemTemplate { get; set; }

        public IReadOnlyList<Cell> TemplatedItems { get; private set; } = new List<Cell>();

        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                if (itemsSource is INotifyCollectionChanged previous)
                {
                    previous.CollectionChanged -= OnItemsChanged;
                }
                itemsSource = value;
                if (value is INotifyCollectionChanged changing)
                {
                    changing.CollectionChanged += OnItemsChanged;
                }
                OnItemsChanged(this, null);
            }
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change to the source rebuilds every cell from the template and binds each anew,
            // so cells and their controls are new objects after each change. Xamarin.Forms instead
            // updates its cell list by the items that changed.
            TemplatedItems = (itemsSource ?? new object[0]).Cast<object>().Select(item =>
            {
                var cell = (Cell)ItemTemplate.CreateContent();
                cell.BindingContext = item;
                return cell;
            }).ToList();
        }
    }

    public struct Color
    {
        Color(uint argb)
        {
            A = (argb >> 24) / 255.0;
            R = (argb >> 16 & 0xFF) / 255.0;
            G = (argb >> 8 & 0xFF) / 255.0;
            B = (argb & 0xFF) / 255.0;
        }

        public double A { get; }

        public double R { get; }

        public double G { get; }

        public double B { get; }

        /// <summary>
        /// Reads only six hex digits, which get full alpha, or eight as AARRGGBB. Xamarin.Forms
        /// also expands the three- and four-digit short forms, which this stub does not.
        /// </summary>
        public static Color FromHex(string hex)
        {
            var digits = hex.TrimStart('#');
            var argb = uint.Parse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return new Color(digits.Length == 6 ? argb | 0xFF000000 : argb);
        }
    }

    public class Command : ICommand
    {
        readonly Action execute;

        public Command(Action execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            execute();
        }
    }

    public static class Device
    {
        // This device has no browser: it writes the address it is asked to open.
        public static void OpenUri(Uri uri)
        {
            Console.WriteLine("Open URI: " + uri.AbsoluteUri);
        }
    }
}
