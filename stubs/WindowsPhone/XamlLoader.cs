// Stand-in for the phone's XAML reader: builds the elements that a .xaml file names onto its
// component. Values it can't hold ({StaticResource ...}, members the stand-in types lack) are skipped.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        public static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly XNamespace Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        static readonly string[] PresentationNamespaces = { "System.Windows", "System.Windows.Controls", "System.Windows.Shapes" };

        /// <summary>
        /// The XAML embedded in the assembly under that name, or null.
        /// </summary>
        public static XElement Read(Assembly assembly, string name)
        {
            using (Stream stream = assembly.GetManifestResourceStream(name))
            {
                return stream == null ? null : XElement.Load(stream);
            }
        }

        public static void Load(object component, XElement root)
        {
            var scope = component as FrameworkElement;
            Fill(component, root, component, scope == null ? null : scope.Names);
        }

        static void Fill(object item, XElement element, object component, Dictionary<string, object> names)
        {
            var type = item.GetType();
            foreach (var attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string member = attribute.Name.LocalName, value = attribute.Value;
                if (member == "Name" && (attribute.Name.Namespace == X || attribute.Name.Namespace == XNamespace.None))
                {
                    var named = item as FrameworkElement;
                    if (named != null)
                        named.Name = value;
                    if (names != null)
                        names[value] = item;
                }
                else if (attribute.Name.Namespace == X || value.StartsWith("{"))
                {
                    continue;
                }
                else if (member.Contains('.'))
                {
                    // An attached property such as shell:SystemTray.IsVisible, set through Owner.SetName.
                    var space = attribute.Name.Namespace == XNamespace.None ? element.GetDefaultNamespace() : attribute.Name.Namespace;
                    var dot = member.IndexOf('.');
                    var owner = FindType(space + member.Substring(0, dot));
                    var setter = owner == null ? null : owner.GetMethod("Set" + member.Substring(dot + 1));
                    if (setter != null)
                        setter.Invoke(null, new[] { item, Convert(value, setter.GetParameters()[1].ParameterType) });
                }
                else
                {
                    var evt = type.GetEvent(member);
                    var property = type.GetProperty(member);
                    if (evt != null)
                    {
                        var method = component.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        evt.AddEventHandler(item, Delegate.CreateDelegate(evt.EventHandlerType, component, method));
                    }
                    else if (property != null && property.CanWrite)
                    {
                        property.SetValue(item, Convert(value, property.PropertyType));
                    }
                }
            }

            foreach (var child in element.Elements())
            {
                var name = child.Name.LocalName;
                if (name.Contains('.'))
                {
                    // A property element: its children go into that collection property, if held.
                    var property = type.GetProperty(name.Substring(name.IndexOf('.') + 1));
                    // A property element whose property isn't a list, such as a Fill written as an
                    // element, is skipped here, while the phone's reader sets it.
                    var list = property == null ? null : property.GetValue(item) as IList;
                    if (list != null)
                    {
                        foreach (var entry in child.Elements())
                            list.Add(Create(entry, component, names));
                    }
                }
                else if (item is Panel)
                {
                    ((Panel)item).Children.Add((UIElement)Create(child, component, names));
                }
                else
                {
                    type.GetProperty("Content").SetValue(item, Create(child, component, names));
                }
            }
        }

        static object Create(XElement element, object component, Dictionary<string, object> names)
        {
            var type = FindType(element.Name);
            if (type == null)
                throw new InvalidOperationException("No stand-in type for <" + element.Name + ">");
            var item = Activator.CreateInstance(type);
            Fill(item, element, component, names);
            return item;
        }

        /// <summary>
        /// The presentation namespace maps onto System.Windows and its .Controls and .Shapes;
        /// "clr-namespace:N;assembly=A" onto N.
        /// </summary>
        static Type FindType(XName name)
        {
            var spaces = name.Namespace == Presentation
                ? PresentationNamespaces
                : new[] { name.NamespaceName.Replace("clr-namespace:", "").Split(';')[0] };
            return spaces.Select(s => typeof(XamlLoader).Assembly.GetType(s + "." + name.LocalName)).FirstOrDefault(t => t != null);
        }

        static object Convert(string text, Type type)
        {
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type == typeof(Thickness))
            {
                var sides = text.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                // Only the four-value form is read. The phone's XAML also takes one value for all
                // sides, or two for left-right and top-bottom.
                return new Thickness { Left = sides[0], Top = sides[1], Right = sides[2], Bottom = sides[3] };
            }
            if (type == typeof(Brush))
                return new SolidColorBrush((Color)typeof(Colors).GetProperty(text).GetValue(null));
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
