// Stand-in for Xamarin.Forms.Xaml, which no registry here serves: loads a page's XAML at run time.
// Attributes and property elements that only style or place have no property here and are skipped,
// but a StaticResource in them is still looked up.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions
    {
        Compile,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        /// <summary>
        /// The option is discarded: every page here is parsed from its embedded XAML at run time,
        /// whereas Xamarin.Forms compiles marked pages at build time.
        /// </summary>
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions)
        {
        }
    }

    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            using (var stream = callingType.Assembly.GetManifestResourceStream(callingType.Name + ".xaml"))
            {
                new XamlLoader(view).Load(XDocument.Load(stream).Root, view);
            }
            return view;
        }
    }

    class XamlLoader
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";
        static readonly string[] ContentProperties = { "Content", "View", "Children" };
        readonly object page;
        readonly Dictionary<string, object> names = new Dictionary<string, object>();

        // page: the object whose methods the events are joined to.
        internal XamlLoader(object page)
        {
            this.page = page;
        }

        internal object Load(XElement xaml, object root = null)
        {
            root = root ?? Activator.CreateInstance(TypeOf(xaml.Name));
            Fill(root, xaml);
            ((Element)root).NameScope = names;
            ((Element)root).ApplyBindings();
            return root;
        }

        internal static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type == typeof(Color))
            {
                return Color.FromHex((string)value);
            }
            var cast = type.GetMethod("op_Implicit", new[] { value.GetType() });
            return cast != null ? cast.Invoke(null, new[] { value }) : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        Type TypeOf(XName name)
        {
            if (!name.NamespaceName.StartsWith("clr-namespace:"))
            {
                return typeof(Element).Assembly.GetType("Xamarin.Forms." + name.LocalName, true);
            }
            var parts = name.NamespaceName.Substring("clr-namespace:".Length).Split(';');
            var assembly = parts.FirstOrDefault(part => part.StartsWith("assembly="));
            return (assembly == null ? page.GetType().Assembly : Assembly.Load(assembly.Substring("assembly=".Length)))
                .GetType(parts[0] + "." + name.LocalName, true);
        }

        object Create(XElement xaml)
        {
            var type = TypeOf(xaml.Name);
            if (type == typeof(DataTemplate))
            {
                return new DataTemplate(xaml.Elements().Single(), page);
            }
            if (!xaml.HasElements && xaml.Value.Trim().Length > 0)
            {
                return Convert(xaml.Value.Trim(), type);
            }
            var created = Activator.CreateInstance(type);
            Fill(created, xaml);
            return created;
        }

        void Fill(object target, XElement xaml)
        {
            foreach (var attribute in xaml.Attributes().Where(attribute => !attribute.IsNamespaceDeclaration))
            {
                if (attribute.Name == X + "Name")
                {
                    names[attribute.Value] = target;
                }
                else if (attribute.Name.Namespace == XNamespace.None)
                {
                    SetAttribute(target, attribute.Name.LocalName, attribute.Value);
                }
            }
            foreach (var child in xaml.Elements())
            {
                var dot = child.Name.LocalName.IndexOf('.');
                // A child without a dot goes to the first of Content, View or Children that the
                // target has, where Xamarin.Forms uses the type's ContentProperty attribute.
                var property = dot < 0
                    ? ContentProperties.Select(name => target.GetType().GetProperty(name)).First(found => found != null)
                    : target.GetType().GetProperty(child.Name.LocalName.Substring(dot + 1));
                if (property == null)
                {
                    child.Descendants().Attributes().ToList().ForEach(attribute => StaticResource(attribute.Value));
                    continue;
                }
                foreach (var item in dot < 0 ? new[] { child } : child.Elements())
                {
                    Add(target, property, item);
                }
            }
        }

        void Add(object target, PropertyInfo property, XElement xaml)
        {
            var value = Create(xaml);
            var current = property.GetValue(target);
            if (current is ResourceDictionary resources)
            {
                resources.Add((string)xaml.Attribute(X + "Key"), value);
            }
            else if (current is IList list)
            {
                list.Add(value);
            }
            else
            {
                property.SetValue(target, value);
            }
            if (target is Element parent && value is Element child)
            {
                child.Parent = parent;
                parent.LogicalChildren.Add(child);
            }
        }

        void SetAttribute(object target, string name, string text)
        {
            var value = StaticResource(text);
            var property = target.GetType().GetProperty(name);
            var handler = target.GetType().GetEvent(name);
            if (handler != null)
            {
                var method = page.GetType().GetMethod(text, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?? throw new InvalidOperationException($"{page.GetType()} has no method {text} for {name}");
                handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, page, method));
            }
            else if (property != null && text.StartsWith("{Binding "))
            {
                ((Element)target).Bindings[name] = Argument(text);
            }
            else if (property != null)
            {
                property.SetValue(target, Convert(value, property.PropertyType));
            }
        }

        // A missing key fails the load, as it does in Xamarin.Forms.
        static object StaticResource(string text)
        {
            // Only the application's resources are searched, while Xamarin.Forms looks first in
            // the resources of the element and its parents.
            return text.StartsWith("{StaticResource ") ? Application.Current.Resources[Argument(text)] : text;
        }

        static string Argument(string markup)
        {
            // Takes everything after the first space up to the closing brace, so {Binding Name}
            // gives Name. Further arguments such as Mode or Converter, which Xamarin.Forms reads,
            // stay in the returned text.
            return markup.Substring(markup.IndexOf(' ') + 1).TrimEnd('}').Trim();
        }
    }
}
